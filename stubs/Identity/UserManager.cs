// Stand-in for Microsoft.AspNet.Identity.Core (not served by any registry here): user manager over a store (passwords, lockout, security stamps, user tokens, claims).
using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
    public class UserManager<TUser, TKey> : IDisposable where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        private const string ResetPasswordPurpose = "ResetPassword";

        public UserManager(IUserStore<TUser, TKey> store)
        {
            Store = store ?? throw new ArgumentNullException(nameof(store));
        }

        protected internal IUserStore<TUser, TKey> Store { get; set; }

        public IPasswordHasher PasswordHasher { get; set; } = new PasswordHasher();

        public PasswordValidator PasswordValidator { get; set; } = new PasswordValidator { RequiredLength = 6 };

        public IUserTokenProvider<TUser, TKey> UserTokenProvider { get; set; }

        public bool UserLockoutEnabledByDefault { get; set; }

        public int MaxFailedAccessAttemptsBeforeLockout { get; set; }

        public TimeSpan DefaultAccountLockoutTimeSpan { get; set; }

        private IUserPasswordStore<TUser, TKey> PasswordStore => GetStore<IUserPasswordStore<TUser, TKey>>();

        private IUserSecurityStampStore<TUser, TKey> StampStore => GetStore<IUserSecurityStampStore<TUser, TKey>>();

        private IUserLockoutStore<TUser, TKey> LockoutStore => GetStore<IUserLockoutStore<TUser, TKey>>();

        public virtual Task<TUser> FindByIdAsync(TKey userId) => Store.FindByIdAsync(userId);

        public virtual Task<TUser> FindByNameAsync(string userName) => Store.FindByNameAsync(userName);

        public virtual Task<TUser> FindByEmailAsync(string email) => GetStore<IUserEmailStore<TUser, TKey>>().FindByEmailAsync(email);

        public virtual async Task<TUser> FindAsync(string userName, string password)
        {
            var user = await FindByNameAsync(userName);
            return await CheckPasswordAsync(user, password) ? user : null;
        }

        public virtual async Task<bool> CheckPasswordAsync(TUser user, string password)
        {
            return user != null
                && PasswordHasher.VerifyHashedPassword(await PasswordStore.GetPasswordHashAsync(user), password) == PasswordVerificationResult.Success;
        }

        public virtual async Task<IdentityResult> CreateAsync(TUser user)
        {
            // Only a blank or taken name fails here; Identity first runs a UserValidator, which
            // also checks the name's characters and, if set, a unique email.
            if (string.IsNullOrWhiteSpace(user.UserName))
            {
                return IdentityResult.Failed("Name cannot be null or empty.");
            }
            if (await FindByNameAsync(user.UserName) != null)
            {
                return IdentityResult.Failed($"Name {user.UserName} is already taken.");
            }
            // The stamp and lockout stores must exist here or NotSupportedException is thrown, as
            // also in UpdatePasswordAsync; Identity skips these steps for stores that lack them.
            await StampStore.SetSecurityStampAsync(user, Guid.NewGuid().ToString());
            if (UserLockoutEnabledByDefault)
            {
                await LockoutStore.SetLockoutEnabledAsync(user, true);
            }
            await Store.CreateAsync(user);
            return IdentityResult.Success;
        }

        public virtual async Task<IdentityResult> CreateAsync(TUser user, string password)
        {
            var result = await PasswordValidator.ValidateAsync(password);
            if (!result.Succeeded)
            {
                return result;
            }
            await PasswordStore.SetPasswordHashAsync(user, PasswordHasher.HashPassword(password));
            return await CreateAsync(user);
        }

        public virtual async Task<IdentityResult> UpdateAsync(TUser user)
        {
            // Identity validates the user with its UserValidator before updating; this stub goes
            // straight to the store.
            await Store.UpdateAsync(user);
            return IdentityResult.Success;
        }

        public virtual async Task<IdentityResult> ChangePasswordAsync(TKey userId, string currentPassword, string newPassword)
        {
            var user = await GetUserAsync(userId);
            if (!await CheckPasswordAsync(user, currentPassword))
            {
                return IdentityResult.Failed("Incorrect password.");
            }
            return await UpdatePasswordAsync(user, newPassword);
        }

        /// <summary>
        /// Sets the first password of a user created without one.
        /// </summary>
        public virtual async Task<IdentityResult> AddPasswordAsync(TKey userId, string password)
        {
            var user = await GetUserAsync(userId);
            if (await PasswordStore.GetPasswordHashAsync(user) != null)
            {
                return IdentityResult.Failed("User already has a password set.");
            }
            return await UpdatePasswordAsync(user, password);
        }

        public virtual async Task<string> GeneratePasswordResetTokenAsync(TKey userId)
        {
            return await TokenProvider.GenerateAsync(ResetPasswordPurpose, this, await GetUserAsync(userId));
        }

        public virtual async Task<IdentityResult> ResetPasswordAsync(TKey userId, string token, string newPassword)
        {
            if (!await VerifyUserTokenAsync(userId, ResetPasswordPurpose, token))
            {
                return IdentityResult.Failed("Invalid token.");
            }
            return await UpdatePasswordAsync(await GetUserAsync(userId), newPassword);
        }

        public virtual async Task<bool> VerifyUserTokenAsync(TKey userId, string purpose, string token)
        {
            return await TokenProvider.ValidateAsync(purpose, token, this, await GetUserAsync(userId));
        }

        public virtual async Task<string> GetSecurityStampAsync(TKey userId)
        {
            return await StampStore.GetSecurityStampAsync(await GetUserAsync(userId));
        }

        public virtual async Task<bool> IsLockedOutAsync(TKey userId)
        {
            var user = await GetUserAsync(userId);
            return await LockoutStore.GetLockoutEnabledAsync(user)
                && await LockoutStore.GetLockoutEndDateAsync(user) >= DateTimeOffset.UtcNow;
        }

        public virtual async Task<IdentityResult> AccessFailedAsync(TKey userId)
        {
            var user = await GetUserAsync(userId);
            if (await LockoutStore.IncrementAccessFailedCountAsync(user) >= MaxFailedAccessAttemptsBeforeLockout)
            {
                await LockoutStore.SetLockoutEndDateAsync(user, DateTimeOffset.UtcNow.Add(DefaultAccountLockoutTimeSpan));
                await LockoutStore.ResetAccessFailedCountAsync(user);
            }
            return await UpdateAsync(user);
        }

        public virtual async Task<IdentityResult> ResetAccessFailedCountAsync(TKey userId)
        {
            var user = await GetUserAsync(userId);
            await LockoutStore.ResetAccessFailedCountAsync(user);
            return await UpdateAsync(user);
        }

        public virtual Task<ClaimsIdentity> CreateIdentityAsync(TUser user, string authenticationType)
        {
            // Only the id and name claims are added; Identity's ClaimsIdentityFactory also adds
            // the identity provider, the security stamp, roles and user claims.
            var identity = new ClaimsIdentity(authenticationType);
            identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, user.Id.ToString()));
            identity.AddClaim(new Claim(ClaimTypes.Name, user.UserName));
            return Task.FromResult(identity);
        }

        public void Dispose()
        {
            Store.Dispose();
        }

        private IUserTokenProvider<TUser, TKey> TokenProvider =>
            UserTokenProvider ?? throw new NotSupportedException("No IUserTokenProvider is registered.");

        private TStore GetStore<TStore>() where TStore : class =>
            Store as TStore ?? throw new NotSupportedException($"The store does not implement {typeof(TStore).Name}.");

        private async Task<TUser> GetUserAsync(TKey userId) =>
            await FindByIdAsync(userId) ?? throw new InvalidOperationException($"UserId not found: {userId}.");

        private async Task<IdentityResult> UpdatePasswordAsync(TUser user, string newPassword)
        {
            var result = await PasswordValidator.ValidateAsync(newPassword);
            if (!result.Succeeded)
            {
                return result;
            }
            await PasswordStore.SetPasswordHashAsync(user, PasswordHasher.HashPassword(newPassword));
            await StampStore.SetSecurityStampAsync(user, Guid.NewGuid().ToString());
            return await UpdateAsync(user);
        }
    }
}
