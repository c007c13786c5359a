/*
 * Lets a user pick a meeting time against attendees' availability. A tree lists the attendees, and
 * a grid beside it shows twenty half-hour slots from 8:00, colored by each attendee's status. Two
 * range track bars and the date and time editors choose the start and end. Reset stores the
 * schedule range and status colors, reloads attendees and statuses through InitData and the
 * ISchedulerManager, then places the editors and track bars. Each value-changed handler detaches
 * the handlers its own writes would trigger, updates the linked controls, reattaches them,
 * recomputes the dates through RefreshDates and raises OnChange. SchedulerManager must be set and
 * Reset called before the user edits, because the date handlers read _scheduleRange.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraScheduler;
using DevExpress.XtraEditors.Repository;
using System.Data;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.Language;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Common;
namespace PELDEBEX.Library.BaseSchedulerControl
{
	/// <summary>
	/// Public surface: Reset loads a range, SchedulerManager supplies statuses, ChangeRecurrence
	/// and IsReadOnly lock controls, and OnChange and OnSend report edits and the send button.
	/// </summary>
	public class CtrlScheduler : DevExpress.XtraEditors.XtraUserControl
	{
		#region ILogger Field
		/// <summary>
		/// One logger shared by all instances; every caught exception in this control is logged
		/// through it and then swallowed.
		/// </summary>
		private static readonly Microsoft.Extensions.Logging.ILogger logger = PELDEBEX.Utils.Common.AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
		#endregion ILogger Field


		#region Events

		/// <summary>
		/// Raised after any edit that moves the start, end or duration, with the sender and
		/// arguments of the control that changed.
		/// </summary>
		public event EventHandler OnChange;
		/// <summary>
		/// Raised only by the send button, which InitData shows only for meetings.
		/// </summary>
		public event EventHandler OnSend;

		#endregion


		#region Private Variables

		/// <summary>
		/// Current start and end. Reset and RefreshDates rebuild them from the date and time
		/// editors.
		/// </summary>
		private DateTime _startDate = DateTime.UtcNow;
		private DateTime _endDate = DateTime.UtcNow;
		/// <summary>
		/// Length of the selection. Handlers that move only the start keep it and shift the end;
		/// handlers that move the end or the track bars recompute it.
		/// </summary>
		private TimeSpan _duration = new TimeSpan(0, 30, 0);
		/// <summary>
		/// Range passed to Reset. The date handlers overwrite its start and end when the shown day
		/// changes, then reload.
		/// </summary>
		private ScheduleRange _scheduleRange;
		/// <summary>
		/// Per attendee id, one status per slot, indexed by the grid column's visible index. It is
		/// null until InitData succeeds, and again after a failed load.
		/// </summary>
		private Dictionary<Guid, AppointmentStatusType[]> dictAttendeesStates = null;
		/// <summary>
		/// Status set from Reset, read only there to take the busy and out-of-office colors.
		/// </summary>
		private AppointmentStatusCollection _statuses;
		/// <summary>
		/// Defaults kept unless Reset finds a matching status. Tentative is never replaced.
		/// </summary>
		private Color _statusBusyColor = Color.RoyalBlue;
		private Color _statusTentativeColor = Color.LightSteelBlue;
		private Color _statusOutOfOfficeColor = Color.IndianRed;

		/// <summary>
		/// Controls only whether the send button is shown.
		/// </summary>
		private bool _isMeeting = false;

		/// <summary>
		/// Background of free slots inside the track bar selection.
		/// </summary>
		private readonly Color dataGridSelectColor = Color.Gold;

		// 全局节点对象，避免每次重新获取
		private readonly TreeListNode root;

		// 全局列集合，避免每次重新获取
		private List<GridColumn> columnCollection;

		/// <summary>
		/// Backing table for the grid: twenty empty string columns, one row per attendee. The cells
		/// hold no data; RowCellStyle does all the coloring.
		/// </summary>
		private DataTable dtData;

		// 全局定义排程管理对象
		private ISchedulerManager schedulerManager;

		#endregion


		#region Properties

		/// <summary>
		/// Setting this from outside does not move the editors, and the next RefreshDates
		/// overwrites it from them.
		/// </summary>
		public DateTime StartDate
		{
			get
			{
				return this._startDate;
			}
			set
			{
				this._startDate = value;
			}
		}

		public DateTime EndDate
		{
			get
			{
				return this._endDate;
			}
			set
			{
				this._endDate = value;
			}
		}
		
		#endregion


		/// <summary>
		/// 设置排程对象清空
		/// </summary>
		/// <param name="scheduleRange">排程对象</param>
		/// <param name="appointmentsStatuses">排程状态对象</param>
		/// <param name="isMeeting">是否会议或考试 True:是;False:否</param>
		public void Reset(ScheduleRange scheduleRange, AppointmentStatusCollection appointmentsStatuses, bool isMeeting)
		{
			// The statuses and range are stored before anything else, because InitData and the
			// handlers read these fields.
			this._statuses = appointmentsStatuses;
			this._scheduleRange = scheduleRange;
			// The duration comes from the incoming range. Example: 9:30 to 10:30 gives 60 minutes,
			// which later drives the track bar width.
			this._duration = this._scheduleRange.EndDateTime - this._scheduleRange.StartDateTime;
			this._isMeeting = isMeeting;

			// 获取各排程状态图标的颜色
			foreach(AppointmentStatus status in _statuses)
			{
				// Only a SolidBrush yields a color. Any other brush leaves Color.Empty, and a Busy
				// or OutOfOffice status with such a brush then sets its color to Empty.
				Brush b = status.Brush;
				Color c = Color.Empty;
				if (b is SolidBrush)
				{
					c = (b as SolidBrush).Color;
				}

				if(status.Type == AppointmentStatusType.Busy)
				{
					this._statusBusyColor = c;
				}
				else if(status.Type == AppointmentStatusType.OutOfOffice)
				{
					this._statusOutOfOfficeColor = c;
				}
			}

			// 初始化显示的内容
			this.InitData();

			// 为各控件绑定不触发改变的值
			this.dateStart.EditValueChanged -= new EventHandler(dateStart_EditValueChanged);
			// All editor handlers are detached so that the assignments below do not run the
			// cascade of date, time and track bar updates or raise OnChange.
			this.dateEnd.EditValueChanged -= new EventHandler(dateEnd_EditValueChanged);
			this.dateEnd.EditValueChanging -= new DevExpress.XtraEditors.Controls.ChangingEventHandler(dateEnd_EditValueChanging);
			this.ctrlTimeEnd.EditValueChanged -= new EventHandler(ctrlTimeEnd_EditValueChanged);
			this.ctrlTimeStart.EditValueChanged -= new EventHandler(ctrlTimeStart_EditValueChanged);
			this.trackBarUpper.EditValueChanged -= new EventHandler(trackBarUpper_EditValueChanged);
			this.trackBarLower.EditValueChanged -= new EventHandler(trackBarLower_EditValueChanged);

			// The editors are filled from the range, and EndDate is then derived from start plus
			// duration rather than read back from the end editors.
			this.dateStart.EditValue = this._scheduleRange.StartDateTime.Date;
			this.ctrlTimeStart.TimeOfDay = this._scheduleRange.StartDateTime.TimeOfDay;
			this.dateEnd.EditValue = this._scheduleRange.EndDateTime.Date;
			this.ctrlTimeEnd.TimeOfDay = this._scheduleRange.EndDateTime.TimeOfDay;

			// 设置开始时间、结束时间与滚动条的值
			this.StartDate = this.dateStart.DateTime.Date + this.ctrlTimeStart.TimeOfDay;
			this.EndDate = this.StartDate + this._duration;

			// Minutes from 8:00 to the start time. Only the time of day of the constructed value
			// is used, so the date part does not matter.
			TimeSpan ts = (this.ctrlTimeStart.TimeOfDay - (new DateTime(this.dateStart.DateTime.Year, this.dateStart.DateTime.Month, this.dateStart.DateTime.Day, 8, 00, 00).TimeOfDay));

			// The slot index truncates. Example: start 9:30 with 60 minutes gives ts 90, sm 3, em
			// 5, range (3,5). A start before 8:00 gives a negative sm, clamped to 0; an end past
			// slot 20 is clamped to 20.
			int sm = (int)ts.TotalMinutes / 30;
			int em = sm + (int)(this._duration.TotalMinutes / 30.00);

			// Both bars receive the same range so they stay identical.
			this.trackBarUpper.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(((sm < 0) ? 0 : sm), ((em > 20) ? 20 : em));
			this.trackBarLower.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(((sm < 0) ? 0 : sm), ((em > 20) ? 20 : em));

			// 绑定不触发改变的值
			this.dateStart.EditValueChanged += new EventHandler(dateStart_EditValueChanged);
			this.dateEnd.EditValueChanged += new EventHandler(dateEnd_EditValueChanged);
			this.dateEnd.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(dateEnd_EditValueChanging);
			this.ctrlTimeEnd.EditValueChanged += new EventHandler(ctrlTimeEnd_EditValueChanged);
			this.ctrlTimeStart.EditValueChanged += new EventHandler(ctrlTimeStart_EditValueChanged);
			this.trackBarUpper.EditValueChanged += new EventHandler(trackBarUpper_EditValueChanged);
			this.trackBarLower.EditValueChanged += new EventHandler(trackBarLower_EditValueChanged);
		}

		#region Constructor

		/// <summary>
		/// 默认构造函数
		/// </summary>
		public CtrlScheduler()
		{
			// The designer assigns editor values before any handler is attached, so building the
			// controls fires none of the handlers hooked up in InitForm.
			InitializeComponent();
						
			InitGrid();
			InitForm();

		}

		#endregion

		public bool IsReadOnly
		{
			set
			{
				// Write-only. Read-only mode disables just the send button; the date and time
				// editors stay editable.
				this.btnSend.Enabled = !value;
			}
		}

		/// <summary>
		/// 排程管理对象
		/// </summary>
		public ISchedulerManager SchedulerManager
		{
			get
			{
				return this.schedulerManager;
			}

			set
			{
				this.schedulerManager = value;
			}
		}

		/// <summary>
		/// Wires the grid, track bar, editor and button handlers once per instance. Reset and the
		/// handlers later detach and reattach the editor ones, always in pairs.
		/// </summary>
		private void InitForm()
		{
			this.m_grvMain.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(gridView1_RowCellStyle);

			this.trackBarUpper.EditValueChanged += new EventHandler(trackBarUpper_EditValueChanged);
			this.trackBarLower.EditValueChanged += new EventHandler(trackBarLower_EditValueChanged);

			this.m_grvMain.MouseDown += new MouseEventHandler(gridView1_MouseDown);

			this.dateStart.EditValueChanged += new EventHandler(dateStart_EditValueChanged);
			this.dateEnd.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(dateEnd_EditValueChanging);
			this.dateEnd.EditValueChanged += new EventHandler(dateEnd_EditValueChanged);
			this.ctrlTimeStart.EditValueChanged += new EventHandler(ctrlTimeStart_EditValueChanged);
			this.ctrlTimeEnd.EditValueChanged += new EventHandler(ctrlTimeEnd_EditValueChanged);

			this.btnUp.Click += new EventHandler(btnUp_Click);
			this.btnDown.Click += new EventHandler(btnDown_Click);
			this.btnSend.Click += new EventHandler(btnSend_Click);
		}

		/// <summary>
		/// A recurring appointment disables every control that could change the date, time or slot
		/// selection.
		/// </summary>
		public void ChangeRecurrence(bool isRecurrence)
		{
			this.dateStart.Enabled = !isRecurrence;
			this.dateEnd.Enabled = !isRecurrence;
			this.ctrlTimeStart.Enabled = !isRecurrence;
			this.ctrlTimeEnd.Enabled = !isRecurrence;
			this.trackBarLower.Enabled = !isRecurrence;
			this.trackBarUpper.Enabled = !isRecurrence;
			this.gridControl.Enabled = !isRecurrence;
			this.btnDown.Enabled = !isRecurrence;
			this.btnUp.Enabled = !isRecurrence;
		}

		/// <summary>
		/// Run at the end of each handler so StartDate, EndDate and _duration match exactly what
		/// the editors show. Example: start 10:00 and end 11:30 on the same day give a duration of
		/// 90 minutes.
		/// </summary>
		private void RefreshDates()
		{
			this.StartDate = this.dateStart.DateTime.Date + this.ctrlTimeStart.TimeOfDay;
			this.EndDate = this.dateEnd.DateTime.Date + this.ctrlTimeEnd.TimeOfDay;
			this._duration = this.EndDate - this.StartDate;
		}

		#region btnSend_Click:发送通知

		/// <summary>
		/// 发送通知
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSend_Click(object sender, EventArgs e)
		{
			// The button is forwarded as sender; no date state is passed.
			this.OnSend?.Invoke(sender, e);
		}
		#endregion

		/// <summary>
		/// 初始化DataTable结构
		/// </summary>
		private void InitGrid()
		{

			////格式化Grid控件
			m_grvMain.OptionsLayout.StoreDataSettings = false;

			// Every grid column gets width 38, overriding the widths set by the designer, and
			// sorting, grouping, moving, sizing and editing are turned off.
			columnCollection = new List<GridColumn>();
			foreach(GridColumn col in m_grvMain.Columns)
			{
				col.Width = 38;
				col.OptionsColumn.AllowEdit = false;
				col.OptionsColumn.AllowMove = false;
				col.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
				col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
				col.OptionsColumn.AllowSize = false;
			}

			// Twenty columns, col0 to col19, match the twenty half-hour slots and the track bar
			// maximum of 20.
			this.dtData = new DataTable();
			this.dtData.Columns.Add("col0");
			this.dtData.Columns.Add("col1");
			this.dtData.Columns.Add("col2");
			this.dtData.Columns.Add("col3");
			this.dtData.Columns.Add("col4");
			this.dtData.Columns.Add("col5");
			this.dtData.Columns.Add("col6");
			this.dtData.Columns.Add("col7");
			this.dtData.Columns.Add("col8");
			this.dtData.Columns.Add("col9");
			this.dtData.Columns.Add("col10");
			this.dtData.Columns.Add("col11");
			this.dtData.Columns.Add("col12");
			this.dtData.Columns.Add("col13");
			this.dtData.Columns.Add("col14");
			this.dtData.Columns.Add("col15");
			this.dtData.Columns.Add("col16");
			this.dtData.Columns.Add("col17");
			this.dtData.Columns.Add("col18");
			this.dtData.Columns.Add("col19");

			this.ctrlTimeStart.LoadControls();
			this.ctrlTimeEnd.LoadControls();

			#region 多语言

			// Captions are applied once now, and again whenever the language changes. Dispose
			// removes this subscription.
			OnLanguageChanged();
			//设置为当前语系
			LanguageService.LanguageChanged += new LanguageChangedDlg(OnLanguageChanged);

			#endregion

		}

		/// <summary>
		/// 时间点变更事件
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void ctrlTimeStart_EditValueChanged(object sender, EventArgs e)
		{
			// The track bars and the end time are written below, so their handlers are detached to
			// stop them from recomputing the start.
			this.trackBarLower.EditValueChanged -= new EventHandler(trackBarLower_EditValueChanged);
			this.trackBarUpper.EditValueChanged -= new EventHandler(trackBarUpper_EditValueChanged);
			this.ctrlTimeEnd.EditValueChanged -= new EventHandler(ctrlTimeEnd_EditValueChanged);

			TimeSpan ts = (this.ctrlTimeStart.TimeOfDay - (new DateTime(this.dateStart.DateTime.Year, this.dateStart.DateTime.Month, this.dateStart.DateTime.Day, 8, 00, 00).TimeOfDay));
			// The old duration is kept, so the end moves with the start. Example: duration 60 and
			// new start 10:00 give range (4,6) and an end of 11:00.
			int sm = (int)ts.TotalMinutes / 30;
			int em = sm + (int)(this._duration.TotalMinutes / 30.00);

			this.trackBarUpper.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(((sm < 0) ? 0 : sm), ((em > 20) ? 20 : em));
			this.trackBarLower.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(((sm < 0) ? 0 : sm), ((em > 20) ? 20 : em));

			this.RepaintSelection(this.trackBarUpper.Value.Minimum, this.trackBarUpper.Value.Maximum);

			this.StartDate = this.dateStart.DateTime.Date + this.ctrlTimeStart.TimeOfDay;
			this.EndDate = this.StartDate + this._duration;

			// Only the end time editor is updated, not the end date editor.
			this.ctrlTimeEnd.TimeOfDay = this.EndDate.TimeOfDay;

			this.trackBarUpper.EditValueChanged += new EventHandler(trackBarUpper_EditValueChanged);
			this.trackBarLower.EditValueChanged += new EventHandler(trackBarLower_EditValueChanged);
			this.ctrlTimeEnd.EditValueChanged += new EventHandler(ctrlTimeEnd_EditValueChanged);

			// This runs after the handlers are reattached, so EndDate is re-read from dateEnd's
			// date plus the new end time.
			this.RefreshDates();

			this.OnChange?.Invoke(sender, e);
		}

		#region 刷新按钮事件
		/// <summary>
		/// 刷新按钮向下事件
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void btnDown_Click(object sender, EventArgs e)
		{
			// Assigning the date fires dateStart_EditValueChanged, which moves the end by the same
			// amount and reloads the day's data.
			this.dateStart.EditValue = dateStart.DateTime.Date.AddDays(1);
		}

		/// <summary>
		/// 刷新按钮向上事件
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void btnUp_Click(object sender, EventArgs e)
		{
			// Moves the shown day back by one, through the same dateStart_EditValueChanged path as
			// the forward button.
			this.dateStart.EditValue = dateStart.DateTime.Date.AddDays(-1);
		}
		#endregion

		/// <summary>
		/// 结束时间变更时间
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void ctrlTimeEnd_EditValueChanged(object sender, EventArgs e)
		{
			this.trackBarLower.EditValueChanged -= new EventHandler(trackBarLower_EditValueChanged);
			this.trackBarUpper.EditValueChanged -= new EventHandler(trackBarUpper_EditValueChanged);
			// The start time may be rewritten below, so its handler is detached to prevent a loop
			// back into the track bars.
			this.ctrlTimeStart.EditValueChanged -= new EventHandler(ctrlTimeStart_EditValueChanged);

			TimeSpan ts = this.ctrlTimeStart.TimeOfDay;
			TimeSpan te = this.ctrlTimeEnd.TimeOfDay;

			// An end at or before the start keeps the duration and pulls the start back. Example:
			// start 10:00, duration 60 and new end 9:00 give a start of 8:00. Otherwise the
			// duration becomes end minus start.
			if (te <= ts)
			{
				ts = te - this._duration;
				this.ctrlTimeStart.TimeOfDay = ts;
			}
			else
			{
				this._duration = te - ts;
			}

			DateTime dt = new DateTime(this.dateStart.DateTime.Year, this.dateStart.DateTime.Month, this.dateStart.DateTime.Day, 8, 00, 00);

			TimeSpan tsnewts = (ts - dt.TimeOfDay);
			TimeSpan tsnewte = (te - dt.TimeOfDay);
			int nts = (int)tsnewts.TotalMinutes;
			int nte = (int)tsnewte.TotalMinutes;
			int sm = nts / 30;
			// The range is forced to span at least one slot. Example: 10:00 to 10:15 gives nts
			// 120, nte 135, sm 4; 135/30 is also 4, so em becomes 5.
			int em = (nte / 30) > sm ? (nte / 30) : sm + 1;

			this.trackBarUpper.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(((sm < 0) ? 0 : sm), ((em > 20) ? 20 : em));
			this.trackBarLower.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(((sm < 0) ? 0 : sm), ((em > 20) ? 20 : em));

			this.RepaintSelection(this.trackBarUpper.Value.Minimum, this.trackBarUpper.Value.Maximum);

			this.trackBarUpper.EditValueChanged += new EventHandler(trackBarUpper_EditValueChanged);
			this.trackBarLower.EditValueChanged += new EventHandler(trackBarLower_EditValueChanged);
			this.ctrlTimeStart.EditValueChanged += new EventHandler(ctrlTimeStart_EditValueChanged);

			this.RefreshDates();

			this.OnChange?.Invoke(sender, e);
		}

		/// <summary>
		/// 结束时间变更验证
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void dateEnd_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			// An end date earlier than the start date is rejected before it is committed.
			// Otherwise, the duration is recomputed from the proposed date and the current end
			// time so that the Changed handler can derive the start day from it. A cleared date is
			// rejected.
			if (e.NewValue == null)
			{
				e.Cancel = true;
				return;
			}
			// The non-null new value is assumed to be a DateTime.
			DateTime dt = (DateTime)e.NewValue;
			if (dt.Date < this.dateStart.DateTime.Date)
			{
				e.Cancel = true;
				PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(LanguageService.GetString("MSG_SCHEDULER_ERROR1"), LanguageService.GetString("MSG_CAPTION_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// Example: StartDate at 10:00 on day D and end time 11:00, with a proposed date of
			// D+1, give a duration of 25 hours.
			this._duration = dt + this.ctrlTimeEnd.TimeOfDay - this.StartDate;
		}

		/// <summary>
		/// 结束时间变更结束时间与到达时间做同步更新
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void dateEnd_EditValueChanged(object sender, EventArgs e)
		{

			// The Changing handler has already set _duration for the new date, so the start day is
			// recovered as EndDate minus that duration.
			this.EndDate = this.dateEnd.DateTime.Date + this.ctrlTimeEnd.TimeOfDay;

			this.dateStart.EditValueChanged -= new EventHandler(dateStart_EditValueChanged);
			// The start date is set with its handler detached; otherwise that handler would move
			// the end again by the same duration.
			this.dateStart.EditValue = (this.EndDate - this._duration).Date;
			this.dateStart.EditValueChanged += new EventHandler(dateStart_EditValueChanged);

			// A reload happens only when the start day differs from the range. Because this stores
			// only the date part, a range that still holds a time of day from Reset compares
			// unequal and reloads even on the same day.
			if (this._scheduleRange.StartDateTime != this.dateStart.DateTime.Date)
			{
				this._scheduleRange.StartDateTime = this.dateStart.DateTime.Date;
				this._scheduleRange.EndDateTime = this.EndDate;

				this.InitData();
			}

			this.RefreshDates();

			this.OnChange?.Invoke(sender, e);
		}


		/// <summary>
		/// 时间点变更事件
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void dateStart_EditValueChanged(object sender, EventArgs e)
		{
			// The grid header shows the selected day.
			this.m_grvMain.GroupPanelText = this.dateStart.DateTime.Date.ToString("yyyy/MM/dd");

			this.StartDate = this.dateStart.DateTime.Date + this.ctrlTimeStart.TimeOfDay;
			this.EndDate = this.StartDate + this._duration;

			this.dateEnd.EditValueChanged -= new EventHandler(dateEnd_EditValueChanged);
			this.dateEnd.EditValueChanging -= new DevExpress.XtraEditors.Controls.ChangingEventHandler(dateEnd_EditValueChanging);
			// Both dateEnd handlers are detached, so this assignment skips the before-start check
			// and the back-calculation of the start.
			this.dateEnd.DateTime = this.EndDate.Date;
			this.dateEnd.EditValueChanged += new EventHandler(dateEnd_EditValueChanged);
			this.dateEnd.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(dateEnd_EditValueChanging);

			// Statuses depend on the day, so a changed start day rewrites the range and reloads
			// attendees and statuses.
			if (this._scheduleRange.StartDateTime != this.dateStart.DateTime.Date)
			{
				this._scheduleRange.StartDateTime = this.dateStart.DateTime.Date;
				this._scheduleRange.EndDateTime = this.EndDate;
				this.InitData();
			}

			this.RefreshDates();

			this.OnChange?.Invoke(sender, e);
		}

		/// <summary>
		/// 排程列表范围选择
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void trackBarUpper_EditValueChanged(object sender, EventArgs e)
		{
			this.ctrlTimeStart.EditValueChanged -= new EventHandler(ctrlTimeStart_EditValueChanged);
			this.ctrlTimeEnd.EditValueChanged -= new EventHandler(ctrlTimeEnd_EditValueChanged);
			// The lower bar mirrors the upper one and both time editors are written, so their
			// handlers are detached to avoid feeding the values back.
			this.trackBarLower.EditValueChanged -= new EventHandler(trackBarLower_EditValueChanged);

			this.trackBarLower.EditValue = this.trackBarUpper.EditValue;

			// TimeSpan normalizes overflowing minutes. Example: Minimum 3 gives TimeSpan(8,90,0),
			// which is 9:30; Maximum 20 gives 18:00.
			TimeSpan ts = new TimeSpan(8, trackBarUpper.Value.Minimum * 30, 0);
			this.ctrlTimeStart.TimeOfDay = ts;
			TimeSpan te = new TimeSpan(8, trackBarUpper.Value.Maximum * 30, 0);
			this.ctrlTimeEnd.TimeOfDay = te;

			// The duration follows the bar width: range (3,5) gives 60 minutes.
			this._duration = te - ts;

			this.trackBarLower.EditValueChanged += new EventHandler(trackBarLower_EditValueChanged);
			this.ctrlTimeStart.EditValueChanged += new EventHandler(ctrlTimeStart_EditValueChanged);
			this.ctrlTimeEnd.EditValueChanged += new EventHandler(ctrlTimeEnd_EditValueChanged);


			// All cells are restyled so the gold selection follows the new range.
			this.RepaintSelection(trackBarUpper.Value.Minimum, trackBarUpper.Value.Maximum);

			this.RefreshDates();

			this.OnChange?.Invoke(sender, e);
		}

		/// <summary>
		/// 排程列表范围选择
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void trackBarLower_EditValueChanged(object sender, EventArgs e)
		{
			this.ctrlTimeStart.EditValueChanged -= new EventHandler(ctrlTimeStart_EditValueChanged);
			this.ctrlTimeEnd.EditValueChanged -= new EventHandler(ctrlTimeEnd_EditValueChanged);
			this.trackBarUpper.EditValueChanged -= new EventHandler(trackBarUpper_EditValueChanged);

			// Mirror of the upper bar handler: the upper bar copies this value and the times are
			// taken from this bar's range.
			this.trackBarUpper.EditValue = this.trackBarLower.EditValue;

			TimeSpan ts = new TimeSpan(8, trackBarLower.Value.Minimum * 30, 0);
			this.ctrlTimeStart.TimeOfDay = ts;
			TimeSpan te = new TimeSpan(8, trackBarLower.Value.Maximum * 30, 0);
			this.ctrlTimeEnd.TimeOfDay = te;

			this._duration = te - ts;

			this.trackBarUpper.EditValueChanged += new EventHandler(trackBarUpper_EditValueChanged);
			this.ctrlTimeStart.EditValueChanged += new EventHandler(ctrlTimeStart_EditValueChanged);
			this.ctrlTimeEnd.EditValueChanged += new EventHandler(ctrlTimeEnd_EditValueChanged);


			this.RepaintSelection(trackBarLower.Value.Minimum, trackBarLower.Value.Maximum);

			this.RefreshDates();

			this.OnChange?.Invoke(sender, e);
		}

		/// <summary>
		/// Forces RowCellStyle to run for every cell of every row. Any exception during the refresh
		/// is logged, not thrown.
		/// </summary>
		private void RepaintSelection(int si, int ei)
		{
			try
			{
				foreach(GridColumn col in m_grvMain.Columns)
				{
					for(int i=0;i<m_grvMain.RowCount; i++)
					{
						this.m_grvMain.RefreshRowCell(i, col);
					}
				}
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "处理时间轴移动时发生错误");
			}
		}

		/// <summary>
		/// 单元格加载事件
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void gridView1_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
		{

			int rowHandle = e.RowHandle;
			// The visible index selects the entry in the attendee's status array, so column order
			// must match the order of the statuses.
			int colHandle = e.Column.VisibleIndex;

			// Grid row i is read as tree node i. InitData keeps them aligned by adding one row and
			// one node for each entry of AttendeesNames.
			Guid id = (Guid)this.treeList1.Nodes[rowHandle].Tag;

			if(this.dictAttendeesStates == null)
			{
				return;
			}

			// 状态数据不存在时不进行着色
			if (!this.dictAttendeesStates.ContainsKey(id))
			{
				return;
			}

			try
			{
				// Statuses take priority over the selection: a busy slot inside the selected range
				// shows the busy color, not gold. An index past the end of the array is caught
				// below and logged, leaving the cell's default style.
				if (this.dictAttendeesStates[id][colHandle] == AppointmentStatusType.Busy)
				{
					e.Appearance.BackColor = this._statusBusyColor;
				}
				else if (this.dictAttendeesStates[id][colHandle] == AppointmentStatusType.OutOfOffice)
				{
					e.Appearance.BackColor = this._statusOutOfOfficeColor;
				}
				else if (this.dictAttendeesStates[id][colHandle] == AppointmentStatusType.Tentative)
				{
					e.Appearance.BackColor = this._statusTentativeColor;
				}
				else if (this.dictAttendeesStates[id][colHandle] == AppointmentStatusType.Custom)
				{
					e.Appearance.BackColor = Color.LightCyan;
				}
				else
				{
					#region 根据滚动条变更时的选择框指示颜色
					try
					{
						int selectionStart = trackBarLower.Value.Minimum;
						int selectionEnd = trackBarLower.Value.Maximum;
						// The slot is the column's Tag, 0 to 19, set in the designer. The
						// selection is half-open: range (3,5) highlights slots 3 and 4.
						int slot = (int)(e.Column.Tag);

						if (slot < selectionEnd && slot >= selectionStart)
						{
							e.Appearance.BackColor = dataGridSelectColor;
						}
						else
						{
							e.Appearance.BackColor = Color.Transparent;
						}
					}
					catch (Exception ex2)
					{
						logger.LogError(ex2, "处理时间轴单元格着色时发生错误");
					}
					#endregion
				}
			}
			catch (Exception ex1)
			{
				logger.LogError(ex1, "处理时间轴单元格样式时发生错误");
			}
		}

		private void gridView1_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
				// A click on any cell selects exactly that half-hour slot. Example: a click in the
				// column with Tag 4 gives range (4,5), 10:00 to 10:30, and a duration of 30
				// minutes.
				DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y));
				if (info.Column != null)
				{
					int cIndex = (int)(info.Column.Tag);

					this.trackBarLower.EditValueChanged -= new EventHandler(trackBarLower_EditValueChanged);
					this.trackBarUpper.EditValueChanged -= new EventHandler(trackBarUpper_EditValueChanged);
					this.ctrlTimeStart.EditValueChanged -= new EventHandler(ctrlTimeStart_EditValueChanged);
					this.ctrlTimeEnd.EditValueChanged -= new EventHandler(ctrlTimeEnd_EditValueChanged);

					this.trackBarLower.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(cIndex, cIndex + 1);
					this.trackBarUpper.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(cIndex, cIndex + 1);

					TimeSpan ts = new TimeSpan(8, trackBarUpper.Value.Minimum * 30, 0);
					this.ctrlTimeStart.TimeOfDay = ts;
					TimeSpan te = new TimeSpan(8, trackBarUpper.Value.Maximum * 30, 0);
					this.ctrlTimeEnd.TimeOfDay = te;

					this._duration = te - ts;



					this.trackBarUpper.EditValueChanged += new EventHandler(trackBarUpper_EditValueChanged);
					this.trackBarLower.EditValueChanged += new EventHandler(trackBarLower_EditValueChanged);
					this.ctrlTimeStart.EditValueChanged += new EventHandler(ctrlTimeStart_EditValueChanged);
					this.ctrlTimeEnd.EditValueChanged += new EventHandler(ctrlTimeEnd_EditValueChanged);
				}
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "处理时间轴配置父项目实体datagrid右键菜单失败，菜单项类型");
			}

			// These run even when the click misses a column or the try block fails, so OnChange is
			// raised for every mouse press on the grid.
			this.RefreshDates();

			this.OnChange?.Invoke(sender, e);
		}

		#region 检查夹杂性算法

		/// <summary>
		/// 初始化
		/// </summary>
		private void InitData()
		{
			// Failures while loading attendees or statuses are logged and swallowed, the old
			// statuses and rows are cleared, and the finally block always restores the cursor.
			this.Cursor = Cursors.WaitCursor;

			try
			{
				// The send button appears only for meetings.
				this.btnSend.Visible = this._isMeeting;

				// 清空树结构
				this.treeList1.ClearNodes();
				// Nodes are added inside Begin/EndUnboundLoad so the tree redraws once for the
				// whole batch.
				this.treeList1.BeginUnboundLoad();

				// 批量添加子节点，使用全局根节点
				foreach(KeyValuePair<Guid, string> item in this._scheduleRange.AttendeesNames)
				{
					TreeListNode n = this.treeList1.AppendNode(item.Value, root);
					n["col_account"] = item.Value;
					// The node Tag holds the attendee id, which RowCellStyle uses to look up
					// statuses.
					n.Tag = item.Key;
				}

				this.treeList1.EndUnboundLoad();

				// 获取状态数据
				this.dictAttendeesStates = this.SchedulerManager.GetStatuses(this._scheduleRange);

				// 格式化时间HEADER
				DateTime dtStart = this._scheduleRange.StartDateTime;
				this.m_grvMain.GroupPanelText = dtStart.Date.ToString("yyyy/MM/dd");

				this.dtData.Clear();
				// One blank row per attendee, walking the same collection as the tree loop, so
				// rows and nodes stay in step.
				foreach(Guid id in this._scheduleRange.AttendeesNames.Keys)
				{
					this.dtData.Rows.Add(new object[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" });
				}
				this.gridControl.DataSource = this.dtData;

			}
			catch(Exception ex)
			{
				logger.LogError(ex, "日程安排时，处理与会者时间表失败，因");
				this.dictAttendeesStates = null;
				this.dtData.Clear();
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		#endregion

		/// <summary>
		/// 多语言转换
		/// </summary>
		/// <param name="sender">参数</param>
		/// <param name="e">参数</param>
		private void OnLanguageChanged(object sender, string e)
		{
			// LanguageService may raise the event on another thread, so the update is posted to
			// the UI thread before any control is touched.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(OnLanguageChanged));

				return;
			}

			OnLanguageChanged();
		}

		private void OnLanguageChanged()
		{
			// Captions are read from LanguageService by resource key; the legend labels sit next
			// to the colored boxes set in the designer.
			this.treeList1.Columns[0].Caption = LanguageService.GetString("TL_SCHEDULER_ATTENDEES");
			this.btnSend.Text = LanguageService.GetString("TL_SCHEDULER_SENDEMAIL");
			this.lblStartDate.Text = LanguageService.GetString("TL_SCHEDULER_ENDSTART");
			this.lblEndDate.Text = LanguageService.GetString("TL_SCHEDULER_STARTDATE");
			this.lblFreeArea.Text = LanguageService.GetString("TL_SCHEDULER_CONFLICT");
			this.lblConflictArea.Text = LanguageService.GetString("TL_SCHEDULER_BUSY");
			this.lblTentativeArea.Text = LanguageService.GetString("TL_SCHEDULER_TENTATIVE");
			this.lblGoldArea.Text = LanguageService.GetString("TL_SCHEDULER_INMEETING");
			((DevExpress.Utils.ToolTipTitleItem)this.btnDown.SuperTip.Items[0]).Text = LanguageService.GetString("TOOLTIP_SHEDULER_REFRESH");
			((DevExpress.Utils.ToolTipTitleItem)this.btnUp.SuperTip.Items[0]).Text = LanguageService.GetString("TOOLTIP_SHEDULER_REFRESH");
		}

		/// <summary>
		/// 释放资源
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The handler is removed from LanguageService so the control is no longer called after
			// it has been disposed.
			if (disposing)
			{
				// 解除绑定
				LanguageService.LanguageChanged -= new LanguageChangedDlg(OnLanguageChanged);
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colAccount;
		private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
		private DevExpress.XtraEditors.SimpleButton btnDown;
		private DevExpress.XtraEditors.SimpleButton btnUp;
		/// <summary>
		/// The two bars, above and below the grid, always hold the same range. Their 0 to 20 scale
		/// maps position k to 8:00 plus k times 30 minutes.
		/// </summary>
		private DevExpress.XtraEditors.RangeTrackBarControl trackBarUpper;
		private DevExpress.XtraEditors.RangeTrackBarControl trackBarLower;
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView m_grvMain;
		/// <summary>
		/// Each time column's Tag is its slot number, which the selection and mouse code read.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn colTime0;
		private DevExpress.XtraGrid.Columns.GridColumn colTime1;
		private DevExpress.XtraGrid.Columns.GridColumn colTime2;
		private DevExpress.XtraGrid.Columns.GridColumn colTime3;
		private DevExpress.XtraGrid.Columns.GridColumn colTime4;
		private DevExpress.XtraGrid.Columns.GridColumn colTime5;
		private DevExpress.XtraGrid.Columns.GridColumn colTime6;
		private DevExpress.XtraGrid.Columns.GridColumn colTime7;
		private DevExpress.XtraGrid.Columns.GridColumn colTime8;
		private DevExpress.XtraGrid.Columns.GridColumn colTime9;
		private DevExpress.XtraGrid.Columns.GridColumn colTime10;
		private DevExpress.XtraGrid.Columns.GridColumn colTime11;
		private DevExpress.XtraGrid.Columns.GridColumn colTime12;
		private DevExpress.XtraGrid.Columns.GridColumn colTime13;
		private DevExpress.XtraGrid.Columns.GridColumn colTime14;
		private DevExpress.XtraGrid.Columns.GridColumn colTime15;
		private DevExpress.XtraGrid.Columns.GridColumn colTime16;
		private DevExpress.XtraGrid.Columns.GridColumn colTime17;
		private DevExpress.XtraGrid.Columns.GridColumn colTime18;
		private DevExpress.XtraGrid.Columns.GridColumn colTime19;
		private DevExpress.XtraEditors.DateEdit dateEnd;
		private DevExpress.XtraEditors.DateEdit dateStart;
		private System.Windows.Forms.Label lblEndDate;
		private System.Windows.Forms.Label lblStartDate;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.LabelControl lblGoldArea;
		private System.Windows.Forms.PictureBox picFreeArea;
		private DevExpress.XtraEditors.LabelControl lblFreeArea;
		private System.Windows.Forms.PictureBox picConflictArea;
		private DevExpress.XtraEditors.LabelControl lblConflictArea;
		private System.Windows.Forms.PictureBox picTentativeArea;
		private DevExpress.XtraEditors.LabelControl lblTentativeArea;
		private System.Windows.Forms.PictureBox picGoldArea;
		private CtrlTimeEdit ctrlTimeEnd;
		private CtrlTimeEdit ctrlTimeStart;
		private DevExpress.XtraEditors.SimpleButton btnSend;

		/// <summary>
		/// Builds the layout: the tree on the left, the grid with the track bars above and below
		/// it, the date and time editors, and the color legend. Both bars have Maximum 20 and start
		/// at range (2,3).
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.colAccount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
			this.btnSend = new DevExpress.XtraEditors.SimpleButton();
			this.ctrlTimeEnd = new CtrlTimeEdit();
			this.ctrlTimeStart = new CtrlTimeEdit();
			this.picFreeArea = new System.Windows.Forms.PictureBox();
			this.lblFreeArea = new DevExpress.XtraEditors.LabelControl();
			this.picConflictArea = new System.Windows.Forms.PictureBox();
			this.lblConflictArea = new DevExpress.XtraEditors.LabelControl();
			this.picTentativeArea = new System.Windows.Forms.PictureBox();
			this.lblTentativeArea = new DevExpress.XtraEditors.LabelControl();
			this.picGoldArea = new System.Windows.Forms.PictureBox();
			this.lblGoldArea = new DevExpress.XtraEditors.LabelControl();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.dateEnd = new DevExpress.XtraEditors.DateEdit();
			this.dateStart = new DevExpress.XtraEditors.DateEdit();
			this.lblEndDate = new System.Windows.Forms.Label();
			this.lblStartDate = new System.Windows.Forms.Label();
			this.btnDown = new DevExpress.XtraEditors.SimpleButton();
			this.btnUp = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.m_grvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colTime0 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime5 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime6 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime7 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime8 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime9 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime10 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime11 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime12 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime13 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime14 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime15 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime16 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime17 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime18 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime19 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.trackBarUpper = new DevExpress.XtraEditors.RangeTrackBarControl();
			this.trackBarLower = new DevExpress.XtraEditors.RangeTrackBarControl();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			this.xtraScrollableControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctrlTimeEnd.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlTimeStart.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picFreeArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picConflictArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picTentativeArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picGoldArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEnd.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEnd.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateStart.Properties.VistaTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateStart.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_grvMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarUpper)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarUpper.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLower)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLower.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// treeList1
			// 
			this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.colAccount});
			this.treeList1.Location = new System.Drawing.Point(2, 71);
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsView.ShowIndicator = false;
			this.treeList1.OptionsView.ShowRoot = false;
			this.treeList1.Size = new System.Drawing.Size(174, 362);
			this.treeList1.TabIndex = 0;
			// 
			// colAccount
			// 
			this.colAccount.FieldName = "col_account";
			this.colAccount.Name = "col_account";
			this.colAccount.OptionsColumn.AllowEdit = false;
			this.colAccount.OptionsColumn.AllowFocus = false;
			this.colAccount.OptionsColumn.AllowSize = false;
			this.colAccount.OptionsColumn.AllowSort = false;
			this.colAccount.OptionsColumn.ReadOnly = true;
			this.colAccount.Visible = true;
			this.colAccount.VisibleIndex = 0;
			// 
			// xtraScrollableControl1
			// 
			this.xtraScrollableControl1.AutoScroll = false;
			this.xtraScrollableControl1.Controls.Add(this.btnSend);
			this.xtraScrollableControl1.Controls.Add(this.ctrlTimeEnd);
			this.xtraScrollableControl1.Controls.Add(this.ctrlTimeStart);
			this.xtraScrollableControl1.Controls.Add(this.picFreeArea);
			this.xtraScrollableControl1.Controls.Add(this.lblFreeArea);
			this.xtraScrollableControl1.Controls.Add(this.picConflictArea);
			this.xtraScrollableControl1.Controls.Add(this.lblConflictArea);
			this.xtraScrollableControl1.Controls.Add(this.picTentativeArea);
			this.xtraScrollableControl1.Controls.Add(this.lblTentativeArea);
			this.xtraScrollableControl1.Controls.Add(this.picGoldArea);
			this.xtraScrollableControl1.Controls.Add(this.lblGoldArea);
			this.xtraScrollableControl1.Controls.Add(this.groupControl1);
			this.xtraScrollableControl1.Controls.Add(this.dateEnd);
			this.xtraScrollableControl1.Controls.Add(this.dateStart);
			this.xtraScrollableControl1.Controls.Add(this.lblEndDate);
			this.xtraScrollableControl1.Controls.Add(this.lblStartDate);
			this.xtraScrollableControl1.Controls.Add(this.btnDown);
			this.xtraScrollableControl1.Controls.Add(this.btnUp);
			this.xtraScrollableControl1.Controls.Add(this.gridControl);
			this.xtraScrollableControl1.Controls.Add(this.treeList1);
			this.xtraScrollableControl1.Controls.Add(this.trackBarUpper);
			this.xtraScrollableControl1.Controls.Add(this.trackBarLower);
			this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
			this.xtraScrollableControl1.Name = "xtraScrollableControl1";
			this.xtraScrollableControl1.Size = new System.Drawing.Size(942, 560);
			this.xtraScrollableControl1.TabIndex = 32;
			// 
			// btnSend
			// 
			this.btnSend.Location = new System.Drawing.Point(3, 38);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(87, 23);
			this.btnSend.TabIndex = 34;
			this.btnSend.Visible = false;
			// 
			// ctrlTimeEnd
			// 
			this.ctrlTimeEnd.Location = new System.Drawing.Point(293, 480);
			this.ctrlTimeEnd.Name = "ctrlTimeEnd";
			this.ctrlTimeEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ctrlTimeEnd.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.ctrlTimeEnd.Size = new System.Drawing.Size(80, 20);
			this.ctrlTimeEnd.TabIndex = 33;
			// 
			// ctrlTimeStart
			// 
			this.ctrlTimeStart.Location = new System.Drawing.Point(293, 456);
			this.ctrlTimeStart.Name = "ctrlTimeStart";
			this.ctrlTimeStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.ctrlTimeStart.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.ctrlTimeStart.Size = new System.Drawing.Size(80, 20);
			this.ctrlTimeStart.TabIndex = 32;
			// 
			// picFreeArea
			// 
			this.picFreeArea.BackColor = System.Drawing.Color.LightCyan;
			this.picFreeArea.Location = new System.Drawing.Point(341, 533);
			this.picFreeArea.Name = "picFreeArea";
			this.picFreeArea.Size = new System.Drawing.Size(16, 16);
			this.picFreeArea.TabIndex = 29;
			this.picFreeArea.TabStop = false;
			// 
			// lblFreeArea
			// 
			this.lblFreeArea.Location = new System.Drawing.Point(365, 534);
			this.lblFreeArea.Name = "lblFreeArea";
			this.lblFreeArea.Size = new System.Drawing.Size(72, 13);
			this.lblFreeArea.TabIndex = 28;
			// 
			// picConflictArea
			// 
			this.picConflictArea.BackColor = System.Drawing.Color.IndianRed;
			this.picConflictArea.Location = new System.Drawing.Point(211, 533);
			this.picConflictArea.Name = "picConflictArea";
			this.picConflictArea.Size = new System.Drawing.Size(16, 16);
			this.picConflictArea.TabIndex = 27;
			this.picConflictArea.TabStop = false;
			// 
			// lblConflictArea
			// 
			this.lblConflictArea.Location = new System.Drawing.Point(235, 534);
			this.lblConflictArea.Name = "lblConflictArea";
			this.lblConflictArea.Size = new System.Drawing.Size(63, 13);
			this.lblConflictArea.TabIndex = 26;
			// 
			// picTentativeArea
			// 
			this.picTentativeArea.BackColor = System.Drawing.Color.LightSteelBlue;
			this.picTentativeArea.Location = new System.Drawing.Point(100, 533);
			this.picTentativeArea.Name = "picTentativeArea";
			this.picTentativeArea.Size = new System.Drawing.Size(16, 16);
			this.picTentativeArea.TabIndex = 25;
			this.picTentativeArea.TabStop = false;
			// 
			// lblTentativeArea
			// 
			this.lblTentativeArea.Location = new System.Drawing.Point(124, 534);
			this.lblTentativeArea.Name = "lblTentativeArea";
			this.lblTentativeArea.Size = new System.Drawing.Size(46, 13);
			this.lblTentativeArea.TabIndex = 24;
			// 
			// picGoldArea
			// 
			this.picGoldArea.BackColor = System.Drawing.Color.RoyalBlue;
			this.picGoldArea.Location = new System.Drawing.Point(17, 533);
			this.picGoldArea.Name = "picGoldArea";
			this.picGoldArea.Size = new System.Drawing.Size(16, 16);
			this.picGoldArea.TabIndex = 23;
			this.picGoldArea.TabStop = false;
			// 
			// lblGoldArea
			// 
			this.lblGoldArea.Location = new System.Drawing.Point(41, 534);
			this.lblGoldArea.Name = "lblGoldArea";
			this.lblGoldArea.Size = new System.Drawing.Size(23, 13);
			this.lblGoldArea.TabIndex = 22;
			// 
			// groupControl1
			// 
			this.groupControl1.Location = new System.Drawing.Point(0, 520);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.ShowCaption = false;
			this.groupControl1.Size = new System.Drawing.Size(942, 2);
			this.groupControl1.TabIndex = 21;
			// 
			// dateEnd
			// 
			this.dateEnd.EditValue = new System.DateTime(2011, 5, 20, 0, 0, 0, 0);
			this.dateEnd.Location = new System.Drawing.Point(177, 480);
			this.dateEnd.Name = "dateEnd";
			this.dateEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.dateEnd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.dateEnd.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dateEnd.Size = new System.Drawing.Size(111, 20);
			this.dateEnd.TabIndex = 17;
			// 
			// dateStart
			// 
			this.dateStart.EditValue = new System.DateTime(2010, 6, 27, 0, 0, 0, 0);
			this.dateStart.Location = new System.Drawing.Point(177, 456);
			this.dateStart.Name = "dateStart";
			this.dateStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.dateStart.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.dateStart.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.dateStart.Size = new System.Drawing.Size(111, 20);
			this.dateStart.TabIndex = 15;
			// 
			// lblEndDate
			// 
			this.lblEndDate.Location = new System.Drawing.Point(93, 482);
			this.lblEndDate.Name = "lblEndDate";
			this.lblEndDate.Size = new System.Drawing.Size(82, 18);
			this.lblEndDate.TabIndex = 20;
			this.lblEndDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblStartDate
			// 
			this.lblStartDate.Location = new System.Drawing.Point(93, 458);
			this.lblStartDate.Name = "lblStartDate";
			this.lblStartDate.Size = new System.Drawing.Size(82, 18);
			this.lblStartDate.TabIndex = 19;
			this.lblStartDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnDown
			// 
			this.btnDown.AllowFocus = false;
			this.btnDown.Location = new System.Drawing.Point(923, 214);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(17, 45);
			this.btnDown.Text = ">";
			superToolTip1.Items.Add(toolTipTitleItem1);
			this.btnDown.SuperTip = superToolTip1;
			this.btnDown.TabIndex = 14;
			// 
			// btnUp
			// 
			this.btnUp.AllowFocus = false;
			this.btnUp.Location = new System.Drawing.Point(177, 214);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(17, 45);
			this.btnUp.Text = "<";
			superToolTip2.Items.Add(toolTipTitleItem2);
			this.btnUp.SuperTip = superToolTip2;
			this.btnUp.TabIndex = 13;
			// 
			// gridControl
			// 
			this.gridControl.Location = new System.Drawing.Point(177, 38);
			this.gridControl.MainView = this.m_grvMain;
			this.gridControl.Name = "gridControl";
			this.gridControl.Size = new System.Drawing.Size(764, 395);
			this.gridControl.TabIndex = 10;
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.m_grvMain});
			// 
			// m_grvMain
			// 
			this.m_grvMain.ActiveFilterEnabled = false;
			this.m_grvMain.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colTime0,
			this.colTime1,
			this.colTime2,
			this.colTime3,
			this.colTime4,
			this.colTime5,
			this.colTime6,
			this.colTime7,
			this.colTime8,
			this.colTime9,
			this.colTime10,
			this.colTime11,
			this.colTime12,
			this.colTime13,
			this.colTime14,
			this.colTime15,
			this.colTime16,
			this.colTime17,
			this.colTime18,
			this.colTime19});
			this.m_grvMain.GridControl = this.gridControl;
			this.m_grvMain.Name = "m_grvMain";
			this.m_grvMain.OptionsCustomization.AllowColumnMoving = false;
			this.m_grvMain.OptionsCustomization.AllowColumnResizing = false;
			this.m_grvMain.OptionsCustomization.AllowFilter = false;
			this.m_grvMain.OptionsCustomization.AllowGroup = false;
			this.m_grvMain.OptionsCustomization.AllowQuickHideColumns = false;
			this.m_grvMain.OptionsCustomization.AllowSort = false;
			this.m_grvMain.OptionsSelection.MultiSelect = true;
			this.m_grvMain.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
			this.m_grvMain.OptionsSelection.UseIndicatorForSelection = false;
			this.m_grvMain.OptionsView.ColumnAutoWidth = false;
			this.m_grvMain.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.m_grvMain.OptionsView.ShowIndicator = false;
			// 
			// colTime0
			// 
			this.colTime0.Caption = "8:00";
			this.colTime0.FieldName = "col0";
			this.colTime0.Name = "col0";
			this.colTime0.Tag = 0;
			this.colTime0.Visible = true;
			this.colTime0.VisibleIndex = 0;
			this.colTime0.Width = 38;
			// 
			// colTime1
			// 
			this.colTime1.Caption = " ";
			this.colTime1.FieldName = "col0";
			this.colTime1.Name = "col1";
			this.colTime1.Tag = 1;
			this.colTime1.Visible = true;
			this.colTime1.VisibleIndex = 1;
			this.colTime1.Width = 33;
			// 
			// colTime2
			// 
			this.colTime2.Caption = "9:00";
			this.colTime2.FieldName = "col2";
			this.colTime2.Name = "col2";
			this.colTime2.Tag = 2;
			this.colTime2.Visible = true;
			this.colTime2.VisibleIndex = 2;
			this.colTime2.Width = 33;
			// 
			// colTime3
			// 
			this.colTime3.Caption = " ";
			this.colTime3.FieldName = "col3";
			this.colTime3.Name = "col3";
			this.colTime3.Tag = 3;
			this.colTime3.Visible = true;
			this.colTime3.VisibleIndex = 3;
			this.colTime3.Width = 33;
			// 
			// colTime4
			// 
			this.colTime4.Caption = "10:00";
			this.colTime4.FieldName = "col4";
			this.colTime4.Name = "col4";
			this.colTime4.Tag = 4;
			this.colTime4.Visible = true;
			this.colTime4.VisibleIndex = 4;
			this.colTime4.Width = 38;
			// 
			// colTime5
			// 
			this.colTime5.Caption = " ";
			this.colTime5.FieldName = "col5";
			this.colTime5.Name = "col5";
			this.colTime5.Tag = 5;
			this.colTime5.Visible = true;
			this.colTime5.VisibleIndex = 5;
			this.colTime5.Width = 33;
			// 
			// colTime6
			// 
			this.colTime6.Caption = "11:00";
			this.colTime6.FieldName = "col6";
			this.colTime6.Name = "col6";
			this.colTime6.Tag = 6;
			this.colTime6.Visible = true;
			this.colTime6.VisibleIndex = 6;
			this.colTime6.Width = 35;
			// 
			// colTime7
			// 
			this.colTime7.Caption = " ";
			this.colTime7.FieldName = "col7";
			this.colTime7.Name = "col7";
			this.colTime7.Tag = 7;
			this.colTime7.Visible = true;
			this.colTime7.VisibleIndex = 7;
			this.colTime7.Width = 33;
			// 
			// colTime8
			// 
			this.colTime8.Caption = "12:00";
			this.colTime8.FieldName = "col8";
			this.colTime8.Name = "col8";
			this.colTime8.Tag = 8;
			this.colTime8.Visible = true;
			this.colTime8.VisibleIndex = 8;
			this.colTime8.Width = 38;
			// 
			// colTime9
			// 
			this.colTime9.Caption = " ";
			this.colTime9.FieldName = "col9";
			this.colTime9.Name = "col9";
			this.colTime9.Tag = 9;
			this.colTime9.Visible = true;
			this.colTime9.VisibleIndex = 9;
			this.colTime9.Width = 31;
			// 
			// colTime10
			// 
			this.colTime10.Caption = "1:00";
			this.colTime10.FieldName = "col10";
			this.colTime10.Name = "col10";
			this.colTime10.Tag = 10;
			this.colTime10.Visible = true;
			this.colTime10.VisibleIndex = 10;
			this.colTime10.Width = 31;
			// 
			// colTime11
			// 
			this.colTime11.Caption = " ";
			this.colTime11.FieldName = "col11";
			this.colTime11.Name = "col11";
			this.colTime11.Tag = 11;
			this.colTime11.Visible = true;
			this.colTime11.VisibleIndex = 11;
			this.colTime11.Width = 31;
			// 
			// colTime12
			// 
			this.colTime12.Caption = "2:00";
			this.colTime12.FieldName = "col12";
			this.colTime12.Name = "col12";
			this.colTime12.Tag = 12;
			this.colTime12.Visible = true;
			this.colTime12.VisibleIndex = 12;
			this.colTime12.Width = 31;
			// 
			// colTime13
			// 
			this.colTime13.Caption = " ";
			this.colTime13.FieldName = "col13";
			this.colTime13.Name = "col13";
			this.colTime13.Tag = 13;
			this.colTime13.Visible = true;
			this.colTime13.VisibleIndex = 13;
			this.colTime13.Width = 31;
			// 
			// colTime14
			// 
			this.colTime14.Caption = "3:00";
			this.colTime14.FieldName = "col15";
			this.colTime14.Name = "col14";
			this.colTime14.Tag = 14;
			this.colTime14.Visible = true;
			this.colTime14.VisibleIndex = 14;
			this.colTime14.Width = 31;
			// 
			// colTime15
			// 
			this.colTime15.Caption = " ";
			this.colTime15.FieldName = "col15";
			this.colTime15.Name = "col15";
			this.colTime15.Tag = 15;
			this.colTime15.Visible = true;
			this.colTime15.VisibleIndex = 15;
			this.colTime15.Width = 31;
			// 
			// colTime16
			// 
			this.colTime16.Caption = "4:00";
			this.colTime16.FieldName = "col16";
			this.colTime16.Name = "col16";
			this.colTime16.Tag = 16;
			this.colTime16.Visible = true;
			this.colTime16.VisibleIndex = 16;
			this.colTime16.Width = 31;
			// 
			// colTime17
			// 
			this.colTime17.Caption = " ";
			this.colTime17.FieldName = "col17";
			this.colTime17.Name = "col17";
			this.colTime17.Tag = 17;
			this.colTime17.Visible = true;
			this.colTime17.VisibleIndex = 17;
			this.colTime17.Width = 31;
			// 
			// colTime18
			// 
			this.colTime18.Caption = "5:00";
			this.colTime18.FieldName = "col18";
			this.colTime18.Name = "col18";
			this.colTime18.Tag = 18;
			this.colTime18.Visible = true;
			this.colTime18.VisibleIndex = 18;
			this.colTime18.Width = 31;
			// 
			// colTime19
			// 
			this.colTime19.Caption = " ";
			this.colTime19.FieldName = "col19";
			this.colTime19.Name = "col19";
			this.colTime19.Tag = 19;
			this.colTime19.Visible = true;
			this.colTime19.VisibleIndex = 19;
			this.colTime19.Width = 31;
			// 
			// trackBarUpper
			// 
			this.trackBarUpper.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(2, 3);
			this.trackBarUpper.Location = new System.Drawing.Point(165, 20);
			this.trackBarUpper.Name = "trackBarUpper";
			this.trackBarUpper.Properties.AllowFocused = false;
			this.trackBarUpper.Properties.Maximum = 20;
			this.trackBarUpper.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarUpper.Properties.UseParentBackground = true;
			this.trackBarUpper.Size = new System.Drawing.Size(784, 45);
			this.trackBarUpper.TabIndex = 11;
			this.trackBarUpper.TabStop = false;
			this.trackBarUpper.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(2, 3);
			// 
			// trackBarLower
			// 
			this.trackBarLower.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(2, 3);
			this.trackBarLower.Location = new System.Drawing.Point(165, 405);
			this.trackBarLower.Name = "trackBarLower";
			this.trackBarLower.Properties.AllowFocused = false;
			this.trackBarLower.Properties.Maximum = 20;
			this.trackBarLower.Properties.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarLower.Size = new System.Drawing.Size(784, 45);
			this.trackBarLower.TabIndex = 12;
			this.trackBarLower.TabStop = false;
			this.trackBarLower.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(2, 3);
			// 
			// CtrlScheduler
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.xtraScrollableControl1);
			this.Name = "CtrlScheduler";
			this.Size = new System.Drawing.Size(942, 560);
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			this.xtraScrollableControl1.ResumeLayout(false);
			this.xtraScrollableControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ctrlTimeEnd.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ctrlTimeStart.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picFreeArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picConflictArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picTentativeArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picGoldArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEnd.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateEnd.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateStart.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateStart.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_grvMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarUpper.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarUpper)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLower.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarLower)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
