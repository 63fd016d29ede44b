/*
 * Wraps one CacheManager instance to cache the results of async factories by key and region, to
 * clear one region or the whole cache, and to report statistics for each handle. GetOrAddAsync
 * reads first and runs the factory only on a miss. Nothing coordinates callers, so concurrent
 * misses for one key can each run the factory and Put their own result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CacheManager.Core;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Infrastructure.Cache.CacheManagerNet
{
    /// <summary>
    /// The application's cache over a CacheManager instance; it also holds the secret that allows a cache reset.
    /// </summary>
    public class AppCacheProvider : IAppCacheProvider, ICacheStaticticsProvider, IAppCache<object>
    {
        private readonly ICacheManager<object> _cacheManager;

        public AppCacheProvider(ICacheManager<object> cacheManager, string secretKey)
        {
            _cacheManager = cacheManager;
            SecretKey = secretKey;
        }

        public string SecretKey { get; }

        /// <summary>
        /// ToList copies the counters at the moment they are read, so the returned list does not
        /// change as the cache keeps being used.
        /// </summary>
        public IEnumerable<CacheStatistics> CacheStatistics => _cacheManager.CacheHandles.Select(handle => new CacheStatistics
        {
            HandleName = handle.Name,
            Items = handle.Stats.Items,
            Hits = handle.Stats.Hits,
            Misses = handle.Stats.Misses,
            GetCalls = handle.Stats.GetCalls,
            AddCalls = handle.Stats.AddCalls,
            PutCalls = handle.Stats.PutCalls,
            RemoveCalls = handle.Stats.RemoveCalls,
            ClearCalls = handle.Stats.ClearCalls,
            ClearRegionCalls = handle.Stats.ClearRegionCalls
        }).ToList();

        public async Task<T> GetOrAddAsync<T>(string key, string region, Func<Task<T>> valueFactory)
        {
            var cached = _cacheManager.Get(key, region);
            // The cast throws if the key already holds a value of another type, for example an int
            // cached where a string is requested.
            if (cached != null)
                return (T)cached;

            // ConfigureAwait(false) lets the rest of the method run without the caller's
            // synchronization context.
            var value = await valueFactory().ConfigureAwait(false);
            // Null is not stored because Get returning null already means a miss; a factory that
            // returns null runs again on every call.
            if (value != null)
                _cacheManager.Put(key, value, region);
            return value;
        }

        public void ClearRegion(string region) => _cacheManager.ClearRegion(region);

        public void Clear() => _cacheManager.Clear();
    }
}
