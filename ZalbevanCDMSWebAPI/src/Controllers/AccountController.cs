using System;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Account;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// Account Controller
    /// </summary>
    [RoutePrefix("API/CDMS/Account")]
    public class AccountController : ApiController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private IAccountService _AccountService;

        /// <summary>
        /// The service comes in through the constructor. The controller keeps no other per-request
        /// state.
        /// </summary>
        public AccountController(IAccountService AccountService)
        {
            _AccountService = AccountService;
        }

        /// <summary>
        /// Sends a login OTP to the user's phone
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetOTP")]
        [ResponseType(typeof(Response))]
        public Response GetOTP(GetOTPRequest req)
        {
            Response objResponse = new Response();
            // Text starts empty, so a fail or error response carries an empty Text rather than
            // null.
            objResponse.Text = "";

            try
            {
                string otp;
                // A positive id means an OTP was issued. The OTP itself comes back through the out
                // parameter.
                int otpId = _AccountService.GetOTP(req.PhNum, out otp);
                if (otpId > 0)
                {
                    SMS_Text_Entity objMessage = _AccountService.FetchSMS_DLT("LOGIN_OTP");
                    // If no LOGIN_OTP template is found, no SMS is sent, yet the call still
                    // reports success with the id.
                    if (objMessage != null && objMessage.SMS_Text != null)
                    {
                        // Each {0} in the template text is replaced with the OTP.
                        Common.Common.SendSMS_DLT(req.PhNum, objMessage.SMS_Text.Replace("{0}", otp), "1");
                    }
                    objResponse.Type = Common.Common.SuccessResponse;
                    // Text carries the OTP id, never the OTP itself.
                    objResponse.Text = otpId.ToString();
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetOTP", ex);
            }

            return objResponse;
        }
    }
}
