/*
 * Vehicle summary for an email: model, variant, colour, chassis and engine numbers, quantity and
 * grand total.
 */
namespace Zalbevan.CDMS.BusinessModel.Sales
{
    public class M_VehicleDetailForEmail
    {
        public string ModelName { get; set; }
        public string VariantName { get; set; }
        public string ColorName { get; set; }
        public string ChassisNo { get; set; }
        public string EngineNo { get; set; }
        public int Qty { get; set; }
        public decimal GrandTotal { get; set; }
    }
}
