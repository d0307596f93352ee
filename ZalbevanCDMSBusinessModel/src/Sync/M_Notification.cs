/*
 * A notification row whose read state and times are strings, and a request carrying one LogId for
 * updating read state.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Notification
    {
        public int Id { get; set; }
        public int EnquiryId { get; set; }
        public int Type { get; set; }
        public string Message { get; set; }
        public string Time { get; set; }
        public string IsRead { get; set; }
        public string ReadTime { get; set; }
    }

    public class M_UpdateNotificationRead_Request : Base.M_BaseData
    {
        public int LogId { get; set; }
    }
}
