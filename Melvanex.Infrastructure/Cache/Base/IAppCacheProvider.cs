/*
 * Caches async results by key inside named regions that can be cleared together, and exposes a
 * secret key.
 */
using System;
using System.Threading.Tasks;

namespace Melvanex.Infrastructure.Cache.Base
{
    public interface IAppCacheProvider
    {
        string SecretKey { get; }
        Task<T> GetOrAddAsync<T>(string key, string region, Func<Task<T>> valueFactory);
        void ClearRegion(string region);
    }
}
