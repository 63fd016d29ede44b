/*
 * Implements IStackingPlanService around the concrete StackingPlanService; GetStackingPlanAsync
 * passes the asset and asset object ids straight through and returns the inner task as it is.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.StackingPlanAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.StackingPlan
{
    public class CachedStackingPlanService : IStackingPlanService
    {
        private readonly StackingPlanService _stackingPlanService;
        private readonly IAppCacheProvider _cache;

        public CachedStackingPlanService(StackingPlanService stackingPlanService, IAppCacheProvider cache)
        {
            _stackingPlanService = stackingPlanService;
            _cache = cache;
        }

        public Task<StackingPlanDTO> GetStackingPlanAsync(int assetId, int assetObjectId) => _stackingPlanService.GetStackingPlanAsync(assetId, assetObjectId);
    }
}
