/*
 * Writes calendar events as iCalendar text and pulls the HTML out of MHT (MIME) files. SaveIcsFile
 * builds a VCALENDAR with one VEVENT, escapes text values and folds each property line at 75 UTF-8
 * octets; times go out in UTC, and all-day events as dates. ConvertMhtFileToHtmlFile finds the
 * first text/html part by walking multipart bodies recursively. It then undoes that part's
 * quoted-printable or base64 transfer encoding, decodes the result with the part's charset, and
 * saves it as UTF-8 HTML.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PELDEBEX.Utils.Mail
{
    public class Event
    {
        public string Uid { get; set; }

        public string Summary { get; set; }

        public string Location { get; set; }

        public string Description { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public bool AllDay { get; set; }
    }

    public static class CalendarUtils
    {
        /// <summary>Writes the event as an iCalendar file (one VEVENT).</summary>
        public static void SaveIcsFile(Event @event, string path)
        {
            var sb = new StringBuilder();
            sb.Append("BEGIN:VCALENDAR\r\n");
            sb.Append("VERSION:2.0\r\n");
            sb.Append("PRODID:-//PELDEBEX//Calendar//EN\r\n");
            sb.Append("BEGIN:VEVENT\r\n");
            // A missing Uid gets a fresh Guid, so saving the same event twice without a Uid gives
            // two different UIDs.
            AppendLine(sb, "UID:" + Escape(string.IsNullOrEmpty(@event.Uid) ? Guid.NewGuid().ToString() : @event.Uid));
            AppendLine(sb, "DTSTAMP:" + FormatUtc(DateTime.UtcNow));
            if (@event.AllDay)
            {
                AppendLine(sb, "DTSTART;VALUE=DATE:" + @event.Start.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                // A date-valued DTEND is exclusive, so a one-day event must end on the next day.
                // Start and End both on day 5 give DTSTART day 5 and DTEND day 6, while an End
                // already after Start's date is kept.
                DateTime end = @event.End.Date > @event.Start.Date ? @event.End.Date : @event.Start.Date.AddDays(1);
                AppendLine(sb, "DTEND;VALUE=DATE:" + end.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            }
            else if (@event.Start != DateTime.MinValue)
            {
                // Reached only for a timed event whose Start is set; a Start equal to
                // DateTime.MinValue leaves the event with no DTSTART or DTEND.
                AppendLine(sb, "DTSTART:" + FormatUtc(@event.Start));
                AppendLine(sb, "DTEND:" + FormatUtc(@event.End));
            }
            if (!string.IsNullOrEmpty(@event.Summary))
            {
                AppendLine(sb, "SUMMARY:" + Escape(@event.Summary));
            }
            if (!string.IsNullOrEmpty(@event.Location))
            {
                AppendLine(sb, "LOCATION:" + Escape(@event.Location));
            }
            if (!string.IsNullOrEmpty(@event.Description))
            {
                AppendLine(sb, "DESCRIPTION:" + Escape(@event.Description));
            }
            sb.Append("END:VEVENT\r\n");
            sb.Append("END:VCALENDAR\r\n");
            // UTF8Encoding(false) writes no byte-order mark, so the file starts directly with
            // BEGIN:VCALENDAR.
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        private static string FormatUtc(DateTime time)
        {
            // ToUniversalTime treats Unspecified and Local alike as local time. For example, 14:30
            // local at UTC+2 is written as T123000Z.
            DateTime utc = time.Kind == DateTimeKind.Utc ? time : time.ToUniversalTime();
            return utc.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        private static string Escape(string text)
        {
            // Backslash is escaped first, so the backslashes added before ; and , are not doubled.
            // CRLF is replaced before lone CR and LF, so a Windows line break becomes one \n, not
            // two.
            return text.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,")
                .Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        /// <summary>Appends a content line folded at 75 octets (continuation lines start with a space).</summary>
        private static void AppendLine(StringBuilder sb, string line)
        {
            // Counts UTF-8 bytes, not chars. A line of 80 ASCII chars becomes 75 chars, then CRLF,
            // a space and the other 5. The space counts as the first octet of each continuation
            // line, so a continuation holds 74 ASCII chars.
            int octets = 0;
            int limit = 75;
            foreach (char c in line)
            {
                // A lone surrogate char is counted as the 3-byte replacement character, so a
                // surrogate pair counts 6 octets; lines with such pairs fold earlier than 75 real
                // bytes.
                int size = Encoding.UTF8.GetByteCount(c.ToString());
                // No break goes before a low surrogate, so both halves of a pair stay on the same
                // line.
                if (octets + size > limit && !char.IsLowSurrogate(c))
                {
                    sb.Append("\r\n ");
                    octets = 1;
                }
                sb.Append(c);
                octets += size;
            }
            sb.Append("\r\n");
        }
    }

    public static class MhtUtils
    {
        /// <summary>
        /// Extracts the text/html part of an MHT (MIME) file into a new .html file in <paramref name="outputFolder"/>
        /// and returns its path. A file that is not MIME is taken as HTML as it is.
        /// </summary>
        public static string ConvertMhtFileToHtmlFile(string mhtFile, string outputFolder)
        {
            // ExtractHtml gets the whole file as text, one char per byte, so each part's bytes can
            // be recovered exactly before its own charset is applied.
            string html = ExtractHtml(Latin1.GetString(File.ReadAllBytes(mhtFile)));
            Directory.CreateDirectory(outputFolder);
            // The name is a fresh Guid, so repeated conversions into the same folder never
            // overwrite one another.
            string path = Path.Combine(outputFolder, Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(path, html, new UTF8Encoding(false));
            return path;
        }

        // The file is read byte for byte (Latin-1) and each part decoded with its own charset.
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private static string ExtractHtml(string mime)
        {
            // Line ends are normalised to LF, so header/body splitting and the part handling only
            // need to look for \n.
            string text = mime.Replace("\r\n", "\n");
            SplitPart(text, out string headers, out string body);
            string contentType = Header(headers, "Content-Type");
            if (contentType == null)
            {
                // Without a Content-Type header the input is not treated as MIME. The original
                // text, still with its CRLFs, is turned back into the file's bytes and read as
                // UTF-8.
                return Encoding.UTF8.GetString(Latin1.GetBytes(mime));
            }

            // The boundary may be quoted or bare; its value stops at a quote or a semicolon.
            Match boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (contentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) && boundary.Success)
            {
                string marker = "--" + boundary.Groups[1].Value;
                // Text before the first marker is the preamble and is skipped. A piece starting
                // with -- follows the closing marker --boundary-- and ends the walk.
                foreach (string part in body.Split(new[] { marker }, StringSplitOptions.None).Skip(1))
                {
                    if (part.StartsWith("--"))
                    {
                        break;
                    }
                    string content = part.TrimStart('\n').TrimEnd('\n');
                    SplitPart(content, out string partHeaders, out _);
                    string partType = Header(partHeaders, "Content-Type") ?? string.Empty;
                    // The first text/html or nested multipart part decides the result. A nested
                    // multipart part with no HTML gives an empty string, and later parts are not
                    // tried.
                    if (partType.StartsWith("text/html", StringComparison.OrdinalIgnoreCase) || partType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
                    {
                        return ExtractHtml(content);
                    }
                }
                // A multipart body without an HTML part gives an empty string, which is written
                // out as an empty file.
                return string.Empty;
            }

            // A single-part body is decoded whatever its type, so a plain text/plain message comes
            // back as its text.
            return Decode(body, Header(headers, "Content-Transfer-Encoding"), Charset(contentType));
        }

        private static void SplitPart(string text, out string headers, out string body)
        {
            // Headers end at the first blank line. Without one, the whole text counts as headers
            // and the body is empty.
            int end = text.IndexOf("\n\n", StringComparison.Ordinal);
            headers = end < 0 ? text : text.Substring(0, end);
            body = end < 0 ? string.Empty : text.Substring(end + 2);
        }

        private static string Header(string headers, string name)
        {
            // Unfolds continuation lines that start with a space or tab, so a parameter such as
            // boundary placed on the next line is still found.
            string unfolded = Regex.Replace(headers, "\n[ \t]+", " ");
            // Multiline lets ^ match at each header line; the first header with that name is the
            // one returned.
            Match m = Regex.Match(unfolded, "^" + Regex.Escape(name) + @":\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value.Trim() : null;
        }

        private static Encoding Charset(string contentType)
        {
            Match m = Regex.Match(contentType, "charset=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            try
            {
                // A Content-Type without a charset, or with a name GetEncoding rejects, falls back
                // to UTF-8.
                return m.Success ? Encoding.GetEncoding(m.Groups[1].Value) : Encoding.UTF8;
            }
            catch (ArgumentException)
            {
                return Encoding.UTF8;
            }
        }

        private static string Decode(string body, string transferEncoding, Encoding encoding)
        {
            // Any other or absent transfer encoding (7bit, 8bit, binary) means the text already is
            // the raw bytes, which Latin-1 recovers.
            switch ((transferEncoding ?? string.Empty).ToLowerInvariant())
            {
                case "quoted-printable":
                    return encoding.GetString(DecodeQuotedPrintable(body));
                case "base64":
                    return encoding.GetString(Convert.FromBase64String(Regex.Replace(body, @"\s", string.Empty)));
                default:
                    return encoding.GetString(Latin1.GetBytes(body));
            }
        }

        private static byte[] DecodeQuotedPrintable(string body)
        {
            var bytes = new MemoryStream();
            // Soft line breaks (= at the end of a line) are removed first, joining wrapped lines.
            // Line ends here are already LF.
            string text = body.Replace("=\n", string.Empty);
            for (int i = 0; i < text.Length; i++)
            {
                // =XX with two hex digits becomes that byte: =C3=A9 gives the bytes C3 A9, which a
                // UTF-8 charset then reads as é. An = not followed by two hex digits is kept as it
                // is.
                if (text[i] == '=' && i + 2 < text.Length && IsHex(text[i + 1]) && IsHex(text[i + 2]))
                {
                    bytes.WriteByte(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    // Hard line breaks go back into the bytes as CRLF, the MIME line end.
                    byte[] raw = Latin1.GetBytes(text[i] == '\n' ? "\r\n" : text[i].ToString());
                    bytes.Write(raw, 0, raw.Length);
                }
            }
            return bytes.ToArray();
        }

        private static bool IsHex(char c) => Uri.IsHexDigit(c);
    }
}
