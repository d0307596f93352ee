namespace Zalbevan.CDMS.BusinessModel.ProductDetails
{
    /// <summary>
    /// A variant found by a product search.
    /// </summary>
    public class Variant
    {
        public string VariantCode { get; set; }
        public string Image { get; set; }
    }
}
