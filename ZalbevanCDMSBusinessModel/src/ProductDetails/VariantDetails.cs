/*
 * Groups the specification and price of one variant as plain properties with no logic.
 */
namespace Zalbevan.CDMS.BusinessModel.ProductDetails
{
    /// <summary>
    /// Specification and price of one tractor variant.
    /// </summary>
    public class VariantDetails
    {
        public string RearType { get; set; }
        public string Steering { get; set; }
        public string Clutch { get; set; }
        public string GearBox { get; set; }
        public string Shiftingpattern { get; set; }
        public string WD { get; set; }
        public string Fronttyre { get; set; }
        public string Speedapplicability { get; set; }
        /// <summary>
        /// A double like GetDetails.price, so price arithmetic is subject to binary rounding.
        /// </summary>
        public double Price { get; set; }
    }
}
