/*
 * Read-only service over IBillingDataRepository: each method takes no arguments and returns the
 * matching repository call's result for billing, sale-return, dealer billing and dealer tractor
 * count data.
 */
using Zalbevan.CDMS.Repository.Contracts.BillingData;
using System.Collections.Generic;
using BillingDatabase = Zalbevan.CDMS.BusinessModel.BillingData;

namespace Zalbevan.CDMS.Service.BillingData
{
    public class BillingDataService : IBillingDataService
    {

        private IBillingDataRepository _BillingDataRepository;

        public BillingDataService(IBillingDataRepository BillingDataRepository)
        {
            _BillingDataRepository = BillingDataRepository;
        }

        /// <summary>
        /// Returns a concrete List, unlike the IList results of the dealer methods.
        /// </summary>
        public List<BillingDatabase.BillingData.BillingDataModel> Billingdata()
        {
            return _BillingDataRepository.Billingdata();
        }

        public IList<BillingDatabase.DealerBillingModel> DealerBillingData()
        {
            return _BillingDataRepository.DealerBillingData();
        }

        public IList<BillingDatabase.DealerBillingModel> DealerBillingReturnData()
        {
            return _BillingDataRepository.DealerBillingReturnData();
        }

        /// <summary>
        /// Forwards to DealerTractorCountRepository, whose name differs from this method's.
        /// </summary>
        public IList<BillingDatabase.DealerTractorCountModel> DealerTractorCountService()
        {
            return _BillingDataRepository.DealerTractorCountRepository();
        }
        public IList<BillingDatabase.DealerTractorCountMonthlyModel> DealerTractorCountMonthly()
        {
            return _BillingDataRepository.DealerTractorCountMonthly();
        }

        public List<BillingDatabase.BillingData.SaleReturnDataModel> SaleReturnData()
        {
            return _BillingDataRepository.SaleReturnData();
        }

    }
}
