// Stand-in for DevExpress XtraScheduler (the suite is not obtainable here): the appointment edit-form controller.
using System;
using DevExpress.XtraScheduler;

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>Edits a copy of an appointment; <see cref="ApplyChanges"/> writes the copy back into the source (and stores a new one).</summary>
    public class AppointmentFormController
    {
        public AppointmentFormController(SchedulerControl control, Appointment apt)
        {
            Control = control;
            SourceAppointment = apt;
            EditedAppointmentCopy = apt.Copy();
        }

        protected SchedulerControl Control { get; }
        protected AppointmentStorage Appointments => Control.Storage.Appointments;
        public Appointment SourceAppointment { get; }
        public Appointment EditedAppointmentCopy { get; }
        private AppointmentItem Edited => (AppointmentItem)EditedAppointmentCopy;

        public string Subject { get => Edited.Subject; set => Edited.Subject = value; }
        public string Location { get => Edited.Location; set => Edited.Location = value; }
        public string Description { get => Edited.Description; set => Edited.Description = value; }
        public DateTime Start { get => Edited.Start; set => Edited.Start = value; }
        public DateTime End { get => Edited.End; set => Edited.End = value; }
        public bool AllDay { get => Edited.AllDay; set => Edited.AllDay = value; }
        public object StatusKey { get => Edited.StatusKey; set => Edited.StatusKey = value; }
        public object LabelKey { get => Edited.LabelKey; set => Edited.LabelKey = value; }
        public object ResourceId { get => Edited.ResourceId; set => Edited.ResourceId = value; }
        public string TimeZoneId { get => Edited.TimeZoneId; set => Edited.TimeZoneId = value; }
        public bool HasReminder { get => Edited.HasReminder; set => Edited.HasReminder = value; }

        public TimeSpan ReminderTimeBeforeStart
        {
            get => Edited.Reminder?.TimeBeforeStart ?? TimeSpan.Zero;
            set
            {
                if (Edited.Reminder != null)
                    Edited.Reminder.TimeBeforeStart = value;
            }
        }

        public DateTime DisplayStart => Start;
        /// <summary>The end as shown: for an all-day appointment its last day rather than the exclusive end.</summary>
        public DateTime DisplayEnd => AllDay && End > Start ? End.AddDays(-1) : End;
        public IAppointmentLabel AppointmentLabel => Appointments.Labels.GetById(LabelKey);
        public bool IsNewAppointment => Appointments.IsNewAppointment(SourceAppointment);

        public virtual bool IsAppointmentChanged() => !Edited.SameAs(SourceAppointment);

        /// <summary>Conflicts are allowed (the editor only reports them), so they never block saving.</summary>
        public bool IsConflictResolved() => true;

        public void SetStatus(IAppointmentStatus status)
        {
            if (status != null)
                StatusKey = status.Id;
        }

        public void SetLabel(IAppointmentLabel label)
        {
            if (label != null)
                LabelKey = label.Id;
        }

        /// <summary>Sets the status and returns the storage's status to show for it.</summary>
        public IAppointmentStatus UpdateStatus(IAppointmentStatus status)
        {
            SetStatus(status);
            return Appointments.Statuses.GetById(StatusKey) ?? status;
        }

        protected virtual void ApplyCustomFieldsValues()
        {
            SourceAppointment.CustomFields.Assign(EditedAppointmentCopy.CustomFields);
        }

        /// <summary>
        /// Writes the copy into the source (custom fields through <see cref="ApplyCustomFieldsValues"/>); an edited occurrence
        /// becomes a changed occurrence, a new appointment is added to the storage, a series whose recurrence changed loses its exceptions.
        /// </summary>
        public void ApplyChanges()
        {
            AppointmentItem source = (AppointmentItem)SourceAppointment;
            bool recurrenceChanged = source.Type == AppointmentType.Pattern
                && !(Edited.Type == AppointmentType.Pattern && source.RecurrenceInfo.SameAs(Edited.RecurrenceInfo));
            source.Assign(Edited, false);
            ApplyCustomFieldsValues();
            if (source.Type == AppointmentType.Occurrence)
                source.Type = AppointmentType.ChangedOccurrence;
            if (recurrenceChanged)
                Appointments.RemoveExceptions(source);
            if (Appointments.Items.Contains(source))
                Appointments.OnAppointmentChanged();
            else
                Appointments.Add(source);
        }

        /// <summary>A pattern to edit in the recurrence form: a copy of the series, or for a single appointment a new weekly series from its start.</summary>
        public Appointment PrepareToRecurrenceEdit()
        {
            AppointmentItem pattern = (AppointmentItem)Edited.Copy();
            if (pattern.Type != AppointmentType.Pattern)
            {
                pattern.SetRecurrence(new RecurrenceInfo
                {
                    Type = RecurrenceType.Weekly,
                    Start = pattern.Start,
                    End = pattern.Start,
                    AllDay = pattern.AllDay,
                    WeekDays = OccurrenceCalculator.DayFlag(pattern.Start),
                    DayNumber = pattern.Start.Day,
                    Month = pattern.Start.Month,
                });
            }
            return pattern;
        }

        /// <summary>Makes the copy a series with the recurrence, time and time zone of <paramref name="patternCopy"/>.</summary>
        public void ApplyRecurrence(Appointment patternCopy)
        {
            Edited.SetRecurrence(patternCopy.RecurrenceInfo);
            Edited.TimeZoneId = patternCopy.TimeZoneId;
            Edited.AllDay = patternCopy.AllDay;
            Edited.Start = patternCopy.Start;
            Edited.Duration = patternCopy.Duration;
        }

        public void RemoveRecurrence()
        {
            Edited.SetRecurrence(null);
        }
    }
}
