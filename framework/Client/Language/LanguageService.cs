/*
 * Looks up user-interface texts by key in a table that is loaded once, at the first lookup, from a
 * text file. Texts are formatted with arguments when some are given. Integer ids are looked up as
 * their decimal strings, and a key with no entry comes back unchanged, so the screen shows the
 * key. Setting the language notifies subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PELDEBEX.Client.Language
{
    public delegate void LanguageChangedDlg(object sender, string language);

    /// <summary>
    /// Texts of the user interface, read from the English table Language/English.txt beside the
    /// assembly (one key=text a line). A key without text is returned as it is.
    /// </summary>
    public static class LanguageService
    {
        /// <summary>
        /// Lazy defers reading the file until the first GetString call; its default mode is
        /// thread-safe, so the file is read once.
        /// </summary>
        private static readonly Lazy<Dictionary<string, string>> _texts = new Lazy<Dictionary<string, string>>(LoadTexts);
        private static string _language = "English";

        public static event LanguageChangedDlg LanguageChanged;

        public static string ProductName => "Calendar";

        /// <summary>The current language; setting it raises <see cref="LanguageChanged"/>. Only English texts exist.</summary>
        public static string Language
        {
            get => _language;
            set
            {
                _language = value;
                // The sender is null because the class is static; the event fires even when the
                // new value equals the old one.
                LanguageChanged?.Invoke(null, value);
            }
        }

        public static string GetString(string key)
        {
            // A null key returns null rather than throwing.
            return key != null && _texts.Value.TryGetValue(key, out string text) ? text : key;
        }

        public static string GetString(string key, params object[] args)
        {
            if (key != null && _texts.Value.TryGetValue(key, out string text))
                return args == null || args.Length == 0 ? text : string.Format(text, args);
            // A missing key is returned unformatted, even when arguments were passed.
            return key;
        }

        public static string GetString(int id)
        {
            // The id is looked up by its decimal form, e.g. 42 looks up the key "42".
            return GetString(id.ToString());
        }

        public static string GetString(int id, params object[] args)
        {
            return GetString(id.ToString(), args);
        }

        private static Dictionary<string, string> LoadTexts()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            string path = Path.Combine(Path.GetDirectoryName(typeof(LanguageService).Assembly.Location), "Language", "English.txt");
            // With no file the table is empty, so every lookup returns its key.
            if (!File.Exists(path))
                return texts;
            foreach (string line in File.ReadAllLines(path))
            {
                int separator = line.IndexOf('=');
                // Skips comment lines and lines with no '=' or an empty key (separator at 0); only
                // the first '=' splits, so "a=b=c" gives key a and text b=c.
                if (separator <= 0 || line.StartsWith("#"))
                    continue;
                // A later line with the same key overwrites the earlier text.
                texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            return texts;
        }
    }

    /// <summary>Keys of the language table.</summary>
    public static class StringId
    {
        public const string Attributes_StartDate = nameof(Attributes_StartDate);
        public const string Calendar_SettingCaption = nameof(Calendar_SettingCaption);
        public const string Class_LblNo = nameof(Class_LblNo);
        public const string Class_TxtApply = nameof(Class_TxtApply);
        public const string FormReminders = nameof(FormReminders);
        public const string Msg_IntervalTimeSelect = nameof(Msg_IntervalTimeSelect);
        public const string Msg_NoConnection = nameof(Msg_NoConnection);
        public const string Msg_NoConnectionDuringRefreshEntity = nameof(Msg_NoConnectionDuringRefreshEntity);
        public const string Msg_NoConnectionDuringToRemoveReminder = nameof(Msg_NoConnectionDuringToRemoveReminder);
    }

    /// <summary>Keys of the language table shared by the libraries.</summary>
    public static class StringLibrary
    {
        public const string Warning = nameof(Warning);
    }
}
