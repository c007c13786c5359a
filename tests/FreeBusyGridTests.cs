/*
 * Checks the free/busy grid (CtrlScheduler) that the appointment editor uses. Each test builds the
 * grid in a shown form via Open, which resets it to a meeting today from 09:00 to 10:00 with four
 * attendees. Tests then drive its day buttons, time editors, track bar, send button and end-date
 * editor, each found by control name. Cells turns every grid row into a string with one letter per
 * half-hour column by mapping cell back colours, so whole rows compare as text. Open stores the
 * storage's statuses in the static _statuses, which Cells reads, so each test must call Open
 * before Cells.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraScheduler;
using DevExpress.XtraTreeList;
using PELDEBEX.Server.StandIn;
using Xunit;

namespace PELDEBEX.Library.BaseSchedulerControl.Tests
{
    /// <summary>The free/busy grid of the appointment editor, over the server stand-in's calendars.</summary>
    public class FreeBusyGridTests
    {
        // A Tuesday; the stand-in dates its calendar items relative to it.
        private static readonly DateTime Today = new DateTime(2024, 3, 12);

        /// <summary>
        /// Open sets this and Cells reads it, so Cells maps colours against the statuses of the
        /// storage opened most recently.
        /// </summary>
        private static AppointmentStatusCollection _statuses;

        // One letter a half hour from 08:00: B busy, T tentative, O out of office, C no information,
        // S free and inside the chosen time, . free.
        [Fact]
        public void ResetShowsOneRowPerAttendeeColouredByTheirStatusForEachHalfHour()
        {
            Ui.Run(() =>
            {
                CtrlScheduler grid = Open(out _);
                TreeList names = Find<TreeList>(grid, "treeList1");
                GridView view = View(grid);

                // The tree rows are expected in the order in which the attendees were passed to
                // Reset.
                Assert.Equal(new[] { "Anna Berg", "Lukas Meyer", "Sofia Costa", "Peter Novak" }, names.Nodes.Select(n => (string)n["col_account"]));
                Assert.Equal(4, view.RowCount);
                // Twenty half-hour columns cover 08:00 to 18:00. Only even columns carry the hour,
                // in 12-hour form so 13:00 reads 1:00, and odd columns carry a single space.
                Assert.Equal(20, view.Columns.Count);
                Assert.Equal(new[] { "8:00", "9:00", "10:00", "11:00", "12:00", "1:00", "2:00", "3:00", "4:00", "5:00" }, view.Columns.Where((c, i) => i % 2 == 0).Select(c => c.Caption));
                Assert.All(view.Columns.Where((c, i) => i % 2 == 1), c => Assert.Equal(" ", c.Caption));
                Assert.Equal("<", Find<SimpleButton>(grid, "btnUp").Text);
                Assert.Equal(">", Find<SimpleButton>(grid, "btnDown").Text);
                // S marks the chosen 09:00-10:00 (columns 2 and 3) only where the attendee is
                // free. The first row shows B in column 3 because that attendee is busy there, and
                // the third row, busy until 09:30, shows S only in column 3.
                Assert.Equal(new[]
                {
                    ".BBB......TTT.......",
                    "..SSBBBB....OO......",
                    "BBBS...........TTT..",
                    "CCCCCCCCCCCCCCCCCCCC"
                }, Cells(view));
            });
        }

        [Fact]
        public void TheNextAndPreviousDayButtonsMoveTheRangeAndReloadTheStatuses()
        {
            Ui.Run(() =>
            {
                CtrlScheduler grid = Open(out List<EventArgs> changes);

                // btnDown moves the range one day forward while keeping 09:00-10:00, raises
                // OnChange once, and writes the new date as yyyy/MM/dd into the group panel.
                Find<SimpleButton>(grid, "btnDown").PerformClick();

                Assert.Single(changes);
                Assert.Equal(Today.AddDays(1).AddHours(9), grid.StartDate);
                Assert.Equal(Today.AddDays(1).AddHours(10), grid.EndDate);
                Assert.Equal(Today.AddDays(1).ToString("yyyy/MM/dd"), View(grid).GroupPanelText);
                // Tomorrow: Anna at the dentist 10-11, Lukas's budget review 9-10:30, nothing for Sofia.
                Assert.Equal(new[]
                {
                    "..SSOO..............",
                    "..TTT...............",
                    "..SS................",
                    "CCCCCCCCCCCCCCCCCCCC"
                }, Cells(View(grid)));

                // btnUp goes back a day, and the statuses are reloaded to match the Reset output
                // again.
                Find<SimpleButton>(grid, "btnUp").PerformClick();

                Assert.Equal(2, changes.Count);
                Assert.Equal(Today.AddHours(9), grid.StartDate);
                Assert.Equal("..SSBBBB....OO......", Cells(View(grid))[1]);
            });
        }

        [Fact]
        public void TheStartTimeEndTimeAndTrackBarEachMoveTheRange()
        {
            Ui.Run(() =>
            {
                CtrlScheduler grid = Open(out List<EventArgs> changes);
                CtrlTimeEdit start = Find<CtrlTimeEdit>(grid, "ctrlTimeStart");
                CtrlTimeEdit end = Find<CtrlTimeEdit>(grid, "ctrlTimeEnd");
                RangeTrackBarControl track = Find<RangeTrackBarControl>(grid, "trackBarLower");

                // A new start keeps the length of the meeting.
                start.TimeOfDay = new TimeSpan(12, 0, 0);
                Assert.Equal(Today.AddHours(12), grid.StartDate);
                Assert.Equal(Today.AddHours(13), grid.EndDate);
                Assert.Equal(new TimeSpan(13, 0, 0), end.TimeOfDay);
                // Track bar values count half hours from 08:00, so 12:00-13:00 becomes (12-8)*2 =
                // 8 to (13-8)*2 = 10.
                Assert.Equal(new TrackBarRange(8, 10), track.Value);

                end.TimeOfDay = new TimeSpan(14, 30, 0);
                Assert.Equal(Today.AddHours(14.5), grid.EndDate);
                // An end of 14:30 gives an upper value of (14.5-8)*2 = 13. In row one, columns 8-9
                // show S, while columns 10-12 stay T because tentative is shown over the chosen
                // range.
                Assert.Equal(new TrackBarRange(8, 13), track.Value);
                Assert.Equal(".BBB....SSTTT.......", Cells(View(grid))[0]);

                // Values 0 and 3 map back to 08:00 and 08:00 plus three half hours, which is
                // 09:30, and both time editors follow.
                track.Value = new TrackBarRange(0, 3);
                Assert.Equal(Today.AddHours(8), grid.StartDate);
                Assert.Equal(Today.AddHours(9.5), grid.EndDate);
                Assert.Equal(new TimeSpan(8, 0, 0), start.TimeOfDay);
                Assert.Equal(new TimeSpan(9, 30, 0), end.TimeOfDay);

                // An end not after the start keeps the length and moves the start back.
                end.TimeOfDay = new TimeSpan(8, 0, 0);
                // The meeting was 1.5 hours long, so an end of 08:00 moves the start to 06:30,
                // before the first grid column.
                Assert.Equal(new TimeSpan(6, 30, 0), start.TimeOfDay);
                Assert.Equal(Today.AddHours(6.5), grid.StartDate);
                Assert.Equal(Today.AddHours(8), grid.EndDate);

                // Each of the four edits raises exactly one OnChange, even though each also
                // updates the other controls.
                Assert.Equal(4, changes.Count);
            });
        }

        [Fact]
        public void SendRaisesOnSendUnlessTheGridIsReadOnly()
        {
            Ui.Run(() =>
            {
                CtrlScheduler grid = Open(out _);
                int sent = 0;
                grid.OnSend += (sender, e) => sent++;
                SimpleButton send = Find<SimpleButton>(grid, "btnSend");

                Assert.True(send.Visible);
                send.PerformClick();
                Assert.Equal(1, sent);

                // The count staying at 1 after the click shows that no send happens while the grid
                // is read-only.
                grid.IsReadOnly = true;
                Assert.False(send.Enabled);
                send.PerformClick();
                Assert.Equal(1, sent);
            });
        }

        [Fact]
        public void AnEndDateBeforeTheStartDateOrNoneIsRefused()
        {
            Ui.Run(() =>
            {
                CtrlScheduler grid = Open(out List<EventArgs> changes);
                DateEdit endDate = Find<DateEdit>(grid, "dateEnd");

                // The refused date brings up exactly one message box, and the editor reverts to
                // the start date, leaving EndDate at 10:00.
                List<string> messages = Ui.AnswerMessageBoxes(DialogResult.OK, () => endDate.DateTime = Today.AddDays(-1));

                Assert.Equal(new[] { "The end date cannot be earlier than the start date." }, messages);
                Assert.Equal(Today, endDate.DateTime);
                Assert.Equal(Today.AddHours(10), grid.EndDate);

                // Clearing the editor reverts it as well, without a message, and neither refusal
                // raises OnChange.
                endDate.EditValue = null;
                Assert.Equal(Today, endDate.DateTime);
                Assert.Empty(changes);
            });
        }

        /// <summary>The grid as the editor shows it: a meeting today 09:00-10:00 with four attendees.</summary>
        private static CtrlScheduler Open(out List<EventArgs> changes)
        {
            ServerStandIn server = Session.LogIn(Today);
            SchedulerStorage storage = new SchedulerStorage();
            Form host = new Form { ClientSize = new Size(942, 560) };
            CtrlScheduler grid = new CtrlScheduler { Dock = DockStyle.Fill, SchedulerManager = new SchedulerManager(storage) };
            host.Controls.Add(grid);
            host.Show();
            // Maps each attendee's contact id to their name, and Single throws if a name is
            // missing from the contacts or appears more than once.
            Dictionary<Guid, string> attendees = new[] { "Anna Berg", "Lukas Meyer", "Sofia Costa", "Peter Novak" }
                .ToDictionary(name => server.Contacts.Single(c => c.Name == name).ContactId, name => name);
            _statuses = storage.Appointments.Statuses;
            grid.Reset(new ScheduleRange(Today.AddHours(9), Today.AddHours(10), attendees), _statuses, true);
            List<EventArgs> raised = new List<EventArgs>();
            // The handler is attached after Reset, so the list starts empty and counts only the
            // events the test causes.
            grid.OnChange += (sender, e) => raised.Add(e);
            changes = raised;
            return grid;
        }

        private static GridView View(CtrlScheduler grid)
        {
            // The main view is the GridView whose row cell styles Cells reads.
            return (GridView)Find<GridControl>(grid, "gridControl").MainView;
        }

        private static string[] Cells(GridView view)
        {
            // Busy and out-of-office colours come from the storage's statuses, and the other
            // letters use fixed colours. Keys are ARGB ints because Color equality also compares
            // colour names.
            Dictionary<int, char> letters = new Dictionary<int, char>
            {
                [_statuses.First(s => s.Type == AppointmentStatusType.Busy).Color.ToArgb()] = 'B',
                [_statuses.First(s => s.Type == AppointmentStatusType.OutOfOffice).Color.ToArgb()] = 'O',
                [Color.LightSteelBlue.ToArgb()] = 'T',
                [Color.LightCyan.ToArgb()] = 'C',
                [Color.Gold.ToArgb()] = 'S',
                [Color.Transparent.ToArgb()] = '.'
            };
            // Any colour missing from the table becomes '?', so an unexpected style shows up
            // plainly in the row comparison.
            return Enumerable.Range(0, view.RowCount)
                .Select(row => new string(view.Columns.Select(column => letters.TryGetValue(view.GetRowCellStyle(row, column).BackColor.ToArgb(), out char c) ? c : '?').ToArray()))
                .ToArray();
        }

        /// <summary>
        /// Reuses the lookup by control name from AttendeesTests.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => AttendeesTests.Find<T>(parent, name);
    }
}
