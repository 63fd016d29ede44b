/*
 * Carries the recipient and sender addresses and display names, subject and body of one e-mail to
 * be queued.
 */
namespace Melvanex.Infrastructure.Queues
{
    public class EmailMessage
    {
        public string To { get; set; }
        public string ToName { get; set; }
        public string From { get; set; }
        public string FromName { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
