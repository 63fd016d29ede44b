/*
 * Implements IUserService over UserService, caching two reads and forwarding every other call
 * unchanged. GetUserAsync is keyed by id, and SearchUsers by broker id and then name;
 * GetUsersAsync goes through SearchUsers with a null name, so it shares those cache entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.Application.DTO.UserInvitationHistoryAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.User
{
    public class CachedUserService : IUserService
    {
        private readonly UserService _userService;
        private readonly IAppCacheProvider _cache;

        public CachedUserService(UserService userService, IAppCacheProvider cache)
        {
            _userService = userService;
            _cache = cache;
        }

        public Task<UserDTO> CreateUserAsync(CreateUserRequest request) => _userService.CreateUserAsync(request);

        public Task<IEnumerable<UserDTO>> GetUsersAsync(int? brokerId) => SearchUsers(null, brokerId);

        /// <summary>
        /// Key example: id 7 gives user:7. The "User" argument matches the entity name UserService
        /// publishes in its change event.
        /// </summary>
        public Task<UserDTO> GetUserAsync(int id) => _cache.GetOrAddAsync($"user:{id}", "User", () => _userService.GetUserAsync(id));

        public Task<UserDTO> UpdateUserAsync(UpdateUserRequest request) => _userService.UpdateUserAsync(request);

        public Task ChangePassword(ChangePasswordRequest request) => _userService.ChangePassword(request);

        public Task SendResetPasswordLinkAsync(SendResetPasswordRequest request) => _userService.SendResetPasswordLinkAsync(request);

        public Task CheckResetPasswordTokenAsync(CheckResetPasswordTokenRequest request) => _userService.CheckResetPasswordTokenAsync(request);

        public Task ResetPasswordAsync(ResetPasswordRequest request) => _userService.ResetPasswordAsync(request);

        /// <summary>
        /// Nulls become empty text in the key: broker 5 with no name gives users:5:, and no broker
        /// with name abc gives users::abc.
        /// </summary>
        public Task<IEnumerable<UserDTO>> SearchUsers(string name, int? brokerId) =>
            _cache.GetOrAddAsync($"users:{brokerId}:{name}", "User", () => _userService.SearchUsers(name, brokerId));

        public Task<UserInvitationHistoryItemDTO> ResendInvitationAsync(int id) => _userService.ResendInvitationAsync(id);

        public Task<UserInvitationHistoryDTO> GetInvitationsAsync(int id) => _userService.GetInvitationsAsync(id);
    }
}
