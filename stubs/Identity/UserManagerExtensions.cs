// Stand-in for Microsoft.AspNet.Identity.Core (not served by any registry here): synchronous manager calls, run off the request's synchronization context so they cannot deadlock.
using System;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
    public static class UserManagerExtensions
    {
        public static TUser FindByEmail<TUser, TKey>(this UserManager<TUser, TKey> manager, string email)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Task.Run(() => manager.FindByEmailAsync(email)).GetAwaiter().GetResult();
        }

        public static IdentityResult Create<TUser, TKey>(this UserManager<TUser, TKey> manager, TUser user, string password)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return Task.Run(() => manager.CreateAsync(user, password)).GetAwaiter().GetResult();
        }
    }
}
