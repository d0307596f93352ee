/*
 * A closed service invoice row linking the invoice, delivery challan and sale order with the
 * customer, chassis and location, and a request that adds a date range to the shared base data.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_ServiceInvoiceClosed
    {
        public int InvoiceId { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDate { get; set; }

        public int DeliveryChallanId { get; set; }
        public string DeliveryChallanNo { get; set; }
        public string DeliveryChallanDate { get; set; }

        public string CustomerName { get; set; }
        public string CustomerLocation { get; set; }
        public string ChassisNo { get; set; }

        public string NpccNo { get; set; }
        public int SaleOrderId { get; set; }
        public string SaleOrderNo { get; set; }
        public int CustomerId { get; set; }
        public string ModelImage { get; set; }

        public string Village { get; set; }
        public string City { get; set; }

    }

    public class M_ServiceInvoiceClosedRequest: Base.M_BaseData
    { 
        /// <summary>
        /// Dates travel as strings, and nothing here parses them or checks that FromDate comes
        /// before ToDate.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }
}
