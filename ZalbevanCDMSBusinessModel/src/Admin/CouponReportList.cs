/*
 * Flat row for a coupon report, with dates and amounts kept as preformatted strings and a single
 * integer count.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// Close in shape to CPNReportList but lacking TaxableAmt, CouponStatus, the dealer fields and
    /// ClaimNo, so the two types cannot stand in for each other when binding by name.
    /// </summary>
    public class CouponReportList
    {
        public int Id { get; set; } = default!;
        public string CouponTaxInvoiceNo { get; set; } = default!;
        public string CouponTaxInvoiceDate { get; set; } = default!;

        public string InstallJobCardNo { get; set; } = default!;

        public string InstallJobCardDate { get; set; } = default!;
        public string ServiceType { get; set; } = default!;
        public string InvoiceNo { get; set; } = default!;
        public string InvoiceDate { get; set; } = default!;
        public string ChassisNo { get; set; } = default!;
        public string PlantName { get; set; } = default!;
        public string CouponTaxInvoiceGenerated { get; set; } = default!;
        
        public string InvoiceUrl { get; set; } = default!;
        
        public string SaleDate { get; set; } = default!;
        public string BillingDate { get; set; } = default!;
        /// <summary>
        /// TotalCount is a plain int with no initializer, so a row that does not set it reports
        /// zero rather than null.
        /// </summary>
        public int TotalCount { get; set; }
        public string MaterialCode { get; set; } = default!;
        public string Model { get; set; } = default!;
        public string Amount { get; set; } = default!;
        public string CreditNoteNo { get; set; } = default!;
        public string CreditNoteDate { get; set; } = default!;
        public string CreditNoteUrl { get; set; } = default!;
    }
}
