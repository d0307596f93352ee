/*
 * Returns a consent count model for a request object by passing the request to the injected
 * consent repository unchanged.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConsent;
using Zalbevan.CDMS.Repository.Contracts.CustomerConsent;

namespace Zalbevan.CDMS.Service.CustomerConsent
{
    public class CustomerConsentService : ICustomerConsentService
    {
        private readonly ICustomerConsentRepository _customerConsentRepository;

        public CustomerConsentService(ICustomerConsentRepository customerConsentRepository)
        {
            _customerConsentRepository = customerConsentRepository;
        }
        
        public CountModel GetCount(GetCountRequest getCountRequest)
        {
            return _customerConsentRepository.GetCount(getCountRequest);
        }
    }
}
