/*
 * One line row shared by the LineItems lists of all three order header classes, holding part
 * identity, quantity, prices, MOQ, stock and lapse fields. NetAmount, LapseAmount and NdpAndTax
 * are stored, not computed from Qty or prices.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SpareOrderLine
    {
        public int LapseId { get; set; }
        public int MaterialId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Qty { get; set; }
        public decimal NDP { get; set; }
        public decimal SellPrice { get; set; }
        public decimal MRP { get; set; }
        public decimal NetAmount { get; set; }
        public string VendorName { get; set; }
        public int MOQ { get; set; }
        public int Stock { get; set; }
        public int LapseQty { get; set; }
        public decimal LapseAmount { get; set; }
        public decimal NdpAndTax { get; set; }

    }
}
