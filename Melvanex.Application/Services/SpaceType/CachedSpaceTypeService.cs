using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Application.Context;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.SpaceType
{
    public class CachedSpaceTypeService : ISpaceTypeService
    {
        private readonly SpaceTypeService _spaceTypeService;
        private readonly IAppCacheProvider _cache;
        private readonly IUserContext<int> _userContext;

        public CachedSpaceTypeService(SpaceTypeService spaceTypeService, IAppCacheProvider cache, IUserContext<int> userContext)
        {
            _spaceTypeService = spaceTypeService;
            _cache = cache;
            _userContext = userContext;
        }

        public Task<IEnumerable<SpaceTypeDTO>> GetLocalizedSpaceTypesAsync() =>
            _cache.GetOrAddAsync($"spacetypes:{_userContext.User.LocaleId}", "SpaceType", _spaceTypeService.GetLocalizedSpaceTypesAsync);
    }
}
