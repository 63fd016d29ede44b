namespace Melvanex.Application.Services.Email
{
    public class EmailService : IEmailService
    {
    }
}
