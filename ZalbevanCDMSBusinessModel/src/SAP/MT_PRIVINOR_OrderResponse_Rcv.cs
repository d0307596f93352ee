/*
 * Maps an XML document rooted at this class's name onto an array of SalesOrder records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/OrderResponse")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/OrderResponse", IsNullable=false)]
public class MT_PRIVINOR_OrderResponse_Rcv {
    
    private SalesOrder[] recordField;
    
    /// <summary>
    /// Items are Record elements directly under the root; two items give two Record siblings and no
    /// wrapper.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public SalesOrder[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
