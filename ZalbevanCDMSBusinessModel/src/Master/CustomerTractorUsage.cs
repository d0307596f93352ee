/*
 * Ties a customer to a tractor usage entry with a serial number and char flags IsSelf and IsHire,
 * which are set independently of each other.
 */
namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class CustomerTractorUsage : BaseData
    {
        public int CustomerId { get; set; }
        public int TractorUsageId { get; set; }
        public string SerialNo { get; set; }
        public char IsSelf { get; set; }
        public char IsHire { get; set; }
    }
}
