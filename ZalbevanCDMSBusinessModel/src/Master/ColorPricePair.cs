/*
 * Pairs a variant color id with a price, a text IsActive flag and an image value, without deriving
 * from BaseData.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class ColorPricePair
    {
        public int VariantColorId { get; set; }
        public decimal Price { get; set; }
        public string IsActive { get; set; }
        public string VariantColorImage { get; set; }
    }
}
