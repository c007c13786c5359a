/*
 * Wraps the scheduler control with the calendar's own behaviour. It applies the calendar
 * configuration at construction and replaces the built-in reminder window with one that shows only
 * the logged-in user's own reminders. It also replaces the built-in edit form with one window per
 * item, guarded by a server-side lock. Callers may first pass arguments through CreateAppointment.
 * The edit-form handler then reads them once and resets them. Two mirrored dictionaries track the
 * open edit windows by item id. Each window's Closed handler removes its entries and releases that
 * item's lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Schedule;
using DevExpress.Skins;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Library.WindowsAPI;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Utils.Common;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Cache.Shared;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    public class CtrlBaseScheduler : SchedulerControl
    {
        private static readonly ILogger _logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        /// <summary>
        /// Maps each open edit window to the calendar item id it edits. It is kept in step with the
        /// next dictionary, so that a closing window can find its id.
        /// </summary>
        private readonly IDictionary<FrmEditAppointment, Guid> _editingAppointmentForms;
        /// <summary>
        /// Reverse map used to focus an existing window for an item instead of opening a second
        /// one.
        /// </summary>
        private readonly IDictionary<Guid, FrmEditAppointment> _editingAppointmentFormsById;
        /// <summary>
        /// Guards both window dictionaries. Both the open and close paths take it through
        /// TimedLock.
        /// </summary>
        private readonly object _syncRoot = new object();
        /// <summary>
        /// This field and the subject and id fields below hold one-shot arguments from
        /// CreateAppointment. The edit-form handler consumes them and puts them back to their
        /// defaults.
        /// </summary>
        private IList<Entity> _entities;
        private FrmReminder _frmReminder;
        /// <summary>
        /// Base colour for the today highlight in month view. It is refreshed from the active skin.
        /// </summary>
        private Color _todayColor;
        private bool _useNewAppointmentArgs;
        private Guid _opportunityId;
        private Guid _noteId;
        private Guid _phoneId;
        private string _subject;
        private Guid _taskId;
        private IContainer components;

        public bool IfMeetingRequest { get; set; }
        public bool SendInvitation { get; set; }

        public CtrlBaseScheduler()
        {
            InitializeComponent();
            _editingAppointmentForms = new Dictionary<FrmEditAppointment, Guid>();
            _editingAppointmentFormsById = new Dictionary<Guid, FrmEditAppointment>();
            // Runs after the dictionaries exist. The settings step also seeds the today colour.
            InitializeSchedulerSettings();
            InitializeSchedulerEvents();
        }

        public event DownloadFileDlg OnDownloadFile;

        /// <summary>
        /// Reads CalendarConfig once. Later configuration changes are not applied by this method.
        /// </summary>
        private void InitializeSchedulerSettings()
        {
            var config = CalendarConfig.InstanceOf();
            DayView.ShowWorkTimeOnly = config.DayShowWorkTimeOnly;
            DayView.WorkTime = new TimeOfDayInterval(config.DayStartTime, config.DayEndTime);

            var workDays = WorkDays;
            // BeginUpdate/EndUpdate batch the clear-and-add, so the view lays out once rather than
            // after each change.
            workDays.BeginUpdate();
            workDays.Clear();
            workDays.Add(config.WorkWeekDays.GetWeekDays());
            workDays.EndUpdate();

            MonthView.ShowWeekend = config.MonthShowWeekend;
            MonthView.CompressWeekend = config.MonthCompressWeekend;
            MonthView.AppointmentDisplayOptions.StartTimeVisibility =
                config.MonthShowStartTime ? AppointmentTimeVisibility.Always : AppointmentTimeVisibility.Never;
            MonthView.AppointmentDisplayOptions.EndTimeVisibility =
                config.MonthShowEndTime ? AppointmentTimeVisibility.Always : AppointmentTimeVisibility.Never;
            MonthView.AppointmentDisplayOptions.StatusDisplayType = config.MonthStatusDisplayType;

            DayView.AllDayAreaScrollBarVisible = true;

            // Calls the style handler directly so the today colour is set before the first skin
            // change ever fires.
            DevExpress_LookAndFeel_UserLookAndFeel_Default_StyleChanged(this, EventArgs.Empty);
        }

        private void InitializeSchedulerEvents()
        {
            EditAppointmentFormShowing += SchedulerControl_EditAppointmentFormShowing;
            RemindersFormShowing += SchedulerControl_RemindersFormShowing;
            CustomDrawTimeCell += SchedulerControl_CustomDrawTimeCell;
            // The reminder subscription follows the storage: each newly assigned storage gets its
            // alert hooked here.
            StorageChanged += CtrlBaseScheduler_StorageChanged;
            UserLookAndFeel.Default.StyleChanged += DevExpress_LookAndFeel_UserLookAndFeel_Default_StyleChanged;
        }

        private void CtrlBaseScheduler_StorageChanged(object sender, EventArgs e)
        {
            // A storage that has been cleared to null has nothing to subscribe to.
            if (this.Storage == null) return;
            this.Storage.ReminderAlert += new DevExpress.XtraScheduler.ReminderEventHandler(this.ReminderAlert);
        }

        private void FrmReminder_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the field makes the next alert build a fresh reminder window.
            if (_frmReminder != null)
            {
                _frmReminder.FormClosed -= FrmReminder_FormClosed;
                _frmReminder = null;
            }
        }

        private void ReminderAlert(object sender, ReminderEventArgs e)
        {
            // Only alerts on a calendar the logged-in user owns are shown, so someone viewing a
            // shared calendar gets no popups for the owner's items.
            List<DevExpress.XtraScheduler.Reminder> ownReminders = new List<DevExpress.XtraScheduler.Reminder>();
            foreach (DevExpress.XtraScheduler.Reminder reminder in e.Reminders)
            {
                // Each reminder's appointment must carry a CalendarLong in the calendar custom
                // field. Its calendar's owner id is then compared with the logged-in user.
                if (((CalendarLong)reminder.Appointment.CustomFields[CalendarConstant.CALENDARITEMCUSTOMFIELD]).Calendar.OwnerId == Global.LoginUserId)
                {
                    ownReminders.Add(reminder);
                }
            }
            if (ownReminders.Count == 0) return;
            // Replacing the arguments means the reminder window receives only the filtered list.
            e = new ReminderEventArgs(ownReminders);

            // One reminder window is reused across alerts. It is restored from minimized and
            // raised on every alert.
            if (_frmReminder == null)
            {
                _frmReminder = new FrmReminder(this);
                _frmReminder.FormClosed += FrmReminder_FormClosed;
            }
            _frmReminder.OnReminderAlert(e);
            _frmReminder.WindowState = FormWindowState.Normal;
            _frmReminder.Show();
            WindowsAPI.WindowsAPI.BringWindowToTop(_frmReminder.Handle);
        }

        private void SchedulerControl_RemindersFormShowing(object sender, RemindersFormEventArgs e)
        {
            // Marks the event handled, which suppresses the built-in reminders form; ReminderAlert
            // shows the calendar's own window instead.
            e.Handled = true;
        }

        private void SchedulerControl_EditAppointmentFormShowing(object sender, AppointmentFormEventArgs e)
        {
            var calendar = (CalendarLong)e.Appointment.CustomFields[CalendarConstant.CALENDARITEMCUSTOMFIELD];
            if (calendar != null)
            {
                // The catalog store holds the id of the user who currently has the item open. No
                // value means nobody does.
                Guid? userid = ServerProvider.Server.CatalogStore.Retrieve(CatalogType.CalendarLock, calendar.Calendar.Id);
                if (userid.HasValue && userid.Value != Global.LoginUserId)
                {
                    var user = UserDB.UserFromUserId(userid.Value);
                    // Falls back to an empty name when the lock holder is no longer found.
                    string username = "";
                    if (user != null) username = user.Name;
                    PELDEBEXMessageBox.Show(this, LanguageService.GetString(9, calendar.Calendar.Subject, username), LanguageService.GetString(101), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Setting Handled stops the default form, so a locked item opens no editor at
                    // all.
                    e.Handled = true;
                    return;
                }
                else
                {
                    // Takes or renews the lock when the item is free or already held by the
                    // current user.
                    ServerProvider.Server.CatalogStore.Store(CatalogType.CalendarLock, calendar.Calendar.Id, Global.LoginUserId);
                }
            }

            var appointment = e.Appointment;
            var isNewAppointment = Storage.Appointments.IsNewAppointment(appointment);
            // Recurrence is passed to the window as true only for new appointments.
            var isRecurring = appointment.IsRecurring && isNewAppointment;

            DateTime? start = null, end = null;
            // Catches a new timed appointment that spans a whole day from midnight. If the clock
            // reads 14:25, start becomes 14:00 that day and end 14:30; the minutes of the current
            // time are dropped.
            if (isNewAppointment && !appointment.AllDay && appointment.Duration == TimeSpan.FromDays(1))
            {
                // for new appointment created in wholeday column, update the start/end time to current one
                if (appointment.Start.Hour == 0 && appointment.Start.Minute == 0 && appointment.Start.Second == 0)
                {
                    var now = DateTime.Now;
                    start = appointment.Start.Date + TimeSpan.FromHours(now.Hour);
                    end = start.Value.AddMinutes(30);
                }
            }

            if (_useNewAppointmentArgs)
            {
                // when done from an email we want to use the subject of the original item and not the selected subject
                appointment.Subject = _subject;
            }
            if (isNewAppointment)
            {
                // Applied only to new appointments, so existing items keep their stored times.
                if (start.HasValue) appointment.Start = start.Value;
                if (end.HasValue) appointment.End = end.Value;
            }
            if (calendar != null &&
                calendar.Calendar != null &&
                calendar.Calendar.BodyBinaryFileId != Guid.Empty)
            {
                // The body file is fetched only when there is no local temp copy. With no
                // subscriber, nothing is downloaded.
                if (calendar.TempLoc == null || !File.Exists(calendar.TempLoc))
                {
                    OnDownloadFile?.Invoke(this, calendar);
                }
            }
            // Entities passed in through CreateAppointment survive only when there is no calendar
            // or it has no item relations. Otherwise the window starts with an empty list.
            if ((calendar != null && calendar.ItemRelations != null) || _entities == null)
            { _entities = new List<Entity>(); }
            try
            {
                // An InvalidOperationException from inside this block is logged and shown as a
                // warning instead of propagating.
                using (var l = TimedLock.Lock(_syncRoot))
                {
                    // An item that already has an edit window is centred and brought forward
                    // rather than opened twice.
                    if (calendar != null && calendar.Calendar != null && _editingAppointmentFormsById.TryGetValue(calendar.Calendar.Id, out var frm))
                    {
                        Common.CenterFormStartPosition(frm, Global.FrmMain);
                        frm.BringToFront();
                    }
                    else
                    {
                        var frmEditAppointment = new FrmEditAppointment(this, appointment, isRecurring, _entities, Global.IsViewingSharedCalendar, _opportunityId, _noteId, _taskId, _phoneId);
                        if (frmEditAppointment.LookAndFeel != null)
                            frmEditAppointment.LookAndFeel.ParentLookAndFeel = this.LookAndFeel.ParentLookAndFeel;
                        // Only items with a non-empty id are tracked. Untracked windows get no
                        // Closed handler, so they are not removed from the maps and release no
                        // lock when they close.
                        if (calendar != null && calendar.Calendar != null && calendar.Calendar.Id != Guid.Empty)
                        {
                            _editingAppointmentFormsById[calendar.Calendar.Id] = frmEditAppointment;
                            _editingAppointmentForms[frmEditAppointment] = calendar.Calendar.Id;
                            frmEditAppointment.Closed += frmEditAppointment_Closed;
                        }
                        Common.CenterFormStartPosition(frmEditAppointment, Global.FrmMain);
                        frmEditAppointment.Show();
                    }
                }
            }
            catch (InvalidOperationException ioEx)
            {
                _logger.LogError(ioEx, LoggingLevelConstant.ErrorLevel);
                PELDEBEXMessageBox.Show(this, LanguageService.GetString(470), LanguageService.GetString(542), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Handled is set whatever happened above, so the built-in edit form never appears.
            e.Handled = true;

            if (appointment.Type == AppointmentType.Pattern && this.SelectedAppointments.Contains(appointment))
            {
                //remove an instance of the pattern if it has been selected before showing the appointment form
                this.SelectedAppointments.Remove(appointment);
            }
            // The reset below runs on every path after the lock check. Arguments from one
            // CreateAppointment call therefore never leak into a later edit.
            this.Refresh();
            _entities = null;
            _useNewAppointmentArgs = false;    // restore to default value
            _subject = null;    // restore to default value
            _opportunityId = Guid.Empty; // restore to default value
            _noteId = Guid.Empty; // restore to default value
            _taskId = Guid.Empty; // restore to default value
            _phoneId = Guid.Empty; // restore to default value
            if (calendar != null && !_editingAppointmentFormsById.ContainsKey(calendar.Calendar.Id))
            {
                // Releases the lock this handler took when no edit window holds the item; an open
                // window keeps it until it closes.
                ServerProvider.Server.CatalogStore.Delete(CatalogType.CalendarLock, calendar.Calendar.Id);
            }
        }

        /// <summary>
        /// Draws the default cell first, then overlays an unselected month cell for today. The
        /// overlay is a faint fill (alpha 25) with a nearly opaque border (alpha 230) in the skin
        /// colour. Width and height are reduced by one so the border stays inside the cell bounds.
        /// </summary>
        private void SchedulerControl_CustomDrawTimeCell(object sender, CustomDrawObjectEventArgs e)
        {
            e.DrawDefault();
            var cell = e.ObjectInfo as MonthSingleWeekCell;
            if (cell != null && !cell.Selected && cell.Date == DateTime.Today)
            {
                var borderColor = Color.FromArgb(230, _todayColor);
                var todayColor = Color.FromArgb(25, _todayColor);
                Rectangle r = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
                Pen pen = new Pen(e.Cache.GetSolidBrush(borderColor), 1);
                e.Graphics.FillRectangle(e.Cache.GetSolidBrush(todayColor), r);
                e.Graphics.DrawRectangle(pen, r);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Runs at construction and on every global skin change, reading the shading colour from
        /// the active scheduler skin.
        /// </summary>
        private void DevExpress_LookAndFeel_UserLookAndFeel_Default_StyleChanged(object sender, EventArgs e)
        {
            Skin currentSkin = SchedulerSkins.GetSkin(UserLookAndFeel.Default.ActiveLookAndFeel);
            _todayColor = currentSkin.Colors["properties.AppointmentShadingBrushColor"];
        }

        /// <summary>
        /// Create new appointment filled in from the given arguments
        /// </summary>
        /// <param name="arguments"></param>
        public void CreateAppointment(NewAppointmentEventArgs arguments)
        {
            // The fields are set before CreateNewAppointment because opening the new appointment
            // raises EditAppointmentFormShowing. That handler reads these values and clears them.
            _useNewAppointmentArgs = true;
            _entities = arguments.Entities;
            _subject = arguments.Subject;
            _opportunityId = arguments.OpportunityId;
            _noteId = arguments.NoteId;
            _taskId = arguments.TaskId;
            _phoneId = arguments.PhoneId;

            CreateNewAppointment();
        }

        private void frmEditAppointment_Closed(object sender, EventArgs e)
        {
            // Mirrors the open path, holding the same lock while both maps are updated.
            using (var l = TimedLock.Lock(_syncRoot))
            {
                var frm = (FrmEditAppointment)sender;
                // An untracked window yields Guid.Empty. The removals then find nothing and no
                // lock is deleted.
                _editingAppointmentForms.TryGetValue(frm, out Guid itemid);
                _editingAppointmentFormsById.Remove(itemid);
                _editingAppointmentForms.Remove(frm);
                // The lock taken when the window opened is released when it closes.
                if (itemid != Guid.Empty) ServerProvider.Server.CatalogStore.Delete(CatalogType.CalendarLock, itemid);
            }
        }

        /// <summary>
        /// Drops the reference so the next alert creates a new reminder window.
        /// </summary>
        public void ResetReminderForm()
        {
            _frmReminder = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // A storage that outlives the calendar, handed on to a new one, no longer alerts this one.
            if (disposing && this.Storage != null)
            {
                this.Storage.ReminderAlert -= new DevExpress.XtraScheduler.ReminderEventHandler(this.ReminderAlert);
            }
            // UserLookAndFeel.Default is static. Without this unsubscribe, the global event would
            // keep referencing the disposed control.
            if (disposing) UserLookAndFeel.Default.StyleChanged -= DevExpress_LookAndFeel_UserLookAndFeel_Default_StyleChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only creates the component container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
