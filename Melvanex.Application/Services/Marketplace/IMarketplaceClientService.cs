/*
 * Contract for listing marketplace clients by search criteria as active, past or all, and for
 * loading one client in full with its contracts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.MarketplaceAgg;

namespace Melvanex.Application.Services.Marketplace
{
    public interface IMarketplaceClientService
    {
        Task<IEnumerable<MarketplaceClientDTO>> GetMarketplaceActiveClients(MarketplaceClientSearchCriteriaDTO criteria);
        Task<IEnumerable<MarketplaceClientDTO>> GetMarketplacePastClients(MarketplaceClientSearchCriteriaDTO criteria);
        Task<IEnumerable<MarketplaceClientDTO>> GetMarketplaceAllClients(MarketplaceClientSearchCriteriaDTO criteria);
        Task<FullMarketplaceClientDTO> GetMarketplaceClientById(int clientId);
    }
}
