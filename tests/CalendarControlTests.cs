/*
 * Drives the scheduler control through its public calls and real forms. Each test builds a
 * CalendarHost and changes the host server's data or the control's selection. It then performs one
 * user action and checks the open editors, the message box texts, the reminder window, and the
 * server's lock and reminder lists. Every body runs inside Ui.Run with the host in a using block,
 * so the host is disposed even when an assertion throws. The reminder tests share AlertDentist,
 * which fires the Dentist item's reminder and selects its row before a window button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Server.StandIn;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using Xunit;
using ClientGlobal = PELDEBEX.Client.Global.Global;
using ServerReminder = PELDEBEX.ServerCluster.Calendar.Reminder;

namespace PELDEBEX.Library.BaseSchedulerControl.Tests
{
    /// <summary>
    /// The calendar as the example hosts it: the log-in, a main form holding a <see cref="CtrlBaseScheduler"/> with its
    /// storage, and the user's calendar items added through the calendar module.
    /// </summary>
    public class CalendarControlTests
    {
        /// <summary>
        /// Single throws when no button, or more than one button, carries the text, so a renamed or
        /// duplicated caption fails the test at this lookup.
        /// </summary>
        private static SimpleButton Button(Form form, string text) => form.Controls.OfType<SimpleButton>().Single(b => b.Text == text);

        [Fact]
        public void ItemLockedByAnotherUserWarnsWithHisNameAndOpensNothing_OwnLockOpensAndHoldsItUntilClosed()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    Appointment dentist = host.Item("Dentist");
                    // The lock table is keyed by the pair of lock kind and server calendar id, so
                    // the id has to come from the calendar record behind the appointment, not from
                    // the appointment itself.
                    Guid id = CalendarHost.CalendarOf(dentist).Calendar.Id;
                    Guid lukas = host.Server.Users.Single(u => u.Name == "Lukas Meyer").Id;
                    // Puts the lock in another seeded user's name before the editor is requested.
                    host.Server.CatalogLocks[(CatalogType.CalendarLock, id)] = lukas;

                    // Ui.AnswerMessageBoxes returns the text of each message box raised during the
                    // call, each answered with OK; here exactly one warning is expected.
                    List<string> texts = Ui.AnswerMessageBoxes(DialogResult.OK, () => host.Scheduler.ShowEditAppointmentForm(dentist));

                    Assert.Equal(new[] { "The appointment \"Dentist\" is being edited by Lukas Meyer. Try again later." }, texts);
                    Assert.Empty(CalendarHost.Editors);
                    // A refused open must leave the other user's lock as it was, not take it over
                    // or clear it.
                    Assert.Equal(lukas, host.Server.CatalogLocks[(CatalogType.CalendarLock, id)]);

                    // With the lock held by the logged-in user, the same call is expected to open
                    // the editor with no message box.
                    host.Server.CatalogLocks[(CatalogType.CalendarLock, id)] = ClientGlobal.LoginUserId;
                    texts = Ui.AnswerMessageBoxes(DialogResult.OK, () => host.Scheduler.ShowEditAppointmentForm(dentist));

                    Assert.Empty(texts);
                    Assert.Equal("Dentist", CalendarHost.Field<TextEdit>(CalendarHost.Editors.Single(), "SubjectEdit").Text);
                    // The open editor keeps the lock; closing it releases it.
                    Assert.Equal(ClientGlobal.LoginUserId, host.Server.CatalogLocks[(CatalogType.CalendarLock, id)]);
                    CalendarHost.Editors.Single().Close();
                    // Closing removes the entry from the table altogether, so the check is on the
                    // key, not on its value.
                    Assert.False(host.Server.CatalogLocks.ContainsKey((CatalogType.CalendarLock, id)));
                }
            });
        }

        [Fact]
        public void CreateAppointmentOpensNewEditorWithSubjectAndAttendees_NextClickCreatedGetsNeither()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    // Attendees are passed as contact entities by id, and the editor is expected
                    // to show their names in the order given.
                    Guid peter = host.Server.Contacts.Single(c => c.Name == "Peter Novak").ContactId;
                    Guid maria = host.Server.Contacts.Single(c => c.Name == "Maria Lind").ContactId;
                    host.Scheduler.SelectCell(DateTime.Today.AddDays(3).AddHours(11), false);

                    host.Scheduler.CreateAppointment(new NewAppointmentEventArgs("Offer follow-up",
                        new List<Entity> { new Entity(EntityType.Contact, peter), new Entity(EntityType.Contact, maria) },
                        Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty));
                    // Single also proves that creating the appointment opened exactly one editor.
                    FrmEditAppointment first = CalendarHost.Editors.Single();
                    // The second editor is told apart from the first by reference, since both are
                    // FrmEditAppointment instances open at the same time.
                    host.Scheduler.CreateNewAppointment();
                    FrmEditAppointment second = CalendarHost.Editors.Single(f => f != first);

                    Assert.Equal("Offer follow-up", CalendarHost.Field<TextEdit>(first, "SubjectEdit").Text);
                    Assert.Equal(new[] { "Peter Novak", "Maria Lind" }, Attendees(first));
                    Assert.True(string.IsNullOrEmpty(CalendarHost.Field<TextEdit>(second, "SubjectEdit").Text));
                    Assert.Empty(Attendees(second));
                }
            });
        }

        /// <summary>
        /// Reads the attendee line as the texts of the labels on the editor's m_pnlTo panel, in
        /// panel order.
        /// </summary>
        private static string[] Attendees(FrmEditAppointment editor) =>
            CalendarHost.Field<PanelControl>(editor, "m_pnlTo").Controls.OfType<LabelControl>().Select(l => l.Text).ToArray();

        [Fact]
        public void NewAppointmentInWholeDayAreaStartsAtCurrentHourFor30Minutes()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    DateTime date = DateTime.Today.AddDays(5);
                    host.Scheduler.ActiveViewType = SchedulerViewType.Day;
                    host.Scheduler.SelectCell(date, true);

                    // The hour is read before and after the call because the clock can pass a full
                    // hour in between. For example, 09:59 before and 10:00 after, so a start at
                    // either hour on the chosen date passes.
                    int hourBefore = DateTime.Now.Hour;
                    host.Scheduler.CreateNewAppointment();
                    int hourAfter = DateTime.Now.Hour;

                    // The created appointment is read from the editor's private field, because
                    // nothing is saved to storage until the editor is saved.
                    Appointment created = CalendarHost.Field<Appointment>(CalendarHost.Editors.Single(), "appointment");
                    Assert.False(created.AllDay);
                    Assert.Contains(created.Start, new[] { date.AddHours(hourBefore), date.AddHours(hourAfter) });
                    Assert.Equal(TimeSpan.FromMinutes(30), created.Duration);
                }
            });
        }

        /// <summary>Raises the reminders due when the Dentist item's (30 minutes before its start) falls due.</summary>
        private static FrmReminder AlertDentist(CalendarHost host, out Appointment dentist)
        {
            dentist = host.Item("Dentist");
            // Triggers exactly at start minus 30 minutes, the moment the item's 30-minute popup
            // reminder falls due.
            host.Scheduler.Storage.TriggerReminders(dentist.Start.AddMinutes(-30));
            FrmReminder window = Application.OpenForms.OfType<FrmReminder>().Single();
            foreach (ListViewItem item in Listed(window))
            {
                // Each row is set explicitly, so only the Dentist row ends up selected and the
                // single-item buttons act on it alone.
                item.Selected = item.Text == "Dentist";
            }
            return window;
        }

        /// <summary>The rows of the reminder window's own list (subject, due in).</summary>
        private static List<ListViewItem> Listed(FrmReminder window) => window.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().ToList();

        [Fact]
        public void DueReminderOfOwnedItemShowsReminderWindow_DismissAllEmptiesIt()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    FrmReminder window = AlertDentist(host, out Appointment dentist);

                    Assert.True(window.Visible);
                    Assert.Contains("Dentist", Listed(window).Select(i => i.Text));

                    // Dismiss All must not raise any message box.
                    Assert.Empty(Ui.AnswerMessageBoxes(DialogResult.OK, () => Button(window, "Dismiss All").PerformClick()));
                    // After Dismiss All the window holds no reminders and hides itself, and the
                    // item's own reminder flag is cleared too.
                    Assert.False(window.HasReminders);
                    Assert.False(window.Visible);
                    Assert.False(dentist.HasReminder);
                }
            });
        }

        [Theory]
        [InlineData(15)]
        [InlineData(-10)]
        public void SnoozeMovesPopupReminderInCalendarItem(int snoozeMinutes)
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    FrmReminder window = AlertDentist(host, out Appointment dentist);
                    // Single also requires the item to have exactly one server-side reminder
                    // before snoozing.
                    ServerReminder popup = CalendarHost.CalendarOf(dentist).Reminders.Single();
                    // The snooze length goes straight into the combo's EditValue as a TimeSpan,
                    // without picking an item from the list.
                    window.Controls.OfType<ComboBoxEdit>().Single().EditValue = TimeSpan.FromMinutes(snoozeMinutes);

                    Assert.Empty(Ui.AnswerMessageBoxes(DialogResult.OK, () => Button(window, "Snooze").PerformClick()));

                    // For a positive snooze, the expected value is the minutes left until the
                    // start minus the snooze. For example, 120 minutes left and a 15-minute snooze
                    // give 105 minutes before start. For -10 the expected value is simply 10. The
                    // ±1 range absorbs the time taken by the click.
                    double expected = snoozeMinutes > 0 ? (dentist.Start - DateTime.Now).TotalMinutes - snoozeMinutes : -snoozeMinutes;
                    Assert.InRange(popup.TimeBeforeStart, expected - 1, expected + 1);
                    Assert.DoesNotContain("Dentist", Listed(window).Select(i => i.Text));
                }
            });
        }

        [Fact]
        public void DismissRemovesPopupReminderAndKeepsEmailOne()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    FrmReminder window = AlertDentist(host, out Appointment dentist);
                    CalendarLong calendar = CalendarHost.CalendarOf(dentist);
                    // The email reminder is added straight to the calendar record, so Dismiss has
                    // to tell reminder types apart and remove only the popup one.
                    calendar.Reminders.Add(new ServerReminder { ReminderType = ReminderType.Email, TimeBeforeStart = 60 });

                    Assert.Empty(Ui.AnswerMessageBoxes(DialogResult.OK, () => Button(window, "Dismiss").PerformClick()));

                    Assert.Equal(new[] { ReminderType.Email }, calendar.Reminders.Select(r => r.ReminderType).ToArray());
                    Assert.DoesNotContain("Dentist", Listed(window).Select(i => i.Text));
                }
            });
        }

        [Fact]
        public void OpenItemOpensTheEditorOfTheAlertedItem()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    FrmReminder window = AlertDentist(host, out Appointment dentist);

                    Assert.Empty(Ui.AnswerMessageBoxes(DialogResult.OK, () => Button(window, "Open Item").PerformClick()));

                    Assert.Equal("Dentist", CalendarHost.Field<TextEdit>(CalendarHost.Editors.Single(), "SubjectEdit").Text);
                }
            });
        }

        [Theory]
        [InlineData("Snooze", "There is no connection to the server.")]
        [InlineData("Dismiss", "The reminder cannot be removed while there is no connection to the server.")]
        [InlineData("Dismiss All", "The reminder cannot be removed while there is no connection to the server.")]
        [InlineData("Open Item", "The item cannot be opened while there is no connection to the server.")]
        public void DisconnectedReminderActionWarnsAndChangesNothing(string button, string warning)
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    FrmReminder window = AlertDentist(host, out Appointment dentist);
                    // The row count and the reminder object are captured before disconnecting, so
                    // the asserts below can prove each button left them untouched.
                    int listed = Listed(window).Count;
                    ServerReminder popup = CalendarHost.CalendarOf(dentist).Reminders.Single();
                    // The connection flag is global client state, switched off just before the
                    // click.
                    ClientGlobal.IsClientConnected = false;

                    List<string> texts = Ui.AnswerMessageBoxes(DialogResult.OK, () => Button(window, button).PerformClick());

                    Assert.Equal(new[] { warning }, texts);
                    Assert.Equal(listed, Listed(window).Count);
                    // Assert.Same checks that the very same reminder object is still the only one,
                    // not a rebuilt copy.
                    Assert.Same(popup, CalendarHost.CalendarOf(dentist).Reminders.Single());
                    Assert.Equal(30, popup.TimeBeforeStart);
                    Assert.True(dentist.HasReminder);
                    Assert.Empty(CalendarHost.Editors);
                }
            });
        }

        [Fact]
        public void CalendarReplacedOverTheSameStorageShowsItsRemindersOnce()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    Appointment dentist = host.Item("Dentist");
                    // What the example does when the settings change: a new calendar takes the old one's place.
                    CtrlBaseScheduler old = host.Scheduler;
                    // The new control is given the old control's storage, so the existing
                    // appointments and their reminders carry over.
                    CtrlBaseScheduler renewed = new CtrlBaseScheduler { Dock = DockStyle.Fill, Storage = old.Storage };
                    host.MainForm.Controls.Remove(old);
                    // The old control is disposed before the trigger, so exactly one reminder
                    // window may appear, and it must belong to the new control.
                    old.Dispose();
                    host.MainForm.Controls.Add(renewed);

                    renewed.Storage.TriggerReminders(dentist.Start.AddMinutes(-30));

                    Assert.Same(renewed, Assert.Single(Application.OpenForms.OfType<FrmReminder>()).SchedulerControl);
                }
            });
        }

        [Fact]
        public void AlertOnCalendarNotOwnedShowsNoWindow()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    // The calendar is taken from the server and added to the storage by the host,
                    // not found among the items already shown.
                    Appointment foreign = host.Add(host.Server.Calendars.Single(c => c.Calendar.Subject == "Budget review"));
                    foreign.HasReminder = true;
                    // A 20-day lead puts the alert time far before the start, and TriggerReminders
                    // is then given that exact alert time.
                    foreign.Reminder.TimeBeforeStart = TimeSpan.FromDays(20);
                    List<Appointment> alerted = new List<Appointment>();
                    // Subscribing to ReminderAlert proves the storage did raise the alert, so the
                    // absent window is not explained by a reminder that never fired.
                    host.Scheduler.Storage.ReminderAlert += (s, e) => alerted.AddRange(e.Reminders.Select(r => r.Appointment));

                    host.Scheduler.Storage.TriggerReminders(foreign.Reminder.AlertTime);

                    Assert.Equal(new[] { foreign }, alerted);
                    Assert.Empty(Application.OpenForms.OfType<FrmReminder>());
                }
            });
        }

        [Fact]
        public void TodaysMonthCellIsTintedWithSkinColour()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    host.Scheduler.ActiveViewType = SchedulerViewType.Month;
                    host.Scheduler.SelectCell(DateTime.Today.AddDays(1), true);
                    Rectangle cell = Rectangle.Empty;
                    host.Scheduler.CustomDrawTimeCell += (sender, e) =>
                    {
                        // The cast assumes the month view set above; the bounds of today's cell
                        // are recorded while the control draws.
                        if (((MonthSingleWeekCell)e.ObjectInfo).Date == DateTime.Today)
                        {
                            cell = e.Bounds;
                        }
                    };
                    // Looks up the skin's appointment shading colour for the active look and feel,
                    // which the expected pixel is computed from.
                    Color skin = SchedulerSkins.GetSkin(UserLookAndFeel.Default.ActiveLookAndFeel).Colors["properties.AppointmentShadingBrushColor"];

                    Color pixel;
                    using (Bitmap bitmap = new Bitmap(host.Scheduler.Width, host.Scheduler.Height))
                    {
                        // DrawToBitmap runs the paint that raises CustomDrawTimeCell, so the
                        // bounds are filled in before the pixel is read.
                        host.Scheduler.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                        // Samples one pixel in from the left edge, halfway down the cell.
                        pixel = bitmap.GetPixel(cell.X + 1, cell.Y + cell.Height / 2);
                    }

                    // The faint fill (alpha 25) of the skin colour over the white day cell.
                    Func<int, int> tint = c => 255 + (c - 255) * 25 / 255;
                    Assert.InRange(pixel.R, tint(skin.R) - 2, tint(skin.R) + 2);
                    Assert.InRange(pixel.G, tint(skin.G) - 2, tint(skin.G) + 2);
                    Assert.InRange(pixel.B, tint(skin.B) - 2, tint(skin.B) + 2);
                }
            });
        }

        [Fact]
        public void OpeningItemWithBodyFileAndNoLocalCopyRaisesDownload()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    Appointment item = host.Item("Project status");
                    CalendarLong calendar = CalendarHost.CalendarOf(item);
                    // A body file id with no local temp location is the case that must raise
                    // OnDownloadFile rather than read a local copy.
                    calendar.Calendar.BodyBinaryFileId = Guid.NewGuid();
                    calendar.TempLoc = null;
                    List<CalendarLong> downloads = new List<CalendarLong>();
                    host.Scheduler.OnDownloadFile += (sender, itemLong) => downloads.Add(itemLong);

                    Assert.Empty(Ui.AnswerMessageBoxes(DialogResult.OK, () => host.Scheduler.ShowEditAppointmentForm(item)));

                    // The event passes the same CalendarLong object that backs the opened item.
                    Assert.Equal(new[] { calendar }, downloads);
                }
            });
        }
    }
}
