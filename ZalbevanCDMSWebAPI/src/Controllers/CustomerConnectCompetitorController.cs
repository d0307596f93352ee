/*
 * Serves endpoints under API/CDMS/CustomerConnectCompetitor that save a competitor customer record
 * and read one back by mobile number or a history list by user role, each delegating to an
 * injected service. The save endpoint turns the service's numeric retval into a Response whose
 * Type and Text carry either a success marker or a formatted failure. Every endpoint catches all
 * exceptions, logs them, and still returns a normal result object, so callers never see an error
 * status from this controller.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.CustomerConnect;
using System;
using System.Reflection;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/CustomerConnectCompetitor")]
    public class CustomerConnectCompetitorController : ApiController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private ICustomerConnectCompetitorService _customerConnectCompetitorService;
        /// <summary>
        /// Static, so the app setting is read once when the type is first used and shared by all
        /// instances.
        /// </summary>
        private static string WebApiBaseUrl = Convert.ToString(WebConfigurationManager.AppSettings.Get("WebApiBaseUrl"));

        public CustomerConnectCompetitorController(ICustomerConnectCompetitorService customerConnectCompetitorService)
        {
            _customerConnectCompetitorService = customerConnectCompetitorService;
        }


        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveCustomerConnectCompetitor")]
        public Response SaveCustomerConnectCompetitor(CustomerConnectCompetitorRequest model)
        {
            // Text starts empty, so the exception path below returns "" in Text rather than null.
            Response response = new Response();
            response.Text = "";
            try
            {
                CCResponseResult replcode = _customerConnectCompetitorService.SaveCustomerConnectCompetitor(model);

                // Any positive retval counts as success; 2 selects the update message, and any
                // other positive value, for example 1, selects the saved message.
                if (replcode.retval > 0)
                {
                    response.Type = Common.Common.SuccessResponse;
                    if (replcode.retval == 2)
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
                    // For -1 the service's ErrorMessage is placed into Type through
                    // FailResponseFormat, and Text is cleared to null.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, replcode.ErrorMessage);
                    response.Text = null;
                }
                else if (replcode.retval == -2)
                {
                    // -2 is handled exactly like -1.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, replcode.ErrorMessage);
                    response.Text = null;
                }
                else
                {
                    // Zero and any other negative value, for example -3, put the numeric code into
                    // Type and move the service's message into Text.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, replcode.retval);
                    response.Text = replcode.ErrorMessage;
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveCustomerConnect", ex);
                // Unlike the failure branches above, this puts the Error code and a generic
                // message into Type, so the exception text is never returned to the caller.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }

            return response;
        }

        /// <summary>
        /// Get Competitor Customer by Customer mobile number 
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(CustomerConnectCompetitor))]
        [Route("GetCustomerConnectCompetitor")]
        public CustomerConnectCompetitor GetCustomerConnectCompetitor(string CustomerMobileNumber)
        {
            try
            {
                // Any exception is logged and swallowed, and the empty object below is returned in
                // place of an error.
                return _customerConnectCompetitorService.GetCustomerConnectCompetitor(CustomerMobileNumber);
            }
            catch (Exception ex)
            { log.Error("Error in GetCustomerConnect", ex); }
            return new CustomerConnectCompetitor();
        }

        /// <summary>
        /// Get Competitor Customer history list by user role
        /// </summary>
        [HttpGet]
        [ResponseType(typeof(CustomerConnectCompetitorHistory))]
        [Route("GetCustomerConnectCompetitorList")]
        public CustomerConnectCompetitorHistory GetCustomerConnectCompetitorList(int UserRoleId)
        {
            // The result is created before the try, so a failure still returns it with HistoryList
            // left unset.
            CustomerConnectCompetitorHistory metalh = new CustomerConnectCompetitorHistory();
            try
            {                                
                metalh.HistoryList = _customerConnectCompetitorService.GetCustomerConnectCompetitorList(UserRoleId);
            }
            catch (Exception ex)
            { log.Error("Error in GetCustomerConnect", ex); }
            return metalh;
        }
    }
}
