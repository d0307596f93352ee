/*
 * Holds one inward GST line from the SAP interface. Every property is a string, so amounts,
 * percentages and dates keep the text the sender wrote and must be parsed before arithmetic or
 * sorting. Most fields match GSTOutwards, but this record adds Tagging_RCM, Vendor_Account and
 * XBLNR_ALT and has no Customer_Account.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class GSTInwards
    {
        public string Name1 { get; set; }
        public string DocumentNo { get; set; }
        public string TaxPS { get; set; }
        public string PostingDate { get; set; }
        public string DocType { get; set; }
        /// <summary>
        /// BaseTaxAmt, the per-tax amounts and Total_Tax_Amt are separate strings, and nothing here
        /// checks that the parts add up to the total.
        /// </summary>
        public string BaseTaxAmt { get; set; }
        public string CGST_Amt { get; set; }
        public string SGST_Amt { get; set; }
        public string IGST_Amt { get; set; }
        public string CESS_Amt { get; set; }
        public string Total_Tax_Amt { get; set; }
        public string InvoiceAmt { get; set; }
        public string SGTEXT { get; set; }
        public string Assignment { get; set; }
        public string RefKey1 { get; set; }
        public string RefKey2 { get; set; }
        /// <summary>
        /// The percent fields are text too, so "18" and "18.00" compare unequal as strings.
        /// </summary>
        public string IGST_Percent { get; set; }
        public string CGST_Percent { get; set; }
        public string CESS_Percent { get; set; }
        public string SGST_Percent { get; set; }
        public string ProfitCenter { get; set; }
        public string HSC_SAC { get; set; }
        public string XBLNR { get; set; }
        public string VenGSTNo { get; set; }
        public string DocumentDate { get; set; }
        public string BKTXT { get; set; }
        public string PlaceOfSupply { get; set; }
        public string GL_Acc { get; set; }
        public string Material { get; set; }
        public string Material_Text { get; set; }
        public string Tagging_RCM { get; set; }
        public string Original_Invoice { get; set; }
        public string Plant { get; set; }
        public string Vendor_Account { get; set; }
        public string Document_Entry_Date { get; set; }
        public string XBLNR_ALT { get; set; }
        public string XBLNR_ALT_OG { get; set; }
        public string XBLNR_ALT_OG_DT { get; set; }
        public string GSTIN { get; set; }
    }
}
