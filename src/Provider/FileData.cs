/*
 * Holds one uploaded file fully read into memory, with its name taken from the part's
 * Content-Disposition header and its media type from Content-Type.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Melvanex.Application.Exceptions;

namespace Melvanex.API.Provider
{
    public class FileData
    {
        public string FileName { get; set; }

        public string ContentType { get; set; }

        public byte[] Data { get; set; }

        /// <summary>
        /// Size is 0 when no data is set.
        /// </summary>
        public long Size => Data == null ? 0 : Data.Length;

        public static async Task<FileData> ReadFile(HttpContent file)
        {
            var bytes = await file.ReadAsByteArrayAsync();
            return new FileData
            {
                FileName = FixFilename(file.Headers.ContentDisposition.FileName),
                ContentType = file.Headers.ContentType.ToString(),
                Data = bytes
            };
        }

        /// <summary>
        /// Strips surrounding quotes and, when a backslash appears, keeps only the last path
        /// segment, so a quoted "C:\pics\a.png" becomes "a.png".
        /// </summary>
        private static string FixFilename(string original)
        {
            var result = original.Trim();

            if (result.StartsWith("\""))
            {
                result = result.TrimStart('\"').TrimEnd('\"');
            }

            if (result.Contains(@"\"))
            {
                result = new FileInfo(result).Name;
            }

            return result;
        }
    }
}
