/*
 * Maps an XML document, rooted at an element named after this class, that directly holds any
 * number of BackAndLapseOrder records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/BackAndLapseOrder")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/BackAndLapseOrder", IsNullable=false)]
public class MT_PRIVINOR_BackAndLapseOrder_Rcv {
    
    private BackAndLapseOrder[] recordField;
    
    /// <summary>
    /// Items map to repeated Record siblings in the root's namespace, without a wrapping list
    /// element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public BackAndLapseOrder[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
