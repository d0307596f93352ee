/*
 * Collects every filter a report request may carry; the numeric and date filters are nullable so
 * that an absent filter differs from zero or DateTime.MinValue.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.Reports
{
    /// <summary>
    /// Filter values of a report request; an unset filter is null.
    /// </summary>
    public class ReportFilters
    {
        public int? ZoneId { get; set; }
        public int? StateId { get; set; }
        public int? AreaOfficeId { get; set; }
        public int? DealerId { get; set; }
        public int? BranchId { get; set; }
        public int? ModelId { get; set; }
        public int? VariantId { get; set; }
        public int? FinancialYearId { get; set; }
        public int? SalesmanId { get; set; }
        public int? SalesManagerId { get; set; }
        /// <summary>
        /// No member checks that StartDate precedes EndDate, and either may be null on its own.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// The string filters have no fixed value set here; null marks them unset as well.
        /// </summary>
        public string EnquiryStatus { get; set; }
        public string EnquiryConversion { get; set; }
        public string InvoiceType { get; set; }
        public string CompleteStatus { get; set; }
        public string ReportType { get; set; }
    }
}
