/*
 * Maps an XML document rooted at this class's name onto DealerMaster records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/DealerMaster")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/DealerMaster", IsNullable=false)]
public class MT_PRIVINOR_DealerMaster_Rcv {
    
    private DealerMaster[] recordField;
    
    /// <summary>
    /// Every item becomes a Record element under the root, in its namespace; a null array writes
    /// none.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public DealerMaster[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
