/*
 * Maps an XML document whose root carries this class's name onto an array of
 * DealerAccountStatement records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/DealerAccountStatement")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/DealerAccountStatement", IsNullable=false)]
public class MT_PRIVINOR_DealerAccountStatement_Rcv {
    
    private DealerAccountStatement[] recordField;
    
    /// <summary>
    /// Record children sit directly under the root in its namespace; a null array writes none of
    /// them.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public DealerAccountStatement[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
