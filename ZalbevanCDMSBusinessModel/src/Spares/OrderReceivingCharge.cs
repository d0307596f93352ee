/*
 * One charge on a receiving document; ChargeValue, ChargeAmount and the type fields are stored as
 * given, with no calculation.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class OrderReceivingCharge
    {
        public int InwardChargeId { get; set; }
        public string ChargeCode { get; set; }
        public decimal ChargeAmount { get; set; }
        public string ChargeType { get; set; }
        public decimal ChargeValue { get; set; }
        public string SubType { get; set; }
    }
}
