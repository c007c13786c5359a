// Stand-in for DevExpress XtraScheduler (the suite is not obtainable here): appointment import and the .ics reader.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using DevExpress.XtraScheduler.Exchange;

namespace DevExpress.XtraScheduler.Exchange
{
    public class AppointmentImportingEventArgs : CancelEventArgs
    {
        public AppointmentImportingEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; }
    }

    public delegate void AppointmentImportingEventHandler(object sender, AppointmentImportingEventArgs e);

    /// <summary>
    /// This stub's args carry only Handled. The DevExpress class also passes the caught exception
    /// as OriginalException, which a handler here cannot read.
    /// </summary>
    public class ExchangeExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void ExchangeExceptionEventHandler(object sender, ExchangeExceptionEventArgs e);

    /// <summary>Imports appointments into a storage; a failure is reported through <see cref="OnException"/> and rethrown unless handled.</summary>
    public abstract class AppointmentImporter
    {
        protected AppointmentImporter(SchedulerStorage storage)
        {
            Storage = storage;
        }

        public event AppointmentImportingEventHandler AppointmentImporting;
        public event ExchangeExceptionEventHandler OnException;

        public SchedulerStorage Storage { get; }

        public void Import(string path)
        {
            try
            {
                ImportCore(path);
            }
            catch (Exception)
            {
                ExchangeExceptionEventArgs args = new ExchangeExceptionEventArgs();
                OnException?.Invoke(this, args);
                if (!args.Handled)
                    throw;
            }
        }

        protected abstract void ImportCore(string path);

        /// <summary>Raises <see cref="AppointmentImporting"/> and adds the appointment to the storage unless cancelled.</summary>
        protected void AddAppointment(Appointment appointment)
        {
            AppointmentImportingEventArgs args = new AppointmentImportingEventArgs(appointment);
            AppointmentImporting?.Invoke(this, args);
            if (!args.Cancel)
                Storage.Appointments.Add(appointment);
        }
    }
}

namespace DevExpress.XtraScheduler.iCalendar
{
    /// <summary>
    /// Reads the VEVENTs of an .ics file: SUMMARY, LOCATION, DESCRIPTION, DTSTART, DTEND (UTC times made local, floating
    /// times as they are, VALUE=DATE as all-day); the UID goes to the custom field "UID".
    /// </summary>
    public class iCalendarImporter : AppointmentImporter
    {
        public iCalendarImporter(SchedulerStorage storage) : base(storage)
        {
        }

        protected override void ImportCore(string path)
        {
            Appointment appointment = null;
            DateTime? start = null, end = null;
            bool allDay = false;
            // Only the properties tested below are read. RRULE lines match no branch, so a
            // recurring event comes in as a single appointment, while DevExpress's importer keeps
            // its recurrence.
            foreach (string line in UnfoldedLines(path))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                    continue;
                // Everything after the first semicolon is dropped here, TZID included, so a time
                // given with a named zone is read as floating local time. DevExpress's importer
                // converts such a time by that zone.
                string name = line.Substring(0, colon).Split(';')[0].ToUpperInvariant();
                string value = line.Substring(colon + 1);
                bool isEvent = value.Equals("VEVENT", StringComparison.OrdinalIgnoreCase);
                if (name == "BEGIN" && isEvent)
                {
                    appointment = Storage.CreateAppointment(AppointmentType.Normal);
                    start = end = null;
                }
                else if (appointment == null)
                {
                    continue;
                }
                else if (name == "END" && isEvent)
                {
                    // An event without a start gives no appointment.
                    if (start.HasValue)
                    {
                        appointment.Start = start.Value;
                        appointment.End = end ?? appointment.Start;
                        appointment.AllDay = allDay;
                        AddAppointment(appointment);
                    }
                    appointment = null;
                }
                else if (name == "DTSTART")
                {
                    start = ParseTime(value, out allDay);
                }
                else if (name == "DTEND")
                {
                    end = ParseTime(value, out _);
                }
                else if (name == "UID" || name == "SUMMARY" || name == "LOCATION" || name == "DESCRIPTION")
                {
                    string text = Unescape(value);
                    if (name == "UID")
                        appointment.CustomFields["UID"] = text;
                    else if (name == "SUMMARY")
                        appointment.Subject = text;
                    else if (name == "LOCATION")
                        appointment.Location = text;
                    else
                        appointment.Description = text;
                }
            }
        }

        /// <summary>A date (yyyyMMdd, all-day) or a date-time, UTC when it ends with 'Z' (returned as local time).</summary>
        private static DateTime ParseTime(string value, out bool dateOnly)
        {
            value = value.Trim();
            dateOnly = value.Length == 8;
            if (dateOnly)
                return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
            bool utc = value.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
            DateTime time = DateTime.ParseExact(value.TrimEnd('Z', 'z'), "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
            return utc ? DateTime.SpecifyKind(time, DateTimeKind.Utc).ToLocalTime() : time;
        }

        private static string Unescape(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    c = text[++i];
                    if (c == 'n' || c == 'N')
                    {
                        sb.Append(Environment.NewLine);
                        continue;
                    }
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>The content lines of the file, a line starting with a space or tab continuing the one before.</summary>
        private static IEnumerable<string> UnfoldedLines(string path)
        {
            StringBuilder current = null;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (current != null && line.Length > 0 && (line[0] == ' ' || line[0] == '\t'))
                {
                    current.Append(line, 1, line.Length - 1);
                    continue;
                }
                if (current != null)
                    yield return current.ToString();
                current = new StringBuilder(line);
            }
            if (current != null)
                yield return current.ToString();
        }
    }
}
