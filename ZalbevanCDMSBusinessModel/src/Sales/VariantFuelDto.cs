/*
 * One fuel option for a variant, with its fuel map id.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class VariantFuelDto
    {
        public int VariantFuelMapId { get; set; }
        public int FuelId { get; set; }
        public string FuelName { get; set; }
    }
}
