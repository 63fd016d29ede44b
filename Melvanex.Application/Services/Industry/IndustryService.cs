/*
 * Supplies localized industries by giving the industry locale repository and the user context to
 * LocalizedLookupService. It exposes the base GetAsync, and CachedIndustryService keys its cache
 * on LocaleId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.IndustryAgg;
using Melvanex.DataAccess.Repositories.IndustryAgg;

namespace Melvanex.Application.Services.Industry
{
    public class IndustryService : LocalizedLookupService<IndustryDTO>, IIndustryService
    {
        public IndustryService(IIndustryLocaleRepository repository, IUserContext<int> userContext) : base(repository, userContext)
        {
        }

        public Task<IEnumerable<IndustryDTO>> GetIndustryLocalizations() => GetAsync();
    }
}
