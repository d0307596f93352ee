/*
 * Renders a sales return invoice as a PDF, emails it to the address the sales service supplies,
 * and lists closed sale invoices as JSON. GetReturnInvoicePDFUrlFM fetches the invoice details,
 * fills an HTML template from disk with dealer, customer, totals and per-row section data, and
 * saves it as a PDF. It hands back the file's URL plus an error message, recipient email and file
 * name through ref parameters. SendReturnInvoiceEmailFM relies on those ref values and mails the
 * saved file on a background thread. GetClosedSaleInvoices maps the service's return code to a
 * response and serializes the list into Response.Text.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service;
using Zalbevan.CDMS.Service.Contracts.Sales;
using Zalbevan.CDMS.WebAPI.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {

        /// <summary>
        /// Returns the URL of the saved PDF, or an empty string on failure, with the reason in msg.
        /// On a successful render it overwrites pdf_name with the newly generated file name. email
        /// and pdf_name come from the sales service call, so callers such as
        /// SendReturnInvoiceEmailFM read them after this returns. Callers should treat an empty msg
        /// as success rather than test the returned URL.
        /// </summary>
        private string GetReturnInvoicePDFUrlFM(BusinessModel.Sales.M_GetSalesInvoicePDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // Stays empty on every failure path; it is set only after a PDF is saved or when the
            // service reports the invoice already exists.
            string response = string.Empty;
            try
            {

                // All four ids must be positive; otherwise the service is never called and msg
                // gets the invalid-input response.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    int rtnValue = 0;
                    // The service sets rtnValue, and may also set pdf_name and email. A positive
                    // rtnValue with non-null details means a new PDF must be rendered. Zero means
                    // an existing file, and negative values are error codes handled below.
                    BusinessModel.Sales.M_SalesInvoice_Details details = _SalesService.GeSalesInvoiceDetails(req, ref rtnValue, ref pdf_name, ref email);
                    if (rtnValue > 0 && details != null)
                    {
                        // The template is read from disk on every call, so edits to it take effect
                        // without a rebuild; a missing file throws and ends in the catch block.
                        string html = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesReturnInvoiceHtmlPathFM));
                        string mtrls = string.Empty;
                        string acc = string.Empty;
                        string misc = string.Empty;
                        string hsnsacs = string.Empty;

                        // Each placeholder is replaced across the whole document, so a tag that
                        // appears several times in the template is filled everywhere.
                        html = html.Replace("[logo]", Common.Common.LogoPath);

                        // dealer info
                        html = html.Replace("[dlr_name]", details.DealerName);
                        html = html.Replace("[dlr_desc]", details.DealerDescription);
                        html = html.Replace("[dlr_loc]", details.DealerLocation);
                        html = html.Replace("[branch_loc]", details.BranchLocation);
                        // ToUpper is called directly on DealerGST, so a null GST value throws here
                        // and the call reports the generic error instead of a PDF.
                        html = html.Replace("[dlr_gst]", details.DealerGST.ToUpper());
                        html = html.Replace("[dlr_adrs]", details.DealerAddress);
                        html = html.Replace("[dlr_pin]", details.DealerPincode);
                        html = html.Replace("[dlr_phno]", details.DealerPhoneNo);

                        // sales info
                        html = html.Replace("[inv_no]", details.InvoiceNo);
                        html = html.Replace("[cust_name]", details.CustomerName);
                        html = html.Replace("[father_name]", details.FatherName);
                        html = html.Replace("[cust_adrs]", details.CustomerAddress);
                        // The second customer address line is always blanked; no field of details
                        // feeds it.
                        html = html.Replace("[cust_adrs_2]", "");
                        html = html.Replace("[cust_village]", details.CustomerVillage);
                        html = html.Replace("[cust_tehsil]", details.CustomerTehsil);
                        html = html.Replace("[cust_district]", details.CustomerDistrict);
                        html = html.Replace("[inv_date]", details.InvoiceDate);
                        html = html.Replace("[cust_phno]", details.CustomerPhoneNo);
                        html = html.Replace("[mop]", details.MOP);
                        // The hypothecation block is hidden when HypothecatedTo is null, empty or
                        // whitespace only.
                        html = html.Replace("[hypo_display]", string.IsNullOrWhiteSpace(details.HypothecatedTo) ? "none" : "block");
                        // This row is dropped only when HypothecatedTo is exactly the empty
                        // string. A null value still produces a row whose value cell is empty,
                        // because concatenating null adds nothing.
                        html = html.Replace("[hypo_to]", details.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:40%;font-weight: 600;\">Hypothecated To</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + details.HypothecatedTo + "</td></tr>");
                        // A null or empty HypothecatedLocation yields an empty value cell while
                        // the row itself is kept.
                        html = html.Replace("[hypo_loc]", details.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:40%;font-weight: 600;\">Location</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + (string.IsNullOrEmpty(details.HypothecatedLocation) ? "" : details.HypothecatedLocation) + "</td></tr>");

                        // footer info
                        html = html.Replace("[tot_tr_qty]", details.TR_Total_Qty.ToString());
                        html = html.Replace("[tot_tr_sell_price]", Common.Common.FormatAmountWithComma(details.TR_Total_SellPrice));
                        html = html.Replace("[tot_tr_discount]", Common.Common.FormatAmountWithComma(details.TR_Total_Discount));
                        html = html.Replace("[tot_tr_taxable_amt]", Common.Common.FormatAmountWithComma(details.TR_Total_Taxable));
                        html = html.Replace("[tot_tr_cgst_amt]", Common.Common.FormatAmountWithComma(details.TR_Total_CGST));
                        html = html.Replace("[tot_tr_sgst_amt]", Common.Common.FormatAmountWithComma(details.TR_Total_SGST));
                        html = html.Replace("[tot_tr_igst_amt]", Common.Common.FormatAmountWithComma(details.TR_Total_IGST));
                        html = html.Replace("[tot_tr_total]", Common.Common.FormatAmountWithComma(details.TR_Total_Amount));

                        html = html.Replace("[tot_acc_qty]", details.ACC_Total_Qty.ToString());
                        html = html.Replace("[tot_acc_sell_price]", Common.Common.FormatAmountWithComma(details.ACC_Total_SellPrice));
                        html = html.Replace("[tot_acc_discount]", Common.Common.FormatAmountWithComma(details.ACC_Total_Discount));
                        html = html.Replace("[tot_acc_taxable_amt]", Common.Common.FormatAmountWithComma(details.ACC_Total_Taxable));
                        html = html.Replace("[tot_acc_cgst_amt]", Common.Common.FormatAmountWithComma(details.ACC_Total_CGST));
                        html = html.Replace("[tot_acc_sgst_amt]", Common.Common.FormatAmountWithComma(details.ACC_Total_SGST));
                        html = html.Replace("[tot_acc_igst_amt]", Common.Common.FormatAmountWithComma(details.ACC_Total_IGST));
                        html = html.Replace("[tot_acc_total]", Common.Common.FormatAmountWithComma(details.ACC_Total_Amount));

                        html = html.Replace("[tot_misc_price]", Common.Common.FormatAmountWithComma(details.MISC_Total_Price));
                        html = html.Replace("[tot_misc_discount]", Common.Common.FormatAmountWithComma(details.MISC_Total_Discount));
                        html = html.Replace("[tot_misc_taxable_amt]", Common.Common.FormatAmountWithComma(details.MISC_Total_Taxable));
                        html = html.Replace("[tot_misc_cgst_amt]", Common.Common.FormatAmountWithComma(details.MISC_Total_CGST));
                        html = html.Replace("[tot_misc_sgst_amt]", Common.Common.FormatAmountWithComma(details.MISC_Total_SGST));
                        html = html.Replace("[tot_misc_igst_amt]", Common.Common.FormatAmountWithComma(details.MISC_Total_IGST));
                        html = html.Replace("[tot_misc_total]", Common.Common.FormatAmountWithComma(details.MISC_Total_Amount));

                        // The grand total feeds both the figure here and the amount-in-words line
                        // below, so the two always come from the same value.
                        html = html.Replace("[grand_total]", Common.Common.FormatAmountWithComma(details.GrandTotal));

                        html = html.Replace("[tot_hsnsac]", Common.Common.FormatAmountWithComma(details.HsnSacTax));
                        html = html.Replace("[round_off]", Common.Common.FormatAmountWithComma(details.RoundOff));

                        // The words are built from the unformatted GrandTotal, not from the
                        // comma-formatted string above.
                        html = html.Replace("[amt_in_words]", Common.NumberToWord.ConvertNumberToWord(details.GrandTotal));
                        html = html.Replace("[date]", details.Date);
                        html = html.Replace("[time]", details.Time);
                        html = html.Replace("[user]", details.CreatedBy);
                        // Each Windows (\r\n), old Mac (\r) or Unix (\n) line break in the terms
                        // text becomes an HTML break. For example "A\r\nB\nC" becomes "A<br />B<br
                        // />C", because \r\n is matched as one break. A null TNC makes
                        // Regex.Replace throw.
                        html = html.Replace("[tnc]", Regex.Replace(details.TNC, @"\r\n?|\n", "<br />"));

                        html = html.Replace("[CustomerGstIn]", details.CustomerGstIn);


                        // material details
                        if (details.Materials != null && details.Materials.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // The row template is read once per section and reused for every item;
                            // since strings are immutable, each Replace chain works on a fresh
                            // copy.
                            string temphtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMaterialHtmlPathFM));
                            foreach (var item in details.Materials)
                            {
                                // Row placeholders such as [total] and [qty] are replaced only
                                // inside this row copy, so they never clash with the main
                                // template's [tot_...] tags.
                                sb.Append(temphtml.Replace("[mdl_code]", item.ModelCode)
                                    .Replace("[mtrl_desc]", item.MaterialName)
                                    .Replace("[chasis_no]", item.ChasisNo)
                                    .Replace("[eng_no]", item.EngineNo)
                                    .Replace("[hsn_code]", item.HSNCode)
                                    .Replace("[qty]", item.Qty.ToString())
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithComma(item.SellPrice))
                                    .Replace("[total]", Common.Common.FormatAmountWithComma(item.Total))
                                    .Replace("[discount]", Common.Common.FormatAmountWithComma(item.Discount))
                                    .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(item.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(item.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(item.IGSTAmount)));
                            }
                            mtrls = sb.ToString();
                        }
                        // Materials have no display toggle, unlike accessories and miscs, so their
                        // table shows even when empty.
                        html = html.Replace("[mtrls]", mtrls);

                        // accessories details
                        if (details.Accessories != null && details.Accessories.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // Accessory rows use the same placeholder names as material rows apart
                            // from model, chassis and engine fields.
                            string temphtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceAccessoryHtmlPath));
                            foreach (var item in details.Accessories)
                            {
                                sb.Append(temphtml.Replace("[acc_name]", item.MaterialName)
                                    .Replace("[hsn_code]", item.HSNCode)
                                    .Replace("[qty]", item.Qty.ToString())
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithComma(item.SellPrice))
                                    .Replace("[total]", Common.Common.FormatAmountWithComma(item.Total))
                                    .Replace("[discount]", Common.Common.FormatAmountWithComma(item.Discount))
                                    .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(item.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(item.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(item.IGSTAmount)));
                            }
                            acc = sb.ToString();
                        }
                        html = html.Replace("[accs]", acc);
                        // The accessory section is shown only when at least one row was rendered;
                        // an empty or null Accessories list hides it.
                        html = html.Replace("[acc_display]", acc == string.Empty ? "none" : "block");

                        // misc details
                        if (details.Miscs != null && details.Miscs.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // Misc rows take a single price placeholder instead of a quantity and
                            // sell price.
                            string temphtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMiscHtmlPath));
                            foreach (var item in details.Miscs)
                            {
                                sb.Append(temphtml.Replace("[misc_name]", item.MiscName)
                                    .Replace("[price]", Common.Common.FormatAmountWithComma(item.Price))
                                    .Replace("[total]", Common.Common.FormatAmountWithComma(item.Total))
                                    .Replace("[discount]", Common.Common.FormatAmountWithComma(item.Discount))
                                    .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(item.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(item.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(item.IGSTAmount)));
                            }
                            misc = sb.ToString();
                        }
                        html = html.Replace("[miscs]", misc);
                        // Same rule as accessories: no misc rows means the misc block is hidden.
                        html = html.Replace("[misc_display]", misc == string.Empty ? "none" : "block");


                        // hsnsac details
                        if (details.HsnSacs != null && details.HsnSacs.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // The HSN/SAC summary lists each code with its taxable amount and
                            // CGST/SGST split; its [total] cell is filled from TaxAmount.
                            string temphtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceHSNSACHtmlPath));
                            foreach (var item in details.HsnSacs)
                            {
                                sb.Append(temphtml.Replace("[srl_no]", item.SrlNo.ToString())
                                    .Replace("[hsn_sac]", item.HsnSac)
                                    .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(item.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(item.SGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithComma(item.TaxAmount)));
                            }
                            hsnsacs = sb.ToString();
                        }
                        // No display flag is set for this table, so the template decides how an
                        // empty summary looks.
                        html = html.Replace("[hsnsacs]", hsnsacs);


                        // save the file
                        string folderPath = string.Format(Common.Common.SalesReturnInvoiceSavePath, req.CompanyId, req.DealerId);
                        string path = string.Format(Common.Common.SalesReturnInvoiceGetPath, req.CompanyId, req.DealerId);
                        // The file name joins the alphanumeric-only customer name and invoice
                        // number with the current tick count. Two renders of the same invoice
                        // therefore get different names and neither file overwrites the other.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(details.CustomerName), Common.Common.AlphaNumericOnly(details.InvoiceNo), DateTime.Now.Ticks.ToString());
                        // SaveHTMLtoPDF returns the file's URL, or an empty string when conversion
                        // fails, which is then turned into an error message.
                        response = FileUploadHelper.SaveHTMLtoPDF(html, folderPath, pdf_name, path);
                        if (string.IsNullOrEmpty(response))
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (rtnValue == 0)
                    {
                        // Invoice Already Generated
                        response = string.Format(Common.Common.SalesInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else
                    {
                        // Negative codes map to messages: -99 is a server error, -1 to -5 are
                        // specific validation failures, and any other value gets a generic failure
                        // text.
                        if (rtnValue == -99)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (rtnValue == -1)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (rtnValue == -2)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Invoice");
                        }
                        else if (rtnValue == -3)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                        }
                        else if (rtnValue == -4)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                        }
                        else if (rtnValue == -5)
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    // Reached when req is null or any id is zero or negative.
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {
                // The response keeps whatever value it had when the exception hit, normally empty,
                // so msg is what tells the caller the call failed.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error($"Error in GetInvoicePDFUrl", ex);
            }
            return response;
        }

        /// <summary>
        /// Send PDF Invoice to Email
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        [Route("SendReturnInvoiceEmailFM")]
        public Zalbevan.CDMS.BusinessModel.Account.Response SendReturnInvoiceEmailFM(BusinessModel.Sales.M_GetSalesInvoicePDF req)
        {
            // Text is initialised empty and never filled here; the outcome is carried only in
            // Type.
            Zalbevan.CDMS.BusinessModel.Account.Response response = new Zalbevan.CDMS.BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                // Repeats the helper's id checks so invalid input gets its own response before any
                // service call or file work.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {


                    string msg = string.Empty;
                    string email = string.Empty;
                    string cc_email = string.Empty;
                    string toSend = string.Empty;
                    string exist_email = string.Empty;
                    string pdf_name = string.Empty;
                    // The returned URL is ignored; only msg, email and pdf_name are used to decide
                    // whether and where to mail the file.
                    GetReturnInvoicePDFUrlFM(req, ref msg, ref email, ref pdf_name);
                    // Mail is sent only when no error message came back, a file name is known and
                    // a recipient email was supplied by the service.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && string.IsNullOrEmpty(cc_email) && !string.IsNullOrEmpty(email))
                    {
                        // The attachment is the physical file under the save folder, resolved with
                        // MapPath, rather than the URL.
                        toSend = HttpContext.Current.Server.MapPath(string.Format(Common.Common.SalesReturnInvoiceSavePath, req.CompanyId, req.DealerId) + pdf_name);
                        string subject = Common.Common.SalesReturnInvoiceSubject;
                        string body = Common.Common.SalesReturnInvoiceBody;
                        ArrayList tos = new ArrayList();
                        string[] mailTo = null;
                        tos.Add(email);
                        // The single recipient is wrapped in a one-element string array, which is
                        // the form SendHtmlMail takes for the To list.
                        mailTo = (string[])tos.ToArray(typeof(string));

                        ArrayList attaches = new ArrayList();
                        string[] attach = null;
                        attaches.Add(toSend);
                        // Likewise the one PDF path becomes a one-element attachment array.
                        attach = (string[])attaches.ToArray(typeof(string));

                        // Sending runs on a new thread that captures mailTo, subject, body and
                        // attach, so the request returns without waiting for SMTP. The success
                        // response below does not reflect whether the mail is actually delivered.
                        Thread thread = new Thread(delegate ()
                        {
                            // No CC list is passed.
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach, 0);
                        });
                        thread.Start();

                        // Success here means the mail thread was started, not that the message was
                        // sent.
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // The helper's message is passed through unchanged, keeping its Error or
                        // Fail code.
                        response.Type = msg;
                    }
                    else if (!string.IsNullOrEmpty(cc_email))
                    {
                        response.Type = cc_email;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // Reached when rendering reported no error yet produced no file name.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice PDF not found");
                    }
                    else
                    {

                        // Only remaining case: a file exists but the service gave no recipient
                        // address.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }

                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }

            catch (Exception ex)
            {
                // Exceptions thrown here, including from MapPath or thread start, become the
                // generic error response and are logged.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendReturnInvoiceEmail", ex);
            }
            return response;
        }


        /// <summary>
        /// POST -  Get Sales Invoice List,
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        [Route("GetClosedSaleInvoices")]
        public Zalbevan.CDMS.BusinessModel.Account.Response GetClosedSaleInvoices(BusinessModel.Sales.M_ServiceInvoiceClosedRequest req)
        {
            // As with the email endpoint, Type carries the status; Text holds the JSON list only
            // on success.
            Zalbevan.CDMS.BusinessModel.Account.Response response = new Zalbevan.CDMS.BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                log.Info("GetClosedSaleInvoices Start");
                // UserId, CompanyId and DealerId must be positive; unlike the invoice endpoints,
                // no invoice id is required.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    log.Info("GetClosedSaleInvoices Start0");
                    int i_RtnValue = 0;

                    // The service fills i_RtnValue with a status code alongside the list.
                    List<BusinessModel.Sales.M_ServiceInvoiceClosed> list = _SalesService.GetClosedSaleInvoices(req, ref i_RtnValue);
                    log.Info("GetClosedSaleInvoices Start" + i_RtnValue);
                    // Success needs a positive code and at least one item; a positive code with an
                    // empty or null list falls through to "No Data Found".
                    if (i_RtnValue > 0 && list != null && list.Any())
                    {
                        log.Info("GetClosedSaleInvoices Start1");
                        response.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        // JavaScriptSerializer limits JSON output length by default and throws on
                        // larger payloads; raising the limit to int.MaxValue lets long invoice
                        // lists serialize.
                        serializer.MaxJsonLength = int.MaxValue;
                        response.Text = serializer.Serialize(list);
                    }
                    else
                    {
                        // -99 maps to a server error and -1 to an invalid user; zero, other codes
                        // or an empty list all report "No Data Found".
                        if (i_RtnValue == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (i_RtnValue == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Data Found");
                        }
                    }
                }
                else
                {
                    // Reached when req is null or any required id is not positive.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one thrown during serialization, is reported as the
                // generic error and logged.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetClosedSaleInvoices", ex);
            }
            return response;
        }
    }
}
