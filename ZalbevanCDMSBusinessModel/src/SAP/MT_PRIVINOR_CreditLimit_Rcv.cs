/*
 * Binds an XML document rooted at an element of this class's name to an array of CreditDebit
 * records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/CreditLimit")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/CreditLimit", IsNullable=false)]
public class MT_PRIVINOR_CreditLimit_Rcv {
    
    private CreditDebit[] recordField;
    
    /// <summary>
    /// There is no XmlArray wrapper, so three items serialize as three sibling Record elements
    /// under the root.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public CreditDebit[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
