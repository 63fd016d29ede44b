/*
 * Stores, reads and deletes byte arrays as block blobs in Azure Storage containers, through one
 * CloudBlobClient built from a connection string. Upload creates the container on first use and
 * returns the blob's absolute URL. Download buffers the whole blob in memory, and delete passes
 * over blobs that do not exist.
 */
using System.IO;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace Melvanex.DataAccess.ServiceAgents
{
    /// <summary>
    /// Blob storage of files; containers are created with public read access to their blobs.
    /// </summary>
    public class AzureBlobStorageServiceAgent : IAzureBlobStorageServiceAgent
    {
        private readonly CloudBlobClient _client;

        public AzureBlobStorageServiceAgent(string connectionString)
        {
            _client = CloudStorageAccount.Parse(connectionString).CreateCloudBlobClient();
        }

        public async Task<string> UploadAsync(string containerName, string blobName, byte[] data, string contentType)
        {
            var container = _client.GetContainerReference(containerName);
            // Runs on every upload, so callers need not create containers first; an existing
            // container keeps its current access setting.
            await container.CreateIfNotExistsAsync(BlobContainerPublicAccessType.Blob, null, null);
            var blob = container.GetBlockBlobReference(blobName);
            blob.Properties.ContentType = contentType;
            // Writes over any blob of the same name. data must not be null, since its Length is
            // read.
            await blob.UploadFromByteArrayAsync(data, 0, data.Length);
            return blob.Uri.AbsoluteUri;
        }

        public async Task<byte[]> DownloadAsync(string containerName, string blobName)
        {
            using (var stream = new MemoryStream())
            {
                // A missing blob makes this call throw instead of returning an empty array.
                await _client.GetContainerReference(containerName).GetBlockBlobReference(blobName).DownloadToStreamAsync(stream);
                return stream.ToArray();
            }
        }

        public Task DeleteAsync(string containerName, string blobName) =>
            _client.GetContainerReference(containerName).GetBlockBlobReference(blobName).DeleteIfExistsAsync();
    }
}
