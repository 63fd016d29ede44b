/*
 * Supplies localized deal stages by giving the stage locale repository and the user context to
 * LocalizedLookupService. It exposes the base GetAsync under the interface's name, and
 * CachedDealStageService keys its cache on LocaleId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.DataAccess.Repositories.DealAgg;

namespace Melvanex.Application.Services.DealStage
{
    public class DealStageService : LocalizedLookupService<DealStageDTO>, IDealStageService
    {
        public DealStageService(IDealStageLocaleRepository repository, IUserContext<int> userContext) : base(repository, userContext)
        {
        }

        public Task<IEnumerable<DealStageDTO>> GetLocalizedDealStages() => GetAsync();
    }
}
