/*
 * Serves as one entry of M_PurchaseOrder_Request.OrderList, with header values beside a list of
 * M_PurchaseOrderLine.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    /// <summary>
    /// One spare order sent from the app, with its lines.
    /// </summary>
    public class M_PurchaseOrder
    {
        public int PurchaseOrderId { get; set; }
        public long SyncId { get; set; }
        public string OrderType { get; set; }
        public string OrderDate { get; set; }
        public int VendorId { get; set; }
        public string PlantCode { get; set; }
        public string ChassisNo { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// TotalLines, TotalQty and GrandTotal are stored, not summed from OrderLineList.
        /// </summary>
        public int TotalLines { get; set; }
        public int TotalQty { get; set; }
        public int TransportType { get; set; }
        public decimal GrandTotal { get; set; }
        public string OrderStatus { get; set; }
        public int JobCardId { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until set; code that reads lines must check for
        /// null first.
        /// </summary>
        public List<M_PurchaseOrderLine> OrderLineList { get; set; }
    }
}
