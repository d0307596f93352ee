namespace Zalbevan.CDMS.BusinessModel.Reports
{
    /// <summary>
    /// A report page request: Start and Length give the page, Filters the report filters.
    /// </summary>
    public class RequestModel
    {
        public int Start { get; set; }
        public int Length { get; set; }
        public string SearchText { get; set; }
        public ReportFilters Filters { get; set; }
    }
}
