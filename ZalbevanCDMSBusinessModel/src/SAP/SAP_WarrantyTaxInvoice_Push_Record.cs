/*
 * Holds one warranty tax invoice row to push, with integer ClaimId and TaxInvoiceId and with
 * document, credit note, old and new tax invoice numbers and their dates as strings.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    public class SAP_WarrantyTaxInvoice_Push_Record
    {
        public int ClaimId { get; set; }
        public int TaxInvoiceId { get; set; }
        public string SalesOrg { get; set; }
        public string DealerCode { get; set; }
        public string RefNo { get; set; }
        public string AccDocNo { get; set; }
        public string DocPostDate { get; set; }
        public string CrdtNoteNo { get; set; }
        public string CrdtNoteDate { get; set; }
        public string TaxInvoiceNo { get; set; }
        public string TaxInvoiceDate { get; set; }
        /// <summary>
        /// The new invoice pair sits beside TaxInvoiceNo and TaxInvoiceDate, so one row holds both,
        /// and nothing here copies one pair into the other.
        /// </summary>
        public string NewTaxInvoiceNo { get; set; }
        public string NewTaxInvoiceDate { get; set; }
        public string Division { get; set; }
        public string DBFlag { get; set; }
    }
}
