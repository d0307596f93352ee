/*
 * Collects the data for a sale order document: the PDF name, dealer details, enquiry and sale
 * order numbers and dates, customer and payment data, terms text, material lines and insurance
 * entries.
 */
using System.Collections.Generic;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SaleOrder_Details
    {
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerGST { get; set; }
        public string DealerAddress { get; set; }
        public string DealerLocation { get; set; }
        public string BranchLocation { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string EnquiryNo { get; set; }
        public string EnquiryDate { get; set; }
        public string SaleOrderNo { get; set; }
        public string SaleOrderDate { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string CustomerPhoneNo { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerAddress2 { get; set; }
        public string CustomerVillage { get; set; }
        public string CustomerTehsil { get; set; }
        public string CustomerDistrict { get; set; }
        public string PayMode { get; set; }
        public string SaleMode { get; set; }
        /// <summary>
        /// CreatedBy is a string here, whereas GatePassDto.CreatedBy is an int.
        /// </summary>
        public string CreatedBy { get; set; }
        public string HypothecatedTo { get; set; }
        public string Salesman { get; set; }
        public string Branch { get; set; }
        public string ExpPayDate { get; set; }
        /// <summary>
        /// GrandTotal, MarginAmount, TotalAmount and TotalDiscount are stored decimals. Nothing
        /// here derives GrandTotal from the material lines or the discount, so changing Materials
        /// does not update them.
        /// </summary>
        public decimal GrandTotal { get; set; }
        public decimal MarginAmount { get; set; }
        /// <summary>
        /// Date and Time are separate strings, and a caller combining them must parse both.
        /// </summary>
        public string Date { get; set; }
        public string Time { get; set; }
        public string TNC { get; set; }
        /// <summary>
        /// Materials and InsuranceList start empty, so a fresh instance iterates with no lines
        /// instead of failing on null.
        /// </summary>
        public List<M_SaleOrder_Material> Materials { get; set; } = new List<M_SaleOrder_Material>();
        public decimal TotalAmount { get; set; }
        public decimal TotalDiscount { get; set; }
        public List<Insurance> InsuranceList { get; set; } = new List<Insurance>();
    }
}
