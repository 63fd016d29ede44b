/*
 * Exposes two cache endpoints: an authorized read of cache statistics, gated further by a
 * security-service activity check, and a PUT that clears the whole application cache when the
 * request's secret matches the cache provider's key. Both act only on injected providers; the
 * controller keeps no other state.
 */
using System.Collections.Generic;
using System.Web.Http;
using Melvanex.Application.DTO.Cache;
using Melvanex.Application.Exceptions;
using Melvanex.Application.Security;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.API.WebServices
{
    public class CacheController : ApiController
    {
        private readonly ICacheStaticticsProvider _cacheStaticticsProvider;
        private readonly IAppCacheProvider _cacheProvider;
        private readonly ISecurityService _securityService;

        public CacheController(ICacheStaticticsProvider cacheStaticticsProvider, 
            IAppCacheProvider cacheProvider,
            ISecurityService securityService)
        {
            _cacheStaticticsProvider = cacheStaticticsProvider;
            _cacheProvider = cacheProvider;
            _securityService = securityService;
        }

        [Authorize]
        [HttpGet]
        [Route("api/cache/stats")]
        public IEnumerable<CacheStatistics> GetCacheStatistics()
        {
            _securityService.CanDo(Activities.Administrative.ReadCacheStats);
            return _cacheStaticticsProvider.CacheStatistics;
        }

        [HttpPut]
        [Route("api/cache/reset")]
        public IHttpActionResult ClearCache(ClearCacheRequest clearCacheRequest)
        {
            // A missing body, an invalid model and a wrong secret all raise the same
            // AppSecurityException, so the caller cannot tell which check failed.
            if (clearCacheRequest == null || !ModelState.IsValid)
                throw new AppSecurityException();

            // Only an exact match with the provider's SecretKey clears the cache; the provider is
            // cast to IAppCache<object> to reach Clear.
            if (_cacheProvider.SecretKey == clearCacheRequest.Secret)
            {
                ((IAppCache<object>)_cacheProvider).Clear();
                return Ok();
            }
            else
            {
                throw new AppSecurityException();
            }
               
        }

    }
}
