/*
 * Exposes service-invoicing and job-card endpoints as POST actions on a partial Web API
 * controller; every action follows the same path. It checks the request, calls the controller's
 * `_ServiceManagementService` field, and turns the returned status codes or rows into a
 * `Response`. On success, `Type` holds the shared success value and `Text` holds JSON of the
 * returned rows, written with the serializer length limit raised to `int.MaxValue`. On failure,
 * `Type` holds a formatted fail or error string built from `FailResponseFormat`. Every action
 * catches any exception, logs it through the controller's `log` field and returns a generic error
 * response instead of letting the exception reach the caller.
 */
using ClosedXML.Excel;
using QRCoder;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Report;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Runtime.Caching;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using System.Web.Security;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Checks one chassis number for the given user, branch, dealer and company, and returns
        /// either the customer detail rows for it or a message that explains why the chassis was
        /// refused.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetTractorCustomerDetail")]
        public Response GetTractorCustomerDetail(M_GetTractorCustomerDetails req)
        {
            // `Text` starts as an empty string so every failure path returns "" rather than null;
            // callers read the outcome from `Type`, and `Text` only carries JSON on success.
            Response resp = new Response();
            resp.Text = "";
            try
            {
                // All four ids must be positive and the chassis number non-empty; if any check
                // fails, the service is never called and the caller gets the `InvalidInput`
                // message.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrEmpty(req.ChasisNo))
                {
                    // A ref argument must be assigned before the call, so these four locals start
                    // at zero or empty; the messages below show those values if the service leaves
                    // them unchanged.
                    int Status = 0;
                    string LastInvDealer = string.Empty;
                    string JobCardNo = string.Empty;
                    string Stage = string.Empty;
                    // The service reports the outcome through Status. Zero or a positive value
                    // means it ran, -99 means it failed inside, and other negative codes each name
                    // a reason the chassis cannot get a job card. Each code maps to one message
                    // below, with the dealer, job card number or stage the service hands back.
                    List<M_GetTractorCustomerDetailsResponse> Detail = _ServiceManagementService.GetTractorCustomerDetail(req, ref Status, ref LastInvDealer, ref JobCardNo, ref Stage);
                    // The raw status is logged before any mapping, so the log records every code
                    // the service returned, including the ones that end in the generic message.
                    log.Info(string.Format("Start GetTractorCustomerDetail: {0}", Status));
                    // Success needs both a positive status and at least one row; a positive status
                    // with a null or empty list matches none of the negative codes below and ends
                    // in the final "Some issue occured." branch.
                    if (Status > 0 && Detail != null && Detail.Any())
                    {
                        resp.Type = Common.Common.SuccessResponse;

                        // `JavaScriptSerializer` throws `InvalidOperationException` when output
                        // exceeds `MaxJsonLength`; raising the limit to `int.MaxValue` lets a
                        // large result serialize instead of landing in the catch block.
                        JavaScriptSerializer javaSerializer = new JavaScriptSerializer();
                        javaSerializer.MaxJsonLength = int.MaxValue;
                        resp.Text = javaSerializer.Serialize(Detail);
                    }
                    else if (Status == -99)
                    {
                        // -99 is reported with `ResponseCode.Error`, the same code the catch block
                        // uses, while every business rejection below uses `ResponseCode.Fail`;
                        // callers can tell an internal failure from a refusal by that code.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Status == -2 && LastInvDealer != "")
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor billed to " + LastInvDealer);
                    }
                    else if (Status == -2)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chassis Number.");
                    }
                    else if (Status == -3)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Please activate warranty for this chassis through Mera Zalbevan application.");
                    }
                    else if (Status == -4 && LastInvDealer != "")
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Job Card " + JobCardNo + " already in 'Open' Stage for this Chassis number with " + LastInvDealer + ".");
                    }
                    else if (Status == -4)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Job Card " + JobCardNo + " already in 'Open' Stage for this Chassis number.");
                    }
                    else if (Status == -5 && LastInvDealer != "")
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + JobCardNo + " already in 'Close' Stage for this Chassis number with " + LastInvDealer + ".");
                    }
                    else if (Status == -5)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + JobCardNo + " already in 'Close' Stage for this Chassis number.");
                    }
                    else if (Status == -6 && LastInvDealer != "")
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + JobCardNo + " already in 'Close' Stage for this Chassis number with " + LastInvDealer + ".");
                    }
                    else if (Status == -6)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard  " + JobCardNo + " already in 'Close' Stage for this Chassis number.");
                    }
                    else if (Status == -7 && LastInvDealer != "")
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard " + JobCardNo + " already in 'Proforma Invoice' with " + LastInvDealer + ".");
                    }
                    else if (Status == -7)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard " + JobCardNo + " already in 'Proforma Invoice'.");
                    }
                    else if (Status == -8)
                    {
                        // This message embeds `Stage`, the value returned by the service through
                        // the fourth ref argument, instead of the dealer name used by most other
                        // codes.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Installation is Pending from " + Stage);
                    }
                    else if (Status == -9)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is pending for PDI.");
                    }
                    else if (Status == -10)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number already in stock.");
                    }
                    else if (Status == -11)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is already alloted or transferred.");
                    }
                    else if (Status == -12)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is in sale return process.");
                    }
                    else if (Status == -13)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor Sales Returned /Advance returned please go through the sale process for Opening the Job Card.");
                    }
                    else if (Status == -14)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor Billed to you please do the receiving and pdi process");
                    }
                    else if (Status == -15)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor received but pending for PDI and Sales process");
                    }
                    else if (Status == -16)
                    {
                        // Codes -16, -17, -19 and -23 put `LastInvDealer` straight into the text
                        // and have no separate branch for an empty name, unlike -2 and -4 to -7.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor received at " + LastInvDealer + " but PDI is pending");
                    }
                    else if (Status == -17)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Installation is Pending with " + LastInvDealer + " for this tractor.");
                    }
                    else if (Status == -18)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is in your Stock please do the sale process");
                    }
                    else if (Status == -19)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is in " + LastInvDealer + " stock.");
                    }
                    else if (Status == -20)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor Serial No is not Registered in Zalbevan.");
                    }
                    else if (Status == -21)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Tractor Chassis Number. You may have selected the Farm machinery Serial number.");
                    }
                    else if (Status == -22)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to you check Dealer option in Receiving section");
                    }
                    else if (Status == -23)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to " + LastInvDealer + " dealer");
                    }

                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured.");
                    }
                }
                else
                {
                    // Reached only when the request is null or a required id or the chassis number
                    // fails the check above, before any service call.
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception raised in the try block, from the service call or from
                // serialization, becomes this error response, and the exception object is logged
                // with it.
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorCustomerDetails", ex);
            }
            return resp;
        }
        /// <summary>
        /// Returns the service invoices for a user, branch, company and dealer, within an optional
        /// date range given as strings.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceInvoicesNew")]
        public Response GetServiceInvoicesNew(M_GetServiceInvoices req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                // Each date may be empty or must pass `IsValidDate` against the `YYYY_MM_DD`
                // format constant; one malformed date rejects the whole request with
                // `InvalidInput`.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0
                    && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.YYYY_MM_DD)) && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.YYYY_MM_DD)))
                {
                    // The request object is changed in place before it reaches the service. An
                    // empty `FromDate` becomes `MinDateDB`, which leaves the range open at the
                    // start; a given date is reformatted from `YYYY_MM_DD` into `FullDateDB`.
                    if (string.IsNullOrEmpty(req.FromDate))
                        req.FromDate = Common.Common.MinDateDB;
                    else
                        req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);

                    // An empty `ToDate` becomes the server's current local time, formatted with
                    // the invariant culture so the text does not depend on the server's regional
                    // settings; the range then runs up to now.
                    if (string.IsNullOrEmpty(req.ToDate))
                        req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
                    else
                        req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);

                    List<M_GetServiceInvoicesResponse> Invoices = _ServiceManagementService.GetServiceInvoicesNew(req);
                    // A null or empty list is reported as a `NoData` failure rather than as
                    // success with an empty JSON array, so callers never see "[]" from this
                    // action.
                    if (Invoices != null && Invoices.Any())
                    {
                        resp.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer javaSerializer = new JavaScriptSerializer();
                        javaSerializer.MaxJsonLength = int.MaxValue;
                        resp.Text = javaSerializer.Serialize(Invoices);
                    }
                    else
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
                else
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceInvoices", ex);
            }
            return resp;
        }
        /// <summary>
        /// Saves a batch of service invoice items in one service call and returns the rows the
        /// service gives back.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveServiceInvoiceNew")]
        public Response SaveServiceInvoiceNew(List<M_SaveServiceInvoice> req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                // Only the list itself is checked here, for null and for at least one item; no
                // field of the individual items is examined before the call.
                if (req != null && req.Any())
                {
                    List<M_SaveServiceInvoiceResponse> Detail = _ServiceManagementService.SaveServiceInvoiceNew(req);
                    if (Detail != null && Detail.Any())
                    {
                        // The first returned row alone decides the outcome for the whole batch. A
                        // `Status` of 1 or more serializes every returned row; otherwise that
                        // row's `Message` becomes the failure text. For example, a first row with
                        // `Status` 0 and `Message` "X" yields a Fail response carrying "X".
                        if (Detail.FirstOrDefault().Status >= 1)
                        {
                            resp.Type = Common.Common.SuccessResponse;

                            JavaScriptSerializer javaSerializer = new JavaScriptSerializer();
                            javaSerializer.MaxJsonLength = int.MaxValue;
                            resp.Text = javaSerializer.Serialize(Detail);
                        }
                        else
                        {
                            resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, Detail.FirstOrDefault().Message);
                        }
                    }
                    else
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
                else
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveServiceInvoice", ex);
            }
            return resp;
        }
        /// <summary>
        /// Closes job cards at the second stage for a batch of items, and returns the result rows
        /// from the service.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveJobcardCloseNew")]
        public Response SaveJobcardCloseNew(List<M_SaveJobcardStage2> req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    int Status = 0;
                    // There are two levels of status here: the ref `Status` reports how the call
                    // itself went, and the `Status` field of the first returned row reports
                    // whether the save was accepted.
                    List<M_SaveServiceJobCardStage2Response> Detail = _ServiceManagementService.SaveJobcardStage2_close_New(req, ref Status);
                    // A positive call status with a null or empty list is neither -99 nor -1, so
                    // it falls to the final "Some issue occured" branch, as does a call status of
                    // zero.
                    if (Status > 0 && Detail != null && Detail.Any())
                    {
                        if (Detail.FirstOrDefault().Status >= 1)
                        {
                            resp.Type = Common.Common.SuccessResponse;

                            JavaScriptSerializer javaSerializer = new JavaScriptSerializer();
                            javaSerializer.MaxJsonLength = int.MaxValue;
                            resp.Text = javaSerializer.Serialize(Detail);
                        }
                        else
                        {
                            // The first row's `Message` is passed to the caller as the failure
                            // text, so whatever that row contains is what the client sees.
                            resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, Detail.FirstOrDefault().Message);
                        }
                    }
                    else if (Status == -99)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveJobcardClose", ex);
            }
            return resp;
        }
        /// <summary>
        /// Saves job card jobs at the invoice step and returns the resulting list of jobs and
        /// sublets, or a status-based failure.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveJobcardJobsAtInvoiceNew")]
        public Response SaveJobcardJobsAtInvoiceNew(List<M_SaveJobcardStage2> req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    int Status = 0;
                    List<M_GetJobsAndSublets> Detail = _ServiceManagementService.SaveJobcardJobsAtInvoiceNew(req, ref Status);
                    // Unlike the close action, rows of this type carry no per-row status that is
                    // checked, so a positive call status with at least one row is enough for
                    // success.
                    if (Status > 0 && Detail != null && Detail.Any())
                    {
                        if (Detail != null && Detail.Any())
                        {
                            resp.Type = Common.Common.SuccessResponse;

                            JavaScriptSerializer javaSerializer = new JavaScriptSerializer();
                            javaSerializer.MaxJsonLength = int.MaxValue;
                            resp.Text = javaSerializer.Serialize(Detail);
                        }
                        else
                        {
                            resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else if (Status == 0)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                    else if (Status == -99)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveJobcardClose", ex);
            }
            return resp;
        }
        /// <summary>
        /// Deletes one job operation from a job card at the invoice step and returns the service's
        /// message text on success.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("DeleteJobsAtInvoice")]
        public Response DeleteJobsAtInvoice(M_DeleteJobsAtInvoiceRequest req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                // All seven ids, from user down to operation, must be positive; a zero or negative
                // value in any of them returns `InvalidInput` without calling the service.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                     && req.JobCardId > 0 && req.JobId > 0 && req.OperationId > 0)
                {
                    string Message = string.Empty;
                    // This service call returns its status directly and passes text back through
                    // the ref `Message`. On success that text goes into `Text` as plain text, not
                    // as JSON.
                    int Status = _ServiceManagementService.DeleteJobcardJobsAtInvoiceNew(req, ref Message);
                    if (Status > 0)
                    {
                        resp.Type = Common.Common.SuccessResponse;
                        resp.Text = Message;
                    }
                    else if (Status == -99)
                    {
                        // A status of -99 gives the `ErrorOccured` message here. A status of -2
                        // refers to a job card that cannot be deleted, and any other non-positive
                        // value, zero included, gets the generic message.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Status == -2)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard to delete.");
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DeleteSpareOrder", ex);
            }
            return resp;
        }
        /// <summary>
        /// Returns summary report details for a single dealer code; unlike the other actions, it
        /// needs no user, branch or company id.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SummaryReportDetailsByDealerCode")]
        public Response SummaryReportDetailsByDealerCode(M_SummaryReportDetails_By_DealerCode req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                // The dealer code is the only input checked: a null request or an empty code
                // returns `InvalidInput`.
                if (req != null && !string.IsNullOrEmpty(req.DealerCode))
                {
                    // The service returns one object, not a list, so success depends only on a
                    // non-null result; an object whose fields are all empty still serializes as a
                    // success.
                    M_SummaryReportDetailsByDealerCodeResponse Summarydetails = _ServiceManagementService.GetSummaryReportDetailsByDealerCode(req);
                    if (Summarydetails != null)
                    {
                        resp.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer javaSerializer = new JavaScriptSerializer();
                        javaSerializer.MaxJsonLength = int.MaxValue;
                        resp.Text = javaSerializer.Serialize(Summarydetails);
                    }
                    else
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
                else
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
            catch (Exception ex)
            {
                // As in every action here, the exception is logged and the caller receives only
                // the generic `ErrorOccured` text with `ResponseCode.Error`, never the exception
                // details.
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SummaryReportDetailsByDealerCode", ex);
            }
            return resp;
        }
    }
}
