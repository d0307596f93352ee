/*
 * Exposes HTTP POST endpoints on the sales controller for attachment uploads, invoice collections
 * and delivery challan saving. Each attachment endpoint reads a multipart form with a JSON "photo"
 * field and one file. It checks the ids and the file, builds a unique file name and asks the sales
 * service to record it. Only when the service returns a positive id does it write the file to a
 * company and dealer folder and return the id, URL and path. The delivery challan endpoint checks
 * every challan, saves them in one service call, maps negative return codes to messages, and on
 * success sends push notifications and SMS on background threads. Every endpoint returns a
 * Response whose Type holds the success value or a formatted failure, with Text carrying JSON on
 * success.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Account;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using Unity;
using System.Linq;
using System.Threading;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        #region FM_SaveSalesOrderAttachment 

        /// <summary>
        /// Saves one sales order attachment. The request carries no bound parameter because the
        /// data arrives as multipart form content read from the current HttpContext. The row is
        /// stored through the service first, and the file is written to disk only after a positive
        /// id comes back. If the disk write throws afterwards, the catch still reports an error
        /// even though the row was already saved. Text stays empty on every failure path, so
        /// callers must read Type to tell success from failure.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_SaveSalesOrderAttachment")]
        public Response FM_SaveSalesOrderAttachment()
        {
            log.Info("SaveSalesOrderAttachment Start");
            Response response = new Response();
            response.Text = "";

            try
            {
                // Both a form field and at least one file are required. Without either, the method
                // returns InvalidInput before any deserialization or validation runs.
                HttpRequest request = HttpContext.Current.Request;
                if (request.Form.Count == 0 || request.Files.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    // The "photo" form field is expected to hold JSON for the attachment model. A
                    // missing field converts to null, and deserialization then yields a null val,
                    // which the check below rejects.
                    var pData = Convert.ToString(request.Form["photo"]);
                    M_SalesOrderAttachment val = new JavaScriptSerializer().Deserialize<M_SalesOrderAttachment>(pData);
                    // Validation runs on the current request's files before the id checks, so its
                    // message is available to the else-if branch below. An empty or null result
                    // means the file passed the image extension and size limits.
                    var objValidateFile = FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);

                    // Sales order attachments additionally require a positive IdTypeId and
                    // SalesOrderId, unlike the allotment and delivery challan variants. All id
                    // checks and file validation must pass together before anything is saved.
                    if (val != null && val.CompanyId > 0 && val.DealerId > 0 && val.UserId > 0 && val.IdTypeId > 0 && val.SalesOrderId > 0 && string.IsNullOrEmpty(objValidateFile))
                    {
                        // Only the first uploaded file is used. Any further files in the request
                        // are ignored.
                        var file = request.Files[0];
                        // Takes the extension from the last dot and lowercases it, so
                        // "scan.v2.JPG" gives ".jpg". A name with no dot makes LastIndexOf return
                        // -1 and Substring throw, which ends in the catch below.
                        var _fileExtension = file.FileName.Substring(file.FileName.LastIndexOf('.')).ToLower();
                        // The name is FileNo, an underscore, the current tick count and the
                        // extension. For example, FileNo 3, ticks 1234 and ".jpg" give
                        // "3_1234.jpg". The tick count keeps repeated uploads for the same FileNo
                        // from sharing a name.
                        var filenName = Convert.ToString(val.FileNo) + '_' + DateTime.Now.Ticks.ToString() + _fileExtension;
                        // The generated name is stored on the model so the service records the
                        // same name that is written to disk.
                        val.FileName = filenName;
                        // A positive return is the new attachment id. The service uses -99, -1 and
                        // -2 as known failure codes, and any other non-positive value falls to the
                        // generic message.
                        int fileId = _SalesService.FM_SaveSalesOrderAttachment(val);
                        if (fileId > 0)
                        {
                            // CompanyId and DealerId are the two format arguments, so files are
                            // grouped per company and dealer. The save path is where the file is
                            // written, and the get path is the base the client uses to fetch it.
                            var filePath = string.Format(Common.Common.SalesOrderAttachementSavePath, val.CompanyId, val.DealerId);
                            var getPath = string.Format(Common.Common.SalesOrderAttachementGetPath, val.CompanyId, val.DealerId);
                            // Writes the uploaded file under the generated name into filePath.
                            // This happens only after the database row exists.
                            FileUploadHelper.UploadFile(HttpContext.Current, filePath, filenName, 0);
                            M_SaveAttachmentResponse objResult = new M_SaveAttachmentResponse();
                            objResult.FileId = fileId;
                            // Url is the get path with the file name appended directly. FilePath
                            // joins the save path and name with an explicit "/".
                            objResult.Url = getPath + filenName;
                            objResult.FilePath = filePath + "/" + filenName;
                            JavaScriptSerializer serializer = new JavaScriptSerializer();
                            // Raises the serializer's length limit from its default so large
                            // payloads do not make Serialize throw.
                            serializer.MaxJsonLength = Int32.MaxValue;
                            response.Text = serializer.Serialize(objResult);
                            response.Type = Common.Common.SuccessResponse;
                        }
                        else if (fileId == -99)
                        {
                            // -99 from the service is reported with the Error response code, while
                            // the other codes use Fail.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (fileId == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (fileId == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                        }
                        else
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else if (objValidateFile != "")
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, objValidateFile);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveSalesOrderAttachment", ex);
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("SaveSalesOrderAttachment End");
            return response;
        }

        #endregion

        #region FM_SaveAllotmentAttachment 

        /// <summary>
        /// Saves one allotment attachment. It uses the same form-plus-file flow as the sales order
        /// endpoint but requires AllotmentId instead of the sales order and id-type fields. It
        /// stores through the allotment service call and the allotment save and get paths, and the
        /// service's -2 code is reported as an invalid allotment.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_SaveAllotmentAttachment")]
        public Response FM_SaveAllotmentAttachment()
        {
            log.Info("SaveAllotmentAttachment Start");
            Response response = new Response();
            response.Text = "";

            try
            {
                HttpRequest request = HttpContext.Current.Request;
                // Requires both form data and a file before any parsing happens.
                if (request.Form.Count == 0 || request.Files.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    var pData = Convert.ToString(request.Form["photo"]);
                    M_AllotmentAttachment val = new JavaScriptSerializer().Deserialize<M_AllotmentAttachment>(pData);
                    // Uses the same image extension and size limits as the other attachment
                    // endpoints.
                    var objValidateFile = FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);

                    // Requires positive company, dealer, user and allotment ids, and a passing
                    // file validation, before the file name is built.
                    if (val != null && val.CompanyId > 0 && val.DealerId > 0 && val.UserId > 0 && val.AllotmentId > 0 && string.IsNullOrEmpty(objValidateFile))
                    {
                        var file = request.Files[0];
                        // A file name with no dot makes Substring throw here, and the catch below
                        // handles it.
                        var _fileExtension = file.FileName.Substring(file.FileName.LastIndexOf('.')).ToLower();
                        // Uses the same FileNo, underscore, ticks and extension naming as the
                        // sales order endpoint, so the ticks keep names distinct per upload.
                        var filenName = Convert.ToString(val.FileNo) + '_' + DateTime.Now.Ticks.ToString() + _fileExtension;
                        val.FileName = filenName;
                        // The record is saved before the file is written. A non-positive id means
                        // nothing is written to disk.
                        int fileId = _SalesService.FM_SaveAllotmentAttachment(val);
                        if (fileId > 0)
                        {
                            // The allotment folders are also split by CompanyId and DealerId.
                            var filePath = string.Format(Common.Common.AllotmentAttachementSavePath, val.CompanyId, val.DealerId);
                            var getPath = string.Format(Common.Common.AllotmentAttachementGetPath, val.CompanyId, val.DealerId);
                            FileUploadHelper.UploadFile(HttpContext.Current, filePath, filenName, 0);
                            M_SaveAttachmentResponse objResult = new M_SaveAttachmentResponse();
                            objResult.FileId = fileId;
                            objResult.Url = getPath + filenName;
                            objResult.FilePath = filePath + "/" + filenName;
                            JavaScriptSerializer serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            response.Text = serializer.Serialize(objResult);
                            response.Type = Common.Common.SuccessResponse;
                        }
                        else if (fileId == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (fileId == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (fileId == -2)
                        {
                            // -2 is the service's code for an allotment that does not exist or
                            // cannot take the attachment, and it is reported as "Invalid
                            // Allotment".
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                        }
                        else
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else if (objValidateFile != "")
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, objValidateFile);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveAllotmentAttachment", ex);
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }

            log.Info("SaveAllotmentAttachment End");
            return response;
        }

        #endregion

        #region FM_SaveDeliveryChallanAttachment 

        /// <summary>
        /// Saves one delivery challan attachment. It follows the same sequence as the other
        /// attachment endpoints: check the form and file, build the name, save through the service,
        /// then write the file only on a positive id. It keys on DeliveryChallanId and uses the
        /// delivery challan folders.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_SaveDeliveryChallanAttachment")]
        public Response FM_SaveDeliveryChallanAttachment()
        {
            log.Info("SaveDeliveryChallanAttachment Start");
            Response response = new Response();
            response.Text = "";

            try
            {
                HttpRequest request = HttpContext.Current.Request;
                if (request.Form.Count == 0 || request.Files.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    var pData = Convert.ToString(request.Form["photo"]);
                    M_DeliveryChallanAttachment val = new JavaScriptSerializer().Deserialize<M_DeliveryChallanAttachment>(pData);
                    // Validation runs against the current request before the ids are checked, so
                    // its message can be reported when the ids are valid but the file is not.
                    var objValidateFile = FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);

                    // DeliveryChallanId must be positive along with the company, dealer and user
                    // ids.
                    if (val != null && val.CompanyId > 0 && val.DealerId > 0 && val.UserId > 0 && val.DeliveryChallanId > 0 && string.IsNullOrEmpty(objValidateFile))
                    {
                        var file = request.Files[0];
                        var _fileExtension = file.FileName.Substring(file.FileName.LastIndexOf('.')).ToLower();
                        var filenName = Convert.ToString(val.FileNo) + '_' + DateTime.Now.Ticks.ToString() + _fileExtension;
                        val.FileName = filenName;
                        // The service must see FileName already set, which is why the name is
                        // assigned to the model before this call.
                        int fileId = _SalesService.FM_SaveDeliveryChallanAttachment(val);
                        if (fileId > 0)
                        {
                            var filePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, val.CompanyId, val.DealerId);
                            var getPath = string.Format(Common.Common.DeliveryChallanAttachementGetPath, val.CompanyId, val.DealerId);
                            // Writes the file only after the service confirms the record with a
                            // positive id.
                            FileUploadHelper.UploadFile(HttpContext.Current, filePath, filenName, 0);
                            M_SaveAttachmentResponse objResult = new M_SaveAttachmentResponse();
                            objResult.FileId = fileId;
                            objResult.Url = getPath + filenName;
                            objResult.FilePath = filePath + "/" + filenName;
                            JavaScriptSerializer serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            response.Text = serializer.Serialize(objResult);
                            response.Type = Common.Common.SuccessResponse;
                        }
                        else if (fileId == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (fileId == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (fileId == -2)
                        {
                            // -2 is reported here as an invalid delivery challan. The same numeric
                            // code carries a different message in each attachment endpoint.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                        }
                        else
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else if (objValidateFile != "")
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, objValidateFile);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveDeliveryChallanAttachment", ex);
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }

            log.Info("SaveDeliveryChallanAttachment End");
            return response;
        }

        #endregion

        #region FM_GetInvoicesCollection

        /// <summary>
        /// Returns invoice collection data for a user, company and dealer. There is no file
        /// handling and no start or end logging here. Any non-null service result, even an empty
        /// collection, counts as success and is serialized into Text. A null result gives "No
        /// Record Found" with the Fail code.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_GetInvoicesCollection")]
        public Response FM_GetInvoicesCollection(M_Lead_Request req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // A null body from model binding fails this check and yields InvalidInput instead
                // of throwing.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    var objResult = _SalesService.FM_GetInvoicesCollection(req);
                    if (objResult != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = Int32.MaxValue;
                        // Serialization happens after Type is set. If it throws, the catch
                        // overwrites Type with the error response.
                        response.Text = serializer.Serialize(objResult);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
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
                log.Error("Error in GetFMInvoices", ex);
            }
            return response;
        }

        #endregion



        #region  SaveDeliveryChallanNew

        /// <summary>
        /// Saves one or more delivery challans in a single service call and then notifies
        /// installers and customers. Validation is all-or-nothing: one bad challan rejects the
        /// whole request. The service reports its outcome through returnId and two date strings
        /// passed by ref. Each negative code maps to a specific message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveDeliveryChallanNewConsent")]
        public Response SaveDeliveryChallanNewConsent(M_SaveDeliveryChallan_Request req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // The request must contain at least one challan. A null or empty list is
                // InvalidInput.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallans != null && req.DeliveryChallans.Any())
                {
                    // Any challan with a non-positive SalesOrderId or AllotmentId, or with an
                    // install or delivery date that does not parse in the FullDateDB format, marks
                    // the whole batch invalid.
                    bool boolInValid = req.DeliveryChallans.Any(dc =>
                            dc.SalesOrderId <= 0
                            || dc.AllotmentId <= 0
                            || !Common.Common.IsValidDate(dc.InstallDate, Common.Common.FullDateDB)
                            || !Common.Common.IsValidDate(dc.DeliveryDate, Common.Common.FullDateDB));
                    if (!boolInValid)
                    {
                        // returnId starts at 0. If the service leaves it at 0, the result falls
                        // through to the generic "Some issue occured" branch.
                        int returnId = 0;
                        // These are filled by the service only for use in the -15 and -16
                        // messages, which quote the date the challan date must not precede.
                        string outAllotmentDate = string.Empty;
                        string outSalesReturnDate = string.Empty;
                        var objResultList = _SalesService.SaveDeliveryChallanNew(req, ref returnId, ref outAllotmentDate, ref outSalesReturnDate);
                        // Success needs both a positive returnId and a non-empty result list. A
                        // positive id with an empty list falls to the generic else branch.
                        if (returnId > 0 && objResultList != null && objResultList.Any())
                        {
                            JavaScriptSerializer serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            response.Type = Common.Common.SuccessResponse;
                            // The response is complete before notifications start. Sending happens
                            // afterwards, but an exception thrown in the loop below still reaches
                            // the catch and replaces Type with the error, leaving this Text in
                            // place.
                            response.Text = serializer.Serialize(objResultList);

                            // A non-empty DCSMS setting enables the customer SMS below. When it is
                            // empty, no SMS is sent for any challan.
                            var strDisableDCMSG = Common.Common.DCSMS;

                            foreach (var objResult in objResultList)
                            {
                                // Push notifications go only to results that have a device key and
                                // a positive Result, so failed items in the batch are skipped.
                                if (!string.IsNullOrEmpty(objResult.PushMessage.devicekey) && objResult.Result > 0)
                                {
                                    log.Info($"Installer Notification Device: {objResult.PushMessage.devicekey}, Object: {serializer.Serialize(objResult.PushMessage.Details)}");
                                    // Details and Type are copied into a new PushMessage before
                                    // the thread starts. The thread then uses that object instead
                                    // of reading the result's message later.
                                    PushMessage pm = new PushMessage();
                                    pm.Details = objResult.PushMessage.Details;
                                    pm.Type = objResult.PushMessage.Type;
                                    // Sending runs on its own thread and is not awaited. Its
                                    // errors fall outside this method's try block and never change
                                    // the response.
                                    Thread oThread = new Thread(delegate ()
                                    {
                                        Common.Common.SendNotification(objResult.PushMessage.devicekey, pm);
                                    });
                                    oThread.Start();
                                }
                                if (!string.IsNullOrEmpty(strDisableDCMSG) && !string.IsNullOrEmpty(objResult.CustomerContactNo))
                                {
                                    // The SMS template is fetched again for each result because
                                    // Replace assigns back into SMS_Text. A single shared template
                                    // would carry the first customer's substituted text into later
                                    // messages.
                                    var objMessage = _AccountService.FetchSMS_DLT("DCSMS_APP");
                                    if (objMessage != null && objMessage.SMS_Text != null)
                                    {
                                        // Placeholder {0} becomes the customer name, or "Customer"
                                        // when the name is empty. {1} and {2} become the Android
                                        // and iOS app links. For example, "Hi {0}" with no name
                                        // becomes "Hi Customer".
                                        objMessage.SMS_Text = objMessage.SMS_Text.Replace("{0}", !string.IsNullOrEmpty(objResult.CustomerName) ? objResult.CustomerName : "Customer").Replace("{1}", Common.Common.Cust_App_Android_Link).Replace("{2}", Common.Common.Cust_App_iOS_Link);
                                        // Each SMS is sent on a separate unawaited thread. The
                                        // lambda captures this iteration's objResult and
                                        // objMessage, so each thread sends its own text to its own
                                        // number.
                                        Thread oThread = new Thread(delegate ()
                                        {
                                            Common.Common.SendSMS_DLT(objResult.CustomerContactNo, objMessage.SMS_Text, "1");
                                        });
                                        oThread.Start();
                                    }
                                }
                            }
                        }
                        else if (returnId == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (returnId == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (returnId == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan Document not found");
                        }
                        else if (returnId == -3)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment Document not found");
                        }
                        else if (returnId == -4)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Zalbevan Vehicle Purchased Decision not found");
                        }
                        else if (returnId == -5)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Lead");
                        }
                        else if (returnId == -6)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                        }
                        else if (returnId == -7)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                        }
                        else if (returnId == -8)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else if (returnId == -9)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan already done for this Chasis Number");
                        }
                        else if (returnId == -10)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chasis Number");
                        }
                        else if (returnId == -11)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Lead Already Closed");
                        }
                        else if (returnId == -12)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan Update");
                        }
                        else if (returnId == -13)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Tractor Readiness should be done before doing Delivery Challan");
                        }
                        else if (returnId == -14)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some Accessories are less in quantity (or) not available in stock");
                        }
                        else if (returnId == -15)
                        {
                            // -15 means a challan date came before the allotment date, and the
                            // service supplies that date in outAllotmentDate so it can be quoted
                            // in the message.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Allotment Date (" + outAllotmentDate + ")");
                        }
                        else if (returnId == -16)
                        {
                            // -16 is the same rule checked against the sale return date, which is
                            // quoted from outSalesReturnDate.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Sale Return Date (" + outSalesReturnDate + ")");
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
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveDeliveryChallan", ex);
            }

            return response;
        }



        #endregion
    }
}
