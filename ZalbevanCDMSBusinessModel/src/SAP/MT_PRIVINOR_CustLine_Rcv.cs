/*
 * Maps an XML document, rooted at this class's name, that directly contains CustLine records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/CustLine")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/CustLine", IsNullable=false)]
public class MT_PRIVINOR_CustLine_Rcv {
    
    private CustLine[] recordField;
    
    /// <summary>
    /// Each item is a Record element qualified with the root's namespace; a null array emits none.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public CustLine[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
