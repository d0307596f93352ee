/*
 * Holds one warranty process record for XML exchange: reference, partner, claim number, decision
 * code, three spare fields, last update and message id, all strings.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// With AnonymousType and a Namespace, these elements bind only when the incoming XML uses that
    /// namespace.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://fennorel.com/pi/ECC2PRIVINOR/WarrantyProcess")]
    public class WarrantyProcess
    {
        public string REFNO { get; set; }

        public string PARTNER { get; set; }

        public string CLAIMNO { get; set; }

        public string DECISION_CODE { get; set; }

        public string ADD_FIELD1 { get; set; }

        public string ADD_FIELD2 { get; set; }

        public string ADD_FIELD3 { get; set; }

        public string LAST_UPDATE { get; set; }

        public string MESSAGE_ID { get; set; }

    }
}
