namespace Zalbevan.CDMS.BusinessModel.Sales
{
    /// <summary>
    /// Part of a sales document, request or search result.
    /// </summary>
    public class CustomerInfo
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
    }
}
