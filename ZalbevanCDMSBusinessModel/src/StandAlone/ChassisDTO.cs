/*
 * Read-side view of one chassis: long id, chassis and engine numbers, model, variant, fuel and
 * colour as names, plant, status text, and manufacturing month and year as separate ints with no
 * range check.
 */
namespace Zalbevan.CDMS.BusinessModel.StandAlone
{
    public class ChassisDTO
    {
        public long ChassisId { get; set; }
        public string ChassisNo { get; set; }
        public string EngineNo { get; set; }
        public string ModelName { get; set; }
        public string Colour { get; set; }
        public string PlantCode { get; set; }
        public string Status { get; set; }
        public int ManufacturingMonth { get; set; }
        public int ManufacturingYear { get; set; }
        public string VariantName { get; set; }
        public string FuelName { get; set; }
    }
}
