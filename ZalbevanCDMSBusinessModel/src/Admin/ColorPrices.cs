/*
 * Pairs a colour with its price and a variant image value.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class ColorPrices
    {
        public int Id { get; set; }
        public string Colour { get; set; }
        public decimal Price { get; set; }
        public string VariantImage { get; set; }
    }
}
