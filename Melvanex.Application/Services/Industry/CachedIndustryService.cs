using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.IndustryAgg;
using Melvanex.Application.Context;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Industry
{
    public class CachedIndustryService : IIndustryService
    {
        private readonly IndustryService _industryService;
        private readonly IAppCacheProvider _cache;
        private readonly IUserContext<int> _userContext;

        public CachedIndustryService(IndustryService industryService, IAppCacheProvider cache, IUserContext<int> userContext)
        {
            _industryService = industryService;
            _cache = cache;
            _userContext = userContext;
        }

        public Task<IEnumerable<IndustryDTO>> GetIndustryLocalizations() =>
            _cache.GetOrAddAsync($"industries:{_userContext.User.LocaleId}", "Industry", _industryService.GetIndustryLocalizations);
    }
}
