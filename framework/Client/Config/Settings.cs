/*
 * Persists the user's client settings as key=value lines in one text file under the
 * application-data folder and exposes them as typed values. SettingsFile does the reading, the
 * merging write and the parsing, returning a default whenever a key is missing or fails to parse.
 * CalendarConfig, CalendarSharing and EditorConfig read the whole file again each time they are
 * asked, so a value written since the last call is picked up. Layout writes window bounds into the
 * same file under its own keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DevExpress.Schedule;
using DevExpress.XtraScheduler;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// The user's settings file: ApplicationData/PELDEBEX/settings.txt, one key=value a line.
    /// A missing file or key gives the default.
    /// </summary>
    internal static class SettingsFile
    {
        /// <summary>
        /// Guards the file so that a read in this process cannot see a half-written file from a
        /// Write; the lock is re-entrant, which lets Write call Read while holding it.
        /// </summary>
        private static readonly object _sync = new object();

        public static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PELDEBEX", "settings.txt");

        public static Dictionary<string, string> Read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            lock (_sync)
            {
                if (!File.Exists(FilePath))
                    return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    // Splits at the first '=' only, so a value may itself contain '='. A line
                    // without '=', or starting with it, is skipped, and a later duplicate key
                    // overwrites an earlier one.
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                        values[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
            return values;
        }

        /// <summary>Writes the given keys, keeping every other key of the file.</summary>
        public static void Write(IDictionary<string, string> changes)
        {
            lock (_sync)
            {
                // Reads under the same lock, so keys written by other callers are kept and only
                // the given keys change.
                Dictionary<string, string> values = Read();
                foreach (KeyValuePair<string, string> change in changes)
                    values[change.Key] = change.Value;
                List<string> lines = new List<string>();
                foreach (KeyValuePair<string, string> value in values)
                    lines.Add(value.Key + "=" + value.Value);
                // Creates the PELDEBEX folder on the first save; it does nothing when the folder
                // already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllLines(FilePath, lines);
            }
        }

        public static string Get(Dictionary<string, string> values, string key, string defaultValue)
        {
            return values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static bool GetBool(Dictionary<string, string> values, string key, bool defaultValue)
        {
            return values.TryGetValue(key, out string value) && bool.TryParse(value, out bool result) ? result : defaultValue;
        }

        public static TimeSpan GetTime(Dictionary<string, string> values, string key, TimeSpan defaultValue)
        {
            // Parsed with the invariant culture, so "08:30" gives 8 h 30 min in any locale; an
            // unparsable value falls back to the default rather than throwing.
            return values.TryGetValue(key, out string value) && TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out TimeSpan result) ? result : defaultValue;
        }

        public static T GetEnum<T>(Dictionary<string, string> values, string key, T defaultValue) where T : struct
        {
            // Enum.TryParse takes a name, a comma-separated list of flag names or a number,
            // case-sensitively; anything else gives the default.
            return values.TryGetValue(key, out string value) && Enum.TryParse(value, out T result) ? result : defaultValue;
        }

        public static string Format(TimeSpan value)
        {
            // Writes hours and minutes as two digits each, e.g. 8 h 5 min as "08:05", the form
            // GetTime reads back.
            return value.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The calendar view settings.</summary>
    public class CalendarConfig
    {
        private static readonly CalendarConfig _instance = new CalendarConfig();

        public TimeSpan DayStartTime { get; set; }
        public TimeSpan DayEndTime { get; set; }
        public bool DayShowWorkTimeOnly { get; set; }
        public WorkDaysCollection WorkWeekDays { get; set; }
        public bool MonthShowWeekend { get; set; }
        public bool MonthCompressWeekend { get; set; }
        public bool MonthShowStartTime { get; set; }
        public bool MonthShowEndTime { get; set; }
        public AppointmentStatusDisplayType MonthStatusDisplayType { get; set; }

        /// <summary>The one instance, loaded again from the settings file on each call.</summary>
        public static CalendarConfig InstanceOf()
        {
            // Every call reloads the one shared instance under a lock on it, so callers holding an
            // earlier reference see the new values too.
            lock (_instance)
            {
                _instance.Load();
            }
            return _instance;
        }

        private void Load()
        {
            Dictionary<string, string> values = SettingsFile.Read();
            DayStartTime = SettingsFile.GetTime(values, nameof(DayStartTime), new TimeSpan(8, 0, 0));
            DayEndTime = SettingsFile.GetTime(values, nameof(DayEndTime), new TimeSpan(18, 0, 0));
            DayShowWorkTimeOnly = SettingsFile.GetBool(values, nameof(DayShowWorkTimeOnly), true);
            WorkWeekDays = new WorkDaysCollection();
            // Stored as the enum text of the combined week days and read back as one flags value;
            // the default is the library's WorkDays value.
            WorkWeekDays.Add(SettingsFile.GetEnum(values, nameof(WorkWeekDays), WeekDays.WorkDays));
            MonthShowWeekend = SettingsFile.GetBool(values, nameof(MonthShowWeekend), true);
            MonthCompressWeekend = SettingsFile.GetBool(values, nameof(MonthCompressWeekend), true);
            MonthShowStartTime = SettingsFile.GetBool(values, nameof(MonthShowStartTime), true);
            MonthShowEndTime = SettingsFile.GetBool(values, nameof(MonthShowEndTime), true);
            MonthStatusDisplayType = SettingsFile.GetEnum(values, nameof(MonthStatusDisplayType), AppointmentStatusDisplayType.Bounds);
        }

        public void SaveConfig()
        {
            // Sends only these keys to Write, which merges them into the file; a null WorkWeekDays
            // is saved as 0.
            SettingsFile.Write(new Dictionary<string, string>
            {
                [nameof(DayStartTime)] = SettingsFile.Format(DayStartTime),
                [nameof(DayEndTime)] = SettingsFile.Format(DayEndTime),
                [nameof(DayShowWorkTimeOnly)] = DayShowWorkTimeOnly.ToString(),
                [nameof(WorkWeekDays)] = (WorkWeekDays?.GetWeekDays() ?? 0).ToString(),
                [nameof(MonthShowWeekend)] = MonthShowWeekend.ToString(),
                [nameof(MonthCompressWeekend)] = MonthCompressWeekend.ToString(),
                [nameof(MonthShowStartTime)] = MonthShowStartTime.ToString(),
                [nameof(MonthShowEndTime)] = MonthShowEndTime.ToString(),
                [nameof(MonthStatusDisplayType)] = MonthStatusDisplayType.ToString()
            });
        }
    }

    /// <summary>The sharing settings of the user's calendar.</summary>
    public class CalendarSharing
    {
        private static readonly CalendarSharing _instance = new CalendarSharing();

        public bool AppointmentsPrivateByDefault { get; private set; }

        public static CalendarSharing InstanceOf()
        {
            // Refreshed from the file on each call; a missing or unparsable value means items are
            // not private by default.
            _instance.AppointmentsPrivateByDefault = SettingsFile.GetBool(SettingsFile.Read(), nameof(AppointmentsPrivateByDefault), false);
            return _instance;
        }
    }

    /// <summary>The default font of the body editor.</summary>
    public static class EditorConfig
    {
        /// <summary>
        /// Reads the file on every access; Tahoma when the key is absent.
        /// </summary>
        public static string DefaultFont => SettingsFile.Get(SettingsFile.Read(), nameof(DefaultFont), "Tahoma");

        /// <summary>
        /// Parsed with the invariant culture and NumberStyles.Float: "10.5" gives 10.5, while a
        /// missing key or "10,5" fails to parse and gives 9.
        /// </summary>
        public static float DefaultFontSize =>
            float.TryParse(SettingsFile.Get(SettingsFile.Read(), nameof(DefaultFontSize), null), NumberStyles.Float, CultureInfo.InvariantCulture, out float size) ? size : 9f;
    }

    /// <summary>Window positions, stored under Layout.&lt;section&gt;.&lt;name&gt; as x,y,width,height.</summary>
    public class Layout
    {
        private static readonly Layout _instance = new Layout();

        public static Layout InstanceOf()
        {
            return _instance;
        }

        public void SaveLayout(string section, string name, Form form)
        {
            // A maximized or minimized form saves its RestoreBounds, the normal-state bounds. For
            // section "Main", name "Form" and a form at 10,20 sized 800x600, the line is
            // Layout.Main.Form=10,20,800,600.
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            SettingsFile.Write(new Dictionary<string, string>
            {
                ["Layout." + section + "." + name] = string.Join(",", bounds.X, bounds.Y, bounds.Width, bounds.Height)
            });
        }
    }
}
