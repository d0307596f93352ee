/*
 * Holds one credit-note line for a dealer claim: claim and part identifiers, four decimal amounts
 * and rejection details, as plain auto-properties with no validation.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class CreditDebitDetails
    {
        public string DealerCode { get; set; }

        public string ClaimNo { get; set; }

        public string ChasisNo { get; set; }

        /// <summary>
        /// Dates are kept as strings here, so no format or ordering is checked, and an unset date
        /// is null.
        /// </summary>
        public string ClaimDate { get; set; }

        public string LrNo { get; set; }

        public string LrDate { get; set; }

        /// <summary>
        /// The decimal amounts default to 0, and nothing here keeps FinalAmount in line with
        /// ApprovedAmount or RejectedAmount, so callers set each one.
        /// </summary>
        public decimal ClaimAmount { get; set; }

        public string CreditNote { get; set; }

        public string CreditDate { get; set; }

        public decimal ApprovedAmount { get; set; }

        public decimal RejectedAmount { get; set; }

        public decimal FinalAmount { get; set; }

        public string PartNo { get; set; }

        public string PartDescription { get; set; }

        public string AdditionalInfo { get; set; }

        public string RejectedCode { get; set; }

        public string RejectedReason { get; set; }

        public string tax_invoice_no { get; set; }

        public string tax_invoice_date { get; set; }

    }
}
