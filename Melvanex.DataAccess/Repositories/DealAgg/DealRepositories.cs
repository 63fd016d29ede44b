using Melvanex.Domain.Aggregates.DealAgg;

namespace Melvanex.DataAccess.Repositories.DealAgg
{
    public interface IDealRepository : IRepository<Deal>
    {
    }

    public class DealRepository : Repository<Deal>, IDealRepository
    {
        public DealRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IFullDealRepository
    {
    }

    public class FullDealRepository : Repository<Deal>, IFullDealRepository
    {
        public FullDealRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealStatsRepository
    {
    }

    public class DealStatsRepository : Repository<Deal>, IDealStatsRepository
    {
        public DealStatsRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealMarketRepository : IRepository<DealMarket>
    {
    }

    public class DealMarketRepository : Repository<DealMarket>, IDealMarketRepository
    {
        public DealMarketRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealSpaceTypeRepository : IRepository<DealSpaceType>
    {
    }

    public class DealSpaceTypeRepository : Repository<DealSpaceType>, IDealSpaceTypeRepository
    {
        public DealSpaceTypeRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealRepresentativeRepository : IRepository<DealRepresentative>
    {
    }

    public class DealRepresentativeRepository : Repository<DealRepresentative>, IDealRepresentativeRepository
    {
        public DealRepresentativeRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealOptionRepository : IRepository<DealOption>
    {
    }

    public class DealOptionRepository : Repository<DealOption>, IDealOptionRepository
    {
        public DealOptionRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealOptionObjectRepository : IRepository<DealOptionObject>
    {
    }

    public class DealOptionObjectRepository : Repository<DealOptionObject>, IDealOptionObjectRepository
    {
        public DealOptionObjectRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealOptionSpaceRepository : IRepository<DealOptionSpace>
    {
    }

    public class DealOptionSpaceRepository : Repository<DealOptionSpace>, IDealOptionSpaceRepository
    {
        public DealOptionSpaceRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealAttachmentRepository : IRepository<DealAttachment>
    {
    }

    public class DealAttachmentRepository : Repository<DealAttachment>, IDealAttachmentRepository
    {
        public DealAttachmentRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealCommentRepository : IRepository<DealComment>
    {
    }

    public class DealCommentRepository : Repository<DealComment>, IDealCommentRepository
    {
        public DealCommentRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IDealDeadStageInformationRepository : IRepository<DealDeadStageInformation>
    {
    }

    public class DealDeadStageInformationRepository : Repository<DealDeadStageInformation>, IDealDeadStageInformationRepository
    {
        public DealDeadStageInformationRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
