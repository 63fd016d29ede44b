/*
 * Thin facade over UserService: both registration operations delegate to it unchanged, so the
 * rules for token lookup and confirmation live there.
 */
using System.Threading.Tasks;
using Melvanex.Application.DTO.RegistrationAgg;
using Melvanex.Application.Services.User;

namespace Melvanex.Application.Services.Registration
{
    public class RegistrationService : IRegistrationService
    {
        private readonly UserService _userService;

        public RegistrationService(UserService userService)
        {
            _userService = userService;
        }

        public Task<RegistrationDTO> GetByToken(string token) => _userService.GetRegistrationAsync(token);

        public Task<bool> ConfirmInvitation(ConfirmInvitationRequest request) => _userService.ConfirmInvitationAsync(request);
    }
}
