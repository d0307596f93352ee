/*
 * Exposes HTTP POST endpoints under API/CDMS/Sync. Nearly all of them check a request, pass it to
 * the injected ISyncService, and wrap the result in a Response or ResponseWithData envelope. Every
 * endpoint except UpdateScore builds one envelope and returns it on all paths. Its Type holds
 * either Common.Common.SuccessResponse or a FailResponseFormat string built from a ResponseCode
 * and a message, and caught exceptions are logged through the shared static logger. The sync
 * endpoints first convert LastSyncTime from the FullDateIndia format to the FullDateDB format,
 * using Common.Common.MinDate when it is empty. The lead export path fills a DataTable, has
 * Export_DMR_Exl write it to an .xlsx file on the server, and returns a URL for that file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using ClosedXML.Excel;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Sync;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// Sync Controller
    /// </summary>
    [RoutePrefix("API/CDMS/Sync")]
    public class SyncController : ApiController
    {
        /// <summary>
        /// One logger shared by every request, keyed to this controller's type. Every catch block
        /// writes to it, and the Excel export also logs its progress here at Info level.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The service that does all the data work. It is set once in the constructor and used by
        /// every endpoint.
        /// </summary>
        private ISyncService _SyncService;

        /// <summary>
        /// Web API must have a dependency resolver that can supply ISyncService, because this
        /// controller has no parameterless constructor for the default activator to use.
        /// </summary>
        public SyncController(ISyncService SyncService)
        {
            _SyncService = SyncService;
        }

        /// <summary>
        /// Sync Masters
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Masters")]
        [ResponseType(typeof(Response))]
        public Response Masters(M_SyncRequest req)
        {
            // Pulls a full delta of master data. Text starts as an empty string so that failure
            // paths, which set only Type, still return a defined Text. On success Text is replaced
            // by the JSON payload.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // A missing or unbindable body gives a null req, which falls into the InvalidInput
                // branch instead of throwing. Each of the three ids must be strictly positive, so
                // 0 and negative ids are rejected the same way.
                if (req != null &&
                    req.UserId > 0 &&
                    req.CompanyId > 0 &&
                    req.DealerId > 0)
                {
                    // LastSyncTime is optional. When present it must parse in the FullDateIndia
                    // format, or the request is rejected without calling the service.
                    if (string.IsNullOrEmpty(req.LastSyncTime) ||
                        Common.Common.IsValidDate(req.LastSyncTime, Common.Common.FullDateIndia))
                    {
                        // An empty value is replaced by MinDate. The conversion below treats
                        // MinDate as a FullDateIndia string, so that constant has to be written in
                        // that format.
                        if (string.IsNullOrEmpty(req.LastSyncTime))
                        {
                            req.LastSyncTime = Common.Common.MinDate;
                        }

                        // Rewrites LastSyncTime in place. The service therefore sees the
                        // database-format string, not what the client sent, and the bound request
                        // object is changed for the rest of this call.
                        req.LastSyncTime = Common.Common.FormatDate(req.LastSyncTime,
                            Common.Common.FullDateIndia, Common.Common.FullDateDB);

                        // Only a null return counts as no data here. An object with empty
                        // collections is still serialized and reported as success.
                        M_MasterResponse Response = _SyncService.SyncMasters(req);

                        //If Record Found, Converting to Json and Sending Response
                        if (Response != null)
                        {
                            objResponse.Type = Common.Common.SuccessResponse;

                            // The default JavaScriptSerializer limit is 2,097,152 characters, and
                            // a larger payload would throw InvalidOperationException and end in
                            // the catch block. Raising the limit to int.MaxValue lets large master
                            // sets through.
                            JavaScriptSerializer js = new JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;

                            // The payload travels as a JSON string inside Text. Clients must parse
                            // the envelope and then parse Text a second time to get the data.
                            objResponse.Text = js.Serialize(Response);
                        }
                        else
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else
                    {
                        // Reached when LastSyncTime is non-empty but does not parse as
                        // FullDateIndia. The caller gets the same InvalidInput message as for bad
                        // ids below.
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                            ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    // Reached when req is null or any of UserId, CompanyId or DealerId is 0 or
                    // less.
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends here, including one from date conversion or serialization.
                // The client only sees ResponseCode.Error with the generic ErrorOccured message;
                // the details go to the log alone.
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in Masters", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Sync Transactions
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Transactions")]
        [ResponseType(typeof(Response))]
        public Response Transactions(M_SyncRequest req)
        {
            // Same flow as Masters: validate ids, convert LastSyncTime, call the service,
            // serialize into Text. The difference is that the result is stamped with the server
            // time before it is serialized.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // The same id rule as Masters. All three ids must be positive, and a null body is
                // rejected as InvalidInput.
                if (req != null &&
                    req.UserId > 0 &&
                    req.CompanyId > 0 &&
                    req.DealerId > 0)
                {
                    if (string.IsNullOrEmpty(req.LastSyncTime) ||
                        Common.Common.IsValidDate(req.LastSyncTime, Common.Common.FullDateIndia))
                    {
                        if (string.IsNullOrEmpty(req.LastSyncTime))
                        {
                            // A missing LastSyncTime becomes MinDate, which has to be in
                            // FullDateIndia format for the conversion on the next statement.
                            req.LastSyncTime = Common.Common.MinDate;
                        }

                        req.LastSyncTime = Common.Common.FormatDate(req.LastSyncTime,
                            Common.Common.FullDateIndia, Common.Common.FullDateDB);

                        // The service receives LastSyncTime already in FullDateDB format. A null
                        // result is the only case reported as NoData.
                        M_TransactionResponse Response = _SyncService.SyncTransactions(req);

                        //If Record Found, Converting to Json and Sending Response
                        if (Response != null)
                        {
                            // Stamps the response with server local time (DateTime.Now, not UTC)
                            // in FullDateIndia format. The invariant culture keeps the digits and
                            // separators the same whatever the server's regional settings are. The
                            // stamp is taken after the service call, so it marks when the reply
                            // was built.
                            Response.Date = DateTime.Now.ToString(Common.Common.FullDateIndia, CultureInfo.InvariantCulture);
                            objResponse.Type = Common.Common.SuccessResponse;

                            JavaScriptSerializer js = new JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;

                            objResponse.Text = js.Serialize(Response);
                        }
                        else
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                           ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // The log text identifies the endpoint. The exception itself is logged with its
                // stack trace.
                log.Error("Error in Transactions", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Global Search
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Search")]
        [ResponseType(typeof(Response))]
        public Response Search(M_Search_Request req)
        {
            // Global search. It takes no sync time and hands the whole request to the service
            // after checking the ids and the search text.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // Search must be neither null nor an empty string. A whitespace-only string such
                // as a single space passes this check and reaches the service unchanged.
                if (req != null &&
                    req.UserId > 0 &&
                    req.CompanyId > 0 &&
                    req.DealerId > 0 &&
                    req.Search != null && req.Search != "")
                {
                    //Getting Response
                    M_TransactionResponse Response = _SyncService.Search(req);

                    //If Record Found, Converting to Json and Sending Response
                    if (Response != null)
                    {
                        // The same local-time stamp in FullDateIndia format as the Transactions
                        // endpoint, set only when the service returned a result.
                        Response.Date = DateTime.Now.ToString(Common.Common.FullDateIndia, CultureInfo.InvariantCulture);
                        objResponse.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;

                        objResponse.Text = js.Serialize(Response);
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                            ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in Search", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Get Saleman Enquiries
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetSalesManEnquiries")]
        [ResponseType(typeof(Response))]
        public Response GetSalesManEnquiries(M_GetFollowupsRequest req)
        {
            // Lists enquiries for a salesperson within an optional date window and returns them as
            // JSON in Text.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // Only CompanyId and UserId are required here. DealerId is not checked, unlike the
                // sync endpoints.
                if (req != null &&
                    req.CompanyId > 0 &&
                    req.UserId > 0)
                {
                    // Each bound is optional on its own, and a supplied bound must parse in
                    // FullDateDB format, not the FullDateIndia format the sync endpoints accept.
                    // For example, a valid Fromdate with a blank ToDate passes. A ToDate in
                    // FullDateIndia format fails unless the two formats happen to coincide.
                    if ((string.IsNullOrWhiteSpace(req.Fromdate) || Common.Common.IsValidDate(req.Fromdate, Common.Common.FullDateDB))
                        && (string.IsNullOrWhiteSpace(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                    {
                        // Blank or whitespace-only dates become null so the service receives null
                        // rather than an empty string. Unlike LastSyncTime, no default date is
                        // substituted.
                        if (string.IsNullOrWhiteSpace(req.Fromdate))
                            req.Fromdate = null;

                        if (string.IsNullOrWhiteSpace(req.ToDate))
                            req.ToDate = null;

                        // The service returns a list. Both a null list and an empty list are
                        // reported as NoData below.
                        List<M_Prospect> Response = _SyncService.GetSalesManEnquiries(req);

                        //If Record Found, Converting to Json and Sending Response
                        if (Response != null && Response.Any())
                        {
                            objResponse.Type = Common.Common.SuccessResponse;

                            JavaScriptSerializer js = new JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;

                            objResponse.Text = js.Serialize(Response);
                        }
                        else
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                            ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in Zalbevan.CDMS.WebAPI.Controllers.GetSalesManEnquiries", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Update Online Status of User
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("UserActiveUpdate")]
        [ResponseType(typeof(Response))]
        public Response UserActiveUpdate(M_BaseData req)
        {
            // Marks the user as active. The service's integer result is the only signal of the
            // outcome, and no payload is returned.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // All three ids must be positive before the service is called.
                if (req != null &&
                    req.CompanyId > 0 &&
                    req.DealerId > 0 &&
                    req.UserId > 0)
                {
                    // The service answers with a status number. Any positive value means success;
                    // -99 and -1 have dedicated messages, and every other value, 0 included, gets
                    // a generic failure.
                    int Response = _SyncService.UserActiveUpdate(req);

                    if (Response > 0)
                    {
                        objResponse.Type = Common.Common.SuccessResponse;
                        objResponse.Text = "";
                    }
                    else
                    {
                        // -99 is reported as ResponseCode.Error, so it is distinguished from the
                        // Fail cases that follow.
                        if (Response == -99)
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (Response == -1)
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else
                        {
                            // The catch-all for results not matched above. For example, a result
                            // of 0 or -5 yields a Fail response with the literal text "Some issue
                            // occured".
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in UserActiveUpdate", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Update Notificationn Read Status
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("UpdateNotificationRead")]
        [ResponseType(typeof(Response))]
        public Response UpdateNotificationRead(M_UpdateNotificationRead_Request req)
        {
            // Marks a notification as read for a user. The request must name the notification
            // through a positive LogId.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                if (req != null &&
                    req.CompanyId > 0 &&
                    req.UserId > 0 &&
                    req.LogId > 0)
                {
                    // Same status convention as UserActiveUpdate, with one more code. A positive
                    // value is success, -99 is an error, -1 is an invalid user and -2 is an
                    // invalid notification.
                    int Response = _SyncService.UpdateNotificationRead(req);

                    if (Response > 0)
                    {
                        objResponse.Type = Common.Common.SuccessResponse;
                        objResponse.Text = "";
                    }
                    else
                    {
                        if (Response == -99)
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (Response == -1)
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (Response == -2)
                        {
                            // -2 refers to the notification identified by LogId rather than to the
                            // user, hence the separate message.
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, "Invalid Notification");
                        }
                        else
                        {
                            // Any other non-positive result, including 0, falls through to this
                            // generic text.
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in UpdateNotificationRead", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Send SMS For Forgot Password
        /// </summary>
        /// <param name="code"></param>
        /// <param name="sms"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("SendSMS")]
        [ResponseType(typeof(Response))]
        public Response SendSMS(long code, string sms)
        {
            // code and sms are simple types, so Web API binds them from the query string by
            // default rather than from the POST body.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // sms must hold 1 to 499 characters. A 500-character message fails the strict
                // less-than test and is rejected as InvalidInput before the service is called.
                if (code > 0 && sms != null && sms != "" && sms.Length < 500)
                {
                    // Success is reported whenever this call returns without throwing. Nothing it
                    // returns is inspected.
                    _SyncService.SendSMS(code, sms);

                    objResponse.Type = Common.Common.SuccessResponse;
                    objResponse.Text = "";
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendSMS", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Reset Password
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("ResetPwd")]
        [ResponseType(typeof(Response))]
        public Response ResetPwd(long code)
        {
            // Like SendSMS, code is a simple type bound from the query string.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // Only a positive code reaches the service. Zero or a negative code gets
                // InvalidInput.
                if (code > 0)
                {
                    // As with SendSMS, the outcome is judged only by whether the call throws.
                    _SyncService.ResetPwd(code);

                    objResponse.Type = Common.Common.SuccessResponse;
                    objResponse.Text = "";
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in ResetPwd", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Get Product Fab Details
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("ProductFab")]
        [ResponseType(typeof(Response))]
        public Response ProductFab(M_ProductFab_Request req)
        {
            // Returns product brochure or video data depending on FabType, as JSON in Text.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // FabType must be present here, and its value is checked next. BranchId is
                // required in addition to the usual three ids.
                if (req != null &&
                    req.UserId > 0 &&
                    req.BranchId > 0 &&
                    req.DealerId > 0 &&
                    req.CompanyId > 0 &&
                    (!string.IsNullOrEmpty(req.FabType)))
                {
                    // The comparison is case-insensitive, so "b", "B", "v" and "V" are accepted.
                    // Any other value, such as "X" or "BV", is rejected as InvalidInput before the
                    // service is called.
                    if (req.FabType.ToUpper() == "B" || req.FabType.ToUpper() == "V")
                    {
                        // FailureCode is passed by ref and set by the service. A positive value
                        // means success; -99, -1 and -2 select specific messages below.
                        int FailureCode = 0;
                        M_ProductFab_Response Response = _SyncService.ProductFab(req, ref FailureCode);

                        // A positive code alone is not enough. The response must also contain at
                        // least one model, otherwise the request is reported as having nothing
                        // found.
                        if (FailureCode > 0 && Response != null && Response.Models != null && Response.Models.Any())
                        {
                            objResponse.Type = Common.Common.SuccessResponse;

                            JavaScriptSerializer js = new JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;

                            objResponse.Text = js.Serialize(Response);
                        }
                        else
                        {
                            // The branches below run in order, so a positive code with an empty
                            // Models list reaches the last else.
                            if (FailureCode == -99)
                            {
                                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                            }
                            else if (FailureCode == -1)
                            {
                                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                    ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                            }
                            else if (FailureCode == -2)
                            {
                                // -2 is the service's own rejection of the fab type, even though
                                // this method has already limited it to B or V.
                                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                    ResponseCode.Fail, "Invalid Fab Type");
                            }
                            else
                            {
                                // The message follows FabType. "B" gives "No Brochures Found", and
                                // the only other accepted value, "V", gives "No Videos Found". For
                                // example, FabType "v" with code 1 and no models returns "No
                                // Videos Found".
                                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                    ResponseCode.Fail, (req.FabType.ToUpper() == "B" ? "No Brochures Found" : "No Videos Found"));
                            }
                        }
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                            ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in ProductFab", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Send Test Mail
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("SendTestMail")]
        [ResponseType(typeof(Response))]
        public Response SendTestMail(M_TestMailRequest req)
        {
            // Sends an HTML mail using the recipients, subject and body from the request, gated by
            // a configured id.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // The request is accepted only if all four ids equal this configured value and
                // that value is positive. For example, with TestMailId set to 7, UserId, BranchId,
                // CompanyId and DealerId must all be 7. A value of 0 or less rejects every
                // request.
                int testMailId = Common.Common.TestMailId;
                if (req != null &&
                    testMailId > 0 &&
                    req.UserId == testMailId &&
                    req.BranchId == testMailId &&
                    req.CompanyId == testMailId &&
                    req.DealerId == testMailId &&
                    (!string.IsNullOrEmpty(req.EmailId)) &&
                    (!string.IsNullOrEmpty(req.Subject)) &&
                    (!string.IsNullOrEmpty(req.Body)))
                {
                    string _EmailSubject = Common.Common.SaleOrderSubject;
                    string _EmailBody = Common.Common.SaleOrderBody;

                    ArrayList ToReceiverList = new ArrayList();
                    foreach (string Address in req.EmailId.Split(','))
                    {
                        ToReceiverList.Add(Address);
                    }
                    // ArrayList.ToArray with typeof(string) gives a string[], the array type
                    // passed to SendHtmlMail.
                    string[] ToReceiverAddresses = (string[])ToReceiverList.ToArray(typeof(string));

                    ArrayList CCReceiverList = new ArrayList();
                    // CC stays null when CCList is empty, and that null is what SendHtmlMail
                    // receives.
                    string[] CCReceiverAddresses = null;
                    // A non-empty CCList is split on commas the same way as the To list, with no
                    // trimming.
                    if (!string.IsNullOrEmpty(req.CCList))
                    {
                        foreach (string Address in req.CCList.Split(','))
                        {
                            CCReceiverList.Add(Address);
                        }
                        CCReceiverAddresses = (string[])CCReceiverList.ToArray(typeof(string));
                    }

                    // The outcome depends only on the boolean returned by SendHtmlMail. False
                    // becomes an Error response with the generic message.
                    if (Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, ToReceiverAddresses,
                        CCReceiverAddresses, req.Subject, req.Body, null, 0))
                    {
                        objResponse.Type = Common.Common.SuccessResponse;
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                           ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }

                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other endpoints, this one puts the exception's own message into the
                // response Type, so the client sees the failure text.
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, ex.Message);
                log.Error("Error in SendTestMail", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Get Dealer and Store Locations
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetLocations")]
        [ResponseType(typeof(Response))]
        public Response GetLocations(M_Get_Location_Request req)
        {
            // Returns locations of the kind named by Type, as JSON in Text.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // Type must be non-empty, but its value is not checked here. An unknown value is
                // left to the service, which can reject it with -2.
                if (req != null &&
                    req.UserId > 0 &&
                    req.BranchId > 0 &&
                    req.DealerId > 0 &&
                    req.CompanyId > 0 &&
                    (!string.IsNullOrEmpty(req.Type)))
                {
                    // Set by reference inside the service, with the same code convention as
                    // ProductFab.
                    int FailureCode = 0;
                    List<M_Location> Response = _SyncService.GetLocations(req, ref FailureCode);

                    // Unlike ProductFab, an empty but non-null list still counts as success and is
                    // serialized as an empty JSON array.
                    if (FailureCode > 0 && Response != null)
                    {
                        objResponse.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;

                        objResponse.Text = js.Serialize(Response);
                    }
                    else
                    {
                        if (FailureCode == -99)
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (FailureCode == -1)
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (FailureCode == -2)
                        {
                            // -2 is reported with the shared InvalidInput message rather than a
                            // custom text.
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }
                        else
                        {
                            // Any other non-positive code, including 0, gets "No record Found".
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, "No record Found");
                        }
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetLocations", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Sync Masters New
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Masters_New")]
        [ResponseType(typeof(Response))]
        public Response Masters_New(M_SyncRequest_New req)
        {
            // Same flow as Masters, but it uses the M_SyncRequest_New request type and
            // SyncMastersNew. The same LastSyncTime rules apply: optional, in FullDateIndia
            // format, converted to FullDateDB.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                if (req != null &&
                    req.UserId > 0 &&
                    req.CompanyId > 0 &&
                    req.DealerId > 0)
                {
                    if (string.IsNullOrEmpty(req.LastSyncTime) ||
                        Common.Common.IsValidDate(req.LastSyncTime, Common.Common.FullDateIndia))
                    {
                        if (string.IsNullOrEmpty(req.LastSyncTime))
                        {
                            // MinDate stands in for a missing time and must be in FullDateIndia
                            // format, because FormatDate converts it from that format.
                            req.LastSyncTime = Common.Common.MinDate;
                        }

                        req.LastSyncTime = Common.Common.FormatDate(req.LastSyncTime,
                            Common.Common.FullDateIndia, Common.Common.FullDateDB);

                        // Only a null return is reported as NoData.
                        M_MasterResponse Response = _SyncService.SyncMastersNew(req);

                        //If Record Found, Converting to Json and Sending Response
                        if (Response != null)
                        {
                            objResponse.Type = Common.Common.SuccessResponse;

                            JavaScriptSerializer js = new JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;

                            objResponse.Text = js.Serialize(Response);
                        }
                        else
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                            ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in Masters", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Sync Transactions New
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("TransactionsFM")]
        [ResponseType(typeof(Response))]
        public Response TransactionsFM(M_SyncRequest req)
        {
            // Same validation and date conversion as Transactions, but it calls
            // SyncTransactionsFM. The result gets the same server-time stamp.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                if (req != null &&
                    req.UserId > 0 &&
                    req.CompanyId > 0 &&
                    req.DealerId > 0)
                {
                    if (string.IsNullOrEmpty(req.LastSyncTime) ||
                        Common.Common.IsValidDate(req.LastSyncTime, Common.Common.FullDateIndia))
                    {
                        if (string.IsNullOrEmpty(req.LastSyncTime))
                        {
                            req.LastSyncTime = Common.Common.MinDate;
                        }

                        req.LastSyncTime = Common.Common.FormatDate(req.LastSyncTime,
                            Common.Common.FullDateIndia, Common.Common.FullDateDB);

                        // The service receives the converted FullDateDB string in
                        // req.LastSyncTime.
                        M_TransactionResponse Response = _SyncService.SyncTransactionsFM(req);

                        //If Record Found, Converting to Json and Sending Response
                        if (Response != null)
                        {
                            // Local server time in FullDateIndia format with invariant culture,
                            // set just before serialization.
                            Response.Date = DateTime.Now.ToString(Common.Common.FullDateIndia, CultureInfo.InvariantCulture);
                            objResponse.Type = Common.Common.SuccessResponse;

                            JavaScriptSerializer js = new JavaScriptSerializer();
                            js.MaxJsonLength = int.MaxValue;

                            objResponse.Text = js.Serialize(Response);
                        }
                        else
                        {
                            objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                                ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                           ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in Transactions FM", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Returns leads filtered by the request's criteria. The result object goes in Data, and
        /// Web API's formatter serializes it, so Data holds a nested object rather than a JSON
        /// string. No sync time is converted; the request goes to the service as bound.
        /// </summary>
        [HttpPost]
        [Route("MyLeads")]
        [ResponseType(typeof(ResponseWithData))]
        public ResponseWithData MyLeads(M_SyncRequestFilters req)
        {
            ResponseWithData objResponse = new ResponseWithData();

            try
            {
                if (req != null &&
                    req.UserId > 0 &&
                    req.CompanyId > 0 &&
                    req.DealerId > 0)
                {
                    // Only a null result is treated as NoData.
                    M_LeadResponse Response = _SyncService.FilterSyncTransactions(req);

                    //If Record Found, Converting to Json and Sending Response
                    if (Response != null)
                    {
                        // Stamped with local server time in FullDateIndia format, like the
                        // transaction endpoints.
                        Response.Date = DateTime.Now.ToString(Common.Common.FullDateIndia, CultureInfo.InvariantCulture);
                        objResponse.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;

                        // The object itself is assigned, so its serialization follows Web API's
                        // configured JSON formatter rather than JavaScriptSerializer.
                        objResponse.Data = Response;
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                            ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in Transactions", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Builds an Excel file of the user's leads on the server and returns a link to it. The
        /// flow is: fetch the leads from the service, copy them into a DataTable, and pass that
        /// table to Export_DMR_Exl.
        /// </summary>
        [HttpPost]
        [Route("MyLeadsExcelDownload")]
        [ResponseType(typeof(ResponseWithData))]
        public ResponseWithData MyLeadsExcelDownload(M_SyncExcelRequest req)
        {
            // Marks the start of an export in the log. Export_DMR_Exl logs the target paths as it
            // goes.
            log.Info("MyLeadsExcelDownload Start");
            ResponseWithData objResponse = new ResponseWithData();

            try
            {
                if (req != null &&
                    req.UserId > 0 &&
                    req.CompanyId > 0 &&
                    req.DealerId > 0)
                {
                    // Exporting needs a positive IsExportExcel. Zero or a negative value is
                    // reported as NoData, not InvalidInput.
                    if (req != null && req.IsExportExcel > 0)
                    {
                        // The name uses local time as day_month_year_hour_minute followed by AM or
                        // PM, with a 24-hour hour. For example, hour 14 and minute 07 give a name
                        // ending "_14_07_PM.xlsx". Two exports in the same minute share a name,
                        // and the later one overwrites the earlier file.
                        string fileName = "AllLeads_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_tt") + ".xlsx";

                        M_LeadExcelResponse Response = new M_LeadExcelResponse();
                        // The freshly created object is replaced by the service result. If the
                        // service returns null, or Prospects is null, the loop below throws and
                        // the catch reports ErrorOccured.
                        Response = _SyncService.ExcelSyncTransactions(req);

                        #region ExcelDownload

                        var datatable = new DataTable();
                        // The ten string columns, A to J, must stay in the same order as the
                        // values in Rows.Add below. Export_DMR_Exl styles exactly columns A to J
                        // and looks up "Expected Delivery Date" by name.
                        datatable.Columns.AddRange(new DataColumn[] {
                            new DataColumn("Customer Name", typeof(string)),
                            new DataColumn("Address", typeof(string)),
                            new DataColumn("Customer Mobile No", typeof(string)),
                            new DataColumn("Model Name", typeof(string)),
                            new DataColumn("Lead Generated By", typeof(string)),
                            new DataColumn("Role Name", typeof(string)),
                            new DataColumn("Lead Generated Date", typeof(string)),
                            new DataColumn("Expected Delivery Date", typeof(string)),
                            new DataColumn("Lead Type", typeof(string)),
                            new DataColumn("Lead Source", typeof(string))
                        });

                        // Prospect objects are changed in place while the rows are built. Their
                        // Status letter codes are replaced with words before being written out.
                        foreach (var item in Response.Prospects)
                        {
                            // The one-letter codes W, H and C become Warm, Hot and Cold. Any other
                            // value, including null, is written unchanged.
                            if (item.Status == "W")
                            {
                                item.Status = "Warm";
                            }
                            if (item.Status == "H")
                            {
                                item.Status = "Hot";
                            }
                            if (item.Status == "C")
                            {
                                item.Status = "Cold";
                            }

                            // Values go in by position. Status, already expanded, fills "Lead
                            // Type", and LeadTypeName fills "Lead Source".
                            datatable.Rows.Add(item.CustomerName, item.Address, item.Mobile, item.ModelName,
                                item.AssignedByUser, item.RoleName, item.ProspectDate, item.ExpDeliveryDate,
                                item.Status, item.LeadTypeName);
                        }

                        // Writes the workbook to disk, disposes datatable, and returns the public
                        // URL stored in ExcelPath.
                        Response.ExcelPath = Export_DMR_Exl(datatable, fileName);

                        #endregion

                        //Response returned successfully with data
                        objResponse.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;

                        // The URL is serialized to JSON before being placed in Data, so Data holds
                        // a quoted string. For example, a URL u arrives as the JSON string "u"
                        // with its quotes inside Data.
                        objResponse.Data = js.Serialize(Response.ExcelPath);
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                            ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in Transactions", ex);
            }

            return objResponse;
        }

        /// <summary>
        /// Styles the given table as an "All Leads" worksheet, saves it under fileName in a server
        /// folder, and returns the URL that Common.Common.GetMyLeadExcelUrl builds for that name.
        /// It must run inside an ASP.NET request, because it uses HttpContext.Current.
        /// </summary>
        public string Export_DMR_Exl(DataTable objDataTable, string fileName)
        {
            string strReportDate = string.Empty;
            string strpath = string.Empty;
            // The save folder is an app-relative virtual path built from a configured setting. The
            // file path is made by plain concatenation below, so the setting needs a trailing
            // separator for the file to land inside that folder.
            string APIFileDownloadPath = "~/" + Common.Common.OEMComplaintExcelPath;  // for API

            // ToString on a missing AppSettings key throws NullReferenceException, which ends the
            // export and is reported by the caller as ErrorOccured.
            string Path = System.Web.Configuration.WebConfigurationManager.AppSettings["OEMComplaintReportPath"].ToString() + fileName;

            HttpResponseMessage result = new HttpResponseMessage();

            // MapPath turns the virtual folder into a physical directory on the server. A null
            // HttpContext.Current, as outside a request, would throw here.
            String path = HttpContext.Current.Server.MapPath(APIFileDownloadPath);

            log.Info("Export_DMR_Exl: path" + path);

            // Plain concatenation with no separator added. For example, a mapped folder ending in
            // "\Excel\" plus the file name gives "\Excel\AllLeads_....xlsx".
            string FilePath = path + fileName;

            // The using block disposes the table passed in by the caller, so the caller must not
            // use it after this method returns.
            using (DataTable dt = objDataTable)
            {
                using (XLWorkbook wb = new XLWorkbook())
                {
                    // ClosedXML writes the table with its header row in row 1 and the data from
                    // row 2.
                    var ws = wb.Worksheets.Add(dt, "All Leads");
                    // Inserting one row above shifts the headers to row 2 and the data to row 3,
                    // freeing row 1 for a title. As a result, the table occupies rows 2 to
                    // Rows.Count + 2.
                    ws.Row(1).InsertRowsAbove(1);
                    ws.Range("A1").Value = "All Leads";
                    ws.Range("A1").Style.Font.FontSize = 18;
                    ws.Range("A1").Style.Font.Bold = true;
                    ws.Range("A1").Style.Font.FontColor = XLColor.White;
                    // The title band is fixed at columns A to J, which matches the ten columns the
                    // caller defines.
                    ws.Range("A1:J1").Style.Fill.BackgroundColor = XLColor.FromArgb(0, 176, 80);
                    ws.Range("A1").Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                    // This later assignment is the one in effect, so the title is centred across
                    // the merged band.
                    ws.Range("A1").Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    // Merges A1 to J1 into a single title cell.
                    ws.Range("A1:J1").Row(1).Merge();
                    // Each of the ten data columns is sized to its longest value, the title row
                    // included.
                    ws.Column("A").AdjustToContents();
                    ws.Column("B").AdjustToContents();
                    ws.Column("C").AdjustToContents();
                    ws.Column("D").AdjustToContents();
                    ws.Column("E").AdjustToContents();
                    ws.Column("F").AdjustToContents();
                    ws.Column("G").AdjustToContents();
                    ws.Column("H").AdjustToContents();
                    ws.Column("I").AdjustToContents();
                    ws.Column("J").AdjustToContents();
                    // IndexOf is zero-based and worksheet columns are one-based, hence the plus
                    // one. With the caller's layout the column sits at index 7, so column 8 (H)
                    // gets a fixed width of 18.
                    ws.Column(dt.Columns.IndexOf("Expected Delivery Date") + 1).Width = 18;
                    // Covers the title row, the header row and every data row. For example, 5
                    // leads and 10 columns give A1 to J7 (5 + 2 = 7 rows), and all of it gets thin
                    // borders on each side.
                    var rng = ws.Range(1, 1, dt.Rows.Count + 2, dt.Columns.Count);
                    rng.Style.Border.BottomBorder = XLBorderStyleValues.Thin;
                    rng.Style.Border.TopBorder = XLBorderStyleValues.Thin;
                    rng.Style.Border.LeftBorder = XLBorderStyleValues.Thin;
                    rng.Style.Border.RightBorder = XLBorderStyleValues.Thin;

                    // Clear discards anything already buffered on the ASP.NET response. The
                    // following lines mark the response as an xlsx attachment named after
                    // fileName.
                    HttpContext.Current.Response.Clear();
                    HttpContext.Current.Response.Buffer = true;
                    HttpContext.Current.Response.Charset = "";
                    HttpContext.Current.Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=" + fileName);


                    using (System.IO.MemoryStream myMemoryStream = new System.IO.MemoryStream())
                    {
                        // Either branch saves the workbook to FilePath. SaveAs replaces any file
                        // of the same name, such as one from an export earlier in the same minute.
                        if (!System.IO.File.Exists(FilePath))
                        {


                            wb.SaveAs(FilePath);
                        }
                        else
                        {
                            wb.SaveAs(FilePath);
                        }
                        log.Info("Export_DMR_Exl: FilePath" + FilePath);

                        // The saved file is reopened read-only to fill result's content headers,
                        // with ContentLength taken from the file's size on disk. The stream is
                        // closed before leaving the block.
                        System.IO.FileStream fullPath = System.IO.File.Open(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        result.Content = new StreamContent(fullPath);
                        result.Content.Headers.ContentDisposition =
                            new System.Net.Http.Headers.ContentDispositionHeaderValue("attachment");
                        result.Content.Headers.ContentDisposition.FileName = fileName;
                        result.Content.Headers.ContentType =
                            new System.Net.Http.Headers.MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                        result.Content.Headers.ContentLength = fullPath.Length;
                        fullPath.Close();
                    }
                }
            }
            // The returned URL is built from fileName alone, so GetMyLeadExcelUrl has to point at
            // the same folder the file was written to.
            return Common.Common.GetMyLeadExcelUrl(fileName);
        }

        /// <summary>
        /// Sync Masters / Product Details
        /// </summary>
        /// <param name="modelId"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Masters_ProductDetils")]
        [ResponseType(typeof(ResponseWithData))]
        public ResponseWithData Masters_ProductDetils(int? modelId = null)
        {
            // Returns product details in Data as an object. The optional modelId is bound from the
            // query string, and no ids are checked.
            ResponseWithData objResponse = new ResponseWithData();

            try
            {
                int id = 0;
                // A missing modelId becomes 0 before the service call. Any supplied value,
                // including a negative one, is passed through unchanged.
                if (modelId != null) { id = (int)modelId; }

                // Only a null result is treated as NoData. A non-null result goes into Data as an
                // object, not as a JSON string.
                M_ProductDetails Response = _SyncService.SyncMastersProductDetails(id);

                //If Record Found, Converting to Json and Sending Response
                if (Response != null)
                {
                    objResponse.Type = Common.Common.SuccessResponse;

                    JavaScriptSerializer js = new JavaScriptSerializer();
                    js.MaxJsonLength = int.MaxValue;

                    objResponse.Data = Response;
                }
                else
                {
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }

            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in Masters", ex);
            }

            return objResponse;
        }


        [HttpPost]
        [Route("GetModelVariants")]
        [ResponseType(typeof(Response))]
        public Response GetModelVariants(M_Model req)
        {
            // Lists the variants of a model for the dealer found in the application cache,
            // returning only their ids and names.
            Response objResponse = new Response();
            objResponse.Text = "";

            try
            {
                // Only the model id is checked. MaterialId goes to the service without validation.
                if (req != null && req.Id > 0)
                {
                    // Get dealer_id from cache
                    object dealerIdObj = HttpContext.Current.Cache["dealer_id"];
                    int dealerId;

                    // The dealer id comes from the application-wide ASP.NET cache entry
                    // "dealer_id", not from the request, so every caller shares whatever value is
                    // stored there. A missing entry or non-numeric text fails early. For example,
                    // a cached "12" gives 12, while "abc" returns this failure without calling the
                    // service.
                    if (dealerIdObj == null || !int.TryParse(dealerIdObj.ToString(), out dealerId))
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                            ResponseCode.Fail, "Dealer ID not found in cache.");
                        return objResponse;
                    }


                    // The dealer id from the cache, the model id and the material id are passed to
                    // the service in that order.
                    List<M_Model> Response = _SyncService.GetModelVariants(dealerId, req.Id, req.MaterialId);

                    if (Response != null && Response.Count > 0)
                    {
                        objResponse.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;
                        // Each variant is cut down to Id and Name and wrapped in an object under
                        // "variants". The result is {"variants":[{"Id":...,"Name":...}]},
                        // serialized into Text.
                        objResponse.Text = js.Serialize(new { variants = Response.Select(x => new { Id = x.Id, Name = x.Name }).ToList() });
                    }
                    else
                    {
                        objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                            ResponseCode.Fail, "No variants found.");
                    }
                }
                else
                {
                    // This path uses a literal "Invalid input." message rather than the shared
                    // ResponseMessage.InvalidInput constant.
                    objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                        ResponseCode.Fail, "Invalid input.");
                }
            }
            catch (Exception ex)
            {
                objResponse.Type = string.Format(Common.Common.FailResponseFormat,
                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetModelVariants", ex);
            }
            return objResponse;
        }

        /// <summary>
        /// Passes the request straight to the service with no validation and no envelope. Being
        /// void, the action replies with no content on success. Because nothing is caught here, a
        /// service exception goes to the Web API pipeline and produces an error response.
        /// </summary>
        [HttpPost]
        [Route("UpdateLeadScore")]
        public void UpdateScore(M_LeadScore req)
        {
            // A null req is passed through as is. What happens then depends entirely on the
            // service.
            _SyncService.UpdateScore(req);
        }
    }
}
