/*
 * Forwards rollover calculations to RolloverService unchanged, so every call reaches the
 * repository with the given assets, cities and markets.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RolloverAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Rollover
{
    public class CachedRolloverService : IRolloverService
    {
        private readonly RolloverService _rolloverService;
        private readonly IAppCacheProvider _cache;

        public CachedRolloverService(RolloverService rolloverService, IAppCacheProvider cache)
        {
            _rolloverService = rolloverService;
            _cache = cache;
        }

        /// <summary>
        /// The arrays pass through as given, so how null or empty arrays filter is decided by the
        /// repository query.
        /// </summary>
        public Task<IEnumerable<RolloverDTO>> CalculateAsync(int[] assetIds, string[] cities, int[] markets) => _rolloverService.CalculateAsync(assetIds, cities, markets);
    }
}
