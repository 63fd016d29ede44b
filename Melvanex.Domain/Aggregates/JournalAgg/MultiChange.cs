using System;

namespace Melvanex.Domain.Aggregates.JournalAgg
{
    /// <summary>
    /// One edit of an entity: who made it and when; its Change rows hold the fields it changed.
    /// </summary>
    public class MultiChange
    {
        public int Id { get; set; }

        public string EntityName { get; set; }

        public int EntityId { get; set; }

        public int? UserId { get; set; }

        public DateTime ChangeDate { get; set; }
    }

    public class Change
    {
        public int Id { get; set; }

        public int MultiChangeId { get; set; }

        public string FieldName { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }
    }
}
