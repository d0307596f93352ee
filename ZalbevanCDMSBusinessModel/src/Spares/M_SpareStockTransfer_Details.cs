/*
 * Holds what goes on one stock transfer document: dealer and branch header, ST number, type and
 * date, ST vendor details, terms, creator and print time, the material lines and totals. Nothing
 * is computed here; GrandTotal, TotalQty, TotalRate and TotalAmount are set by the filler, not
 * summed from Materials.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SpareStockTransfer_Details
    {
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerGST { get; set; }
        public string DealerAddress { get; set; }
        public string DealerLocation { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string BranchName { get; set; }
        public string BranchAddress { get; set; }
        public string BranchLocation { get; set; }
        public string STType { get; set; }
        public string STNo { get; set; }
        public string STDate { get; set; }
        public string STVendorName { get; set; }
        public string STVendorGST { get; set; }
        public string STVendorAddress { get; set; }
        public string STVendorCity { get; set; }
        public string TNC { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// Date and Time are separate strings.
        /// </summary>
        public string Date { get; set; }
        public string Time { get; set; }
        public decimal GrandTotal { get; set; }
        /// <summary>
        /// Starts empty, so building the lines needs no null check.
        /// </summary>
        public List<M_SpareStockTransfer_Material> Materials { get; set; } = new List<M_SpareStockTransfer_Material>();
        public int TotalQty { get; set; }
        public decimal TotalRate { get; set; }
        public decimal TotalAmount { get; set; }
        public string GRNNo { get; set; }
        public string GRNDate { get; set; }
    }
}
