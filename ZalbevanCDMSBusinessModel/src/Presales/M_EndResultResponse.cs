/*
 * Reply shapes for an end-result submission: enquiry id, integer status, message texts and a push
 * message created with each instance; the second type pairs enquiry and notification ids with
 * text.
 */
namespace Zalbevan.CDMS.BusinessModel.Presales
{
    public class M_EndResultResponse
    {
        public int EnquiryId { get; set; }
        public int status { get; set; }
        public string Message { get; set; }
        public string Notify { get; set; }
        public M_PushMessage PushMessage { get; set; } = new M_PushMessage();
    }

    public class M_EndResult_PushMessage
    {
        public int EnquiryId { get; set; }
        public int NotificationId { get; set; }
        public string Info { get; set; }
    }
}
