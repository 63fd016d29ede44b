/*
 * Serves role data over HTTP as a list or by id, both in the localized form the role service
 * returns. The controller adds nothing beyond routing to that service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.RoleAgg;
using Melvanex.Application.Services.Role;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class RoleController : ApiController
    {
        private readonly IRoleService _roleService;

        public RoleController(IRoleService roleService)
        {
            _roleService = roleService;
        }

        [HttpGet]
        [Route("api/roles")]
        public async Task<IEnumerable<RoleDTO>> GetRoles()
        {
            // No paging or filtering is applied here; the service's result is sent as it is.
            return await _roleService.GetLocalizedRolesAsync();
        }

        [HttpGet]
        [Route("api/roles/{id}")]
        public async Task<RoleDTO> GetRole(int id)
        {
            return await _roleService.GetLocalizedRoleAsync(id);
        }
    }
}
