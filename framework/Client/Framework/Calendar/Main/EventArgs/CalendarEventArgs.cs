using System;
using System.Collections.Generic;
using global::PELDEBEX.ServerCluster.Calendar;
using global::PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Calendar.Main.EventArgs
{
    /// <summary>Asks the calendar module to turn a calendar item into an appointment of its storage.</summary>
    public class ConvertCalendarToAppointmentEventArgs : System.EventArgs
    {
        public ConvertCalendarToAppointmentEventArgs(CalendarLong calendar)
        {
            CalendarLong = calendar;
        }

        public CalendarLong CalendarLong { get; }
    }

    /// <summary>What a new appointment is created with: subject, linked entities and linked items.</summary>
    public class NewAppointmentEventArgs : System.EventArgs
    {
        public NewAppointmentEventArgs()
        {
        }

        public NewAppointmentEventArgs(string subject, IList<Entity> entities, Guid opportunityId, Guid noteId, Guid taskId, Guid phoneId)
        {
            Subject = subject;
            Entities = entities;
            OpportunityId = opportunityId;
            NoteId = noteId;
            TaskId = taskId;
            PhoneId = phoneId;
        }

        public string Subject { get; set; }
        public IList<Entity> Entities { get; set; }
        public Guid OpportunityId { get; set; }
        public Guid NoteId { get; set; }
        public Guid TaskId { get; set; }
        public Guid PhoneId { get; set; }
    }
}
