/*
 * One colour option for a variant, with its colour map id.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class VariantColorDto
    {
        public int ColorId { get; set; }
        public string ColorName { get; set; }
        public int ColorMapId { get; set; }
    }
}
