/*
 * Detail model for one coupon tax invoice, carrying service data, GST rates and amounts, TDS, a
 * total, credit-note data and the bill-to party. Money figures are decimals for exact arithmetic,
 * while TdsRate is kept as a string.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class CouponReportModel
    {
       
        /// <summary>
        /// Id is int?, so an unset Id reads as null instead of 0.
        /// </summary>
        public int? Id { get; set; }
        public string? CouponTaxInvoiceNo { get; set; } = default!;
        public string? CouponTaxInvoiceDate { get; set; } = default!;
        
        public string InvoiceUrl { get; set; } = default!;

         public string? InstallJobCardNo { get; set; } = default!;

        /// <summary>
        /// InstallJobCardDate and ServiceDate are DateTime? here, while CouponTaxInvoiceDate and
        /// InvoiceDate stay strings, so only the first two need formatting for display.
        /// </summary>
        public DateTime? InstallJobCardDate { get; set; } = default!;
        public string? ServiceType { get; set; } = default!;
        public string? InvoiceNo { get; set; } = default!;
        public string? InvoiceDate { get; set; } = default!;
        public string? ChassisNo { get; set; } = default!;
        public string? PlantName { get; set; } = default!;
        public string? CouponTaxInvoiceGenerated { get; set; } = default!;
        public DateTime? ServiceDate { get; set; }
        public long ServiceHr { get; set; } = default!;
        public string SACcode { get; set; } = default!;
        public decimal TaxableAmt { get; set; } = default!;
        /// <summary>
        /// IGST and the SGST/CGST pair are separate fields. Nothing here computes amounts from
        /// rates or Total from its parts, so whatever fills the model must keep them consistent.
        /// </summary>
        public decimal IGSTrate { get; set; } = default!;
        public decimal SGSTrate { get; set; } = default!;
        public decimal CGSTrate { get; set; } = default!;
        public decimal IGSTamt { get; set; } = default!;
        public decimal SGSTamt { get; set; } = default!;
       public decimal CGSTamt { get; set; } = default!;
        public decimal Total { get; set; } = default!;
        public decimal TDSAmt { get; set; } = default!;
        public string TdsRate { get; set; } = default!;
        public string CreditNoteNo { get; set; } = default!;
       public DateTime? CreditDate { get; set; } = default!;
        public string BillToParty { get; set; } = default!;
        public string BillToPartyGST { get; set; } = default!;
        public string ModelNme { get; set; } = default!;
    }
}
