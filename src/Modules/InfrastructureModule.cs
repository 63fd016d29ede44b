/*
 * Registers the e-mail queue, a layered cache and an in-process event bus in the container,
 * reading connection strings and the "cache" configuration section. The cache configuration is
 * built immediately during Load. The cache itself and its provider are created as singletons on
 * first resolve. The provider and the event bus are each exposed under two interfaces through one
 * shared registration, so both interfaces resolve to the same instance.
 */
using System;
using System.Configuration;
using CacheManager.Core;
using CacheManager.SystemRuntimeCaching;
using Melvanex.Application.Services.Cache;
using Melvanex.Infrastructure.Cache;
using Melvanex.Infrastructure.Cache.Base;
using Melvanex.Infrastructure.Cache.CacheManagerNet;
using Melvanex.Infrastructure.Messaging.Base;
using Melvanex.Infrastructure.Messaging.Simple;
using SimpleInjector;
using Microsoft.Owin;
using Owin;
using Melvanex.Infrastructure.Queues;

namespace Melvanex.API.Modules
{
    public class InfrastructureModule
    {
        public static void Load(Container container, IAppBuilder app)
        {
            container.Register<IEmailQueueService>(() => new EmailQueueService(new QueuesConfigSettings { QueueName = "email", StorageConnectionString = ConfigurationManager.ConnectionStrings["StorageConnectionString"].ConnectionString }), Lifestyle.Scoped);

            // The "cache" section must exist; GetSection returns null when it does not, and the
            // first property read in the lambda below then throws during Load.
            var cacheConfigSettings = (CacheConfigurationSettings)ConfigurationManager.GetSection("cache");

            var cacheConfig = ConfigurationBuilder
                .BuildConfiguration(settings =>
                {
                    if (!cacheConfigSettings.UseRedis)
                    {
                        settings
                            .WithSystemRuntimeCacheHandle("inprocess")
                            .WithExpiration(ExpirationMode.Absolute, TimeSpan.FromDays(1))
                            .EnableStatistics();
                    }
                    else
                    {
                        // Redis mode layers an in-process handle over a Redis handle. The one-day
                        // absolute expiration applies to the Redis handle. The backplane keyed
                        // "redis" lets cache instances invalidate each other's in-process copies
                        // when an item changes.
                        settings
                            .WithSystemRuntimeCacheHandle("inprocess").EnableStatistics().And
                            .WithRedisConfiguration("redis", cacheConfigSettings.RedisConnectionString, cacheConfigSettings.RedisDatabase)
                            .WithMaxRetries(10)
                            .WithRetryTimeout(100)
                            .WithRedisBackplane("redis")
                            .WithRedisCacheHandle("redis", true)
                            .WithExpiration(ExpirationMode.Absolute, TimeSpan.FromDays(1))
                            .EnableStatistics();
                    }
                });

            // Sharing one registration keeps a single AppCacheProvider behind both interfaces; two
            // separate Register calls would create two singletons and two caches.
            var cacheProviderRegistration = Lifestyle.Singleton.CreateRegistration<AppCacheProvider>(() => new AppCacheProvider(CacheFactory.FromConfiguration<object>(cacheConfig), cacheConfigSettings.SecretKey), container);

            container.AddRegistration(
                typeof(IAppCacheProvider),
                cacheProviderRegistration);

            container.AddRegistration(
                typeof(ICacheStaticticsProvider),
                cacheProviderRegistration);

            var eventBusRegistration = Lifestyle.Singleton.CreateRegistration<SimpleEventBus>(() => new SimpleEventBus(), container);

            container.AddRegistration(
                typeof(IEventBus),
                eventBusRegistration);

            container.AddRegistration(
                typeof(IEventHandlerRegistry),
                eventBusRegistration);

            container.AddRegistration(
                typeof(CacheService),
                Lifestyle.Singleton.CreateRegistration<CacheService>(container));
        }
    }
}
