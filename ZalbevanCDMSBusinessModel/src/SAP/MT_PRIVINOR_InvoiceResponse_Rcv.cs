/*
 * Maps an XML document rooted at this class's name onto an array of Invoice records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/InvoiceResponse")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/InvoiceResponse", IsNullable=false)]
public class MT_PRIVINOR_InvoiceResponse_Rcv {
    
    private Invoice[] recordField;
    
    /// <summary>
    /// Each item is a Record element directly under the root; when the array is null, no Record is
    /// written.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public Invoice[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
