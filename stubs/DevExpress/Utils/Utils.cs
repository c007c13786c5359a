// Stand-in for DevExpress Utils (the suite is not obtainable here): appearance, format, tool tip, image options, GraphicsCache, IDXDropDownControl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum FormatType { None, DateTime }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum WordWrap { Default, Wrap, NoWrap }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    /// <summary>Colours and font of a control or cell; Changed tells the owner to apply them.</summary>
    public class AppearanceObject
    {
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private Font _font;

        public event EventHandler Changed;

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public TextOptions TextOptions { get; } = new TextOptions();

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; Options.UseBackColor = true; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; Options.UseForeColor = true; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; Options.UseFont = true; Changed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>Applies the colours and font that were set to a control.</summary>
        internal void ApplyTo(Control control)
        {
            try
            {
                if (!_backColor.IsEmpty)
                {
                    control.BackColor = _backColor;
                }
            }
            catch (ArgumentException)
            {
                // the control does not support a transparent back colour
            }
            if (!_foreColor.IsEmpty)
            {
                control.ForeColor = _foreColor;
            }
            if (_font != null)
            {
                control.Font = _font;
            }
        }
    }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
    }

    public class ImageCollectionImageOptions
    {
        public event EventHandler Changed;
        private int _imageIndex = -1;
        private object _imageList;

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>A System.Windows.Forms.ImageList (or anything else, then no image is shown).</summary>
        public object ImageList
        {
            get { return _imageList; }
            set { _imageList = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>The image at ImageIndex in ImageList, or null.</summary>
        internal Image Image
        {
            get
            {
                // Only a System.Windows.Forms.ImageList yields an image in this stub. DevExpress
                // also accepts its own image collection types here, which give null in this stub.
                ImageList list = _imageList as ImageList;
                return list != null && _imageIndex >= 0 && _imageIndex < list.Images.Count ? list.Images[_imageIndex] : null;
            }
        }
    }

    public abstract class ToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem
    {
    }

    public class ToolTipItemCollection : IEnumerable<ToolTipItem>
    {
        private readonly List<ToolTipItem> _items = new List<ToolTipItem>();

        public ToolTipItem this[int index] => _items[index];

        public int Add(ToolTipItem item)
        {
            _items.Add(item);
            return _items.Count - 1;
        }

        public IEnumerator<ToolTipItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>A list that designer code fills with AddRange and callers enumerate.</summary>
    public class ItemList<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public void AddRange(T[] items)
        {
            _items.AddRange(items);
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }

    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Caches solid brushes by colour for painting code.</summary>
    public class GraphicsCache : IDisposable
    {
        private readonly Dictionary<Color, SolidBrush> _brushes = new Dictionary<Color, SolidBrush>();

        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }

        public Brush GetSolidBrush(Color color)
        {
            SolidBrush brush;
            if (!_brushes.TryGetValue(color, out brush))
            {
                brush = new SolidBrush(color);
                _brushes[color] = brush;
            }
            return brush;
        }

        public void Dispose()
        {
            foreach (SolidBrush brush in _brushes.Values)
            {
                brush.Dispose();
            }
            _brushes.Clear();
        }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>Something a DropDownButton can open below itself (a PopupMenu).</summary>
    public interface IDXDropDownControl
    {
        void Show(Control control, Point screenLocation);
    }
}
