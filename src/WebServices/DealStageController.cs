/*
 * Returns the localized list of deal stages from the injected service, with no input from the
 * request.
 */
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.Services.DealStage;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class DealStageController : ApiController
    {
        private readonly IDealStageService _dealStageService;

        public DealStageController(IDealStageService dealStageService)
        {
            _dealStageService = dealStageService;
        }


        #region Get

        /// <summary>
        /// Takes no parameters and applies no filtering or paging. The service's result is returned
        /// unchanged.
        /// </summary>
        [HttpGet]
        [Route("api/dealstages")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<DealStageDTO>> GetAll()
        {
            return (await _dealStageService.GetLocalizedDealStages());
        }

        #endregion
    }
}
