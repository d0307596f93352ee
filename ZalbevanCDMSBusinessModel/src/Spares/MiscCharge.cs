/*
 * One miscellaneous charge; ChargeVal and ChargeAmount are both stored, with no rule here linking
 * them.
 */
namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class MiscCharge
    {
        public int ChargeId { get; set; }
        public string ChargeType { get; set; }
        public decimal ChargeVal { get; set; }
        public decimal ChargeAmount { get; set; }
    }
}
