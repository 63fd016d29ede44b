/*
 * Passes landlord creation straight to LandlordService and caches landlord lists per broker. The
 * cache key holds only the broker id, unlike the locale-keyed lookup lists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.LandlordAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Landlord
{
    public class CachedLandlordService : ILandlordService
    {
        private readonly LandlordService _landlordService;
        private readonly IAppCacheProvider _cache;

        public CachedLandlordService(LandlordService landlordService, IAppCacheProvider cache)
        {
            _landlordService = landlordService;
            _cache = cache;
        }

        public Task<LandlordShortDTO> CreateAsync(CreateLandlordRequest request) => _landlordService.CreateAsync(request);

        /// <summary>
        /// The key is built from brokerId, so 7 gives "landlords:7" and null interpolates as empty,
        /// giving "landlords:". The lambda captures brokerId so the inner call uses the same value
        /// as the key.
        /// </summary>
        public Task<IEnumerable<LandlordShortDTO>> GetAllAsync(int? brokerId) => _cache.GetOrAddAsync($"landlords:{brokerId}", "Landlord", () => _landlordService.GetAllAsync(brokerId));
    }
}
