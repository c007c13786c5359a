// Stand-in for the product's server (not obtainable here): an in-memory IClientImpl loaded from ServerData.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.XtraScheduler;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using PELDEBEX.Utils.Common;
using CalendarItem = PELDEBEX.ServerCluster.Calendar.Calendar;
using ProductRecurrenceType = PELDEBEX.ServerCluster.Calendar.RecurrenceType;
using SchedulerRecurrenceType = DevExpress.XtraScheduler.RecurrenceType;

namespace PELDEBEX.Server.StandIn
{
    /// <summary>A user's grant of rights on his calendar to another user.</summary>
    public class ShareGrant
    {
        public Guid OwnerId { get; set; }

        public Guid UserId { get; set; }

        public List<AccessRight> Rights { get; set; } = new List<AccessRight>();
    }

    /// <summary>
    /// The server's data kept in memory: users, contacts, companies, projects, groups, calendar categories,
    /// calendar items, entity relations, share grants and catalog locks. The lists are public so a host can add data.
    /// </summary>
    public class ServerStandIn : IClientImpl, ICalendarDB, ICalendarCategoryDB, ICatalogStore, ICompanyDB, IContactDB,
        IEntityRelationDB, IProjectDB, IUserDB, IGroupDB
    {
        public const string DefaultFileName = "ServerData.xml";

        public List<UserShort> Users { get; } = new List<UserShort>();

        public List<ContactOwner> Contacts { get; } = new List<ContactOwner>();

        public List<CompanyOwner> Companies { get; } = new List<CompanyOwner>();

        public List<ProjectShort> Projects { get; } = new List<ProjectShort>();

        public List<GroupShort> Groups { get; } = new List<GroupShort>();

        public List<CalendarCategory> CalendarCategories { get; } = new List<CalendarCategory>();

        public List<CalendarLong> Calendars { get; } = new List<CalendarLong>();

        public List<EntityRelation> EntityRelations { get; } = new List<EntityRelation>();

        public List<ShareGrant> ShareGrants { get; } = new List<ShareGrant>();

        /// <summary>Catalog locks: (catalog, item id) → id of the user holding the lock.</summary>
        public Dictionary<(CatalogType Type, Guid Id), Guid> CatalogLocks { get; } = new Dictionary<(CatalogType, Guid), Guid>();

        #region Loading

        /// <summary>
        /// Loads the data file (default: ServerData.xml beside this assembly). Calendar items are dated relative to
        /// <paramref name="today"/> (default: today): day="1" start="09:00" is tomorrow at 09:00 local time.
        /// </summary>
        public static ServerStandIn Load(string path = null, DateTime? today = null)
        {
            var server = new ServerStandIn();
            server.Read(XDocument.Load(path ?? FindDataFile()).Root, (today ?? DateTime.Today).Date);
            return server;
        }

        /// <summary>The stored item with that id, or null.</summary>
        public CalendarLong FindCalendar(Guid id)
        {
            return Calendars.FirstOrDefault(c => c.Calendar != null && c.Calendar.Id == id);
        }

        private static string FindDataFile()
        {
            Assembly assembly = typeof(ServerStandIn).Assembly;
            var folders = new List<string> { Path.GetDirectoryName(assembly.Location) };
            try
            {
                folders.Add(Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath));
            }
            catch (UriFormatException)
            {
            }
            folders.Add(AppDomain.CurrentDomain.BaseDirectory);
            foreach (string folder in folders.Where(f => !string.IsNullOrEmpty(f)))
            {
                string file = Path.Combine(folder, DefaultFileName);
                if (File.Exists(file))
                {
                    return file;
                }
            }
            throw new FileNotFoundException("Server data file not found", DefaultFileName);
        }

        private void Read(XElement root, DateTime today)
        {
            foreach (XElement e in Children(root, "Users", "User"))
            {
                Users.Add(new UserShort
                {
                    Id = G(e, "id"),
                    Name = S(e, "name"),
                    ContactId = G(e, "contactId"),
                    EmailAddresses = (S(e, "email") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToList()
                });
            }

            foreach (XElement e in Children(root, "Contacts", "Contact"))
            {
                Contacts.Add(new ContactOwner { ContactId = G(e, "id"), Name = S(e, "name"), EmailAddress = S(e, "email"), OwnerId = G(e, "owner"), UserId = G(e, "user") });
            }

            foreach (XElement e in Children(root, "Companies", "Company"))
            {
                Companies.Add(new CompanyOwner { CompanyId = G(e, "id"), Name = S(e, "name"), EmailAddress = S(e, "email"), OwnerId = G(e, "owner") });
            }

            foreach (XElement e in Children(root, "Projects", "Project"))
            {
                Projects.Add(new ProjectShort { Id = G(e, "id"), Name = S(e, "name"), OwnerId = G(e, "owner") });
            }

            foreach (XElement e in Children(root, "Groups", "Group"))
            {
                Groups.Add(new GroupShort { Id = G(e, "id"), Name = S(e, "name"), EmailAddress = S(e, "email"), IfSystem = S(e, "system") == "true" });
            }

            foreach (XElement e in Children(root, "CalendarCategories", "Category"))
            {
                CalendarCategories.Add(new CalendarCategory { Id = G(e, "id"), Name = S(e, "name") });
            }

            foreach (XElement e in Children(root, "Calendars", "Calendar"))
            {
                Calendars.Add(ReadCalendar(e, today));
            }

            foreach (XElement e in Children(root, "EntityRelations", "Relation"))
            {
                EntityRelations.Add(new EntityRelation
                {
                    LeftType = E<EntityType>(e, "leftType"),
                    LeftId = G(e, "leftId"),
                    RightType = E<EntityType>(e, "rightType"),
                    RightId = G(e, "rightId"),
                    RelationType = E<EntityRelationType>(e, "type")
                });
            }

            foreach (XElement e in Children(root, "ShareGrants", "Share"))
            {
                ShareGrants.Add(new ShareGrant
                {
                    OwnerId = G(e, "owner"),
                    UserId = G(e, "user"),
                    Rights = (S(e, "rights") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(r => (AccessRight)Enum.Parse(typeof(AccessRight), r.Trim())).ToList()
                });
            }
        }

        private static CalendarLong ReadCalendar(XElement e, DateTime today)
        {
            DateTime date = today.AddDays(int.Parse(S(e, "day") ?? "0"));
            bool allDay = S(e, "allDay") == "true";
            DateTime start = allDay ? date : date + TimeSpan.Parse(S(e, "start"));
            DateTime end = allDay ? date.AddDays(int.Parse(S(e, "days") ?? "1")) : date + TimeSpan.Parse(S(e, "end"));
            Guid id = G(e, "id");
            Guid owner = G(e, "owner");

            var calendar = new CalendarItem
            {
                Id = id,
                UID = id.ToString(),
                OwnerId = owner,
                CreatedBy = owner,
                ModifiedBy = owner,
                CreatedOn = today.AddDays(-30),
                Subject = S(e, "subject"),
                Location = S(e, "location"),
                StartTime = start,
                EndTime = end,
                AllDay = allDay,
                VisualStatusId = (int)(S(e, "status") == null ? AppointmentStatusType.Busy : E<AppointmentStatusType>(e, "status")),
                VisualLabelId = G(e, "category"),
                IsPrivate = S(e, "private") == "true",
                CalendarType = S(e, "type") == null ? CalendarType.Appointment : E<CalendarType>(e, "type"),
                MeetingStatus = S(e, "meetingStatus") == null ? MeetingStatus.None : E<MeetingStatus>(e, "meetingStatus"),
                Organizer = S(e, "organizer"),
                OrganizerName = S(e, "organizerName"),
                Participants = e.Elements("Participant").Select(p => new Participant
                {
                    Name = S(p, "name"),
                    Email = S(p, "email"),
                    Status = S(p, "status") == null ? ParticipantStatus.None : E<ParticipantStatus>(p, "status")
                }).ToArray()
            };

            var item = new CalendarLong
            {
                Calendar = calendar,
                BodyText = S(e, "body"),
                Reminders = e.Elements("Reminder").Select(r => new PELDEBEX.ServerCluster.Calendar.Reminder
                {
                    CalendarId = id,
                    TimeBeforeStart = int.Parse(S(r, "minutes") ?? "15"),
                    ReminderType = S(r, "type") == null ? ReminderType.Popup : E<ReminderType>(r, "type")
                }).ToList(),
                ItemRelations = e.Elements("Relation").Select(r => new ItemRelation
                {
                    LeftType = E<EntityType>(r, "type"),
                    LeftId = G(r, "id"),
                    RightType = ItemType.Calendar,
                    RightId = id
                }).ToList()
            };

            XElement recurrence = e.Element("Recurrence");
            if (recurrence != null)
            {
                calendar.RecurrenceType = ProductRecurrenceType.Recurring;
                item.Recurrence = new Recurrence
                {
                    RecurrenceFrequency = S(recurrence, "frequency") == null ? SchedulerRecurrenceType.Weekly : E<SchedulerRecurrenceType>(recurrence, "frequency"),
                    Range = S(recurrence, "range") == null ? RecurrenceRange.NoEndDate : E<RecurrenceRange>(recurrence, "range"),
                    DayOfWeek = S(recurrence, "weekDays") == null ? ToWeekDays(start.DayOfWeek) : E<WeekDays>(recurrence, "weekDays"),
                    WeekOfMonth = S(recurrence, "weekOfMonth") == null ? WeekOfMonth.None : E<WeekOfMonth>(recurrence, "weekOfMonth"),
                    Periodicity = int.Parse(S(recurrence, "periodicity") ?? "1"),
                    DayOfMonth = int.Parse(S(recurrence, "dayOfMonth") ?? start.Day.ToString()),
                    MonthOfYear = int.Parse(S(recurrence, "month") ?? start.Month.ToString()),
                    OccurrenceCount = int.Parse(S(recurrence, "count") ?? "0"),
                    StartTime = start,
                    EndTime = S(recurrence, "endDay") == null ? start.AddYears(1) : today.AddDays(int.Parse(S(recurrence, "endDay"))) + (end - start.Date),
                    AllDay = allDay
                };
            }

            return item;
        }

        private static WeekDays ToWeekDays(DayOfWeek day)
        {
            return (WeekDays)(1 << (int)day);
        }

        private static IEnumerable<XElement> Children(XElement root, string list, string item)
        {
            return root.Element(list)?.Elements(item) ?? Enumerable.Empty<XElement>();
        }

        private static string S(XElement e, string name) => (string)e.Attribute(name);

        private static Guid G(XElement e, string name) => S(e, name) == null ? Guid.Empty : Guid.Parse(S(e, name));

        private static T E<T>(XElement e, string name) => (T)Enum.Parse(typeof(T), S(e, name), true);

        #endregion

        #region IClientImpl

        public ICalendarDB CalendarDB => this;

        public ICalendarCategoryDB CalendarCategoryDB => this;

        public ICatalogStore CatalogStore => this;

        public ICompanyDB CompanyDB => this;

        public IContactDB ContactDB => this;

        public IEntityRelationDB EntityRelationDB => this;

        public IProjectDB ProjectDB => this;

        public IUserDB UserDB => this;

        public IGroupDB GroupDB => this;

        #endregion

        #region Sub-services

        CalendarLong ICalendarDB.Read(Guid id, bool withDetails)
        {
            CalendarLong item = FindCalendar(id);
            return item == null ? null : ObjectCloneExtensions.Clone(item);
        }

        IDictionary<Guid, IList<CalendarStatus>> ICalendarDB.GetStatusFromUsers(Guid[] userIds, DateTime start, DateTime end)
        {
            var result = new Dictionary<Guid, IList<CalendarStatus>>();
            foreach (Guid userId in userIds.Distinct())
            {
                result[userId] = Calendars
                    .Where(c => c.Calendar.OwnerId == userId && c.Calendar.RecurrenceType != ProductRecurrenceType.Recurring
                        && c.Calendar.StartTime < end && c.Calendar.EndTime > start)
                    .Select(c => new CalendarStatus
                    {
                        UserId = userId,
                        StartTime = ToUtc(c.Calendar.StartTime),
                        EndTime = ToUtc(c.Calendar.EndTime),
                        VisualStatusId = c.Calendar.VisualStatusId
                    })
                    .ToList();
            }
            return result;
        }

        IDictionary<Guid, IList<CalendarLong>> ICalendarDB.GetRecurrences(Guid[] userIds)
        {
            var result = new Dictionary<Guid, IList<CalendarLong>>();
            foreach (Guid userId in userIds.Distinct())
            {
                result[userId] = Calendars
                    .Where(c => c.Calendar.OwnerId == userId && c.Calendar.RecurrenceType == ProductRecurrenceType.Recurring && c.Recurrence != null)
                    .Select(ObjectCloneExtensions.Clone)
                    .ToList();
            }
            return result;
        }

        bool ICalendarDB.IsShareGranted(Guid ownerId, Guid userId, AccessRight right)
        {
            return ShareGrants.Any(s => s.OwnerId == ownerId && s.UserId == userId && s.Rights.Contains(right));
        }

        /// <summary>Stored times are local; statuses travel as UTC like the real server's.</summary>
        private static DateTime ToUtc(DateTime time)
        {
            return time.Kind == DateTimeKind.Utc ? time : DateTime.SpecifyKind(time, DateTimeKind.Local).ToUniversalTime();
        }

        CalendarCategory[] ICalendarCategoryDB.ReadAll()
        {
            return CalendarCategories.ToArray();
        }

        Guid? ICatalogStore.Retrieve(CatalogType type, Guid id)
        {
            lock (CatalogLocks)
            {
                return CatalogLocks.TryGetValue((type, id), out Guid user) ? user : (Guid?)null;
            }
        }

        void ICatalogStore.Store(CatalogType type, Guid id, Guid value)
        {
            lock (CatalogLocks)
            {
                CatalogLocks[(type, id)] = value;
            }
        }

        void ICatalogStore.Delete(CatalogType type, Guid id)
        {
            lock (CatalogLocks)
            {
                CatalogLocks.Remove((type, id));
            }
        }

        IList<CompanyOwner> ICompanyDB.LoadAllCompaniesByUserId(Guid userId)
        {
            return Companies.Where(c => c.OwnerId == userId).ToList();
        }

        CompanyOwner ICompanyDB.CompanyFromCompanyId(Guid companyId)
        {
            return Companies.FirstOrDefault(c => c.CompanyId == companyId);
        }

        Guid IContactDB.ReadContactIdFromUserId(Guid askingUserId, Guid userId)
        {
            UserShort user = Users.FirstOrDefault(u => u.Id == userId);
            return user != null ? user.ContactId : Guid.Empty;
        }

        ContactOwner IContactDB.ContactFromContactId(Guid contactId)
        {
            return Contacts.FirstOrDefault(c => c.ContactId == contactId);
        }

        IList<ContactOwner> IContactDB.LoadAllContactsByUserId(Guid userId)
        {
            return Contacts.Where(c => c.OwnerId == userId).ToList();
        }

        EntityRelation[] IEntityRelationDB.ListAllRelations(EntityType left, EntityType right, EntityRelationType type)
        {
            return EntityRelations.Where(r => r.LeftType == left && r.RightType == right && r.RelationType == type).ToArray();
        }

        IList<ProjectShort> IProjectDB.LoadAllProjectsByUserId(Guid userId)
        {
            return Projects.Where(p => p.OwnerId == userId).ToList();
        }

        ProjectShort IProjectDB.ProjectFromProjectId(Guid projectId)
        {
            return Projects.FirstOrDefault(p => p.Id == projectId);
        }

        UserShort IUserDB.UserFromContactId(Guid contactId)
        {
            return contactId == Guid.Empty ? null : Users.FirstOrDefault(u => u.ContactId == contactId);
        }

        IList<UserShort> IUserDB.ReadAll()
        {
            return Users.ToList();
        }

        GroupShort IGroupDB.GroupFromGroupId(Guid groupId)
        {
            return Groups.FirstOrDefault(g => g.Id == groupId);
        }

        #endregion
    }
}
