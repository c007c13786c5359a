namespace PELDEBEX.Library.BaseSchedulerControl
{
    partial class ctrlViewSelector
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_cmdView = new DevExpress.XtraEditors.DropDownButton();
            this.m_ppMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.m_mnuDay = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuWeek = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuWorkWeek = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuMonth = new DevExpress.XtraBars.BarButtonItem();
            this.m_barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_ppMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // m_cmdView
            // 
            this.m_cmdView.AllowFocus = false;
            this.m_cmdView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmdView.DropDownControl = this.m_ppMenu;
            this.m_cmdView.Location = new System.Drawing.Point(0, 0);
            this.m_cmdView.Name = "m_cmdView";
            this.m_barManager.SetPopupContextMenu(this.m_cmdView, this.m_ppMenu);
            this.m_cmdView.Size = new System.Drawing.Size(140, 37);
            this.m_cmdView.TabIndex = 4;
            this.m_cmdView.Text = "Calendar View";
            // 
            // m_ppMenu
            // 
            this.m_ppMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuDay),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuWeek),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuWorkWeek),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuMonth)});
            this.m_ppMenu.Manager = this.m_barManager;
            this.m_ppMenu.Name = "m_ppMenu";
            // 
            // m_mnuDay
            // 
            this.m_mnuDay.Caption = "Day";
            this.m_mnuDay.Id = 0;
            this.m_mnuDay.LargeImageIndex = 0;
            this.m_mnuDay.Name = "m_mnuDay";
            // 
            // m_mnuWeek
            // 
            this.m_mnuWeek.Caption = "Week";
            this.m_mnuWeek.Id = 1;
            this.m_mnuWeek.LargeImageIndex = 2;
            this.m_mnuWeek.Name = "m_mnuWeek";
            // 
            // m_mnuWorkWeek
            // 
            this.m_mnuWorkWeek.Caption = "Work Week";
            this.m_mnuWorkWeek.Id = 2;
            this.m_mnuWorkWeek.LargeImageIndex = 3;
            this.m_mnuWorkWeek.Name = "m_mnuWorkWeek";
            // 
            // m_mnuMonth
            // 
            this.m_mnuMonth.Caption = "Month";
            this.m_mnuMonth.Id = 3;
            this.m_mnuMonth.LargeImageIndex = 1;
            this.m_mnuMonth.Name = "m_mnuMonth";
            // 
            // m_barManager
            // 
            this.m_barManager.DockControls.Add(this.barDockControlTop);
            this.m_barManager.DockControls.Add(this.barDockControlBottom);
            this.m_barManager.DockControls.Add(this.barDockControlLeft);
            this.m_barManager.DockControls.Add(this.barDockControlRight);
            this.m_barManager.Form = this;
            this.m_barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.m_mnuDay,
            this.m_mnuWeek,
            this.m_mnuWorkWeek,
            this.m_mnuMonth});
            this.m_barManager.MaxItemId = 4;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(140, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 37);
            this.barDockControlBottom.Size = new System.Drawing.Size(140, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 37);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(140, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 37);
            // 
            // ctrlViewSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_cmdView);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ctrlViewSelector";
            this.Size = new System.Drawing.Size(140, 37);
            ((System.ComponentModel.ISupportInitialize)(this.m_ppMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.DropDownButton m_cmdView;
        private DevExpress.XtraBars.BarManager m_barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem m_mnuDay;
        private DevExpress.XtraBars.BarButtonItem m_mnuWeek;
        private DevExpress.XtraBars.BarButtonItem m_mnuWorkWeek;
        private DevExpress.XtraBars.BarButtonItem m_mnuMonth;
        private DevExpress.XtraBars.PopupMenu m_ppMenu;

    }
}
