/*
 * An interface with no members; PasswordService implements it.
 */
namespace Melvanex.Application.Services.User
{
    public interface IPasswordService
    {
    }
}
