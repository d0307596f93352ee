/*
 * Carries everything needed to render one invoice document: dealer, customer and vendor headers,
 * invoice-wide totals, and four lists of detail rows. M_Invoice_Details owns the lists of
 * M_Invoice_Part lines, M_invoice_HsnSac summaries and M_Invoice_Tax rows, and the row classes
 * have no link back to it. Every amount is a stored decimal and every date or time a string, and
 * no member computes or checks one value from another, so totals agree with the rows only if
 * whatever fills them makes them agree.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Invoice_Details
    {
        /// <summary>
        /// This CUST_ total sits beside Total_IGST, matching the CUST_IGSTRate and CUST_IGSTAmount
        /// pair on each part and HSN row; the two are separate fields and nothing here sets one
        /// from the other.
        /// </summary>
        public decimal CUST_Total_IGST { get; set; }

        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerDescription { get; set; }
        public string DealerCode { get; set; }
        public string DealerLocation { get; set; }
        public string BranchLocation { get; set; }
        public string DealerAddress { get; set; }
        public string DealerGST { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string InvoiceType { get; set; }
        public string InvoiceCategory { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string ChasisNo { get; set; }
        public string RegNo { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string CustomerPhone { get; set; }
        public string CustomerAddress1 { get; set; }
        public string CustomerAddress2 { get; set; }
        public string CustomerVillage { get; set; }
        public string CustomerTehsil { get; set; }
        public string CustomerDistrict { get; set; }

        public string VendorName { get; set; }
        public string VendorAddress { get; set; }
        public string VendorCity { get; set; }
        public string VendorGST { get; set; }

        /// <summary>
        /// Invoice-wide sums are stored, not derived: two part lines of Qty 2 and 3 do not by
        /// themselves make Total_Qty 5.
        /// </summary>
        public int Total_Qty { get; set; }
        public decimal Total_SellPrice { get; set; }
        public decimal Total_Discount { get; set; }
        public decimal Total_Taxable { get; set; }
        public decimal Total_CGST { get; set; }
        public decimal Total_SGST { get; set; }
        public decimal Total_IGST { get; set; }
        public decimal Total_Amount { get; set; }
        public decimal GrandTotal { get; set; }
        public decimal GrandDiscount { get; set; }

        /// <summary>
        /// RoundOff is its own field, so any rounding of GrandTotal is applied by the code that
        /// fills this object.
        /// </summary>
        public decimal RoundOff { get; set; }
        public decimal HsnSacTax { get; set; }

        public decimal Misc_Discount { get; set; }
        public decimal Misc_Charge { get; set; }
        public decimal MarginAmount { get; set; }
        public string Remarks { get; set; }

        public string CreatedBy { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string TNC { get; set; }
        public string CustomerGstIn { get; set; }

        /// <summary>
        /// The lists start empty rather than null, so rendering code can loop over them on a fresh
        /// object; assigning null replaces that.
        /// </summary>
        public List<M_Invoice_Part> Parts { get; set; } = new List<M_Invoice_Part>();
        public List<M_invoice_HsnSac> HsnSacs { get; set; } = new List<M_invoice_HsnSac>();
        public List<M_Invoice_Tax> Taxes { get; set; } = new List<M_Invoice_Tax>();
        /// <summary>
        /// Taxes_Slab uses the same percent-and-amount row type as Taxes but is a separate list;
        /// nothing here keeps the two in step.
        /// </summary>
        public List<M_Invoice_Tax> Taxes_Slab { get; set; } = new List<M_Invoice_Tax>();
    }


    /// <summary>
    /// One invoice line; SrNo is a plain number the filler sets, not an index kept in step with the
    /// line's place in Parts.
    /// </summary>
    public class M_Invoice_Part
    {
        public int SrNo { get; set; }
        public string PartNo { get; set; }
        public string HSNCode { get; set; }
        public string PartDesc { get; set; }
        public int Qty { get; set; }
        public decimal SellPrice { get; set; }
        public decimal Discount { get; set; }
        public decimal Taxable { get; set; }
        public decimal CGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal IGSTAmount { get; set; }
        public decimal Total { get; set; }
        public decimal CUST_IGSTRate { get; set; }
        public decimal CUST_IGSTAmount { get; set; }
    }


    /// <summary>
    /// Per-HSN/SAC tax summary row; its Taxable and tax amounts are stored values, not sums over
    /// matching part lines.
    /// </summary>
    public class M_invoice_HsnSac
    {
        public int SrlNo { get; set; }
        public string HsnSac { get; set; }
        public decimal Taxable { get; set; }
        public decimal CGSTRate { get; set; }
        public decimal CGSTAmount { get; set; }
        public decimal SGSTRate { get; set; }
        public decimal SGSTAmount { get; set; }
        public decimal IGSTRate { get; set; }
        public decimal IGSTAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal CUST_IGSTRate { get; set; }
        public decimal CUST_IGSTAmount { get; set; }
    }

    /// <summary>
    /// Minimal row pairing a tax percent with an amount, used by both Taxes and Taxes_Slab.
    /// </summary>
    public class M_Invoice_Tax
    {
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
    }



}
