/*
 * Reply after an attachment is saved: its new file id, URL and path.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SaveAttachmentResponse
    {
        public int FileId { get; set; }
        public string Url { get; set; }
        public string FilePath { get; set; }
    }
}
