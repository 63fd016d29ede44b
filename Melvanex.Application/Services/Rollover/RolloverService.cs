using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RolloverAgg;

namespace Melvanex.Application.Services.Rollover
{
    public class RolloverService : IRolloverService
    {
        public Task<IEnumerable<RolloverDTO>> CalculateAsync(int[] assetIds, string[] cities, int[] markets) => throw new NotImplementedException();
    }
}
