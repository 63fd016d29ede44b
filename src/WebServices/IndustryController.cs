/*
 * Serves the list of industries with their localizations from IIndustryService at api/industries,
 * behind the class-level CustomAuthorize attribute.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.IndustryAgg;
using Melvanex.Application.Services.Industry;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class IndustryController : ApiController
    {
        private readonly IIndustryService _industryService;

        public IndustryController(IIndustryService industryService)
        {
            _industryService = industryService;
        }

        [HttpGet]
        [Route("api/industries")]
        public async Task<IEnumerable<IndustryDTO>> GetAll()
        {
            // The service result is returned as is, with no filtering or paging.
            return await _industryService.GetIndustryLocalizations();
        }
    }
}
