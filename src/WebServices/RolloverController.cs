/*
 * Exposes one GET endpoint that passes asset ids, ct values and mr values from the query string to
 * the rollover service's calculation and returns its results unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.RolloverAgg;
using Melvanex.Application.Services.Rollover;

namespace Melvanex.API.WebServices
{
    /// <summary>
    /// Rollover
    /// </summary>
    [CustomAuthorize]
    public class RolloverController : ApiController
    {
        private readonly IRolloverService _rolloverService;

        /// <summary>
        /// Rollover constructor
        /// </summary>
        /// <param name="rolloverService"></param>
        public RolloverController(IRolloverService rolloverService)
        {
            _rolloverService = rolloverService;
        }

        /// <summary>
        /// Calculate rollover
        /// </summary>
        /// <param name="assetIds"></param>
        /// <param name="ct"></param>
        /// <param name="mr"></param>
        /// <returns></returns>
        [HttpGet, Route("api/rollover")]
        public async Task<IEnumerable<RolloverDTO>> GetRolloverData([FromUri]int[] assetIds = null, [FromUri]string[] ct = null, [FromUri]int[] mr = null)
        {
            // Each omitted parameter is replaced by an empty array so the service never receives
            // null. For ?assetIds=4&assetIds=9&ct=A, assetIds is {4, 9}, ct is {"A"} and mr is
            // empty.
            return await _rolloverService.CalculateAsync(assetIds ?? new int[]{}, ct ?? new string[]{}, mr ?? new int[]{});
        }
    }
}
