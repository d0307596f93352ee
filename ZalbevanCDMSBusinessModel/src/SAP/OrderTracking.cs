/*
 * One order-tracking line as a Record element. It joins sales-order, delivery and invoice values
 * in one flat row, with each property bound to a same-named element and held as a string. A null
 * property is left out on output. An empty element on input gives an empty string, and an absent
 * one leaves null, so callers must treat both cases.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class OrderTracking
    {

        public string SalesOrderNo { get; set; }

        public string PurchageOrderNo { get; set; }

        /// <summary>
        /// The element name keeps the underscores exactly as the property is spelled, because
        /// XmlSerializer matches element names case-sensitively.
        /// </summary>
        public string Sold_to_party { get; set; }

        public string LRNumber { get; set; }

        public string LRDate { get; set; }

        public string SalesItemNo { get; set; }
        public string MaterialNo { get; set; }

        public string MaterialDesc { get; set; }

        public string OrderStatus { get; set; }

        public string DeliveryNo { get; set; }

        public string DeliveryItemNo { get; set; }

        public string DeliveryStatus { get; set; }

        /// <summary>
        /// InvoiceQty, OrderQty and DelieverdQty are independent strings. Nothing here checks that
        /// they agree with one another.
        /// </summary>
        public string InvoiceQty { get; set; }

        public string SOCreatedDate { get; set; }

        public string OrderQty { get; set; }
        /// <summary>
        /// Binds only to an element spelled DelieverdQty. Renaming the property would change which
        /// element it reads and writes.
        /// </summary>
        public string DelieverdQty { get; set; }

        public string DispatchedDate { get; set; }

        public string TransporterName { get; set; }

        public string DeliveryDate { get; set; }

        public string InvoiceDate { get; set; }

        public string InvoiceNo { get; set; }

        public string InvoiceStatus { get; set; }

        public string OrderOverallStatus { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }

        /// <summary>
        /// Public like the rest, so DBFlag is serialized as an element too whenever it holds a
        /// non-null value.
        /// </summary>
        public string DBFlag { get; set; }

    }
}
