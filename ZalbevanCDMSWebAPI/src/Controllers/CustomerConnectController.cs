/*
 * Serves endpoints under API/CDMS/CustomerConnect that save a customer connect record and fetch
 * one by mobile number, delegating to an injected service. Saving maps the service's retval onto a
 * Response the same way the competitor controller does, except the update-versus-save message
 * comes from the request. Both endpoints log exceptions and return an ordinary object instead of
 * an error status.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.CustomerConnect;
using System;
using System.Linq;
using System.Reflection;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/CustomerConnect")]
    public class CustomerConnectController : ApiController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private ICustomerConnectService _customerConnectService;
        private static string WebApiBaseUrl = Convert.ToString(WebConfigurationManager.AppSettings.Get("WebApiBaseUrl"));

        public CustomerConnectController(ICustomerConnectService customerConnectService)
        {
            _customerConnectService = customerConnectService;
        }


        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveCustomerConnect")]
        public Response SaveCustomerConnect(CustomerConnectRequest _objects)
        {
            // Text starts empty, so the exception path below returns "" in Text rather than null.
            Response response = new Response();
            response.Text = "";
            try
            {
                CCResponseResult replcode = _customerConnectService.SaveCustomerConnect(_objects);

                // Any positive retval is a success. The wording depends only on the request, not
                // on the value returned.
                if (replcode.retval > 0)
                {
                    response.Type = Common.Common.SuccessResponse;
                    // The request counts as an update when any ModelManufacture entry already has
                    // an Id above zero. If ModelManufacture is null, Any throws here after the
                    // save has already run, and the catch below reports an error.
                    if (_objects.ModelManufacture.Any(x => x.Id > 0))
                    {
                        response.Text = "Customer details updated successfully.";
                    }
                    else
                    {
                        response.Text = "Customer details saved successfully.";
                    }
                }
                else if (replcode.retval == -1)
                {
                    // For -1 and -2 the service's ErrorMessage goes into Type through
                    // FailResponseFormat, and Text is null.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, replcode.ErrorMessage);
                    response.Text = null;
                }
                else if (replcode.retval == -2)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, replcode.ErrorMessage);
                    response.Text = null;
                }
                else
                {
                    // Zero and other negative codes put the number in Type and the message in
                    // Text.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, replcode.retval);
                    response.Text = replcode.ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveCustomerConnect", ex);
                // Reports the Error code with a generic message; the exception itself is only
                // logged.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }

            return response;
        }

        /// <summary>
        /// Get Customer Connect by Customer mobile number 
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(GetCustomerConnect))]
        [Route("GetCustomerConnect")]
        public GetCustomerConnect GetCustomerConnect(string CustomerMobileNumber)
        {
            try
            {
                // On an exception the error is logged and an empty GetCustomerConnect is returned
                // instead of an error status.
                return _customerConnectService.GetCustomerConnect(CustomerMobileNumber);
            }
            catch (Exception ex)
            { log.Error("Error in GetCustomerConnect", ex); }
            return new GetCustomerConnect();
        }
    }
}
