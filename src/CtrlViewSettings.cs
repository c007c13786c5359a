/*
 * A DevExpress user control for editing calendar view settings: the day view's working hours, the
 * work-week days and the month view's display options. Each editor's change handler copies its
 * value into a matching public field. The constructor sets defaults, fills the time lists and
 * captions, then wires the handlers. Init loads the stored CalendarConfig into both the editors
 * and the fields, and SaveSettings writes only the fields back. Captions reload whenever
 * LanguageService raises its language event, and Dispose removes that subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Schedule;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using PELDEBEX.Client;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	public class CtrlViewSettings : XtraUserControl
	{
		private IContainer components = null;

		/// <summary>
		/// Public settings fields are the values SaveSettings persists; each is kept in step with
		/// its editor by a change handler.
		/// </summary>
		public bool DayShowWorkTimeOnly;

		public TimeSpan DayStartTime;

		public TimeSpan DayEndTime;

		/// <summary>
		/// Rebuilt in place by OnWorkWeekDaysChanged, so it holds either one WeekDaysWorkDay or
		/// nothing when no day is ticked.
		/// </summary>
		public WorkDaysCollection WorkWeekDays;

		public bool MonthShowStartTime;

		public bool MonthShowEndTime;

		public AppointmentStatusDisplayType MonthStatusDisplayType;

		public bool MonthShowWeekend;

		/// <summary>
		/// Has no constructor default, so it stays false until Init or the checkbox sets it.
		/// </summary>
		public bool MonthCompressWeekend;

		private GroupControl m_grpDayView;

		private GroupControl m_grpWorkWeekView;

		private CheckEdit m_chkDayWorkTime;

		private CheckEdit m_chkMonthShowWeekend;

		private CheckEdit m_chkMonthCompressWeekend;

		private GroupControl m_grpMonthView;

		private CheckEdit m_chkMonthShowEndTime;

		private CheckEdit m_chkMonthShowStartTime;

		private CtrlTimeEdit m_cboDayEndTime;

		private CtrlTimeEdit m_cboDayStartTime;

		private LabelControl m_lblStatusDisplay;

		private ComboBoxEdit m_cboMonthViewAppointmentDisplayOption;

		private LabelControl m_lblTo;

		private WeekDaysCheckEdit m_chkBoxWorkWeek;

		public CtrlViewSettings()
		{
			// Defaults are set before the controls exist, so the fields hold usable values even if
			// Init is never called.
			DayShowWorkTimeOnly = true;
			DayStartTime = new TimeSpan(8, 0, 0);
			DayEndTime = new TimeSpan(18, 0, 0);
			MonthShowStartTime = true;
			MonthShowEndTime = true;
			MonthStatusDisplayType = AppointmentStatusDisplayType.Bounds;
			MonthShowWeekend = true;
			// Order matters: InitData needs the controls that InitializeComponent creates.
			// Handlers are wired last, so changes made while loading lists and captions reach no
			// handler and the defaults above survive.
			InitializeComponent();
			InitData();
			RegisterEvents();
		}

		private void InitData()
		{
			m_cboDayStartTime.LoadControls(false);
			m_cboDayEndTime.LoadControls(false);
			WorkWeekDays = new WorkDaysCollection();
			WorkWeekDays.BeginUpdate();
			WorkWeekDays.Clear();
			// Until Init runs or the user edits the days, all seven days count as work days.
			WorkWeekDays.Add(new WeekDaysWorkDay(WeekDays.EveryDay));
			WorkWeekDays.EndUpdate();
			LoadLanguage();
		}

		private void RegisterEvents()
		{
			m_chkDayWorkTime.CheckedChanged += OnDayWorkTimeChanged;
			m_cboDayStartTime.SelectedIndexChanged += OnDayStartTimeChanged;
			m_cboDayEndTime.SelectedIndexChanged += OnDayEndTimeChanged;
			m_chkBoxWorkWeek.WeekDaysChanged += OnWorkWeekDaysChanged;
			m_chkMonthShowStartTime.CheckedChanged += OnShowStartTimeChanged;
			m_chkMonthShowEndTime.CheckedChanged += OnShowEndTimeChanged;
			m_cboMonthViewAppointmentDisplayOption.SelectedIndexChanged += OnStatusDisplayChanged;
			m_chkMonthShowWeekend.CheckedChanged += OnShowWeekendChanged;
			m_chkMonthCompressWeekend.CheckedChanged += OnCompressWeekendChanged;
			LanguageService.LanguageChanged += OnLanguageChanged;
		}

		public bool IsIntervalValid()
		{
			// Reads the editors, not the fields. Equal times pass, so 08:00 to 08:00 gives true,
			// while 18:00 to 08:00 gives false.
			return m_cboDayEndTime.TimeOfDay >= m_cboDayStartTime.TimeOfDay;
		}

		private void OnDayStartTimeChanged(object sender, EventArgs e)
		{
			DayStartTime = m_cboDayStartTime.TimeOfDay;
		}

		private void OnDayEndTimeChanged(object sender, EventArgs e)
		{
			DayEndTime = m_cboDayEndTime.TimeOfDay;
		}

		private void OnWorkWeekDaysChanged(object sender, EventArgs e)
		{
			// BeginUpdate and EndUpdate group the Clear and Add into one update of the collection.
			WorkWeekDays.BeginUpdate();
			WorkWeekDays.Clear();
			// A zero day mask leaves the collection empty rather than adding a work day with no
			// days.
			if (m_chkBoxWorkWeek.WeekDays != 0)
			{
				WorkWeekDays.Add(new WeekDaysWorkDay(m_chkBoxWorkWeek.WeekDays));
			}
			WorkWeekDays.EndUpdate();
		}

		private void OnStatusDisplayChanged(object sender, EventArgs e)
		{
			// The index order 0 Bounds, 1 Time, 2 Never must match the item order added in
			// LoadLanguage and read in Init. Any other index, such as -1 for no selection, leaves
			// the field unchanged.
			if (m_cboMonthViewAppointmentDisplayOption.SelectedIndex == 0)
			{
				MonthStatusDisplayType = AppointmentStatusDisplayType.Bounds;
			}
			else if (m_cboMonthViewAppointmentDisplayOption.SelectedIndex == 1)
			{
				MonthStatusDisplayType = AppointmentStatusDisplayType.Time;
			}
			else if (m_cboMonthViewAppointmentDisplayOption.SelectedIndex == 2)
			{
				MonthStatusDisplayType = AppointmentStatusDisplayType.Never;
			}
		}

		private void OnShowEndTimeChanged(object sender, EventArgs e)
		{
			MonthShowEndTime = m_chkMonthShowEndTime.Checked;
		}

		private void OnShowStartTimeChanged(object sender, EventArgs e)
		{
			MonthShowStartTime = m_chkMonthShowStartTime.Checked;
		}

		private void OnCompressWeekendChanged(object sender, EventArgs e)
		{
			MonthCompressWeekend = m_chkMonthCompressWeekend.Checked;
		}

		private void OnShowWeekendChanged(object sender, EventArgs e)
		{
			MonthShowWeekend = m_chkMonthShowWeekend.Checked;
			// Compressing weekends only applies when weekends are shown. Disabling the checkbox
			// keeps its value in MonthCompressWeekend.
			m_chkMonthCompressWeekend.Enabled = m_chkMonthShowWeekend.Checked;
		}

		private void OnDayWorkTimeChanged(object sender, EventArgs e)
		{
			// Unchecking disables the time editors but keeps their times and the DayStartTime and
			// DayEndTime fields.
			m_cboDayStartTime.Enabled = m_chkDayWorkTime.Checked;
			m_cboDayEndTime.Enabled = m_chkDayWorkTime.Checked;
			DayShowWorkTimeOnly = m_chkDayWorkTime.Checked;
		}

		/// <summary>
		/// Control values and the public fields are set from the stored config. SaveSettings reads
		/// those fields, not the controls.
		/// </summary>
		public void Init()
		{
			CalendarConfig calendarConfig = CalendarConfig.InstanceOf();
			m_chkDayWorkTime.Checked = calendarConfig.DayShowWorkTimeOnly;
			m_cboDayStartTime.TimeOfDay = calendarConfig.DayStartTime;
			m_cboDayEndTime.TimeOfDay = calendarConfig.DayEndTime;
			// Setting Checked raises CheckedChanged only on a real change, so if the box was
			// already unchecked the handler would not disable the editors. This does it
			// explicitly.
			if (!m_chkDayWorkTime.Checked)
			{
				m_cboDayStartTime.Enabled = false;
				m_cboDayEndTime.Enabled = false;
			}
			// The stored work days are reduced to a day mask for the editor.
			m_chkBoxWorkWeek.WeekDays = calendarConfig.WorkWeekDays.GetWeekDays();
			m_chkMonthShowWeekend.Checked = calendarConfig.MonthShowWeekend;
			m_chkMonthCompressWeekend.Checked = calendarConfig.MonthCompressWeekend;
			// Set directly for the same reason as the day-time editors: the show-weekend handler
			// may not fire.
			m_chkMonthCompressWeekend.Enabled = m_chkMonthShowWeekend.Checked;
			m_chkMonthShowStartTime.Checked = calendarConfig.MonthShowStartTime;
			m_chkMonthShowEndTime.Checked = calendarConfig.MonthShowEndTime;
			// Any stored value other than Bounds or Time selects index 2.
			AppointmentStatusDisplayType monthStatusDisplayType = calendarConfig.MonthStatusDisplayType;
			if (monthStatusDisplayType == AppointmentStatusDisplayType.Bounds)
			{
				m_cboMonthViewAppointmentDisplayOption.SelectedIndex = 0;
			}
			else if (monthStatusDisplayType == AppointmentStatusDisplayType.Time)
			{
				m_cboMonthViewAppointmentDisplayOption.SelectedIndex = 1;
			}
			else
			{
				m_cboMonthViewAppointmentDisplayOption.SelectedIndex = 2;
			}
			// The handlers fire only when a control's value changes, so the fields are also taken
			// straight from the stored settings.
			DayShowWorkTimeOnly = calendarConfig.DayShowWorkTimeOnly;
			DayStartTime = calendarConfig.DayStartTime;
			DayEndTime = calendarConfig.DayEndTime;
			// The handler is called directly so WorkWeekDays is rebuilt from the day mask just
			// loaded, even if the editor raised no change event.
			OnWorkWeekDaysChanged(this, EventArgs.Empty);
			MonthShowWeekend = calendarConfig.MonthShowWeekend;
			MonthCompressWeekend = calendarConfig.MonthCompressWeekend;
			MonthShowStartTime = calendarConfig.MonthShowStartTime;
			MonthShowEndTime = calendarConfig.MonthShowEndTime;
			MonthStatusDisplayType = monthStatusDisplayType;
		}

		internal void SaveSettings()
		{
			// Only the fields are read here, so values typed into editors whose handlers have not
			// run are not saved.
			CalendarConfig calendarConfig = CalendarConfig.InstanceOf();
			calendarConfig.DayShowWorkTimeOnly = DayShowWorkTimeOnly;
			calendarConfig.DayStartTime = DayStartTime;
			calendarConfig.DayEndTime = DayEndTime;
			calendarConfig.WorkWeekDays = WorkWeekDays;
			calendarConfig.MonthShowWeekend = MonthShowWeekend;
			calendarConfig.MonthCompressWeekend = MonthCompressWeekend;
			calendarConfig.MonthShowStartTime = MonthShowStartTime;
			calendarConfig.MonthShowEndTime = MonthShowEndTime;
			calendarConfig.MonthStatusDisplayType = MonthStatusDisplayType;
			// Persists the configuration after every field has been assigned.
			calendarConfig.SaveConfig();
		}

		private void OnLanguageChanged(object sender, string language)
		{
			// The event may arrive on another thread. BeginInvoke queues LoadLanguage on the
			// control's UI thread without waiting for it.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(LoadLanguage));
			}
			else
			{
				LoadLanguage();
			}
		}

		private void LoadLanguage()
		{
			m_lblTo.Text = LanguageService.GetString(3940);
			m_lblStatusDisplay.Text = LanguageService.GetString(3974);
			m_grpDayView.Text = LanguageService.GetString(4066);
			m_grpWorkWeekView.Text = LanguageService.GetString(4152);
			m_grpMonthView.Text = LanguageService.GetString(4248);
			m_chkDayWorkTime.Properties.Caption = LanguageService.GetString(4338);
			m_chkMonthCompressWeekend.Properties.Caption = LanguageService.GetString(4442);
			m_chkMonthShowWeekend.Properties.Caption = LanguageService.GetString(4552);
			m_chkMonthShowStartTime.Properties.Caption = LanguageService.GetString(4654);
			m_chkMonthShowEndTime.Properties.Caption = LanguageService.GetString(4752);
			// Items are cleared before re-adding so each language change keeps exactly three
			// entries in the order the status handler expects; the chosen entry stays chosen.
			int selectedIndex = m_cboMonthViewAppointmentDisplayOption.SelectedIndex;
			m_cboMonthViewAppointmentDisplayOption.Properties.Items.Clear();
			m_cboMonthViewAppointmentDisplayOption.Properties.Items.AddRange(new object[]
			{
				LanguageService.GetString(4846),
				LanguageService.GetString(4954),
				LanguageService.GetString(5058)
			});
			m_cboMonthViewAppointmentDisplayOption.SelectedIndex = selectedIndex;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// LanguageService's event is static, so without this it would keep the control
				// reachable and call LoadLanguage on a disposed control.
				LanguageService.LanguageChanged -= OnLanguageChanged;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: three groups stacked at y 10, 90 and 190. The Vietnamese captions set
		/// here are replaced by LoadLanguage during construction. The three combo items follow the
		/// same index order the status handler uses.
		/// </summary>
		private void InitializeComponent()
		{
			m_grpDayView = new GroupControl();
			m_lblTo = new LabelControl();
			m_cboDayEndTime = new CtrlTimeEdit();
			m_cboDayStartTime = new CtrlTimeEdit();
			m_chkDayWorkTime = new CheckEdit();
			m_grpWorkWeekView = new GroupControl();
			m_chkBoxWorkWeek = new WeekDaysCheckEdit();
			m_chkMonthCompressWeekend = new CheckEdit();
			m_chkMonthShowWeekend = new CheckEdit();
			m_grpMonthView = new GroupControl();
			m_lblStatusDisplay = new LabelControl();
			m_chkMonthShowEndTime = new CheckEdit();
			m_chkMonthShowStartTime = new CheckEdit();
			m_cboMonthViewAppointmentDisplayOption = new ComboBoxEdit();
			((ISupportInitialize)m_grpDayView).BeginInit();
			m_grpDayView.SuspendLayout();
			((ISupportInitialize)m_cboDayEndTime.Properties).BeginInit();
			((ISupportInitialize)m_cboDayStartTime.Properties).BeginInit();
			((ISupportInitialize)m_chkDayWorkTime.Properties).BeginInit();
			((ISupportInitialize)m_grpWorkWeekView).BeginInit();
			m_grpWorkWeekView.SuspendLayout();
			((ISupportInitialize)m_chkBoxWorkWeek).BeginInit();
			((ISupportInitialize)m_chkMonthCompressWeekend.Properties).BeginInit();
			((ISupportInitialize)m_chkMonthShowWeekend.Properties).BeginInit();
			((ISupportInitialize)m_grpMonthView).BeginInit();
			m_grpMonthView.SuspendLayout();
			((ISupportInitialize)m_chkMonthShowEndTime.Properties).BeginInit();
			((ISupportInitialize)m_chkMonthShowStartTime.Properties).BeginInit();
			((ISupportInitialize)m_cboMonthViewAppointmentDisplayOption.Properties).BeginInit();
			SuspendLayout();
			m_grpDayView.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			m_grpDayView.Controls.Add(m_lblTo);
			m_grpDayView.Controls.Add(m_cboDayEndTime);
			m_grpDayView.Controls.Add(m_cboDayStartTime);
			m_grpDayView.Controls.Add(m_chkDayWorkTime);
			m_grpDayView.Location = new Point(10, 10);
			m_grpDayView.Name = "m_grpDayView";
			m_grpDayView.Size = new Size(400, 70);
			m_grpDayView.TabIndex = 0;
			m_grpDayView.Text = "Ngày làm việc khi xem theo ngày";
			m_lblTo.Location = new Point(265, 38);
			m_lblTo.Name = "m_lblTo";
			m_lblTo.Size = new Size(12, 13);
			m_lblTo.TabIndex = 5;
			m_lblTo.Text = "Đến";
			m_cboDayEndTime.Location = new Point(297, 35);
			m_cboDayEndTime.Name = "m_cboDayEndTime";
			m_cboDayEndTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
			{
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
			});
			m_cboDayEndTime.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			m_cboDayEndTime.Size = new Size(85, 20);
			m_cboDayEndTime.TabIndex = 4;
			m_cboDayEndTime.TimeOfDay = TimeSpan.Parse("00:00:00");
			m_cboDayStartTime.Location = new Point(157, 35);
			m_cboDayStartTime.Name = "m_cboDayStartTime";
			m_cboDayStartTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
			{
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
			});
			m_cboDayStartTime.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			m_cboDayStartTime.Size = new Size(85, 20);
			m_cboDayStartTime.TabIndex = 3;
			m_cboDayStartTime.TimeOfDay = TimeSpan.Parse("00:00:00");
			m_chkDayWorkTime.Location = new Point(11, 35);
			m_chkDayWorkTime.Name = "m_chkDayWorkTime";
			m_chkDayWorkTime.Properties.Caption = "Chỉ hiển thị ngày làm việc";
			m_chkDayWorkTime.Size = new Size(140, 19);
			m_chkDayWorkTime.TabIndex = 0;
			m_grpWorkWeekView.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			m_grpWorkWeekView.Controls.Add(m_chkBoxWorkWeek);
			m_grpWorkWeekView.Location = new Point(10, 90);
			m_grpWorkWeekView.Name = "m_grpWorkWeekView";
			m_grpWorkWeekView.Size = new Size(400, 90);
			m_grpWorkWeekView.TabIndex = 1;
			m_grpWorkWeekView.Text = "Tuần làm việc khi xem theo tuần";
			m_chkBoxWorkWeek.Appearance.BackColor = Color.Transparent;
			m_chkBoxWorkWeek.Appearance.Options.UseBackColor = true;
			m_chkBoxWorkWeek.Location = new Point(10, 32);
			m_chkBoxWorkWeek.Name = "m_chkBoxWorkWeek";
			m_chkBoxWorkWeek.Size = new Size(372, 47);
			m_chkBoxWorkWeek.TabIndex = 5;
			m_chkMonthCompressWeekend.Location = new Point(183, 35);
			m_chkMonthCompressWeekend.Name = "m_chkMonthCompressWeekend";
			m_chkMonthCompressWeekend.Properties.Caption = "Nén kích thước ngày nghỉ cuối tuần";
			m_chkMonthCompressWeekend.Size = new Size(185, 19);
			m_chkMonthCompressWeekend.TabIndex = 1;
			m_chkMonthShowWeekend.Location = new Point(11, 35);
			m_chkMonthShowWeekend.Name = "m_chkMonthShowWeekend";
			m_chkMonthShowWeekend.Properties.Caption = "Hiển thị ngày nghỉ cuối tuần";
			m_chkMonthShowWeekend.Size = new Size(158, 19);
			m_chkMonthShowWeekend.TabIndex = 0;
			m_grpMonthView.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			m_grpMonthView.Controls.Add(m_cboMonthViewAppointmentDisplayOption);
			m_grpMonthView.Controls.Add(m_chkMonthCompressWeekend);
			m_grpMonthView.Controls.Add(m_lblStatusDisplay);
			m_grpMonthView.Controls.Add(m_chkMonthShowEndTime);
			m_grpMonthView.Controls.Add(m_chkMonthShowWeekend);
			m_grpMonthView.Controls.Add(m_chkMonthShowStartTime);
			m_grpMonthView.Location = new Point(10, 190);
			m_grpMonthView.Name = "m_grpMonthView";
			m_grpMonthView.Size = new Size(397, 130);
			m_grpMonthView.TabIndex = 3;
			m_grpMonthView.Text = "Lịch tháng";
			m_lblStatusDisplay.Location = new Point(13, 97);
			m_lblStatusDisplay.Name = "m_lblStatusDisplay";
			m_lblStatusDisplay.Size = new Size(139, 13);
			m_lblStatusDisplay.TabIndex = 3;
			m_lblStatusDisplay.Text = "Hiển thị trạng thái lịch hẹn:";
			m_chkMonthShowEndTime.Location = new Point(183, 62);
			m_chkMonthShowEndTime.Name = "m_chkMonthShowEndTime";
			m_chkMonthShowEndTime.Properties.Caption = "Hiển thị giờ kết thúc";
			m_chkMonthShowEndTime.Size = new Size(106, 19);
			m_chkMonthShowEndTime.TabIndex = 1;
			m_chkMonthShowStartTime.Location = new Point(11, 62);
			m_chkMonthShowStartTime.Name = "m_chkMonthShowStartTime";
			m_chkMonthShowStartTime.Properties.Caption = "Hiển thị giờ bắt đầu";
			m_chkMonthShowStartTime.Size = new Size(158, 19);
			m_chkMonthShowStartTime.TabIndex = 0;
			m_cboMonthViewAppointmentDisplayOption.Location = new Point(183, 94);
			m_cboMonthViewAppointmentDisplayOption.Name = "m_cboMonthViewAppointmentDisplayOption";
			m_cboMonthViewAppointmentDisplayOption.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
			{
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
			});
			object[] items = new object[3]
			{
				"Hiển thị theo tình trạng lịch hẹn",
				"Hiển thị theo chủ đề/phòng họp lịch hẹn",
				"Không hiển thị trạng thái lịch hẹn"
			};
			m_cboMonthViewAppointmentDisplayOption.Properties.Items.AddRange(items);
			m_cboMonthViewAppointmentDisplayOption.Size = new Size(100, 20);
			m_cboMonthViewAppointmentDisplayOption.TabIndex = 2;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(m_grpMonthView);
			base.Controls.Add(m_grpWorkWeekView);
			base.Controls.Add(m_grpDayView);
			base.Name = "CtrlViewSettings";
			base.Size = new Size(420, 330);
			((ISupportInitialize)m_grpDayView).EndInit();
			m_grpDayView.ResumeLayout(false);
			m_grpDayView.PerformLayout();
			((ISupportInitialize)m_cboDayEndTime.Properties).EndInit();
			((ISupportInitialize)m_cboDayStartTime.Properties).EndInit();
			((ISupportInitialize)m_chkDayWorkTime.Properties).EndInit();
			((ISupportInitialize)m_grpWorkWeekView).EndInit();
			m_grpWorkWeekView.ResumeLayout(false);
			((ISupportInitialize)m_chkBoxWorkWeek).EndInit();
			((ISupportInitialize)m_chkMonthCompressWeekend.Properties).EndInit();
			((ISupportInitialize)m_chkMonthShowWeekend.Properties).EndInit();
			((ISupportInitialize)m_grpMonthView).EndInit();
			m_grpMonthView.ResumeLayout(false);
			m_grpMonthView.PerformLayout();
			((ISupportInitialize)m_chkMonthShowEndTime.Properties).EndInit();
			((ISupportInitialize)m_chkMonthShowStartTime.Properties).EndInit();
			((ISupportInitialize)m_cboMonthViewAppointmentDisplayOption.Properties).EndInit();
			ResumeLayout(false);
		}
	}
}
