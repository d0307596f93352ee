/*
 * Holds one invoiced spare-part line as plain settable properties with no logic, so each price,
 * tax, discount and quantity is whatever the caller assigns.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Spare_Invoiced_Line
    {
        public int InvoiceItemId { get; set; }
        public int MaterialId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal MRP { get; set; }
        public decimal SellPrice { get; set; }
        public string IsDiscountFixed { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal DiscountAmount { get; set; }
        public int TaxId { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxPercent { get; set; }
        public int InvoiceQty { get; set; }
        public int Stock { get; set; }
        public int PreviousReturnQty { get; set; }
        /// <summary>
        /// Stored, not derived: nothing here ties it to InvoiceQty or PreviousReturnQty.
        /// </summary>
        public int BalanceQty { get; set; }
        public decimal NetAmount { get; set; }
    }
}
