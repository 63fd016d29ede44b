// Stand-in for CacheManager.SystemRuntimeCaching (not served by any registry here): the builder member that adds the in-process handle.
namespace CacheManager.Core
{
    public static class RuntimeCachingBuilderExtensions
    {
        public static ConfigurationBuilderCacheHandlePart WithSystemRuntimeCacheHandle(this ConfigurationBuilderCachePart part, string instanceName) =>
            part.WithHandle(new CacheHandleConfiguration { Name = instanceName });
    }
}
