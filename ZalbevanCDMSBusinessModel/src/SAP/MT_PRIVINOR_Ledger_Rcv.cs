/*
 * Maps an XML document rooted at this class's name onto Ledger records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/Ledger")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/Ledger", IsNullable=false)]
public class MT_PRIVINOR_Ledger_Rcv {
    
    private Ledger[] recordField;
    
    /// <summary>
    /// Items appear as unwrapped Record siblings in the root's namespace; none are written when the
    /// array is null.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public Ledger[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
