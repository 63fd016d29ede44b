/*
 * Returns the localized list of deal dead-stage reasons, taking it unchanged from the injected
 * service.
 */
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.Services.DealDeadReason;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class DealDeadStageReasonController : ApiController
    {
        private readonly IDealDeadReasonService _dealDeadStageReasonService;

        public DealDeadStageReasonController(IDealDeadReasonService dealDeadStageReasonService)
        {
            _dealDeadStageReasonService = dealDeadStageReasonService;
        }


        #region Get

        /// <summary>
        /// Takes no parameters and applies no filtering or paging. Whatever collection the service
        /// returns is sent to the client.
        /// </summary>
        [HttpGet]
        [Route("api/dealstagereasons")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<DealDeadStageReasonDTO>> GetAll()
        {
            return (await _dealDeadStageReasonService.GetLocalizedDealDeadStageReasons());
        }

        #endregion

    }
}
