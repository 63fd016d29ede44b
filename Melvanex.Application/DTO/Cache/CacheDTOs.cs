/*
 * Request to clear the cache, carrying one secret value.
 */
namespace Melvanex.Application.DTO.Cache
{
    public class ClearCacheRequest
    {
        public string Secret { get; set; }
    }
}
