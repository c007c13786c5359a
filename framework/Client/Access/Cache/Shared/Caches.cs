/*
 * Static lookups that turn the server's records, reached through ServerProvider.Server, into the
 * client's item types. UserDB and ContactDB map users and contacts, CommonDB routes an entity to
 * the lookup for its type, and PermissionDB decides access to an item from its owner and the
 * calendar shares. Nothing is kept between calls: each call asks the server again, so
 * ServerProvider.Server must be set before any of them is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Cache.Shared
{
    public static class UserDB
    {
        public static IList<UserItem> ReadAll()
        {
            // Maps every user the server returns; each item's e-mail address is the first of the
            // user's addresses, or null when the user has none.
            return ServerProvider.Server.UserDB.ReadAll().Select(ToItem).ToList();
        }

        public static UserItem UserFromUserId(Guid userId)
        {
            // An unknown id gives null rather than an exception, and ContactDB and CommonDB pass
            // that null on.
            UserShort user = FindUser(userId);
            return user == null ? null : ToItem(user);
        }

        /// <summary>E-mail addresses of the logged-in user.</summary>
        public static IList<EmailAddressItem> CurrentUserAddressList()
        {
            return GetEmailAddressListFromUserId(Global.Global.LoginUserId);
        }

        /// <summary>E-mail addresses of a user, the first one being the default.</summary>
        public static IList<EmailAddressItem> GetEmailAddressListFromUserId(Guid userId)
        {
            var list = new List<EmailAddressItem>();
            UserShort user = FindUser(userId);
            if (user != null)
            {
                foreach (string address in user.EmailAddresses)
                {
                    // Count is read before the add, so only the first address gets IsDefault: for
                    // addresses a and b, a is the default and b is not. An unknown user gives an
                    // empty list.
                    list.Add(new EmailAddressItem { Address = address, Name = user.Name, IsDefault = list.Count == 0 });
                }
            }
            return list;
        }

        internal static UserShort FindUser(Guid userId)
        {
            // A linear search over the full user list on each call; the first user with the id
            // wins.
            return ServerProvider.Server.UserDB.ReadAll().FirstOrDefault(u => u.Id == userId);
        }

        private static UserItem ToItem(UserShort user)
        {
            return new UserItem
            {
                Id = user.Id,
                Name = user.Name,
                ContactId = user.ContactId,
                EmailAddress = user.EmailAddresses.FirstOrDefault()
            };
        }
    }

    public static class ContactDB
    {
        /// <summary>The contact, or null when unknown.</summary>
        public static ContactItem ContactFromContactId(Guid contactId)
        {
            ContactOwner contact = ServerProvider.Server.ContactDB.ContactFromContactId(contactId);
            if (contact == null)
            {
                return null;
            }

            // ContactSystemId stays empty, and so ContactItem.IfSystem is false, when the contact
            // has no user or no user with that id is found.
            Guid systemId = Guid.Empty;
            if (contact.UserId != Guid.Empty)
            {
                UserShort user = UserDB.FindUser(contact.UserId);
                systemId = user != null ? user.ContactId : Guid.Empty;
            }

            return new ContactItem
            {
                Id = contact.ContactId,
                Name = contact.Name,
                EmailAddress = contact.EmailAddress,
                ContactSystemId = systemId
            };
        }

        /// <summary>Id of the contact with that address (users' contacts first, then the login user's own); empty when none.</summary>
        public static Guid GetContactIdByEmailAddress(string emailAddress)
        {
            if (string.IsNullOrEmpty(emailAddress))
            {
                return Guid.Empty;
            }

            foreach (UserShort user in ServerProvider.Server.UserDB.ReadAll())
            {
                // Users without a contact id are skipped even when an address matches, so the
                // search falls through to the login user's own contacts.
                if (user.ContactId != Guid.Empty && user.EmailAddresses.Any(a => Same(a, emailAddress)))
                {
                    return user.ContactId;
                }
            }

            ContactOwner contact = ServerProvider.Server.ContactDB.LoadAllContactsByUserId(Global.Global.LoginUserId)
                .FirstOrDefault(c => Same(c.EmailAddress, emailAddress));
            return contact != null ? contact.ContactId : Guid.Empty;
        }

        private static bool Same(string a, string b)
        {
            // Trims both sides and ignores case, so a value with surrounding spaces or other
            // letter case still matches. A null candidate does not match here, since the searched
            // address is known to be non-empty.
            return string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class CommonDB
    {
        /// <summary>The user, contact, company, project or group behind the entity; null when not found.</summary>
        public static IEntityItem GetEntityItem(Entity entity)
        {
            IClientImpl server = ServerProvider.Server;
            // The returned item's own EntityType can differ from the one asked: SystemUser and
            // Employee come back as a UserItem of type User, Customer and TradeRoom as a
            // ContactItem of type Contact.
            switch (entity.EntityType)
            {
                case EntityType.User:
                case EntityType.SystemUser:
                case EntityType.Employee:
                    return UserDB.UserFromUserId(entity.Id);
                case EntityType.Contact:
                case EntityType.Customer:
                case EntityType.TradeRoom:
                    return ContactDB.ContactFromContactId(entity.Id);
                case EntityType.Company:
                    CompanyOwner company = server.CompanyDB.CompanyFromCompanyId(entity.Id);
                    return company == null ? null : new EntityItem { Id = company.CompanyId, EntityType = EntityType.Company, Name = company.Name, EmailAddress = company.EmailAddress };
                case EntityType.Project:
                    ProjectShort project = server.ProjectDB.ProjectFromProjectId(entity.Id);
                    return project == null ? null : new EntityItem { Id = project.Id, EntityType = EntityType.Project, Name = project.Name };
                case EntityType.Group:
                    GroupShort group = server.GroupDB.GroupFromGroupId(entity.Id);
                    return group == null ? null : new EntityItem { Id = group.Id, EntityType = EntityType.Group, Name = group.Name, EmailAddress = group.EmailAddress, IfSystem = group.IfSystem };
                // Any other entity type gives null, as does an id that the matching lookup does
                // not find.
                default:
                    return null;
            }
        }
    }

    public static class PermissionDB
    {
        /// <summary>
        /// True when the logged-in user owns the item (an unset owner counts as the login user) or the owner
        /// has granted the right on his calendar.
        /// </summary>
        public static bool IsAuthorized(OwnerItem item, AccessRight right)
        {
            Guid loginUserId = Global.Global.LoginUserId;
            // An unset owner is treated as the login user's, so such an item passes every right
            // without a call to the server.
            if (item.OwnerId == Guid.Empty || item.OwnerId == loginUserId)
            {
                return true;
            }

            return ServerProvider.Server.CalendarDB.IsShareGranted(item.OwnerId, loginUserId, right);
        }
    }
}
