/*
 * Maps an XML document rooted at this class's name onto an array of OpeningBalance records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/OpeningBalance")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/OpeningBalance", IsNullable=false)]
public class MT_PRIVINOR_OpeningBalance_Rcv {
    
    private OpeningBalance[] recordField;
    
    /// <summary>
    /// Each OpeningBalance item maps to one Record child of the root, qualified with the root's
    /// namespace.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public OpeningBalance[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
