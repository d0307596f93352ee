/*
 * Models the XML response to the FreeServiceCouponAWDD request: a root named after the container
 * class holding unqualified Record children. Each child is a flat set of string elements named
 * after its properties. A null array or a null property simply produces no element.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
/// <summary>
/// Uses the same namespace as MT_PRIVINOR_FreeServiceCouponAWDD_Sen_Req and the fault class, so the
/// root element name alone identifies a response document.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/PRIVINOR2ECC/FreeServiceCouponAWDD")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/PRIVINOR2ECC/FreeServiceCouponAWDD", IsNullable=false)]
public class MT_PRIVINOR_FreeServiceCouponAWDD_Sen_Res {
    
    private MT_PRIVINOR_FreeServiceCouponAWDD_Sen_ResRecord[] recordField;
    
    /// <summary>
    /// Record elements carry no namespace; with three results, the root holds three Record siblings
    /// and no wrapping list element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record", Namespace="")]
    public MT_PRIVINOR_FreeServiceCouponAWDD_Sen_ResRecord[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }
}

/// <summary>
/// The empty-namespace XmlRoot lets this record be serialized alone as its own root. When it is
/// nested under Record, the XmlElement name on the container applies instead.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class MT_PRIVINOR_FreeServiceCouponAWDD_Sen_ResRecord {
    
    private string messageIDField;
    
    private string cLAIMNOField;
    
    private string kUNNRField;
    
    private string sERNRField;
    
    private string mATNRField;
    
    private string qMARTField;
    
    private string mESSAGEField;
    
    private string fLAGField;
    
    private string dBFlagField;
    
    /// <summary>
    /// Properties are read back by exact element name, so MessageID must match this casing in
    /// incoming XML.
    /// </summary>
    public string MessageID {
        get {
            return this.messageIDField;
        }
        set {
            this.messageIDField = value;
        }
    }
    
    public string CLAIMNO {
        get {
            return this.cLAIMNOField;
        }
        set {
            this.cLAIMNOField = value;
        }
    }
    
    public string KUNNR {
        get {
            return this.kUNNRField;
        }
        set {
            this.kUNNRField = value;
        }
    }
    
    public string SERNR {
        get {
            return this.sERNRField;
        }
        set {
            this.sERNRField = value;
        }
    }
    
    public string MATNR {
        get {
            return this.mATNRField;
        }
        set {
            this.mATNRField = value;
        }
    }
    
    public string QMART {
        get {
            return this.qMARTField;
        }
        set {
            this.qMARTField = value;
        }
    }
    
    public string MESSAGE {
        get {
            return this.mESSAGEField;
        }
        set {
            this.mESSAGEField = value;
        }
    }
    
    public string FLAG {
        get {
            return this.fLAGField;
        }
        set {
            this.fLAGField = value;
        }
    }
    
    public string DBFlag {
        get {
            return this.dBFlagField;
        }
        set {
            this.dBFlagField = value;
        }
    }
}
}
