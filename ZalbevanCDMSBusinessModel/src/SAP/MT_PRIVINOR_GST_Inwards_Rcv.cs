/*
 * Maps an XML document rooted at this class's name onto GSTInwards records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/GSTInwards")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/GSTInwards", IsNullable=false)]
public class MT_PRIVINOR_GST_Inwards_Rcv {
    
    private GSTInwards[] recordField;
    
    /// <summary>
    /// Each GSTInwards item is one Record sibling in the root's namespace, with no surrounding list
    /// element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public GSTInwards[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
