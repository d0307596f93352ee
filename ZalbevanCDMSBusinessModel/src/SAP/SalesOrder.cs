/*
 * One sales-order line bound as a Record element. Each property maps to a same-named string
 * element, and the three tax kinds each carry a value and a percentage as separate strings.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class SalesOrder
    {

        public string SalesOdrNo { get; set; }

        public string PartOdrNo { get; set; }

        public string SalesOdrDate { get; set; }

        public string DealerCode { get; set; }

        public string OdrTypeCode { get; set; }

        public string ConsigneeCode { get; set; }

        public string Division { get; set; }

        public string PartNo { get; set; }

        /// <summary>
        /// EnteredPartNo is held apart from PartNo, so the two can differ on the same line. Nothing
        /// here reconciles them.
        /// </summary>
        public string EnteredPartNo { get; set; }

        public string Qty { get; set; }

        public string Price { get; set; }

        public string PlantCode { get; set; }

        /// <summary>
        /// Each tax value and its percentage are independent strings. With Price "100" and
        /// TaxPercentage_IGST "18", TaxValue_IGST is still whatever text was supplied, never a
        /// computed "18".
        /// </summary>
        public string TaxValue_IGST { get; set; }

        public string TaxPercentage_IGST { get; set; }

        public string TaxValue_SGST { get; set; }

        public string TaxPercentage_SGST { get; set; }

        public string TaxValue_CGST { get; set; }

        public string TaxPercentage_CGST { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }

        public string AddField1 { get; set; }

        public string DBFlag { get; set; }
    }
}
