/*
 * Carries one row of the validated-warranty list: the install record id, the customer and their
 * location, model and chassis, delivery and activation dates, and the dealer.
 */
namespace Zalbevan.CDMS.BusinessModel.ValidatedWarranty
{
    /// <summary>
    /// One installed tractor whose warranty was activated, as listed for the validated-warranty page.
    /// </summary>
    public class M_ValidatedWarranty
    {
        public int SrNo { get; set; }
        public int SaleInstallProcessId { get; set; }
        public string CustomerMobileNo { get; set; }
        public string CustomerName { get; set; }
        public string StateName { get; set; }
        public string DistrictName { get; set; }
        public string CityName { get; set; }
        public string ModelName { get; set; }
        /// <summary>
        /// Both dates are kept as text, so their format is whatever the code filling the row
        /// writes.
        /// </summary>
        public string DeliveryDate { get; set; }
        public string ChassisNumber { get; set; }
        public string WarrentyActivateDate { get; set; }
        public string DealerCode { get; set; }
        public string DealerName { get; set; }
    }
}
