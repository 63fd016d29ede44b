/*
 * Builds invitation and password-reset emails and hands them to the email queue instead of sending
 * them directly. Every message goes to the user's Email, and the sender address and name come from
 * EmailSettings. Each public method only chooses the subject and body and then delegates to
 * SendAsync.
 */
using System;
using System.Threading.Tasks;
using Melvanex.Infrastructure.Queues;

namespace Melvanex.Application.Services.Email
{
    using Melvanex.Domain.Aggregates.UserAgg;

    public class EmailService : IEmailService
    {
        private readonly EmailSettings _settings;
        private readonly IEmailQueueService _queue;

        public EmailService(EmailSettings settings, IEmailQueueService queue)
        {
            _settings = settings;
            _queue = queue;
        }

        public Task SendInvitationAsync(User user, string token) =>
            SendAsync(user, "Invitation", "Register at /#/registration/" + token);

        public Task SendPasswordResetAsync(User user, string token) =>
            SendAsync(user, "Password reset", $"Reset it at /#/resetpassword?email={Uri.EscapeDataString(user.Email)}&token={Uri.EscapeDataString(token)}");

        /// <summary>
        /// The returned task completes when the message is enqueued, not when it is delivered.
        /// </summary>
        private Task SendAsync(User user, string subject, string body) => _queue.EnqueueAsync(new EmailMessage
        {
            To = user.Email,
            From = _settings.From,
            FromName = _settings.FromName,
            Subject = subject,
            Body = body
        });
    }
}
