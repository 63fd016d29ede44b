// Stand-in for CacheManager.Core (not served by any registry here): the fluent configuration of the cache handles.
using System;
using System.Collections.Generic;
using CacheManager.Redis;

namespace CacheManager.Core
{
    /// <summary>
    /// This stub offers only None and Absolute; CacheManager's ExpirationMode also has Sliding and
    /// Default.
    /// </summary>
    public enum ExpirationMode
    {
        None,
        Absolute
    }

    public interface ICacheManagerConfiguration
    {
    }

    internal sealed class CacheManagerConfiguration : ICacheManagerConfiguration
    {
        public List<CacheHandleConfiguration> Handles { get; } = new List<CacheHandleConfiguration>();
        public Dictionary<string, RedisConnection> RedisConfigurations { get; } = new Dictionary<string, RedisConnection>();
        public string BackplaneKey { get; set; }
        public int MaxRetries { get; set; }
        public int RetryTimeout { get; set; }
    }

    internal sealed class CacheHandleConfiguration
    {
        public string Name { get; set; }
        public string RedisConfigurationKey { get; set; }
        public bool IsBackplaneSource { get; set; }
        public ExpirationMode ExpirationMode { get; set; }
        public TimeSpan ExpirationTimeout { get; set; }
        public bool EnableStatistics { get; set; }
    }

    public static class ConfigurationBuilder
    {
        public static ICacheManagerConfiguration BuildConfiguration(Action<ConfigurationBuilderCachePart> settings)
        {
            var part = new ConfigurationBuilderCachePart(new CacheManagerConfiguration());
            settings(part);
            return part.Configuration;
        }
    }

    public class ConfigurationBuilderCachePart
    {
        internal ConfigurationBuilderCachePart(CacheManagerConfiguration configuration)
        {
            Configuration = configuration;
        }

        internal CacheManagerConfiguration Configuration { get; }

        public ConfigurationBuilderCachePart WithMaxRetries(int retries)
        {
            Configuration.MaxRetries = retries;
            return this;
        }

        public ConfigurationBuilderCachePart WithRetryTimeout(int timeoutMillis)
        {
            Configuration.RetryTimeout = timeoutMillis;
            return this;
        }

        internal ConfigurationBuilderCacheHandlePart WithHandle(CacheHandleConfiguration handle)
        {
            Configuration.Handles.Add(handle);
            return new ConfigurationBuilderCacheHandlePart(this, handle);
        }
    }

    public class ConfigurationBuilderCacheHandlePart
    {
        private readonly CacheHandleConfiguration _handle;

        internal ConfigurationBuilderCacheHandlePart(ConfigurationBuilderCachePart parent, CacheHandleConfiguration handle)
        {
            And = parent;
            _handle = handle;
        }

        public ConfigurationBuilderCachePart And { get; }

        public ConfigurationBuilderCacheHandlePart WithExpiration(ExpirationMode expirationMode, TimeSpan timeout)
        {
            _handle.ExpirationMode = expirationMode;
            _handle.ExpirationTimeout = timeout;
            return this;
        }

        public ConfigurationBuilderCacheHandlePart EnableStatistics()
        {
            _handle.EnableStatistics = true;
            return this;
        }
    }
}
