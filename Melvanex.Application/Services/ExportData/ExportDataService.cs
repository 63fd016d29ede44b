/*
 * Each export picks the search service for its record kind and fixes one filter on the caller's
 * criteria. For deals that filter is the dead flag and stages, for units the availability, and for
 * contracts the status. The export then runs the search and passes only the result's Items to
 * IExportDataEngine with a fixed name. Client exports skip the filter step and export whatever the
 * marketplace client service returns. The criteria objects are changed in place, so a caller that
 * reuses one sees the filter values set here.
 */
using System.IO;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.MarketplaceAgg;
using Melvanex.Application.DTO.SpaceAgg;
using Melvanex.Application.Services.Contract;
using Melvanex.Application.Services.Deal;
using Melvanex.Application.Services.Marketplace;
using Melvanex.Application.Services.Space;
using Melvanex.Infrastructure.Export;

namespace Melvanex.Application.Services.ExportData
{
    /// <summary>
    /// Exports to .xlsx the records that the matching search selects, unpaged.
    /// </summary>
    public class ExportDataService : IExportDataService
    {
        /// <summary>
        /// The engine turns a record collection and a name into the returned stream; the four
        /// search services supply the records.
        /// </summary>
        private readonly IExportDataEngine _engine;
        private readonly IDealService _deals;
        private readonly ISpaceService _spaces;
        private readonly IContractService _contracts;
        private readonly IMarketplaceClientService _clients;

        public ExportDataService(IExportDataEngine engine, IDealService deals, ISpaceService spaces, IContractService contracts, IMarketplaceClientService clients)
        {
            _engine = engine;
            _deals = deals;
            _spaces = spaces;
            _contracts = contracts;
            _clients = clients;
        }

        public Task<Stream> ExportActiveDealData(DealSearchCriteriaDTO criteria) =>
            DealsAsync(criteria, false, DealStagesDTO.New, DealStagesDTO.Viewing, DealStagesDTO.Proposal, DealStagesDTO.Negotiation, DealStagesDTO.LOI);

        public Task<Stream> ExportExecutedDealData(DealSearchCriteriaDTO criteria) => DealsAsync(criteria, false, DealStagesDTO.Executed);

        /// <summary>
        /// No stages are passed, so Stages is set to an empty array and only the IsDead flag of
        /// true marks the request.
        /// </summary>
        public Task<Stream> ExportDeadDealData(DealSearchCriteriaDTO criteria) => DealsAsync(criteria, true);

        /// <summary>
        /// These three unit exports differ only in the availability value written onto the
        /// criteria.
        /// </summary>
        public Task<Stream> ExportAllUnitsData(SpaceSearchCriteriaRequest criteria) => UnitsAsync(criteria, SpaceSearchAvailabilities.All);

        public Task<Stream> ExportAvailabilitiesData(SpaceSearchCriteriaRequest criteria) => UnitsAsync(criteria, SpaceSearchAvailabilities.Available);

        public Task<Stream> ExportUnavailabilitiesData(SpaceSearchCriteriaRequest criteria) => UnitsAsync(criteria, SpaceSearchAvailabilities.Unavailable);

        /// <summary>
        /// These four contract exports differ only in the status value written onto the criteria.
        /// </summary>
        public Task<Stream> ExportInPlaceContractsData(ContractSearchCriteriaDTO criteria) => ContractsAsync(criteria, ContractSearchStatus.InPlace);

        public Task<Stream> ExportInComingContractsData(ContractSearchCriteriaDTO criteria) => ContractsAsync(criteria, ContractSearchStatus.Incoming);

        public Task<Stream> ExportExpiredContractsData(ContractSearchCriteriaDTO criteria) => ContractsAsync(criteria, ContractSearchStatus.Expired);

        public Task<Stream> ExportArchivedContractsData(ContractSearchCriteriaDTO criteria) => ContractsAsync(criteria, ContractSearchStatus.Archived);

        /// <summary>
        /// Each client export calls a different marketplace method and exports its result under the
        /// name "Clients".
        /// </summary>
        public async Task<Stream> ExportMarkertplaceActiveClientsData(MarketplaceClientSearchCriteriaDTO criteria) =>
            _engine.Export(await _clients.GetMarketplaceActiveClients(criteria), "Clients");

        public async Task<Stream> ExportMarkertplacePastClientsData(MarketplaceClientSearchCriteriaDTO criteria) =>
            _engine.Export(await _clients.GetMarketplacePastClients(criteria), "Clients");

        public async Task<Stream> ExportMarkertplaceAllClientsData(MarketplaceClientSearchCriteriaDTO criteria) =>
            _engine.Export(await _clients.GetMarketplaceAllClients(criteria), "Clients");

        private async Task<Stream> DealsAsync(DealSearchCriteriaDTO criteria, bool isDead, params DealStagesDTO[] stages)
        {
            // Overwrites whatever IsDead and Stages the caller sent, so the export method alone
            // decides which deals are included.
            criteria.IsDead = isDead;
            criteria.Stages = stages;
            // Only Items are exported; any other fields of the search response are dropped.
            return _engine.Export((await _deals.FindByCriteria(criteria)).Items, "Deals");
        }

        private async Task<Stream> UnitsAsync(SpaceSearchCriteriaRequest criteria, SpaceSearchAvailabilities availability)
        {
            // Overwrites the caller's availability before searching.
            criteria.Availability = availability;
            return _engine.Export((await _spaces.FindByCriteriaAsync(criteria)).Items, "Units");
        }

        private async Task<Stream> ContractsAsync(ContractSearchCriteriaDTO criteria, ContractSearchStatus status)
        {
            // Overwrites the caller's status before searching.
            criteria.Status = status;
            return _engine.Export((await _contracts.FindByCriteriaAsync(criteria)).Items, "Contracts");
        }
    }
}
