/*
 * Handles one event type; the in modifier makes the interface contravariant.
 */
namespace Melvanex.Infrastructure.Messaging.Base
{
    public interface IEventHandler<in TEvent>
    {
        void Handle(TEvent @event);
    }
}
