/*
 * Builds stock transfer invoice PDFs from HTML templates, emails such a PDF to a dealer address,
 * sends SMS through a configured gateway URL, and serves a return invoice PDF endpoint.
 * GetSTIPDFUrlFM fetches invoice data from _SalesService, fills header and per-line placeholders,
 * and saves the PDF through FileUploadHelper. It then records the file name back through the
 * service. It reports through ref parameters: msg carries a formatted failure, pdf_name and email
 * carry the file name and recipient, and the return value is the URL or empty. The endpoints turn
 * a non-empty URL or file name into a success Response, and otherwise pass msg on as the Response
 * type.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Returns the public URL of the stock transfer invoice PDF, or empty on failure. The
        /// service call sets result and may fill pdf_name and email. A positive result with data
        /// renders a new PDF, zero reuses the stored pdf_name, and negative codes map to msg.
        /// Exceptions are logged and swallowed, so a caller can get an empty URL together with an
        /// empty msg.
        /// </summary>
        private string GetSTIPDFUrlFM(BusinessModel.Sales.M_GetStockTransferInvoicePDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string isUrl = string.Empty;
            try
            {
                // All six ids must be positive; otherwise only msg is set and an empty string is
                // returned.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0 && req.InvoiceId > 0)
                {
                    // Starts at -2, so if the service leaves it unchanged the request is reported
                    // as an invalid stock transfer.
                    int result = -2;
                    var info = _SalesService.GetStockTransferInvoiceDetailsFM(req, ref result, ref pdf_name, ref email);
                    if (result > 0 && info != null)
                    {
                        // Header placeholders are filled first. String.Replace swaps every
                        // occurrence, so a token used twice in the template gets the same value
                        // each time. A null field such as DealerGST or TNC throws in this block
                        // and ends in the catch.
                        string bodyContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorTransferInvoiceHtmlPath));
                        string lines = string.Empty;
                        bodyContent = bodyContent.Replace("[logo]", Common.Common.LogoPath);
                        bodyContent = bodyContent.Replace("[dlr_name]", info.DealerName);
                        bodyContent = bodyContent.Replace("[dlr_loc]", info.DealerLocation);
                        bodyContent = bodyContent.Replace("[dlr_gst]", info.DealerGST.ToUpper());
                        bodyContent = bodyContent.Replace("[dlr_adrs]", info.DealerAddress);
                        bodyContent = bodyContent.Replace("[dlr_pin]", info.DealerPincode);
                        bodyContent = bodyContent.Replace("[dlr_phno]", info.DealerPhoneNo);
                        bodyContent = bodyContent.Replace("[st_no]", info.STNo);
                        bodyContent = bodyContent.Replace("[st_date]", info.STDate);
                        bodyContent = bodyContent.Replace("[inv_no]", info.InvoiceNo);
                        bodyContent = bodyContent.Replace("[inv_date]", info.InvoiceDate);
                        bodyContent = bodyContent.Replace("[br_name]", info.BranchName);
                        bodyContent = bodyContent.Replace("[br_adrs]", info.BranchAddress);
                        bodyContent = bodyContent.Replace("[br_loc]", info.BranchLocation);
                        bodyContent = bodyContent.Replace("[dlvry_loc]", info.STDealerLocation);
                        bodyContent = bodyContent.Replace("[dlvry_adrs]", info.STDealerAddress);
                        bodyContent = bodyContent.Replace("[st_dlr_city]", info.STDealerCity);
                        bodyContent = bodyContent.Replace("[st_dlr_gst]", info.STDealerGST);
                        bodyContent = bodyContent.Replace("[st_dlr_name]", info.STDealerName);
                        // Both [st_dlr_adrs] and [dlvry_adrs] take STDealerAddress, so the two
                        // addresses always match.
                        bodyContent = bodyContent.Replace("[st_dlr_adrs]", info.STDealerAddress);
                        bodyContent = bodyContent.Replace("[brot_by]", info.BroughtBy);
                        bodyContent = bodyContent.Replace("[tot_qty]", info.Qty.ToString());
                        bodyContent = bodyContent.Replace("[tot_sell_price]", Common.Common.FormatAmountWithComma(info.SellPrice));
                        bodyContent = bodyContent.Replace("[tot_discount]", Common.Common.FormatAmountWithComma(info.Discount));
                        bodyContent = bodyContent.Replace("[tot_taxable]", Common.Common.FormatAmountWithComma(info.Taxable));
                        bodyContent = bodyContent.Replace("[tot_cgst_amt]", Common.Common.FormatAmountWithComma(info.CGST));
                        bodyContent = bodyContent.Replace("[tot_sgst_amt]", Common.Common.FormatAmountWithComma(info.SGST));
                        bodyContent = bodyContent.Replace("[tot_igst_amt]", Common.Common.FormatAmountWithComma(info.IGST));
                        bodyContent = bodyContent.Replace("[tot_net_amt]", Common.Common.FormatAmountWithComma(info.NetAmout));
                        bodyContent = bodyContent.Replace("[grand_total]", Common.Common.FormatAmountWithComma(info.GrandTotal));
                        bodyContent = bodyContent.Replace("[round_off]", Common.Common.FormatAmountWithComma(info.RoundOff));
                        bodyContent = bodyContent.Replace("[amt_in_words]", Common.NumberToWord.ConvertNumberToWord(info.GrandTotal));
                        bodyContent = bodyContent.Replace("[date]", info.Date);
                        bodyContent = bodyContent.Replace("[time]", info.Time);
                        bodyContent = bodyContent.Replace("[user]", info.CreatedBy);
                        // Line breaks in the terms become HTML breaks: \r\n, a lone \r or a lone
                        // \n each turn into <br />, so "A\r\nB\nC" renders as "A<br />B<br />C".
                        bodyContent = bodyContent.Replace("[tnc]", Regex.Replace(info.TNC, "\r\n?|\n", "<br />"));
                        // With null or no materials, lines stays empty and [tr_lines] is simply
                        // removed from the page.
                        if (info.Materials != null && info.Materials.Any())
                        {
                            StringBuilder lineItem = new StringBuilder();
                            // The row template is read once and copied per material. Each copy has
                            // its placeholders replaced before it is appended, so three materials
                            // give three rows in list order.
                            string lineItemContent = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorTransferInvoiceLineHtmlPathFM));
                            foreach (var line in info.Materials)
                            {
                                lineItem.Append(lineItemContent
                                    .Replace("[mdl_name]", line.Model)
                                    .Replace("[mtrl_name]", line.MaterialName)
                                    .Replace("[chasis_no]", line.ChasisNo)
                                    .Replace("[eng_no]", line.EngineNo)
                                    .Replace("[hsn]", line.HSNCode)
                                    .Replace("[qty]", line.Qty.ToString())
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithComma(line.SellPrice))
                                    .Replace("[total]", Common.Common.FormatAmountWithComma(line.Total))
                                    .Replace("[discount]", Common.Common.FormatAmountWithComma(line.Discount))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithComma(line.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(line.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(line.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(line.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(line.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(line.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(line.IGSTAmount))
                                    );
                            }
                            lines = lineItem.ToString();
                        }

                        // Rows are inserted only after every header token is replaced, so text
                        // inside a row is never matched by the header Replace calls.
                        bodyContent = bodyContent.Replace("[tr_lines]", lines);
                        // Both path formats receive CompanyId and DealerId as their arguments. The
                        // save path is where the file is written, and the get path is the base of
                        // the returned URL.
                        string physpath = string.Format(Common.Common.TractorTransferInvoiceSavePath, req.CompanyId, req.DealerId);
                        string geturlpath = string.Format(Common.Common.TractorTransferInvoiceGetPath, req.CompanyId, req.DealerId);
                        // Overwrites the pdf_name the service returned with the filtered dealer
                        // name, filtered invoice number and current tick count joined by
                        // underscores. The ticks keep a regenerated invoice from reusing an
                        // earlier name.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(info.STDealerName), Common.Common.AlphaNumericOnly(info.InvoiceNo), DateTime.Now.Ticks.ToString());
                        // An empty return from the PDF helper is treated as a failed render.
                        isUrl = FileUploadHelper.SaveHTMLtoPDF(bodyContent, physpath, pdf_name, geturlpath);
                        if (!string.IsNullOrEmpty(isUrl))
                        {
                            // The new file name is stored so later calls can take the result == 0
                            // path. If storing fails, msg is set but the URL is still returned, so
                            // callers may see both.
                            result = _SalesService.UpdateStockTransferInvoicePDF(req, pdf_name);
                            if (result <= 0)
                            {
                                msg = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (result == 0)
                    {
                        // Zero means a PDF already exists. The URL is rebuilt from the get path
                        // and the pdf_name filled by the service, without rendering again.
                        isUrl = string.Format(Common.Common.TractorTransferInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (result == -99)
                    {
                        msg = String.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (result == -1)
                    {
                        msg = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (result == -2)
                    {
                        msg = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer");
                    }
                    else if (result == -3)
                    {
                        msg = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer Invoice");
                    }
                    else
                    {
                        // Any other value ends here, including a positive result with null data.
                        msg = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    msg = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {
                // isUrl keeps whatever it held when the exception came, so a failure after the PDF
                // is saved still returns its URL; msg is not set here.
                log.Error("Error in GetSTIPDFUrlFM", ex);

            }
            return isUrl;
        }

        /// <summary>
        /// Endpoint that emails the stock transfer invoice PDF to the address filled in by
        /// GetSTIPDFUrl. It answers success once the mail thread starts and does not wait for
        /// delivery. Failures inside that thread fall outside this method's catch.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendStockTransferInvoiceEmailFM")]
        public Response SendStockTransferInvoiceEmailFM(BusinessModel.Sales.M_GetStockTransferInvoicePDF req)
        {
            Response Obj = new Response();
            // Text stays empty on every path of this endpoint; the outcome is carried only in
            // Type.
            Obj.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0 && req.InvoiceId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;

                    string pdf_name = string.Empty;
                    // The ref outputs msg, pdf_name and email decide the branch below.
                    var result = GetSTIPDFUrl(req, ref msg, ref email, ref pdf_name);
                    // Success needs no message, a file name and an address. Among failures, msg
                    // wins, then a missing file name, then a missing address.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        string MailSubject = Common.Common.TractorTransferInvoiceSubject;
                        string MailBody = Common.Common.TractorTransferInvoiceBody;

                        // The single recipient and the single attachment are each copied into a
                        // one-element string array for SendHtmlMail.
                        ArrayList mailToList = new ArrayList();
                        string[] MailTo = null;
                        mailToList.Add(email);
                        MailTo = (string[])mailToList.ToArray(typeof(string));

                        // The file name becomes a physical path here, on the request thread,
                        // because HttpContext.Current is normally unavailable on the thread
                        // started below.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(Common.Common.TractorTransferInvoiceSavePath, req.CompanyId, req.DealerId) + pdf_name);
                        ArrayList attachFilesList = new ArrayList();
                        string[] AttachFiles = null;
                        attachFilesList.Add(pdf_name);
                        AttachFiles = (string[])attachFilesList.ToArray(typeof(string));

                        // Mail goes out on a separate thread so the request does not wait for the
                        // mail server. The lambda captures only the arrays and strings built
                        // above.
                        var EmailSendTask = new System.Threading.Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, MailTo, null, MailSubject, MailBody, AttachFiles, 0);
                            return;
                        });
                        EmailSendTask.Start();

                        Obj.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        Obj.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        Obj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Stock Transfer Invoice PDF not found");
                    }
                    else
                    {
                        Obj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    Obj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {
                // Any exception before the thread starts becomes a generic error response and is
                // logged.
                Obj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendStockTransferInvoiceEmailFM", ex);
            }
            return Obj;
        }

        /// <summary>
        /// Sends an SMS by calling the gateway URL stored in the account configuration and returns
        /// the gateway's response body. The configured URL holds tokens, named by SMS_Contact_No,
        /// SMS_Text and SMS_Template_Id, that are swapped for the numbers, the escaped text and the
        /// template id. Empty numbers, missing configuration, an empty URL or any exception all
        /// yield an empty string.
        /// </summary>
        public string SendSMS_DLT(string PhoneNumbers, string SMSText, string Templateid)
        {
            if (!string.IsNullOrEmpty(PhoneNumbers))
            {
                SMSEntity sms = new Common.SMSEntity();
                StringBuilder sb = new StringBuilder();
                sms = _AccountService.GetSMSConfiguration();
                if (sms != null)
                {
                    try
                    {
                        sb.Append(sms.SMS_Gateway_API);
                        if (sb.Length > 0)
                        {
                            // StringBuilder.Replace swaps every occurrence of the token. A null or
                            // empty token throws and lands in the catch, giving an empty result.
                            sb.Replace(sms.SMS_Contact_No, PhoneNumbers);
                            // The text is percent-encoded before it goes into the URL, because
                            // characters such as "&" would otherwise break the query string.
                            SMSText = Uri.EscapeDataString(SMSText);
                            sb.Replace(sms.SMS_Text, SMSText);
                            sb.Replace(sms.SMS_Template_Id, Templateid);

                            // Sends a plain GET; the response body is read to the end and returned
                            // unchanged.
                            HttpWebRequest WReq = (HttpWebRequest)WebRequest.Create(sb.ToString());
                            WebResponse Wres = WReq.GetResponse();
                            System.IO.StreamReader sr = new System.IO.StreamReader(Wres.GetResponseStream());
                            return sr.ReadToEnd();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Endpoint that returns the return invoice PDF URL in Response.Text. Unlike the transfer
        /// endpoints, it does not check BranchId. It checks the user, company, dealer and sale
        /// invoice ids, then relies on GetReturnInvoicePDFUrlFM to return the URL or fill msg.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetReturnInvoicePDFFM")]
        public Response GetReturnInvoicePDFFM(BusinessModel.Sales.M_GetSalesInvoicePDF req)
        {
            Response Obj = new Response();
            Obj.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;

                    string pdf_name = string.Empty;
                    var result = GetReturnInvoicePDFUrlFM(req, ref msg, ref email, ref pdf_name);
                    // A URL wins over msg even if msg is also set. With neither, a generic failure
                    // is returned.
                    if (!string.IsNullOrEmpty(result))
                    {
                        Obj.Type = Common.Common.SuccessResponse;
                        Obj.Text = result;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        Obj.Type = msg;
                    }
                    else
                    {
                        Obj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    Obj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {
                Obj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetReturnInvoicePDFFM", ex);
            }
            return Obj;
        }
    }

}
