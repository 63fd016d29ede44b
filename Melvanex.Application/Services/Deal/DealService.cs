using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.UserAgg;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.Domain.Aggregates.DealAgg;

namespace Melvanex.Application.Services.Deal
{
    public class DealService : IDealService
    {
        public Task<DealsStagesStatsDTO> GetDealStagesStats(int[] assets, int[] markets, string[] cities) => throw new NotImplementedException();

        public Task<IEnumerable<DealSearchItemDTO>> GetTopDeals(IEnumerable<DealStages> stages) => throw new NotImplementedException();

        public Task<IEnumerable<RecentDealItemDTO>> GetRecentDeals() => throw new NotImplementedException();

        public Task<IEnumerable<DealActivitiesStatsItemDTO>> GetActivityStats() => throw new NotImplementedException();

        public Task<DealDTO> CreateAsync(CreateDealRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<DealOptionDTO>> UpdateOptions(int dealId, IEnumerable<DealOptionDTO> options) => throw new NotImplementedException();

        public Task<DealFullDTO> UpdateAsync(UpdateDealDetailsRequest request) => throw new NotImplementedException();

        public Task DeleteOption(int optionId, int dealId) => throw new NotImplementedException();

        public Task AddContact(int dealId, int representativeId) => throw new NotImplementedException();

        public Task RemoveContact(int dealId, int representativeId) => throw new NotImplementedException();

        public Task<DealFullDTO> GetFullAsync(int id) => throw new NotImplementedException();

        public Task<DealSearchResponse> FindByCriteria(DealSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<DocumentFile> GetDocument(int dealId, int attachmentId) => throw new NotImplementedException();

        public Task<DealAttachmentDTO> UploadDocument(int dealId, int documentTypeId, DocumentFile document) => throw new NotImplementedException();

        public Task SetStage(int dealId, int dealStageId) => throw new NotImplementedException();

        public Task<DealDeadStageInformationDTO> MakeDeadDeal(int dealId, DealDeadStageRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<DealHistoryDTO>> GetHistoryAsync(int dealId) => throw new NotImplementedException();

        public Task<DealsViewingStatsDTO> GetDealsViewingStats(int[] markets, string[] cities, int[] assetIds) => throw new NotImplementedException();

        public Task<IEnumerable<UserDTO>> GetDealLeadUsers() => throw new NotImplementedException();

        public Task DeleteAsync(int id) => throw new NotImplementedException();
    }
}
