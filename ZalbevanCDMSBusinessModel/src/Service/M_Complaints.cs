namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// One customer complaint recorded on a job card at stage 1.
    /// </summary>
    public class M_Complaints
    {
        public int JobCardComplaintId { get; set; }
        public int CustComplaintGroupId { get; set; }
        public int CustComplaints { get; set; }
        public string CustComplaintDecp { get; set; }
        public string IsRepeatComplaint { get; set; }
        public string CustComplaintName { get; set; }
    }
}
