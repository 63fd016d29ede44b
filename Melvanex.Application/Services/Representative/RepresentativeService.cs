using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RepresentativeAgg;

namespace Melvanex.Application.Services.Representative
{
    public class RepresentativeService : IRepresentativeService
    {
        public Task<RepresentativeDTO> GetByIdAndClientIdAsync(int clientId, int id) => throw new NotImplementedException();

        public Task<RepresentativeDTO> CreateAsync(ClientRepresentativeRequest request, int clientId) => throw new NotImplementedException();

        public Task<IEnumerable<RepresentativeDTO>> Search(int clientId, string search, int? maxResults) => throw new NotImplementedException();

        public Task<RepresentativeDTO> UpdateAsync(ClientRepresentativeRequest request, int clientId) => throw new NotImplementedException();

        public Task DeleteAsync(int id, int clientId) => throw new NotImplementedException();
    }
}
