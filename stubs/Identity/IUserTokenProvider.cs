// Stand-in for Microsoft.AspNet.Identity.Core (not served by any registry here): makes and checks purpose-bound user tokens.
using System;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
    public interface IUserTokenProvider<TUser, TKey> where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        Task<string> GenerateAsync(string purpose, UserManager<TUser, TKey> manager, TUser user);

        Task<bool> ValidateAsync(string purpose, string token, UserManager<TUser, TKey> manager, TUser user);
    }
}
