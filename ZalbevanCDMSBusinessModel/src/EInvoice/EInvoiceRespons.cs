/*
 * Combines the e-invoice service's registration result with the local invoice it belongs to. The
 * result covers the acknowledgement, IRN, signed invoice and QR code, and e-way bill; the local
 * side is the invoice id, type, dealer and PDF path, plus error text.
 */
namespace Zalbevan.CDMS.BusinessModel.EInvoice
{
    /// <summary>
    /// The e-invoice (IRN) service's answer for one invoice, plus the local invoice it belongs to.
    /// </summary>
    public class EInvoiceRespons
    {
        /// <summary>
        /// The acknowledgement number is a long, but its date and every e-way bill date are held as
        /// strings.
        /// </summary>
        public long AckNo { get; set; }
        public string AckDt { get; set; }
        public string Irn { get; set; }
        public string SignedInvoice { get; set; }
        public string SignedQRCode { get; set; }
        public string EwbNo { get; set; }
        public string EwbDt { get; set; }
        public string EwbValidTill { get; set; }
        public string Remarks { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// TaxInvoiceId, InvoiceType and DealerId link this response to the local invoice record.
        /// </summary>
        public int TaxInvoiceId { get; set; }
        public string InvoiceType { get; set; }
        public int DealerId { get; set; }
        public string PDFPath { get; set; }
        public string errorjson { get; set; }
        public string errormsg { get; set; }
    }
}
