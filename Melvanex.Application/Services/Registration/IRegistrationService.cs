/*
 * Contract for reading a registration by its token and confirming an invitation.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.RegistrationAgg;

namespace Melvanex.Application.Services.Registration
{
    public interface IRegistrationService
    {
        Task<RegistrationDTO> GetByToken(string token);
        Task<bool> ConfirmInvitation(ConfirmInvitationRequest request);
    }
}
