/*
 * Maps an XML document rooted at this class's name onto an array of PartPlantMap records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/PartPlantMap")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/PartPlantMap", IsNullable=false)]
public class MT_PRIVINOR_PartPlantMap_Rcv {
    
    private PartPlantMap[] recordField;
    
    /// <summary>
    /// There is no list wrapper: each PartPlantMap item maps to a Record child of the root, in the
    /// root's namespace.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public PartPlantMap[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
