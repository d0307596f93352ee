/*
 * Exposes HTTP POST endpoints under API/CDMS/Service for tractor service work: job cards in their
 * stages, customer lookup by chassis, spares stock, and service invoices. Each action checks its
 * request, passes it to the injected service-management service, and turns the result into a
 * Response. The Response's Type carries either a success marker or a formatted fail or error code
 * with a message, and its Text carries the JSON result or stays empty. An exception raised inside
 * an action's try block is logged and returned as an error Response instead of being thrown to the
 * caller. Saving invoices also calls SendJobcardInvoiceEmail once per returned invoice and appends
 * an email reply to the answer.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/Service")]
    public partial class ServiceController : ApiController
    {

        /// <summary>
        /// Does the data work for every action here; it is set once by the constructor and only
        /// read afterwards.
        /// </summary>
        private IServiceManagementService _ServiceManagementService;
        private IConfigurationService _configurationService;
        /// <summary>
        /// Both dependencies arrive through the constructor, so the Web API dependency resolver has
        /// to be able to build them for each request.
        /// </summary>
        public ServiceController(IServiceManagementService ServiceManagementService, IConfigurationService configurationService)
        {
            _ServiceManagementService = ServiceManagementService;
            _configurationService = configurationService;
        }

        /// <summary>
        /// Returns the job cards for one user, company, dealer and branch as a JSON array. All four
        /// ids must be positive; a null body or any id of zero or less gives an InvalidInput fail
        /// without calling the service.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceJobCards")]
        public Response GetServiceJobCards(M_Get_JobCards_Request req)
        {
            // Text starts as an empty string, so every fail or error reply carries "" in Text
            // rather than null.
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0)
                {
                    List<M_GetServiceJobCardsResponse> lstRes = _ServiceManagementService.GetServiceJobCards(req);
                    // A null or empty list is reported as NoData, not as success with an empty
                    // array.
                    if (lstRes != null && lstRes.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;
                        // By default JavaScriptSerializer limits output to 2,097,152 characters
                        // and throws beyond that; raising MaxJsonLength to int.MaxValue lets large
                        // result lists serialize.
                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;
                        res.Text = js.Serialize(lstRes);
                    }
                    else
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception dex)
            {
                // Any exception from the service call or serialization ends here: the client sees
                // the generic error code and message, and the details go only to the log.
                res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceJobCards", dex);
            }
            return res;
        }
        /// <summary>
        /// Looks up customer and tractor details for one chassis number. Besides the list, the
        /// service reports an outcome through recCount, passed by ref: a positive count with rows
        /// means success, and fixed negative codes map to the specific fail messages below.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetTractorCustomerDetails")]
        public Response GetTractorCustomerDetails(M_GetTractorCustomerDetails req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                // A non-empty ChasisNo is required in addition to the four positive ids.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrEmpty(req.ChasisNo))
                {
                    // Starts at 0, so if the service leaves it unchanged, neither success nor any
                    // negative code matches and the reply falls through to the generic final
                    // message.
                    int recCount = 0;
                    List<M_GetTractorCustomerDetailsResponse> lstRes = _ServiceManagementService.GetTractorCustomerDetails(req, ref recCount);
                    // Both conditions are needed. A recCount of 3 with an empty list, or rows with
                    // a recCount of 0, skips success and also matches none of the negative codes,
                    // so it ends in "Some issue occured".
                    if (recCount > 0 && lstRes != null && lstRes.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;
                        res.Text = js.Serialize(lstRes);
                    }
                    else if (recCount == -99)
                    {
                        // -99 is treated as an internal failure and uses the Error code, unlike -1
                        // through -12, which use the Fail code.
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (recCount == -1)
                    {
                        // -1 reports an invalid user. Codes -2 through -12 each explain with their
                        // own literal text why this chassis cannot open a job card now: an
                        // existing job card stage, pending installation or PDI, stock or allotment
                        // status, or a sale return.
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (recCount == -2)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chassis Number");
                    }
                    else if (recCount == -3)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard already in Stage 'I'");
                    }
                    else if (recCount == -4)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard already in Stage 'II'");
                    }
                    else if (recCount == -5)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard already in 'Closed' Stage");
                    }
                    else if (recCount == -6)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard already in 'Proforma Invoice'");
                    }
                    else if (recCount == -7)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Installation should be completed before coming to service");
                    }
                    else if (recCount == -8)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is pending for PDI");
                    }
                    else if (recCount == -9)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number already in stock");
                    }
                    else if (recCount == -10)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is already alloted or transferred.");
                    }
                    else if (recCount == -11)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is in sale return process.");
                    }
                    else if (recCount == -12)
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor Sales Returned /Advance returned please go through the sale process for Opening the Job Card.");
                    }
                    else
                    {
                        // Any other value lands here, for example -13, 0, or a positive count that
                        // came with an empty list.
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // A null body, any non-positive id or an empty chassis number is rejected
                    // before the service is called.
                    res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception dex)
            {
                res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // Only the action name and the exception are logged; the request values are not
                // included.
                log.Error("Error in GetTractorCustomerDetails", dex);
            }
            return res;
        }
        /// <summary>
        /// Saves the first stage of one or more job cards in a single service call. The only check
        /// here is that the list is present and non-empty; no field of any item is checked before
        /// the call.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveServiceJobCardStage1")]
        public Response SaveServiceJobCardStage1(List<M_SaveServiceJobCardStage1> req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    List<M_SaveServiceJobCardStage1Response> lstRes = _ServiceManagementService.SaveServiceJobCardStage1(req);
                    if (lstRes != null && lstRes.Any())
                    {
                        // Only the first result's Status decides the outcome for the whole batch.
                        // A Status of 1 or more returns every result as JSON, while 0 or less
                        // returns the first result's Message as the fail text.
                        if (lstRes.FirstOrDefault().Status >= 1)
                        {
                            res.Type = Common.Common.SuccessResponse;
                            System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;
                            res.Text = js.Serialize(lstRes);
                        }
                        else
                        {
                            // The service's own message is placed into the fail format, so the
                            // client sees why the save was refused.
                            res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, lstRes.FirstOrDefault().Message);
                        }
                    }
                    else
                    {
                        // An empty result list from the service counts as NoData, which is
                        // separate from a refusal carrying a Status and Message.
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception dex)
            {
                res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveServiceJobCardStage1", dex);
            }
            return res;
        }
        /// <summary>
        /// Saves the second stage of job cards. Unlike stage 1, every item is checked before the
        /// service call.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveServiceJobCardStage2")]
        public Response SaveServiceJobCardStage2(List<M_SaveServiceJobCardStage2> req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                // One bad item rejects the whole list. For example, with three items where the
                // second has a JobcardId of 0 or a Jobs list that is null or empty, nothing
                // reaches the service and InvalidInput comes back.
                if (req != null && req.Any() && !req.Any(jc => jc.JobcardId <= 0 || jc.Jobs == null || !jc.Jobs.Any()))
                {
                    List<M_SaveServiceJobCardStage2Response> lstRes = _ServiceManagementService.SaveServiceJobCardStage2(req);
                    if (lstRes != null && lstRes.Any())
                    {
                        // The same first-result rule as stage 1 applies: a first Status of 1 or
                        // more means success for the whole list.
                        if (lstRes.FirstOrDefault().Status >= 1)
                        {
                            res.Type = Common.Common.SuccessResponse;
                            System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;
                            res.Text = js.Serialize(lstRes);
                        }
                        else
                        {
                            // When the save is refused, the service's Message from the first
                            // result becomes the fail text.
                            res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, lstRes.FirstOrDefault().Message);
                        }
                    }
                    else
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception dex)
            {
                res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveServiceJobCardStage2", dex);
            }
            return res;
        }
        /// <summary>
        /// Returns spares stock for a user, company, dealer and branch context, using the same four
        /// positive-id check as GetServiceJobCards.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetSparesStock")]
        public Response GetSparesStock(M_BaseData req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    List<M_Material> lstRes = _ServiceManagementService.GetSparesStock(req);
                    if (lstRes != null && lstRes.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;
                        res.Text = js.Serialize(lstRes);
                    }
                    else
                    {
                        // An empty stock list is reported as NoData, not as an empty JSON array.
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception dex)
            {
                res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSparesStock", dex);
            }
            return res;
        }
        /// <summary>
        /// Closes the second stage of job cards. It follows the stage 1 save flow: a non-empty
        /// list, one service call, and the first result's Status deciding success.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("CloseServiceJobCardStage2")]
        public Response CloseServiceJobCardStage2(List<M_CloseServiceJobCardStage2> req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    List<M_CloseServiceJobCardStage2Response> lstRes = _ServiceManagementService.CloseServiceJobCardStage2(req);
                    if (lstRes != null && lstRes.Any())
                    {
                        if (lstRes.FirstOrDefault().Status >= 1)
                        {
                            res.Type = Common.Common.SuccessResponse;
                            System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;
                            res.Text = js.Serialize(lstRes);
                        }
                        else
                        {
                            // When the close is refused, the first result's Message is returned
                            // inside the fail format.
                            res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, lstRes.FirstOrDefault().Message);
                        }
                    }
                    else
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception dex)
            {
                res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in CloseServiceJobCardStage2", dex);
            }
            return res;
        }
        /// <summary>
        /// Returns service invoices for a context and an optional date range, with each date given
        /// as a string in the YYYY_MM_DD format.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceInvoices")]
        public Response GetServiceInvoices(M_GetServiceInvoices req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                // Each date may be empty or must pass IsValidDate in the YYYY_MM_DD format. An
                // unparseable date fails the whole request with InvalidInput before any
                // conversion, so FormatDate below only sees dates that passed this check.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0
                    && ((string.IsNullOrEmpty(req.FromDate)) || (Common.Common.IsValidDate(req.FromDate, Common.Common.YYYY_MM_DD)))
                    && ((string.IsNullOrEmpty(req.ToDate)) || (Common.Common.IsValidDate(req.ToDate, Common.Common.YYYY_MM_DD)))
                    )
                {
                    // The request object is rewritten in place: both dates end up in the
                    // FullDateDB format before the service receives them.
                    if (string.IsNullOrEmpty(req.FromDate))
                    {
                        // An empty FromDate is replaced by MinDateDB, so the range has no
                        // effective lower bound.
                        req.FromDate = Common.Common.MinDateDB;
                    }
                    else
                    {
                        req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);
                    }

                    if (string.IsNullOrEmpty(req.ToDate))
                    {
                        // An empty ToDate becomes the current server time, formatted with the
                        // invariant culture so its digits and separators do not depend on the
                        // server's regional settings.
                        req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB);
                    }


                    // The service receives the request with both dates already converted, whether
                    // they came from the client or from the defaults above.
                    List<M_GetServiceInvoicesResponse> lstRes = _ServiceManagementService.GetServiceInvoices(req);
                    if (lstRes != null && lstRes.Any())
                    {
                        res.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;
                        res.Text = js.Serialize(lstRes);
                    }
                    else
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception dex)
            {
                res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceInvoices", dex);
            }
            return res;
        }
        /// <summary>
        /// Saves one or more service invoices and, when the first result succeeds, sends an invoice
        /// email for each returned invoice.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveServiceInvoice")]
        public Response SaveServiceInvoice(List<M_SaveServiceInvoice> req)
        {
            Response res = new Response();
            // Holds the email step's reply; it stays a fresh Response if the loop never runs.
            Response resEmail = new Response();
            // One request object is reused for every email, and each pass overwrites all six of
            // its fields before the call.
            BusinessModel.Service.M_JobcardInvoicePDF_Request req_jobcard = new M_JobcardInvoicePDF_Request();
            res.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    List<M_SaveServiceInvoiceResponse> lstRes = _ServiceManagementService.SaveServiceInvoice(req);
                    if (lstRes != null && lstRes.Any())
                    {
                        // As with the job card saves, only the first result's Status decides
                        // whether the batch counts as saved and whether any email is sent.
                        if (lstRes.FirstOrDefault().Status >= 1)
                        {
                            res.Type = Common.Common.SuccessResponse;
                            System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;

                            //Email Send to user
                            foreach (var inv in lstRes)
                            {
                                // Branch, dealer, company and user are always taken from the first
                                // request item, while the job card and invoice ids come from each
                                // result in turn.
                                req_jobcard.BranchId = req[0].BranchId;
                                req_jobcard.DealerId = req[0].DealerId;
                                req_jobcard.CompanyId = req[0].CompanyId;
                                req_jobcard.UserId = req[0].UserId;
                                req_jobcard.JobcardId = inv.JobCardId;
                                req_jobcard.InvoiceId = inv.InvoiceId;
                                // An exception thrown by the email step is caught below and turns
                                // the whole reply into an error, even though the save call had
                                // already returned success.
                                resEmail = SendJobcardInvoiceEmail(req_jobcard);
                            }

                            // Text joins the JSON list, the literal " Email: " and resEmail.Text,
                            // which holds the reply from the final pass of the loop; with two
                            // invoices, it is the second email's text.
                            res.Text = js.Serialize(lstRes) + " Email: " + resEmail.Text;
                        }
                        else
                        {
                            // When the save is refused, no email is sent and the first result's
                            // Message becomes the fail text.
                            res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, lstRes.FirstOrDefault().Message);
                        }
                    }
                    else
                    {
                        res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception dex)
            {
                // Errors from both the save and the email steps end here with the same generic
                // error code.
                res.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveServiceInvoice", dex);
            }
            return res;
        }
    }
}
