/*
 * Exposes POST endpoints under API/CDMS/Chassis that pass list, upsert and delete requests to an
 * injected chassis service and return its result with a 200 status. Only the list endpoint rejects
 * a null body and catches exceptions, logging them through the class-level log4net logger and
 * answering 500 with an ApiResponse whose Message is the exception text. Upsert and delete have no
 * guard or handler, so their exceptions go to the Web API pipeline.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.StandAlone;
using Zalbevan.CDMS.Service.StandAlone;
using System;
using System.Data.SqlClient;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Http;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/Chassis")]
    public class ChassisController : ApiController
    {
        /// <summary>
        /// Set once by the constructor; every endpoint delegates to it.
        /// </summary>
        private readonly IChassisService _chassisService;

        public ChassisController(IChassisService chassisService)
        {
            _chassisService = chassisService;
        }

        #region Chassic List, Upsert and Delete
        //This endpoint returns the chassis list
        [HttpPost]
        [Route("List")]
        public async Task<IHttpActionResult> GetChassisList([FromBody] ChassisFilterRequest request)
        {
            // An empty POST body binds to null, so the request is refused with 400 before the
            // service is reached.
            if (request == null)
            {
                return BadRequest("Filter is required.");
            }

            try
            {
                var response = await _chassisService.GetChassisList(request);

                return Ok(response);
            }
            catch (SqlException sex)
            {
                // SqlException must be caught before the general Exception handler below. Both
                // handlers build the same 500 response and differ only in the log text.
                log.Error("SQL Error in GetChassisList", sex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = sex.Message
                };

                return Content(HttpStatusCode.InternalServerError, response);
            }
            catch (Exception ex)
            {
                log.Error("Error in GetChassisList", ex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = ex.Message
                };

                return Content(HttpStatusCode.InternalServerError, response);
            }

        }
        //This endpoint retisters new chassis or update the old chassic
        [HttpPost]
        [Route("Upsert")]
        public async Task<IHttpActionResult> UpsertChassis([FromBody] ChassisRequest request)
        {
            // There is no null check or try block here; a null request goes straight to the
            // service, and any exception escapes the action.
            var response = await _chassisService.UpsertChassis(request);
            return Ok(response);
        }

        //This endpoint delets the chassic selected
        [HttpPost]
        [Route("Delete")]
        public async Task<IHttpActionResult> DeleteChassis([FromBody] DeleteChassisRequest request)
        {
            var response = await _chassisService.DeleteChassis(request);
            return Ok(response);
        }
        #endregion

        /// <summary>
        /// Static logger named after the declaring type, shared by all instances and used only by
        /// GetChassisList.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
