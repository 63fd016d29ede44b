/*
 * A locale as an Id, a code and a display name.
 */
namespace Melvanex.Application.DTO.LocaleAgg
{
    public class LocaleDTO
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }
    }
}
