/*
 * Holds one downloaded rejection record under the XML name Record, with every field a string under
 * its upper-case name.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [XmlType(TypeName = "Record")]
    public class WarrantyRejectionDownload
    {
        public string PARNR { get; set; }

        public string REFNO { get; set; }

        /// <summary>
        /// V_REJCD and REJCD are separate strings, so both can be present at once, and neither is
        /// derived from the other.
        /// </summary>
        public string V_REJCD { get; set; }

        public string ASTATE { get; set; }

        public string CRD_TAX_INV_NO { get; set; }

        public string CRD_TAX_INV_DT { get; set; }

        public string MATNR { get; set; }

        public string REJCD { get; set; }

        public string Division { get; set; }

        public string DBFLAG { get; set; }
    }
}
