/*
 * Four POST endpoints on the partial service controller: list tractors still awaiting PDI, save a
 * batch of PDI job cards, register a new tractor customer, and return an invoice PDF URL. Each one
 * follows the same path. It checks the request fields, hands the work to the controller's
 * _ServiceManagementService or to GetInvoicePDFUrl, and then fills a Response. On success, Type
 * holds SuccessResponse and Text holds the payload. On failure, Type holds a message built through
 * FailResponseFormat from a ResponseCode and a text. Every exception is caught and logged under
 * the method's name, so callers always get a Response and never an HTTP fault.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using static Zalbevan.CDMS.Common.Common;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetNonPDIList")]
        public Response GetNonPDIList(M_Get_Non_PDI_Request req)
        {
            Response response = new Response();
            // Text starts empty, so every failure path returns "" rather than null.
            response.Text = "";
            try
            {
                // The user, company, dealer and branch ids must all be positive. Both dates are
                // optional, but a non-empty date must parse in FullDateDB format.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {
                    // Empty date strings are turned into null, so the service gets null for a
                    // missing bound, never "". For example, FromDate "" becomes null while a valid
                    // ToDate is passed on unchanged.
                    if (string.IsNullOrEmpty(req.FromDate))
                        req.FromDate = null;
                    if (string.IsNullOrEmpty(req.ToDate))
                        req.ToDate = null;

                    List<M_Non_PDI_Tractor> ssList = _ServiceManagementService.GetNonPDIList(req);
                    if (ssList != null && ssList.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // The serializer's length cap is lifted to int.MaxValue. A large list
                        // could otherwise go past the default cap and throw during Serialize,
                        // which the catch would report as an error.
                        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        jss.MaxJsonLength = int.MaxValue;
                        response.Text = jss.Serialize(ssList);
                    }
                    else
                    {
                        // A null or empty list is reported as a Fail with NoData, not as a success
                        // with an empty JSON array.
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
                // Any exception, including one from the service or the serializer, ends up here
                // with the Error code and a generic message.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error($"Error in GetNonPDIList", ex);
            }
            return response;
        }
        
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SavePDIJobcard")]
        public Response SavePDIJobcard(M_PDI_Jobcard_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // The request is rejected as a whole if any single PDI entry has a non-positive
                // PDIId, HoursUsed, MechanicId or BayId, or a ServiceStartDate not in FullDateDB
                // format. An empty PDIList passes this check, because Any is false on an empty
                // list.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.PDIList != null && !req.PDIList.Any(jc=> jc.PDIId <= 0 || jc.HoursUsed <= 0 || jc.MechanicId <= 0 || jc.BayId <= 0 || !Common.Common.IsValidDate(jc.ServiceStartDate, FullDateDB)))
                {
                    List<M_PDI_Jobcard_Response> res = _ServiceManagementService.SavePDIJobcard(req);
                    if (res != null && res.Any())
                    {
                        // Only the first row's Result decides the outcome. If it is 1 or more,
                        // every row is serialized into Text. If it is 0 or less, that first row's
                        // Message becomes the failure text.
                        if (res.FirstOrDefault().Result >= 1)
                        {
                            response.Type = Common.Common.SuccessResponse;

                            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                            jss.MaxJsonLength = int.MaxValue;
                            response.Text = jss.Serialize(res);
                        }
                        else
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, res.FirstOrDefault().Message);
                        }
                    }
                    else
                    {
                        // A null or empty result from the service is reported as NoData.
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
                log.Error($"Error in SavePDIJobcard", ex);
            }
            return response;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("NewTractorCustomer")]
        public Response NewTractorCustomer(M_New_Tractor_Customer_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Name, phone, chassis number and engine number must be non-empty, and every
                // location id must be positive. PurchaseDate must parse as DD_MM_YYYY. Proceed may
                // be empty or exactly "S" or "U"; any other value, such as lowercase "s", fails.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrEmpty(req.CustomerName) && !string.IsNullOrEmpty(req.PhoneNumber) && req.StateId > 0 && req.DistrictId > 0 && req.TehsilId > 0 && req.VillageId > 0 && !string.IsNullOrEmpty(req.ChasisNo) && !string.IsNullOrEmpty(req.EngineNo) && Common.Common.IsValidDate(req.PurchaseDate, Common.Common.DD_MM_YYYY) && (string.IsNullOrEmpty(req.Proceed) || req.Proceed == "S" || req.Proceed == "U"))
                {
                    // The date is converted to FullDateDB only after the check above has passed,
                    // so the service always receives the database format.
                    req.PurchaseDate = Common.Common.FormatDate(req.PurchaseDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    string message = "";
                    // The service returns an integer result and may also set message through the
                    // ref parameter.
                    int res = _ServiceManagementService.NewTractorCustomer(req, ref message);
                    if (res > 0)
                    {
                        // A positive result is sent back as text. For example, 57 becomes "57".
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = res.ToString();
                    }
                    else if (res == -99)
                    {
                        // The value -99 maps to the generic ErrorOccured text, even if the service
                        // also set a message.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (!string.IsNullOrEmpty(message))
                    {                        
                        // For other results of zero or less, the service's message is used when
                        // there is one; otherwise a fixed text is used.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, message);
                    }
                    else
                    {                        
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
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error($"Error in NewTractorCustomer", ex);
            }
            return response;
        }
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetJobcardInvoicePDF")]
        public Response GetJobcardInvoicePDF(M_JobcardInvoicePDF_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Both InvoiceId and JobcardId must be positive, along with the user, branch,
                // company and dealer ids.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.InvoiceId > 0 && req.JobcardId > 0 )
                {
                    string message = string.Empty;
                    string email = string.Empty;
                    string pdfName = string.Empty;
                    // GetInvoicePDFUrl fills message, email and pdfName through ref. Only the
                    // returned url and message are read here.
                    string url = GetInvoicePDFUrl(req, ref message, ref email, ref pdfName);
                    if (!string.IsNullOrEmpty(url))
                    {
                        response.Type = Common.Common.SuccessResponse;                        
                        response.Text = url;                        
                    }
                    else if (!string.IsNullOrEmpty(message))
                    {
                        // The message is placed into Type as it is, unlike the other branches,
                        // which build Type through FailResponseFormat.
                        response.Type = message;
                    }
                    else
                    {
                        // An empty url together with an empty message falls back to a fixed
                        // failure text.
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
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // The exception is logged under this method's name before the error Response is
                // returned.
                log.Error($"Error in GetJobcardInvoicePDF", ex);
            }
            return response;
        }
    }
}
