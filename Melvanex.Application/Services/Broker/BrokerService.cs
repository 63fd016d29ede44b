/*
 * Manages brokers: reads, create, update and the broker's image. Images must have a JPEG or PNG
 * content type and are uploaded to the "brokers" blob container under a fresh GUID; replacing or
 * clearing an image deletes the old blob, found by the last segment of its URL. Each save goes
 * through SaveAsync, which inserts or updates by Id and then publishes a "Broker"
 * EntityChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melvanex.Application.DTO.BrokerAgg;
using Melvanex.Application.Events;
using Melvanex.Application.Exceptions;
using Melvanex.Application.TypeAdapter;
using Melvanex.DataAccess.Repositories.BrokerAgg;
using Melvanex.DataAccess.ServiceAgents;
using Melvanex.DataAccess.ServiceAgents.File;
using Melvanex.Infrastructure.Messaging.Base;

namespace Melvanex.Application.Services.Broker
{
    using Melvanex.Domain.Aggregates.BrokerAgg;

    public class BrokerService : IBrokerService
    {
        private readonly IBrokerRepository _brokers;
        private readonly IAzureBlobStorageServiceAgent _blobs;
        private readonly ITypeAdapter _adapter;
        private readonly IEventBus _bus;

        public BrokerService(IBrokerRepository brokers, IAzureBlobStorageServiceAgent blobs, ITypeAdapter adapter, IEventBus bus)
        {
            _brokers = brokers;
            _blobs = blobs;
            _adapter = adapter;
            _bus = bus;
        }

        public async Task<IEnumerable<BrokerDTO>> GetAllAsync() => (await _brokers.GetAllAsync()).Select(Map).ToList();

        public async Task<BrokerDTO> GetAsync(int id) => Map(await FindAsync(id));

        /// <summary>
        /// The image is uploaded before the broker is saved, so a wrong content type throws before
        /// anything is stored.
        /// </summary>
        public async Task<BrokerDTO> CreateAsync(CreateBrokerRequest request) => await SaveAsync(new Broker
        {
            Name = request.Name,
            IsLocked = request.IsLocked,
            ImageUrl = request.Image == null ? null : await UploadAsync(request.Image)
        });

        public async Task<BrokerDTO> UpdateAsync(UpdateBrokerRequest request)
        {
            var broker = await FindAsync(request.Id);
            broker.Name = request.Name;
            broker.IsLocked = request.IsLocked;
            return await SaveAsync(broker);
        }

        /// <summary>
        /// Arguments are awaited left to right, so an unknown broker throws before the image is
        /// uploaded.
        /// </summary>
        public async Task SetImage(int brokerId, ImageFile image) => await SaveImageAsync(await FindAsync(brokerId), await UploadAsync(image));

        public async Task ResetImage(int brokerId) => await SaveImageAsync(await FindAsync(brokerId), null);

        /// <summary>
        /// Only the exact types "image/jpeg" and "image/png" pass; anything else is a
        /// BadRequestException.
        /// </summary>
        private Task<string> UploadAsync(ImageFile image) => image.ContentType == "image/jpeg" || image.ContentType == "image/png"
            ? _blobs.UploadAsync("brokers", Guid.NewGuid().ToString(), image.Data, image.ContentType)
            : throw new BadRequestException("Not a jpeg or png");

        private async Task SaveImageAsync(Broker broker, string url)
        {
            if (broker.ImageUrl != null)
                await _blobs.DeleteAsync("brokers", new Uri(broker.ImageUrl).Segments.Last());
            broker.ImageUrl = url;
            await SaveAsync(broker);
        }

        private async Task<Broker> FindAsync(int id) => await _brokers.GetAsync(id) ?? throw new NotFoundException("Broker not found");

        private async Task<BrokerDTO> SaveAsync(Broker broker)
        {
            // An Id of 0 means not yet stored: such brokers are inserted, others updated.
            await (broker.Id == 0 ? (Task)_brokers.InsertAsync(broker) : _brokers.UpdateAsync(broker));
            _bus.Publish(new EntityChangedEvent("Broker"));
            return Map(broker);
        }

        private BrokerDTO Map(Broker broker) => _adapter.Create<Broker, BrokerDTO>(broker);
    }
}
