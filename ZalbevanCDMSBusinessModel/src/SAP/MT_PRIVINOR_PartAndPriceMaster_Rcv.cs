/*
 * Maps an XML document rooted at this class's name onto an array of PartAndPriceMaster records.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/ECC2PRIVINOR/PartAndPriceMaster")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/ECC2PRIVINOR/PartAndPriceMaster", IsNullable=false)]
public class MT_PRIVINOR_PartAndPriceMaster_Rcv {
    
    private PartAndPriceMaster[] recordField;
    
    /// <summary>
    /// Record elements repeat under the root in its namespace, one per PartAndPriceMaster item;
    /// null writes none.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record")]
    public PartAndPriceMaster[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }

}
}
