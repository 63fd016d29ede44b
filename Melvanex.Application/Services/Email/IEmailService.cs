/*
 * Contract for the two account emails, each built from a user and a token.
 */
using System.Threading.Tasks;

namespace Melvanex.Application.Services.Email
{
    using Melvanex.Domain.Aggregates.UserAgg;

    public interface IEmailService
    {
        Task SendInvitationAsync(User user, string token);
        Task SendPasswordResetAsync(User user, string token);
    }
}
