namespace Melvanex.Application.DTO.RepresentativeAgg
{
    public class RepresentativeDTO
    {
    }

    public class ClientRepresentativeRequest
    {
        public int Id { get; set; }
    }
}
