// Stand-in for CacheManager.SystemRuntimeCaching (not served by any registry here): the in-process cache handle over System.Runtime.Caching.MemoryCache.
using System;
using System.Linq;
using System.Runtime.Caching;
using CacheManager.Core;

namespace CacheManager.SystemRuntimeCaching
{
    public sealed class MemoryCacheHandle<TCacheValue> : BaseCacheHandle<TCacheValue>
    {
        private readonly MemoryCache _cache;

        internal MemoryCacheHandle(CacheHandleConfiguration configuration) : base(configuration)
        {
            // This stub always creates a new MemoryCache; CacheManager's handle uses
            // MemoryCache.Default when the instance name is "default".
            _cache = new MemoryCache(configuration.Name);
        }

        protected override long Count => _cache.GetCount();

        protected override bool TryGetValue(string key, string region, out TCacheValue value)
        {
            var item = _cache.Get(FullKey(key, region));
            value = item == null ? default(TCacheValue) : (TCacheValue)item;
            return item != null;
        }

        protected override void PutValue(string key, TCacheValue value, string region) => _cache.Set(FullKey(key, region), value, Policy());

        protected override void RemoveValue(string key, string region) => _cache.Remove(FullKey(key, region));

        protected override void ClearRegionValues(string region) => RemoveWhere(RegionPrefix(region));

        protected override void ClearValues() => RemoveWhere(string.Empty);

        private void RemoveWhere(string prefix)
        {
            foreach (var key in _cache.Select(entry => entry.Key).Where(key => key.StartsWith(prefix, StringComparison.Ordinal)).ToList())
                _cache.Remove(key);
        }

        private CacheItemPolicy Policy() => new CacheItemPolicy
        {
            AbsoluteExpiration = Configuration.ExpirationMode == ExpirationMode.Absolute ? DateTimeOffset.UtcNow + Configuration.ExpirationTimeout : ObjectCache.InfiniteAbsoluteExpiration
        };
    }
}
