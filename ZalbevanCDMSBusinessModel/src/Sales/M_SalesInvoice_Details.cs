/*
 * Gathers everything a sales invoice shows: a dealer and branch header, customer and payment
 * fields, then four line collections (Materials, Accessories, Miscs, HsnSacs) and an Insurance
 * list, each followed by its own stored totals. The lists start empty rather than null, so callers
 * can add to them or loop over them at once. None of the totals, RoundOff or GrandTotal is
 * computed here; whoever fills the object must keep them in step with the lines, because the class
 * never checks that.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SalesInvoice_Details
    {
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerDescription { get; set; }
        public string DealerGST { get; set; }
        public string DealerAddress { get; set; }
        public string DealerLocation { get; set; }
        public string BranchLocation { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string CustomerPhoneNo { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerDistrict { get; set; }
        public string CustomerTehsil { get; set; }
        public string CustomerVillage { get; set; }
        public string MOP { get; set; }
        public string HypothecatedLocation { get; set; }
        public string HypothecatedTo { get; set; }
        /// <summary>
        /// Decimal keeps amounts exact in base ten, so 0.10 + 0.20 is exactly 0.30.
        /// </summary>
        public decimal RoundOff { get; set; }
        public decimal GrandTotal { get; set; }
        public string CreatedBy { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string TNC { get; set; }
        public string CustomerGstIn { get; set; }
        public List<M_Sales_invoice_Material> Materials { get; set; } = new List<M_Sales_invoice_Material>();
        /// <summary>
        /// This total is an int, matching the int Qty on each M_Sales_invoice_Material line.
        /// </summary>
        public int TR_Total_Qty { get; set; }
        public decimal TR_Total_SellPrice { get; set; }
        public decimal TR_Total_Amount { get; set; }
        public decimal TR_Total_Discount { get; set; }
        public decimal TR_Total_Taxable { get; set; }
        public decimal TR_Total_CGST { get; set; }
        public decimal TR_Total_SGST { get; set; }
        public decimal TR_Total_IGST { get; set; }
        public List<M_Sales_invoice_Accessory> Accessories { get; set; } = new List<M_Sales_invoice_Accessory>();
        public int ACC_Total_Qty { get; set; }
        public decimal ACC_Total_SellPrice { get; set; }
        public decimal ACC_Total_Amount { get; set; }
        public decimal ACC_Total_Discount { get; set; }
        public decimal ACC_Total_Taxable { get; set; }
        public decimal ACC_Total_CGST { get; set; }
        public decimal ACC_Total_SGST { get; set; }
        public decimal ACC_Total_IGST { get; set; }
        public List<M_Sales_invoice_Misc> Miscs { get; set; } = new List<M_Sales_invoice_Misc>();
        /// <summary>
        /// This group has no quantity total, matching M_Sales_invoice_Misc, whose lines carry no
        /// Qty.
        /// </summary>
        public decimal MISC_Total_Price { get; set; }
        public decimal MISC_Total_Discount { get; set; }
        public decimal MISC_Total_Taxable { get; set; }
        public decimal MISC_Total_CGST { get; set; }
        public decimal MISC_Total_SGST { get; set; }
        public decimal MISC_Total_IGST { get; set; }
        public decimal MISC_Total_Amount { get; set; }
        public List<M_Sales_invoice_HsnSac> HsnSacs { get; set; } = new List<M_Sales_invoice_HsnSac>();
        /// <summary>
        /// A single figure for the HSN/SAC table; it is set by the caller, not summed from HsnSacs
        /// here.
        /// </summary>
        public decimal HsnSacTax { get; set; }
        /// <summary>
        /// Insurance comes from the Master namespace, not Sales; InsuranceTotalAmount below is
        /// likewise stored, not summed.
        /// </summary>
        public List<Insurance> InsuranceList { get; set; } = new List<Insurance>();
        public decimal InsuranceTotalAmount { get; set; }
    }
}
