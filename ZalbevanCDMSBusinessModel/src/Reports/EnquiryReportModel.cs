/*
 * Per-creator lead summary with name, dealer code and counts of total, converted,
 * pending-follow-up and closed leads.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class EnquiryReportModel
    {
        public string Name { get; set; }
        public string DealerCode { get; set; }
        public int CreatedBy { get; set; }
        public int TotalLeads { get; set; }
        public int TotalConvertedLeads { get; set; }
        public int PendingFollowupReport { get; set; }
        public int CloseLeads { get; set; }
        public string demo { get; set; }
    }
}
