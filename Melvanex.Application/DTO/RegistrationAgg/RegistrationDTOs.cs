namespace Melvanex.Application.DTO.RegistrationAgg
{
    public class RegistrationDTO
    {
    }

    public class ConfirmInvitationRequest
    {
        public string Token { get; set; }
    }
}
