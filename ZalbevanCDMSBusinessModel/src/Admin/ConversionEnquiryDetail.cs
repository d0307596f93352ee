/*
 * Carries one row of an enquiry conversion listing: the enquiry and its invoice, the chassis, the
 * customer and address, the model and salesman, and one user's action with its decision and
 * remarks.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// Admin lookup or report row.
    /// </summary>
    public class ConversionEnquiryDetail
    {
        public string StatusType { get; set; }
        public int EnquiryId { get; set; }
        public string EnquiryNumber { get; set; }
        /// <summary>
        /// EnquiryDate and InvoiceDate are plain strings, so no date parsing or date ordering
        /// happens on this type.
        /// </summary>
        public string EnquiryDate { get; set; }
        public string InvoiceDate { get; set; }
        public string InvoiceNo { get; set; }
        public string ChassisNumber { get; set; }
        public string MobileNumber { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string Address { get; set; }
        public string Pincode { get; set; }
        public string ModelName { get; set; }
        public string SalesmanName { get; set; }
        public string Status { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Nullable, so a row without an action date stays null instead of defaulting to
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime? ActionDate { get; set; }
        public string DecisionName { get; set; }
        public string Remarks { get; set; }
    }
}
