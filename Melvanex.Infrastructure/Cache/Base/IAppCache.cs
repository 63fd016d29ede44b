namespace Melvanex.Infrastructure.Cache.Base
{
    public interface IAppCache<T>
    {
        T Get(string key, string region);
        void Put(string key, T value, string region);
        void Remove(string key, string region);
        void ClearRegion(string region);
        void Clear();
    }
}
