/*
 * Storage connection string and queue name, read on every enqueue.
 */
namespace Melvanex.Infrastructure.Queues
{
    public class QueuesConfigSettings
    {
        public string QueueName { get; set; }
        public string StorageConnectionString { get; set; }
    }
}
