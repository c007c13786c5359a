using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Relation
{
    public enum EntityRelationType
    {
        Parent,
        Colleague
    }

    /// <summary>Relation between two entities (e.g. a group and its parent, two colleague contacts).</summary>
    public class EntityRelation
    {
        public Guid LeftId { get; set; }

        public EntityType LeftType { get; set; }

        public Guid RightId { get; set; }

        public EntityType RightType { get; set; }

        public EntityRelationType RelationType { get; set; }
    }

    /// <summary>Link between an entity (left) and an item such as a calendar entry (right).</summary>
    public class ItemRelation
    {
        public Guid LeftId { get; set; }

        public EntityType LeftType { get; set; }

        public Guid RightId { get; set; }

        public ItemType RightType { get; set; }

        public bool IsRemoved { get; set; }
    }
}
