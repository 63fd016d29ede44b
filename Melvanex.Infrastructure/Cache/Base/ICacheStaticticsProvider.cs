/*
 * Exposes the cache counters of each handle as a sequence of CacheStatistics.
 */
using System.Collections.Generic;

namespace Melvanex.Infrastructure.Cache.Base
{
    public interface ICacheStaticticsProvider
    {
        IEnumerable<CacheStatistics> CacheStatistics { get; }
    }
}
