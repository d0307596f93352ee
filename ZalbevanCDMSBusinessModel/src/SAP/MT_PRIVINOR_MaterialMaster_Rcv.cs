/*
 * Maps an XML document rooted at this class's name onto an array of MaterialMaster records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/MaterialMaster")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/MaterialMaster", IsNullable=false)]
public class MT_PRIVINOR_MaterialMaster_Rcv {
    
    private MaterialMaster[] recordField;
    
    /// <summary>
    /// Record elements in the root's namespace map one-to-one to items; there is no list wrapper.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public MaterialMaster[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
