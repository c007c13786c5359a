/*
 * Plain data records: the kinds of reminder, and short forms of users, contact owners, company
 * owners, projects and groups. Each record holds an id and a name, plus owner ids or e-mail
 * addresses where it has them. No behaviour, validation or links between the records live here.
 */
using System;
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Entity
{
    public enum ReminderType
    {
        Popup,
        Email,
        Sms
    }

    public class UserShort
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid ContactId { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new record can be enumerated without a null check unless a
        /// caller assigns null.
        /// </summary>
        public List<string> EmailAddresses { get; set; } = new List<string>();
    }

    public class ContactOwner
    {
        public Guid ContactId { get; set; }

        public string Name { get; set; }

        public string EmailAddress { get; set; }

        public Guid OwnerId { get; set; }

        /// <summary>The user this contact stands for (empty for an external contact).</summary>
        public Guid UserId { get; set; }
    }

    public class CompanyOwner
    {
        public Guid CompanyId { get; set; }

        public string Name { get; set; }

        public string EmailAddress { get; set; }

        public Guid OwnerId { get; set; }
    }

    public class ProjectShort
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid OwnerId { get; set; }
    }

    public class GroupShort
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string EmailAddress { get; set; }

        public bool IfSystem { get; set; }
    }
}
