/*
 * A broker record with a name, a lock flag and an image address.
 */
namespace Melvanex.Domain.Aggregates.BrokerAgg
{
    public class Broker
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool IsLocked { get; set; }

        public string ImageUrl { get; set; }
    }
}
