/*
 * Maps an XML document rooted at this class's name onto an array of Institutional_Ack records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/InstitutionalAck")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/InstitutionalAck", IsNullable=false)]
public class MT_PRIVINOR_InstitutionalAck_Rcv {
    
    private Institutional_Ack[] recordField;
    
    /// <summary>
    /// Record children of the root, in the root's namespace, become the array items in document
    /// order.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public Institutional_Ack[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
