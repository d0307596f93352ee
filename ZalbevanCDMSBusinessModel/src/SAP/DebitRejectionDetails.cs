/*
 * Holds one debit or rejection line for a dealer claim, repeating the claim, amount and part
 * fields of CreditDebitDetails and adding RejectedType, CreditNoteMOM and
 * PartialRejectionTaxInvoice.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class DebitRejectionDetails
    {
        public string DealerCode { get; set; }

        public string ClaimNo { get; set; }

        public string ChasisNo { get; set; }

        public string ClaimDate { get; set; }

        public string LrNo { get; set; }

        public string LrDate { get; set; }

        /// <summary>
        /// The amounts default to 0 and are set one by one; no total is derived from them here.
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

        public string RejectedType { get; set; }

        public string CreditNoteMOM { get; set; }

        public string PartialRejectionTaxInvoice { get; set; }
    }
}
