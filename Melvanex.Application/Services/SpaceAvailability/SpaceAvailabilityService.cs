using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.SpaceAvailabilityAgg;

namespace Melvanex.Application.Services.SpaceAvailability
{
    public class SpaceAvailabilityService : ISpaceAvailabilityService
    {
        public Task<IEnumerable<SpaceAvailabilityStatsDTO>> GetStats(SpaceAvailabilitySearchRequest request) => throw new NotImplementedException();
    }
}
