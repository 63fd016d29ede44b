/*
 * Publishes an event to whatever handlers are registered for its type.
 */
namespace Melvanex.Infrastructure.Messaging.Base
{
    public interface IEventBus
    {
        void Publish<TEvent>(TEvent @event);
    }
}
