/*
 * Manages user accounts against the user repository and the ASP.NET Identity user manager taken
 * from the OWIN context, together with invitation tokens and their send history. Creation and
 * update fill the user through SetAsync, which keeps e-mails unique. Creation then sends an
 * invitation, and ConfirmInvitationAsync later sets the password, activates the user and marks the
 * invitation used. Identity failures become BadRequestException through Check, and missing users
 * become NotFoundException. Creation, update and invitation confirmation each publish a User
 * entity-changed event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RegistrationAgg;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.Application.DTO.UserInvitationHistoryAgg;
using Melvanex.Application.Events;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Identity.Managers;
using Melvanex.Application.Services.Email;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.UserAgg;
using Melvanex.DataAccess.Repositories.UserInvitationAgg;
using Melvanex.DataAccess.Repositories.UserInvitationHistoryAgg;
using Melvanex.Domain.Aggregates.UserInvitationAgg;
using Melvanex.Domain.Aggregates.UserInvitationHistoryAgg;
using Melvanex.Infrastructure.Messaging.Base;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;

namespace Melvanex.Application.Services.User
{
    using Melvanex.Domain.Aggregates.UserAgg;

    public class UserService : IUserService
    {
        private readonly IUserRepository _users;
        private readonly IUserInvitationRepository _invitations;
        private readonly IUserInvitationHistoryRepository _history;
        private readonly IEmailService _email;
        private readonly IOwinContext _context;
        private readonly ITypeAdapter _adapter;
        private readonly IEventBus _bus;

        public UserService(IUserRepository users, IUserInvitationRepository invitations, IUserInvitationHistoryRepository history,
            IEmailService email, IOwinContext context, ITypeAdapter adapter, IEventBus bus)
        {
            _users = users;
            _invitations = invitations;
            _history = history;
            _email = email;
            _context = context;
            _adapter = adapter;
            _bus = bus;
        }

        /// <summary>
        /// Resolved from the OWIN context on each access rather than stored in a field.
        /// </summary>
        private IdentityUserManager Manager => _context.GetUserManager<IdentityUserManager>();

        public async Task<UserDTO> CreateUserAsync(CreateUserRequest request)
        {
            // SetAsync runs before CreateAsync, so an e-mail that is already taken throws before
            // anything is written.
            var user = await SetAsync(new User(), request);
            Check(await Manager.CreateAsync(user));
            // Runs after CreateAsync because the invitation uses user.Id and ResendInvitationAsync
            // reloads the user by that id, so the user must already exist.
            await ResendInvitationAsync(user.Id);
            return Changed(user);
        }

        public Task<IEnumerable<UserDTO>> GetUsersAsync(int? brokerId) => SearchUsers(null, brokerId);

        public async Task<UserDTO> GetUserAsync(int id) => Map(await FindAsync(id));

        public async Task<UserDTO> UpdateUserAsync(UpdateUserRequest request)
        {
            var user = await SetAsync(await FindAsync(request.Id), request);
            await _users.UpdateAsync(user);
            return Changed(user);
        }

        /// <summary>
        /// The user is loaded first, so an unknown id gives NotFoundException rather than an
        /// identity error; a wrong old password fails inside Check.
        /// </summary>
        public async Task ChangePassword(ChangePasswordRequest request) =>
            Check(await Manager.ChangePasswordAsync((await FindAsync(request.UserId)).Id, request.OldPassword, request.NewPassword));

        public async Task SendResetPasswordLinkAsync(SendResetPasswordRequest request)
        {
            var user = await FindAsync(request.Email);
            await _email.SendPasswordResetAsync(user, await Manager.GeneratePasswordResetTokenAsync(user.Id));
        }

        /// <summary>
        /// A failed verification under the ResetPassword purpose becomes a failed result, so Check
        /// throws BadRequestException with "Invalid token.".
        /// </summary>
        public async Task CheckResetPasswordTokenAsync(CheckResetPasswordTokenRequest request) => Check(
            await Manager.VerifyUserTokenAsync((await FindAsync(request.Email)).Id, "ResetPassword", request.Token) ? IdentityResult.Success : IdentityResult.Failed("Invalid token."));

        public async Task ResetPasswordAsync(ResetPasswordRequest request) =>
            Check(await Manager.ResetPasswordAsync((await FindAsync(request.Email)).Id, request.Token, request.Password));

        public async Task<IEnumerable<UserDTO>> SearchUsers(string name, int? brokerId) => (await _users.SearchAsync(name, brokerId)).Select(Map).ToList();

        /// <summary>
        /// Each call creates a fresh invitation row and history row; earlier invitations stay in
        /// the store as they are. The token is a GUID in N format, 32 hex digits with no hyphens,
        /// and the history SentDate equals the invitation's UTC CreatedDate. Both rows are inserted
        /// before the e-mail is sent, so a failed send still leaves them recorded.
        /// </summary>
        public async Task<UserInvitationHistoryItemDTO> ResendInvitationAsync(int id)
        {
            var user = await FindAsync(id);
            var invitation = new UserInvitation { UserId = id, Token = Guid.NewGuid().ToString("N"), CreatedDate = DateTime.UtcNow };
            var sent = new UserInvitationHistory { UserId = id, SentDate = invitation.CreatedDate };
            await _invitations.InsertAsync(invitation);
            await _history.InsertAsync(sent);
            await _email.SendInvitationAsync(user, invitation.Token);
            return new UserInvitationHistoryItemDTO { SentDate = sent.SentDate };
        }

        public async Task<UserInvitationHistoryDTO> GetInvitationsAsync(int id) =>
            new UserInvitationHistoryDTO { Items = (await _history.GetByUserAsync(id)).Select(h => new UserInvitationHistoryItemDTO { SentDate = h.SentDate }).ToList() };

        /// <summary>
        /// Rejects missing or used tokens through FindInvitationAsync before mapping the invited
        /// user.
        /// </summary>
        internal async Task<RegistrationDTO> GetRegistrationAsync(string token) =>
            _adapter.Create<User, RegistrationDTO>(await FindAsync((await FindInvitationAsync(token)).UserId));

        /// <summary>
        /// The password is added through the identity manager before any flag changes, so an
        /// identity failure leaves the user inactive and the invitation unused. Returns true
        /// whenever no exception is thrown.
        /// </summary>
        internal async Task<bool> ConfirmInvitationAsync(ConfirmInvitationRequest request)
        {
            var invitation = await FindInvitationAsync(request.Token);
            Check(await Manager.AddPasswordAsync(invitation.UserId, request.Password));
            var user = await FindAsync(invitation.UserId);
            user.IsActive = invitation.IsUsed = true;
            await _users.UpdateAsync(user);
            await _invitations.UpdateAsync(invitation);
            Changed(user);
            return true;
        }

        private async Task<UserInvitation> FindInvitationAsync(string token)
        {
            var invitation = await _invitations.GetByTokenAsync(token) ?? throw new NotFoundException("Invitation not found");
            // A used token gives BadRequestException, kept apart from the NotFoundException for an
            // unknown token.
            return invitation.IsUsed ? throw new BadRequestException("The invitation is used") : invitation;
        }

        private static void Check(IdentityResult result)
        {
            // Identity error messages are joined with single spaces into one exception message.
            if (!result.Succeeded)
                throw new BadRequestException(string.Join(" ", result.Errors));
        }

        private async Task<User> SetAsync(User user, UserDTO request)
        {
            // Falls back to the user itself when nobody has this e-mail, so the ids match, and a
            // user keeping its own e-mail also passes. Example: updating user 4 to an e-mail held
            // by user 9 compares 9 with 4 and throws.
            if ((await _users.FindByEmailAsync(request.Email) ?? user).Id != user.Id)
                throw new AlreadyExistsException("The e-mail is in use");
            user.Email = request.Email;
            user.DisplayName = request.DisplayName;
            user.RoleId = request.RoleId;
            user.BrokerId = request.BrokerId;
            // A LocaleId of 0 keeps the user's current locale.
            if (request.LocaleId != 0)
                user.LocaleId = request.LocaleId;
            return user;
        }

        private async Task<User> FindAsync(int id) => await _users.GetAsync(id) ?? throw new NotFoundException("User not found");

        private async Task<User> FindAsync(string email) => await _users.FindByEmailAsync(email) ?? throw new NotFoundException("User not found");

        private UserDTO Map(User user) => _adapter.Create<User, UserDTO>(user);

        /// <summary>
        /// Publishes before mapping; the event carries only the entity name, not the user's id.
        /// </summary>
        private UserDTO Changed(User user)
        {
            _bus.Publish(new EntityChangedEvent("User"));
            return Map(user);
        }
    }
}
