/*
 * Declares the deal operations that callers depend on: dashboard statistics filtered by asset,
 * market and city, creation and update, option and contact edits, attachments, stage changes and
 * the dead-deal flow, history, and deletion. ExportDataService depends on this interface only
 * through FindByCriteria. For that call it overwrites the criteria's IsDead and Stages and keeps
 * only the response's Items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.Domain.Aggregates.DealAgg;

namespace Melvanex.Application.Services.Deal
{
    public interface IDealService
    {
        Task<DealsStagesStatsDTO> GetDealStagesStats(int[] assets, int[] markets, string[] cities);
        Task<IEnumerable<DealSearchItemDTO>> GetTopDeals(IEnumerable<DealStages> stages);
        Task<IEnumerable<RecentDealItemDTO>> GetRecentDeals();
        Task<IEnumerable<DealActivitiesStatsItemDTO>> GetActivityStats();
        Task<DealDTO> CreateAsync(CreateDealRequest request);
        Task<IEnumerable<DealOptionDTO>> UpdateOptions(int dealId, IEnumerable<DealOptionDTO> options);
        Task<DealFullDTO> UpdateAsync(UpdateDealDetailsRequest request);
        Task DeleteOption(int optionId, int dealId);
        Task AddContact(int dealId, int representativeId);
        Task RemoveContact(int dealId, int representativeId);
        Task<DealFullDTO> GetFullAsync(int id);
        /// <summary>
        /// ExportDataService fills IsDead and Stages on the criteria before calling this. It reads
        /// only the Items of the returned response.
        /// </summary>
        Task<DealSearchResponse> FindByCriteria(DealSearchCriteriaDTO criteria);
        Task<DocumentFile> GetDocument(int dealId, int attachmentId);
        Task<DealAttachmentDTO> UploadDocument(int dealId, int documentTypeId, DocumentFile document);
        Task SetStage(int dealId, int dealStageId);
        /// <summary>
        /// Takes the deal id separately from the request and returns a DTO describing the
        /// dead-stage information.
        /// </summary>
        Task<DealDeadStageInformationDTO> MakeDeadDeal(int dealId, DealDeadStageRequest request);
        Task<IEnumerable<DealHistoryDTO>> GetHistoryAsync(int dealId);
        Task<DealsViewingStatsDTO> GetDealsViewingStats(int[] markets, string[] cities, int[] assetIds);
        Task<IEnumerable<UserDTO>> GetDealLeadUsers();
        Task DeleteAsync(int id);
    }
}
