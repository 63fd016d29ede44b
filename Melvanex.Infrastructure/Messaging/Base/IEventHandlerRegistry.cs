/*
 * Accepts handler objects to be wired to the events they handle.
 */
namespace Melvanex.Infrastructure.Messaging.Base
{
    public interface IEventHandlerRegistry
    {
        void Register<THandler>(THandler handler);
    }
}
