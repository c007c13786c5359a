/*
 * Shows a one-day free/busy grid for a set of attendees, with one row per attendee and twenty
 * half-hour columns from 8:00 to 18:00. Two mirrored range trackbars, date editors and time
 * editors all describe the same selected start and end. Reset loads a range and its statuses,
 * InitWithData rebuilds the attendee list, grid rows and per-attendee status arrays, and
 * RowCellStyle colours each cell from those arrays or marks the selected slots. Each input handler
 * turns its value into slot indexes or times and writes the other inputs while their handlers are
 * detached. It then recomputes the working dates through ctrlSchedulerOnChange and raises
 * OnChange.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraScheduler;
namespace PELDEBEX.Library.BaseSchedulerControl
{
    public partial class ctrlScheduler : DevExpress.XtraEditors.XtraUserControl
    {
        #region Members

        /// <summary>
        /// Applied to every grid column in InitControls, so it replaces the per-column widths set
        /// in the designer.
        /// </summary>
        private const int COLUMN_WIDTH = 38;

        // The delegate seems to be required for "this.Invoke"
        private delegate void ChangeUILanguageDlg();
        /// <summary>
        /// Format for the grid's group panel caption, which shows the start day as a long date.
        /// </summary>
        private const string DATE_FORMAT = "dddd  MMMM dd, yyyy";
        private static readonly log4net.ILog m_logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Working start and end are the values exposed through StartDate and EndDate. They hold
        /// these initial values until Reset runs or an input handler recomputes them.
        /// </summary>
        private DateTime m_workingStartDate = DateTime.UtcNow;
        private DateTime m_workingEndDate = DateTime.UtcNow;
        /// <summary>
        /// Length of the selection, carried over when only the start moves. The default of 30
        /// minutes equals one grid slot.
        /// </summary>
        private TimeSpan m_duration = new TimeSpan(0, 30, 0);
        private bool m_isMeeting = false;
        private Color m_busyColor = Color.RoyalBlue;
        private Color m_tentativeColor = Color.LightSteelBlue;
        /// <summary>
        /// The busy and out-of-office colours can be replaced by Reset from the status collection.
        /// The tentative colour is only ever this default.
        /// </summary>
        private Color m_oooColor = Color.IndianRed;

        #endregion



        #region Constructor

        /// <summary>
        /// Order matters: designer controls must exist before InitControls configures them, and
        /// handlers are attached last so setup does not fire them.
        /// </summary>
        public ctrlScheduler()
        {
            InitializeComponent();
            InitControls();
            InitEvents();
        }

        #endregion



        #region Initialization

        /// <summary>
        /// Stays null, so every attendee node appended in InitWithData is added at the root level.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode parentForRootNodes = null;

        /// <summary>
        /// Wires handlers for the grid, both trackbars, both date editors, both time editors and
        /// the three buttons. Many handlers later detach and reattach these same delegates while
        /// they write into each other's controls.
        /// </summary>
        private void InitEvents()
        {
            this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
            this.m_trcUpperBar.EditValueChanged += new EventHandler(m_trcUpperBar_EditValueChanged);
            this.m_trcLowerBar.EditValueChanged += new System.EventHandler(m_trcLowerBar_EditValueChanged);
            this.gridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView1_MouseDown);
            this.m_dtStart.EditValueChanged += new System.EventHandler(this.m_dtStart_EditValueChanged);
            this.m_dtEnd.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.m_dtEnd_EditValueChanging);
            this.m_dtEnd.EditValueChanged += new System.EventHandler(this.m_dtEnd_EditValueChanged);
            this.m_ctrlTimeStart.EditValueChanged += new System.EventHandler(this.m_timeStart_EditValueChanged);
            this.m_ctrlTimeEnd.EditValueChanged += new System.EventHandler(this.m_timeEnd_EditValueChanged);
            this.m_cmdNextDay.Click += new EventHandler(m_cmdNextDay_Click);
            this.m_cmdPrevDay.Click += new EventHandler(m_cmdPrevDay_Click);
            m_cmdSend.Click += new EventHandler(m_cmdSend_Click);
          
        }
        /// <summary>
        /// Enables or disables every date, time and slot input together. When recurrence is on, the
        /// user cannot move the selection here.
        /// </summary>
        public void ChangeRecurrence(bool isRecurrence)
        {
            this.m_dtStart.Enabled = !isRecurrence;
            this.m_dtEnd.Enabled = !isRecurrence;
            this.m_ctrlTimeStart.Enabled = !isRecurrence;
            this.m_ctrlTimeEnd.Enabled = !isRecurrence;
            this.m_trcLowerBar.Enabled = !isRecurrence;
            this.m_trcUpperBar.Enabled = !isRecurrence;
            this.m_grdDayView.Enabled = !isRecurrence;
            this.m_cmdNextDay.Enabled = !isRecurrence;
            this.m_cmdPrevDay.Enabled = !isRecurrence;
        }

        /// <summary>
        /// Rebuilds both working dates from the date and time editors and derives the duration from
        /// them. For example, start Mon 9:00 and end Mon 10:30 give 1:30. Handlers call this just
        /// before raising OnChange, so subscribers reading StartDate and EndDate see the editor
        /// values.
        /// </summary>
        private void ctrlSchedulerOnChange()
        {
            m_workingStartDate = this.m_dtStart.DateTime.Date + this.m_ctrlTimeStart.TimeOfDay;
            m_workingEndDate = this.m_dtEnd.DateTime.Date + this.m_ctrlTimeEnd.TimeOfDay;
            this.m_duration = this.m_workingEndDate - this.m_workingStartDate;
        }
        /// <summary>
        /// Forwards the Send button click unchanged to OnSend subscribers, if there are any.
        /// </summary>
        void m_cmdSend_Click(object sender, EventArgs e)
        {
            if (OnSend != null)
                OnSend(sender, e);
        }

        /// <summary>
        /// Creates the status source, locks every grid column against editing, moving, grouping,
        /// sorting and resizing, and builds the backing table. Locking column moves keeps each
        /// column's VisibleIndex equal to its slot, which RowCellStyle relies on.
        /// </summary>
        private void InitControls()
        {
            m_scheduleManager = new SchedulerManager();

            this.selectedColumns = new List<GridColumn>();

            foreach (GridColumn column in this.gridView1.Columns)
            {
                column.Width = COLUMN_WIDTH;
                column.OptionsColumn.AllowEdit = false;
                column.OptionsColumn.AllowMove = false;
                column.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
                column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                column.OptionsColumn.AllowSize = false;
            }

            

            // Twenty text columns whose names match the grid columns' field names. The cells stay
            // empty strings, so only cell colour carries information.
            this.dtHours = new System.Data.DataTable();

            dtHours.Columns.Add("m_colHour8");
            dtHours.Columns.Add("m_colHour830");
            dtHours.Columns.Add("m_colHour9");
            dtHours.Columns.Add("m_colHour930");
            dtHours.Columns.Add("m_colHour10");
            dtHours.Columns.Add("m_colHour1030");
            dtHours.Columns.Add("m_colHour11");
            dtHours.Columns.Add("m_colHour1130");
            dtHours.Columns.Add("m_colHour12");
            dtHours.Columns.Add("m_colHour1230");
            dtHours.Columns.Add("m_colHour13");
            dtHours.Columns.Add("m_colHour1330");
            dtHours.Columns.Add("m_colHour14");
            dtHours.Columns.Add("m_colHour1430");
            dtHours.Columns.Add("m_colHour15");
            dtHours.Columns.Add("m_colHour1530");
            dtHours.Columns.Add("m_colHour16");
            dtHours.Columns.Add("m_colHour1630");
            dtHours.Columns.Add("m_colHour17");
            dtHours.Columns.Add("m_colHour1730");


            // Each time editor is loaded before ChangeUILanguage runs, as the final step of setup.
            m_ctrlTimeStart.LoadControls();
            m_ctrlTimeEnd.LoadControls();

            ChangeUILanguage();
        }

        #endregion



        #region Event Handlers

        /// <summary>
        /// Keeps the end time a fixed duration after a new start time and moves both trackbars to
        /// match. For example, start 9:30 gives (90 min) / 30 = slot 3, and a 60-minute duration
        /// gives end slot 3 + 2 = 5.
        /// </summary>
        private void m_timeStart_EditValueChanged(object sender, EventArgs e)
        {
            // Removing the language handler before adding it leaves one subscription however often
            // this runs.
            Client.Language.LanguageService.OnLanguageChanged -= new Client.Language.LanguageChangedDlg(LanguageService_OnLanguageChanged);
            Client.Language.LanguageService.OnLanguageChanged += new Client.Language.LanguageChangedDlg(LanguageService_OnLanguageChanged);

            // The trackbars and the end-time editor are written below. Detaching their handlers
            // stops each write from firing another handler that would write back here.
            this.m_trcLowerBar.EditValueChanged -= new System.EventHandler(this.m_trcLowerBar_EditValueChanged);
            this.m_trcUpperBar.EditValueChanged -= new System.EventHandler(this.m_trcUpperBar_EditValueChanged);
            this.m_ctrlTimeEnd.EditValueChanged -= new System.EventHandler(this.m_timeEnd_EditValueChanged);

            // Minutes since 8:00 become a slot index by integer division, which truncates. 8:45
            // gives 45 / 30 = slot 1, and 7:00 gives -60 / 30 = -2, which is then clamped.
            TimeSpan ts = m_ctrlTimeStart.TimeOfDay;
            DateTime start = new DateTime(this.m_dtStart.DateTime.Year, this.m_dtStart.DateTime.Month, this.m_dtStart.DateTime.Day, 8, 0, 0);

            TimeSpan minutes = ts - start.TimeOfDay;

            int totalMinutes = (int)minutes.TotalMinutes;

            int startMinute = totalMinutes / 30;
            // Adds the duration as whole slots, truncated. A 45-minute duration adds 1 slot.
            int endMinute = startMinute + (int)(this.m_duration.TotalMinutes / 30);

            // Slots are clamped to the trackbar range 0 to 20. A start at 17:00 with 3 hours gives
            // slots 18 to 24, which become 18 to 20.
            m_trcUpperBar.EditValue = new TrackBarRange(startMinute < 0 ? 0 : startMinute, endMinute > 20 ? 20 : endMinute);
            m_trcLowerBar.EditValue = new TrackBarRange(startMinute < 0 ? 0 : startMinute, endMinute > 20 ? 20 : endMinute);
            RepaintSelection(m_trcUpperBar.Value.Minimum, m_trcUpperBar.Value.Maximum);


            // The end time is derived from start plus duration. When this lands on the next day,
            // only its time of day reaches the end-time editor.
            this.m_workingStartDate = this.m_dtStart.DateTime.Date + m_ctrlTimeStart.TimeOfDay;
            this.m_workingEndDate = m_workingStartDate + m_duration;
            this.m_ctrlTimeEnd.TimeOfDay = this.m_workingEndDate.TimeOfDay;

            this.m_trcUpperBar.EditValueChanged += new System.EventHandler(this.m_trcUpperBar_EditValueChanged);
            this.m_trcLowerBar.EditValueChanged += new System.EventHandler(this.m_trcLowerBar_EditValueChanged);
            this.m_ctrlTimeEnd.EditValueChanged += new System.EventHandler(this.m_timeEnd_EditValueChanged);
          
            // Handlers are reattached before this point, so OnChange subscribers can change the
            // inputs and get normal handling.
            ctrlSchedulerOnChange();
            if (OnChange != null)
                OnChange(sender, e);
        }

        /// <summary>
        /// Setting EditValue fires m_dtStart_EditValueChanged, which moves the end date and reloads
        /// the grid for the new day.
        /// </summary>
        private void m_cmdNextDay_Click(object sender, EventArgs e)
        {
            this.m_dtStart.EditValue = this.m_dtStart.DateTime.Date.AddDays(1);
        }

        private void m_cmdPrevDay_Click(object sender, EventArgs e)
        {
            this.m_dtStart.EditValue = this.m_dtStart.DateTime.Date.AddDays(-1);
        }

        /// <summary>
        /// Handles a new end time. An end at or before the start pulls the start back by the stored
        /// duration. A later end instead sets the duration to the gap.
        /// </summary>
        private void m_timeEnd_EditValueChanged(object sender, EventArgs e)
        {
            this.m_trcLowerBar.EditValueChanged -= new System.EventHandler(this.m_trcLowerBar_EditValueChanged);
            this.m_trcUpperBar.EditValueChanged -= new System.EventHandler(this.m_trcUpperBar_EditValueChanged);
            this.m_ctrlTimeStart.EditValueChanged -= new System.EventHandler(this.m_timeStart_EditValueChanged);

            TimeSpan startTime = m_ctrlTimeStart.TimeOfDay;
            TimeSpan endTime = m_ctrlTimeEnd.TimeOfDay;

            if (endTime <= startTime)
            {
                // For example, start 10:00, end set to 9:00 and duration 1:00 give a new start of
                // 8:00. The start editor's handler is detached, so this write does not fire it.
                startTime = endTime - m_duration;
                m_ctrlTimeStart.TimeOfDay = startTime;
            }
            else
            {
                m_duration = endTime - startTime;
            }

            DateTime start = new DateTime(this.m_dtStart.DateTime.Year, this.m_dtStart.DateTime.Month, this.m_dtStart.DateTime.Day, 8, 0, 0);

            TimeSpan minutesStart = startTime - start.TimeOfDay;
            TimeSpan minutesEnd = endTime - start.TimeOfDay;

            int totalMinutesStart = (int)minutesStart.TotalMinutes;
            int totalMinutesEnd = (int)minutesEnd.TotalMinutes;

            int startMinute = totalMinutesStart / 30;
            // The end slot is forced to be at least one past the start slot. For example, start
            // 9:00 (slot 2) and end 9:10 give 70 / 30 = 2, which is raised to 3, so the range
            // always spans a slot.
            int endMinute = (totalMinutesEnd / 30) > startMinute ? (totalMinutesEnd / 30) : (startMinute + 1);

            m_trcUpperBar.EditValue = new TrackBarRange(startMinute < 0 ? 0 : startMinute, endMinute > 20 ? 20 : endMinute); ;
            m_trcLowerBar.EditValue = new TrackBarRange(startMinute < 0 ? 0 : startMinute, endMinute > 20 ? 20 : endMinute);
            RepaintSelection(m_trcUpperBar.Value.Minimum, m_trcUpperBar.Value.Maximum);

            this.m_trcUpperBar.EditValueChanged += new System.EventHandler(this.m_trcUpperBar_EditValueChanged);
            this.m_trcLowerBar.EditValueChanged += new System.EventHandler(this.m_trcLowerBar_EditValueChanged);
            this.m_ctrlTimeStart.EditValueChanged += new System.EventHandler(this.m_timeStart_EditValueChanged);

            ctrlSchedulerOnChange();
            if (OnChange != null)
                OnChange(sender, e);
        }

        private void m_dtEnd_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // This is a Changing handler, so setting Cancel keeps the old date in the editor. An
            // end date earlier than the start date is refused with a message. The same day with an
            // earlier time passes here. A cleared date is refused.
            if (e.NewValue == null)
            {
                e.Cancel = true;
                return;
            }
            DateTime newDate = (DateTime)e.NewValue;

            if (newDate.Date < m_dtStart.DateTime.Date)
            {
                e.Cancel = true;
                PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show("The end date you entered occurs before the start date.");
                return;
            }

            // Duration is recomputed from the proposed end date plus the current end time, minus
            // the working start. For example, working start Mon 9:00 and a new end of Tue with end
            // time 10:00 give 25 hours.
            this.m_duration = newDate + m_ctrlTimeEnd.TimeOfDay - this.m_workingStartDate;
        }

        /// <summary>
        /// Moves the start date back so that it stays one duration before the new end. For example,
        /// end Tue 10:00 with a 25-hour duration gives a start date of Mon.
        /// </summary>
        private void m_dtEnd_EditValueChanged(object sender, EventArgs e)
        {
            this.m_workingEndDate = this.m_dtEnd.DateTime.Date + m_ctrlTimeEnd.TimeOfDay;

            // The start-date handler is detached so this write does not push a new end date back
            // into m_dtEnd.
            this.m_dtStart.EditValueChanged -= new System.EventHandler(this.m_dtStart_EditValueChanged);
            this.m_dtStart.EditValue = (m_workingEndDate - m_duration).Date;
            this.m_dtStart.EditValueChanged += new System.EventHandler(this.m_dtStart_EditValueChanged);

            // Reloads attendees and statuses only when the start day differs from the loaded
            // range. Changing the end date alone does not refetch data.
            if (m_range.StartDateTime != this.m_dtStart.DateTime.Date)
            {
                m_range.StartDateTime = this.m_dtStart.DateTime.Date;
                m_range.EndDateTime = m_workingEndDate;
                InitWithData();
            }

            ctrlSchedulerOnChange();
            if (OnChange != null)
                OnChange(sender, e);
        }

        /// <summary>
        /// Handles a new start date by carrying the duration forward to the end date and updating
        /// the grid caption. It refetches data when the day changes.
        /// </summary>
        private void m_dtStart_EditValueChanged(object sender, EventArgs e)
        {
            this.gridView1.GroupPanelText = m_dtStart.DateTime.Date.ToString(DATE_FORMAT);
            this.m_workingStartDate = this.m_dtStart.DateTime.Date + m_ctrlTimeStart.TimeOfDay;
            this.m_workingEndDate = m_workingStartDate + m_duration;

            // Both end-date handlers are detached. This skips the Changing check, which would show
            // its message box, and the Changed handler, which would move the start back.
            this.m_dtEnd.EditValueChanged -= new System.EventHandler(this.m_dtEnd_EditValueChanged);
            this.m_dtEnd.EditValueChanging -= new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.m_dtEnd_EditValueChanging);
            this.m_dtEnd.DateTime = this.m_workingEndDate.Date;
            this.m_dtEnd.EditValueChanged += new System.EventHandler(this.m_dtEnd_EditValueChanged);
            this.m_dtEnd.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.m_dtEnd_EditValueChanging);


            if (m_range.StartDateTime != this.m_dtStart.DateTime.Date)
            {
                m_range.StartDateTime = this.m_dtStart.DateTime.Date;
                m_range.EndDateTime = m_workingEndDate;
                InitWithData();
            }

            ctrlSchedulerOnChange();
            if (OnChange != null)
                OnChange(sender, e);
        }
        /// <summary>
        /// Dragging the upper bar mirrors the range onto the lower bar and converts slots back into
        /// times. The time editors' handlers are off meanwhile, so their writes do not recompute
        /// the bars.
        /// </summary>
        private void m_trcUpperBar_EditValueChanged(object sender, EventArgs e)
        {
            this.m_ctrlTimeStart.EditValueChanged -= new System.EventHandler(this.m_timeStart_EditValueChanged);
            this.m_ctrlTimeEnd.EditValueChanged -= new System.EventHandler(this.m_timeEnd_EditValueChanged);
            this.m_trcLowerBar.EditValueChanged -= new System.EventHandler(this.m_trcLowerBar_EditValueChanged);

            this.m_trcLowerBar.EditValue = m_trcUpperBar.EditValue;

            // TimeSpan normalises overflowing minutes. Slot 3 gives 8 h + 90 min = 9:30, and slot
            // 20 gives 8 h + 600 min = 18:00.
            TimeSpan start = new TimeSpan(8, m_trcUpperBar.Value.Minimum * 30, 0);
            this.m_ctrlTimeStart.TimeOfDay = start;

            TimeSpan end = new TimeSpan(8, m_trcUpperBar.Value.Maximum * 30, 0);
            this.m_ctrlTimeEnd.TimeOfDay = end;
            // The duration becomes a whole number of half hours, derived only from the bar's
            // slots.
            m_duration = (end - start);

            this.m_trcLowerBar.EditValueChanged += new System.EventHandler(this.m_trcLowerBar_EditValueChanged);
            this.m_ctrlTimeStart.EditValueChanged += new System.EventHandler(this.m_timeStart_EditValueChanged);
            this.m_ctrlTimeEnd.EditValueChanged += new System.EventHandler(this.m_timeEnd_EditValueChanged);

            RepaintSelection(m_trcUpperBar.Value.Minimum, m_trcUpperBar.Value.Maximum);

            ctrlSchedulerOnChange();
            if (OnChange != null)
                OnChange(sender, e);
        }

        /// <summary>
        /// Mirror of the upper-bar handler with the two bars swapped. Either bar can be dragged and
        /// both stay equal.
        /// </summary>
        private void m_trcLowerBar_EditValueChanged(object sender, EventArgs e)
        {
            this.m_ctrlTimeStart.EditValueChanged -= new System.EventHandler(this.m_timeStart_EditValueChanged);
            this.m_ctrlTimeEnd.EditValueChanged -= new System.EventHandler(this.m_timeEnd_EditValueChanged);
            this.m_trcUpperBar.EditValueChanged -= new System.EventHandler(this.m_trcUpperBar_EditValueChanged);

            this.m_trcUpperBar.EditValue = m_trcLowerBar.EditValue;

            TimeSpan start = new TimeSpan(8, m_trcLowerBar.Value.Minimum * 30, 0);
            this.m_ctrlTimeStart.TimeOfDay = start;

            TimeSpan end = new TimeSpan(8, m_trcLowerBar.Value.Maximum * 30, 0);
            this.m_ctrlTimeEnd.TimeOfDay = end;
            m_duration = (end - start);

            this.m_trcUpperBar.EditValueChanged += new System.EventHandler(this.m_trcUpperBar_EditValueChanged);
            this.m_ctrlTimeStart.EditValueChanged += new System.EventHandler(this.m_timeStart_EditValueChanged);
            this.m_ctrlTimeEnd.EditValueChanged += new System.EventHandler(this.m_timeEnd_EditValueChanged);

            RepaintSelection(m_trcLowerBar.Value.Minimum, m_trcLowerBar.Value.Maximum);

            ctrlSchedulerOnChange();
            if (OnChange != null)
                OnChange(sender, e);
        }

        /// <summary>
        /// Refreshes every cell of every row so that RowCellStyle runs again and repaints status
        /// and selection colours. The minimum and maximum arguments are not read. Exceptions are
        /// logged and swallowed.
        /// </summary>
        private void RepaintSelection(int minimum, int maximum)
        {
            try
            {
                foreach (GridColumn column in this.gridView1.Columns)
                {
                    for (int i = 0; i < this.gridView1.RowCount; i++)
                        this.gridView1.RefreshRowCell(i, column);
                }
            }
            catch (System.Exception ex)
            {
                m_logger.Error(ex);
            }
        }

        /// <summary>
        /// Colours one cell from the attendee's status array, indexed by slot. Busy, out-of-office,
        /// tentative and working-elsewhere statuses take their colour. Any other status is gold
        /// when inside the lower bar's range and transparent otherwise.
        /// </summary>
        private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            int row = e.RowHandle;
            int col = e.Column.VisibleIndex;

            // The row handle is used as an index into the attendee tree. InitWithData adds exactly
            // one grid row per attendee node, so row i belongs to node i.
            Guid id = (Guid)m_lstAttendees.Nodes[row].Tag;

            // With no statuses, for example after a load failure, cells keep their default
            // appearance.
            if (m_statuses == null)
                return;

            if (m_statuses.ContainsKey(id))
            {
                try
                {
                    if (m_statuses[id][col] == AppointmentStatusType.Busy)
                        e.Appearance.BackColor = this.m_busyColor;
                    else if (m_statuses[id][col] == AppointmentStatusType.OutOfOffice)
                        e.Appearance.BackColor = this.m_oooColor;
                    else if (m_statuses[id][col] == AppointmentStatusType.Tentative)
                        e.Appearance.BackColor = this.m_tentativeColor;
                    else if (m_statuses[id][col] == AppointmentStatusType.WorkingElsewhere)
                        e.Appearance.BackColor = Color.LightCyan;
                    else
                    {
                        try {

                            int minSelection = m_trcLowerBar.Value.Minimum;
                            int maxSelection = m_trcLowerBar.Value.Maximum;

                            int currColumn = (int)e.Column.Tag;
                           
                            // The selection is half-open: slots 3 to 5 highlight columns tagged 3
                            // and 4, which is 9:30 to 10:30.
                            if ((currColumn < maxSelection && currColumn >= minSelection))
                                e.Appearance.BackColor = Color.Gold;
                            else
                                e.Appearance.BackColor = Color.Transparent;

                        }
                        catch (Exception ex) {
                        m_logger.Error(ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_logger.Error(ex);
                }
            }


        }

        /// <summary>
        /// A click on a slot column selects that single half hour. Clicking the column tagged 4
        /// sets both bars to 4–5 and the times to 10:00–10:30. OnChange is raised after every
        /// mouse-down, even one that hits no column.
        /// </summary>
        private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                GridView view = sender as GridView;
                GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y));

                if (info.Column != null)
                {
                    int currColumn = (int)info.Column.Tag;

                    // All four time and slot handlers are detached because this code writes both
                    // bars and both time editors directly.
                    this.m_trcLowerBar.EditValueChanged -= new System.EventHandler(this.m_trcLowerBar_EditValueChanged);
                    this.m_trcUpperBar.EditValueChanged -= new System.EventHandler(this.m_trcUpperBar_EditValueChanged);
                    this.m_ctrlTimeStart.EditValueChanged -= new System.EventHandler(this.m_timeStart_EditValueChanged);
                    this.m_ctrlTimeEnd.EditValueChanged -= new System.EventHandler(this.m_timeEnd_EditValueChanged);

                    m_trcLowerBar.EditValue = new TrackBarRange(currColumn, currColumn + 1);
                    m_trcUpperBar.EditValue = new TrackBarRange(currColumn, currColumn + 1);

                    TimeSpan start = new TimeSpan(8, m_trcUpperBar.Value.Minimum * 30, 0);
                    this.m_ctrlTimeStart.TimeOfDay = start;

                    TimeSpan end = new TimeSpan(8, m_trcUpperBar.Value.Maximum * 30, 0);
                    this.m_ctrlTimeEnd.TimeOfDay = end;
                    m_duration = (end - start);

                    this.m_trcUpperBar.EditValueChanged += new System.EventHandler(this.m_trcUpperBar_EditValueChanged);
                    this.m_trcLowerBar.EditValueChanged += new System.EventHandler(this.m_trcLowerBar_EditValueChanged);
                    this.m_ctrlTimeStart.EditValueChanged += new System.EventHandler(this.m_timeStart_EditValueChanged);
                    this.m_ctrlTimeEnd.EditValueChanged += new System.EventHandler(this.m_timeEnd_EditValueChanged);
                }
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
            }

            ctrlSchedulerOnChange();
            if (OnChange != null)
                OnChange(sender, e);
        }

        #endregion



        #region Methods

        /// <summary>
        /// Loads a new range and statuses and rebuilds the grid. It then sets every date, time and
        /// slot input with all their handlers detached. Neither OnChange nor RepaintSelection is
        /// called here.
        /// </summary>
        public void Reset(ScheduleRange scheduleRange, AppointmentStatusCollection appointmentsStatuses, bool isMeeting)
        {
            this.m_appointmentsStatuses = appointmentsStatuses;

            this.m_range = scheduleRange;
            this.m_duration = this.m_range.EndDateTime - this.m_range.StartDateTime;
            this.m_isMeeting = isMeeting;

            // Only the busy and out-of-office colours are taken from the collection. When several
            // entries share a type, the last one wins.
            foreach (AppointmentStatus status in this.m_appointmentsStatuses)
            {
                if (status.Type == AppointmentStatusType.Busy)
                    this.m_busyColor = status.Color;
                else if (status.Type == AppointmentStatusType.OutOfOffice)
                    this.m_oooColor = status.Color;
            }

            // InitWithData runs before the editors are set, so it uses the range's own start date
            // for the data and caption.
            InitWithData();

            // Every input handler is removed, so the writes below do not cascade into reloads,
            // duration changes or the end-date check.
            this.m_dtStart.EditValueChanged -= new System.EventHandler(this.m_dtStart_EditValueChanged);
            this.m_dtEnd.EditValueChanged -= new System.EventHandler(this.m_dtEnd_EditValueChanged);
            this.m_dtEnd.EditValueChanging -= new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.m_dtEnd_EditValueChanging);
            this.m_ctrlTimeStart.EditValueChanged -= new System.EventHandler(this.m_timeStart_EditValueChanged);
            this.m_ctrlTimeEnd.EditValueChanged -= new System.EventHandler(this.m_timeEnd_EditValueChanged);
            this.m_trcLowerBar.EditValueChanged -= new EventHandler(m_trcLowerBar_EditValueChanged);
            this.m_trcUpperBar.EditValueChanged -= new EventHandler(m_trcUpperBar_EditValueChanged);


            this.m_dtStart.EditValue = m_range.StartDateTime.Date;
            m_ctrlTimeStart.TimeOfDay = m_range.StartDateTime.TimeOfDay;
            this.m_dtEnd.EditValue = m_range.EndDateTime.Date;
            m_ctrlTimeEnd.TimeOfDay = m_range.EndDateTime.TimeOfDay;

            // The working end is built from start plus the range's duration. This keeps a
            // multi-day range intact even though the end-time editor holds only a time of day.
            this.m_workingStartDate = this.m_dtStart.DateTime.Date + m_ctrlTimeStart.TimeOfDay;
            this.m_workingEndDate = m_workingStartDate + m_duration;

            TimeSpan ts = m_ctrlTimeStart.TimeOfDay;
            DateTime start = new DateTime(this.m_dtStart.DateTime.Year, this.m_dtStart.DateTime.Month, this.m_dtStart.DateTime.Day, 8, 0, 0);

            TimeSpan minutes = ts - start.TimeOfDay;

            int totalMinutes = (int)minutes.TotalMinutes;

            int startMinute = totalMinutes / 30;
            // These are the same slot arithmetic and 0-to-20 clamp used by
            // m_timeStart_EditValueChanged.
            int endMinute = startMinute + (int)(this.m_duration.TotalMinutes / 30);

            this.m_trcUpperBar.EditValue = new TrackBarRange(startMinute < 0 ? 0 : startMinute, endMinute > 20 ? 20 : endMinute);
            this.m_trcLowerBar.EditValue = new TrackBarRange(startMinute < 0 ? 0 : startMinute, endMinute > 20 ? 20 : endMinute);

            this.m_dtStart.EditValueChanged += new System.EventHandler(this.m_dtStart_EditValueChanged);
            this.m_dtEnd.EditValueChanged += new System.EventHandler(this.m_dtEnd_EditValueChanged);
            this.m_dtEnd.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.m_dtEnd_EditValueChanging);
            this.m_ctrlTimeStart.EditValueChanged += new System.EventHandler(this.m_timeStart_EditValueChanged);
            this.m_ctrlTimeEnd.EditValueChanged += new System.EventHandler(this.m_timeEnd_EditValueChanged);
            this.m_trcLowerBar.EditValueChanged += new EventHandler(m_trcLowerBar_EditValueChanged);
            this.m_trcUpperBar.EditValueChanged += new System.EventHandler(this.m_trcUpperBar_EditValueChanged);
        }
        #endregion
        #region events

        /// <summary>
        /// OnChange is raised after each user change to the selection, once the working dates are
        /// updated. OnSend relays the Send button.
        /// </summary>
        public event System.EventHandler OnChange;
        public event System.EventHandler OnSend;
        #endregion



        #region Properties

        /// <summary>
        /// The setters only store the value. The editors are not updated, and the next input change
        /// recomputes the value from the editors.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return this.m_workingStartDate;
            }
            set
            {
                this.m_workingStartDate = value;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return this.m_workingEndDate;
            }
            set
            {
                this.m_workingEndDate = value;
            }
        }

        #endregion



        #region Initialization With Data

        private DevExpress.XtraScheduler.AppointmentStatusCollection m_appointmentsStatuses = null;

        /// <summary>
        /// Shows a wait cursor while it rebuilds the attendee tree, fetches per-attendee status
        /// arrays and refills the grid table. The finally block restores the default cursor on
        /// success or failure.
        /// </summary>
        private void InitWithData()
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                // The Send button is shown only for meetings.
                this.m_cmdSend.Visible = this.m_isMeeting;

                this.m_lstAttendees.ClearNodes();

                this.m_lstAttendees.BeginUnboundLoad();

                // Each node keeps the attendee's Guid in Tag. RowCellStyle reads the Guid back to
                // find that attendee's statuses.
                foreach (KeyValuePair<Guid, string> nameValue in this.m_range.AttendeesNames)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode newNode = this.m_lstAttendees.AppendNode(nameValue.Value, this.parentForRootNodes);
                    newNode["m_colNames"] = nameValue.Value;
                    newNode.Tag = nameValue.Key;
                }

                this.m_lstAttendees.EndUnboundLoad();

                this.m_statuses = this.m_scheduleManager.GetStatuses(this.m_range);
                this.gridView1.GroupPanelText = this.m_range.StartDateTime.Date.ToString(DATE_FORMAT);

                this.dtHours.Clear();

                // One blank row per attendee key, in the same enumeration as the tree nodes. An
                // empty attendee set leaves the grid with no rows.
                foreach (Guid key in m_range.AttendeesNames.Keys)
                {

                    this.dtHours.Rows.Add("", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "");


                }

                this.m_grdDayView.DataSource = this.dtHours;
            }
            catch (Exception exc)
            {
                // On failure the statuses are dropped and the rows cleared, so the grid shows
                // nothing stale.
                m_logger.ErrorFormat("Error in ctrlScheduler.InitWithData, message={0}, stack trace={1}", exc.Message, exc.StackTrace);
                this.m_statuses = null;
                this.dtHours.Clear();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The language event can come from another thread. BeginInvoke queues the relabelling on
        /// the control's UI thread without blocking the caller.
        /// </summary>
        private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
        {
            if (InvokeRequired)
                this.BeginInvoke(new ChangeUILanguageDlg(this.ChangeUILanguage));
            else
                ChangeUILanguage();
        }


        

        

        /// <summary>
        /// Replaces the button, label and column captions with localised strings. When the service
        /// is disabled, the designer texts remain.
        /// </summary>
        private void ChangeUILanguage()
        {
            if (!Client.Language.LanguageService.Enabled)
                return;

			this.m_cmdSend.Text = Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.ctrlScheduling.m_cmdSend");
			this.m_lblBusy.Text = Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.ctrlScheduling.m_lblBusy");
			this.m_lblEnd.Text = Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.ctrlScheduling.m_lblEnd");
			this.m_lblNoInfo.Text = Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.ctrlScheduling.m_lblNoInfo");
			this.m_lblOutOfOffice.Text = Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.ctrlScheduling.m_lblOutOfOffice");
			this.m_lblStart.Text = Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.ctrlScheduling.m_lblStart");
			this.m_lblTentative.Text = Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.ctrlScheduling.m_lblTentative");
			this.m_colNames.Caption = Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.ctrlScheduling.m_colNames");
        }
       

       

        #endregion
        private System.Collections.Generic.List<DevExpress.XtraGrid.Columns.GridColumn> selectedColumns;

        /// <summary>
        /// Backing table for the grid. Its rows carry no values and exist only so that one grid row
        /// is drawn per attendee.
        /// </summary>
        private System.Data.DataTable dtHours;
        private ScheduleRange m_range;
        private SchedulerManager m_scheduleManager;

        /// <summary>
        /// Maps each attendee Guid to one status per half-hour slot, indexed by column position.
        /// Null when loading failed.
        /// </summary>
        private Dictionary<Guid, AppointmentStatusType[]> m_statuses;
    }
}
