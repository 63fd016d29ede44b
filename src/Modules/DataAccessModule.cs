/*
 * Registers each data-access repository and the blob storage service agent in the Simple Injector
 * container with a scoped lifestyle. It then registers three of the same repositories a second
 * time as per-request OWIN context objects. Each registration is a factory delegate, so no
 * repository is built here; construction happens at resolve time inside an active scope. Load must
 * run during startup before the container is first used, because Simple Injector rejects new
 * registrations once resolving has begun. The OWIN copies are separate objects from the container
 * ones, so one request can hold two instances of the same repository class.
 */
using System.Configuration;
using SimpleInjector;
using Microsoft.Owin;
using Microsoft.Owin.Security.OAuth;
using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.DataAccess.Repositories.FloorAgg;
using Melvanex.DataAccess.Repositories.LocaleAgg;
using Owin;
using Melvanex.DataAccess.Repositories.BrokerAgg;
using Melvanex.DataAccess.Repositories.ClientAgg;
using Melvanex.DataAccess.Repositories.ContractAgg;
using Melvanex.DataAccess.Repositories.DealAgg;
using Melvanex.DataAccess.Repositories.RepresentativeAgg;
using Melvanex.DataAccess.Repositories.SpaceAgg;
using Melvanex.DataAccess.Repositories.UserAgg;
using Melvanex.DataAccess.ServiceAgents;
using Melvanex.DataAccess.Repositories.AssetObjectAgg;
using Melvanex.DataAccess.Repositories.RoleAgg;
using Melvanex.DataAccess.Repositories.StackingPlanAgg;
using Melvanex.DataAccess.Repositories.AttachmentTypeAgg;
using Melvanex.DataAccess.Repositories.UserInvitationAgg;
using Melvanex.DataAccess.Repositories.UserInvitationHistoryAgg;
using Melvanex.DataAccess.Repositories.ContractCommentAgg;
using Melvanex.DataAccess.Repositories.IndustryAgg;
using Melvanex.DataAccess.Repositories.MarketAgg;
using Melvanex.DataAccess.Repositories.JournalAgg;
using Melvanex.DataAccess.Repositories.RolloverAgg;
using Melvanex.DataAccess.Repositories.LandlordAgg;
using Melvanex.DataAccess.Repositories.SpecialSymbolAgg;
using Melvanex.DataAccess.Repositories.ExportDataAgg;
using Melvanex.DataAccess.Repositories.FunnelAgg;
using Melvanex.DataAccess.Repositories.SpaceAvailabilityAgg;
using Melvanex.DataAccess.Repositories.MasterContractAgg;
using Melvanex.DataAccess.Repositories.ExecutedDealAgg;
using Melvanex.DataAccess.Repositories.MarketplaceAgg;
using Melvanex.DataAccess.Repositories.StatisticsAgg;

namespace Melvanex.API.Modules
{
    /// <summary>
    /// Holds no fields; its single static method works only on the container and app builder it is
    /// given.
    /// </summary>
    public class DataAccessModule
    {
        /// <summary>
        /// Calling this twice on the same container throws, because Simple Injector by default
        /// refuses a second registration for a service type that is already registered.
        /// </summary>
        public static void Load(Container container, IAppBuilder app)
        {
            // Scoped means one instance per active Simple Injector scope: two resolves of
            // IUserRepository in the same scope return the same object, and resolving with no
            // active scope fails. Every repository here receives the same literal
            // "DefaultConnection", so changing it means editing each line.
            container.Register<IUserRepository>(() => new UserRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IBrokerRepository>(() => new BrokerRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IRoleRepository>(() => new RoleRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IRoleLocaleRepository>(() => new RoleLocaleRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IAssetRepository>(() => new AssetRepository("DefaultConnection"), Lifestyle.Scoped);
            // The agent receives the value read from the configuration file, not a literal. The
            // lookup sits inside the delegate, so it runs on each resolve rather than at startup.
            // If the "StorageConnectionString" entry is missing, the indexer returns null and the
            // .ConnectionString access throws at resolve time.
            container.Register<IAzureBlobStorageServiceAgent>(() => new AzureBlobStorageServiceAgent(ConfigurationManager.ConnectionStrings["StorageConnectionString"].ConnectionString), Lifestyle.Scoped);

            // The order of registrations within Load does not matter to Simple Injector, since
            // dependencies are looked up only when a service is requested.
            container.Register<IFullSpaceRepository>(() => new FullSpaceRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<ISpaceTypeLocaleRepository>(() => new SpaceTypeLocaleRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<ISpaceRepository>(() => new SpaceRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IClientRepository>(() => new ClientRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IFloorsRepository>(() => new FloorsRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IRepresentativeRepository>(() => new RepresentativeRepository("DefaultConnection"), Lifestyle.Scoped);

            // Because each registration uses a delegate, Simple Injector cannot see a repository's
            // constructor parameters. If a repository class gains a new dependency, its delegate
            // here must be changed by hand to supply it.
            container.Register<IDealRepository>(() => new DealRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealTypeLocaleRepository>(() => new DealTypeLocaleRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealStageLocaleRepository>(() => new DealStageLocaleRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealMarketRepository>(() => new DealMarketRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealSpaceTypeRepository>(() => new DealSpaceTypeRepository("DefaultConnection"), Lifestyle.Scoped);
			container.Register<IDealRepresentativeRepository>(() => new DealRepresentativeRepository("DefaultConnection"), Lifestyle.Scoped);
			container.Register<IFullDealRepository>(() => new FullDealRepository("DefaultConnection"), Lifestyle.Scoped);

			container.Register<IContractRepository>(() => new ContractRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IMasterContractRepository>(() => new MasterContractRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IMasterContractAttachmentRepository>(() => new MasterContractAttachmentRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IAttachmentTypeRepository>(() => new AttachmentTypeRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IAttachmentTypeLocaleRepository>(() => new AttachmentTypeLocaleRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IAssetObjectRepository>(() => new AssetObjectRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IStackingPlanRepository>(() => new StackingPlanRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<ILocaleRepository>(() => new LocaleRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<ILocalizedLocaleRepository>(() => new LocalizedLocaleRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IUserInvitationRepository>(() => new UserInvitationRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IUserInvitationHistoryRepository>(() => new UserInvitationHistoryRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IAssetStatisticsRepository>(() => new AssetStatisticsRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IContractCommentRepository>(() => new ContractCommentRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IIndustryLocaleRepository>(() => new IndustryLocaleRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IMarketRepository>(() => new MarketRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IDealOptionRepository>(() => new DealOptionRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealOptionObjectRepository>(() => new DealOptionObjectRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealOptionSpaceRepository>(() => new DealOptionSpaceRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealAttachmentRepository>(() => new DealAttachmentRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealCommentRepository>(() => new DealCommentRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IDealDeadStageOutcomeLocaleRepository>(() => new DealDeadStageOutcomeLocaleRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealDeadStageReasonLocaleRepository>(() => new DealDeadStageReasonLocaleRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IDealDeadStageInformationRepository>(() => new DealDeadStageInformationRepository("DefaultConnection"), Lifestyle.Scoped);

            // Delegate registrations are still run during container verification, so a constructor
            // that fails here surfaces at verification time rather than on the first request.
            container.Register<IChangeRepository>(() => new ChangeRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IMultiChangeRepository>(() => new MultiChangeRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IRolloverRepository>(() => new RolloverRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<ILandlordRepository>(() => new LandlordRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IAssetLandlordRepository>(() => new AssetLandlordRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IExportDataRepository>(() => new ExportDataRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IFunnelRepository>(() => new FunnelRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<ISpaceAvailabilityStatsRepository>(() => new SpaceAvailabilityStatsRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IRenewalStrategyLocaleRepository>(() => new RenewalStrategyLocaleRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IMarketplaceClientRepository>(() => new MarketplaceClientRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IDealStatsRepository>(() => new DealStatsRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IExecutedMasterContractRepository>(() => new ExecutedMasterContractRepository("DefaultConnection"), Lifestyle.Scoped);
            container.Register<IExecutedContractRepository>(() => new ExecutedContractRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<ISpecialSymbolRepository>(() => new SpecialSymbolRepository("DefaultConnection"), Lifestyle.Scoped);

            container.Register<IStatisticsRepository>(() => new StatisticsRepository("DefaultConnection"), Lifestyle.Scoped);

#pragma warning disable 618
            app.CreatePerOwinContext<IUserRepository>(() => new UserRepository("DefaultConnection"));
            app.CreatePerOwinContext<IRoleRepository>(() => new RoleRepository("DefaultConnection"));
            app.CreatePerOwinContext<IBrokerRepository>(() => new BrokerRepository("DefaultConnection"));
#pragma warning restore 618
        }
    }
}
