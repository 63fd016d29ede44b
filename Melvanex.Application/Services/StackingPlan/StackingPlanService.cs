/*
 * Builds a stacking plan from the full asset object fetched through the asset object service,
 * taking its floors in reverse order: floors listed as [1, 2, 3] come back as [3, 2, 1].
 */
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.StackingPlanAgg;
using Melvanex.Application.Services.AssetObject;

namespace Melvanex.Application.Services.StackingPlan
{
    public class StackingPlanService : IStackingPlanService
    {
        private readonly IAssetObjectService _assetObjectService;

        public StackingPlanService(IAssetObjectService assetObjectService)
        {
            _assetObjectService = assetObjectService;
        }

        public async Task<StackingPlanDTO> GetStackingPlanAsync(int assetId, int assetObjectId) =>
            new StackingPlanDTO { Floors = (await _assetObjectService.GetFullAssetObjectByIdAsync(assetObjectId, assetId)).Floors.Reverse().ToList() };
    }
}
