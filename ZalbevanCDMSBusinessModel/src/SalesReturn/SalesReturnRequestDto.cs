/*
 * One sales return row: the return document and reason, the sale invoice it refers to, the
 * customer and sales rep, the vehicle or accessory and colour, the dealer, status, creation time
 * and remarks.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.SalesReturn
{
    public class SalesReturnRequestDto
    {
        public int VehicleReturnCustomerId { get; set; }
        public string DocNo { get; set; }
        public string ReturnReason { get; set; }
        public int TrnSaleInvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public string CustomerName { get; set; }
        public string FatherName { get; set; }
        public string SalesRep { get; set; }
        public string ChassisNo { get; set; }
        public string VehicleModelName { get; set; }
        public string AccessoryName { get; set; }
        public string AccessoryTypeName { get; set; }
        public string DealerName { get; set; }
        public string Status { get; set; }
        public string ColorName { get; set; }
        /// <summary>
        /// Non-nullable, so an unset row reads DateTime.MinValue.
        /// </summary>
        public DateTime CreatedTime { get; set; }
        public string Remarks { get; set; }
    }
}
