/*
 * Runs one SQL query over the FullSpace view that gives, for each asset, its space count and its
 * total, occupied and available area and income. The rows can be narrowed by optional asset, city
 * and market lists passed in the criteria object, and archived rows are left out.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.DataAccess.Repositories.AssetAgg;
using Melvanex.Domain.Aggregates.SpaceAgg;

namespace Melvanex.DataAccess.Repositories.SpaceAvailabilityAgg
{
    public interface ISpaceAvailabilityStatsRepository
    {
        Task<IEnumerable<T>> GetStatsAsync<T>(object criteria);
    }

    public class SpaceAvailabilityStatsRepository : Repository<Space>, ISpaceAvailabilityStatsRepository
    {
        public SpaceAvailabilityStatsRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        /// <summary>
        /// TOTAL adds up flag-weighted areas. For example, a 100-area space with IsAvailable 1 and
        /// IsOccupied 0 adds 100 to AvailableArea and 0 to OccupiedArea. Because rows are grouped
        /// by AssetId, AssetCount is 1 in each group with a non-null AssetId.
        /// </summary>
        public Task<IEnumerable<T>> GetStatsAsync<T>(object criteria) => QueryAsync<T>("SELECT AssetId, AssetName, COUNT(DISTINCT AssetId) AS AssetCount, COUNT(*) AS Count, " +
            "TOTAL(Area) AS TotalArea, TOTAL(IsOccupied * Area) AS OccupiedArea, TOTAL(IsAvailable * (1 - IsOccupied) * Area) AS AvailableArea, " +
            "TOTAL(InPlacePrice * Area) AS Income FROM FullSpace" + SqlCriteria.Build(criteria, new[] { "AssetId IN @Assets", "City IN @Cities", "MarketId IN @Markets" }) +
            " AND NOT IsArchived GROUP BY AssetId", criteria);
    }
}
