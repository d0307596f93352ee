/*
 * Exposes sales-return operations as HTTP POST actions, each of which checks its request and
 * passes it to the injected ISalesReturnService. The first six actions follow one pattern. They
 * reject a request unless UserId, CompanyId and DealerId are all positive, call a service method
 * that reports its outcome through a ref integer code, and turn that code into a Response: Type
 * holds success or a formatted failure, and Text holds the JSON of the result. The last four
 * actions are async and wrap service results in ApiResponse envelopes, returning 400 for a null
 * body and 500 for any exception. The only state they share is the injected service and the static
 * logger.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.SalesReturn;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Account;
using Zalbevan.CDMS.Service.SalesReturn;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;

using System.Web.Script.Serialization;
namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// Every action route below is appended to this prefix, so the action routed as "list" is
    /// reached at API/CDMS/SalesReturn/list.
    /// </summary>
    [RoutePrefix("API/CDMS/SalesReturn")]
    public class SalesReturnController : ApiController
    {
        /// <summary>
        /// Assigned once in the constructor and used by every action; all data access goes through
        /// this service.
        /// </summary>
        private readonly ISalesReturnService _SalesReturnService;
        /// <summary>
        /// Static, so one logger is shared across controller instances, named after the declaring
        /// type, SalesReturnController. Each catch block writes here before returning its error
        /// response.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The service arrives through constructor injection and is stored as given.
        /// </summary>
        public SalesReturnController(ISalesReturnService salesReturnService)
        {
            _SalesReturnService = salesReturnService;
        }
        /// <summary>
        /// Returns the chassis data offered for return. When the request passes the ID guard,
        /// GetSalesReturnChasis fills Code and the code picks the response: positive with a
        /// non-null list gives success and the serialized list, -99 gives the Error code, -1 gives
        /// InvalidUser and 0 gives NoData. Any other value, including a positive code paired with a
        /// null list, falls to the generic "Some issue occured" failure. For example, Code 5 with a
        /// null list skips the -99, -1 and 0 tests and lands in the final else.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetChasisForReturn")]
        public Response GetChasisForReturn(SalesReturnRequest req)
        {
            // Text is preset to an empty string so that every failure path returns empty Text
            // rather than null; only the success branch replaces it.
            Response response = new Response();
            response.Text = "";
            try
            {
                // All three IDs must be strictly positive. Because of short-circuit evaluation, a
                // null request never reaches the property reads, so a missing body gives
                // InvalidInput rather than an exception.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // Code starts at 0, so a service that leaves it untouched produces the NoData
                    // failure.
                    int Code = 0;
                    var lstDetails = _SalesReturnService.GetSalesReturnChasis(req, ref Code);
                    if (Code > 0 && lstDetails != null)
                    {
                        // Type is set to success before serialization, so if Serialize throws, the
                        // catch block overwrites Type with the error format and Text stays empty.
                        response.Type = Common.Common.SuccessResponse;
                        var ser = new JavaScriptSerializer();
                        // JavaScriptSerializer's default MaxJsonLength throws on large outputs;
                        // raising it to int.MaxValue lets large result lists serialize.
                        ser.MaxJsonLength = int.MaxValue;
                        response.Text = ser.Serialize(lstDetails);
                    }
                    else if (Code == -99)
                    {

                        // -99 is the only code mapped to ResponseCode.Error here; the other
                        // failures use ResponseCode.Fail, so callers can tell a server-side error
                        // from a rejected request.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Code == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (Code == 0)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Reached when the body is null or any of the three IDs is zero or negative;
                    // the service is never called.
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception in validation, the service call or serialization ends here, so the
                // action itself always returns a Response instead of throwing.
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetChasisForReturn", ex);
            }

            return response;
        }
        /// <summary>
        /// Submits chassis for return. It uses the same ID guard and the same success rule as the
        /// read actions, but the save call can return more failure codes: -2 invalid chassis
        /// number, -3 invalid customer, and -5, -6 and -7 for return-date rules. A code with no
        /// branch, such as -4, falls to the generic failure. The equality tests exclude one
        /// another, so the order of the else-if chain does not change the result.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveChasisForReturn")]
        public Response SaveChasisForReturn(SalesReturnSubmitRequest req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int Code = 0;
                    // The submit request type differs from the read actions' SalesReturnRequest,
                    // but the same three ID properties are checked above it.
                    var lstDetails = _SalesReturnService.SaveSalesReturnChasis(req, ref Code);
                    if (Code > 0 && lstDetails != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var ser = new JavaScriptSerializer();
                        ser.MaxJsonLength = int.MaxValue;
                        response.Text = ser.Serialize(lstDetails);
                    }
                    else if (Code == -99)
                    {

                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Code == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (Code == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidChasisNo);
                    }
                    else if (Code == -3)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidCustomer);
                    }
                    else if (Code == 0)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                    }
                    else if (Code == -5)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Return Date cannot be less than Current Month and Delivery Date");
                    }
                    else if (Code == -6)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Return Date cannot be less than previous month and Delivery Date");
                    }
                    else if (Code == -7)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Return Date cannot be greater than Current Date");
                    }
                    else
                    {
                        // Catch-all for unmapped codes and for positive codes returned with a null
                        // result.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveChasisForReturn", ex);
            }

            return response;
        }
        /// <summary>
        /// Lists chassis return records. It follows the same code mapping as GetChasisForReturn
        /// (success, -99, -1, 0, else generic) and differs only in calling SalesReturnChasisList.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("ChasisForReturnList")]
        public Response ChasisForReturnList(SalesReturnRequest req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int Code = 0;
                    var lstDetails = _SalesReturnService.SalesReturnChasisList(req, ref Code);
                    if (Code > 0 && lstDetails != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var ser = new JavaScriptSerializer();
                        ser.MaxJsonLength = int.MaxValue;
                        response.Text = ser.Serialize(lstDetails);
                    }
                    else if (Code == -99)
                    {

                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Code == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (Code == 0)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in ChasisForReturnList", ex);
            }

            return response;
        }
        /// <summary>
        /// Lists return records through SalesReturnFMList, with the same validation, code mapping
        /// and serialization as ChasisForReturnList.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FMForReturnList")]
        public Response FMForReturnList(SalesReturnRequest req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int Code = 0;
                    var lstDetails = _SalesReturnService.SalesReturnFMList(req, ref Code);
                    if (Code > 0 && lstDetails != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var ser = new JavaScriptSerializer();
                        ser.MaxJsonLength = int.MaxValue;
                        response.Text = ser.Serialize(lstDetails);
                    }
                    else if (Code == -99)
                    {

                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Code == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (Code == 0)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in FMForReturnList", ex);
            }

            return response;
        }
        /// <summary>
        /// Fetches return data through GetSalesReturnFM, using the four-way code mapping of the
        /// read actions rather than the longer table of the save actions.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFMForReturn")]
        public Response GetFMForReturn(SalesReturnRequest req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int Code = 0;
                    var lstDetails = _SalesReturnService.GetSalesReturnFM(req, ref Code);
                    if (Code > 0 && lstDetails != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var ser = new JavaScriptSerializer();
                        ser.MaxJsonLength = int.MaxValue;
                        response.Text = ser.Serialize(lstDetails);
                    }
                    else if (Code == -99)
                    {

                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Code == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (Code == 0)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFMForReturn", ex);
            }

            return response;
        }
        /// <summary>
        /// Counterpart of SaveChasisForReturn that calls SaveSalesReturnFM. It uses the identical
        /// code table: -2 chassis, -3 customer, 0 no data, -5 to -7 date rules, -99 error, anything
        /// else generic.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveFMForReturn")]
        public Response SaveFMForReturn(SalesReturnSubmitRequest req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int Code = 0;
                    var lstDetails = _SalesReturnService.SaveSalesReturnFM(req, ref Code);
                    if (Code > 0 && lstDetails != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var ser = new JavaScriptSerializer();
                        ser.MaxJsonLength = int.MaxValue;
                        response.Text = ser.Serialize(lstDetails);
                    }
                    else if (Code == -99)
                    {

                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Code == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (Code == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidChasisNo);
                    }
                    else if (Code == -3)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidCustomer);
                    }
                    else if (Code == 0)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                    }
                    else if (Code == -5)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Return Date cannot be less than Current Month and Delivery Date");
                    }
                    else if (Code == -6)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Return Date cannot be less than previous month and Delivery Date");
                    }
                    else if (Code == -7)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Return Date cannot be greater than Current Date");
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                // The logged text names the service method, SaveSalesReturnFM, rather than this
                // action's route, so a log search for this endpoint must use that string.
                log.Error("Error in SaveSalesReturnFM", ex);
            }

            return response;
        }

        /// <summary>
        /// Returns filtered sales return requests wrapped in ApiResponse. A null filter gives 400
        /// before the service is touched. An empty list still returns 200 with Status true and the
        /// message "No records found", so clients must read Message or Data, not the status code,
        /// to detect no results.
        /// </summary>
        [HttpPost]
        [Route("list")]
        public async Task<IHttpActionResult> GetSalesReturnRequests([FromBody] SalesReturnRequestFilter filter)
        {
            if (filter == null)
            {
                return BadRequest("Filter is required.");
            }

            try
            {
                // If the service returns null, the result.Count read below throws, and the general
                // catch turns that into a 500 response.
                var result = await _SalesReturnService.GetSalesReturnRequestsAsync(filter);

                var response = new ApiResponse<List<SalesReturnRequestDto>>
                {
                    Status = true,
                    Data = result,
                    Message = result.Count > 0 ? "Success" : "No records found"
                };

                return Ok(response);
            }
            catch (SqlException ex)
            {
                log.Error("Error in GetSalesReturnRequests", ex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = "An error occurred while processing the request."
                };
                // Content sends the envelope with an explicit 500 status through content
                // negotiation, unlike BadRequest, which sends a plain message.
                return Content(System.Net.HttpStatusCode.InternalServerError, response);
            }
            catch (Exception ex)
            {
                log.Error("Error in GetSalesReturnRequests", ex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = "An error occurred while processing the request."
                };

                return Content(System.Net.HttpStatusCode.InternalServerError, response);
            }
        }


        /// <summary>
        /// Approves or rejects a sales return. Whenever the service call finishes without throwing,
        /// the action returns 200 with Status true and the success message, and the service's
        /// returned string goes into Data unparsed. Any business outcome carried in that string is
        /// therefore not reflected in Status, unlike the FromDealer variant below.
        /// </summary>
        [HttpPost]
        [Route("ApproveOrReject")]
        public async Task<IHttpActionResult> ApproveRejectSalesReturn([FromBody] SalesReturnApprovalRequest request)
        {
            if (request == null)
            {
                return BadRequest("Invalid request payload.");
            }

            try
            {
                // The only failure this action detects is an exception from this awaited call,
                // which the catch blocks turn into 500.
                var result = await _SalesReturnService.ApproveRejectSalesReturnAsync(request);

                var response = new ApiResponse<string>
                {
                    Status = true,
                    Data = result,
                    Message = "Action completed successfully"
                };

                return Ok(response);
            }
            catch (SqlException ex)
            {
                log.Error("Error in ApproveRejectSalesReturn", ex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = "An error occurred while processing the request."
                };

                return Content(System.Net.HttpStatusCode.InternalServerError, response);
            }
            catch (Exception ex)
            {
                log.Error("Error in ApproveRejectSalesReturn", ex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = "An error occurred while processing the request."
                };

                return Content(System.Net.HttpStatusCode.InternalServerError, response);
            }
        }

        /// <summary>
        /// Lists vehicle returns sent from dealers to the OEM, with the same envelope rules as
        /// GetSalesReturnRequests: 400 for a null body, 200 with "No records found" for an empty
        /// list, and 500 for any exception, including a null result reaching result.Count.
        /// </summary>
        [HttpPost]
        [Route("List/VehicleReturnFromDealer")]
        public async Task<IHttpActionResult> GetDealerToOEMVehicleReturns([FromBody] VehicleReturnRequest request)
        {
            if (request == null)
            {
                return BadRequest("Filter is required.");
            }

            try
            {
                var result = await _SalesReturnService.GetDealerToOEMVehicleReturns(request);

                var response = new ApiResponse<List<VehicleReturnDTO>>
                {
                    Status = true,
                    Data = result,
                    Message = result.Count > 0 ? "Success" : "No records found"
                };

                return Ok(response);
            }
            catch (SqlException ex)
            {
                log.Error("Error in GetDealerToOEMVehicleReturns", ex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = "An error occurred while processing the request."
                };
                return Content(System.Net.HttpStatusCode.InternalServerError, response);
            }
            catch (Exception ex)
            {
                log.Error("Error in GetDealerToOEMVehicleReturns", ex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = "An error occurred while processing the request."
                };

                return Content(System.Net.HttpStatusCode.InternalServerError, response);
            }
        }

        /// <summary>
        /// Approves or rejects a return from a dealer. It expects the service to return a
        /// pipe-separated "code|message" string and builds the envelope from it. Only code 1 counts
        /// as success; any other integer returns HTTP 200 with Status false and Data "Failed",
        /// carrying the service's message.
        /// </summary>
        [HttpPost]
        [Route("FromDealer/ApproveReject")]
        public async Task<IHttpActionResult> ApproveRejectSalesReturnFromDealer([FromBody] SalesReturnApprovalRequest request)
        {
            if (request == null)
            {
                return BadRequest("Invalid request payload.");
            }

            try
            {
                var result = await _SalesReturnService.ApproveRejectSalesReturnFromDealer(request);
                // Only the first two segments are read. For "1|Approved", Respcode is 1 and
                // RespMsg is "Approved"; for "1|a|b", the message becomes just "a" because later
                // segments are ignored.
                var arr = result.Split('|');
                // A non-numeric first segment makes Convert.ToInt32 throw FormatException, a
                // string with no pipe makes arr[1] throw IndexOutOfRangeException, and a null
                // result fails at Split; the general catch maps each of these to 500.
                int Respcode = Convert.ToInt32(arr[0]);
                string RespMsg = arr[1];

				// For example, "0|Already processed" gives Status false, Data "Failed" and Message
				// "Already processed", still inside a 200 OK response.
				var response = new ApiResponse<string>
				{
					Status = Respcode == 1,
					Data = Respcode == 1 ? "Success" : "Failed",
					Message = RespMsg
				};

				return Ok(response);
            }
            catch (SqlException ex)
            {
                log.Error("Error in ApproveRejectSalesReturnFromDealer", ex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = "An error occurred while processing the request."
                };

                return Content(System.Net.HttpStatusCode.InternalServerError, response);
            }
            catch (Exception ex)
            {
                log.Error("Error in ApproveRejectSalesReturnFromDealer", ex);
                var response = new ApiResponse<string>
                {
                    Status = false,
                    Message = "An error occurred while processing the request."
                };

                return Content(System.Net.HttpStatusCode.InternalServerError, response);
            }
        }
    }
}
