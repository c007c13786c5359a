using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;

namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>The client's view of the server: one sub-service per data area.</summary>
    public interface IClientImpl
    {
        ICalendarDB CalendarDB { get; }

        ICalendarCategoryDB CalendarCategoryDB { get; }

        ICatalogStore CatalogStore { get; }

        ICompanyDB CompanyDB { get; }

        IContactDB ContactDB { get; }

        IEntityRelationDB EntityRelationDB { get; }

        IProjectDB ProjectDB { get; }

        IUserDB UserDB { get; }

        IGroupDB GroupDB { get; }
    }

    public interface ICalendarDB
    {
        /// <summary>The stored item (a copy); null when unknown.</summary>
        CalendarLong Read(Guid id, bool withDetails);

        /// <summary>Per user id, the statuses of that user's single items overlapping [start, end).</summary>
        IDictionary<Guid, IList<CalendarStatus>> GetStatusFromUsers(Guid[] userIds, DateTime start, DateTime end);

        /// <summary>Per user id, that user's recurring items.</summary>
        IDictionary<Guid, IList<CalendarLong>> GetRecurrences(Guid[] userIds);

        /// <summary>True when the owner has granted the user the right on the owner's calendar.</summary>
        bool IsShareGranted(Guid ownerId, Guid userId, AccessRight right);
    }

    public interface ICalendarCategoryDB
    {
        CalendarCategory[] ReadAll();
    }

    public interface ICatalogStore
    {
        Guid? Retrieve(CatalogType type, Guid id);

        void Store(CatalogType type, Guid id, Guid value);

        void Delete(CatalogType type, Guid id);
    }

    public interface ICompanyDB
    {
        IList<CompanyOwner> LoadAllCompaniesByUserId(Guid userId);

        CompanyOwner CompanyFromCompanyId(Guid companyId);
    }

    public interface IContactDB
    {
        /// <summary>The contact id of <paramref name="userId"/> as seen by <paramref name="askingUserId"/>; empty when none.</summary>
        Guid ReadContactIdFromUserId(Guid askingUserId, Guid userId);

        ContactOwner ContactFromContactId(Guid contactId);

        IList<ContactOwner> LoadAllContactsByUserId(Guid userId);
    }

    public interface IEntityRelationDB
    {
        EntityRelation[] ListAllRelations(EntityType left, EntityType right, EntityRelationType type);
    }

    public interface IProjectDB
    {
        IList<ProjectShort> LoadAllProjectsByUserId(Guid userId);

        ProjectShort ProjectFromProjectId(Guid projectId);
    }

    public interface IUserDB
    {
        /// <summary>The user whose own contact this is; null otherwise.</summary>
        UserShort UserFromContactId(Guid contactId);

        IList<UserShort> ReadAll();
    }

    public interface IGroupDB
    {
        GroupShort GroupFromGroupId(Guid groupId);
    }

    public static class ServerProvider
    {
        /// <summary>The connected server; the host sets it at log-in.</summary>
        public static IClientImpl Server { get; set; }
    }
}
