using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PELDEBEX.Library.FormLibrary
{
    /// <summary>
    /// Editor of an HTML body. The body is shown as plain text; once the user changes it,
    /// <see cref="Html"/> gives the typed text as HTML, one paragraph per line.
    /// </summary>
    public class SimpleEditor : UserControl
    {
        private readonly TextBox _textBox;
        private string _html = "";
        private bool _changed;
        private bool _loading;
        private string _editorFont = "Tahoma";
        private float _editorFontSize = 9f;

        public SimpleEditor()
        {
            _textBox = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            _textBox.TextChanged += (sender, e) => _changed |= !_loading;
            Controls.Add(_textBox);
        }

        public string Html
        {
            get => _changed ? SimpleEditorUtils.BuildHtml(_editorFont, _editorFontSize, _textBox.Text) : _html;
            set
            {
                _html = value ?? "";
                _loading = true;
                _textBox.Text = SimpleEditorUtils.GetText(_html);
                _loading = false;
                _changed = false;
            }
        }

        public bool ReadOnly
        {
            get => _textBox.ReadOnly;
            set => _textBox.ReadOnly = value;
        }

        public string EditorFont
        {
            get => _editorFont;
            set { _editorFont = value; UpdateFont(); }
        }

        public float EditorFontSize
        {
            get => _editorFontSize;
            set { _editorFontSize = value; UpdateFont(); }
        }

        /// <summary>Loads an HTML file as the body.</summary>
        public void LoadDocument(string path)
        {
            Html = File.ReadAllText(path);
        }

        /// <summary>Writes the body as a MIME (MHT) document with one text/html part.</summary>
        public void SaveDocumentAsMht(string path)
        {
            string boundary = "----=_NextPart_" + Guid.NewGuid().ToString("N");
            StringBuilder mht = new StringBuilder();
            mht.Append("MIME-Version: 1.0\r\n");
            mht.Append("Content-Type: multipart/related; boundary=\"" + boundary + "\"; type=\"text/html\"\r\n\r\n");
            mht.Append("--" + boundary + "\r\n");
            mht.Append("Content-Type: text/html; charset=\"utf-8\"\r\n");
            mht.Append("Content-Transfer-Encoding: 8bit\r\n\r\n");
            mht.Append(Html + "\r\n");
            mht.Append("--" + boundary + "--\r\n");
            File.WriteAllText(path, mht.ToString(), new UTF8Encoding(false));
        }

        private void UpdateFont()
        {
            _textBox.Font = new System.Drawing.Font(_editorFont, _editorFontSize);
        }
    }

    public static class SimpleEditorUtils
    {
        /// <summary>An empty HTML document in the given font.</summary>
        public static string GetRichEditEmptyHtml(string fontName, float fontSize)
        {
            return BuildHtml(fontName, fontSize, "");
        }

        /// <summary>An HTML document whose body holds the text, each line escaped in its own paragraph.</summary>
        internal static string BuildHtml(string fontName, float fontSize, string text)
        {
            StringBuilder body = new StringBuilder();
            if (text.Length > 0)
            {
                string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
                for (int i = 0; i < lines.Length; i++)
                    body.Append(i == 0 ? "" : "\n").Append("<p>").Append(WebUtility.HtmlEncode(lines[i])).Append("</p>");
            }
            return "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head>"
                + "<body style=\"font-family:'" + WebUtility.HtmlEncode(fontName) + "';font-size:" + fontSize.ToString(CultureInfo.InvariantCulture) + "pt\">"
                + body + "</body></html>";
        }

        /// <summary>The text of an HTML document as shown to the user: line breaks for paragraphs and breaks.</summary>
        internal static string GetText(string html)
        {
            string text = Regex.Replace(html, @"(?is)<(head|script|style)\b.*?</\1\s*>", "");
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"(?i)<br\s*/?>|</(p|div|li|tr|h[1-6])\s*>\s*", "\n");
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            return text.Trim(' ', '\n').Replace("\n", "\r\n");
        }
    }
}
