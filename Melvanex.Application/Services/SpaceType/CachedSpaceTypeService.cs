/*
 * Implements ISpaceTypeService by reading the localized space types through the cache provider,
 * with the concrete SpaceTypeService supplying the values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.SpaceType
{
    public class CachedSpaceTypeService : ISpaceTypeService
    {
        private readonly SpaceTypeService _spaceTypeService;
        private readonly IAppCacheProvider _cache;

        public CachedSpaceTypeService(SpaceTypeService spaceTypeService, IAppCacheProvider cache)
        {
            _spaceTypeService = spaceTypeService;
            _cache = cache;
        }

        /// <summary>
        /// The key embeds the inner service's LocaleId, so locales 2 and 3 use keys spacetypes:2
        /// and spacetypes:3.
        /// </summary>
        public Task<IEnumerable<SpaceTypeDTO>> GetLocalizedSpaceTypesAsync() =>
            _cache.GetOrAddAsync($"spacetypes:{_spaceTypeService.LocaleId}", "SpaceType", _spaceTypeService.GetLocalizedSpaceTypesAsync);
    }
}
