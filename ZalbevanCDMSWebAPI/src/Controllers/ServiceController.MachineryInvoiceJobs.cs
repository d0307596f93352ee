/*
 * Two POST endpoints for machinery service invoices: one removes a job from a job card during
 * invoice billing, the other returns the path of a job card's invoice PDF. Each starts from a
 * Response with empty Text and rejects the request unless every required id is positive. It then
 * calls a service or helper that reports its outcome through a return value and a ref message, and
 * maps that outcome onto Response.Type. Any exception is logged and turned into an error-coded
 * Type, so the caller gets a Response instead of a thrown error.
 */
using Zalbevan.CDMS.Service.Contracts.Service;
using log4net;
using System;
using System.Web.Http;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Account;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel.Service;


namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region Machinery Services
        /// <summary>
        /// Delete Item at Invoice Billing by Service Advisor
        /// </summary>
        [Route("DeleteJobsAtInvoiceMachinery")]
        [HttpPost]
        [ResponseType(typeof(Response))]
        public Response DeleteJobsAtInvoiceMachinery(M_DeleteJobsAtInvoiceRequest req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // All seven ids must be above zero. A null request, or one such as JobId = 0,
                // skips the service call and falls to the InvalidInput branch.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.JobCardId > 0 && req.JobId > 0 && req.OperationId > 0)
                {
                    string Message = string.Empty;
                    // Result is a status code. Message is read only on the success branch.
                    int Result = _ServiceManagementService.DeleteJobcardJobsAtInvoiceNewMachinery(req, ref Message);
                    // Any positive result counts as success, and the service's message goes back
                    // in Text.
                    if (Result > 0)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = Message;
                    }
                    else if (Result == -99)
                    {
                        // Negative codes map to specific reasons: -99 is a general error, -1 an
                        // invalid user and -2 an invalid job card.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Result == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Result == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard to delete.");
                    }
                    else
                    {
                        // Zero and any other negative code, such as -3, land in this generic
                        // failure.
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
                // Thrown exceptions use ResponseCode.Error rather than Fail, which separates them
                // from requests that were rejected.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DeleteJobsAtInvoiceMachinery", ex);
            }

            return response;

        }


        /// <summary>
        /// Get Jobcard Invoice PDF Machinery
        /// </summary>
        [Route("GetJobcardInvoicePDFMachinery")]
        [HttpPost]
        [ResponseType(typeof(Response))]
        public Response GetJobcardInvoicePDFMachinery(M_JobcardInvoicePDF_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // All six ids must be above zero, otherwise the helper is never called.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.InvoiceId > 0 && req.JobcardId > 0)
                {
                    string Message = string.Empty;
                    // email and pdfName are filled by the ref call but are not put into the
                    // response.
                    string email = string.Empty;
                    string pdfName = string.Empty;

                    // The returned path alone decides success. Message is consulted only when the
                    // path is null or empty.
                    string PdfFilePath = GetInvoicePDFUrlMachinery(req, ref Message, ref email, ref pdfName);

                    if (!string.IsNullOrEmpty(PdfFilePath))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // On success the PDF path is carried in Text.
                        response.Text = PdfFilePath;
                    }
                    else if (!string.IsNullOrEmpty(Message))
                    {
                        // The helper's message is used as Type as it stands, without
                        // FailResponseFormat, unlike the other failure branches.
                        response.Type = Message;
                    }
                    else
                    {
                        // This branch is reached when both the path and the message are empty.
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
                // As in the delete endpoint, exceptions are reported with the Error code and then
                // logged.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetJobcardInvoicePDFMachinery", ex);
            }

            return response;

        }

        #endregion


    }
}
