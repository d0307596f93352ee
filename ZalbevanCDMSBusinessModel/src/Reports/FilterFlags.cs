/*
 * On/off flags, one per report filter plus IsButton. Only the start and end date flags default to
 * true, so a new instance turns on just those two, and every other flag must be set explicitly.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class FilterFlags
    {
        public bool ShowZone { get; set; }
        public bool ShowState { get; set; }
        public bool ShowArea { get; set; }
        public bool ShowDealer { get; set; }
        public bool ShowBranch { get; set; }
        public bool ShowModel { get; set; }
        public bool ShowVariant { get; set; }
        public bool ShowStartDate { get; set; } = true;
        public bool ShowEndDate { get; set; } = true;
        public bool ShowFinancialYear { get; set; }
        public bool ShowSalesman { get; set; }
        public bool ShowEnquiryStatus { get; set; }
        public bool ShowEnquiryConversion { get; set; }    
        public bool ShowInvoiceType { get; set; }
        public bool ShowSalesManager { get; set; }
        public bool ShowCompleteStatus { get; set; }
        public bool ShowReportType { get; set; }
        public bool IsButton { get; set; }
    }
}
