/*
 * Drives the appointment editor through the scheduler inside a CalendarHost, with each test
 * running on the UI through Ui.Run and reading the editor's controls by field name. A test opens
 * the editor with ShowEditAppointmentForm or CreateNewAppointment and finds it in
 * CalendarHost.Editors. It then edits controls, presses a button, and checks three things: the
 * stored Appointment, the CalendarLong that CalendarHost.CalendarOf returns for it, and whether
 * the form was disposed. Open and Press both assert that no message box appeared while they ran.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using PELDEBEX.ServerCluster.Calendar;
using Xunit;
using ClientGlobal = PELDEBEX.Client.Global.Global;

namespace PELDEBEX.Library.BaseSchedulerControl.Tests
{
    /// <summary>The appointment editor as the calendar opens it: open, save, new, cancel, delete.</summary>
    public class EditorTests
    {
        /// <summary>
        /// Controls are looked up by the designer field name given as a string, so the names used
        /// below must match the editor's fields exactly.
        /// </summary>
        private static T Control<T>(FrmEditAppointment editor, string name) => CalendarHost.Field<T>(editor, name);

        /// <summary>
        /// The time combos hold text, not TimeSpans, so expected values are built with the same
        /// SchedulerUtils formatting; for example, Time(10, 30) formats 10:30.
        /// </summary>
        private static string Time(int hours, int minutes = 0) => SchedulerUtils.ToShortTimeString(new TimeSpan(hours, minutes, 0));

        /// <summary>Presses a button of the editor; the editor must show no message box meanwhile.</summary>
        private static void Press(FrmEditAppointment editor, string button)
        {
            // AnswerMessageBoxes answers any box with OK and returns the texts it answered, so an
            // empty list means the click completed without a prompt.
            Assert.Empty(Ui.AnswerMessageBoxes(DialogResult.OK, () => Control<SimpleButton>(editor, button).PerformClick()));
        }

        private static FrmEditAppointment Open(CalendarHost host, Appointment appointment)
        {
            // Opening must also raise no message box, and exactly one editor must be registered
            // afterwards, since Single throws on none or several.
            Assert.Empty(Ui.AnswerMessageBoxes(DialogResult.OK, () => host.Scheduler.ShowEditAppointmentForm(appointment)));
            return CalendarHost.Editors.Single();
        }

        [Fact]
        public void EditingAnItemOpensEditorFilledFromIt_SecondRequestReusesTheWindow()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    Appointment dentist = host.Item("Dentist");
                    // Location is set on the item before opening, so the assertion on LocationEdit
                    // shows the editor copies it from the item.
                    dentist.Location = "Clinic";

                    FrmEditAppointment editor = Open(host, dentist);

                    Assert.True(editor.Visible);
                    Assert.Equal("Dentist", Control<TextEdit>(editor, "SubjectEdit").Text);
                    Assert.Equal("Clinic", Control<TextEdit>(editor, "LocationEdit").Text);
                    // The seeded item runs tomorrow from 10:00 to 11:00 and is private, as the
                    // date, time and check assertions read back.
                    Assert.Equal(DateTime.Today.AddDays(1), Control<DateEdit>(editor, "startDateEdit").DateTime);
                    Assert.Equal(DateTime.Today.AddDays(1), Control<DateEdit>(editor, "endDateEdit").DateTime);
                    Assert.Equal(Time(10), Control<ComboBoxEdit>(editor, "startTimeCombo").EditValue);
                    Assert.Equal(Time(11), Control<ComboBoxEdit>(editor, "endTimeCombo").EditValue);
                    Assert.False(Control<CheckEdit>(editor, "allDayEventCheck").Checked);
                    Assert.True(Control<CheckEdit>(editor, "privateCheck").Checked);

                    // The second request bypasses Open, and the assertion after it requires the
                    // already shown window to be reused rather than a second one being added to
                    // Editors.
                    host.Scheduler.ShowEditAppointmentForm(dentist);

                    Assert.Same(editor, CalendarHost.Editors.Single());
                }
            });
        }

        [Fact]
        public void SaveWritesSubjectLocationAndEndToStoredItemAndStampsItsCalendar()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    Appointment item = host.Item("Project status");
                    // ModifiedBy is first set to another user's id, so the later assertion shows
                    // that saving overwrites it with the logged-in user.
                    CalendarHost.CalendarOf(item).Calendar.ModifiedBy = host.Server.Users.Single(u => u.Name == "Lukas Meyer").Id;
                    FrmEditAppointment editor = Open(host, item);
                    Control<TextEdit>(editor, "SubjectEdit").Text = "Project review";
                    Control<TextEdit>(editor, "LocationEdit").Text = "Room 5";
                    // The start stays at 09:00 today and only the end moves, to 10:30, which is
                    // checked as Today.AddHours(10.5).
                    Control<ComboBoxEdit>(editor, "endTimeCombo").EditValue = Time(10, 30);

                    Press(editor, "saveButton");

                    Assert.Contains(item, host.Scheduler.Storage.Appointments.Items);
                    Assert.Equal("Project review", item.Subject);
                    Assert.Equal("Room 5", item.Location);
                    Assert.Equal(DateTime.Today.AddHours(9), item.Start);
                    Assert.Equal(DateTime.Today.AddHours(10.5), item.End);
                    PELDEBEX.ServerCluster.Calendar.Calendar calendar = CalendarHost.CalendarOf(item).Calendar;
                    // Saving stamps the owner, creator and modifier with ClientGlobal.LoginUserId
                    // and fills in the organizer.
                    Assert.Equal(ClientGlobal.LoginUserId, calendar.OwnerId);
                    Assert.Equal(ClientGlobal.LoginUserId, calendar.CreatedBy);
                    Assert.Equal(ClientGlobal.LoginUserId, calendar.ModifiedBy);
                    Assert.Equal("anna.berg@example.com", calendar.Organizer);
                    // After saving, the form is disposed and no editor remains registered.
                    Assert.True(editor.IsDisposed);
                    Assert.Empty(CalendarHost.Editors);
                }
            });
        }

        [Fact]
        public void DoubleClickOnEmptySlotTypeSubjectAndSaveStoresNewAppointmentWithNewCalendar()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    int count = host.Scheduler.Storage.Appointments.Items.Count;
                    // Selecting the 14:00 cell three days ahead and calling CreateNewAppointment
                    // plays the part of the double click named in the test.
                    host.Scheduler.SelectCell(DateTime.Today.AddDays(3).AddHours(14), false);
                    host.Scheduler.CreateNewAppointment();
                    FrmEditAppointment editor = CalendarHost.Editors.Single();
                    Control<TextEdit>(editor, "SubjectEdit").Text = "Kick-off";

                    Press(editor, "saveButton");

                    // Saving adds exactly one item, and its end is 30 minutes after the selected
                    // start, so 14:00 becomes 14:30.
                    Assert.Equal(count + 1, host.Scheduler.Storage.Appointments.Items.Count);
                    Appointment created = host.Item("Kick-off");
                    Assert.Equal(DateTime.Today.AddDays(3).AddHours(14), created.Start);
                    Assert.Equal(DateTime.Today.AddDays(3).AddHours(14.5), created.End);
                    CalendarLong calendar = CalendarHost.CalendarOf(created);
                    // The new item's CalendarLong is not in the server's calendar list, yet it
                    // already carries the login user as owner, creator and modifier.
                    Assert.DoesNotContain(calendar, host.Server.Calendars);
                    Assert.Equal(ClientGlobal.LoginUserId, calendar.Calendar.OwnerId);
                    Assert.Equal(ClientGlobal.LoginUserId, calendar.Calendar.CreatedBy);
                    Assert.Equal(ClientGlobal.LoginUserId, calendar.Calendar.ModifiedBy);
                    Assert.True(editor.IsDisposed);
                }
            });
        }

        [Fact]
        public void CancelClosesWithoutChanging_ReopeningOpensAFreshEditor_DeleteRemovesTheItem()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    Appointment dentist = host.Item("Dentist");
                    CalendarLong calendar = CalendarHost.CalendarOf(dentist);
                    FrmEditAppointment editor = Open(host, dentist);
                    // Both the subject and the end are changed before cancelling, so the checks
                    // can show that neither reached the item.
                    Control<TextEdit>(editor, "SubjectEdit").Text = "Changed";
                    Control<ComboBoxEdit>(editor, "endTimeCombo").EditValue = Time(12);

                    Press(editor, "cancelButton");

                    Assert.True(editor.IsDisposed);
                    Assert.Equal("Dentist", dentist.Subject);
                    Assert.Equal(DateTime.Today.AddDays(1).AddHours(11), dentist.End);
                    // Cancelling also leaves the very same CalendarLong instance attached to the
                    // item.
                    Assert.Same(calendar, CalendarHost.CalendarOf(dentist));

                    FrmEditAppointment again = Open(host, dentist);
                    // The cancelled editor was disposed, so reopening must yield a new form.
                    Assert.NotSame(editor, again);

                    // Delete removes the item from the storage and closes the form.
                    Press(again, "deleteButton");

                    Assert.True(again.IsDisposed);
                    Assert.DoesNotContain(dentist, host.Scheduler.Storage.Appointments.Items);
                }
            });
        }

        [Fact]
        public void EmptySubjectTitlesEditorUntitled_EndBeforeStartIsPutBack()
        {
            Ui.Run(() =>
            {
                using (CalendarHost host = new CalendarHost())
                {
                    Appointment dentist = host.Item("Dentist");
                    FrmEditAppointment editor = Open(host, dentist);
                    Control<TextEdit>(editor, "SubjectEdit").Text = "";
                    Control<ComboBoxEdit>(editor, "endTimeCombo").EditValue = Time(9);

                    // With the subject cleared, the title falls back to "Untitled" ahead of the "
                    // | Event" suffix.
                    Assert.Equal("Untitled | Event", editor.Text);
                    // An end of 09:00 lies before the 10:00 start, so the combo is put back to its
                    // previous 11:00.
                    Assert.Equal(Time(11), Control<ComboBoxEdit>(editor, "endTimeCombo").EditValue);

                    Press(editor, "saveButton");

                    // Saving stores the empty subject as it is, along with the unchanged 11:00
                    // end.
                    Assert.Equal("", dentist.Subject);
                    Assert.Equal(DateTime.Today.AddDays(1).AddHours(11), dentist.End);
                }
            });
        }
    }
}
