/*
 * Holds one flat customer profile row with its location, dealer, area office, tractor serial
 * number, crop and land size, all as text except the two numbers.
 */
namespace Zalbevan.CDMS.BusinessModel.BigQueryData
{
    public class CustomerProfile
    {
        public int CustomerId { get; set; }
        public string Zone { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Tehsil { get; set; }
        public string Village { get; set; }
        public string DealerCode { get; set; }
        public string DealerLocation { get; set; }
        public string AreaOffice { get; set; }
        public string TractorSerialNumber { get; set; }
        public string CropName { get; set; }
        /// <summary>
        /// Decimal keeps fractional land sizes exact, without binary rounding.
        /// </summary>
        public decimal LandSize { get; set; }
    }
}
