namespace Zalbevan.CDMS.Service.BillingData
{
    using System.Collections.Generic;
    using Zalbevan.CDMS.BusinessModel.BillingData;
    using static Zalbevan.CDMS.BusinessModel.BillingData.BillingData;

    /// <summary>
    /// Defines the <see cref="IBillingDataService" />.
    /// </summary>
    public interface IBillingDataService
    {
        /// <summary>
        /// The Billing Data.
        /// </summary>
        /// <returns>The <see cref="BillingDataModel"/>.</returns>
        List<BillingDataModel> Billingdata();

        /// <summary>
        /// The Get Dealer Billing Data.
        /// </summary>
        /// <returns>The <see cref="DealerBillingModel"/>.</returns>
        IList<DealerBillingModel> DealerBillingData();

        /// <summary>
        /// The Get Dealer Billing Return Data.
        /// </summary>
        /// <returns>The <see cref="DealerBillingModel"/>.</returns>
        IList<DealerBillingModel> DealerBillingReturnData();

        /// <summary>
        /// The Get Dealer Tractor Count Data.
        /// </summary>
        /// <returns>The <see cref="DealerTractorCountModel"/>.</returns>
        IList<DealerTractorCountModel> DealerTractorCountService();

        /// <summary>
        /// The Get Dealer Tractor Count Monthwise Data.
        /// </summary>
        /// <returns>The <see cref="DealerTractorCountMonthlyModel"/>.</returns>
        IList<DealerTractorCountMonthlyModel> DealerTractorCountMonthly();

        /// <summary>
        /// The Get Sale Return Data.
        /// </summary>
        /// <returns>The <see cref="SaleReturnDataModel"/>.</returns>
        List<SaleReturnDataModel> SaleReturnData();
    }
}
