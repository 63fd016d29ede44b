/*
 * The one operation for putting an e-mail message on the send queue.
 */
using System.Threading.Tasks;

namespace Melvanex.Infrastructure.Queues
{
    public interface IEmailQueueService
    {
        Task EnqueueAsync(EmailMessage message);
    }
}
