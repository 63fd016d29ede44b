// Stand-in for Microsoft.AspNet.Identity.Core (not served by any registry here): the store interfaces UserManager works through.
using System;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
    /// <summary>
    /// Identity's IUserStore also has DeleteAsync; this one does not.
    /// </summary>
    public interface IUserStore<TUser, in TKey> : IDisposable where TUser : class, IUser<TKey>
    {
        Task CreateAsync(TUser user);

        Task UpdateAsync(TUser user);

        Task<TUser> FindByIdAsync(TKey userId);

        Task<TUser> FindByNameAsync(string userName);
    }

    public interface IUserPasswordStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
    {
        Task SetPasswordHashAsync(TUser user, string passwordHash);

        Task<string> GetPasswordHashAsync(TUser user);
    }

    /// <summary>
    /// Identity's email store also gets and sets the email and its confirmation; only
    /// FindByEmailAsync is here.
    /// </summary>
    public interface IUserEmailStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
    {
        Task<TUser> FindByEmailAsync(string email);
    }

    public interface IUserSecurityStampStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
    {
        Task SetSecurityStampAsync(TUser user, string stamp);

        Task<string> GetSecurityStampAsync(TUser user);
    }

    public interface IUserLockoutStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
    {
        Task<DateTimeOffset> GetLockoutEndDateAsync(TUser user);

        Task SetLockoutEndDateAsync(TUser user, DateTimeOffset lockoutEnd);

        Task<int> IncrementAccessFailedCountAsync(TUser user);

        Task ResetAccessFailedCountAsync(TUser user);

        Task<bool> GetLockoutEnabledAsync(TUser user);

        Task SetLockoutEnabledAsync(TUser user, bool enabled);
    }
}
