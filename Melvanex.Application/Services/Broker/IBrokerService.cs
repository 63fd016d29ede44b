/*
 * Declares the broker operations callers depend on; CachedBrokerService implements it by caching
 * the two reads and forwarding the rest to BrokerService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.BrokerAgg;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.Services.Broker
{
    public interface IBrokerService
    {
        Task<IEnumerable<BrokerDTO>> GetAllAsync();
        Task<BrokerDTO> GetAsync(int id);
        Task<BrokerDTO> CreateAsync(CreateBrokerRequest request);
        Task<BrokerDTO> UpdateAsync(UpdateBrokerRequest request);
        Task SetImage(int brokerId, ImageFile image);
        Task ResetImage(int brokerId);
    }
}
