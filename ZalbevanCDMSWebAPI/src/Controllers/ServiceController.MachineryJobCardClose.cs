/*
 * Serves machinery service endpoints that accept POSTed request models and return a Response. The
 * endpoints email a job card invoice, list warranty claims, list models, save job card closure,
 * add a customer and return a job card PDF link. Each endpoint checks its input first. It then
 * calls either _ServiceManagementService or a URL helper in this partial class, and turns the
 * integer or string code it gets back into a Response. The Type field holds either SuccessResponse
 * or a FailResponseFormat string with a Fail or Error code. The Text field holds serialized JSON,
 * a value, or "". Every exception is caught and passed to the shared log, so callers always
 * receive a Response and never an HTTP fault.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Service.Contracts.Service;
using System.Web;
using Zalbevan.CDMS.WebAPI.Models;
using System.Data.OleDb;
using log4net;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Report;
using ClosedXML.Excel;
using System.Web.Routing;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Finds the invoice PDF and the dealer address through GetInvoicePDFUrlMachinery, then
        /// mails the PDF as an attachment on a background thread.
        /// </summary>
        [HttpPost, ResponseType(typeof(Response))]
        [Route("SendJobcardInvoiceEmailMachinery")]
        public Response SendJobcardInvoiceEmailMachinery(M_JobcardInvoicePDF_Request req)
        {
            Response rsp = new Response();
            // Text starts as "" so that every failure path returns an empty string and not null.
            rsp.Text = "";
            try
            {
                // All six ids must be positive. A null request, or any id at zero or below, goes
                // to the InvalidInput branch.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.JobcardId > 0 && req.InvoiceId > 0)
                {
                    string responseCode = string.Empty, url = string.Empty, email = string.Empty;
                    // The helper fills responseCode, email and url by ref. Mail is sent only when
                    // responseCode comes back empty and both url and email are set.
                    GetInvoicePDFUrlMachinery(req, ref responseCode, ref email, ref url);
                    if (string.IsNullOrEmpty(responseCode) && !string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(email))
                    {
                        string sub = Common.Common.JobcardInvoiceSubject;

                        string body = Common.Common.JobcardInvoiceBody;

                        // The single address from the lookup is wrapped in a string array, because
                        // SendHtmlMail takes a list of recipients.
                        ArrayList arrmailto = new ArrayList();
                        string[] MailTo = null;
                        arrmailto.Add(email);
                        MailTo = (string[])arrmailto.ToArray(typeof(string));

                        // The url from the helper is treated as a file name under the dealer's
                        // save folder. string.Format puts CompanyId and DealerId into the
                        // JobcardInvoiceSavePath slots {0} and {1}, and MapPath turns the result
                        // into a physical path that can be attached.
                        url = HttpContext.Current.Server.MapPath(string.Format(Common.Common.JobcardInvoiceSavePath, req.CompanyId, req.DealerId) + url);

                        ArrayList arrattach = new ArrayList();
                        string[] Attch = null;
                        arrattach.Add(url);
                        Attch = (string[])arrattach.ToArray(typeof(string));

                        // The lambda captures MailTo, sub, body and Attch, and the send runs after
                        // this method may already have returned. Success is set as soon as the
                        // thread starts. Any exception thrown during sending is therefore outside
                        // this try block and never changes the Response.
                        Thread thread = new System.Threading.Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, MailTo, null,
                           sub, body, Attch, 0);
                        });
                        thread.Start();

                        rsp.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(responseCode))
                    {
                        // The helper's code is already a complete Type string, so it is passed
                        // through unchanged.
                        rsp.Type = responseCode;
                    }
                    else if (string.IsNullOrEmpty(url))
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Jobcard Invoice PDF not found");
                    }
                    else
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup, the path mapping or the thread start end up here and
                // are reported with ResponseCode.Error.
                rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendJobcardInvoiceEmailMachinery", ex);
            }
            return rsp;
        }

        /// <summary>
        /// Returns the warranty claim history for a user, branch, dealer and company. An optional
        /// SearchBy/Search pair filters the results.
        /// </summary>
        [HttpPost, ResponseType(typeof(Response))]
        [Route("WarrantyClaimHistoryMachinery")]
        public Response WarrantyClaimHistoryMachinery(M_Get_Warranty_Claim_History_Request req)
        {
            Response rsp = new Response();
            rsp.Text = "";
            try
            {
                // The four ids must be positive, and SearchBy and Search must be both empty or
                // both set. The inner "jd"/"wcd" clause only repeats the non-empty Search test, so
                // any non-empty pair passes. Example: SearchBy "jn" with Search "" fails, and
                // SearchBy "" with Search "x" also fails.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && ((string.IsNullOrEmpty(req.SearchBy) && string.IsNullOrEmpty(req.Search)) || (!string.IsNullOrEmpty(req.SearchBy) && !string.IsNullOrEmpty(req.Search) && ((req.SearchBy.ToLower() != "jd" && req.SearchBy.ToLower() != "wcd") || ((req.SearchBy.ToLower() == "jd" || req.SearchBy.ToLower() == "wcd") && !string.IsNullOrEmpty(req.Search))))))
                {
                    if (!string.IsNullOrEmpty(req.SearchBy))
                    {
                        // The comparison ignores case because of ToLower. For "jd" and "wcd",
                        // Search is converted from DD_MM_YYYY to FullDateDB before the service
                        // call.
                        if (req.SearchBy.ToLower() == "jd" || req.SearchBy.ToLower() == "wcd")
                        {
                            req.Search = Common.Common.FormatDate(req.Search, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }
                    }

                    int responseCode = 0;
                    // For "jn", Search is URL-decoded, so an encoded value such as "A%2F12"
                    // reaches the service as "A/12".
                    if (!string.IsNullOrEmpty(req.SearchBy) && req.SearchBy.ToLower() == "jn")
                    {
                        req.Search = HttpContext.Current.Server.UrlDecode(req.Search);
                    }
                    // The service reports its result through responseCode. A positive code with a
                    // non-empty list means success. Zero means no claims. -99, -1, -2 and -3 each
                    // have a fixed message. Any other value, including a positive code with an
                    // empty list, gives "Some issue occured".
                    List<M_Warranty_Claim_History> lstObj = _ServiceManagementService.WarrantyClaimHistoryMachinery(req, ref responseCode);
                    if (responseCode > 0 && lstObj != null && lstObj.Any())
                    {
                        rsp.Type = Common.Common.SuccessResponse;

                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        // JavaScriptSerializer throws when its output is longer than
                        // MaxJsonLength. Raising the limit to Int32.MaxValue stops a large list
                        // from falling into the catch block.
                        js.MaxJsonLength = Int32.MaxValue;
                        rsp.Text = js.Serialize(lstObj);
                    }
                    else if (responseCode == 0)
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "No Claims found.");
                    }
                    else if (responseCode == -99)
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (responseCode == -1)
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (responseCode == -2)
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Warranty Type");
                    }
                    else if (responseCode == -3)
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Search Criteria");
                    }
                    else
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in WarrantyClaimHistory", ex);
            }
            return rsp;
        }

        /// <summary>
        /// Returns the model list for a dealer and company. Only DealerId and CompanyId are
        /// checked, and the other fields of M_BaseData are passed through as they arrive.
        /// </summary>
        [HttpPost, ResponseType(typeof(Response))]
        [Route("GetModelMaster")]
        public Response GetModelMaster(M_BaseData req)
        {
            Response rsp = new Response();
            rsp.Text = "";
            try
            {
                if (req != null && req.DealerId > 0 && req.CompanyId > 0)
                {
                    List<M_Model> lstObj = _ServiceManagementService.GetModelMaster(req);
                    // A null or empty list is reported as "Some issue occured." and not as a
                    // no-data message.
                    if (lstObj != null && lstObj.Any())
                    {
                        rsp.Type = Common.Common.SuccessResponse;

                        System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        rsp.Text = js.Serialize(lstObj);
                    }
                    else
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured.");
                    }
                }
                else
                {
                    rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetModelMaster", ex);
            }
            return rsp;
        }

        /// <summary>
        /// Saves the closing stage of one or more machinery job cards in a single service call.
        /// Only the list being non-empty is checked here; its items are not inspected.
        /// </summary>
        [HttpPost, ResponseType(typeof(Response))]
        [Route("SaveJobcardCloseNewMachinery")]
        public Response SaveJobcardCloseNewMachinery(List<M_SaveJobcardStage2> req)
        {
            Response rsp = new Response();
            rsp.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    int responseCode = 0;
                    List<M_SaveServiceJobCardStage2Response> lstObj = _ServiceManagementService.SaveJobcardStage2_close_New_Machinery(req, ref responseCode);
                    if (responseCode > 0 && lstObj != null && lstObj.Any())
                    {
                        // Only the first result decides the outcome. If its Status is 1 or more,
                        // the whole list is serialized. Otherwise its Message becomes the failure
                        // text. Example: a first item with Status 0 fails the call even when later
                        // items have Status 1.
                        if (lstObj.FirstOrDefault().Status >= 1)
                        {
                            rsp.Type = Common.Common.SuccessResponse;

                            System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                            js.MaxJsonLength = Int32.MaxValue;
                            rsp.Text = js.Serialize(lstObj);
                        }
                        else
                        {
                            rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, lstObj.FirstOrDefault().Message);
                        }
                    }
                    else if (responseCode == -99)
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (responseCode == -1)
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveJobcardClose", ex);
            }
            return rsp;
        }


        /// <summary>
        /// Creates a machinery customer record. On success, Text holds the number the service
        /// returns.
        /// </summary>
        [HttpPost, ResponseType(typeof(Response))]
        [Route("NewMachineryCustomer")]
        public Response NewMachineryCustomer(M_New_Tractor_Customer_Request req)
        {
            Response rsp = new Response();
            rsp.Text = "";
            try
            {
                // Name, phone, chassis and engine numbers must be non-empty. The four location ids
                // and the user, branch, dealer and company ids must be positive. PurchaseDate must
                // parse as DD_MM_YYYY.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrEmpty(req.CustomerName) && !string.IsNullOrEmpty(req.PhoneNumber) && req.StateId > 0 && req.DistrictId > 0 && req.TehsilId > 0 && req.VillageId > 0 && !string.IsNullOrEmpty(req.ChasisNo) && !string.IsNullOrEmpty(req.EngineNo) && Common.Common.IsValidDate(req.PurchaseDate, Common.Common.DD_MM_YYYY))
                {
                    // Proceed may be null, empty, "S" or "U". The match is exact and
                    // case-sensitive, so "s" is rejected as InvalidInput.
                    if (string.IsNullOrEmpty(req.Proceed) || req.Proceed == "S" || req.Proceed == "U")
                    {
                        // The date is rewritten to FullDateDB only after IsValidDate has accepted
                        // it in DD_MM_YYYY form.
                        req.PurchaseDate = Common.Common.FormatDate(req.PurchaseDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        string message = "";
                        // The service returns its code directly and can fill message by ref. A
                        // positive code such as 1542 becomes Text "1542".
                        int responseCode = _ServiceManagementService.NewMachineryCustomer(req, ref message);
                        if (responseCode > 0)
                        {
                            rsp.Type = Common.Common.SuccessResponse;
                            rsp.Text = responseCode.ToString();
                        }
                        else if (responseCode == -99)
                        {
                            // Here -99 is reported with ResponseCode.Fail. The other endpoints in
                            // this class use ResponseCode.Error for -99.
                            rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.ErrorOccured);
                        }
                        else if (!string.IsNullOrEmpty(message))
                        {
                            // Any other code that is not positive shows the service's message when
                            // one was supplied, and the generic text otherwise.
                            rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, message);
                        }
                        else
                        {
                            rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in NewTractorCustomer", ex);
            }
            return rsp;
        }

        /// <summary>
        /// Returns a URL for a job card PDF. Stage must be exactly "1", "2" or "C", and any other
        /// value is rejected as InvalidInput.
        /// </summary>
        [HttpPost, ResponseType(typeof(Response))]
        [Route("GetJobcardPDFMachinery")]
        public Response GetJobcardPDFMachinery(M_GetJobcardPDF req)
        {
            Response rsp = new Response();
            rsp.Text = "";
            try
            {
                if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.UserId > 0 && req.JobcardId > 0 && !string.IsNullOrEmpty(req.Stage))
                {
                    if (req.Stage == "1" || req.Stage == "2" || req.Stage == "C")
                    {
                        string responseCode = string.Empty;
                        string email = string.Empty;
                        string pdfName = string.Empty;
                        // A non-empty url counts as success even if the helper also set
                        // responseCode. The url itself is returned as Text.
                        var url = GetJobcardPDFUrlMachinery(req, ref responseCode, ref email, ref pdfName);
                        if (!string.IsNullOrEmpty(url))
                        {
                            rsp.Type = Common.Common.SuccessResponse;
                            rsp.Text = url;
                        }
                        else if (!string.IsNullOrEmpty(responseCode))
                        {
                            // As with the invoice helper, this responseCode is already a formatted
                            // Type string.
                            rsp.Type = responseCode;
                        }
                        else
                        {
                            rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                rsp.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetJobcardPDF", ex);
            }
            return rsp;
        }
    }
}
