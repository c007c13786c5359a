// Stand-in for DevExpress Skins (the suite is not obtainable here): SchedulerSkins, Skin, SkinColors.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
    public static class SchedulerSkins
    {
        private static readonly Skin _skin = new Skin();

        /// <summary>There is one fixed skin.</summary>
        public static Skin GetSkin(UserLookAndFeel provider) => _skin;
    }

    public class Skin
    {
        public SkinColors Colors { get; } = new SkinColors();
    }

    public class SkinColors
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>
        {
            { "properties.AppointmentShadingBrushColor", Color.FromArgb(255, 244, 188) },
        };

        /// <summary>The skin colour of that name; Color.Empty for an unknown name.</summary>
        public Color this[string name]
        {
            get
            {
                Color color;
                return _colors.TryGetValue(name, out color) ? color : Color.Empty;
            }
        }
    }
}
