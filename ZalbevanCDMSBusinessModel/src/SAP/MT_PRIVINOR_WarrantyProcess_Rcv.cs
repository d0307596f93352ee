/*
 * Gives XmlSerializer the WarrantyProcess root. Each Record element directly under it maps to one
 * WarrantyProcess entry, with no intermediate wrapper element.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/ECC2PRIVINOR/WarrantyProcess")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/ECC2PRIVINOR/WarrantyProcess", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyProcess_Rcv
    {

        /// <summary>
        /// The array is replaced only through the setter. When a Record array is null,
        /// serialization writes none of those elements.
        /// </summary>
        private WarrantyProcess[] recordField;

        [System.Xml.Serialization.XmlElementAttribute("Record")]
        public WarrantyProcess[] Record
        {
            get
            {
                return this.recordField;
            }
            set
            {
                this.recordField = value;
            }
        }
    }
}
