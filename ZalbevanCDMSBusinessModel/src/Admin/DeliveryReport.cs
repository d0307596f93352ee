/*
 * Models for a delivery report. Search criteria go in, and a paged container comes back holding
 * delivery rows plus an enquiry tally. Dates appear twice: once as nullable DateTime values and
 * once as the S_Date/E_Date strings. Nothing here keeps the two forms in step, so whoever fills
 * one must fill the other if both are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class Delivery_Detailed
    {
        /// <summary>
        /// Declared as a public field rather than a property, so reflection or binding that walks
        /// only properties will not see it.
        /// </summary>
        public int page_size;
        public List<DeliveryDetails> listDeliveryDetails { get; set; }
        /// <summary>
        /// Nullable so that an absent page index can be told apart from the first page, index 0.
        /// </summary>
        public int? page_index { get; set; }

        /// <summary>
        /// Nullable, so an unset date is null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// The page count is kept as text, so a caller has to parse it before doing any arithmetic
        /// with it.
        /// </summary>
        public string SetPageCount { get; set; }

        public string Role { get; set; }
        public string Message { get; set; }
        public string S_Date { get; set; }
        public string E_Date { get; set; }

        public EnquiryCount EnquiryCount { get; set; }
    }
    public class DeliveryReportSearch_Criteria
    {
        /// <summary>
        /// [Required] on a nullable DateTime makes DataAnnotations validation fail when the date is
        /// missing. On a non-nullable DateTime the attribute could never fail, because the default
        /// value would always be present.
        /// </summary>
        [Required]
        public DateTime? StartDate { get; set; }
        [Required]
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Plain ints, so any filter that is not posted arrives as 0, and 0 cannot be told apart
        /// from an explicit zero.
        /// </summary>
        public int IsApproved { get; set; }
        public int Emp_Id { get; set; }
        public int StateId { get; set; }
        public int CodeOrLocation { get; set; }
        public int UserId { get; set; }
        public string Status { get; set; }
        public string NameOrMob { get; set; }
        public string Role { get; set; }
        public string S_Date { get; set; }
        public string E_Date { get; set; }
        public int CompanyId { get; set; }
    }
    public class DeliveryDetails
    {
        public string CustomerName { get; set; }
        public int trn_outward_id { get; set; }
        public int IsCheckBox { get; set; }
        public string Tehsil { get; set; }
        public string DealerCode { get; set; }
        public string Dealership { get; set; }
        public string Location { get; set; }
        public string chasis_no { get; set; }
        /// <summary>
        /// The delivery date exists both as a nullable DateTime and as the string date_delivered1.
        /// Each is set separately.
        /// </summary>
        public DateTime? date_delivered { get; set; }
        public string date_delivered1 { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string DealerLocation { get; set; }
        public string Model { get; set; }
        public string mob_number { get; set; }
        public string Village { get; set; }
        public string Isdisabled { get; set; }
        public string District { get; set; }
        public string Tehsile { get; set; }
        /// <summary>
        /// Nullable, so a row without a status value stays null instead of becoming 0.
        /// </summary>
        public int? Status { get; set; }
        public string Date_Delivery_Approval { get; set; }
        public string Company { get; set; }
        public string ModelType { get; set; }
        public string Material { get; set; }
        public string State { get; set; }
        public string EmployeeName { get; set; }
        public string Landline { get; set; }
        public string CustType { get; set; }
        public string ActualBillingDealer { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
    }
}
