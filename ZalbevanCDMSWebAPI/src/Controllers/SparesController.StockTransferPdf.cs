/*
 * Web API actions on the spares controller: they render a stock transfer PDF from HTML templates,
 * email that PDF to the address the service returns with the transfer, list credit-bill spares
 * sales, and produce a spare return invoice PDF. GetStockTransferPDF and SendStockTransferEmail
 * share GetSTPDFUrl, which loads transfer details through _SparesService, fills the templates,
 * renders the PDF through FileUploadHelper and stores the new file name back through the service.
 * GetSTPDFUrl reports back through ref parameters: msg is set only on failure, while email and
 * pdf_name carry the data needed for mailing. Every action returns a Response whose Type holds the
 * success or formatted failure code and whose Text holds the payload. Any exception is logged and
 * turned into an error response.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Spares;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Web;
using log4net;

using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SparesController : ApiController
    {
        #region Spare Stock Transfer

        /// <summary>
        /// Returns the PDF location in Text on success. A failure text from GetSTPDFUrl is passed
        /// through unchanged as Type.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetStockTransferPDF")]
        public Response GetStockTransferPDF(M_GetSpareStockTransferPDF req)
        {
            var ret = new Response();
            ret.Text = "";

            try
            {
                // All five ids must be positive. GetSTPDFUrl checks them again, so it can also be
                // called on its own.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // The email value is filled but not used here. An empty url is the only
                    // failure signal this action checks.
                    var url = GetSTPDFUrl(req, ref msg, ref email, ref pdf_name);

                    if (!string.IsNullOrEmpty(url))
                    {
                        ret.Type = Common.Common.SuccessResponse;
                        ret.Text = url;
                    }
                    else
                    {
                        // Reached only when GetSTPDFUrl gave no url and also set no message.
                        if (!string.IsNullOrEmpty(msg))
                        {
                            ret.Type = msg;
                        }
                        else
                        {
                            ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    // A null request, or any id that is zero or negative, ends here.
                    ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside GetSTPDFUrl are caught there, so this mostly covers
                // failures in this method itself.
                ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransferPDF", ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns a URL, or an empty string on failure with msg filled. The service's returnVal
        /// picks the path: greater than 0 renders a new PDF, 0 reuses the pdf_name the service
        /// returned, and negative codes become messages. pdf_name and email are passed on to the
        /// service and may be overwritten by it.
        /// </summary>
        string GetSTPDFUrl(M_GetSpareStockTransferPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string url = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    // Starts at -2, the code mapped to "Invalid Stock Transfer" below. If the
                    // service leaves it unchanged, the transfer is reported as invalid.
                    var returnVal = -2;
                    var entity = _SparesService.GetStockTransferDetails(req, ref returnVal, ref pdf_name, ref email);

                    // A positive code also needs a non-null entity. A positive code with a null
                    // entity matches none of the later branches and falls to "Some issue occured".
                    if (returnVal > 0 && entity != null)
                    {
                        // The template path is app-relative and is mapped to a physical file on
                        // every call. If the file is missing, the read throws and the catch below
                        // handles it.
                        string html = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareBranchTransferHtmlPath));
                        string linesHTML = string.Empty;
                        string line_html = string.Empty;

                        // Each Replace replaces every occurrence of its placeholder, so a tag used
                        // twice in the template is filled both times.
                        html = html.Replace("[logo]", Common.Common.LogoPath);
                        html = html.Replace("[dlr_name]", entity.DealerName);
                        html = html.Replace("[dlr_loc]", entity.DealerLocation);
                        html = html.Replace("[dlr_gst]", entity.DealerGST.ToUpper());
                        html = html.Replace("[dlr_adrs]", entity.DealerAddress);
                        html = html.Replace("[dlr_pin]", entity.DealerPincode);
                        html = html.Replace("[dlr_phno]", entity.DealerPhoneNo);
                        html = html.Replace("[st_no]", entity.STNo);
                        html = html.Replace("[st_date]", entity.STDate);
                        html = html.Replace("[st_vndr_name]", entity.STVendorName);
                        html = html.Replace("[st_vndr_adrs]", entity.STVendorAddress);
                        html = html.Replace("[st_vndr_city]", entity.STVendorCity);
                        html = html.Replace("[tot_qty]", entity.TotalQty.ToString());
                        html = html.Replace("[tot_rate]", Common.Common.FormatAmountWithoutComma(entity.TotalRate));
                        html = html.Replace("[tot_amt]", Common.Common.FormatAmountWithoutComma(entity.TotalAmount));
                        html = html.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(entity.GrandTotal));
                        // The amount in words comes from GrandTotal, the same value shown in
                        // [grand_total].
                        html = html.Replace("[amt_in_words]", Common.NumberToWord.ConvertNumberToWord(entity.GrandTotal));
                        // \r\n? takes a CRLF pair as one break, so "a\r\nb\nc\rd" becomes "a<br
                        // />b<br />c<br />d" with no doubled breaks.
                        html = html.Replace("[tnc]", Regex.Replace(entity.TNC, @"\r\n?|\n", "<br />"));
                        html = html.Replace("[date]", entity.Date);
                        html = html.Replace("[time]", entity.Time);
                        html = html.Replace("[user]", entity.CreatedBy);
                        html = html.Replace("[grn_no]", entity.GRNNo);
                        html = html.Replace("[grn_date]", entity.GRNDate);

                        // With no materials, linesHTML stays empty, so [st_lines] is removed and
                        // the document has no line rows.
                        if (entity.Materials != null && entity.Materials.Any())
                        {
                            System.Text.StringBuilder sbLine = new System.Text.StringBuilder();

                            // The line template is read once and copied for each material. Replace
                            // returns a new string, so line_html itself keeps its placeholders.
                            line_html = line_html = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareBranchTransferLineHtmlPath));

                            foreach (var item in entity.Materials)
                            {
                                // Rows are appended in the order of entity.Materials. The serial
                                // number comes from item.SrlNo, not from the loop position.
                                sbLine.Append(line_html.Replace("[srl_no]", item.SrlNo.ToString())
                                .Replace("[mtrl_code]", item.Code)
                                .Replace("[mtrl_name]", item.Name)
                                .Replace("[hsn_code]", item.HSN)
                                .Replace("[qty]", item.Qty.ToString())
                                .Replace("[rate]", Common.Common.FormatAmountWithoutComma(item.SellPrice))
                                .Replace("[net_amt]", Common.Common.FormatAmountWithoutComma(item.NetAmount)));
                            }

                            linesHTML = sbLine.ToString();
                        }

                        // This must run after the loop, because the row markup is only complete
                        // once every material has been appended.
                        html = html.Replace("[st_lines]", linesHTML);

                        // The save and return paths use the same format arguments (company, then
                        // dealer). One is the folder written to, the other is the base of the URL
                        // given back.
                        string savePath = string.Format(Common.Common.SpareBranchTransferSavePath, req.CompanyId, req.DealerId);
                        string returnPath = string.Format(Common.Common.SpareBranchTransferGetPath, req.CompanyId, req.DealerId);

                        // The name has the form vendor_stno_ticks.pdf. The tick count keeps a
                        // re-rendered PDF for the same transfer from reusing an earlier name.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(entity.STVendorName), Common.Common.AlphaNumericOnly(entity.STNo), DateTime.Now.Ticks.ToString());

                        // An empty result means rendering or saving failed. That case is handled
                        // in the else branch below.
                        url = FileUploadHelper.SaveHTMLtoPDF(html, savePath, pdf_name, returnPath);

                        if (!string.IsNullOrEmpty(url))
                        {
                            // returnVal is reused for the update result. A negative value sets msg
                            // while url stays filled, so GetStockTransferPDF still reports success
                            // and SendStockTransferEmail refuses to mail.
                            returnVal = _SparesService.UpdateStockTransferPDF(req, pdf_name);

                            if (returnVal < 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (returnVal == 0)
                    {
                        // No rendering happens here. The URL is the get path plus the pdf_name the
                        // service returned.
                        url = string.Format(Common.Common.SpareBranchTransferGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (returnVal == -99)
                    {
                        // -99 is the service's error code and is reported as ResponseCode.Error.
                        // The other negative codes are reported as Fail.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (returnVal == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (returnVal == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer");
                    }
                    else
                    {
                        // Any other code, for example -3, lands here.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Only hit when the helper is called with bad ids, since both actions filter
                    // them first.
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null field hit by ToUpper or Regex.Replace above,
                // ends here. url stays empty and msg is set to an error response, so callers
                // report the error and no mail is sent.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSTPDFUrl", ex);
            }

            return url;
        }

        /// <summary>
        /// Emails the stock transfer PDF as an attachment. It regenerates the PDF whenever the
        /// service reports a positive code, so one call may render, save and mail in turn.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendStockTransferEmail")]
        public Response SendStockTransferEmail(M_GetSpareStockTransferPDF req)
        {
            var ret = new Response();
            ret.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;

                    // The returned url is ignored. Success here depends only on msg, pdf_name and
                    // email.
                    GetSTPDFUrl(req, ref msg, ref email, ref pdf_name);

                    // A failed PDF-name update also leaves msg set and blocks the mail, even if
                    // the PDF file was written.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        string subject = Common.Common.SpareBranchTransferSubject;
                        string body = Common.Common.SpareBranchTransferBody;

                        // The single service address is wrapped in a one-element string array, the
                        // recipient form SendHtmlMail takes.
                        System.Collections.ArrayList cc_list = new System.Collections.ArrayList();
                        string[] mailTo = null;
                        cc_list.Add(email);
                        mailTo = (string[])cc_list.ToArray(typeof(string));

                        // The attachment is the physical file under the save path. In the
                        // returnVal 0 case the name is the one the service stored earlier.
                        string path = HttpContext.Current.Server.MapPath(string.Format(Common.Common.SpareBranchTransferSavePath, req.CompanyId, req.DealerId) + pdf_name);

                        System.Collections.ArrayList file_list = new System.Collections.ArrayList();
                        string[] attach = null;
                        file_list.Add(path);
                        attach = (string[])file_list.ToArray(typeof(string));

                        // The physical path is resolved before the thread starts, so the lambda
                        // uses only values already computed. Mail runs on its own thread, and its
                        // errors never reach this response.
                        Thread objThreadSendSMS = new Thread(() => Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach));
                        objThreadSendSMS.Start();

                        // Success means the send was started, not that the mail was delivered.
                        ret.Type = Common.Common.SuccessResponse;
                    }
                    else
                    {
                        // Failures are reported in priority order: a helper message first, then a
                        // missing PDF name, then a missing email.
                        if (!string.IsNullOrEmpty(msg))
                        {
                            ret.Type = msg;
                        }
                        else if (string.IsNullOrEmpty(pdf_name))
                        {
                            ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Stock Transfer PDF not found");
                        }
                        else
                        {
                            ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                        }
                    }
                }
                else
                {
                    ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendStockTransferEmail", ex);
            }

            return ret;
        }

        #endregion



        #region Spares Sales

        /// <summary>
        /// Returns the matching sales rows as JSON text. Unlike the PDF actions, BranchId is not
        /// required here.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetCreditBillSparesSales")]
        public Response GetCreditBillSparesSales(M_GetSparesSalesRequest req)
        {
            var ret = new Response();
            ret.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // Both dates are optional. A non-empty date must parse as DD_MM_YYYY,
                    // otherwise the request is rejected as invalid input.
                    if (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.DD_MM_YYYY))
                    {
                        if (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.DD_MM_YYYY))
                        {
                            if (!string.IsNullOrEmpty(req.FromDate))
                            {
                                // The request is changed in place. Valid dates are rewritten to
                                // the database format, and an empty date becomes null before the
                                // service call.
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

                            // Starts at 0. If the service leaves it there, the else branch reports
                            // NoData.
                            int returnValue = 0;
                            List<M_GetSparesSalesResponse> entity = _SparesService.GetCreditBillSparesSales(req, ref returnValue);

                            // A positive code with an empty list also falls through to the NoData
                            // message.
                            if (returnValue > 0 && entity != null && entity.Any())
                            {
                                ret.Type = Common.Common.SuccessResponse;
                                JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                                // Raises JavaScriptSerializer's default length limit, so large
                                // result lists serialize instead of throwing.
                                json_serializer.MaxJsonLength = int.MaxValue;
                                ret.Text = json_serializer.Serialize(entity);
                            }
                            else
                            {
                                if (returnValue == -99)
                                {
                                    ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                                }
                                else if (returnValue == -1)
                                {
                                    ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                                }
                                else if (returnValue == -2)
                                {
                                    ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid From/To Date");
                                }
                                else if (returnValue == -3)
                                {
                                    ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Search Criteria");
                                }
                                else
                                {
                                    ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                                }
                            }
                        }
                        else
                        {
                            ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        }
                    }
                    else
                    {
                        ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // Logged under the name "GetSparesSales", which is the text to search for in the
                // logs.
                log.Error("Error in GetSparesSales", ex);
            }

            return ret;
        }

        #endregion


        #region  Spares Return Invoice

        /// <summary>
        /// Same pattern as GetStockTransferPDF, but ReturnId and ReturnTypeId must also be
        /// positive.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetSpareReturnInvoicePDF")]
        public Response GetSpareReturnInvoicePDF(M_SpareReturnInvoicePDF_Request req)
        {
            var ret = new Response();
            ret.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReturnId > 0 && req.ReturnTypeId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    string inv_ctg = string.Empty;
                    // The invoice category and email are filled by the helper but not used by this
                    // endpoint. Only the url or msg is returned.
                    var url = GetSpareReturnInvoicePDFUrl(req, ref msg, ref email, ref pdf_name, ref inv_ctg);

                    if (!string.IsNullOrEmpty(url))
                    {
                        ret.Type = Common.Common.SuccessResponse;
                        ret.Text = url;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(msg))
                        {
                            ret.Type = msg;
                        }
                        else
                        {
                            // Reached when the helper returned no url and set no message.
                            ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while building the invoice URL ends here and is logged.
                ret.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSpareReturnInvoicePDF", ex);
            }

            return ret;
        }

        #endregion


    }
}
