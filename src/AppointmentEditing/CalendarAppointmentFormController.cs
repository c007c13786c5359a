/*
 * Extends the scheduler's appointment form controller so a custom field keyed "CalendarLong" is
 * edited on the appointment's working copy, counts toward change detection, and is copied back to
 * the source appointment in ApplyCustomFieldsValues.
 */
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using PELDEBEX.ServerCluster.Calendar;

namespace AppointmentEditing
{
    internal class CalendarAppointmentFormController : DevExpress.XtraScheduler.UI.AppointmentFormController
    {
        public CalendarAppointmentFormController(SchedulerControl control, Appointment appointment) : base(control, appointment)
        {
            
        }

        public CalendarLong EditedCalendar
        {
            get { return (CalendarLong)EditedAppointmentCopy.CustomFields["CalendarLong"]; }
            set { EditedAppointmentCopy.CustomFields["CalendarLong"] = value; }
        }

        private CalendarLong SourceAppointmentCustomCalendarLong
        {
            get { return (CalendarLong)SourceAppointment.CustomFields["CalendarLong"]; }
            set { SourceAppointment.CustomFields["CalendarLong"] = value; }
        }

        public override bool IsAppointmentChanged()
        {
            if (base.IsAppointmentChanged()) return true;

            // Base fields are unchanged here, so only a difference in the custom field, judged by
            // CalendarLong's own != operator, reports the appointment as changed.
            return SourceAppointmentCustomCalendarLong != EditedCalendar;
        }

        protected override void ApplyCustomFieldsValues()
        {
            // Only this custom field is written back; other custom fields on the source are left
            // as they are.
            SourceAppointmentCustomCalendarLong = EditedCalendar;
        }
    }
}
