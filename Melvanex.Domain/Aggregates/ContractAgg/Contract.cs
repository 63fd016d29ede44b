using System;

namespace Melvanex.Domain.Aggregates.ContractAgg
{
    /// <summary>
    /// The lease of one space under a master contract; Price is the rent per unit of area.
    /// </summary>
    public class Contract
    {
        public int Id { get; set; }

        public int MasterContractId { get; set; }

        public int SpaceId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public decimal Price { get; set; }

        public int? RenewalStrategyId { get; set; }
    }

    public class RenewalStrategyLocale
    {
        public int Id { get; set; }

        public int RenewalStrategyId { get; set; }

        public int LocaleId { get; set; }

        public string Name { get; set; }
    }
}
