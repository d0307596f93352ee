/*
 * Maps an XML document rooted at this class's name onto an array of FreeServiceCouponNew records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/FreeServiceCouponAWDDetails")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/FreeServiceCouponAWDDetails", IsNullable=false)]
public class MT_PRIVINOR_FreeServiceCouponAWDDetails_Rcv {
    
    private FreeServiceCouponNew[] recordField;
    
    /// <summary>
    /// Repeated Record elements in the root's namespace fill this array; a null array serializes to
    /// no Record element at all.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public FreeServiceCouponNew[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
