namespace Melvanex.Application.DTO.UserAgg
{
    public class UserDTO
    {
        public int Id { get; set; }

        public string Email { get; set; }

        public string DisplayName { get; set; }

        public int RoleId { get; set; }

        public int? BrokerId { get; set; }

        public int LocaleId { get; set; }

        public bool IsActive { get; set; }
    }

    public class CreateUserRequest
    {
    }

    public class UpdateUserRequest
    {
    }

    public class SendResetPasswordRequest
    {
    }

    public class CheckResetPasswordTokenRequest
    {
    }

    public class ResetPasswordRequest
    {
    }

    public class ChangePasswordRequest
    {
        public int UserId { get; set; }
    }
}
