/*
 * Shapes for a consent and delivery count summary: GetCountRequest carries the date range, and
 * CountModel returns overall totals plus DeliveryCount rows, each naming a State.
 */
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.CustomerConsent
{
    public class CountModel
    {
        public int TotalConsentSent { get; set; }
        public int ConsentApproved { get; set; }
        public int TotalDelivery { get; set; }
        public int TotalDeliveryFinancialYear { get; set; }
        public int DeliveryConsentApproved { get; set; }
        public int PrivateBank { get; set; }
        public int PrivateBankConsentApproved { get; set; }
        public int PrivateBankConsentApprovedFinancialYear { get; set; }
        /// <summary>
        /// Starts as an empty list, so a summary with no rows has zero rows rather than null.
        /// </summary>
        public IList<DeliveryCount> DeliveryCounts { get; set; } = new List<DeliveryCount>();
    }
    public class DeliveryCount
    {
        public int SerialNumber { get; set; }
        public string State { get; set; }
        public int TotalDelivery { get; set; }
        public int DeliveryConsentApproved { get; set; }
        public int PrivateBank { get; set; }
        public int PrivateBankConsentApproved { get; set; }
        /// <summary>
        /// Computed on each read and never stored: PrivateBank 12 with 9 approved gives 3, and it
        /// turns negative if approvals exceed the total.
        /// </summary>
        public int PrivateBankDifference { get { return PrivateBank - PrivateBankConsentApproved; } }
    }
    public class GetCountRequest
    {
        /// <summary>
        /// Nothing here checks that FromDate comes before ToDate.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }
}
