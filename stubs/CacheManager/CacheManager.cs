// Stand-in for CacheManager.Core (not served by any registry here): the cache manager over layered cache handles, with per-handle statistics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CacheManager.SystemRuntimeCaching;

namespace CacheManager.Core
{
    public interface ICacheManager<TCacheValue> : IDisposable
    {
        IEnumerable<BaseCacheHandle<TCacheValue>> CacheHandles { get; }
        TCacheValue Get(string key, string region);
        bool Add(string key, TCacheValue value, string region);
        void Put(string key, TCacheValue value, string region);
        bool Remove(string key, string region);
        void ClearRegion(string region);
        void Clear();
    }

    public static class CacheFactory
    {
        public static ICacheManager<TCacheValue> FromConfiguration<TCacheValue>(ICacheManagerConfiguration configuration)
        {
            var handles = ((CacheManagerConfiguration)configuration).Handles.Select(handle => handle.RedisConfigurationKey == null
                ? new MemoryCacheHandle<TCacheValue>(handle)
                : throw new NotSupportedException("Redis cache handles arrive with issue 9"));
            return new LayeredCacheManager<TCacheValue>(handles.ToArray<BaseCacheHandle<TCacheValue>>());
        }
    }

    /// <summary>
    /// Reads go from the first handle to the last and copy a hit into the handles above it; writes go to every handle.
    /// </summary>
    internal sealed class LayeredCacheManager<TCacheValue> : ICacheManager<TCacheValue>
    {
        private readonly BaseCacheHandle<TCacheValue>[] _handles;

        public LayeredCacheManager(BaseCacheHandle<TCacheValue>[] handles)
        {
            _handles = handles;
        }

        public IEnumerable<BaseCacheHandle<TCacheValue>> CacheHandles => _handles;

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

        public bool Add(string key, TCacheValue value, string region)
        {
            if (!_handles[_handles.Length - 1].Add(key, value, region))
                return false;
            for (var i = 0; i < _handles.Length - 1; i++)
                _handles[i].Put(key, value, region);
            return true;
        }

        public void Put(string key, TCacheValue value, string region)
        {
            foreach (var handle in _handles)
                handle.Put(key, value, region);
        }

        public bool Remove(string key, string region)
        {
            var removed = false;
            foreach (var handle in _handles)
                removed |= handle.Remove(key, region);
            return removed;
        }

        public void ClearRegion(string region)
        {
            foreach (var handle in _handles)
                handle.ClearRegion(region);
        }

        public void Clear()
        {
            foreach (var handle in _handles)
                handle.Clear();
        }

        public void Dispose()
        {
            foreach (var handle in _handles)
                handle.Dispose();
        }
    }

    public abstract class BaseCacheHandle<TCacheValue> : IDisposable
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

        internal bool Add(string key, TCacheValue value, string region)
        {
            Stats.Count(CacheStats.Counter.AddCalls);
            return AddValue(key, value, region);
        }

        internal void Put(string key, TCacheValue value, string region)
        {
            Stats.Count(CacheStats.Counter.PutCalls);
            PutValue(key, value, region);
        }

        internal bool Remove(string key, string region)
        {
            Stats.Count(CacheStats.Counter.RemoveCalls);
            return RemoveValue(key, region);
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
        protected abstract bool AddValue(string key, TCacheValue value, string region);
        protected abstract void PutValue(string key, TCacheValue value, string region);
        protected abstract bool RemoveValue(string key, string region);
        protected abstract void ClearRegionValues(string region);
        protected abstract void ClearValues();

        public virtual void Dispose()
        {
        }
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
