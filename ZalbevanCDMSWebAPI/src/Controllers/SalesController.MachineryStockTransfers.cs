/*
 * Exposes HTTP POST endpoints for machinery stock transfers: saving a transfer, listing transfers,
 * producing a transfer PDF, emailing that PDF, generating a transfer invoice and fetching an
 * invoice PDF. Each endpoint checks its request, passes the work to the controller's
 * _SalesService, and turns the integer status or data it gets back into a Response. Response.Type
 * carries either the success marker or a failure string built from FailResponseFormat with a code
 * and a message, and Response.Text carries the payload. The PDF and email endpoints both go
 * through GetSTPDFUrlFM, which hands back a URL and reports failures, the dealer email and the
 * file name through ref parameters. Exceptions are caught per endpoint, logged through log, and
 * returned as an error-coded Response.
 */
using Microsoft.Win32;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Globalization;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.Common;
using System.Dynamic;
using System.Web.Http.Description;
using System.Text;
using System.Threading;
using System.IO;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        #region Stock Transfers

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveStockTransferWithOEFM")]
        public Response SaveStockTransferWithOEFM(M_SaveStockTransfer req)
        {
            // Text starts as an empty string, so every failure path returns a Response whose Text
            // is empty rather than null.
            var result = new Response();
            result.Text = "";
            try
            {
                // A request passes only in one of two shapes: a transfer to another dealer with no
                // target branch (DealerId 5, ToDealerId 7, ToBranchId 0), or a branch-to-branch
                // move inside one dealer (DealerId 5, ToDealerId 5, FromBranchId 2, ToBranchId 3);
                // DeliveryDate must also parse as DD_MM_YYYY.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.FromBranchId > 0 && req.ToDealerId > 0 && ((req.DealerId != req.ToDealerId && req.ToBranchId == 0) || (req.DealerId == req.ToDealerId && req.ToBranchId > 0 && req.FromBranchId != req.ToBranchId)) && !string.IsNullOrEmpty(req.ChasisNo) && !string.IsNullOrEmpty(req.Material) && !string.IsNullOrEmpty(req.Colour) && Common.Common.IsValidDate(req.DeliveryDate, Common.Common.DD_MM_YYYY))
                {
                    // The service receives the date in the database format rather than the
                    // client's day-month-year format, so the conversion has to happen before the
                    // save call.
                    req.DeliveryDate = Common.Common.FormatDate(req.DeliveryDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    // A positive status is the outcome the service reports on success and is sent
                    // back as Text; every negative code maps to its own failure message below, and
                    // any other value falls through to the generic message.
                    int StatusId = _SalesService.SaveStockTransferWithOEFM(req);
                    if (StatusId > 0)
                    {
                        result.Type = Common.Common.SuccessResponse;
                        result.Text = StatusId.ToString();
                    }
                    else if (StatusId == -99)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (StatusId == -1)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (StatusId == -2)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Machinery Number not available in stock.");
                    }
                    else if (StatusId == -3)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "PDI is not completed for this Chassis Number.");
                    }
                    else if (StatusId == -4)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid From Branch");
                    }
                    else if (StatusId == -5)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid To Dealer");
                    }
                    else if (StatusId == -6)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Machinery Number already used in another transaction.");
                    }
                    else if (StatusId == -7)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid To Branch");
                    }
                    else if (StatusId == -8)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Date cannot be less than Receiving Date");
                    }
                    else if (StatusId == -9)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery date cannot be greater than Current Date");
                    }
                    else
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // This chooses a specific message when validation fails. The checks run in
                    // order, so a request with DealerId equal to ToDealerId and ToBranchId 0 gets
                    // the same-dealer message even when other fields are also invalid.
                    if (req.DealerId == req.ToDealerId && req.ToBranchId == 0)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "From and To Dealers cannot be same.");
                    }
                    else if (req.DealerId == req.ToDealerId && req.FromBranchId == req.ToBranchId)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "From and To Branches cannot be same.");
                    }
                    else
                    {
                        // Every other rejected request gets the generic invalid-input message, for
                        // example one with a missing ChasisNo or a badly formatted DeliveryDate.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception detail goes only to the log; the caller sees just the generic
                // error text.
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveStockTransferWithOEFM", ex);
            }
            return result;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetStockTransfersFM")]
        public Response GetStockTransfersFM(M_Get_StockTransfer_Request req)
        {
            var result = new Response();
            result.Text = "";
            try
            {
                // Both dates are optional here, but when they are supplied they must already be in
                // the database date format, unlike the day-month-year format the save endpoint
                // accepts.
                if (req != null && req.CompanyId > 0 && req.UserId > 0 && req.DealerId > 0 && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {
                    // Missing bounds are filled in so that the service always gets a closed range:
                    // an empty FromDate becomes MinDateDB, and an empty ToDate becomes the current
                    // server time.
                    if (string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = Common.Common.MinDateDB;
                    }
                    if (string.IsNullOrEmpty(req.ToDate))
                    {
                        // The invariant culture keeps the formatted date independent of the
                        // server's regional settings.
                        req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, CultureInfo.InvariantCulture);
                    }

                    var list = _SalesService.GetStockTransfersFM(req);
                    // A null list and an empty list are both reported as NoData instead of a
                    // success with an empty array.
                    if (list != null && list.Any())
                    {
                        result.Type = Common.Common.SuccessResponse;
                        var json = new System.Web.Script.Serialization.JavaScriptSerializer();
                        // The cap is raised to the maximum so that long transfer lists serialize
                        // instead of hitting the serializer's default length limit.
                        json.MaxJsonLength = Int32.MaxValue;
                        result.Text = json.Serialize(list);
                    }
                    else
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransfersFM", ex);
            }
            return result;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetStockTransferPDFFM")]
        public Response GetStockTransferPDFFM(M_GetStockTransferPDF req)
        {
            var result = new Response();
            result.Text = "";
            try
            {
                // These checks are the same ones GetSTPDFUrlFM runs, so a request that passes here
                // also passes there.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    var msg = string.Empty;
                    var email = string.Empty;
                    var filename = string.Empty;
                    // The email and file name outputs are not used by this endpoint; only the URL
                    // and the failure message decide the Response.
                    var url = GetSTPDFUrlFM(req, ref msg, ref email, ref filename);

                    // The URL is checked before msg, so a non-empty URL is reported as success
                    // even if the helper also set msg, for example when recording the PDF name
                    // fails after the PDF was built.
                    if (!string.IsNullOrEmpty(url))
                    {
                        result.Type = Common.Common.SuccessResponse;
                        result.Text = url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // The helper has already formatted msg as a complete failure string, so it
                        // goes into Type as it is.
                        result.Type = msg;
                    }
                    else
                    {
                        // Reached when the helper returns neither a URL nor a failure message.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransferPDF", ex);
            }
            return result;
        }

        /// <summary>
        /// Builds or finds the transfer PDF and returns its public URL. It returns an empty string
        /// on any failure, with msg set to a formatted failure where one applies. The service fills
        /// pdf_name and email through ref. pdf_name is overwritten when a new file is generated.
        /// Exceptions are logged and reported through msg as a formatted error.
        /// </summary>
        private string GetSTPDFUrlFM(M_GetStockTransferPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string url = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    // StatusId starts at -2, so unless the service sets it, the result falls into
                    // the Invalid Stock Transfer branch below.
                    int StatusId = -2;

                    // The service call fills StatusId, pdf_name and email through ref, and the
                    // branches below act on StatusId: positive means build a new PDF, 0 means
                    // reuse the stored file named by pdf_name, and negative values are failures.
                    M_StockTransfer_Details comp_dtls = _SalesService.GetStockTransferDetailsFM(req, ref StatusId, ref pdf_name, ref email);

                    // A positive status with null details does not build a PDF; it matches none of
                    // the later cases and ends in the generic Some issue occured message.
                    if (StatusId > 0 && comp_dtls != null)
                    {
                        // The main template is read from disk on every call, and its bracketed
                        // placeholders are then replaced one at a time; string.Replace replaces
                        // every occurrence, so a placeholder used several times in the template is
                        // filled everywhere.
                        string html = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorTransferHtmlPathFM));
                        string materials = string.Empty;
                        string oe_items = string.Empty;
                        //Replace Start
                        html = html.Replace("[logo]", Common.Common.LogoPath);

                        // In .NET, string.Replace with a null replacement removes the placeholder,
                        // so a null detail field leaves an empty spot in the document rather than
                        // raising an error.
                        html = html.Replace("[dlr_name]", comp_dtls.DealerName);
                        html = html.Replace("[dlr_loc]", comp_dtls.DealerLocation);
                        // The null check is needed here because ToUpper would throw on a null GST
                        // value; the other fields are passed straight to Replace.
                        html = html.Replace("[dlr_gst]", (comp_dtls.DealerGST ?? string.Empty).ToUpper());
                        html = html.Replace("[dlr_adrs]", comp_dtls.DealerAddress);
                        html = html.Replace("[dlr_pin]", comp_dtls.DealerPincode);
                        html = html.Replace("[dlr_phno]", comp_dtls.DealerPhoneNo);

                        html = html.Replace("[st_no]", comp_dtls.STNo);
                        html = html.Replace("[st_date]", comp_dtls.STDate);

                        html = html.Replace("[br_name]", comp_dtls.BranchName);
                        html = html.Replace("[br_adrs]", comp_dtls.BranchAddress);
                        html = html.Replace("[br_loc]", comp_dtls.BranchLocation);

                        html = html.Replace("[dlvry_loc]", comp_dtls.STDealerLocation);
                        html = html.Replace("[dlvry_adrs]", comp_dtls.STDealerAddress);

                        html = html.Replace("[st_dlr_city]", comp_dtls.STDealerCity);
                        html = html.Replace("[st_dlr_gst]", comp_dtls.STDealerGST);
                        html = html.Replace("[st_dlr_name]", comp_dtls.STDealerName);
                        html = html.Replace("[st_dlr_adrs]", comp_dtls.STDealerAddress);

                        html = html.Replace("[brot_by]", comp_dtls.BroughtBy);
                        // The regex turns every line break into an HTML break, whether it is
                        // written as CRLF, CR or LF, so "a\r\nb\nc" becomes "a<br />b<br />c" and
                        // the terms keep their line layout in the PDF.
                        html = html.Replace("[tnc]", Regex.Replace(comp_dtls.TNC ?? string.Empty, @"\r\n?|\n", "<br />"));
                        html = html.Replace("[date]", comp_dtls.Date);
                        html = html.Replace("[time]", comp_dtls.Time);
                        html = html.Replace("[user]", comp_dtls.CreatedBy);

                        // Each material fills its own copy of the line template, and the copies
                        // are joined in list order; with no materials, materials stays empty and
                        // [tr_lines] is removed from the page.
                        if (comp_dtls.Materials != null && comp_dtls.Materials.Any())
                        {
                            StringBuilder mat_str = new StringBuilder();
                            // The line template is read once before the loop, and each copy is
                            // filled from that single string.
                            string html_line = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorTransferLineHtmlPath));
                            foreach (M_StockTransfer_Material mat in comp_dtls.Materials)
                            {
                                // SrlNo is turned into text here, while the other material fields
                                // are already strings and are inserted as they are.
                                mat_str.Append(html_line.Replace("[srl_no]", mat.SrlNo.ToString())
                                .Replace("[mtrl_code]", mat.Code)
                                .Replace("[mtrl_name]", mat.Name)
                                .Replace("[mdl_name]", mat.Model)
                                .Replace("[tr_srl_no]", mat.TrSerialNo)
                                .Replace("[eng_no]", mat.EngineNo)
                                .Replace("[chasis_no]", mat.ChasisNo)
                                .Replace("[color]", mat.Color));
                            }
                            materials = mat_str.ToString();
                        }

                        html = html.Replace("[tr_lines]", materials);

                        // OE items use the same pattern as materials with their own fragment
                        // template, and a null or empty list clears the [tr_oe_items] placeholder.
                        if (comp_dtls.OEItems != null && comp_dtls.OEItems.Any())
                        {
                            StringBuilder item_str = new StringBuilder();
                            string html_item = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorTransferOEItemHtmlPath));
                            foreach (M_StockTransfer_OEItem item in comp_dtls.OEItems)
                            {
                                item_str.Append(html_item.Replace("[oe_item]", item.OEItem)
                                .Replace("[make]", item.Make)
                                .Replace("[tyre_type]", item.TyreType)
                                .Replace("[size]", item.Size)
                                .Replace("[serial_no]", item.SerialNo));
                            }
                            oe_items = item_str.ToString();
                        }

                        html = html.Replace("[tr_oe_items]", oe_items);
                        //Replace End
                        var savePath = string.Format(Common.Common.TractorTransferSavePath, req.CompanyId, req.DealerId);
                        var getPath = string.Format(Common.Common.TractorTransferGetPath, req.CompanyId, req.DealerId);
                        // The ticks suffix gives each build a new name. A transfer STNo "ST/12"
                        // for dealer name "A B" produces something like "AB_ST12_<ticks>.pdf",
                        // assuming AlphaNumericOnly strips the other characters. This overwrites
                        // the name the service returned, and the caller's file name becomes this
                        // new file.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(comp_dtls.STDealerName), Common.Common.AlphaNumericOnly(comp_dtls.STNo), DateTime.Now.Ticks.ToString());
                        // An empty URL from the converter is treated as a generation failure in
                        // the else branch below.
                        url = FileUploadHelper.SaveHTMLtoPDF(html, savePath, pdf_name, getPath);

                        if (!string.IsNullOrEmpty(url))
                        {
                            // The new file name is stored against the transfer. If this fails, msg
                            // is set but url is still returned, so callers that check msg first
                            // see a failure while callers that check url first see a success.
                            StatusId = _SalesService.UpdateStockTransferPDF(req, pdf_name);
                            if (StatusId <= 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (StatusId == 0)
                    {
                        // Status 0 reuses the stored PDF without rebuilding it: the URL is the
                        // dealer's get path followed by the pdf_name the service supplied.
                        url = string.Format(Common.Common.TractorTransferGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (StatusId == -99)
                    {
                        // The codes -99, -1 and -2 match those used by the save endpoint and get
                        // the same messages; any other negative value gets the generic text.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (StatusId == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (StatusId == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer");
                    }
                    else
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // This check repeats the caller's validation, so the helper still sets msg
                    // when it is called without prior checks.
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // msg is set so that callers do not mistake an exception for a success.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSTPDFUrlFM", ex);
            }
            return url;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendStockTransferEmailFM")]
        public Response SendStockTransferEmailFM(M_GetStockTransferPDF req)
        {
            var result = new Response();
            result.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    var msg = string.Empty;
                    var email = string.Empty;
                    var filename = string.Empty;
                    // The helper is called only for its side effects: it builds or finds the PDF
                    // and fills msg, email and filename. Its URL is discarded because the mail
                    // needs a file path, not a link.
                    GetSTPDFUrlFM(req, ref msg, ref email, ref filename);

                    // Mail is sent only when no failure message was set and both the file name and
                    // the dealer's address are present; the branches below report which of these
                    // conditions failed.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(filename) && !string.IsNullOrEmpty(email))
                    {
                        string subject = Common.Common.TractorTransferSubject;
                        string body = Common.Common.TractorTransferBody;

                        ArrayList arr = new ArrayList();
                        string[] mailTo = null;

                        arr.Add(email);
                        // The single recipient is wrapped in a one-element string array before it
                        // is passed to the mail helper.
                        mailTo = (string[])arr.ToArray(typeof(string));

                        // The stored name is combined with the save path, not the URL path, and
                        // MapPath then turns it into a physical file path, so the attachment is
                        // read from the folder where the PDF was written.
                        filename = HttpContext.Current.Server.MapPath(string.Format(Common.Common.TractorTransferSavePath, req.CompanyId, req.DealerId) + filename);
                        ArrayList arr2 = new ArrayList();
                        string[] attach = null;

                        arr2.Add(filename);
                        attach = (string[])arr2.ToArray(typeof(string));

                        //Send Email in new thread to return success right away
                        Thread t = new Thread(() =>
                        {
                            // The lambda captures mailTo, subject, body and attach, which are all
                            // fully built before the thread starts; the null and 0 arguments are
                            // passed to SendHtmlMail as they are.
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach, 0);

                        });
                        // The thread is started and not joined, so the request does not wait for
                        // the mail to be sent, and a mail failure on that thread never reaches
                        // this Response.
                        t.Start();

                        // Success here means that sending has started, not that the mail was
                        // delivered.
                        result.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        result.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(filename))
                    {
                        // Reached when no file exists.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Stock Transfer PDF not found");
                    }
                    else
                    {
                        // This is reached when the PDF file name is present but the service
                        // returned no dealer email address.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendStockTransferEmailFM", ex);
            }
            return result;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GenerateInvoiceStockTransferFM")]
        public Response GenerateInvoiceStockTransferFM(M_GenerateInvoiceStockTransfer req)
        {
            var result = new Response();
            result.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.StockTransferId > 0)
                {
                    // Unlike the other service calls, this one returns an object that carries the
                    // status code and a Date used in the -11 message.
                    var dbiResult = _SalesService.SaveStockTransferInvoiceFM(req);

                    // A positive status is the outcome the service reports on success and is sent
                    // back as Text, in the same way as the save endpoint.
                    if (dbiResult.StatusId > 0)
                    {
                        result.Type = Common.Common.SuccessResponse;
                        result.Text = dbiResult.StatusId.ToString();
                    }
                    else if (dbiResult.StatusId == -99)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (dbiResult.StatusId == -1)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (dbiResult.StatusId == -2)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer");
                    }
                    else if (dbiResult.StatusId == -3)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer Invoice");
                    }
                    else if (dbiResult.StatusId == -4)
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer Invoice Update");
                    }
                    else if (dbiResult.StatusId == -11)
                    {
                        // The previous invoice date is appended with its default ToString form, so
                        // its format follows the server's culture.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice Date Cannot be Less Than Previous Invoice Date "+ dbiResult.Date.ToString());
                    }
                    else
                    {
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GenerateInvoiceStockTransferfm", ex);
            }
            return result;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetStockTransferInvoicePDFFM")]
        public Response GetStockTransferInvoicePDFFM(M_GetStockTransferInvoicePDF req)
        {
            var result = new Response();
            result.Text = "";
            try
            {
                // InvoiceId is required on top of the checks used for the transfer PDF, so a
                // request without an invoice is rejected here before any service call.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0 && req.InvoiceId > 0)
                {
                    var msg = string.Empty;
                    var email = string.Empty;
                    var filename = string.Empty;
                    // The helper's URL, msg, email and filename outputs are read the same way as
                    // in GetStockTransferPDFFM.
                    var url = GetSTIPDFUrlFM(req, ref msg, ref email, ref filename);

                    // As with the transfer PDF, a non-empty URL wins over any message the helper
                    // may also have set.
                    if (!string.IsNullOrEmpty(url))
                    {
                        result.Type = Common.Common.SuccessResponse;
                        result.Text = url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        result.Type = msg;
                    }
                    else
                    {
                        // This is reached when the helper returns neither a URL nor a failure
                        // message.
                        result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                result.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransferInvoicePDFFM", ex);
            }
            return result;
        }

        #endregion
    }
}
