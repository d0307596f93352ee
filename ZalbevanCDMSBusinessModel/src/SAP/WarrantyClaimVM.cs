/*
 * XML shapes for the outbound warranty-claim message in the PRIVINOR2ECC/WarrantyClaim namespace.
 * The request root holds repeated Record children that are written unqualified even though the
 * root itself is qualified. Each child is a ReqRecord whose string properties map one to one onto
 * elements of the same name. The response root has the same Record layout with ResRecord items.
 * FMT_PRIVINOR_WarrantyClaim_Sen instead wraps a single unqualified standard element.
 * MT_WarrantyClaim_Price_ResRecord carries no XML attributes and holds SPART as an int rather than
 * a string.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// No ElementName is given, so the root element takes the class name. A reader and a writer of
    /// this message therefore agree only while the class keeps that name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyClaim")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyClaim", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyClaim_Sen_Req
    {

        /// <summary>
        /// Array order becomes element order. A null array and an empty array both produce a root
        /// with no Record children.
        /// </summary>
        private MT_PRIVINOR_WarrantyClaim_Sen_ReqRecord[] recordField;

        /// <summary>
        /// Namespace "" makes each Record, and by default its children, unqualified. Removing it
        /// would move them into the root namespace, which changes the XML produced.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Record", Namespace = "")]
        public MT_PRIVINOR_WarrantyClaim_Sen_ReqRecord[] Record
        {
            get
            {
                return this.recordField;
            }
            set
            {
                this.recordField = value;
            }
        }
    }

    /// <summary>
    /// This XmlRoot applies only when a ReqRecord is serialized on its own. Inside the request
    /// root, the Record attribute on the array property decides the element name and namespace.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyClaim_Sen_ReqRecord
    {

        /// <summary>
        /// All fields start null. XmlSerializer leaves a null string out on output, so an unset
        /// field writes no element, while "" writes an empty one.
        /// </summary>
        private string vKORGField;

        private string vTWEGField;

        private string sPARTField;

        private string cLAIMNOField;

        private string dLRCODEField;

        /// <summary>
        /// SUBMITDATE and the other date members are plain text. The date layout sent is whatever
        /// the caller formatted, since nothing here converts from DateTime.
        /// </summary>
        private string sUBMITDATEField;

        private string tRACTSRNOField;

        private string dATEOFAWDDField;

        /// <summary>
        /// HROPERATED is a string. For example, a double 1234.5 turned into text under a
        /// comma-decimal culture would go out as "1234,5", so the culture used matters.
        /// </summary>
        private string hROPERATEDField;

        private string jOBCARDNOField;

        private string rEPAIRDATEField;

        private string fAILDATEField;

        private string dISRECPTNOField;

        private string dISPDATEField;

        private string hOREJCODEField;

        private string pARTNOField;

        private string pARTGRPCODField;

        /// <summary>
        /// QTY and PARTAMT are sent exactly as assigned. No rounding, padding or numeric check
        /// happens in this class.
        /// </summary>
        private string qTYField;

        private string pARTAMTField;

        private string mAKECODEField;

        private string cAUSECODEField;

        private string aOREJCODEField;

        private string tRANSPORTField;

        private string nOOFCASESField;

        private string lRNUMField;

        private string cLAIMTYPEField;

        /// <summary>
        /// ZZTAXINVNO and ZZTAXINVDT are separate strings. Either one can be sent without the
        /// other.
        /// </summary>
        private string zZTAXINVNOField;

        private string zZTAXINVDTField;

        /// <summary>
        /// WERKS has no blank line after it before ZZPRICE. The layout does not affect
        /// serialization.
        /// </summary>
        private string wERKSField;
        private string zZPRICEField;

        private string rATETYPEField;

        private string zWSMField;

        private string aDDFIELD1Field;

        private string aDDFIELD2Field;

        private string aDDFIELD3Field;

        /// <summary>
        /// DBFlag is public like every other member, so any non-null value set on it is also
        /// written into the outgoing Record. Only a null value keeps it out of the XML.
        /// </summary>
        private string dBFlagField;

        public string VKORG
        {
            get
            {
                return this.vKORGField;
            }
            set
            {
                this.vKORGField = value;
            }
        }

        public string VTWEG
        {
            get
            {
                return this.vTWEGField;
            }
            set
            {
                this.vTWEGField = value;
            }
        }

        public string SPART
        {
            get
            {
                return this.sPARTField;
            }
            set
            {
                this.sPARTField = value;
            }
        }

        public string CLAIMNO
        {
            get
            {
                return this.cLAIMNOField;
            }
            set
            {
                this.cLAIMNOField = value;
            }
        }

        public string DLRCODE
        {
            get
            {
                return this.dLRCODEField;
            }
            set
            {
                this.dLRCODEField = value;
            }
        }

        public string SUBMITDATE
        {
            get
            {
                return this.sUBMITDATEField;
            }
            set
            {
                this.sUBMITDATEField = value;
            }
        }

        public string TRACTSRNO
        {
            get
            {
                return this.tRACTSRNOField;
            }
            set
            {
                this.tRACTSRNOField = value;
            }
        }

        public string DATEOFAWDD
        {
            get
            {
                return this.dATEOFAWDDField;
            }
            set
            {
                this.dATEOFAWDDField = value;
            }
        }

        public string HROPERATED
        {
            get
            {
                return this.hROPERATEDField;
            }
            set
            {
                this.hROPERATEDField = value;
            }
        }

        public string JOBCARDNO
        {
            get
            {
                return this.jOBCARDNOField;
            }
            set
            {
                this.jOBCARDNOField = value;
            }
        }

        public string REPAIRDATE
        {
            get
            {
                return this.rEPAIRDATEField;
            }
            set
            {
                this.rEPAIRDATEField = value;
            }
        }

        public string FAILDATE
        {
            get
            {
                return this.fAILDATEField;
            }
            set
            {
                this.fAILDATEField = value;
            }
        }

        public string DISRECPTNO
        {
            get
            {
                return this.dISRECPTNOField;
            }
            set
            {
                this.dISRECPTNOField = value;
            }
        }

        public string DISPDATE
        {
            get
            {
                return this.dISPDATEField;
            }
            set
            {
                this.dISPDATEField = value;
            }
        }

        public string HOREJCODE
        {
            get
            {
                return this.hOREJCODEField;
            }
            set
            {
                this.hOREJCODEField = value;
            }
        }

        public string PARTNO
        {
            get
            {
                return this.pARTNOField;
            }
            set
            {
                this.pARTNOField = value;
            }
        }

        public string PARTGRPCOD
        {
            get
            {
                return this.pARTGRPCODField;
            }
            set
            {
                this.pARTGRPCODField = value;
            }
        }

        public string QTY
        {
            get
            {
                return this.qTYField;
            }
            set
            {
                this.qTYField = value;
            }
        }

        public string PARTAMT
        {
            get
            {
                return this.pARTAMTField;
            }
            set
            {
                this.pARTAMTField = value;
            }
        }

        public string MAKECODE
        {
            get
            {
                return this.mAKECODEField;
            }
            set
            {
                this.mAKECODEField = value;
            }
        }

        public string CAUSECODE
        {
            get
            {
                return this.cAUSECODEField;
            }
            set
            {
                this.cAUSECODEField = value;
            }
        }

        public string AOREJCODE
        {
            get
            {
                return this.aOREJCODEField;
            }
            set
            {
                this.aOREJCODEField = value;
            }
        }

        public string TRANSPORT
        {
            get
            {
                return this.tRANSPORTField;
            }
            set
            {
                this.tRANSPORTField = value;
            }
        }

        public string NOOFCASES
        {
            get
            {
                return this.nOOFCASESField;
            }
            set
            {
                this.nOOFCASESField = value;
            }
        }

        public string LRNUM
        {
            get
            {
                return this.lRNUMField;
            }
            set
            {
                this.lRNUMField = value;
            }
        }

        /// <summary>
        /// CLAIMTYPE is free text here. Nothing restricts it to a fixed set of values.
        /// </summary>
        public string CLAIMTYPE
        {
            get
            {
                return this.cLAIMTYPEField;
            }
            set
            {
                this.cLAIMTYPEField = value;
            }
        }
        public string ZZTAXINVNO
        {
            get
            {
                return this.zZTAXINVNOField;
            }
            set
            {
                this.zZTAXINVNOField = value;
            }
        }
        public string ZZTAXINVDT
        {
            get
            {
                return this.zZTAXINVDTField;
            }
            set
            {
                this.zZTAXINVDTField = value;
            }
        }
        public string WERKS
        {
            get
            {
                return this.wERKSField;
            }
            set
            {
                this.wERKSField = value;
            }
        }
        public string ZZPRICE
        {
            get
            {
                return this.zZPRICEField;
            }
            set
            {
                this.zZPRICEField = value;
            }
        }

        public string RATETYPE
        {
            get
            {
                return this.rATETYPEField;
            }
            set
            {
                this.rATETYPEField = value;
            }
        }

        public string ZWSM
        {
            get
            {
                return this.zWSMField;
            }
            set
            {
                this.zWSMField = value;
            }
        }

        public string ADDFIELD1
        {
            get
            {
                return this.aDDFIELD1Field;
            }
            set
            {
                this.aDDFIELD1Field = value;
            }
        }

        public string ADDFIELD2
        {
            get
            {
                return this.aDDFIELD2Field;
            }
            set
            {
                this.aDDFIELD2Field = value;
            }
        }

        public string ADDFIELD3
        {
            get
            {
                return this.aDDFIELD3Field;
            }
            set
            {
                this.aDDFIELD3Field = value;
            }
        }

        /// <summary>
        /// The order of property declarations sets the order in which elements are written. Moving
        /// DBFlag or any other member reorders the output.
        /// </summary>
        public string DBFlag
        {
            get
            {
                return this.dBFlagField;
            }
            set
            {
                this.dBFlagField = value;
            }
        }
    }

    /// <summary>
    /// Response root that mirrors the request root. It uses the same target namespace and
    /// unqualified Record children, but its own class name as the root element name, so the two
    /// roots are told apart by name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyClaim")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyClaim", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyClaim_Sen_Res
    {
        /// <summary>
        /// After a read, it holds one ResRecord per Record child, in document order.
        /// </summary>
        private MT_PRIVINOR_WarrantyClaim_Sen_ResRecord[] recordField;

        [System.Xml.Serialization.XmlElementAttribute("Record", Namespace = "")]
        public MT_PRIVINOR_WarrantyClaim_Sen_ResRecord[] Record
        {
            get
            {
                return this.recordField;
            }
            set
            {
                this.recordField = value;
            }
        }
    }
    /// <summary>
    /// A third root in the same namespace. It carries a single standard child instead of a Record
    /// array, and the class name decides its root element name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyClaim")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyClaim", IsNullable = false)]
    public class FMT_PRIVINOR_WarrantyClaim_Sen
    {

        private standard2 standardField;

        /// <summary>
        /// standard is written unqualified under the qualified root, the same pattern the Record
        /// arrays follow in the other two roots.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "")]
        public standard2 standard
        {
            get
            {
                return this.standardField;
            }
            set
            {
                this.standardField = value;
            }
        }
    }

    /// <summary>
    /// Carries no XML attributes and mixes string members with an int SPART. It has no type
    /// relation to ReqRecord, even though both declare VKORG, VTWEG and SPART.
    /// </summary>
    public class MT_WarrantyClaim_Price_ResRecord
    {

        private string pARNRField;

        private string rEFNOField;

        private string vKORGField;

        private string vTWEGField;

        /// <summary>
        /// An int, unlike the string SPART in ReqRecord. It defaults to 0 when unset, and text such
        /// as "07" becomes 7, so leading zeros are lost when it is written back out.
        /// </summary>
        private int sPARTField;

        public string PARNR
        {
            get
            {
                return this.pARNRField;
            }
            set
            {
                this.pARNRField = value;
            }
        }
        public string REFNO
        {
            get
            {
                return this.rEFNOField;
            }
            set
            {
                this.rEFNOField = value;
            }
        }

        public string VKORG
        {
            get
            {
                return this.vKORGField;
            }
            set
            {
                this.vKORGField = value;
            }
        }

        public string VTWEG
        {
            get
            {
                return this.vTWEGField;
            }
            set
            {
                this.vTWEGField = value;
            }
        }

        /// <summary>
        /// If XmlSerializer reads non-numeric text into this int, the read fails with an exception
        /// instead of storing the text.
        /// </summary>
        public int SPART
        {
            get
            {
                return this.sPARTField;
            }
            set
            {
                this.sPARTField = value;
            }
        }

    }
}
