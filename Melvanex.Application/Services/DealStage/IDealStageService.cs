/*
 * Contract for fetching deal stages in the current user's locale.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;

namespace Melvanex.Application.Services.DealStage
{
    public interface IDealStageService
    {
        Task<IEnumerable<DealStageDTO>> GetLocalizedDealStages();
    }
}
