/*
 * Models a fault-style document: the root, named after the container class, wraps one unqualified
 * standard element whose faultText and faultUrl children are plain strings. The standard type is
 * shared with FMT_PRIVINOR_SpareOrder_Sen.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/PRIVINOR2ECC/FreeServiceCouponAWDD")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/PRIVINOR2ECC/FreeServiceCouponAWDD", IsNullable=false)]
public class FMT_PRIVINOR_FreeServiceCouponAWDD_Sen {
    
    private standard standardField;
    
    /// <summary>
    /// The empty namespace makes the standard element unqualified; a null value omits it.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(Namespace="")]
    public standard standard {
        get {
            return this.standardField;
        }
        set {
            this.standardField = value;
        }
    }
}

/// <summary>
/// Its own XmlRoot applies only when serialized alone; when nested, the element is named standard
/// after the property.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class standard {
    
    private string faultTextField;
    
    private string faultUrlField;
    
    public string faultText {
        get {
            return this.faultTextField;
        }
        set {
            this.faultTextField = value;
        }
    }
    
    public string faultUrl {
        get {
            return this.faultUrlField;
        }
        set {
            this.faultUrlField = value;
        }
    }
}
}
