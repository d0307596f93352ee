/*
 * A single count lookup that takes a GetCountRequest and returns a CountModel.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConsent;

namespace Zalbevan.CDMS.Service.CustomerConsent
{
    public interface ICustomerConsentService
    {
        CountModel GetCount(GetCountRequest getCountRequest);
    }
}
