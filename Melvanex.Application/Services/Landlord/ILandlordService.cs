/*
 * Contract for creating landlords and for listing them as short DTOs, optionally limited to one
 * broker.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.LandlordAgg;

namespace Melvanex.Application.Services.Landlord
{
    public interface ILandlordService
    {
        Task<LandlordShortDTO> CreateAsync(CreateLandlordRequest request);
        Task<IEnumerable<LandlordShortDTO>> GetAllAsync(int? brokerId);
    }
}
