/*
 * A single query that takes a request object and returns a CountModel.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConsent;

namespace Zalbevan.CDMS.Repository.Contracts.CustomerConsent
{
    public interface ICustomerConsentRepository
    {
        CountModel GetCount(GetCountRequest getCountRequest);

    }
}
