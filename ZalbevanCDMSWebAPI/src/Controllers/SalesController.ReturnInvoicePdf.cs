/*
 * Builds a sales return invoice as HTML from template files, turns it into a PDF, and then either
 * returns the PDF's URL path or mails the PDF to the dealer. A separate endpoint cancels a saved
 * allotment. GetReturnInvoicePDFUrl asks the sales service for the invoice details and a status
 * code. It fills placeholders in a main template and in per-row templates for materials,
 * accessories, miscellaneous charges and HSN/SAC tax lines, then saves the PDF under a folder
 * chosen by company and dealer. Results come back through ref parameters: msg carries a coded
 * failure text, and email and pdf_name carry the dealer address and file name.
 * SendReturnInvoiceEmail calls it, judges success from those ref values alone, and sends the mail
 * on a background thread, while CancelSavedAllotment maps an integer service result to a coded
 * response in the same style.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Collections;
using System.Text;
using System.Linq;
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
        /// Renders the sales return invoice PDF and returns its URL path. It returns empty when
        /// nothing was produced. On failure, msg receives a coded fail or error message. The
        /// service fills email and pdf_name through the ref parameters. An exception is
        /// logged, and msg receives an error message.
        /// </summary>
        private string GetReturnInvoicePDFUrl(M_GetSalesInvoicePDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // Stays empty unless a PDF is rendered or the service reports status 0, so every
            // failure path returns an empty string and leaves the explanation in msg.
            string pdfpath = string.Empty;

            try
            {
                // All four ids must be positive; a null request or any zero or negative id skips
                // the service call and ends in the InvalidInput message.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    int status = 0;
                    // The service fills status, pdf_name and email through the ref arguments. A
                    // positive status with details renders a new PDF, 0 reuses an existing file
                    // named by pdf_name, and negative values map to the messages below. A positive
                    // status with null details matches none of these branches and ends in the
                    // generic "Some issue occured" message.
                    M_SalesInvoice_Details p_SalesInvoice_Details = _SalesService.GeSalesInvoiceDetails(req, ref status, ref pdf_name, ref email);
                    if (status > 0 && p_SalesInvoice_Details != null)
                    {
                        // The template is read from disk on every call, after its virtual path is
                        // mapped to a physical one; a missing file throws and is handled by the
                        // catch at the end.
                        string html = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.SalesReturnInvoiceHtmlPath));
                        // The row strings start empty so that a section with no items replaces its
                        // marker with nothing and, for accessories and miscs, is also hidden.
                        string material_rows = string.Empty;
                        string acc_rows = string.Empty;
                        string misc_rows = string.Empty;
                        string tax_rows = string.Empty;

                        // Each Replace swaps every occurrence of a bracketed marker. Stored text
                        // values are HTML-encoded so characters such as < or & show as text
                        // instead of changing the markup, while the logo path is inserted
                        // unencoded.
                        html = html.Replace("[logo]", Common.Common.LogoPath);
                        html = html.Replace("[dlr_name]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.DealerName));
                        html = html.Replace("[dlr_desc]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.DealerDescription));
                        html = html.Replace("[dlr_loc]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.DealerLocation));
                        html = html.Replace("[branch_loc]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.BranchLocation));
                        // ToUpper runs before encoding, so a null DealerGST throws here, and the
                        // catch at the end then reports the generic error message.
                        html = html.Replace("[dlr_gst]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.DealerGST.ToUpper()));
                        html = html.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.DealerAddress));
                        html = html.Replace("[dlr_pin]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.DealerPincode));
                        html = html.Replace("[dlr_phno]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.DealerPhoneNo));
                        html = html.Replace("[inv_no]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.InvoiceNo));
                        html = html.Replace("[cust_name]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.CustomerName));
                        html = html.Replace("[father_name]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.FatherName));

                        html = html.Replace("[cust_adrs]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.CustomerAddress));
                        // The second customer address line marker is always cleared, whatever the
                        // data holds.
                        html = html.Replace("[cust_adrs_2]", "");
                        html = html.Replace("[cust_village]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.CustomerVillage));
                        html = html.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.CustomerTehsil));
                        html = html.Replace("[cust_district]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.CustomerDistrict));
                        html = html.Replace("[inv_date]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.InvoiceDate));
                        html = html.Replace("[cust_phno]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.CustomerPhoneNo));
                        html = html.Replace("[mop]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.MOP));
                        // The hypothecation block is hidden ("none") when HypothecatedTo is null,
                        // empty or whitespace, and shown ("block") otherwise.
                        html = html.Replace("[hypo_display]", string.IsNullOrWhiteSpace(p_SalesInvoice_Details.HypothecatedTo) ? "none" : "block");
                        // The hypothecation rows are built as literal table markup, and only the
                        // inserted values are encoded. They are left out only when HypothecatedTo
                        // is exactly the empty string, so a null value still produces the rows
                        // with an empty value cell.
                        html = html.Replace("[hypo_to]", p_SalesInvoice_Details.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:40%;font-weight: 600;\">Hypothecated To</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + HttpUtility.HtmlEncode(p_SalesInvoice_Details.HypothecatedTo) + "</td></tr>");
                        html = html.Replace("[hypo_loc]", p_SalesInvoice_Details.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:40%;font-weight: 600;\">Location</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + (string.IsNullOrEmpty(p_SalesInvoice_Details.HypothecatedLocation) ? "" : HttpUtility.HtmlEncode(p_SalesInvoice_Details.HypothecatedLocation)) + "</td></tr>");

                        // Three blocks of group totals follow, for the TR, ACC and MISC groups.
                        // Quantities are written with ToString, and amounts go through
                        // FormatAmountWithComma.
                        html = html.Replace("[tot_tr_qty]", p_SalesInvoice_Details.TR_Total_Qty.ToString());
                        html = html.Replace("[tot_tr_sell_price]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.TR_Total_SellPrice));
                        html = html.Replace("[tot_tr_discount]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.TR_Total_Discount));
                        html = html.Replace("[tot_tr_taxable_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.TR_Total_Taxable));
                        html = html.Replace("[tot_tr_cgst_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.TR_Total_CGST));
                        html = html.Replace("[tot_tr_sgst_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.TR_Total_SGST));
                        html = html.Replace("[tot_tr_igst_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.TR_Total_IGST));
                        html = html.Replace("[tot_tr_total]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.TR_Total_Amount));

                        html = html.Replace("[tot_acc_qty]", p_SalesInvoice_Details.ACC_Total_Qty.ToString());
                        html = html.Replace("[tot_acc_sell_price]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.ACC_Total_SellPrice));
                        html = html.Replace("[tot_acc_discount]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.ACC_Total_Discount));
                        html = html.Replace("[tot_acc_taxable_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.ACC_Total_Taxable));
                        html = html.Replace("[tot_acc_cgst_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.ACC_Total_CGST));
                        html = html.Replace("[tot_acc_sgst_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.ACC_Total_SGST));
                        html = html.Replace("[tot_acc_igst_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.ACC_Total_IGST));
                        html = html.Replace("[tot_acc_total]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.ACC_Total_Amount));

                        html = html.Replace("[tot_misc_price]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.MISC_Total_Price));
                        html = html.Replace("[tot_misc_discount]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.MISC_Total_Discount));
                        html = html.Replace("[tot_misc_taxable_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.MISC_Total_Taxable));
                        html = html.Replace("[tot_misc_cgst_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.MISC_Total_CGST));
                        html = html.Replace("[tot_misc_sgst_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.MISC_Total_SGST));
                        html = html.Replace("[tot_misc_igst_amt]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.MISC_Total_IGST));
                        html = html.Replace("[tot_misc_total]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.MISC_Total_Amount));

                        html = html.Replace("[grand_total]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.GrandTotal));
                        html = html.Replace("[tot_hsnsac]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.HsnSacTax));
                        html = html.Replace("[round_off]", Common.Common.FormatAmountWithComma(p_SalesInvoice_Details.RoundOff));
                        // The amount in words is built from the unformatted GrandTotal, the same
                        // value that fills [grand_total] above.
                        html = html.Replace("[amt_in_words]", Common.NumberToWord.ConvertNumberToWord(p_SalesInvoice_Details.GrandTotal));
                        html = html.Replace("[date]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.Date));
                        html = html.Replace("[time]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.Time));
                        html = html.Replace("[user]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.CreatedBy));
                        // Encoding runs before the regex so stored text is escaped while the
                        // inserted <br /> tags stay real markup; "a\r\nb\nc" becomes "a<br />b<br
                        // />c". The pattern also matches a lone \r.
                        html = html.Replace("[tnc]", Regex.Replace(HttpUtility.HtmlEncode(p_SalesInvoice_Details.TNC), @"\r\n?|\n", "<br />"));
                        html = html.Replace("[CustomerGstIn]", HttpUtility.HtmlEncode(p_SalesInvoice_Details.CustomerGstIn));

                        // The row template is read only when there is at least one material. Each
                        // item appends its own copy of the template with the markers replaced, and
                        // the joined rows then replace [mtrls] in the main template.
                        if (p_SalesInvoice_Details.Materials != null && p_SalesInvoice_Details.Materials.Any())
                        {
                            System.Text.StringBuilder materials = new StringBuilder();
                            string html_materials = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMaterialHtmlPath));
                            foreach (var item in p_SalesInvoice_Details.Materials)
                            {
                                // The replacements act on the row template copy, not on the main
                                // html. Tax rates pass through the same amount formatter as money
                                // values.
                                materials.Append(html_materials.Replace("[mdl_code]", HttpUtility.HtmlEncode(item.ModelCode)).Replace("[mtrl_desc]", HttpUtility.HtmlEncode(item.MaterialName)).Replace("[chasis_no]", HttpUtility.HtmlEncode(item.ChasisNo)).Replace("[eng_no]", HttpUtility.HtmlEncode(item.EngineNo)).Replace("[hsn_code]", HttpUtility.HtmlEncode(item.HSNCode)).Replace("[qty]", item.Qty.ToString())
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithComma(item.SellPrice)).Replace("[total]", Common.Common.FormatAmountWithComma(item.Total)).Replace("[discount]", Common.Common.FormatAmountWithComma(item.Discount))
                                    .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(item.CGSTRate)).Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(item.SGSTRate)).Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(item.IGSTRate)).Replace("[igst_amt]", Common.Common.FormatAmountWithComma(item.IGSTAmount)));
                            }
                            material_rows = materials.ToString();
                        }
                        // The materials section has no display toggle here, so with no items the
                        // table shows just an empty body.
                        html = html.Replace("[mtrls]", material_rows);

                        // The accessory rows use the same per-item pattern as materials, with a
                        // name in place of the model, chassis and engine fields.
                        if (p_SalesInvoice_Details.Accessories != null && p_SalesInvoice_Details.Accessories.Any())
                        {
                            System.Text.StringBuilder accessories = new StringBuilder();
                            string html_accessories = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceAccessoryHtmlPath));
                            foreach (var item in p_SalesInvoice_Details.Accessories)
                            {
                                accessories.Append(html_accessories.Replace("[acc_name]", HttpUtility.HtmlEncode(item.MaterialName)).Replace("[hsn_code]", HttpUtility.HtmlEncode(item.HSNCode)).Replace("[qty]", item.Qty.ToString())
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithComma(item.SellPrice)).Replace("[total]", Common.Common.FormatAmountWithComma(item.Total)).Replace("[discount]", Common.Common.FormatAmountWithComma(item.Discount))
                                    .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(item.CGSTRate)).Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(item.SGSTRate)).Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(item.IGSTRate)).Replace("[igst_amt]", Common.Common.FormatAmountWithComma(item.IGSTAmount)));
                            }
                            acc_rows = accessories.ToString();
                        }
                        html = html.Replace("[accs]", acc_rows);
                        // Hidden whenever no rows were produced, which covers both a null and an
                        // empty Accessories list.
                        html = html.Replace("[acc_display]", acc_rows == string.Empty ? "none" : "block");


                        if (p_SalesInvoice_Details.Miscs != null && p_SalesInvoice_Details.Miscs.Any())
                        {
                            System.Text.StringBuilder miscs = new StringBuilder();
                            string html_miscs = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMiscHtmlPath));
                            foreach (var item in p_SalesInvoice_Details.Miscs)
                            {
                                // Misc rows use [price] where the other item templates use
                                // [sell_price], and they carry no quantity or HSN code.
                                miscs.Append(html_miscs.Replace("[misc_name]", HttpUtility.HtmlEncode(item.MiscName)).Replace("[price]", Common.Common.FormatAmountWithComma(item.Price)).Replace("[total]", Common.Common.FormatAmountWithComma(item.Total)).Replace("[discount]", Common.Common.FormatAmountWithComma(item.Discount))
                                    .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable))
                                   .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(item.CGSTRate)).Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(item.SGSTRate)).Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(item.IGSTRate)).Replace("[igst_amt]", Common.Common.FormatAmountWithComma(item.IGSTAmount)));
                            }
                            misc_rows = miscs.ToString();

                        }
                        html = html.Replace("[miscs]", misc_rows);
                        // Hidden on the same rule as accessories: no rows, no section.
                        html = html.Replace("[misc_display]", misc_rows == string.Empty ? "none" : "block");


                        // The HSN/SAC tax summary fills only CGST and SGST markers, and [total]
                        // receives TaxAmount rather than a line total.
                        if (p_SalesInvoice_Details.HsnSacs != null && p_SalesInvoice_Details.HsnSacs.Any())
                        {
                            System.Text.StringBuilder hsnsacs = new StringBuilder();
                            string html_hsnsacs = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceHSNSACHtmlPath));

                            foreach (var item in p_SalesInvoice_Details.HsnSacs)
                            {
                                hsnsacs.Append(html_hsnsacs.Replace("[srl_no]", item.SrlNo.ToString()).Replace("[hsn_sac]", HttpUtility.HtmlEncode(item.HsnSac)).Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable)).Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(item.CGSTRate)).Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(item.CGSTAmount)).Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(item.SGSTRate)).Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(item.SGSTAmount)).Replace("[total]", Common.Common.FormatAmountWithComma(item.TaxAmount)));
                            }
                            tax_rows = hsnsacs.ToString();
                        }
                        html = html.Replace("[hsnsacs]", tax_rows);


                        // Both paths are format strings filled with CompanyId and DealerId, so
                        // each company and dealer pair gets its own folder. The save path is where
                        // the file is written, and the get path is the URL prefix handed back to
                        // the caller.
                        string file_save_path = string.Format(Common.Common.SalesReturnInvoiceSavePath, req.CompanyId, req.DealerId);
                        string file_get_path = string.Format(Common.Common.SalesReturnInvoiceGetPath, req.CompanyId, req.DealerId);
                        // Overwrites whatever name the service returned with a fresh one, and this
                        // new name flows back to the caller. With cleaned name X, cleaned invoice
                        // number Y and ticks 638000000000000000, the file is
                        // "X_Y_638000000000000000.pdf"; the tick suffix keeps repeated renders of
                        // one invoice from sharing a name.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(p_SalesInvoice_Details.CustomerName), Common.Common.AlphaNumericOnly(p_SalesInvoice_Details.InvoiceNo), DateTime.Now.Ticks.ToString());
                        // The helper's result becomes this method's return value; an empty or null
                        // result is treated as failure below.
                        pdfpath = FileUploadHelper.SaveHTMLtoPDF(html, file_save_path, pdf_name, file_get_path);

                        if (string.IsNullOrEmpty(pdfpath))
                        {
                            // pdf_name still holds the generated name at this point, so callers
                            // must check msg before trusting the file name.
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (status == 0)
                    {
                        // Status 0 builds the URL from SalesInvoiceGetPath plus the pdf_name
                        // supplied by the service, without rendering or saving anything.
                        pdfpath = string.Format(Common.Common.SalesInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (status == -99)
                    {
                        // Only -99 is reported with the Error code; the other negative statuses
                        // use the Fail code with a specific message.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (status == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Invoice");
                    }
                    else if (status == -3)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                    }
                    else if (status == -4)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (status == -5)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else
                    {
                        // Covers 0-less leftovers: any negative status not listed above, and a
                        // positive status that came back with null details.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception e)
            {
                // Any exception while reading templates, filling them or saving the PDF ends here;
                // pdfpath keeps its last value, and msg gets the generic error.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInvoicePDFUrl", e);
            }
            return pdfpath;
        }

        /// <summary>
        /// Renders the return invoice PDF and emails it to the dealer address returned by the
        /// service. The response's Type holds a success or coded failure string, and Text stays
        /// empty.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("SendReturnInvoiceEmail")]
        public Response SendReturnInvoiceEmail(M_GetSalesInvoicePDF req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Repeats the input check so bad requests are rejected before any rendering or
                // service call.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    string msg = string.Empty;
                    string invoice_number_pdf_name = string.Empty;
                    string dlr_email = string.Empty;
                    string pdf_name = string.Empty;
                    // The returned URL is discarded; only msg, dlr_email and pdf_name decide what
                    // happens next. When the service returns a positive status, each call writes a
                    // new PDF file with a new tick suffix.
                    GetReturnInvoicePDFUrl(req, ref msg, ref dlr_email, ref pdf_name);
                    // Sending needs no failure message, a file name and a dealer address, all
                    // taken from the values set by the call above.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && string.IsNullOrEmpty(invoice_number_pdf_name) && !string.IsNullOrEmpty(dlr_email))
                    {
                        // The attachment is located under the save path rather than the URL path,
                        // then MapPath turns it into a physical path; pdf_name is reused to hold
                        // that path.
                        string file_path = string.Format(Common.Common.SalesReturnInvoiceSavePath, req.CompanyId, req.DealerId) + pdf_name;
                        pdf_name = HttpContext.Current.Server.MapPath(file_path);
                        string subject = Common.Common.SalesReturnInvoiceSubject;
                        string body = Common.Common.SalesReturnInvoiceBody;
                        // Builds one-element string arrays for the single recipient and the single
                        // attachment by way of ArrayList.ToArray(typeof(string)).
                        ArrayList mTO = new ArrayList();
                        mTO.Add(dlr_email);
                        string[] mailTo = mTO.ToArray(typeof(string)) as string[];
                        ArrayList attchs = new ArrayList();
                        attchs.Add(pdf_name);
                        string[] attach = attchs.ToArray(typeof(string)) as string[];
                        // The mail is sent on a new thread so the response does not wait for
                        // delivery. Success is reported as soon as the thread starts, and an
                        // exception thrown inside the thread is not caught by this method's catch.
                        Thread t = new Thread(
                        delegate ()
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach, 0);
                        });
                        t.Start();
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // A message from rendering takes priority, so a service result such as
                        // "Invalid Invoice" reaches the caller unchanged.
                        response.Type = msg;
                    }
                    else if (!string.IsNullOrEmpty(invoice_number_pdf_name))
                    {
                        response.Type = invoice_number_pdf_name;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // Reached when there is no failure message but also no file name.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice PDF not found");
                    }
                    else
                    {
                        // The remaining case: a file name is present but the dealer email came
                        // back empty.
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
                // Any exception during rendering setup or thread creation is reported with the
                // generic error code and logged.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendReturnInvoiceEmail", ex);
            }

            return response;
        }
        /// <summary>
        /// Cancels a saved allotment through the sales service and maps its integer result to a
        /// coded response, setting Text only on success.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("CancelSavedAllotment")]
        public Response CancelSavedAllotment(M_CancelAllotmentRequest req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Needs BranchId and SalesOrderID as well; any zero, negative or missing id gives
                // the InvalidInput response without calling the service.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0
                    && req.SalesOrderID > 0)
                {
                    int pdfresult = 0;
                   
                    // A positive result means success; -99 maps to the Error code, -1 and -2 to
                    // specific Fail messages, and any other value, including 0, to a generic Fail
                    // message.
                    pdfresult = _SalesService.CancelSavedAllotment(req);
                    if (pdfresult > 0)
                    {
                        response.Text = "Allotment was successfully canceled";
                        // Success is the only branch that sets Text; Type is formatted from
                        // SuccessResponse with the same code and message arguments.
                        response.Type = string.Format(Common.Common.SuccessResponse, ResponseCode.Success, "Allotment was successfully canceled");
                    }


                    else if (pdfresult == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (pdfresult == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (pdfresult == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                   
                    else
                    {
                        // Catches 0 and any negative result not listed above.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured.");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // A service exception gives the generic error response and is logged with the
                // request handling left unfinished.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in CancelSavedAllotment", ex);
            }

            return response;
        }
    }
}
