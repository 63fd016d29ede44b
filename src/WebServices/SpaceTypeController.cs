/*
 * Lists space types over HTTP in the localized form produced by the space type service, through a
 * single GET action with no parameters and no processing of its own.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Application.Services.SpaceType;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class SpaceTypeController : ApiController
    {
        private readonly ISpaceTypeService _spaceTypeService;

        public SpaceTypeController(ISpaceTypeService spaceTypeService)
        {
            _spaceTypeService = spaceTypeService;
        }

        [HttpGet]
        [Route("api/spacetypes")]
        public async Task<IEnumerable<SpaceTypeDTO>> GetAll()
        {
            return await _spaceTypeService.GetLocalizedSpaceTypesAsync();
        }
    }
}
