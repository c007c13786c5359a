/*
 * Exercises the appointment editor and the dialogs it opens. Each test goes through Run, which
 * builds a CalendarHost on CalendarHost.Day, optionally changes the server data first, and hands
 * the host to the test body. A body opens an editor, sets private controls reached by field name
 * through CalendarHost.Field, and clicks buttons. Results are read back from the scheduler storage
 * and from the server calendar record behind each appointment. Dialogs such as the address book
 * and the recurrence form are answered through Ui.WhileShown, given a test for the form, what to
 * do with it and the action that opens it. Handlers the window system would call are invoked by
 * reflection through Raise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraTreeList;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Server.StandIn;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using Xunit;
using ClientGlobal = PELDEBEX.Client.Global.Global;
using RecurrenceType = DevExpress.XtraScheduler.RecurrenceType;

namespace PELDEBEX.Library.BaseSchedulerControl.Tests
{
    public class EditorJobsTests
    {
        /// <summary>
        /// Eleven o'clock on the host's day; new-appointment tests create their item at this start,
        /// and Saved later finds it again by an exact match on that time.
        /// </summary>
        private static readonly DateTime Eleven = CalendarHost.Day.AddHours(11);
        /// <summary>
        /// Fixed ids that tests compare against editor labels and saved relations; each must equal
        /// the id of the matching entity in the host's seeded server data, or the assertions using
        /// it fail.
        /// </summary>
        private static readonly Guid LukasContact = new Guid("20000000-0000-0000-0000-000000000002");
        private static readonly Guid SofiaUser = new Guid("10000000-0000-0000-0000-000000000003");
        private static readonly Guid PeterContact = new Guid("20000000-0000-0000-0000-000000000011");
        private static readonly Guid MariaContact = new Guid("20000000-0000-0000-0000-000000000012");
        private static readonly Guid Website = new Guid("40000000-0000-0000-0000-000000000001");
        private static readonly Guid WeeklyMeeting = new Guid("70000000-0000-0000-0000-000000000006");

        /// <summary>Runs the test over a fresh calendar; a message box left unanswered for a second is closed and fails it.</summary>
        private static void Run(Action<CalendarHost> test, Action<ServerStandIn> data = null)
        {
            // Kept outside Ui.Run, so the assertion at the end runs after the host and the UI work
            // are finished and reports every box text that had to be closed.
            List<string> unanswered = new List<string>();
            Ui.Run(() =>
            {
                HashSet<Form> open = new HashSet<Form>();
                // The guard timer runs for the whole test and is disposed with it, ticking once a
                // second.
                using (Timer guard = new Timer { Interval = 1000 })
                {
                    guard.Tick += (sender, e) =>
                    {
                        // Only forms whose type is exactly Form and that are modal count as
                        // message boxes, so editors and dialogs are ignored. HashSet.Add returns
                        // false on the second sighting, so a box is closed only on the tick after
                        // the one that first saw it. That means after it has stayed open between
                        // one and two seconds.
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == typeof(Form) && f.Modal && !open.Add(f)).ToList())
                        {
                            // The first Label's text stands for the box's message in the failure
                            // report.
                            unanswered.Add(box.Controls.OfType<Label>().First().Text);
                            box.Close();
                        }
                    };
                    guard.Start();
                    // The data action is passed to the host constructor, so server changes are in
                    // place before the calendar loads.
                    using (CalendarHost host = new CalendarHost(CalendarHost.Day, data))
                    {
                        test(host);
                    }
                }
            });
            Assert.Empty(unanswered);
        }


        /// <summary>Raises what the window system would: a click on a label, a mouse press, a form's activation.</summary>
        private static void Raise(object target, string method, EventArgs e)
        {
            // Looks up a non-public instance method by name with one parameter of the runtime type
            // of e, then invokes it on the target. For example, a MouseEventArgs reaches
            // OnMouseDown. If no method matches, GetMethod returns null and the Invoke call
            // throws.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(target, new object[] { e });
        }


        /// <summary>
        /// Buttons are found by field name, not by caption, so this works whatever language the
        /// captions are in.
        /// </summary>
        private static void Click(FrmEditAppointment editor, string button) => CalendarHost.Field<SimpleButton>(editor, button).PerformClick();

        private static void Save(FrmEditAppointment editor) => Click(editor, "saveButton");

        private static List<LabelControl> Labels(FrmEditAppointment editor) => CalendarHost.Field<PanelControl>(editor, "m_pnlTo").Controls.OfType<LabelControl>().ToList();

        /// <summary>
        /// Single throws when no appointment, or more than one, starts at exactly that time, which
        /// is how the tests detect a missing or duplicated save.
        /// </summary>
        private static Appointment Saved(CalendarHost host, DateTime start) => host.Scheduler.Storage.Appointments.Items.Single(a => a.Start == start);

        /// <summary>
        /// Lists the server-side reminders of the item as type and minutes pairs, in the record's
        /// list order.
        /// </summary>
        private static IEnumerable<(ReminderType, int)> Reminders(Appointment appointment) => CalendarHost.CalendarOf(appointment).Reminders.Select(r => (r.ReminderType, r.TimeBeforeStart));

        /// <summary>
        /// The optional choose step runs before the button click, so a pattern set on the form is
        /// what OK then applies.
        /// </summary>
        private static void AnswerRecurrence(string button, Action open, Action<AppointmentRecurrenceForm> choose = null)
        {
            Ui.WhileShown(form => form is AppointmentRecurrenceForm, form =>
            {
                choose?.Invoke((AppointmentRecurrenceForm)form);
                form.Controls.OfType<SimpleButton>().Single(b => b.Text == button).PerformClick();
            }, open);
        }

        /// <summary>Answers the address book: notes its entries, picks the named ones (or removes all), OK.</summary>
        private static List<string> AnswerAddressBook(Action open, params string[] pick)
        {
            // Stays null if the address book never appears while open runs.
            List<string> listed = null;
            Ui.WhileShown(form => form is FrmAddressBook, form =>
            {
                FrmAddressBook book = (FrmAddressBook)form;
                // Read before anything is added or removed, so it lists the entries the editor
                // passed in, not the final choice.
                listed = book.SelectedItems.Select(e => e.Name).ToList();
                if (pick.Length > 0)
                {
                    // Selection is set on every row of the business panel's list, so only the
                    // named entries are selected when Add is clicked.
                    foreach (ListViewItem item in CalendarHost.Field<Panel>(book, "m_pnlBusinessPanel").Controls.OfType<ListView>().Single().Items)
                    {
                        item.Selected = pick.Contains(item.Text);
                    }
                    CalendarHost.Field<SimpleButton>(book, "m_btnAdd").PerformClick();
                }
                else
                {
                    TreeList selected = CalendarHost.Field<TreeList>(book, "m_lvwParticipants");
                    // With no names given, every node of the participants tree is selected and
                    // removed, leaving the appointment with no attendees.
                    selected.Selection.Set(selected.Nodes.ToList());
                    CalendarHost.Field<SimpleButton>(book, "m_btnRemove").PerformClick();
                }
                CalendarHost.Field<SimpleButton>(book, "m_btnOK").PerformClick();
            }, open);
            return listed;
        }

        [Fact]
        public void InviteShowsSendAndTheAttendeeLineAndToPicksContactsFromTheAddressBook()
        {
            Run(host =>
            {
                // The project entity becomes the editor's first attendee before any address book
                // choice.
                FrmEditAppointment editor = host.OpenNew(Eleven, new Entity(EntityType.Project, Website));
                SimpleButton send = CalendarHost.Field<SimpleButton>(editor, "sendButton");
                // The send button stays hidden until AddEmailButton turns the appointment into an
                // invitation.
                Assert.False(send.Visible);

                Click(editor, "AddEmailButton");
                Assert.True(send.Visible && CalendarHost.Field<SimpleButton>(editor, "toButton").Visible && CalendarHost.Field<PanelControl>(editor, "m_pnlTo").Visible);

                // The book is expected to open listing only the project, and the two picked
                // contacts are appended after it.
                Assert.Equal(new[] { "Website relaunch" }, AnswerAddressBook(() => Click(editor, "toButton"), "Peter Novak", "Maria Lind"));
                List<LabelControl> labels = Labels(editor);
                Assert.Equal(new[] { "Website relaunch", "Peter Novak", "Maria Lind" }, labels.Select(l => l.Text));
                // Each attendee label carries an EntityEmail in its Tag, and its Id must match the
                // entity that was chosen.
                Assert.Equal(new[] { Website, PeterContact, MariaContact }, labels.Select(l => ((EntityEmail)l.Tag).Id));
            });
        }

        [Fact]
        public void SendSavesTheMeetingForInvitationWithTheAttendeeAsRelation()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.OpenNew(Eleven, new Entity(EntityType.Contact, PeterContact));
                Click(editor, "AddEmailButton");
                Click(editor, "sendButton");

                // Send closes the editor and sets both the meeting-request and send-invitation
                // flags on the scheduler.
                Assert.True(editor.IsDisposed && host.Scheduler.IfMeetingRequest && host.Scheduler.SendInvitation);
                CalendarLong saved = CalendarHost.CalendarOf(Saved(host, Eleven));
                Assert.True(saved.Calendar.IsPELDEBEXMeeting);
                ItemRelation relation = Assert.Single(saved.ItemRelations);
                // The attendee is stored as a relation with the contact on the left and a calendar
                // on the right, not flagged removed.
                Assert.Equal((EntityType.Contact, PeterContact, ItemType.Calendar, false), (relation.LeftType, relation.LeftId, relation.RightType, relation.IsRemoved));
            });
        }

        [Fact]
        public void SendWithoutAnyAttendeeAddressAsksAndSavesWithoutSending()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.OpenNew(Eleven, new Entity(EntityType.Project, Website));
                Click(editor, "AddEmailButton");

                // The question is hidden string 11380: its id is what the box shows.
                Assert.Equal(new[] { "11380" }, Ui.AnswerMessageBoxes(DialogResult.Yes, () => Click(editor, "sendButton")));
                // Answering Yes still saves the appointment as a meeting request, but
                // SendInvitation stays false, so nothing is sent.
                Assert.Equal((true, false), (host.Scheduler.IfMeetingRequest, host.Scheduler.SendInvitation));
                // The project attendee is still saved as the item's one relation even though no
                // invitation goes out.
                Assert.Equal(Website, CalendarHost.CalendarOf(Saved(host, Eleven)).ItemRelations.Single().LeftId);
            });
        }

        [Fact]
        public void SendWithOnlyAUserWithoutAddressWarnsAndSavesNothing()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.OpenNew(Eleven, new Entity(EntityType.User, SofiaUser));
                Click(editor, "AddEmailButton");

                // With the user's addresses cleared by the data action, the warning is raised and
                // answered with OK. The editor stays open and no appointment is saved at eleven.
                Assert.Equal(new[] { "11150" }, Ui.AnswerMessageBoxes(DialogResult.OK, () => Click(editor, "sendButton")));
                Assert.False(editor.IsDisposed);
                Assert.DoesNotContain(host.Scheduler.Storage.Appointments.Items, a => a.Start == Eleven);
            }, server => server.Users[2].EmailAddresses.Clear());
        }

        [Fact]
        public void SystemContactAttendeeIsStoredAsItsUser()
        {
            Run(host =>
            {
                // The attendee is given as a contact, but it is the contact of a system user.
                Save(host.OpenNew(Eleven, new Entity(EntityType.Contact, LukasContact)));

                ItemRelation relation = Assert.Single(CalendarHost.CalendarOf(Saved(host, Eleven)).ItemRelations);
                // The saved relation names the matching user, by SystemUser type and user id,
                // instead of the contact.
                Assert.Equal((EntityType.SystemUser, host.Server.Users[1].Id), (relation.LeftType, relation.LeftId));
            });
        }

        [Fact]
        public void AttendeeRemovedInTheAddressBookIsSentBackAsRemovedRelation()
        {
            Run(host =>
            {
                // "Project status" is linked to the project.
                FrmEditAppointment editor = host.Open("Project status");
                // The book opens with the item's linked project, and passing no names removes
                // every attendee.
                Assert.Equal(new[] { "Website relaunch" }, AnswerAddressBook(() => Click(editor, "toButton")));
                Assert.Empty(Labels(editor));
                Save(editor);

                ItemRelation relation = Assert.Single(CalendarHost.CalendarOf(host.Item("Project status")).ItemRelations);
                // The removed link is kept and sent back with IsRemoved set, rather than being
                // dropped from the relation list.
                Assert.Equal((Website, true), (relation.LeftId, relation.IsRemoved));
            });
        }

        [Fact]
        public void UserWithoutAContactStaysAUserInTheAddressBook()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.OpenNew(Eleven, new Entity(EntityType.User, SofiaUser));
                // The data action empties the user's ContactId, so the book shows the user itself
                // rather than a contact.
                Assert.Equal(new[] { "Sofia Costa" }, AnswerAddressBook(() => Click(editor, "toButton")));
            }, server => server.Users[2].ContactId = Guid.Empty);
        }

        [Fact]
        public void LinkedGroupThatCannotBeReadWarnsAndOpensNothing()
        {
            // A fresh random id, so the group is unknown to the server data.
            Guid group = Guid.NewGuid();
            Run(host =>
            {
                List<string> texts = Ui.AnswerMessageBoxes(DialogResult.OK, () => host.Scheduler.ShowEditAppointmentForm(host.Item("Project status")));
                // Opening the item fails with one message box, and no editor is left open.
                Assert.Equal(new[] { "The appointment could not be opened." }, texts);
                Assert.Empty(CalendarHost.Editors);
            }, server =>
            {
                // Neither the group nor its parent group can be read.
                ItemRelation relation = server.Calendars.Single(c => c.Calendar.Subject == "Project status").ItemRelations.Single();
                (relation.LeftType, relation.LeftId) = (EntityType.Group, group);
                server.EntityRelations.Add(new EntityRelation { LeftType = EntityType.Group, LeftId = Guid.NewGuid(), RightType = EntityType.Group, RightId = group, RelationType = EntityRelationType.Parent });
            });
        }

        [Fact]
        public void AttendeeButtonOpensTheAttendeeDialogOfTheMeeting()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.Open("Call with Nordwind");
                // The tracking button is expected to be visible when the opened item is a meeting.
                Assert.True(CalendarHost.Field<SimpleButton>(editor, "trackingButton").Visible);
                Calendar shown = null;
                Ui.WhileShown(form => form is FrmAttendee, form =>
                {
                    // The dialog's calendar is read from its private field, and the dialog is then
                    // closed so the test can continue.
                    shown = CalendarHost.Field<Calendar>(form, "m_calendar");
                    form.Close();
                }, () => Click(editor, "trackingButton"));

                // The null-conditional keeps the check an assertion failure, not an exception, if
                // the dialog never appeared.
                Assert.Equal(CalendarHost.CalendarOf(host.Item("Call with Nordwind")).Calendar.Id, shown?.Id);
            });
        }

        [Fact]
        public void SchedulingTabShowsTheOrganizerAndEachAttendeeWithTheirStatusesForTheDay()
        {
            Run(host =>
            {
                // Two attendees are passed: a system user's contact and a user.
                FrmEditAppointment editor = host.OpenNew(Eleven, new Entity(EntityType.Contact, LukasContact), new Entity(EntityType.User, SofiaUser));
                Click(editor, "AddEmailButton");
                // Switching to the scheduling tab must uncheck the main tab's button.
                Click(editor, "schedulingTabButton");

                Assert.False(CalendarHost.Field<CheckButton>(editor, "mainTabButton").Checked);
                CtrlScheduler grid = CalendarHost.Field<CtrlScheduler>(editor, "schedulerControl");
                // The next-day button at the grid's right edge lies inside the tab page.
                SimpleButton next = CalendarHost.Field<SimpleButton>(grid, "btnDown");
                // Converts the button's bounds from its own client space, through screen
                // coordinates, to the grid's client space to check that it lies fully inside.
                Assert.True(grid.ClientRectangle.Contains(grid.RectangleToClient(next.RectangleToScreen(next.ClientRectangle))));
                // The first column of the tree lists the organizer first, then each attendee in
                // the order they were given.
                Assert.Equal(new[] { "Anna Berg", "Lukas Meyer", "Sofia Costa" }, CalendarHost.Field<TreeList>(grid, "treeList1").Nodes.Select(n => n.GetDisplayText(0)));
                // Half-hours from 08:00: Free, Tentative, Busy, Out of office (the items of the three users that day).
                Dictionary<Guid, AppointmentStatusType[]> statuses = CalendarHost.Field<Dictionary<Guid, AppointmentStatusType[]>>(grid, "dictAttendeesStates");
                // Each expected string is 20 characters, one per half-hour from 08:00, built by
                // indexing "-TBOWC" with the status enum value. For example, the first row is busy
                // in slots 1 to 3, which is 08:30 to 10:00. The ids are the organizer's contact,
                // then each attendee's contact, in tree order.
                Assert.Equal(new[] { "-BBB------TTT-------", "----BBBB----OO------", "BBB------------TTT--" },
                    new[] { ClientGlobal.LoginContactId, LukasContact, host.Server.Users[2].ContactId }.Select(id => new string(statuses[id].Select(t => "-TBOWC"[(int)t]).ToArray())));
            });
        }

        [Fact]
        public void SlotPickedInTheSchedulingGridMovesTheEditorAndItsSendSavesAndSends()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.OpenNew(Eleven, new Entity(EntityType.Contact, PeterContact));
                Click(editor, "AddEmailButton");
                Click(editor, "schedulingTabButton");
                CtrlScheduler scheduling = CalendarHost.Field<CtrlScheduler>(editor, "schedulerControl");

                // A mouse press on the first row in the 15:00 column (half hour 14 from 08:00).
                GridControl grid = CalendarHost.Field<GridControl>(scheduling, "gridControl");
                GridView view = (GridView)grid.MainView;
                // Scans every grid pixel row by row and takes the first point whose hit info is
                // row 0 in the column tagged 14. Fourteen half-hours after 08:00 is 15:00.
                System.Drawing.Point point = Enumerable.Range(0, grid.Width * grid.Height).Select(i => new System.Drawing.Point(i % grid.Width, i / grid.Width))
                    .First(p => view.CalcHitInfo(p).RowHandle == 0 && Equals(view.CalcHitInfo(p).Column?.Tag, 14));
                Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
                // A click on one cell sets the editor to that single half-hour, 15:00 to 15:30.
                Assert.Equal((TimeSpan.FromHours(15), TimeSpan.FromHours(15.5)), (CalendarHost.Field<ComboBoxEdit>(editor, "startTimeCombo").ToTimeSpan(), CalendarHost.Field<ComboBoxEdit>(editor, "endTimeCombo").ToTimeSpan()));

                // The scheduling control's own send button saves and sends, just as the editor's
                // send button does.
                CalendarHost.Field<SimpleButton>(scheduling, "btnSend").PerformClick();
                Assert.True(editor.IsDisposed && host.Scheduler.SendInvitation);
                Assert.Equal(CalendarHost.Day.AddHours(15.5), Saved(host, CalendarHost.Day.AddHours(15)).End);
            });
        }

        [Fact]
        public void RemindersAreStoredShownAgainAndRemovedWhenUnticked()
        {
            Run(host =>
            {
                // "Dentist" has a 30-minute popup reminder.
                FrmEditAppointment editor = host.Open("Dentist");
                // The email and SMS reminders are ticked, and the popup combo is set to index 4,
                // which the assertion below expects to store as 60 minutes.
                CalendarHost.Field<CheckEdit>(editor, "EmailReminderEnabled").Checked = true;
                CalendarHost.Field<CheckEdit>(editor, "smsReminderCheck").Checked = true;
                CalendarHost.Field<ComboBoxEdit>(editor, "popupReminderCombo").SelectedIndex = 4;
                Save(editor);

                Appointment dentist = host.Item("Dentist");
                // The expected order is email, then SMS, then popup, with the email at 15 and the
                // SMS at 5 minutes.
                Assert.Equal(new[] { (ReminderType.Email, 15), (ReminderType.Sms, 5), (ReminderType.Popup, 60) }, Reminders(dentist));
                // The popup reminder is mirrored on the appointment's own reminder, so 60 minutes
                // shows there as one hour.
                Assert.Equal((true, TimeSpan.FromHours(1)), (dentist.HasReminder, dentist.Reminder.TimeBeforeStart));

                editor = host.Open(dentist);
                // Reopening reads the stored minutes back into the editor's properties.
                Assert.Equal((15, 5, 60), (editor.EmailTimeBeforeStart, editor.SMSTimeBeforeStart, editor.PopupTimeBeforeStart));
                foreach (string check in new[] { "EmailReminderEnabled", "smsReminderCheck", "popupReminderCheck" })
                {
                    Assert.True(CalendarHost.Field<CheckEdit>(editor, check).Checked);
                    // All three boxes are unticked after checking each one, so the next save must
                    // remove every reminder.
                    CalendarHost.Field<CheckEdit>(editor, check).Checked = false;
                }
                Save(editor);
                // With nothing ticked, the record keeps no reminders and the appointment's
                // HasReminder flag is cleared.
                Assert.Equal((0, false), (CalendarHost.CalendarOf(dentist).Reminders.Count, dentist.HasReminder));
            });
        }

        [Fact]
        public void LanguageChangeRelabelsTheEditorAndKeepsTheChosenReminders()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.Open("Dentist");
                CalendarHost.Field<CheckEdit>(editor, "EmailReminderEnabled").Checked = true;
                // The label is cleared first, so its new text can only come from the relabel that
                // the language change triggers.
                CalendarHost.Field<LabelControl>(editor, "categoryLabel").Text = "";
                LanguageService.Language = "English";
                // The relabel writes the string id itself, as with the other hidden strings in
                // these tests.
                Assert.Equal("12516", CalendarHost.Field<LabelControl>(editor, "categoryLabel").Text);
                Save(editor);

                // The email reminder ticked before the language change survives it, next to the
                // item's existing 30-minute popup.
                Assert.Equal(new[] { (ReminderType.Email, 15), (ReminderType.Popup, 30) }, Reminders(host.Item("Dentist")));
            });
        }

        [Fact]
        public void TypedStartTimeIsTakenOnEnterAndTextThatIsNoTimeIsPutBack()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.Open("Dentist");
                ComboBox start = CalendarHost.Field<ComboBoxEdit>(editor, "startTimeCombo").Controls.OfType<ComboBox>().Single();
                // The time is formatted through SchedulerUtils, so the typed text matches the
                // format the combo parses.
                string typed = SchedulerUtils.ToShortTimeString(new TimeSpan(13, 45, 0));
                start.Text = typed;
                Raise(start, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                start.Text = "25:99";
                // Leaving with text that is not a time puts back the last accepted text, which is
                // the 13:45 taken on Enter.
                Raise(start, "OnLeave", EventArgs.Empty);
                Assert.Equal(typed, start.Text);
                Save(editor);

                Appointment dentist = host.Item("Dentist");
                // Dentist lies on the day after the host's day, and the assertion expects the end
                // at 14:45, one hour after the typed start.
                Assert.Equal((CalendarHost.Day.AddDays(1).AddHours(13.75), CalendarHost.Day.AddDays(1).AddHours(14.75)), (dentist.Start, dentist.End));
            });
        }

        [Fact]
        public void LabelShowsTheItemsCategory_SaveKeepsItOrStoresThePickedOne()
        {
            Run(host =>
            {
                // Looks up a category id on the server by its display name.
                Func<string, Guid> category = name => host.Server.CalendarCategories.Single(c => c.Name == name).Id;
                FrmEditAppointment editor = host.Open("Project status");
                Assert.Equal("Project", CalendarHost.Field<AppointmentLabelEdit>(editor, "labelEdit").AppointmentLabel.DisplayName);
                Save(editor);
                // Saving without touching the label keeps the category id that the item already
                // had.
                Assert.Equal(category("Project"), CalendarHost.CalendarOf(host.Item("Project status")).Calendar.VisualLabelId);

                editor = host.Open("Project status");
                // The label is chosen from the storage's label list, whose display names
                // correspond to the server's category names.
                CalendarHost.Field<AppointmentLabelEdit>(editor, "labelEdit").AppointmentLabel = host.Scheduler.Storage.Appointments.Labels.Single(l => l.DisplayName == "Business");
                Save(editor);
                Assert.Equal(category("Business"), CalendarHost.CalendarOf(host.Item("Project status")).Calendar.VisualLabelId);
            });
        }

        [Fact]
        public void RecurrenceFormPatternIsOnTheSavedAppointment()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.Open("Review notes");
                AnswerRecurrence("OK", () => Click(editor, "recurrenceButton"),
                    form => form.SetPattern(RecurrenceType.Weekly, 2, WeekDays.Monday | WeekDays.Thursday, RecurrenceRange.OccurrenceCount, 6, CalendarHost.Day));
                Save(editor);

                Appointment series = host.Item("Review notes");
                RecurrenceInfo info = series.RecurrenceInfo;
                Assert.Equal(AppointmentType.Pattern, series.Type);
                Assert.Equal((RecurrenceType.Weekly, 2, WeekDays.Monday | WeekDays.Thursday, RecurrenceRange.OccurrenceCount, 6),
                    (info.Type, info.Periodicity, info.WeekDays, info.Range, info.OccurrenceCount));
                // The series keeps the item's start of 15:00 on the day before the host's day,
                // even though the pattern range was given the host's day.
                Assert.Equal(CalendarHost.Day.AddDays(-1).AddHours(15), series.Start);
            });
        }

        [Fact]
        public void NewRecurringAppointmentOpensTheRecurrenceFormOnFirstActivationOnly()
        {
            Run(host =>
            {
                // Created as a pattern but never saved, so the editor treats it as a new recurring
                // appointment.
                Appointment series = host.Scheduler.Storage.CreateAppointment(AppointmentType.Pattern);
                series.Start = Eleven;
                series.End = Eleven.AddHours(1);
                FrmEditAppointment editor = host.Open(series);
                int shown = 0;
                // Xvfb has no window manager to activate windows, so the activation is raised on the form.
                AnswerRecurrence("Cancel", () =>
                {
                    // Activation is raised twice; the choose callback counts each time the
                    // recurrence form appears, and only the first activation may open it.
                    Raise(editor, "OnActivated", EventArgs.Empty);
                    Raise(editor, "OnActivated", EventArgs.Empty);
                }, form => shown++);
                Assert.Equal(1, shown);
            });
        }

        [Fact]
        public void SavedOccurrenceBecomesAnItemOfItsOwn()
        {
            Run(host =>
            {
                Appointment series = host.Item("Weekly team meeting");
                // Calculates the series' occurrences over the host's day alone and takes the first
                // one.
                Appointment occurrence = OccurrenceCalculator.CreateInstance(series.RecurrenceInfo)
                    .CalcOccurrences(new TimeInterval(CalendarHost.Day, CalendarHost.Day.AddDays(1)), series)[0];
                FrmEditAppointment editor = host.Open(occurrence);
                CalendarHost.Field<TextEdit>(editor, "SubjectEdit").Text = "Team meeting moved";
                Save(editor);

                Assert.Equal(AppointmentType.ChangedOccurrence, occurrence.Type);
                // The edited occurrence turns into a changed occurrence with a calendar record of
                // its own, whose id is still Guid.Empty, while the series keeps its stored id.
                Assert.Equal(("Team meeting moved", Guid.Empty), (occurrence.Subject, CalendarHost.CalendarOf(occurrence).Calendar.Id));
                Assert.Equal(WeeklyMeeting, CalendarHost.CalendarOf(series).Calendar.Id);
            }, KeepOneRelation);
        }

        /// <summary>Relations are keyed by hidden format 11132 (all keys equal), so an item linked twice cannot be saved.</summary>
        private static void KeepOneRelation(ServerStandIn server) => server.FindCalendar(WeeklyMeeting).ItemRelations.RemoveAt(1);

        [Fact]
        public void AllDaySavesFromTheStartDateToTheDayAfterTheEndDate()
        {
            Run(host =>
            {
                DateTime day = CalendarHost.Day.AddDays(-1);
                FrmEditAppointment editor = host.Open("Review notes");
                CalendarHost.Field<CheckEdit>(editor, "allDayEventCheck").Checked = true;
                // The end date is entered inclusively, one day after the start.
                CalendarHost.Field<DateEdit>(editor, "endDateEdit").DateTime = day.AddDays(1);
                Save(editor);
                Appointment saved = host.Item("Review notes");
                // The saved end is exclusive, the day after the end date, so a one-day-later end
                // date is stored as start plus two days.
                Assert.Equal((true, day, day.AddDays(2)), (saved.AllDay, saved.Start, saved.End));
                Save(host.Open(saved)); // saved again unchanged: the exclusive end must not grow
                Assert.Equal((true, day, day.AddDays(2)), (saved.AllDay, saved.Start, saved.End));
            });
        }

        [Fact]
        public void BodyIsStoredAndWrittenToATemporaryFileAndTheChosenOrganizerIsSaved()
        {
            Run(host =>
            {
                FrmEditAppointment editor = host.Open("Review notes");
                ComboBoxEdit organizers = CalendarHost.Field<ComboBoxEdit>(editor, "organizerCombo");
                // Both of the logged-in user's addresses are offered as organizer, in this order;
                // index 1 picks the second.
                Assert.Equal(new[] { "anna.berg@example.com", "anna@berg.example.org" }, organizers.Properties.Items.Cast<EmailAddressItem>().Select(a => a.Address));
                organizers.SelectedIndex = 1;
                // The text uses CRLF and an ampersand, to check the paragraph split and the
                // escaping in the stored body.
                CalendarHost.Field<SimpleEditor>(editor, "descriptionEditor").Controls.OfType<TextBox>().Single().Text = "Agenda\r\nBudget & plan";
                Save(editor);

                Appointment saved = host.Item("Review notes");
                CalendarLong calendar = CalendarHost.CalendarOf(saved);
                // Each line becomes a paragraph joined by a plain newline, and the ampersand is
                // stored escaped.
                Assert.Contains("<p>Agenda</p>\n<p>Budget &amp; plan</p>", calendar.BodyText);
                // TempLoc points to a file that holds the stored body.
                Assert.Contains(calendar.BodyText, File.ReadAllText(calendar.TempLoc));
                Assert.Equal(("anna@berg.example.org", "Anna Berg"), (calendar.Calendar.Organizer, calendar.Calendar.OrganizerName));
                // The description stamp is hidden format 10464: its id is all that is stored.
                Assert.Equal("10464", saved.Description);
            });
        }

        [Fact]
        public void ConflictBannerShowsAnOverlapAndADeclinedMeeting()
        {
            // The created time is UTC, and the decline message is expected to show it converted to
            // local time.
            DateTime created = new DateTime(2031, 2, 20, 8, 0, 0, DateTimeKind.Utc);
            Action<FrmEditAppointment, string> banner = (editor, text) =>
            {
                Assert.Equal(text, CalendarHost.Field<LabelControl>(editor, "ConflictLabel").Text);
                // Each editor is closed after its check, so the next open starts with no editor
                // left over.
                editor.Close();
            };
            Run(host =>
            {
                // A new appointment at 09:00 overlaps an existing item and shows the conflict text
                // with its trailing space.
                banner(host.OpenNew(CalendarHost.Day.AddHours(9)), "Conflicts with another appointment in your calendar. ");
                // Neither its own stored item nor the weekly meeting ending at 09:00 conflicts.
                banner(host.Open("Project status"), "");
                // The added item is a received meeting whose only participant, the logged-in user,
                // has declined it.
                banner(host.Open("Supplier review"), "You declined this meeting on " + created.ToLocalTime() + ".");
            }, server => server.Calendars.Add(new CalendarLong
            {
                Calendar = new PELDEBEX.ServerCluster.Calendar.Calendar
                {
                    Id = Guid.NewGuid(), OwnerId = ClientGlobal.LoginUserId, Subject = "Supplier review", StartTime = Eleven.AddDays(3), EndTime = Eleven.AddDays(3.1),
                    CalendarType = CalendarType.Meeting, MeetingStatus = MeetingStatus.Received, Organizer = "peter.novak@nordwind.example.com", CreatedOn = created,
                    Participants = new[] { new Participant { Name = "Anna Berg", Email = "anna.berg@example.com", Status = ParticipantStatus.Decline } },
                },
            }));
        }

        [Fact]
        public void ClickOnAnAttendeeLabelOpensTheEntity()
        {
            Run(host =>
            {
                List<EventArgs> actions = new List<EventArgs>();
                // The navigation pair is hidden (12098, 12154); the view pair is plain.
                Actions.Register("12098", "12154", (action, sender, args) => { actions.Add(args); return null; });
                Actions.Register("DevBar_BS_Common", "DevBar_BS_Common_View", (action, sender, args) => { actions.Add(args); return null; });
                FrmEditAppointment editor = host.OpenNew(Eleven, new Entity(EntityType.Contact, PeterContact));

                // The single attendee label is clicked through its protected OnClick handler.
                Raise(Labels(editor).Single(), "OnClick", EventArgs.Empty);

                // A click must raise exactly two actions: first the navigation to contacts, then
                // the request to open the contact.
                Assert.Equal(2, actions.Count);
                Assert.Equal(NavBarItemType.Contact, ((ShowNavBarItemArgs)actions[0]).ItemType);
                SelectItemsArgs open = (SelectItemsArgs)actions[1];
                // The open request names the contact entity type and holds only the clicked
                // contact's id.
                Assert.Equal((EntityType.Contact, PeterContact), (open.EntityType, Assert.Single(open.Items).Id));
            });
        }
    }
}
