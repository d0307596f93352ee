/*
 * XML shapes for the warranty tax-invoice update exchange in the
 * PRIVINOR2ECC/WarrantyTaxInvoiceUpdate namespace. The request and response roots each hold
 * repeated Record children written unqualified. Each request record is a flat set of string
 * properties named after its elements. FMT_PRIVINOR_WarrantyTaxInvoiceUpdate is a separate root
 * that carries a single unqualified standard element. Each root element takes its class name,
 * because no ElementName is set.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyTaxInvoiceUpdate")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyTaxInvoiceUpdate", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyTaxInvoiceUpdate_Req
    {

        /// <summary>
        /// Each array entry becomes one Record element, in index order. A null or empty array
        /// writes none.
        /// </summary>
        private MT_PRIVINOR_WarrantyTaxInvoiceUpdate_ReqRecord[] recordField;

        /// <summary>
        /// Namespace "" keeps Record unqualified under the qualified root. Without it, each record
        /// would move into the root namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Record", Namespace = "")]
        public MT_PRIVINOR_WarrantyTaxInvoiceUpdate_ReqRecord[] Record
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
    /// Used directly as a root, this record would be unqualified. Inside the request root, the
    /// Record attribute on the array property decides its name instead.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyTaxInvoiceUpdate_ReqRecord
    {

        /// <summary>
        /// Every field is null until set. A null field is left out of the output, while "" writes
        /// an empty element.
        /// </summary>
        private string vKORGField;

        private string pARNRField;

        private string rEFNOField;

        /// <summary>
        /// ZCRNNO and ZCRNDT are separate strings, so a number can go out without a date and the
        /// reverse.
        /// </summary>
        private string zCRNNOField;

        private string zCRNDTField;

        private string zCRDTAXINVNOField;

        private string zCRDTAXINVDTField;

        private string zNEWTAXINVNOField;

        private string zNEWTAXINVDTField;
        private string dIVISIONField;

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

        public string ZCRNNO
        {
            get
            {
                return this.zCRNNOField;
            }
            set
            {
                this.zCRNNOField = value;
            }
        }

        public string ZCRNDT
        {
            get
            {
                return this.zCRNDTField;
            }
            set
            {
                this.zCRNDTField = value;
            }
        }

        /// <summary>
        /// The element name comes from the property name, ZCRD_TAXINV_NO, underscores included. The
        /// backing field's spelling plays no part in serialization.
        /// </summary>
        public string ZCRD_TAXINV_NO
        {
            get
            {
                return this.zCRDTAXINVNOField;
            }
            set
            {
                this.zCRDTAXINVNOField = value;
            }
        }

        public string ZCRD_TAXINV_DT
        {
            get
            {
                return this.zCRDTAXINVDTField;
            }
            set
            {
                this.zCRDTAXINVDTField = value;
            }
        }

        /// <summary>
        /// The ZNEW tax-invoice pair is stored apart from the ZCRD pair. Setting one pair never
        /// changes the other.
        /// </summary>
        public string ZNEW_TAXINV_NO
        {
            get
            {
                return this.zNEWTAXINVNOField;
            }
            set
            {
                this.zNEWTAXINVNOField = value;
            }
        }

        public string ZNEW_TAXINV_DT
        {
            get
            {
                return this.zNEWTAXINVDTField;
            }
            set
            {
                this.zNEWTAXINVDTField = value;
            }
        }
        /// <summary>
        /// DIVISION is an ordinary string element, written between ZNEW_TAXINV_DT and DBFlag
        /// because that is the declaration order.
        /// </summary>
        public string DIVISION
        {
            get
            {
                return this.dIVISIONField;
            }
            set
            {
                this.dIVISIONField = value;
            }
        }
        /// <summary>
        /// DBFlag is public, so any non-null value it holds is written into the outgoing Record.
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
    /// Response root with the same namespace and unqualified Record layout as the request root. Its
    /// class name becomes the root element name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyTaxInvoiceUpdate")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyTaxInvoiceUpdate", IsNullable = false)]
    public class MT_PRIVINOR_WarrantyTaxInvoiceUpdate_Res
    {

        private MT_PRIVINOR_WarrantyTaxInvoiceUpdate_ResRecord[] recordField;

        [System.Xml.Serialization.XmlElementAttribute("Record", Namespace = "")]
        public MT_PRIVINOR_WarrantyTaxInvoiceUpdate_ResRecord[] Record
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
    /// An alternate root in the same namespace. It carries one unqualified standard child instead
    /// of a Record array.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyTaxInvoiceUpdate")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://erp.example/pi/PRIVINOR2ECC/WarrantyTaxInvoiceUpdate", IsNullable = false)]
    public class FMT_PRIVINOR_WarrantyTaxInvoiceUpdate
    {
        private standard3 standardField;

        [System.Xml.Serialization.XmlElementAttribute(Namespace = "")]
        public standard3 standard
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
}
