/*
 * Exposes HTTP POST actions of the sales controller that save invoices, attach a file to a
 * delivery challan, email an invoice with its sales certificate, and record a vehicle stock
 * transfer. Each action follows the same shape: it checks the request's ids and fields, moves
 * dates into the database format, calls a service or helper, and turns the returned status number
 * into a Response. A positive status means success, -99 maps to ResponseCode.Error, and other
 * negatives map to specific Fail messages. Any exception is logged and reported as an error
 * response instead of propagating to the caller.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        #region POST METHODS      

        #region SaveInvoice

        /// <summary>
        /// Saves an invoice and, on success, returns the positive status id as the text. The
        /// invoice code the service writes into sInvoiceCode is not passed back here, unlike
        /// SaveInvoice2.
        /// </summary>
        [System.Web.Http.HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("SaveInvoice")]
        public BusinessModel.Account.Response SaveInvoice(M_SaleInvoice req)
        {
            // Text starts empty so that failure responses carry an empty string rather than null;
            // only the success branch overwrites it.
            BusinessModel.Account.Response r = new BusinessModel.Account.Response();
            r.Text = "";
            try
            {
                // Every header id must be positive and there must be at least one item line. For
                // example, DeliveryChallanId 0 or an empty Items list fails here with InvalidInput
                // before the service is ever called.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0 && req.AllotmentId > 0 && req.DeliveryChallanId > 0 && req.Items != null && req.Items.Any())
                {
                    // An empty InvoiceDate passes through unchanged; a non-empty one must be a
                    // valid date in the DD_MM_YYYY format or the request fails with InvalidInput
                    // below.
                    if (string.IsNullOrEmpty(req.InvoiceDate) || Common.Common.IsValidDate(req.InvoiceDate, Common.Common.DD_MM_YYYY))
                    {
                        if (!string.IsNullOrEmpty(req.InvoiceDate))
                        {
                            // Rewrites the date into the FullDateDB format so the service receives
                            // the database form rather than the client's day-month-year text.
                            req.InvoiceDate = Common.Common.FormatDate(req.InvoiceDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                        }

                        string sInvoiceCode = string.Empty;
                        // The service fills sInvoiceCode by reference and returns a DBResponse
                        // whose StatusId is the outcome: positive on success, a negative code for
                        // each specific rejection.
                        DBResponse DT = _SalesService.SaveInvoice(req, ref sInvoiceCode);

                        if (DT.StatusId > 0)
                        {
                            // On success Text is the status id as a string, e.g. StatusId 152
                            // gives Text "152".
                            r.Type = Common.Common.SuccessResponse;
                            r.Text = DT.StatusId.ToString();
                        }
                        else if (DT.StatusId == -99)
                        {
                            // -99 is the only status reported with ResponseCode.Error; every other
                            // non-positive status uses ResponseCode.Fail.
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (DT.StatusId == -1)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (DT.StatusId == -2)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Lead");
                        }
                        else if (DT.StatusId == -3)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                        }
                        else if (DT.StatusId == -4)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                        }
                        else if (DT.StatusId == -5)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                        }
                        else if (DT.StatusId == -6)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Document");
                        }
                        else if (DT.StatusId == -7)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Performa Field");
                        }
                        else if (DT.StatusId == -8)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Cannot edit Final Invocie");
                        }
                        else if (DT.StatusId == -11)
                        {

                            // For -11 the message appends DT.Date, the date returned by the
                            // service, so the client sees which previous invoice date the new one
                            // must not precede.
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice Date Cannot be Less Than Previous Invoice Date " + DT.Date);
                        }
                        else
                        {
                            // Any status not listed above, including 0, -9 and -10 (which
                            // SaveInvoice2 maps to their own messages), falls through to this
                            // generic message.
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        // Reached when InvoiceDate is non-empty but not a valid date in the
                        // DD_MM_YYYY format.
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception Ex)
            {
                // Exceptions from validation, date formatting or the service all end here and
                // become an error response, with the exception logged.
                r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveInvoice", Ex);
            }
            return r;
        }

        #endregion

        #region SaveDeliveryChallanAttachment

        /// <summary>
        /// Takes a multipart form instead of a bound parameter: the "photo" form field holds the
        /// attachment details as JSON, and the first uploaded file is the attachment itself.
        /// </summary>
        [System.Web.Http.HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("SaveDeliveryChallanAttachment")]
        public BusinessModel.Account.Response SaveDeliveryChallanAttachment()
        {
            // Start and end are logged around the whole action, so both lines appear even for
            // rejected requests.
            log.Info("SaveDeliveryChallanAttachment Start");
            BusinessModel.Account.Response r = new BusinessModel.Account.Response();
            r.Text = "";

            try
            {
                var req = HttpContext.Current.Request;
                // Rejects the request before any parsing when it has no form fields or no files.
                if (req.Form.Count == 0 || req.Files.Count == 0)
                {
                    r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    string jsonString = Convert.ToString(req.Form["photo"]);
                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    // The attachment details are parsed from the "photo" field's JSON into
                    // M_DeliveryChallanAttachment, and the null check below rejects a missing
                    // result.
                    M_DeliveryChallanAttachment user = serializer.Deserialize<M_DeliveryChallanAttachment>(jsonString);

                    // Checks the uploaded file against the image extension list and size limit. As
                    // used here, an empty result means the file passed, and any other text is the
                    // message returned to the client.
                    string vStatus = FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);

                    // Both the detail ids and the file check must pass. When both fail, the
                    // file-check message is the one reported in the else branch.
                    if (user != null && user.CompanyId > 0 && user.DealerId > 0 && user.UserId > 0 && user.DeliveryChallanId > 0 && string.IsNullOrEmpty(vStatus))
                    {
                        // Only the first uploaded file is used; any further files are ignored.
                        var file = req.Files[0];

                        // Takes the extension from the last dot and lower-cases it, e.g.
                        // "Scan.Final.PNG" gives ".png".
                        var ext = file.FileName.Substring(file.FileName.LastIndexOf('.')).ToLower();

                        // Builds the stored name from FileNo, an underscore, the current tick
                        // count and the extension, so repeated uploads with the same FileNo get
                        // distinct names; FileNo 3 with a PNG gives "3_" followed by the ticks and
                        // ".png".
                        string vFileName = Convert.ToString(user.FileNo) + "_" + DateTime.Now.Ticks.ToString() + ext;
                        // The generated name is set on the model before saving so the database
                        // record and the file on disk share the same name.
                        user.FileName = vFileName;

                        // The record is saved first, and the file is written only when this
                        // returns a positive id, so a rejected save leaves nothing on disk.
                        int iStatus = _SalesService.SaveDeliveryChallanAttachment(user);

                        if (iStatus > 0)
                        {
                            // Both paths are format strings filled with CompanyId and DealerId,
                            // giving each company and dealer pair its own folder. The save path is
                            // where the file is written; the get path is the base of the URL
                            // returned to the client.
                            string uploadsFolder = string.Format(Common.Common.DeliveryChallanAttachementSavePath, user.CompanyId, user.DealerId);
                            string sFilePath = string.Format(Common.Common.DeliveryChallanAttachementGetPath, user.CompanyId, user.DealerId);

                            FileUploadHelper.UploadFile(System.Web.HttpContext.Current, uploadsFolder, vFileName, 0);

                            M_SaveAttachmentResponse res = new M_SaveAttachmentResponse();
                            res.FileId = iStatus;
                            res.Url = sFilePath + vFileName;
                            // FileId is the id from the save, Url is the get path plus the file
                            // name, and FilePath is the save folder joined to the name with "/".
                            res.FilePath = uploadsFolder + "/" + vFileName;

                            System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                            // Raises the serializer's output length limit to its maximum so the
                            // result is not rejected for length.
                            jsSerializer.MaxJsonLength = int.MaxValue;

                            // On success Text holds the serialized JSON rather than a bare id, so
                            // the client receives the file id and both locations in one string.
                            r.Text = jsSerializer.Serialize(res);
                            r.Type = Common.Common.SuccessResponse;
                        }
                        else if (iStatus == -99)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (iStatus == -1)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (iStatus == -2)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                        }
                        else
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        // A non-empty file-check result takes priority as the fail text; otherwise
                        // the details were missing or had a non-positive id.
                        if (vStatus != "")
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, vStatus);
                        }
                        else
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }
                    }
                }

            }
            catch (Exception Ex)
            {
                log.Error("Error in SaveDeliveryChallanAttachment", Ex);
                r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("SaveDeliveryChallanAttachment End");
            return r;
        }

        #endregion

        #region SaveInvoice2

        /// <summary>
        /// Uses the same request check and status mapping as SaveInvoice, with three differences:
        /// it returns both the new id and the invoice code as JSON, it adds messages for -9 and
        /// -10, and it passes InvoiceDate to the service without checking or reformatting it.
        /// </summary>
        [System.Web.Http.HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("SaveInvoice2")]
        public BusinessModel.Account.Response SaveInvoice2(M_SaleInvoice req)
        {
            BusinessModel.Account.Response r = new BusinessModel.Account.Response();
            r.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0 && req.AllotmentId > 0 && req.DeliveryChallanId > 0 && req.Items != null && req.Items.Any())
                {                    
                    string sInvoiceCode = string.Empty;
                    DBResponse DT = _SalesService.SaveInvoice(req, ref sInvoiceCode);

                    if (DT.StatusId > 0)
                    {
                        // The result model pairs the positive StatusId as Id with the code the
                        // service wrote into sInvoiceCode as Code.
                        M_SaleInvoice_Response Client = new M_SaleInvoice_Response();
                        Client.Id = DT.StatusId;
                        Client.Code = sInvoiceCode;

                        System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        jsSerializer.MaxJsonLength = Int32.MaxValue;

                        r.Text = jsSerializer.Serialize(Client);
                        r.Type = Common.Common.SuccessResponse;
                    }
                    else if (DT.StatusId == -99)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (DT.StatusId == -1)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (DT.StatusId == -2)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Lead");
                    }
                    else if (DT.StatusId == -3)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else if (DT.StatusId == -4)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (DT.StatusId == -5)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                    }
                    else if (DT.StatusId == -6)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Document");
                    }
                    else if (DT.StatusId == -7)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Performa Field");
                    }
                    else if (DT.StatusId == -8)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Cannot edit Final Invocie");
                    }
                    else if (DT.StatusId == -9)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice Date should be greater than or equal to Delivery Challan Date");
                    }
                    else if (DT.StatusId == -10)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice already generated for this Delivery Challan");
                    }
                    else if (DT.StatusId == -11)
                    {

                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice Date Cannot be Less Than Previous Invoice Date " + DT.Date);
                    }
                    else
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception Ex)
            {
                r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveInvoice2", Ex);
            }
            return r;
        }

        #endregion

        #region SendInvoiceEmail

        /// <summary>
        /// Emails the dealer the invoice PDF and the sales certificate PDF as two attachments. Both
        /// documents and a recipient address must be found before anything is sent.
        /// </summary>
        [System.Web.Http.HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("SendInvoiceEmail")]
        public BusinessModel.Account.Response SendInvoiceEmail(M_GetSalesInvoicePDF req)
        {
            BusinessModel.Account.Response r = new BusinessModel.Account.Response();
            r.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    string invoiceMessage = string.Empty;
                    string certificateMessage = string.Empty;
                    string invoiceEmail = string.Empty;
                    string invoicePath = string.Empty;
                    string certificateEmail = string.Empty;
                    string certificatePath = string.Empty;

                    // Both helpers report through ref parameters: a non-empty message means
                    // failure, and the path is a file name appended to the save folder below.
                    // invoiceEmail becomes the recipient.
                    GetInvoicePDFUrl(req, ref invoiceMessage, ref invoiceEmail, ref invoicePath);
                    GetCertificatePDFUrl(req, ref certificateMessage, ref certificateEmail, ref certificatePath);

                    // All five conditions must hold before a mail is sent. Otherwise the branches
                    // below report the first failure in this order: invoice message, certificate
                    // message, missing invoice path, missing certificate path, then missing email.
                    if (string.IsNullOrEmpty(invoiceMessage) && !string.IsNullOrEmpty(invoicePath) && string.IsNullOrEmpty(certificateMessage) && !string.IsNullOrEmpty(certificatePath) && !string.IsNullOrEmpty(invoiceEmail))
                    {
                        // MapPath turns the company and dealer's virtual save folder plus the file
                        // name into a physical path for the attachment. It runs here, on the
                        // request thread where HttpContext.Current is available; the mail thread
                        // only receives the finished paths.
                        invoicePath = System.Web.HttpContext.Current.Server.MapPath(string.Format(Common.Common.SalesInvoiceSavePath, req.CompanyId, req.DealerId) + invoicePath);
                        certificatePath = System.Web.HttpContext.Current.Server.MapPath(string.Format(Common.Common.SalesCertificateSavePath, req.CompanyId, req.DealerId) + certificatePath);

                        String strSubject = Common.Common.SalesInvoiceSubject;
                        String strBody = Common.Common.SalesInvoiceBody;

                        ArrayList alTo = new ArrayList();
                        string[] TO = null;
                        alTo.Add(invoiceEmail);
                        // SendHtmlMail takes string arrays, so the single address is wrapped into
                        // a one-element array.
                        TO = (string[])alTo.ToArray(typeof(string));

                        ArrayList alAttach = new ArrayList();
                        string[] Attach = null;
                        alAttach.Add(invoicePath);
                        alAttach.Add(certificatePath);
                        // The attachment order is the invoice first, then the certificate.
                        Attach = (string[])alAttach.ToArray(typeof(string));

                        // The mail is sent on a separate thread, so the action reports success
                        // once the thread starts, without waiting for the send. A failure inside
                        // SendHtmlMail does not change the response.
                        Thread thMail = new Thread(delegate ()
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, TO, null, strSubject, strBody, Attach, 0);
                        });
                        thMail.Start();
                        r.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(invoiceMessage))
                    {
                        // The helper's message is returned unchanged as the Type.
                        r.Type = invoiceMessage;
                    }
                    else if (!string.IsNullOrEmpty(certificateMessage))
                    {
                        r.Type = certificateMessage;
                    }
                    else if (string.IsNullOrEmpty(invoicePath))
                    {
                        // Reached only when both messages are empty, so an empty path here means
                        // the invoice PDF was not found without the helper reporting a message.
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice PDF not found");
                    }
                    else if (string.IsNullOrEmpty(certificatePath))
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Sales Certificate PDF not found");
                    }
                    else
                    {
                        // Reached when both messages are empty and both paths are present, so the
                        // only remaining failed condition is an empty invoiceEmail.
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception Ex)
            {
                r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendInvoiceEmail", Ex);
            }
            return r;
        }

        #endregion

        #region SaveStockTransferWithOE

        /// <summary>
        /// Records a vehicle stock transfer, identified by chassis and engine number, either to
        /// another dealer or between two branches of the same dealer.
        /// </summary>
        [System.Web.Http.HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("SaveStockTransferWithOE")]
        public BusinessModel.Account.Response SaveStockTransferWithOE(M_SaveStockTransfer req)
        {
            BusinessModel.Account.Response r = new BusinessModel.Account.Response();
            r.Text = "";
            try
            {
                // Two shapes are accepted: another dealer with ToBranchId 0, or the same dealer
                // with a positive ToBranchId different from FromBranchId. For example, DealerId 5,
                // ToDealerId 7, ToBranchId 0 passes, and DealerId 5, ToDealerId 5, FromBranchId 2,
                // ToBranchId 3 passes. DealerId 5, ToDealerId 7, ToBranchId 3 fails.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.FromBranchId > 0 && req.ToDealerId > 0 && ((req.DealerId != req.ToDealerId && req.ToBranchId == 0) || (req.DealerId == req.ToDealerId && req.ToBranchId > 0 && req.FromBranchId != req.ToBranchId)))
                {
                    // Chassis, engine, material and colour must all be non-empty, and DeliveryDate
                    // must be valid in the DD_MM_YYYY format.
                    if ((!string.IsNullOrEmpty(req.ChasisNo) && !string.IsNullOrEmpty(req.EngineNo) && !string.IsNullOrEmpty(req.Material) && !string.IsNullOrEmpty(req.Colour) && Common.Common.IsValidDate(req.DeliveryDate, Common.Common.DD_MM_YYYY)))
                    {
                        // The date is converted to FullDateDB before the service call, as in
                        // SaveInvoice.
                        req.DeliveryDate = Common.Common.FormatDate(req.DeliveryDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);

                        // A positive return is the success id. The service reports stock, PDI,
                        // branch, dealer and date rule failures each with its own negative code,
                        // mapped below.
                        int iStatus = _SalesService.SaveStockTransferWithOE(req);

                        if (iStatus > 0)
                        {
                            r.Type = Common.Common.SuccessResponse;
                            r.Text = iStatus.ToString();                            
                        }
                        else if (iStatus == -99)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (iStatus == -1)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (iStatus == -2)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Chassis Number not available in stock.");
                        }
                        else if (iStatus == -3)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "PDI is not completed for this Chassis Number.");
                        }
                        else if (iStatus == -4)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid From Branch");
                        }
                        else if (iStatus == -5)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid To Dealer");
                        }
                        else if (iStatus == -6)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number already used in another transaction.");
                        }
                        else if (iStatus == -7)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid To Branch");
                        }
                        else if (iStatus == -8)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Date cannot be less than Receiving Date");
                        }
                        else if (iStatus == -9)
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery date cannot be greater than Current Date");
                        }
                        else
                        {
                            r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    // Explains which rule of the shape check failed. The same dealer with
                    // ToBranchId 0 (e.g. DealerId 5, ToDealerId 5, ToBranchId 0) is a transfer to
                    // itself; the same dealer with equal branches (e.g. both 2) is a
                    // branch-to-itself transfer. These tests run before any id check, so a request
                    // failing both gets the dealer or branch message.
                    if (req.DealerId == req.ToDealerId && req.ToBranchId == 0)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "From and To Dealers cannot be same.");
                    }
                    else if (req.DealerId == req.ToDealerId && req.FromBranchId == req.ToBranchId)
                    {
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "From and To Branches cannot be same.");
                    }
                    else
                    {
                        // Covers the remaining failures, such as a non-positive id or a different
                        // dealer with a branch set.
                        r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception Ex)
            {
                // As in the other actions, any exception becomes an error response and is logged
                // with its action name.
                r.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveStockTransferWithOE", Ex);
            }
            return r;
        }

        #endregion

        #endregion
    }
}
