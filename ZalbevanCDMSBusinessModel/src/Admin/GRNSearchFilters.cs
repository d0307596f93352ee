/*
 * Carries the text filters for a GRN search: a date range and a GRN number.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class GRNSearchFilters
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string GrnNumber { get; set; }
    }
}
