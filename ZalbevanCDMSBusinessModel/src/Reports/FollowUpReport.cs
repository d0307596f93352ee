/*
 * Holds one follow-up row of a report as plain properties, tied to an enquiry by EnquiryId.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class FollowUpReport
    {
        public int EnquiryId { get; set; }
        public string CustomerName { get; set; }
        public string EnquiryStatus { get; set; }
        /// <summary>
        /// Both dates are text, so ordering rows by them needs parsing first.
        /// </summary>
        public string EnquiryDate { get; set; }
        public string FollowUpDate { get; set; }
        public string AssignedToName { get; set; }
        public string CompleteStatus { get; set; }
        public string EnquiryNo { get; set; }
        public string Discussion { get; set; }
        public string Feedback { get; set; }
    }
}
