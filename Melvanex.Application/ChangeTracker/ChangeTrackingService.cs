/*
 * Stores an edit event: the edit record first, then each changed field linked to it, blocking the
 * caller until all inserts finish.
 */
using System.Threading.Tasks;
using Melvanex.Application.Events;
using Melvanex.DataAccess.Repositories.JournalAgg;
using Melvanex.Infrastructure.Messaging.Base;

namespace Melvanex.Application.ChangeTracker
{
    public class ChangeTrackingService : IChangeTrackingService, IEventHandler<EntityEditedEvent>
    {
        public void Handle(EntityEditedEvent @event) => Task.Run(async () =>
        {
            await new MultiChangeRepository("DefaultConnection").InsertAsync(@event.Edit);
            foreach (var change in @event.Changes)
            {
                // Copied after the edit's insert, so each change points at the record written just
                // before it.
                change.MultiChangeId = @event.Edit.Id;
                await new ChangeRepository("DefaultConnection").InsertAsync(change);
            }
        }).Wait();
    }
}
