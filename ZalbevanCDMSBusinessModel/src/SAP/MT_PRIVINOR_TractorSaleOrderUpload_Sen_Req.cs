/*
 * Defines two parallel XML models of the same upload request, a DT_ pair and an MT_ pair. Each
 * root is named after its class, uses one shared namespace and wraps a TractorSaleOrderUpload list
 * of unqualified Records items. The record classes differ: the DT_ record writes its order number
 * as ORDERNO and adds DBFlag, while the MT_ record writes it as OrderNo and has no DBFlag. The
 * pairs share no base type, so converting between them means copying members one by one.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
/// <summary>
/// Because both root classes use this namespace, a reader picks the serializer by root element
/// name: DT_PRIVINOR_TractorSaleOrderUpload_Sen_Req or MT_PRIVINOR_TractorSaleOrderUpload_Sen_Req.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload", IsNullable=false)]
public class DT_PRIVINOR_TractorSaleOrderUpload_Sen_Req {
    
    /// <summary>
    /// Null omits the TractorSaleOrderUpload wrapper entirely; an empty array writes the wrapper
    /// with no items.
    /// </summary>
    private DT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord[] tractorSaleOrderUploadField;
    
    /// <summary>
    /// Items are named Records, plural, not Record, and the wrapper takes the property name in the
    /// root's namespace. Example: two records yield one TractorSaleOrderUpload element containing
    /// two Records elements.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("Records", IsNullable=false, Namespace="")]
    public DT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord[] TractorSaleOrderUpload {
        get {
            return this.tractorSaleOrderUploadField;
        }
        set {
            this.tractorSaleOrderUploadField = value;
        }
    }
}

/// <summary>
/// One row of the DT_ request; its empty namespace leaves every child element unqualified.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="")]
public class DT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord {
    
    /// <summary>
    /// Field names carry no attributes and never reach the XML. The property names below, with
    /// their mixed lower-case and upper-case spellings, are the element names.
    /// </summary>
    private string bATCHIDField;
    
    private string sales_orgField;
    
    private string dEALERTYPEField;
    
    private string pRODUCTTYPEField;
    
    private string dealer_codeField;
    
    private string cONSIGNEEField;
    
    private string oRDERNOField;
    
    private string oRDERDATEField;
    
    private string order_typeField;
    
    private string pLANTCODEField;
    
    private string plantField;
    
    private string quantityField;
    
    private string cREDITFLAGField;
    
    private string aDD_FIELD_1Field;
    
    private string aDD_FIELD_2Field;
    
    private string aDD_FIELD_3Field;
    
    private string distriburtion_chField;
    
    private string divisionField;
    
    private string material_noField;
    
    private string dBFlagField;

    /// <summary>
    /// Elements are written in this property order, BATCHID first and DBFlag last.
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
    /// The element is sales_org in lower case, unlike SALESORG in the spare order records. XML
    /// names are case-sensitive, so the two do not match.
    /// </summary>
    public string sales_org {
        get {
            return this.sales_orgField;
        }
        set {
            this.sales_orgField = value;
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
    
    /// <summary>
    /// Written as dealer_code; an incoming DEALERCODE element would not bind here.
    /// </summary>
    public string dealer_code {
        get {
            return this.dealer_codeField;
        }
        set {
            this.dealer_codeField = value;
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
    /// Written as ORDERNO in this class; the corresponding property in the MT_ record below is
    /// OrderNo.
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
    
    public string order_type {
        get {
            return this.order_typeField;
        }
        set {
            this.order_typeField = value;
        }
    }
    
    /// <summary>
    /// PLANTCODE and plant are two separate elements with separate fields; setting one leaves the
    /// other null and so absent from the output.
    /// </summary>
    public string PLANTCODE {
        get {
            return this.pLANTCODEField;
        }
        set {
            this.pLANTCODEField = value;
        }
    }
    
    public string plant {
        get {
            return this.plantField;
        }
        set {
            this.plantField = value;
        }
    }
    
    /// <summary>
    /// quantity is a string passed through unchanged, so the caller converts any number before
    /// assigning it.
    /// </summary>
    public string quantity {
        get {
            return this.quantityField;
        }
        set {
            this.quantityField = value;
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
    
    /// <summary>
    /// ADD_FIELD_1 to ADD_FIELD_3 use underscores, unlike ADDFIELD1 to ADDFIELD3 in the spare order
    /// records, so the element names differ.
    /// </summary>
    public string ADD_FIELD_1 {
        get {
            return this.aDD_FIELD_1Field;
        }
        set {
            this.aDD_FIELD_1Field = value;
        }
    }
    
    public string ADD_FIELD_2 {
        get {
            return this.aDD_FIELD_2Field;
        }
        set {
            this.aDD_FIELD_2Field = value;
        }
    }
    
    public string ADD_FIELD_3 {
        get {
            return this.aDD_FIELD_3Field;
        }
        set {
            this.aDD_FIELD_3Field = value;
        }
    }
    
    /// <summary>
    /// The element is spelled distriburtion_ch, exactly as the property; incoming XML must use that
    /// spelling to bind.
    /// </summary>
    public string distriburtion_ch {
        get {
            return this.distriburtion_chField;
        }
        set {
            this.distriburtion_chField = value;
        }
    }
    
    public string division {
        get {
            return this.divisionField;
        }
        set {
            this.divisionField = value;
        }
    }
    
    public string material_no {
        get {
            return this.material_noField;
        }
        set {
            this.material_noField = value;
        }
    }
    
    /// <summary>
    /// DBFlag exists only in the DT_ record; the MT_ record has no counterpart.
    /// </summary>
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
/// Root for the MT_ variant. It uses the same namespace and list layout as
/// DT_PRIVINOR_TractorSaleOrderUpload_Sen_Req and differs only in the record type it holds.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/PRIVINOR2ECC/TractorSaleOrderUpload", IsNullable=false)]
public class MT_PRIVINOR_TractorSaleOrderUpload_Sen_Req {
    
    private MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord[] tractorSaleOrderUploadField;
    
    /// <summary>
    /// Items are again named Records inside a TractorSaleOrderUpload wrapper, so both root classes
    /// share the same inner shape apart from the record members.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("Records", IsNullable=false, Namespace="")]
    public MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord[] TractorSaleOrderUpload {
        get {
            return this.tractorSaleOrderUploadField;
        }
        set {
            this.tractorSaleOrderUploadField = value;
        }
    }
}

/// <summary>
/// Row type of the MT_ request; its members match the DT_ record except for OrderNo and the missing
/// DBFlag.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="")]
public class MT_PRIVINOR_TractorSaleOrderUpload_Sen_ReqRecord {
    
    private string bATCHIDField;
    
    private string sales_orgField;
    
    private string dEALERTYPEField;
    
    private string pRODUCTTYPEField;
    
    private string dealer_codeField;
    
    private string cONSIGNEEField;
    
    /// <summary>
    /// The field name ORDER is not used in the XML; the property OrderNo supplies the element name.
    /// </summary>
    private string ORDERField;
    
    private string oRDERDATEField;
    
    private string order_typeField;
    
    private string pLANTCODEField;
    
    private string plantField;
    
    private string quantityField;
    
    private string cREDITFLAGField;
    
    private string aDD_FIELD_1Field;
    
    private string aDD_FIELD_2Field;
    
    private string aDD_FIELD_3Field;
    
    private string distriburtion_chField;
    
    private string divisionField;
    
    private string material_noField;
    
    public string BATCHID {
        get {
            return this.bATCHIDField;
        }
        set {
            this.bATCHIDField = value;
        }
    }
    
    public string sales_org {
        get {
            return this.sales_orgField;
        }
        set {
            this.sales_orgField = value;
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
    
    public string dealer_code {
        get {
            return this.dealer_codeField;
        }
        set {
            this.dealer_codeField = value;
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
    /// Serialized as OrderNo in mixed case; an incoming ORDERNO element is not read into this
    /// property.
    /// </summary>
    public string OrderNo {
        get {
            return this.ORDERField;
        }
        set {
            this.ORDERField = value;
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
    
    public string order_type {
        get {
            return this.order_typeField;
        }
        set {
            this.order_typeField = value;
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
    
    public string plant {
        get {
            return this.plantField;
        }
        set {
            this.plantField = value;
        }
    }
    
    public string quantity {
        get {
            return this.quantityField;
        }
        set {
            this.quantityField = value;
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
    
    public string ADD_FIELD_1 {
        get {
            return this.aDD_FIELD_1Field;
        }
        set {
            this.aDD_FIELD_1Field = value;
        }
    }
    
    public string ADD_FIELD_2 {
        get {
            return this.aDD_FIELD_2Field;
        }
        set {
            this.aDD_FIELD_2Field = value;
        }
    }
    
    public string ADD_FIELD_3 {
        get {
            return this.aDD_FIELD_3Field;
        }
        set {
            this.aDD_FIELD_3Field = value;
        }
    }
    
    public string distriburtion_ch {
        get {
            return this.distriburtion_chField;
        }
        set {
            this.distriburtion_chField = value;
        }
    }
    
    public string division {
        get {
            return this.divisionField;
        }
        set {
            this.divisionField = value;
        }
    }
    
    /// <summary>
    /// material_no is the last element written, since this class declares no DBFlag after it.
    /// </summary>
    public string material_no {
        get {
            return this.material_noField;
        }
        set {
            this.material_noField = value;
        }
    }
}
}
