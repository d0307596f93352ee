using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// A test mail to send: comma-separated recipients and copies, subject and body.
    /// </summary>
    public class M_TestMailRequest : M_BaseData
    {
        public string EmailId { get; set; }
        public string CCList { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
