/*
 * Shows a calendar entry's organizer and participants in a read-only three-column list, one row
 * per person with "Name<email>", a role and a status text. The constructor builds the controls,
 * stores the calendar, fills the rows once and then subscribes to the static LanguageChanged
 * event. That event re-applies the window and column captions, and Dispose removes the
 * subscription. Cell texts are looked up only when the rows are filled, so a later language change
 * updates the captions but not the role and status cells.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using PELDEBEX.ServerCluster.Calendar;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    /// <summary>
    /// 참석자정보를 표시하는 대화상자
    /// </summary>
    public class FrmAttendee : XtraForm
    {
        /// <summary>
        /// Set once in the constructor and read only while the rows are filled.
        /// </summary>
        private readonly Calendar m_calendar;

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="calendar">약속</param>
        public FrmAttendee(Calendar calendar)
        {
            InitializeComponent();
            // Must be assigned before InitializeAttendees runs, because that method reads it.
            m_calendar = calendar;

            InitializeAttendees();
            SubscribeLanguageEvents();
        }

        /// <summary>
        /// 참석자 정보를 리스트뷰에 출력한다.
        /// </summary>
        private void InitializeAttendees()
        {
            // The organizer row always comes first, with a fixed role and status text, whatever
            // the organizer's own entry in Participants holds.
            object[] items = { m_calendar.OrganizerName + "<" + m_calendar.Organizer + ">", PELDEBEX.Client.Language.LanguageService.GetString("MSG00274"), PELDEBEX.Client.Language.LanguageService.GetString("MSG00360") };
            m_lvwAttendees.AppendNode(items, null);

            foreach (Participant item in m_calendar.Participants)
            {
                // Skips the participant whose email equals the organizer address by ordinal string
                // comparison, so the organizer is not listed twice; an address differing only in
                // case would still get its own row.
                if (item.Email != m_calendar.Organizer)
                {
                    items = new object[]
                           {
                               item.Name + "<" + item.Email + ">",
                               PELDEBEX.Client.Language.LanguageService.GetString("MSG00195"),
                               GetParticipantStatus(item.Status)
                           };
                    m_lvwAttendees.AppendNode(items, null);
                }
            }

            // Replaces the hard-coded Korean captions from InitializeComponent right away instead
            // of waiting for the first language change.
            ApplyLanguage();
        }

        /// <summary>
        /// 참석자 상태를 구하는 함수
        /// </summary>
        private static string GetParticipantStatus(ParticipantStatus status)
        {
            string retValue;
            switch (status)
            {
                case ParticipantStatus.Accept:
                    retValue = PELDEBEX.Client.Language.LanguageService.GetString("MSG00009");
                    break;
                case ParticipantStatus.Decline:
                    retValue = PELDEBEX.Client.Language.LanguageService.GetString("MSG00088");
                    break;
                case ParticipantStatus.None:
                    retValue = PELDEBEX.Client.Language.LanguageService.GetString("MSG00360");
                    break;
                case ParticipantStatus.Tentative:
                    retValue = PELDEBEX.Client.Language.LanguageService.GetString("MSG00346");
                    break;
                case ParticipantStatus.TentativeAccept:
                    retValue = PELDEBEX.Client.Language.LanguageService.GetString("MSG00400");
                    break;
                // A status value with no matching case leaves the cell empty.
                default:
                    retValue = string.Empty;
                    break;
            }
            return retValue;
        }

        // 런타임의 언어변경 이벤트 구독
        private void SubscribeLanguageEvents()
        {
            PELDEBEX.Client.Language.LanguageService.LanguageChanged += OnLanguageChanged;
        }

        // 언어 변경 이벤트 핸들러
        private void OnLanguageChanged(object sender, string newLanguage)
        {
            // The event may be raised on another thread; BeginInvoke queues the caption update on
            // the UI thread without blocking the raiser.
            if (InvokeRequired)
            {
                BeginInvoke(new System.Action(ApplyLanguage));
                return;
            }
            ApplyLanguage();
        }

        // 화면의 문자열을 최신 언어로 갱신
        private void ApplyLanguage()
        {
            Text = PELDEBEX.Client.Language.LanguageService.GetString("MSG00298");
            EmailName.Caption = PELDEBEX.Client.Language.LanguageService.GetString("MSG00084");
            Role.Caption = PELDEBEX.Client.Language.LanguageService.GetString("MSG00242");
            Status.Caption = PELDEBEX.Client.Language.LanguageService.GetString("MSG00475");
        }

        protected override void Dispose(bool disposing)
        {
            // Removing the handler matters because the static event would otherwise keep this form
            // reachable and call into it after it is closed.
            if (disposing)
            {
                // 구독 해제
                PELDEBEX.Client.Language.LanguageService.LanguageChanged -= OnLanguageChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmAttendee));
            Status = new TreeListColumn();
            m_lvwAttendees = new TreeList();
            EmailName = new TreeListColumn();
            Role = new TreeListColumn();
            ((ISupportInitialize)(m_lvwAttendees)).BeginInit();
            SuspendLayout();
            // 
            // Status
            // 
            Status.Caption = "상태";
            Status.FieldName = "Status";
            Status.Format.FormatString = "####-##-## ##:##";
            Status.Format.FormatType = FormatType.DateTime;
            Status.Name = "Status";
            Status.Visible = true;
            Status.VisibleIndex = 2;
            Status.Width = 130;
            // 
            // m_lvwAttendees
            // 
            m_lvwAttendees.BorderStyle = BorderStyles.NoBorder;
            m_lvwAttendees.Columns.AddRange(new TreeListColumn[] { EmailName, Role, Status });
            m_lvwAttendees.CustomizationFormBounds = new Rectangle(593, 390, 208, 170);
            m_lvwAttendees.Dock = DockStyle.Fill;
            m_lvwAttendees.Font = new Font("돋움", 7F, FontStyle.Regular, GraphicsUnit.Point, (byte)(0));
            m_lvwAttendees.Location = new Point(0, 0);
            m_lvwAttendees.Name = "m_lvwAttendees";
            m_lvwAttendees.OptionsBehavior.Editable = false;
            m_lvwAttendees.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_lvwAttendees.OptionsSelection.MultiSelect = true;
            m_lvwAttendees.OptionsView.FocusRectStyle = DrawFocusRectStyle.None;
            m_lvwAttendees.OptionsView.ShowButtons = false;
            m_lvwAttendees.OptionsView.ShowIndicator = false;
            m_lvwAttendees.OptionsView.ShowRoot = false;
            m_lvwAttendees.ShowButtonMode = ShowButtonModeEnum.ShowForFocusedRow;
            m_lvwAttendees.Size = new Size(442, 208);
            m_lvwAttendees.TabIndex = 12;
            // 
            // EmailName
            // 
            EmailName.Caption = "이름";
            EmailName.FieldName = "EmailName";
            EmailName.Name = "EmailName";
            EmailName.Visible = true;
            EmailName.VisibleIndex = 0;
            EmailName.Width = 240;
            // 
            // Role
            // 
            Role.Caption = "역할";
            Role.FieldName = "Role";
            Role.Name = "Role";
            Role.Visible = true;
            Role.VisibleIndex = 1;
            Role.Width = 70;
            // 
            // FrmAttendee
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(442, 208);
            Controls.Add(m_lvwAttendees);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "FrmAttendee";
            StartPosition = FormStartPosition.CenterParent;
            Text = "참석자";
            ((ISupportInitialize)(m_lvwAttendees)).EndInit();
            ResumeLayout(false);
        }

        private IContainer components;
        private TreeListColumn Status;
        private TreeList m_lvwAttendees;
        private TreeListColumn EmailName;
        private TreeListColumn Role;
    }
}
