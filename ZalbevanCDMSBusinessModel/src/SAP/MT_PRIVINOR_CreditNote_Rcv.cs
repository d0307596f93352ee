/*
 * Maps an XML document rooted at this class's name to a list of CreditNote entries.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/CreditNote")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/CreditNote", IsNullable=false)]
public class MT_PRIVINOR_CreditNote_Rcv {
    
    private CreditNote[] recordField;
    
    /// <summary>
    /// Items use the element name Records, plural, while the property is Record; incoming XML must
    /// say Records.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Records")]
    public CreditNote[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
