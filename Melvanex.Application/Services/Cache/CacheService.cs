using Melvanex.Application.Events;
using Melvanex.Infrastructure.Cache.Base;
using Melvanex.Infrastructure.Messaging.Base;

namespace Melvanex.Application.Services.Cache
{
    /// <summary>
    /// Drops the cached entries that a published change makes stale.
    /// </summary>
    public class CacheService : IEventHandler<EntityChangedEvent>
    {
        private readonly IAppCacheProvider _cache;

        public CacheService(IAppCacheProvider cache)
        {
            _cache = cache;
        }

        public void Handle(EntityChangedEvent @event)
        {
            _cache.ClearRegion(@event.Region);
        }
    }
}
