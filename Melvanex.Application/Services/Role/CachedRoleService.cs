using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.RoleAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Role
{
    public class CachedRoleService : IRoleService
    {
        private readonly RoleService _roleService;
        private readonly IAppCacheProvider _cache;
        private readonly IUserContext<int> _userContext;

        public CachedRoleService(RoleService roleService, IAppCacheProvider cache, IUserContext<int> userContext)
        {
            _roleService = roleService;
            _cache = cache;
            _userContext = userContext;
        }

        public Task<IEnumerable<RoleDTO>> GetLocalizedRolesAsync() =>
            _cache.GetOrAddAsync($"roles:{_userContext.User.LocaleId}", "Role", _roleService.GetLocalizedRolesAsync);

        public Task<RoleDTO> GetLocalizedRoleAsync(int id) =>
            _cache.GetOrAddAsync($"role:{_userContext.User.LocaleId}:{id}", "Role", () => _roleService.GetLocalizedRoleAsync(id));
    }
}
