/*
 * Models dealer orders as a header (OrderVariantDetails) holding a list of product lines
 * (OrderDetails), plus a request and result pair for approving an order. The header and each line
 * both carry orderId, orderDate, DealerCode, Dealerid and SapOrderNo, so a line can be handled
 * without its header.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class OrderVariantDetails
    {
        public int SerialNo { get; set; }
        public string orderId { get; set; }
        public string orderDate { get; set; }
        public string DealerCode { get; set; }
        public int Dealerid { get; set; }
        public string SapOrderNo { get; set; }
        /// <summary>
        /// Not initialized, so it stays null until filled; callers must check it before iterating.
        /// </summary>
        public IList<OrderDetails> Products { get; set; }
    }

    public class OrderDetails
    {
        public string orderId { get; set; }
        public string orderDate { get; set; }
        public string VariantDetails { get; set; }
        public string DispatchDate { get; set; }
        public int Dealerid { get; set; }
        public string Status { get; set; }
        public int Quantity { get; set; }
        public string UpdateDate { get; set; }
        public string DealerCode { get; set; }
        public string ImageName { get; set; }
        public string SapOrderNo { get; set; }
        public string Reason { get; set; }
        public string InvoiceNumber { get; set; }
        public string VariantCode { get; set; }
        public string ChassisNumber { get; set; }
        public string InvoiceDate { get; set; }
        public string Color { get; set; } 
    }


    /// <summary>
    /// OrderId is an int here, while the order classes above hold orderId as a string, so values
    /// must be converted when passing between them.
    /// </summary>
    public class ApproveOrderRequest
    {
        public int OrderId { get; set; }
        public int ManagerId { get; set; }
        public bool IsApproved { get; set; }
        public string Remarks { get; set; }
    }

    public class OrderApprovalResult
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
    }
}
