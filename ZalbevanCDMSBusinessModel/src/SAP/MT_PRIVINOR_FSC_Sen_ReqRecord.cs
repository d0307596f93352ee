/*
 * Holds one flat record of string values for XML serialization. Each public property becomes a
 * child element of the same name, written in declaration order with no namespace. No value is
 * parsed or checked here, so whatever text a caller sets is written verbatim. A null property
 * writes no element, and a missing element reads back as null.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
/// <summary>
/// The namespace is empty, so the record's child elements stay unqualified even when the record is
/// nested inside a namespaced root.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="")]
public class MT_PRIVINOR_FSC_Sen_ReqRecord {
    
    /// <summary>
    /// Backing fields carry no XML attributes; only the public property names decide element names.
    /// Renaming a field leaves the XML unchanged, but renaming a property changes it.
    /// </summary>
    private string bATCHIDField;
    
    private string sERNRField;
    
    private string eQUNRField;
    
    private string vKORGField;
    
    private string eQTYPField;
    
    private string bSTNKField;
    
    private string iNSPKField;
    
    private string qMARTField;

    private string bSTDKField;
    
    private string KUNUMField;
    
    private string KUNNRField;
    
    private string VKBURField;
    
    private string GWLDTField;
    
    private string QMNUMField;
    
    private string FLAGField;
    
    private string ERRTXTField;
    
    private string ADDFIELD1Field;
    
    private string ADDFIELD2Field;
    
    private string ADDFIELD3Field;
    
    /// <summary>
    /// BATCHID is the first element written. Serialization follows property declaration order, so
    /// moving properties reorders the output.
    /// </summary>
    public string BATCHID {
        get {
            return this.bATCHIDField;
        }
        set {
            this.bATCHIDField = value;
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
    
    public string EQUNR {
        get {
            return this.eQUNRField;
        }
        set {
            this.eQUNRField = value;
        }
    }
    
    public string VKORG {
        get {
                return this.vKORGField;
        }
        set {
            this.vKORGField = value;
        }
    }
    
    public string EQTYP {
        get {
            return this.eQTYPField;
        }
        set {
            this.eQTYPField = value;
        }
    }
    
    public string BSTNK {
        get {
            return this.bSTNKField;
        }
        set {
            this.bSTNKField = value;
        }
    }
    
    public string INSPK {
        get {
            return this.iNSPKField;
        }
        set {
            this.iNSPKField = value;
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
    
    public string BSTDK {
        get {
            return this.bSTDKField;
        }
        set {
            this.bSTDKField = value;
        }
    }
    
    /// <summary>
    /// KUNUM and KUNNR are separate elements with separate fields; setting one never fills the
    /// other.
    /// </summary>
    public string KUNUM {
        get {
            return this.KUNUMField;
        }
        set {
            this.KUNUMField = value;
        }
    }
    
    public string KUNNR {
        get {
            return this.KUNNRField;
        }
        set {
            this.KUNNRField = value;
        }
    }
    
    public string VKBUR {
        get {
            return this.VKBURField;
        }
        set {
            this.VKBURField = value;
        }
    }
    
    /// <summary>
    /// GWLDT is a plain string, so any formatting must be done by the caller before assignment.
    /// </summary>
    public string GWLDT {
        get {
            return this.GWLDTField;
        }
        set {
            this.GWLDTField = value;
        }
    }
    
    public string QMNUM {
        get {
            return this.QMNUMField;
        }
        set {
            this.QMNUMField = value;
        }
    }    

    /// <summary>
    /// FLAG and ERRTXT are ordinary settable strings like the rest; this class neither sets nor
    /// reads them itself.
    /// </summary>
    public string FLAG {
        get {
            return this.FLAGField;
        }
        set {
            this.FLAGField = value;
        }
    }
    
    public string ERRTXT {
        get {
            return this.ERRTXTField;
        }
        set {
            this.ERRTXTField = value;
        }
    }
    
    /// <summary>
    /// ADDFIELD1 to ADDFIELD3 are written only when set; left null, they produce no element at all.
    /// </summary>
    public string ADDFIELD1 {
        get {
            return this.ADDFIELD1Field;
        }
        set {
            this.ADDFIELD1Field = value;
        }
    }
    
    public string ADDFIELD2 {
        get {
            return this.ADDFIELD2Field;
        }
        set {
            this.ADDFIELD2Field = value;
        }
    }
    
    public string ADDFIELD3 {
        get {
            return this.ADDFIELD3Field;
        }
        set {
            this.ADDFIELD3Field = value;
        }
    }
}
}
