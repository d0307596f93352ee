/*
 * One line to return from a sale invoice: invoice item, material, quantity, MRP, sell price and
 * net amount.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Sale_Return_Line
    {
        public decimal NetAmount { get; set; }
        public int InvoiceItemId { get; set; }
        public int MaterialId { get; set; }
        public int Qty { get; set; }
        public decimal MRP { get; set; }
        public decimal SellPrice { get; set; }
    }
}
