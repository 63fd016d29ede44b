/*
 * Holds an uploaded document's bytes together with the file name and content type it arrived with.
 */
namespace Melvanex.DataAccess.ServiceAgents.File
{
    public class DocumentFile
    {
        public byte[] Data { get; set; }
        public string OriginalFileName { get; set; }
        public string ContentType { get; set; }
    }
}
