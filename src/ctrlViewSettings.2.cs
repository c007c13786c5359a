/*
 * A settings panel for the scheduler's day, work-week, week and month views that copies the stored
 * calendar configuration into its editors and back again. The constructor builds the editors,
 * fills the two time lists and a default every-day work-week collection, and only then hooks the
 * change handlers, so none of that setup touches the public fields. Init copies the configuration
 * singleton into the editors. Each change handler then copies its editor into the matching public
 * field, and Init also copies several fields straight from the editors. SaveToConfig writes the
 * public fields, not the editors, back to the singleton. Until Init runs, the fields hold their
 * declared defaults.
 */
using System;
using System.ComponentModel;

using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraEditors;
using System.Windows.Forms;
namespace PELDEBEX.Library.BaseSchedulerControl
{
    /// <summary>
    /// Summary description for ctrlViewSettings.
    /// </summary>
    public class ctrlViewSettings : XtraUserControl
    {
        GroupControl m_grpDayView;
        GroupControl m_grpWorkWeekView;
        CheckEdit m_chkShowWorkTimeOnly;

        GroupControl m_grpMonthView;
        CheckEdit m_chkShowWeekend;
        CheckEdit m_chkCompressWeekend;
        GroupControl m_grpWeekView;
        CheckEdit m_chkShowEndTime;
        CheckEdit m_chkShowStartTime;
        ctrlTimeEdit m_ctrlTimeEnd;
        ctrlTimeEdit m_ctrlTimeStart;

        /// <summary>
        /// The public fields mirror the editors and are what SaveToConfig writes. Their initial
        /// values stand until Init or a handler overwrites them. For example, DayStartTime stays
        /// 8:00 even though the designer sets the start editor to 00:00, because that happens
        /// before any handler is hooked.
        /// </summary>
        public bool DayShowWorkTimeOnly = true;
        public TimeSpan DayStartTime = new TimeSpan(8, 0, 0);
        public TimeSpan DayEndTime = new TimeSpan(18, 0, 0);
        /// <summary>
        /// Null at declaration, but the constructor replaces it through InitControls with a
        /// collection holding one every-day entry. The week-day handler edits this same object in
        /// place rather than replacing it.
        /// </summary>
        public WorkDaysCollection WorkWeekDays = null;
        public bool WeekShowStartTime = true;
        public bool WeekShowEndTime = true;
        public AppointmentStatusDisplayType WeekStatusDisplayType = AppointmentStatusDisplayType.Bounds;
        public bool MonthShowWeekend = true;
        public bool MonthCompressWeekend = false;
        private LabelControl m_lblShowStatus;
        private ComboBoxEdit m_cmbAppointmentStatus;
        private LabelControl labelControl1;
        private WeekDaysCheckEdit m_chkWeekDays;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ctrlViewSettings()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            InitControls();
            InitEvents();
        }

        /// <summary>
        /// Each handler copies one editor's state into its public field. None of them writes to the
        /// configuration, so edits stay local until SaveToConfig.
        /// </summary>
        void InitEvents()
        {
            m_chkShowWorkTimeOnly.CheckedChanged += new EventHandler(m_chkShowWorkTimeOnly_CheckedChanged);
            m_ctrlTimeStart.SelectedIndexChanged += new EventHandler(m_ctrlTimeStart_SelectedIndexChanged);
            m_ctrlTimeEnd.SelectedIndexChanged += new EventHandler(m_ctrlTimeEnd_SelectedIndexChanged);
            m_chkWeekDays.WeekDaysChanged += new EventHandler(m_chkWeekDays_WeekDaysChanged);
            m_chkShowStartTime.CheckedChanged += new EventHandler(m_chkShowStartTime_CheckedChanged);
            m_chkShowEndTime.CheckedChanged += new EventHandler(m_chkShowEndTime_CheckedChanged);
            m_cmbAppointmentStatus.SelectedIndexChanged += new EventHandler(m_cmbAppointmentStatus_SelectedIndexChanged);
            m_chkShowWeekend.CheckedChanged += new EventHandler(m_chkShoeWeekend_CheckedChanged);
            m_chkCompressWeekend.CheckedChanged += new EventHandler(m_chkCompressWeekend_CheckedChanged);
        }

        #region "Events"
        private void m_ctrlTimeStart_SelectedIndexChanged(object sender, EventArgs e)
        {
            DayStartTime = m_ctrlTimeStart.TimeOfDay;
        }

        private void m_ctrlTimeEnd_SelectedIndexChanged(object sender, EventArgs e)
        {
            DayEndTime = m_ctrlTimeEnd.TimeOfDay;
        }

        /// <summary>
        /// Rebuilds the work-day collection inside BeginUpdate/EndUpdate, so listeners see a single
        /// change. It is cleared and then given one WeekDaysWorkDay that holds every checked day as
        /// one flags value. For example, checking Monday and Friday yields one entry with both
        /// flags. With no day checked, the collection is left empty.
        /// </summary>
        private void m_chkWeekDays_WeekDaysChanged(object sender, EventArgs e)
        {
            WorkDaysCollection workDays = this.WorkWeekDays;
            workDays.BeginUpdate();
            workDays.Clear();
            if (this.m_chkWeekDays.WeekDays != DevExpress.XtraScheduler.WeekDays.None)
                workDays.Add(new WeekDaysWorkDay(m_chkWeekDays.WeekDays));
            workDays.EndUpdate();
        }

        private void m_cmbAppointmentStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The indexes follow the order of the combo items set in InitializeComponent: 0
            // Bounds, 1 Time, 2 Never. Any other index, such as -1 with nothing selected, leaves
            // WeekStatusDisplayType unchanged.
            if (m_cmbAppointmentStatus.SelectedIndex == 0)
                WeekStatusDisplayType = AppointmentStatusDisplayType.Bounds;
            else if (m_cmbAppointmentStatus.SelectedIndex == 1)
                WeekStatusDisplayType = AppointmentStatusDisplayType.Time;
            else if (m_cmbAppointmentStatus.SelectedIndex == 2)
                WeekStatusDisplayType = AppointmentStatusDisplayType.Never;
        }

        private void m_chkShowEndTime_CheckedChanged(object sender, EventArgs e)
        {
            WeekShowEndTime = m_chkShowEndTime.Checked;
        }

        private void m_chkShowStartTime_CheckedChanged(object sender, EventArgs e)
        {
            WeekShowStartTime = m_chkShowStartTime.Checked;
        }

        private void m_chkCompressWeekend_CheckedChanged(object sender, EventArgs e)
        {
            MonthCompressWeekend = m_chkCompressWeekend.Checked;
        }

        /// <summary>
        /// Besides storing the flag, this makes the compress option editable only while weekend
        /// days are shown. The compress box's own checked state and MonthCompressWeekend stay as
        /// they were.
        /// </summary>
        private void m_chkShoeWeekend_CheckedChanged(object sender, EventArgs e)
        {
            MonthShowWeekend = m_chkShowWeekend.Checked;
            m_chkCompressWeekend.Enabled = m_chkShowWeekend.Checked;
        }

        /// <summary>
        /// The start and end editors are usable only while work-time-only is checked. Disabling
        /// them keeps their times, and DayStartTime and DayEndTime keep their values.
        /// </summary>
        void m_chkShowWorkTimeOnly_CheckedChanged(object sender, EventArgs e)
        {
            m_ctrlTimeStart.Enabled = m_chkShowWorkTimeOnly.Checked;
            m_ctrlTimeEnd.Enabled = m_chkShowWorkTimeOnly.Checked;
            DayShowWorkTimeOnly = m_chkShowWorkTimeOnly.Checked;
        }
        #endregion

        /// <summary>
        /// Runs before InitEvents, so loading the time lists and building the default collection
        /// raises none of the handlers.
        /// </summary>
        void InitControls()
        {
            m_ctrlTimeStart.LoadControls(false);
            m_ctrlTimeEnd.LoadControls(false);

            WorkWeekDays = new WorkDaysCollection();
            WorkWeekDays.BeginUpdate();
            WorkWeekDays.Clear();
            WorkWeekDays.Add(new WeekDaysWorkDay(DevExpress.XtraScheduler.WeekDays.EveryDay));
            WorkWeekDays.EndUpdate();
        }

        /// <summary>
        /// Loads the stored configuration into the controls; the field values follow because each
        /// control change raises its handler, so events must be hooked first. A control already
        /// holding the stored value raises nothing, so the fields are also taken from the controls.
        /// </summary>
        public void Init()
        {
            m_chkShowWorkTimeOnly.Checked = PELDEBEX.Client.Config.CalendarConfig.instanceOf().DayShowWorkTimeOnly;
            m_ctrlTimeStart.TimeOfDay = PELDEBEX.Client.Config.CalendarConfig.instanceOf().DayStartTime;
            m_ctrlTimeEnd.TimeOfDay = PELDEBEX.Client.Config.CalendarConfig.instanceOf().DayEndTime;

            // The designer leaves this box unchecked. A stored false therefore raises no
            // CheckedChanged, and the handler that disables the time editors never runs, so they
            // are disabled here instead.
            if (!m_chkShowWorkTimeOnly.Checked)
            {
                m_ctrlTimeStart.Enabled = false;
                m_ctrlTimeEnd.Enabled = false;
            }

            // Converts the stored collection to a flags value for the editor. If that value
            // differs from the editor's current one, WeekDaysChanged rebuilds WorkWeekDays from
            // it.
            WorkDaysCollection workDays = PELDEBEX.Client.Config.CalendarConfig.instanceOf().WorkWeekDays;
            m_chkWeekDays.WeekDays = workDays.GetWeekDays();
            m_chkShowStartTime.Checked = PELDEBEX.Client.Config.CalendarConfig.instanceOf().WeekShowStartTime;
            m_chkShowEndTime.Checked = PELDEBEX.Client.Config.CalendarConfig.instanceOf().WeekShowEndTime;

            // Any status other than Bounds or Time selects index 2, the Never item.
            AppointmentStatusDisplayType appStatus = PELDEBEX.Client.Config.CalendarConfig.instanceOf().WeekStatusDisplayType;
            if (appStatus == AppointmentStatusDisplayType.Bounds)
                m_cmbAppointmentStatus.SelectedIndex = 0;
            else if (appStatus == AppointmentStatusDisplayType.Time)
                m_cmbAppointmentStatus.SelectedIndex = 1;
            else
                m_cmbAppointmentStatus.SelectedIndex = 2;

            m_chkShowWeekend.Checked = PELDEBEX.Client.Config.CalendarConfig.instanceOf().MonthShowWeekend;
            m_chkCompressWeekend.Checked = PELDEBEX.Client.Config.CalendarConfig.instanceOf().MonthCompressWeekend;
            // Set directly for the same reason as the time editors: assigning an unchanged Checked
            // value raises no handler.
            m_chkCompressWeekend.Enabled = m_chkShowWeekend.Checked;
            DayShowWorkTimeOnly = m_chkShowWorkTimeOnly.Checked;
            DayStartTime = m_ctrlTimeStart.TimeOfDay;
            DayEndTime = m_ctrlTimeEnd.TimeOfDay;
            WeekShowStartTime = m_chkShowStartTime.Checked;
            WeekShowEndTime = m_chkShowEndTime.Checked;
            MonthShowWeekend = m_chkShowWeekend.Checked;
        }

        /// <summary>
        /// Copies the public fields, not the editors, to the configuration singleton and then calls
        /// SaveConfig. WorkWeekDays is assigned by reference, so afterwards the configuration holds
        /// this control's collection object, and later week-day edits change that object too.
        /// </summary>
        internal void SaveToConfig()
        {
            PELDEBEX.Client.Config.CalendarConfig.instanceOf().DayShowWorkTimeOnly = this.DayShowWorkTimeOnly;
            PELDEBEX.Client.Config.CalendarConfig.instanceOf().DayStartTime = this.DayStartTime;
            PELDEBEX.Client.Config.CalendarConfig.instanceOf().DayEndTime = this.DayEndTime;

            PELDEBEX.Client.Config.CalendarConfig.instanceOf().WorkWeekDays = this.WorkWeekDays;
            PELDEBEX.Client.Config.CalendarConfig.instanceOf().WeekShowStartTime = this.WeekShowStartTime;
            PELDEBEX.Client.Config.CalendarConfig.instanceOf().WeekShowEndTime = this.WeekShowEndTime;
            PELDEBEX.Client.Config.CalendarConfig.instanceOf().WeekStatusDisplayType = this.WeekStatusDisplayType;

            PELDEBEX.Client.Config.CalendarConfig.instanceOf().MonthShowWeekend = this.MonthShowWeekend;
            PELDEBEX.Client.Config.CalendarConfig.instanceOf().MonthCompressWeekend = this.MonthCompressWeekend;

            PELDEBEX.Client.Config.CalendarConfig.instanceOf().SaveConfig();
        }
		
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out four group boxes stacked vertically: Day View at the top, then Work Week and
        /// Week, with Month View at the bottom. The order of the combo items added here defines the
        /// index mapping used for appointment status.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_grpDayView = new DevExpress.XtraEditors.GroupControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.m_chkShowWorkTimeOnly = new DevExpress.XtraEditors.CheckEdit();
            this.m_grpWorkWeekView = new DevExpress.XtraEditors.GroupControl();
            this.m_grpMonthView = new DevExpress.XtraEditors.GroupControl();
            this.m_chkCompressWeekend = new DevExpress.XtraEditors.CheckEdit();
            this.m_chkShowWeekend = new DevExpress.XtraEditors.CheckEdit();
            this.m_grpWeekView = new DevExpress.XtraEditors.GroupControl();
            this.m_lblShowStatus = new DevExpress.XtraEditors.LabelControl();
            this.m_cmbAppointmentStatus = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_chkShowEndTime = new DevExpress.XtraEditors.CheckEdit();
            this.m_chkShowStartTime = new DevExpress.XtraEditors.CheckEdit();
            this.m_ctrlTimeEnd = new PELDEBEX.Library.BaseSchedulerControl.ctrlTimeEdit();
            this.m_ctrlTimeStart = new PELDEBEX.Library.BaseSchedulerControl.ctrlTimeEdit();
            this.m_chkWeekDays = new DevExpress.XtraScheduler.UI.WeekDaysCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grpDayView)).BeginInit();
            this.m_grpDayView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkShowWorkTimeOnly.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grpWorkWeekView)).BeginInit();
            this.m_grpWorkWeekView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_grpMonthView)).BeginInit();
            this.m_grpMonthView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkCompressWeekend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkShowWeekend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grpWeekView)).BeginInit();
            this.m_grpWeekView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_cmbAppointmentStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkShowEndTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkShowStartTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlTimeEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlTimeStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkWeekDays)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grpDayView
            // 
            this.m_grpDayView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_grpDayView.Controls.Add(this.labelControl1);
            this.m_grpDayView.Controls.Add(this.m_ctrlTimeEnd);
            this.m_grpDayView.Controls.Add(this.m_ctrlTimeStart);
            this.m_grpDayView.Controls.Add(this.m_chkShowWorkTimeOnly);
            this.m_grpDayView.Location = new System.Drawing.Point(7, 14);
            this.m_grpDayView.Name = "m_grpDayView";
            this.m_grpDayView.Size = new System.Drawing.Size(411, 69);
            this.m_grpDayView.TabIndex = 0;
            this.m_grpDayView.Text = "Day View";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(244, 41);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(12, 13);
            this.labelControl1.TabIndex = 5;
            this.labelControl1.Text = "To";
            // 
            // m_chkShowWorkTimeOnly
            // 
            this.m_chkShowWorkTimeOnly.Location = new System.Drawing.Point(11, 38);
            this.m_chkShowWorkTimeOnly.Name = "m_chkShowWorkTimeOnly";
            this.m_chkShowWorkTimeOnly.Properties.Caption = "Show Work Time Only";
            this.m_chkShowWorkTimeOnly.Size = new System.Drawing.Size(140, 19);
            this.m_chkShowWorkTimeOnly.TabIndex = 0;
            // 
            // m_grpWorkWeekView
            // 
            this.m_grpWorkWeekView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_grpWorkWeekView.Controls.Add(this.m_chkWeekDays);
            this.m_grpWorkWeekView.Location = new System.Drawing.Point(7, 98);
            this.m_grpWorkWeekView.Name = "m_grpWorkWeekView";
            this.m_grpWorkWeekView.Size = new System.Drawing.Size(411, 104);
            this.m_grpWorkWeekView.TabIndex = 1;
            this.m_grpWorkWeekView.Text = "Work Week View";
            // 
            // m_grpMonthView
            // 
            this.m_grpMonthView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_grpMonthView.Controls.Add(this.m_chkCompressWeekend);
            this.m_grpMonthView.Controls.Add(this.m_chkShowWeekend);
            this.m_grpMonthView.Location = new System.Drawing.Point(7, 338);
            this.m_grpMonthView.Name = "m_grpMonthView";
            this.m_grpMonthView.Size = new System.Drawing.Size(412, 69);
            this.m_grpMonthView.TabIndex = 2;
            this.m_grpMonthView.Text = "Month View";
            // 
            // m_chkCompressWeekend
            // 
            this.m_chkCompressWeekend.Location = new System.Drawing.Point(183, 39);
            this.m_chkCompressWeekend.Name = "m_chkCompressWeekend";
            this.m_chkCompressWeekend.Properties.Caption = "Compress Weekend Days";
            this.m_chkCompressWeekend.Size = new System.Drawing.Size(185, 19);
            this.m_chkCompressWeekend.TabIndex = 1;
            // 
            // m_chkShowWeekend
            // 
            this.m_chkShowWeekend.Location = new System.Drawing.Point(11, 39);
            this.m_chkShowWeekend.Name = "m_chkShowWeekend";
            this.m_chkShowWeekend.Properties.Caption = "Show Weekend Days";
            this.m_chkShowWeekend.Size = new System.Drawing.Size(158, 19);
            this.m_chkShowWeekend.TabIndex = 0;
            // 
            // m_grpWeekView
            // 
            this.m_grpWeekView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_grpWeekView.Controls.Add(this.m_lblShowStatus);
            this.m_grpWeekView.Controls.Add(this.m_cmbAppointmentStatus);
            this.m_grpWeekView.Controls.Add(this.m_chkShowEndTime);
            this.m_grpWeekView.Controls.Add(this.m_chkShowStartTime);
            this.m_grpWeekView.Location = new System.Drawing.Point(7, 218);
            this.m_grpWeekView.Name = "m_grpWeekView";
            this.m_grpWeekView.Size = new System.Drawing.Size(412, 104);
            this.m_grpWeekView.TabIndex = 3;
            this.m_grpWeekView.Text = "Week View";
            // 
            // m_lblShowStatus
            // 
            this.m_lblShowStatus.Location = new System.Drawing.Point(13, 74);
            this.m_lblShowStatus.Name = "m_lblShowStatus";
            this.m_lblShowStatus.Size = new System.Drawing.Size(139, 13);
            this.m_lblShowStatus.TabIndex = 3;
            this.m_lblShowStatus.Text = "Show Appointment Status by";
            // 
            // m_cmbAppointmentStatus
            // 
            this.m_cmbAppointmentStatus.Location = new System.Drawing.Point(185, 67);
            this.m_cmbAppointmentStatus.Name = "m_cmbAppointmentStatus";
            this.m_cmbAppointmentStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_cmbAppointmentStatus.Properties.Items.AddRange(new object[] {
            "Bounds",
            "Time",
            "Never"});
            this.m_cmbAppointmentStatus.Size = new System.Drawing.Size(100, 20);
            this.m_cmbAppointmentStatus.TabIndex = 2;
            // 
            // m_chkShowEndTime
            // 
            this.m_chkShowEndTime.Location = new System.Drawing.Point(183, 37);
            this.m_chkShowEndTime.Name = "m_chkShowEndTime";
            this.m_chkShowEndTime.Properties.Caption = "Show End Time";
            this.m_chkShowEndTime.Size = new System.Drawing.Size(106, 19);
            this.m_chkShowEndTime.TabIndex = 1;
            // 
            // m_chkShowStartTime
            // 
            this.m_chkShowStartTime.Location = new System.Drawing.Point(11, 37);
            this.m_chkShowStartTime.Name = "m_chkShowStartTime";
            this.m_chkShowStartTime.Properties.Caption = "Show Start Time";
            this.m_chkShowStartTime.Size = new System.Drawing.Size(158, 19);
            this.m_chkShowStartTime.TabIndex = 0;
            // 
            // m_ctrlTimeEnd
            // 
            this.m_ctrlTimeEnd.Location = new System.Drawing.Point(276, 38);
            this.m_ctrlTimeEnd.Name = "m_ctrlTimeEnd";
            this.m_ctrlTimeEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_ctrlTimeEnd.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.m_ctrlTimeEnd.Size = new System.Drawing.Size(75, 20);
            this.m_ctrlTimeEnd.TabIndex = 4;
            this.m_ctrlTimeEnd.TimeOfDay = System.TimeSpan.Parse("00:00:00");
            // 
            // m_ctrlTimeStart
            // 
            this.m_ctrlTimeStart.Location = new System.Drawing.Point(157, 38);
            this.m_ctrlTimeStart.Name = "m_ctrlTimeStart";
            this.m_ctrlTimeStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_ctrlTimeStart.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.m_ctrlTimeStart.Size = new System.Drawing.Size(75, 20);
            this.m_ctrlTimeStart.TabIndex = 3;
            this.m_ctrlTimeStart.TimeOfDay = System.TimeSpan.Parse("00:00:00");
            // 
            // m_chkWeekDays
            // 
            this.m_chkWeekDays.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_chkWeekDays.Appearance.Options.UseBackColor = true;
            this.m_chkWeekDays.Location = new System.Drawing.Point(13, 38);
            this.m_chkWeekDays.Name = "m_chkWeekDays";
            this.m_chkWeekDays.Size = new System.Drawing.Size(363, 60);
            this.m_chkWeekDays.TabIndex = 5;
            // 
            // ctrlViewSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grpWeekView);
            this.Controls.Add(this.m_grpMonthView);
            this.Controls.Add(this.m_grpWorkWeekView);
            this.Controls.Add(this.m_grpDayView);
            this.Name = "ctrlViewSettings";
            this.Size = new System.Drawing.Size(434, 425);
            ((System.ComponentModel.ISupportInitialize)(this.m_grpDayView)).EndInit();
            this.m_grpDayView.ResumeLayout(false);
            this.m_grpDayView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkShowWorkTimeOnly.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grpWorkWeekView)).EndInit();
            this.m_grpWorkWeekView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_grpMonthView)).EndInit();
            this.m_grpMonthView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_chkCompressWeekend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkShowWeekend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grpWeekView)).EndInit();
            this.m_grpWeekView.ResumeLayout(false);
            this.m_grpWeekView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_cmbAppointmentStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkShowEndTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkShowStartTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlTimeEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlTimeStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkWeekDays)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
