// Stand-in for CacheManager.StackExchange.Redis (not served by any registry here): the builder members that record the Redis settings.
namespace CacheManager.Core
{
    internal sealed class RedisConfiguration
    {
        public string ConnectionString { get; set; }
        public int Database { get; set; }
    }

    public static class RedisConfigurationBuilderExtensions
    {
        public static ConfigurationBuilderCachePart WithRedisConfiguration(this ConfigurationBuilderCachePart part, string configurationKey, string connectionString, int database)
        {
            part.Configuration.RedisConfigurations[configurationKey] = new RedisConfiguration { ConnectionString = connectionString, Database = database };
            return part;
        }

        public static ConfigurationBuilderCachePart WithRedisBackplane(this ConfigurationBuilderCachePart part, string redisConfigurationKey)
        {
            part.Configuration.BackplaneKey = redisConfigurationKey;
            return part;
        }

        public static ConfigurationBuilderCacheHandlePart WithRedisCacheHandle(this ConfigurationBuilderCachePart part, string redisConfigurationKey, bool isBackplaneSource) =>
            part.WithHandle(new CacheHandleConfiguration { Name = redisConfigurationKey, RedisConfigurationKey = redisConfigurationKey, IsBackplaneSource = isBackplaneSource });
    }
}
