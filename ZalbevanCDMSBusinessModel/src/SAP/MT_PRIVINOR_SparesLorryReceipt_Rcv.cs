using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// The ERP namespace here must match the incoming message exactly, or the root element is not
    /// recognised when deserializing.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/ECC2PRIVINOR/SparesLorryReceipt")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/ECC2PRIVINOR/SparesLorryReceipt", IsNullable = false)]
    public class MT_PRIVINOR_SparesLorryReceipt_Rcv
    {

        private SparesLorryReceipt[] recordField;

        /// <summary>
        /// No Namespace is given, so the Record elements take the root namespace, unlike the
        /// PRIVINOR2ECC request types, which use an empty namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Record")]
        public SparesLorryReceipt[] Record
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
