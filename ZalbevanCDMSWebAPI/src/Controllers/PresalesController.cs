/*
 * Receives presales requests over HTTP, checks their shape, and hands each one to the enquiry
 * management service, which does the storage work. Service calls report an integer status, either
 * through an out parameter or as their return value. Each action maps a positive status to success
 * and known negative values to failure text inside a Response or ResponseWithData envelope. The
 * multipart actions read a JSON payload from a named form field, validate the uploaded files, and
 * save the record with a tick-based file name before writing the file to disk. After a successful
 * save, several actions start one thread per device key to send push notifications, and every
 * routed action turns exceptions into a logged error response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Threading;
using System.Web.Script.Serialization;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Net.Http.Headers;
using Zalbevan.CDMS.Service.Contracts.Presales;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.Common;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.Service.Admin;
using Zalbevan.CDMS.BusinessModel.Vymo;
using System.Globalization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// Every Route below is appended to this prefix, so NewProspect is served at
    /// API/CDMS/Presales/NewProspect. Most actions put a status string in Type, built either from
    /// Common.SuccessResponse or from FailResponseFormat filled with a ResponseCode and a message.
    /// The payload goes in Text as a JSON string, or in Data as an object.
    /// </summary>
    [RoutePrefix("API/CDMS/Presales")]
    public class PresalesController : ApiController
    {
        /// <summary>
        /// GetCurrentMethod runs inside the static initializer, so DeclaringType resolves to this
        /// controller and log entries carry its type name. The logger is shared by all instances
        /// and all requests.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Assigned once in the constructor. Every routed action passes its validated input to this
        /// service and branches on the status it reports.
        /// </summary>
        private IEnquiryManagementService _EnquiryManagementService;

        /// <summary>
        /// Used only by SendSMS_DLT, to read the SMS gateway configuration.
        /// </summary>
        private IAdminService _adminService;
        /// <summary>
        /// Both services arrive through constructor injection. The controller keeps the references
        /// as given and creates no service objects itself.
        /// </summary>
        public PresalesController(IEnquiryManagementService EnquiryManagementService, IAdminService _AdminService)
        {
            _EnquiryManagementService = EnquiryManagementService;
            this._adminService = _AdminService;
        }

        /// <summary>
        /// Saves a batch of prospects in one service call and returns the service's per-prospect
        /// results as a JSON string in Text. It then logs a message line and queues a push
        /// notification for each prospect that qualifies.
        /// </summary>
        [HttpPost, Route("NewProspect"), ResponseType(typeof(Response))]
        public Response NewProspect(List<M_Prospect> req)
        {
            Response result = new Response();
            result.Text = "";
            try
            {
                // A null or empty list never reaches the service and is answered with
                // InvalidInput.
                if (req != null && req.Any())
                {
                    int objStatus = 0;
                    // The service fills objStatus and returns one response object per saved
                    // prospect. The status decides the branch below, and the list supplies the
                    // notification data.
                    List<M_NewProspectResponse> resultSet = _EnquiryManagementService.NewProspect(req, out objStatus);
                    // Success needs all three conditions. A positive status that comes with an
                    // empty or null list falls through to the final else and is reported as
                    // NoData.
                    if (objStatus > 0 && resultSet != null && resultSet.Any())
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer = new JavaScriptSerializer();
                        javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                        // MaxJsonLength is raised to Int32.MaxValue so a large batch does not
                        // exceed the serializer's default length limit. The whole result set is
                        // returned, including rows that trigger no notification.
                        result.Text = javaScriptSerializer.Serialize(resultSet);
                        foreach (var prospect in resultSet)
                        {
                            // A prospect qualifies when it was newly inserted with a positive
                            // status, or when it was modified. For example, status 1 with IsNew 1
                            // qualifies, IsModified 1 alone qualifies, and status 0 with IsNew 1
                            // does not.
                            if ((prospect.status > 0 && prospect.IsNew > 0) || (prospect.IsModified > 0))
                            {
                                var message = string.Empty;
                                // The manager phone suffix is added only when SMGRPhNum has text.
                                // A prospect with SMS "Welcome", dealer "D1" and phone "999"
                                // yields "Welcome - D1; Ph: 999", and the same prospect with no
                                // phone yields "Welcome - D1".
                                if (!string.IsNullOrEmpty(prospect.SMGRPhNum)){
                                    message = string.Format("{0} - {1}; Ph: {2}", prospect.SMS, prospect.Dealer, prospect.SMGRPhNum);
                                }else{
                                    message = string.Format("{0} - {1}", prospect.SMS, prospect.Dealer);
                                }
                                // The composed text is only written to the log here. Nothing in
                                // this method sends it anywhere.
                                log.Info("NewProspect SMS: " + message);
                                // Push goes only to newly inserted prospects that have a non-empty
                                // device key. Records that are only modified get the log line but
                                // no notification.
                                if (prospect.IsNew > 0 && prospect.PushMessage != null && !string.IsNullOrEmpty(prospect.PushMessage.devicekey))
                                {

                                    // A fresh PushMessage carries just Details and Type from the
                                    // service's message. The device key is passed separately to
                                    // SendNotification.
                                    var pm = new PushMessage();
                                    pm.Details = prospect.PushMessage.Details;
                                    pm.Type = prospect.PushMessage.Type;
                                    // Each notification runs on its own new thread, so the HTTP
                                    // response is returned without waiting for delivery. A batch
                                    // of ten new prospects starts ten threads.
                                    Thread trd = new Thread(() =>
                                    {
                                        Common.Common.SendNotification(prospect.PushMessage.devicekey, pm);
                                    });
                                    trd.Start();

                                }
                            }
                        }
                    }
                    else if (objStatus == -99)
                    {
                        // Status -99 is reported with ResponseCode.Error. The -1 and catch-all
                        // branches below use ResponseCode.Fail.
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                    }
                    else if (objStatus == -1)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                    }
                    else
                    {
                        // Any other status, zero for example, or a positive status with no rows,
                        // ends here as NoData.
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception in validation, in the service call or in serialization gives the
                // same generic error. The details go only to the log.
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in NewProspect", ex);
            }
            return result;
        }

        /// <summary>
        /// GET action with no input that returns the lead type masters. The data is wrapped in an
        /// M_Lead object and returned as an object in Data, not serialized into Text.
        /// </summary>
        [HttpGet, Route("NewLeadMasters"), ResponseType(typeof(ResponseWithData))]
        public ResponseWithData NewLeadMasters()
        {
            ResponseWithData result = new ResponseWithData();
            // The wrapper is created before the call, and only its LeadTypes property is filled
            // from the service.
            M_Lead resultSet = new M_Lead();
            int objStatus = 0;
            try
            {
                // objStatus starts at 0 and is overwritten by the service. The branches below read
                // the value the service sets.
                resultSet.LeadTypes = _EnquiryManagementService.NewLeadMasters(out objStatus);
                if (objStatus > 0 && resultSet != null)
                {
                    result.Type = Common.Common.SuccessResponse;
                    var javaScriptSerializer = new JavaScriptSerializer();
                    javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                    // Data holds the object itself, and the Web API formatter serializes it when
                    // writing the response. The JSON string approach used by the
                    // Response-returning actions is not used here.
                    result.Data = resultSet;

                }
                else if (objStatus == -99)
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in NewLeadMasters", ex);
            }
            return result;
        }

        /// <summary>
        /// Multipart upload of one audio attachment for a prospect. A JSON description arrives in
        /// the form field "prospect" and the file in the first file slot. The record is saved
        /// through the service first, and the file is written under a company and dealer folder
        /// only when the save succeeds.
        /// </summary>
        [HttpPost, Route("SaveProspectAttachment"), ResponseType(typeof(Response))]
        public Response SaveProspectAttachment()
        {
            log.Info("SaveProspectAttachment Start");
            Response result = new Response();
            result.Text = "";
            try
            {
                // Create HTTP Requests object to contain httpRequest
                System.Web.HttpRequest httpRequest = HttpContext.Current.Request;
                // At least one form field and at least one file must be present. Otherwise the
                // request is rejected before anything is parsed.
                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    // A missing "prospect" field gives null, and Deserialize of null fails. That
                    // exception is caught below and reported as ErrorOccured.
                    string req = Convert.ToString(httpRequest.Form["prospect"]);
                    log.Info(string.Format("SaveProspectAttachment prospect: {0}", req));

                    var javaScriptSerializer = new JavaScriptSerializer();
                    var prospect = javaScriptSerializer.Deserialize<M_ProspectAttachment>(req);
                    // ValidateFile checks the uploaded file against the audio extension list and
                    // size limit and returns an error text. An empty string means the file passed.
                    string msg = Common.FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.AudioExtensions(), Common.Common.AudioSizeLimit, Common.Common.AudioSizeLimitText);
                    // All three ids must be positive and the file must have passed validation.
                    // When validation fails, the ids are not inspected because the msg branch
                    // below answers first.
                    if (prospect != null && prospect.CompanyId > 0 && prospect.DealerId > 0 && prospect.UserId > 0 && string.IsNullOrEmpty(msg))
                    {
                        var httpPostedFile = httpRequest.Files[0];
                        // The extension is taken from the last dot and lower-cased, so "clip.MP3"
                        // gives ".mp3". A name with no dot makes LastIndexOf return -1, and
                        // Substring(-1) then throws, which the catch reports as ErrorOccured.
                        string extension = httpPostedFile.FileName.Substring(httpPostedFile.FileName.LastIndexOf('.')).ToLower();
                        // The stored name drops the client's file name and keeps only the current
                        // tick count plus the extension, for example "<ticks>.mp3".
                        string fileName = DateTime.Now.Ticks.ToString() + extension;
                        // The name is set on the model before the save so the database record and
                        // the file on disk share the same name.
                        prospect.FileName = fileName;

                        // A positive status means the record was saved. The status value is also
                        // echoed back as Text on success.
                        int objStatus = _EnquiryManagementService.SaveProspectAttachment(prospect);
                        log.Info(string.Format("SaveProspectAttachment result: {0}", objStatus));
                        if (objStatus > 0)
                        {
                            // The configured save path is a format string whose placeholders take
                            // the company and dealer ids, so attachments are grouped by company
                            // and dealer.
                            string savePath = string.Format(Common.Common.NPCCSavePath, prospect.CompanyId, prospect.DealerId);

                            // The upload happens only after a successful save. A rejected record
                            // therefore leaves no file behind.
                            Common.FileUploadHelper.UploadFile(HttpContext.Current, savePath, fileName);
                            result.Type = Common.Common.SuccessResponse;
                            result.Text = objStatus.ToString();
                        }
                        else if (objStatus == -99)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (objStatus == -1)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else if (msg != "")
                    {
                        // Reached when the file failed validation. The validator's own message is
                        // returned in place of a generic text.
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, msg);
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveProspectAttachment", ex);
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("SaveProspectAttachment End");
            return result;
        }

        /// <summary>
        /// Same flow as SaveProspectAttachment, with two differences. It reads the form field
        /// "photo" and validates against the image extension list and image size limit. On success
        /// it returns the public path of the stored image in Text.
        /// </summary>
        [HttpPost, Route("SaveEmployeePhoto"), ResponseType(typeof(Response))]
        public Response SaveEmployeePhoto()
        {
            log.Info("SaveEmployeePhoto Start");
            Response result = new Response();
            result.Text = "";
            try
            {
                // Create HTTP Requests object to contain httpRequest
                System.Web.HttpRequest httpRequest = HttpContext.Current.Request;
                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    // A missing "photo" field gives null, and the deserialization that follows
                    // throws. The catch below turns that into ErrorOccured.
                    string req = Convert.ToString(httpRequest.Form["photo"]);
                    log.Info(string.Format("SaveEmployeePhoto prospect: {0}", req));

                    var javaScriptSerializer = new JavaScriptSerializer();
                    var prospect = javaScriptSerializer.Deserialize<M_EmployeePhotoRequest>(req);
                    string msg = Common.FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    if (prospect != null && prospect.CompanyId > 0 && prospect.DealerId > 0 && prospect.UserId > 0 && string.IsNullOrEmpty(msg))
                    {
                        var httpPostedFile = httpRequest.Files[0];
                        // Same extension rule as the audio upload: the text from the last dot,
                        // lower-cased, so "me.JPG" becomes ".jpg".
                        string extension = httpPostedFile.FileName.Substring(httpPostedFile.FileName.LastIndexOf('.')).ToLower();
                        string fileName = DateTime.Now.Ticks.ToString() + extension;
                        prospect.FileName = fileName;

                        // The service records the generated file name for the employee before any
                        // file is written.
                        int objStatus = _EnquiryManagementService.SaveEmployeePhoto(prospect);
                        log.Info(string.Format("SaveEmployeePhoto result: {0}", objStatus));
                        if (objStatus > 0)
                        {
                            // Two formats are filled with the same company and dealer ids. The
                            // save format gives the disk folder, and the get format gives the
                            // prefix clients use to fetch the image.
                            string savePath = string.Format(Common.Common.EmployeeImageSavePath, prospect.CompanyId, prospect.DealerId);
                            string serverPath = string.Format(Common.Common.EmployeeImageGetPath, prospect.CompanyId, prospect.DealerId);
                            Common.FileUploadHelper.UploadFile(HttpContext.Current, savePath, fileName);
                            // Text is the fetch prefix plus the generated name. The client can use
                            // this path straight away without a second call.
                            result.Text = serverPath + fileName;
                            result.Type = Common.Common.SuccessResponse;
                        }
                        else if (objStatus == -99)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (objStatus == -1)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (objStatus == -2)
                        {
                            // Status -2 is specific to this action and means the service refused
                            // the image.
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid image");
                        }
                    }
                    else if (msg != "")
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, msg);
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveEmployeePhoto", ex);
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("SaveEmployeePhoto End");
            return result;
        }

        /// <summary>
        /// Saves a batch of end results and returns the service's per-record responses as JSON in
        /// Text. It then sends a push notification for each record that succeeded and has a device
        /// key.
        /// </summary>
        [HttpPost, Route("SaveEndResult"), ResponseType(typeof(Response))]
        public Response SaveEndResult(List<M_EndResult> req)
        {
            Response result = new Response();
            result.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    int objStatus = 0;
                    List<M_EndResultResponse> resultSet = _EnquiryManagementService.SaveEndResult(req, out objStatus);
                    if (objStatus > 0 && resultSet != null && resultSet.Any())
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer = new JavaScriptSerializer();
                        javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                        result.Text = javaScriptSerializer.Serialize(resultSet);
                        // Only records whose status is exactly 1 and that have a non-empty device
                        // key are selected. The Where is lazy, so it is evaluated by Any and again
                        // by the foreach.
                        var resultSetMobile = resultSet.Where(er => er.status == 1 && !string.IsNullOrEmpty(er.PushMessage.devicekey));
                        if (resultSetMobile != null && resultSetMobile.Any())
                        {
                            foreach (var rcd in resultSetMobile)
                            {
                                // A new PushMessage carries only Details and Type, and the device
                                // key is passed to SendNotification separately.
                                var pm = new PushMessage();
                                pm.Details = rcd.PushMessage.Details;
                                pm.Type = rcd.PushMessage.Type;
                                // One thread per selected record. Each lambda captures that
                                // iteration's own rcd and pm, so each thread sends its own
                                // record's message.
                                Thread trd = new Thread(() =>
                                {
                                    Common.Common.SendNotification(rcd.PushMessage.devicekey, pm);
                                });
                                trd.Start();
                            }
                        }
                    }
                    else if (objStatus == -99)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                    }
                    else if (objStatus == -1)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveEndResult", ex);
            }
            return result;
        }

        /// <summary>
        /// Saves follow-up discussions for several enquiries in one request. The request is
        /// rejected unless the user, company and dealer ids are positive and at least one
        /// discussion is present.
        /// </summary>
        [HttpPost, Route("SaveFollowupDiscussion"), ResponseType(typeof(Response))]
        public Response SaveFollowupDiscussion(M_Save_Followup_Discussion_Request req)
        {
            Response result = new Response();
            result.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.Discussions != null && req.Discussions.Any())
                {
                    // Every discussion must have a positive EnquiryId and three dates that parse
                    // in the DD_MM_YYYY format. One bad entry rejects the whole batch before the
                    // service is called.
                    if (req.Discussions.All(pf => pf.EnquiryId > 0
                        && Common.Common.IsValidDate(pf.VisitDate, Common.Common.DD_MM_YYYY)
                        && Common.Common.IsValidDate(pf.NextFollowupDate, Common.Common.DD_MM_YYYY)
                        && Common.Common.IsValidDate(pf.ExpDeliveryDate, Common.Common.DD_MM_YYYY)
                        ))
                    {
                        int objStatus = 0;
                        // The service returns one result per saved discussion. The Result field
                        // and the device key of each result decide whether a notification is sent.
                        List<M_ProspectFollowUp_Result> resultSet = _EnquiryManagementService.SaveFollowupDiscussion(req, out objStatus);
                        if (objStatus > 0 && resultSet != null && resultSet.Any())
                        {
                            result.Type = Common.Common.SuccessResponse;
                            var javaScriptSerializer = new JavaScriptSerializer();
                            javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                            result.Text = javaScriptSerializer.Serialize(resultSet);
                            foreach (var objPF in resultSet)
                            {
                                // A notification needs a non-empty DeviceKey on the result and a
                                // positive Result. Here the key is read from the result itself,
                                // not from its PushMessage.
                                if (!string.IsNullOrEmpty(objPF.DeviceKey) && objPF.Result > 0)
                                {
                                    var pm = new PushMessage();
                                    pm.Details = objPF.PushMessage.Details;
                                    pm.Type = objPF.PushMessage.Type;
                                    // Notifications are sent on separate threads, one per
                                    // qualifying result, so the response is not held up.
                                    Thread trd = new Thread(() =>
                                    {
                                        Common.Common.SendNotification(objPF.DeviceKey, pm);
                                    });
                                    trd.Start();

                                }
                            }
                        }
                        else if (objStatus == -99)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (objStatus == -1)
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else
                        {
                            result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveFollowupDiscussion", ex);
            }
            return result;
        }

        /// <summary>
        /// Returns the follow-up discussions of one enquiry as a JSON string in Text. Despite the
        /// name, this is a POST action, because the ids travel in the request body.
        /// </summary>
        [HttpPost, Route("GetFollowupDiscussions"), ResponseType(typeof(Response))]
        public Response GetFollowupDiscussions(M_Get_Followup_Discussion_Request req)
        {
            Response result = new Response();
            result.Text = "";
            try
            {
                // The user, company, dealer and enquiry ids must all be positive. A zero enquiry
                // id is answered with InvalidInput without calling the service.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.EnquiryId > 0)
                {
                    int objStatus = 0;
                    List<M_Followup_Discussion> resultSet = _EnquiryManagementService.GetFollowupDiscussions(req, out objStatus);
                    // An empty list with a positive status is reported as NoData, the same as a
                    // zero status.
                    if (objStatus > 0 && resultSet != null && resultSet.Any())
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer = new JavaScriptSerializer();
                        javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                        result.Text = javaScriptSerializer.Serialize(resultSet);
                    }
                    else if (objStatus == -99)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (objStatus == -1)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFollowupDiscussions", ex);
            }
            return result;
        }

        /// <summary>
        /// Saves an enquiry and delivery target for an employee. On success it optionally sends the
        /// employee a push notification built from the service's response.
        /// </summary>
        [HttpPost, Route("SaveEmployeeTarget"), ResponseType(typeof(Response))]
        public Response SaveEmployeeTarget(M_TargetInput req)
        {
            Response result = new Response();
            result.Text = "";
            try
            {
                // Both counts must be positive. A request with EnquiryCount 5 and DeliveryCount 0
                // is rejected as InvalidInput.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && (req.EnquiryCount > 0 && req.DeliveryCount > 0))
                {
                    int objStatus = 0;
                    // The service returns notification data, including the device key, message,
                    // type and notification id, alongside the status.
                    M_Save_Employee_Target_Response resultSet = _EnquiryManagementService.SaveEmployeeTarget(req, out objStatus);
                    if (objStatus > 0 && resultSet != null)
                    {
                        result.Type = Common.Common.SuccessResponse;
                        // On success Text carries only the status number, not the saved target.
                        result.Text = objStatus.ToString();

                        // A notification is sent only when the service supplies a device key.
                        // Without one, the save still reports success.
                        if (!string.IsNullOrEmpty(resultSet.DeviceKey))
                        {
                            // The message body is an M_No_Data_Message holding the notification id
                            // and text. It becomes the Details of the PushMessage, whose Type
                            // comes from the service.
                            var objMsg = new M_No_Data_Message();
                            objMsg.NotificationId = resultSet.Id;
                            objMsg.Info = resultSet.Message;
                            var pm = new PushMessage();
                            pm.Type = resultSet.Type;
                            pm.Details = objMsg;
                            Thread trd = new Thread(() =>
                            {
                                Common.Common.SendNotification(resultSet.DeviceKey, pm);
                            });
                            trd.Start();
                        }
                    }
                    else if (objStatus == -99)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (objStatus == -1)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (objStatus == -2)
                    {
                        // Statuses -2, -3 and -4 are specific to this action: they name the
                        // employee, the enquiry target parameter and the delivery target
                        // parameter. Anything else that is not positive ends as the generic text
                        // below.
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Employee");
                    }
                    else if (objStatus == -3)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid NPCC Param");
                    }
                    else if (objStatus == -4)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Param");
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveEmployeeTarget", ex);
            }
            return result;
        }

        /// <summary>
        /// Returns target statistics for an employee as a JSON string in Text. The request needs
        /// positive user, company and dealer ids.
        /// </summary>
        [HttpPost, Route("GetEmployeeTargetStatistics"), ResponseType(typeof(Response))]
        public Response GetEmployeeTargetStatistics(M_EmployeeTargetStat_Request req)
        {
            Response result = new Response();
            result.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int objStatus = 0;
                    List<M_EmployeeTargetStat> resultSet = _EnquiryManagementService.GetEmployeeTargetStatistics(req, out objStatus);
                    if (objStatus > 0 && resultSet != null && resultSet.Any())
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer = new JavaScriptSerializer();
                        javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                        result.Text = javaScriptSerializer.Serialize(resultSet);
                    }
                    else if (objStatus == -99)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                    }
                    else if (objStatus == -1)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetEmployeeTargetStatistics", ex);
            }
            return result;
        }

        /// <summary>
        /// Same statistics query as GetEmployeeTargetStatistics, limited by the request's date
        /// range. It returns the list as an object in Data rather than as JSON text.
        /// </summary>
        [HttpPost, Route("GetEmployeeTargetStatisticsDateRangeWise"), ResponseType(typeof(Response))]
        public ResponseWithData GetEmployeeTargetStatisticsDateRangeWise(M_EmployeeTargetStatDateRangeWise_Request req)
        {
            ResponseWithData result = new ResponseWithData();
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int objStatus = 0;
                    List<M_EmployeeTargetStat> resultSet = _EnquiryManagementService.GetEmployeeTargetStatisticsDateRangeWise(req, out objStatus);
                    if (objStatus > 0 && resultSet != null && resultSet.Any())
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer = new JavaScriptSerializer();
                        javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                        // Data holds the list itself, and the Web API formatter serializes it.
                        result.Data = resultSet;
                    }
                    else if (objStatus == -99)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                    }
                    else if (objStatus == -1)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetEmployeeTargetStatisticsDateRangeWise", ex);
            }
            return result;
        }

        /// <summary>
        /// Saves a batch of prospects through the service's separate NewProspectFM path. It returns
        /// the per-prospect results like NewProspect but logs no message and sends no
        /// notifications.
        /// </summary>
        [HttpPost, Route("NewProspectFM"), ResponseType(typeof(Response))]
        public Response NewProspectFM(List<M_Prospect> req)
        {
            Response result = new Response();
            result.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    int objStatus = 0;
                    List<M_NewProspectResponse> resultSet = _EnquiryManagementService.NewProspectFM(req, out objStatus);
                    if (objStatus > 0 && resultSet != null && resultSet.Any())
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer = new JavaScriptSerializer();
                        javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                        result.Text = javaScriptSerializer.Serialize(resultSet);
                    }
                    else if (objStatus == -99)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                    }
                    else if (objStatus == -1)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in NewProspectFM", ex);
            }
            return result;
        }






        /// <summary>
        /// Sends a text message by filling an HTTP gateway URL template from configuration and
        /// issuing a GET request. It returns the gateway's response body, or an empty string when
        /// there is no phone number, no configuration or a failure.
        /// </summary>
        public string SendSMS_DLT(string PhoneNumbers, string SMSText, string Templateid)
        {
            if (!string.IsNullOrEmpty(PhoneNumbers))
            {
                SMSEntity objBM = new SMSEntity();
                StringBuilder urlHSIndia = new StringBuilder();
                // The configuration supplies the gateway URL template and the placeholder tokens
                // to be replaced in it.
                objBM = _adminService.GetSMSConfiguration();

                if (objBM != null)
                {
                    try
                    {
                        urlHSIndia.Append(objBM.SMS_Gateway_API);
                        // An empty gateway URL in the configuration leaves nothing to call, and
                        // the method falls through to return an empty string.
                        if (urlHSIndia.Length > 0)
                        {
                            // StringBuilder.Replace swaps every occurrence of the configured token
                            // for the phone numbers. The template therefore decides where the
                            // numbers go in the query string.
                            urlHSIndia.Replace(objBM.SMS_Contact_No, PhoneNumbers);
                            // The percent sign is escaped first. Otherwise the "%" inside "%26"
                            // produced from "&" would be escaped again into "%2526". For example,
                            // "50% off & more" becomes "50%25 off %26 more".
                            SMSText = SMSText.Replace("%", "%25").Replace("&", "%26").Replace("#", "%23").Replace("+", "%2B");
                            urlHSIndia.Replace(objBM.SMS_Text, SMSText);
                            urlHSIndia.Replace(objBM.SMS_Template_Id, Templateid);
                            // Make the request
                            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(urlHSIndia.ToString());
                            HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                            StreamReader httpResponseStream = new StreamReader(httpResponse.GetResponseStream());
                            // The gateway's reply is returned as raw text and is not parsed here.
                            return httpResponseStream.ReadToEnd();
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the leads the user can close, stamped with the server's current time. The
        /// service reports no status code, so only a null result counts as NoData.
        /// </summary>
        [HttpPost, Route("GetMyClosableLeads"), ResponseType(typeof(ResponseWithData))]
        public ResponseWithData GetMyClosableLeads(M_SyncRequest req)
        {
            var result = new ResponseWithData();
            try
            {
                // The user, company and dealer ids must all be positive before the service is
                // called.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    var resultSet = _EnquiryManagementService.GetMyClosableLeads(req);
                    if (resultSet != null)
                    {
                        // The time is formatted with FullDateIndia and the invariant culture, so
                        // the output does not depend on the server's regional settings.
                        resultSet.Date = DateTime.Now.ToString(Common.Common.FullDateIndia, CultureInfo.InvariantCulture);
                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer = new JavaScriptSerializer();
                        javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                        result.Data = resultSet;
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetMyClosableLeads", ex);
            }
            return result;
        }

        /// <summary>
        /// Passes a lead to the service's CDMSEnquiry method and returns a fixed confirmation text
        /// in Data when the service reports a positive result.
        /// </summary>
        [HttpPost, Route("SaveCDMSEnquiryStatus"), ResponseType(typeof(Response))]
        public ResponseWithData SaveCDMSEnquiryStatus(VymoLead obj)
        {
            var result = new ResponseWithData();
            try
            {
                // The model goes to the service without null or field checks. Any validation is
                // left to the service, and a thrown exception is caught below.
                int res = _EnquiryManagementService.CDMSEnquiry(obj);
                if (res > 0)
                {
                    result.Type = Common.Common.SuccessResponse;
                    var javaScriptSerializer = new JavaScriptSerializer();
                    javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                    // On success Data is a fixed message, not the saved record.
                    result.Data = ("Record save successfully");
                }
                else
                {
                    // For any non-positive result, a fixed error text is placed in Data and
                    // ErrorOccured in Type.
                    result.Data = ("Error Occured");
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetCDMSEnquiry", ex);
            }
            return result;
        }

        /// <summary>
        /// Passes one lead to the service's GenerateLead method. Success and failure are reported
        /// in the same way as SaveCDMSEnquiryStatus.
        /// </summary>
        [HttpPost, Route("GenerateVyomLead"), ResponseType(typeof(Response))]
        public ResponseWithData GenerateVyomLead(VymoLead obj)
        {

            var result = new ResponseWithData();
            try
            {
                int res = _EnquiryManagementService.GenerateLead(obj);
                if (res > 0)
                {
                    result.Type = Common.Common.SuccessResponse;
                    var javaScriptSerializer = new JavaScriptSerializer();
                    javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                    result.Data = ("Record save successfully");
                }
                else
                {
                    result.Data = ("Error Occured");
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetCDMSEnquiry", ex);
            }
            return result;
        }
        /// <summary>
        /// GET action with no input that asks the service's GenerateLeadV1 to generate leads in
        /// bulk. The service picks the records itself, and a positive result is reported as
        /// success.
        /// </summary>
        [HttpGet, Route("GenerateVyomLeadInBulk"), ResponseType(typeof(Response))]
        public ResponseWithData GenerateVyomLeadInBulk()
        {

            var result = new ResponseWithData();
            try
            {
                int res = _EnquiryManagementService.GenerateLeadV1();
                if (res > 0)
                {
                    result.Type = Common.Common.SuccessResponse;
                    var javaScriptSerializer = new JavaScriptSerializer();
                    javaScriptSerializer.MaxJsonLength = Int32.MaxValue;
                    result.Data = ("Record save successfully");
                }
                else
                {
                    result.Data = ("Error Occured");
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetCDMSEnquiry", ex);
            }
            return result;
        }


        /// <summary>
        /// Multipart request that saves one prospect together with consent images. The prospect
        /// JSON comes from the form field "PresaleData" and any number of files may be attached.
        /// The record is saved first, the images are written only after the service succeeds, and
        /// notifications then follow the same rules as NewProspect.
        /// </summary>
        [HttpPost, Route("NewProspectConsentImage"), ResponseType(typeof(Response))]
        public Response NewProspectConsentImage()
        {
            Response result = new Response();
            result.Text = "";
            try
            {
                System.Web.HttpRequest httpRequest = HttpContext.Current.Request;
                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

                // A missing field gives null and an empty one fails Any. Both cases end in the
                // InvalidInput branch at the bottom.
                string data = Convert.ToString(httpRequest.Form["PresaleData"]);
                if (data != null && data.Any())
                {
                    var javaScriptSerializer = new JavaScriptSerializer();
                    var prospect = javaScriptSerializer.Deserialize<M_Prospect>(data);

                    List<string> FileNames = new List<string>();
                    // File names are built only when the first slot holds a named file. A request
                    // whose first slot is empty is saved with no images.
                    if (httpRequest.Files.Count > 0 && !String.IsNullOrEmpty(httpRequest.Files[0].FileName))
                    {
                        for (int i = 0; i < httpRequest.Files.Count; i++)
                        {
                            // A new Random is created for each file in the loop.
                            Random rnd = new Random();
                            System.Web.HttpPostedFile httpPostedFile = httpRequest.Files[i];
                            // Files with zero length are skipped, so the generated names may be
                            // fewer than the uploaded files.
                            if (httpPostedFile != null && httpPostedFile.ContentLength > 0)
                            {
                                string extension = httpPostedFile.FileName.Substring(httpPostedFile.FileName.LastIndexOf('.')).ToLower();
                                // The name joins the tick count, the loop index, an underscore, a
                                // random number and the extension, with no separator between the
                                // ticks and the index. With ticks 123, index 1, random 456 and
                                // ".jpg" it is "1231_456.jpg".
                                string fileName = DateTime.Now.Ticks.ToString() + i.ToString() + "_" + rnd.Next().ToString() + extension;
                                FileNames.Add(fileName);
                            }
                        }
                    }
                    string msg = string.Empty;
                    if (FileNames.Count > 0)
                    {
                        // Validation runs only when at least one name was generated. It checks
                        // every uploaded file against the image extension list and size limit.
                        msg = Common.FileUploadHelper.ValidateMultiFiles(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    }
                    // A validation message stops the request before the service call, so nothing
                    // is saved and no file is written.
                    if (!string.IsNullOrEmpty(msg))
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, msg);
                        return result;
                    }
                    if (FileNames.Count > 0)
                    {
                        // Only the first generated name is stored on the prospect as its consent
                        // image. The other names are used only for the upload.
                        prospect.ConsentImage = FileNames[0];
                    }
                    // The service takes a list, so the single prospect is wrapped in a one-item
                    // list.
                    var models = new List<M_Prospect>();
                    models.Add(prospect);
                    int objStatus = 0;
                    // The same success rule as NewProspect applies: a positive status and a
                    // non-empty result list.
                    List<M_NewProspectResponse> resultSet = _EnquiryManagementService.NewProspectConsentImage(models, out objStatus);
                    if (objStatus > 0 && resultSet != null && resultSet.Any())
                    {
                        // All generated files go to the one configured consent image folder, after
                        // the save has succeeded.
                        string savePath = Common.Common.PresaleConsentImage;
                        Common.FileUploadHelper.UploadMultiFiles(HttpContext.Current, savePath, FileNames);

                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer1 = new JavaScriptSerializer();
                        javaScriptSerializer1.MaxJsonLength = Int32.MaxValue;
                        result.Text = javaScriptSerializer1.Serialize(resultSet);
                        foreach (var prospect1 in resultSet)
                        {
                            // Same rule as NewProspect: log a message for new prospects with a
                            // positive status or for modified ones, and push a notification only
                            // to new ones that have a device key.
                            if ((prospect1.status > 0 && prospect1.IsNew > 0) || (prospect1.IsModified > 0))
                            {
                                var message = string.Empty;
                                if (!string.IsNullOrEmpty(prospect1.SMGRPhNum))
                                {
                                    message = string.Format("{0} - {1}; Ph: {2}", prospect1.SMS, prospect1.Dealer, prospect1.SMGRPhNum);
                                }
                                else
                                {
                                    message = string.Format("{0} - {1}", prospect1.SMS, prospect1.Dealer);
                                }
                                log.Info("NewProspectImage SMS: " + message);
                                if (prospect1.IsNew > 0 && prospect1.PushMessage != null && !string.IsNullOrEmpty(prospect1.PushMessage.devicekey))
                                {

                                    var pm = new PushMessage();
                                    pm.Details = prospect1.PushMessage.Details;
                                    pm.Type = prospect1.PushMessage.Type;
                                    // Each notification gets its own thread, so sending does not
                                    // delay the response.
                                    Thread trd = new Thread(() =>
                                    {
                                        Common.Common.SendNotification(prospect1.PushMessage.devicekey, pm);
                                    });
                                    trd.Start();

                                }
                            }
                        }
                    }
                    else if (objStatus == -99)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                    }
                    else if (objStatus == -1)
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                    }
                    else
                    {
                        result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in NewProspectImage", ex);
            }
            return result;
        }

        /// <summary>
        /// Asks the service to send a consent message to a mobile number. Results are reported in
        /// plain text, with literal Type values for the failure cases.
        /// </summary>
        [HttpPost, Route("SendMessageOfConsent"), ResponseType(typeof(Response))]
        public Response SendMessageOfConsent(Consent_Number model)
        {
            Response result = new Response();
            result.Text = "";
            try
            {
                // The number must be exactly 10 characters long, and its characters are not
                // checked further. A null model makes this line throw, and the catch reports
                // ErrorOccured.
                if (!string.IsNullOrEmpty(model.MobileNumber) && model.MobileNumber.Length == 10)
                {
                    int objStatus = 0;
                    // The service writes objStatus through the out parameter, but the assignment
                    // happens after the call, so objStatus ends up holding the method's return
                    // value.
                    objStatus = _EnquiryManagementService.SendConsentMessage(model.MobileNumber, out objStatus);
                    if (objStatus > 0)
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer1 = new JavaScriptSerializer();
                        javaScriptSerializer1.MaxJsonLength = int.MaxValue;
                        result.Text = "Consent Message Sent to the Customer";
                    }
                    else
                    {
                        // Failures in this action use the literal strings "$500" and "$400" as
                        // Type rather than FailResponseFormat.
                        result.Type = "$500";
                        result.Text = "An unexpected error occured, please try again later";
                    }
                }
                else
                {
                    result.Type = "$400";
                    result.Text = "Invalid Mobile Number";
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // Only the exception message is appended to the log text here, and no exception
                // object is passed to log.Error.
                log.Error("Error in SendMessageOfConsent" + ex.Message);
            }
            return result;
        }


        /// <summary>
        /// Looks up the consent status for a mobile number and returns it as JSON in Text. It
        /// applies the same 10-character rule as SendMessageOfConsent.
        /// </summary>
        [HttpPost, Route("GetConsentEnquiryStatus"), ResponseType(typeof(Response))]
        public Response GetConsentEnquiryStatus(Consent_Number model)
        {
            Consent_Status objRequest = new Consent_Status();
            Response result = new Response();
            try
            {
                if (!string.IsNullOrEmpty(model.MobileNumber) && model.MobileNumber.Length == 10)
                {
                    int objStatus = 0;
                    // The result object created before the try is replaced by whatever the service
                    // returns.
                    objRequest = _EnquiryManagementService.GetConsentStatus(model.MobileNumber, out objStatus);
                    if (objStatus > 0)
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var javaScriptSerializer1 = new JavaScriptSerializer();
                        javaScriptSerializer1.MaxJsonLength = int.MaxValue;
                        // On a positive status the whole Consent_Status object is serialized into
                        // Text.
                        result.Text = javaScriptSerializer1.Serialize(objRequest);
                    }
                    else
                    {
                        // A non-positive status is reported with the literal Type "$404" and a
                        // message asking for the number used on the enquiry.
                        result.Type = "$404";
                        result.Text = "Mobile number not found/Enter mobile number registered on enquiry";
                    }
                }
                else
                {
                    result.Type = "$400";
                    result.Text = "Invalid Mobile Number";
                }
            }
            catch (Exception ex)
            {
                result.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetConsentEnquiryStatus" + ex.Message);
            }
            return result;
        }


    }

}
