/*
 * Builds sales invoice documents for a dealer's machinery sales, emails them, and returns a
 * dealer's invoice collection. Each endpoint reports its outcome through a Response: Type holds a
 * success or formatted failure string, and Text holds any payload. GetInvoicePDFUrlFM asks the
 * sales service for invoice details and fills an HTML template with header fields, totals and
 * repeated rows for materials, accessories, miscellaneous charges and HSN/SAC tax lines. It then
 * saves the result as a PDF and records the file name through the service. SendInvoiceEmailFM gets
 * an invoice PDF and a certificate PDF through ref-parameter helpers, maps both to server paths
 * and mails them on a background thread. The helpers report failures by filling a message string
 * rather than throwing, so callers check that message as well as the returned name or URL.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Text;
using log4net;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Send Invoice Email
        /// </summary>
        /// <param name="req">Dealer Info</param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("SendInvoiceEmailFM")]
        public BusinessModel.Account.Response SendInvoiceEmailFM(M_GetSalesInvoicePDF req)
        {
            // Text stays empty on every path of this method, so callers read only Type to learn
            // the outcome.
            BusinessModel.Account.Response resp = new BusinessModel.Account.Response();
            resp.Text = "";
            try
            {
                // All four ids must be positive. A null request or any zero or negative id skips
                // the PDF work and returns the invalid-input failure at the end of this block.
                if (req != null && req.UserId > 0 && req.CompanyId > 0
                    && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    // The two calls below write into these locals through ref. A non-empty invTxt
                    // or certTxt is treated as that document's failure message.
                    string invTxt = string.Empty;
                    string certTxt = string.Empty;
                    string invoiceEmail = string.Empty;
                    string certEmail = string.Empty;
                    string serverInvPdfName = string.Empty;
                    string serverInvPdfPath = string.Empty;
                    string serverCertPdfPath = string.Empty;
                    // The returned URL is discarded. Only the message, recipient email and PDF
                    // file name written through ref are used.
                    GetInvoicePDFUrl(req, ref invTxt, ref invoiceEmail, ref serverInvPdfName);
                    // serverCertPdfPath receives only a file name here and is turned into a full
                    // server path below, once every check passes.
                    GetCertificatePDFUrl(req, ref certTxt, ref certEmail, ref serverCertPdfPath);

                    // Mail goes out only when neither helper reported a message, both documents
                    // have a name and a recipient email exists. Otherwise the else-if chain
                    // reports the first reason in this order: invoice message, certificate
                    // message, missing invoice name, missing certificate name, and lastly the
                    // email.
                    if (string.IsNullOrEmpty(invTxt) && !string.IsNullOrEmpty(serverInvPdfName) && string.IsNullOrEmpty(certTxt) && !string.IsNullOrEmpty(serverCertPdfPath) && !string.IsNullOrEmpty(invoiceEmail))
                    {
                        // Paths are mapped here on the request thread, where HttpContext.Current
                        // is available, so the mail thread below receives only finished strings.
                        serverInvPdfPath = HttpContext.Current.Server.MapPath
                            (string.Format(Common.Common.SalesInvoiceSavePath, req.CompanyId, req.DealerId) + serverInvPdfName);

                        // Overwrites the bare certificate file name with its full physical path
                        // under the company and dealer certificate folder.
                        serverCertPdfPath = HttpContext.Current.Server.MapPath(string.Format(Common.Common.SalesCertificateSavePath, req.CompanyId, req.DealerId) + serverCertPdfPath);

                        // Subject and body are used as stored in Common, with no invoice data
                        // merged in here.
                        string subject = Common.Common.SalesInvoiceSubject;
                        string body = Common.Common.SalesInvoiceBody;

                        // Wraps the single dealer email in a one-element array, since the
                        // recipients are passed to SendHtmlMail as string[].
                        ArrayList al = new ArrayList();
                        string[] mailTo = null;
                        al.Add(invoiceEmail);
                        mailTo = (string[])al.ToArray(typeof(string));

                        // Attachment order is invoice first, certificate second.
                        ArrayList al1 = new ArrayList();
                        string[] attach = null;
                        al1.Add(serverInvPdfPath);
                        al1.Add(serverCertPdfPath);
                        attach = (string[])al1.ToArray(typeof(string));

                        // The mail is sent on a separate thread that is not joined, so the success
                        // set below means only that sending was started. A failure inside
                        // SendHtmlMail does not reach this method's catch or change the response.
                        Thread th = new Thread(delegate ()
                    {
                        Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach);
                    });
                        th.Start();

                        resp.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(invTxt))
                    {
                        // The helper's message is already a formatted failure string, so it is
                        // returned unchanged.
                        resp.Type = invTxt;
                    }
                    else if (!string.IsNullOrEmpty(certTxt))
                    {
                        resp.Type = certTxt;
                    }
                    else if (string.IsNullOrEmpty(serverInvPdfName))
                    {
                        // Reached when neither helper reported a message but no invoice file name
                        // came back.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail,
                                                  "Invoice PDF not found");
                    }
                    else if (string.IsNullOrEmpty(serverCertPdfPath))
                    {
                        // Reached when the invoice name exists but the certificate helper gave no
                        // file name.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail,
                                                  "Sales Certificate PDF not found");
                    }
                    else
                    {
                        // By this point both messages are empty and both names are present, so the
                        // empty invoiceEmail is the only condition left that can have failed the
                        // send test.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail,
                                                  "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    // Covers a null request and any non-positive UserId, CompanyId, DealerId or
                    // SaleInvoiceId.
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail,
                                          CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // The exception detail goes only to the log; the caller gets the generic error
                // text with an empty Text.
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error,
                                          CDMS.Common.ResponseMessage.ErrorOccured);

                log.Error("Error in SendInvoiceEmail", ex);
            }
            return resp;
        }

        /// <summary>
        /// Gets the Invoice PDF Url FM.
        /// </summary>
        /// <param name="req">Dealer Info.</param>
        /// <returns>Invoice PDF Url</returns>
        private string GetInvoicePDFUrlFM(M_GetSalesInvoicePDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // url stays empty unless a PDF is generated or an existing one is found. Every failure
            // is reported through msg instead.
            string url = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0
                   && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    // The service sets result, pdf_name and email through ref. A positive result
                    // with details triggers generation, zero is handled as an existing PDF whose
                    // name is already in pdf_name, and each negative value maps to a specific
                    // message below.
                    int result = 0;

                    /// Get Invoice Details for generating PDF
                    M_SalesInvoice_Details dtls = _SalesService.GeSalesInvoiceDetailsFM(req, ref result, ref pdf_name, ref email);
                    // A positive result with null details fails this test and falls to the final
                    // else, "Some issue occured". For example, result 1 with dtls null matches
                    // none of 0, -99 or -1 to -5.
                    if (result > 0 && dtls != null)
                    {
                        /// Generate HTML Text for PDF
                        
                        string htmlTxt = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceHtmlPathFM));

                        // Row fragments for each section. Each stays empty when its list is null
                        // or has no items, which blanks the matching placeholder.
                        string mtrls = string.Empty;
                        string acc = string.Empty;
                        string misc = string.Empty;
                        string hsn = string.Empty;

                        // Each Replace swaps every occurrence of a bracketed placeholder across
                        // the whole template. Text values from the details are HTML-encoded, so
                        // characters such as <, > or & in names and addresses cannot alter the
                        // markup. The logo path and the formatted numbers are inserted unencoded.
                        htmlTxt = htmlTxt.Replace("[logo]", Common.Common.LogoPath);
                        htmlTxt = htmlTxt.Replace("[dlr_name]", HttpUtility.HtmlEncode(dtls.DealerName));
                        htmlTxt = htmlTxt.Replace("[dlr_desc]", HttpUtility.HtmlEncode(dtls.DealerDescription));
                        htmlTxt = htmlTxt.Replace("[dlr_loc]", HttpUtility.HtmlEncode(dtls.DealerLocation));
                        htmlTxt = htmlTxt.Replace("[branch_loc]", HttpUtility.HtmlEncode(dtls.BranchLocation));
                        // ToUpper needs DealerGST to be non-null. A null throws, lands in the
                        // catch at the end, and leaves url empty with msg unset.
                        htmlTxt = htmlTxt.Replace("[dlr_gst]", HttpUtility.HtmlEncode(dtls.DealerGST.ToUpper()));
                        htmlTxt = htmlTxt.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(dtls.DealerAddress));
                        htmlTxt = htmlTxt.Replace("[dlr_pin]", HttpUtility.HtmlEncode(dtls.DealerPincode));
                        htmlTxt = htmlTxt.Replace("[dlr_phno]", HttpUtility.HtmlEncode(dtls.DealerPhoneNo));
                        htmlTxt = htmlTxt.Replace("[inv_no]", HttpUtility.HtmlEncode(dtls.InvoiceNo));
                        htmlTxt = htmlTxt.Replace("[cust_name]", HttpUtility.HtmlEncode(dtls.CustomerName));
                        htmlTxt = htmlTxt.Replace("[father_name]", HttpUtility.HtmlEncode(dtls.FatherName));
                        htmlTxt = htmlTxt.Replace("[cust_adrs]", HttpUtility.HtmlEncode(dtls.CustomerAddress));
                        // The second customer address placeholder is always blanked.
                        htmlTxt = htmlTxt.Replace("[cust_adrs_2]", "");
                        htmlTxt = htmlTxt.Replace("[cust_village]", HttpUtility.HtmlEncode(dtls.CustomerVillage));
                        htmlTxt = htmlTxt.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(dtls.CustomerTehsil));
                        htmlTxt = htmlTxt.Replace("[cust_district]", HttpUtility.HtmlEncode(dtls.CustomerDistrict));
                        htmlTxt = htmlTxt.Replace("[inv_date]", HttpUtility.HtmlEncode(dtls.InvoiceDate));
                        htmlTxt = htmlTxt.Replace("[cust_phno]", HttpUtility.HtmlEncode(dtls.CustomerPhoneNo));
                        htmlTxt = htmlTxt.Replace("[mop]", HttpUtility.HtmlEncode(dtls.MOP));
                        // [hypo_display] becomes none for a null, empty or whitespace
                        // HypothecatedTo. The two rows below are left out only when it is exactly
                        // the empty string.
                        htmlTxt = htmlTxt.Replace("[hypo_display]", string.IsNullOrWhiteSpace(dtls.HypothecatedTo) ? "none" : "block");
                        // The row markup is literal HTML, so only the inserted value is encoded.
                        // When HypothecatedTo is not empty, the Location row is always written,
                        // with an empty cell if no location is set.
                        htmlTxt = htmlTxt.Replace("[hypo_to]", dtls.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:40%;font-weight: 600;\">Hypothecated To</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + HttpUtility.HtmlEncode(dtls.HypothecatedTo) + "</td></tr>");
                        htmlTxt = htmlTxt.Replace("[hypo_loc]", dtls.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:40%;font-weight: 600;\">Location</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + (string.IsNullOrEmpty(dtls.HypothecatedLocation) ? "" : HttpUtility.HtmlEncode(dtls.HypothecatedLocation)) + "</td></tr>");

                        // Totals for the main item section. The quantity uses plain ToString, and
                        // every money value goes through FormatAmountWithComma so all amounts
                        // share one format.
                        htmlTxt = htmlTxt.Replace("[tot_tr_qty]", dtls.TR_Total_Qty.ToString());
                        htmlTxt = htmlTxt.Replace("[tot_tr_sell_price]", Common.Common.FormatAmountWithComma(dtls.TR_Total_SellPrice));
                        htmlTxt = htmlTxt.Replace("[tot_tr_discount]", Common.Common.FormatAmountWithComma(dtls.TR_Total_Discount));
                        htmlTxt = htmlTxt.Replace("[tot_tr_taxable_amt]", Common.Common.FormatAmountWithComma(dtls.TR_Total_Taxable));
                        htmlTxt = htmlTxt.Replace("[tot_tr_cgst_amt]", Common.Common.FormatAmountWithComma(dtls.TR_Total_CGST));
                        htmlTxt = htmlTxt.Replace("[tot_tr_sgst_amt]", Common.Common.FormatAmountWithComma(dtls.TR_Total_SGST));
                        htmlTxt = htmlTxt.Replace("[tot_tr_igst_amt]", Common.Common.FormatAmountWithComma(dtls.TR_Total_IGST));
                        htmlTxt = htmlTxt.Replace("[tot_tr_total]", Common.Common.FormatAmountWithComma(dtls.TR_Total_Amount));


                        // Accessory totals are filled even when the accessory block is hidden
                        // further down.
                        htmlTxt = htmlTxt.Replace("[tot_acc_qty]", dtls.ACC_Total_Qty.ToString());
                        htmlTxt = htmlTxt.Replace("[tot_acc_sell_price]", Common.Common.FormatAmountWithComma(dtls.ACC_Total_SellPrice));
                        htmlTxt = htmlTxt.Replace("[tot_acc_discount]", Common.Common.FormatAmountWithComma(dtls.ACC_Total_Discount));
                        htmlTxt = htmlTxt.Replace("[tot_acc_taxable_amt]", Common.Common.FormatAmountWithComma(dtls.ACC_Total_Taxable));
                        htmlTxt = htmlTxt.Replace("[tot_acc_cgst_amt]", Common.Common.FormatAmountWithComma(dtls.ACC_Total_CGST));
                        htmlTxt = htmlTxt.Replace("[tot_acc_sgst_amt]", Common.Common.FormatAmountWithComma(dtls.ACC_Total_SGST));
                        htmlTxt = htmlTxt.Replace("[tot_acc_igst_amt]", Common.Common.FormatAmountWithComma(dtls.ACC_Total_IGST));
                        htmlTxt = htmlTxt.Replace("[tot_acc_total]", Common.Common.FormatAmountWithComma(dtls.ACC_Total_Amount));

                        // Miscellaneous charges have no quantity total, only price, discount,
                        // taxable, tax and total amounts.
                        htmlTxt = htmlTxt.Replace("[tot_misc_price]", Common.Common.FormatAmountWithComma(dtls.MISC_Total_Price));
                        htmlTxt = htmlTxt.Replace("[tot_misc_discount]", Common.Common.FormatAmountWithComma(dtls.MISC_Total_Discount));
                        htmlTxt = htmlTxt.Replace("[tot_misc_taxable_amt]", Common.Common.FormatAmountWithComma(dtls.MISC_Total_Taxable));
                        htmlTxt = htmlTxt.Replace("[tot_misc_cgst_amt]", Common.Common.FormatAmountWithComma(dtls.MISC_Total_CGST));
                        htmlTxt = htmlTxt.Replace("[tot_misc_sgst_amt]", Common.Common.FormatAmountWithComma(dtls.MISC_Total_SGST));
                        htmlTxt = htmlTxt.Replace("[tot_misc_igst_amt]", Common.Common.FormatAmountWithComma(dtls.MISC_Total_IGST));
                        htmlTxt = htmlTxt.Replace("[tot_misc_total]", Common.Common.FormatAmountWithComma(dtls.MISC_Total_Amount));

                        // Grand total, HSN/SAC tax total and round-off use the same amount
                        // formatter.
                        htmlTxt = htmlTxt.Replace("[grand_total]", Common.Common.FormatAmountWithComma(dtls.GrandTotal));
                        htmlTxt = htmlTxt.Replace("[tot_hsnsac]", Common.Common.FormatAmountWithComma(dtls.HsnSacTax));
                        htmlTxt = htmlTxt.Replace("[round_off]", Common.Common.FormatAmountWithComma(dtls.RoundOff));

                        // The amount in words is derived from GrandTotal, the same value printed
                        // as the grand total above.
                        htmlTxt = htmlTxt.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(dtls.GrandTotal));

                        htmlTxt = htmlTxt.Replace("[date]", HttpUtility.HtmlEncode(dtls.Date));
                        htmlTxt = htmlTxt.Replace("[time]", HttpUtility.HtmlEncode(dtls.Time));
                        htmlTxt = htmlTxt.Replace("[user]", HttpUtility.HtmlEncode(dtls.CreatedBy));
                        // Encoding runs before the line-break conversion, so the inserted <br />
                        // tags are not escaped. The pattern takes \r\n, a lone \r or a lone \n as
                        // one break. For example, "A\r\nB\nC" becomes "A<br />B<br />C".
                        htmlTxt = htmlTxt.Replace("[tnc]", Regex.Replace(HttpUtility.HtmlEncode(dtls.TNC), @"\r\n?|\n", "<br />"));
                        htmlTxt = htmlTxt.Replace("[CustomerGstIn]", HttpUtility.HtmlEncode(dtls.CustomerGstIn));


                        // The row template is read once per section and copied for each record.
                        // Each copy has its placeholders replaced before it is appended, so rows
                        // appear in list order.
                        if (dtls.Materials != null && dtls.Materials.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // Material rows use the FM material row template, read from the mapped
                            // server path.
                            string mtrl = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMaterialHtmlPathFM));
                            foreach (M_Sales_invoice_Material rec in dtls.Materials)
                            {
                                // Rates also go through FormatAmountWithComma, so they print in
                                // the same number format as the amounts.
                                sb.Append(mtrl.Replace("[mdl_code]", HttpUtility.HtmlEncode(rec.ModelCode))
                                              .Replace("[mtrl_desc]", HttpUtility.HtmlEncode(rec.MaterialName))
                                              .Replace("[chasis_no]", HttpUtility.HtmlEncode(rec.ChasisNo))
                                              .Replace("[eng_no]", HttpUtility.HtmlEncode(rec.EngineNo))
                                              .Replace("[hsn_code]", HttpUtility.HtmlEncode(rec.HSNCode))
                                              .Replace("[qty]", rec.Qty.ToString())
                                              .Replace("[sell_price]", Common.Common.FormatAmountWithComma(rec.SellPrice))
                                              .Replace("[total]", Common.Common.FormatAmountWithComma(rec.Total))
                                              .Replace("[discount]", Common.Common.FormatAmountWithComma(rec.Discount))
                                              .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(rec.Taxable))
                                              .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(rec.CGSTRate))
                                              .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(rec.CGSTAmount))
                                              .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(rec.SGSTRate))
                                              .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(rec.SGSTAmount))
                                              .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(rec.IGSTRate))
                                              .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(rec.IGSTAmount)));

                            }
                            mtrls = sb.ToString();
                        }
                        // Materials have no display toggle; with no items the section simply
                        // receives no rows.
                        htmlTxt = htmlTxt.Replace("[mtrls]", mtrls);


                        if (dtls.Accessories != null && dtls.Accessories.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // Accessory rows come from their own row template, filled the same way
                            // as the material rows.
                            string accs = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceAccessoryHtmlPath));
                            foreach (M_Sales_invoice_Accessory rec in dtls.Accessories)
                            {
                                sb.Append(accs.Replace("[acc_name]", HttpUtility.HtmlEncode(rec.MaterialName))
                                              .Replace("[hsn_code]", HttpUtility.HtmlEncode(rec.HSNCode))
                                              .Replace("[qty]", rec.Qty.ToString())
                                              .Replace("[sell_price]", Common.Common.FormatAmountWithComma(rec.SellPrice))
                                              .Replace("[total]", Common.Common.FormatAmountWithComma(rec.Total))
                                              .Replace("[discount]", Common.Common.FormatAmountWithComma(rec.Discount))
                                              .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(rec.Taxable))
                                              .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(rec.CGSTRate))
                                              .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(rec.CGSTAmount))
                                              .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(rec.SGSTRate))
                                              .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(rec.SGSTAmount))
                                              .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(rec.IGSTRate))
                                              .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(rec.IGSTAmount)));

                            }
                            acc = sb.ToString();

                        }
                        htmlTxt = htmlTxt.Replace("[accs]", acc);
                        // Hides the accessory block when no rows were built, meaning the list was
                        // null or empty.
                        htmlTxt = htmlTxt.Replace("[acc_display]", acc == string.Empty ? "none" : "block");


                        if (dtls.Miscs != null && dtls.Miscs.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // Misc rows use a price placeholder rather than a sell price and have
                            // no quantity.
                            string miscs = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMiscHtmlPath));
                            foreach (var rec in dtls.Miscs)
                            {
                                sb.Append(miscs.Replace("[misc_name]", HttpUtility.HtmlEncode(rec.MiscName))
                                              .Replace("[price]", Common.Common.FormatAmountWithComma(rec.Price))
                                              .Replace("[total]", Common.Common.FormatAmountWithComma(rec.Total))
                                              .Replace("[discount]", Common.Common.FormatAmountWithComma(rec.Discount))
                                              .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(rec.Taxable))
                                              .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(rec.CGSTRate))
                                              .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(rec.CGSTAmount))
                                              .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(rec.SGSTRate))
                                              .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(rec.SGSTAmount))
                                              .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(rec.IGSTRate))
                                              .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(rec.IGSTAmount)));

                            }
                            misc = sb.ToString();
                        }
                        htmlTxt = htmlTxt.Replace("[miscs]", misc);
                        // Hides the miscellaneous block when no misc rows were built.
                        htmlTxt = htmlTxt.Replace("[misc_display]", misc == string.Empty ? "none" : "block");

                        // Tax summary rows per HSN/SAC code. SrlNo comes from the service record,
                        // not from the loop position.
                        if (dtls.HsnSacs != null && dtls.HsnSacs.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string miscs = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceHSNSACHtmlPath));
                            foreach (var rec in dtls.HsnSacs)
                            {
                                // In these rows [total] receives the line's TaxAmount, not a price
                                // total.
                                sb.Append(miscs.Replace("[srl_no]", rec.SrlNo.ToString())
                                              .Replace("[hsn_sac]", HttpUtility.HtmlEncode(rec.HsnSac))
                                              .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(rec.Taxable))
                                              .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(rec.CGSTRate))
                                              .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(rec.CGSTAmount))
                                              .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(rec.SGSTRate))
                                              .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(rec.SGSTAmount))
                                              .Replace("[total]", Common.Common.FormatAmountWithComma(rec.TaxAmount)));

                            }
                            hsn = sb.ToString();
                        }
                        // No display toggle here; an empty or null list leaves the section without
                        // rows.
                        htmlTxt = htmlTxt.Replace("[hsnsacs]", hsn);


                        /// Generate PDF
                        string htmlSavePath = string.Format(Common.Common.SalesInvoiceSavePath, req.CompanyId, req.DealerId);
                        // htmlSavePath is the folder the PDF is written to, and getPath is the URL
                        // prefix returned to the caller. Both are built per company and dealer.
                        string getPath = string.Format(Common.Common.SalesInvoiceGetPath, req.CompanyId, req.DealerId);
                        // pdf_name is a ref parameter, so the caller sees the new name even if a
                        // later step fails. Both text parts pass through AlphaNumericOnly and
                        // DateTime.Now.Ticks is appended, so regenerating the same invoice
                        // produces a new file name.
                        pdf_name = Common.Common.AlphaNumericOnly(dtls.CustomerName) + "_" +
                                            Common.Common.AlphaNumericOnly(dtls.InvoiceNo) + "_" + DateTime.Now.Ticks.ToString() + ".pdf";
                        // An empty URL from SaveHTMLtoPDF is treated as a failed conversion.
                        url = FileUploadHelper.SaveHTMLtoPDF(htmlTxt, htmlSavePath, pdf_name, getPath);
                        if (!string.IsNullOrEmpty(url))
                        {
                            /// Update PDF Path
                            result = _SalesService.UpdateSalesInvoicePDF(req, pdf_name);
                            // If storing the name fails, msg is set but the generated url is still
                            // returned, so callers must test msg as well as url.
                            if (result <= 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (result == 0)
                    {
                        /// Get PDF Path 
                        url = string.Format(Common.Common.SalesInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (result == -99)
                    {
                        // -99 is mapped to the generic error message. The -1 to -5 branches below
                        // name the record that failed validation in the service.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (result == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (result == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Invoice");
                    }
                    else if (result == -3)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                    }
                    else if (result == -4)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (result == -5)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else
                    {
                        // Any other result ends here, including a positive result that came back
                        // without details.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Same positive-id check as in SendInvoiceEmailFM, repeated here because this
                    // helper validates independently.
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged. msg stays as it was, and url holds whatever was
                // assigned before the exception, usually empty.
                log.Error("Error in GetInvoicePDFUrl", ex);
            }
            return url;
        }

        /// <summary>
        /// Method for GetInvoicesCollection
        /// </summary>
        /// <param name="req">Dealer Info</param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetInvoicesCollection")]
        public BusinessModel.Account.Response GetInvoicesCollection(M_Lead_Request req)
        {
            // Same Response convention: Type holds the status string, and Text holds the
            // serialized payload only on success.
            BusinessModel.Account.Response resp = new BusinessModel.Account.Response();
            resp.Text = "";
            try
            {
                // Only the user, company and dealer ids are checked here; the rest of the request
                // goes to the service unchanged.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    M_InvoiceResponse_FM data = _SalesService.GetInvoicesCollection(req);

                    // A null result is reported as no records found. Any non-null result is
                    // serialized, even one with no invoices inside.
                    if (data != null)
                    {
                        resp.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        // Raises the serializer's length limit to the int maximum. Under the
                        // default limit, a large collection would make Serialize throw and end in
                        // the error response below.
                        js.MaxJsonLength = Int32.MaxValue;
                        resp.Text = js.Serialize(data);
                    }
                    else
                    {
                        // Text stays empty on this failure path.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail,
                                                  "No Record Found");
                    }

                }

                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail,
                                              CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Service or serialization exceptions end here with the generic error text and an
                // empty Text.
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error,
                                          CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFMInvoices", ex);
            }
            return resp;
        }
    }
}
