/*
 * Models the response to the order request: a root named after MT_PRIVINOR_SpareOrder_Sen_Res
 * holding two independent lists of the same record type. They are written as Record elements
 * followed by Record1 elements, all unqualified. Each record is a flat set of string elements
 * named after its properties.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/PRIVINOR2ECC/SpareOrder")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/PRIVINOR2ECC/SpareOrder", IsNullable=false)]
public class MT_PRIVINOR_SpareOrder_Sen_Res {
    
    /// <summary>
    /// Null writes no Record elements; on read, the array collects every Record child of the root.
    /// </summary>
    private MT_PRIVINOR_SpareOrder_Sen_ResRecord[] recordField;
    
    /// <summary>
    /// Shares the record type with recordField but maps to the separately named Record1 elements;
    /// the two arrays are never merged.
    /// </summary>
    private MT_PRIVINOR_SpareOrder_Sen_ResRecord[] record1Field;
    
    /// <summary>
    /// Unqualified Record elements sit directly under the root with no wrapper, so three items give
    /// three siblings.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record", Namespace="")]
    public MT_PRIVINOR_SpareOrder_Sen_ResRecord[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }
    
    /// <summary>
    /// Declared second, so all Record1 elements follow all Record elements on write. Incoming
    /// Record1 elements land only here, never in Record.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record1", Namespace="")]
    public MT_PRIVINOR_SpareOrder_Sen_ResRecord[] Record1 {
        get {
            return this.record1Field;
        }
        set {
            this.record1Field = value;
        }
    }
}

/// <summary>
/// The empty-namespace XmlRoot applies only when a record is serialized alone; inside the
/// container, its element name comes from Record or Record1.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class MT_PRIVINOR_SpareOrder_Sen_ResRecord {
    
    private string messageIDField;
    
    private string dEALERCODEField;
    
    private string oRDERNOField;
    
    private string pARTNOField;
    
    private string sALESORNOField;
    
    private string mESSAGEField;
    
    private string sTATUSField;
    
    private string aDDFIELD1Field;
    
    private string aDDFIELD2Field;
    
    private string aDDFIELD3Field;
    
    /// <summary>
    /// Element names must match these property names exactly on read, including the mixed case of
    /// MessageID.
    /// </summary>
    public string MessageID {
        get {
            return this.messageIDField;
        }
        set {
            this.messageIDField = value;
        }
    }
    
    public string DEALERCODE {
        get {
            return this.dEALERCODEField;
        }
        set {
            this.dEALERCODEField = value;
        }
    }
    
    public string ORDERNO {
        get {
            return this.oRDERNOField;
        }
        set {
            this.oRDERNOField = value;
        }
    }
    
    public string PARTNO {
        get {
            return this.pARTNOField;
        }
        set {
            this.pARTNOField = value;
        }
    }
    
    public string SALESORNO {
        get {
            return this.sALESORNOField;
        }
        set {
            this.sALESORNOField = value;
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
    
    public string STATUS {
        get {
            return this.sTATUSField;
        }
        set {
            this.sTATUSField = value;
        }
    }
    
    public string ADDFIELD1 {
        get {
            return this.aDDFIELD1Field;
        }
        set {
            this.aDDFIELD1Field = value;
        }
    }
    
    public string ADDFIELD2 {
        get {
            return this.aDDFIELD2Field;
        }
        set {
            this.aDDFIELD2Field = value;
        }
    }
    
    public string ADDFIELD3 {
        get {
            return this.aDDFIELD3Field;
        }
        set {
            this.aDDFIELD3Field = value;
        }
    }
}
}
