/*
 * Result of saving one order: status, message, order number and type, dealer figures, and a second
 * group of device and contents fields. Totals and the outstanding amount are strings here, so any
 * arithmetic needs a parse first.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_PurchaseOrderResult
    {
        public int Result { get; set; }
        /// <summary>
        /// Same long type as M_PurchaseOrder.SyncId.
        /// </summary>
        public long SyncId { get; set; }
        public int PurchaseOrderId { get; set; }
        public string PurchaseOrderNo { get; set; }
        public string OrderStatus { get; set; }
        public string OrderType { get; set; }
        public string OrderTypeCode { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
        public string DealerCode { get; set; }
        public string DealerOutstandingAmount { get; set; }
        public string TotalLine { get; set; }
        public string GrandTotal { get; set; }

        public string device_key { get; set; }
        public int device_type { get; set; }
        public int contentsId { get; set; }
        public string contents { get; set; }
        public int contentsType { get; set; }
        public string dealerLocation { get; set; }
    }
}
