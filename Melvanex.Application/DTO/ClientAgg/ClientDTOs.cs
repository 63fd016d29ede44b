namespace Melvanex.Application.DTO.ClientAgg
{
    public class ClientShortDTO
    {
    }

    public class ClientDTO
    {
    }

    public class ClientFullDTO
    {
    }

    public class CreateClientRequest
    {
    }

    public class UpdateClientRequest
    {
        public int Id { get; set; }
    }

    public class UpdateClientBasicDataRequest
    {
        public int Id { get; set; }
    }
}
