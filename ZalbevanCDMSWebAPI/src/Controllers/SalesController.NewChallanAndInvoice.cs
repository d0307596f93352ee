/*
 * Web API endpoints that save delivery challans and sale invoices through the sales service and
 * turn its numeric status codes into a Response. The two challan endpoints share the same checks,
 * the same code-to-message table and the same notification step: one takes a JSON body, the other
 * reads the same request as JSON from a multipart form field with image files attached and writes
 * the files only after the service reports success. On a successful challan save, the service
 * result is serialized into Response.Text, and background threads send a push notification to the
 * installer and an SMS to the customer for each saved entry. The invoice endpoint checks the ids
 * and items, calls the service, and returns the new id with its code. Every failure leaves Text
 * empty and puts a string built from FailResponseFormat in Type, and exceptions are logged and
 * reported as a generic error.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.Script.Serialization;
using Zalbevan.CDMS.BusinessModel.Base;
using System.Data.Odbc;
using System.Drawing.Imaging;
using System.Web.Caching;
using Newtonsoft.Json.Bson;
using ClosedXML.Excel;
using System.Web.Http.Cors;
using System.Net.NetworkInformation;
using System.Resources;
using QRCoder;
using System.Drawing.Drawing2D;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using Zalbevan.CDMS.Service.Sales;
using ClosedXML.Excel.Drawings;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Zalbevan.CDMS.Service.Account;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// A single static logger shared by every request. GetCurrentMethod in a static field
        /// initializer resolves to the type initializer, so its DeclaringType is SalesController.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Saves a batch of delivery challans sent as a JSON body. On success, Type is
        /// SuccessResponse and Text holds the service's per-challan results as JSON. On failure,
        /// Type holds a formatted fail or error code with a message and Text stays empty.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveDeliveryChallanNew")]
        public Response SaveDeliveryChallanNew(M_SaveDeliveryChallan_Request req)
        {
            Response objresult = new Response();

            // Text starts empty so that every failure branch below returns an empty string rather
            // than null.
            objresult.Text = "";
           
            // Exceptions from validation, the service call or thread setup all end in the catch
            // block. Threads started before an exception are not stopped and still send their
            // messages.
            try
                {
                    // Request-level preconditions are that UserId, CompanyId and DealerId are all
                    // positive and that there is at least one challan. For example, DealerId 0
                    // skips the service and returns InvalidInput.
                    if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallans != null && req.DeliveryChallans.Any())
                    {
                        // A single bad entry rejects the whole batch before anything is saved.
                        // Every challan needs a positive SalesOrderId and AllotmentId, and both
                        // InstallDate and DeliveryDate must parse in the FullDateDB format.
                        if (!req.DeliveryChallans.Any(dc =>
                                dc.SalesOrderId <= 0 || dc.AllotmentId <= 0 ||
                                !Common.Common.IsValidDate(dc.InstallDate, Common.Common.FullDateDB) || !Common.Common.IsValidDate(dc.DeliveryDate, Common.Common.FullDateDB)))
                        {
                            // The service fills Result, AllotmentDate and SaleReturnDate by ref.
                            // The two dates are read only to build the -15 and -16 messages.
                            int Result = 0;
                            string AllotmentDate = string.Empty;
                            string SaleReturnDate = string.Empty;
                            var res = _SalesService.SaveDeliveryChallanNew(req, ref Result, ref AllotmentDate, ref SaleReturnDate);
                            // Success needs both a positive overall Result and a non-empty result
                            // list. A positive Result with an empty list matches none of the
                            // negative codes and falls through to "Some issue occured".
                            if (Result > 0 && res != null && res.Any())
                            {
                                JavaScriptSerializer js = new JavaScriptSerializer();
                                // Raising MaxJsonLength keeps a large result list from exceeding
                                // JavaScriptSerializer's default length limit, which would throw
                                // during serialization.
                                js.MaxJsonLength = Int32.MaxValue;
                                objresult.Type = Common.Common.SuccessResponse;
                                objresult.Text = js.Serialize(res);
                                // The setting is read once per request. When it is empty, the SMS
                                // step is skipped for every challan while push notifications still
                                // go out.
                                string sendSMS = Common.Common.DCSMS;
                                foreach (var dc in res)
                                {
                                    // Each result entry carries its own Result, which is checked
                                    // apart from the overall Result. Only entries with a positive
                                    // value and a device key get a push notification.
                                    if (!string.IsNullOrEmpty(dc.PushMessage.devicekey) && dc.Result > 0)
                                    {
                                        log.Info(string.Format("Installer Notification Device: {0}, Object: {1}", dc.PushMessage.devicekey, js.Serialize(dc.PushMessage.Details)));
                                        // The notification sent is a new PushMessage that carries
                                        // only Details and Type from the entry. The device key is
                                        // passed separately to SendNotification.
                                        PushMessage pm = new PushMessage();
                                        pm.Details = dc.PushMessage.Details;
                                        pm.Type = dc.PushMessage.Type;
                                        // The push is sent on its own thread so the HTTP response
                                        // does not wait for it. Its outcome and any exception are
                                        // not seen by this method's try block. Because foreach
                                        // gives each iteration its own dc, each thread captures
                                        // its own entry.
                                        Thread th = new Thread(() => Common.Common.SendNotification(dc.PushMessage.devicekey, pm));
                                        th.Start();
                                    }
                                    // An SMS is attempted only when SMS sending is configured and
                                    // the entry has a customer contact number. It does not depend
                                    // on the entry's Result or device key.
                                    if (!string.IsNullOrEmpty(sendSMS) && !string.IsNullOrEmpty(dc.CustomerContactNo))
                                    {
                                        // The template is looked up under the key "DCSMS_APP" once
                                        // for every qualifying entry. A null template or null text
                                        // skips the SMS for that entry only.
                                        var objMessage = _AccountService.FetchSMS_DLT("DCSMS_APP");
                                        if (objMessage != null && objMessage.SMS_Text != null)
                                         {
                                            // Placeholders are replaced literally rather than with
                                            // string.Format, so other braces in the template are
                                            // left as they are. {0} becomes the customer name, or
                                            // "Customer" when the name is empty, {1} the Android
                                            // app link and {2} the iOS app link. For example,
                                            // "Dear {0}" with an empty name becomes "Dear
                                            // Customer".
                                            objMessage.SMS_Text = objMessage.SMS_Text.Replace("{0}", !string.IsNullOrEmpty(dc.CustomerName) ? dc.CustomerName : "Customer").Replace("{1}", Common.Common.Cust_App_Android_Link).Replace("{2}", Common.Common.Cust_App_iOS_Link);
                                             // The SMS is sent on a separate thread, and the
                                             // lambda reads SMS_Text after the replacement above,
                                             // so the filled-in text is what gets sent.
                                             Thread th = new Thread(() => Common.Common.SendSMS_DLT(dc.CustomerContactNo, objMessage.SMS_Text, "1"));
                                             th.Start();
                                         }
                                     }
                                }
                            }
                            else if (Result == -99)
                            {
                                // -99 is the only service code mapped to ResponseCode.Error, the
                                // same result the catch block gives. Every other negative code
                                // maps to ResponseCode.Fail.
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                            }
                            else if (Result == -1)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                            }
                            else if (Result == -2)
                            {
                                // From -2 to -14, each code has its own fixed message that names
                                // the record or rule the service rejected.
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Delivery Challan Document not found");
                            }
                            else if (Result == -3)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Allotment Document not found");
                            }
                            else if (Result == -4)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Zalbevan Vehicle Purchased Decision not found");
                            }
                            else if (Result == -5)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Lead");
                            }
                            else if (Result == -6)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Sales Term");
                            }
                            else if (Result == -7)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Allotment");
                            }
                            else if (Result == -8)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Installer");
                            }
                            else if (Result == -9)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Delivery Challan already done for this Chasis Number");
                            }
                            else if (Result == -10)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Chasis Number");
                            }
                            else if (Result == -11)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Lead Already Closed");
                            }
                            else if (Result == -12)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Delivery Challan Update");
                            }
                            else if (Result == -13)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Tractor Readiness should be done before doing Delivery Challan");
                            }
                            else if (Result == -14)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some Accessories are less in quantity (or) not available in stock");
                            }
                            else if (Result == -15)
                            {
                                // -15 puts the allotment date returned by the service into the
                                // message, so the caller sees the earliest date allowed for the
                                // challan.
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Allotment Date (" + AllotmentDate + ")");
                            }
                            else if (Result == -16)
                            {
                                // -16 does the same with the sale return date filled in by the
                                // service.
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Sale Return Date (" + SaleReturnDate + ")");
                            }
                            else
                            {
                                // The catch-all branch covers 0, any code below -16 other than
                                // -99, and a positive Result with no result entries.
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                            }
                        }
                        else
                        {
                            // One or more challans failed the per-entry id or date check.
                            objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                        }
                    }
                    else
                    {
                        // The request itself is null, has a non-positive user, company or dealer
                        // id, or has no challans.
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                    }
                }
                catch (Exception ex)
                {
                    objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    // The exception is logged with its stack trace. The logged text is the same in
                    // the consent-image endpoint.
                    log.Error("Error in SaveDeliveryChallan", ex);
                }

            return objresult;
        }
        /// <summary>
        /// Multipart version of the challan save. The request arrives as JSON in the DeliveryData
        /// form field, with consent images as posted files. The files are checked first, the first
        /// file's generated name is stored on the request, and the files are written to disk only
        /// once the service reports success.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveDeliveryChallanNewConsentImage")]
        public Response SaveDeliveryChallanNewConsentImage()
        {
            Response objresult = new Response();
            objresult.Text = "";
            try
            {
                // The form is read from HttpContext.Current because the action takes no bound
                // parameter for a multipart body.
                var httpRequest = HttpContext.Current.Request;
                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
                // Form returns null for a missing field, and Convert.ToString passes that null
                // through. A missing or empty DeliveryData then fails the check below and returns
                // InvalidInput.
                string val = Convert.ToString(httpRequest.Form["DeliveryData"]);
                if (val != null && val.Any())
                {
                    // The form JSON is deserialized into the same request type used by the JSON
                    // endpoint, so the later checks and the service contract are shared.
                    M_SaveDeliveryChallan_Request req = new JavaScriptSerializer().Deserialize<M_SaveDeliveryChallan_Request>(val);
                    var _Filenames = new List<string>();
                    if (httpRequest.Files.Count > 0)
                    {
                        // Names are generated for all posted files before any check, in the same
                        // order as Files. That way index i in _Filenames matches Files[i] when
                        // they are uploaded.
                        for (int i = 0; i < httpRequest.Files.Count; i++)
                        {
                            var random = new Random();
                            var postedFile = httpRequest.Files[i];
                            var extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                            // The name is the current ticks, then the file index with no
                            // separator, then an underscore, a random number and the original
                            // extension in lower case. For example, ticks 638000000000000000,
                            // index 1, random 12345 and "Photo.JPG" give
                            // "6380000000000000001_12345.jpg".
                            string filename = DateTime.Now.Ticks.ToString() + i.ToString() + "_" + random.Next().ToString() + extension;
                            _Filenames.Add(filename);
                        }
                    }
                    string msg = string.Empty;
                    if (httpRequest.Files.Count > 0)
                    {
                        // Every posted file is checked against the allowed image extensions and
                        // the size limit. A non-empty message means rejection.
                        msg = FileUploadHelper.ValidateMultiFiles(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    }
                    // A rejected file ends the request here, before the service runs or anything
                    // is written, and the validator's message is sent back as the failure text.
                    if (!string.IsNullOrEmpty(msg))
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, msg);
                        return objresult;
                    }
                    if (_Filenames.Count > 0)
                    {
                        // Only the first generated name is stored in ConsnetImage. Any further
                        // files still have names and are passed to the upload call below.
                        req.ConsnetImage = _Filenames[0];
                    }
                    // From here on, the checks are the same as the request-level and per-entry
                    // checks in SaveDeliveryChallanNew.
                    if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallans != null && req.DeliveryChallans.Any())
                    {
                        if (!req.DeliveryChallans.Any(dc =>
                                dc.SalesOrderId <= 0 || dc.AllotmentId <= 0 ||
                                !Common.Common.IsValidDate(dc.InstallDate, Common.Common.FullDateDB) || !Common.Common.IsValidDate(dc.DeliveryDate, Common.Common.FullDateDB)))
                        {
                            int Result = 0;
                            string AllotmentDate = string.Empty;
                            string SaleReturnDate = string.Empty;
                            // This service call takes the same ref outputs as
                            // SaveDeliveryChallanNew and uses the same result codes.
                            var res = _SalesService.SaveDeliveryChallanNewConsentImage(req, ref Result, ref AllotmentDate, ref SaleReturnDate);
                            if (Result > 0 && res != null && res.Any())
                            {
                                string PreSaleConsentImagePath = Common.Common.PresaleConsentImage;
                                // Files are written under PresaleConsentImage only after a
                                // successful save, so a rejected request leaves no files behind.
                                // If the upload throws, the catch block reports an error even
                                // though the service has already saved the challans.
                                FileUploadHelper.UploadMultiFiles(HttpContext.Current, PreSaleConsentImagePath, _Filenames, 0);
                                JavaScriptSerializer js = new JavaScriptSerializer();
                                js.MaxJsonLength = Int32.MaxValue;
                                objresult.Type = Common.Common.SuccessResponse;
                                objresult.Text = js.Serialize(res);
                                string sendSMS = Common.Common.DCSMS;
                                // The push and SMS loop is the same as in SaveDeliveryChallanNew
                                // and runs once for each returned entry.
                                foreach (var dc in res)
                                {
                                    if (!string.IsNullOrEmpty(dc.PushMessage.devicekey) && dc.Result > 0)
                                    {
                                        log.Info(string.Format("Installer Notification Device: {0}, Object: {1}", dc.PushMessage.devicekey, js.Serialize(dc.PushMessage.Details)));
                                        PushMessage pm = new PushMessage();
                                        pm.Details = dc.PushMessage.Details;
                                        pm.Type = dc.PushMessage.Type;
                                        Thread th = new Thread(() => Common.Common.SendNotification(dc.PushMessage.devicekey, pm));
                                        th.Start();
                                    }
                                    if (!string.IsNullOrEmpty(sendSMS) && !string.IsNullOrEmpty(dc.CustomerContactNo))
                                        {
                                            var objMessage = _AccountService.FetchSMS_DLT("DCSMS_APP");
                                            if (objMessage != null && objMessage.SMS_Text != null)
                                            {
                                            objMessage.SMS_Text = objMessage.SMS_Text.Replace("{0}", !string.IsNullOrEmpty(dc.CustomerName) ? dc.CustomerName : "Customer").Replace("{1}", Common.Common.Cust_App_Android_Link).Replace("{2}", Common.Common.Cust_App_iOS_Link);
                                                Thread th = new Thread(() => Common.Common.SendSMS_DLT(dc.CustomerContactNo, objMessage.SMS_Text, "1"));
                                                th.Start();
                                            }
                                          }
                                }
                            }
                            else if (Result == -99)
                            {
                                // The code-to-message table from here on has the same codes and
                                // texts as SaveDeliveryChallanNew.
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                            }
                            else if (Result == -1)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                            }
                            else if (Result == -2)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Delivery Challan Document not found");
                            }
                            else if (Result == -3)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Allotment Document not found");
                            }
                            else if (Result == -4)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Zalbevan Vehicle Purchased Decision not found");
                            }
                            else if (Result == -5)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Lead");
                            }
                            else if (Result == -6)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Sales Term");
                            }
                            else if (Result == -7)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Allotment");
                            }
                            else if (Result == -8)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Installer");
                            }
                            else if (Result == -9)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Delivery Challan already done for this Chasis Number");
                            }
                            else if (Result == -10)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Chasis Number");
                            }
                            else if (Result == -11)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Lead Already Closed");
                            }
                            else if (Result == -12)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Delivery Challan Update");
                            }
                            else if (Result == -13)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Tractor Readiness should be done before doing Delivery Challan");
                            }
                            else if (Result == -14)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some Accessories are less in quantity (or) not available in stock");
                            }
                            else if (Result == -15)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Allotment Date (" + AllotmentDate + ")");
                            }
                            else if (Result == -16)
                            {
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Sale Return Date (" + SaleReturnDate + ")");
                            }
                            else
                            {
                                // Catch-all for unmapped codes, including a positive Result with
                                // an empty result list.
                                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                            }
                        }
                        else
                        {
                            objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                        }
                    }
                    else
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    // The DeliveryData form field was missing or empty.
                    objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveDeliveryChallan", ex);
            }

            return objresult;
        }
        /// <summary>
        /// Saves a sale invoice for a delivery challan. The sales order, allotment and challan ids
        /// must be positive and there must be at least one item. On success, Text holds the new id
        /// and the generated code as JSON.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveInvoice2New")]
        public Response SaveInvoice2New(M_SaleInvoice req)
        {
            Response objresult = new Response();

            objresult.Text = "";
            try
            {
                // All six ids must be positive and Items must be non-empty. Otherwise the service
                // is not called and InvalidInput is returned.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0 && req.AllotmentId > 0 && req.DeliveryChallanId > 0 && req.Items != null && req.Items.Any())
                {
                    string Code = string.Empty;
                    // The service returns an object whose StatusId is either the saved invoice id
                    // or a negative code, and it fills Code by ref.
                    var res = _SalesService.SaveInvoiceNew(req, ref Code);
                    // A positive StatusId is returned as Id, together with Code, in an
                    // M_SaleInvoice_Response.
                    if (res.StatusId > 0)
                    {
                        M_SaleInvoice_Response Response = new M_SaleInvoice_Response();
                        Response.Id = res.StatusId;
                        Response.Code = Code;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        objresult.Text = js.Serialize(Response);
                        objresult.Type = Common.Common.SuccessResponse;
                    }
                    else if (res.StatusId == -99)
                    {
                        // As with challans, -99 is the only code mapped to ResponseCode.Error.
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (res.StatusId == -1)
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (res.StatusId == -2)
                    {
                        // The invoice codes use their own numbering: here -2 means an invalid
                        // lead, whereas for challans -2 means a missing challan document.
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Lead");
                    }
                    else if (res.StatusId == -3)
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else if (res.StatusId == -4)
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (res.StatusId == -5)
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Delivery Challan");
                    }
                    else if (res.StatusId == -6)
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Document");
                    }
                    else if (res.StatusId == -7)
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Performa Field");
                    }
                    else if (res.StatusId == -8)
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Cannot edit Final Invocie");
                    }
                    else if (res.StatusId == -9)
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invoice Date should be greater than or equal to Delivery Challan Date");
                    }
                    else if (res.StatusId == -10)
                    {
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invoice already generated for this Delivery Challan");
                    }
                    else if (res.StatusId == -11)
                    {
                        // -11 appends the service's Date to the message after a single space, with
                        // no parentheses.
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invoice Date Cannot be Less Than Previous Invoice Date "+ res.Date);
                    }
                    else
                    {
                        // Covers 0 and every negative code not listed above.
                        objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // One of the ids is not positive, the request is null, or it has no items.
                    objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                objresult.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveInvoice2New", ex);
            }

            return objresult;
        }
    }
}
