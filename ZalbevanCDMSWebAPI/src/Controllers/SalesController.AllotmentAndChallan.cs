/*
 * Four POST endpoints carry a tractor sale through allotment and delivery: looking up a tractor
 * for a sales order, saving an allotment, attaching an uploaded image to an allotment, and saving
 * a batch of delivery challans. Each endpoint checks its input first and then calls the shared
 * _SalesService. The service reports a status code, through a ref int for three endpoints and as
 * the return value for the attachment save. The endpoint maps that code onto a Response whose Type
 * is either the success marker or a formatted failure code and message, and whose Text carries the
 * payload on success. Push notifications and challan SMS messages are started on separate threads
 * only after the response fields are set, and the method returns without waiting for them. Any
 * exception is logged and turned into the generic error response.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Account;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Looks up the tractor that can be allotted to a sales order. Besides the status code, the
        /// service fills AllottedCustomer or Store for the failure messages that name who holds the
        /// tractor or where it is.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetTractorDetails")]
        public Response GetTractorDetails(M_GetTractorDetails req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // All four ids must be positive. A null req short-circuits before any member is
                // read, so a missing body gives the invalid-input response instead of an
                // exception.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0)
                {
                    int Result = 0;
                    string AllottedCustomer = string.Empty;
                    string Store = string.Empty;
                    // Which ref string the service fills depends on the code. -5 and -7 quote
                    // AllottedCustomer, while -3, -6, -8, -14 and -16 quote Store. Both start as
                    // empty strings, so an unfilled one yields an empty name in the message.
                    M_GetTractorDetailsResponse objGetTractorDetailsResponse = _SalesService.GetTractorDetails(req, ref Result, ref AllottedCustomer, ref Store);
                    // Success needs all three conditions. A positive Result whose response has an
                    // empty ChasisNo matches none of the negative branches below and ends in the
                    // final "Some issue occurred" branch.
                    if (Result > 0 && objGetTractorDetailsResponse != null && !string.IsNullOrEmpty(objGetTractorDetailsResponse.ChasisNo))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var serializer = new JavaScriptSerializer();
                        // Raising MaxJsonLength to Int32.MaxValue removes JavaScriptSerializer's
                        // much smaller default limit, so a large details object serializes instead
                        // of throwing.
                        serializer.MaxJsonLength = Int32.MaxValue;
                        response.Text = serializer.Serialize(objGetTractorDetailsResponse);
                    }
                    else if (Result == -99)
                    {
                        // Only -99 is reported with ResponseCode.Error. Every other non-success
                        // code uses ResponseCode.Fail with a message specific to that code.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Result == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Result == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else if (Result == -3)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is in " + Store.Trim() + " stock");
                    }
                    else if (Result == -4)
                    {
                        // Codes -4 and -11 give the same text, so the client cannot tell them
                        // apart from this message alone.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor received but pending for PDI");
                    }
                    else if (Result == -5)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor already allotted to '" + AllottedCustomer.Trim() + "'.");
                    }
                    else if (Result == -6)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor is in Allotment of '" + Store.Trim() + "'.");
                    }
                    else if (Result == -7)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor has been Delivered to '" + AllottedCustomer.Trim() + "'.");
                    }
                    else if (Result == -8)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor has been Delivered at '" + Store.Trim() + "'.");
                    }
                    else if (Result == -9)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, " This tractor chassis no is wrong");
                    }
                    else if (Result == -11)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor received but pending for PDI");
                    }
                    else if (Result == -12)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Please complete the Re PDI of this chassis number before starting the allotment process");
                    }
                    else if (Result == -13)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is billed to you");
                    }
                    else if (Result == -14)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is billed to " + Store);
                    }
                    else if (Result == -15)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to you but pending for Receiving and PDI process");
                    }
                    else if (Result == -16)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to " + Store + " dealer ");
                    }
                    else
                    {
                        // Catches every code without its own branch, such as 0, -10 or anything
                        // below -16, and also the positive-but-empty-chassis case described above.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occurred");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // An exception from the service call or from serialization leaves Text as the
                // empty string set at the start and reports only the generic error.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorDetails", ex);
            }
            return response;
        }

        /// <summary>
        /// Saves the allotment of a specific chassis to a sales order. On success it may also push
        /// a readiness notification to the device key the service returns.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveAllotmentWithOE")]
        public Response SaveAllotmentWithOE(M_SaveAllotment req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Chassis, engine, material and colour must be non-empty. AllotmentDate is
                // optional: blank or whitespace passes, otherwise it must be a valid DD_MM_YYYY
                // date, so a malformed date is rejected here before the service is called.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0 &&
                    !String.IsNullOrEmpty(req.ChasisNo) && !String.IsNullOrEmpty(req.EngineNo) && !String.IsNullOrEmpty(req.Material) && !String.IsNullOrEmpty(req.Colour) &&
                    (string.IsNullOrWhiteSpace(req.AllotmentDate) || Common.Common.IsValidDate(req.AllotmentDate, Common.Common.DD_MM_YYYY)))
                {
                    // The date on req is normalised in place before the service sees it. Blank
                    // becomes null, so no date is passed on. A valid date is rewritten from
                    // DD_MM_YYYY into the FullDateDB format the service expects.
                    if (string.IsNullOrWhiteSpace(req.AllotmentDate))
                    {
                        req.AllotmentDate = null;
                    }
                    else
                    {
                        req.AllotmentDate = Common.Common.FormatDate(req.AllotmentDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    int Result = 0;
                    // The service fills these two dates only for use in the -10 message, which
                    // quotes them as the lower bounds the allotment date failed to meet.
                    string receivedDate = string.Empty, salesDate = string.Empty;
                    var objResult = _SalesService.SaveAllotmentWithOE(req, ref Result, ref receivedDate, ref salesDate);
                    if (Result > 0)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        // On success Text holds the positive Result as plain text, not JSON,
                        // unlike the other endpoints here.
                        response.Text = Result.ToString();

                        // objResult is only read on the success path. A notification is sent only
                        // when the service supplies a device key and a positive notification Type.
                        if (!string.IsNullOrEmpty(objResult.DeviceKey) && objResult.Type > 0)
                        {
                            log.Info("Readiness Notification Device: " + objResult.DeviceKey + ", Message: " + objResult.Message);
                            Common.PushMessage objPushMessage = new Common.PushMessage();
                            // The message object carries the service's notification id and text as
                            // its payload. Its Type is copied separately onto the push message.
                            var message = new BusinessModel.Presales.M_No_Data_Message() { NotificationId = objResult.NotificationId, Info = objResult.Message };
                            objPushMessage.Details = message;
                            objPushMessage.Type = objResult.Type;

                            // Sending runs on a new thread, so the HTTP response does not wait for
                            // delivery. The lambda captures objResult and objPushMessage, which
                            // are not changed after this point.
                            Thread thread = new Thread(() =>
                            {
                                Common.Common.SendNotification(objResult.DeviceKey, objPushMessage);
                            });
                            thread.Start();
                        }
                    }
                    else if (Result == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Result == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Result == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else if (Result == -3)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan already done for this allotment.");
                    }
                    else if (Result == -4)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Chassis Number already in use");
                    }
                    else if (Result == -5)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chassis Number");
                    }
                    else if (Result == -6)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Chassis Number not available in stock");
                    }
                    else if (Result == -7)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "PDI not completed for this Chassis Number");
                    }
                    else if (Result == -8)
                    {
                        // -8 means the sales term already has an allotment, so the client must
                        // edit that allotment rather than create another one.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment already exists for this Sales Term. Please edit the exisitng Sales Term to do changes.");
                    }
                    else if (Result == -9)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Readiness already done for this allotment.");
                    }
                    else if (Result == -10)
                    {
                        // For example, with a sales term dated 05/03 and a receiving date of
                        // 10/03, an allotment dated 08/03 is rejected, and both dates appear in
                        // the text exactly as the service returned them.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment Date should be greater than or equal to Sales Term Date (" + salesDate + ") and Tractor Receiving Date (" + receivedDate + ")");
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
                log.Error("Error in SaveAllotmentWithOE", ex);
            }
            return response;
        }

        /// <summary>
        /// Takes a multipart form. The "photo" field holds JSON allotment metadata and the first
        /// uploaded file is the image. The database record is saved before the file is written to
        /// disk.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveAllotmentAttachment")]
        public Response SaveAllotmentAttachment()
        {
            log.Info("SaveAllotmentAttachment Start");
            Response response = new Response();
            response.Text = "";
            try
            {
                HttpRequest httpRequest = HttpContext.Current.Request;
                // A request with no form fields or no files is rejected at once, so neither
                // deserialization nor file validation runs.
                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    string jsonItem = System.Convert.ToString(httpRequest.Form["photo"]);
                    var JavaScriptSerializer = new JavaScriptSerializer();

                    M_AllotmentAttachment req = JavaScriptSerializer.Deserialize<M_AllotmentAttachment>(jsonItem);

                    // ValidateFile returns an empty string for an acceptable file and a message
                    // otherwise, checked against the image extensions and size limit.
                    var validationResult = FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    // Proceeding needs both a valid file and positive company, dealer, user and
                    // allotment ids.
                    if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.UserId > 0 && req.AllotmentId > 0 && string.IsNullOrEmpty(validationResult))
                    {
                        // Only the first file is used, even if the request carries several.
                        HttpPostedFile file = httpRequest.Files[0];
                        // The extension is taken from the last dot and lowercased. The stored name
                        // is FileNo, an underscore, the current tick count and that extension, so
                        // FileNo 12 with "Photo.JPG" becomes "12_<ticks>.jpg".
                        string ext = file.FileName.Substring(file.FileName.LastIndexOf('.')).ToLower();
                        string fileName = System.Convert.ToString(req.FileNo) + "_" + DateTime.Now.Ticks.ToString() + ext;
                        req.FileName = fileName;

                        // The record is saved before the upload, and the file is written only when
                        // Result is positive, so a rejected save writes nothing to disk.
                        int Result = _SalesService.SaveAllotmentAttachment(req);
                        if (Result > 0)
                        {
                            // Both path formats take the company and dealer ids, so each dealer's
                            // attachments go under their own folder.
                            string savePath = string.Format(Common.Common.AllotmentAttachementSavePath, req.CompanyId, req.DealerId);
                            string getPath = string.Format(Common.Common.AllotmentAttachementGetPath, req.CompanyId, req.DealerId);

                            // UploadFile reads the file from the current request context itself,
                            // so it is stored under the generated fileName, not the client's name.
                            FileUploadHelper.UploadFile(HttpContext.Current, savePath, fileName);

                            M_SaveAttachmentResponse objResponse = new M_SaveAttachmentResponse();
                            objResponse.FileId = Result;
                            // Url appends the name directly to getPath, while FilePath joins
                            // savePath and the name with "/".
                            objResponse.Url = getPath + fileName;
                            objResponse.FilePath = savePath + "/" + fileName;

                            var serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            response.Text = serializer.Serialize(objResponse);
                            response.Type = Common.Common.SuccessResponse;
                        }
                        else if (Result == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (Result == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (Result == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                        }
                        else
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else if (validationResult != "")
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, validationResult);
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

        /// <summary>
        /// Saves one or more delivery challans in a single request. Each saved challan may trigger
        /// a push notification to an installer and an SMS to the customer.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveDeliveryChallan")]
        public Response SaveDeliveryChallan(M_SaveDeliveryChallan_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // The list must exist and hold at least one challan before any item is examined.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallans != null && req.DeliveryChallans.Any())
                {
                    // One bad item rejects the whole batch. Every challan needs positive
                    // sales-order and allotment ids, and install and delivery dates in FullDateDB
                    // format, not the DD_MM_YYYY format that the allotment endpoint accepts.
                    if (!req.DeliveryChallans.Any(dc => dc.SalesOrderId <= 0 || dc.AllotmentId <= 0 || !Common.Common.IsValidDate(dc.InstallDate, Common.Common.FullDateDB) || !Common.Common.IsValidDate(dc.DeliveryDate, Common.Common.FullDateDB)))
                    {
                        int Result = 0;
                        string AllotmentDate = string.Empty;
                        string SaleReturnDate = string.Empty;

                        // The service returns one result per challan plus an overall Result. It
                        // fills AllotmentDate or SaleReturnDate only for the -15 and -16 messages.
                        List<M_DeliveryChallan_Result> objResult = _SalesService.SaveDeliveryChallan(req, ref Result, ref AllotmentDate, ref SaleReturnDate);
                        // A positive overall Result with a null or empty list falls to the final
                        // "Some issue occured" branch.
                        if (Result > 0 && objResult != null && objResult.Any())
                        {
                            var serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            response.Type = Common.Common.SuccessResponse;
                            // The whole result list is serialized into Text before any
                            // notification or SMS is started, so their outcome cannot change the
                            // reply.
                            response.Text = serializer.Serialize(objResult);

                            // The DCSMS setting acts as a switch: when it is empty, no SMS is sent
                            // for any challan.
                            string DCSMS = Common.Common.DCSMS;

                            foreach (var dc in objResult)
                            {
                                // Pushes are decided per challan, so only items with their own
                                // positive Result and a device key notify an installer, even
                                // inside a successful batch.
                                if (!string.IsNullOrEmpty(dc.PushMessage.devicekey) && dc.Result > 0)
                                {
                                    log.Info("Installer Notification Device: " + dc.PushMessage.devicekey + ", Object: " + serializer.Serialize(dc.PushMessage.Details));

                                    Common.PushMessage objPushMessage = new Common.PushMessage();
                                    objPushMessage.Details = dc.PushMessage.Details;
                                    objPushMessage.Type = dc.PushMessage.Type;
                                    // Each push gets its own thread, and the HTTP reply does not
                                    // wait for it. The foreach variable is a fresh copy each
                                    // iteration in C#, so each thread sends its own challan's
                                    // device key.
                                    Thread thread = new Thread(() =>
                                    {
                                        Common.Common.SendNotification(dc.PushMessage.devicekey, objPushMessage);
                                    });
                                    thread.Start();
                                }
                                if (!string.IsNullOrEmpty(DCSMS) && !string.IsNullOrEmpty(dc.CustomerContactNo))
                                {
                                    // The template is fetched by the key "DCSMS_APP" once for
                                    // every challan that has a contact number. Without a template
                                    // or template text, that customer gets no SMS.
                                    SMS_Text_Entity objMessage = _AccountService.FetchSMS_DLT("DCSMS_APP");
                                    if (objMessage != null)
                                    {
                                        if (objMessage.SMS_Text != null)
                                        {
                                            // The placeholders are filled in order: {0} with the
                                            // customer name, or "Customer" when it is empty, {1}
                                            // with the Android app link and {2} with the iOS link.
                                            // For example, "Dear {0}" with no name becomes "Dear
                                            // Customer".
                                            objMessage.SMS_Text = objMessage.SMS_Text.Replace("{0}", !string.IsNullOrEmpty(dc.CustomerName) ? dc.CustomerName : "Customer").Replace("{1}", Common.Common.Cust_App_Android_Link).Replace("{2}", Common.Common.Cust_App_iOS_Link);

                                            // The SMS goes out on its own thread to the challan's
                                            // contact number, so a slow gateway does not delay the
                                            // response.
                                            Thread thread = new Thread(() =>
                                            {
                                                Common.Common.SendSMS_DLT(dc.CustomerContactNo, objMessage.SMS_Text, "1");
                                            });
                                            thread.Start();
                                        }
                                    }
                                }
                            }
                        }
                        else if (Result == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (Result == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (Result == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan Document not found");
                        }
                        else if (Result == -3)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Allotment Document not found");
                        }
                        else if (Result == -4)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Zalbevan Vehicle Purchased Decision not found");
                        }
                        else if (Result == -5)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Lead");
                        }
                        else if (Result == -6)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                        }
                        else if (Result == -7)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                        }
                        else if (Result == -8)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else if (Result == -9)
                        {
                            // -9 and -10 concern the chassis of some challan in the batch, but the
                            // message does not say which one.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan already done for this Chasis Number");
                        }
                        else if (Result == -10)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chasis Number");
                        }
                        else if (Result == -11)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Lead Already Closed");
                        }
                        else if (Result == -12)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan Update");
                        }
                        else if (Result == -13)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Tractor Readiness should be done before doing Delivery Challan");
                        }
                        else if (Result == -14)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some Accessories are less in quantity (or) not available in stock");
                        }
                        else if (Result == -15)
                        {
                            // The date quoted here is the one the service returned, so the client
                            // sees the allotment date its delivery date must not precede.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Allotment Date (" + AllotmentDate + ")");
                        }
                        else if (Result == -16)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan Date should be greater than or equal to Sale Return Date (" + SaleReturnDate + ")");
                        }
                        else
                        {
                            // Any status without its own branch, including 0 and codes below -16,
                            // ends here.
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
                // An exception after Text was set, for example while starting notifications or
                // fetching the SMS template, still changes Type to the error response, but Text
                // keeps the serialized results.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveDeliveryChallan", ex);
            }
            return response;
        }
    }
}
