/*
 * A drop-down button whose popup menu offers Day, Week, Work Week and Month scheduler views.
 * Picking a menu item copies that item's caption and image onto the button, records the view type
 * and then raises OnViewChanged. Setting ViewType updates the button the same way but raises
 * nothing, so a host can sync the selector without getting its own change back.
 */
using System;

using DevExpress.XtraScheduler;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars;

using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Calendar.Node;
using PELDEBEX.Client.Framework.Calendar.Common;
using PELDEBEX.Client.Framework.Calendar.NoteForm;
namespace PELDEBEX.Library.BaseSchedulerControl
{
    public partial class ctrlViewSelector : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// A public delegate field, not an event, so any holder can assign or invoke it directly.
        /// It receives the click's sender and arguments unchanged, so subscribers read ViewType to
        /// learn the new view.
        /// </summary>
        public EventHandler OnViewChanged;

        private SchedulerViewType m_viewType = SchedulerViewType.Day;
        #region SchedulerViewType ViewType
        public SchedulerViewType ViewType
        {
            get
            {
                return m_viewType;
            }
            set
            {
                // A view type other than the four listed is stored, but the button keeps its
                // previous text and image.
                m_viewType = value;
                if (m_viewType == SchedulerViewType.Day)
                {
                    m_cmdView.Text = m_mnuDay.Caption;
                    m_viewType = SchedulerViewType.Day;
                    m_cmdView.ImageIndex = m_mnuDay.ImageIndex;
                }
                else if (m_viewType == SchedulerViewType.Month)
                {
                    m_cmdView.Text = m_mnuMonth.Caption;
                    m_viewType = SchedulerViewType.Month;
                    m_cmdView.ImageIndex = m_mnuMonth.ImageIndex;
                }
                else if (m_viewType == SchedulerViewType.Week)
                {
                    m_cmdView.Text = m_mnuWeek.Caption;
                    m_viewType = SchedulerViewType.Week;
                    m_cmdView.ImageIndex = m_mnuWeek.ImageIndex;
                }
                else if (m_viewType == SchedulerViewType.WorkWeek)
                {
                    m_cmdView.Text = m_mnuWorkWeek.Caption;
                    m_viewType = SchedulerViewType.WorkWeek;
                    m_cmdView.ImageIndex = m_mnuWorkWeek.ImageIndex;
                }
            }
        }
        #endregion

        #region Init
        public ctrlViewSelector()
        {
            InitializeComponent();
            InitControls();
            InitEvents();
        }
        /// <summary>
        /// The button and the menu items use the same image list, so copying an item's ImageIndex
        /// onto the button shows the matching icon.
        /// </summary>
        public void InitControls()
        {
            m_barManager.Images = Control32IconList.ImageList;
            m_barManager.LargeImages = Control32IconList.ImageList;
            m_mnuDay.ImageIndex = Control32IconList.DayView;
            m_mnuMonth.ImageIndex = Control32IconList.MonthView;
            m_mnuWeek.ImageIndex = Control32IconList.WeekView;
            m_mnuWorkWeek.ImageIndex = Control32IconList.WorkWeekView;
            m_cmdView.ImageList = Control32IconList.ImageList;
        }
        /// <summary>
        /// These setters change only the menu captions. The button picks up a caption when that
        /// view is next selected or assigned, so a caption set after selection is not shown until
        /// then.
        /// </summary>
        public string DayText
        {
            set { m_mnuDay.Caption = value; }
        }
        public string WeekText
        {
            set { m_mnuWeek.Caption = value; }
        }
        public string WorkWeekText
        {
            set { m_mnuWorkWeek.Caption = value; }
        }
        public string MonthText
        {
            set { m_mnuMonth.Caption = value; }
        }
        /// <summary>
        /// All four items share one handler, which tells them apart by comparing e.Item by
        /// reference.
        /// </summary>
        public void InitEvents()
        {
            m_mnuDay.ItemClick += new ItemClickEventHandler(m_mnuItemClick);
            m_mnuMonth.ItemClick += new ItemClickEventHandler(m_mnuItemClick);
            m_mnuWeek.ItemClick += new ItemClickEventHandler(m_mnuItemClick);
            m_mnuWorkWeek.ItemClick += new ItemClickEventHandler(m_mnuItemClick);
        }
        #endregion      

        #region EventHandler
        private void m_mnuItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.Item == m_mnuDay)
            {
                m_cmdView.Text = m_mnuDay.Caption;
                m_viewType = SchedulerViewType.Day;
                m_cmdView.ImageIndex = m_mnuDay.ImageIndex;
            }
            else if (e.Item == m_mnuMonth)
            {
                m_cmdView.Text = m_mnuMonth.Caption;
                m_viewType = SchedulerViewType.Month;
                m_cmdView.ImageIndex = m_mnuMonth.ImageIndex;
            }
            else if (e.Item == m_mnuWeek)
            {
                m_cmdView.Text = m_mnuWeek.Caption;
                m_viewType = SchedulerViewType.Week;
                m_cmdView.ImageIndex = m_mnuWeek.ImageIndex;
            }
            else if (e.Item == m_mnuWorkWeek)
            {
                m_cmdView.Text = m_mnuWorkWeek.Caption;
                m_viewType = SchedulerViewType.WorkWeek;
                m_cmdView.ImageIndex = m_mnuWorkWeek.ImageIndex;
            }
            // Raised after every click on any of the four items, including a click on the view
            // already shown.
            if (OnViewChanged != null)
                OnViewChanged(sender, e);
        }
        #endregion
    }
}
