using System;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Framework.Business
{
    /// <summary>An addressable entity (user, contact, company, project, group).</summary>
    public interface IEntityItem
    {
        Guid Id { get; }

        EntityType EntityType { get; }

        string Name { get; }

        string EmailAddress { get; set; }

        /// <summary>True for system entities (users, system users' contacts, system groups).</summary>
        bool IfSystem { get; }
    }

    /// <summary>Plain IEntityItem for companies, projects and groups.</summary>
    public class EntityItem : IEntityItem
    {
        public Guid Id { get; set; }

        public EntityType EntityType { get; set; }

        public string Name { get; set; }

        public string EmailAddress { get; set; }

        public bool IfSystem { get; set; }

        public override string ToString() => Name;
    }

    public class UserItem : IEntityItem
    {
        public Guid Id { get; set; }

        public EntityType EntityType => EntityType.User;

        public string Name { get; set; }

        public string EmailAddress { get; set; }

        public Guid ContactId { get; set; }

        public bool IfSystem => true;

        public override string ToString() => Name;
    }

    public class ContactItem : IEntityItem
    {
        public Guid Id { get; set; }

        public EntityType EntityType => EntityType.Contact;

        public string Name { get; set; }

        public string EmailAddress { get; set; }

        /// <summary>Contact id of the system user this contact stands for; empty for an external contact.</summary>
        public Guid ContactSystemId { get; set; }

        public bool IfSystem => ContactSystemId != Guid.Empty;

        public override string ToString() => Name;
    }

    public class EmailAddressItem
    {
        public string Address { get; set; }

        public string Name { get; set; }

        public bool IsDefault { get; set; }

        public ServerFile Signature { get; set; }

        public override string ToString() => string.IsNullOrEmpty(Name) ? Address : $"{Name} <{Address}>";
    }
}
