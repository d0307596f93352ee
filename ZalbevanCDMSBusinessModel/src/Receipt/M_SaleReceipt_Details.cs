/*
 * Gathers everything a printed sale receipt shows: dealer and customer blocks, receipt header,
 * items and total. It holds data only; no member formats it or checks that GrandTotal matches the
 * item amounts.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Receipt
{
    public class M_SaleReceipt_Details
    {
        public string ReceiptHead { get; set; }
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerGST { get; set; }
        public string DealerAddress { get; set; }
        public string DealerLocation { get; set; }
        public string BranchLocation { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string ReferenceNo { get; set; }
        public string ReceiptType { get; set; }
        public string ReceiptNo { get; set; }
        /// <summary>
        /// ReceiptDate, Date and Time are all text, so whatever fills them decides their format.
        /// </summary>
        public string ReceiptDate { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string CustomerPhoneNo { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerAddress2 { get; set; }
        public string CustomerVillage { get; set; }
        public string CustomerTehsil { get; set; }
        public string CustomerDistrict { get; set; }
        public string CustomerPincode { get; set; }
        /// <summary>
        /// Not derived from Items; items of 5,000 and 3,000 give a total of 8,000 only if the
        /// filler sets it so.
        /// </summary>
        public decimal GrandTotal { get; set; }
        public string Remarks { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string CreatedBy { get; set; }
        public string TNC { get; set; }
        /// <summary>
        /// Starts as an empty list, so a receipt with no items renders no rows rather than failing
        /// on null.
        /// </summary>
        public List<M_SaleReceipt_Item> Items { get; set; } = new List<M_SaleReceipt_Item>();
    }
}
