/*
 * Holds the sender address, sender name and API key. EmailService reads From and FromName.
 */
namespace Melvanex.Application.Services.Email
{
    public class EmailSettings
    {
        public string ApiKey { get; set; }

        public string From { get; set; }

        public string FromName { get; set; }
    }
}
