/*
 * Maps an XML document whose root element is named after this class, in its namespace, and holds
 * one unqualified standard child; the standard class in the FreeServiceCouponAWDD fault file
 * supplies its faultText and faultUrl strings.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/PRIVINOR2ECC/SpareOrder")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/PRIVINOR2ECC/SpareOrder", IsNullable=false)]
public class FMT_PRIVINOR_SpareOrder_Sen {
    
    private standard standardField;
    
    [System.Xml.Serialization.XmlElementAttribute(Namespace="")]
    public standard standard {
        get {
            return this.standardField;
        }
        set {
            this.standardField = value;
        }
    }
}
}
