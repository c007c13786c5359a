/*
 * Edits one scheduler appointment together with the calendar record kept in its "Tag" custom
 * field, and also serves as the meeting-invitation editor. The constructor copies that record,
 * builds the attendee list, fills the controls, applies localized text, loads the appointment's
 * own values, and only then wires the event handlers, so none of the setup fires them. While the
 * form is open, date, time and all-day edits go to a CustomController, and a suspend counter keeps
 * the controls and the controller from updating each other in a loop. Two check buttons switch
 * between the details panel and a scheduling view of the attendees. Save builds the record
 * (organizer, owner, HTML body stored as an MHT temp file, attendee relations, reminders), writes
 * the edited fields to the controller and applies them. A one-shot timer records the body text
 * after the form is first activated, so that Save can tell whether the body changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.UI;
using PELDEBEX.ServerCluster.Common;
using log4net;

using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.Chilkat;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using Global = PELDEBEX.Client.Global;
using Reminder = PELDEBEX.ServerCluster.Calendar.Reminder;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    /// <summary>
    /// Summary description for frmEditAppointment.
    /// </summary>
    public class frmEditAppointment : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Format for the description written on save when the body changed: {0} is the UTC short
        /// time and {1} the first 100 characters of the body's inner text. Example:
        /// "&lt;PELDEBEX&gt;3:05 PM&lt;/PELDEBEX&gt;Agenda for review...".
        /// </summary>
        private const string BodyChangeMarker = "<PELDEBEX>{0}</PELDEBEX>{1}";

        /// <summary>
        /// One logger for the declaring type; LinkClient and Save write their failures to it.
        /// </summary>
        private static readonly ILog m_logger = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        #region UI Code
        private System.ComponentModel.IContainer components = null;
        private ImageList m_ilsMain;
        private LabelControl m_lblOrganizer;
        private ComboBoxEdit m_cboOrganizer;
        private GroupControl gcReminder;
        private ComboBoxEdit m_cboEmail;
        private ComboBoxEdit m_cboReminder;
        private CheckEdit m_chkEmail;
        private CheckEdit m_chkReminder;
        private GroupControl gcDetails;
        private LabelControl lblStartTime;
        private LabelControl lblShowTimeAs;
        private TimeEdit m_timeEnd;
        private LabelControl lblEndTime;
        private DateEdit m_dateEnd;
        private DateEdit m_dateStart;
        private DevExpress.XtraScheduler.UI.AppointmentStatusEdit m_edtStatus;
        private CheckButton m_cmdRecurrence;
        private CheckEdit m_chkAllDayEvent;
        private CheckEdit m_chkPrivate;
        private TimeEdit m_timeStart;
        private PanelControl m_pnlMain;
        private System.Windows.Forms.LinkLabel m_lnkAttendees;
        private CheckEdit m_chkMeeting;
        private SimpleButton m_cmdTo;
        private DevExpress.XtraScheduler.UI.AppointmentLabelEdit m_edtLabel;
        private SimpleButton m_cmdDelete;
        private SimpleButton m_cmdCancel;
        private SimpleButton m_cmdSave;
        private LabelControl lblLabel;
        private LabelControl lblLocation;
        private LabelControl lblSubject;
        private TextEdit m_txtLocation;
        private TextEdit m_txtSubject;
        private LabelControl lblResources;
        private DevExpress.XtraScheduler.UI.AppointmentResourceEdit m_edtResource;
        private ComboBoxEdit m_cboSMS;
        private CheckEdit m_chkSMS;
        private PanelControl m_pnlStatus;
        private LabelControl lblStatus;
        /// <summary>
        /// One-shot timer (1000 ms, armed on every activation). Its tick records the first body
        /// baseline compared in Save.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        private TextEdit m_txtOrganizer;
        private SimpleButton m_cmdSend;
        /// <summary>
        /// HTML body editor. Save reads its Html for the record body and the change marker, and
        /// SetBodyContent fills it from the stored MHT or from the organizer's signature.
        /// </summary>
        private PELDEBEX.Library.Editor.SimpleEditor m_ctrlDescription;
        private PanelControl m_pnlSep2;
        private SimpleButton m_cmdInviteCancel;
        private PanelControl m_pnlSep1;
        private PanelControl m_pnlSep4;
        private PanelControl m_pnlSep3;
        private SimpleButton m_cmdTracking;
        private PanelControl m_pnlSep5;
        /// <summary>
        /// Together with m_cmdAppointment it acts as a two-way tab switch between m_pnlMain and
        /// m_pnlScheduling. Both handlers force one button on and the other off.
        /// </summary>
        private DevExpress.XtraEditors.CheckButton m_cmdSheduling;
        private DevExpress.XtraEditors.CheckButton m_cmdAppointment;
        /// <summary>
        /// Holds one link label per attendee, which SetParticipantText builds and lays out from
        /// left to right.
        /// </summary>
        private PanelControl m_pnlTo;
        /// <summary>
        /// Hosts m_ctrlScheduler. It shares the area below the toolbar with m_pnlMain, and z-order
        /// alone decides which one is visible.
        /// </summary>
        private PanelControl m_pnlScheduling;

        /// <summary>
        /// Attendee timeline view. SetScheduler fills it each time the scheduling tab is shown, and
        /// its OnChange and OnSend events feed back into the date editors and into Save.
        /// </summary>
        private ctrlScheduler m_ctrlScheduler;
        /// <summary>
        /// The appointment passed in. It is read for AllDay, Type and the "Tag" record, and
        /// btnDelete_Click deletes it directly.
        /// </summary>
        private readonly Appointment m_appointment;
        /// <summary>
        /// Edit controller for m_appointment. Handlers and Save write subject, times, status,
        /// reminders and the record into it, and Save's ApplyChanges call commits them.
        /// </summary>
        private readonly CustomController m_aptController;

        /// <summary>
        /// Owning scheduler. It supplies the storage (statuses, labels, appointments for the
        /// conflict check), and Save sets its IfMeetingRequest and SendInvitation flags before
        /// applying.
        /// </summary>
        private readonly ctrlBaseScheduler m_schedulerControl;
        /// <summary>
        /// True when the appointment already carried a calendar record. ChangeUILanguage then
        /// labels the Send button with the "send update" text.
        /// </summary>
        private readonly bool m_updateMode;

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Unhooks the static language event first, because that event's delegate list would
        /// otherwise keep a reference to this form after it closes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LanguageService.OnLanguageChanged -= new LanguageChangedDlg(LanguageService_OnLanguageChanged);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. m_pnlStatus is the toolbar docked on top, and m_pnlMain and
        /// m_pnlScheduling overlap below it. m_txtOrganizer overlaps m_cboOrganizer, and
        /// m_cmdTracking sits at the same spot as m_cmdInviteCancel, so the code shows one of each
        /// pair. The three reminder combos list the same presets that StringToTimeSpan parses. Only
        /// m_cmdSend's Click is wired here; every other handler is attached in InitEvents.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditAppointment));
            this.m_lblOrganizer = new DevExpress.XtraEditors.LabelControl();
            this.m_cboOrganizer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.gcReminder = new DevExpress.XtraEditors.GroupControl();
            this.m_cboEmail = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_cboReminder = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_chkEmail = new DevExpress.XtraEditors.CheckEdit();
            this.m_chkReminder = new DevExpress.XtraEditors.CheckEdit();
            this.gcDetails = new DevExpress.XtraEditors.GroupControl();
            this.lblStartTime = new DevExpress.XtraEditors.LabelControl();
            this.m_timeEnd = new DevExpress.XtraEditors.TimeEdit();
            this.lblEndTime = new DevExpress.XtraEditors.LabelControl();
            this.m_dateEnd = new DevExpress.XtraEditors.DateEdit();
            this.m_dateStart = new DevExpress.XtraEditors.DateEdit();
            this.m_chkAllDayEvent = new DevExpress.XtraEditors.CheckEdit();
            this.m_chkPrivate = new DevExpress.XtraEditors.CheckEdit();
            this.m_lnkAttendees = new System.Windows.Forms.LinkLabel();
            this.m_timeStart = new DevExpress.XtraEditors.TimeEdit();
            this.lblShowTimeAs = new DevExpress.XtraEditors.LabelControl();
            this.m_edtStatus = new DevExpress.XtraScheduler.UI.AppointmentStatusEdit();
            this.m_cmdRecurrence = new DevExpress.XtraEditors.CheckButton();
            this.m_ilsMain = new System.Windows.Forms.ImageList();
            this.m_pnlMain = new DevExpress.XtraEditors.PanelControl();
            this.lblStatus = new DevExpress.XtraEditors.LabelControl();
            this.m_ctrlDescription = new PELDEBEX.Library.Editor.SimpleEditor();
            this.m_cmdTo = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdSend = new DevExpress.XtraEditors.SimpleButton();
            this.lblLocation = new DevExpress.XtraEditors.LabelControl();
            this.lblSubject = new DevExpress.XtraEditors.LabelControl();
            this.m_txtLocation = new DevExpress.XtraEditors.TextEdit();
            this.m_txtSubject = new DevExpress.XtraEditors.TextEdit();
            this.lblResources = new DevExpress.XtraEditors.LabelControl();
            this.m_edtResource = new DevExpress.XtraScheduler.UI.AppointmentResourceEdit();
            this.m_cboSMS = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_chkSMS = new DevExpress.XtraEditors.CheckEdit();
            this.m_txtOrganizer = new DevExpress.XtraEditors.TextEdit();
            this.m_chkMeeting = new DevExpress.XtraEditors.CheckEdit();
            this.m_pnlTo = new DevExpress.XtraEditors.PanelControl();
            this.m_edtLabel = new DevExpress.XtraScheduler.UI.AppointmentLabelEdit();
            this.m_cmdDelete = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdSave = new DevExpress.XtraEditors.SimpleButton();
            this.lblLabel = new DevExpress.XtraEditors.LabelControl();
            this.m_pnlStatus = new DevExpress.XtraEditors.PanelControl();
            this.m_cmdSheduling = new DevExpress.XtraEditors.CheckButton();
            this.m_cmdAppointment = new DevExpress.XtraEditors.CheckButton();
            this.m_pnlSep5 = new DevExpress.XtraEditors.PanelControl();
            this.m_cmdTracking = new DevExpress.XtraEditors.SimpleButton();
            this.m_pnlSep4 = new DevExpress.XtraEditors.PanelControl();
            this.m_pnlSep3 = new DevExpress.XtraEditors.PanelControl();
            this.m_pnlSep2 = new DevExpress.XtraEditors.PanelControl();
            this.m_cmdInviteCancel = new DevExpress.XtraEditors.SimpleButton();
            this.m_pnlSep1 = new DevExpress.XtraEditors.PanelControl();
            this.m_timer = new System.Windows.Forms.Timer();
            this.m_pnlScheduling = new DevExpress.XtraEditors.PanelControl();
            this.m_ctrlScheduler = new ctrlScheduler();
            ((System.ComponentModel.ISupportInitialize)(this.m_cboOrganizer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcReminder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cboEmail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cboReminder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkEmail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkReminder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcDetails)).BeginInit();
            this.gcDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEnd.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateStart.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkAllDayEvent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkPrivate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_edtStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlMain)).BeginInit();
            this.m_pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtLocation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtSubject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_edtResource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cboSMS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkSMS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtOrganizer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkMeeting.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_edtLabel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlStatus)).BeginInit();
            this.m_pnlStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlScheduling)).BeginInit();
            this.m_pnlScheduling.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblOrganizer
            // 
            this.m_lblOrganizer.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_lblOrganizer.Location = new System.Drawing.Point(92, 26);
            this.m_lblOrganizer.Name = "m_lblOrganizer";
            this.m_lblOrganizer.Size = new System.Drawing.Size(28, 13);
            this.m_lblOrganizer.TabIndex = 42;
            this.m_lblOrganizer.Text = "F&rom:";
            // 
            // m_cboOrganizer
            // 
            this.m_cboOrganizer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboOrganizer.Location = new System.Drawing.Point(166, 21);
            this.m_cboOrganizer.Name = "m_cboOrganizer";
            this.m_cboOrganizer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_cboOrganizer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.m_cboOrganizer.Size = new System.Drawing.Size(768, 20);
            this.m_cboOrganizer.TabIndex = 34;
            // 
            // gcReminder
            // 
            this.gcReminder.Location = new System.Drawing.Point(148, 502);
            this.gcReminder.Name = "gcReminder";
            this.gcReminder.Size = new System.Drawing.Size(53, 48);
            this.gcReminder.TabIndex = 40;
            this.gcReminder.Text = "Reminder";
            this.gcReminder.Visible = false;
            // 
            // m_cboEmail
            // 
            this.m_cboEmail.Location = new System.Drawing.Point(798, 42);
            this.m_cboEmail.Name = "m_cboEmail";
            this.m_cboEmail.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_cboEmail.Properties.Items.AddRange(new object[] {
            "0 minutes",
            "5 minutes",
            "15 minutes",
            "30 minutes",
            "1 hour",
            "2 hours",
            "3 hours",
            "4 hours",
            "5 hours",
            "6 hours",
            "7 hours",
            "8 hours",
            "9 hours",
            "10 hours",
            "11 hours",
            "0.5 day",
            "1 day",
            "2 days"});
            this.m_cboEmail.Size = new System.Drawing.Size(112, 20);
            this.m_cboEmail.TabIndex = 36;
            // 
            // m_cboReminder
            // 
            this.m_cboReminder.Location = new System.Drawing.Point(798, 9);
            this.m_cboReminder.Name = "m_cboReminder";
            this.m_cboReminder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_cboReminder.Properties.Items.AddRange(new object[] {
            "0 minutes",
            "5 minutes",
            "15 minutes",
            "30 minutes",
            "1 hour",
            "2 hours",
            "3 hours",
            "4 hours",
            "5 hours",
            "6 hours",
            "7 hours",
            "8 hours",
            "9 hours",
            "10 hours",
            "11 hours",
            "0.5 day",
            "1 day",
            "2 days"});
            this.m_cboReminder.Size = new System.Drawing.Size(112, 20);
            this.m_cboReminder.TabIndex = 18;
            // 
            // m_chkEmail
            // 
            this.m_chkEmail.Location = new System.Drawing.Point(719, 43);
            this.m_chkEmail.Name = "m_chkEmail";
            this.m_chkEmail.Properties.Caption = "Email";
            this.m_chkEmail.Size = new System.Drawing.Size(56, 19);
            this.m_chkEmail.TabIndex = 35;
            // 
            // m_chkReminder
            // 
            this.m_chkReminder.Location = new System.Drawing.Point(719, 11);
            this.m_chkReminder.Name = "m_chkReminder";
            this.m_chkReminder.Properties.Caption = "Reminder";
            this.m_chkReminder.Size = new System.Drawing.Size(67, 19);
            this.m_chkReminder.TabIndex = 17;
            // 
            // gcDetails
            // 
            this.gcDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gcDetails.Controls.Add(this.lblStartTime);
            this.gcDetails.Controls.Add(this.m_timeEnd);
            this.gcDetails.Controls.Add(this.lblEndTime);
            this.gcDetails.Controls.Add(this.m_dateEnd);
            this.gcDetails.Controls.Add(this.m_dateStart);
            this.gcDetails.Controls.Add(this.m_chkAllDayEvent);
            this.gcDetails.Controls.Add(this.m_chkPrivate);
            this.gcDetails.Controls.Add(this.m_lnkAttendees);
            this.gcDetails.Controls.Add(this.m_timeStart);
            this.gcDetails.Location = new System.Drawing.Point(8, 123);
            this.gcDetails.Name = "gcDetails";
            this.gcDetails.Size = new System.Drawing.Size(926, 96);
            this.gcDetails.TabIndex = 41;
            this.gcDetails.Text = "Details";
            // 
            // lblStartTime
            // 
            this.lblStartTime.AllowDrop = true;
            this.lblStartTime.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblStartTime.Location = new System.Drawing.Point(14, 35);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(51, 13);
            this.lblStartTime.TabIndex = 6;
            this.lblStartTime.Text = "Start time:";
            // 
            // m_timeEnd
            // 
            this.m_timeEnd.EditValue = new System.DateTime(2008, 4, 28, 0, 0, 0, 0);
            this.m_timeEnd.Location = new System.Drawing.Point(236, 64);
            this.m_timeEnd.Name = "m_timeEnd";
            this.m_timeEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_timeEnd.Properties.Mask.EditMask = "hh:mm tt";
            this.m_timeEnd.Size = new System.Drawing.Size(88, 20);
            this.m_timeEnd.TabIndex = 11;
            // 
            // lblEndTime
            // 
            this.lblEndTime.AllowDrop = true;
            this.lblEndTime.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblEndTime.Location = new System.Drawing.Point(14, 67);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new System.Drawing.Size(45, 13);
            this.lblEndTime.TabIndex = 9;
            this.lblEndTime.Text = "End time:";
            // 
            // m_dateEnd
            // 
            this.m_dateEnd.EditValue = null;
            this.m_dateEnd.Location = new System.Drawing.Point(82, 64);
            this.m_dateEnd.Name = "m_dateEnd";
            this.m_dateEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_dateEnd.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_dateEnd.Size = new System.Drawing.Size(148, 20);
            this.m_dateEnd.TabIndex = 33;
            // 
            // m_dateStart
            // 
            this.m_dateStart.EditValue = null;
            this.m_dateStart.Location = new System.Drawing.Point(82, 32);
            this.m_dateStart.Name = "m_dateStart";
            this.m_dateStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_dateStart.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_dateStart.Size = new System.Drawing.Size(148, 20);
            this.m_dateStart.TabIndex = 32;
            // 
            // m_chkAllDayEvent
            // 
            this.m_chkAllDayEvent.Location = new System.Drawing.Point(330, 32);
            this.m_chkAllDayEvent.Name = "m_chkAllDayEvent";
            this.m_chkAllDayEvent.Properties.Caption = "All Day Event";
            this.m_chkAllDayEvent.Size = new System.Drawing.Size(91, 19);
            this.m_chkAllDayEvent.TabIndex = 12;
            // 
            // m_chkPrivate
            // 
            this.m_chkPrivate.Location = new System.Drawing.Point(330, 64);
            this.m_chkPrivate.Name = "m_chkPrivate";
            this.m_chkPrivate.Properties.Caption = "Private Appointment";
            this.m_chkPrivate.Size = new System.Drawing.Size(200, 19);
            this.m_chkPrivate.TabIndex = 12;
            // 
            // m_lnkAttendees
            // 
            this.m_lnkAttendees.AutoSize = true;
            this.m_lnkAttendees.BackColor = System.Drawing.Color.Transparent;
            this.m_lnkAttendees.Location = new System.Drawing.Point(524, 57);
            this.m_lnkAttendees.Name = "m_lnkAttendees";
            this.m_lnkAttendees.Size = new System.Drawing.Size(47, 13);
            this.m_lnkAttendees.TabIndex = 34;
            this.m_lnkAttendees.TabStop = true;
            this.m_lnkAttendees.Text = "Tracking";
            this.m_lnkAttendees.Visible = false;
            // 
            // m_timeStart
            // 
            this.m_timeStart.EditValue = new System.DateTime(2008, 4, 28, 0, 0, 0, 0);
            this.m_timeStart.Location = new System.Drawing.Point(236, 32);
            this.m_timeStart.Name = "m_timeStart";
            this.m_timeStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_timeStart.Properties.Mask.EditMask = "hh:mm tt";
            this.m_timeStart.Size = new System.Drawing.Size(88, 20);
            this.m_timeStart.TabIndex = 8;
            // 
            // lblShowTimeAs
            // 
            this.lblShowTimeAs.AllowDrop = true;
            this.lblShowTimeAs.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblShowTimeAs.Location = new System.Drawing.Point(490, 12);
            this.lblShowTimeAs.Name = "lblShowTimeAs";
            this.lblShowTimeAs.Size = new System.Drawing.Size(67, 13);
            this.lblShowTimeAs.TabIndex = 13;
            this.lblShowTimeAs.Text = "Show time as:";
            // 
            // m_edtStatus
            // 
            this.m_edtStatus.Location = new System.Drawing.Point(580, 9);
            this.m_edtStatus.Name = "m_edtStatus";
            this.m_edtStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_edtStatus.Size = new System.Drawing.Size(117, 20);
            this.m_edtStatus.TabIndex = 26;
            // 
            // m_cmdRecurrence
            // 
            this.m_cmdRecurrence.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cmdRecurrence.Appearance.Options.UseTextOptions = true;
            this.m_cmdRecurrence.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.m_cmdRecurrence.ImageIndex = 3;
            this.m_cmdRecurrence.ImageList = this.m_ilsMain;
            this.m_cmdRecurrence.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.m_cmdRecurrence.Location = new System.Drawing.Point(242, 3);
            this.m_cmdRecurrence.Name = "m_cmdRecurrence";
            this.m_cmdRecurrence.Size = new System.Drawing.Size(63, 67);
            this.m_cmdRecurrence.TabIndex = 23;
            this.m_cmdRecurrence.Text = "Recurrence";
            // 
            // m_ilsMain
            // 
            this.m_ilsMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilsMain.ImageStream")));
            this.m_ilsMain.TransparentColor = System.Drawing.Color.Transparent;
            this.m_ilsMain.Images.SetKeyName(0, "Cancel.ico");
            this.m_ilsMain.Images.SetKeyName(1, "delete.ico");
            this.m_ilsMain.Images.SetKeyName(2, "invite.ico");
            this.m_ilsMain.Images.SetKeyName(3, "recurrence.ico");
            this.m_ilsMain.Images.SetKeyName(4, "save.ico");
            this.m_ilsMain.Images.SetKeyName(5, "send.ico");
            this.m_ilsMain.Images.SetKeyName(6, "tracking3.ico");
            this.m_ilsMain.Images.SetKeyName(7, "calendar_large.ico");
            this.m_ilsMain.Images.SetKeyName(8, "calendar_find.ico");
            // 
            // m_pnlMain
            // 
            this.m_pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlMain.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.m_pnlMain.Appearance.Options.UseBackColor = true;
            this.m_pnlMain.Controls.Add(this.lblStatus);
            this.m_pnlMain.Controls.Add(this.m_ctrlDescription);
            this.m_pnlMain.Controls.Add(this.m_lblOrganizer);
            this.m_pnlMain.Controls.Add(this.m_cboOrganizer);
            this.m_pnlMain.Controls.Add(this.gcDetails);
            this.m_pnlMain.Controls.Add(this.gcReminder);
            this.m_pnlMain.Controls.Add(this.m_cmdTo);
            this.m_pnlMain.Controls.Add(this.m_cmdCancel);
            this.m_pnlMain.Controls.Add(this.m_cmdSend);
            this.m_pnlMain.Controls.Add(this.lblLocation);
            this.m_pnlMain.Controls.Add(this.lblSubject);
            this.m_pnlMain.Controls.Add(this.m_txtLocation);
            this.m_pnlMain.Controls.Add(this.m_txtSubject);
            this.m_pnlMain.Controls.Add(this.lblResources);
            this.m_pnlMain.Controls.Add(this.m_edtResource);
            this.m_pnlMain.Controls.Add(this.m_cboSMS);
            this.m_pnlMain.Controls.Add(this.m_chkSMS);
            this.m_pnlMain.Controls.Add(this.m_txtOrganizer);
            this.m_pnlMain.Controls.Add(this.m_chkMeeting);
            this.m_pnlMain.Controls.Add(this.m_pnlTo);
            this.m_pnlMain.Location = new System.Drawing.Point(0, 76);
            this.m_pnlMain.Name = "m_pnlMain";
            this.m_pnlMain.Size = new System.Drawing.Size(946, 556);
            this.m_pnlMain.TabIndex = 37;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblStatus.Location = new System.Drawing.Point(8, 5);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(918, 13);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "[message]";
            // 
            // m_ctrlDescription
            // 
            this.m_ctrlDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlDescription.Html = resources.GetString("m_ctrlDescription.Html");
            this.m_ctrlDescription.Location = new System.Drawing.Point(8, 224);
            this.m_ctrlDescription.Name = "m_ctrlDescription";
            this.m_ctrlDescription.ReadOnly = false;
            this.m_ctrlDescription.Size = new System.Drawing.Size(926, 326);
            this.m_ctrlDescription.TabIndex = 43;
            // 
            // m_cmdTo
            // 
            this.m_cmdTo.Location = new System.Drawing.Point(91, 47);
            this.m_cmdTo.Name = "m_cmdTo";
            this.m_cmdTo.Size = new System.Drawing.Size(45, 20);
            this.m_cmdTo.TabIndex = 30;
            this.m_cmdTo.Text = "To...";
            // 
            // m_cmdCancel
            // 
            this.m_cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cmdCancel.Location = new System.Drawing.Point(383, 515);
            this.m_cmdCancel.Name = "m_cmdCancel";
            this.m_cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.m_cmdCancel.TabIndex = 21;
            this.m_cmdCancel.Text = "Cancel";
            this.m_cmdCancel.Visible = false;
            // 
            // m_cmdSend
            // 
            this.m_cmdSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cmdSend.Appearance.Options.UseTextOptions = true;
            this.m_cmdSend.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.m_cmdSend.ImageIndex = 5;
            this.m_cmdSend.ImageList = this.m_ilsMain;
            this.m_cmdSend.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.m_cmdSend.Location = new System.Drawing.Point(8, 26);
            this.m_cmdSend.Name = "m_cmdSend";
            this.m_cmdSend.Size = new System.Drawing.Size(63, 67);
            this.m_cmdSend.TabIndex = 20;
            this.m_cmdSend.Text = "Send";
            this.m_cmdSend.Visible = false;
            this.m_cmdSend.Click += new System.EventHandler(this.m_cmdSend_Click);
            // 
            // lblLocation
            // 
            this.lblLocation.AllowDrop = true;
            this.lblLocation.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblLocation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblLocation.Location = new System.Drawing.Point(92, 102);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(59, 13);
            this.lblLocation.TabIndex = 2;
            this.lblLocation.Text = "Location:";
            // 
            // lblSubject
            // 
            this.lblSubject.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblSubject.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblSubject.Location = new System.Drawing.Point(92, 76);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(59, 13);
            this.lblSubject.TabIndex = 0;
            this.lblSubject.Text = "Subject:";
            // 
            // m_txtLocation
            // 
            this.m_txtLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtLocation.Location = new System.Drawing.Point(166, 99);
            this.m_txtLocation.Name = "m_txtLocation";
            this.m_txtLocation.Size = new System.Drawing.Size(768, 20);
            this.m_txtLocation.TabIndex = 3;
            // 
            // m_txtSubject
            // 
            this.m_txtSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtSubject.Location = new System.Drawing.Point(166, 73);
            this.m_txtSubject.Name = "m_txtSubject";
            this.m_txtSubject.Size = new System.Drawing.Size(768, 20);
            this.m_txtSubject.TabIndex = 1;
            // 
            // lblResources
            // 
            this.lblResources.AllowDrop = true;
            this.lblResources.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResources.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblResources.Location = new System.Drawing.Point(761, 527);
            this.lblResources.Name = "lblResources";
            this.lblResources.Size = new System.Drawing.Size(49, 13);
            this.lblResources.TabIndex = 15;
            this.lblResources.Text = "Resource:";
            this.lblResources.Visible = false;
            // 
            // m_edtResource
            // 
            this.m_edtResource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_edtResource.Location = new System.Drawing.Point(822, 524);
            this.m_edtResource.Name = "m_edtResource";
            this.m_edtResource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_edtResource.Size = new System.Drawing.Size(112, 20);
            this.m_edtResource.TabIndex = 25;
            this.m_edtResource.Visible = false;
            // 
            // m_cboSMS
            // 
            this.m_cboSMS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboSMS.Location = new System.Drawing.Point(822, 498);
            this.m_cboSMS.Name = "m_cboSMS";
            this.m_cboSMS.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_cboSMS.Properties.Items.AddRange(new object[] {
            "0 minutes",
            "5 minutes",
            "15 minutes",
            "30 minutes",
            "1 hour",
            "2 hours",
            "3 hours",
            "4 hours",
            "5 hours",
            "6 hours",
            "7 hours",
            "8 hours",
            "9 hours",
            "10 hours",
            "11 hours",
            "0.5 day",
            "1 day",
            "2 days"});
            this.m_cboSMS.Size = new System.Drawing.Size(112, 20);
            this.m_cboSMS.TabIndex = 38;
            this.m_cboSMS.Visible = false;
            // 
            // m_chkSMS
            // 
            this.m_chkSMS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chkSMS.Location = new System.Drawing.Point(760, 500);
            this.m_chkSMS.Name = "m_chkSMS";
            this.m_chkSMS.Properties.Caption = "SMS";
            this.m_chkSMS.Size = new System.Drawing.Size(50, 19);
            this.m_chkSMS.TabIndex = 37;
            this.m_chkSMS.Visible = false;
            // 
            // m_txtOrganizer
            // 
            this.m_txtOrganizer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtOrganizer.Location = new System.Drawing.Point(166, 21);
            this.m_txtOrganizer.Name = "m_txtOrganizer";
            this.m_txtOrganizer.Properties.ReadOnly = true;
            this.m_txtOrganizer.Size = new System.Drawing.Size(768, 20);
            this.m_txtOrganizer.TabIndex = 1;
            // 
            // m_chkMeeting
            // 
            this.m_chkMeeting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chkMeeting.Location = new System.Drawing.Point(202, 516);
            this.m_chkMeeting.Name = "m_chkMeeting";
            this.m_chkMeeting.Properties.Caption = "Invite Attendees";
            this.m_chkMeeting.Size = new System.Drawing.Size(104, 19);
            this.m_chkMeeting.TabIndex = 31;
            this.m_chkMeeting.Visible = false;
            // 
            // m_pnlTo
            // 
            this.m_pnlTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlTo.Location = new System.Drawing.Point(166, 47);
            this.m_pnlTo.Name = "m_pnlTo";
            this.m_pnlTo.Size = new System.Drawing.Size(768, 20);
            this.m_pnlTo.TabIndex = 44;
            // 
            // m_edtLabel
            // 
            this.m_edtLabel.Location = new System.Drawing.Point(580, 44);
            this.m_edtLabel.Name = "m_edtLabel";
            this.m_edtLabel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_edtLabel.Size = new System.Drawing.Size(117, 20);
            this.m_edtLabel.TabIndex = 24;
            // 
            // m_cmdDelete
            // 
            this.m_cmdDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cmdDelete.Appearance.Options.UseTextOptions = true;
            this.m_cmdDelete.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.m_cmdDelete.ImageIndex = 1;
            this.m_cmdDelete.ImageList = this.m_ilsMain;
            this.m_cmdDelete.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.m_cmdDelete.Location = new System.Drawing.Point(77, 3);
            this.m_cmdDelete.Name = "m_cmdDelete";
            this.m_cmdDelete.Size = new System.Drawing.Size(63, 67);
            this.m_cmdDelete.TabIndex = 22;
            this.m_cmdDelete.Text = "Delete";
            // 
            // m_cmdSave
            // 
            this.m_cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cmdSave.Appearance.Options.UseTextOptions = true;
            this.m_cmdSave.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.m_cmdSave.ImageIndex = 4;
            this.m_cmdSave.ImageList = this.m_ilsMain;
            this.m_cmdSave.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.m_cmdSave.Location = new System.Drawing.Point(8, 3);
            this.m_cmdSave.Name = "m_cmdSave";
            this.m_cmdSave.Size = new System.Drawing.Size(63, 67);
            this.m_cmdSave.TabIndex = 20;
            this.m_cmdSave.Text = "Save && Close";
            // 
            // lblLabel
            // 
            this.lblLabel.AllowDrop = true;
            this.lblLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.lblLabel.Location = new System.Drawing.Point(501, 47);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(56, 13);
            this.lblLabel.TabIndex = 4;
            this.lblLabel.Text = "Categorize:";
            // 
            // m_pnlStatus
            // 
            this.m_pnlStatus.Controls.Add(this.m_cmdSheduling);
            this.m_pnlStatus.Controls.Add(this.m_cmdAppointment);
            this.m_pnlStatus.Controls.Add(this.m_pnlSep5);
            this.m_pnlStatus.Controls.Add(this.m_cmdTracking);
            this.m_pnlStatus.Controls.Add(this.m_pnlSep4);
            this.m_pnlStatus.Controls.Add(this.m_cboEmail);
            this.m_pnlStatus.Controls.Add(this.m_pnlSep3);
            this.m_pnlStatus.Controls.Add(this.m_cboReminder);
            this.m_pnlStatus.Controls.Add(this.m_chkEmail);
            this.m_pnlStatus.Controls.Add(this.m_cmdRecurrence);
            this.m_pnlStatus.Controls.Add(this.m_chkReminder);
            this.m_pnlStatus.Controls.Add(this.lblShowTimeAs);
            this.m_pnlStatus.Controls.Add(this.m_pnlSep2);
            this.m_pnlStatus.Controls.Add(this.m_cmdInviteCancel);
            this.m_pnlStatus.Controls.Add(this.m_pnlSep1);
            this.m_pnlStatus.Controls.Add(this.m_cmdDelete);
            this.m_pnlStatus.Controls.Add(this.m_edtStatus);
            this.m_pnlStatus.Controls.Add(this.lblLabel);
            this.m_pnlStatus.Controls.Add(this.m_cmdSave);
            this.m_pnlStatus.Controls.Add(this.m_edtLabel);
            this.m_pnlStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlStatus.Location = new System.Drawing.Point(0, 0);
            this.m_pnlStatus.Name = "m_pnlStatus";
            this.m_pnlStatus.Size = new System.Drawing.Size(946, 75);
            this.m_pnlStatus.TabIndex = 38;
            // 
            // m_cmdSheduling
            // 
            this.m_cmdSheduling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cmdSheduling.Appearance.Options.UseTextOptions = true;
            this.m_cmdSheduling.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.m_cmdSheduling.ImageIndex = 8;
            this.m_cmdSheduling.ImageList = this.m_ilsMain;
            this.m_cmdSheduling.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.m_cmdSheduling.Location = new System.Drawing.Point(397, 3);
            this.m_cmdSheduling.Name = "m_cmdSheduling";
            this.m_cmdSheduling.Size = new System.Drawing.Size(69, 67);
            this.m_cmdSheduling.TabIndex = 55;
            this.m_cmdSheduling.Text = "Scheduling";
            // 
            // m_cmdAppointment
            // 
            this.m_cmdAppointment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cmdAppointment.Appearance.Options.UseTextOptions = true;
            this.m_cmdAppointment.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.m_cmdAppointment.ImageIndex = 7;
            this.m_cmdAppointment.ImageList = this.m_ilsMain;
            this.m_cmdAppointment.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.m_cmdAppointment.Location = new System.Drawing.Point(323, 3);
            this.m_cmdAppointment.Name = "m_cmdAppointment";
            this.m_cmdAppointment.Size = new System.Drawing.Size(69, 67);
            this.m_cmdAppointment.TabIndex = 54;
            this.m_cmdAppointment.Text = "Appointment";
            // 
            // m_pnlSep5
            // 
            this.m_pnlSep5.Location = new System.Drawing.Point(473, 0);
            this.m_pnlSep5.Name = "m_pnlSep5";
            this.m_pnlSep5.Size = new System.Drawing.Size(2, 75);
            this.m_pnlSep5.TabIndex = 53;
            // 
            // m_cmdTracking
            // 
            this.m_cmdTracking.Appearance.Options.UseTextOptions = true;
            this.m_cmdTracking.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.m_cmdTracking.ImageIndex = 6;
            this.m_cmdTracking.ImageList = this.m_ilsMain;
            this.m_cmdTracking.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.m_cmdTracking.Location = new System.Drawing.Point(160, 3);
            this.m_cmdTracking.Name = "m_cmdTracking";
            this.m_cmdTracking.Size = new System.Drawing.Size(63, 67);
            this.m_cmdTracking.TabIndex = 52;
            this.m_cmdTracking.Text = "Tracking";
            this.m_cmdTracking.Visible = false;
            // 
            // m_pnlSep4
            // 
            this.m_pnlSep4.Location = new System.Drawing.Point(707, 0);
            this.m_pnlSep4.Name = "m_pnlSep4";
            this.m_pnlSep4.Size = new System.Drawing.Size(2, 75);
            this.m_pnlSep4.TabIndex = 51;
            // 
            // m_pnlSep3
            // 
            this.m_pnlSep3.Location = new System.Drawing.Point(315, 0);
            this.m_pnlSep3.Name = "m_pnlSep3";
            this.m_pnlSep3.Size = new System.Drawing.Size(2, 75);
            this.m_pnlSep3.TabIndex = 50;
            // 
            // m_pnlSep2
            // 
            this.m_pnlSep2.Location = new System.Drawing.Point(232, 0);
            this.m_pnlSep2.Name = "m_pnlSep2";
            this.m_pnlSep2.Size = new System.Drawing.Size(2, 75);
            this.m_pnlSep2.TabIndex = 48;
            // 
            // m_cmdInviteCancel
            // 
            this.m_cmdInviteCancel.Appearance.Options.UseTextOptions = true;
            this.m_cmdInviteCancel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.m_cmdInviteCancel.ImageIndex = 2;
            this.m_cmdInviteCancel.ImageList = this.m_ilsMain;
            this.m_cmdInviteCancel.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.m_cmdInviteCancel.Location = new System.Drawing.Point(160, 3);
            this.m_cmdInviteCancel.Name = "m_cmdInviteCancel";
            this.m_cmdInviteCancel.Size = new System.Drawing.Size(63, 67);
            this.m_cmdInviteCancel.TabIndex = 47;
            this.m_cmdInviteCancel.Text = "Invite Attendees";
            // 
            // m_pnlSep1
            // 
            this.m_pnlSep1.Location = new System.Drawing.Point(150, 0);
            this.m_pnlSep1.Name = "m_pnlSep1";
            this.m_pnlSep1.Size = new System.Drawing.Size(2, 75);
            this.m_pnlSep1.TabIndex = 45;
            // 
            // m_timer
            // 
            this.m_timer.Interval = 1000;
            // 
            // m_pnlScheduling
            // 
            this.m_pnlScheduling.Controls.Add(this.m_ctrlScheduler);
            this.m_pnlScheduling.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlScheduling.Location = new System.Drawing.Point(0, 75);
            this.m_pnlScheduling.Name = "m_pnlScheduling";
            this.m_pnlScheduling.Size = new System.Drawing.Size(946, 557);
            this.m_pnlScheduling.TabIndex = 40;
            // 
            // m_ctrlScheduler
            // 
            this.m_ctrlScheduler.EndDate = new System.DateTime(2012, 12, 13, 15, 30, 20, 832);
            this.m_ctrlScheduler.Location = new System.Drawing.Point(2, 2);
            this.m_ctrlScheduler.Name = "m_ctrlScheduler";
            this.m_ctrlScheduler.Size = new System.Drawing.Size(942, 552);
            this.m_ctrlScheduler.StartDate = new System.DateTime(2012, 12, 13, 15, 30, 20, 832);
            this.m_ctrlScheduler.TabIndex = 0;
            // 
            // frmEditAppointment
            // 
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(946, 632);
            this.Controls.Add(this.m_pnlScheduling);
            this.Controls.Add(this.m_pnlMain);
            this.Controls.Add(this.m_pnlStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(536, 464);
            this.Name = "frmEditAppointment";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Untitled - Event";
            ((System.ComponentModel.ISupportInitialize)(this.m_cboOrganizer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcReminder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cboEmail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cboReminder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkEmail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkReminder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcDetails)).EndInit();
            this.gcDetails.ResumeLayout(false);
            this.gcDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEnd.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateStart.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkAllDayEvent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkPrivate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_edtStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlMain)).EndInit();
            this.m_pnlMain.ResumeLayout(false);
            this.m_pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtLocation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtSubject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_edtResource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cboSMS.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkSMS.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtOrganizer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkMeeting.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_edtLabel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlStatus)).EndInit();
            this.m_pnlStatus.ResumeLayout(false);
            this.m_pnlStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSep1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlScheduling)).EndInit();
            this.m_pnlScheduling.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Opens the editor for apt. entities preselects attendees for a new item, isShared makes
        /// the owner and sender addresses those of the shared-calendar user, and openRecurrenceForm
        /// opens the recurrence dialog on first activation. An exception from InitControls (an
        /// attendee the user may not see) propagates out of this constructor.
        /// </summary>
        public frmEditAppointment(ctrlBaseScheduler control, Appointment apt, bool openRecurrenceForm, IList<EntityBase> entities, bool isShared)
        {
            InitializeComponent();

            // Captures the designer X positions and organizer width before RepositionControls
            // moves anything. The non-meeting layout is computed as offsets from these captured
            // values.
            m_defaultLocationX1 = m_lblOrganizer.Location.X;
            m_defaultLocationX2 = m_txtOrganizer.Location.X;
            m_defaultSize = m_cboOrganizer.Width;
            m_isShared = isShared;

            m_schedulerControl = control;
            m_appointment = apt;
            m_ifOpenRecurrenceForm = openRecurrenceForm;
            m_aptController = new CustomController(m_schedulerControl, m_appointment);

            // A missing or non-CalendarLong tag yields null, which marks a new appointment. Save
            // creates the record in that case.
            m_calendarLong = m_appointment.CustomFields["Tag"] as CalendarLong;
            m_updateMode = m_calendarLong != null;

            if (m_calendarLong != null)
            {
                // Works on a clone, so relation, reminder and body edits do not touch the record
                // held by the appointment until Save assigns the clone as CustomItem.
                m_calendarLong = m_calendarLong.Clone();
            }

            // These preselected entities only survive when the record has no attendee relations.
            // InitControls otherwise rebuilds m_entityEmails from the stored relations.
            if (entities != null)
            {
                foreach (EntityBase entity in entities)
                {
                    IEntityItem item = CommonDB.GetEntityItem(entity);
                    EntityEmail entityEmail = new EntityEmail
                    {
                        EntityType = entity.EntityType,
                        Id = entity.Id,
                        Name = item.Name,
                        EmailAddress = item.EmailAddress
                    };
                    m_entityEmails.Add(entityEmail);
                }
            }

            if (apt.AllDay)
            {
                //为了设置好的默认时间
                m_lastStartTime = new DateTime(apt.Start.Year, apt.Start.Month, apt.Start.Day, 8, 0, 0);
                // For an all-day item the fallback interval is 08:00–08:30 on the start day.
                // Unticking All Day then restores a half-hour slot instead of a
                // midnight-to-midnight span.
                m_lastEndTime = new DateTime(apt.Start.Year, apt.Start.Month, apt.Start.Day, 8, 30, 0);
            }
            else
            {
                m_lastStartTime = apt.Start;
                m_lastEndTime = apt.End;

            }

            // Order matters: controls first, then text, then appointment values, then handlers.
            // UpdateForm sets check boxes and editors, and with InitEvents last those changes do
            // not run the change handlers.
            InitControls();
            ChangeUILanguage();
            UpdateForm();
            InitEvents();
        }

        /// <summary>
        /// Lazily filled cache behind EmailAddressItems. It is loaded once per form instance.
        /// </summary>
        private EmailAddressItem[] m_emailAddressItems;
        /// <summary>
        /// Designer X of the Recurrence button. RepositionButtons measures the gap between it and
        /// the Tracking button.
        /// </summary>
        private int m_defaultLocationRecurrence = 242;
        private int m_defaultLocationX1 = 92;
        private int m_defaultLocationX2 = 166;
        /// <summary>
        /// Placeholder only; the constructor replaces it with m_cboOrganizer's designer width
        /// (768), which the meeting layout restores.
        /// </summary>
        private int m_defaultSize = 580;
        private bool m_isShared = false;
        /// <summary>
        /// Cleared before the dialog opens in frmEditAppointment_Activated, so the activation that
        /// follows the dialog's close does not open it again.
        /// </summary>
        private bool m_ifOpenRecurrenceForm;

        private CalendarLong m_calendarLong;
        /// <summary>
        /// 修改变化的时间
        /// </summary>
        private DateTime m_lastEndTime;
        /// <summary>
        /// 修改变化的时间
        /// </summary>
        private DateTime m_lastStartTime;
        /// <summary>
        /// Body HTML captured by SaveHtmlBody. Save compares it with m_oldBodyText to decide
        /// whether to write the change marker.
        /// </summary>
        private string m_newBodyText;
        /// <summary>
        /// Body HTML recorded by the first timer tick after activation. If it is still null at
        /// save, any non-null body counts as changed.
        /// </summary>
        private string m_oldBodyText;
        /// <summary>
        /// Holds the recurrence state. btnRecurrence_CheckedChanged snaps the button back to this
        /// value, so only the recurrence dialog (or UpdateForm) changes it.
        /// </summary>
        private bool m_recurrenceChecked;
        /// <summary>
        /// Nesting depth for SuspendUpdate and ResumeUpdate. While it is above zero, the date, time
        /// and all-day handlers skip writing to the controller.
        /// </summary>
        private int m_suspendUpdateCount;
        /// <summary>
        /// Meeting mode. It controls the Send button, the header layout, the invite button text and
        /// the meeting flags written on save.
        /// </summary>
        private bool m_invitePressed = false;
        /// <summary>
        /// Entity picked from an attendee link. FormClosed opens it in the main window after this
        /// form is gone.
        /// </summary>
        private EntityBase SelectedEntity = null;

        /// <summary>
        /// Reminder lead times in minutes; -1 means no reminder of that kind. The property setters
        /// below keep the matching controls in step.
        /// </summary>
        private int m_emailTimeBeforeStart = -1;
        private IList<EntityEmail> m_entityEmails = new List<EntityEmail>();
        private int m_smsTimeBeforeStart = -1;
        private int m_popupTimeBeforeStart = -1;

        #region 访问器


        /// <summary>
        /// Sender addresses for the organizer list: those of the shared-calendar user when
        /// m_isShared is set, otherwise those of the current user. Loaded on first use and never
        /// refreshed.
        /// </summary>
        private EmailAddressItem[] EmailAddressItems
        {
            get
            {
                if (m_emailAddressItems == null)
                {
                    if (m_isShared)
                    {
                        m_emailAddressItems = UserDB.GetEmailAddressListFromUserId(SharedCalenderUserId);
                    }
                    else
                        m_emailAddressItems = UserDB.CurrentUserAddressList();
                }
                return m_emailAddressItems;
            }
        }
        
        /// <summary>
        /// 获取当前共享用户Id
        /// </summary>
        private Guid SharedCalenderUserId
        {
            // Asks the calendar storage module for the user id through an action key on every
            // read. The cast assumes the module answers with ParameterEventArgs<Guid>.
            get
            {
                IModule module = ModuleInfoCollection.InstanceOf()["Calendar.Main.Modules.Storage"].PrimaryModule;
                ParameterEventArgs<Guid> args = (ParameterEventArgs<Guid>)module.PerformAction("Calendar.Main.SupportedKeys.GetUserId", this, null); //设置当前操作为共享人操作
                return args.Value;

            }
        }

        /// <summary>
        /// Gets the intervals collection of the current scheduler.
        /// </summary>
        protected AppointmentStorage Appointments
        { get { return m_schedulerControl.Storage.Appointments; } }

        /// <summary>
        /// True inside any SuspendUpdate/ResumeUpdate pair, including nested ones.
        /// </summary>
        protected bool IsUpdateSuspended
        { get { return m_suspendUpdateCount > 0; } }
        #endregion

        #region Init Events

        /// <summary>
        /// 初始化控件的值
        /// </summary>
        private void InitControls()
        {
            // Default result is Cancel, so any close other than Save or Delete (which set OK)
            // reports a cancel.
            DialogResult = DialogResult.Cancel;
            // Taken from the record here; UpdateForm later overrides it from the appointment type,
            // which wins in the constructor.
            m_recurrenceChecked = m_calendarLong != null && m_calendarLong.Recurrence != null;

            m_cmdRecurrence.Checked = m_recurrenceChecked;
            m_cmdRecurrence.Text = m_recurrenceChecked ? LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdRecurrenceEdit")
                : LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdRecurrence");

            m_ctrlScheduler.ChangeRecurrence(m_cmdRecurrence.Checked);

            // Beyond the out fields, the lead times are pushed through the property setters, which
            // check and fill the reminder, email and SMS controls.
            GetReminderTime(out m_emailTimeBeforeStart, out m_smsTimeBeforeStart, out m_popupTimeBeforeStart);

            // With stored relations, the attendee list is rebuilt from them and replaces any
            // entities passed to the constructor.
            if (m_calendarLong != null && m_calendarLong.ItemRelations != null && m_calendarLong.ItemRelations.Count > 0)
            {
                m_entityEmails = new List<EntityEmail>();
                foreach (ItemRelation relation in m_calendarLong.ItemRelations)
                {
                    if (!relation.IsRemoved) //跳过已被删除的
                    {
                        EntityBase entity = new EntityBase(relation.LeftType, relation.LeftId);
                        IEntityItem item = CommonDB.GetEntityItem(entity);
                        // A null item means the direct lookup found nothing. For a contact, every
                        // ReferenceTo contact relation pointing at it is tried, and the first
                        // referring contact marked IfSystem is used. If none is found the form
                        // refuses to open by throwing.
                        if (item == null)
                        {
                            if (relation.LeftType == EntityType.Contact)
                            {
                                IList<EntityRelation> relations = ServerProvider.Server.EntityRelationDB.ListAllRelations(EntityType.Contact,
                                    EntityType.Contact, //关联对象类型
                                    EntityRelationType.ReferenceTo);//类型

                                for (int i = 0; i < relations.Count; i++) //过滤出有权限的用户
                                {
                                    if (relations[i].RightId == relation.LeftId)
                                    {
                                        item = CommonDB.GetEntityItem(new EntityBase(relation.LeftType, relations[i].LeftId));
                                        //判断权限
                                        if (item != null && item.IfSystem)
                                        {
                                            break;
                                        }
                                        item = null;
                                    }
                                }
                            }

                            if (item == null)
                            {
                                throw new InvalidOperationException(LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.PermissionDeniedMessage"));
                            }
                        }
                        else
                        {
                            if (item.EntityType == EntityType.User)
                            {
                                // A user with no address of its own takes the address of the
                                // contact linked to that user, if one exists.
                                if (string.IsNullOrEmpty(item.EmailAddress))
                                {
                                    Guid contactId = ServerProvider.Server.ContactDB.ReadContactIdFromUserId(item.Id, item.Id);
                                    ContactOwner entityBase = ServerProvider.Server.ContactDB.ContactFromContactId(contactId);
                                    if (entityBase != null)
                                        item.EmailAddress = entityBase.EmailAddress;
                                }
                            }

                        }

                        EntityEmail entityEmail = new EntityEmail
                        {
                            EntityType = entity.EntityType,
                            Id = entity.Id,
                            Name = item.Name,
                            EmailAddress = item.EmailAddress
                        };
                        m_entityEmails.Add(entityEmail);
                    }
                }

            }

            // Builds the attendee links from the list just assembled, or from the constructor's
            // entities when the record had no relations.
            SetParticipantText();

            //按钮设置
            if (m_calendarLong == null)
            {
                // New item: the invite button offers to send, the To strip is stretched to the
                // panel edge less 12 px, and the reminder starts ticked at 15 minutes. This runs
                // before InitEvents, so the reminder handlers stay silent.
                m_cmdInviteCancel.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdInviteSend");
                m_pnlTo.Width = m_pnlMain.Width - m_pnlTo.Left - 12;
                m_chkReminder.Checked = true;
                m_cboReminder.Text = "15 minutes";
            }
            else
            {
                //会议发起人
                if (m_calendarLong.Calendar.CalendarType == CalendarType.MeetingRequest)
                {
                    //点对点会议
                    m_cmdInviteCancel.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdInviteSend");
                    // A received meeting request keeps the send-invite wording and the stretched
                    // To strip.
                    m_pnlTo.Width = m_pnlMain.Width - m_pnlTo.Left - 12;
                }
                else
                {
                    // The organizer is one of this user's addresses, so the form opens in meeting
                    // mode with Tracking shown in the invite button's place.
                    if (IsInOwnerEmailAddresses(m_calendarLong.Calendar.Organizer))
                    {
                        //发起会议的是本地用户
                        m_invitePressed = true;
                        m_cmdInviteCancel.Visible = false; //已发送状态
                        m_cmdTracking.Visible = true;
                        m_cmdInviteCancel.SendToBack();

                    }
                    else
                    {
                        // Someone else's meeting: both invite and tracking are hidden, the buttons
                        // to their right slide left, and Subject and To widen to the panel edge.
                        m_cmdInviteCancel.Visible = false;
                        m_cmdInviteCancel.SendToBack();
                        m_cmdTracking.Visible = false;
                        RepositionButtons();
                        m_txtSubject.Width = m_pnlMain.Width - m_txtSubject.Left - 12;
                        m_pnlTo.Width = m_pnlMain.Width - m_pnlTo.Left - 12;
                    }
                }
            }

            // A stored record keeps its own private flag. A new item takes the sharing default,
            // except on someone else's calendar, where it is never private.
            if (m_calendarLong != null && m_calendarLong.Calendar != null)
                m_chkPrivate.Checked = m_calendarLong.Calendar.IsPrivate;
            else //检查配置
            {
                if (!Global.Global.IsViewingSharedCalendar)
                    m_chkPrivate.Checked = Client.Config.CalendarSharing.instanceOf().AppointmentsPrivateByDefault; //默认配置是否Pri
                else //查看别人的Calendar
                    m_chkPrivate.Checked = false;
            }

            m_chkPrivate.Visible = !Global.Global.IsViewingSharedCalendar;
            // Send is only offered in meeting mode.
            m_cmdSend.Visible = m_invitePressed;
            //设置固定控件的位置
            RepositionControls();
            // Writes the initial conflict and meeting status line from the controller's edited
            // copy.
            SetControlsPostion();
            SetFromList();
            SetBodyContent();

            // The details tab is shown first. Setting Checked before InitEvents keeps
            // cmdAppointment_CheckChanged from running.
            m_cmdAppointment.Checked = true;
            m_pnlScheduling.SendToBack();
            m_pnlMain.BringToFront();
        }

        /// <summary>
        /// 设置日程表控件
        /// </summary>
        private void SetScheduler()
        {
            // Combines each date editor's date with the time-of-day of its time editor, e.g. date
            // D with 14:30 gives D 14:30.
            DateTime startTime = m_dateStart.DateTime + m_timeStart.Time.TimeOfDay;
            DateTime endTime = m_dateEnd.DateTime + m_timeEnd.Time.TimeOfDay;
            Dictionary<Guid, string> entityDictionary = new Dictionary<Guid, string>();
            // The timeline's first row is the logged-in contact, or the shared user's contact when
            // viewing a shared calendar.
            Guid contactId = Global.Global.LoginContactId;
            string contactName = Global.Global.LoginContact.ToString();

            if (Global.Global.IsViewingSharedCalendar)
            {
                 UserItem item = UserDB.UserFromUserId(SharedCalenderUserId);
                 contactId = item.ContactId;
                 contactName = item.Name;
            }
            entityDictionary.Add(contactId, contactName);
            // Attendees are keyed by contact id. Duplicates and any entry whose address equals the
            // logged-in contact's are skipped, users are mapped to a contact by address, and other
            // entity types get no row.
            foreach (EntityEmail entityEmail in m_entityEmails)
            {
                if (entityEmail.EntityType == EntityType.Contact)
                {
                    if (!entityDictionary.ContainsKey(entityEmail.Id) && !(Global.Global.LoginContact.EmailAddress == entityEmail.EmailAddress))
                        entityDictionary.Add(entityEmail.Id, entityEmail.Name);
                }
                else if (entityEmail.EntityType == EntityType.User)
                {
                    Guid tempId = ContactDB.GetContactIdByEmailAddress(entityEmail.EmailAddress);
                    if (!entityDictionary.ContainsKey(tempId) && !(Global.Global.LoginContact.EmailAddress == entityEmail.EmailAddress))
                        entityDictionary.Add(tempId, entityEmail.Name);
                }

            }
            ScheduleRange range = new ScheduleRange(startTime, endTime, entityDictionary);

            // The last argument tells the timeline whether Send is visible, i.e. whether the form
            // is in meeting mode.
            m_ctrlScheduler.Reset(range, Appointments.Statuses, m_cmdSend.Visible);

            if (m_cmdRecurrence.Checked)
                m_ctrlScheduler.ChangeRecurrence(m_cmdRecurrence.Checked);
        }

        /// <summary>
        /// 设置签证
        /// </summary>
        /// <param name="charset">编码</param>
        /// <returns>签证</returns>
        private string SetSignature(string charset)
        {
            // Returns the path of an HTML file converted from the selected organizer's signature
            // MHT. It returns null with no selection, no signature or a missing file, and in that
            // case SetBodyContent leaves the editor unchanged.
            if (m_cboOrganizer.SelectedItem == null) //时为判断是否新建
                return null;

            EmailAddressItem address = (EmailAddressItem)m_cboOrganizer.SelectedItem;

            string signlocalFilePath = null;
            UserSignature userSignature = address.Signature;
            if (userSignature != null && userSignature.File != null)
            {
                if (File.Exists(userSignature.File))
                    signlocalFilePath = MhtLib.ConvertMhtToHtml(userSignature.File, Global.Global.OutgoingEmailPath);
            }
            return signlocalFilePath;
        }

        /// <summary>
        /// 重新排列按钮布局
        /// </summary>
        private void RepositionButtons()
        {
            m_pnlSep2.Visible = false;

            // With the designer values, 242 − 160 = 82, so every control right of the hidden
            // invite/tracking pair moves 82 px left to close the gap.
            int offset = m_defaultLocationRecurrence - m_cmdTracking.Location.X; //获取当前差值

            m_pnlSep3.Location = new System.Drawing.Point(m_pnlSep3.Location.X - offset, m_pnlSep3.Location.Y);
            m_pnlSep4.Location = new System.Drawing.Point(m_pnlSep4.Location.X - offset, m_pnlSep4.Location.Y);
            m_cmdRecurrence.Location = new System.Drawing.Point(m_cmdRecurrence.Location.X - offset, m_cmdRecurrence.Location.Y);
            lblShowTimeAs.Location = new System.Drawing.Point(lblShowTimeAs.Location.X - offset, lblShowTimeAs.Location.Y);
            m_edtStatus.Location = new System.Drawing.Point(m_edtStatus.Location.X - offset, m_edtStatus.Location.Y);
            m_edtLabel.Location = new System.Drawing.Point(m_edtLabel.Location.X - offset, m_edtLabel.Location.Y);
            m_chkReminder.Location = new System.Drawing.Point(m_chkReminder.Location.X - offset, m_chkReminder.Location.Y);
            m_chkEmail.Location = new System.Drawing.Point(m_chkEmail.Location.X - offset, m_chkEmail.Location.Y);
            m_cboReminder.Location = new System.Drawing.Point(m_cboReminder.Location.X - offset, m_cboReminder.Location.Y);
            m_cboEmail.Location = new System.Drawing.Point(m_cboEmail.Location.X - offset, m_cboEmail.Location.Y);
            lblLabel.Location = new System.Drawing.Point(lblLabel.Location.X - offset, lblLabel.Location.Y);
            m_cmdAppointment.Location = new System.Drawing.Point(m_cmdAppointment.Location.X - offset, m_cmdAppointment.Location.Y);
            m_cmdSheduling.Location = new System.Drawing.Point(m_cmdSheduling.Location.X - offset, m_cmdSheduling.Location.Y);
            m_pnlSep5.Location = new System.Drawing.Point(m_pnlSep5.Location.X - offset, m_pnlSep5.Location.Y);
        }

        /// <summary>
        /// 重新排列控件
        /// </summary>
        private void RepositionControls()
        {
            // Outside meeting mode the Send column is unused. With Send 63 px wide, the offset is
            // −84: the labels move from x 92 to 8, the fields from 166 to 82, and each field grows
            // by 84 px.
            if (!m_invitePressed)
            {
                int offset;
                int offset_org = -(m_cmdSend.Width + 21);
                offset = -offset_org;

                m_lblOrganizer.Location = new System.Drawing.Point(m_defaultLocationX1 + offset_org, m_lblOrganizer.Location.Y);
                m_cboOrganizer.Location = new System.Drawing.Point(m_defaultLocationX2 + offset_org, m_cboOrganizer.Location.Y);
                m_cboOrganizer.Width += offset;

                m_cmdTo.Location = new System.Drawing.Point(m_defaultLocationX1 + offset_org, m_cmdTo.Location.Y);
                m_pnlTo.Location = new System.Drawing.Point(m_defaultLocationX2 + offset_org, m_pnlTo.Location.Y);
                m_pnlTo.Width += offset;

                m_txtOrganizer.Location = new System.Drawing.Point(m_defaultLocationX2 + offset_org, m_txtOrganizer.Location.Y);
                m_txtOrganizer.Width += offset;

                lblSubject.Location = new System.Drawing.Point(m_defaultLocationX1 + offset_org, lblSubject.Location.Y);
                m_txtSubject.Location = new System.Drawing.Point(m_defaultLocationX2 + offset_org, m_txtSubject.Location.Y);
                m_txtSubject.Width += offset;

                lblLocation.Location = new System.Drawing.Point(m_defaultLocationX1 + offset_org, lblLocation.Location.Y);
                m_txtLocation.Location = new System.Drawing.Point(m_defaultLocationX2 + offset_org, m_txtLocation.Location.Y);
                m_txtLocation.Width += offset;

            }
            else
            {
                // Meeting mode puts back the captured designer positions and width, making room
                // for the Send button.
                m_lblOrganizer.Location = new System.Drawing.Point(m_defaultLocationX1, m_lblOrganizer.Location.Y);
                m_cboOrganizer.Location = new System.Drawing.Point(m_defaultLocationX2, m_cboOrganizer.Location.Y);
                m_cboOrganizer.Width = m_defaultSize;

                m_cmdTo.Location = new System.Drawing.Point(m_defaultLocationX1, m_cmdTo.Location.Y);
                m_pnlTo.Location = new System.Drawing.Point(m_defaultLocationX2, m_pnlTo.Location.Y);
                m_pnlTo.Width = m_defaultSize;

                m_txtOrganizer.Location = new System.Drawing.Point(m_defaultLocationX2, m_txtOrganizer.Location.Y);
                m_txtOrganizer.Width = m_defaultSize;

                lblSubject.Location = new System.Drawing.Point(m_defaultLocationX1, lblSubject.Location.Y);
                m_txtSubject.Location = new System.Drawing.Point(m_defaultLocationX2, m_txtSubject.Location.Y);
                m_txtSubject.Width = m_defaultSize;

                lblLocation.Location = new System.Drawing.Point(m_defaultLocationX1, lblLocation.Location.Y);
                m_txtLocation.Location = new System.Drawing.Point(m_defaultLocationX2, m_txtLocation.Location.Y);
                m_txtLocation.Width = m_defaultSize;
            }

        }

        /// <summary>
        /// 是否为当前登录用户的Email地址
        /// </summary>
        /// <param name="emailAddress">检方方法</param>
        /// <returns></returns>
        private bool IsInOwnerEmailAddresses(string emailAddress)
        {
            // Case-insensitive comparison against every loaded sender address; null or empty input
            // gives false.
            if (string.IsNullOrEmpty(emailAddress))
                return false;

            foreach (EmailAddressItem item in EmailAddressItems)
            {
                if (item.Address.ToLower() == emailAddress.ToLower())
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 设置邮件地址列表
        /// </summary>
        private void SetFromList()
        {
            // With no sender addresses, the read-only text box shows the stored organizer, the
            // shared user's address or the login address, and invite and send are disabled.
            EmailAddressItem[] items = EmailAddressItems;
            if (items.Length == 0)
            {
                // this SHOULD never happen, 
                // we can proceed with current user-address
                string emailAddress = null;

                if (m_calendarLong != null && m_calendarLong.Calendar != null)
                    emailAddress = m_calendarLong.Calendar.Organizer;
                else
                {
                    if (Global.Global.IsViewingSharedCalendar) //是否共享状态
                    {
                        UserItem item = UserDB.UserFromUserId(SharedCalenderUserId);
                        emailAddress = item.EmailAddress;
                    }
                    else
                        emailAddress = Global.Global.LoginContact.EmailAddress;
                }
                    
                m_cmdInviteCancel.Enabled = false;
                m_cmdSend.Enabled = false;

                m_txtOrganizer.Visible = true;
                m_txtOrganizer.Text = string.IsNullOrEmpty(emailAddress) ? Global.Global.LoginContact.EmailAddress : emailAddress;
                m_cboOrganizer.Visible = false;
            } //当没有时加载
            else
            {
                // With addresses, the combo is filled and a matching or default item is selected.
                // If the stored organizer matches none of them, nothing is selected and Save falls
                // back to the login contact's address.
                string emailAddress = null;
                if (m_calendarLong != null && m_calendarLong.Calendar != null)
                    emailAddress = m_calendarLong.Calendar.Organizer;

                m_txtOrganizer.Text = emailAddress;

                m_cboOrganizer.Properties.Items.Clear();

                foreach (EmailAddressItem item in items)
                {
                    // The stored organizer matches an item's Address without regard to case.
                    // Without a stored organizer the default account is selected.
                    m_cboOrganizer.Properties.Items.Add(item); if (emailAddress != null && string.Compare(emailAddress, item.Address, StringComparison.OrdinalIgnoreCase) == 0) m_cboOrganizer.SelectedItem = item;
                    if (emailAddress == null && item.IsDefault) m_cboOrganizer.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// 设置控件位置
        /// </summary>
        private void SetControlsPostion()
        {
            var builder = new StringBuilder();

            // Conflict Resolution

            AppointmentConflictsCalculator calculator = new AppointmentConflictsCalculator(m_schedulerControl.Storage.Appointments.Items);
            Appointment appointment = m_aptController.EditedAppointmentCopy;
            // Conflicts are computed for the edited copy over its own start–end interval against
            // all appointments in storage.
            var conflicts = calculator.CalculateConflicts(appointment, new TimeInterval(appointment.Start, appointment.End));
            // An existing appointment needs more than one conflict before the warning appears, a
            // new one needs only one. For example, an existing item with a single conflict shows
            // no warning.
            if (conflicts.Count > 1 || (m_aptController.IsNewAppointment && conflicts.Count > 0))
            {
                builder.Append("Conflicts with another appointment on your calendar. ");
            }

            if (m_calendarLong != null)
            {
                Calendar calendar = m_calendarLong.Calendar;

                // Canceled meetings are reported first. Otherwise the acceptance line only appears
                // for a meeting organized by someone else whose single participant is one of this
                // user's addresses.
                if (calendar.MeetingStatus == MeetingStatus.Canceled)
                {
                    builder.Append("Meeting has been Canceled. ");
                }
                else if (!IsInOwnerEmailAddresses(calendar.Organizer) && calendar.Participants.Length == 1 && IsInOwnerEmailAddresses(calendar.Participants[0].Email))
                {
                    // Only Accepted and Tentative add text; any other status leaves the line as
                    // is. The time shown is CreatedOn converted to local time.
                    ParticipantStatus status = calendar.Participants[0].Status;
                    if (status == ParticipantStatus.Accepted)
                        builder.AppendFormat("You accepted this meeting on {0}", calendar.CreatedOn.ToLocalTime());
                    else if (status == ParticipantStatus.Tentative)
                        builder.AppendFormat("You tentatived this meeting on {0}", calendar.CreatedOn.ToLocalTime());
                }
            }

            // The whole status line is replaced on each call, and every date or time change calls
            // this method.
            this.lblStatus.Text = builder.ToString();
        }

        #region 初始化事件
        private void InitEvents()
        {
            // Static subscription. Dispose removes it.
            LanguageService.OnLanguageChanged += new LanguageChangedDlg(LanguageService_OnLanguageChanged);

            Load += new EventHandler(frmEditAppointment_Load);
            Activated += new EventHandler(frmEditAppointment_Activated);
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(frmEditAppointment_FormClosed);
            m_cmdCancel.Click += new EventHandler(btnCancel_Click);
            m_cmdSave.Click += new EventHandler(btnSave_Click);
            m_cmdDelete.Click += new EventHandler(btnDelete_Click);
            m_cmdRecurrence.Click += new EventHandler(btnRecurrence_Click);
            m_cmdRecurrence.CheckedChanged += new EventHandler(btnRecurrence_CheckedChanged);

            m_chkEmail.CheckedChanged += new EventHandler(m_chkEmail_CheckedChanged);
            m_chkSMS.CheckedChanged += new EventHandler(m_chkSMS_CheckedChanged);

            m_txtSubject.TextChanged += new EventHandler(txtAppointmentSubject_TextChanged);
            m_chkAllDayEvent.CheckedChanged += new EventHandler(chkAllDayEvent_CheckedChanged);

            m_chkReminder.CheckStateChanged += new EventHandler(m_chkReminder_CheckStateChanged);
            m_cboReminder.SelectedIndexChanged += new EventHandler(m_cboReminder_SelectedIndexChanged);

            m_dateStart.EditValueChanged += new EventHandler(dateStart_EditValueChanged);
            m_dateEnd.EditValueChanged += new EventHandler(dateEnd_EditValueChanged);
            m_timeStart.EditValueChanged += new EventHandler(timeStart_EditValueChanged);
            m_timeEnd.EditValueChanged += new EventHandler(timeEnd_EditValueChanged);

            m_cmdTo.Click += new EventHandler(m_cmdTo_Click);
            m_timer.Tick += new EventHandler(m_timer_Tick);
            m_cmdInviteCancel.Click += new System.EventHandler(this.m_cmdInviteSend_Click);
            m_cmdTracking.Click += new EventHandler(m_lnkAttendees_Click);

            m_cmdAppointment.CheckedChanged += new EventHandler(cmdAppointment_CheckChanged);
            m_cmdSheduling.CheckedChanged += new EventHandler(cmdScheduling_CheckChanged);

            m_ctrlScheduler.OnChange += new EventHandler(m_ctrlScheduler_OnChange);
            m_ctrlScheduler.OnSend += new EventHandler(m_ctrlScheduler_OnSend);
        }
        private void cmdAppointment_CheckChanged(object sender, EventArgs e)
        {
            // Detaches the other button's handler while unchecking it, so its handler cannot run
            // and flip the panels back.
            if (m_cmdSheduling.Checked)
            {
                m_cmdSheduling.CheckedChanged -= new EventHandler(cmdScheduling_CheckChanged);
                m_cmdSheduling.Checked = false;
                m_cmdSheduling.CheckedChanged += new EventHandler(cmdScheduling_CheckChanged);
            }
            // Forces itself back on, so clicking the active tab leaves it active instead of
            // leaving both buttons off.
            m_cmdAppointment.Checked = true;
            m_pnlMain.BringToFront();
            m_pnlScheduling.SendToBack();
        }

        private void m_ctrlScheduler_OnSend(object sender, EventArgs e)
        {
            // Saves and sends directly; the attendee-address checks in m_cmdSend_Click are not
            // applied on this path.
            Save(true);
        }

        private void m_ctrlScheduler_OnChange(object sender, EventArgs e)
        {
            // Each assignment raises the date or time handlers, which write the new range into the
            // controller and refresh the status line.
            m_dateStart.EditValue = m_ctrlScheduler.StartDate.Date;
            m_dateEnd.EditValue = m_ctrlScheduler.EndDate.Date;
            m_timeStart.Time = m_ctrlScheduler.StartDate;
            m_timeEnd.Time = m_ctrlScheduler.EndDate;
        }

        protected void SuspendUpdate()
        {
            m_suspendUpdateCount++;
        }

        protected void ResumeUpdate()
        {
            // Never goes below zero, so an extra ResumeUpdate is harmless.
            if (m_suspendUpdateCount > 0)
                m_suspendUpdateCount--;
        }

        /// <summary>
        /// 设置主题显示
        /// </summary>
        private void SetTitle()
        {
            // Example: subject "Review" with All Day ticked gives "Review - Event"; an empty
            // subject gives "Untitled - Appointment".
            var type = "Appointment";
            if (m_chkAllDayEvent.Checked)
                type = "Event";
            Text = string.IsNullOrEmpty(m_txtSubject.Text) ?
                string.Format("Untitled - {0}", type) : string.Format("{0} - {1}", m_txtSubject.Text, type);
        }

        /// <summary>
        /// 设置与会者
        /// </summary>
        private void SetParticipantText()
        {
            // The old labels and their fonts are released before the list is rebuilt.
            while (m_pnlTo.Controls.Count > 0)
            {
                // Disposing a control removes it from its parent's Controls, which is what shrinks
                // the collection and ends this loop.
                LabelControl old = (LabelControl)m_pnlTo.Controls[0];
                old.Dispose();
                old.Appearance.Font.Dispose();
            }
            m_pnlTo.Controls.Clear();

            // Labels start at x = 3 with 3 px gaps, using each label's width after it joins the
            // panel. Widths of 60 and 80 put them at x 3 and 66.
            int offset = 3;
            foreach (EntityEmail entityEmail in m_entityEmails)
            {
                LabelControl label = new LabelControl();
                // The Tag carries the attendee, which link_Click reads to know which entity to
                // open.
                label.Tag = entityEmail;
                label.Text = entityEmail.Name;
                label.Click += new EventHandler(link_Click);
                label.MouseEnter += new EventHandler(link_MouseEnter);
                label.MouseLeave += new EventHandler(link_MouseLeave);
                label.AutoSizeMode = LabelAutoSizeMode.Vertical;
                label.Appearance.BackColor = Color.Transparent;
                label.Appearance.Font = new Font(
                    m_lblOrganizer.Font.FontFamily.Name,
                    m_lblOrganizer.Font.Size,
                    FontStyle.Underline,
                    GraphicsUnit.Point,
                    ((byte)(0)));
                label.Appearance.ForeColor = Color.DarkBlue;
                label.Appearance.Options.UseBackColor = true;
                label.Appearance.Options.UseFont = true;
                label.Appearance.Options.UseForeColor = true;
                label.Appearance.Options.UseTextOptions = true;
                label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                label.Appearance.ForeColor = Color.Blue;
                label.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

                m_pnlTo.Controls.Add(label);
                label.Location = new System.Drawing.Point(offset, 3);
                offset += label.Width + 3;
            }
        }

        private void link_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void link_MouseEnter(object sender, EventArgs e)
        {

            this.Cursor = Cursors.Hand;
        }

        private void link_Click(object sender, EventArgs e)
        {
            try
            {
                // Asks whether to save before leaving the form to open the attendee; Cancel keeps
                // the form open.
                DialogResult result = PELDEBEXMessageBox.Show(
                    LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.SaveMessage"),
                    LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.SaveCaption"),
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                    return;

                // Yes saves, without sending invitations, and Save closes the form itself. No closes
                // without saving. In both cases the selected entity is opened once FormClosed runs.
                if (result == DialogResult.Yes)
                    Save(false);

                // The sender is the attendee label built by SetParticipantText.
                EntityEmail entityEmail = (sender as LabelControl).Tag as EntityEmail;
                if (entityEmail == null)
                    return;

                SelectedEntity = new EntityBase(entityEmail.EntityType, entityEmail.Id);
                Close();
            }
            catch { }

        }

        /// <summary>
        /// 链接关联联系人
        /// </summary>
        /// <param name="entity">联系人EntityBase</param>
        private void LinkClient(EntityBase entity)
        {
            try
            {
                // The entity type picks the navigation list: contact, lead, account, or project
                // (user-group list). Any other type returns without navigating.
                IEntityItem item = CommonDB.GetEntityItem(entity);
                PELDEBEX.Client.Framework.Main.Shell.Types.NavBarItemType type = PELDEBEX.Client.Framework.Main.Shell.Types.NavBarItemType.ContactsList;
                SelectItemsArgs args;
                if (entity.EntityType == EntityType.Contact)
                {
                    type = PELDEBEX.Client.Framework.Main.Shell.Types.NavBarItemType.ContactsList;
                }
                else if (entity.EntityType == EntityType.Lead)
                {
                    type = PELDEBEX.Client.Framework.Main.Shell.Types.NavBarItemType.LeadsList;
                }
                else if (entity.EntityType == EntityType.Account)
                {
                    type = PELDEBEX.Client.Framework.Main.Shell.Types.NavBarItemType.CustomersList;
                }
                else if (entity.EntityType == EntityType.Project)
                {
                    type = PELDEBEX.Client.Framework.Main.Shell.Types.NavBarItemType.UserGroupList;
                }
                else
                    return;

                args = new SelectItemsArgs(entity.EntityType, new IEntityItem[] { item });
                // Switches the main window to the list first, then asks the business panel to
                // select the item within it.
                Actions.PerformAction("Main.Shell.Modules.frmMain", "Main.Shell.SupportedKeys.ShowNavBarItem", Global.Global.FrmMain, new PELDEBEX.Client.Framework.Main.Shell.EventArgs.ShowNavBarItemArgs(type));
                Actions.PerformAction("Main.BusinessPanel.Modules.ctrlBusinessPanel", "Main.BusinessPanel.SupportedKeys.SelectItems", this, args);
            }
            catch (Exception ex)
            {
                m_logger.Error("Failed to select items!", ex);
            }
        }

        /// <summary>
        /// 更新表单
        /// </summary>
        private void UpdateForm()
        {
            // Only an existing appointment can be deleted.
            m_cmdDelete.Enabled = !m_aptController.IsNewAppointment;
            m_chkAllDayEvent.Checked = m_aptController.AllDay;
            UpdateIntervalControls();
            // Recurrence cannot be changed on an occurrence (plain, deleted or changed), only on a
            // normal appointment or a pattern.
            m_cmdRecurrence.Enabled = ((m_appointment.Type != AppointmentType.Occurrence)
                && (m_appointment.Type != AppointmentType.DeletedOccurrence)
                && (m_appointment.Type != AppointmentType.ChangedOccurrence));
            m_recurrenceChecked = (m_appointment.Type == AppointmentType.Pattern);
            m_cmdRecurrence.Checked = m_recurrenceChecked;
            m_cmdRecurrence.Text = m_recurrenceChecked ? LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdRecurrenceEdit")
                 : LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdRecurrence");
            // A pattern's times are set through the recurrence dialog, so All Day and all four
            // date and time editors are locked.
            if (m_appointment.Type == AppointmentType.Pattern)
            {
                m_chkAllDayEvent.Checked = false;
                m_chkAllDayEvent.Enabled = false;
                m_timeStart.Enabled = false;
                m_timeEnd.Enabled = false;
                m_dateStart.Enabled = false;
                m_dateEnd.Enabled = false;

            }

            m_txtSubject.Text = m_aptController.Subject;
            m_txtLocation.Text = m_aptController.Location;
            // Status and label are looked up by the controller's ids in the storage collections.
            m_edtStatus.Status = Appointments.Statuses[m_aptController.StatusId];

            m_edtLabel.Label = Appointments.Labels[m_aptController.LabelId];
            m_edtResource.ResourceId = m_aptController.ResourceId;
            m_edtLabel.Storage = m_schedulerControl.Storage;
            m_edtStatus.Storage = m_schedulerControl.Storage;
            m_edtResource.Storage = m_schedulerControl.Storage;
            SetTitle();
        }

        /// <summary>
        /// 解析时间字符串
        /// </summary>
        /// <param name="ts">时间</param>
        /// <returns>解析后的字符串</returns>
        private static string TimespanToString(TimeSpan ts)
        {
            // Example: 1 day gives "1 day", 3 hours gives "3 hours", and any whole-hour count of
            // 12 or more below a day gives "0.5 days". Minutes beyond a whole hour are dropped.
            if (ts.Days > 0)
            {
                return ts.Days == 1 ? "1 day" : ts.Days + " days";
            }
            else if (ts.Hours > 0)
            {
                return ts.Hours == 1 ? "1 hour" : (ts.Hours < 12 ? ts.Hours + " hours" : "0.5 days");
            }

            return ts.Minutes + " minutes";
        }

        /// <summary>
        /// 时间字符串转换为时间结构
        /// </summary>
        /// <param name="strTimeSpan">时间字符</param>
        /// <returns>时间结构</returns>
        private static TimeSpan StringToTimeSpan(string strTimeSpan)
        {
            // Checks day, then hour, then minute, and needs a number before the unit (index > 0).
            // "2 hours" gives 2 h, and "0.5 day" gives 12 h.
            int index;
            if ((index = strTimeSpan.IndexOf("day")) > 0)
            {
                string subString = strTimeSpan.Substring(0, index).Trim();
                if (subString == "0.5")
                    return new TimeSpan(0, 12, 0, 0);

                // A non-integer such as "1.5 hours" makes Convert.ToInt32 throw a FormatException.
                Int32 val = Convert.ToInt32(subString);
                return new TimeSpan(val, 0, 0, 0);
            }
            if ((index = strTimeSpan.IndexOf("hour")) > 0)
            {
                string subString = strTimeSpan.Substring(0, index).Trim();
                Int32 val = Convert.ToInt32(subString);
                return new TimeSpan(0, val, 0, 0);
            }
            if ((index = strTimeSpan.IndexOf("minute")) > 0)
            {
                string subString = strTimeSpan.Substring(0, index).Trim();
                Int32 val = Convert.ToInt32(subString);
                return new TimeSpan(0, val, 0);
            }

            // Text with no known unit, including the empty text left by SelectedIndex = -1, falls
            // back to 15 minutes.
            return new TimeSpan(0, 0, 15, 0);
        }

        private void ShowRecurrenceForm()
        {
            // Does nothing when the scheduler has no recurrence support.
            if (!m_schedulerControl.SupportsRecurrence) return;
            // Kept so that, after applying, the form reloads only if the controller swapped in a
            // new edited copy.
            Appointment lastEditedAppointment = m_aptController.EditedAppointmentCopy;
            Appointment recurrentApt = m_aptController.PrepareToRecurrenceEdit();
            recurrentApt.AllDay = false;
            AppointmentRecurrenceForm form = new AppointmentRecurrenceForm(recurrentApt,
                m_schedulerControl.OptionsView.FirstDayOfWeek, m_aptController);
            try
            {
                form.LookAndFeel.ParentLookAndFeel = LookAndFeel.ParentLookAndFeel;
                DialogResult result = form.ShowDialog(this);
                // Abort removes the recurrence and OK applies it; any other result leaves it as it
                // was.
                if (result == DialogResult.Abort)
                {
                    m_aptController.RemoveRecurrence();
                    m_recurrenceChecked = false;
                }
                else if (result == DialogResult.OK)
                {
                    m_aptController.ApplyRecurrence(recurrentApt);
                    if (m_aptController.EditedAppointmentCopy != lastEditedAppointment)
                        UpdateForm();

                    m_recurrenceChecked = true;
                }
            }
            finally
            {
                if (form != null)
                    form.Dispose();
            }

            // Refreshes the editors from the controller, then locks them while the item recurs.
            UpdateIntervalControls();
            if (m_recurrenceChecked)
            {
                // Suspended so that chkAllDayEvent_CheckedChanged returns at once and does not
                // rewrite the controller's times.
                SuspendUpdate();
                m_chkAllDayEvent.Checked = false;
                ResumeUpdate();
                m_chkAllDayEvent.Enabled = false;
                m_dateStart.Enabled = false;
                m_dateEnd.Enabled = false;
                m_timeStart.Enabled = false;
                m_timeEnd.Enabled = false;
            }
            else
            {
                m_chkAllDayEvent.Enabled = true;
            }

        }

        /// <summary>
        /// 联动事件控制
        /// </summary>
        private void UpdateIntervalControls()
        {
            // Re-entry guard. Writing the editors below fires their change handlers, which see the
            // suspension and skip writing back to the controller.
            if (IsUpdateSuspended)
                return;
            SuspendUpdate();
            try
            {
                m_dateStart.EditValue = m_aptController.Start.Date;
                m_dateEnd.EditValue = m_aptController.End.Date;
                m_timeStart.EditValue = m_aptController.Start;
                m_timeEnd.EditValue = m_aptController.End;

                m_dateStart.Enabled = !m_aptController.AllDay;
                m_dateEnd.Enabled = !m_aptController.AllDay;
                m_timeStart.Enabled = !m_aptController.AllDay;
                m_timeEnd.Enabled = !m_aptController.AllDay;

            }
            finally
            {
                ResumeUpdate();
            }
        }

        private bool IsIntervalValid()
        {
            DateTime start = m_dateStart.DateTime + m_timeStart.Time.TimeOfDay;

            DateTime end = m_dateEnd.DateTime + m_timeEnd.Time.TimeOfDay;
            // Equal start and end pass. An end at 09:00 against a start at 10:00 on the same day
            // fails.
            return (end >= start);
        }
        private void UpdateAppointmentStatus()
        {
            AppointmentStatus status = m_edtStatus.Status;
            if (status == null)
                return;
            // The controller may return a different status, for example for an all-day item, and
            // the editor is only updated when it does.
            AppointmentStatus apptStatus = m_aptController.UpdateAppointmentStatus(status);
            if (apptStatus != status)
                m_edtStatus.Status = apptStatus;
        }

        #endregion
        #endregion


        private void cmdScheduling_CheckChanged(object sender, EventArgs e)
        {
            // Mirror of cmdAppointment_CheckChanged, with the other button's handler detached
            // while it is unchecked.
            if (m_cmdAppointment.Checked)
            {
                m_cmdAppointment.CheckedChanged -= new EventHandler(cmdAppointment_CheckChanged);
                m_cmdAppointment.Checked = false;
                m_cmdAppointment.CheckedChanged += new EventHandler(cmdAppointment_CheckChanged);
            }
            m_cmdSheduling.Checked = true;

            // Rebuilt every time the tab is shown, so attendee and time edits made on the details
            // tab appear.
            SetScheduler();

            m_pnlMain.SendToBack();
            m_pnlScheduling.BringToFront();
        }

        private void m_lnkAttendees_Click(object sender, EventArgs e)
        {
            // Only reachable through the Tracking button, which InitControls shows only when a
            // stored record exists.
            using (frmAttendees frmAttendees = new frmAttendees(m_calendarLong.Calendar))
            {
                frmAttendees.ShowDialog(this);
            }
        }

        private void m_chkEmail_CheckedChanged(object sender, EventArgs e)
        {
            if (m_chkEmail.Checked)
            {
                // Ticking selects the first preset, "0 minutes". Unticking clears the selection,
                // which StringToTimeSpan would read as 15 minutes.
                m_cboEmail.Enabled = true;
                m_cboEmail.SelectedIndex = 0;
            }
            else
            {
                m_cboEmail.Enabled = false;
                m_cboEmail.SelectedIndex = -1;
            }
        }

        private void m_chkSMS_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the email handler, this one does not change the combo's Enabled state.
            if (m_chkSMS.Checked)
                m_cboSMS.SelectedIndex = 0;
            else
                m_cboSMS.SelectedIndex = -1;

        }
        #region 锁定控件


        private void m_timer_Tick(object sender, EventArgs e)
        {
            // One-shot. It fires once, 1000 ms after activation, and records the loaded body as
            // the baseline for the change marker; a later activation keeps the first baseline.
            m_timer.Enabled = false;
            // First baseline only; later ticks keep it.
            if (m_oldBodyText == null)
                m_oldBodyText = m_ctrlDescription.Html;

        }
        #endregion

        private void m_cmdInviteSend_Click(object sender, EventArgs e)
        {
            // Toggles meeting mode. Entering it shows Send, relabels To and the invite button
            // (icon 0), moves the fields to make room, and returns to the details tab. Leaving it
            // reverses those changes.
            if (!m_invitePressed)
            {

                m_cmdSend.Visible = true;
                m_cmdTo.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdTo");
                m_invitePressed = true;
                m_cmdInviteCancel.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdInviteSend_Cancel");
                m_cmdInviteCancel.ImageIndex = 0;
                RepositionControls();
                if (!m_cmdAppointment.Checked)
                    m_cmdAppointment.Checked = true;
            }
            else
            {
                m_cmdSend.Visible = false;
                m_cmdTo.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdTo_Link");
                m_invitePressed = false;
                m_cmdInviteCancel.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdInviteSend");
                m_cmdInviteCancel.ImageIndex = 2;
                RepositionControls();
            }

        }

        private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
        {
            // The event may be raised off the UI thread, in which case the update is posted back
            // to the form's thread.
            if (InvokeRequired)
                BeginInvoke(new ChangeUILanguageDlg(ChangeUILanguage));
            else
                ChangeUILanguage();
        }

        private delegate void ChangeUILanguageDlg();

        private void ChangeUILanguage()
        {
            // While localization is disabled, the designer text stays.
            if (!LanguageService.Enabled)
                return;
            m_lblOrganizer.Text = LanguageService.GetString("Common.Label.Organizer");
            lblSubject.Text = LanguageService.GetString("Common.Label.Subject");
            lblLocation.Text = LanguageService.GetString("Common.Label.Location");
            lblLabel.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.lblLabel");
            lblStartTime.Text = LanguageService.GetString("Common.Label.StartTime");
            lblEndTime.Text = LanguageService.GetString("Common.Label.EndTime");
            lblShowTimeAs.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.lblShowTimeAs");
            lblResources.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.lblResources");

            m_cmdSave.Text = LanguageService.GetString("Common.Button.Save");
            m_cmdSend.Text = m_updateMode ? LanguageService.GetString("Common.Button.SendUpdate") : LanguageService.GetString("Common.Button.Send");
            if (!m_invitePressed)
                m_cmdTo.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdTo_Link"); //未发送状态
            else
                m_cmdTo.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdTo"); //已发送状态
            m_cmdCancel.Text = LanguageService.GetString("Common.Button.Cancel");
            m_cmdDelete.Text = LanguageService.GetString("Common.Button.Delete");
            // Always sets the plain recurrence wording. In the constructor, UpdateForm runs next
            // and puts back the edit wording for a pattern.
            m_cmdRecurrence.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdRecurrence");
            m_chkAllDayEvent.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_chkAllDayEvent");
            m_chkPrivate.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_chkPrivate");
            m_chkEmail.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_chkEmail");
            m_chkReminder.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_chkReminder");
            m_chkMeeting.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_chkMeeting");
            m_chkSMS.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_chkSMS");
            m_cmdAppointment.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdAppointment");
            m_cmdSheduling.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdSheduling");

            gcReminder.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.gcReminder");
            gcDetails.Text = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.gcDetails");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Save(false);
        }

        private void m_cmdSend_Click(object sender, EventArgs e)
        {
            // Sending needs at least one attendee with an address. Without one, a list containing
            // a project only gets a notice, otherwise the user may save without sending.
            bool emailAddressStatus = false;
            bool project = false;
            foreach (EntityEmail entityEmail in m_entityEmails)
            {
                if (!String.IsNullOrEmpty(entityEmail.EmailAddress))
                    emailAddressStatus = true;

                if (entityEmail.EntityType == EntityType.Project)
                    project = true;
            }

            if (!emailAddressStatus)
            {
                if (project)
                {
                    PELDEBEXMessageBox.Show(
                        LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdInviteSendCantSendProject"),
                        LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdInviteSendCantSend_Caption"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }
                else
                {
                    DialogResult result = PELDEBEXMessageBox.Show(
                        LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdInviteSendCantSend"),
                        LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdInviteSendCantSend_Caption"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                    // Yes saves without sending through the normal Save button path.
                    if (result == DialogResult.Yes)
                        btnSave_Click(sender, e);
                }
            }
            else
                Save(true);
        }

        #region btnSave

        private void Save(bool sendInvitation)
        {
            try
            {
                // In meeting mode, a body containing an image needs the user's confirmation before
                // saving goes on.
                if (m_invitePressed && HasImageInDescription())
                {
                    string message = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.MeetingWithImageBodyMessage");
                    string caption = LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.MeetingWithImageBodyCaption");
                    if (PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return;
                }

                if (m_calendarLong == null) //新建
                    m_calendarLong = new CalendarLong();

                if (m_calendarLong.Calendar == null)
                    m_calendarLong.Calendar = new Calendar();

                // The selected sender supplies the organizer address and name. Without a selection
                // the login address is used, with the name from the organizer text box.
                if (m_cboOrganizer.EditValue != null)
                {
                    m_calendarLong.Calendar.Organizer = ((EmailAddressItem)this.m_cboOrganizer.EditValue).Address; //设置Calendar对 发起人 的值
                    m_calendarLong.Calendar.OrganizerName = ((EmailAddressItem)this.m_cboOrganizer.EditValue).Name;
                }
                else
                {
                    m_calendarLong.Calendar.Organizer = Global.Global.LoginContact.EmailAddress;
                    m_calendarLong.Calendar.OrganizerName = m_txtOrganizer.Text;
                }

                m_calendarLong.Calendar.IsPrivate = m_chkPrivate.Checked;

                // The owner is the shared-calendar user when editing a shared calendar, else the
                // login user; the creator is always the login user.
                if (m_isShared)
                {
                    IModule module = ModuleInfoCollection.InstanceOf()["Calendar.Main.Modules.Storage"].PrimaryModule;
                    ParameterEventArgs<Guid> args = (ParameterEventArgs<Guid>)module.PerformAction("Calendar.Main.SupportedKeys.GetUserId", this, null);
                    m_calendarLong.Calendar.OwnerId = args.Value;
                }
                else
                {
                    m_calendarLong.Calendar.OwnerId = Global.Global.LoginUserId; //设置 ownerId 为登录人ID
                }


                m_calendarLong.Calendar.CreatorId = Global.Global.LoginUserId; //设置创建人为登录人

                // Order matters: SaveHtmlBody sets m_newBodyText, which the change check below
                // compares, and the relation and reminder steps rely on Calendar having been
                // created above.
                SaveHtmlBody();
                UpdateAssociatedEntities(); //保存联系人关联
                SetReminders();

                // When the body changed, the description becomes the marker. At 3:05 PM UTC with
                // the body "Agenda for the review", it reads "<PELDEBEX>3:05 PM</PELDEBEX>Agenda
                // for the review".
                if (m_oldBodyText != m_newBodyText)
                    m_aptController.Description = string.Format(BodyChangeMarker, DateTime.UtcNow.ToShortTimeString(), GetSubString(m_ctrlDescription.Html, 100));

                // When the conflict is not resolved, nothing is written to the controller and the
                // form stays open with the edits.
                if (m_aptController.IsConflictResolved())
                {
                    // Reached only after the conflict check passes; the fields are copied from the
                    // controls into the controller.
                    m_aptController.Subject = m_txtSubject.Text;
                    m_aptController.Location = m_txtLocation.Text;
                    m_aptController.SetStatus(m_edtStatus.Status);
                    m_aptController.SetLabel(m_edtLabel.Label);
                    m_aptController.AllDay = m_chkAllDayEvent.Checked;

                    // Runs after SetStatus and SetLabel on the controller, so the record's status
                    // id and category match the new choice.
                    SetStatus();
                    m_aptController.Start = m_dateStart.DateTime.Date + m_timeStart.Time.TimeOfDay;
                    m_aptController.End = m_dateEnd.DateTime.Date + m_timeEnd.Time.TimeOfDay;

                    // Overrides whatever SetReminders wrote: the reminder flag and time follow the
                    // Reminder check box and combo here.
                    m_aptController.HasReminder = m_chkReminder.Checked;
                    if(m_chkReminder.Checked)
                    {
                        m_aptController.ReminderTimeBeforeStart = StringToTimeSpan(m_cboReminder.Text);
                    }
                    m_aptController.ResourceId = m_edtResource.ResourceId;
                    m_calendarLong.Calendar.BodyBinaryFileId = Guid.Empty;

                    // An occurrence is saved with an empty record id.
                    if (m_appointment.Type == AppointmentType.Occurrence)
                        m_calendarLong.Calendar.Id = Guid.Empty;

                    //设置meetingId
                    if (!string.IsNullOrEmpty(m_calendarLong.Calendar.UID)) //此为会议ID
                        m_calendarLong.Calendar.IsPELDEBEXMeeting = m_calendarLong.Calendar.UID.EndsWith(".peldebex") && (m_invitePressed || m_calendarLong.Calendar.CalendarType == CalendarType.Meeting);
                    else
                        m_calendarLong.Calendar.IsPELDEBEXMeeting = m_invitePressed || m_calendarLong.Calendar.CalendarType == CalendarType.Meeting;                            


                    // The meeting flag set just above needs meeting mode or a Meeting-type record.
                    // When a UID exists, it also needs the UID to end with the fixed suffix
                    // checked there; for example, a UID without that suffix always gives false.
                    m_aptController.CustomItem = m_calendarLong;
                    // Both scheduler flags are set before ApplyChanges runs.
                    m_schedulerControl.IfMeetingRequest = m_invitePressed;
                    m_schedulerControl.SendInvitation = sendInvitation;
                    m_aptController.ApplyChanges();
                
                }
                else
                    return;

                // Reported as OK only after the changes were applied.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and shown, and the form closes with Cancel,
                // discarding the unsaved edits.
                m_logger.ErrorFormat("Exception in Save(..), message: {0}, stack: {1}", ex.Message, ex.StackTrace);
                PELDEBEXMessageBox.Show(
                    string.Format(LanguageService.GetString("Library.BaseSchedulerControl.frmEditAppointment.Message1"), ex.Message),
                    LanguageService.GetString("Library.BaseSchedulerControl.frmEditAppointment.Message1.Caption"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private bool HasImageInDescription()
        {
            // Case-insensitive search for an "<img" tag anywhere in the body HTML.
            return m_ctrlDescription.Html.ToLower().IndexOf("<img") > -1;
        }


        private static string GetSubString(string html, int length)
        {
            // Strips the markup first and keeps at most length characters; a 250-character text
            // becomes its first 100, and null stays null.
            string str = HtmlLib.GetInnerText(html);
            return ((str != null) && (str.Length > length)) ? str.Substring(0, length) : str;
        }

        private void SetBodyContent()
        {
            // A stored record loads its body from the temp MHT converted to HTML, or an empty body
            // if that file is missing. A new item gets the selected sender's signature, which
            // requires SetFromList to have run first.
            if (m_calendarLong != null && m_calendarLong.Calendar != null)
            {
                if (m_calendarLong.TempLoc != null && File.Exists(m_calendarLong.TempLoc))
                    m_ctrlDescription.LoadDocument(MhtLib.ConvertMhtToHtml(m_calendarLong.TempLoc, Global.Global.TempPath));
                else
                    m_ctrlDescription.Html = string.Empty;
            }
            else
            {
                string html = SetSignature(null);
                if (!string.IsNullOrEmpty(html))
                    m_ctrlDescription.LoadDocument(html);
            }
        }

        #region String Convert
        public string ParseText(string text, bool allow)
        {
            // Null is treated as empty, which yields an empty body. "a  b" becomes "a &nbsp;
            // &nbsp;b<br>" inside the html and body tags.
            if (text == null)
                text = String.Empty;
            StringBuilder sb = new StringBuilder(text);
            // Each space becomes " &nbsp;" so runs of spaces survive in HTML. When allow is false,
            // angle brackets and quotes are escaped. Each input line ends with <br>.
            sb.Replace(" ", " &nbsp;");
            if (!allow)
            {
                sb.Replace("<", "&lt;");
                sb.Replace(">", "&gt;");
                sb.Replace("\"", "&quot;");
            }

            StringReader reader = new StringReader(sb.ToString());
            StringWriter writer = new StringWriter();

            while (reader.Peek() > -1)
            {
                string line = reader.ReadLine();
                writer.Write(line + "<br>");
            }

            return string.Format("<html><head></head><body>{0}</body></html>", writer.GetStringBuilder());
        }
        #endregion
        private void SaveHtmlBody()
        {
            if (m_calendarLong == null)
                m_calendarLong = new CalendarLong();

            if (m_calendarLong.Calendar == null)
                m_calendarLong.Calendar = new Calendar();

            // The same HTML goes to the record's BodyText and to m_newBodyText for the change
            // check in Save.
            m_calendarLong.BodyText = m_ctrlDescription.Html; //获取HTML显示
            m_newBodyText = m_ctrlDescription.Html;
            // The previous temp MHT is deleted and a new one is written under the temp path, so
            // TempLoc always points at the body just saved.
            if (m_calendarLong.TempLoc != null && File.Exists(m_calendarLong.TempLoc))
                File.Delete(m_calendarLong.TempLoc);

            m_calendarLong.TempLoc = MhtLib.ConvertHtmlBodyToMht(new HtmlTextItem(m_ctrlDescription.Html, String.Empty), Global.Global.TempPath); //转换HTML到Mht
        }

        /// <summary>
        /// 设置swotch状态
        /// </summary>
        private void SetStatus()
        {
            // Copies the controller's status id and the category id matching the chosen label into
            // the record; nothing happens without a record.
            if (m_calendarLong != null && m_calendarLong.Calendar != null)
            {
                m_calendarLong.Calendar.VisualStatusId = m_aptController.StatusId;
                m_calendarLong.Calendar.VisualLabelId = GetCategoryId();
            }
        }

        /// <summary>
        /// 获取类别的Id
        /// </summary>
        /// <returns></returns>
        private Guid GetCategoryId()
        {
            Guid categoryId = Guid.Empty;
            try
            {
                // The category is found by comparing its Name with the label's DisplayName, and
                // the first match wins. No match, or any failure, gives Guid.Empty.
                AppointmentLabel label = m_aptController.GetLabel();
                IList<CalendarCategory> list = ServerProvider.Server.CalendarCategoryDB.ReadAll();
                foreach (CalendarCategory category in list)
                {
                    if (category.Name == label.DisplayName)
                    {
                        categoryId = category.Id;
                        break;
                    }
                }
            }
            catch { }
            return categoryId;
        }

        /// <summary>
        /// 设置提醒
        /// </summary>
        private void SetReminders()
        {
            // Within Save the record already exists; this guard only creates one when email or SMS
            // is ticked.
            if (m_calendarLong == null && (m_chkEmail.Checked || m_chkSMS.Checked))
                m_calendarLong = new CalendarLong();

            List<Reminder> reminders = new List<Reminder>();
            Reminder reminder = null;
            if (m_calendarLong != null)
            {
                // An existing reminder of the same kind is reused, keeping its other fields, and a
                // new one is made otherwise. Kinds whose box is unticked are left out of the
                // rebuilt array.
                reminder = GetReminder(m_calendarLong, ReminderType.Email);
                if (m_chkEmail.Checked)
                {
                    if (reminder == null)
                        reminder = new Reminder();

                    if (m_calendarLong.Calendar != null)
                        reminder.CalendarId = m_calendarLong.Calendar.Id;

                    // The preset text becomes whole minutes, e.g. "1 hour" gives 60 and "0.5 day"
                    // gives 720.
                    TimeSpan temtTimeSpan = StringToTimeSpan(m_cboEmail.Text);
                    m_emailTimeBeforeStart = (int)temtTimeSpan.TotalMinutes;
                    reminder.ReminderType = ReminderType.Email;
                    reminder.TimeBeforeStart = m_emailTimeBeforeStart;
                    reminder.SourceType = ReminderSourceType.User;
                    reminders.Add(reminder);
                }

                reminder = GetReminder(m_calendarLong, ReminderType.SMS);
                if (m_chkSMS.Checked)
                {
                    if (reminder == null)
                        reminder = new Reminder();

                    if (m_calendarLong.Calendar != null)
                        reminder.CalendarId = m_calendarLong.Calendar.Id;

                    TimeSpan temtTimeSpan = StringToTimeSpan(m_cboSMS.Text);
                    m_smsTimeBeforeStart = (int)temtTimeSpan.TotalMinutes;
                    reminder.ReminderType = ReminderType.SMS;
                    reminder.TimeBeforeStart = m_smsTimeBeforeStart;
                    reminder.SourceType = ReminderSourceType.User;
                    reminders.Add(reminder);
                }

                // The pop-up reminder is built the same way in both branches, and the controller's
                // reminder flag is raised when it is ticked.
                if (m_appointment.Type == AppointmentType.Normal)
                {
                    reminder = GetReminder(m_calendarLong, ReminderType.Portal);
                    if (m_chkReminder.Checked)
                    {

                        if (reminder == null)
                            reminder = new Reminder();

                        if (m_calendarLong.Calendar != null)
                            reminder.CalendarId = m_calendarLong.Calendar.Id;

                        reminder.ReminderType = ReminderType.Portal;
                        reminder.TimeBeforeStart = (int)StringToTimeSpan(m_cboReminder.Text).TotalMinutes;
                        reminder.SourceType = ReminderSourceType.User;
                        reminders.Add(reminder);
                        m_aptController.HasReminder = true;
                        m_aptController.ReminderTimeBeforeStart = StringToTimeSpan(m_cboReminder.Text);
                    }

                    // Replaces the whole reminder array with the ones built here.
                    m_calendarLong.Reminders = reminders.ToArray();

                }
                else
                {
                    reminder = GetReminder(m_calendarLong, ReminderType.Portal);
                    if (m_chkReminder.Checked)
                    {
                        if (reminder == null)
                            reminder = new Reminder();

                        if (m_calendarLong.Calendar != null)
                            reminder.CalendarId = m_calendarLong.Calendar.Id;

                        reminder.ReminderType = ReminderType.Portal;
                        reminder.TimeBeforeStart = (int)StringToTimeSpan(m_cboReminder.Text).TotalMinutes;
                        reminder.SourceType = ReminderSourceType.User;
                        reminders.Add(reminder);
                        m_aptController.HasReminder = true;
                        m_aptController.ReminderTimeBeforeStart = StringToTimeSpan(m_cboReminder.Text);
                    }
                    m_calendarLong.Reminders = reminders.ToArray();
                }

            }
        }
        
        /// <summary>
        /// 得到提醒时间
        /// </summary>
        /// <param name="emailTimeBeforeStart"></param>
        /// <param name="smsTimeBeforeStart"></param>
        /// <param name="popupTimeBeforeStart"></param>

        private void GetReminderTime(out int emailTimeBeforeStart, out int smsTimeBeforeStart, out int popupTimeBeforeStart)
        {
            // Every kind starts at -1 (none). Without a record the email reminder is switched off
            // and the method returns.
            emailTimeBeforeStart = -1;
            smsTimeBeforeStart = -1;
            popupTimeBeforeStart = -1;

            if (m_calendarLong == null)
            {
                m_chkEmail.Checked = false;
                m_cboEmail.Enabled = false;
                return;
            }

            // With no reminder array the property setters are not called, so the reminder controls
            // keep their earlier state.
            IList<Reminder> reminders = m_calendarLong.Reminders;
            if (reminders == null)
                return;

            // If a kind appears more than once, the last one wins.
            foreach (Reminder reminder in reminders)
            {
                if (reminder.ReminderType == ReminderType.Portal)
                    popupTimeBeforeStart = Convert.ToInt32(reminder.TimeBeforeStart);
                else if (reminder.ReminderType == ReminderType.Email)
                    emailTimeBeforeStart = Convert.ToInt32(reminder.TimeBeforeStart);
                else if (reminder.ReminderType == ReminderType.SMS)
                    smsTimeBeforeStart = Convert.ToInt32(reminder.TimeBeforeStart);
            }
            // The setters turn the minutes back into preset text and tick the matching boxes.
            EmailTimeBeforeStart = emailTimeBeforeStart;
            SMSTimeBeforeStart = smsTimeBeforeStart;
            PopupTimeBeforeStart = popupTimeBeforeStart;
        }

        /// <summary>
        /// 得到Reminder
        /// </summary>
        /// <param name="itemLong"></param>
        /// <param name="reminderType"></param>
        /// <returns></returns>
        private static Reminder GetReminder(CalendarLong itemLong, ReminderType reminderType)
        {
            // Returns the first reminder of the given kind, or null when there is none or the
            // record is null.
            if (itemLong != null)
            {
                foreach (Reminder reminder in itemLong.Reminders)
                {
                    if (reminder.ReminderType == reminderType)
                        return reminder;
                }
            }
            return null;
        }

        /// <summary>
        /// 设置会议邀请人
        /// </summary>
        private void UpdateAssociatedEntities()
        {
            // Merges attendees with stored relations by a "Type:Id" key, e.g. "Contact:{id}".
            // Relations still listed are kept unchanged, new attendees get new relations, and
            // dropped ones stay in the array with IsRemoved set.
            Dictionary<string, ItemRelation> itemRelationDictionary = new Dictionary<string, ItemRelation>();
            Dictionary<string, EntityEmail> entityEmailDictionary = new Dictionary<string, EntityEmail>();
            List<ItemRelation> itemRelations = new List<ItemRelation>();
            string key;
            // If the stored relations repeat a key, the last one wins.
            foreach (ItemRelation itemRelation in m_calendarLong.ItemRelations) //遍历m_calendarLong中 所有关联关系,如: 联系人／帐号 <-> 日程
            {
                key = string.Format("{0}:{1}", itemRelation.LeftType, itemRelation.LeftId);
                itemRelationDictionary[key] = itemRelation; //重新为其赋值 :联系人:MD ID -> 联系人 <-> 日程
            }

            foreach (EntityEmail entityEmail in m_entityEmails) //遍历 邀请人List并遍历 比较关联 将其加如itemRelations 集合
            {
                key = string.Format("{0}:{1}", entityEmail.EntityType, entityEmail.Id); //联系人 key
                // Two attendees with the same key make Add throw, and the exception surfaces
                // through Save's error handling.
                entityEmailDictionary.Add(key, entityEmail);

                if (itemRelationDictionary.ContainsKey(key))
                {
                    itemRelations.Add(itemRelationDictionary[key]); //加入集合
                }
                else
                {
                    // The new relation links the entity to this record's Calendar id.
                    ItemRelation itemRelation = new ItemRelation
                    {
                        LeftType = entityEmail.EntityType,
                        LeftId = entityEmail.Id,
                        RightType = ItemType.Calendar,
                        RightId = m_calendarLong.Calendar.Id,
                        IsRemoved = false
                    };

                    // A new system contact is stored as its user. The lookup tries the contact
                    // directly, then the first contact that refers to it through a ReferenceTo
                    // relation. If no user is found, it stays a contact.
                    if (entityEmail.IfSystem && entityEmail.EntityType == EntityType.Contact) //判断是否为系统联系人
                    {
                        UserShort user = ServerProvider.Server.UserDB.UserFromContactId(itemRelation.LeftId); //联系人类型需要转换为用户类型

                        if (user == null)
                        {
                            IList<EntityRelation> entityRelationList = ServerProvider.Server.EntityRelationDB.ListAllRelations(EntityType.Contact,
                                EntityType.Contact, //关联对象类型
                                EntityRelationType.ReferenceTo); //类型
                            for (int i = 0; i < entityRelationList.Count; i++) //过滤出有权限的用户
                            {
                                if (entityRelationList[i].RightId == itemRelation.LeftId) //找到与之相关的数据
                                {
                                    user = ServerProvider.Server.UserDB.UserFromContactId(entityRelationList[i].LeftId); //得到用户的ID
                                    break;
                                }
                            }
                        }

                        if (user != null)
                        {
                            itemRelation.LeftType = EntityType.User;
                            itemRelation.LeftId = user.Id;
                        }
                    }
                    
                    itemRelations.Add(itemRelation);//加入集合

                }

            }

            // Stored relations whose key no longer appears in the attendee list are kept and
            // flagged as removed.
            foreach (KeyValuePair<string, ItemRelation> pair in itemRelationDictionary)
            {
                if (!entityEmailDictionary.ContainsKey(pair.Key))
                {
                    ItemRelation itemRelation = pair.Value;
                    itemRelation.IsRemoved = true; //设置已经被删除
                    itemRelations.Add(itemRelation); //放入list集合
                }
            }

            m_calendarLong.ItemRelations = itemRelations.ToArray();

        }
        #endregion

        #region 事件
        private void frmEditAppointment_Load(object sender, System.EventArgs e)
        {
            //Set Focus:
            if (string.IsNullOrEmpty(m_txtSubject.Text))
            {
                this.ActiveControl = m_txtSubject;
                m_txtSubject.Focus();
            }
            else
            {
                this.m_ctrlDescription.Focus();
            }
        }

        private void frmEditAppointment_Activated(object sender, System.EventArgs e)
        {
            //锁定Body文本更改事件
            m_timer.Enabled = true;
            if (m_ifOpenRecurrenceForm)
            {
                // Cleared before the dialog opens, so the activation that follows its close does
                // not open it again.
                m_ifOpenRecurrenceForm = false;
                ShowRecurrenceForm();
            }
        }
        private void frmEditAppointment_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The layout is saved first. The chosen attendee is then opened after this form has
            // closed.
            Client.Config.Layout.InstanceOf().SaveLayout("Appointment", "frmEditAppointment", this);

            if (SelectedEntity != null)
                LinkClient(SelectedEntity);

        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            // Deletes the original appointment from storage directly, without going through the
            // controller, and closes with OK.
            m_appointment.Delete();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnRecurrence_Click(object sender, System.EventArgs e)
        {
            ShowRecurrenceForm();
        }

        private void btnRecurrence_CheckedChanged(object sender, EventArgs e)
        {
            // Undoes the toggle a click makes on the check button, keeping it in step with
            // m_recurrenceChecked, and tells the timeline the current state.
            m_cmdRecurrence.Checked = m_recurrenceChecked;
            m_cmdRecurrence.Text = m_recurrenceChecked ? LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdRecurrenceEdit")
               : LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.m_cmdRecurrence");
            //是否显示布局
            m_ctrlScheduler.ChangeRecurrence(m_cmdRecurrence.Checked);
        }

        private void txtAppointmentSubject_TextChanged(object sender, System.EventArgs e)
        {
            SetTitle();
        }

        private void chkAllDayEvent_CheckedChanged(object sender, System.EventArgs e)
        {
            // Skipped while suspended, e.g. when ShowRecurrenceForm clears the box.
            if (IsUpdateSuspended)
                return;

            m_aptController.AllDay = m_chkAllDayEvent.Checked;
            try
            {
                SuspendUpdate();
                if (m_chkAllDayEvent.Checked)
                {
                    // All day: the end date is the start date plus one and both times are
                    // midnight, so a start on day D gives D 00:00 to D+1 00:00.
                    m_dateEnd.DateTime = m_dateStart.DateTime.AddDays(1);
                    m_timeStart.Time = new DateTime(m_dateStart.DateTime.Year,
                        m_dateStart.DateTime.Month, m_dateStart.DateTime.Day, 0, 0, 0);

                    m_timeEnd.Time = m_timeStart.Time.AddDays(1);
                }
                else
                {
                    // Unticking restores the last timed interval kept by the date and time
                    // handlers (08:00–08:30 for an item that opened as all-day).
                    m_dateStart.DateTime = m_lastStartTime;
                    m_dateEnd.DateTime = m_lastEndTime;
                    m_timeStart.Time = m_lastStartTime;
                    m_timeEnd.Time = m_lastEndTime;
                }

                m_aptController.Start = m_dateStart.DateTime.Date + m_timeStart.Time.TimeOfDay;
                m_aptController.End = m_dateEnd.DateTime.Date + m_timeEnd.Time.TimeOfDay;
            }
            finally
            {
                ResumeUpdate();
            }
            // After ResumeUpdate this is only still suspended if an outer caller had suspended
            // too; otherwise the status is adjusted for the new interval.
            if (!IsUpdateSuspended)
                UpdateAppointmentStatus();
            UpdateIntervalControls();
            SetTitle();
        }

        private void m_cboReminder_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a preset ticks Reminder. The check handler is detached so it cannot reset
            // the combo to 15 minutes.
            m_chkReminder.CheckStateChanged -= new EventHandler(m_chkReminder_CheckStateChanged);
            m_chkReminder.Checked = true;
            m_chkReminder.CheckStateChanged += new EventHandler(m_chkReminder_CheckStateChanged);
        }

        private void m_chkReminder_CheckStateChanged(object sender, EventArgs e)
        {
            // The combo handler is detached while the combo is changed, so it does not re-tick the
            // box.
            m_cboReminder.SelectedIndexChanged -= new EventHandler(m_cboReminder_SelectedIndexChanged);
            if (m_chkReminder.Checked)
            {
                m_cboReminder.Enabled = true;
                // Ticking always resets the lead time to 15 minutes.
                m_cboReminder.Text = "15 minutes";
            }
            else
            {
                m_cboReminder.Enabled = false;
                m_cboReminder.SelectedIndex = -1;
            }
            m_cboReminder.SelectedIndexChanged += new EventHandler(m_cboReminder_SelectedIndexChanged);
        }
        private void dateStart_EditValueChanged(object sender, System.EventArgs e)
        {
            if (!IsUpdateSuspended)
            {
                // Only Start is written. The controller's End is read back afterwards, since
                // moving the start may also move it, and both are kept as the last timed interval.
                m_aptController.Start = m_dateStart.DateTime.Date + m_timeStart.Time.TimeOfDay;

                m_lastStartTime = m_aptController.Start;
                m_lastEndTime = m_aptController.End;
            }
            // Refreshes all four editors from the controller and recomputes the conflict line.
            UpdateIntervalControls();
            SetControlsPostion();
        }

        private void dateEnd_EditValueChanged(object sender, System.EventArgs e)
        {
            if (IsUpdateSuspended)
                return;

            // An end before the start is refused by putting the editor back to the controller's
            // end date. That reassignment raises this handler again with a valid interval.
            if (IsIntervalValid())
                m_aptController.End = m_dateEnd.DateTime + m_timeEnd.Time.TimeOfDay;
            else
                m_dateEnd.EditValue = m_aptController.End.Date;

            m_lastEndTime = m_aptController.End;
            SetControlsPostion();
        }

        private void timeStart_EditValueChanged(object sender, System.EventArgs e)
        {
            if (!IsUpdateSuspended)
            {
                m_aptController.Start = m_dateStart.DateTime.Date + m_timeStart.Time.TimeOfDay;

                m_lastStartTime = m_aptController.Start;
                m_lastEndTime = m_aptController.End;
            }
            UpdateIntervalControls();
            SetControlsPostion();
        }

        private void timeEnd_EditValueChanged(object sender, System.EventArgs e)
        {
            if (IsUpdateSuspended)
                return;

            // An end earlier than the start, e.g. 09:00 against 10:00 on the same day, puts the
            // time editor back to the controller's end time.
            if (IsIntervalValid())
                m_aptController.End = m_dateEnd.DateTime + m_timeEnd.Time.TimeOfDay;
            else
                m_timeEnd.EditValue = m_aptController.End.TimeOfDay;

            m_lastEndTime = m_aptController.End;
            SetControlsPostion();
        }
        #endregion

        private void m_cmdTo_Click(object sender, EventArgs e)
        {
            // Users in the list are turned into their system contacts before the address book
            // opens. These entries are changed in place, even if the dialog is canceled.
            TranslateUserToSystemContact(m_entityEmails); //设置Contact EMAIL为当前Id

            using (frmAddressBook form = new frmAddressBook())
            {
                form.InitEntities(m_entityEmails); //在添加新的 联系人对象时设置当前关联人
                if (form.ShowDialog() == DialogResult.OK)
                {

                    // The list is replaced only on OK, and the links are rebuilt from it.
                    m_entityEmails = form.SelectedItems; //点OK以后的结果
                    SetParticipantText(); //设置与会者

                }
            }

        }

        private void TranslateUserToSystemContact(IEnumerable<EntityEmail> entities)
        {
            // Each user entry is overwritten with the contact the login user has for that user,
            // including IfSystem. UpdateAssociatedEntities turns such system contacts back into
            // user relations on save.
            foreach (EntityEmail entity in entities)
            {
                if (entity.EntityType == EntityType.User)
                {
                    Guid contactId = ServerProvider.Server.ContactDB.ReadContactIdFromUserId(Global.Global.LoginUserId, entity.Id);
                    EntityBase entityBase = new EntityBase(EntityType.Contact, contactId);
                    IEntityItem item = CommonDB.GetEntityItem(entityBase);
                    entity.Id = item.Id;
                    entity.EntityType = item.EntityType;
                    entity.EmailAddress = item.EmailAddress;
                    entity.Name = item.Name;
                    entity.IfSystem = item.IfSystem;
                }
            }
        }

        #region Properties
        public int EmailTimeBeforeStart
        {
            get { return m_emailTimeBeforeStart; }
            set
            {
                m_emailTimeBeforeStart = value;

                string text = null;

                // Minutes become preset text: up to 30 are shown as minutes, up to 660 as whole
                // hours (60 gives "1 hour"), then 720 gives "0.5 day", 1440 gives "1 day", and
                // 2880 or more gives a whole-day count.
                if (m_emailTimeBeforeStart != -1)
                {
                    if (m_emailTimeBeforeStart <= 30)
                    {
                        {
                            text = string.Format("{0} minutes", m_emailTimeBeforeStart);
                        }
                    }
                    else if (m_emailTimeBeforeStart <= 660)
                    {
                        int result = m_emailTimeBeforeStart / 60;
                        text = string.Format("{0} hour", result);
                    }
                    else if (m_emailTimeBeforeStart == 720)
                    {
                        {
                            text = "0.5 day";
                        }
                    }
                    else if (m_emailTimeBeforeStart == 1440)
                    {
                        {
                            text = "1 day";
                        }
                    }
                    else if (m_emailTimeBeforeStart >= 2880)
                    {
                        int result = m_emailTimeBeforeStart / (24 * 60);
                        text = string.Format("{0} days", result);
                    }
                    // Ticks Email and writes the text. In the constructor this runs before
                    // InitEvents, so the check handler does not reset the combo to "0 minutes".
                    m_chkEmail.Checked = true;
                    m_cboEmail.Text = text;
                }
                else
                {
                    // -1 switches the email reminder off and disables its combo.
                    m_chkEmail.Checked = false;
                    m_cboEmail.Enabled = false;
                }
            }
        }

        public int SMSTimeBeforeStart
        {
            get { return m_smsTimeBeforeStart; }
            set
            {
                m_smsTimeBeforeStart = value;

                string text = null;

                // Same mapping as the email setter, except that only exactly 2880 becomes "2
                // days". With -1 the SMS controls are left unchanged.
                if (m_smsTimeBeforeStart != -1)
                {
                    if (m_smsTimeBeforeStart <= 30)
                    {
                        {
                            text = string.Format("{0} minutes", m_smsTimeBeforeStart);
                        }
                    }
                    else if (m_smsTimeBeforeStart <= 660)
                    {
                        int result = m_smsTimeBeforeStart / 60;
                        text = string.Format("{0} hour", result);
                    }
                    else if (m_smsTimeBeforeStart == 720)
                    {
                        {
                            text = "0.5 day";
                        }
                    }
                    else if (m_smsTimeBeforeStart == 1440)
                    {
                        {
                            text = "1 day";
                        }
                    }
                    else if (m_smsTimeBeforeStart == 2880)
                    {
                        int result = m_smsTimeBeforeStart / (24 * 60);
                        text = string.Format("{0} days", result);
                    }

                    m_chkSMS.Checked = true;
                    m_cboSMS.Text = text;
                }
            }
        }

        public int PopupTimeBeforeStart
        {
            get { return m_popupTimeBeforeStart; }
            set
            {
                m_popupTimeBeforeStart = value;

                string text = null;

                if (m_popupTimeBeforeStart != -1)
                {
                    {
                        if (m_popupTimeBeforeStart <= 30)
                        {
                            text = string.Format("{0} minutes", m_popupTimeBeforeStart);
                        }
                        else if (m_popupTimeBeforeStart <= 660)
                        {
                            int result = m_popupTimeBeforeStart / 60;
                            // Unlike the other two setters, this one picks singular or plural: 60
                            // gives "1 hour" and 180 gives "3 hours".
                            if (result <= 1)
                                text = string.Format("{0} hour", result);
                            else
                                text = string.Format("{0} hours", result);
                        }
                        else if (m_popupTimeBeforeStart == 720)
                        {
                            text = "0.5 day";
                        }
                        else if (m_popupTimeBeforeStart == 1440)
                        {
                            text = "1 day";
                        }
                        else if (m_popupTimeBeforeStart >= 2880)
                        {
                            int result = m_popupTimeBeforeStart / (24 * 60);
                            text = string.Format("{0} days", result);
                        }
                        // Ticking Reminder here raises its handler once events are wired, which
                        // resets the combo to 15 minutes, so the text is written after the tick.
                        m_chkReminder.Checked = true;
                        m_cboReminder.Text = text;
                    }
                }
                else
                {
                    // -1 only disables the combo; the Reminder box keeps its current state.
                    m_cboReminder.Enabled = false;
                }
            }
        }
        #endregion
    }


}
