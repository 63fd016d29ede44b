/*
 * Collects asset, mr and ct filters from the query string into a SpaceAvailabilitySearchRequest
 * and returns the stats the injected service computes for it. The action has no verb attribute;
 * under Web API's naming convention, a method whose name starts with Get answers GET requests.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.SpaceAvailabilityAgg;
using Melvanex.Application.Services.SpaceAvailability;

namespace Melvanex.API.WebServices
{
    /// <summary>
    /// Space availability
    /// </summary>
    [CustomAuthorize]
    public class SpaceAvailabilityController : ApiController
    {
        private readonly ISpaceAvailabilityService _spaceAvailabilityService;

        /// <summary>
        /// Space availability constructor
        /// </summary>
        /// <param name="spaceAvailabilityService"></param>
        public SpaceAvailabilityController(ISpaceAvailabilityService spaceAvailabilityService)
        {
            _spaceAvailabilityService = spaceAvailabilityService;
        }

        /// <summary>
        /// Get space availability stats
        /// </summary>
        /// <param name="assets"></param>
        /// <param name="mr"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        [Route("api/space-availability/stats")]
        public async Task<IEnumerable<SpaceAvailabilityStatsDTO>> GetStats([FromUri]int[] assets = null, [FromUri]int[] mr = null, [FromUri]string[] ct = null)
        {
            // Query names map onto different property names: ct fills Cities and mr fills Markets.
            // Unlike the rollover endpoint, omitted arrays are not defaulted, so any of these
            // properties can be null when it reaches the service.
            var request = new SpaceAvailabilitySearchRequest
            {
                Assets = assets,
                Cities = ct,
                Markets = mr
            };

            return await _spaceAvailabilityService.GetStats(request);
        }
    }
}
