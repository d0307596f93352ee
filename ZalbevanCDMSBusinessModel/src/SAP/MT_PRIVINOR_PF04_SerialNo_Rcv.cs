/*
 * Maps an XML document rooted at this class's name onto an array of TRFMaster records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/PF04_SerialNo")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/PF04_SerialNo", IsNullable=false)]
public class MT_PRIVINOR_PF04_SerialNo_Rcv {
    
    private TRFMaster[] recordField;
    
    /// <summary>
    /// Every TRFMaster item is one Record sibling under the root, with no wrapping list element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public TRFMaster[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
