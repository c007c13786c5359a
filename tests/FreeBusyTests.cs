/*
 * Checks how SchedulerManager.GetStatuses turns the server's calendar items into one status per
 * half hour of an 08:00-18:00 day for each requested contact. StatusesOf logs in at Day, replaces
 * the colleague user's items with the ones built by Item and Weekly, and requests statuses for
 * that day. Slots builds the expected 20-entry array. The tests pin the combining rules: busy
 * beats tentative, partly covered slots count, items are clipped to the workday, weekly series
 * repeat onto the day, and a contact without a user gets Custom everywhere.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;
using PELDEBEX.Server.StandIn;
using PELDEBEX.ServerCluster.Calendar;
using Xunit;
using CalendarItem = PELDEBEX.ServerCluster.Calendar.Calendar;
using ProductRecurrenceType = PELDEBEX.ServerCluster.Calendar.RecurrenceType;

namespace PELDEBEX.Library.BaseSchedulerControl.Tests
{
    /// <summary>
    /// Slot i covers the half hour starting 30*i minutes after 08:00, so slot 2 is 09:00-09:30.
    /// </summary>
    public class FreeBusyTests
    {
        private const AppointmentStatusType Free = AppointmentStatusType.Free;
        private const AppointmentStatusType Busy = AppointmentStatusType.Busy;
        private const AppointmentStatusType Tentative = AppointmentStatusType.Tentative;

        // Lukas Meyer (a colleague with a user) and Peter Novak (an outside contact without one).
        private static readonly Guid LukasUser = new Guid("10000000-0000-0000-0000-000000000002");
        /// <summary>
        /// Items are owned by the user id, yet the tests expect them under this contact id, so the
        /// two must resolve to the same person.
        /// </summary>
        private static readonly Guid LukasContact = new Guid("20000000-0000-0000-0000-000000000002");
        private static readonly Guid PeterContact = new Guid("20000000-0000-0000-0000-000000000011");
        private static readonly DateTime Day = new DateTime(2026, 3, 10);

        [Fact]
        public void Statuses_OfADay_FromItemsSeriesAndContactsWithoutUser()
        {
            // Item(9, 10) fills slots (9-8)*2 = 2 and 3. The weekly item began two weeks earlier
            // on the same weekday at 16:00-17:00, so it also fills slots 16-17.
            Dictionary<Guid, AppointmentStatusType[]> statuses = StatusesOf(new[] { LukasContact, PeterContact },
                Item(9, 10, Busy),
                Item(14, 15, Tentative),
                Weekly(Day.AddDays(-14).AddHours(16), Day.AddDays(-14).AddHours(17), Busy));

            Assert.Equal(Slots((2, 3, Busy), (12, 13, Tentative), (16, 17, Busy)), statuses[LukasContact]);
            // The contact without a user gets Custom in all 20 slots.
            Assert.Equal(Slots((0, 19, AppointmentStatusType.Custom)), statuses[PeterContact]);
        }

        [Fact]
        public void Statuses_BusyIsNeverOverwritten()
        {
            AppointmentStatusType[] statuses = StatusesOf(new[] { LukasContact },
                Item(9, 10, Busy),
                Item(9.5, 11, Tentative),
                Weekly(Day.AddDays(-7).AddHours(8), Day.AddDays(-7).AddHours(10), Tentative))[LukasContact];

            // The series is tentative from 08:00 to 10:00 and a tentative item overlaps
            // 09:30-10:00, yet slots 2-3 stay busy; slots 4-5 (10:00-11:00) become tentative.
            Assert.Equal(Slots((0, 1, Tentative), (2, 3, Busy), (4, 5, Tentative)), statuses);
        }

        [Fact]
        public void Statuses_ItemsOutsideTheWorkdayAreClippedToItsSlots()
        {
            AppointmentStatusType[] statuses = StatusesOf(new[] { LukasContact },
                Item(7, 8.5, Tentative),
                Item(17, 24 + 9, Busy))[LukasContact];

            // An item from 07:00 to 08:30 keeps only slot 0, and one from 17:00 to 09:00 the next
            // day fills only slots 18-19.
            Assert.Equal(Slots((0, 0, Tentative), (18, 19, Busy)), statuses);
        }

        [Fact]
        public void Statuses_PartlyCoveredSlotsAndItemsFromThePreviousDayCount()
        {
            AppointmentStatusType[] statuses = StatusesOf(new[] { LukasContact },
                Item(-2, 9.25, Tentative),
                Item(12.1, 12.3, Busy),
                Item(14.5, 15.2, Tentative))[LukasContact];

            // An item from 22:00 the day before until 09:15 still marks slot 2. An item from 12:06
            // to 12:18 hits only slot 8, and one from 14:30 to 15:12 fills slots 13 and 14.
            Assert.Equal(Slots((0, 2, Tentative), (8, 8, Busy), (13, 14, Tentative)), statuses);
        }

        private static Dictionary<Guid, AppointmentStatusType[]> StatusesOf(Guid[] contactIds, params CalendarLong[] items)
        {
            Dictionary<Guid, AppointmentStatusType[]> result = null;
            Ui.Run(() =>
            {
                ServerStandIn server = Session.LogIn(Day);
                // The colleague's seeded items are removed first, so only the items passed in
                // decide the result.
                server.Calendars.RemoveAll(c => c.Calendar.OwnerId == LukasUser);
                server.Calendars.AddRange(items);
                Dictionary<Guid, string> names = new Dictionary<Guid, string>();
                foreach (Guid id in contactIds)
                {
                    // The id text serves as the display name, since only the statuses are checked.
                    names[id] = id.ToString();
                }
                using (SchedulerStorage storage = new SchedulerStorage())
                {
                    // The range runs from 08:00 to 18:00 on Day, matching the 20 slots that Slots
                    // builds.
                    result = new SchedulerManager(storage).GetStatuses(new ScheduleRange(Day.AddHours(8), Day.AddHours(18), names));
                }
            });
            return result;
        }

        /// <summary>An item of Lukas on the day, from and to the given hours (past 24 is the next day).</summary>
        private static CalendarLong Item(double fromHour, double toHour, AppointmentStatusType status)
        {
            // Negative hours reach back into the previous day.
            return Item(Day.AddHours(fromHour), Day.AddHours(toHour), status);
        }

        private static CalendarLong Item(DateTime start, DateTime end, AppointmentStatusType status)
        {
            // VisualStatusId carries the AppointmentStatusType's int value.
            return new CalendarLong
            {
                Calendar = new CalendarItem
                {
                    Id = Guid.NewGuid(),
                    OwnerId = LukasUser,
                    CreatedBy = LukasUser,
                    StartTime = start,
                    EndTime = end,
                    VisualStatusId = (int)status
                }
            };
        }

        private static CalendarLong Weekly(DateTime start, DateTime end, AppointmentStatusType status)
        {
            CalendarLong item = Item(start, end, status);
            // A Recurring type plus a Recurrence with no end date repeats the item every week on
            // its weekday.
            item.Calendar.RecurrenceType = ProductRecurrenceType.Recurring;
            item.Recurrence = new Recurrence
            {
                RecurrenceFrequency = DevExpress.XtraScheduler.RecurrenceType.Weekly,
                Range = RecurrenceRange.NoEndDate,
                DayOfWeek = (WeekDays)(1 << (int)start.DayOfWeek),
                StartTime = start,
                EndTime = start.AddYears(1)
            };
            return item;
        }

        /// <summary>The 20 slots, Free but for the given inclusive ranges.</summary>
        private static AppointmentStatusType[] Slots(params (int First, int Last, AppointmentStatusType Status)[] ranges)
        {
            // Every entry is set to Free explicitly rather than relying on the enum's default
            // value.
            AppointmentStatusType[] slots = new AppointmentStatusType[20];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = Free;
            }
            // Bounds are inclusive, so (2, 3, Busy) marks slots 2 and 3, and later ranges
            // overwrite earlier ones where they overlap.
            foreach ((int first, int last, AppointmentStatusType status) in ranges)
            {
                for (int i = first; i <= last; i++)
                {
                    slots[i] = status;
                }
            }
            return slots;
        }
    }
}
