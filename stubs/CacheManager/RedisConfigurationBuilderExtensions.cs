// Stand-in for CacheManager.StackExchange.Redis (not served by any registry here): the builder members that record the Redis settings.
using CacheManager.Redis;

namespace CacheManager.Core
{
    public static class RedisConfigurationBuilderExtensions
    {
        public static ConfigurationBuilderCachePart WithRedisConfiguration(this ConfigurationBuilderCachePart part, string configurationKey, string connectionString, int database)
        {
            part.Configuration.RedisConfigurations[configurationKey] = new RedisConnection(connectionString, database, part.Configuration);
            return part;
        }

        public static ConfigurationBuilderCachePart WithRedisBackplane(this ConfigurationBuilderCachePart part, string redisConfigurationKey)
        {
            part.Configuration.BackplaneKey = redisConfigurationKey;
            return part;
        }

        /// <summary>
        /// This stub requires isBackplaneSource; in CacheManager it is optional and defaults to
        /// true.
        /// </summary>
        public static ConfigurationBuilderCacheHandlePart WithRedisCacheHandle(this ConfigurationBuilderCachePart part, string redisConfigurationKey, bool isBackplaneSource) =>
            part.WithHandle(new CacheHandleConfiguration { Name = redisConfigurationKey, RedisConfigurationKey = redisConfigurationKey, IsBackplaneSource = isBackplaneSource });
    }
}
