// Stand-in for DevExpress Schedule (the suite is not obtainable here): work days.
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;

namespace DevExpress.Schedule
{
    public abstract class WorkDay
    {
        public abstract WeekDays WeekDays { get; }
    }

    public class WeekDaysWorkDay : WorkDay
    {
        public WeekDaysWorkDay(WeekDays weekDays)
        {
            WeekDays = weekDays;
        }

        public override WeekDays WeekDays { get; }
    }

    /// <summary>The work days of a calendar; <see cref="Changed"/> is raised after each change outside BeginUpdate/EndUpdate.</summary>
    public class WorkDaysCollection : List<WorkDay>
    {
        private int _updateCount;

        public event EventHandler Changed;

        public new int Add(WorkDay workDay)
        {
            base.Add(workDay);
            OnChanged();
            return Count - 1;
        }

        public int Add(WeekDays weekDays) => Add(new WeekDaysWorkDay(weekDays));

        public new void Clear()
        {
            base.Clear();
            OnChanged();
        }

        public void BeginUpdate() => _updateCount++;

        public void EndUpdate()
        {
            _updateCount--;
            OnChanged();
        }

        public WeekDays GetWeekDays()
        {
            WeekDays days = 0;
            foreach (WorkDay workDay in this)
                days |= workDay.WeekDays;
            return days;
        }

        private void OnChanged()
        {
            if (_updateCount == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
