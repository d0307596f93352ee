/*
 * Models for an enquiry report. Search criteria filter the enquiries, and a paged container
 * returns the detail rows, HOT/WARM/COLD/TOTAL counts and dropdown lists for enquiry source and
 * call-centre status. The criteria and container share most field names but differ in nullability:
 * ZoneId is int? in the criteria and int in the container. Copying one into the other therefore
 * needs an explicit rule for null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class Enquiry_Detailed
    {
        /// <summary>
        /// A public field, not a property, so code that reflects over properties alone will skip
        /// it.
        /// </summary>
        public int page_size;
        public string status { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string SearchText { get; set; }
        /// <summary>
        /// StateIds and StateId are both single nullable ints and are set independently of each
        /// other.
        /// </summary>
        public int? StateIds { get; set; }
        public int? StateId { get; set; }
        public int ZoneId { get; set; }
        public string srchtxt_dds { get; set; }
        public string enq_Status { get; set; }
        public string cc_Status { get; set; }
        public string Source { get; set; }
        public string SetPageCount { get; set; }
        /// <summary>
        /// These counts duplicate those in the EnquiryCount property below. Nothing links the two
        /// sets, so they can disagree unless both are filled from the same source.
        /// </summary>
        public int HOT { get; set; }
        public int WARM { get; set; }
        public int COLD { get; set; }
        public int TOTAL { get; set; }
        public int Emp_Id { get; set; }
        public string Role { get; set; }

        public string Message { get; set; }
        public string S_Date { get; set; }
        public string E_Date { get; set; }

        public EnquiryCount EnquiryCount { get; set; }
        public List<EnquiryDetailed> listEnquiryDetailed { get; set; }
    }

    /// <summary>
    /// TOTAL is stored, not computed. With HOT 3, WARM 2 and COLD 1, TOTAL stays whatever it was
    /// given, which is 0 if it was never set, rather than 6.
    /// </summary>
    public class EnquiryCount
    {
        public int HOT { get; set; }
        public int COLD { get; set; }
        public int WARM { get; set; }
        public int TOTAL { get; set; }
    }

    /// <summary>
    /// A single report row. Every field, including dates and mobile numbers, is a string, so no
    /// date parsing or number formatting happens in this model.
    /// </summary>
    public class EnquiryDetailed
    {
        public string State { get; set; }
        public string SH { get; set; }
        public string ZH { get; set; }
        public string AM { get; set; }
        public string TM { get; set; }
        public string DealerCode { get; set; }
        public string DealerShip { get; set; }
        public string DealerLocation { get; set; }
        public string SourceOfEnquiry { get; set; }
        public string Salesman { get; set; }
        public string Rcnm { get; set; }
        public string Salesmanager { get; set; }
        public string enquiry_no { get; set; }
        public string enquiry_date { get; set; }
        public string customer_name { get; set; }
        public string Village { get; set; }
        public string Tehsil { get; set; }
        public string District { get; set; }
        public string model_name { get; set; }
        public string exp_purchase_date { get; set; }
        public string enquiry_status { get; set; }
        public string CallCenterContactDate { get; set; }
        public string callCenterStatus { get; set; }
        public string callCenterRemarks { get; set; }
        public string callCenterRejectionReason { get; set; }
        public string CustomerMobileNumber { get; set; }
        public string Remarks { get; set; }
        public string lastFollowupdate { get; set; }
    }

    /// <summary>
    /// Bundles the two dropdown sources, enquiry source and call-centre status, so both can be
    /// loaded in one response.
    /// </summary>
    public class Enq_CC_DrpDown
    {
        public List<GetEnquirySource> listGetEnquirySource { get; set; }
        public List<GetCallCenterStatus> listGetCallCenterStatus { get; set; }
    }

    public class GetEnquirySource
    {
        public int EnqyuirySourceId { get; set; }
        public string Source { get; set; }
    }

    public class GetCallCenterStatus
    {
        public int CC_StatusId { get; set; }
        public string cc_Status { get; set; }
    }

    public class EnquiryReportSearch_Criteria
    {
        /// <summary>
        /// [Required] on a nullable DateTime fails validation when the value is null, which makes
        /// both dates mandatory for a search.
        /// </summary>
        [Required]
        public DateTime? StartDate { get; set; }
        [Required]
        public DateTime? EndDate { get; set; }
        public string SearchText { get; set; }
        public int? StateIds { get; set; }
        public int? StateId { get; set; }
        /// <summary>
        /// Nullable here but a plain int on Enquiry_Detailed, so assigning this to that needs an
        /// explicit fallback such as ?? 0.
        /// </summary>
        public int? ZoneId { get; set; }
        public string srchtxt_dds { get; set; }
        public string enq_Status { get; set; }
        public string cc_Status { get; set; }
        public string Source { get; set; }
        public string SetPageCount { get; set; }
        /// <summary>
        /// These counts are part of the criteria type as well, so they travel with a search
        /// request. Any that are not supplied read as 0.
        /// </summary>
        public int HOT { get; set; }
        public int WARM { get; set; }
        public int COLD { get; set; }
        public int TOTAL { get; set; }

        public int Emp_Id { get; set; }
        public string Role { get; set; }
        public string Message { get; set; }
        public string S_Date { get; set; }
        public string E_Date { get; set; }
        public int CompanyId { get; set; }
    }
}
