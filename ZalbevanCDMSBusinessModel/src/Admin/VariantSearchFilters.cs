/*
 * A search filter holding a single code to match variants by.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class VariantSearchFilters
    {
        public string Code { get; set; }
    }
}
