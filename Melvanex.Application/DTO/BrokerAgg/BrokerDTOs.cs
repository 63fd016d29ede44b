using Melvanex.DataAccess.ServiceAgents.File;

namespace Melvanex.Application.DTO.BrokerAgg
{
    public class BrokerDTO
    {
    }

    public class CreateBrokerRequest
    {
        public ImageFile Image { get; set; }
    }

    public class UpdateBrokerRequest
    {
        public int Id { get; set; }
    }
}
