// Stand-in for DevExpress XtraScheduler (the suite is not obtainable here): recurrence expansion and conflict search.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraScheduler
{
    /// <summary>Expands a recurrence (daily, weekly, monthly, yearly) into occurrences; weeks start on Sunday.</summary>
    public class OccurrenceCalculator
    {
        private readonly IRecurrenceInfo _info;

        private OccurrenceCalculator(IRecurrenceInfo info)
        {
            _info = info;
        }

        public static OccurrenceCalculator CreateInstance(IRecurrenceInfo recurrenceInfo) => new OccurrenceCalculator(recurrenceInfo);

        /// <summary>The occurrences of <paramref name="pattern"/> that intersect <paramref name="interval"/>, skipping those its storage holds as changed or deleted exceptions.</summary>
        public AppointmentBaseCollection CalcOccurrences(TimeInterval interval, Appointment pattern)
        {
            AppointmentBaseCollection result = new AppointmentBaseCollection();
            IEnumerable<Appointment> stored = (pattern as AppointmentItem)?.Storage?.Items ?? Enumerable.Empty<Appointment>();
            HashSet<int> exceptions = new HashSet<int>(stored.Where(a => a.RecurrencePattern == pattern).Select(a => ((AppointmentItem)a).RecurrenceIndex));
            int index = 0;
            foreach (DateTime start in OccurrenceStarts(pattern.Start.TimeOfDay, interval.End))
            {
                if (start >= interval.End)
                    break;
                if (!exceptions.Contains(index) && new TimeInterval(start, start + pattern.Duration).IntersectsWith(interval))
                    result.Add(AppointmentItem.CreateOccurrence(pattern, index, start));
                index++;
            }
            return result;
        }

        /// <summary>The starts of the series in order, bounded by its range.</summary>
        private IEnumerable<DateTime> OccurrenceStarts(TimeSpan timeOfDay, DateTime until)
        {
            int count = 0;
            foreach (DateTime start in Candidates(_info.Start.Date + timeOfDay, until))
            {
                if (_info.Range == RecurrenceRange.OccurrenceCount && count >= _info.OccurrenceCount
                    || _info.Range == RecurrenceRange.EndByDate && start.Date > _info.End.Date)
                    yield break;
                count++;
                yield return start;
            }
        }

        private IEnumerable<DateTime> Candidates(DateTime first, DateTime until)
        {
            int period = Math.Max(1, _info.Periodicity);
            WeekDays weekDays = _info.WeekDays == 0 ? DayFlag(first) : _info.WeekDays;
            DateTime firstDay = first.Date;
            TimeSpan timeOfDay = first.TimeOfDay;
            for (int k = 0; ; k++)
            {
                switch (_info.Type)
                {
                    case RecurrenceType.Daily:
                        // "Every weekday" is a daily recurrence on the work days.
                        DateTime day = _info.WeekDays == WeekDays.WorkDays ? firstDay.AddDays(k) : firstDay.AddDays((double)period * k);
                        if (day > until)
                            yield break;
                        if (_info.WeekDays != WeekDays.WorkDays || (DayFlag(day) & WeekDays.WorkDays) != 0)
                            yield return day + timeOfDay;
                        break;
                    case RecurrenceType.Weekly:
                        DateTime weekStart = firstDay.AddDays(-(int)firstDay.DayOfWeek + 7.0 * period * k);
                        if (weekStart > until)
                            yield break;
                        for (int i = 0; i < 7; i++)
                        {
                            DateTime weekDay = weekStart.AddDays(i);
                            if (weekDay >= firstDay && (DayFlag(weekDay) & weekDays) != 0)
                                yield return weekDay + timeOfDay;
                        }
                        break;
                    // Minutely and Hourly recurrences also land here and are expanded like yearly
                    // ones in this stub, unlike DevExpress, which repeats them by minutes or
                    // hours.
                    default:
                        DateTime month = _info.Type == RecurrenceType.Monthly
                            ? new DateTime(firstDay.Year, firstDay.Month, 1).AddMonths(period * k)
                            : new DateTime(firstDay.Year, Math.Min(12, Math.Max(1, _info.Month)), 1).AddYears(period * k);
                        if (month > until)
                            yield break;
                        DateTime? date = DayInMonth(month, weekDays);
                        if (date >= firstDay)
                            yield return date.Value + timeOfDay;
                        break;
                }
            }
        }

        /// <summary>The DayNumber-th day of the month (clamped to its length), or the WeekOfMonth-th of its days among WeekDays.</summary>
        private DateTime? DayInMonth(DateTime month, WeekDays weekDays)
        {
            int length = DateTime.DaysInMonth(month.Year, month.Month);
            if (_info.WeekOfMonth == WeekOfMonth.None)
                return month.AddDays(Math.Min(length, Math.Max(1, _info.DayNumber)) - 1);
            List<DateTime> matching = Enumerable.Range(0, length).Select(i => month.AddDays(i)).Where(d => (DayFlag(d) & weekDays) != 0).ToList();
            int n = _info.WeekOfMonth == WeekOfMonth.Last ? matching.Count - 1 : (int)_info.WeekOfMonth - 1;
            return n >= 0 && n < matching.Count ? matching[n] : (DateTime?)null;
        }

        internal static WeekDays DayFlag(DateTime date) => (WeekDays)(1 << (int)date.DayOfWeek);
    }
}

namespace DevExpress.XtraScheduler.Native
{
    public class AppointmentConflictsCalculator
    {
        private readonly AppointmentBaseCollection _appointments;

        public AppointmentConflictsCalculator(AppointmentBaseCollection appointments)
        {
            _appointments = appointments;
        }

        /// <summary>
        /// The appointments and series occurrences overlapping <paramref name="interval"/>, except <paramref name="appointment"/>
        /// itself. An edited copy's source is not excluded: callers tolerate that one match for an existing appointment.
        /// </summary>
        public AppointmentBaseCollection CalculateConflicts(Appointment appointment, TimeInterval interval)
        {
            AppointmentBaseCollection conflicts = new AppointmentBaseCollection();
            foreach (Appointment stored in _appointments)
            {
                if (stored == appointment || stored.Type == AppointmentType.DeletedOccurrence)
                    continue;
                if (stored.Type == AppointmentType.Pattern)
                    conflicts.AddRange(OccurrenceCalculator.CreateInstance(stored.RecurrenceInfo).CalcOccurrences(interval, stored));
                else if (new TimeInterval(stored.Start, stored.End).IntersectsWith(interval))
                    conflicts.Add(stored);
            }
            return conflicts;
        }
    }
}
