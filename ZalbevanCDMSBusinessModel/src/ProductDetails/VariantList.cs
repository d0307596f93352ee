using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.ProductDetails
{
    /// <summary>
    /// The variants found by a product search.
    /// </summary>
    public class VariantList
    {
        public IList<Variant> Variants { get; set; }
    }
}
