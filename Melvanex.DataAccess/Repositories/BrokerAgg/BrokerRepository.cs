/*
 * Gives brokers the base CRUD from Repository over the named connection string; IDisposable is
 * already part of IRepository.
 */
using System;

using Melvanex.Domain.Aggregates.BrokerAgg;

namespace Melvanex.DataAccess.Repositories.BrokerAgg
{
    public interface IBrokerRepository : IRepository<Broker>, IDisposable
    {
    }

    public class BrokerRepository : Repository<Broker>, IBrokerRepository
    {
        public BrokerRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
