/*
 * Supplies the marketplace dashboard with deal figures: stage statistics, top deals for chosen
 * stages, recent deals and activity statistics. Every action calls the injected deal service. The
 * two top-deal actions differ only in the list of DealStages they pass.
 */
using System;
using System.Web.Http;
using System.Web.Http.Results;
using Melvanex.API.Provider;
using Melvanex.Application.Services;
using Melvanex.Application.Services.Deal;
using Melvanex.Domain.Aggregates.DealAgg;
using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class MarketplaceDashboardController : ApiController
    {
        private readonly IDealService _dealService;

        public MarketplaceDashboardController(IDealService dealService)
        {
            _dealService = dealService;
        }

        /// <summary>
        /// The query names are ct, mr and assets, in that order, but the service takes them as
        /// assets, mr, ct.
        /// </summary>
        [HttpGet]
        [Route("api/marketplace/dealstagesstats")]
        public async System.Threading.Tasks.Task<Application.DTO.DealAgg.DealsStagesStatsDTO> GetDealStagesStats([FromUri] string[] ct = null, [FromUri] int[] mr = null, [FromUri] int[] assets = null)
        {
            // Unlike the funnel statistics, filters that are left out reach the service as null,
            // not as empty arrays.
            return await _dealService.GetDealStagesStats(assets, mr, ct);
        }

        /// <summary>
        /// "Top inquiries" means top deals in the New stage only.
        /// </summary>
        [HttpGet]
        [Route("api/marketplace/topinquiries")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Application.DTO.DealAgg.DealSearchItemDTO>> GetTopInquires()
        {
            return await _dealService.GetTopDeals(new System.Collections.Generic.List<DealStages> { DealStages.New });
        }

        [HttpGet]
        [Route("api/marketplace/topactives")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Application.DTO.DealAgg.DealSearchItemDTO>> GetTopActives()
        {
            // Active deals are those in Negotiation, Proposal or LOI. To change which deals count
            // as active, change this list.
            return await _dealService.GetTopDeals(new System.Collections.Generic.List<DealStages> {DealStages.Negotiation,DealStages.Proposal,DealStages.LOI});
        }

        /// <summary>
        /// Takes no parameters; the service's result is returned unchanged.
        /// </summary>
        [HttpGet]
        [Route("api/marketplace/recentdeals")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Application.DTO.DealAgg.RecentDealItemDTO>> GetRecentDeals()
        {
            return await _dealService.GetRecentDeals();
        }

        /// <summary>
        /// Takes no parameters; the service's result is returned unchanged.
        /// </summary>
        [HttpGet]
        [Route("api/marketplace/activitystats")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<Application.DTO.DealAgg.DealActivitiesStatsItemDTO>> GetActivityStats()
        {
            return await _dealService.GetActivityStats();
        }
    }
}
