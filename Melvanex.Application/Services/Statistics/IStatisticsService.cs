/*
 * Contract for global figures: counts of active, executed and dead deals from deal criteria, and
 * the active tenants summary from contract criteria.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;

namespace Melvanex.Application.Services.Statistics
{
    public interface IStatisticsService
    {
        Task<ActiveDealsGlobalStatsDTO> GetGlobalActiveDealsStats(DealSearchCriteriaDTO criteria);
        Task<ExecutedDealsGlobalStatsDTO> GetExecutedDealsStats(DealSearchCriteriaDTO criteria);
        Task<DeadDealsGlobalStatsDTO> GetDeadDealsStats(DealSearchCriteriaDTO criteria);
        Task<ActiveTenantsGlobalStatsDTO> GetActiveTenantsStats(ContractSearchCriteriaDTO criteria);
    }
}
