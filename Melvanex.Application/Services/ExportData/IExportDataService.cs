/*
 * Contract for producing export streams from search criteria. There are three deal views, three
 * unit views, four contract views and three marketplace client views.
 */
using System.IO;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.MarketplaceAgg;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.Services.ExportData
{
    public interface IExportDataService
    {
        /// <summary>
        /// Deals are split by the stages and dead flag that the implementation sets on the
        /// criteria.
        /// </summary>
        Task<Stream> ExportActiveDealData(DealSearchCriteriaDTO criteria);
        Task<Stream> ExportExecutedDealData(DealSearchCriteriaDTO criteria);
        Task<Stream> ExportDeadDealData(DealSearchCriteriaDTO criteria);
        /// <summary>
        /// Units are split by availability: all, available or unavailable.
        /// </summary>
        Task<Stream> ExportAllUnitsData(SpaceSearchCriteriaRequest criteria);
        Task<Stream> ExportAvailabilitiesData(SpaceSearchCriteriaRequest criteria);
        Task<Stream> ExportUnavailabilitiesData(SpaceSearchCriteriaRequest criteria);
        /// <summary>
        /// Contracts are split by status: in place, incoming, expired or archived.
        /// </summary>
        Task<Stream> ExportInPlaceContractsData(ContractSearchCriteriaDTO criteria);
        Task<Stream> ExportInComingContractsData(ContractSearchCriteriaDTO criteria);
        Task<Stream> ExportExpiredContractsData(ContractSearchCriteriaDTO criteria);
        Task<Stream> ExportArchivedContractsData(ContractSearchCriteriaDTO criteria);
        /// <summary>
        /// Marketplace clients are split into active, past and all.
        /// </summary>
        Task<Stream> ExportMarkertplaceActiveClientsData(MarketplaceClientSearchCriteriaDTO criteria);
        Task<Stream> ExportMarkertplacePastClientsData(MarketplaceClientSearchCriteriaDTO criteria);
        Task<Stream> ExportMarkertplaceAllClientsData(MarketplaceClientSearchCriteriaDTO criteria);
    }
}
