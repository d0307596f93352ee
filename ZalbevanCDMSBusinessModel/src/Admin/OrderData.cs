namespace Zalbevan.CDMS.BusinessModel.Admin
{
    /// <summary>
    /// One line of a submitted vehicle purchase order.
    /// </summary>
    public class OrderData
    {
        public string orderId { get; set; }
        public string Model { get; set; }
        public string VariantCode { get; set; }
        public string VariantName { get; set; }
        public int Quantity { get; set; }
        public string Color { get; set; }
        public decimal Amount { get; set; }
    }
}
