using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Exchange;
using DevExpress.XtraScheduler.iCalendar;
using System;
using System.IO;
using PELDEBEX.Client.Global;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Mail;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    /// <summary>
    /// Class tiện ích Scheduler
    /// </summary>
    public static class SchedulerUtils
    {
        /// <summary>
        /// Static holder shared by every import: it is reset before each import, so a call whose
        /// file yields no appointment returns null.
        /// </summary>
        private static Appointment importedAppointment;

        /// <summary>
        /// Lấy ra 1 đối tượng Calendar từ 1 sự kiện trong MailBox
        /// </summary>
        /// <param name="storage">Kho lưu trữ Scheduler</param>
        /// <param name="event">Sự kiện</param>
        public static Appointment GetCalendarAppointment(SchedulerStorage storage, Event @event)
        {
            string tempFile = Path.Combine(Disk.GetTempFolder(Global.TempPath), $"{Guid.NewGuid()}.ics");

            // The event is written to a temporary .ics file because the iCalendar importer reads
            // from a file path.
            CalendarUtils.SaveIcsFile(@event, tempFile);
            if (!File.Exists(tempFile))
                return null;

            // The temporary file is removed once it has been read.
            Appointment appointment = ParseICSFile(storage, tempFile);
            File.Delete(tempFile);
            return appointment;
        }

        private static Appointment ParseICSFile(SchedulerStorage storage, string icsFile)
        {
            importedAppointment = null;
            iCalendarImporter importer = new iCalendarImporter(storage);
            importer.AppointmentImporting += Importer_AppointmentImporting;
            importer.OnException += Importer_OnException;
            importer.Import(icsFile);

            // Holds the last appointment raised during this import, or null when there was none or
            // the import failed.
            return importedAppointment;
        }

        private static void Importer_OnException(object sender, ExchangeExceptionEventArgs e)
        {
            importedAppointment = null;
            // Marking the exception handled keeps it from propagating out of Import; the caller
            // then sees null.
            e.Handled = true;
        }

        private static void Importer_AppointmentImporting(object sender, AppointmentImportingEventArgs e)
        {
            importedAppointment = e.Appointment;
        }

        /// <summary>
        /// Chuyển TimeSpan thành chuỗi giờ ngắn
        /// </summary>
        public static string ToShortTimeString(this TimeSpan timeOfDay)
            => new DateTime(timeOfDay.Ticks).ToShortTimeString();

        /// <summary>
        /// Chuyển combobox giờ sang timespan 
        /// </summary>
        public static TimeSpan ToTimeSpan(this ComboBoxEdit comboBoxEdit)
        {
            DateTime outdatetime;
            // On null, empty or unparsable values TryParse leaves DateTime.MinValue, giving
            // midnight.
            DateTime.TryParse(comboBoxEdit?.EditValue?.ToString(), out outdatetime);
            return outdatetime.TimeOfDay;
        }
    }
}
