/*
 * Broker shapes: the base requires Name and carries a lock flag and image link; create adds an
 * uploaded image, update adds nothing.
 */
using System.ComponentModel.DataAnnotations;
using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.DTO.BrokerAgg
{
    public class BrokerDTO
    {
        public int Id { get; set; }
        [Required]
        public string Name { get; set; }
        public bool IsLocked { get; set; }
        public string ImageUrl { get; set; }
    }

    public class CreateBrokerRequest : BrokerDTO
    {
        public ImageFile Image { get; set; }
    }

    public class UpdateBrokerRequest : BrokerDTO
    {
    }
}
