// Stand-in for DevExpress XtraScheduler (the suite is not obtainable here): appointments, recurrence info, reminders.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }

    public enum AppointmentStatusType { Free = 0, Tentative = 1, Busy = 2, OutOfOffice = 3, WorkingElsewhere = 4, Custom = 5 }

    public enum RecurrenceType { Daily, Weekly, Monthly, Yearly, Minutely, Hourly }

    public enum RecurrenceRange { NoEndDate, OccurrenceCount, EndByDate }

    [Flags]
    public enum WeekDays
    {
        Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64,
        WeekendDays = 65, WorkDays = 62, EveryDay = 127
    }

    public enum WeekOfMonth { None, First, Second, Third, Fourth, Last }

    public enum FirstDayOfWeek { System, Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }

    public enum SchedulerViewType { Day, Week, Month, WorkWeek }

    public enum AppointmentStatusDisplayType { Never, Time, Bounds }

    public enum AppointmentTimeVisibility { Auto, Always, Never }

    public interface IPersistentObject
    {
        void Delete();
    }

    public interface Appointment : IPersistentObject
    {
        AppointmentType Type { get; }
        bool AllDay { get; set; }
        DateTime Start { get; set; }
        DateTime End { get; set; }
        TimeSpan Duration { get; set; }
        string Subject { get; set; }
        string Location { get; set; }
        string Description { get; set; }
        object StatusKey { get; set; }
        object LabelKey { get; set; }
        object ResourceId { get; set; }
        CustomFieldCollection CustomFields { get; }
        RecurrenceInfo RecurrenceInfo { get; }
        bool IsRecurring { get; }
        Appointment RecurrencePattern { get; }
        string TimeZoneId { get; set; }
        bool HasReminder { get; set; }
        Reminder Reminder { get; }
        Appointment Copy();
    }

    /// <summary>The one implementation of <see cref="Appointment"/>; stored appointments notify their storage on change.</summary>
    internal sealed class AppointmentItem : Appointment
    {
        private DateTime _start;
        private TimeSpan _duration;
        private bool _allDay;
        private string _subject, _location, _description, _timeZoneId;
        private object _statusKey = 0, _labelKey = 0, _resourceId;
        private Reminder _reminder;
        private RecurrenceInfo _recurrenceInfo;
        private int _lockCount;

        internal AppointmentItem(AppointmentType type)
        {
            Type = type;
            _start = DateTime.Today;
            if (type == AppointmentType.Pattern)
                _recurrenceInfo = new RecurrenceInfo { Start = _start };
        }

        internal AppointmentStorage Storage { get; set; }
        /// <summary>The position of an occurrence (or exception) in its series.</summary>
        internal int RecurrenceIndex { get; set; } = -1;

        public AppointmentType Type { get; internal set; }

        /// <summary>Turning AllDay on snaps the appointment to whole days (at least one).</summary>
        public bool AllDay
        {
            get => _allDay;
            set
            {
                if (value && !_allDay)
                {
                    DateTime end = End;
                    _start = _start.Date;
                    _duration = TimeSpan.FromDays(Math.Max(1, Math.Ceiling((end - _start).TotalDays)));
                }
                Set(ref _allDay, value);
            }
        }

        public DateTime Start { get => _start; set => Set(ref _start, value); }
        public DateTime End { get => _start + _duration; set => Set(ref _duration, value < _start ? TimeSpan.Zero : value - _start); }
        public TimeSpan Duration { get => _duration; set => Set(ref _duration, value < TimeSpan.Zero ? TimeSpan.Zero : value); }
        public string Subject { get => _subject; set => Set(ref _subject, value); }
        public string Location { get => _location; set => Set(ref _location, value); }
        public string Description { get => _description; set => Set(ref _description, value); }
        public object StatusKey { get => _statusKey; set => Set(ref _statusKey, value); }
        public object LabelKey { get => _labelKey; set => Set(ref _labelKey, value); }
        public object ResourceId { get => _resourceId; set => Set(ref _resourceId, value); }
        public string TimeZoneId { get => _timeZoneId; set => Set(ref _timeZoneId, value); }
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();
        public RecurrenceInfo RecurrenceInfo => RecurrencePattern?.RecurrenceInfo ?? _recurrenceInfo;
        public bool IsRecurring => Type != AppointmentType.Normal;
        public Appointment RecurrencePattern { get; internal set; }
        public Reminder Reminder => _reminder;

        public bool HasReminder
        {
            get => _reminder != null;
            set
            {
                if (value == HasReminder)
                    return;
                _reminder = value ? new Reminder(this) : null;
                Changed();
            }
        }

        public Appointment Copy()
        {
            AppointmentItem copy = new AppointmentItem(Type);
            copy.Assign(this);
            return copy;
        }

        /// <summary>Copies every field (custom fields, recurrence and reminder included) from <paramref name="source"/>.</summary>
        public void Assign(Appointment source) => Assign(source, true);

        internal void Assign(Appointment source, bool customFields)
        {
            _lockCount++;
            try
            {
                _allDay = source.AllDay;
                _start = source.Start;
                _duration = source.Duration;
                _subject = source.Subject;
                _location = source.Location;
                _description = source.Description;
                _statusKey = source.StatusKey;
                _labelKey = source.LabelKey;
                _resourceId = source.ResourceId;
                _timeZoneId = source.TimeZoneId;
                if (customFields)
                    CustomFields.Assign(source.CustomFields);
                Type = source.Type;
                RecurrencePattern = source.RecurrencePattern;
                RecurrenceIndex = (source as AppointmentItem)?.RecurrenceIndex ?? -1;
                if (Type == AppointmentType.Pattern)
                    (_recurrenceInfo ??= new RecurrenceInfo()).Assign(source.RecurrenceInfo);
                else
                    _recurrenceInfo = null;
                _reminder = source.Reminder == null ? null : new Reminder(this, source.Reminder);
            }
            finally
            {
                _lockCount--;
            }
            Changed();
        }

        internal static AppointmentItem CreateOccurrence(Appointment pattern, int index, DateTime start)
        {
            AppointmentItem occurrence = (AppointmentItem)pattern.Copy();
            occurrence.Type = AppointmentType.Occurrence;
            occurrence._recurrenceInfo = null;
            occurrence.RecurrencePattern = pattern;
            occurrence.RecurrenceIndex = index;
            occurrence._start = start;
            return occurrence;
        }

        /// <summary>Whether the editable fields (recurrence and reminder included, custom fields not) equal those of <paramref name="other"/>.</summary>
        internal bool SameAs(Appointment other) =>
            Type == other.Type && _allDay == other.AllDay && _start == other.Start && _duration == other.Duration
            && _subject == other.Subject && _location == other.Location && _description == other.Description
            && Equals(_statusKey, other.StatusKey) && Equals(_labelKey, other.LabelKey) && Equals(_resourceId, other.ResourceId)
            && _timeZoneId == other.TimeZoneId && HasReminder == other.HasReminder
            && (!HasReminder || _reminder.TimeBeforeStart == other.Reminder.TimeBeforeStart)
            && (_recurrenceInfo == null || _recurrenceInfo.SameAs(other.RecurrenceInfo));

        /// <summary>Turns this appointment into a pattern with <paramref name="info"/> (null: back to a normal appointment).</summary>
        internal void SetRecurrence(RecurrenceInfo info)
        {
            if (info == null)
            {
                Type = AppointmentType.Normal;
                _recurrenceInfo = null;
            }
            else
            {
                Type = AppointmentType.Pattern;
                _recurrenceInfo ??= new RecurrenceInfo();
                _recurrenceInfo.Assign(info);
            }
            Changed();
        }

        /// <summary>Removes the appointment; an occurrence of a stored series is kept as a deleted exception instead.</summary>
        public void Delete()
        {
            AppointmentStorage storage = Storage ?? (RecurrencePattern as AppointmentItem)?.Storage;
            if (storage == null)
                return;
            if (Type == AppointmentType.Occurrence)
            {
                AppointmentItem deleted = (AppointmentItem)Copy();
                deleted.Type = AppointmentType.DeletedOccurrence;
                storage.Add(deleted);
            }
            else if (Type == AppointmentType.ChangedOccurrence)
            {
                Type = AppointmentType.DeletedOccurrence;
                Changed();
            }
            else
            {
                storage.Remove(this);
            }
        }

        private void Set<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            Changed();
        }

        internal void Changed()
        {
            if (_lockCount == 0)
                Storage?.OnAppointmentChanged();
        }
    }

    public class CustomFieldCollection
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public object this[string name]
        {
            get => _values.TryGetValue(name, out object value) ? value : null;
            set => _values[name] = value;
        }

        internal void Assign(CustomFieldCollection source)
        {
            _values.Clear();
            foreach (KeyValuePair<string, object> pair in source._values)
                _values[pair.Key] = pair.Value;
        }
    }

    public interface IRecurrenceInfo
    {
        RecurrenceType Type { get; set; }
        RecurrenceRange Range { get; set; }
        bool AllDay { get; set; }
        int DayNumber { get; set; }
        DateTime Start { get; set; }
        DateTime End { get; set; }
        int Month { get; set; }
        int OccurrenceCount { get; set; }
        int Periodicity { get; set; }
        WeekDays WeekDays { get; set; }
        WeekOfMonth WeekOfMonth { get; set; }
        string TimeZoneId { get; set; }
    }

    public class RecurrenceInfo : IRecurrenceInfo
    {
        public RecurrenceType Type { get; set; } = RecurrenceType.Weekly;
        public RecurrenceRange Range { get; set; } = RecurrenceRange.NoEndDate;
        public bool AllDay { get; set; }
        public int DayNumber { get; set; } = 1;
        public DateTime Start { get; set; } = DateTime.Today;
        public DateTime End { get; set; } = DateTime.Today;
        public int Month { get; set; } = 1;
        public int OccurrenceCount { get; set; } = 10;
        public int Periodicity { get; set; } = 1;
        public WeekDays WeekDays { get; set; } = WeekDays.Monday;
        public WeekOfMonth WeekOfMonth { get; set; } = WeekOfMonth.None;
        public string TimeZoneId { get; set; } = TimeZoneInfo.Local.Id;

        internal bool SameAs(IRecurrenceInfo other) => other != null && Type == other.Type && Range == other.Range
            && AllDay == other.AllDay && DayNumber == other.DayNumber && Start == other.Start && End == other.End
            && Month == other.Month && OccurrenceCount == other.OccurrenceCount && Periodicity == other.Periodicity
            && WeekDays == other.WeekDays && WeekOfMonth == other.WeekOfMonth && TimeZoneId == other.TimeZoneId;

        public void Assign(IRecurrenceInfo source)
        {
            Type = source.Type;
            Range = source.Range;
            AllDay = source.AllDay;
            DayNumber = source.DayNumber;
            Start = source.Start;
            End = source.End;
            Month = source.Month;
            OccurrenceCount = source.OccurrenceCount;
            Periodicity = source.Periodicity;
            WeekDays = source.WeekDays;
            WeekOfMonth = source.WeekOfMonth;
            TimeZoneId = source.TimeZoneId;
        }
    }

    /// <summary>A pop-up reminder of an appointment: due at Start - TimeBeforeStart, or at the snoozed time.</summary>
    public class Reminder
    {
        private TimeSpan _timeBeforeStart = TimeSpan.FromMinutes(15);
        private DateTime? _alertTime;

        internal Reminder(Appointment appointment)
        {
            Appointment = appointment;
        }

        internal Reminder(Appointment appointment, Reminder source) : this(appointment)
        {
            _timeBeforeStart = source._timeBeforeStart;
            _alertTime = source._alertTime;
            AlertedAt = source.AlertedAt;
        }

        public Appointment Appointment { get; }

        /// <summary>The alert time at which this reminder was last raised (none yet: null).</summary>
        internal DateTime? AlertedAt { get; set; }

        public TimeSpan TimeBeforeStart
        {
            get => _timeBeforeStart;
            set
            {
                _timeBeforeStart = value;
                _alertTime = null;
            }
        }

        public DateTime AlertTime
        {
            get => _alertTime ?? ReminderStart() - _timeBeforeStart;
            set => _alertTime = value;
        }

        /// <summary>The start the reminder is for: a series reminds before its next occurrence.</summary>
        private DateTime ReminderStart()
        {
            if (Appointment.Type == AppointmentType.Pattern)
            {
                DateTime now = DateTime.Now;
                foreach (Appointment occurrence in OccurrenceCalculator.CreateInstance(Appointment.RecurrenceInfo).CalcOccurrences(new TimeInterval(now, now.AddYears(1)), Appointment))
                {
                    if (occurrence.Start >= now)
                        return occurrence.Start;
                }
            }
            return Appointment.Start;
        }

        /// <summary>A positive span alerts that long from now; zero or negative, that long before the start.</summary>
        public void Snooze(TimeSpan span)
        {
            AlertTime = span > TimeSpan.Zero ? DateTime.Now + span : Appointment.Start + span;
        }

        public void Dismiss()
        {
            Appointment.HasReminder = false;
        }

        public bool IsDue(DateTime now) => AlertTime <= now;
    }

    public class ReminderEventArgs : EventArgs
    {
        public ReminderEventArgs(IList<Reminder> reminders)
        {
            Reminders = reminders;
        }

        public IList<Reminder> Reminders { get; }
    }

    public delegate void ReminderEventHandler(object sender, ReminderEventArgs e);
}
