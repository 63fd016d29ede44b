/*
 * Passes marketplace client queries straight to the repository and picks active, past or all
 * through the second FindAsync argument: true, false or null. Loading a single client reuses the
 * same query with a key object, then attaches that client's contracts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ContractAgg;
using Melvanex.Application.DTO.MarketplaceAgg;
using Melvanex.Application.Exceptions;
using Melvanex.DataAccess.Repositories.MarketplaceAgg;

namespace Melvanex.Application.Services.Marketplace
{
    public class MarketplaceClientService : IMarketplaceClientService
    {
        private readonly IMarketplaceClientRepository _clients;

        public MarketplaceClientService(IMarketplaceClientRepository clients)
        {
            _clients = clients;
        }

        public Task<IEnumerable<MarketplaceClientDTO>> GetMarketplaceActiveClients(MarketplaceClientSearchCriteriaDTO criteria) => _clients.FindAsync<MarketplaceClientDTO>(criteria, true);

        public Task<IEnumerable<MarketplaceClientDTO>> GetMarketplacePastClients(MarketplaceClientSearchCriteriaDTO criteria) => _clients.FindAsync<MarketplaceClientDTO>(criteria, false);

        public Task<IEnumerable<MarketplaceClientDTO>> GetMarketplaceAllClients(MarketplaceClientSearchCriteriaDTO criteria) => _clients.FindAsync<MarketplaceClientDTO>(criteria, null);

        public async Task<FullMarketplaceClientDTO> GetMarketplaceClientById(int clientId)
        {
            // The same anonymous object is the criteria for the client query and the key for the
            // contracts query, so both filter on one ClientId.
            var keys = new { ClientId = clientId };
            // No matching row raises NotFoundException; if several rows come back, only the first
            // is used.
            var client = (await _clients.FindAsync<FullMarketplaceClientDTO>(keys, null)).FirstOrDefault() ?? throw new NotFoundException($"Client {clientId} not found");
            client.Contracts = await _clients.FindAsync<ContractSearchItemDTO>(keys);
            return client;
        }
    }
}
