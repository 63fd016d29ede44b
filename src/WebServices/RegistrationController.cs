using System.Threading.Tasks;
using System.Web.Http;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.RegistrationAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Security;
using Melvanex.Application.Services.Registration;
using Melvanex.Application.TypeAdapter;

namespace Melvanex.API.WebServices
{
    /// <summary>
    /// Class RegistrationController.
    /// </summary>
    public class RegistrationController : ApiController
    {
        /// <summary>
        /// The security service
        /// </summary>
        private readonly ISecurityService _securityService;
        /// <summary>
        /// The identity service
        /// </summary>
        private readonly IIdentityService _identityService;
        /// <summary>
        /// The user context
        /// </summary>
        private readonly IUserContext<int> _userContext;
        /// <summary>
        /// The type adapter
        /// </summary>
        private readonly ITypeAdapter _typeAdapter;
        /// <summary>
        /// The registration service
        /// </summary>
        private readonly IRegistrationService _registrationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationController" /> class.
        /// </summary>
        /// <param name="securityService">The security service.</param>
        /// <param name="identityService">The identity service.</param>
        /// <param name="registrationService">The registration service.</param>
        /// <param name="userContext">The user context.</param>
        /// <param name="typeAdapter">The type adapter.</param>
        public RegistrationController(ISecurityService securityService, IIdentityService identityService, 
            IRegistrationService registrationService, IUserContext<int> userContext, ITypeAdapter typeAdapter)
        {
            // Only the registration service is used by the actions shown; the other dependencies
            // are still supplied by the container and stored here.
            _securityService = securityService;
            _identityService = identityService;
            _registrationService = registrationService;
            _userContext = userContext;
            _typeAdapter = typeAdapter;
        }

        /// <summary>
        /// Gets the information about invitation to registration.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>Task&lt;RegistrationDTO&gt;.</returns>
        [HttpGet]
        [Route("api/account/registration/{token}")]
        public async Task<RegistrationDTO> GetRegistration(string token)
        {
            // The controller has no authorize attribute, so this call is reachable without a
            // signed-in user; the token itself identifies the invitation.
            return await _registrationService.GetByToken(token);
        }

        /// <summary>
        /// Confirms the invitation to registration.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="request">The request.</param>
        /// <returns>Task&lt;bool&gt;.</returns>
        [HttpPut]
        [Route("api/account/registration/{token}")]
        public async Task<bool> ConfirmInvitation(string token, ConfirmInvitationRequest request)
        {
            // A null body and an invalid model both map to the same 400 with no message, so the
            // client gets no detail on which fields failed.
            if (request == null || !ModelState.IsValid)
                throw new BadRequestException();

            // The route token overrides any token sent in the body, so the invitation being
            // confirmed is always the one named in the URL.
            request.Token = token;
            return await _registrationService.ConfirmInvitation(request);
        }

    }
}
