/*
 * Exposes the spares sales and stock transfer endpoints of the spares Web API: saving spares
 * sales, listing stock transfers, rendering a stock transfer PDF, emailing that PDF, and listing
 * credit-bill spares sales. Each public action checks its ids, calls _SparesService with a ref
 * Status, and turns that status into a formatted Response.Type, putting JSON or a URL in
 * Response.Text on success. GetSTPDFUrlNew is shared by the PDF and email actions. It fills an
 * HTML template from the service's transfer details, saves it as a PDF, and records the file name
 * back through the service. Every action catches exceptions, logs them and returns the generic
 * error response.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Spares;
using System;
using System.Collections;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel.Report;
using System.Web.Http.Cors;
using System.Resources;
using System.Web.Script.Serialization;
using QRCoder;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SparesController : ApiController
    {
        /// <summary>
        /// Saves one or more spares sales in a single service call. It answers with the serialized
        /// per-sale results, or with a failure naming the first rejected sale or the status the
        /// service reported.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveSparesSalesNew")]
        public Response SaveSparesSalesNew(M_SaveSparesSales req)
        {
            // Text starts empty so that failure responses carry only Type.
            Response resp = new Response();
            resp.Text = "";
            try
            {
                // MaxJsonLength is raised to Int32.MaxValue so that large requests and results can
                // be logged and returned without a length error.
                var jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                jss.MaxJsonLength = Int32.MaxValue;
                log.Info(string.Format("SaveSparesSales JSON Request: {0}", jss.Serialize(req)));
                // UserId, CompanyId and DealerId must all be positive, and at least one sale entry
                // must be present. Otherwise nothing reaches the service.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SparesSales != null && req.SparesSales.Any())
                {
                    // Each sale entry must carry at least one spare line. A single entry with a
                    // null or empty Spares list rejects the whole request.
                    if (!req.SparesSales.Any(ss => ss.Spares == null || !ss.Spares.Any()))
                    {
                        int Status = 0;
                        string prevDt = "";
                        // The service reports its outcome through Status and, for the invoice date
                        // check, fills prevDt with the earlier date it compared against.
                        var data = _SparesService.SaveSparesSalesNew(req, ref Status, ref prevDt);
                        if (Status > 0 && data != null && data.Any())
                        {
                            // A positive Status is not enough for success. If any returned item
                            // has Status 0, the response fails with that item's Message. For
                            // example, with results of statuses 1, 0, 0, the message of the second
                            // item is used and no data is returned.
                            var result = data.Where(r => r.Status == 0).FirstOrDefault();
                            if (result != null)
                            {
                                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, result.Message);
                            }
                            else
                            {
                                // Success is reported only when every returned item has a non-zero
                                // Status.
                                resp.Type = Common.Common.SuccessResponse;
                                resp.Text = jss.Serialize(data);
                            }
                        }
                        else if (Status == -99)
                        {
                            resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (Status == -1)
                        {
                            resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }                        
                        else if (Status == -2)
                        {
                            resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }
                        else if (Status == -11)
                        {
                            // prevDt is appended as the service returned it, with no reformatting.
                            resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice Date Cannot be Less Than Previous Invoice Date " + prevDt.ToString());
                        }
                        else
                        {
                            resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSparesSalesNew", ex);
            }
            return resp;
        }

        /// <summary>
        /// Lists stock transfers of a given transfer type for a branch, with an optional date
        /// range.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetStockTransfersNew")]
        public Response GetStockTransfersNew(M_Stock_Transfer_Request req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                // Both dates are optional. When present they must match DD_MM_YYYY, checked
                // through Common.IsValidDate, before any conversion happens.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.TransferTypeId > 0
                    && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY))
                    && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY)))
                {
                    int Status = 0;

                    // Dates are rewritten in place into the database format. Empty strings become
                    // null so that the service receives null for an unset bound rather than "".
                    if (!string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    else
                    {
                        req.FromDate = null;
                    }
                    if (!string.IsNullOrEmpty(req.ToDate))
                    {
                        req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    else
                    {
                        req.ToDate = null;
                    }

                    var lst = _SparesService.GetStockTransfersNew(req, ref Status);
                    // Unlike the other actions, a non-empty list counts as success whatever Status
                    // holds. The status codes are only consulted when nothing came back.
                    if (lst != null && lst.Any())
                    {
                        resp.Type = Common.Common.SuccessResponse;
                        var jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        jss.MaxJsonLength = Int32.MaxValue;
                        resp.Text = jss.Serialize(lst);
                    }
                    else if (Status == -99)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Status == -2)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid From/To Date");
                    }
                    else if (Status == -3)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Transfer Type Input");
                    }
                    else if (Status == -4)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Search Criteria");
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransfersNew", ex);
            }
            return resp;
        }

        /// <summary>
        /// Returns the URL of the stock transfer PDF produced or located by GetSTPDFUrlNew.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetStockTransferPDFNew")]
        public Response GetStockTransferPDFNew(M_GetSpareStockTransferPDF req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    // email is filled by the helper but not used by this action.
                    string msg = string.Empty, email = string.Empty, pdfName = string.Empty;

                    var pdfUrl = GetSTPDFUrlNew(req, ref msg, ref email, ref pdfName);
                    // The URL is checked before msg. A PDF that rendered but whose name could not
                    // be recorded therefore still returns success with its URL.
                    if (!string.IsNullOrEmpty(pdfUrl))
                    {
                        resp.Type = Common.Common.SuccessResponse;
                        resp.Text = pdfUrl;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // msg already holds a fully formatted failure string from the helper, so
                        // it is used as Type unchanged.
                        resp.Type = msg;
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransferPDF", ex);
            }
            return resp;
        }

        /// <summary>
        /// Produces the PDF for one stock transfer and returns its URL path, or an empty string on
        /// any failure. msg receives a formatted failure response whenever the path is empty or the
        /// name update failed. email and pdf_name receive the values set by the service, and
        /// pdf_name is replaced by the new file name when a PDF is rendered.
        /// </summary>
        private string GetSTPDFUrlNew(M_GetSpareStockTransferPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string ExPath = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    // Status starts at -2 so that, if the service leaves it unchanged, the result
                    // is reported as "Invalid Stock Transfer".
                    int Status = -2;
                    var data = _SparesService.GetStockTransferDetailsNew(req, ref Status, ref pdf_name, ref email);
                    if (Status > 0 && data != null)
                    {
                        // The template is read from disk on every call and filled by plain string
                        // replacement of bracketed placeholders. A placeholder missing from the
                        // template is simply skipped.
                        string html = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareBranchTransferHtmlPathNew));

                        string linestr = string.Empty;
                        html = html.Replace("[logo]", Common.Common.LogoPath);
                        html = html.Replace("[dlr_name]", data.DealerName);
                        html = html.Replace("[dlr_loc]", data.DealerLocation);
                        // This throws if DealerGST is null. The outer catch then returns an empty
                        // path and sets msg to an error response.
                        html = html.Replace("[dlr_gst]", data.DealerGST.ToUpper());
                        html = html.Replace("[dlr_adrs]", data.DealerAddress);
                        html = html.Replace("[dlr_pin]", data.DealerPincode);
                        html = html.Replace("[dlr_phno]", data.DealerPhoneNo);

                        html = html.Replace("[st_no]", data.STNo);
                        html = html.Replace("[st_date]", data.STDate);
                        html = html.Replace("[st_vndr_name]", data.STVendorName);
                        html = html.Replace("[st_vndr_adrs]", data.STVendorAddress);
                        html = html.Replace("[st_vndr_city]", data.STVendorCity);

                        html = html.Replace("[tot_qty]", data.TotalQty.ToString());
                        // Amounts go through FormatAmountWithoutComma. The grand total is also
                        // spelled out through NumberToWord.
                        html = html.Replace("[tot_rate]", Common.Common.FormatAmountWithoutComma(data.TotalRate));
                        html = html.Replace("[tot_amt]", Common.Common.FormatAmountWithoutComma(data.TotalAmount));

                        html = html.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(data.GrandTotal));
                        html = html.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(data.GrandTotal));
                        // Line breaks in the terms text are turned into HTML breaks. The pattern
                        // matches CRLF, a lone CR or a lone LF, so "a\r\nb\nc" becomes "a<br
                        // />b<br />c".
                        html = html.Replace("[tnc]", Regex.Replace(data.TNC, "\r\n?|\n", "<br />"));

                        html = html.Replace("[date]", data.Date);
                        html = html.Replace("[time]", data.Time);
                        html = html.Replace("[user]", data.CreatedBy);
                        html = html.Replace("[grn_no]", data.GRNNo);
                        html = html.Replace("[grn_date]", data.GRNDate);


                        // Each material gets its own copy of the line template with its fields
                        // filled in, and the copies are joined in list order. With no materials,
                        // [st_lines] is replaced by an empty string.
                        if (data.Materials != null && data.Materials.Any())
                        {
                            StringBuilder strLine = new StringBuilder();
                            string lineHtml = string.Empty;
                            lineHtml = lineHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareBranchTransferLineHtmlPath));
                            foreach (var line in data.Materials)
                            {
                                strLine.Append(lineHtml
                                    .Replace("[srl_no]", line.SrlNo.ToString())
                                    .Replace("[mtrl_code]", line.Code).Replace("[mtrl_name]", line.Name)
                                    .Replace("[hsn_code]", line.HSN).Replace("[qty]", line.Qty.ToString())
                                    .Replace("[rate]", Common.Common.FormatAmountWithoutComma(line.SellPrice))
                                    .Replace("[net_amt]", Common.Common.FormatAmountWithoutComma(line.NetAmount))
                                    );

                            }
                            linestr = strLine.ToString();
                        }
                        html = html.Replace("[st_lines]", linestr);


                        // The save path and the URL path are both format strings filled with
                        // CompanyId and DealerId. As used in the email action, the save path is a
                        // virtual path that is resolved with MapPath.
                        string filepath = string.Format(Common.Common.SpareBranchTransferSavePath, req.CompanyId, req.DealerId);
                        string urlPath = string.Format(Common.Common.SpareBranchTransferGetPath, req.CompanyId, req.DealerId);

                        // The name follows the pattern {vendor}_{transfer no}_{ticks}.pdf. The
                        // current tick count keeps each rendering's name distinct, so each call
                        // writes a new file rather than overwriting the last one.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(data.STVendorName), Common.Common.AlphaNumericOnly(data.STNo), DateTime.Now.Ticks.ToString());
                        // An empty return from SaveHTMLtoPDF is treated as a failed rendering.
                        ExPath = FileUploadHelper.SaveHTMLtoPDF(html, filepath, pdf_name, urlPath);
                        if (!string.IsNullOrEmpty(ExPath))
                        {
                            // The new file name is stored against the transfer. If this fails, msg
                            // is set but ExPath stays non-empty.
                            Status = _SparesService.UpdateStockTransferPDF(req, pdf_name);
                            if (Status < 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (Status == 0)
                    {
                        ExPath = string.Format(Common.Common.SpareBranchTransferGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (Status == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Status == -2)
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
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown during template filling or rendering leave ExPath at whatever
                // it held, which is empty unless rendering already succeeded, and set msg to the
                // generic error.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSTPDFUrl", ex);
            }
            return ExPath;
        }

        /// <summary>
        /// Emails the stock transfer PDF to the address supplied by the service, sending it on a
        /// separate thread.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendStockTransferEmailNew")]
        public Response SendStockTransferEmailNew(M_GetSpareStockTransferPDF req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    string msg = string.Empty, email = string.Empty, pdfurl = string.Empty;

                    // The returned URL is discarded. pdfurl is passed as the pdf_name argument, so
                    // afterwards it holds the PDF file name, not a URL.
                    GetSTPDFUrlNew(req, ref msg, ref email, ref pdfurl);
                    // Mail is sent only when the helper set no message and supplied both a file
                    // name and an email address. A failed name update therefore blocks the email
                    // even though the PDF action would still succeed.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdfurl) && !string.IsNullOrEmpty(email))
                    {


                        string mailSubject = Common.Common.SpareBranchTransferSubject;

                        string mailBody = Common.Common.SpareBranchTransferBody;
                        // The single address is wrapped into a string array because SendHtmlMail
                        // takes an array of recipients.
                        ArrayList emailAdd = new ArrayList();
                        string[] mailTo = null;
                        emailAdd.Add(email);
                        mailTo = (string[])emailAdd.ToArray(typeof(string));
                        // The physical attachment path is built from the virtual save folder plus
                        // the file name. This must happen here because HttpContext.Current is not
                        // available on the new thread.
                        pdfurl = HttpContext.Current.Server.MapPath(string.Format(Common.Common.SpareBranchTransferSavePath, req.CompanyId, req.DealerId) + pdfurl);

                        ArrayList attfile = new ArrayList();
                        string[] attach = null;
                        attfile.Add(pdfurl);
                        attach = (string[])attfile.ToArray(typeof(string));
                        // The response does not wait for the mail to be sent. Success is returned
                        // as soon as the thread starts, whatever the outcome of the send.
                        Thread thread = new Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, mailSubject, mailBody, attach, 0);
                        });
                        thread.Start();
                        resp.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        resp.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdfurl))
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Stock Transfer PDF not found");
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendStockTransferEmail", ex);
            }
            return resp;
        }


        /// <summary>
        /// Lists spares sales for the credit-bill view of a dealer, with an optional date range
        /// converted the same way as in GetStockTransfersNew.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFMCreditBillSparesSales")]
        public Response GetFMCreditBillSparesSales(M_GetSparesSalesRequest req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0
                    && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY))
                    && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY)))
                {
                    // Empty dates become null rather than "", so the service receives no bound at
                    // all.
                    if (!string.IsNullOrEmpty(req.FromDate))
                    {
                        req.FromDate = Common.Common.FormatDate(req.FromDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    else
                    {
                        req.FromDate = null;
                    }
                    if (!string.IsNullOrEmpty(req.ToDate))
                    {
                        req.ToDate = Common.Common.FormatDate(req.ToDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    else
                    {
                        req.ToDate = null;
                    }

                    int Status = 0;
                    var data = _SparesService.GetFMCreditBillSparesSales(req, ref Status);
                    // Here success requires both a positive Status and a non-empty result. A
                    // positive Status with no rows falls through to NoData.
                    if (Status > 0 && data != null && data.Any())
                    {
                        resp.Type = Common.Common.SuccessResponse;
                        var jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        jss.MaxJsonLength = Int32.MaxValue;
                        resp.Text = jss.Serialize(data);
                    }
                    else if (Status == -99)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Status == -1)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Status == -2)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid From/To Date");
                    }
                    else if (Status == -3)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Search Criteria");
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in FMGetSparesSales", ex);
            }
            return resp;
        }
    }
}
