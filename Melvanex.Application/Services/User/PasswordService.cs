/*
 * An empty class implementing the memberless IPasswordService.
 */
namespace Melvanex.Application.Services.User
{
    public class PasswordService : IPasswordService
    {
    }
}
