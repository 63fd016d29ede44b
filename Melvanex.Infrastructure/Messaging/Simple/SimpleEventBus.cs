/*
 * Keeps an in-memory map from event type to handler objects; Register fills it and Publish reads
 * it. Both lock the map, but Publish copies the list and calls handlers outside the lock, so a
 * handler may itself register or publish. Handlers run one after another on the publisher's
 * thread, in the order they were registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvanex.Infrastructure.Logging.Base;
using Melvanex.Infrastructure.Messaging.Base;

namespace Melvanex.Infrastructure.Messaging.Simple
{
    /// <summary>
    /// In-process event bus: a handler is registered for every IEventHandler&lt;TEvent&gt; it implements,
    /// and a failing handler is logged without stopping the publisher or the other handlers.
    /// </summary>
    public class SimpleEventBus : IEventBus, IEventHandlerRegistry
    {
        private readonly Dictionary<Type, List<object>> _handlers = new Dictionary<Type, List<object>>();

        public void Register<THandler>(THandler handler)
        {
            // Uses the runtime type, so a handler passed as an interface or as object still
            // registers for all its events. A handler that implements no IEventHandler<> adds
            // nothing.
            var eventTypes = handler.GetType().GetInterfaces()
                .Where(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEventHandler<>))
                .Select(type => type.GetGenericArguments()[0]);

            lock (_handlers)
            {
                foreach (var eventType in eventTypes)
                {
                    if (!_handlers.TryGetValue(eventType, out var handlers))
                        _handlers[eventType] = handlers = new List<object>();
                    // Registering the same handler twice adds it twice, so it is then called twice
                    // for each event.
                    handlers.Add(handler);
                }
            }
        }

        public void Publish<TEvent>(TEvent @event)
        {
            object[] handlers;
            lock (_handlers)
            {
                // Lookup uses exactly typeof(TEvent), so publishing a derived event as its own
                // type skips handlers registered only for its base type.
                handlers = _handlers.TryGetValue(typeof(TEvent), out var registered) ? registered.ToArray() : new object[0];
            }

            // The foreach casts each object to IEventHandler<TEvent>; every object stored under
            // typeof(TEvent) implements that interface.
            foreach (IEventHandler<TEvent> handler in handlers)
            {
                try
                {
                    handler.Handle(@event);
                }
                catch (Exception ex)
                {
                    // Creates the logger when a handler fails, so it uses whatever factory
                    // LoggerFactory holds at that moment.
                    LoggerFactory.CreateLog(nameof(SimpleEventBus)).Error($"{handler.GetType().Name} failed to handle {typeof(TEvent).Name}.", ex);
                }
            }
        }
    }
}
