/*
 * Supplies localized deal types by giving the type locale repository and the user context to
 * LocalizedLookupService. It exposes the base GetAsync under the interface's name, and
 * CachedDealTypeService keys its cache on LocaleId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.DataAccess.Repositories.DealAgg;

namespace Melvanex.Application.Services.DealType
{
    public class DealTypeService : LocalizedLookupService<DealTypeDTO>, IDealTypeService
    {
        public DealTypeService(IDealTypeLocaleRepository repository, IUserContext<int> userContext) : base(repository, userContext)
        {
        }

        public Task<IEnumerable<DealTypeDTO>> GetLocalizedDealTypes() => GetAsync();
    }
}
