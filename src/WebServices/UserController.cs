/*
 * Exposes user management over REST, with each action handing its request straight to the user
 * service. Actions that take a body reject a missing body or failed model validation with
 * BadRequestException before any service call. Where the route carries an id, it is written into
 * the request object. CustomAuthorize guards the class, while the three password-reset actions opt
 * out with AllowAnonymous so they work without a bearer token.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using Melvanex.API.Provider;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.Application.DTO.UserInvitationHistoryAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Services.User;

namespace Melvanex.API.WebServices
{
    [CustomAuthorize]
    public class UserController : ApiController
    {
        private readonly IUserService _userService;

        public UserController(IUserService userService)
        {
            _userService = userService;
        }

        [HttpPost]
        [Route("api/users")]
        public async Task<UserDTO> CreateUser(CreateUserRequest request)
        {
            if (request == null || !ModelState.IsValid) throw new BadRequestException();

            return await _userService.CreateUserAsync(request);
        }

        [HttpGet]
        [Route("api/users")]
        public async Task<System.Collections.Generic.IEnumerable<UserDTO>> GetUsers(int? brokerId = null)
        {
            return await _userService.GetUsersAsync(brokerId);
        }

        [HttpGet]
        [Route("api/users/{id}")]
        public async Task<UserDTO> GetUser(int id)
        {
            return await _userService.GetUserAsync(id);
        }

        [HttpPut]
        [Route("api/users/{id}")]
        public async Task<UserDTO> UpdateUser(int id, UpdateUserRequest request)
        {
            if (request == null || !ModelState.IsValid) throw new BadRequestException();
            // The route id overwrites any Id sent in the body, so the URL decides which user is
            // updated.
            request.Id = id;

            return await _userService.UpdateUserAsync(request);
        }

        [HttpPut]
        [Route("api/users/{id}/password")]
        public async Task ChangePassword(int id, ChangePasswordRequest request)
        {
            if (request == null || !ModelState.IsValid) throw new BadRequestException();

            // Same rule: the route id, not the body, names the user whose password changes.
            request.UserId = id;
            await _userService.ChangePassword(request);
        }

        /// <summary>
        /// AllowAnonymous lets callers without a token reach this action, because the
        /// AuthorizeAttribute base honours it before IsAuthorized runs.
        /// </summary>
        [HttpPost]
        [AllowAnonymous]
        [Route("api/users/sendpassword")]
        public async Task SendResetPassword(SendResetPasswordRequest request)
        {
            // These anonymous actions give a more explicit message than the authorized ones when
            // the body is missing or invalid.
            if (request == null || !ModelState.IsValid)
                throw new BadRequestException("None or required parameters specified");

            await _userService.SendResetPasswordLinkAsync(request);
        }

        [HttpPost]
        [AllowAnonymous]
        [Route("api/users/checkresettoken")]
        public async Task CheckResetPasswordToken(CheckResetPasswordTokenRequest request)
        {
            if (request == null || !ModelState.IsValid)
                throw new BadRequestException("None or required parameters specified");

            await _userService.CheckResetPasswordTokenAsync(request);
        }

        [HttpPost]
        [AllowAnonymous]
        [Route("api/users/resetpassword")]
        public async Task ResetPassword(ResetPasswordRequest request)
        {
            if (request == null || !ModelState.IsValid)
                throw new BadRequestException("None or required parameters specified");

            await _userService.ResetPasswordAsync(request);
        }

        /// <summary>
        /// Both filters are optional and are passed on as null when omitted.
        /// </summary>
        [HttpGet]
        [Route("api/users/search")]
        public async Task<System.Collections.Generic.IEnumerable<UserDTO>> SearchUsers(string name = null, int? brokerId = null)
        {
            return await _userService.SearchUsers(name, brokerId);
        }

        /// <summary>
        /// The int constraint keeps this route to numeric ids; POST resends an invitation and the
        /// GET below returns the history for the same user.
        /// </summary>
        [HttpPost]
        [Route("api/users/{id:int}/invitations")]
        public async Task<UserInvitationHistoryItemDTO> ResendInvitation(int id)
        {
            return await _userService.ResendInvitationAsync(id);
        }

        [HttpGet]
        [Route("api/users/{id:int}/invitations")]
        public async Task<UserInvitationHistoryDTO> GetInvitations(int id)
        {
            return await _userService.GetInvitationsAsync(id);
        }
    }
}
