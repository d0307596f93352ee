namespace Zalbevan.CDMS.BusinessModel.Sales
{
    /// <summary>
    /// Part of a sales document, request or search result.
    /// </summary>
    public class EnquirySearchItem
    {
        public string Id { get; set; }
        public string EnquiryNumber { get; set; }
        public string CustomerName { get; set; }
        public string Mobile { get; set; }
        public string Date { get; set; }
        public string Status { get; set; }
    }
}
