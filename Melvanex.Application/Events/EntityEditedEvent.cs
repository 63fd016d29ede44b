using System.Collections.Generic;
using Melvanex.Domain.Aggregates.JournalAgg;

namespace Melvanex.Application.Events
{
    /// <summary>
    /// Published after an edit: who edited which entity when, and the fields it changed.
    /// </summary>
    public class EntityEditedEvent
    {
        public MultiChange Edit { get; set; }

        public IEnumerable<Change> Changes { get; set; }
    }
}
