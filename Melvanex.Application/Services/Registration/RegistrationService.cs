using System;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RegistrationAgg;

namespace Melvanex.Application.Services.Registration
{
    public class RegistrationService : IRegistrationService
    {
        public Task<RegistrationDTO> GetByToken(string token) => throw new NotImplementedException();

        public Task<bool> ConfirmInvitation(ConfirmInvitationRequest request) => throw new NotImplementedException();
    }
}
