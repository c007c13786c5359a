namespace PELDEBEX.Library.BaseSchedulerControl
{
    partial class ctrlScheduler
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PELDEBEX.Client.Language.LanguageService.OnLanguageChanged -= new PELDEBEX.Client.Language.LanguageChangedDlg(LanguageService_OnLanguageChanged);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlScheduler));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            this.m_lstAttendees = new DevExpress.XtraTreeList.TreeList();
            this.m_colNames = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.m_pnlMappings = new DevExpress.XtraEditors.XtraScrollableControl();
            this.m_cmdSend = new DevExpress.XtraEditors.SimpleButton();
            this.m_ctrlTimeEnd = new ctrlTimeEdit();
            this.m_ctrlTimeStart = new ctrlTimeEdit();
            this.m_imgNoInfo = new System.Windows.Forms.PictureBox();
            this.m_lblNoInfo = new DevExpress.XtraEditors.LabelControl();
            this.m_imgOOO = new System.Windows.Forms.PictureBox();
            this.m_lblOutOfOffice = new DevExpress.XtraEditors.LabelControl();
            this.m_imgTentative = new System.Windows.Forms.PictureBox();
            this.m_lblTentative = new DevExpress.XtraEditors.LabelControl();
            this.m_imgBusy = new System.Windows.Forms.PictureBox();
            this.m_lblBusy = new DevExpress.XtraEditors.LabelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.m_dtEnd = new DevExpress.XtraEditors.DateEdit();
            this.m_dtStart = new DevExpress.XtraEditors.DateEdit();
            this.m_lblEnd = new System.Windows.Forms.Label();
            this.m_lblStart = new System.Windows.Forms.Label();
            this.m_cmdNextDay = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdPrevDay = new DevExpress.XtraEditors.SimpleButton();
            this.m_grdDayView = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_colHour8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour830 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour9 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour930 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour10 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour1030 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour11 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour1130 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour1230 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour13 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour1330 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour14 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour1430 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour15 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour1530 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour16 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour1630 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour17 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colHour1730 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_trcUpperBar = new DevExpress.XtraEditors.RangeTrackBarControl();
            this.m_trcLowerBar = new DevExpress.XtraEditors.RangeTrackBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_lstAttendees)).BeginInit();
            this.m_pnlMappings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlTimeEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlTimeStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgNoInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgOOO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgTentative)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgBusy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dtEnd.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dtEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dtStart.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dtStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grdDayView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_trcUpperBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_trcUpperBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_trcLowerBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_trcLowerBar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lstAttendees
            // 
            this.m_lstAttendees.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.m_colNames});
            this.m_lstAttendees.Location = new System.Drawing.Point(2, 71);
            this.m_lstAttendees.Name = "m_lstAttendees";
            this.m_lstAttendees.OptionsView.ShowIndicator = false;
            this.m_lstAttendees.OptionsView.ShowRoot = false;
            this.m_lstAttendees.Size = new System.Drawing.Size(174, 362);
            this.m_lstAttendees.TabIndex = 0;
            // 
            // m_colNames
            // 
            this.m_colNames.Caption = "Attendees";
            this.m_colNames.FieldName = "m_colNames";
            this.m_colNames.Name = "m_colNames";
            this.m_colNames.OptionsColumn.AllowEdit = false;
            this.m_colNames.OptionsColumn.AllowFocus = false;
            this.m_colNames.OptionsColumn.AllowSize = false;
            this.m_colNames.OptionsColumn.AllowSort = false;
            this.m_colNames.OptionsColumn.ReadOnly = true;
            this.m_colNames.Visible = true;
            this.m_colNames.VisibleIndex = 0;
            // 
            // m_pnlMappings
            // 
            this.m_pnlMappings.AutoScroll = false;
            this.m_pnlMappings.Controls.Add(this.m_cmdSend);
            this.m_pnlMappings.Controls.Add(this.m_ctrlTimeEnd);
            this.m_pnlMappings.Controls.Add(this.m_ctrlTimeStart);
            this.m_pnlMappings.Controls.Add(this.m_imgNoInfo);
            this.m_pnlMappings.Controls.Add(this.m_lblNoInfo);
            this.m_pnlMappings.Controls.Add(this.m_imgOOO);
            this.m_pnlMappings.Controls.Add(this.m_lblOutOfOffice);
            this.m_pnlMappings.Controls.Add(this.m_imgTentative);
            this.m_pnlMappings.Controls.Add(this.m_lblTentative);
            this.m_pnlMappings.Controls.Add(this.m_imgBusy);
            this.m_pnlMappings.Controls.Add(this.m_lblBusy);
            this.m_pnlMappings.Controls.Add(this.groupControl1);
            this.m_pnlMappings.Controls.Add(this.m_dtEnd);
            this.m_pnlMappings.Controls.Add(this.m_dtStart);
            this.m_pnlMappings.Controls.Add(this.m_lblEnd);
            this.m_pnlMappings.Controls.Add(this.m_lblStart);
            this.m_pnlMappings.Controls.Add(this.m_cmdNextDay);
            this.m_pnlMappings.Controls.Add(this.m_cmdPrevDay);
            this.m_pnlMappings.Controls.Add(this.m_grdDayView);
            this.m_pnlMappings.Controls.Add(this.m_lstAttendees);
            this.m_pnlMappings.Controls.Add(this.m_trcUpperBar);
            this.m_pnlMappings.Controls.Add(this.m_trcLowerBar);
            this.m_pnlMappings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlMappings.Location = new System.Drawing.Point(0, 0);
            this.m_pnlMappings.Name = "m_pnlMappings";
            this.m_pnlMappings.Size = new System.Drawing.Size(942, 560);
            this.m_pnlMappings.TabIndex = 32;
            // 
            // m_cmdSend
            // 
            this.m_cmdSend.Image = ((System.Drawing.Image)(resources.GetObject("m_cmdSend.Image")));
            this.m_cmdSend.Location = new System.Drawing.Point(3, 38);
            this.m_cmdSend.Name = "m_cmdSend";
            this.m_cmdSend.Size = new System.Drawing.Size(87, 23);
            this.m_cmdSend.TabIndex = 34;
            this.m_cmdSend.Text = "Send";
            this.m_cmdSend.Visible = false;
            // 
            // m_ctrlTimeEnd
            // 
            this.m_ctrlTimeEnd.Location = new System.Drawing.Point(293, 480);
            this.m_ctrlTimeEnd.Name = "m_ctrlTimeEnd";
            this.m_ctrlTimeEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_ctrlTimeEnd.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.m_ctrlTimeEnd.Size = new System.Drawing.Size(80, 20);
            this.m_ctrlTimeEnd.TabIndex = 33;
            this.m_ctrlTimeEnd.TimeOfDay = System.TimeSpan.Parse("00:00:00");
            // 
            // m_ctrlTimeStart
            // 
            this.m_ctrlTimeStart.Location = new System.Drawing.Point(293, 456);
            this.m_ctrlTimeStart.Name = "m_ctrlTimeStart";
            this.m_ctrlTimeStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_ctrlTimeStart.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.m_ctrlTimeStart.Size = new System.Drawing.Size(80, 20);
            this.m_ctrlTimeStart.TabIndex = 32;
            this.m_ctrlTimeStart.TimeOfDay = System.TimeSpan.Parse("00:00:00");
            // 
            // m_imgNoInfo
            // 
            this.m_imgNoInfo.BackColor = System.Drawing.Color.LightCyan;
            this.m_imgNoInfo.Location = new System.Drawing.Point(341, 533);
            this.m_imgNoInfo.Name = "m_imgNoInfo";
            this.m_imgNoInfo.Size = new System.Drawing.Size(16, 16);
            this.m_imgNoInfo.TabIndex = 29;
            this.m_imgNoInfo.TabStop = false;
            // 
            // m_lblNoInfo
            // 
            this.m_lblNoInfo.Location = new System.Drawing.Point(365, 534);
            this.m_lblNoInfo.Name = "m_lblNoInfo";
            this.m_lblNoInfo.Size = new System.Drawing.Size(72, 13);
            this.m_lblNoInfo.TabIndex = 28;
            this.m_lblNoInfo.Text = "No Information";
            // 
            // m_imgOOO
            // 
            this.m_imgOOO.BackColor = System.Drawing.Color.IndianRed;
            this.m_imgOOO.Location = new System.Drawing.Point(211, 533);
            this.m_imgOOO.Name = "m_imgOOO";
            this.m_imgOOO.Size = new System.Drawing.Size(16, 16);
            this.m_imgOOO.TabIndex = 27;
            this.m_imgOOO.TabStop = false;
            // 
            // m_lblOutOfOffice
            // 
            this.m_lblOutOfOffice.Location = new System.Drawing.Point(235, 534);
            this.m_lblOutOfOffice.Name = "m_lblOutOfOffice";
            this.m_lblOutOfOffice.Size = new System.Drawing.Size(63, 13);
            this.m_lblOutOfOffice.TabIndex = 26;
            this.m_lblOutOfOffice.Text = "Out of Office";
            // 
            // m_imgTentative
            // 
            this.m_imgTentative.BackColor = System.Drawing.Color.LightSteelBlue;
            this.m_imgTentative.Location = new System.Drawing.Point(100, 533);
            this.m_imgTentative.Name = "m_imgTentative";
            this.m_imgTentative.Size = new System.Drawing.Size(16, 16);
            this.m_imgTentative.TabIndex = 25;
            this.m_imgTentative.TabStop = false;
            // 
            // m_lblTentative
            // 
            this.m_lblTentative.Location = new System.Drawing.Point(124, 534);
            this.m_lblTentative.Name = "m_lblTentative";
            this.m_lblTentative.Size = new System.Drawing.Size(46, 13);
            this.m_lblTentative.TabIndex = 24;
            this.m_lblTentative.Text = "Tentative";
            // 
            // m_imgBusy
            // 
            this.m_imgBusy.BackColor = System.Drawing.Color.RoyalBlue;
            this.m_imgBusy.Location = new System.Drawing.Point(17, 533);
            this.m_imgBusy.Name = "m_imgBusy";
            this.m_imgBusy.Size = new System.Drawing.Size(16, 16);
            this.m_imgBusy.TabIndex = 23;
            this.m_imgBusy.TabStop = false;
            // 
            // m_lblBusy
            // 
            this.m_lblBusy.Location = new System.Drawing.Point(41, 534);
            this.m_lblBusy.Name = "m_lblBusy";
            this.m_lblBusy.Size = new System.Drawing.Size(23, 13);
            this.m_lblBusy.TabIndex = 22;
            this.m_lblBusy.Text = "Busy";
            // 
            // groupControl1
            // 
            this.groupControl1.Location = new System.Drawing.Point(0, 520);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.ShowCaption = false;
            this.groupControl1.Size = new System.Drawing.Size(942, 2);
            this.groupControl1.TabIndex = 21;
            // 
            // m_dtEnd
            // 
            this.m_dtEnd.EditValue = new System.DateTime(2011, 5, 20, 0, 0, 0, 0);
            this.m_dtEnd.Location = new System.Drawing.Point(177, 480);
            this.m_dtEnd.Name = "m_dtEnd";
            this.m_dtEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_dtEnd.Properties.DisplayFormat.FormatString = "ddd, dd/MM/yyyy";
            this.m_dtEnd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.m_dtEnd.Properties.Mask.EditMask = "ddd, dd/MM/yyyy";
            this.m_dtEnd.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_dtEnd.Size = new System.Drawing.Size(111, 20);
            this.m_dtEnd.TabIndex = 17;
            // 
            // m_dtStart
            // 
            this.m_dtStart.EditValue = new System.DateTime(2010, 6, 27, 0, 0, 0, 0);
            this.m_dtStart.Location = new System.Drawing.Point(177, 456);
            this.m_dtStart.Name = "m_dtStart";
            this.m_dtStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_dtStart.Properties.DisplayFormat.FormatString = "ddd, dd/MM/yyyy";
            this.m_dtStart.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.m_dtStart.Properties.Mask.EditMask = "ddd, dd/MM/yyyy";
            this.m_dtStart.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_dtStart.Size = new System.Drawing.Size(111, 20);
            this.m_dtStart.TabIndex = 15;
            // 
            // m_lblEnd
            // 
            this.m_lblEnd.Location = new System.Drawing.Point(93, 482);
            this.m_lblEnd.Name = "m_lblEnd";
            this.m_lblEnd.Size = new System.Drawing.Size(82, 18);
            this.m_lblEnd.TabIndex = 20;
            this.m_lblEnd.Text = "End time:";
            this.m_lblEnd.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // m_lblStart
            // 
            this.m_lblStart.Location = new System.Drawing.Point(93, 458);
            this.m_lblStart.Name = "m_lblStart";
            this.m_lblStart.Size = new System.Drawing.Size(82, 18);
            this.m_lblStart.TabIndex = 19;
            this.m_lblStart.Text = "Start time:";
            this.m_lblStart.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // m_cmdNextDay
            // 
            this.m_cmdNextDay.AllowFocus = false;
            this.m_cmdNextDay.Location = new System.Drawing.Point(923, 214);
            this.m_cmdNextDay.Name = "m_cmdNextDay";
            this.m_cmdNextDay.Size = new System.Drawing.Size(17, 45);
            toolTipTitleItem1.Text = "Tomorrow";
            superToolTip1.Items.Add(toolTipTitleItem1);
            this.m_cmdNextDay.SuperTip = superToolTip1;
            this.m_cmdNextDay.TabIndex = 14;
            this.m_cmdNextDay.Text = ">";
            // 
            // m_cmdPrevDay
            // 
            this.m_cmdPrevDay.AllowFocus = false;
            this.m_cmdPrevDay.Location = new System.Drawing.Point(177, 214);
            this.m_cmdPrevDay.Name = "m_cmdPrevDay";
            this.m_cmdPrevDay.Size = new System.Drawing.Size(17, 45);
            toolTipTitleItem2.Text = "Yesterday";
            superToolTip2.Items.Add(toolTipTitleItem2);
            this.m_cmdPrevDay.SuperTip = superToolTip2;
            this.m_cmdPrevDay.TabIndex = 13;
            this.m_cmdPrevDay.Text = "<";
            // 
            // m_grdDayView
            // 
            this.m_grdDayView.Location = new System.Drawing.Point(177, 38);
            this.m_grdDayView.MainView = this.gridView1;
            this.m_grdDayView.Name = "m_grdDayView";
            this.m_grdDayView.Size = new System.Drawing.Size(764, 395);
            this.m_grdDayView.TabIndex = 10;
            this.m_grdDayView.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.ActiveFilterEnabled = false;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_colHour8,
            this.m_colHour830,
            this.m_colHour9,
            this.m_colHour930,
            this.m_colHour10,
            this.m_colHour1030,
            this.m_colHour11,
            this.m_colHour1130,
            this.m_colHour12,
            this.m_colHour1230,
            this.m_colHour13,
            this.m_colHour1330,
            this.m_colHour14,
            this.m_colHour1430,
            this.m_colHour15,
            this.m_colHour1530,
            this.m_colHour16,
            this.m_colHour1630,
            this.m_colHour17,
            this.m_colHour1730});
            this.gridView1.GridControl = this.m_grdDayView;
            this.gridView1.GroupPanelText = "               May 16, 2011";
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowColumnResizing = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.OptionsSelection.UseIndicatorForSelection = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView1.OptionsView.ShowIndicator = false;
            // 
            // m_colHour8
            // 
            this.m_colHour8.Caption = "8:00";
            this.m_colHour8.FieldName = "m_colHour8";
            this.m_colHour8.Name = "m_colHour8";
            this.m_colHour8.Tag = 0;
            this.m_colHour8.Visible = true;
            this.m_colHour8.VisibleIndex = 0;
            this.m_colHour8.Width = 38;
            // 
            // m_colHour830
            // 
            this.m_colHour830.Caption = " ";
            this.m_colHour830.FieldName = "m_colHour8";
            this.m_colHour830.Name = "m_colHour830";
            this.m_colHour830.Tag = 1;
            this.m_colHour830.Visible = true;
            this.m_colHour830.VisibleIndex = 1;
            this.m_colHour830.Width = 33;
            // 
            // m_colHour9
            // 
            this.m_colHour9.Caption = "9:00";
            this.m_colHour9.FieldName = "m_colHour9";
            this.m_colHour9.Name = "m_colHour9";
            this.m_colHour9.Tag = 2;
            this.m_colHour9.Visible = true;
            this.m_colHour9.VisibleIndex = 2;
            this.m_colHour9.Width = 33;
            // 
            // m_colHour930
            // 
            this.m_colHour930.Caption = " ";
            this.m_colHour930.FieldName = "m_colHour930";
            this.m_colHour930.Name = "m_colHour930";
            this.m_colHour930.Tag = 3;
            this.m_colHour930.Visible = true;
            this.m_colHour930.VisibleIndex = 3;
            this.m_colHour930.Width = 33;
            // 
            // m_colHour10
            // 
            this.m_colHour10.Caption = "10:00";
            this.m_colHour10.FieldName = "m_colHour10";
            this.m_colHour10.Name = "m_colHour10";
            this.m_colHour10.Tag = 4;
            this.m_colHour10.Visible = true;
            this.m_colHour10.VisibleIndex = 4;
            this.m_colHour10.Width = 38;
            // 
            // m_colHour1030
            // 
            this.m_colHour1030.Caption = " ";
            this.m_colHour1030.FieldName = "m_colHour1030";
            this.m_colHour1030.Name = "m_colHour1030";
            this.m_colHour1030.Tag = 5;
            this.m_colHour1030.Visible = true;
            this.m_colHour1030.VisibleIndex = 5;
            this.m_colHour1030.Width = 33;
            // 
            // m_colHour11
            // 
            this.m_colHour11.Caption = "11:00";
            this.m_colHour11.FieldName = "m_colHour11";
            this.m_colHour11.Name = "m_colHour11";
            this.m_colHour11.Tag = 6;
            this.m_colHour11.Visible = true;
            this.m_colHour11.VisibleIndex = 6;
            this.m_colHour11.Width = 35;
            // 
            // m_colHour1130
            // 
            this.m_colHour1130.Caption = " ";
            this.m_colHour1130.FieldName = "m_colHour1130";
            this.m_colHour1130.Name = "m_colHour1130";
            this.m_colHour1130.Tag = 7;
            this.m_colHour1130.Visible = true;
            this.m_colHour1130.VisibleIndex = 7;
            this.m_colHour1130.Width = 33;
            // 
            // m_colHour12
            // 
            this.m_colHour12.Caption = "12:00";
            this.m_colHour12.FieldName = "m_colHour12";
            this.m_colHour12.Name = "m_colHour12";
            this.m_colHour12.Tag = 8;
            this.m_colHour12.Visible = true;
            this.m_colHour12.VisibleIndex = 8;
            this.m_colHour12.Width = 38;
            // 
            // m_colHour1230
            // 
            this.m_colHour1230.Caption = " ";
            this.m_colHour1230.FieldName = "m_colHour1230";
            this.m_colHour1230.Name = "m_colHour1230";
            this.m_colHour1230.Tag = 9;
            this.m_colHour1230.Visible = true;
            this.m_colHour1230.VisibleIndex = 9;
            this.m_colHour1230.Width = 31;
            // 
            // m_colHour13
            // 
            this.m_colHour13.Caption = "1:00";
            this.m_colHour13.FieldName = "m_colHour13";
            this.m_colHour13.Name = "m_colHour13";
            this.m_colHour13.Tag = 10;
            this.m_colHour13.Visible = true;
            this.m_colHour13.VisibleIndex = 10;
            this.m_colHour13.Width = 31;
            // 
            // m_colHour1330
            // 
            this.m_colHour1330.Caption = " ";
            this.m_colHour1330.FieldName = "m_colHour1330";
            this.m_colHour1330.Name = "m_colHour1330";
            this.m_colHour1330.Tag = 11;
            this.m_colHour1330.Visible = true;
            this.m_colHour1330.VisibleIndex = 11;
            this.m_colHour1330.Width = 31;
            // 
            // m_colHour14
            // 
            this.m_colHour14.Caption = "2:00";
            this.m_colHour14.FieldName = "m_colHour14";
            this.m_colHour14.Name = "m_colHour14";
            this.m_colHour14.Tag = 12;
            this.m_colHour14.Visible = true;
            this.m_colHour14.VisibleIndex = 12;
            this.m_colHour14.Width = 31;
            // 
            // m_colHour1430
            // 
            this.m_colHour1430.Caption = " ";
            this.m_colHour1430.FieldName = "m_colHour1430";
            this.m_colHour1430.Name = "m_colHour1430";
            this.m_colHour1430.Tag = 13;
            this.m_colHour1430.Visible = true;
            this.m_colHour1430.VisibleIndex = 13;
            this.m_colHour1430.Width = 31;
            // 
            // m_colHour15
            // 
            this.m_colHour15.Caption = "3:00";
            this.m_colHour15.FieldName = "m_colHour1530";
            this.m_colHour15.Name = "m_colHour15";
            this.m_colHour15.Tag = 14;
            this.m_colHour15.Visible = true;
            this.m_colHour15.VisibleIndex = 14;
            this.m_colHour15.Width = 31;
            // 
            // m_colHour1530
            // 
            this.m_colHour1530.Caption = " ";
            this.m_colHour1530.FieldName = "m_colHour1530";
            this.m_colHour1530.Name = "m_colHour1530";
            this.m_colHour1530.Tag = 15;
            this.m_colHour1530.Visible = true;
            this.m_colHour1530.VisibleIndex = 15;
            this.m_colHour1530.Width = 31;
            // 
            // m_colHour16
            // 
            this.m_colHour16.Caption = "4:00";
            this.m_colHour16.FieldName = "m_colHour16";
            this.m_colHour16.Name = "m_colHour16";
            this.m_colHour16.Tag = 16;
            this.m_colHour16.Visible = true;
            this.m_colHour16.VisibleIndex = 16;
            this.m_colHour16.Width = 31;
            // 
            // m_colHour1630
            // 
            this.m_colHour1630.Caption = " ";
            this.m_colHour1630.FieldName = "m_colHour1630";
            this.m_colHour1630.Name = "m_colHour1630";
            this.m_colHour1630.Tag = 17;
            this.m_colHour1630.Visible = true;
            this.m_colHour1630.VisibleIndex = 17;
            this.m_colHour1630.Width = 31;
            // 
            // m_colHour17
            // 
            this.m_colHour17.Caption = "5:00";
            this.m_colHour17.FieldName = "m_colHour17";
            this.m_colHour17.Name = "m_colHour17";
            this.m_colHour17.Tag = 18;
            this.m_colHour17.Visible = true;
            this.m_colHour17.VisibleIndex = 18;
            this.m_colHour17.Width = 31;
            // 
            // m_colHour1730
            // 
            this.m_colHour1730.Caption = " ";
            this.m_colHour1730.FieldName = "m_colHour1730";
            this.m_colHour1730.Name = "m_colHour1730";
            this.m_colHour1730.Tag = 19;
            this.m_colHour1730.Visible = true;
            this.m_colHour1730.VisibleIndex = 19;
            this.m_colHour1730.Width = 31;
            // 
            // m_trcUpperBar
            // 
            this.m_trcUpperBar.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(2, 3);
            this.m_trcUpperBar.Location = new System.Drawing.Point(165, 20);
            this.m_trcUpperBar.Name = "m_trcUpperBar";
            this.m_trcUpperBar.Properties.AllowFocused = false;
            this.m_trcUpperBar.Properties.Maximum = 20;
            this.m_trcUpperBar.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            this.m_trcUpperBar.Properties.UseParentBackground = true;
            this.m_trcUpperBar.Size = new System.Drawing.Size(784, 45);
            this.m_trcUpperBar.TabIndex = 11;
            this.m_trcUpperBar.TabStop = false;
            this.m_trcUpperBar.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(2, 3);
            // 
            // m_trcLowerBar
            // 
            this.m_trcLowerBar.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(2, 3);
            this.m_trcLowerBar.Location = new System.Drawing.Point(165, 405);
            this.m_trcLowerBar.Name = "m_trcLowerBar";
            this.m_trcLowerBar.Properties.AllowFocused = false;
            this.m_trcLowerBar.Properties.Maximum = 20;
            this.m_trcLowerBar.Properties.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.m_trcLowerBar.Size = new System.Drawing.Size(784, 45);
            this.m_trcLowerBar.TabIndex = 12;
            this.m_trcLowerBar.TabStop = false;
            this.m_trcLowerBar.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(2, 3);
            // 
            // ctrlScheduler
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pnlMappings);
            this.Name = "ctrlScheduler";
            this.Size = new System.Drawing.Size(942, 560);
            ((System.ComponentModel.ISupportInitialize)(this.m_lstAttendees)).EndInit();
            this.m_pnlMappings.ResumeLayout(false);
            this.m_pnlMappings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlTimeEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ctrlTimeStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgNoInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgOOO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgTentative)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgBusy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dtEnd.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dtEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dtStart.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dtStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grdDayView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_trcUpperBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_trcUpperBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_trcLowerBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_trcLowerBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList m_lstAttendees;
        private DevExpress.XtraEditors.XtraScrollableControl m_pnlMappings;
        private DevExpress.XtraEditors.SimpleButton m_cmdNextDay;
        private DevExpress.XtraEditors.SimpleButton m_cmdPrevDay;
        private DevExpress.XtraEditors.RangeTrackBarControl m_trcUpperBar;
        private DevExpress.XtraEditors.RangeTrackBarControl m_trcLowerBar;
        private DevExpress.XtraGrid.GridControl m_grdDayView;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour8;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour830;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour9;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour930;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour10;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour1030;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour11;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour1130;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour12;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour1230;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour13;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour1330;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour14;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour1430;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour15;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour1530;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour16;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour1630;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour17;
        private DevExpress.XtraGrid.Columns.GridColumn m_colHour1730;
        private DevExpress.XtraEditors.DateEdit m_dtEnd;
        private DevExpress.XtraEditors.DateEdit m_dtStart;
        private System.Windows.Forms.Label m_lblEnd;
        private System.Windows.Forms.Label m_lblStart;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl m_lblBusy;
        private System.Windows.Forms.PictureBox m_imgNoInfo;
        private DevExpress.XtraEditors.LabelControl m_lblNoInfo;
        private System.Windows.Forms.PictureBox m_imgOOO;
        private DevExpress.XtraEditors.LabelControl m_lblOutOfOffice;
        private System.Windows.Forms.PictureBox m_imgTentative;
        private DevExpress.XtraEditors.LabelControl m_lblTentative;
        private System.Windows.Forms.PictureBox m_imgBusy;
        private ctrlTimeEdit m_ctrlTimeEnd;
        private ctrlTimeEdit m_ctrlTimeStart;
        private DevExpress.XtraTreeList.Columns.TreeListColumn m_colNames;
        private DevExpress.XtraEditors.SimpleButton m_cmdSend;
    }
}
