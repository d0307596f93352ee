/*
 * Record-shaped price line for XmlSerializer. Each property is a same-named string element, so the
 * validity dates and the price arrive exactly as sent.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class PriceMasterIO
    {

        public string Conditiontype { get; set; }

        public string PartNo { get; set; }

        /// <summary>
        /// ValidStartDate and ValidEndDate are kept as text. Nothing here checks that the start
        /// comes before the end.
        /// </summary>
        public string ValidStartDate { get; set; }

        public string ValidEndDate { get; set; }

        public string PartDesc { get; set; }

        public string Price { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }
    }
}
