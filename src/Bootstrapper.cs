/*
 * Prepares the API at startup. It sets Dapper's SQL dialect and mapping assemblies and the NLog
 * logger factory. It then builds a Simple Injector container from three modules, registers the Web
 * API controllers and two event handlers, verifies the container and makes it Web API's dependency
 * resolver. Initialize is the only entry point, and its steps run in a fixed order. Last, it
 * creates the default administrator account if that account's email is not found.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Web.Http;
using DapperExtensions;
using DapperExtensions.Mapper;
using DapperExtensions.Sql;
using Microsoft.AspNet.Identity;
using Owin;
using SimpleInjector;
using SimpleInjector.Integration.WebApi;
using Melvanex.API.Modules;
using Melvanex.Application.ChangeTracker;
using Melvanex.Application.Identity.Managers;
using Melvanex.Application.Services.Cache;
using Melvanex.DataAccess.Extensions;
using Melvanex.DataAccess.Mappings;
using Melvanex.DataAccess.Repositories.UserAgg;
using Melvanex.Domain.Aggregates.UserAgg;
using Melvanex.Infrastructure.Logging.Base;
using Melvanex.Infrastructure.Logging.NLog;
using Melvanex.Infrastructure.Messaging.Base;
using Melvanex.Application.Identity.Stores;

namespace Melvanex.API
{
    public static class Bootstrapper
    {

        private const string DefaultAdminEmail = "admin@company.example";
        private const string DefaultAdminDisplayName = "Site Administrator";

        public static void Initialize(IAppBuilder app)
        {
            // DataAccess
            ConfigureDataAccess();

            // Log 
            RegisterFactories();

            // Every registration must finish before RegisterEventHandlers runs, because resolving
            // an instance with GetInstance locks the Simple Injector container against further
            // registrations.
            var container = new Container();

            // Scoped registrations from the modules get one instance per Web API request.
            container.Options.DefaultScopedLifestyle = new WebApiRequestLifestyle();

            InfrastructureModule.Load(container, app);
            DataAccessModule.Load(container, app);
            ApplicationModule.Load(container, app);

            container.RegisterWebApiControllers(GlobalConfiguration.Configuration);

            RegisterEventHandlers(container);

            // Verify builds every registration now, so a missing or mis-scoped dependency throws
            // at startup instead of on the first request.
            container.Verify();

            GlobalConfiguration.Configuration.DependencyResolver =
                new SimpleInjectorWebApiDependencyResolver(container);

            // UserManager hali hazırda database de yoksa yaratmayı deniyoruz
            EnsureDefaultAdmin();
        }

        private static void RegisterEventHandlers(Container container)
        {
            // Both services are resolved here once at startup and added to the registry.
            var registry = container.GetInstance<IEventHandlerRegistry>();

            var cacheServiceEventHandler = container.GetInstance<CacheService>();
            registry.Register(cacheServiceEventHandler);

            var changeTrackingServiceEventHandler = container.GetInstance<IChangeTrackingService>();
            registry.Register(changeTrackingServiceEventHandler);
        }

        /// <summary>
        /// Initializes Dapper
        /// </summary>
        private static void ConfigureDataAccess()
        {
            // An empty assembly list leaves AutoClassMapper as the fallback mapper; the SQLite
            // dialect applies to all generated SQL.
            DapperExtensions.DapperExtensions.Configure(typeof(AutoClassMapper<>), new List<Assembly>(), new SqliteDialect());

            // Each of the three Dapper extension entry points gets its own call with the assembly
            // that holds RoleMapper, so custom class mappers are looked up in that assembly by
            // each of them.
            DapperExtensions.DapperExtensions.SetMappingAssemblies(new[] { typeof(RoleMapper).Assembly, });
            DapperAsyncExtensions.SetMappingAssemblies(new[] { typeof(RoleMapper).Assembly, });
            DapperCustomAsyncExtensions.SetMappingAssemblies(new[] { typeof(RoleMapper).Assembly });

        }

        /// <summary>
        /// Initializes Factory LogManager
        /// </summary>
        private static void RegisterFactories()
        {
            // Sets the process-wide logger factory before the container is built.
            LoggerFactory.SetCurrent(new NLogFactory("file"));
        }

        /// <summary>
        /// Varsayılan yönetici kullanıcı database de yoksa yaratılıyor
        /// </summary>
        private static void EnsureDefaultAdmin()
        {
            // The store and manager are created directly, not resolved from the container, and use
            // the DefaultConnection connection name.
            var userStore = new UserStore(new UserRepository("DefaultConnection"));
            var userManager = new IdentityUserManager(userStore);

            // An account is created only when none has this email; an existing account is left
            // unchanged, whatever its password or role.
            if (userManager.FindByEmail(DefaultAdminEmail) == null)
            {
                // The password is the DefaultAdminPassword app setting. If Create fails, for example
                // when the password fails validation, startup stops with its errors.
                var result = userManager.Create(new User() {Email = DefaultAdminEmail, RoleId = 1, DisplayName = DefaultAdminDisplayName }, ConfigurationManager.AppSettings["DefaultAdminPassword"]);
                if (!result.Succeeded)
                    throw new InvalidOperationException(string.Join(";", result.Errors));
            }
        }
    }
}
