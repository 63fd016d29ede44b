/*
 * Returns the stacking plan of one object within an asset over HTTP, passing both route ids
 * straight to the stacking plan service.
 */
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.StackingPlanAgg;
using Melvanex.Application.Services.StackingPlan;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class StackingPlanController : ApiController
    {
        private readonly IStackingPlanService _stackingPlanService;

        public StackingPlanController(IStackingPlanService stackingPlanService)
        {
            _stackingPlanService = stackingPlanService;
        }

        [HttpGet]
        [Route("api/assets/{assetId}/objects/{assetObjectId}/plan")]
        public async Task<StackingPlanDTO> GetStackingPlan(int assetId, int assetObjectId)
        {
            // assetId is passed before assetObjectId, matching the order of the route segments.
            return await _stackingPlanService.GetStackingPlanAsync(assetId, assetObjectId);
        }
    }
}
