/*
 * Carries one sales order line; NetAmount is stored as given, not worked out from Qty, Rate and
 * Discount here.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_SaleOrder_Material
    {
        public int Line { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int Qty { get; set; }
        public decimal Rate { get; set; }
        public decimal Discount { get; set; }
        public decimal NetAmount { get; set; }
        public int IsExchange { get; set; }
    }
}
