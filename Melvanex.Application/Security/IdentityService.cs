/*
 * Signs users in by e-mail and password and signs them out, working on the OWIN context passed to
 * the constructor. The sign-in manager is fetched from that context on every use, so it is
 * whichever instance the context holds at that moment.
 */
using System.Threading.Tasks;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Melvanex.Application.Identity.Managers;

namespace Melvanex.Application.Security
{
    /// <summary>
    /// Signs users in and out through the request's sign-in manager and authentication manager.
    /// </summary>
    public class IdentityService : IIdentityService
    {
        private readonly IOwinContext _context;

        public IdentityService(IOwinContext context)
        {
            _context = context;
        }

        private IdentitySignInManager SignInManager => _context.GetUserManager<IdentitySignInManager>();

        public Task<SignInStatus> SignInAsync(string email, string password, bool rememberMe, bool shouldLockout)
        {
            return SignInManager.PasswordSignInAsync(email, password, rememberMe, shouldLockout);
        }

        public void SignOut()
        {
            // Signs out only the sign-in manager's authentication type.
            _context.Authentication.SignOut(SignInManager.AuthenticationType);
        }

        public void Dispose()
        {
        }
    }
}
