namespace Melvanex.Application.Services.Email
{
    public interface IEmailService
    {
    }
}
