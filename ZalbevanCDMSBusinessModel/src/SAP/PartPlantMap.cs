/*
 * Flat row linking a part to a division and plant, bound as a Record element. Each property maps
 * to a same-named string element, and an absent element leaves its property null.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class PartPlantMap
    {

        public string PartNo { get; set; }

        public string Division { get; set; }

        public string PlantCode { get; set; }

        /// <summary>
        /// Part_Status and Status are separate elements. Setting one leaves the other untouched.
        /// </summary>
        public string Part_Status { get; set; }

        public string HSNNo { get; set; }

        public string MaterialType { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }
    }
}
