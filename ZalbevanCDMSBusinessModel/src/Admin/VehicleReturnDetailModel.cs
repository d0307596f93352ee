/*
 * Holds one returned vehicle line: the variant, model and colour, the chassis and engine numbers,
 * the pricing and tax figures, and the vehicle's condition with remarks.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// Admin lookup or report row.
    /// </summary>
    public class VehicleReturnDetailModel
    {
        public int Id { get; set; }
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public string ModelName { get; set; }
        public string Color { get; set; }
        public string ChasisNo { get; set; }
        public string EngineNo { get; set; }
        /// <summary>
        /// Rate, TotalPrice, TaxPercent, TaxAmount and NetAmount are stored exactly as given.
        /// Nothing here computes one from another or from Quantity.
        /// </summary>
        public decimal Rate { get; set; }
        public int Quantity { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal NetAmount { get; set; }
        public string Condition { get; set; }
        public string Remarks { get; set; }
    }
}
