/*
 * Describes one material for sync: ids linking its type, model, classification and supply line,
 * its code and names, prices, stock levels and tax details, with the active flag kept as a string.
 */
namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_Material
    {
        public int Id { get; set; }

        public int Materialtype_Id { get; set; }

        public int ModelId { get; set; }

        public int ClassificationId { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public string IsActive { get; set; }

        public int SupplyLineId { get; set; }

        /// <summary>
        /// The three prices are decimal, keeping exact decimal fractions.
        /// </summary>
        public decimal NDP { get; set; }

        public decimal SellPrice { get; set; }

        public decimal MRP { get; set; }

        public int Stock { get; set; }

        public string SupplierName { get; set; }
        public string HSNCode { get; set; }
        public decimal TaxPercent { get; set; }

        public int MinOrderQty { get; set; }

        public int MinStockQty { get; set; }
    }
}
