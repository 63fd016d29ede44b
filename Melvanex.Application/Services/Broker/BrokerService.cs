using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.BrokerAgg;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.Services.Broker
{
    public class BrokerService : IBrokerService
    {
        public Task<IEnumerable<BrokerDTO>> GetAllAsync() => throw new NotImplementedException();

        public Task<BrokerDTO> GetAsync(int id) => throw new NotImplementedException();

        public Task<BrokerDTO> CreateAsync(CreateBrokerRequest request) => throw new NotImplementedException();

        public Task<BrokerDTO> UpdateAsync(UpdateBrokerRequest request) => throw new NotImplementedException();

        public Task SetImage(int brokerId, ImageFile image) => throw new NotImplementedException();

        public Task ResetImage(int brokerId) => throw new NotImplementedException();
    }
}
