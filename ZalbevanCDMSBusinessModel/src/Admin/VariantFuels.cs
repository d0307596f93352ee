/*
 * Links a variant to a fuel mapping id with a display name.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class VariantFuels
    {
        public int VariantId { get; set; }
        public int FuelMappingId { get; set; }
        public string Name { get; set; }
    }
}
