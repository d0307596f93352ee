/*
 * Holds per-dealer tractor billing, delivery and inventory counts, tagged with the state and the
 * TM name, and serves as the base of the monthly variant.
 */
namespace Zalbevan.CDMS.BusinessModel.BillingData
{
    public class DealerTractorCountModel
    {
        public string DealerCode { get; set; }
        public string StateName { get; set; }
        public string TMName { get; set; }
        public int BillingCount { get; set; }
        public int DeliveryCount { get; set; }
        public int TractorInventory { get; set; }
    }
}
