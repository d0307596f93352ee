/*
 * Exposes a POST endpoint that answers whether an email and password pair may log in. The admin
 * service checks the credentials, and the controller only reads the user id and lock count from
 * its result. An invalid model, or any exception, which is logged, gives false.
 */
using Zalbevan.CDMS.BusinessModel.User;
using Zalbevan.CDMS.Service.Admin;
using System;
using System.Web;
using System.Web.Http;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/User")]
    public class UserController : ApiController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private IAdminService _adminService;

        public UserController(IAdminService adminService)
        {
            _adminService = adminService;
        }

        [HttpPost]
        [Route("CheckLogin")]
        public bool CheckLogin(UserRequest userRequest)
        {
            bool isValidRequest = false;
            try
            {
                if (ModelState.IsValid)
                {
                    var result = _adminService.CheckLogin(userRequest.Email, userRequest.Password);
                    // A login counts only when a user comes back with a positive id and fewer than
                    // five locks, so a LockUserCount of 5 gives false.
                    if (result != null && result.UserId > 0 && result.LockUserCount < 5)
                    {
                        isValidRequest = true;
                    }
                }
            }
            catch (Exception ex)
            {
                isValidRequest = false;
                log.Error("Error in User/CheckLogin", ex);
            }
            return isValidRequest;
        }
    }
}
