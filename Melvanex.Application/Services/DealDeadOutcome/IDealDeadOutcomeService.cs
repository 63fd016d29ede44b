/*
 * Contract for fetching the dead-stage outcome list in the current user's locale.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealDeadOutcome
{
    public interface IDealDeadOutcomeService
    {
        Task<IEnumerable<DealDeadStageOutcomeDTO>> GetLocalizedDealDeadStageOutcomes();
    }
}
