/*
 * Platform contract that builds a PDF from named attachment bytes, with a modal-page flag.
 */
namespace MiteDex.Interfaces.External
{
    public interface IDocument
    {
        string FileName { get; set; }
        void CreatePDF(string AttachmentName, byte[] AttachmentBytes, bool isModalPage = false);
    }
}
