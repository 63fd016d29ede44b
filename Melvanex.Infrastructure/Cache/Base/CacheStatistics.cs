/*
 * A snapshot of one cache handle's counters: item count, hits, misses and call counts per
 * operation. AppCacheProvider copies them from the handle's statistics.
 */
namespace Melvanex.Infrastructure.Cache.Base
{
    public class CacheStatistics
    {
        public string HandleName { get; set; }
        public long Items { get; set; }
        public long Hits { get; set; }
        public long Misses { get; set; }
        public long GetCalls { get; set; }
        public long AddCalls { get; set; }
        public long PutCalls { get; set; }
        public long RemoveCalls { get; set; }
        public long ClearCalls { get; set; }
        public long ClearRegionCalls { get; set; }
    }
}
