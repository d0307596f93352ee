/*
 * One Record of part and price data for XmlSerializer. Every value, the prices and tax rates
 * included, is kept as the exact text read or assigned. Blank lines between properties do not
 * matter, but reordering properties changes the element order written out.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class PartAndPriceMaster
    {

        public string PartNo { get; set; }

        public string PartDesc { get; set; }

        public string MinOdrQty { get; set; }

        /// <summary>
        /// Price and MRP stay strings. "12.50" and "12.5" are therefore different values to any
        /// string comparison, even though they parse to the same number.
        /// </summary>
        public string Price { get; set; }

        public string MRP { get; set; }

        public string DistributionChannel { get; set; }

        public string AlternatePart { get; set; }

        public string DeleteFlag { get; set; }

        public string Division { get; set; }

        public string AddField1 { get; set; }

        public string AddField2 { get; set; }

        public string AddField3 { get; set; }

        public string MaterialType { get; set; }
        public string HSNNo { get; set; }

        /// <summary>
        /// CGST, SGST, IGST and TaxPercentage are stored independently. Nothing in this class sums
        /// them or checks TaxPercentage against them.
        /// </summary>
        public string CGST { get; set; }

        public string SGST { get; set; }

        //added for Igst
        public string IGST { get; set; }

        public string TaxPercentage { get; set; }

        public string MessageId { get; set; }

        public string Status { get; set; }

        public string LastUpdatedDate { get; set; }

        public string MaterialPricingGroup { get; set; }

        /// <summary>
        /// Like every other member, StrategyGroup binds to an element of the same name and stays
        /// null when that element is absent.
        /// </summary>
        public string StrategyGroup { get; set; }
    }
}
