/*
 * Flat billing-line shape for XmlSerializer in the Base64File namespace. Each public property
 * binds to a child element named after it and holds its value as a string, with no parsing,
 * trimming or cross-checking. The type declares no root element of its own. The members ending in
 * _O and their unsuffixed namesakes use separate backing fields, so setting one never changes the
 * other. BillT is the one property whose element name is not its own name.
 */
using System.Xml.Serialization;

namespace Zalbevan.CDMS.BusinessModel.SAP
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://erp.example/pi/ECC2PRIVINOR/Base64File")]
    public class PriceProcessingInterface
    {

        /// <summary>
        /// Every backing field starts null. XmlSerializer sets only those whose elements appear, so
        /// an absent element leaves null and an empty element gives an empty string.
        /// </summary>
        private string billTField;

        private string billDocField;

        private string payerField;

        private string billingDateField;

        private string dvField;

        private string dChlField;

        private string plntField;

        private string val_TypeField;

        private string materialField;

        private string currField;

        private string sales_DocField;

        private string qTYField;

        private string netVal_OField;

        private string subTOT1_OField;

        private string subTOT2_OField;

        private string subTOT6_OField;

        private string tax_OField;

        private string netValField;

        private string subTOT1Field;

        private string subTOT2Field;

        private string subTOT6Field;

        private string taxField;

        private string ship_to_partyField;

        private string rGField;

        private string cancBillDcField;

        private string sold_to_ptField;

        private string cGrpField;

        private string createdOnField;

        private string timeField;

        private string revPlantField;

        private string rEJ1Field;

        private string profit_CtrField;

        private string cCARField;

        private string pONOField;
        private string lastUpdateDateField;
        private string feild1Field;
        private string feild2Field;
        private string feild3Field;

        /// <summary>
        /// BillT is read from and written to an element named Record in this type's namespace. An
        /// element literally named BillT in the input is not bound to this property and is skipped
        /// as unknown.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Record")]
        public string BillT
        {
            get
            {
                return this.billTField;
            }
            set
            {
                this.billTField = value;
            }
        }

        public string BillDoc
        {
            get
            {
                return this.billDocField;
            }
            set
            {
                this.billDocField = value;
            }
        }

        public string Payer
        {
            get
            {
                return this.payerField;
            }
            set
            {
                this.payerField = value;
            }
        }

        /// <summary>
        /// The billing date stays text in the sender's layout. Comparing two of these strings
        /// orders them by date only if both use a fixed, year-first, zero-padded layout.
        /// </summary>
        public string BillingDate
        {
            get
            {
                return this.billingDateField;
            }
            set
            {
                this.billingDateField = value;
            }
        }

        public string Dv
        {
            get
            {
                return this.dvField;
            }
            set
            {
                this.dvField = value;
            }
        }

        public string DChl
        {
            get
            {
                return this.dChlField;
            }
            set
            {
                this.dChlField = value;
            }
        }

        public string Plnt
        {
            get
            {
                return this.plntField;
            }
            set
            {
                this.plntField = value;
            }
        }

        public string Val_Type
        {
            get
            {
                return this.val_TypeField;
            }
            set
            {
                this.val_TypeField = value;
            }
        }

        /// <summary>
        /// Binds to an element named Material. Any leading zeros in the text are kept, because no
        /// numeric conversion takes place.
        /// </summary>
        public string Material
        {
            get
            {
                return this.materialField;
            }
            set
            {
                this.materialField = value;
            }
        }

        public string Curr
        {
            get
            {
                return this.currField;
            }
            set
            {
                this.currField = value;
            }
        }

        /// <summary>
        /// Sales_Doc keeps its underscore in the element name. XmlSerializer matches that name
        /// exactly, including case.
        /// </summary>
        public string Sales_Doc
        {
            get
            {
                return this.sales_DocField;
            }
            set
            {
                this.sales_DocField = value;
            }
        }

        /// <summary>
        /// Quantity text is kept unchanged. For example, "10.000" parsed with a culture that uses
        /// '.' as the group separator yields 10000 rather than 10, so parsing must use a culture
        /// that matches the sender.
        /// </summary>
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

        /// <summary>
        /// NetVal_O through Tax_O form a block that runs parallel to NetVal through Tax. The two
        /// blocks share no storage and no logic, so filling one leaves the other null.
        /// </summary>
        public string NetVal_O
        {
            get
            {
                return this.netVal_OField;
            }
            set
            {
                this.netVal_OField = value;
            }
        }

        public string SubTOT1_O
        {
            get
            {
                return this.subTOT1_OField;
            }
            set
            {
                this.subTOT1_OField = value;
            }
        }

        public string SubTOT2_O
        {
            get
            {
                return this.subTOT2_OField;
            }
            set
            {
                this.subTOT2_OField = value;
            }
        }

        public string SubTOT6_O
        {
            get
            {
                return this.subTOT6_OField;
            }
            set
            {
                this.subTOT6_OField = value;
            }
        }

        public string Tax_O
        {
            get
            {
                return this.tax_OField;
            }
            set
            {
                this.tax_OField = value;
            }
        }

        /// <summary>
        /// Nothing derives NetVal from QTY or any other member. It is exactly the string that was
        /// read or assigned.
        /// </summary>
        public string NetVal
        {
            get
            {
                return this.netValField;
            }
            set
            {
                this.netValField = value;
            }
        }

        public string SubTOT1
        {
            get
            {
                return this.subTOT1Field;
            }
            set
            {
                this.subTOT1Field = value;
            }
        }

        public string SubTOT2
        {
            get
            {
                return this.subTOT2Field;
            }
            set
            {
                this.subTOT2Field = value;
            }
        }

        public string SubTOT6
        {
            get
            {
                return this.subTOT6Field;
            }
            set
            {
                this.subTOT6Field = value;
            }
        }

        /// <summary>
        /// Tax is not computed from the subtotal strings here. Any arithmetic agreement between
        /// NetVal, the SubTOT values and Tax holds only if the source supplied it that way.
        /// </summary>
        public string Tax
        {
            get
            {
                return this.taxField;
            }
            set
            {
                this.taxField = value;
            }
        }

        public string Ship_to_party
        {
            get
            {
                return this.ship_to_partyField;
            }
            set
            {
                this.ship_to_partyField = value;
            }
        }

        public string RG
        {
            get
            {
                return this.rGField;
            }
            set
            {

                this.rGField = value;
            }
        }

        /// <summary>
        /// CancBillDc is an ordinary string element. Being empty or null does not change how any
        /// other property behaves.
        /// </summary>
        public string CancBillDc
        {
            get
            {
                return this.cancBillDcField;
            }
            set
            {
                this.cancBillDcField = value;
            }
        }

        public string Sold_to_pt
        {
            get
            {
                return this.sold_to_ptField;
            }
            set
            {
                this.sold_to_ptField = value;
            }
        }

        public string CGrp
        {
            get
            {
                return this.cGrpField;
            }
            set
            {
                this.cGrpField = value;
            }
        }

        /// <summary>
        /// CreatedOn and Time are separate strings. Building a single date-time from them is left
        /// to the caller, who must know both formats.
        /// </summary>
        public string CreatedOn
        {
            get
            {
                return this.createdOnField;
            }
            set
            {
                this.createdOnField = value;
            }
        }

        public string Time
        {
            get
            {
                return this.timeField;
            }
            set
            {
                this.timeField = value;
            }
        }

        public string RevPlant
        {
            get
            {
                return this.revPlantField;
            }
            set
            {
                this.revPlantField = value;
            }
        }

        public string REJ1
        {
            get
            {
                return this.rEJ1Field;
            }
            set
            {
                this.rEJ1Field = value;
            }
        }

        public string Profit_Ctr
        {
            get
            {
                return this.profit_CtrField;
            }
            set
            {
                this.profit_CtrField = value;
            }
        }

        public string CCAR
        {
            get
            {
                return this.cCARField;
            }
            set
            {
                this.cCARField = value;
            }
        }

        /// <summary>
        /// PONO binds to an element spelled exactly PONO. A differently cased element such as PoNo
        /// would be ignored.
        /// </summary>
        public string PONO
        {
            get
            {
                return this.pONOField;
            }
            set
            {
                this.pONOField = value;
            }
        }

        /// <summary>
        /// Not set automatically. It holds only what the reader or the caller put there, and it
        /// stays null otherwise.
        /// </summary>
        public string LastUpdateDate
        {
            get
            {
                return this.lastUpdateDateField;
            }
            set
            {
                this.lastUpdateDateField = value;
            }
        }

        /// <summary>
        /// Feild1, Feild2 and Feild3 bind to elements with exactly these spellings. Renaming any of
        /// the properties would change the XML they read and write.
        /// </summary>
        public string Feild1
        {
            get
            {
                return this.feild1Field;
            }
            set
            {
                this.feild1Field = value;
            }
        }

        public string Feild2
        {
            get
            {
                return this.feild2Field;
            }
            set
            {
                this.feild2Field = value;
            }
        }

        public string Feild3
        {
            get
            {
                return this.feild3Field;
            }
            set
            {
                this.feild3Field = value;
            }
        }
    }
}
