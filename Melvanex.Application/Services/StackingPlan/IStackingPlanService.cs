/*
 * Contract for building the stacking plan of one asset object.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.StackingPlanAgg;

namespace Melvanex.Application.Services.StackingPlan
{
    public interface IStackingPlanService
    {
        Task<StackingPlanDTO> GetStackingPlanAsync(int assetId, int assetObjectId);
    }
}
