// Stand-in for CacheManager.StackExchange.Redis (not served by any registry here): the Redis cache handle and backplane, handing on to StackExchange.Redis.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CacheManager.Core;
using Newtonsoft.Json;
using StackExchange.Redis;

namespace CacheManager.Redis
{
    internal sealed class RedisConnection
    {
        private readonly Lazy<ConnectionMultiplexer> _connection;
        private readonly CacheManagerConfiguration _settings;

        public RedisConnection(string connectionString, int database, CacheManagerConfiguration settings)
        {
            var options = ConfigurationOptions.Parse(connectionString);
            options.AbortOnConnectFail = false;
            _connection = new Lazy<ConnectionMultiplexer>(() => ConnectionMultiplexer.Connect(options));
            Database = database;
            _settings = settings;
        }

        public int Database { get; }

        public T Run<T>(Func<ConnectionMultiplexer, T> call)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    return call(_connection.Value);
                }
                catch (Exception e) when ((e is RedisConnectionException || e is TimeoutException) && attempt < _settings.MaxRetries)
                {
                    Thread.Sleep(_settings.RetryTimeout);
                }
            }
        }
    }

    /// <summary>
    /// Keeps each value as its type name and JSON under a key led by the handle's name, so that a clear drops this cache's keys only.
    /// </summary>
    public sealed class RedisCacheHandle<TCacheValue> : BaseCacheHandle<TCacheValue>
    {
        private static readonly JsonSerializerSettings Json = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
        private readonly RedisConnection _redis;

        internal RedisCacheHandle(CacheHandleConfiguration configuration, RedisConnection redis) : base(configuration)
        {
            _redis = redis;
        }

        protected override long Count => _redis.Run(c => Keys(c, "").LongCount());

        protected override bool TryGetValue(string key, string region, out TCacheValue value)
        {
            string stored = _redis.Run(c => Db(c).StringGet(RedisKey(key, region)));
            var parts = stored?.Split(new[] { '\n' }, 2);
            value = parts == null ? default(TCacheValue) : (TCacheValue)JsonConvert.DeserializeObject(parts[1], Type.GetType(parts[0], true), Json);
            return parts != null;
        }

        protected override void PutValue(string key, TCacheValue value, string region) => _redis.Run(c => Db(c).StringSet(RedisKey(key, region),
            value.GetType().AssemblyQualifiedName + "\n" + JsonConvert.SerializeObject(value, Json),
            Configuration.ExpirationMode == ExpirationMode.Absolute ? Configuration.ExpirationTimeout : (TimeSpan?)null));

        protected override void RemoveValue(string key, string region) => _redis.Run(c => Db(c).KeyDelete(RedisKey(key, region)));

        protected override void ClearRegionValues(string region) => _redis.Run(c => Db(c).KeyDelete(Keys(c, RegionPrefix(region)).ToArray()));

        /// <summary>
        /// This stub deletes only the keys led by this handle's name, found on the first endpoint;
        /// CacheManager's Redis handle instead flushes the whole database on each non-replica
        /// server.
        /// </summary>
        protected override void ClearValues() => _redis.Run(c => Db(c).KeyDelete(Keys(c, "").ToArray()));

        private IDatabase Db(ConnectionMultiplexer connection) => connection.GetDatabase(_redis.Database);

        private IEnumerable<RedisKey> Keys(ConnectionMultiplexer connection, string prefix) =>
            connection.GetServer(connection.GetEndPoints()[0]).Keys(_redis.Database, Regex.Replace(Name + ":" + prefix, @"[\\*?\[\]]", @"\$&") + "*");

        private string RedisKey(string key, string region) => Name + ":" + FullKey(key, region);
    }

    /// <summary>
    /// Sends a cache's removals and clears on a Redis channel, and hands those of other processes to the cache.
    /// </summary>
    internal sealed class RedisBackplane
    {
        private const string Channel = "cache-backplane";
        private readonly RedisConnection _redis;
        private readonly string _sender = Guid.NewGuid().ToString("N");

        public RedisBackplane(RedisConnection redis, Action<string, string, string> onNotice)
        {
            _redis = redis;
            _redis.Run(c =>
            {
                c.GetSubscriber().Subscribe(Channel, (channel, message) =>
                {
                    var notice = JsonConvert.DeserializeObject<string[]>(message);
                    if (notice[0] != _sender)
                        onNotice(notice[1], notice[2], notice[3]);
                });
                return true;
            });
        }

        public void Notify(string action, string region, string key) =>
            _redis.Run(c => c.GetSubscriber().Publish(Channel, JsonConvert.SerializeObject(new[] { _sender, action, region, key })));
    }
}
