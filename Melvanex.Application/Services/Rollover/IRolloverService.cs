/*
 * Contract for calculating rollover figures filtered by asset ids, cities and market ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RolloverAgg;

namespace Melvanex.Application.Services.Rollover
{
    public interface IRolloverService
    {
        Task<IEnumerable<RolloverDTO>> CalculateAsync(int[] assetIds, string[] cities, int[] markets);
    }
}
