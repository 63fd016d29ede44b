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
    public class RoleService : IRoleService
    {
        private readonly IRoleLocaleRepository _roleLocaleRepository;
        private readonly IUserContext<int> _userContext;

        public RoleService(IRoleLocaleRepository roleLocaleRepository, IUserContext<int> userContext)
        {
            _roleLocaleRepository = roleLocaleRepository;
            _userContext = userContext;
        }

        public async Task<IEnumerable<RoleDTO>> GetLocalizedRolesAsync()
        {
            var roles = await _roleLocaleRepository.GetByLocaleAsync(_userContext.User.LocaleId);
            return roles.Select(r => new RoleDTO { Id = r.RoleId, Name = r.Name }).ToList();
        }

        public async Task<RoleDTO> GetLocalizedRoleAsync(int id)
        {
            var role = (await GetLocalizedRolesAsync()).FirstOrDefault(r => r.Id == id);
            if (role == null)
                throw new NotFoundException($"Role {id} not found");

            return role;
        }
    }
}
