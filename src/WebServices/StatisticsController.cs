/*
 * Serves global statistics over GET endpoints by turning short query-string parameters into search
 * criteria and forwarding them to the statistics service. The three deal endpoints build identical
 * DealSearchCriteriaDTO objects and differ only in the service method they call. The tenants
 * endpoint builds a ContractSearchCriteriaDTO instead. Every action requires the class-level
 * CustomAuthorize check.
 */
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.GlobalStatsAgg;
using Melvanex.Application.Services.Statistics;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class StatisticsController : ApiController
    {
        private readonly IStatisticsService _statisticsService;

        public StatisticsController(IStatisticsService statisticsService)
        {
            _statisticsService = statisticsService;
        }

        [HttpGet]
        [Route("api/statistics/global/deals/active")]
        public async Task<ActiveDealsGlobalStatsDTO> GetGlobalActiveDealsStats(int? agte = null, int? alte = null, [FromUri] int[] assets = null,
            [FromUri] int[] ot = null,
            [FromUri] int[] ind = null, [FromUri] string[] ct = null, [FromUri] int[] mr = null,
            [FromUri] int[] leadUsers = null, [FromUri] int[] dealTypes = null)
        {
            // The initializer copies each query value unchanged; no range or consistency check is
            // made here, so an AreaFrom above AreaTo reaches the service as given.
            var criteria = new DealSearchCriteriaDTO()
            {
                AreaFrom = agte,
                AreaTo = alte,
                SpaceTypes = ot,
                Industries = ind,
                AssetIds = assets,
                Cities = ct,
                Markets = mr,
                LeadUsers = leadUsers,
                DealTypes = dealTypes,
            };
            return await _statisticsService.GetGlobalActiveDealsStats(criteria);
        }

        [HttpGet]
        [Route("api/statistics/global/deals/executed")]
        public async Task<ExecutedDealsGlobalStatsDTO> GetGlobalExecutedDealsStats(int? agte = null, int? alte = null, [FromUri] int[] assets = null,
            [FromUri] int[] ot = null,
            [FromUri] int[] ind = null, [FromUri] string[] ct = null, [FromUri] int[] mr = null,
            [FromUri] int[] leadUsers = null, [FromUri] int[] dealTypes = null)
        {
            // Same criteria as the active-deals action; only the service call below differs, so a
            // new filter must be added to all three deal actions.
            var criteria = new DealSearchCriteriaDTO()
            {
                AreaFrom = agte,
                AreaTo = alte,
                SpaceTypes = ot,
                Industries = ind,
                AssetIds = assets,
                Cities = ct,
                Markets = mr,
                LeadUsers = leadUsers,
                DealTypes = dealTypes,
            };
            return await _statisticsService.GetExecutedDealsStats(criteria);
        }

        [HttpGet]
        [Route("api/statistics/global/deals/dead")]
        public async Task<DeadDealsGlobalStatsDTO> GetGlobalDeadDealsStats(int? agte = null, int? alte = null,
            [FromUri] int[] assets = null, [FromUri] int[] ot = null,
            [FromUri] int[] ind = null, [FromUri] string[] ct = null, [FromUri] int[] mr = null,
            [FromUri] int[] leadUsers = null, [FromUri] int[] dealTypes = null)
        {
            // Identical criteria once more, passed to GetDeadDealsStats.
            var criteria = new DealSearchCriteriaDTO()
            {
                AreaFrom = agte,
                AreaTo = alte,
                SpaceTypes = ot,
                Industries = ind,
                AssetIds = assets,
                Cities = ct,
                Markets = mr,
                LeadUsers = leadUsers,
                DealTypes = dealTypes,
            };
            return await _statisticsService.GetDeadDealsStats(criteria);
        }

        [HttpGet]
        [Route("api/statistics/global/tenants/active")]
        public async Task<ActiveTenantsGlobalStatsDTO> GetActiveTenantsStats([FromUri] int[] assets = null, int? st = 0,
            decimal? ipgte = null, decimal? iplte = null, System.DateTime? expgte = null, System.DateTime? explte = null,
            System.DateTime? stgte = null, System.DateTime? stlte = null, string name = null, [FromUri] int[] twr = null, [FromUri] int[] ot = null,
            [FromUri] int[] ind = null, [FromUri] string[] ct = null, [FromUri] int[] mr = null)
        {
            // st defaults to 0, which is cast straight to ContractSearchStatus; the InPlace
            // fallback applies only when st arrives as null, so st=3 yields
            // (ContractSearchStatus)3.
            var criteria = new ContractSearchCriteriaDTO
            {
                InPlacePriceFrom = ipgte,
                InPlacePriceTo = iplte,
                ExpiresFrom = expgte,
                ExpiresTo = explte,
                StartsFrom = stgte,
                StartsTo = stlte,
                Towers = twr,
                OfficeTypes = ot,
                Industires = ind,
                Status = (ContractSearchStatus?)st ?? ContractSearchStatus.InPlace,
                AssetIds = assets,
                Name = name,
                Cities = ct,
                Markets = mr,
            };
            return await _statisticsService.GetActiveTenantsStats(criteria);
        }
    }
}
