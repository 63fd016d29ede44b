/*
 * Sets up the ASP.NET Identity user manager for User with int keys. The constructor turns lockout
 * on for new users, so five failed attempts lock the account for five minutes. Create builds it
 * over a UserStore on the context's user repository and adds a token provider only when the
 * options carry a data protection provider. CreateIdentityAsync adds role and e-mail claims to the
 * base identity.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Melvanex.Application.Identity.Stores;
using Melvanex.DataAccess.Repositories.UserAgg;
using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.Application.Identity.Managers
{
    /// <summary>
    /// The application's user manager: users by e-mail, lockout after repeated failures, and password
    /// reset tokens when made by Create (which has the data protection provider).
    /// </summary>
    public class IdentityUserManager : UserManager<User, int>
    {
        public IdentityUserManager(IUserStore<User, int> store) : base(store)
        {
            UserLockoutEnabledByDefault = true;
            MaxFailedAccessAttemptsBeforeLockout = 5;
            DefaultAccountLockoutTimeSpan = TimeSpan.FromMinutes(5);
        }

        public static IdentityUserManager Create(IdentityFactoryOptions<IdentityUserManager> options, IOwinContext context)
        {
            var manager = new IdentityUserManager(new UserStore(context.Get<IUserRepository>()));
            if (options.DataProtectionProvider != null)
            {
                // Without a data protection provider no UserTokenProvider is set, so token
                // operations have none to use.
                manager.UserTokenProvider = new DataProtectorTokenProvider<User, int>(options.DataProtectionProvider.Create("ASP.NET Identity"));
            }
            return manager;
        }

        public override async Task<ClaimsIdentity> CreateIdentityAsync(User user, string authenticationType)
        {
            var identity = await base.CreateIdentityAsync(user, authenticationType);
            // The role claim holds the numeric RoleId as text, e.g. role 1 becomes "1".
            identity.AddClaim(new Claim(ClaimTypes.Role, user.RoleId.ToString()));
            identity.AddClaim(new Claim(ClaimTypes.Email, user.Email));
            return identity;
        }
    }
}
