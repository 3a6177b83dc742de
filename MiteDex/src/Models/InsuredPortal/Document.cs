/*
 * Describes one policy document: when it was added, its description and recipient, and the form,
 * version, policy and image numbers that identify it.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class Document
    {
        public Date AddedDate { get; set; }
        public string Description { get; set; }
        public int FormCategoryTypeId { get; set; }
        public int FormId { get; set; }
        public string FormVersion { get; set; }
        public string PolicyFormNumber { get; set; }
        public int PolicyId { get; set; }
        public int PolicyImageNumber { get; set; }
        public string Recipient { get; set; }
    }
}
