/*
 * Models the XML request that carries a batch of MT_PRIVINOR_AWDD_Sen_ReqRecord items. The
 * container class is the XML root, named after itself in its namespace. Each array item is written
 * as a Record child with no namespace, and each record property becomes an unqualified child
 * element of the same name. All record values are strings, so the caller formats amounts, counts
 * and codes before assigning them, and nothing here checks them.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
/// <summary>
/// This root shares its namespace with the response and fault classes in the sibling files, so a
/// reader must tell them apart by the root element name, which is the class name.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://fennorel.com/pi/PRIVINOR2ECC/FreeServiceCouponAWDD")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="http://fennorel.com/pi/PRIVINOR2ECC/FreeServiceCouponAWDD", IsNullable=false)]
public class MT_PRIVINOR_FreeServiceCouponAWDD_Sen_Req {
    
    /// <summary>
    /// Null means no Record elements are written; an empty array likewise writes none.
    /// </summary>
    private MT_PRIVINOR_AWDD_Sen_ReqRecord[] recordField;
    
    /// <summary>
    /// The empty namespace makes the Record elements unqualified, unlike the root. For two items,
    /// the output is the root with two Record children and no wrapping list element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("Record", Namespace="")]
    public MT_PRIVINOR_AWDD_Sen_ReqRecord[] Record {
        get {
            return this.recordField;
        }
        set {
            this.recordField = value;
        }
    }
}

/// <summary>
/// One record of the request; its own namespace is empty, so every child element below is
/// unqualified.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="")]
public class MT_PRIVINOR_AWDD_Sen_ReqRecord {
    
    /// <summary>
    /// Backing fields carry no XML attributes, so element names come only from the property names
    /// below. Field casing such as KUNUMField has no effect on the output.
    /// </summary>
    private string bATCHIDField;
    
    private string sERNRField;
    
    private string eQUNRField;
    
    private string vKORGField;
    
    private string vTWEGField;
    
    private string bSTNKField;
    
    private string iNSPKField;
    
    private string qMARTField;
    
    private string bSTDKField;
    
    private string dATANField;
    
    private string cTYPEField;
    
    private string eQTYPField;
    
    private string KUNUMField;

    private string KUNNRField;
    
    private string VKBURField;
    
    private string GWLDTField;
    
    private string QMNUMField;
    
    private string NAME1Field;
    
    private string NAME2Field;
    
    private string NAME3Field;
    
    private string NAME4Field;
    
    private string ORT02Field;
 
    private string REGIOField;
    
    private string PSTLZField;
    
    private string SZLANDField;
    
    private string IRLANDField;
    
    private string OWNLANDField;
    
    private string LSLANDField;
    
    private string INDField;
    
    private string CHAR_VALField;
    
    private string TEXTField;
    
    private string FLAGField;
    
    private string ERRTXTField;
    
    private string ADDFIELD1Field;
    
    private string ADDFIELD2Field;
    
    private string ADDFIELD3Field;
    
    private string SPARNTField;
    
    private string COUPONNOField;
    
    private string SVCDATEField;
    
    private string SALEDATEField;
    
    private string FAILKMField;
    
    private string CLAIMNOField;
    
    private string CLAIMDATEField;
    
    private string CLM_AMTField;
    
    /// <summary>
    /// Backs GROASS_AMT, which is distinct from gROSS_AMTField further down; each feeds its own
    /// element.
    /// </summary>
    private string GROASS_AMTField;
    
    private string TAX_RATEField;
    
    private string WERKSField;
    
    private string TAX_INVNOField;
    
    private string TAX_INVDATEField;
    
    private string SAC_CODEField;
    
    private string CPNTYPField;
    
    private string SUBCPNTYPField;
    
    private string IP_CATField;
    
    private string MATNRField;
    
    private string DivisionField;
    
    private string dBFlagField;

    private string gROSS_AMTField;

    /// <summary>
    /// Backs TAX_INVDT, a separate element from TAX_INVDATE; the two are never synchronised.
    /// </summary>
    private string tAX_INVDTField;

    /// <summary>
    /// Output order follows property declaration, so BATCHID is the first child element of each
    /// Record and TAX_INVDT is the last.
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
    /// Each setter stores the value as given. Null leaves the element out on write, and an absent
    /// element reads back as null.
    /// </summary>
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
    
    public string VTWEG {
        get {
            return this.vTWEGField;
        }
        set {
            this.vTWEGField = value;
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
    
    public string DATAN {
        get {
            return this.dATANField;
        }
        set {
            this.dATANField = value;
        }
    }
    
    public string CTYPE {
        get {
            return this.cTYPEField;
        }
        set {
            this.cTYPEField = value;
        }
    }
    
    /// <summary>
    /// EQTYP sits after CTYPE here but after VKORG in MT_PRIVINOR_FSC_Sen_ReqRecord, so the two
    /// record types write their shared elements in different orders.
    /// </summary>
    public string EQTYP {
        get {
            return this.eQTYPField;
        }
        set {
            this.eQTYPField = value;
        }
    }
    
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
    /// NAME1 to NAME4 are independent elements; none is derived from another, and each is omitted
    /// while null.
    /// </summary>
    public string NAME1 {
        get {
            return this.NAME1Field;
        }
        set {
            this.NAME1Field = value;
        }
    }
    
    public string NAME2 {
        get {
            return this.NAME2Field;
        }
        set {
            this.NAME2Field = value;
        }
    }
    
    public string NAME3 {
        get {
            return this.NAME3Field;
        }
        set {
            this.NAME3Field = value;
        }
    }
    
    public string NAME4 {
        get {
            return this.NAME4Field;
        }
        set {
            this.NAME4Field = value;
        }
    }
    
    public string ORT02 {
        get {
            return this.ORT02Field;
        }
        set {
            this.ORT02Field = value;
        }
    }
    
    public string REGIO {
        get {
            return this.REGIOField;
        }
        set {
            this.REGIOField = value;
        }
    }
    
    public string PSTLZ {
        get {
            return this.PSTLZField;
        }
        set {
            this.PSTLZField = value;
        }
    }
    
    /// <summary>
    /// SZLAND, IRLAND, OWNLAND and LSLAND each map to their own element; the shared LAND suffix
    /// implies no grouping in the XML.
    /// </summary>
    public string SZLAND {
        get {
            return this.SZLANDField;
        }
        set {
            this.SZLANDField = value;
        }
    }
    
    public string IRLAND {
        get {
            return this.IRLANDField;
        }
        set {
            this.IRLANDField = value;
        }
    }
    
    public string OWNLAND {
        get {
            return this.OWNLANDField;
        }
        set {
            this.OWNLANDField = value;
        }
    }
    
    public string LSLAND {
        get {
            return this.LSLANDField;
        }
        set {
            this.LSLANDField = value;
        }
    }
    
    public string IND {
        get {
            return this.INDField;
        }
        set {
            this.INDField = value;
        }
    }
    
    public string CHAR_VAL {
        get {
            return this.CHAR_VALField;
        }
        set {
            this.CHAR_VALField = value;
        }
    }
    
    /// <summary>
    /// The element is literally named TEXT. Serialization escapes markup characters in the string,
    /// so callers should pass raw text, not pre-escaped XML.
    /// </summary>
    public string TEXT {
        get {
            return this.TEXTField;
        }
        set {
            this.TEXTField = value;
        }
    }
    
    /// <summary>
    /// FLAG and ERRTXT travel in the request like any other member; nothing in this class fills
    /// them.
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
    
    public string SPARNT {
        get {
            return this.SPARNTField;
        }
        set {
            this.SPARNTField = value;
        }
    }
    
    /// <summary>
    /// Values such as COUPONNO and CLAIMNO are stored unchanged, with no trimming or padding by
    /// this class, so leading zeros survive only if the caller keeps them.
    /// </summary>
    public string COUPONNO {
        get {
            return this.COUPONNOField;
        }
        set {
            this.COUPONNOField = value;
        }
    }
    
    public string SVCDATE {
        get {
            return this.SVCDATEField;
        }
        set {
            this.SVCDATEField = value;
        }
    }
    
    public string SALEDATE {
        get {
            return this.SALEDATEField;
        }
        set {
            this.SALEDATEField = value;
        }
    }
    
    /// <summary>
    /// FAILKM is held as text, so a numeric value needs converting by the caller; no culture or
    /// rounding rule is applied here.
    /// </summary>
    public string FAILKM {
        get {
            return this.FAILKMField;
        }
        set {
            this.FAILKMField = value;
        }
    }
    
    public string CLAIMNO {
        get {
            return this.CLAIMNOField;
        }
        set {
            this.CLAIMNOField = value;
        }
    }
    
    public string CLAIMDATE {
        get {
            return this.CLAIMDATEField;
        }
        set {
            this.CLAIMDATEField = value;
        }
    }
    
    /// <summary>
    /// CLM_AMT, GROASS_AMT and TAX_RATE are strings. For example, 1234.50 goes out exactly as the
    /// caller formats it, decimal separator included.
    /// </summary>
    public string CLM_AMT {
        get {
            return this.CLM_AMTField;
        }
        set {
            this.CLM_AMTField = value;
        }
    }
    
    /// <summary>
    /// Written as the element GROASS_AMT. The later GROSS_AMT property is a different element, so
    /// filling only one leaves the other absent.
    /// </summary>
    public string GROASS_AMT {
        get {
            return this.GROASS_AMTField;
        }
        set {
            this.GROASS_AMTField = value;
        }
    }
    
    public string TAX_RATE {
        get {
            return this.TAX_RATEField;
        }
        set {
            this.TAX_RATEField = value;
        }
    }
    
    public string WERKS {
        get {
            return this.WERKSField;
        }
        set {
            this.WERKSField = value;
        }
    }
    
    public string TAX_INVNO {
        get {
            return this.TAX_INVNOField;
        }
        set {
            this.TAX_INVNOField = value;
        }
    }
    
    /// <summary>
    /// TAX_INVDATE and the later TAX_INVDT are two distinct elements with separate backing fields.
    /// </summary>
    public string TAX_INVDATE {
        get {
            return this.TAX_INVDATEField;
        }
        set {
            this.TAX_INVDATEField = value;
        }
    }
    
    public string SAC_CODE {
        get {
            return this.SAC_CODEField;
        }
        set {
            this.SAC_CODEField = value;
        }
    }
    
    public string CPNTYP {
        get {
            return this.CPNTYPField;
        }
        set {
            this.CPNTYPField = value;
        }
    }
    
    public string SUBCPNTYP {
        get {
            return this.SUBCPNTYPField;
        }
        set {
            this.SUBCPNTYPField = value;
        }
    }
    
    public string IP_CAT {
        get {
            return this.IP_CATField;
        }
        set {
            this.IP_CATField = value;
        }
    }
    
    public string MATNR {
        get {
            return this.MATNRField;
        }
        set {
            this.MATNRField = value;
        }
    }
    
    /// <summary>
    /// The element name keeps the mixed case Division. XML names are case-sensitive, so division or
    /// DIVISION would not bind to it on read.
    /// </summary>
    public string Division {
        get {
            return this.DivisionField;
        }
        set {
            this.DivisionField = value;
        }
    }
    
    /// <summary>
    /// Serialized as DBFlag right after Division, because output follows property declaration
    /// order.
    /// </summary>
    public string DBFlag {
        get {
            return this.dBFlagField;
        }
        set {
            this.dBFlagField = value;
        }
    }
    
    public string GROSS_AMT {
        get {
            return this.gROSS_AMTField;
        }
        set {
            this.gROSS_AMTField = value;
        }
    }
    
    public string TAX_INVDT {
        get {
            return this.tAX_INVDTField;
        }
        set {
            this.tAX_INVDTField = value;
        }
    }
}
}
