/*
 * Holds one warranty rejection record for XML exchange: dealer, claim, part and part type, two
 * rejection codes, spare fields, message id, status, update time, Division and DBFlag, all
 * strings. XmlType names it Record for XmlSerializer.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class WarrantyRejection
    {
        public string Dealercode { get; set; }

        public string ClaimNo { get; set; }

        public string PartNo { get; set; }

        public string PartType { get; set; }

        /// <summary>
        /// SAPRejectionCode and AORejCode are kept side by side, and nothing here maps one onto the
        /// other.
        /// </summary>
        public string SAPRejectionCode { get; set; }

        public string AORejCode { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }

        public string Division { get; set; }

        public string DBFlag { get; set; }
    }
}
