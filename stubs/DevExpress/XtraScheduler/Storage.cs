// Stand-in for DevExpress XtraScheduler (the suite is not obtainable here): storage, collections, statuses, labels, intervals.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler
{
    public class SchedulerStorage : Component
    {
        /// <summary>
        /// Reminders are polled every five seconds by a Windows Forms timer that starts in the
        /// constructor, and this stub offers no way to turn them off or change the interval, unlike
        /// DevExpress, whose storage has properties to disable reminders and set the check
        /// interval.
        /// </summary>
        private readonly Timer _reminderTimer = new Timer { Interval = 5000 };

        public SchedulerStorage()
        {
            Appointments = new AppointmentStorage(this);
            _reminderTimer.Tick += (sender, e) => TriggerReminders(DateTime.Now);
            _reminderTimer.Start();
        }

        public event ReminderEventHandler ReminderAlert;
        public event EventHandler AppointmentsChanged;

        public AppointmentStorage Appointments { get; }

        public Appointment CreateAppointment(AppointmentType type) => new AppointmentItem(type);

        /// <summary>Raises <see cref="ReminderAlert"/> once with the stored reminders due at <paramref name="now"/> and not yet raised at their alert time.</summary>
        public void TriggerReminders(DateTime now)
        {
            List<Reminder> due = new List<Reminder>();
            foreach (Appointment appointment in Appointments.Items)
            {
                Reminder reminder = appointment.Reminder;
                if (reminder == null || appointment.Type == AppointmentType.DeletedOccurrence || !reminder.IsDue(now) || reminder.AlertedAt == reminder.AlertTime)
                    continue;
                reminder.AlertedAt = reminder.AlertTime;
                due.Add(reminder);
            }
            if (due.Count > 0)
                ReminderAlert?.Invoke(this, new ReminderEventArgs(due));
        }

        internal void OnAppointmentsChanged() => AppointmentsChanged?.Invoke(this, EventArgs.Empty);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _reminderTimer.Dispose();
            base.Dispose(disposing);
        }
    }

    public class AppointmentStorage
    {
        internal AppointmentStorage(SchedulerStorage owner)
        {
            Owner = owner;
            Items = new AppointmentCollection(this);
        }

        internal SchedulerStorage Owner { get; }
        public AppointmentCollection Items { get; }
        public AppointmentStatusCollection Statuses { get; } = new AppointmentStatusCollection();
        public AppointmentLabelCollection Labels { get; } = new AppointmentLabelCollection();

        /// <summary>Not stored; an occurrence counts as stored when its series is.</summary>
        public bool IsNewAppointment(Appointment appointment) => !Items.Contains(appointment.Type == AppointmentType.Occurrence ? appointment.RecurrencePattern : appointment);

        public void Add(Appointment appointment) => Items.Add(appointment);

        /// <summary>Removes the appointment; a pattern takes its changed and deleted occurrences with it.</summary>
        public void Remove(Appointment appointment)
        {
            RemoveExceptions(appointment);
            Items.Remove(appointment);
        }

        internal void RemoveExceptions(Appointment pattern)
        {
            foreach (Appointment exception in Items.Where(a => a.RecurrencePattern == pattern).ToList())
                Items.Remove(exception);
        }

        internal void OnAppointmentChanged() => Owner.OnAppointmentsChanged();
    }

    public class AppointmentBaseCollection : IEnumerable<Appointment>
    {
        private readonly List<Appointment> _items = new List<Appointment>();

        public int Count => _items.Count;
        public Appointment this[int index] => _items[index];

        public int Add(Appointment appointment)
        {
            _items.Add(appointment);
            OnInserted(appointment);
            return _items.Count - 1;
        }

        public void AddRange(IEnumerable<Appointment> appointments)
        {
            foreach (Appointment appointment in appointments.ToList())
                Add(appointment);
        }

        public void Remove(Appointment appointment)
        {
            if (_items.Remove(appointment))
                OnRemoved(appointment);
        }

        public void Clear()
        {
            foreach (Appointment appointment in _items.ToList())
                Remove(appointment);
        }

        public bool Contains(Appointment appointment) => _items.Contains(appointment);

        protected virtual void OnInserted(Appointment appointment)
        {
        }

        protected virtual void OnRemoved(Appointment appointment)
        {
        }

        public IEnumerator<Appointment> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The appointments of a storage: adding or removing one ties it to the storage and raises its change event.</summary>
    public class AppointmentCollection : AppointmentBaseCollection
    {
        private readonly AppointmentStorage _storage;

        internal AppointmentCollection(AppointmentStorage storage)
        {
            _storage = storage;
        }

        protected override void OnInserted(Appointment appointment)
        {
            ((AppointmentItem)appointment).Storage = _storage;
            _storage.OnAppointmentChanged();
        }

        protected override void OnRemoved(Appointment appointment)
        {
            ((AppointmentItem)appointment).Storage = null;
            _storage.OnAppointmentChanged();
        }
    }

    public interface IAppointmentStatus
    {
        object Id { get; }
        Color Color { get; }
    }

    public class AppointmentStatus : IAppointmentStatus
    {
        public AppointmentStatus(AppointmentStatusType type, Color color, string displayName)
        {
            Id = (int)type;
            Type = type;
            DisplayName = displayName;
            Color = color;
            Brush = new SolidBrush(color);
        }

        public object Id { get; }
        public AppointmentStatusType Type { get; }
        public string DisplayName { get; }
        public Color Color { get; }
        public Brush Brush { get; }
        public override string ToString() => DisplayName;
    }

    public interface IAppointmentLabel
    {
        object Id { get; }
        string DisplayName { get; }
        Color Color { get; }
    }

    public class AppointmentLabel : IAppointmentLabel
    {
        public AppointmentLabel(int id, Color color, string displayName)
        {
            Id = id;
            Color = color;
            DisplayName = displayName;
        }

        public object Id { get; }
        public string DisplayName { get; }
        public Color Color { get; }
        public override string ToString() => DisplayName;
    }

    /// <summary>Items looked up by their Id; a numeric key of any integer type finds an int Id.</summary>
    public abstract class IdCollection<T> : IEnumerable<T> where T : class
    {
        private readonly List<T> _items;

        protected IdCollection(IEnumerable<T> items)
        {
            _items = items.ToList();
        }

        protected abstract object IdOf(T item);

        protected void AddItem(T item) => _items.Add(item);

        public T GetById(object id)
        {
            if (id is Enum || id is IConvertible && !(id is string))
                id = Convert.ToInt32(id);
            return _items.FirstOrDefault(item => Equals(IdOf(item), id));
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class AppointmentStatusCollection : IdCollection<AppointmentStatus>
    {
        internal AppointmentStatusCollection() : base(new[]
        {
            new AppointmentStatus(AppointmentStatusType.Free, Color.White, "Free"),
            new AppointmentStatus(AppointmentStatusType.Tentative, Color.FromArgb(160, 190, 240), "Tentative"),
            new AppointmentStatus(AppointmentStatusType.Busy, Color.FromArgb(40, 90, 200), "Busy"),
            new AppointmentStatus(AppointmentStatusType.OutOfOffice, Color.FromArgb(128, 0, 128), "Out Of Office"),
            new AppointmentStatus(AppointmentStatusType.WorkingElsewhere, Color.FromArgb(200, 160, 220), "Working Elsewhere"),
            new AppointmentStatus(AppointmentStatusType.Custom, Color.Gray, "Custom"),
        })
        {
        }

        protected override object IdOf(AppointmentStatus item) => item.Id;
    }

    /// <summary>The labels: "None" (id 0), then those the host adds, numbered in turn.</summary>
    public class AppointmentLabelCollection : IdCollection<IAppointmentLabel>
    {
        /// <summary>
        /// This stub starts with only the "None" label, unlike DevExpress, whose storage comes with
        /// a set of predefined labels. Other labels come only from Add, which numbers each by the
        /// current count, so after two adds the ids run 0, 1, 2.
        /// </summary>
        internal AppointmentLabelCollection() : base(new IAppointmentLabel[] { new AppointmentLabel(0, Color.White, "None") })
        {
        }

        public void Add(Color color, string displayName) => AddItem(new AppointmentLabel(this.Count(), color, displayName));

        protected override object IdOf(IAppointmentLabel item) => item.Id;
    }

    public class TimeInterval
    {
        public TimeInterval(DateTime start, DateTime end)
        {
            Start = start;
            End = end < start ? start : end;
        }

        public DateTime Start { get; }
        public DateTime End { get; }

        /// <summary>Half-open overlap: touching ends do not intersect.</summary>
        public bool IntersectsWith(TimeInterval other) => Start < other.End && other.Start < End;
    }

    public class TimeOfDayInterval
    {
        public TimeOfDayInterval(TimeSpan start, TimeSpan end)
        {
            Start = start;
            End = end;
        }

        public TimeSpan Start { get; }
        public TimeSpan End { get; }
    }
}
