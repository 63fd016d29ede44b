/*
 * Extends the ASP.NET Identity sign-in manager with a check of whether a user's broker is locked.
 * Create builds it from the OWIN context, taking the user manager, the authentication manager and
 * the broker repository held there, so these must be in the context first. IsBrokerLockedAsync
 * finds the user by name, then loads the broker by the user's BrokerId.
 */
using System.Threading.Tasks;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Melvanex.DataAccess.Repositories.BrokerAgg;
using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.Application.Identity.Managers
{
    /// <summary>
    /// Sign-in manager that also tells whether a user's broker is locked.
    /// </summary>
    public class IdentitySignInManager : SignInManager<User, int>
    {
        private readonly IBrokerRepository _brokerRepository;

        public IdentitySignInManager(IdentityUserManager userManager, IAuthenticationManager authenticationManager, IBrokerRepository brokerRepository)
            : base(userManager, authenticationManager)
        {
            _brokerRepository = brokerRepository;
        }

        public static IdentitySignInManager Create(IdentityFactoryOptions<IdentitySignInManager> options, IOwinContext context)
        {
            return new IdentitySignInManager(context.GetUserManager<IdentityUserManager>(), context.Authentication, context.Get<IBrokerRepository>());
        }

        public async Task<bool> IsBrokerLockedAsync(string userName)
        {
            var user = await UserManager.FindByNameAsync(userName);
            // A missing user, or a user with no broker, counts as not locked.
            if (user?.BrokerId == null)
            {
                return false;
            }
            var broker = await _brokerRepository.GetAsync(user.BrokerId.Value);
            return broker != null && broker.IsLocked;
        }
    }
}
