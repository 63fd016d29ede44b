using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.MarketplaceAgg;

namespace Melvanex.Application.Services.Marketplace
{
    public class MarketplaceClientService : IMarketplaceClientService
    {
        public Task<IEnumerable<MarketplaceClientDTO>> GetMarketplaceActiveClients(MarketplaceClientSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<IEnumerable<MarketplaceClientDTO>> GetMarketplacePastClients(MarketplaceClientSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<IEnumerable<MarketplaceClientDTO>> GetMarketplaceAllClients(MarketplaceClientSearchCriteriaDTO criteria) => throw new NotImplementedException();

        public Task<FullMarketplaceClientDTO> GetMarketplaceClientById(int clientId) => throw new NotImplementedException();
    }
}
