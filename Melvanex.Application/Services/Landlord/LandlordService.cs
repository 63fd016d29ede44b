using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.LandlordAgg;

namespace Melvanex.Application.Services.Landlord
{
    public class LandlordService : ILandlordService
    {
        public Task<LandlordShortDTO> CreateAsync(CreateLandlordRequest request) => throw new NotImplementedException();

        public Task<IEnumerable<LandlordShortDTO>> GetAllAsync(int? brokerId) => throw new NotImplementedException();
    }
}
