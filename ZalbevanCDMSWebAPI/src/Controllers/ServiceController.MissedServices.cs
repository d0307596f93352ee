/*
 * Exposes three POST endpoints on the partial ServiceController that check a request, pass it to
 * the controller's _ServiceManagementService field, and wrap the result in a Response. On success,
 * Type is the success marker and Text holds the result list as JSON. Every other outcome fills
 * Type with FailResponseFormat, built from a code and a message, and leaves Text as an empty
 * string. Invalid input, an empty result and an exception are kept apart by their code and
 * message, and an exception is also logged through the controller's log field.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using System;
using System.Linq;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// A request passes only with positive UserId, CompanyId, DealerId and BranchId. For
        /// example, UserId 0 gives InvalidInput without calling the service.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetNoShowTractors")]
        public Response GetNoShowTractors(M_GetFollowupsDetails req)
        {
            Response response = new Response();
            // Text starts empty, so every failure path returns an empty string rather than null;
            // only the success branch replaces it.
            response.Text = "";
            try
            {
                // A null or empty FromDate or ToDate skips the format check and is passed to the
                // service unchanged. A non-empty date must match FullDateDB, or the request is
                // treated as invalid input.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 &&
                    (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) &&
                    (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {
                    var objResponse = _ServiceManagementService.GetNoShowTractors(req);

                    // A null result and an empty result both become the NoData failure, so a
                    // caller cannot tell them apart.
                    if (objResponse != null && objResponse.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // Raising MaxJsonLength to Int32.MaxValue keeps long result lists from
                        // failing the serializer's length limit; such a failure would throw and
                        // end as the Error response.
                        JavaScriptSerializer Serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
                        response.Text = Serializer.Serialize(objResponse);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // This catch handles exceptions thrown by the service call or by serialization.
                // Text stays empty because it is assigned only after Serialize returns.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceFollowUps", ex);
            }
            return response;
        }


        /// <summary>
        /// Uses the same checks and response shape as GetNoShowTractors and differs only in the
        /// service method it calls.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetMissedServiceTractors")]
        public Response GetMissedServiceTractors(M_GetFollowupsDetails req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 &&
                    (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) &&
                    (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {
                    var objResponse = _ServiceManagementService.GetMissedServiceTractors(req);

                    // As in the other endpoints, Any() is evaluated only after the null check, so
                    // a null result never throws here.
                    if (objResponse != null && objResponse.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer Serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
                        response.Text = Serializer.Serialize(objResponse);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceFollowUps", ex);
            }
            return response;
        }

        /// <summary>
        /// Only VehicleId is checked, and it must be above zero; any other fields of the request
        /// reach the service without validation.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceHistory")]
        public Response GetServiceHistory(ServiceHistory req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                if (req != null && req.VehicleId > 0)
                {
                    var objResponse = _ServiceManagementService.GetServiceHistory(req);

                    // When a vehicle has no history, the caller gets the NoData failure rather
                    // than an empty JSON array.
                    if (objResponse != null && objResponse.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer Serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
                        response.Text = Serializer.Serialize(objResponse);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceFollowUps", ex);
            }

            return response;
        }
    }
}
