/*
 * Maps the WarrantyRejectionDownload root element to an array of WarrantyRejectionDownload
 * entries. Each entry is taken from one Record child, in document order. Unlike its siblings, this
 * wrapper has no blank line before the field, which does not change its behavior.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/ECC2PRIVINOR/WarrantyRejectionDownload")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/ECC2PRIVINOR/WarrantyRejectionDownload", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyRejection_Download_Rcv
    {
        private WarrantyRejectionDownload[] recordField;

        /// <summary>
        /// Because this is an element mapping and not an array mapping, every Record sits at the
        /// same depth under the root.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Record")]
        public WarrantyRejectionDownload[] Record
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
