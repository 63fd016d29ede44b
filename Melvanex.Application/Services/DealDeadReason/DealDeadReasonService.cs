/*
 * Supplies localized dead-stage reasons by passing the reason locale repository and the user
 * context to LocalizedLookupService. It exposes the base GetAsync under the interface's name.
 * CachedDealDeadReasonService wraps it and keys its cache on LocaleId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.DataAccess.Repositories.DealAgg;

namespace Melvanex.Application.Services.DealDeadReason
{
    public class DealDeadReasonService : LocalizedLookupService<DealDeadStageReasonDTO>, IDealDeadReasonService
    {
        public DealDeadReasonService(IDealDeadStageReasonLocaleRepository repository, IUserContext<int> userContext) : base(repository, userContext)
        {
        }

        public Task<IEnumerable<DealDeadStageReasonDTO>> GetLocalizedDealDeadStageReasons() => GetAsync();
    }
}
