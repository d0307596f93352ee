/*
 * Maps an XML document rooted at this class's name onto an array of OrderTracking records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/OrderTracking")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/OrderTracking", IsNullable=false)]
public class MT_PRIVINOR_OrderTracking_Rcv {
    
    private OrderTracking[] recordField;
    
    /// <summary>
    /// Record children in the root's namespace become the array items; a null array writes no
    /// Record.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public OrderTracking[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
