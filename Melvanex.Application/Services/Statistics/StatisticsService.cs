/*
 * Computes global figures: deal counts for fixed stage sets come from the deal repository, and the
 * active tenants summary comes from the statistics repository. The three deal figures share
 * DealStatsAsync and differ only in the dead flag and stage list written into the criteria.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.DataAccess.Repositories.DealAgg;
using Melvanex.DataAccess.Repositories.StatisticsAgg;
using static Melvanex.Application.DTO.DealAgg.DealStagesDTO;

namespace Melvanex.Application.Services.Statistics
{
    public class StatisticsService : IStatisticsService
    {
        private readonly IStatisticsRepository _statistics;
        private readonly IDealRepository _deals;

        public StatisticsService(IStatisticsRepository statistics, IDealRepository deals)
        {
            _statistics = statistics;
            _deals = deals;
        }

        public Task<ActiveDealsGlobalStatsDTO> GetGlobalActiveDealsStats(DealSearchCriteriaDTO criteria) =>
            DealStatsAsync<ActiveDealsGlobalStatsDTO>(criteria, false, New, Viewing, Proposal, Negotiation, LOI);

        public Task<ExecutedDealsGlobalStatsDTO> GetExecutedDealsStats(DealSearchCriteriaDTO criteria) =>
            DealStatsAsync<ExecutedDealsGlobalStatsDTO>(criteria, false, Executed);

        public Task<DeadDealsGlobalStatsDTO> GetDeadDealsStats(DealSearchCriteriaDTO criteria) => DealStatsAsync<DeadDealsGlobalStatsDTO>(criteria, true);

        /// <summary>
        /// First throws InvalidOperationException if the repository returns no rows.
        /// </summary>
        public async Task<ActiveTenantsGlobalStatsDTO> GetActiveTenantsStats(ContractSearchCriteriaDTO criteria) =>
            (await _statistics.GetStatsAsync<ActiveTenantsGlobalStatsDTO>(criteria)).First();

        /// <summary>
        /// Overwrites IsDead and Stages on the caller's criteria object, so the caller sees both
        /// values changed afterwards; dead counts pass an empty stages array. T must derive from
        /// ActiveDealsGlobalStatsDTO, which provides the Count property set here.
        /// </summary>
        private async Task<T> DealStatsAsync<T>(DealSearchCriteriaDTO criteria, bool dead, params DealStagesDTO[] stages) where T : ActiveDealsGlobalStatsDTO, new()
        {
            criteria.IsDead = dead;
            criteria.Stages = stages;
            return new T { Count = await _deals.CountAsync(criteria) };
        }
    }
}
