/*
 * Carries one customer contact record: phone numbers, name, location down to village, and tractor
 * model, chassis, count and year. Every text field starts non-null.
 */
namespace Zalbevan.CDMS.BusinessModel.CustomerConnect
{
    public class M_CustomerConnect
    {
        public int SrNo { get; set; }
        public int CustomerConnectId { get; set; }
        public string MobileNumber { get; set; } = "";
        public string AlternateMobileNumber { get; set; } = "";
        public string CustomerName { get; set; } = "";
        public string State { get; set; } = "";
        public string District { get; set; } = "";
        public string Tehsil { get; set; } = "";
        public string Village { get; set; } = "";
        public string TractorModel { get; set; } = "";
        public string ChassisNumber { get; set; } = "";
        /// <summary>
        /// Unset numeric fields stay at 0.
        /// </summary>
        public int NumberOfTractor { get; set; }
        public int ManufacturingYear { get; set; }
        public string Remarks { get; set; } = "";
    }
}
