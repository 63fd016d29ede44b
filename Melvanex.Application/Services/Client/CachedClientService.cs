/*
 * Implements IClientService by forwarding every call unchanged to the concrete ClientService and
 * returning its task as is, so exceptions such as NotFoundException reach the caller through that
 * task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ClientAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Client
{
    public class CachedClientService : IClientService
    {
        /// <summary>
        /// Held as the concrete ClientService rather than the interface this class implements, so
        /// calls always land on ClientService itself.
        /// </summary>
        private readonly ClientService _clientService;
        private readonly IAppCacheProvider _cache;

        public CachedClientService(ClientService clientService, IAppCacheProvider cache)
        {
            _clientService = clientService;
            _cache = cache;
        }

        public Task<ClientShortDTO> CreateAsync(CreateClientRequest request) => _clientService.CreateAsync(request);

        public Task<IEnumerable<ClientShortDTO>> GetAllAsync(int? brokerId) => _clientService.GetAllAsync(brokerId);

        public Task<ClientDTO> UpdateAsync(UpdateClientRequest request) => _clientService.UpdateAsync(request);

        public Task<ClientDTO> GetAsync(int id) => _clientService.GetAsync(id);

        public Task<ClientFullDTO> GetFullClientAsync(int id) => _clientService.GetFullClientAsync(id);

        public Task<ClientDTO> UpdateBasicDataAsync(UpdateClientBasicDataRequest request) => _clientService.UpdateBasicDataAsync(request);

        /// <summary>
        /// Arguments keep their order, and a null maxResults is passed on to ClientService, which
        /// hands it to the repository query.
        /// </summary>
        public Task<IEnumerable<ClientDTO>> SearchByName(string name, int? maxResults) => _clientService.SearchByName(name, maxResults);
    }
}
