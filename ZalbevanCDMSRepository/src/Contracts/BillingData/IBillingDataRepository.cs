/*
 * Declares billing, dealer billing, return and tractor-count reads. None of them takes a
 * parameter, so callers cannot narrow the results through this contract.
 */
using Zalbevan.CDMS.BusinessModel.BillingData;
using static Zalbevan.CDMS.BusinessModel.BillingData.BillingData;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.BillingData
{
    public interface IBillingDataRepository
    {
        /// <summary>
        /// Returns a concrete List rather than IList, as SaleReturnData also does, so
        /// implementations must build that exact type.
        /// </summary>
        List<BillingDataModel> Billingdata();
        IList<DealerBillingModel> DealerBillingData();
        IList<DealerBillingModel> DealerBillingReturnData();
        IList<DealerTractorCountModel> DealerTractorCountRepository();
        IList<DealerTractorCountMonthlyModel> DealerTractorCountMonthly();
        List<SaleReturnDataModel> SaleReturnData();
    }
}
