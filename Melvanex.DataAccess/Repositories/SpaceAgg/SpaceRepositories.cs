/*
 * Covers spaces with plain CRUD and space-type names per locale. FullSpaceRepository lists and
 * summarises the FullSpace view, using shared filter clauses that SqlCriteria.Build selects with
 * the criteria object. It also checks whether an asset, or one of its spaces, still has active
 * contracts or open deals.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.Domain.Aggregates.SpaceAgg;

namespace Melvanex.DataAccess.Repositories.SpaceAgg
{
    public interface ISpaceRepository : IRepository<Space>
    {
    }

    public class SpaceRepository : Repository<Space>, ISpaceRepository
    {
        public SpaceRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    /// <summary>
    /// Reads of the FullSpace view filtered by a criteria object (GetStatsAsync fills the aggregates T has).
    /// </summary>
    public interface IFullSpaceRepository
    {
        Task<IEnumerable<T>> FindAsync<T>(object criteria);
        Task<T> GetStatsAsync<T>(object criteria);
        Task<T> GetArchiveBlockersAsync<T>(int assetId, int? spaceId);
    }

    public class FullSpaceRepository : Repository<Space>, IFullSpaceRepository
    {
        /// <summary>
        /// The Availability clause relies on AND binding tighter than OR. A value of 0 keeps all
        /// spaces, 3 keeps unavailable ones, 1 keeps available ones, and 2 keeps available but
        /// unoccupied ones; with 2 only the last branch can be true.
        /// </summary>
        private static readonly string[] Filters =
        {
            "Id = @Id", "AssetId IN @AssetIds", "AssetObjectId IN @Towers", "SpaceTypeId IN @OfficeTypes", "City IN @Cities", "MarketId IN @Markets",
            "MarketId IN @MarketIds", "Area >= @AreaFrom", "Area <= @AreaTo", "AskingPrice >= @AskingPriceFrom", "AskingPrice <= @AskingPriceTo",
            "InPlacePrice >= @InPlacePriceFrom", "InPlacePrice <= @InPlacePriceTo", "ContractEndDate >= @ContractExpirationDateFrom",
            "ContractEndDate <= @ContractExpirationDateTo", "FloorNumber >= @FloorFrom", "FloorNumber <= @FloorTo", "IsArchived = @Status",
            "(@Availability = 0 OR @Availability = 3 AND NOT IsAvailable OR @Availability IN (1, 2) AND IsAvailable AND (@Availability = 1 OR NOT IsOccupied))"
        };

        public FullSpaceRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<T>> FindAsync<T>(object criteria) => QueryAsync<T>("SELECT * FROM FullSpace" + SqlCriteria.Build(criteria, Filters,
            "Name", "Area", "AskingPrice", "InPlacePrice", "ContractEndDate", "FloorNumber", "AssetName", "AssetObjectName"), criteria);

        /// <summary>
        /// The flags are multiplied as 0 or 1, so an available, unoccupied space of area 100 adds
        /// 100 to AvailableArea and 0 to OccupiedArea. Income is InPlacePrice times Area. MIN and
        /// MAX are NULL when nothing matches.
        /// </summary>
        public Task<T> GetStatsAsync<T>(object criteria) => QueryFirstOrDefaultAsync<T>(
            "SELECT COUNT(DISTINCT AssetId) AS AssetCount, COUNT(*) AS Count, TOTAL(Area) AS TotalArea, TOTAL(IsOccupied * Area) AS OccupiedArea, " +
            "TOTAL(IsAvailable * (1 - IsOccupied) * Area) AS AvailableArea, TOTAL(InPlacePrice * Area) AS Income, MIN(Area) AS MinArea, MAX(Area) AS MaxArea, " +
            "MIN(AskingPrice) AS MinAskingPrice, MAX(AskingPrice) AS MaxAskingPrice, MIN(FloorNumber) AS MinFloor, MAX(FloorNumber) AS MaxFloor FROM FullSpace" +
            SqlCriteria.Build(criteria, Filters), criteria);

        /// <summary>
        /// ActiveContracts counts unexpired contracts under non-archived master contracts on the
        /// asset's spaces. OpenDeals counts distinct deals that are not dead and not at stage 6 and
        /// have an option on the asset. With spaceId NULL both counts cover the whole asset, and
        /// the IS test also keeps options with no space row; with a spaceId, only that space
        /// counts.
        /// </summary>
        public Task<T> GetArchiveBlockersAsync<T>(int assetId, int? spaceId) => QueryFirstOrDefaultAsync<T>(
            "SELECT (SELECT COUNT(*) FROM Contract c JOIN MasterContract m ON m.Id = c.MasterContractId JOIN Space s ON s.Id = c.SpaceId " +
            "WHERE NOT m.IsArchived AND c.EndDate >= datetime('now') AND s.AssetId = @assetId AND IFNULL(@spaceId, s.Id) = s.Id) AS ActiveContracts, " +
            "(SELECT COUNT(DISTINCT d.Id) FROM Deal d JOIN DealOption o ON o.DealId = d.Id LEFT JOIN DealOptionSpace os ON os.DealOptionId = o.Id " +
            "WHERE NOT d.IsDead AND d.DealStageId <> 6 AND o.AssetId = @assetId AND IFNULL(@spaceId, os.SpaceId) IS os.SpaceId) AS OpenDeals",
            new { assetId, spaceId });
    }

    public interface ISpaceTypeLocaleRepository : IRepository<SpaceTypeLocale>, ILocalizedRepository
    {
    }

    /// <summary>
    /// GetByLocaleAsync reads SpaceTypeId AS Id and Name from SpaceTypeLocale.
    /// </summary>
    public class SpaceTypeLocaleRepository : LocalizedRepository<SpaceTypeLocale>, ISpaceTypeLocaleRepository
    {
        public SpaceTypeLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
