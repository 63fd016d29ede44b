using System;
using System.IO;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.MarketplaceAgg;
using Melvanex.Application.DTO.SpaceAgg;

namespace Melvanex.Application.Services.ExportData
{
    public class ExportDataService : IExportDataService
    {
        public Task<Stream> ExportActiveDealData(DealSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<Stream> ExportExecutedDealData(DealSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<Stream> ExportDeadDealData(DealSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<Stream> ExportAllUnitsData(SpaceSearchCriteriaRequest criteria) => throw new NotImplementedException();

        public Task<Stream> ExportAvailabilitiesData(SpaceSearchCriteriaRequest criteria) => throw new NotImplementedException();

        public Task<Stream> ExportUnavailabilitiesData(SpaceSearchCriteriaRequest criteria) => throw new NotImplementedException();

        public Task<Stream> ExportInPlaceContractsData(ContractSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<Stream> ExportInComingContractsData(ContractSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<Stream> ExportExpiredContractsData(ContractSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<Stream> ExportArchivedContractsData(ContractSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<Stream> ExportMarkertplaceActiveClientsData(MarketplaceClientSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<Stream> ExportMarkertplacePastClientsData(MarketplaceClientSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<Stream> ExportMarkertplaceAllClientsData(MarketplaceClientSearchCriteriaDTO criteria) => throw new NotImplementedException();
    }
}
