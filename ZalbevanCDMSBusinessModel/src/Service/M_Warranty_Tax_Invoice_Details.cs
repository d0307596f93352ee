/*
 * Groups the values for one warranty tax invoice: header and party values on
 * M_Warranty_Tax_Invoice_Details, plus one M_Warranty_Tax_Invoice_Part per part line and one
 * M_Warranty_Tax_Invoice_Labour per labour line in its two lists. The classes have no behaviour
 * and nothing here sums lines into totals, so whoever fills them sets every figure. Dates, numbers
 * and identifiers on the header are plain strings, so their format is whatever the filler writes.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// Warranty tax invoice of one claim, with its part and labour lines, for the PDF.
    /// </summary>
    public class M_Warranty_Tax_Invoice_Details
    {
        /// <summary>
        /// A new instance leaves this and every other string null and every number 0 until set.
        /// </summary>
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerDescription { get; set; }
        public string DealerCode { get; set; }
        public string DealerGST { get; set; }
        public string DealerAddress { get; set; }
        public string DealerLocation { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }
        public string TaxInvoiceNo { get; set; }
        public string TaxInvoiceDate { get; set; }
        public string FailureType { get; set; }
        public string ChasisNo { get; set; }
        public string BillToPartyGST { get; set; }
        public string DealerState { get; set; }
        public string ClaimPlantState { get; set; }
        public string ClaimPlant { get; set; }
        public string ComplaintDate { get; set; }
        /// <summary>
        /// GrandTotal, like the four Tot_ figures below, is stored rather than computed, so it
        /// matches the line lists only if the filler keeps them in step.
        /// </summary>
        public decimal GrandTotal { get; set; }
        public string TaxInvoiceCreditNo { get; set; }
        public string TaxInvoiceCreditDate { get; set; }
        public string ShipToPartyName { get; set; }
        public string ShipToPartyGST { get; set; }
        /// <summary>
        /// A string flag, not a bool, so code that checks it compares text.
        /// </summary>
        public string is_machinery { get; set; }
        public string IRN { get; set; }
        public string AckNo { get; set; }
        public string AckDate { get; set; }
        public string SignedQRCode { get; set; }
        public string BillToParty { get; set; }
        /// <summary>
        /// The part and labour tax and amount totals are separate from GrandTotal and from each
        /// line's own Total, and nothing here links them.
        /// </summary>
        public decimal Tot_Part_Tax { get; set; }
        public decimal Tot_Part_Amount { get; set; }
        public decimal Tot_Labour_Tax { get; set; }
        public decimal Tot_Labour_Amount { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so code that adds lines or loops over them
        /// needs no null check unless a caller assigns null.
        /// </summary>
        public List<M_Warranty_Tax_Invoice_Part> Parts { get; set; } = new List<M_Warranty_Tax_Invoice_Part>();
        public List<M_Warranty_Tax_Invoice_Labour> Labours { get; set; } = new List<M_Warranty_Tax_Invoice_Labour>();
    }

    /// <summary>
    /// One part line of a warranty tax invoice.
    /// </summary>
    public class M_Warranty_Tax_Invoice_Part
    {
        /// <summary>
        /// The line does not number itself, so the filler assigns SrNo.
        /// </summary>
        public int SrNo { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public string HSNCode { get; set; }
        /// <summary>
        /// Quantity is a whole number, while Rate and the tax figures are decimal so money stays
        /// exact.
        /// </summary>
        public int Qty { get; set; }
        public decimal Rate { get; set; }
        public decimal Taxable { get; set; }
        /// <summary>
        /// Each tax has a rate and an amount field, and the amount is not derived from the rate
        /// here.
        /// </summary>
        public decimal CGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal IGSTAmount { get; set; }
        public decimal Total { get; set; }
    }

    /// <summary>
    /// One labour line of a warranty tax invoice.
    /// </summary>
    public class M_Warranty_Tax_Invoice_Labour
    {
        public int SrNo { get; set; }
        public string LabourCode { get; set; }
        public string LabourDesc { get; set; }
        public string SACCode { get; set; }
        /// <summary>
        /// Hours is decimal, so fractional hours fit, unlike the whole-number Qty on part lines.
        /// </summary>
        public decimal Hours { get; set; }
        public decimal Amount { get; set; }
        public decimal CGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal IGSTAmount { get; set; }
        public decimal Total { get; set; }
    }
}
