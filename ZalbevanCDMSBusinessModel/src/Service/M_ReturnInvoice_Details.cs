/*
 * Holds the data for one return invoice. It has the same dealer, jobcard, vehicle, customer,
 * footer total and gate pass fields as the jobcard invoice model, plus ReturnInvoiceNo and
 * ReturnInvoiceDate beside the original InvoiceNo and InvoiceDate. Parts is the only item list, so
 * the labour, sublet and misc totals exist as footer values with no rows behind them. No behaviour
 * is defined, so the filler must set the footer totals, GrandTotal and RoundOff to agree with
 * Parts.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_ReturnInvoice_Details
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
        public string JobcardDate { get; set; }
        public string InvoiceType { get; set; }
        /// <summary>
        /// Return number and date sit beside InvoiceNo and InvoiceDate, so both sets of numbers and
        /// dates are carried together.
        /// </summary>
        public string ReturnInvoiceNo { get; set; }
        public string ReturnInvoiceDate { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string Model { get; set; }
        public string RegNo { get; set; }
        public string DeliveryDate { get; set; }
        /// <summary>
        /// HMR is an int that defaults to 0, so an unset reading looks the same as zero.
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
        public decimal Tot_Part_SellPrice { get; set; }
        public decimal Tot_Part_Discount { get; set; }
        public decimal Tot_Part_Taxable { get; set; }
        public decimal Tot_Part_CGST { get; set; }
        public decimal Tot_Part_SGST { get; set; }
        public decimal Tot_Part_IGST { get; set; }
        public decimal Tot_Part_Total { get; set; }

        /// <summary>
        /// Labour totals are kept even though this class has no labour list, so they can only come
        /// from the filler; the same holds for the sublet and misc totals below.
        /// </summary>
        public decimal Tot_Labour_SellPrice { get; set; }
        public decimal Tot_Labour_Discount { get; set; }
        public decimal Tot_Labour_Taxable { get; set; }
        public decimal Tot_Labour_CGST { get; set; }
        public decimal Tot_Labour_SGST { get; set; }
        public decimal Tot_Labour_IGST { get; set; }
        public decimal Tot_Labour_Total { get; set; }

        public decimal Sublet_Amount { get; set; }
        public decimal Sublet_Charges { get; set; }
        public decimal Sublet_Total { get; set; }

        public decimal Tot_Misc_Rate { get; set; }
        public decimal Tot_Misc_Discount { get; set; }
        public decimal Tot_Misc_Taxable { get; set; }
        public decimal Tot_Misc_CGST { get; set; }
        public decimal Tot_Misc_SGST { get; set; }
        public decimal Tot_Misc_IGST { get; set; }
        public decimal Tot_Misc_Total { get; set; }

        public decimal Tot_HsnSac_Total { get; set; }
        /// <summary>
        /// GrandTotal and RoundOff are plain values, not computed from the section totals here.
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
        /// Gate pass fields are separate from the header properties and must be filled on their
        /// own.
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
        /// The only item list here; it starts empty, so iterating it needs no null check unless
        /// null is assigned.
        /// </summary>
        public List<M_Return_Invoice_Part> Parts { get; set; } = new List<M_Return_Invoice_Part>();


        public string InvoiceCategory { get; set; }

        public decimal Misc_Charge { get; set; }
    }

    /// <summary>
    /// Pairs a parts total with a tax amount; unlike M_Jobcard_Invoice_Tax it has no percent field.
    /// </summary>
    public class M_Return_Part_Invoice_Tax
    {
        public decimal PartsTotal { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
