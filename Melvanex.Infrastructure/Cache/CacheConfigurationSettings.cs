/*
 * Reads the cache configuration section: whether to use Redis, its connection string and database
 * number, and a required secret key.
 */
using System.Configuration;

namespace Melvanex.Infrastructure.Cache
{
    /// <summary>
    /// The "cache" section of Web.config.
    /// </summary>
    public class CacheConfigurationSettings : ConfigurationSection
    {
        [ConfigurationProperty("useRedis", DefaultValue = false)]
        public bool UseRedis => (bool)this["useRedis"];

        [ConfigurationProperty("redisConnectionString")]
        public string RedisConnectionString => (string)this["redisConnectionString"];

        [ConfigurationProperty("redisDatabase", DefaultValue = 0)]
        public int RedisDatabase => (int)this["redisDatabase"];

        /// <summary>
        /// IsRequired makes loading the section fail when secretKey is missing. The Redis values
        /// are optional and default to off and database 0.
        /// </summary>
        [ConfigurationProperty("secretKey", IsRequired = true)]
        public string SecretKey => (string)this["secretKey"];
    }
}
