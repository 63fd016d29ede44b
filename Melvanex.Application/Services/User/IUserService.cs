/*
 * Contract for user accounts: creation with an invitation, lookup and search, profile updates,
 * password change and reset, and resending invitations along with their send history. UserService
 * implements it against the user store and the identity manager, and CachedUserService wraps it to
 * cache single-user reads and searches.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.Application.DTO.UserInvitationHistoryAgg;

namespace Melvanex.Application.Services.User
{
    public interface IUserService
    {
        Task<UserDTO> CreateUserAsync(CreateUserRequest request);
        Task<IEnumerable<UserDTO>> GetUsersAsync(int? brokerId);
        Task<UserDTO> GetUserAsync(int id);
        Task<UserDTO> UpdateUserAsync(UpdateUserRequest request);
        Task ChangePassword(ChangePasswordRequest request);
        Task SendResetPasswordLinkAsync(SendResetPasswordRequest request);
        Task CheckResetPasswordTokenAsync(CheckResetPasswordTokenRequest request);
        Task ResetPasswordAsync(ResetPasswordRequest request);
        Task<IEnumerable<UserDTO>> SearchUsers(string name, int? brokerId);
        Task<UserInvitationHistoryItemDTO> ResendInvitationAsync(int id);
        Task<UserInvitationHistoryDTO> GetInvitationsAsync(int id);
    }
}
