/*
 * Models the outgoing order request as XML. The root, named after MT_PRIVINOR_SpareOrder_Sen_Req,
 * holds two optional list elements, SpareOrder and SpareOrderExp, each wrapping unqualified Record
 * items. The two record classes share their first sixteen element names, but only the plain one
 * adds Division and DBFlag. Every value is a string passed through verbatim, so callers format
 * values such as QUANTITY before assigning them.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
/// <summary>
/// The same namespace is used by FMT_PRIVINOR_SpareOrder_Sen and MT_PRIVINOR_SpareOrder_Sen_Res, so
/// readers distinguish the three by root element name.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/PRIVINOR2ECC/SpareOrder")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/PRIVINOR2ECC/SpareOrder", IsNullable=false)]
public class MT_PRIVINOR_SpareOrder_Sen_Req {
    
    /// <summary>
    /// Null omits the whole SpareOrder wrapper; an empty array writes the wrapper with no Record
    /// inside.
    /// </summary>
    private MT_PRIVINOR_SpareOrder_Sen_ReqRecord[] spareOrderField;
    
    /// <summary>
    /// Kept independent of spareOrderField, so either list can be set without the other.
    /// </summary>
    private MT_PRIVINOR_SpareOrder_Sen_ReqRecordExp[] spareOrderExpField;
    
    /// <summary>
    /// There is no XmlArray attribute, so the wrapper element takes the property name SpareOrder in
    /// the root's namespace, while each item inside is an unqualified Record. Example: two records
    /// give one SpareOrder element containing two Record elements.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("Record", IsNullable=false, Namespace="")]
    public MT_PRIVINOR_SpareOrder_Sen_ReqRecord[] SpareOrder {
        get {
            return this.spareOrderField;
        }
        set {
            this.spareOrderField = value;
        }
    }
    
    /// <summary>
    /// Written after SpareOrder because of declaration order. If this array is null and SpareOrder
    /// is set, only the SpareOrder wrapper appears.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("Record", IsNullable=false, Namespace="")]
    public MT_PRIVINOR_SpareOrder_Sen_ReqRecordExp[] SpareOrderExp {
        get {
            return this.spareOrderExpField;
        }
        set {
            this.spareOrderExpField = value;
        }
    }
}

/// <summary>
/// One line of the plain list; its empty namespace leaves all child elements unqualified.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="")]
public class MT_PRIVINOR_SpareOrder_Sen_ReqRecord {
    
    /// <summary>
    /// Only public properties shape the XML; these private fields carry no attributes, so renaming
    /// them changes nothing on the wire.
    /// </summary>
    private string bATCHIDField;
    
    private string sALESORGField;
    
    private string dEALERTYPEField;
    
    private string pRODUCTTYPEField;
    
    private string dEALERCODEField;
    
    private string cONSIGNEEField;
    
    private string oRDERNOField;
    
    private string oRDERDATEField;
    
    private string oRDERTYPEField;
    
    private string pLANTCODEField;
    
    private string pARTNOField;
    
    private string qUANTITYField;
    
    private string cREDITFLAGField;
    
    private string aDDFIELD1Field;
    
    private string aDDFIELD2Field;
    
    private string aDDFIELD3Field;
    
    /// <summary>
    /// Backs Division, one of the two members missing from the Exp record type.
    /// </summary>
    private string divisionField;
    
    private string dBFlagField;

    /// <summary>
    /// BATCHID is written first and DBFlag last, following property declaration order.
    /// </summary>
    public string BATCHID {
        get {
            return this.bATCHIDField;
        }
        set {
            this.bATCHIDField = value;
        }
    }
    
    /// <summary>
    /// The element name is SALESORG here, whereas the tractor upload records use sales_org; the two
    /// are not interchangeable on read.
    /// </summary>
    public string SALESORG {
        get {
            return this.sALESORGField;
        }
        set {
            this.sALESORGField = value;
        }
    }
    
    public string DEALERTYPE {
        get {
            return this.dEALERTYPEField;
        }
        set {
            this.dEALERTYPEField = value;
        }
    }
    
    public string PRODUCTTYPE {
        get {
            return this.pRODUCTTYPEField;
        }
        set {
            this.pRODUCTTYPEField = value;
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
    
    public string CONSIGNEE {
        get {
            return this.cONSIGNEEField;
        }
        set {
            this.cONSIGNEEField = value;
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
    
    public string ORDERDATE {
        get {
            return this.oRDERDATEField;
        }
        set {
            this.oRDERDATEField = value;
        }
    }
    
    public string ORDERTYPE {
        get {
            return this.oRDERTYPEField;
        }
        set {
            this.oRDERTYPEField = value;
        }
    }
    
    public string PLANTCODE {
        get {
            return this.pLANTCODEField;
        }
        set {
            this.pLANTCODEField = value;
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
    
    /// <summary>
    /// QUANTITY is text, so a count such as 5 must be converted by the caller, and a value like 5.0
    /// is sent exactly as given.
    /// </summary>
    public string QUANTITY {
        get {
            return this.qUANTITYField;
        }
        set {
            this.qUANTITYField = value;
        }
    }
    
    /// <summary>
    /// CREDITFLAG is passed through unchanged; this class gives no meaning to any particular value.
    /// </summary>
    public string CREDITFLAG {
        get {
            return this.cREDITFLAGField;
        }
        set {
            this.cREDITFLAGField = value;
        }
    }
    
    /// <summary>
    /// ADDFIELD1 to ADDFIELD3 are optional in effect: left null, their elements are simply absent
    /// from the Record.
    /// </summary>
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
    
    /// <summary>
    /// Division and DBFlag exist only in this record type, so rows placed in SpareOrderExp cannot
    /// carry them.
    /// </summary>
    public string Division {
        get {
            return this.divisionField;
        }
        set {
            this.divisionField = value;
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

/// <summary>
/// Record type of the SpareOrderExp list. It mirrors the first sixteen members of
/// MT_PRIVINOR_SpareOrder_Sen_ReqRecord with identical element names, but the two classes share no
/// base type, so values must be copied member by member to move between them.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="")]
public class MT_PRIVINOR_SpareOrder_Sen_ReqRecordExp {
    
    private string bATCHIDField;
    
    private string sALESORGField;
    
    private string dEALERTYPEField;
    
    private string pRODUCTTYPEField;
    
    private string dEALERCODEField;
    
    private string cONSIGNEEField;
    
    private string oRDERNOField;
    
    private string oRDERDATEField;
    
    private string oRDERTYPEField;
    
    private string pLANTCODEField;
    
    private string pARTNOField;
    
    private string qUANTITYField;
    
    private string cREDITFLAGField;
    
    private string aDDFIELD1Field;
    
    private string aDDFIELD2Field;
    
    private string aDDFIELD3Field;
    
    /// <summary>
    /// Uses the same declaration order as the plain record, so the shared elements appear in the
    /// same sequence in both lists.
    /// </summary>
    public string BATCHID {
        get {
            return this.bATCHIDField;
        }
        set {
            this.bATCHIDField = value;
        }
    }
    
    public string SALESORG {
        get {
            return this.sALESORGField;
        }
        set {
            this.sALESORGField = value;
        }
    }
    
    public string DEALERTYPE {
        get {
            return this.dEALERTYPEField;
        }
        set {
            this.dEALERTYPEField = value;
        }
    }
    
    public string PRODUCTTYPE {
        get {
            return this.pRODUCTTYPEField;
        }
        set {
            this.pRODUCTTYPEField = value;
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
    
    public string CONSIGNEE {
        get {
            return this.cONSIGNEEField;
        }
        set {
            this.cONSIGNEEField = value;
        }
    }
    
    /// <summary>
    /// ORDERNO here matches the plain record; the MT_PRIVINOR_TractorSaleOrderUpload record names
    /// its order element OrderNo instead.
    /// </summary>
    public string ORDERNO {
        get {
            return this.oRDERNOField;
        }
        set {
            this.oRDERNOField = value;
        }
    }
    
    public string ORDERDATE {
        get {
            return this.oRDERDATEField;
        }
        set {
            this.oRDERDATEField = value;
        }
    }
    
    public string ORDERTYPE {
        get {
            return this.oRDERTYPEField;
        }
        set {
            this.oRDERTYPEField = value;
        }
    }
    
    public string PLANTCODE {
        get {
            return this.pLANTCODEField;
        }
        set {
            this.pLANTCODEField = value;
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
    
    public string QUANTITY {
        get {
            return this.qUANTITYField;
        }
        set {
            this.qUANTITYField = value;
        }
    }
    
    public string CREDITFLAG {
        get {
            return this.cREDITFLAGField;
        }
        set {
            this.cREDITFLAGField = value;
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
