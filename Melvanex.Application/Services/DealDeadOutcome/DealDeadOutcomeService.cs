/*
 * Supplies localized dead-stage outcomes by handing the outcome locale repository and the user
 * context to LocalizedLookupService. It exposes that base class's GetAsync under the interface's
 * name. CachedDealDeadOutcomeService wraps it and builds its cache key from LocaleId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.DataAccess.Repositories.DealAgg;

namespace Melvanex.Application.Services.DealDeadOutcome
{
    public class DealDeadOutcomeService : LocalizedLookupService<DealDeadStageOutcomeDTO>, IDealDeadOutcomeService
    {
        public DealDeadOutcomeService(IDealDeadStageOutcomeLocaleRepository repository, IUserContext<int> userContext) : base(repository, userContext)
        {
        }

        public Task<IEnumerable<DealDeadStageOutcomeDTO>> GetLocalizedDealDeadStageOutcomes() => GetAsync();
    }
}
