/*
 * Carries one row of an enquiry export as a flat record of string properties with no behaviour, so
 * whoever fills or reads it does all parsing and formatting. Every property starts null and no
 * member checks or converts a value.
 */
namespace Zalbevan.CDMS.BusinessModel.Presales
{
    /// <summary>
    /// One enquiry row of the call center Excel export; every column is text.
    /// </summary>
    public class EnquiryExcel
    {
        public string DealerCode { get; set; }
        public string Location { get; set; }
        public string SalesmanName { get; set; }
        public string SalesmanMobileNumber { get; set; }
        public string RCNMName { get; set; }
        public string RCNMNumber { get; set; }
        public string EnquiryNumber { get; set; }
        /// <summary>
        /// Both dates on this row are text, so their format depends on whoever fills it; sort or
        /// compare them only after parsing.
        /// </summary>
        public string EnquiryGenerationDate { get; set; }
        public string CallcenterContactDate { get; set; }
        public string CustomerName { get; set; }
        public string MobileNumber { get; set; }
        public string PreferredModel { get; set; }
        public string AgentName { get; set; }
        public string Status { get; set; }
        public string ContactValidation { get; set; }
        public string ReceiptofEinformation { get; set; }
        public string AdditionalInforequirement { get; set; }
        public string Remark { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Tehsil { get; set; }
        public string Village { get; set; }
        public string RejectReason { get; set; }
        /// <summary>
        /// A count kept as text like every other column; convert it before doing arithmetic with
        /// it.
        /// </summary>
        public string SkipCount { get; set; }
    }
}
