/*
 * Holds invoice search filters. The dates are plain strings, so their format is left to the
 * caller.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class InvoiceSearchFilters
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string CustomerName { get; set; }
        public string Mobile { get; set; }
    }
}
