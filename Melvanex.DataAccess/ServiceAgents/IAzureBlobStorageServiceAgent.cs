/*
 * Contract for storing, fetching and deleting blobs by container and blob name; an upload returns
 * the stored blob's address.
 */
using System.Threading.Tasks;

namespace Melvanex.DataAccess.ServiceAgents
{
    public interface IAzureBlobStorageServiceAgent
    {
        Task<string> UploadAsync(string containerName, string blobName, byte[] data, string contentType);
        Task<byte[]> DownloadAsync(string containerName, string blobName);
        Task DeleteAsync(string containerName, string blobName);
    }
}
