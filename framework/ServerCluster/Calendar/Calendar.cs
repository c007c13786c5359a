/*
 * Data shapes for calendar items exchanged with the server. CalendarLong bundles the item and its
 * participants with an optional recurrence pattern, its reminders and its related items; per-user
 * status ranges and categories sit beside it. The types hold no logic: the defaults only give
 * empty collections instead of null and a recurrence that repeats each period.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;

namespace PELDEBEX.ServerCluster.Calendar
{
    public enum CalendarType
    {
        Appointment,
        Meeting
    }

    public enum MeetingStatus
    {
        None,
        NotConfirmed,
        Received,
        Cancelled
    }

    public enum ParticipantStatus
    {
        None,
        Accept,
        Decline,
        Tentative,
        TentativeAccept
    }

    /// <summary>Whether a calendar item is a single one or the pattern of a series.</summary>
    public enum RecurrenceType
    {
        None,
        Recurring
    }

    public static class CalendarConstant
    {
        /// <summary>Key of the appointment custom field that carries the CalendarLong.</summary>
        public const string CALENDARITEMCUSTOMFIELD = "CalendarLong";
    }

    public class Calendar : OwnerItem
    {
        /// <summary>
        /// Every calendar is created with ItemType.Calendar and an empty Guid passed to OwnerItem;
        /// Id is a separate property set afterwards.
        /// </summary>
        public Calendar()
            : base(ItemType.Calendar, Guid.Empty)
        {
        }

        public Guid Id { get; set; }

        public string UID { get; set; }

        public string Subject { get; set; }

        public string Location { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool AllDay { get; set; }

        public int VisualStatusId { get; set; }

        public Guid VisualLabelId { get; set; }

        public bool IsPrivate { get; set; }

        public bool IsPELDEBEXMeeting { get; set; }

        public CalendarType CalendarType { get; set; }

        public MeetingStatus MeetingStatus { get; set; }

        public RecurrenceType RecurrenceType { get; set; }

        public string Organizer { get; set; }

        public string OrganizerName { get; set; }

        /// <summary>
        /// Starts as an empty array, so it can be enumerated without a null check unless a caller
        /// sets it to null.
        /// </summary>
        public Participant[] Participants { get; set; } = new Participant[0];

        public Guid BodyBinaryFileId { get; set; }

        public Guid CreatedBy { get; set; }

        public DateTime CreatedOn { get; set; }

        public Guid ModifiedBy { get; set; }
    }

    public class Participant
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public ParticipantStatus Status { get; set; }
    }

    /// <summary>Recurrence pattern of a series; the frequency/range/day enums are the scheduler's own.</summary>
    public class Recurrence
    {
        /// <summary>
        /// These properties use the scheduler library's own types, so this class cannot be used
        /// without that library.
        /// </summary>
        public DevExpress.XtraScheduler.RecurrenceType RecurrenceFrequency { get; set; }

        public DevExpress.XtraScheduler.RecurrenceRange Range { get; set; }

        public DevExpress.XtraScheduler.WeekDays DayOfWeek { get; set; }

        public DevExpress.XtraScheduler.WeekOfMonth WeekOfMonth { get; set; }

        /// <summary>
        /// Defaults to 1, so a new pattern repeats each period of RecurrenceFrequency.
        /// </summary>
        public int Periodicity { get; set; } = 1;

        public int DayOfMonth { get; set; }

        public int MonthOfYear { get; set; }

        public int OccurrenceCount { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool AllDay { get; set; }
    }

    /// <summary>
    /// Linked to its calendar item by CalendarId, not by an object reference.
    /// </summary>
    public class Reminder
    {
        public Guid CalendarId { get; set; }

        /// <summary>Minutes before the start of the item.</summary>
        public int TimeBeforeStart { get; set; }

        public PELDEBEX.ServerCluster.Entity.ReminderType ReminderType { get; set; }
    }

    /// <summary>A calendar item with everything that hangs on it.</summary>
    public class CalendarLong
    {
        /// <summary>
        /// Calendar and Recurrence have no default, so both start null.
        /// </summary>
        public Calendar Calendar { get; set; }

        public Recurrence Recurrence { get; set; }

        /// <summary>
        /// Reminders and relations start as empty lists, so a new item has none but the lists are
        /// not null.
        /// </summary>
        public IList<Reminder> Reminders { get; set; } = new List<Reminder>();

        public IList<ItemRelation> ItemRelations { get; set; } = new List<ItemRelation>();

        public string BodyText { get; set; }

        /// <summary>Local path of the body file (MHT) while the item is edited.</summary>
        public string TempLoc { get; set; }

        public Guid NoteId { get; set; }

        public Guid OpportunityId { get; set; }

        public Guid PhoneId { get; set; }

        public Guid TaskId { get; set; }
    }

    /// <summary>
    /// A user's time range with a status id of the same kind as Calendar.VisualStatusId, carrying
    /// no item details.
    /// </summary>
    public class CalendarStatus
    {
        public Guid UserId { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public int VisualStatusId { get; set; }
    }

    public class CalendarCategory
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
