/*
 * Maps an XML document rooted at this class's name onto an array of PriceMasterIO records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/PriceMasterIO")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/PriceMasterIO", IsNullable=false)]
public class MT_PRIVINOR_PriceMasterIO_Rcv {
    
    private PriceMasterIO[] recordField;
    
    /// <summary>
    /// Items map one-to-one to Record children of the root, read and written in document order.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public PriceMasterIO[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
