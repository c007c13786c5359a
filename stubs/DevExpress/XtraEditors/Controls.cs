// Stand-in for DevExpress XtraEditors (the suite is not obtainable here): styled controls, buttons, label, panels, XtraForm, XtraUserControl.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    /// <summary>A self-painted control whose Appearance (colours, font) is applied to it.</summary>
    public class BaseStyleControl : BaseControl
    {
        public BaseStyleControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Appearance.Changed += (s, e) =>
            {
                Appearance.ApplyTo(this);
                Invalidate();
            };
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }

    public class BaseButton : BaseStyleControl
    {
        private bool _allowFocus = true;

        public bool AllowFocus
        {
            get { return _allowFocus; }
            set
            {
                _allowFocus = value;
                SetStyle(ControlStyles.Selectable, value);
                TabStop = value;
            }
        }

        public BorderStyles ButtonStyle { get; set; }
    }

    public class SimpleButtonImageOptions : ImageCollectionImageOptions
    {
        public ImageLocation Location { get; set; }
    }

    /// <summary>A push button: caption and image, Click on a mouse click or Space/Enter, DialogResult passed to its form.</summary>
    public class SimpleButton : BaseButton, IButtonControl
    {
        private bool _pressed;
        private bool _hover;
        private bool _isDefault;

        public SimpleButton()
        {
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
            ImageOptions.Changed += (s, e) => Invalidate();
            Size = new Size(75, 23);
        }

        public DialogResult DialogResult { get; set; }

        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();

        public int ImageIndex
        {
            get { return ImageOptions.ImageIndex; }
            set { ImageOptions.ImageIndex = value; }
        }

        /// <summary>Whether the button is drawn pressed (a CheckButton when checked).</summary>
        protected virtual bool DrawPushed => _pressed;

        /// <summary>Width kept free at the right edge (for a drop-down arrow).</summary>
        protected virtual int RightPadding => 0;

        public void NotifyDefault(bool value)
        {
            _isDefault = value;
            Invalidate();
        }

        public void PerformClick()
        {
            if (Enabled)
            {
                OnClick(EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (DialogResult != DialogResult.None)
            {
                Form form = FindForm();
                if (form != null)
                {
                    form.DialogResult = DialogResult;
                }
            }
            base.OnClick(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Enter || base.IsInputKey(keyData);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
            {
                PerformClick();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                if (AllowFocus)
                {
                    Focus();
                }
                _pressed = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            bool click = _pressed && e.Button == MouseButtons.Left && ClientRectangle.Contains(e.Location);
            _pressed = false;
            Invalidate();
            if (click)
            {
                // every press-and-release is a click, also a quick second one
                OnClick(EventArgs.Empty);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _hover = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hover = false;
            _pressed = false;
            Invalidate();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle r = ClientRectangle;
            if (ButtonStyle == BorderStyles.NoBorder || (ButtonStyle == BorderStyles.HotFlat && !_hover && !DrawPushed))
            {
                // no frame
            }
            else if (ButtonStyle == BorderStyles.HotFlat)
            {
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            }
            else
            {
                ButtonState state = !Enabled ? ButtonState.Inactive : DrawPushed ? ButtonState.Pushed : ButtonState.Normal;
                ControlPaint.DrawButton(g, r, state);
                if (_isDefault || Focused)
                {
                    g.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, Width - 1, Height - 1);
                }
            }
            r.Width -= RightPadding;
            r.Inflate(-3, -3);
            Image image = ImageOptions.Image;
            Color textColor = Enabled ? ForeColor : SystemColors.GrayText;
            TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
            if (image == null)
            {
                TextRenderer.DrawText(g, Text, Font, r, textColor, flags);
            }
            else if (ImageOptions.Location == ImageLocation.TopCenter)
            {
                g.DrawImage(image, r.X + (r.Width - image.Width) / 2, r.Y, image.Width, image.Height);
                Rectangle tr = new Rectangle(r.X, r.Y + image.Height, r.Width, Math.Max(0, r.Height - image.Height));
                TextRenderer.DrawText(g, Text, Font, tr, textColor, flags);
            }
            else
            {
                Size ts = string.IsNullOrEmpty(Text) ? Size.Empty : TextRenderer.MeasureText(g, Text, Font);
                int total = image.Width + (ts.Width > 0 ? ts.Width + 4 : 0);
                int x = r.X + Math.Max(0, (r.Width - total) / 2);
                g.DrawImage(image, x, r.Y + (r.Height - image.Height) / 2, image.Width, image.Height);
                Rectangle tr = new Rectangle(x + image.Width + 4, r.Y, Math.Max(0, r.Right - x - image.Width - 4), r.Height);
                TextRenderer.DrawText(g, Text, Font, tr, textColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
        }
    }

    /// <summary>A button that toggles Checked on each click (drawn pressed while checked).</summary>
    public class CheckButton : SimpleButton
    {
        private bool _checked;

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    Invalidate();
                    CheckedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected override bool DrawPushed => base.DrawPushed || _checked;

        protected override void OnClick(EventArgs e)
        {
            Checked = !Checked;
            base.OnClick(e);
        }
    }

    /// <summary>A button that opens its DropDownControl (a PopupMenu) below itself when clicked.</summary>
    public class DropDownButton : SimpleButton
    {
        public IDXDropDownControl DropDownControl { get; set; }

        /// <summary>The image list of ImageOptions.</summary>
        public object ImageList
        {
            get { return ImageOptions.ImageList; }
            set { ImageOptions.ImageList = value; }
        }

        protected override int RightPadding => 16;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Any click opens the drop-down in this stub; DevExpress opens it only from the arrow
            // part unless ActAsDropDown is set.
            DropDownControl?.Show(this, PointToScreen(new Point(0, Height)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = Width - 12;
            int y = Height / 2 - 2;
            Brush brush = Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText;
            e.Graphics.FillPolygon(brush, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
        }
    }

    /// <summary>A text label; sizes itself to the text (horizontally, or vertically with wrapping).</summary>
    public class LabelControl : BaseStyleControl
    {
        private LabelAutoSizeMode _autoSizeMode;
        private BorderStyles _borderStyle = BorderStyles.NoBorder;

        public LabelControl()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            Size = new Size(63, 13);
        }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set { _autoSizeMode = value; FitText(); }
        }

        public BorderStyles BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; Invalidate(); }
        }

        private bool Wraps => _autoSizeMode == LabelAutoSizeMode.Vertical || Appearance.TextOptions.WordWrap == WordWrap.Wrap;

        private TextFormatFlags Flags
        {
            get
            {
                TextFormatFlags flags = TextFormatFlags.NoPrefix | (Wraps ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
                switch (Appearance.TextOptions.HAlignment)
                {
                    case HorzAlignment.Center:
                        return flags | TextFormatFlags.HorizontalCenter;
                    case HorzAlignment.Far:
                        return flags | TextFormatFlags.Right;
                    default:
                        return flags;
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitText();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            FitText();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_autoSizeMode == LabelAutoSizeMode.Vertical)
            {
                FitText();
            }
        }

        private void FitText()
        {
            string text = string.IsNullOrEmpty(Text) ? " " : Text;
            if (_autoSizeMode == LabelAutoSizeMode.Vertical)
            {
                int height = TextRenderer.MeasureText(text, Font, new Size(Math.Max(1, Width), int.MaxValue), Flags).Height;
                if (Height != height)
                {
                    Height = height;
                }
            }
            else if (_autoSizeMode != LabelAutoSizeMode.None)
            {
                Size size = TextRenderer.MeasureText(text, Font, Size.Empty, Flags);
                if (Size != size)
                {
                    Size = size;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, Flags);
            if (_borderStyle != BorderStyles.NoBorder && _borderStyle != BorderStyles.Default)
            {
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            }
        }
    }

    /// <summary>A scrollable container whose Appearance (back colour, font) is applied to it.</summary>
    public class XtraScrollableControl : ScrollableControl, ISupportInitialize
    {
        public XtraScrollableControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
            Appearance.Changed += (s, e) =>
            {
                Appearance.ApplyTo(this);
                Invalidate();
            };
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }

    public class PanelControl : XtraScrollableControl
    {
        public PanelControl()
        {
            Size = new Size(200, 100);
        }

        public BorderStyles BorderStyle { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BorderStyle != BorderStyles.NoBorder)
            {
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            }
        }
    }

    /// <summary>A panel with a caption bar showing Text (unless ShowCaption is false).</summary>
    public class GroupControl : PanelControl
    {
        private bool _showCaption = true;

        public bool ShowCaption
        {
            get { return _showCaption; }
            set
            {
                _showCaption = value;
                PerformLayout();
                Invalidate();
            }
        }

        private int CaptionHeight => _showCaption ? Font.Height + 6 : 0;

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                int h = CaptionHeight;
                return new Rectangle(r.X, r.Y + h, r.Width, Math.Max(0, r.Height - h));
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_showCaption)
            {
                Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
                e.Graphics.FillRectangle(SystemBrushes.Control, caption);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, caption.Height - 1);
                caption.Inflate(-4, 0);
                TextRenderer.DrawText(e.Graphics, Text, Font, caption, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
        }
    }

    public class BaseFormIconOptions
    {
        private readonly Form _form;

        public BaseFormIconOptions(Form form)
        {
            _form = form;
        }

        public Icon Icon
        {
            get { return _form.Icon; }
            set { _form.Icon = value; }
        }
    }

    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new BaseFormIconOptions(this);
            Appearance.Changed += (s, e) =>
            {
                if (Appearance.BackColor.A == 255 || Appearance.BackColor.IsEmpty)
                {
                    Appearance.ApplyTo(this);
                }
            };
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public BaseFormIconOptions IconOptions { get; }
    }

    public class XtraUserControl : UserControl
    {
    }
}
