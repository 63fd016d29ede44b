/*
 * Reads industry names per locale: GetByLocaleAsync from LocalizedRepository selects IndustryId AS
 * Id and Name from IndustryLocale for the given LocaleId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Melvanex.Domain.Aggregates.IndustryAgg;

namespace Melvanex.DataAccess.Repositories.IndustryAgg
{
    public interface IIndustryLocaleRepository : IRepository<IndustryLocale>, ILocalizedRepository
    {
    }

    public class IndustryLocaleRepository : LocalizedRepository<IndustryLocale>, IIndustryLocaleRepository
    {
        public IndustryLocaleRepository(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
