/*
 * One row of an enquiry conversion report, linking an enquiry to the invoice and chassis it led
 * to, the customer and salesman, and the last recorded action with its decision and remarks.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class EnquiryConversion
    {
        public string StatusType { get; set; }
        public int EnquiryId { get; set; }
        public string EnquiryNumber { get; set; }
        /// <summary>
        /// Enquiry and invoice dates are plain strings in whatever format the source supplies. Only
        /// ActionDate is a typed, nullable date.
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
        /// <summary>
        /// Nullable, so a row with no acting user holds null here rather than 0.
        /// </summary>
        public int? UserId { get; set; }
        public string UserName { get; set; }
        public DateTime? ActionDate { get; set; }
        public string DecisionName { get; set; }
        public string Remarks { get; set; }
        public long RowNum { get; set; }
        public int TotalRecords { get; set; }
    }
}
