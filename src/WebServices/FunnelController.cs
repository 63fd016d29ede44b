/*
 * Returns deal statistics for the funnel, filtered by any asset ids, mr values and ct strings
 * given in the query string.
 */
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.Services;
using Melvanex.Application.Services.Funnel;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class FunnelController:ApiController
    {
        private readonly IFunnelService _funnelService;
        public FunnelController(IFunnelService funnelService)
        {
            _funnelService = funnelService;
        }

        [Route("api/funnel/deal-stats")]
        [HttpGet]
        public async System.Threading.Tasks.Task<Application.DTO.FunnelAgg.FunnelDealStatsDTO> GetDealStats([FromUri]int[] assetIds = null, [FromUri]int[] mr = null, [FromUri]string[] ct = null)
        {
            // Filters that are left out become empty arrays, so the service never gets null. With
            // only assetIds=3, it gets [3], [] and [].
            return await _funnelService.GetDealStats(assetIds ?? new int[0],mr ?? new int[0], ct ?? new string[0]);
        }
    }
}
