/*
 * Contract for space availability statistics matching a search request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAvailabilityAgg;

namespace Melvanex.Application.Services.SpaceAvailability
{
    public interface ISpaceAvailabilityService
    {
        Task<IEnumerable<SpaceAvailabilityStatsDTO>> GetStats(SpaceAvailabilitySearchRequest request);
    }
}
