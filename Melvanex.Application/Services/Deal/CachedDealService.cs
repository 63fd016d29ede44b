/*
 * Implements IDealService by forwarding every call unchanged to the concrete DealService and
 * returning its task. Nothing is awaited here, so DealService's exceptions reach the caller
 * through that task. Change history, events and blob access all happen in DealService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.Domain.Aggregates.DealAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Deal
{
    public class CachedDealService : IDealService
    {
        /// <summary>
        /// Held as the concrete DealService rather than the interface this class implements.
        /// </summary>
        private readonly DealService _dealService;
        private readonly IAppCacheProvider _cache;

        public CachedDealService(DealService dealService, IAppCacheProvider cache)
        {
            _dealService = dealService;
            _cache = cache;
        }

        /// <summary>
        /// Filters are forwarded in assets, markets, cities order; GetDealsViewingStats below takes
        /// markets first and asset ids last.
        /// </summary>
        public Task<DealsStagesStatsDTO> GetDealStagesStats(int[] assets, int[] markets, string[] cities) => _dealService.GetDealStagesStats(assets, markets, cities);

        public Task<IEnumerable<DealSearchItemDTO>> GetTopDeals(IEnumerable<DealStages> stages) => _dealService.GetTopDeals(stages);

        public Task<IEnumerable<RecentDealItemDTO>> GetRecentDeals() => _dealService.GetRecentDeals();

        public Task<IEnumerable<DealActivitiesStatsItemDTO>> GetActivityStats() => _dealService.GetActivityStats();

        public Task<DealDTO> CreateAsync(CreateDealRequest request) => _dealService.CreateAsync(request);

        public Task<IEnumerable<DealOptionDTO>> UpdateOptions(int dealId, IEnumerable<DealOptionDTO> options) => _dealService.UpdateOptions(dealId, options);

        public Task<DealFullDTO> UpdateAsync(UpdateDealDetailsRequest request) => _dealService.UpdateAsync(request);

        /// <summary>
        /// The option id comes before the deal id here; DealService removes the option only when
        /// both match.
        /// </summary>
        public Task DeleteOption(int optionId, int dealId) => _dealService.DeleteOption(optionId, dealId);

        public Task AddContact(int dealId, int representativeId) => _dealService.AddContact(dealId, representativeId);

        public Task RemoveContact(int dealId, int representativeId) => _dealService.RemoveContact(dealId, representativeId);

        public Task<DealFullDTO> GetFullAsync(int id) => _dealService.GetFullAsync(id);

        public Task<DealSearchResponse> FindByCriteria(DealSearchCriteriaDTO criteria) => _dealService.FindByCriteria(criteria);

        /// <summary>
        /// The attachment must belong to the given deal, otherwise DealService throws
        /// NotFoundException.
        /// </summary>
        public Task<DocumentFile> GetDocument(int dealId, int attachmentId) => _dealService.GetDocument(dealId, attachmentId);

        public Task<DealAttachmentDTO> UploadDocument(int dealId, int documentTypeId, DocumentFile document) => _dealService.UploadDocument(dealId, documentTypeId, document);

        public Task SetStage(int dealId, int dealStageId) => _dealService.SetStage(dealId, dealStageId);

        /// <summary>
        /// DealService records the dead-stage details and then flags the deal as dead, which leaves
        /// it out of the stage, viewing and top-deal queries.
        /// </summary>
        public Task<DealDeadStageInformationDTO> MakeDeadDeal(int dealId, DealDeadStageRequest request) => _dealService.MakeDeadDeal(dealId, request);

        public Task<IEnumerable<DealHistoryDTO>> GetHistoryAsync(int dealId) => _dealService.GetHistoryAsync(dealId);

        /// <summary>
        /// Same filters as GetDealStagesStats, forwarded in markets, cities, asset ids order.
        /// </summary>
        public Task<DealsViewingStatsDTO> GetDealsViewingStats(int[] markets, string[] cities, int[] assetIds) => _dealService.GetDealsViewingStats(markets, cities, assetIds);

        public Task<IEnumerable<UserDTO>> GetDealLeadUsers() => _dealService.GetDealLeadUsers();

        /// <summary>
        /// DealService looks the deal up first, so an unknown id throws NotFoundException.
        /// </summary>
        public Task DeleteAsync(int id) => _dealService.DeleteAsync(id);
    }
}
