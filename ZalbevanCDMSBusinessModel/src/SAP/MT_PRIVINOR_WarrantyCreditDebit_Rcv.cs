/*
 * Binds the WarrantyCreditDebit root element to a flat run of Record children. Each child becomes
 * one WarrantyCreditDebit item, and the order in the document is the order in the array.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/ECC2PRIVINOR/WarrantyCreditDebit")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/ECC2PRIVINOR/WarrantyCreditDebit", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyCreditDebit_Rcv
    {

        private WarrantyCreditDebit[] recordField;

        /// <summary>
        /// Reading appends items in the order the Record elements appear. Writing emits one Record
        /// per array entry, in index order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Record")]
        public WarrantyCreditDebit[] Record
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
