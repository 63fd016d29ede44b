/*
 * Fills a SimpleInjector container with the application's services, identity types, export and
 * email services and per-request web contexts, then hooks an identity service into the OWIN
 * pipeline. Most domain services are registered twice: once by their own concrete class, and once
 * as an interface that resolves to a matching Cached class. Nearly everything is scoped, so it
 * lives for one scope. The change tracker and the email settings are singletons. Both web-context
 * factories check container.IsVerifying, so verification can build everything without a live
 * request.
 */
using System;
using System.Configuration;
using System.Web;
using Microsoft.AspNet.Identity;
using Microsoft.Owin;
using Owin;
using SimpleInjector;
using Melvanex.Application.ChangeTracker;
using Melvanex.Application.Context;
using Melvanex.Application.Identity.Managers;
using Melvanex.Application.Identity.Stores;
using Melvanex.Application.Security;
using Melvanex.Application.Services.Asset;
using Melvanex.Application.Services.AssetObject;
using Melvanex.Application.Services.Broker;
using Melvanex.Application.Services.Client;
using Melvanex.Application.Services.Contract;
using Melvanex.Application.Services.ContractComment;
using Melvanex.Application.Services.Deal;
using Melvanex.Application.Services.DealComment;
using Melvanex.Application.Services.DealDeadOutcome;
using Melvanex.Application.Services.DealDeadReason;
using Melvanex.Application.Services.DealStage;
using Melvanex.Application.Services.DealType;
using Melvanex.Application.Services.Email;
using Melvanex.Application.Services.ExportData;
using Melvanex.Application.Services.Floor;
using Melvanex.Application.Services.Funnel;
using Melvanex.Application.Services.Industry;
using Melvanex.Application.Services.Landlord;
using Melvanex.Application.Services.Locale;
using Melvanex.Application.Services.Market;
using Melvanex.Application.Services.Marketplace;
using Melvanex.Application.Services.MasterContract;
using Melvanex.Application.Services.Registration;
using Melvanex.Application.Services.Representative;
using Melvanex.Application.Services.RenewalStrategy;
using Melvanex.Application.Services.Role;
using Melvanex.Application.Services.Rollover;
using Melvanex.Application.Services.Settings;
using Melvanex.Application.Services.Space;
using Melvanex.Application.Services.SpaceAvailability;
using Melvanex.Application.Services.SpaceType;
using Melvanex.Application.Services.Statistics;
using Melvanex.Application.Services.StackingPlan;
using Melvanex.Application.Services.User;
using Melvanex.Application.TypeAdapter;
using Melvanex.Domain.Aggregates.UserAgg;
using Melvanex.Infrastructure.Export;

namespace Melvanex.API.Modules
{
    /// <summary>
    /// Keeps no static state. By default SimpleInjector throws when a type is registered twice, so
    /// calling Load a second time on the same container fails.
    /// </summary>
    public static class ApplicationModule
    {
        /// <summary>
        /// Registers the types this project requires into the supplied container.
        /// </summary>
        /// <param name="container">The container.</param>
        public static void Load(Container container, IAppBuilder app)
        {
            // Type Adapter
            container.Register<ITypeAdapter, FastMapperTypeAdapter>(Lifestyle.Scoped);

            // these instances are created only once per request
            container.Register<IUserContext<int>, UserContext>(Lifestyle.Scoped);
            // The container builds this IdentityService for each scope. It is a separate instance
            // from the one the OWIN pipeline creates per context at the end of Load.
            container.Register<IIdentityService, IdentityService>(Lifestyle.Scoped);
            container.Register<ISecurityService, SecurityService>(Lifestyle.Scoped);
            container.Register<IExportDataEngine, ExportDataEngine>(Lifestyle.Scoped);
            container.Register<IExportDataService, ExportDataService>(Lifestyle.Scoped);
            container.Register<IUserStore<User, int>, UserStore>(Lifestyle.Scoped);
            // Registered by its concrete type. The container builds it from whichever of these
            // registrations its constructor asks for, such as the user store above.
            container.Register<IdentityUserManager>(Lifestyle.Scoped);
            

            // Services, only one time per HTTP request
            container.Register<BrokerService>(Lifestyle.Scoped);
            // Each pair registers the plain service by its concrete type and maps the interface to
            // a Cached class. Both are scoped, so within one scope every consumer gets the same
            // instance of each. Resolving either outside an active scope throws.
            container.Register<IBrokerService, CachedBrokerService>(Lifestyle.Scoped);
            container.Register<AssetService>(Lifestyle.Scoped);
            container.Register<IAssetService, CachedAssetService>(Lifestyle.Scoped);
            container.Register<UserService>(Lifestyle.Scoped);
            container.Register<IUserService, CachedUserService>(Lifestyle.Scoped);
            container.Register<RoleService>(Lifestyle.Scoped);
            container.Register<IRoleService, CachedRoleService>(Lifestyle.Scoped);
            // Has no cached counterpart. Consumers of the interface get PasswordService itself.
            container.Register<IPasswordService, PasswordService>(Lifestyle.Scoped);
            container.Register<SpaceService>(Lifestyle.Scoped);
            container.Register<ISpaceService, CachedSpaceService>(Lifestyle.Scoped);
            container.Register<SpaceTypeService>(Lifestyle.Scoped);
            container.Register<ISpaceTypeService, CachedSpaceTypeService>(Lifestyle.Scoped);
            container.Register<ClientService>(Lifestyle.Scoped);
            container.Register<IClientService, CachedClientService>(Lifestyle.Scoped);
            container.Register<DealService>(Lifestyle.Scoped);
            container.Register<IDealService, CachedDealService>(Lifestyle.Scoped);
            container.Register<DealTypeService>(Lifestyle.Scoped);
            container.Register<IDealTypeService, CachedDealTypeService>(Lifestyle.Scoped);
            container.Register<DealStageService>(Lifestyle.Scoped);
            container.Register<IDealStageService, CachedDealStageService>(Lifestyle.Scoped);
            container.Register<DealDeadOutcomeService>(Lifestyle.Scoped);
            container.Register<IDealDeadOutcomeService, CachedDealDeadOutcomeService>(Lifestyle.Scoped);
            container.Register<DealDeadReasonService>(Lifestyle.Scoped);
            container.Register<IDealDeadReasonService, CachedDealDeadReasonService>(Lifestyle.Scoped);
            container.Register<DealCommentService>(Lifestyle.Scoped);
            container.Register<IDealCommentService, CachedDealCommentService>(Lifestyle.Scoped);
            container.Register<StackingPlanService>(Lifestyle.Scoped);
            container.Register<IStackingPlanService, CachedStackingPlanService>(Lifestyle.Scoped);
            container.Register<AssetObjectService>(Lifestyle.Scoped);
            container.Register<IAssetObjectService, CachedAssetObjectService>(Lifestyle.Scoped);
            container.Register<FloorService>(Lifestyle.Scoped);
            container.Register<IFloorService, CachedFloorService>(Lifestyle.Scoped);
            container.Register<LocaleService>(Lifestyle.Scoped);
            container.Register<ILocaleService, CachedLocaleService>(Lifestyle.Scoped);
            container.Register<RepresentativeService>(Lifestyle.Scoped);
            container.Register<IRepresentativeService, CachedRepresentativeService>(Lifestyle.Scoped);
            // Like the master contract, funnel, availability, marketplace, settings and statistics
            // registrations below, this interface maps straight to its implementation with no
            // concrete-type registration.
            container.Register<IRegistrationService, RegistrationService>(Lifestyle.Scoped);
            container.Register<IndustryService>(Lifestyle.Scoped);
            container.Register<IIndustryService, CachedIndustryService>(Lifestyle.Scoped);
            container.Register<ContractService>(Lifestyle.Scoped);
            container.Register<IContractService, CachedContractService>(Lifestyle.Scoped);
            container.Register<ContractCommentService>(Lifestyle.Scoped);
            container.Register<IContractCommentService, CachedContractCommentService>(Lifestyle.Scoped);
            container.Register<IMasterContractService, MasterContractService>(Lifestyle.Scoped);
            container.Register<MarketService>(Lifestyle.Scoped);
            container.Register<IMarketService, CachedMarketService>(Lifestyle.Scoped);
            container.Register<RolloverService>(Lifestyle.Scoped);
            container.Register<IRolloverService, CachedRolloverService>(Lifestyle.Scoped);
            container.Register<LandlordService>(Lifestyle.Scoped);
            container.Register<ILandlordService, CachedLandlordService>(Lifestyle.Scoped);
            container.Register<IFunnelService, FunnelService>(Lifestyle.Scoped);
            container.Register<ISpaceAvailabilityService, SpaceAvailabilityService>(Lifestyle.Scoped);

            // Follows the same concrete-plus-cached pattern as the services above.
            container.Register<RenewalStrategyService>(Lifestyle.Scoped);
            container.Register<IRenewalStrategyService, CachedRenewalStrategyService>(Lifestyle.Scoped);

            container.Register<IMarketplaceClientService, MarketplaceClientService>(Lifestyle.Scoped);
            container.Register<ISettingsService, SettingsService>(Lifestyle.Scoped);
            container.Register<IStatisticsService, StatisticsService>(Lifestyle.Scoped);
            // The one service singleton, so a single instance serves every request for the
            // application's lifetime. If it depended on any scoped registration here, it would
            // keep the first scope's instance, and SimpleInjector's diagnostics report that as a
            // lifestyle mismatch.
            container.Register<IChangeTrackingService, ChangeTrackingService>(Lifestyle.Singleton);

            // Mail
            container.Register<EmailSettings>(() =>
            {
                // Runs once, on first resolution or during verification, because the registration
                // is a singleton. Configuration changes are not seen until restart. A missing
                // "email" section gives null and fails on the property reads, and a section of
                // another type throws InvalidCastException.
                var emailConfiguration = (EmailConfigurationSettings)ConfigurationManager.GetSection("email");
                return new EmailSettings
                {
                    ApiKey = emailConfiguration.ApiKey,
                    From = emailConfiguration.From,
                    FromName = emailConfiguration.FromName
                };
            }, Lifestyle.Singleton);
            // Scoped, so each scope gets its own EmailService, while the EmailSettings it may take
            // is always the one singleton built above.
            container.Register<IEmailService, EmailService>(Lifestyle.Scoped);

            // Cached HTTP per request instances
            // Verification runs outside any request, where HttpContext.Current is null and the
            // container refuses a null, so an empty context stands in for it then.
            container.Register(() => container.IsVerifying ? new HttpContext(new HttpRequest(null, "http://localhost/", null), new HttpResponse(null)) : HttpContext.Current, Lifestyle.Scoped);
            // Scoped, so within one request every consumer shares the same IOwinContext.
            container.Register<IOwinContext>(() =>
            {
                // Verification runs with no request, so it gets an OwinContext over an empty
                // environment dictionary instead.
                if (container.IsVerifying)
                {
                    return new OwinContext(new System.Collections.Generic.Dictionary<string, object>());
                }
                // Outside a request HttpContext.Current is null and this call fails. Resolving
                // IOwinContext therefore needs a live request.
                return HttpContext.Current.GetOwinContext();
            }, Lifestyle.Scoped);

            // Authentication
            app.CreatePerOwinContext<IIdentityService>(() => new IdentityService(HttpContext.Current.GetOwinContext()));
        }
    }
}
