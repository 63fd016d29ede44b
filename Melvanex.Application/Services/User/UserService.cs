using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.Application.DTO.UserInvitationHistoryAgg;

namespace Melvanex.Application.Services.User
{
    public class UserService : IUserService
    {
        public Task<UserDTO> CreateUserAsync(CreateUserRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<UserDTO>> GetUsersAsync(int? brokerId) => throw new NotImplementedException();

        public Task<UserDTO> GetUserAsync(int id) => throw new NotImplementedException();

        public Task<UserDTO> UpdateUserAsync(UpdateUserRequest request) => throw new NotImplementedException();

        public Task ChangePassword(ChangePasswordRequest request) => throw new NotImplementedException();

        public Task SendResetPasswordLinkAsync(SendResetPasswordRequest request) => throw new NotImplementedException();

        public Task CheckResetPasswordTokenAsync(CheckResetPasswordTokenRequest request) => throw new NotImplementedException();

        public Task ResetPasswordAsync(ResetPasswordRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<UserDTO>> SearchUsers(string name, int? brokerId) => throw new NotImplementedException();

        public Task<UserInvitationHistoryItemDTO> ResendInvitationAsync(int id) => throw new NotImplementedException();

        public Task<UserInvitationHistoryDTO> GetInvitationsAsync(int id) => throw new NotImplementedException();
    }
}
