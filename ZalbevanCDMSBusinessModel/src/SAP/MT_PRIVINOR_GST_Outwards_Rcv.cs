/*
 * Maps an XML document rooted at this class's name onto a list of GSTOutwards records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/GSTOutwards")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/GSTOutwards", IsNullable=false)]
public class MT_PRIVINOR_GST_Outwards_Rcv {
    
    private GSTOutwards[] recordField;
    
    /// <summary>
    /// There is no wrapping element: items map one-to-one to Record children of the root, which
    /// share its namespace.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public GSTOutwards[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
