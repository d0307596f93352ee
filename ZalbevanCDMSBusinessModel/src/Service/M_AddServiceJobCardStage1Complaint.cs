/*
 * Request data for adding one customer complaint to a job card, with group and complaint ids, a
 * description, a repeat-complaint flag, a message, and attached file count and data.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public  class M_AddServiceJobCardStage1Complaint:M_BaseData
    {
        public int JobCardComplaintId { get; set; }
        public int JobCardId { get; set; }
        public int CustComplaintGroupId { get; set; }
        /// <summary>
        /// Despite the plural name, this holds a single integer id, not a list.
        /// </summary>
        public int CustComplaints { get; set; }
        public string CustComplaintDecp { get; set; }
        public string IsRepeatComplaint { get; set; }
        public string Message { get; set; }
        public int FilesCnt { get; set; }
        public string Files { get; set; }
    }
}
