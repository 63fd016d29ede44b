/*
 * Client representative shapes: the request requires Name and checks Email format only when one is
 * given; the DTO adds the owning ClientId.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvanex.Application.DTO.RepresentativeAgg
{
    public class ClientRepresentativeRequest
    {
        public int Id { get; set; }
        [Required]
        public string Name { get; set; }
        public string Position { get; set; }
        [EmailAddress]
        public string Email { get; set; }
        public string Phone { get; set; }
    }

    public class RepresentativeDTO : ClientRepresentativeRequest
    {
        public int ClientId { get; set; }
    }
}
