/*
 * Client shapes form one chain: the short form with required Name, basic data adding industry,
 * checked email and phone, then broker, then representatives and deals.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melvanex.Application.DTO.DealAgg;
using Melvanex.Application.DTO.RepresentativeAgg;

namespace Melvanex.Application.DTO.ClientAgg
{
    public class ClientShortDTO
    {
        public int Id { get; set; }
        [Required]
        public string Name { get; set; }
    }

    public class UpdateClientBasicDataRequest : ClientShortDTO
    {
        public int? IndustryId { get; set; }
        /// <summary>
        /// Checks format only; the attribute lets null through, so Email stays optional.
        /// </summary>
        [EmailAddress]
        public string Email { get; set; }
        public string Phone { get; set; }
    }

    public class ClientDTO : UpdateClientBasicDataRequest
    {
        public int? BrokerId { get; set; }
    }

    public class ClientFullDTO : ClientDTO
    {
        public IEnumerable<RepresentativeDTO> Representatives { get; set; }
        public IEnumerable<DealDTO> Deals { get; set; }
    }

    /// <summary>
    /// Create and update take exactly ClientDTO's fields.
    /// </summary>
    public class CreateClientRequest : ClientDTO
    {
    }

    public class UpdateClientRequest : ClientDTO
    {
    }
}
