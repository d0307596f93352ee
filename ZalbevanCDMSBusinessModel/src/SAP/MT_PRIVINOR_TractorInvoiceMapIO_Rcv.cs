/*
 * Gives XmlSerializer the root of the TractorInvoiceMapIO message. Each Record child element
 * becomes one TractorInvoiceMapIO entry, in document order, and no wrapper element surrounds the
 * sequence.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/ECC2PRIVINOR/TractorInvoiceMapIO")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/ECC2PRIVINOR/TractorInvoiceMapIO", IsNullable = false)]
    public class MT_PRIVINOR_TractorInvoiceMapIO_Rcv
    {

        /// <summary>
        /// Holds whatever was assigned or read. A null array writes no Record elements, and so does
        /// an empty one.
        /// </summary>
        private TractorInvoiceMapIO[] recordField;

        [System.Xml.Serialization.XmlElementAttribute("Record")]
        public TractorInvoiceMapIO[] Record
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
