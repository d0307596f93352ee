/*
 * Holds the data for one printed spare order: dealer and supplier headers, order identity, chassis
 * and engine numbers, creator and timestamp strings, terms, and a list of M_Order_Part lines.
 * Nothing is computed; GrandTotal and NdpAndTax hold whatever was set.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Order_Details
    {
        public string PDFName { get; set; }
        public string DealerName { get; set; }
        public string DealerCode { get; set; }
        public string DealerLocation { get; set; }
        public string DealerAddress { get; set; }
        public string DealerGST { get; set; }
        public string DealerPincode { get; set; }
        public string DealerPhoneNo { get; set; }
        public string DealerEmail { get; set; }
        public string OrderType { get; set; }
        public string OrderNo { get; set; }
        public string OrderDate { get; set; }
        /// <summary>
        /// ShowChasis is an int, not a bool, so any value the producer chooses passes through; the
        /// class itself does not decide whether ChasisNo is shown.
        /// </summary>
        public int ShowChasis { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        public string TransportMode { get; set; }

        public string Supplier { get; set; }
        public string SupplierAddress1 { get; set; }
        public string SupplierAddress2 { get; set; }
        public string SupplierVillage { get; set; }
        public string SupplierTehsil { get; set; }
        public string SupplierDistrict { get; set; }
        public string SupplierPincode { get; set; }
        public string SupplierMobile { get; set; }


        public string CreatedBy { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }

        public decimal GrandTotal { get; set; }
        /// <summary>
        /// Parts starts as an empty list, so a fresh object has zero lines rather than null.
        /// </summary>
        public List<M_Order_Part> Parts { get; set; } = new List<M_Order_Part>();
        public string TNC { get; set; }
        public decimal NdpAndTax { get; set; }
    }

    /// <summary>
    /// One order line; Total is stored alongside Qty and NDP and is not computed from them here.
    /// </summary>
    public class M_Order_Part
    {
        public int SrNo { get; set; }
        public string PartNo { get; set; }
        public string HSNCode { get; set; }
        public string PartDesc { get; set; }
        public int Qty { get; set; }
        public decimal NDP { get; set; }
        public decimal Total { get; set; }
    }
}
