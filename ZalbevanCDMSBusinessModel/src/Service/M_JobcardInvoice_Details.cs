/*
 * Holds the data for one jobcard invoice: dealer, jobcard, vehicle and customer header fields as
 * strings, footer totals for each grid as decimals, and item lists for parts, labour, sublet,
 * misc, HSN/SAC and tax summaries. The class has no behaviour, so nothing here derives a total
 * from the item lists; the code that fills it must keep the two in agreement. Every list except
 * lstPartTax starts as an empty list. The three small classes at the end are the element types of
 * the complaint and tax lists.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_JobcardInvoice_Details
    {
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
        public string JobcardNo { get; set; }
        /// <summary>
        /// Dates and times in this class are strings, so their format is whatever the filling code
        /// writes, not something this type fixes or checks.
        /// </summary>
        public string JobcardDate { get; set; }
        public string InvoiceType { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string Model { get; set; }
        public string RegNo { get; set; }
        public string DeliveryDate { get; set; }
        /// <summary>
        /// HMR is the only integer among the header fields, and it defaults to 0, so an unset value
        /// cannot be told apart from a real zero.
        /// </summary>
        public int HMR { get; set; }
        public string JobType { get; set; }
        public string ServiceType { get; set; }
        public string ServiceSubType { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string CustomerAddress1 { get; set; }
        public string CustomerAddress2 { get; set; }
        public string CustomerVillage { get; set; }
        public string CustomerTehsil { get; set; }
        public string CustomerDistrict { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerPhone { get; set; }

        //********* Invoice Footer data of all grids
        public int Tot_Part_Qty { get; set; }
        /// <summary>
        /// An unset footer total reads as 0 rather than null, so a grid with no rows yields zeros.
        /// </summary>
        public decimal Tot_Part_SellPrice { get; set; }
        public decimal Tot_Part_Discount { get; set; }
        public decimal Tot_Part_Taxable { get; set; }
        public decimal Tot_Part_CGST { get; set; }
        public decimal Tot_Part_SGST { get; set; }
        public decimal Tot_Part_IGST { get; set; }
        public decimal Tot_Part_Total { get; set; }

        public decimal Tot_Labour_SellPrice { get; set; }
        public decimal Tot_Labour_Discount { get; set; }
        public decimal Tot_Labour_Taxable { get; set; }
        public decimal Tot_Labour_CGST { get; set; }
        public decimal Tot_Labour_SGST { get; set; }
        public decimal Tot_Labour_IGST { get; set; }
        public decimal Tot_Labour_Total { get; set; }

        /// <summary>
        /// The sublet footer has only an amount, charges and a total, with no discount or tax
        /// columns like the part, labour and misc footers.
        /// </summary>
        public decimal Sublet_Amount { get; set; }
        public decimal Sublet_Charges { get; set; }
        public decimal Sublet_Total { get; set; }

        /// <summary>
        /// The misc footer starts from a rate rather than a sell price; its other columns follow
        /// the labour footer.
        /// </summary>
        public decimal Tot_Misc_Rate { get; set; }
        public decimal Tot_Misc_Discount { get; set; }
        public decimal Tot_Misc_Taxable { get; set; }
        public decimal Tot_Misc_CGST { get; set; }
        public decimal Tot_Misc_SGST { get; set; }
        public decimal Tot_Misc_IGST { get; set; }
        public decimal Tot_Misc_Total { get; set; }

        public decimal Tot_HsnSac_Total { get; set; }
        /// <summary>
        /// GrandTotal and RoundOff are not computed here; the filler must set them to agree with
        /// the section totals above.
        /// </summary>
        public decimal GrandTotal { get; set; }

        public decimal RoundOff { get; set; }

        public string Remarks { get; set; }
        public string CreatedBy { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }

        public string TNC { get; set; }
        public string NextDueDate { get; set; }
        public string NextDueHours { get; set; }

        /// <summary>
        /// Gate pass fields repeat bill, customer, jobcard, model and registration values under
        /// their own names and are not linked to the header properties, so each must be set
        /// separately.
        /// </summary>
        public string GetPass_Mechanic { get; set; }
        public string GetPass_BillNo { get; set; }
        public string GetPass_BillDate { get; set; }
        public string GetPass_CustomeName { get; set; }
        public string GetPass_GpNumber { get; set; }
        public string GetPass_GatePassDate { get; set; }
        public string GetPass_JobCardNo { get; set; }
        public string GetPass_Model { get; set; }
        public string GetPass_RegNo { get; set; }

        public string CustomerGstIn { get; set; }

        /// <summary>
        /// Item lists start empty, so rows can be added or looped over without a null check, unless
        /// a caller assigns null.
        /// </summary>
        public List<M_Jobcard_Invoice_Part> Parts { get; set; } = new List<M_Jobcard_Invoice_Part>();
        public List<M_Jobcard_Invoice_Labour> Labours { get; set; } = new List<M_Jobcard_Invoice_Labour>();
        public List<M_Jobcard_Invoice_Sublet> Sublets { get; set; } = new List<M_Jobcard_Invoice_Sublet>();
        public List<M_Jobcard_Invoice_Misc> Miscs { get; set; } = new List<M_Jobcard_Invoice_Misc>();
        public List<M_Jobcard_Invoice_HsnSac> HsnSacs { get; set; } = new List<M_Jobcard_Invoice_HsnSac>();
        /// <summary>
        /// Part and labour tax breakdowns share one element type holding a percent and its amount.
        /// </summary>
        public List<M_Jobcard_Invoice_Tax> PartTaxes { get; set; } = new List<M_Jobcard_Invoice_Tax>();
        public List<M_Jobcard_Invoice_Tax> LabourTaxes { get; set; } = new List<M_Jobcard_Invoice_Tax>();

        /// <summary>
        /// Uses its own element type, which has the same two members as M_Jobcard_Invoice_Tax but
        /// cannot be mixed with it in one typed list.
        /// </summary>
        public List<M_Jobcard_Slab_Invoice_Tax> lstLabPartTax { get; set; } = new List<M_Jobcard_Slab_Invoice_Tax>();

        /// <summary>
        /// Unlike the other lists, this one has no initializer and stays null until assigned, so
        /// readers must check it before iterating.
        /// </summary>
        public List<M_Jobcard_Invoice_Tax> lstPartTax { get; set; }

        public List<Job_Card_Complaint> Job_Card_Compl { get; set; } = new List<Job_Card_Complaint>();

        public string InvoiceCategory { get; set; }

        /// <summary>
        /// A single decimal kept apart from the misc footer totals above.
        /// </summary>
        public decimal Misc_Charge { get; set; }
    }

    /// <summary>
    /// Element type of Job_Card_Compl, holding only the complaint text.
    /// </summary>
    public class Job_Card_Complaint
    {
        public string compl_description { get; set; }
    }

    /// <summary>
    /// Element of PartTaxes, LabourTaxes and lstPartTax: one tax percent paired with its amount.
    /// </summary>
    public class M_Jobcard_Invoice_Tax
    {
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
    }

    /// <summary>
    /// Element of lstLabPartTax, with the same shape as M_Jobcard_Invoice_Tax.
    /// </summary>
    public class M_Jobcard_Slab_Invoice_Tax
    {
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
