/*
 * Caches localized roles per locale, both the full list and single roles, and delegates to
 * RoleService on a miss.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RoleAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Role
{
    public class CachedRoleService : IRoleService
    {
        private readonly RoleService _roleService;
        private readonly IAppCacheProvider _cache;

        public CachedRoleService(RoleService roleService, IAppCacheProvider cache)
        {
            _roleService = roleService;
            _cache = cache;
        }

        public Task<IEnumerable<RoleDTO>> GetLocalizedRolesAsync() =>
            _cache.GetOrAddAsync($"roles:{_roleService.LocaleId}", "Role", _roleService.GetLocalizedRolesAsync);

        /// <summary>
        /// The key holds the locale and the id, e.g. locale 2 and role 9 give "role:2:9", kept
        /// apart from the list key.
        /// </summary>
        public Task<RoleDTO> GetLocalizedRoleAsync(int id) =>
            _cache.GetOrAddAsync($"role:{_roleService.LocaleId}:{id}", "Role", () => _roleService.GetLocalizedRoleAsync(id));
    }
}
