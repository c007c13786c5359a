/*
 * Form helpers: placing a form over its owner, disabling a control tree apart from chosen
 * controls, and a modal message box built from scratch. SetReadOnly walks the tree depth-first
 * through Disable, which reports upward whether a listed control lies beneath, so the containers
 * of kept controls stay enabled. The message box maps the button set to dialog results, sizes the
 * form from the measured text and lines the buttons up right-aligned under it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Library.FormLibrary
{
    public static class Common
    {
        /// <summary>Centres the form on its owner, or on the screen when there is no owner.</summary>
        public static void CenterFormStartPosition(Form form, Form owner)
        {
            if (owner == null)
            {
                form.StartPosition = FormStartPosition.CenterScreen;
                return;
            }
            form.StartPosition = FormStartPosition.Manual;
            // e.g. an owner at Left 100 with Width 800 and a form of Width 400 gives x = 100 +
            // (800 - 400) / 2 = 300; a form larger than its owner gets a negative offset and
            // starts above or left of it.
            form.Location = new Point(owner.Left + (owner.Width - form.Width) / 2, owner.Top + (owner.Height - form.Height) / 2);
        }

        /// <summary>Disables every control under <paramref name="root"/> except the listed ones (and the containers holding them).</summary>
        public static void SetReadOnly(Control root, IList<Component> exceptions)
        {
            foreach (Control child in root.Controls)
                Disable(child, exceptions);
        }

        /// <summary>Returns true when the control is, or contains, an exception and so stays enabled.</summary>
        private static bool Disable(Control control, IList<Component> exceptions)
        {
            // A listed control is left untouched together with its children, and it counts as
            // kept.
            if (exceptions != null && exceptions.Contains(control))
                return true;
            bool keep = false;
            // |= does not short-circuit, so every child is visited and all unlisted siblings are
            // disabled even after one child is kept.
            foreach (Control child in control.Controls)
                keep |= Disable(child, exceptions);
            // Disabling a container would also disable the kept controls inside it, so only
            // containers with nothing kept below them are disabled.
            if (!keep)
                control.Enabled = false;
            return keep;
        }
    }

    /// <summary>The product's message box: a small modal form with the text and one button per choice.</summary>
    public static class PELDEBEXMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Any other button set, OK included, gets a single OK button.
            DialogResult[] results = buttons switch
            {
                MessageBoxButtons.OKCancel => new[] { DialogResult.OK, DialogResult.Cancel },
                MessageBoxButtons.AbortRetryIgnore => new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore },
                MessageBoxButtons.YesNoCancel => new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
                MessageBoxButtons.YesNo => new[] { DialogResult.Yes, DialogResult.No },
                MessageBoxButtons.RetryCancel => new[] { DialogResult.Retry, DialogResult.Cancel },
                _ => new[] { DialogResult.OK }
            };
            using (Form form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;

                // The text wraps at 400 pixels; null text is measured as empty.
                Size textSize = TextRenderer.MeasureText(text ?? "", form.Font, new Size(400, 0), TextFormatFlags.WordBreak);
                Label label = new Label { Text = text, Location = new Point(12, 16), Size = new Size(textSize.Width + 8, textSize.Height + 4) };
                form.Controls.Add(label);

                // Each button is 75 wide with a 6-pixel gap, a step of 81; e.g. three buttons take
                // 3 * 81 - 6 = 237 pixels.
                int buttonsWidth = results.Length * 81 - 6;
                // The form is as wide as whichever is wider: the label plus a 12 margin, or the
                // button row plus 12 on each side.
                int width = System.Math.Max(label.Right + 12, buttonsWidth + 24);
                int top = label.Bottom + 16;
                for (int i = 0; i < results.Length; i++)
                {
                    // The buttons are right-aligned with a 12 margin, the first starting at width
                    // - 12 - buttonsWidth.
                    Button button = new Button
                    {
                        Text = results[i].ToString(),
                        DialogResult = results[i],
                        Size = new Size(75, 25),
                        Location = new Point(width - 12 - buttonsWidth + i * 81, top)
                    };
                    form.Controls.Add(button);
                    // The first button answers Enter.
                    if (i == 0)
                        form.AcceptButton = button;
                    // Esc gives Cancel when the set has a Cancel button; a lone OK button also
                    // answers Esc.
                    if (results[i] == DialogResult.Cancel || results.Length == 1)
                        form.CancelButton = button;
                }
                // The height leaves 25 for the buttons and 12 below them.
                form.ClientSize = new Size(width, top + 37);
                // A form shown with ShowDialog is not disposed on close, which is why the using
                // block is needed.
                return form.ShowDialog(owner);
            }
        }
    }
}
