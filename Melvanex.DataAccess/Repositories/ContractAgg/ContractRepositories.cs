using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.ContractAgg;

namespace Melvanex.DataAccess.Repositories.ContractAgg
{
    public interface IContractRepository : IRepository<Contract>
    {
    }

    public class ContractRepository : Repository<Contract>, IContractRepository
    {
        public ContractRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }

    public interface IRenewalStrategyLocaleRepository : IRepository<RenewalStrategyLocale>
    {
        Task<IEnumerable<RenewalStrategyLocale>> GetByLocaleAsync(int localeId);
    }

    public class RenewalStrategyLocaleRepository : Repository<RenewalStrategyLocale>, IRenewalStrategyLocaleRepository
    {
        public RenewalStrategyLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }

        public Task<IEnumerable<RenewalStrategyLocale>> GetByLocaleAsync(int localeId) => GetWhereAsync("LocaleId = @localeId", new { localeId });
    }
}
