/*
 * Manages representatives that belong to a client. Every read, update and delete goes through
 * FindAsync, which treats a representative of another client the same as a missing one. Create and
 * update map the request, set the client id from the method argument and hand the entity to the
 * repository call passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.RepresentativeAgg;
using Melvanex.Application.Exceptions;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.RepresentativeAgg;

namespace Melvanex.Application.Services.Representative
{
    using Melvanex.Domain.Aggregates.RepresentativeAgg;

    public class RepresentativeService : IRepresentativeService
    {
        private readonly IRepresentativeRepository _representatives;
        private readonly ITypeAdapter _adapter;

        public RepresentativeService(IRepresentativeRepository representatives, ITypeAdapter adapter)
        {
            _representatives = representatives;
            _adapter = adapter;
        }

        public async Task<RepresentativeDTO> GetByIdAndClientIdAsync(int clientId, int id) => Map(await FindAsync(clientId, id));

        public Task<RepresentativeDTO> CreateAsync(ClientRepresentativeRequest request, int clientId) => SaveAsync(request, clientId, _representatives.InsertAsync);

        public async Task<IEnumerable<RepresentativeDTO>> Search(int clientId, string search, int? maxResults) =>
            (await _representatives.SearchAsync(clientId, search, maxResults)).Select(Map).ToList();

        public async Task<RepresentativeDTO> UpdateAsync(ClientRepresentativeRequest request, int clientId)
        {
            // This is only an ownership check; the request is then saved as mapped, not merged
            // into the loaded entity.
            await FindAsync(clientId, request.Id);
            return await SaveAsync(request, clientId, _representatives.UpdateAsync);
        }

        public async Task DeleteAsync(int id, int clientId) => await _representatives.DeleteAsync(await FindAsync(clientId, id));

        private async Task<Representative> FindAsync(int clientId, int id)
        {
            var representative = await _representatives.GetAsync(id);
            // A null result makes the comparison false, so a missing id and a wrong client both
            // throw NotFoundException, e.g. id 5 owned by client 3 but requested under client 4.
            return representative?.ClientId == clientId ? representative : throw new NotFoundException("Representative not found");
        }

        private async Task<RepresentativeDTO> SaveAsync(ClientRepresentativeRequest request, int clientId, Func<Representative, Task> save)
        {
            var representative = _adapter.Create<ClientRepresentativeRequest, Representative>(request);
            // This is set after mapping, so the clientId argument always overrides whatever the
            // adapter produced.
            representative.ClientId = clientId;
            await save(representative);
            return Map(representative);
        }

        private RepresentativeDTO Map(Representative representative) => _adapter.Create<Representative, RepresentativeDTO>(representative);
    }
}
