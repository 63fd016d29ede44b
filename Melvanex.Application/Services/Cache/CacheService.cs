using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Cache
{
    /// <summary>
    /// Drops the cached entries that a published change makes stale.
    /// </summary>
    public class CacheService
    {
        private readonly IAppCacheProvider _cache;

        public CacheService(IAppCacheProvider cache)
        {
            _cache = cache;
        }
    }
}
