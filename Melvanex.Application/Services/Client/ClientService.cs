/*
 * Handles client records: requests are mapped to Client entities with the type adapter, stored
 * through the client repository, and mapped back to DTOs. Lookups by id go through FindAsync,
 * which turns a missing row into NotFoundException. Updates go through SaveAsync, which does the
 * same when the repository reports no row updated. The full view also pulls representatives and
 * deals from the deal repository and reuses DealService.LinkAsync to fill each deal's markets and
 * space types.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ClientAgg;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.RepresentativeAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.ClientAgg;
using Melvanex.DataAccess.Repositories.DealAgg;

namespace Melvanex.Application.Services.Client
{
    using Melvanex.Domain.Aggregates.ClientAgg;
    using Melvanex.Domain.Aggregates.DealAgg;
    using Melvanex.Domain.Aggregates.RepresentativeAgg;

    public class ClientService : IClientService
    {
        private readonly IClientRepository _clients;
        private readonly IDealRepository _deals;
        private readonly ITypeAdapter _adapter;

        public ClientService(IClientRepository clients, IDealRepository deals, ITypeAdapter adapter)
        {
            _clients = clients;
            _deals = deals;
            _adapter = adapter;
        }

        public async Task<ClientShortDTO> CreateAsync(CreateClientRequest request)
        {
            var client = Map<Client>(request);
            await _clients.InsertAsync(client);
            return Map<ClientShortDTO>(client);
        }

        /// <summary>
        /// Same repository query as SearchByName, filtered by broker only; ToList runs the mapping
        /// before returning.
        /// </summary>
        public async Task<IEnumerable<ClientShortDTO>> GetAllAsync(int? brokerId) => (await _clients.FindAsync(brokerId, null, null)).Select(Map<ClientShortDTO>).ToList();

        /// <summary>
        /// Takes the broker from the request, so this path can move a client to another broker,
        /// unlike UpdateBasicDataAsync.
        /// </summary>
        public Task<ClientDTO> UpdateAsync(UpdateClientRequest request) => SaveAsync(request, request.BrokerId);

        public async Task<ClientDTO> GetAsync(int id) => Map<ClientDTO>(await FindAsync(id));

        public async Task<ClientFullDTO> GetFullClientAsync(int id)
        {
            var client = Map<ClientFullDTO>(await FindAsync(id));
            client.Representatives = (await _deals.GetByAsync<Representative>(new { ClientId = id })).Select(Map<RepresentativeDTO>).ToList();
            client.Deals = await Services.Deal.DealService.LinkAsync(_deals, (await _deals.GetByAsync<Deal>(new { ClientId = id })).Select(Map<DealDTO>));
            return client;
        }

        /// <summary>
        /// Reads the stored client first to keep its BrokerId, so a basic-data edit never changes
        /// the broker; a missing id throws before any write.
        /// </summary>
        public async Task<ClientDTO> UpdateBasicDataAsync(UpdateClientBasicDataRequest request) => await SaveAsync(request, (await FindAsync(request.Id)).BrokerId);

        public async Task<IEnumerable<ClientDTO>> SearchByName(string name, int? maxResults) => (await _clients.FindAsync(null, name, maxResults)).Select(Map<ClientDTO>).ToList();

        private async Task<ClientDTO> SaveAsync(UpdateClientBasicDataRequest request, int? brokerId)
        {
            var client = Map<Client>(request);
            client.BrokerId = brokerId;
            // The repository returns false when no row was updated, and that is reported as a
            // missing client.
            if (!await _clients.UpdateAsync(client))
                throw new NotFoundException("Client not found");
            return Map<ClientDTO>(client);
        }

        private async Task<Client> FindAsync(int id) => await _clients.GetAsync(id) ?? throw new NotFoundException("Client not found");

        private T Map<T>(object source) => _adapter.Create<object, T>(source);
    }
}
