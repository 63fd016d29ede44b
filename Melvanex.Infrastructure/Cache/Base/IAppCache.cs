/*
 * A cache that can be emptied completely through Clear.
 */
namespace Melvanex.Infrastructure.Cache.Base
{
    public interface IAppCache<T>
    {
        void Clear();
    }
}
