/*
 * A client record that may link to a broker and an industry, both optional, and holds a contact
 * email and phone.
 */
namespace Melvanex.Domain.Aggregates.ClientAgg
{
    /// <summary>
    /// A prospective or actual tenant.
    /// </summary>
    public class Client
    {
        public int Id { get; set; }

        public int? BrokerId { get; set; }

        public int? IndustryId { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
