/*
 * Maps an XML document rooted at this class's name onto an array of ModelMasterIO records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/ModelMasterIO")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/ModelMasterIO", IsNullable=false)]
public class MT_PRIVINOR_ModelMasterIO_Rcv {
    
    private ModelMasterIO[] recordField;
    
    /// <summary>
    /// Unwrapped Record siblings under the root fill this array in document order; a null array
    /// writes none.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public ModelMasterIO[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
