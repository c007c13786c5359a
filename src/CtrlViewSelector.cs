/*
 * Provides a drop-down button for choosing the scheduler view (day, work week, week or month) from
 * a popup menu of four bar items. The button's text and icon copy those of the chosen item, and
 * the selection is kept in `_viewType`. A click on a menu item updates the button and then calls
 * `OnViewChanged`, while setting `ViewType` in code updates the button without calling it.
 * Captions come from `LanguageService` and are reloaded whenever that service reports a language
 * change.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using System;
using System.ComponentModel;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    public class CtrlViewSelector : XtraUserControl
    {
        /// <summary>
        /// A public delegate field, not an event, so a plain assignment replaces any handler
        /// already stored. It is called only after a menu click, never when `ViewType` is set in
        /// code.
        /// </summary>
        public EventHandler OnViewChanged = null;
        /// <summary>
        /// Starts as Day, so after construction the button shows the Day caption and icon instead
        /// of the designer text "주간".
        /// </summary>
        private SchedulerViewType _viewType = SchedulerViewType.Day;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.DropDownButton ddbCurrentView;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarButtonItem bbiDay;
        private DevExpress.XtraBars.BarButtonItem bbiWorkWeek;
        private DevExpress.XtraBars.BarButtonItem bbiWeek;
        private DevExpress.XtraBars.BarButtonItem bbiMonth;
        private PopupMenu popupMenu1;

        /// <summary>
        /// 기본생성자
        /// </summary>
        public CtrlViewSelector()
        {
            InitializeComponent();

            // InitControls must run after InitializeComponent has created the bar items and before
            // anything reads their image indexes; InitEvents follows so that clicks are wired only
            // to finished items.
            this.InitControls();
            this.InitEvents();
        }

        /// <summary>
        /// Control 을 초기화 합니다.
        /// </summary>
        public void InitControls()
        {
            // The bar items and the drop-down button share one image list, so an item's ImageIndex
            // can be copied straight to the button by the ViewType setter.
            this.barManager1.Images = Control32IconList.ImageList;
            this.barManager1.LargeImages = Control32IconList.ImageList;
            this.bbiDay.ImageIndex = Control32IconList.DayView;
            this.bbiMonth.ImageIndex = Control32IconList.MonthView;
            this.bbiWeek.ImageIndex = Control32IconList.WeekView;
            this.bbiWorkWeek.ImageIndex = Control32IconList.WorkWeekView;
            this.ddbCurrentView.ImageList = Control32IconList.ImageList;
            // Runs last because it calls the ViewType setter, which copies the captions and image
            // indexes set above onto the button.
            this.InitLanguage();
        }
        //---------------------------------------------------------------------
        // Public

        /// <summary>
        /// DayText 일을 설정하거나 없다.
        /// </summary>
        public string DayText
        {
            // Only changes the menu item; the button text follows on the next ViewType assignment.
            // A later language change overwrites this caption with the localized string.
            set { this.bbiDay.Caption = value; }
        }

        /// <summary>
        /// WeekText 주간을 설정하거나 없다.
        /// </summary>
        public string WeekText
        {
            set { this.bbiWeek.Caption = value; }
        }

        /// <summary>
        /// WorkWeekText 근무주간을 설정하거나 없다.
        /// </summary>
        public string WorkWeekText
        {
            set { this.bbiWorkWeek.Caption = value; }
        }

        /// <summary>
        /// MonthText 월을 설정하거나 없다.
        /// </summary>
        public string MonthText
        {
            set { this.bbiMonth.Caption = value; }
        }
        /// <summary>
        /// Control 의 대한 이벤트를 초기화 한다.
        /// </summary>
        public void InitEvents()
        {
            this.bbiDay.ItemClick += new ItemClickEventHandler(this.viewButton_ItemClick);
            this.bbiMonth.ItemClick += new ItemClickEventHandler(this.viewButton_ItemClick);
            this.bbiWeek.ItemClick += new ItemClickEventHandler(this.viewButton_ItemClick);
            this.bbiWorkWeek.ItemClick += new ItemClickEventHandler(this.viewButton_ItemClick);
            // This subscription keeps the control reachable from LanguageService until Dispose
            // removes it.
            LanguageService.LanguageChanged += new LanguageChangedDlg(this.LanguageService_LanguageChanged);
        }
        /// <summary>
        /// ViewType  속성
        /// </summary>
        public SchedulerViewType ViewType
        {
            get { return _viewType; }
            set
            {
                _viewType = value;
                // A value outside these four cases is still stored, but the button keeps whatever
                // text and image it already had.
                switch (_viewType)
                {
                    case SchedulerViewType.Day:
                        this.ddbCurrentView.Text = this.bbiDay.Caption;
                        _viewType = SchedulerViewType.Day;
                        this.ddbCurrentView.ImageIndex = this.bbiDay.ImageIndex;
                        break;
                    case SchedulerViewType.Month:
                        this.ddbCurrentView.Text = bbiMonth.Caption;
                        _viewType = SchedulerViewType.Month;
                        this.ddbCurrentView.ImageIndex = bbiMonth.ImageIndex;
                        break;
                    case SchedulerViewType.Week:
                        this.ddbCurrentView.Text = bbiWeek.Caption;
                        _viewType = SchedulerViewType.Week;
                        this.ddbCurrentView.ImageIndex = bbiWeek.ImageIndex;
                        break;
                    case SchedulerViewType.WorkWeek:
                        this.ddbCurrentView.Text = bbiWorkWeek.Caption;
                        _viewType = SchedulerViewType.WorkWeek;
                        this.ddbCurrentView.ImageIndex = bbiWorkWeek.ImageIndex;
                        break;
                }
            }
        }

        /// <summary>
        /// viewButton_ItemClick 이벤트
        /// </summary>
        /// 스케쥴러를 출력하는 방식을 일(Day), 월(Month), 주(Week), 근무주(WorkWeek)로
        /// 나타내는 버튼함수 이다.
        private void viewButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Each branch mirrors the matching case in the ViewType setter, but the setter is
            // bypassed here, so any change to one should be made to both.
            if (e.Item == this.bbiDay)
            {
                this.ddbCurrentView.Text = this.bbiDay.Caption;
                _viewType = SchedulerViewType.Day;
                this.ddbCurrentView.ImageIndex = this.bbiDay.ImageIndex;
            }
            else if (e.Item == this.bbiMonth)
            {
                this.ddbCurrentView.Text = this.bbiMonth.Caption;
                _viewType = SchedulerViewType.Month;
                this.ddbCurrentView.ImageIndex = this.bbiMonth.ImageIndex;
            }
            else if (e.Item == this.bbiWeek)
            {
                this.ddbCurrentView.Text = this.bbiWeek.Caption;
                _viewType = SchedulerViewType.Week;
                this.ddbCurrentView.ImageIndex = this.bbiWeek.ImageIndex;
            }
            else if (e.Item == this.bbiWorkWeek)
            {
                this.ddbCurrentView.Text = this.bbiWorkWeek.Caption;
                _viewType = SchedulerViewType.WorkWeek;
                this.ddbCurrentView.ImageIndex = this.bbiWorkWeek.ImageIndex;
            }

            if (OnViewChanged != null)
            {
                // Passes the click's own sender and arguments through; handlers read the new
                // selection from ViewType, which is already updated by this point.
                OnViewChanged(sender, e);
            }
        }

        private void LanguageService_LanguageChanged(object sender, string language)
        {
            // The language event may be raised off the UI thread; BeginInvoke queues InitLanguage
            // on the control's thread, and the return stops it from also running here.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(this.InitLanguage));
                return;
            }
            this.InitLanguage();
        }

        private void InitLanguage()
        {
            // The button ends up showing the current view's caption in the new language; this
            // generic text stays only for a view type the selector has no item for.
            this.ddbCurrentView.Text = LanguageService.GetString("161108_16");
            this.bbiDay.Caption = LanguageService.GetString("161108_46");
            this.bbiWeek.Caption = LanguageService.GetString("161108_50");
            this.bbiWorkWeek.Caption = LanguageService.GetString("161108_56");
            this.bbiMonth.Caption = LanguageService.GetString("161108_61");
            // Assigning the field back through the setter copies the freshly loaded caption and
            // icon of the current view to the button. Example: with Month selected, the button
            // text becomes the new "161108_61" string.
            this.ViewType = _viewType;
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate with the same target and method matches the one added in
                // InitEvents, so this removes that handler.
                LanguageService.LanguageChanged -= new LanguageChangedDlg(this.LanguageService_LanguageChanged);
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ddbCurrentView = new DevExpress.XtraEditors.DropDownButton();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bbiDay = new DevExpress.XtraBars.BarButtonItem();
            this.bbiWeek = new DevExpress.XtraBars.BarButtonItem();
            this.bbiWorkWeek = new DevExpress.XtraBars.BarButtonItem();
            this.bbiMonth = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // ddbCurrentView
            // 
            this.ddbCurrentView.AllowFocus = false;
            this.ddbCurrentView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.ddbCurrentView.DropDownControl = this.popupMenu1;
            this.ddbCurrentView.Location = new System.Drawing.Point(0, 0);
            this.ddbCurrentView.Name = "DropDownButton";
            this.barManager1.SetPopupContextMenu(this.ddbCurrentView, this.popupMenu1);
            this.ddbCurrentView.Size = new System.Drawing.Size(140, 37);
            this.ddbCurrentView.TabIndex = 4;
            this.ddbCurrentView.Text = "주간";
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDay),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiWeek),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiWorkWeek),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiMonth)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // bbiDay
            // 
            this.bbiDay.Caption = "일";
            this.bbiDay.Id = 0;
            this.bbiDay.LargeImageIndex = 0;
            this.bbiDay.Name = "bbiDay";
            // 
            // bbiWeek
            // 
            this.bbiWeek.Caption = "주간";
            this.bbiWeek.Id = 1;
            this.bbiWeek.LargeImageIndex = 2;
            this.bbiWeek.Name = "bbiWeek";
            // 
            // bbiWorkWeek
            // 
            this.bbiWorkWeek.Caption = "근무주간";
            this.bbiWorkWeek.Id = 2;
            this.bbiWorkWeek.LargeImageIndex = 3;
            this.bbiWorkWeek.Name = "bbiWorkWeek";
            // 
            // bbiMonth
            // 
            this.bbiMonth.Caption = "월";
            this.bbiMonth.Id = 3;
            this.bbiMonth.LargeImageIndex = 1;
            this.bbiMonth.Name = "bbiMonth";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControl1);
            this.barManager1.DockControls.Add(this.barDockControl2);
            this.barManager1.DockControls.Add(this.barDockControl3);
            this.barManager1.DockControls.Add(this.barDockControl4);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiDay,
            this.bbiWeek,
            this.bbiWorkWeek,
            this.bbiMonth});
            this.barManager1.MaxItemId = 4;
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Size = new System.Drawing.Size(140, 0);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(0, 37);
            this.barDockControl2.Size = new System.Drawing.Size(140, 0);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(0, 0);
            this.barDockControl3.Size = new System.Drawing.Size(0, 37);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(140, 0);
            this.barDockControl4.Size = new System.Drawing.Size(0, 37);
            // 
            // CtrlViewSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ddbCurrentView);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Name = "CtrlViewSelector";
            this.Size = new System.Drawing.Size(140, 37);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
