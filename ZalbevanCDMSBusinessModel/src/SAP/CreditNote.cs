/*
 * Mirrors one credit note record as text fields with no logic.
 */
namespace Zalbevan.CDMS.BusinessModel.SAP
{
    /// <summary>
    /// One record of an SAP interface message.
    /// </summary>
    public class CreditNote
    {
        public string Division { get; set; }
        public string CRN_NO { get; set; }
        /// <summary>
        /// Dates are strings with no format fixed here.
        /// </summary>
        public string BillingDate { get; set; }
        public string CustomerNumber { get; set; }
        public string NotificationType { get; set; }
        public string CouponNumber { get; set; }
        public string SerialNumber { get; set; }
        public string ClaimNo { get; set; }
        public string ClaimDate { get; set; }
        public string SalesOrg { get; set; }
        public string DistributionChannel { get; set; }
        public string ODNNumber { get; set; }
        public string NotificationNumber { get; set; }
        /// <summary>
        /// Taxable amount, rate, TDS and total are all strings; no member checks that the total
        /// follows from the others, so parse before doing arithmetic.
        /// </summary>
        public string TaxableAmount { get; set; }
        public string TaxRate { get; set; }
        public string TDS { get; set; }
        public string TotalAmount { get; set; }
    }
}
