/*
 * Holds one warranty coupon row of a report as plain properties, with RowNum and TotalRecords
 * carried on each row.
 */
namespace Zalbevan.CDMS.BusinessModel.Reports
{
    public class WarrantyCouponReport
    {
        public int WarrantyCouponId { get; set; }
        public string CouponNo { get; set; }
        public string IssueDate { get; set; }
        public string ChassisNo { get; set; }
        public string VehicleNo { get; set; }
        public string CustomerName { get; set; }
        public string MobileNo { get; set; }
        public string Address1 { get; set; }
        public string Pincode { get; set; }
        public string City { get; set; }
        public string ModelName { get; set; }
        public string VariantName { get; set; }
        public string VehicleColor { get; set; }
        /// <summary>
        /// Start and end dates are text while WarrantyPeriodMonths is an int; no member checks that
        /// they agree, e.g. that a 12 month period matches the two dates.
        /// </summary>
        public string WarrantyStartDate { get; set; }
        public string WarrantyEndDate { get; set; }
        public string WarrantyType { get; set; }
        public string WarrantyCoverage { get; set; }
        public string ServiceNetwork { get; set; }
        /// <summary>
        /// Text rather than bool, so its accepted values are not fixed here.
        /// </summary>
        public string IsUsed { get; set; }
        public int WarrantyPeriodMonths { get; set; }
        public string Remarks { get; set; }
        public long RowNum { get; set; }
        public int TotalRecords { get; set; }
    }
}
