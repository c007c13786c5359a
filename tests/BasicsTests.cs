/*
 * Checks small scheduler building blocks one at a time: the half-hour time editor, the view
 * selector's drop-down menu, value equality of EntityEmail, conversion of a mail Event into a
 * scheduler Appointment, and the time-string helpers of SchedulerUtils. Tests that create controls
 * run through Ui.Run and dispose what they create. The equality test needs no UI.
 */
using System;
using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Mail;
using Xunit;

namespace PELDEBEX.Library.BaseSchedulerControl.Tests
{
    public class BasicsTests
    {
        [Fact]
        public void TimeEdit_LoadsHalfHoursAndSelectsOnlyGridTimes()
        {
            Ui.Run(() =>
            {
                using (CtrlTimeEdit edit = new CtrlTimeEdit())
                {
                    edit.LoadControls();
                    // 24 hours times 2 half hours gives 48 items.
                    Assert.Equal(48, edit.Properties.Items.Count);

                    edit.TimeOfDay = new TimeSpan(9, 30, 0);
                    // 9:30 lies on the half-hour grid, so the item with the same short time string
                    // is selected. MinValue plus 570 minutes formats the same way as the items do.
                    Assert.Equal(DateTime.MinValue.AddMinutes(9 * 60 + 30).ToShortTimeString(), edit.SelectedItem);
                    Assert.Equal(new TimeSpan(9, 30, 0), edit.TimeOfDay);

                    // 9:10 lies off the grid, so no item is selected (index -1), yet TimeOfDay
                    // still returns the exact value.
                    edit.TimeOfDay = new TimeSpan(9, 10, 0);
                    Assert.Equal(-1, edit.SelectedIndex);
                    Assert.Equal(new TimeSpan(9, 10, 0), edit.TimeOfDay);
                }
            });
        }

        [Fact]
        public void ViewSelector_MenuChoiceSwitchesViewAndNotifies_SettingViewTypeDoesNot()
        {
            Ui.Run(() =>
            {
                using (CtrlViewSelector selector = new CtrlViewSelector())
                {
                    int calls = 0;
                    // Counts notifications: setting ViewType directly must not raise one, but a
                    // menu click must.
                    selector.OnViewChanged = (sender, e) => calls++;
                    DropDownButton button = selector.Controls.OfType<DropDownButton>().Single();
                    // The menu items are read in order from the popup menu's persisted links.
                    BarItem[] menu = ((PopupMenu)button.DropDownControl).LinksPersistInfo.Select(link => link.Item).ToArray();
                    Assert.Equal(new[] { "Day", "Week", "Work Week", "Month" }, menu.Select(item => item.Caption));

                    selector.ViewType = SchedulerViewType.Week;
                    Assert.Equal("Week", button.Text);
                    Assert.Equal(0, calls);

                    // Index 3 is the Month item.
                    menu[3].PerformClick();
                    Assert.Equal(SchedulerViewType.Month, selector.ViewType);
                    Assert.Equal("Month", button.Text);
                    Assert.Equal(1, calls);
                }
            });
        }

        [Fact]
        public void EntityEmail_EqualOnAllFiveFields()
        {
            // Each call builds a new object with the same five values, so a and b are distinct
            // instances that must compare equal.
            Func<EntityEmail> make = () => new EntityEmail
            {
                EntityType = EntityType.Contact,
                Id = new Guid("20000000-0000-0000-0000-000000000011"),
                Name = "Peter Novak",
                EmailAddress = "peter.novak@nordwind.example.com",
                IfSystem = false
            };
            EntityEmail a = make();
            EntityEmail b = make();
            object boxed = b;
            // Checks both Equals overloads and the == and != operators, with the object-typed
            // operand on either side.
            Assert.True(a.Equals(b) && a.Equals(boxed) && a == b && a == boxed && boxed == a);
            Assert.False(a != b || a != boxed || boxed != a);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());

            // Each change alters exactly one field on a fresh copy, so any single difference,
            // including a null address, must break equality.
            Action<EntityEmail>[] changes =
            {
                e => e.EntityType = EntityType.Company,
                e => e.Id = Guid.NewGuid(),
                e => e.Name = "Maria Lind",
                e => e.EmailAddress = null,
                e => e.IfSystem = true
            };
            foreach (Action<EntityEmail> change in changes)
            {
                EntityEmail other = make();
                change(other);
                object boxedOther = other;
                Assert.False(a.Equals(other) || a == other || a == boxedOther || boxedOther == a);
                Assert.True(a != other && a != boxedOther && boxedOther != a);
            }
        }

        [Fact]
        public void CalendarAppointment_TakesTheEventsFields_AndAnEventThatYieldsNothingGivesNull()
        {
            Ui.Run(() =>
            {
                using (SchedulerStorage storage = new SchedulerStorage())
                {
                    Event review = new Event
                    {
                        Summary = "Quarterly review, part 1",
                        Location = "Room 4; east wing",
                        Start = new DateTime(2026, 3, 10, 9, 30, 0),
                        End = new DateTime(2026, 3, 10, 11, 0, 0)
                    };
                    // The summary and location contain a comma and a semicolon, and both must come
                    // through into the appointment unchanged.
                    Appointment appointment = SchedulerUtils.GetCalendarAppointment(storage, review);
                    Assert.Equal(review.Summary, appointment.Subject);
                    Assert.Equal(review.Location, appointment.Location);
                    Assert.Equal(review.Start, appointment.Start);
                    Assert.Equal(review.End, appointment.End);

                    // An event without a start yields no appointment, and no earlier one comes back.
                    Assert.Null(SchedulerUtils.GetCalendarAppointment(storage, new Event { Summary = "No time set" }));
                }
            });
        }

        [Fact]
        public void TimeCombo_ShortTimeStringSelectsItsItem_AndEmptyComboIsMidnight()
        {
            Ui.Run(() =>
            {
                using (ComboBoxEdit combo = new ComboBoxEdit())
                using (ComboBoxEdit empty = new ComboBoxEdit())
                {
                    // Filled as the appointment editor fills its time lists: quarter hours of one day.
                    for (DateTime time = DateTime.MinValue; time.Day < 2; time = time.AddMinutes(15))
                    {
                        // Runs until the date rolls over to day 2, which gives 96 quarter-hour
                        // entries.
                        combo.Properties.Items.Add(time.ToShortTimeString());
                    }
                    // 14:45 is the fourth quarter of hour 14, so it maps to index 14*4+3 = 59.
                    combo.EditValue = SchedulerUtils.ToShortTimeString(new TimeSpan(14, 45, 0));
                    Assert.Equal(14 * 4 + 3, combo.SelectedIndex);
                    Assert.Equal(new TimeSpan(14, 45, 0), SchedulerUtils.ToTimeSpan(combo));

                    // A combo that has no items and no value is read as midnight.
                    Assert.Equal(TimeSpan.Zero, SchedulerUtils.ToTimeSpan(empty));
                }
            });
        }
    }
}
