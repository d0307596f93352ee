/*
 * Holds plain data shapes used around a coupon report: lookup rows for dealers, states and generic
 * id, name and code items, option pairs in value and text form, a per-row report record, a paged
 * wrapper around a list of those rows, and a wide row with four repeated column groups. None of
 * the types has behavior, and every member is an auto-property. Reference-typed properties
 * initialized with default! still start as null, because the ! only silences the compiler warning.
 * Code that reads them must therefore assign or check them first.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel;
using System.ComponentModel.DataAnnotations;
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// Declares no members, so an instance carries no data.
    /// </summary>
    public class CPNReport
    {
       
    }
    public class GetDealer
    {
        public int Id { get; set; } = default!;
        public string Name { get; set; } = default!;

    }
    /// <summary>
    /// The key here is named StateId rather than Id, so code that binds this type by property name
    /// must supply a StateId value.
    /// </summary>
    public class GetState
    {
        public int StateId { get; set; } = default!;
        public string Name { get; set; } = default!;

    }
    public class CommonObject
    {
        public int Id { get; set; } = default!;
        public int Idlong { get; set; } = default!;
        public string Name { get; set; } = default!;
        public string Code { get; set; } = default!;
    }
    /// <summary>
    /// Option pair with an integer value; the lower-case names are emitted as written by
    /// serializers that keep property casing.
    /// </summary>
    public class kendoUiMultiple
    {
        public int value { get; set; } = default!;
        public string text { get; set; } = default!;
    }
    /// <summary>
    /// One report row in which dates and most amounts are strings that arrive already formatted,
    /// while TaxableAmt alone stays a decimal that can take part in arithmetic.
    /// </summary>
    public class CPNReportList
    {
        public int Id { get; set; } = default!;
        public string CouponTaxInvoiceNo { get; set; } = default!;
        public string CouponTaxInvoiceDate { get; set; } = default!;

        public string InstallJobCardNo { get; set; } = default!;
        public string Hours { get; set; } = default!;

        public string InstallJobCardDate { get; set; } = default!;
        public string ServiceType { get; set; } = default!;
        public string InvoiceNo { get; set; } = default!;
        public string InvoiceDate { get; set; } = default!;
        public string ChassisNo { get; set; } = default!;
        public string CreditNoteUrl { get; set; } = default!;
        public string CreditNoteNo { get; set; } = default!;
        public string CreditNoteDate { get; set; } = default!;
        public string CouponStatus { get; set; } = default!;
        public string PlantName { get; set; } = default!;
        public decimal TaxableAmt { get; set; } = default!;
        public string CouponTaxInvoiceGenerated { get; set; } = default!;
        public string InvoiceUrl { get; set; } = default!;
        /// <summary>
        /// TotalCount has no initializer, so a row that never sets it reports 0.
        /// </summary>
        public int TotalCount { get; set; }
        public string DealerCode { get; set; } = default!;
        public string DealerLocation { get; set; } = default!;
        public string State { get; set; } = default!;
        public int DealerID { get; set; } = default!;
        public string SaleDate { get; set; } = default!;
        public string BillingDate { get; set; } = default!;
        public string MaterialCode { get; set; } = default!;
        public string Model { get; set; } = default!;
        public string Amount { get; set; } = default!;
        public string ClaimNo { get; set; } = default!;
    }
    /// <summary>
    /// Paged wrapper whose CouponReportList starts null and must be assigned before it is
    /// enumerated; pageSize is explicitly 0 at start.
    /// </summary>
    public class CPNReportViewModel
    {
        public IList<CPNReportList> CouponReportList { get; set; } = default!;
        public int TotalRecords { get; set; }
        public int CurrentPage { get; set; }
        public int pageSize { get; set; } = 0;
        public string json { get; set; } = default!;
    }
    /// <summary>
    /// Same pair as kendoUiMultiple, but value is a string, for options whose key is not numeric.
    /// </summary>
    public class kendoUiMultipleLoc
    {
        public string value { get; set; } = default!;
        public string text { get; set; } = default!;
    }
    /// <summary>
    /// Wide row with four parallel groups, P1 through P4, each holding dealer, amount, installation
    /// date, claim date, credit note and credit date as strings. A fifth group would need six more
    /// properties in the same pattern.
    /// </summary>
    public class CPNPanIndiaReportList
    {
        public string ChassisNo { get; set; } = default!;
        public string DealerCode { get; set; } = default!;
        public string DealerLocation { get; set; } = default!;
        public string DealerCategory { get; set; } = default!;
        public string DeliveryDate { get; set; } = default!;
        public string BillingDate { get; set; } = default!;
        public string P1Dealer { get; set; } = default!;
        public string P1Amount { get; set; } = default!;
        public string P1InstalltionDate { get; set; } = default!;
        public string P1ClaimDate { get; set; } = default!;
        public string P1CreditNote { get; set; } = default!;
        public string P1CreditDate { get; set; } = default!;
        public string P2Dealer { get; set; } = default!;
        public string P2Amount { get; set; } = default!;
        public string P2InstalltionDate { get; set; } = default!;
        public string P2ClaimDate { get; set; } = default!;
        public string P2CreditNote { get; set; } = default!;
        public string P2CreditDate { get; set; } = default!;
        public string P3Dealer { get; set; } = default!;
        public string P3Amount { get; set; } = default!;
        public string P3InstalltionDate { get; set; } = default!;
        public string P3ClaimDate { get; set; } = default!;
        public string P3CreditNote { get; set; } = default!;
        public string P3CreditDate { get; set; } = default!;
        public string P4Dealer { get; set; } = default!;
        public string P4Amount { get; set; } = default!;
        public string P4InstalltionDate { get; set; } = default!;
        public string P4ClaimDate { get; set; } = default!;
        public string P4CreditNote { get; set; } = default!;
        public string P4CreditDate { get; set; } = default!;
    }
}
