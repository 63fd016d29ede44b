using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ClientAgg;

namespace Melvanex.Application.Services.Client
{
    public class ClientService : IClientService
    {
        public Task<ClientShortDTO> CreateAsync(CreateClientRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<ClientShortDTO>> GetAllAsync(int? brokerId) => throw new NotImplementedException();

        public Task<ClientDTO> UpdateAsync(UpdateClientRequest request) => throw new NotImplementedException();

        public Task<ClientDTO> GetAsync(int id) => throw new NotImplementedException();

        public Task<ClientFullDTO> GetFullClientAsync(int id) => throw new NotImplementedException();

        public Task<ClientDTO> UpdateBasicDataAsync(UpdateClientBasicDataRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<ClientDTO>> SearchByName(string name, int? maxResults) => throw new NotImplementedException();
    }
}
