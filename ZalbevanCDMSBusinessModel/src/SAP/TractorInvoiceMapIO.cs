/*
 * Holds one tractor invoice record for XML exchange, linking an invoice to its order, delivery,
 * model, chassis and dealer. XmlType names it Record, so XmlSerializer reads and writes it under
 * that name, with each property as a child of the same name.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class TractorInvoiceMapIO
    {
        public string InvoiceNo { get; set; }

        public string Quantity { get; set; }

        public string OrderNo { get; set; }

        public string PurchDate { get; set; }

        public string SAPOdrNo { get; set; }

        public string SalesDate { get; set; }

        public string DeliveryNo { get; set; }

        public string DeliveryDate { get; set; }

        /// <summary>
        /// NetValue and GrossValue are strings, so no tax or difference between them is worked out
        /// here.
        /// </summary>
        public string NetValue { get; set; }

        public string GrossValue { get; set; }

        public string ModelCode { get; set; }

        public string ChassisNo { get; set; }

        public string MfgYr { get; set; }

        public string MfgMnth { get; set; }

        public string Colour { get; set; }

        public string BillType { get; set; }

        public string InvoiceDate { get; set; }

        public string DealerCode { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }
        /// <summary>
        /// CAN_FLAG and CAN_Invoice are declared after LastUpdatedDate, and XmlSerializer writes
        /// elements in declaration order, so they come last in each record.
        /// </summary>
        public string CAN_FLAG { get; set; }
        public string CAN_Invoice { get; set; }
    }
}
