/*
 * Declares the client operations; in ClientService, UpdateAsync takes the broker id from the
 * request while UpdateBasicDataAsync keeps the stored one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.ClientAgg;

namespace Melvanex.Application.Services.Client
{
    public interface IClientService
    {
        Task<ClientShortDTO> CreateAsync(CreateClientRequest request);
        Task<IEnumerable<ClientShortDTO>> GetAllAsync(int? brokerId);
        Task<ClientDTO> UpdateAsync(UpdateClientRequest request);
        Task<ClientDTO> GetAsync(int id);
        Task<ClientFullDTO> GetFullClientAsync(int id);
        Task<ClientDTO> UpdateBasicDataAsync(UpdateClientBasicDataRequest request);
        Task<IEnumerable<ClientDTO>> SearchByName(string name, int? maxResults);
    }
}
