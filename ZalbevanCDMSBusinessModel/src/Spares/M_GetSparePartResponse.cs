/*
 * Flat result row for one spare part: identity, supplier, prices, stock, tax, bin location, and
 * minimum and maximum order and stock quantities.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_GetSparePartResponse
    {
        public int SparePartId { get; set; }
        public string PartNo { get; set; }
        public string SupplierName { get; set; }
        public string PartDescription { get; set; }
        public decimal MRP { get; set; }
        public decimal SellingPrice { get; set; }
        public decimal NDP { get; set; }
        public int StockUnits { get; set; }
        public string HSNCode { get; set; }
        public decimal TaxPercent { get; set; }
        public int MinOrderQty { get; set; }
        public string BinNo { get; set; }
        public string BinLocation { get; set; }
        public int MinStockQty { get; set; }
        /// <summary>
        /// NdpAndTax is stored; nothing here derives it from NDP and TaxPercent, so it holds only
        /// what the producer set.
        /// </summary>
        public decimal NdpAndTax { get; set; }
        public int MaxOrderQty { get; set; }
    }
}
