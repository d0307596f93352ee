/*
 * Root shape for the TractorMaster message under XmlSerializer. Repeated Record children of the
 * root bind, one by one and in order, to TractorMaster items of the array.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/ECC2PRIVINOR/TractorMaster")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/ECC2PRIVINOR/TractorMaster", IsNullable = false)]
    public class MT_PRIVINOR_TractorMaster_Rcv
    {

        private TractorMaster[] recordField;

        /// <summary>
        /// XmlElement rather than XmlArray keeps the Record elements as direct children of the
        /// root, with no containing element around them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Record")]
        public TractorMaster[] Record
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
