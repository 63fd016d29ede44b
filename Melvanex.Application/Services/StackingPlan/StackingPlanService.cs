using System;
using System.Threading.Tasks;
using Melvanex.Application.DTO.StackingPlanAgg;

namespace Melvanex.Application.Services.StackingPlan
{
    public class StackingPlanService : IStackingPlanService
    {
        public Task<StackingPlanDTO> GetStackingPlanAsync(int assetId, int assetObjectId) => throw new NotImplementedException();
    }
}
