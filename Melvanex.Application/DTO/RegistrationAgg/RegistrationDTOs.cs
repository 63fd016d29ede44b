/*
 * A new user's email, name and optional broker, and the token and password that confirm an
 * invitation.
 */
namespace Melvanex.Application.DTO.RegistrationAgg
{
    public class RegistrationDTO
    {
        public string Email { get; set; }
        public string DisplayName { get; set; }
        public int? BrokerId { get; set; }
    }

    public class ConfirmInvitationRequest
    {
        public string Token { get; set; }
        public string Password { get; set; }
    }
}
