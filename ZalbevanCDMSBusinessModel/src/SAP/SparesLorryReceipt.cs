/*
 * Holds one spares LR record for XML exchange. XmlType names the type Record, so XmlSerializer
 * uses that name for it and writes each property as a child element of the same name.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class SparesLorryReceipt
    {
        public string LRNo { get; set; }

        public string LRDate { get; set; }

        public string InvoiceNo { get; set; }

        public string InvoiceDate { get; set; }

        public string TransporterName { get; set; }

        public string CourierDetails { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        /// <summary>
        /// MessageId, Status and LastUpdatedDate are strings like every other field, so no date or
        /// status is parsed during deserialization.
        /// </summary>
        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }

        public string Division { get; set; }

        public string DBFlag { get; set; }
    }

}
