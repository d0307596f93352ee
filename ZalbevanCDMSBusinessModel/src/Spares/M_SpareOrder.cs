/*
 * Order headers for three views of spare orders, each with a LineItems list of the shared
 * M_SpareOrderLine row. M_SpareOrder adds status, a SyncId and job card fields, while M_LapseOrder
 * and M_BackOrder carry ReceivedQty and LapseQty instead. No member computes anything, so header
 * totals and line rows agree only as filled.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SpareOrder
    {
        public int OrderId { get; set; }
        /// <summary>
        /// SyncId is a long while OrderId is an int, so their ranges differ and a value cannot
        /// always move from one to the other unchanged.
        /// </summary>
        public long SyncId { get; set; }
        public string OrderNo { get; set; }
        public string OrderStatus { get; set; }
        public string OrderType { get; set; }
        public string OrderTypeName { get; set; }
        public string OrderDate { get; set; }
        /// <summary>
        /// TransportType and OrderType each have a separate Name property beside them; nothing here
        /// keeps the code and its name in step.
        /// </summary>
        public int TransportType { get; set; }
        public string TransportTypeName { get; set; }
        public int VendorId { get; set; }
        public string VendorName { get; set; }
        public string ChasisNumber { get; set; }
        /// <summary>
        /// GrandTotal, TotalLines and TotalQty are stored, not computed: lines of Qty 3 and 5 do
        /// not by themselves make TotalQty 8.
        /// </summary>
        public decimal GrandTotal { get; set; }
        public int TotalLines { get; set; }
        public int TotalQty { get; set; }
        public string SAPOrderNo { get; set; }
        public int JobcardId { get; set; }
        public string JobcardNumber { get; set; }
        public string is_machinery { get; set; }
        public List<M_SpareOrderLine> LineItems { get; set; } = new List<M_SpareOrderLine>();

    }



    /// <summary>
    /// M_LapseOrder and M_BackOrder declare the same properties one for one and share no base
    /// class, so a field added to one is absent from the other.
    /// </summary>
    public class M_LapseOrder
    {
        public int OrderId { get; set; }
        public string OrderNo { get; set; }
        public string OrderType { get; set; }
        public string OrderTypeName { get; set; }
        public string OrderDate { get; set; }
        public int TransportType { get; set; }
        public string TransportTypeName { get; set; }
        public int VendorId { get; set; }
        public string VendorName { get; set; }
        public string ChasisNumber { get; set; }
        public decimal GrandTotal { get; set; }
        public int TotalLines { get; set; }
        public int TotalQty { get; set; }
        public string SAPOrderNo { get; set; }
        public int ReceivedQty { get; set; }
        public int LapseQty { get; set; }
        public string is_machinery { get; set; }
        public List<M_SpareOrderLine> LineItems { get; set; } = new List<M_SpareOrderLine>();

    }
    public class M_BackOrder
    {
        public int OrderId { get; set; }
        public string OrderNo { get; set; }
        public string OrderType { get; set; }
        public string OrderTypeName { get; set; }
        public string OrderDate { get; set; }
        public int TransportType { get; set; }
        public string TransportTypeName { get; set; }
        public int VendorId { get; set; }
        public string VendorName { get; set; }
        public string ChasisNumber { get; set; }
        public decimal GrandTotal { get; set; }
        public int TotalLines { get; set; }
        public int TotalQty { get; set; }
        public string SAPOrderNo { get; set; }
        public int ReceivedQty { get; set; }
        public int LapseQty { get; set; }
        public string is_machinery { get; set; }
        public List<M_SpareOrderLine> LineItems { get; set; } = new List<M_SpareOrderLine>();

    }

}
