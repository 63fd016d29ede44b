/*
 * Landlord shapes: Name is required, BrokerId optional; the create request adds no fields.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvanex.Application.DTO.LandlordAgg
{
    public class LandlordShortDTO
    {
        public int Id { get; set; }
        [Required]
        public string Name { get; set; }
        public int? BrokerId { get; set; }
    }

    public class CreateLandlordRequest : LandlordShortDTO
    {
    }
}
