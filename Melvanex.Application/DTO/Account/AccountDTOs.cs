/*
 * Carries sign-in credentials and whether the sign-in should be remembered.
 */
namespace Melvanex.Application.DTO.Account
{
    public class SignInRequest
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
    }
}
