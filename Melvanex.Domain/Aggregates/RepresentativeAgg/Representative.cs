namespace Melvanex.Domain.Aggregates.RepresentativeAgg
{
    /// <summary>
    /// A contact person of a client.
    /// </summary>
    public class Representative
    {
        public int Id { get; set; }

        public int ClientId { get; set; }

        public string Name { get; set; }

        public string Position { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
