using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Melvanex.DataAccess.Repositories.UserAgg;
using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.Application.Context
{
    /// <summary>
    /// The signed-in user of the current request (the NameIdentifier claim), loaded once; null when anonymous or unknown.
    /// </summary>
    public class UserContext : IUserContext<int>
    {
        private readonly IUserRepository _userRepository;
        private readonly Lazy<User> _user;

        public UserContext(IUserRepository userRepository)
        {
            _userRepository = userRepository;
            _user = new Lazy<User>(LoadUser);
        }

        public User User => _user.Value;

        private User LoadUser()
        {
            // Mono drops HttpContext.Current after an await; the thread principal flows with it.
            var claim = ((HttpContext.Current?.User ?? Thread.CurrentPrincipal) as ClaimsPrincipal)?.FindFirst(ClaimTypes.NameIdentifier);
            int userId;
            return claim != null && int.TryParse(claim.Value, out userId)
                ? Task.Run(() => _userRepository.GetAsync(userId)).GetAwaiter().GetResult()
                : null;
        }
    }
}
