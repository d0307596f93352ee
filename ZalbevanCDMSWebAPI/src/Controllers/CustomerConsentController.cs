/*
 * Forwards a count request posted to API/CDMS/CustomerConsent/GetCount to an injected consent
 * service and returns its CountModel.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConsent;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.CustomerConsent;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/CustomerConsent")]
    public class CustomerConsentController : ApiController
    {
        private readonly ICustomerConsentService _customerConsentService;

        public CustomerConsentController(ICustomerConsentService customerConsentService)
        {
            _customerConsentService = customerConsentService;
        }

        [HttpPost]
        [Route("GetCount")]
        public CountModel GetCount(GetCountRequest getCountRequest)
        {
            // There is no null check or exception handling, so service errors reach the Web API
            // pipeline unchanged.
            return _customerConsentService.GetCount(getCountRequest);
        }
    }
}
