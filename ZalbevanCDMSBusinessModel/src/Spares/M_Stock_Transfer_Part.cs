/*
 * One part line of a stock transfer, with quantity, price, tax and discount values.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Stock_Transfer_Part
    {
        public int PartId { get; set; }
        public string PartNo { get; set; }
        public string PartDesc { get; set; }
        public string HSN { get; set; }
        public int Qty { get; set; }
        public decimal MRP_NDP { get; set; }
        public decimal SellPrice { get; set; }
        public decimal TaxPercent { get; set; }
        /// <summary>
        /// TaxAmount and NetAmount are stored as assigned; nothing here computes them from Qty,
        /// SellPrice, TaxPercent or Discount.
        /// </summary>
        public decimal TaxAmount { get; set; }
        public decimal Discount { get; set; }
        public decimal NetAmount { get; set; }
    }
}
