namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_Dealer_Loyalty
    {
        public int Id { get; set; }
        public int Code { get; set; }
        public string Name { get; set; }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public string DiscountType { get; set; }
        public decimal DiscountValue { get; set; }
        public string IsActive { get; set; }
    }
}
