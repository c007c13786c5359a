/*
 * Three ModuleBase modules: a panel listing the login user's contacts, companies and projects, a
 * module reporting whose calendar is shown, and the calendar module that turns server calendar
 * items into appointments of a scheduler storage. OnlineUserModule answers from
 * CalendarModule.CalendarOwnerId, so both follow the same shared-calendar flags of the client
 * globals. CalendarModule keeps its storage and the server's categories in static fields. Storage
 * must be set, with ServerProvider.Server already connected, before any conversion is asked, since
 * conversion reads both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Calendar.Main.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using ClientGlobal = PELDEBEX.Client.Global.Global;
using ServerCalendar = PELDEBEX.ServerCluster.Calendar;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// The business panel: a list of the login user's contacts, companies and projects. Selecting
    /// entries raises <see cref="CompanyBusinessPanelEvent.MultiSelect"/> with a <see cref="MultiEntityArgs"/>.
    /// </summary>
    public class BusinessPanelModule : ModuleBase
    {
        public override void ShowUI(bool option1, Control parent, bool option2)
        {
            // Multi-select with HideSelection off keeps the chosen entries visible when the list
            // loses focus.
            ListView list = new ListView
            {
                View = View.Details,
                MultiSelect = true,
                FullRowSelect = true,
                HideSelection = false,
                Dock = DockStyle.Fill,
                SmallImageList = ControlIconList.ImageList
            };
            list.Columns.Add(LanguageService.GetString("PUB_AddressBook_ColumnName"), 180);
            list.Columns.Add("E-mail", 160);
            foreach (IEntityItem item in LoadItems())
            {
                // Companies and projects get their own icons; every other entity, contacts
                // included, gets the contact icon.
                int image = item.EntityType == EntityType.Company ? ControlIconList.Company : item.EntityType == EntityType.Project ? ControlIconList.Project : ControlIconList.Contact;
                list.Items.Add(new ListViewItem(new[] { item.Name, item.EmailAddress }, image) { Tag = item });
            }
            // Each selection change raises the event again with the full current selection, so
            // clearing the selection raises an empty list.
            list.SelectedIndexChanged += (sender, e) => RaiseSelection(list);
            parent.Controls.Add(list);
        }

        private void RaiseSelection(ListView list)
        {
            List<IEntityItem> selected = new List<IEntityItem>();
            // Walks the items in list order, so the selection is reported in display order rather
            // than in click order.
            foreach (ListViewItem listItem in list.Items)
            {
                if (listItem.Selected)
                    selected.Add((IEntityItem)listItem.Tag);
            }
            RaiseSupportedEvent(CompanyBusinessPanelEvent.MultiSelect, new MultiEntityArgs(selected));
        }

        /// <summary>The login user's contacts, companies and projects, also while a shared calendar is viewed.</summary>
        private static IEnumerable<IEntityItem> LoadItems()
        {
            // Uses the login user rather than CalendarOwnerId, so the list stays the same while
            // another user's calendar is viewed.
            Guid userId = ClientGlobal.LoginUserId;
            List<Entity> entities = new List<Entity>();
            foreach (ContactOwner contact in ServerProvider.Server.ContactDB.LoadAllContactsByUserId(userId))
                entities.Add(new Entity(EntityType.Contact, contact.ContactId));
            foreach (CompanyOwner company in ServerProvider.Server.CompanyDB.LoadAllCompaniesByUserId(userId))
                entities.Add(new Entity(EntityType.Company, company.CompanyId));
            foreach (ProjectShort project in ServerProvider.Server.ProjectDB.LoadAllProjectsByUserId(userId))
                entities.Add(new Entity(EntityType.Project, project.Id));
            // The method runs lazily through yield, so the server is asked only when ShowUI
            // enumerates the result. Each entity costs a second lookup, and one that the lookup
            // does not find is skipped.
            foreach (Entity entity in entities)
            {
                IEntityItem item = CommonDB.GetEntityItem(entity);
                if (item != null)
                    yield return item;
            }
        }
    }

    /// <summary>The online-user panel: tells whose calendar is being viewed.</summary>
    public class OnlineUserModule : ModuleBase
    {
        public override EventArgs PerformAction(string action, object sender, EventArgs args)
        {
            // Only the share-owner action is answered, with the same owner that CalendarModule
            // reports; any other action gives null.
            return action == OnlineUserAction.GetShareOwner ? new ParameterEventArgs<Guid>(CalendarModule.CalendarOwnerId) : null;
        }
    }

    /// <summary>
    /// The calendar module: answers the owner and name of the calendar shown, and turns calendar
    /// items into appointments of <see cref="Storage"/>.
    /// </summary>
    public class CalendarModule : ModuleBase
    {
        /// <summary>
        /// Category colors are reused in turn: with five categories, the fifth gets the first color
        /// again.
        /// </summary>
        private static readonly Color[] LabelColors = { Color.FromArgb(168, 213, 255), Color.FromArgb(193, 244, 156), Color.FromArgb(244, 206, 147), Color.FromArgb(224, 207, 233) };
        private static SchedulerStorage _storage;
        private static ServerCalendar.CalendarCategory[] _categories;

        /// <summary>The storage of the calendar shown; the host sets it, and its labels become the server's calendar categories.</summary>
        public static SchedulerStorage Storage
        {
            get { return _storage; }
            set
            {
                _storage = value;
                // Each assignment reads the categories again and appends one label per category
                // after the labels the storage already holds; AddAppointment later finds a label
                // by its category name.
                _categories = ServerProvider.Server.CalendarCategoryDB.ReadAll();
                for (int i = 0; i < _categories.Length; i++)
                    value.Appointments.Labels.Add(LabelColors[i % LabelColors.Length], _categories[i].Name);
            }
        }

        /// <summary>The owner of the calendar shown: the shared calendar's owner, or the login user.</summary>
        public static Guid CalendarOwnerId => ClientGlobal.IsViewingSharedCalendar ? ClientGlobal.SharedCalendarOwnerId : ClientGlobal.LoginUserId;

        public override EventArgs PerformAction(string action, object sender, EventArgs args)
        {
            if (action == CustomFieldNames.StringResources.Get(6406))
                return new ParameterEventArgs<Guid>(CalendarOwnerId);
            // Gives the name of the calendar's owner, or null when that user is not found.
            if (action == "GetGoogleCalendar")
                return new ParameterEventArgs<string>(UserDB.UserFromUserId(CalendarOwnerId)?.Name);
            // Conversion needs the matching event args; with other args, as with an unknown
            // action, the result is null.
            if (action == CustomFieldNames.StringResources.Get(10744) && args is ConvertCalendarToAppointmentEventArgs convert)
                return new ParameterEventArgs<Appointment>(AddAppointment(convert.CalendarLong));
            return null;
        }

        /// <summary>Creates an appointment of the storage from the calendar item and adds it.</summary>
        private static Appointment AddAppointment(ServerCalendar.CalendarLong calendarLong)
        {
            ServerCalendar.Calendar calendar = calendarLong.Calendar;
            ServerCalendar.Recurrence recurrence = calendarLong.Recurrence;
            // An item marked recurring but with no recurrence data becomes a normal appointment
            // rather than a pattern.
            bool recurring = calendar.RecurrenceType == ServerCalendar.RecurrenceType.Recurring && recurrence != null;
            Appointment appointment = Storage.CreateAppointment(recurring ? AppointmentType.Pattern : AppointmentType.Normal);
            appointment.Subject = calendar.Subject;
            appointment.Location = calendar.Location;
            appointment.Start = calendar.StartTime;
            appointment.End = calendar.EndTime;
            appointment.AllDay = calendar.AllDay;
            appointment.StatusKey = calendar.VisualStatusId;
            string category = _categories.FirstOrDefault(c => c.Id == calendar.VisualLabelId)?.Name;
            // The item's label id is mapped to a category name, then to the first storage label
            // with that display name; no match at either step gives label 0.
            appointment.LabelKey = Storage.Appointments.Labels.FirstOrDefault(l => l.DisplayName == category)?.Id ?? 0;
            // The source item is kept in a custom field, so code holding the appointment can get
            // the server item back.
            appointment.CustomFields[ServerCalendar.CalendarConstant.CALENDARITEMCUSTOMFIELD] = calendarLong;
            // Only the first popup reminder is used; its TimeBeforeStart is read as minutes, so 15
            // gives a quarter hour before the start.
            ServerCalendar.Reminder popup = calendarLong.Reminders?.FirstOrDefault(r => r.ReminderType == ReminderType.Popup);
            if (popup != null)
            {
                appointment.HasReminder = true;
                appointment.Reminder.TimeBeforeStart = TimeSpan.FromMinutes(popup.TimeBeforeStart);
            }
            if (recurring)
            {
                RecurrenceInfo info = appointment.RecurrenceInfo;
                info.Type = recurrence.RecurrenceFrequency;
                info.Range = recurrence.Range;
                info.AllDay = recurrence.AllDay;
                info.Start = recurrence.StartTime;
                info.End = recurrence.EndTime;
                info.Periodicity = recurrence.Periodicity;
                info.WeekDays = recurrence.DayOfWeek;
                info.WeekOfMonth = recurrence.WeekOfMonth;
                info.DayNumber = recurrence.DayOfMonth;
                info.Month = recurrence.MonthOfYear;
                // A count of 0 leaves the storage's default occurrence count in place.
                if (recurrence.OccurrenceCount != 0)
                    info.OccurrenceCount = recurrence.OccurrenceCount;
            }
            // Added only after all fields and the recurrence are set, then returned to
            // PerformAction, which wraps it in the action's result.
            Storage.Appointments.Add(appointment);
            return appointment;
        }
    }
}
