// Stand-in for DevExpress XtraEditors.Repository/Controls/Mask (the suite is not obtainable here): editor settings, items, buttons, change events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, HotFlat }

    public enum ButtonPredefines { Glyph, Ellipsis, Combo }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    /// <summary>A combo item wrapping a value; the combo's SelectedItem/EditValue is the value.</summary>
    public class ComboBoxItem
    {
        public ComboBoxItem(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public override string ToString() => Value?.ToString() ?? "";
    }

    /// <summary>The items of a combo box; Changed tells the editor to refresh its list.</summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private readonly List<object> _items = new List<object>();

        public event EventHandler Changed;

        public int Count => _items.Count;

        public int Add(object item)
        {
            _items.Add(item);
            Changed?.Invoke(this, EventArgs.Empty);
            return _items.Count - 1;
        }

        public void AddRange(object[] items)
        {
            _items.AddRange(items);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            _items.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Index of the first item equal to the value (a ComboBoxItem matches by its Value); -1 if none.</summary>
        public int IndexOf(object value)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (Equals(_items[i], value) || Equals(GetValue(i), value))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The value of the item at the index (a ComboBoxItem's Value).</summary>
        public object GetValue(int index)
        {
            object item = _items[index];
            return item is ComboBoxItem cbi ? cbi.Value : item;
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class EditorButton
    {
        public EditorButton()
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; } = ButtonPredefines.Ellipsis;
    }

    public class EditorButtonCollection : ItemList<EditorButton>
    {
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor (its Properties); PropertiesChanged tells the editor to re-apply them.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly;

        public event EventHandler PropertiesChanged;

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; OnPropertiesChanged(); }
        }

        protected void OnPropertiesChanged()
        {
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle
        {
            get { return _textEditStyle; }
            set { _textEditStyle = value; OnPropertiesChanged(); }
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemPopupBaseAutoSearchEdit : RepositoryItemPopupBase
    {
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBaseAutoSearchEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();

        /// <summary>The older name of CalendarTimeProperties.</summary>
        public RepositoryItemTimeEdit VistaTimeProperties => CalendarTimeProperties;
    }

    public class BaseRepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = "";

        public bool AutoWidth { get; set; }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value ?? ""; OnPropertiesChanged(); }
        }
    }

    public class RepositoryItemCheckEdit : BaseRepositoryItemCheckEdit
    {
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        private int _maximum = 10;
        private TickStyle _tickStyle = TickStyle.BottomRight;

        public bool AllowFocused { get; set; } = true;

        public bool UseParentBackground { get; set; }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; OnPropertiesChanged(); }
        }

        public TickStyle TickStyle
        {
            get { return _tickStyle; }
            set { _tickStyle = value; OnPropertiesChanged(); }
        }
    }

    public class RepositoryItemRangeTrackBar : RepositoryItemTrackBar
    {
    }

    public struct TrackBarRange
    {
        public TrackBarRange(int minimum, int maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public int Minimum { get; }

        public int Maximum { get; }

        public override string ToString() => Minimum + " - " + Maximum;
    }
}
