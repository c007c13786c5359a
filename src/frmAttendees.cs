/*
 * Shows a calendar's organizer and participants in a read-only list, with localized column
 * captions and window title that follow language changes. The constructor stores the calendar,
 * builds the designer controls, fills the rows and then subscribes to
 * LanguageService.OnLanguageChanged, which Dispose unsubscribes. The organizer row always comes
 * first, followed by one row per participant whose address differs from the organizer's, each
 * giving a role text and a response status.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Library.BaseSchedulerControl
{
	public class frmAttendees : XtraForm
	{
		private DevExpress.XtraTreeList.Columns.TreeListColumn m_colAttendance;
		private DevExpress.XtraTreeList.TreeList m_lvwAttendees;
		private DevExpress.XtraTreeList.Columns.TreeListColumn m_colName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn m_colResponse;
        /// <summary>
        /// Read only in InitControls to build the rows; later changes to the calendar are not
        /// reflected in the list.
        /// </summary>
        private readonly Calendar m_calendar;

		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                // LanguageService's event is static, so without this the disposed form would stay
                // referenced and keep receiving language changes.
                LanguageService.OnLanguageChanged -= LanguageService_OnLanguageChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAttendees));
            this.m_colAttendance = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.m_lvwAttendees = new DevExpress.XtraTreeList.TreeList();
            this.m_colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.m_colResponse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ( (System.ComponentModel.ISupportInitialize)( this.m_lvwAttendees ) ).BeginInit();
            this.SuspendLayout();
            // 
            // m_colAttendance
            // 
            this.m_colAttendance.Caption = "Attendance";
            this.m_colAttendance.FieldName = "FileName";
            this.m_colAttendance.Format.FormatString = "d";
            this.m_colAttendance.Format.FormatType = ((DevExpress.Utils.FormatType)(DevExpress.Utils.FormatType.DateTime));
            this.m_colAttendance.Name = "m_colAttendance";
            this.m_colAttendance.Visible = true;
            this.m_colAttendance.VisibleIndex = 1;
            this.m_colAttendance.Width = 130;
            // 
            // m_lvwAttendees
            // 
            this.m_lvwAttendees.BorderStyle = ( (DevExpress.XtraEditors.Controls.BorderStyles)( DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ) );
            this.m_lvwAttendees.Columns.AddRange( new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.m_colName,
            this.m_colAttendance,
            this.m_colResponse} );
            this.m_lvwAttendees.CustomizationFormBounds = new System.Drawing.Rectangle( 593, 390, 208, 170 );
            this.m_lvwAttendees.Font = new System.Drawing.Font( "Tahoma", 7F );
            this.m_lvwAttendees.Location = new System.Drawing.Point( 1, 0 );
            this.m_lvwAttendees.Name = "m_lvwAttendees";
            this.m_lvwAttendees.OptionsBehavior.Editable = false;
            this.m_lvwAttendees.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_lvwAttendees.OptionsSelection.MultiSelect = true;
            this.m_lvwAttendees.OptionsView.ShowButtons = false;
            this.m_lvwAttendees.OptionsView.ShowFocusedFrame = false;
            this.m_lvwAttendees.OptionsView.ShowIndicator = false;
            this.m_lvwAttendees.OptionsView.ShowRoot = false;
            this.m_lvwAttendees.ShowButtonMode = ( (DevExpress.XtraTreeList.ShowButtonModeEnum)( DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow ) );
            this.m_lvwAttendees.Size = new System.Drawing.Size( 440, 208 );
            this.m_lvwAttendees.TabIndex = 12;
            // 
            // m_colName
            // 
            this.m_colName.Caption = "Name";
            this.m_colName.FieldName = "FileNo";
            this.m_colName.Name = "m_colName";
            this.m_colName.Visible = true;
            this.m_colName.VisibleIndex = 0;
            this.m_colName.Width = 240;
            // 
            // m_colResponse
            // 
            this.m_colResponse.Caption = "Response";
            this.m_colResponse.FieldName = "FileSize";
            this.m_colResponse.Name = "m_colResponse";
            this.m_colResponse.Visible = true;
            this.m_colResponse.VisibleIndex = 2;
            this.m_colResponse.Width = 70;
            // 
            // frmAttendees
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.ClientSize = new System.Drawing.Size( 442, 208 );
            this.Controls.Add( this.m_lvwAttendees );
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.Name = "frmAttendees";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Attendees";
            ( (System.ComponentModel.ISupportInitialize)( this.m_lvwAttendees ) ).EndInit();
            this.ResumeLayout( false );

		}
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        public frmAttendees(Calendar calendar)
		{
            m_calendar = calendar;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Must follow InitializeComponent, because it appends nodes to the tree list and sets
            // captions on the columns created there.
            InitControls();
            InitEvents();
		}

        private void InitControls()
        {
            // Values follow column order: "Name <address>", the localized organizer role, and a
            // literal "None" response that is not localized.
            m_lvwAttendees.AppendNode(
                new object[]
                {
                    string.Format("{0} <{1}>", m_calendar.OrganizerName, m_calendar.Organizer),
                    LanguageService.GetString("Form.Library.BaseSchedulerControl.frmAttendees.Column.MeetingOrganizer"), "None"
                }, null);

            foreach (Participant participant in m_calendar.Participants)
            {
                // Exact, case-sensitive string comparison keeps the organizer from being listed
                // twice, but an address differing only in case would still get a second row.
                if (participant.Email != m_calendar.Organizer)
                {
                    m_lvwAttendees.AppendNode(
                        new object[]
                        {
                            string.Format("{0} <{1}>", participant.Name, participant.Email),
                            LanguageService.GetString("Form.Library.BaseSchedulerControl.frmAttendees.Column.RequiredAttendee"),
                            GetStatus(participant.Status)
                        }, null);
                }
            }

            // Sets the captions once at startup; LanguageService_OnLanguageChanged repeats this on
            // each later change.
            ChangeUILanguage();
        }

        /// <summary>
        /// Delegated and any status not named in the switch produce an empty response cell.
        /// </summary>
        private static string GetStatus(ParticipantStatus status)
        {
            string result;
            switch (status)
            {
                case ParticipantStatus.Accepted:
                    result = LanguageService.GetString("Enum.ParticipantStatus.Accepted");
                    break;
                case ParticipantStatus.Declined:
                    result = LanguageService.GetString("Enum.ParticipantStatus.Declined");
                    break;
                case ParticipantStatus.Delegated:
                    result = string.Empty;
                    break;
                case ParticipantStatus.Proposed:
                    result = LanguageService.GetString("Enum.ParticipantStatus.Proposed");
                    break;
                case ParticipantStatus.Tentative:
                    result = LanguageService.GetString("Enum.ParticipantStatus.Tentative");
                    break;
                default:
                    result = string.Empty;
                    break;
            }
            return result;
        }

        private void InitEvents()
        {
            LanguageService.OnLanguageChanged += LanguageService_OnLanguageChanged;
        }

        private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
        {
            // The event may be raised off the UI thread; BeginInvoke queues the caption update on
            // the form's thread without waiting for it.
            if (InvokeRequired)
                BeginInvoke(new ChangeUILanguageDlg(ChangeUILanguage));
            else
                ChangeUILanguage();
        }
        
        private delegate void ChangeUILanguageDlg();
        /// <summary>
        /// Changes the UI language.
        /// </summary>
        private void ChangeUILanguage()
        {
            // With localization disabled, the designer's English captions and the "Attendees"
            // title are left as they are.
            if (!LanguageService.Enabled) return;

            m_colName.Caption = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmAttendees.Column.Name");
            m_colAttendance.Caption = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmAttendees.Column.Attendance");
            m_colResponse.Caption = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmAttendees.Column.Response");
            Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmAttendees.Title");
        }
    }
}
