namespace Zalbevan.CDMS.BusinessModel.Sales
{
    /// <summary>
    /// Part of a sales document, request or search result.
    /// </summary>
    public class M_GetWRCPDF
    {
        public string CouponNumber { get; set; }
        public int UserId { get; set; }
        public int CompanyId { get; set; }
        public int DealerId { get; set; }
    }
}
