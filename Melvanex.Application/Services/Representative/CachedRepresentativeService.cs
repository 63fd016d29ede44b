/*
 * Forwards every representative operation unchanged to RepresentativeService, so each result comes
 * from that service on every call. The client id passed with each call limits the work to that
 * client's representatives.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RepresentativeAgg;
using Melvanex.Infrastructure.Cache.Base;

namespace Melvanex.Application.Services.Representative
{
    public class CachedRepresentativeService : IRepresentativeService
    {
        private readonly RepresentativeService _representativeService;
        private readonly IAppCacheProvider _cache;

        public CachedRepresentativeService(RepresentativeService representativeService, IAppCacheProvider cache)
        {
            _representativeService = representativeService;
            _cache = cache;
        }

        /// <summary>
        /// Argument order differs between methods: this one takes clientId first, while create,
        /// update and delete take it last.
        /// </summary>
        public Task<RepresentativeDTO> GetByIdAndClientIdAsync(int clientId, int id) => _representativeService.GetByIdAndClientIdAsync(clientId, id);

        public Task<RepresentativeDTO> CreateAsync(ClientRepresentativeRequest request, int clientId) => _representativeService.CreateAsync(request, clientId);

        public Task<IEnumerable<RepresentativeDTO>> Search(int clientId, string search, int? maxResults) => _representativeService.Search(clientId, search, maxResults);

        public Task<RepresentativeDTO> UpdateAsync(ClientRepresentativeRequest request, int clientId) => _representativeService.UpdateAsync(request, clientId);

        public Task DeleteAsync(int id, int clientId) => _representativeService.DeleteAsync(id, clientId);
    }
}
