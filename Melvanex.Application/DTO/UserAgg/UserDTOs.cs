/*
 * User shapes: the account with a required, checked email; create and update add nothing. Reset
 * requests stack email, then token, then new password, so each step carries all fields before it.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvanex.Application.DTO.UserAgg
{
    public class UserDTO
    {
        public int Id { get; set; }

        [Required, EmailAddress]
        public string Email { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Range rejects the default 0, so a role must be set.
        /// </summary>
        [Range(1, int.MaxValue)]
        public int RoleId { get; set; }

        public int? BrokerId { get; set; }

        public int LocaleId { get; set; }

        public bool IsActive { get; set; }
    }

    public class CreateUserRequest : UserDTO
    {
    }

    public class UpdateUserRequest : UserDTO
    {
    }

    public class SendResetPasswordRequest
    {
        [Required, EmailAddress]
        public string Email { get; set; }
    }

    public class CheckResetPasswordTokenRequest : SendResetPasswordRequest
    {
        public string Token { get; set; }
    }

    public class ResetPasswordRequest : CheckResetPasswordTokenRequest
    {
        public string Password { get; set; }
    }

    public class ChangePasswordRequest
    {
        /// <summary>
        /// Carries the user's Id alongside both passwords.
        /// </summary>
        public int UserId { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
