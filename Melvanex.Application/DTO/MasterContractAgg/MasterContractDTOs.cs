namespace Melvanex.Application.DTO.MasterContractAgg
{
    public class MasterContractDTO
    {
        public bool IsArchived { get; set; }
    }

    public class MasterContractAttachmentDTO
    {
        public int Id { get; set; }
        public string URL { get; set; }
    }

    public class UpdateMasterContractDatesRequest
    {
        public int Id { get; set; }
    }
}
