/*
 * A value object holding an entity's type, id, name, email address and system flag, filled from an
 * IEntityItem or set field by field. Equality covers all five fields, and the typed Equals,
 * Equals(object), GetHashCode and every ==/!= overload route into that same comparison, so results
 * agree whether an operand is typed as EntityEmail or as object.
 */
using System;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Library.BaseSchedulerControl
{
    public class EntityEmail : IEquatable<EntityEmail>
    {
        public EntityEmail() { }

        /// <summary>
        /// Values are copied once, so later changes to entityItem are not seen here.
        /// </summary>
        public EntityEmail(IEntityItem entityItem)
        {
            EntityType = entityItem.EntityType;
            Id = entityItem.Id;
            Name = entityItem.Name;
            EmailAddress = entityItem.EmailAddress;
            IfSystem = entityItem.IfSystem;
        }

        public EntityType EntityType { get; set; }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string EmailAddress { get; set; }

        public bool IfSystem { get; set; }

        public bool Equals(EntityEmail other)
        {
            // Casting to object forces a reference comparison instead of calling the overloaded
            // ==.
            if ((object)other == (object)this) return true;
            if (other == null) return false;
            return EntityType == other.EntityType && Id == other.Id && Name == other.Name && EmailAddress == other.EmailAddress && IfSystem == other.IfSystem;
        }

        public override bool Equals(object obj)
        {
            if (obj == (object)this) return true;
            if (obj == null) return false;
            // An exact runtime type match is required, so a derived instance never equals a base
            // one.
            if (obj.GetType() != GetType()) return false;

            return Equals((EntityEmail)obj);
        }

        public override int GetHashCode()
        {
            // Uses the same five fields that Equals compares, so equal instances hash alike.
            return EntityType.GetHashCode() ^
                   Id.GetHashCode() ^
                   Name.GetObjectHashCode() ^
                   EmailAddress.GetObjectHashCode() ^
                   IfSystem.GetHashCode();
        }

        public static bool operator ==(EntityEmail obj1, EntityEmail obj2)
        {
            // Both null or the same instance gives true; exactly one null gives false.
            if ((object)obj1 == (object)obj2) return true;
            if ((object)obj1 == null || (object)obj2 == null) return false;
            return obj1.Equals(obj2);
        }

        public static bool operator !=(EntityEmail obj1, EntityEmail obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// With an object-typed operand, these overloads give value equality rather than reference
        /// equality, through Equals(object) and its exact type check.
        /// </summary>
        public static bool operator ==(EntityEmail obj1, object obj2)
        {
            if ((object)obj1 == (object)obj2) return true;
            if ((object)obj1 == null || (object)obj2 == null) return false;
            return obj1.Equals(obj2);
        }

        public static bool operator !=(EntityEmail obj1, object obj2)
        {
            return !(obj1 == obj2);
        }

        public static bool operator ==(object obj1, EntityEmail obj2)
        {
            if ((object)obj1 == (object)obj2) return true;
            if ((object)obj1 == null || (object)obj2 == null) return false;
            // The operands are swapped so Equals runs on the EntityEmail operand.
            return obj2.Equals(obj1);
        }

        public static bool operator !=(object obj1, EntityEmail obj2)
        {
            return !(obj1 == obj2);
        }
    }
}
