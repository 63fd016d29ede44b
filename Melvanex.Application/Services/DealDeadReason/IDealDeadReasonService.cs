/*
 * Contract for fetching the dead-stage reason list in the current user's locale.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealDeadReason
{
    public interface IDealDeadReasonService
    {
        Task<IEnumerable<DealDeadStageReasonDTO>> GetLocalizedDealDeadStageReasons();
    }
}
