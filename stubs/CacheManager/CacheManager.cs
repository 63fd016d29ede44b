// Stand-in for CacheManager.Core (not served by any registry here): the cache manager over layered cache handles, with per-handle statistics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CacheManager.Redis;
using CacheManager.SystemRuntimeCaching;

namespace CacheManager.Core
{
    /// <summary>
    /// Only these members of CacheManager's ICacheManager exist here; the real interface also has
    /// Add, Remove, Update, AddOrUpdate, GetOrAdd, Expire and more.
    /// </summary>
    public interface ICacheManager<TCacheValue>
    {
        IEnumerable<BaseCacheHandle<TCacheValue>> CacheHandles { get; }
        TCacheValue Get(string key, string region);
        void Put(string key, TCacheValue value, string region);
        void ClearRegion(string region);
        void Clear();
    }

    public static class CacheFactory
    {
        public static ICacheManager<TCacheValue> FromConfiguration<TCacheValue>(ICacheManagerConfiguration configuration)
        {
            var config = (CacheManagerConfiguration)configuration;
            var handles = config.Handles.Select(handle => handle.RedisConfigurationKey == null
                ? new MemoryCacheHandle<TCacheValue>(handle)
                : (BaseCacheHandle<TCacheValue>)new RedisCacheHandle<TCacheValue>(handle, config.RedisConfigurations[handle.RedisConfigurationKey]));
            return new LayeredCacheManager<TCacheValue>(handles.ToArray(), config.BackplaneKey == null ? null : config.RedisConfigurations[config.BackplaneKey]);
        }
    }

    /// <summary>
    /// Reads go from the first handle to the last and copy a hit into the handles above it; writes go to every handle,
    /// and the backplane tells other processes to drop the entries they hold in the handles above the backplane source.
    /// </summary>
    internal sealed class LayeredCacheManager<TCacheValue> : ICacheManager<TCacheValue>
    {
        private readonly BaseCacheHandle<TCacheValue>[] _handles;
        private readonly RedisBackplane _backplane;

        public LayeredCacheManager(BaseCacheHandle<TCacheValue>[] handles, RedisConnection backplane)
        {
            _handles = handles;
            if (backplane != null)
                _backplane = new RedisBackplane(backplane, (action, region, key) => Apply(action, region, key, false));
        }

        public IEnumerable<BaseCacheHandle<TCacheValue>> CacheHandles => _handles;

        /// <summary>
        /// A null region is taken here as no region; CacheManager's Get(key, region) throws for a
        /// null or blank region or key.
        /// </summary>
        public TCacheValue Get(string key, string region)
        {
            for (var i = 0; i < _handles.Length; i++)
            {
                if (_handles[i].Get(key, region, out var value))
                {
                    for (var j = 0; j < i; j++)
                        _handles[j].Add(key, value, region);
                    return value;
                }
            }
            return default(TCacheValue);
        }

        /// <summary>
        /// A null region is taken here as no region; CacheManager's Put(key, value, region) throws
        /// for a null or blank region, a null key or a null value.
        /// </summary>
        public void Put(string key, TCacheValue value, string region)
        {
            foreach (var handle in _handles)
                handle.Put(key, value, region);
            _backplane?.Notify("key", region, key);
        }

        /// <summary>
        /// A null region here clears the keys stored without a region; CacheManager's ClearRegion
        /// throws for a null or blank region.
        /// </summary>
        public void ClearRegion(string region) => Apply("region", region, null, true);

        public void Clear() => Apply("all", null, null, true);

        // A change made here reaches every handle and goes out on the backplane; one from another process reaches
        // only the handles that are not the backplane source.
        private void Apply(string action, string region, string key, bool local)
        {
            foreach (var handle in _handles.Where(h => local || !h.Configuration.IsBackplaneSource))
            {
                if (action == "key")
                    handle.Remove(key, region);
                else if (action == "region")
                    handle.ClearRegion(region);
                else
                    handle.Clear();
            }
            if (local)
                _backplane?.Notify(action, region, key);
        }
    }

    public abstract class BaseCacheHandle<TCacheValue>
    {
        internal BaseCacheHandle(CacheHandleConfiguration configuration)
        {
            Configuration = configuration;
            Stats = new CacheStats(configuration.EnableStatistics, () => Count);
        }

        public string Name => Configuration.Name;

        public CacheStats Stats { get; }

        internal CacheHandleConfiguration Configuration { get; }

        protected abstract long Count { get; }

        internal bool Get(string key, string region, out TCacheValue value)
        {
            var found = TryGetValue(key, region, out value);
            Stats.Count(found ? CacheStats.Counter.Hits : CacheStats.Counter.Misses);
            Stats.Count(CacheStats.Counter.GetCalls);
            return found;
        }

        // Copies a hit from a handle below into this one, which has just missed it.
        internal void Add(string key, TCacheValue value, string region)
        {
            Stats.Count(CacheStats.Counter.AddCalls);
            PutValue(key, value, region);
        }

        internal void Put(string key, TCacheValue value, string region)
        {
            Stats.Count(CacheStats.Counter.PutCalls);
            PutValue(key, value, region);
        }

        internal void Remove(string key, string region)
        {
            Stats.Count(CacheStats.Counter.RemoveCalls);
            RemoveValue(key, region);
        }

        internal void ClearRegion(string region)
        {
            Stats.Count(CacheStats.Counter.ClearRegionCalls);
            ClearRegionValues(region);
        }

        internal void Clear()
        {
            Stats.Count(CacheStats.Counter.ClearCalls);
            ClearValues();
        }

        protected abstract bool TryGetValue(string key, string region, out TCacheValue value);
        protected abstract void PutValue(string key, TCacheValue value, string region);
        protected abstract void RemoveValue(string key, string region);
        protected abstract void ClearRegionValues(string region);
        protected abstract void ClearValues();

        // The region's length leads the key, so no region's prefix is the start of another's.
        protected static string RegionPrefix(string region) => region == null ? "#" : region.Length + "#" + region + "#";

        protected static string FullKey(string key, string region) => RegionPrefix(region) + key;
    }

    public sealed class CacheStats
    {
        internal enum Counter { Hits, Misses, GetCalls, AddCalls, PutCalls, RemoveCalls, ClearCalls, ClearRegionCalls }

        private readonly long[] _counters = new long[8];
        private readonly bool _enabled;
        private readonly Func<long> _items;

        internal CacheStats(bool enabled, Func<long> items)
        {
            _enabled = enabled;
            _items = items;
        }

        public long Items => _enabled ? _items() : 0;
        public long Hits => Read(Counter.Hits);
        public long Misses => Read(Counter.Misses);
        public long GetCalls => Read(Counter.GetCalls);
        public long AddCalls => Read(Counter.AddCalls);
        public long PutCalls => Read(Counter.PutCalls);
        public long RemoveCalls => Read(Counter.RemoveCalls);
        public long ClearCalls => Read(Counter.ClearCalls);
        public long ClearRegionCalls => Read(Counter.ClearRegionCalls);

        internal void Count(Counter counter)
        {
            if (_enabled)
                Interlocked.Increment(ref _counters[(int)counter]);
        }

        private long Read(Counter counter) => Interlocked.Read(ref _counters[(int)counter]);
    }
}
