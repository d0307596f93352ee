/*
 * Exposes POST endpoints on the partial ServiceController for PDI records, readiness records and
 * service followups. Each endpoint checks the request's ids and date strings, may reformat or
 * default dates on the request object, and then calls the matching method on the controller's
 * _ServiceManagementService. The outcome is wrapped in a Response: Type holds either
 * Common.Common.SuccessResponse or a string built from FailResponseFormat with a code and message,
 * and Text holds serialized JSON or, for the PDF endpoint, a file path. Exceptions raised inside
 * each try block are logged through log and reported as an Error-coded Response rather than thrown
 * to the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System.Web.Script.Serialization;
using System.Globalization;
using log4net;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Returns PDI rows for a user, branch, company and dealer within an optional date range.
        /// All four ids must be positive, and each date, when supplied, must parse in FullDateDB
        /// format. A missing date is widened to the open range, from MinDateDB up to the current
        /// time.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetPDIList")]
        public Response GetPDIList(M_GetPdiDetails req)
        {
            Response response = new Response();
            // Text starts as an empty string, so failure responses carry "" rather than null.
            response.Text = "";

            try
            {
                // An empty date passes validation. A non-empty date that fails IsValidDate rejects
                // the whole request with InvalidInput, and no default is applied.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0
                    && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB))
                    && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {
                    // The defaults are written back into req itself, so the service receives
                    // concrete bounds instead of empty strings.
                    if (string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = Common.Common.MinDateDB;
                    }

                    if (string.IsNullOrEmpty(req.ToDate))
                    {
                        // InvariantCulture fixes the digits and separators of the formatted date,
                        // so the string does not depend on the server's culture settings.
                        req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
                    }

                    List<M_GetPdiDetailsResponse> lstResult = _ServiceManagementService.GetPDIList(req);

                    // A null list and an empty list both produce the same NoData failure, so
                    // callers cannot tell them apart.
                    if (lstResult != null && lstResult.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                        // The serializer's default length limit is raised to Int32.MaxValue. With
                        // the default limit, a large list would throw during Serialize, and the
                        // catch block would report it as ErrorOccured.
                        jsonSerializer.MaxJsonLength = Int32.MaxValue;
                        response.Text = jsonSerializer.Serialize(lstResult);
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
                // Exceptions use ResponseCode.Error, while validation and no-data outcomes use
                // ResponseCode.Fail, so clients can tell the two kinds of failure apart.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetPDIList", ex);
            }
            return response;
        }

        /// <summary>
        /// Saves a PDI entry. ChasisNo must be non-empty, PDIDate is mandatory and must be valid in
        /// FullDateDB, and PDIStatus must be exactly "0" or "1". A value such as "2" or " 1" is
        /// rejected.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveServicePDI")]
        public Response SaveServicePDI(M_AddServiceJobCard req)
        {
            Response response = new Response();
            response.Text = "";

            // The serializer is created before validation but is only used on the success branch.
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            jsonSerializer.MaxJsonLength = Int32.MaxValue;

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0
                && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrEmpty(req.ChasisNo)
                && Common.Common.IsValidDate(req.PDIDate, Common.Common.FullDateDB)
                && !string.IsNullOrEmpty(req.PDIStatus) && (req.PDIStatus == "0" || req.PDIStatus == "1"))
                {
                    // The service signals its outcome through result.Result: a positive value
                    // means the PDI was saved, and specific negative values name the reason it was
                    // refused.
                    M_AddServiceJobCardResponse result = _ServiceManagementService.AddServicePDI(req);

                    if (result != null)
                    {
                        // On success the entire result object is serialized into Text, not just
                        // the Result value.
                        if (result.Result > 0)
                        {
                            response.Type = Common.Common.SuccessResponse;
                            response.Text = jsonSerializer.Serialize(result);

                        }
                        else if (result.Result == -99)
                        {
                            // A -99 from the service is reported with the Fail code and the
                            // ErrorOccured message, even though no exception was raised here.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (result.Result == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (result.Result == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chassis Number");
                        }
                        else if (result.Result == -3)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Mechanic");
                        }
                        else if (result.Result == -4)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Bay");
                        }
                        else if (result.Result == -6)
                        {
                            // A -6 means the service rejected the PDI date as earlier than the
                            // current month or the tractor's receiving date. That check happens in
                            // the service, not in this controller.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "PDI Date cannot be less than Current Month and Tractor Receiving Date");
                        }
                        else if (result.Result == -7)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "PDI Date cannot be greater than current date");
                        }
                        else
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        // A null result from the service is reported as NoData.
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
                log.Error("Error in SaveServicePDI", ex);
            }

            return response;
        }


        /// <summary>
        /// Follows the same validation, date-defaulting and serialization steps as GetPDIList, but
        /// uses the readiness request and response types and calls GetReadinessList on the service.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetReadinessList")]
        public Response GetReadinessList(M_GetReadinessDetails req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0
                    && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB))
                    && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {
                    if (string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = Common.Common.MinDateDB;
                    }

                    if (string.IsNullOrEmpty(req.ToDate))
                    {
                        req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
                    }

                    List<M_GetReadinessDetailsResponse> lstResult = _ServiceManagementService.GetReadinessList(req);

                    if (lstResult != null && lstResult.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                        jsonSerializer.MaxJsonLength = Int32.MaxValue;
                        response.Text = jsonSerializer.Serialize(lstResult);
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
                log.Error("Error in GetReadinessList", ex);
            }
            return response;
        }


        /// <summary>
        /// Saves a readiness entry for an existing record identified by Id, which must be positive.
        /// ReadinessDate is optional here, but when given it must be in DD_MM_YYYY format, not
        /// FullDateDB as in the list endpoints.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveServiceReadiness")]
        public Response SaveServiceReadiness(M_AddServiceReadiness req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // IsNullOrWhiteSpace is used here, so a date made only of spaces counts as absent
                // rather than being sent to IsValidDate.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0
                && req.Id > 0
                && (string.IsNullOrWhiteSpace(req.ReadinessDate) || Common.Common.IsValidDate(req.ReadinessDate, Common.Common.DD_MM_YYYY)))
                {
                    // A blank date is replaced with null, so the service receives no date rather
                    // than a whitespace string.
                    if (string.IsNullOrWhiteSpace(req.ReadinessDate))
                    {
                        req.ReadinessDate = null;
                    }
                    else
                    {
                        // Converts the accepted day-month-year string into FullDateDB form in
                        // place before the service call, so the service only ever sees one format.
                        req.ReadinessDate = Common.Common.FormatDate(req.ReadinessDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }

                    M_AddServiceReadinessResponse result = _ServiceManagementService.SaveServiceReadiness(req);

                    if (result != null)
                    {
                        if (result.Result > 0)
                        {
                            response.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                            jsonSerializer.MaxJsonLength = Int32.MaxValue;
                            response.Text = jsonSerializer.Serialize(result);

                        }
                        else if (result.Result == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (result.Result == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (result.Result == -2)
                        {
                            // The service's -2 is reported as an invalid allotment id. The Id on
                            // the request is the only allotment-related value this method
                            // validates.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment Id");
                        }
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
                log.Error("Error in SaveServiceReadiness", ex);
            }

            return response;
        }


        /// <summary>
        /// Lists followups of one type. FollowupType must be S, M or N, compared
        /// case-insensitively. The dates are validated like the other list endpoints but, unlike
        /// GetPDIList and GetReadinessList, empty dates are not replaced with defaults.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFollowupsList")]
        public Response GetFollowupsList(M_GetFollowupsDetails req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0
                && !string.IsNullOrEmpty(req.FollowupType) && (req.FollowupType.ToUpper() == "S" || req.FollowupType.ToUpper() == "M" || req.FollowupType.ToUpper() == "N")
                && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB))
                && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {
                    // req is passed through as received, so an empty FromDate or ToDate reaches
                    // the service as is.
                    List<M_GetFollowupsDetailsResponse> lstResult = _ServiceManagementService.GetFollowupsList(req);

                    if (lstResult != null && lstResult.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                        jsonSerializer.MaxJsonLength = Int32.MaxValue;
                        response.Text = jsonSerializer.Serialize(lstResult);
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
                log.Error("Error in GetFollowupsList", ex);
            }
            return response;
        }


        /// <summary>
        /// Records a followup for a tractor. TractorId must be positive, and ServiceDueDate is
        /// mandatory and must be in DD_MM_YYYY format.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveFollowup")]
        public Response SaveFollowup(M_AddFollowup req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0
                && req.TractorId > 0
                && Common.Common.IsValidDate(req.ServiceDueDate, Common.Common.DD_MM_YYYY))
                {
                    // Rewrites ServiceDueDate on the request from DD_MM_YYYY into FullDateDB
                    // before the service call. Validation above guarantees that the input string
                    // parses.
                    req.ServiceDueDate = Common.Common.FormatDate(req.ServiceDueDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);

                    M_AddFollowupResponse result = _ServiceManagementService.SaveFollowup(req);

                    if (result != null)
                    {
                        // A positive Result serializes the full result object. The service's -99,
                        // -1 and -2 codes are mapped to messages in the same way as in
                        // SaveServicePDI.
                        if (result.Result > 0)
                        {
                            response.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                            jsonSerializer.MaxJsonLength = Int32.MaxValue;
                            response.Text = jsonSerializer.Serialize(result);

                        }
                        else if (result.Result == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (result.Result == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (result.Result == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chassis Number");
                        }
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
                log.Error("Error in SaveFollowup", ex);
            }

            return response;
        }


        /// <summary>
        /// Produces a PDF for one PDI record, identified by a positive PDIId, and returns its
        /// location. The actual work is delegated to GetPDIPDFUrl.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetPDIPDF")]
        public Response GetPDIPDF(M_GetPDIPDF req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0
                    && req.PDIId > 0)
                {
                    // These start as empty strings so the checks below can tell whether
                    // GetPDIPDFUrl filled them through its ref parameters.
                    string message = string.Empty;
                    string email = string.Empty;
                    string pdfName = string.Empty;
                    // GetPDIPDFUrl returns the file path and may also set message, email and
                    // pdfName. Of these outputs, only the returned path and message affect the
                    // response built here.
                    string filePath = GetPDIPDFUrl(req, ref message, ref email,ref pdfName);

                    // A non-empty path takes priority over any message the helper set.
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // On success, Text carries the file path itself rather than JSON.
                        response.Text = filePath;
                    }
                    else if (!string.IsNullOrEmpty(message))
                    {
                        // The helper's message is copied into Type as is, without being passed
                        // through FailResponseFormat.
                        response.Type = message;
                    }
                    else
                    {
                        // If the helper returned neither a path nor a message, a generic failure
                        // is reported.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }

                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {
                // This block also catches exceptions thrown inside GetPDIPDFUrl, so a failure
                // while generating the PDF is logged and returned as an Error-coded Response.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetPDIPDF", ex);
            }

            return response;
        }
    }
}
