using System;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using Melvanex.DataAccess.Repositories.UserAgg;
using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.Application.Identity.Stores
{
    /// <summary>
    /// ASP.NET Identity store over the user repository; the user name is the e-mail.
    /// </summary>
    public class UserStore : IUserPasswordStore<User, int>, IUserEmailStore<User, int>, IUserSecurityStampStore<User, int>, IUserLockoutStore<User, int>
    {
        private readonly IUserRepository _userRepository;

        public UserStore(IUserRepository userRepository)
        {
            _userRepository = userRepository;
        }

        public Task CreateAsync(User user)
        {
            user.SecurityStamp = user.SecurityStamp ?? Guid.NewGuid().ToString();
            if (user.LocaleId == 0)
            {
                user.LocaleId = 1;
            }
            // A user created with a password (the default admin) may sign in at once; invited users
            // are created without one and become active when they confirm the invitation.
            if (user.PasswordHash != null)
            {
                user.IsActive = true;
            }
            return _userRepository.InsertAsync(user);
        }

        public Task UpdateAsync(User user) => _userRepository.UpdateAsync(user);

        public Task<User> FindByIdAsync(int userId) => _userRepository.GetAsync(userId);

        public Task<User> FindByNameAsync(string userName) => _userRepository.FindByEmailAsync(userName);

        public Task<User> FindByEmailAsync(string email) => _userRepository.FindByEmailAsync(email);

        public Task SetPasswordHashAsync(User user, string passwordHash)
        {
            // Replacing a password (change or reset) revokes the bearer tokens issued before it.
            if (user.PasswordHash != null)
            {
                user.InvalidateTokenTimestamp = DateTime.UtcNow;
            }
            user.PasswordHash = passwordHash;
            return Task.CompletedTask;
        }

        public Task<string> GetPasswordHashAsync(User user) => Task.FromResult(user.PasswordHash);

        public Task SetSecurityStampAsync(User user, string stamp)
        {
            user.SecurityStamp = stamp;
            return Task.CompletedTask;
        }

        public Task<string> GetSecurityStampAsync(User user) => Task.FromResult(user.SecurityStamp);

        public Task<DateTimeOffset> GetLockoutEndDateAsync(User user) => Task.FromResult(user.LockoutEndDateUtc.HasValue
            ? new DateTimeOffset(DateTime.SpecifyKind(user.LockoutEndDateUtc.Value, DateTimeKind.Utc))
            : default(DateTimeOffset));

        public Task SetLockoutEndDateAsync(User user, DateTimeOffset lockoutEnd)
        {
            user.LockoutEndDateUtc = lockoutEnd.UtcDateTime;
            return Task.CompletedTask;
        }

        public Task<int> IncrementAccessFailedCountAsync(User user) => Task.FromResult(++user.AccessFailedCount);

        public Task ResetAccessFailedCountAsync(User user)
        {
            user.AccessFailedCount = 0;
            return Task.CompletedTask;
        }

        public Task<bool> GetLockoutEnabledAsync(User user) => Task.FromResult(user.LockoutEnabled);

        public Task SetLockoutEnabledAsync(User user, bool enabled)
        {
            user.LockoutEnabled = enabled;
            return Task.CompletedTask;
        }

        /// <summary>
        /// The repository belongs to whoever passed it in (the container or the OWIN context).
        /// </summary>
        public void Dispose()
        {
        }
    }
}
