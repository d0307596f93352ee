/*
 * One returned sale line with code, name, prices and tax; Qty sits beside InvoiceQty, and
 * TaxAmount and NetAmount are stored, not computed from rate and quantity.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Sale_Return_Tran_Line
    {
        public int ReturnItemId { get; set; }
        public int MaterialId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal MRP { get; set; }
        public decimal SellPrice { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
        public int InvoiceQty { get; set; }
        public int Qty { get; set; }
        public decimal NetAmount { get; set; }
    }
}
