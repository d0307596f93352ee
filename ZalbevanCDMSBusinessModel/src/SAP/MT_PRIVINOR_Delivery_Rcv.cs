/*
 * Maps an XML document rooted at this class's name onto an array of DeliveryDetail records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/Delivery")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/Delivery", IsNullable=false)]
public class MT_PRIVINOR_Delivery_Rcv {
    
    private DeliveryDetail[] recordField;
    
    /// <summary>
    /// Record elements repeat directly under the root with no wrapper, so two items give two Record
    /// siblings.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public DeliveryDetail[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
