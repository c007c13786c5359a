// Stand-in for DevExpress LookAndFeel (the suite is not obtainable here): UserLookAndFeel.
using System;

namespace DevExpress.LookAndFeel
{
    /// <summary>A look-and-feel setting; a control's own one follows its parent, the top one is Default.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public event EventHandler StyleChanged;

        public UserLookAndFeel ParentLookAndFeel { get; set; }

        /// <summary>The setting in effect: the topmost parent.</summary>
        public UserLookAndFeel ActiveLookAndFeel => ParentLookAndFeel != null ? ParentLookAndFeel.ActiveLookAndFeel : this;

    }
}
