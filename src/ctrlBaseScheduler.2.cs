/*
 * Shows and edits calendar appointments in a scheduler whose work days, work hours and view
 * display options come from the shared calendar configuration. Before the edit dialog opens, the
 * handler checks a server-side lock keyed by the calendar id, refuses to open when another user
 * holds it, otherwise takes the lock and releases it in a finally block. CreateAppointment stores
 * entities and a subject in fields and then starts a new appointment, and the edit handler reads
 * and clears those fields. The reminder handler always suppresses the built-in reminder window and
 * opens its own form only when the login user owns an alerted appointment.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraScheduler;
using DevExpress.Utils.Menu;

using log4net;

using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Library.FormLibrary;

using PELDEBEX.Client.Framework.GridControl;

using PELDEBEX.Client.Framework.License;
using PELDEBEX.Client.Framework.Interface.BaseDomMetaData;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;

using PELDEBEX.Client.Config;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.MeetingRequestReceived;

using PELDEBEX.Chilkat;
using PELDEBEX.Ical.Toolkit;

using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    public partial class ctrlBaseScheduler : SchedulerControl
    {
        /// <summary>
        /// One logger shared by every instance, named after the declaring type.
        /// </summary>
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Raised from the edit handler so a subscriber can fetch a calendar's body file when no
        /// local copy exists.
        /// </summary>
        public event DownloadFileDlg OnDownloadFile;

        /// <summary>
        /// Entities handed to the edit dialog; CreateAppointment sets them, and the edit handler
        /// replaces them with an empty list or nulls them afterwards.
        /// </summary>
        private IList<EntityBase> m_entities = null;
        /// <summary>
        /// Set by CreateAppointment so the next edit dialog fills in a default time and subject,
        /// then reset after that dialog closes.
        /// </summary>
        private bool m_ifCreateWithEntity = false;
        private String m_subject;

        //Dictionary for locking viewed appointments to prevent modifying
        private Dictionary<Int32, Int32> m_lockedAppointments = new Dictionary<int, int>();

        private bool ifMeetingRequest = false;
        private bool sendInvitation = false;

        public bool IfMeetingRequest
        {
            get { return ifMeetingRequest; }
            set { ifMeetingRequest = value; }
        }
        public bool SendInvitation
        {
            get { return sendInvitation; }
            set { sendInvitation = value; }
        }
        /// <summary>
        /// InitializeComponent must run first because it creates the component container; the
        /// configuration is applied and the handlers are wired after that.
        /// </summary>
        public ctrlBaseScheduler()
        {
            InitializeComponent();
            InitControls();
            InitEvents();
        }
        private void InitControls()
        {
            // BeginUpdate and EndUpdate batch the clear and the add, so the scheduler sees one
            // change instead of an empty work week in between.
            base.WorkDays.BeginUpdate();
            base.WorkDays.Clear();
            base.WorkDays.Add(CalendarConfig.instanceOf().WorkWeekDays.GetWeekDays());
            base.WorkDays.EndUpdate();
            base.MonthView.CompressWeekend = CalendarConfig.instanceOf().MonthCompressWeekend;
            base.MonthView.ShowWeekend = CalendarConfig.instanceOf().MonthShowWeekend;
            base.DayView.ShowWorkTimeOnly = CalendarConfig.instanceOf().DayShowWorkTimeOnly;
            base.DayView.WorkTime = new DevExpress.XtraScheduler.TimeOfDayInterval(CalendarConfig.instanceOf().DayStartTime, CalendarConfig.instanceOf().DayEndTime);
            // The boolean setting maps only to Always or Never.
            base.WeekView.AppointmentDisplayOptions.StartTimeVisibility = CalendarConfig.instanceOf().WeekShowStartTime
                ? AppointmentTimeVisibility.Always
                : AppointmentTimeVisibility.Never;
            base.WeekView.AppointmentDisplayOptions.EndTimeVisibility = CalendarConfig.instanceOf().WeekShowEndTime
                ? AppointmentTimeVisibility.Always
                : AppointmentTimeVisibility.Never;
            base.WeekView.AppointmentDisplayOptions.StatusDisplayType = CalendarConfig.instanceOf().WeekStatusDisplayType;

        }

        private void InitEvents()
        {
            //This event fires before a form with detailed information about an appointment ("Edit dialog") is shown.
            //When an appointment detail dialog is shown, we need to verify that there are no other
            //user(s) viewing that appointment, in order to prevent write conflicts. When the finally button 
            //OK/Save/Close is pressed on the appointment detail dialog, the record is unlocked.
            base.EditAppointmentFormShowing += new AppointmentFormEventHandler(ctrlBaseScheduler_EditAppointmentFormShowing);
            base.RemindersFormShowing += new RemindersFormEventHandler(ctrlBaseScheduler_RemindersFormShowing);
        }

        /// <summary>
        /// Scans the alerts until it finds one whose appointment Tag holds a calendar owned by the
        /// login user. If one is found, the whole alert list goes to the custom reminders form,
        /// including alerts for calendars owned by others.
        /// </summary>
        private void ctrlBaseScheduler_RemindersFormShowing(object sender, RemindersFormEventArgs e)
        {
            bool isFind = false;            
            for (int i = 0; i < e.AlertNotifications.Count; i++)
            {
                PELDEBEX.ServerCluster.Calendar.CalendarLong calendar = (PELDEBEX.ServerCluster.Calendar.CalendarLong)e.AlertNotifications[i].ActualAppointment.CustomFields["Tag"];
                if (calendar.Calendar.OwnerId == Global.LoginUserId)
                {
                    isFind = true;
                    break;
                }            

            }
            if (isFind)
            {
                frmRemindersForm frm = new frmRemindersForm(this);
                ReminderEventArgs reminderEventArgs = new ReminderEventArgs(e.AlertNotifications);
                frm.OnReminderAlert(reminderEventArgs);
            }

            //This line prevents the dialog from showing because we trigger this event in the reminders timer.
            //This could cause any other owners who share calendar to get one popup, 
            //so we need to check if that appiontment is on my own calendar
            e.Handled = true; //防止应答窗口显示
        }

        /// <summary>
        /// When this returns early because another user holds the lock, the return comes before the
        /// try block. The finally block therefore never deletes a lock this user did not take.
        /// </summary>
        private void ctrlBaseScheduler_EditAppointmentFormShowing(object sender, AppointmentFormEventArgs e)
        {
            #region
            //Lock the appointment being edited
            PELDEBEX.ServerCluster.Calendar.CalendarLong calendarLong = (PELDEBEX.ServerCluster.Calendar.CalendarLong)e.Appointment.CustomFields["Tag"];

            if (calendarLong != null)
            {

                // A null result means nobody holds the lock. A lock already held by the login user
                // is reused without a warning.
                Guid? lockedBy = ServerProvider.Server.CatalogStore.Retrieve(CatalogType.Calendar, calendarLong.Calendar.Id);
                
                if (lockedBy != null && lockedBy != Global.LoginUserId)
                {
                    PELDEBEX.Client.Framework.Business.UserItem user = UserDB.UserFromUserId(lockedBy.Value);
                    string userName = "";
                    // If the lock owner cannot be resolved, the message is formatted with an empty
                    // name.
                    if (user != null) userName = user.Name;
                    PELDEBEXMessageBox.Show(this, String.Format(PELDEBEX.Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.ctrlBaseSchedular.AppointmentLockedMessage"), userName),
                        PELDEBEX.Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.PermissionDeniedCaption"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    e.Handled = true;
                    return;

                }

                //If we get this far, we try and update the lock info with the user id of
                //the current user.
                ServerProvider.Server.CatalogStore.Store(CatalogType.Calendar, calendarLong.Calendar.Id, Global.LoginUserId);
            }



            // The lock taken above is released however the editing ends, even when it throws.
            try
            {
                Appointment apt = e.Appointment;
                bool isNewAppointment = Storage.Appointments.IsNewAppointment(apt);
                // Only an appointment that is both recurring and new opens read-only.
                bool isReadOnly = (apt.IsRecurring && isNewAppointment);

                PELDEBEX.ServerCluster.Calendar.CalendarLong calendar = (PELDEBEX.ServerCluster.Calendar.CalendarLong)apt.CustomFields["Tag"];
                if (m_ifCreateWithEntity)
                {
                    DateTime nowTime = DateTime.Now;
                    // This rounds down to the whole hour and adds one hour, in local time. For example, 14:37
                    // gives a start of 15:00 and an end of 16:00.
                    apt.Start = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, 0, 0).AddHours(1);
                    apt.End = apt.Start.Add(new TimeSpan(1, 0, 0));
                    apt.Subject = this.m_subject;
                }
                else
                {
                    // A new, untagged, timed appointment spanning exactly 24 hours, such as
                    // midnight to the next midnight, is narrowed to 08:00 to 08:30 on its start
                    // day.
                    if (calendar == null)
                    {
                        if (!apt.AllDay)
                        {
                            TimeSpan datetimespan = apt.End.Subtract(apt.Start);
                            if (datetimespan.TotalHours == 24)
                            {
                                apt.Start = new DateTime(apt.Start.Year, apt.Start.Month, apt.Start.Day, 8, 0, 0);
                                apt.End = new DateTime(apt.Start.Year, apt.Start.Month, apt.Start.Day, 8, 30, 0);
                            }
                        }
                    }
                }

                #region download email body file if exists
                // The download is requested only when the calendar has a body file id and either
                // no temp path is recorded or the file at that path is gone.
                if ((calendar != null) && (calendar.Calendar != null) &&
                    (calendar.Calendar.BodyBinaryFileId != Guid.Empty) &&
                    ((calendar.TempLoc == null) || (!File.Exists(calendar.TempLoc))))
                {
                    OnDownloadFile(this, calendar);
                }
                #endregion

                // Entities passed in by CreateAppointment survive only when the calendar is null
                // or has no ItemRelations. Otherwise, and whenever nothing was passed, the dialog
                // gets a fresh empty list.
                if ((calendar != null && calendar.ItemRelations != null) || m_entities == null)
                {
                    m_entities = new List<EntityBase>();
                }

                try
                {
                    using (frmEditAppointment frm = new frmEditAppointment(this, apt, isReadOnly, m_entities, Global.IsViewingSharedCalendar))
                    {
                        // When LookAndFeel is null the dialog is not shown and e.DialogResult
                        // keeps its previous value.
                        if (frm.LookAndFeel != null)
                        {
                            frm.LookAndFeel.ParentLookAndFeel = LookAndFeel.ParentLookAndFeel;
                            e.DialogResult = frm.ShowDialog();
                        }
                    }
                }
                catch (System.InvalidOperationException ex)
                {
                    // An InvalidOperationException from the dialog is logged and shown under the
                    // permission-denied caption; any other exception passes through after the
                    // finally block releases the lock.
                    m_logger.Error(ex);
                    PELDEBEXMessageBox.Show(this, ex.Message, PELDEBEX.Client.Language.LanguageService.GetString("Form.Library.BaseSchedulerControl.frmEditAppointment.PermissionDeniedCaption"),
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Exclamation);
                }

                // Marks the event handled so the scheduler does not open its own edit form after
                // this one.
                e.Handled = true;

                // A recurrence pattern is dropped from the selection after editing.
                if ((apt.Type == AppointmentType.Pattern) && SelectedAppointments.Contains(apt))
                    SelectedAppointments.Remove(apt);

                this.Refresh(); //so when gridentity quits, gridcontrol displays the correct items

                // Resetting these keeps the next edit from being treated as a creation with
                // entities.
                m_entities = null;
                m_ifCreateWithEntity = false;
            }
            finally
            {
                //Unlock the appointment
                if (calendarLong != null) ServerProvider.Server.CatalogStore.Delete(CatalogType.Calendar,calendarLong.Calendar.Id);
            }
            #endregion
        }
        /// <summary>
        /// CreateNewAppointment brings up the edit form, whose showing handler reads the three
        /// fields set here; they must be assigned before that call. The allDay and recurring
        /// arguments are not read.
        /// </summary>
        public void CreateAppointment(NewAppointmentEventArgs args, bool allDay,bool recurring)
        {
            m_ifCreateWithEntity = true;
            this.m_entities = args.Entities;
            this.m_subject = args.Subject;
            this.CreateNewAppointment();
        }
    }
}
