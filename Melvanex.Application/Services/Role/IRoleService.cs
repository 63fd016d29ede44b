/*
 * Contract for reading all roles, or one role by id, named in the current user's locale.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RoleAgg;

namespace Melvanex.Application.Services.Role
{
    public interface IRoleService
    {
        Task<IEnumerable<RoleDTO>> GetLocalizedRolesAsync();
        Task<RoleDTO> GetLocalizedRoleAsync(int id);
    }
}
