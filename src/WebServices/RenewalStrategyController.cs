/*
 * Serves a single read-only endpoint that returns renewal strategies from the injected service's
 * localized lookup. No request input is passed along, so the result depends only on the service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.Services.RenewalStrategy;

namespace Melvanex.API.WebServices
{
    /// <summary>
    /// Renewal strategy
    /// </summary>
    [CustomAuthorize]
    public class RenewalStrategyController : ApiController
    {
        private readonly IRenewalStrategyService _renewalStrategyService;

        /// <summary>
        /// Renewal strategy constructor
        /// </summary>
        /// <param name="renewalStrategyService"></param>
        public RenewalStrategyController(IRenewalStrategyService renewalStrategyService)
        {
            _renewalStrategyService = renewalStrategyService;
        }

        /// <summary>
        /// Get all renewal strategy
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("api/renewalstrategies")]
        public async Task<IEnumerable<RenewalStrategyDTO>> GetAll()
        {
            // Awaits the service and returns its sequence unchanged, with no filtering or paging
            // here.
            return await _renewalStrategyService.GetLocalizedRenewalStrategies();
        }
    }
}
