/*
 * Describes one file attached to a job card. The nullable complaint and accessory ids let the same
 * shape tie the file to the card alone, to a complaint, or to an accessory. Result and Message
 * carry the outcome back.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_JobCardAttachment : M_BaseData
    {
        public int JobCardId { get; set; }
        public int? JobCardComplaintId { get; set; }
        public int? JobCardAccessorytId { get; set; }
        public int Result { get; set; }
        public string Context { get; set; }
        public string FileType { get; set; }
        public string FileName { get; set; }
        public string Message { get; set; }

    }
}
