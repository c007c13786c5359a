/*
 * Defines the kinds of entities, items, access rights and catalogs, and two small holders that
 * pair a kind with a Guid. Entity pairs an entity type with an id, and its GetEntityName turns a
 * type into an English display word. OwnerItem pairs an item type with the id of its owner. All
 * properties are settable, so the constructors only supply starting values.
 */
using System;

namespace PELDEBEX.ServerCluster.Object
{
    public enum EntityType
    {
        User,
        SystemUser,
        Employee,
        Contact,
        Customer,
        TradeRoom,
        Company,
        Project,
        Group
    }

    public enum ItemType
    {
        Calendar
    }

    public enum AccessRight
    {
        Read,
        Create,
        Write,
        Delete
    }

    public enum CatalogType
    {
        CalendarLock
    }

    public class Entity
    {
        public Entity(EntityType entityType, Guid id)
        {
            EntityType = entityType;
            Id = id;
        }

        public EntityType EntityType { get; set; }

        public Guid Id { get; set; }

        /// <summary>Display name of an entity type, singular or plural, optionally capitalised.</summary>
        public static string GetEntityName(EntityType entityType, bool singular, bool capitalize)
        {
            string name;
            // User and SystemUser share the word user. Group, and any value without its own case
            // (for example an integer cast to EntityType that is out of range), falls to the
            // default and reads as group.
            switch (entityType)
            {
                case EntityType.User:
                case EntityType.SystemUser:
                    name = singular ? "user" : "users";
                    break;
                case EntityType.Employee:
                    name = singular ? "employee" : "employees";
                    break;
                case EntityType.Contact:
                    name = singular ? "contact" : "contacts";
                    break;
                case EntityType.Customer:
                    name = singular ? "customer" : "customers";
                    break;
                case EntityType.TradeRoom:
                    name = singular ? "trade room" : "trade rooms";
                    break;
                case EntityType.Company:
                    name = singular ? "company" : "companies";
                    break;
                case EntityType.Project:
                    name = singular ? "project" : "projects";
                    break;
                default:
                    name = singular ? "group" : "groups";
                    break;
            }
            // Only the first letter is raised: Company with singular false and capitalize true
            // gives Companies, and TradeRoom gives Trade rooms. Every branch sets a non-empty
            // word, so name[0] always exists.
            return capitalize ? char.ToUpper(name[0]) + name.Substring(1) : name;
        }
    }

    /// <summary>An item that belongs to a user (permissions are checked against its owner).</summary>
    public class OwnerItem
    {
        public OwnerItem(ItemType itemType, Guid ownerId)
        {
            ItemType = itemType;
            OwnerId = ownerId;
        }

        public ItemType ItemType { get; set; }

        public Guid OwnerId { get; set; }
    }
}
