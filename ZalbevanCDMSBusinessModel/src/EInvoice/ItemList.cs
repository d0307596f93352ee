/*
 * Holds one item line of an e-invoice request. Amounts and rates are doubles, but Qty and all
 * three state cess fields are ints. Descriptive and reference fields such as HSN code, barcode,
 * unit, origin country and batch details are strings.
 */
namespace Zalbevan.CDMS.BusinessModel.EInvoice
{
    /// <summary>
    /// One item line of an e-invoice request.
    /// </summary>
    public class ItemList
    {
        /// <summary>
        /// ItemNo and SlNo are both strings, so they are compared as text, not as numbers.
        /// </summary>
        public string ItemNo { get; set; }
        public string SlNo { get; set; }
        public string PrdDesc { get; set; }
        public bool IsServc { get; set; }
        public string HsnCd { get; set; }
        public double UnitPrice { get; set; }
        public double TotAmt { get; set; }
        public double AssAmt { get; set; }
        public double GstRt { get; set; }
        public double TotItemVal { get; set; }
        public string Barcde { get; set; }
        /// <summary>
        /// Qty is an int and cannot hold a fractional quantity, while FreeQty is a double.
        /// </summary>
        public int Qty { get; set; }
        public double FreeQty { get; set; }
        public string Unit { get; set; }
        public double Discount { get; set; }
        /// <summary>
        /// PreTaxVal, AssAmt, TotAmt and TotItemVal are stored as given. Nothing here derives them
        /// from UnitPrice, Qty or Discount.
        /// </summary>
        public double PreTaxVal { get; set; }
        public double SgstAmt { get; set; }
        public double CgstAmt { get; set; }
        public double IgstAmt { get; set; }
        public double CesRt { get; set; }
        public double CesAmt { get; set; }
        /// <summary>
        /// StateCesRt, StateCesAmt and StateCesNonAdvlAmt are ints, so unlike CesRt and CesAmt they
        /// hold no fractional part.
        /// </summary>
        public int StateCesRt { get; set; }
        public int StateCesAmt { get; set; }
        public int StateCesNonAdvlAmt { get; set; }
        public double CesNonAdvlAmt { get; set; }
        public double OthChrg { get; set; }
        public string OrdLineRef { get; set; }
        public string OrgCntry { get; set; }
        public string PrdSlNo { get; set; }
        /// <summary>
        /// AttribDtls and BchDtls are single strings, not nested objects.
        /// </summary>
        public string AttribDtls { get; set; }
        public string BchDtls { get; set; }
    }
}
