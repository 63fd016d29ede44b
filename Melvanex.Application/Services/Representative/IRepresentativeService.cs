/*
 * Contract for a client's representatives: read one, create, search by text with an optional cap,
 * update and delete, each limited to the client id passed in.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RepresentativeAgg;

namespace Melvanex.Application.Services.Representative
{
    public interface IRepresentativeService
    {
        Task<RepresentativeDTO> GetByIdAndClientIdAsync(int clientId, int id);
        Task<RepresentativeDTO> CreateAsync(ClientRepresentativeRequest request, int clientId);
        Task<IEnumerable<RepresentativeDTO>> Search(int clientId, string search, int? maxResults);
        Task<RepresentativeDTO> UpdateAsync(ClientRepresentativeRequest request, int clientId);
        Task DeleteAsync(int id, int clientId);
    }
}
