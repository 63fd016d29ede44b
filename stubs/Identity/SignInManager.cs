// Stand-in for Microsoft.AspNet.Identity.Owin (not served by any registry here): password sign-in through the OWIN authentication manager.
using System;
using System.Threading.Tasks;
using Microsoft.Owin.Security;

namespace Microsoft.AspNet.Identity.Owin
{
    public enum SignInStatus
    {
        Success,
        LockedOut,
        RequiresVerification,
        Failure
    }

    public class SignInManager<TUser, TKey> : IDisposable where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        public SignInManager(UserManager<TUser, TKey> userManager, IAuthenticationManager authenticationManager)
        {
            UserManager = userManager;
            AuthenticationManager = authenticationManager;
        }

        public string AuthenticationType { get; set; } = "ApplicationCookie";

        public UserManager<TUser, TKey> UserManager { get; set; }

        public IAuthenticationManager AuthenticationManager { get; set; }

        /// <summary>
        /// isPersistent is accepted for the caller's sake; the authentication manager here keeps no persistent sessions.
        /// </summary>
        public virtual async Task<SignInStatus> PasswordSignInAsync(string userName, string password, bool isPersistent, bool shouldLockout)
        {
            var user = await UserManager.FindByNameAsync(userName);
            if (user == null)
            {
                return SignInStatus.Failure;
            }
            if (await UserManager.IsLockedOutAsync(user.Id))
            {
                return SignInStatus.LockedOut;
            }
            // There is no two-factor step, so RequiresVerification never comes back; Identity's
            // manager returns it for users with two-factor enabled.
            if (await UserManager.CheckPasswordAsync(user, password))
            {
                await UserManager.ResetAccessFailedCountAsync(user.Id);
                AuthenticationManager.SignIn(await UserManager.CreateIdentityAsync(user, AuthenticationType));
                return SignInStatus.Success;
            }
            if (shouldLockout)
            {
                await UserManager.AccessFailedAsync(user.Id);
                if (await UserManager.IsLockedOutAsync(user.Id))
                {
                    return SignInStatus.LockedOut;
                }
            }
            return SignInStatus.Failure;
        }

        public void Dispose()
        {
        }
    }
}
