/*
 * Serializes an e-mail message to JSON and adds it to the Azure Storage queue named in the
 * settings. Each call parses the connection string, builds a new queue client, creates the queue
 * if it is missing and only then adds the message, so the queue need not exist before the first
 * send.
 */
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Queue;
using Newtonsoft.Json;

namespace Melvanex.Infrastructure.Queues
{
    /// <summary>
    /// Puts e-mail messages, as JSON, on an Azure Storage queue for the mailer to send.
    /// </summary>
    public class EmailQueueService : IEmailQueueService
    {
        private readonly QueuesConfigSettings _settings;

        public EmailQueueService(QueuesConfigSettings settings)
        {
            _settings = settings;
        }

        public async Task EnqueueAsync(EmailMessage message)
        {
            var queue = CloudStorageAccount.Parse(_settings.StorageConnectionString).CreateCloudQueueClient().GetQueueReference(_settings.QueueName);
            await queue.CreateIfNotExistsAsync().ConfigureAwait(false);
            await queue.AddMessageAsync(new CloudQueueMessage(JsonConvert.SerializeObject(message))).ConfigureAwait(false);
        }
    }
}
