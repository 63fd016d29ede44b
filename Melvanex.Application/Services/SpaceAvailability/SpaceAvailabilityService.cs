/*
 * Serves space availability statistics by passing the search request unchanged to the stats
 * repository and returning its rows as SpaceAvailabilityStatsDTO.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAvailabilityAgg;
using Melvanex.DataAccess.Repositories.SpaceAvailabilityAgg;

namespace Melvanex.Application.Services.SpaceAvailability
{
    public class SpaceAvailabilityService : ISpaceAvailabilityService
    {
        private readonly ISpaceAvailabilityStatsRepository _stats;

        public SpaceAvailabilityService(ISpaceAvailabilityStatsRepository stats)
        {
            _stats = stats;
        }

        public Task<IEnumerable<SpaceAvailabilityStatsDTO>> GetStats(SpaceAvailabilitySearchRequest request) => _stats.GetStatsAsync<SpaceAvailabilityStatsDTO>(request);
    }
}
