/*
 * Builds on the localized lookup base: the list comes straight from GetAsync, and a single role is
 * picked out of that list by id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.RoleAgg;
using Melvanex.Application.Exceptions;
using Melvanex.DataAccess.Repositories.RoleAgg;

namespace Melvanex.Application.Services.Role
{
    /// <summary>
    /// Roles named in the current user's locale.
    /// </summary>
    public class RoleService : LocalizedLookupService<RoleDTO>, IRoleService
    {
        public RoleService(IRoleLocaleRepository repository, IUserContext<int> userContext) : base(repository, userContext)
        {
        }

        public Task<IEnumerable<RoleDTO>> GetLocalizedRolesAsync() => GetAsync();

        /// <summary>
        /// A single lookup loads the whole locale list and scans it; an id that is not present
        /// throws NotFoundException.
        /// </summary>
        public async Task<RoleDTO> GetLocalizedRoleAsync(int id) =>
            (await GetAsync()).FirstOrDefault(r => r.Id == id) ?? throw new NotFoundException($"Role {id} not found");
    }
}
