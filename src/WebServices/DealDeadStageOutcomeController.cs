/*
 * Returns the localized list of deal dead-stage outcomes, taking it unchanged from the injected
 * service.
 */
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.Services.DealDeadOutcome;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class DealDeadStageOutcomeController : ApiController
    {
        private readonly IDealDeadOutcomeService _dealDeadStageOutcomeService;

        public DealDeadStageOutcomeController(IDealDeadOutcomeService dealDeadStageOutcomeService)
        {
            _dealDeadStageOutcomeService = dealDeadStageOutcomeService;
        }


        #region Get

        /// <summary>
        /// Takes no parameters and applies no filtering or paging. Whatever collection the service
        /// returns is sent to the client.
        /// </summary>
        [HttpGet]
        [Route("api/dealstageoutcomes")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<DealDeadStageOutcomeDTO>> GetAll()
        {
            return (await _dealDeadStageOutcomeService.GetLocalizedDealDeadStageOutcomes());
        }

        #endregion

    }
}
