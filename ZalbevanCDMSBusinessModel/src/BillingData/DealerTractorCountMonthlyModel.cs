/*
 * Adds a ClosuerDate to the inherited dealer tractor counts.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.BillingData
{
    public class DealerTractorCountMonthlyModel : DealerTractorCountModel
    {
        public DateTime ClosuerDate { get; set; }
    }
}
