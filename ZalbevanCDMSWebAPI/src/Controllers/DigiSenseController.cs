/*
 * Web API controller that gets an access token for an external service, keeps it in static fields
 * shared by every instance and request, saves each new token through the injected service, and
 * uses it to call a mapping endpoint. GetToken is the entry point: on first use it loads the
 * stored token, generating one if none is found; after that it regenerates once the cached expiry
 * is reached. GenerateToken and RefreshToken both post to configured URLs, update the static token
 * and expiry, and save the result through AddToken. Endpoint URLs are built from appSettings each
 * time a controller is created.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.DigiSense;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.DigiSense;
using static Zalbevan.CDMS.WebAPI.Models.UserModal;
using System;
using System.Reflection;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/DigiSense")]
    public class DigiSenseController : ApiController
    {

        /// <summary>
        /// One logger for the class, named after the declaring type.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private IDigisenseService _DigiSenseService;
        DataModal result;
        /*For Api base Url and other API change in web.config file         
         */
        string digiSenseService_BaseURL = WebConfigurationManager.AppSettings["DigiSenseBaseURL"].ToString();
        /// <summary>
        /// These initializers run for every new controller; a missing appSettings key makes
        /// ToString throw, so construction fails.
        /// </summary>
        string digiSenseService_Login = WebConfigurationManager.AppSettings["DigiSenseBaseURL"].ToString() + WebConfigurationManager.AppSettings["Login"].ToString();
        string digiSenseService_RefreshToken = WebConfigurationManager.AppSettings["DigiSenseBaseURL"].ToString() + WebConfigurationManager.AppSettings["RefreshToken"].ToString();
        string digiSenseService_GetVinDetailsByChasis = WebConfigurationManager.AppSettings["DigiSenseBaseURLMapping"].ToString() + WebConfigurationManager.AppSettings["ChasisVinMappingInformations"].ToString();

        #region Constructors
        public DigiSenseController(IDigisenseService DigiSenseService)
        {
            _DigiSenseService = DigiSenseService;
        }
        #endregion

        #region Token Controller
        /// <summary>
        /// Static, so one token and expiry serve all requests; a null expiryTime means nothing has
        /// been loaded from the store yet.
        /// </summary>
        private static string token { get; set; }
        private static DateTime? expiryTime { get; set; }

        /// <summary>
        /// Public method to generate and store/save token in database
        /// </summary>
        public void GenerateToken()
        {
            GenerateTokenRequest request = new GenerateTokenRequest()
            {
                userName = WebConfigurationManager.AppSettings["userName"].ToString(),
                password = WebConfigurationManager.AppSettings["password"].ToString(),
                requestedFrom = WebConfigurationManager.AppSettings["requestedFrom"].ToString(),
                vehicleCategory = WebConfigurationManager.AppSettings["vehicleCategory"].ToString()
            };
            // The request carries the credentials and category from appSettings. If the result
            // isn't a GenerateTokenResponse, the as cast gives null and reading Token on the next
            // line throws.
            GenerateTokenResponse tokenResp = RestUtility.CallService<GenerateTokenResponse>(digiSenseService_Login, string.Empty, request, "POST") as GenerateTokenResponse;

            token = tokenResp.Token;
            // TokenExpiryTime is in minutes, e.g. 30 gives UtcNow plus 30 minutes. The cached
            // expiry and the saved e_time each call UtcNow separately.
            expiryTime = DateTime.UtcNow.AddMinutes(Convert.ToInt32(WebConfigurationManager.AppSettings["TokenExpiryTime"]));
            AddToken model = new AddToken();
            model.Token = tokenResp.Token;
            model.c_time = DateTime.UtcNow;
            model.e_time = DateTime.UtcNow.AddMinutes(Convert.ToInt32(WebConfigurationManager.AppSettings["TokenExpiryTime"]));
            _DigiSenseService.AddToken(model);
        }
        /// <summary>
        /// Public method to refresh token
        /// </summary>
        public void RefreshToken()
        {
            // Sends the currently cached token to be exchanged.
            RefreshTokenRequest request = new RefreshTokenRequest
            {
                token = token
            };
            RefreshTokenResponse tokenResp = RestUtility.CallService<RefreshTokenResponse>(digiSenseService_RefreshToken, string.Empty, request, "POST") as RefreshTokenResponse;
            // The refreshToken from the response replaces the cached token and is saved with a new
            // expiry.
            token = tokenResp.refreshToken;
            expiryTime = DateTime.UtcNow.AddMinutes(Convert.ToInt32(WebConfigurationManager.AppSettings["TokenExpiryTime"]));
            AddToken model = new AddToken();
            model.Token = tokenResp.refreshToken;
            model.c_time = DateTime.UtcNow;
            model.e_time = DateTime.UtcNow.AddMinutes(Convert.ToInt32(WebConfigurationManager.AppSettings["TokenExpiryTime"]));
            _DigiSenseService.AddToken(model);
        }
        /// <summary>
        /// Public method to get token from database,generate if needed
        /// </summary>
        public string GetToken()
        {
            try
            {

                // Only the first call after startup reaches the store. A loaded token is returned
                // in that call without the expiry check, which applies from the next call.
                if (expiryTime == null)
                {                    
                        AddToken requestToken = _DigiSenseService.GetToken();
                        if (requestToken != null)
                        {
                            if (requestToken.Token != null && requestToken.Token != string.Empty)
                            {
                                token = requestToken.Token;
                                expiryTime = requestToken.e_time;
                            }
                            else
                            {
                                GenerateToken();
                            }
                        }
                        else
                        {
                            GenerateToken();
                        }                    
                }
                else if (expiryTime.HasValue && expiryTime <= _DigiSenseService.GetUTCTime())
                {
                    GenerateToken();
                }
            }
            catch (Exception ex)
            {
                // Any exception overwrites the static token with a formatted failure message, and
                // this call returns that message.
                token = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetToken", ex);
            }
            return token;
        }

        #endregion

        #region  Mapping ChasisVinV3
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetVinByChasisNumber")]
        public string GetVinByChasisNumber(MappingRequest model)
        {
            string strMessage = "";
            MappingVPNResponce resp = new MappingVPNResponce();

            // This local shadows the static token property and is passed to the GET call as its
            // last argument.
            string token = GetToken();
            // Requests the first page with a limit of one record.
            RestUtility.CallService<MappingVPNResponce>(digiSenseService_GetVinDetailsByChasis + "vin/TESTVIN001?pageNo=1&limit=1", string.Empty, null, "GET", token);
            return strMessage;
        }
        #endregion        

    }


}
