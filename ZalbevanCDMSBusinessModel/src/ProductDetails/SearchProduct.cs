namespace Zalbevan.CDMS.BusinessModel.ProductDetails
{
    /// <summary>
    /// Specification values to search variants by.
    /// </summary>
    public class SearchProduct
    {
        public string Model { get; set; }
        public string Speed { get; set; }
        public string RareTyreSize { get; set; }
        public string Clutch { get; set; }
        public string WD { get; set; }
    }
}
