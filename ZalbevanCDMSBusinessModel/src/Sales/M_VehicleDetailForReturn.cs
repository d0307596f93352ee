/*
 * One vehicle line shown when a sale is returned, with its pricing and tax breakdown plus the ids
 * needed to act on it.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_VehicleDetailForReturn
    {
        public int Srl { get; set; }
        public string ModelName { get; set; }
        public string VariantName { get; set; }
        public string ColorName { get; set; }
        public string ChassisNo { get; set; }
        public string EngineNo { get; set; }
        public int Qty { get; set; }
        public decimal MRP { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalAmount { get; set; }
        /// <summary>
        /// TaxDescription is free text; TaxAmount holds one stored amount, with no split per tax.
        /// </summary>
        public string TaxDescription { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal GrandTotal { get; set; }
        public int MaterialId { get; set; }
        public int MaterialTypeId { get; set; }
        public int ModelId { get; set; }
        public int ColorId { get; set; }
    }
}
