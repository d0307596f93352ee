/*
 * Exposes POST endpoints under API/CDMS/Receipt that list receipts, save receipts, render a sale
 * receipt as a PDF and email that PDF. Separate endpoints call the regular, credit-bill and FM
 * variants of the receipt service. Each endpoint checks its request, calls the injected
 * IReceiptService directly or through a PDF helper, and builds a Response. Its Type carries either
 * the success marker or a failure string built from FailResponseFormat with a code and message,
 * and its Text carries any payload. The service signals results through status values: positive
 * means success, and negative codes are translated by each endpoint's own message table.
 * Exceptions are caught inside each endpoint, logged through the shared class logger and returned
 * as an error response instead of propagating.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Receipt;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// The prefix joins each action's Route, giving URLs such as API/CDMS/Receipt/GetReceipts.
    /// Every action takes POST only and declares Response as its documented result type.
    /// </summary>
    [RoutePrefix("API/CDMS/Receipt")]
    public class ReceiptController : ApiController
    {
        /// <summary>
        /// Static, so one logger is created when the type is first initialised and shared by all
        /// instances. Its name comes from the declaring type found by reflection, so entries from
        /// every action and both helpers are filed under this controller's logger.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The only data source for this controller. It is set once in the constructor, nothing
        /// here reassigns it, and every endpoint and both PDF helpers call it.
        /// </summary>
        IReceiptService _receiptService;
        /// <summary>
        /// The implementation is chosen by whatever constructs the controller. There is no null
        /// check, so a null service throws inside each action's try block and comes back as the
        /// generic error response.
        /// </summary>
        public ReceiptController(IReceiptService ReceiptService)
        {
            _receiptService = ReceiptService;
        }
        /// <summary>
        /// Lists receipts for one reference within a date window. On success Text holds the list as
        /// JSON; on failure Text stays empty and Type holds the formatted failure. The request
        /// object is changed in place, because missing dates are filled in before it reaches the
        /// service.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetReceipts")]
        public Response GetReceipts(BusinessModel.Receipt.M_Get_Receipt_Request req)
        {
            Response dr = new Response();
            // Failure paths never assign Text, so it is initialised to an empty string and clients
            // receive "" rather than null alongside a failure Type.
            dr.Text = "";
            try
            {
                // All five ids must be positive. Each date may be empty, in which case it is
                // defaulted below, or must pass IsValidDate with the FullDateDB format. For
                // example, an empty FromDate with a well-formed ToDate passes. A non-empty
                // FromDate that fails the check rejects the whole request with InvalidInput before
                // the service is called. The defaults set below are not re-checked.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReferenceId > 0 && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {

                    // An empty FromDate stands for no lower bound. It is replaced by the MinDateDB
                    // constant, so the service always receives both ends of the range.
                    if (string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = Common.Common.MinDateDB;
                    }
                    if (string.IsNullOrEmpty(req.ToDate))
                    {
                        // An empty ToDate becomes the current server time in the FullDateDB
                        // format. Invariant culture fixes the "/" and ":" separators and uses the
                        // Gregorian calendar, so the text does not vary with the server's regional
                        // settings.
                        req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // The service reports its status through this value. Positive means success
                    // and the negative values are translated below. If the service leaves it at 0,
                    // the result falls through to NoData.
                    int outId = 0;
                    // The list can be non-null even when the status is not positive; only the
                    // combined check below decides success.
                    List<BusinessModel.Receipt.M_Receipt_Response> grs = _receiptService.GetReceipts(req, ref outId);
                    // Success needs both a positive status and a non-empty list. A positive status
                    // with a null or empty list drops into the else branch, where no negative code
                    // matches, so the client gets NoData.
                    if (outId > 0 && grs != null && grs.Any())
                    {
                        dr.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        // JavaScriptSerializer throws when its output exceeds MaxJsonLength, and
                        // the default limit is small for long receipt lists. Raising it to
                        // int.MaxValue lets the whole list be written into Text.
                        jsSerializer.MaxJsonLength = int.MaxValue;
                        dr.Text = jsSerializer.Serialize(grs);
                    }
                    else
                    {
                        // Status table for the list query: -99 is reported with
                        // ResponseCode.Error, -1 to -5 are reported with ResponseCode.Fail and
                        // their own text, and every other value, 0 included, becomes NoData.
                        if (outId == -99)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (outId == -1)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                        }
                        else if (outId == -2)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Module");
                        }
                        else if (outId == -3)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Term");
                        }
                        else if (outId == -4)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Invoice");
                        }
                        else if (outId == -5)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard Invoice");
                        }
                        else
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                }
                else
                {
                    // Reached for a null request, any id that is zero or negative, or a non-empty
                    // date that fails the FullDateDB check.
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }



            }
            catch (Exception ex)
            {

                // Service failures, serializer errors and formatting errors all end here. The
                // client sees only the generic ErrorOccured text with ResponseCode.Error, and the
                // exception detail goes to the log.
                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetReceipts", ex);
            }
            return dr;
        }

        /// <summary>
        /// Saves one receipt through the service. On success the positive StatusId is sent back as
        /// text in Text, so the client receives the value the save produced. Each negative code
        /// becomes its own message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveReceipt")]
        public Response SaveReceipt(BusinessModel.Receipt.M_Save_Receipt_Request req)
        {
            Response dr = new Response();
            dr.Text = "";
            try
            {
                // Unlike the list endpoints, ReceiptDate is required and is checked against
                // DD_MM_YYYY rather than FullDateDB. The amount must be strictly positive, so a
                // zero amount is rejected here before any service call.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 &&
                    req.ReferenceId > 0 && Common.Common.IsValidDate(req.ReceiptDate, Common.Common.DD_MM_YYYY) && req.ReceiptAmount > 0)
                {
                    // res is used without a null check. A null result throws on the StatusId read
                    // below and is reported through the catch block as the generic error.
                    DBResponse res = _receiptService.SaveReceipt(req);
                    // Any positive status counts as success. For example, StatusId 1042 gives Type
                    // SuccessResponse and Text "1042".
                    if (res.StatusId > 0)
                    {
                        dr.Type = Common.Common.SuccessResponse;
                        dr.Text = res.StatusId.ToString();
                    }
                    else if (res.StatusId == -1)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                    }
                    else if (res.StatusId == -2)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Receipt Module");
                    }
                    else if (res.StatusId == -3)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Reference Type");
                    }
                    else if (res.StatusId == -4)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Receipt Type");
                    }
                    else if (res.StatusId == -5)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Term");
                    }
                    else if (res.StatusId == -6)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Invoice");
                    }
                    else if (res.StatusId == -7)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard Invoice");
                    }
                    else if (res.StatusId == -8)
                    {
                        // For -8, the service also returns the date of the previous receipt in
                        // res.Date. It is added to the message with its default ToString, so the
                        // client can see which date the new receipt must not precede.
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Receipt Date Cannot be Less Than Previous Receipt Date " + res.Date.ToString());
                    }
                    else if (res.StatusId == -9)
                    {
                        // -9 is translated here and in SaveReceiptFM. The credit-bill save has no
                        // entry for it, so the same code there gets the generic message.
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Receipt Cannot be Generated as Tractor is in Sale Return");
                    }
                    else
                    {
                        // Covers 0, -99 (which this table does not list) and any other value not
                        // matched above.
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Reached for a null request, any id or amount that is zero or negative, or a
                    // ReceiptDate that fails the DD_MM_YYYY check.
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {

                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // The exception detail is logged here, and only the generic error text reaches the
                // client.
                log.Error("Error in SaveReceipt", ex);
            }
            return dr;
        }

        /// <summary>
        /// Returns a path for the sale receipt PDF, building the file first when the service
        /// supplies receipt details. The result and any failure text come back from GetSRPDFUrl,
        /// the path as its return value and the message through a ref parameter.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetSaleReceiptPDF")]
        public Response GetSaleReceiptPDF(BusinessModel.Receipt.M_Get_SaleReceipt_PDF req)
        {
            Response dr = new Response();
            dr.Text = "";
            try
            {
                // GetSRPDFUrl repeats this check. Either way, an invalid request ends with the
                // InvalidInput message.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReceiptId > 0)
                {
                    string outmsg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // The helper also fills email, but this endpoint ignores it. Only the returned
                    // path and outmsg decide the response.
                    string path = GetSRPDFUrl(req, ref outmsg, ref email, ref pdf_name);
                    // A non-empty path wins over outmsg. The helper can return a path together
                    // with a message when the PDF was written but saving its name failed, and that
                    // case is reported here as success with the path.
                    if (!string.IsNullOrEmpty(path))
                    {
                        dr.Type = Common.Common.SuccessResponse;
                        dr.Text = path;
                    }
                    else if (!string.IsNullOrEmpty(outmsg))
                    {
                        // The helper's message is already in FailResponseFormat shape, so it is
                        // used as Type unchanged.
                        dr.Type = outmsg;
                    }
                    else
                    {
                        // Fallback used when the helper returns neither a path nor a message.
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {

                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // The log label matches this endpoint. Errors inside the helper are logged
                // separately under its own label.
                log.Error("Error in GetSaleReceiptPDF", ex);
            }
            return dr;
        }

        /// <summary>
        /// Resolves the PDF for one receipt and returns its path, or an empty string. The service's
        /// status decides the flow. A positive status with details builds a new PDF from HTML
        /// templates, writes it and saves its file name through UpdateSaleReceiptPDF. A status of 0
        /// reuses the file name the service put in pdf_name. Negative codes fill msg. email is
        /// passed straight through for SendSaleReceiptEmail, and pdf_name goes back to the caller
        /// holding whichever name was used.
        /// </summary>
        private string GetSRPDFUrl(BusinessModel.Receipt.M_Get_SaleReceipt_PDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string path = string.Empty;
            try
            {
                // Repeated here so the helper rejects bad input even though both callers already
                // check it.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReceiptId > 0)
                {
                    // Starts at -2, so a service that never sets the status is reported as
                    // "Invalid Receipt". It is then treated neither as success nor as the reuse
                    // case 0.
                    int outId = -2;
                    BusinessModel.Receipt.M_SaleReceipt_Details grs = _receiptService.GetSaleReceiptDetails(req, ref outId, ref pdf_name, ref email);
                    // Building needs a positive status and non-null details. A positive status
                    // with null details falls to the else branch, matches no listed code and ends
                    // with "Some issue occured".
                    if (outId > 0 && grs != null)
                    {
                        // The main template is read from disk on every call, from the app-relative
                        // SaleReceiptHtmlPath mapped through HttpContext.Current. That requires a
                        // live request context. Despite its name, logoUrl holds the whole HTML
                        // document while its tokens are filled in.
                        string logoUrl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SaleReceiptHtmlPath));
                        string items = string.Empty;
                        // Each bracketed token is replaced everywhere it occurs. string.Replace
                        // treats a null replacement as empty, so a null field simply removes its
                        // token. DealerGST and TNC differ: ToUpper and Regex.Replace throw on
                        // null, which ends in the catch block.
                        logoUrl = logoUrl.Replace("[logo]", Common.Common.LogoPath);
                        logoUrl = logoUrl.Replace("[receipt_head]", grs.ReceiptHead);
                        logoUrl = logoUrl.Replace("[dlr_name]", grs.DealerName);
                        logoUrl = logoUrl.Replace("[dlr_loc]", grs.DealerLocation);
                        logoUrl = logoUrl.Replace("[branch_loc]", grs.BranchLocation);
                        logoUrl = logoUrl.Replace("[dlr_gst]", grs.DealerGST.ToUpper());
                        logoUrl = logoUrl.Replace("[dlr_adrs]", grs.DealerAddress);
                        logoUrl = logoUrl.Replace("[dlr_pin]", grs.DealerPincode);
                        logoUrl = logoUrl.Replace("[dlr_phno]", grs.DealerPhoneNo);
                        logoUrl = logoUrl.Replace("[rcpt_no]", grs.ReceiptNo);
                        logoUrl = logoUrl.Replace("[rcpt_date]", grs.ReceiptDate);
                        logoUrl = logoUrl.Replace("[ref_no]", grs.ReferenceNo);
                        logoUrl = logoUrl.Replace("[rcpt_type]", grs.ReceiptType);
                        logoUrl = logoUrl.Replace("[cust_name]", grs.CustomerName);
                        logoUrl = logoUrl.Replace("[father_name]", grs.FatherName);
                        logoUrl = logoUrl.Replace("[cust_adrs]", grs.CustomerAddress);
                        // "[cust_adrs]" is not a substring of "[cust_adrs_2]" because the text
                        // before the closing bracket differs. The two replacements do not
                        // interfere, whatever their order.
                        logoUrl = logoUrl.Replace("[cust_adrs_2]", grs.CustomerAddress2);
                        logoUrl = logoUrl.Replace("[cust_village]", grs.CustomerVillage);
                        logoUrl = logoUrl.Replace("[cust_tehsil]", grs.CustomerTehsil);
                        logoUrl = logoUrl.Replace("[cust_district]", grs.CustomerDistrict);
                        logoUrl = logoUrl.Replace("[cust_pincode]", grs.CustomerPincode);
                        logoUrl = logoUrl.Replace("[cust_phno]", grs.CustomerPhoneNo);
                        // The grand total appears twice: once with comma grouping from
                        // FormatAmountWithComma, and once spelled out by NumberToWord from the
                        // same value.
                        logoUrl = logoUrl.Replace("[grand_total]", Common.Common.FormatAmountWithComma(grs.GrandTotal));
                        logoUrl = logoUrl.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(grs.GrandTotal));
                        // This is the receipt-level remark in the main template. Item rows use the
                        // same token, but they are filled from their own template before being
                        // inserted, so item remarks are never replaced by this value.
                        logoUrl = logoUrl.Replace("[rmrks]", grs.Remarks);
                        logoUrl = logoUrl.Replace("[date]", grs.Date);
                        logoUrl = logoUrl.Replace("[time]", grs.Time);
                        logoUrl = logoUrl.Replace("[user]", grs.CreatedBy);
                        // Line breaks in the terms text become HTML breaks so they show in the
                        // PDF. The pattern matches CRLF, a lone CR or a lone LF, so "A\r\nB\nC"
                        // becomes "A<br />B<br />C".
                        logoUrl = logoUrl.Replace("[tnc]", System.Text.RegularExpressions.Regex.Replace(grs.TNC, @"\r\n?|\n", "<br />"));
                        // With a null or empty item list, items stays empty and the "[items]"
                        // token below is removed, leaving no rows.
                        if (grs.Items != null && grs.Items.Any())
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            // The row template is read once and reused for every item. Each pass
                            // fills a fresh copy of it, so two items append two rows, each with
                            // its own Line value in "[srl_no]" and its own formatted amount in
                            // "[amt]".
                            string listHtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SaleReceiptItemHtmlPath));
                            foreach (BusinessModel.Receipt.M_SaleReceipt_Item item in grs.Items)
                            {
                                sb.Append(listHtml.Replace("[srl_no]", item.Line.ToString()).Replace("[pm]", item.PaymentMode)
                                    .Replace("[pm_no]", item.PaymentNo).Replace("[pm_date]", item.PaymentDate).Replace("[bank]", item.BankName)
                                    .Replace("[bank_loc]", item.BankLocation).Replace("[rmrks]", item.Remarks).Replace("[amt]", Common.Common.FormatAmountWithComma(item.Amount)));
                            }

                            items = sb.ToString();
                        }
                        // Rows are inserted only after every header token is filled. Header
                        // replacements therefore never touch text that came from item values.
                        logoUrl = logoUrl.Replace("[items]", items);
                        // Both settings are format strings that take CompanyId as {0} and DealerId
                        // as {1}, giving one folder per company and dealer pair. saveLoc is where
                        // the file is written; getLoc is the base of the path returned to the
                        // client.
                        string saveLoc = string.Format(Common.Common.SaleReceiptSavePath, req.CompanyId, req.DealerId);
                        string getLoc = string.Format(Common.Common.SaleReceiptGetPath, req.CompanyId, req.DealerId);
                        // The name is the customer name and receipt number, each passed through
                        // AlphaNumericOnly, plus DateTime.Now.Ticks, joined by underscores. Ticks
                        // count in 100-nanosecond steps, so building the same receipt again
                        // produces a new file rather than overwriting one. This replaces the name
                        // the service returned, and the caller sees the new one.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(grs.CustomerName), Common.Common.AlphaNumericOnly(grs.ReceiptNo), DateTime.Now.Ticks.ToString());
                        // An empty result means the HTML-to-PDF step produced no path. That case
                        // is reported as a generation error below.
                        path = FileUploadHelper.SaveHTMLtoPDF(logoUrl, saveLoc, pdf_name, getLoc);
                        if (!string.IsNullOrEmpty(path))
                        {
                            // Saves the new file name against the receipt. A zero or negative
                            // result sets an error message while path keeps its value, so the
                            // caller receives both a path and a message.
                            outId = _receiptService.UpdateSaleReceiptPDF(req, pdf_name);
                            if (outId <= 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else
                    {
                        if (outId == 0)
                        {
                            // Status 0 builds the path from the company and dealer folder plus the
                            // file name the service supplied. Nothing is regenerated, and the
                            // file's existence is not checked.
                            path = string.Format(Common.Common.SaleReceiptGetPath, req.CompanyId, req.DealerId) + pdf_name;
                        }
                        else if (outId == -99)
                        {
                            // -99 is reported with ResponseCode.Error. -1 and -2 are reported with
                            // ResponseCode.Fail, and any other code gets the generic message.
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (outId == -1)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (outId == -2)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Receipt");
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Covers template reads, token replacement, conversion and the update call. path
                // keeps its last value, which is empty unless the exception came after the PDF was
                // written.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSRPDFUrl", ex);
            }
            return path;
        }
        /// <summary>
        /// Emails the sale receipt PDF to the address returned by the service. It first runs
        /// GetSRPDFUrl, so a missing PDF is built and recorded before sending. The send itself runs
        /// on a separate thread, and the endpoint reports success without waiting for it.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendSaleReceiptEmail")]
        public Response SendSaleReceiptEmail(BusinessModel.Receipt.M_Get_SaleReceipt_PDF req)
        {
            Response dr = new Response();
            dr.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReceiptId > 0)
                {
                    string outmsg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // The returned path is not used. Only the message, the file name and the email
                    // address left in the ref variables matter here.
                    GetSRPDFUrl(req, ref outmsg, ref email, ref pdf_name);
                    // Mail is sent only when the helper set no message and supplied both a file
                    // name and an address. A PDF that was written but whose name could not be
                    // saved comes back with a message, so it is not mailed.
                    if (string.IsNullOrEmpty(outmsg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        string subject = Common.Common.SaleReceiptSubject;
                        string body = Common.Common.SaleReceiptBody;
                        System.Collections.ArrayList mailToAdd = new System.Collections.ArrayList();
                        string[] mailTo = null;
                        mailToAdd.Add(email);
                        // The list holds exactly one address; ToArray with typeof(string) turns it
                        // into the string[] that SendHtmlMail takes.
                        mailTo = ((string[])mailToAdd.ToArray(typeof(string)));
                        // The attachment is resolved to a physical path in the save folder on the
                        // request thread, because HttpContext.Current is null on the thread
                        // started below. For a newly built PDF this is where SaveHTMLtoPDF wrote
                        // it; for status 0 it is the name the service supplied.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(Common.Common.SaleReceiptSavePath, req.CompanyId, req.DealerId) + pdf_name);
                        System.Collections.ArrayList attachs = new System.Collections.ArrayList();
                        string[] attach = null;
                        attachs.Add(pdf_name);
                        // As with the recipients, this gives a one-element string[] holding the
                        // attachment path.
                        attach = ((string[])attachs.ToArray(typeof(string)));
                        // The thread captures mailTo, subject, body and attach. The response does
                        // not wait for it, and no result or exception from SendHtmlMail reaches
                        // the client. Success here means the send was started, not that it was
                        // delivered.
                        Thread thread = new Thread(delegate ()
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach, 0);
                        });
                        thread.Start();
                        dr.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(outmsg))
                    {
                        // The helper's already formatted failure is passed through unchanged.
                        dr.Type = outmsg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // Checked before the address, so when both the file name and the email are
                        // empty the client gets this message.
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Sale Receipt PDF not found");
                    }
                    else
                    {
                        // Reached only when a file name is present but the service returned no
                        // email.
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {

                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendSaleReceiptEmail", ex);
            }
            return dr;
        }

        /// <summary>
        /// Same validation and status table as SaveReceipt, but the save goes to the credit-bill
        /// service method. The table stops at -8, so -9 and any other unlisted code produce the
        /// generic message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveCreditBillReceipt")]
        public Response SaveCreditBillReceipt(BusinessModel.Receipt.M_Save_Receipt_Request req)
        {
            Response dr = new Response();
            dr.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 &&
                    req.ReferenceId > 0 && Common.Common.IsValidDate(req.ReceiptDate, Common.Common.DD_MM_YYYY) && req.ReceiptAmount > 0)
                {
                    // Same null handling as SaveReceipt: a null result throws on the StatusId read
                    // and is reported through the catch block.
                    DBResponse res = _receiptService.SaveCreditBillReceipt(req);
                    if (res.StatusId > 0)
                    {
                        dr.Type = Common.Common.SuccessResponse;
                        dr.Text = res.StatusId.ToString();
                    }
                    else if (res.StatusId == -1)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                    }
                    else if (res.StatusId == -2)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Receipt Module");
                    }
                    else if (res.StatusId == -3)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Reference Type");
                    }
                    else if (res.StatusId == -4)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Receipt Type");
                    }
                    else if (res.StatusId == -5)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Term");
                    }
                    else if (res.StatusId == -6)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Invoice");
                    }
                    else if (res.StatusId == -7)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard Invoice");
                    }
                    else if (res.StatusId == -8)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Receipt Date Cannot be Less Than Previous Receipt Date " + res.Date.ToString());
                    }
                    else
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {

                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // Logged with the SaveReceipt label, so entries from both save endpoints carry the
                // same text and can be told apart only by their stack traces.
                log.Error("Error in SaveReceipt", ex);
            }
            return dr;
        }

        /// <summary>
        /// Same validation, date defaulting, success rule and status table as GetReceipts. The list
        /// comes from the credit-bill query instead.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetCreditBillReceipts")]
        public Response GetCreditBillReceipts(BusinessModel.Receipt.M_Get_Receipt_Request req)
        {
            Response dr = new Response();
            dr.Text = "";
            try
            {
                // The same date rule as GetReceipts applies: empty dates are accepted and filled
                // in below, and any other date must pass the FullDateDB check.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReferenceId > 0 && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {

                    if (string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = Common.Common.MinDateDB;
                    }
                    if (string.IsNullOrEmpty(req.ToDate))
                    {
                        req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, System.Globalization.CultureInfo.InvariantCulture);
                    }

                    int outId = 0;
                    // Success still requires a positive status and a non-empty list. A positive
                    // status with no rows becomes NoData.
                    List<BusinessModel.Receipt.M_Receipt_Response> grs = _receiptService.GetCreditBillReceipts(req, ref outId);
                    if (outId > 0 && grs != null && grs.Any())
                    {
                        dr.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        jsSerializer.MaxJsonLength = int.MaxValue;
                        dr.Text = jsSerializer.Serialize(grs);
                    }
                    else
                    {
                        if (outId == -99)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (outId == -1)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                        }
                        else if (outId == -2)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Module");
                        }
                        else if (outId == -3)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Term");
                        }
                        else if (outId == -4)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Invoice");
                        }
                        else if (outId == -5)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard Invoice");
                        }
                        else
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                }
                else
                {
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }



            }
            catch (Exception ex)
            {

                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // Logged with the GetReceipts label, so failures here appear in the log under the
                // other list endpoint's text.
                log.Error("Error in GetReceipts", ex);
            }
            return dr;
        }


        /// <summary>
        /// FM counterpart of GetReceipts. The request is checked and changed in place the same way,
        /// and the list comes from GetReceiptsFM.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetReceiptsFM")]
        public Response GetReceiptsFM(BusinessModel.Receipt.M_Get_Receipt_Request req)
        {
            Response dr = new Response();
            dr.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReferenceId > 0 && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {

                    if (string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = Common.Common.MinDateDB;
                    }
                    if (string.IsNullOrEmpty(req.ToDate))
                    {
                        req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, System.Globalization.CultureInfo.InvariantCulture);
                    }

                    int outId = 0;
                    // The same status convention applies: positive with rows is success, the
                    // listed negatives get their messages, and anything else becomes NoData.
                    List<BusinessModel.Receipt.M_Receipt_Response> grs = _receiptService.GetReceiptsFM(req, ref outId);
                    if (outId > 0 && grs != null && grs.Any())
                    {
                        dr.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        jsSerializer.MaxJsonLength = int.MaxValue;
                        dr.Text = jsSerializer.Serialize(grs);
                    }
                    else
                    {
                        if (outId == -99)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (outId == -1)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                        }
                        else if (outId == -2)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Module");
                        }
                        else if (outId == -3)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Term");
                        }
                        else if (outId == -4)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Invoice");
                        }
                        else if (outId == -5)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard Invoice");
                        }
                        else
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                }
                else
                {
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }



            }
            catch (Exception ex)
            {

                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetReceiptsFM", ex);
            }
            return dr;
        }

        /// <summary>
        /// FM counterpart of SaveReceipt, with the same validation and the same status table,
        /// including -9. The positive status is again returned as text in Text.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveReceiptFM")]
        public Response SaveReceiptFM(BusinessModel.Receipt.M_Save_Receipt_Request req)
        {
            Response dr = new Response();
            dr.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 &&
                    req.ReferenceId > 0 && Common.Common.IsValidDate(req.ReceiptDate, Common.Common.DD_MM_YYYY) && req.ReceiptAmount > 0)
                {
                    // Same null handling as SaveReceipt: a null result throws on the StatusId read
                    // and is reported through the catch block.
                    DBResponse res = _receiptService.SaveReceiptFM(req);
                    if (res.StatusId > 0)
                    {
                        dr.Type = Common.Common.SuccessResponse;
                        dr.Text = res.StatusId.ToString();
                    }
                    else if (res.StatusId == -1)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                    }
                    else if (res.StatusId == -2)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Receipt Module");
                    }
                    else if (res.StatusId == -3)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Reference Type");
                    }
                    else if (res.StatusId == -4)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Receipt Type");
                    }
                    else if (res.StatusId == -5)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Term");
                    }
                    else if (res.StatusId == -6)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Invoice");
                    }
                    else if (res.StatusId == -7)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard Invoice");
                    }
                    else if (res.StatusId == -8)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Receipt Date Cannot be Less Than Previous Receipt Date " + res.Date.ToString());
                    }
                    else if (res.StatusId == -9)
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Receipt Cannot be Generated as Tractor is in Sale Return");
                    }
                    else
                    {
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {

                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveReceiptFM", ex);
            }
            return dr;
        }

        /// <summary>
        /// FM counterpart of GetCreditBillReceipts. The checks, date defaults, success rule and
        /// status table match the other list endpoints.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetCreditBillReceiptsFM")]
        public Response GetCreditBillReceiptsFM(BusinessModel.Receipt.M_Get_Receipt_Request req)
        {
            Response dr = new Response();
            dr.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReferenceId > 0 && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {

                    if (string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = Common.Common.MinDateDB;
                    }
                    if (string.IsNullOrEmpty(req.ToDate))
                    {
                        req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, System.Globalization.CultureInfo.InvariantCulture);
                    }

                    int outId = 0;
                    // Any positive status with a non-empty list serializes into Text, exactly as
                    // in the other list endpoints.
                    List<BusinessModel.Receipt.M_Receipt_Response> grs = _receiptService.GetCreditBillReceiptsFM(req, ref outId);
                    if (outId > 0 && grs != null && grs.Any())
                    {
                        dr.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer jsSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        jsSerializer.MaxJsonLength = int.MaxValue;
                        dr.Text = jsSerializer.Serialize(grs);
                    }
                    else
                    {
                        if (outId == -99)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (outId == -1)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid User");
                        }
                        else if (outId == -2)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Module");
                        }
                        else if (outId == -3)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Term");
                        }
                        else if (outId == -4)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sale Invoice");
                        }
                        else if (outId == -5)
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard Invoice");
                        }
                        else
                        {
                            dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                }
                else
                {
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }



            }
            catch (Exception ex)
            {

                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetCreditBillReceiptsFM", ex);
            }
            return dr;
        }
        /// <summary>
        /// Same flow as GetSaleReceiptPDF, but the PDF is resolved through FM_GetSRPDFUrl and its
        /// FM receipt details.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_GetSaleReceiptPDF")]
        public Response FM_GetSaleReceiptPDF(BusinessModel.Receipt.M_Get_SaleReceipt_PDF req)
        {
            Response dr = new Response();
            dr.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReceiptId > 0)
                {
                    string outmsg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    string path = FM_GetSRPDFUrl(req, ref outmsg, ref email, ref pdf_name);
                    if (!string.IsNullOrEmpty(path))
                    {
                        dr.Type = Common.Common.SuccessResponse;
                        dr.Text = path;
                    }
                    else if (!string.IsNullOrEmpty(outmsg))
                    {
                        dr.Type = outmsg;
                    }
                    else
                    {
                        // Because FM_GetSRPDFUrl's catch sets no message, an exception there
                        // usually surfaces as this generic text rather than as ErrorOccured.
                        dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {

                dr.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // Logged with the non-FM label, so entries from both PDF endpoints share the same
                // text.
                log.Error("Error in GetSaleReceiptPDF", ex);
            }
            return dr;
        }

        /// <summary>
        /// Same as GetSRPDFUrl except that details, status, file name and email come from
        /// FM_GetSaleReceiptDetails. The templates, folders and UpdateSaleReceiptPDF call are
        /// shared, so FM PDFs are written to the same company and dealer folder and recorded by the
        /// same update.
        /// </summary>
        private string FM_GetSRPDFUrl(BusinessModel.Receipt.M_Get_SaleReceipt_PDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string path = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReceiptId > 0)
                {
                    // Starts at -2 for the same reason as in GetSRPDFUrl: a status the service
                    // never sets is reported as "Invalid Receipt".
                    int outId = -2;
                    BusinessModel.Receipt.M_SaleReceipt_Details grs = _receiptService.FM_GetSaleReceiptDetails(req, ref outId, ref pdf_name, ref email);
                    if (outId > 0 && grs != null)
                    {
                        string logoUrl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SaleReceiptHtmlPath));
                        string items = string.Empty;
                        logoUrl = logoUrl.Replace("[logo]", Common.Common.LogoPath);
                        logoUrl = logoUrl.Replace("[receipt_head]", grs.ReceiptHead);
                        logoUrl = logoUrl.Replace("[dlr_name]", grs.DealerName);
                        logoUrl = logoUrl.Replace("[dlr_loc]", grs.DealerLocation);
                        logoUrl = logoUrl.Replace("[branch_loc]", grs.BranchLocation);
                        logoUrl = logoUrl.Replace("[dlr_gst]", grs.DealerGST.ToUpper());
                        logoUrl = logoUrl.Replace("[dlr_adrs]", grs.DealerAddress);
                        logoUrl = logoUrl.Replace("[dlr_pin]", grs.DealerPincode);
                        logoUrl = logoUrl.Replace("[dlr_phno]", grs.DealerPhoneNo);
                        logoUrl = logoUrl.Replace("[rcpt_no]", grs.ReceiptNo);
                        logoUrl = logoUrl.Replace("[rcpt_date]", grs.ReceiptDate);
                        logoUrl = logoUrl.Replace("[ref_no]", grs.ReferenceNo);
                        logoUrl = logoUrl.Replace("[rcpt_type]", grs.ReceiptType);
                        logoUrl = logoUrl.Replace("[cust_name]", grs.CustomerName);
                        logoUrl = logoUrl.Replace("[father_name]", grs.FatherName);
                        logoUrl = logoUrl.Replace("[cust_adrs]", grs.CustomerAddress);
                        logoUrl = logoUrl.Replace("[cust_adrs_2]", grs.CustomerAddress2);
                        logoUrl = logoUrl.Replace("[cust_village]", grs.CustomerVillage);
                        logoUrl = logoUrl.Replace("[cust_tehsil]", grs.CustomerTehsil);
                        logoUrl = logoUrl.Replace("[cust_district]", grs.CustomerDistrict);
                        logoUrl = logoUrl.Replace("[cust_pincode]", grs.CustomerPincode);
                        logoUrl = logoUrl.Replace("[cust_phno]", grs.CustomerPhoneNo);
                        logoUrl = logoUrl.Replace("[grand_total]", Common.Common.FormatAmountWithComma(grs.GrandTotal));
                        logoUrl = logoUrl.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(grs.GrandTotal));
                        logoUrl = logoUrl.Replace("[rmrks]", grs.Remarks);
                        logoUrl = logoUrl.Replace("[date]", grs.Date);
                        logoUrl = logoUrl.Replace("[time]", grs.Time);
                        logoUrl = logoUrl.Replace("[user]", grs.CreatedBy);
                        logoUrl = logoUrl.Replace("[tnc]", System.Text.RegularExpressions.Regex.Replace(grs.TNC, @"\r\n?|\n", "<br />"));
                        if (grs.Items != null && grs.Items.Any())
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            string listHtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SaleReceiptItemHtmlPath));
                            foreach (BusinessModel.Receipt.M_SaleReceipt_Item item in grs.Items)
                            {
                                sb.Append(listHtml.Replace("[srl_no]", item.Line.ToString()).Replace("[pm]", item.PaymentMode)
                                    .Replace("[pm_no]", item.PaymentNo).Replace("[pm_date]", item.PaymentDate).Replace("[bank]", item.BankName)
                                    .Replace("[bank_loc]", item.BankLocation).Replace("[rmrks]", item.Remarks).Replace("[amt]", Common.Common.FormatAmountWithComma(item.Amount)));
                            }

                            items = sb.ToString();
                        }
                        logoUrl = logoUrl.Replace("[items]", items);
                        string saveLoc = string.Format(Common.Common.SaleReceiptSavePath, req.CompanyId, req.DealerId);
                        string getLoc = string.Format(Common.Common.SaleReceiptGetPath, req.CompanyId, req.DealerId);
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(grs.CustomerName), Common.Common.AlphaNumericOnly(grs.ReceiptNo), DateTime.Now.Ticks.ToString());
                        // The file name format matches GetSRPDFUrl, so names from both helpers are
                        // unique only through the tick count.
                        path = FileUploadHelper.SaveHTMLtoPDF(logoUrl, saveLoc, pdf_name, getLoc);
                        if (!string.IsNullOrEmpty(path))
                        {
                            // The same update as the non-FM helper; a zero or negative result
                            // still returns the path alongside an error message.
                            outId = _receiptService.UpdateSaleReceiptPDF(req, pdf_name);
                            if (outId <= 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else
                    {
                        if (outId == 0)
                        {
                            // As in GetSRPDFUrl, status 0 reuses the service-supplied name without
                            // building a new file.
                            path = string.Format(Common.Common.SaleReceiptGetPath, req.CompanyId, req.DealerId) + pdf_name;
                        }
                        else if (outId == -99)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (outId == -1)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (outId == -2)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Receipt");
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {

                // Unlike GetSRPDFUrl, this catch only logs and leaves msg as it was. An exception
                // before path is set returns an empty path and no message, and the log uses the
                // non-FM helper's label.
                log.Error("Error in GetSRPDFUrl", ex);
            }
            return path;
        }

    }
}
