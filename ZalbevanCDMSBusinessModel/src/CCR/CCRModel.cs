/*
 * Defines the data shapes for complaint reports. Classes with DataAnnotations validation cover the
 * dealer, tractor and suggestion parts of a report. A criteria class carries search filters and
 * paging. Output classes cover listings, details, dashboards, status updates and email. Output
 * types nest: ListingModel holds ComplaintSummary rows, ComplaintSummary_details holds
 * dealer_tractor_details and SuggestionDetils lists, and CCRDashboard holds CommonModel
 * breakdowns, each collection created empty on construction. Most dates, statuses and codes are
 * strings, and no class holds behaviour beyond property storage and attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Zalbevan.CDMS.BusinessModel.CCR
{
    /// <summary>
    /// Dealer part of a report: DealerId and DealerName carry Required messages, while DealerCode
    /// has no attribute and may be left empty.
    /// </summary>
    public class DealerDetails
    {
        [Required(ErrorMessage = "Please select dealer location")]
        public int DealerId { get; set; }

        [Required(ErrorMessage = "Please enter dealer name")]
        public string DealerName { get; set; }

        public string DealerCode { get; set; }

    }

    public class TractorDetails
    {
        /// <summary>
        /// The serial number must be non-empty and made only of ASCII letters and digits. For
        /// example, "AB123" passes, while "AB-123" or "AB 123" fails the pattern. An empty string,
        /// which the pattern alone would accept, is stopped by Required.
        /// </summary>
        [Required(ErrorMessage = "Please enter serial no")]
        [RegularExpression("^[a-zA-Z0-9]*$", ErrorMessage = "Special characters are not allowed")]
        public string Tractorserialno { get; set; }

        [Required(ErrorMessage = "Please select status")]
        public string Tractorstatus { get; set; }

        [Required(ErrorMessage = "Please enter hours run")]
        [RegularExpression("^[0-9]*$", ErrorMessage = "Only numbers are not allowed")]
        public int Hoursrun { get; set; }

        /// <summary>
        /// The failure date is held as text, so the attributes only check that something was
        /// entered, not that it parses as a date.
        /// </summary>
        [Required(ErrorMessage = "Please select failure date")]
        public string FailureDate { get; set; }

        public string Model { get; set; }
        public int ModelId { get; set; }

        [Required(ErrorMessage = "Please select dealer")]
        public int adm_dealer_id { get; set; }
        public string warranty_calim_date { get; set; }
        public string Warranty_claim_no { get; set; }
        public string chasis_no { get; set; }
        public string engine_no { get; set; }
        /// <summary>
        /// The date of sale is text checked only for presence; the claim, chassis, engine,
        /// description and transport fields around it have no attributes and may stay null.
        /// </summary>
        [Required(ErrorMessage = "Please Select Date of Sale")]
        public string date_of_sale { get; set; }

        public string model_description { get; set; }
        public string transport_name { get; set; }
        public string lr_date { get; set; }
        public string lr_number { get; set; }

        [Required(ErrorMessage = "Please select Depot")]
        public int depotid { get; set; }
    }

    public class SuggestionDetils
    {
        /// <summary>
        /// The allowed set includes letters, digits, comma, apostrophe, period, space, carriage
        /// return and line feed. The \r and \n are real control characters in this ordinary C#
        /// string, so multi-line text passes. With no Required attribute, a null or empty
        /// description is accepted.
        /// </summary>
        [RegularExpression("^[a-zA-Z0-9-,'.\r\n ]*$", ErrorMessage = "Special characters are not allowed")]
        public string Description { get; set; }
    }

    /// <summary>
    /// One row of a complaint listing, as carried in ListingModel.ComplaintList. TotalNoOfCases and
    /// HoursRun are long, while HMR, dates and statuses are strings.
    /// </summary>
    public class ComplaintSummary
    {
        public int Id { get; set; }
        public string DealerCode { get; set; }
        public string State { get; set; }
        public string CCMName { get; set; }
        public string CCRNo { get; set; }
        public string FailureDate { get; set; }
        public string CCRDtNTime { get; set; }
        public string Model { get; set; }
        public string Aggregate { get; set; }
        public string Complaint { get; set; }
        public string HMR { get; set; }
        public string HOAction { get; set; }
        public string HOActionDtNTime { get; set; }
        public string CQAAction { get; set; }
        public string CutofChassis { get; set; }
        public string CutofChassisDt { get; set; }
        public string Status { get; set; }
        public long TotalNoOfCases { get; set; }
        public string HoStatus { get; set; }
        /// <summary>
        /// HoStatusId holds a numeric status beside the HoStatus text; nothing in this class keeps
        /// the two in step.
        /// </summary>
        public int HoStatusId { get; set; }
        public int Editflag { get; set; }
        public string CQAStatus { get; set; }
        public string CQAActionDate { get; set; }
        public string PDF { get; set; }
        public string TractorSerialNo { get; set; }
        public string ChasisNo { get; set; }
        public string CCRRefrenaceNo { get; set; }
        public string QAFile { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public long HoursRun { get; set; }
        public string DealerObservationAction { get; set; }
        public string CCMObservationAndAction { get; set; }
        public string ModelDescription { get; set; }
        public string EngineNo { get; set; }
        public string Depot { get; set; }
        public string Feedback { get; set; }
        public int Is_draft { get; set; }
    }

    /// <summary>
    /// Every property here also appears, with the same name and type, in ComplaintSummary, which
    /// adds HoStatusId, Editflag and the fields after PDF. Rows of this type are carried in
    /// CloserListingModel.
    /// </summary>
    public class ComplaintCloser
    {
        public int Id { get; set; }
        public string DealerCode { get; set; }
        public string State { get; set; }
        public string CCMName { get; set; }
        public string CCRNo { get; set; }
        public string FailureDate { get; set; }
        public string CCRDtNTime { get; set; }
        public string Model { get; set; }
        public string Aggregate { get; set; }
        public string Complaint { get; set; }
        public string HMR { get; set; }
        public string HOAction { get; set; }
        public string HOActionDtNTime { get; set; }
        public string CQAAction { get; set; }
        public string CutofChassis { get; set; }
        public string CutofChassisDt { get; set; }
        public string Status { get; set; }
        public long TotalNoOfCases { get; set; }
        public string HoStatus { get; set; }
        public string CQAStatus { get; set; }
        public string CQAActionDate { get; set; }
        public string PDF { get; set; }
    }

    /// <summary>
    /// Search and paging criteria for complaint lists. Unset int filters default to 0 and the
    /// nullable dates to null. The date range is held both as DateTime? and as strings, and nothing
    /// in this class keeps the two forms in step.
    /// </summary>
    public class M_CCRSearch
    {
        public int UserId { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string role { get; set; }
        public string strFromDate { get; set; }
        public string strToDate { get; set; }
        public int AggregateId { get; set; }
        public int DescriptionId { get; set; }
        public int complaintId { get; set; }
        public int StateId { get; set; }
        public int ModelId { get; set; }
        public int DealerId { get; set; }
        public int CCMId { get; set; }
        public int DealerCodeId { get; set; }
        public string ChassisNo { get; set; }
        public string PartNo { get; set; }
        /// <summary>
        /// PageIndex and PageSize are plain ints with no range check here, so zero or negative
        /// values pass through unchanged.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public string RecordType { get; set; }
        public string is_machinery { get; set; }
        public string Depot { get; set; }
    }

    /// <summary>
    /// Dashboard totals plus three breakdowns of CommonModel rows. Each list is created empty on
    /// construction, so a new object can be filled with Add without a null check.
    /// </summary>
    public class CCRDashboard
    {
        public int TotalCount { get; set; }
        public int Pending { get; set; }
        public int Closed { get; set; }
        public int Open { get; set; }
        public decimal AvgRating { get; set; }
        public IList<CommonModel> HourRun { get; set; } = new List<CommonModel>();
        public IList<CommonModel> Model { get; set; } = new List<CommonModel>();
        public IList<CommonModel> Zone { get; set; } = new List<CommonModel>();
    }

    /// <summary>
    /// Full detail of one complaint. The nested tractor/dealer and suggestion lists are created
    /// empty, so a new instance can be filled without null checks.
    /// </summary>
    public class ComplaintSummary_details
    {
        public string State { get; set; }
        public string CCMName { get; set; }
        public string CCRNo { get; set; }
        public string CCRDtNTime { get; set; }
        public string Status { get; set; }
        public string Aggregate { get; set; }
        public string Complaint { get; set; }
        public string HMR { get; set; }
        public string HOAction { get; set; }
        public string HOActionRemark { get; set; }
        public string HOActionDtNTime { get; set; }
        public string CQAAction { get; set; }
        public string CutofChassis { get; set; }
        public string CutofChassisDt { get; set; }
        public string Severity { get; set; }
        public string CcmNumber { get; set; }
        public string ComplaintReportedByCustomer { get; set; }

        public List<dealer_tractor_details> lstTractDealerDetails { get; set; } = new List<dealer_tractor_details>();
        public List<SuggestionDetils> lstSuggestion { get; set; } = new List<SuggestionDetils>();

        public long TotalNoOfCases { get; set; }
        public string DealerObservationAction { get; set; }
        /// <summary>
        /// file1 to file5 give five fixed attachment slots as strings, separate from QA_File;
        /// unused slots stay null.
        /// </summary>
        public string file1 { get; set; }
        public string file2 { get; set; }
        public string file3 { get; set; }
        public string file4 { get; set; }
        public string file5 { get; set; }
        public string QA_File { get; set; }
        /// <summary>
        /// IssimilarCCR is a bool, and SimilarCCRReason is free text beside it with no rule here
        /// tying the two.
        /// </summary>
        public bool IssimilarCCR { get; set; }
        public string SimilarCCRReason { get; set; }
        public string Objective { get; set; }
        public string CCRStage { get; set; }
        public string CCMObservationAndAction { get; set; }
        public string InteriAction { get; set; }
        public string PermanentAction { get; set; }
        public string PermanentActionDate { get; set; }
        public string CutofChassisNo { get; set; }
        public string QAActionRemark { get; set; }
        public string QAActionDtNTime { get; set; }
        public string ApplicationRevelant { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public string Depot { get; set; }
        public string Feedback { get; set; }
    }

    /// <summary>
    /// One entry of ComplaintSummary_details.lstTractDealerDetails. HoursRun is long here, unlike
    /// the int Hoursrun of TractorDetails.
    /// </summary>
    public class dealer_tractor_details
    {
        public string DealerContactPerson { get; set; }
        public string DealerContactPhone { get; set; }
        public string TractorSerialNo { get; set; }
        public long HoursRun { get; set; }
        public string EngineNo { get; set; }
        public string Model { get; set; }
        public string FailureDate { get; set; }
        public string Dealer { get; set; }
        public string DealerLOcation { get; set; }
        public string TractorStatus { get; set; }
        public string DateOfSale { get; set; }
        public string ModelDescription { get; set; }
        public string Depot { get; set; }
    }

    /// <summary>
    /// A page of ComplaintSummary rows plus TotalRecords and PagePerSize counts; ComplaintList
    /// starts as an empty list on construction.
    /// </summary>
    public class ListingModel
    {
        public int TotalRecords { get; set; }
        public int PagePerSize { get; set; }
        public IList<ComplaintSummary> ComplaintList { get; set; } = new List<ComplaintSummary>();
    }

    /// <summary>
    /// Same shape as ListingModel, but over ComplaintCloser rows.
    /// </summary>
    public class CloserListingModel
    {
        public int TotalRecords { get; set; }
        public int PagePerSize { get; set; }
        public IList<ComplaintCloser> ComplaintCloserList { get; set; } = new List<ComplaintCloser>();
    }

    /// <summary>
    /// A name, code and count triple used for every breakdown list in CCRDashboard. TotalCount is
    /// long, although the dashboard's own totals are int.
    /// </summary>
    public class CommonModel
    {
        public string Name { get; set; }
        public long TotalCount { get; set; }
        public string Code { get; set; }
    }

    /// <summary>
    /// Status update with three groups. QA has an id, date, remarks, file and ChassisNo; HO has an
    /// id, date and remarks; the general group has StatusId and Remarks. Dates are strings, and
    /// unset ids default to 0.
    /// </summary>
    public class CCRStatus
    {       
        public int QAStatusId { get; set; }
        public string QAActionDate { get; set; }
        public string QARemarks { get; set; }
        public string QAFile { get; set; }
        public string ChassisNo { get; set; }
        public int HOStatusId { get; set; }
        public string HOActionDate { get; set; }
        public string HORemarks { get; set; }
        public int StatusId { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// Addresses, subject and body are plain strings; nothing here checks address format or how
    /// several recipients are separated.
    /// </summary>
    public class EmailDetails
    {

        public string ToEmail { get; set; }
        public int Id { get; set; }
        public string CCEmail { get; set; }
        public string BCCEmail { get; set; }
        public string EmailSubject { get; set; }
        public string EmailContent { get; set; }
        public string DisplayName { get; set; }

    }

    public class PartDetails
    {
        public string part_description { get; set; }
    }
}
