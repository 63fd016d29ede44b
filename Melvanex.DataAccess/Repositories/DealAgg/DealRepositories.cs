/*
 * Reads and writes deals and their child rows. DealRepository builds its list, count and chart
 * queries on one derived table of deals joined to their client. That table is narrowed by shared
 * filter clauses, chosen by SqlCriteria.Build from the criteria object, which also binds the
 * parameters. The generic row methods take table and column names from the type and the key object
 * passed in. The stage-count join uses a comparison fixed at construction, which FunnelRepository
 * changes. The other repositories give base CRUD for one table each.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DapperExtensions;
using Melvanex.DataAccess.Extensions;
using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.Domain.Aggregates.DealAgg;
using Melvanex.Domain.Aggregates.UserAgg;

namespace Melvanex.DataAccess.Repositories.DealAgg
{
    /// <summary>
    /// Deals and their rows (GetByAsync and RemoveAsync: those whose columns equal the properties of keys).
    /// </summary>
    public interface IDealRepository : IRepository<Deal>
    {
        Task<IEnumerable<T>> GetByAsync<T>(object keys) where T : class;
        Task<int> AddAsync<T>(T row) where T : class;
        Task<int> RemoveAsync<T>(object keys);
        Task<IEnumerable<T>> FindAsync<T>(object criteria);
        Task<int> CountAsync(object criteria);
        Task<IEnumerable<User>> GetLeadUsersAsync();
        Task<IEnumerable<T>> CountByStageAsync<T>(object criteria);
        Task<T> GetViewingStatsAsync<T>(object criteria);
        Task<IEnumerable<T>> GetActivityAsync<T>();
    }

    public class DealRepository : Repository<Deal>, IDealRepository
    {
        /// <summary>
        /// This is an inner join, so a deal whose ClientId has no Client row drops out of every
        /// list, count and statistic. The added Name and IndustryId let filters and column lists
        /// refer to the client.
        /// </summary>
        private const string From = " FROM (SELECT d.*, c.Name, c.IndustryId FROM Deal d JOIN Client c ON c.Id = d.ClientId)";

        /// <summary>
        /// Clauses on the option, market and space-type tables test Id through subqueries, so a
        /// deal that matches through several rows is still returned once.
        /// </summary>
        private static readonly string[] Filters =
        {
            "Id = @Id", "DealStageId IN @Stages", "AreaFrom >= @AreaFrom", "AreaTo <= @AreaTo", "IndustryId IN @Industries", "LeadUserId IN @LeadUsers",
            "DealTypeId IN @DealTypes", "IsDead = @IsDead", "Id IN (SELECT DealId FROM DealOption WHERE AssetId IN @AssetIds)",
            "Id IN (SELECT DealId FROM DealOption JOIN Asset a ON a.Id = AssetId WHERE City IN @Cities)",
            "Id IN (SELECT DealId FROM DealMarket WHERE MarketId IN @Markets)", "Id IN (SELECT DealId FROM DealSpaceType WHERE SpaceTypeId IN @SpaceTypes)"
        };

        /// <summary>
        /// The SQL operator placed between d.DealStageId and s.Id in CountByStageAsync. It is
        /// spliced into the query text as given, so it must be a valid SQLite comparison.
        /// </summary>
        private readonly string _comparison;

        public DealRepository(string connectionStringName, string comparison = "=") : base(connectionStringName)
        {
            _comparison = comparison;
        }

        /// <summary>
        /// Uses the same key-to-condition rule as Where, applied to T's mapped table; for example,
        /// GetByAsync&lt;DealMarket&gt;(new { DealId = 7 }) returns the market rows of deal 7.
        /// </summary>
        public Task<IEnumerable<T>> GetByAsync<T>(object keys) where T : class => RunAsync(c => c.GetWhereAsync<T>(Where(keys), keys));

        public Task<int> AddAsync<T>(T row) where T : class => RunAsync(c => c.InsertAsync(row));

        /// <summary>
        /// The table name is T's class name, and every property of keys must be a column of that
        /// table. The result is the number of rows deleted.
        /// </summary>
        public Task<int> RemoveAsync<T>(object keys) => ExecuteAsync($"DELETE FROM {typeof(T).Name} WHERE {Where(keys)}", keys);

        /// <summary>
        /// Each row carries the deal's columns plus the client's Name and IndustryId taken from
        /// From.
        /// </summary>
        public Task<IEnumerable<T>> FindAsync<T>(object criteria) => QueryAsync<T>("SELECT *" + From +
            SqlCriteria.Build(criteria, Filters, "Name", "CreatedDate", "UpdatedDate", "AreaFrom", "AreaTo", "DealStageId"), criteria);

        /// <summary>
        /// Uses the same From and Filters as FindAsync but no column list. COUNT(*) yields 0, not
        /// null, when nothing matches.
        /// </summary>
        public Task<int> CountAsync(object criteria) => QueryFirstOrDefaultAsync<int>("SELECT COUNT(*)" + From + SqlCriteria.Build(criteria, Filters), criteria);

        /// <summary>
        /// Returns each user who leads at least one deal exactly once; a deal with a NULL
        /// LeadUserId adds nobody.
        /// </summary>
        public Task<IEnumerable<User>> GetLeadUsersAsync() => QueryAsync<User>("SELECT * FROM [User] WHERE Id IN (SELECT LeadUserId FROM Deal)");

        /// <summary>
        /// The LEFT JOIN keeps every stage, and COUNT(d.Id) gives 0 where no deal joined. Take
        /// stages 1 to 3 with deals at stages 1, 3 and 3: "=" yields 1:1, 2:0, 3:2, while "&gt;="
        /// yields 1:3, 2:2, 3:2.
        /// </summary>
        public Task<IEnumerable<T>> CountByStageAsync<T>(object criteria) => QueryAsync<T>("SELECT s.Id AS Stage, COUNT(d.Id) AS Count FROM DealStage s " +
            $"LEFT JOIN (SELECT *{From}{SqlCriteria.Build(criteria, Filters)}) d ON d.DealStageId {_comparison} s.Id GROUP BY s.Id", criteria);

        /// <summary>
        /// Counts the viewing-dated options of matching deals, and separately the ones later than
        /// the current UTC time. Each comparison gives 1 or 0, so SUM counts them; SUM is NULL when
        /// no option qualifies.
        /// </summary>
        public Task<T> GetViewingStatsAsync<T>(object criteria) => QueryFirstOrDefaultAsync<T>("SELECT COUNT(*) AS Viewings, SUM(datetime(ViewingDate) > datetime('now')) AS Upcoming " +
            $"FROM DealOption WHERE ViewingDate IS NOT NULL AND DealId IN (SELECT Id{From}{SqlCriteria.Build(criteria, Filters)})", criteria);

        /// <summary>
        /// Merges deal creation dates and the journal's deal change dates into one column. It keeps
        /// those from 30 days before today (UTC) onward and counts them per calendar day. A day
        /// with no events has no row at all, not a zero.
        /// </summary>
        public Task<IEnumerable<T>> GetActivityAsync<T>() => QueryAsync<T>("SELECT date(At) AS Date, COUNT(*) AS Count FROM (SELECT CreatedDate AS At FROM Deal " +
            "UNION ALL SELECT ChangeDate FROM MultiChange WHERE EntityName = 'Deal') " +
            "WHERE At >= date('now', '-30 days') GROUP BY 1 ORDER BY 1");

        private static string Where(object keys) => string.Join(" AND ", keys.GetType().GetProperties().Select(p => $"{p.Name} = @{p.Name}"));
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
