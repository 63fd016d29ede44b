/*
 * Contract for password sign-in and sign-out, implemented by IdentityService over the OWIN
 * context.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity.Owin;

namespace Melvanex.Application.Security
{
    public interface IIdentityService : IDisposable
    {
        Task<SignInStatus> SignInAsync(string email, string password, bool rememberMe, bool shouldLockout);

        void SignOut();
    }
}
