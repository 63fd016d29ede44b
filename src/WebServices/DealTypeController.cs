/*
 * Returns the localized list of deal types from the injected service, with no input from the
 * request.
 */
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.Services.DealType;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class DealTypeController : ApiController
    {
        private readonly IDealTypeService _dealTypeService;

        public DealTypeController(IDealTypeService dealTypeService)
        {
            _dealTypeService = dealTypeService;
        }


        #region Get

        /// <summary>
        /// Takes no parameters and applies no filtering or paging. The service's result is returned
        /// unchanged.
        /// </summary>
        [HttpGet]
        [Route("api/dealtypes")]
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<DealTypeDTO>> GetAll()
        {
            return (await _dealTypeService.GetLocalizedDealTypes());
        }

        #endregion
    }
}
