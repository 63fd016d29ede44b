/*
 * Exposes the current user's account over HTTP: allowed UI activities, profile, settings, sign-in
 * and sign-out. Each action delegates to one injected service and only shapes its result.
 * CustomAuthorize covers the class, while the activities list and sign-in are marked
 * AllowAnonymous.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.Context;
using Melvanex.Application.DTO.Account;
using Melvanex.Application.DTO.SettingsAgg;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Security;
using Melvanex.Application.Services.Settings;
using Melvanex.Application.TypeAdapter;
using Melvanex.Domain.Aggregates.UserAgg;
using Microsoft.AspNet.Identity.Owin;
using System.Threading.Tasks;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class AccountController : ApiController
    {
        private readonly ISecurityService _securityService;
        private readonly IIdentityService _identityService;
        private readonly IUserContext<int> _userContext;
        private readonly ITypeAdapter _typeAdapter;
        private readonly ISettingsService _settingsService;

        public AccountController(
            ISecurityService securityService, 
            IIdentityService identityService, 
            IUserContext<int> userContext,
            ITypeAdapter typeAdapter,
            ISettingsService settingsService)
        {
            _securityService = securityService;
            _identityService = identityService;
            _userContext = userContext;
            _typeAdapter = typeAdapter;
            _settingsService = settingsService;
        }

        /// <summary>
        /// HttpOptions lets OPTIONS requests reach this action as well as GET. Select is deferred,
        /// so the ids are converted when the result is serialized. Each id becomes text upper-cased
        /// with invariant culture, so ab12 becomes AB12.
        /// </summary>
        [AllowAnonymous]
        [HttpGet]
        [HttpOptions]
        [Route("api/account/activities")]
        public IEnumerable<string> GetAllowedActivities()
        {
            return _securityService.GetAllowedUIActivities()
                                    .Select(elem => elem.Id.ToString().ToUpperInvariant());
        }

        [HttpGet]
        [Route("api/account/userinfo")]
        public UserDTO GetCurrentUserInfo()
        {
            // The user held by the user context is mapped to a UserDTO through the type adapter.
            return _typeAdapter.Create<User, UserDTO>(_userContext.User);
        }

        [HttpGet]
        [Route("api/account/settings")]
        public async Task<UserSettingsDTO> GetCurrentUserSettings()
        {
            return await _settingsService.GetSettingsAsync();
        }

        [HttpPost]
        [Route("api/account/signout")]
        public void Logout()
        {
            // A void action answers 204 No Content.
            _identityService.SignOut();
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("api/account/signin")]
        public async Task<bool> SignIn(SignInRequest request)
        {
            // request is null when the body is missing or cannot be bound. That case, or a failed
            // validation, ends in BadRequestException before any sign-in attempt.
            if (request == null || !ModelState.IsValid)
                throw new BadRequestException();
            
            var signInResult = await _identityService.SignInAsync(request.Email, request.Password, request.RememberMe, false);
            
            // Only Success returns true, so the result is never false. LockedOut raises
            // AppSecurityException, and every other status, such as Failure or
            // RequiresVerification, raises BadRequestException.
            switch (signInResult)
            {
                case SignInStatus.Success:
                    return true;
                case SignInStatus.LockedOut:
                    throw new AppSecurityException("Locked out");
                default:
                    throw new BadRequestException("Invalid login attempt");
            }
        }
    }
}
