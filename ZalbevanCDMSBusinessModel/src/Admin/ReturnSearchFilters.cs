/*
 * Carries the text filters for a return search: a date range and a return number.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class ReturnSearchFilters
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string ReturnNo { get; set; }
    }
}
