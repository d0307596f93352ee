/*
 * Maps an XML document whose root, named after this class, carries a flat run of Base64_Files
 * entries.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/Base64File")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/Base64File", IsNullable=false)]
public class MT_PRIVINOR_Base64_File_Rcv {
    
    private Base64_Files[] recordField;
    
    /// <summary>
    /// A null array writes no Record elements; on read, each Record child becomes one entry.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public Base64_Files[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
