/*
 * Root wrapper for the WarrantyRejection message under XmlSerializer. Repeated Record children
 * bind to WarrantyRejection items in the order they appear.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/ECC2PRIVINOR/WarrantyRejection")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/ECC2PRIVINOR/WarrantyRejection", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyRejection_Rcv
    {

        /// <summary>
        /// Stays null until it is set. Serializing with a null array produces a root element that
        /// has no Record children.
        /// </summary>
        private WarrantyRejection[] recordField;

        [System.Xml.Serialization.XmlElementAttribute("Record")]
        public WarrantyRejection[] Record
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
