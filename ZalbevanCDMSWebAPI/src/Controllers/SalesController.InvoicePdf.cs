/*
 * Renders sales invoices and sales certificates as PDFs by filling HTML templates, and returns a
 * URL to the saved file. Each private ...Url helper checks the request and asks _SalesService for
 * the document data plus a status code. It then replaces bracketed placeholders in a template read
 * from disk; invoices also get repeated rows built from separate row templates. The HTML goes to
 * FileUploadHelper.SaveHTMLtoPDF, and the new file name is recorded through the service. Results
 * come back through the return value and ref parameters: a non-empty url means a file is
 * available, and msg carries a formatted failure otherwise. The GetCertificatePDF endpoint wraps
 * the certificate helper into a Response.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;
using Zalbevan.CDMS.Service.Configuration;
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;


namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        #region GetInvoicePDFUrl

        /// <summary>
        /// Builds or locates the invoice PDF for req and returns its URL. The three ref strings are
        /// outputs. The service call fills email and pdf_name first, and pdf_name is overwritten
        /// whenever a fresh PDF is rendered. msg gets a FailResponseFormat string on the failure
        /// paths. This method never reads email itself.
        /// </summary>
        private string GetInvoicePDFUrl(M_GetSalesInvoicePDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // Only two paths leave url non-empty: a successful render and the status-zero reuse
            // case. Every path that leaves it empty also sets msg.
            string url = string.Empty;
            try
            {
                // A null req, or any of the four ids at zero or below, skips the service entirely
                // and ends in the invalid-input message at the bottom.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    // output is the service's status code. Above zero with data means render a new
                    // PDF. Zero means return the path built from the pdf_name the service handed
                    // back, with no rendering. -99, -1 to -5 and any other value map to the
                    // failure messages below.
                    int output = 0;
                    M_SalesInvoice_Details data = _SalesService.GeSalesInvoiceDetails(req, ref output, ref pdf_name, ref email);
                    // A positive output with null data is not rendered. No branch of the else-if
                    // chain matches it, so it falls to the generic "Some issue occured" message.
                    if (output > 0 && data != null)
                    {
                        // The main template is read from disk on every call, with MapPath
                        // resolving the configured virtual path against the site root. A missing
                        // file throws and ends in the catch block's generic error.
                        string html = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceHtmlPath));
                        // These four stay empty when their collection is null or empty. The
                        // accessory and misc sections also test them to decide whether to hide
                        // themselves.
                        string materials = string.Empty;
                        string accessories = string.Empty;
                        string miscs = string.Empty;
                        string hsnsacs = string.Empty;
                    // The logo file name is looked up per dealer. When it is null or empty,
                    // dealerLogoSrc stays empty and [Dealerlogo] is replaced with nothing.
                    string logoFileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                    string dealerLogoSrc = string.Empty;

                    if (!string.IsNullOrEmpty(logoFileName))
                    {
                        // Plain concatenation with no separator handling. For example, file name
                        // "d1.png" gives the BaseUrl app setting followed by
                        // "/Content/DealerLogo/d1.png", so a BaseUrl ending in a slash would
                        // produce a double slash.
                        dealerLogoSrc = System.Configuration.ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + logoFileName;
                    }
                        // Settings are loaded here, before AppConfiguration.LogoSrc and
                        // CompanyName are read on the next lines, so this call has to stay above
                        // those reads.
                        ConfigurationLoader.LoadAppConfiguration();
                        // string.Replace swaps every occurrence, so a placeholder used several
                        // times in the template is filled everywhere. A placeholder the template
                        // lacks is simply ignored.
                        html = html.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        html = html.Replace("[Dealerlogo]", dealerLogoSrc);
                        html = html.Replace("[brand_name]", AppConfiguration.CompanyName);
                        // Dealer and customer text is HTML-encoded before insertion, so characters
                        // such as < or & show literally instead of being parsed as markup.
                        html = html.Replace("[dlr_name]", HttpUtility.HtmlEncode(data.DealerName));
                        html = html.Replace("[dlr_desc]", HttpUtility.HtmlEncode(data.DealerDescription));
                        html = html.Replace("[dlr_loc]", HttpUtility.HtmlEncode(data.DealerLocation));
                        html = html.Replace("[branch_loc]", data.BranchLocation);                  
                        // ToUpper is called on DealerGST directly, so a null value throws and the
                        // whole call ends with the generic error from the catch block.
                        html = html.Replace("[dlr_gst]", HttpUtility.HtmlEncode(data.DealerGST.ToUpper()));
                        html = html.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(data.DealerAddress));
                        html = html.Replace("[dlr_pin]", HttpUtility.HtmlEncode(data.DealerPincode));
                        html = html.Replace("[dlr_phno]", HttpUtility.HtmlEncode(data.DealerPhoneNo));
                        html = html.Replace("[inv_no]", HttpUtility.HtmlEncode(data.InvoiceNo));
                        html = html.Replace("[cust_name]", HttpUtility.HtmlEncode(data.CustomerName));
                        html = html.Replace("[father_name]", HttpUtility.HtmlEncode(data.FatherName));
                        html = html.Replace("[cust_adrs]", HttpUtility.HtmlEncode(data.CustomerAddress));
                        // The second address line is always blanked, whatever the data holds.
                        html = html.Replace("[cust_adrs_2]", "");
                        html = html.Replace("[cust_village]", HttpUtility.HtmlEncode(data.CustomerVillage));
                        html = html.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(data.CustomerTehsil));
                        html = html.Replace("[cust_district]", HttpUtility.HtmlEncode(data.CustomerDistrict));
                        html = html.Replace("[inv_date]", HttpUtility.HtmlEncode(data.InvoiceDate));
                        html = html.Replace("[cust_phno]", HttpUtility.HtmlEncode(data.CustomerPhoneNo));
                        html = html.Replace("[mop]", HttpUtility.HtmlEncode(data.MOP));
                        // Becomes a CSS display value: "none" when HypothecatedTo is null, empty
                        // or whitespace, otherwise "block".
                        html = html.Replace("[hypo_display]", string.IsNullOrWhiteSpace(data.HypothecatedTo) ? "none" : "block");
                        // When HypothecatedTo is exactly the empty string the placeholder is
                        // removed. Otherwise a complete table row holding the encoded value is
                        // inserted.
                        html = html.Replace("[hypo_to]", data.HypothecatedTo==string.Empty ? "": "<tr><td style=\"width:40%;font-weight: 600;\">Hypothecated To</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + HttpUtility.HtmlEncode(data.HypothecatedTo) + "</td></tr>");
                        // The location row uses the same test on HypothecatedTo, not on the
                        // location itself. A null or empty HypothecatedLocation therefore still
                        // produces the row, with an empty value cell.
                        html = html.Replace("[hypo_loc]", data.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:40%;font-weight: 600;\">Location</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + (string.IsNullOrEmpty(data.HypothecatedLocation) ? "" : HttpUtility.HtmlEncode(data.HypothecatedLocation) )+ "</td></tr>");
                        // The TR_, ACC_ and MISC_ groups fill three summary lines. Quantities use
                        // plain ToString, and every amount goes through FormatAmountWithComma.
                        html = html.Replace("[tot_tr_qty]", data.TR_Total_Qty.ToString());
                        html = html.Replace("[tot_tr_sell_price]", Common.Common.FormatAmountWithComma(data.TR_Total_SellPrice));
                        html = html.Replace("[tot_tr_discount]", Common.Common.FormatAmountWithComma(data.TR_Total_Discount));
                        html = html.Replace("[tot_tr_taxable_amt]", Common.Common.FormatAmountWithComma(data.TR_Total_Taxable));
                        html = html.Replace("[tot_tr_cgst_amt]", Common.Common.FormatAmountWithComma(data.TR_Total_CGST));
                        html = html.Replace("[tot_tr_sgst_amt]", Common.Common.FormatAmountWithComma(data.TR_Total_SGST));
                        html = html.Replace("[tot_tr_igst_amt]", Common.Common.FormatAmountWithComma(data.TR_Total_IGST));
                        html = html.Replace("[tot_tr_total]", Common.Common.FormatAmountWithComma(data.TR_Total_Amount));
                        html = html.Replace("[tot_acc_qty]", data.ACC_Total_Qty.ToString());
                        html = html.Replace("[tot_acc_sell_price]", Common.Common.FormatAmountWithComma(data.ACC_Total_SellPrice));
                        html = html.Replace("[tot_acc_discount]", Common.Common.FormatAmountWithComma(data.ACC_Total_Discount));
                        html = html.Replace("[tot_acc_taxable_amt]", Common.Common.FormatAmountWithComma(data.ACC_Total_Taxable));
                        html = html.Replace("[tot_acc_cgst_amt]", Common.Common.FormatAmountWithComma(data.ACC_Total_CGST));
                        html = html.Replace("[tot_acc_sgst_amt]", Common.Common.FormatAmountWithComma(data.ACC_Total_SGST));
                        html = html.Replace("[tot_acc_igst_amt]", Common.Common.FormatAmountWithComma(data.ACC_Total_IGST));
                        html = html.Replace("[tot_acc_total]", Common.Common.FormatAmountWithComma(data.ACC_Total_Amount));
                        html = html.Replace("[tot_misc_price]", Common.Common.FormatAmountWithComma(data.MISC_Total_Price));
                        html = html.Replace("[tot_misc_discount]", Common.Common.FormatAmountWithComma(data.MISC_Total_Discount));
                        html = html.Replace("[tot_misc_taxable_amt]", Common.Common.FormatAmountWithComma(data.MISC_Total_Taxable));
                        html = html.Replace("[tot_misc_cgst_amt]", Common.Common.FormatAmountWithComma(data.MISC_Total_CGST));
                        html = html.Replace("[tot_misc_sgst_amt]", Common.Common.FormatAmountWithComma(data.MISC_Total_SGST));
                        html = html.Replace("[tot_misc_igst_amt]", Common.Common.FormatAmountWithComma(data.MISC_Total_IGST));
                        html = html.Replace("[tot_misc_total]", Common.Common.FormatAmountWithComma(data.MISC_Total_Amount));
                        html = html.Replace("[grand_total]", Common.Common.FormatAmountWithComma(data.GrandTotal));
                        html = html.Replace("[tot_hsnsac]", Common.Common.FormatAmountWithComma(data.HsnSacTax));
                        html = html.Replace("[round_off]", Common.Common.FormatAmountWithComma(data.RoundOff));
                        // The words come from GrandTotal, the same value shown in [grand_total],
                        // so the figure and its wording stay in step.
                        html = html.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(data.GrandTotal));
                        html = html.Replace("[date]", HttpUtility.HtmlEncode(data.Date));
                        html = html.Replace("[time]", HttpUtility.HtmlEncode(data.Time));
                        html = html.Replace("[user]", HttpUtility.HtmlEncode(data.CreatedBy));
                        // The terms text is encoded first and line breaks are swapped afterwards,
                        // so the inserted <br /> tags are not escaped. A CRLF, a lone CR and a
                        // lone LF each become one tag: "A\r\nB\nC" yields "A<br />B<br />C".
                        html = html.Replace("[tnc]", System.Text.RegularExpressions.Regex.Replace(HttpUtility.HtmlEncode(data.TNC), @"\r\n?|\n", "<br />"));
                        html = html.Replace("[CustomerGstIn]", HttpUtility.HtmlEncode(data.CustomerGstIn));
                        // The same InsuranceTotalAmount also fills [total_insurance_amount]
                        // further down.
                        html = html.Replace("[tot_insu_total]", Common.Common.FormatAmountWithComma(data.InsuranceTotalAmount));

                        #region Materails
                        // The material rows are skipped when Materials is null or empty, and
                        // [mtrls] is then replaced with an empty string.
                        if (data.Materials != null && data.Materials.Any())
                        {
                            System.Text.StringBuilder strMat = new System.Text.StringBuilder();
                            // Each row template is read once per section, outside the loop.
                            // Replace returns a new string, so rowHtml keeps its placeholders for
                            // the next item. Two materials, for example, yield two filled copies
                            // appended in list order.
                            string rowHtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMaterialHtmlPath));
                            foreach (M_Sales_invoice_Material x in data.Materials)
                            {
                                string row = rowHtml.Replace("[mdl_code]", HttpUtility.HtmlEncode(x.ModelCode));
                                row = row.Replace("[mtrl_desc]", HttpUtility.HtmlEncode(x.MaterialName));
                                // Material rows alone carry the chassis and engine numbers. The
                                // accessory and misc rows reuse the same rate and amount
                                // placeholders without them.
                                row = row.Replace("[chasis_no]", HttpUtility.HtmlEncode(x.ChasisNo));
                                row = row.Replace("[eng_no]", HttpUtility.HtmlEncode(x.EngineNo));
                                row = row.Replace("[hsn_code]", HttpUtility.HtmlEncode(x.HSNCode));
                                row = row.Replace("[qty]", x.Qty.ToString());
                                row = row.Replace("[sell_price]", Common.Common.FormatAmountWithComma(x.SellPrice));
                                row = row.Replace("[total]", Common.Common.FormatAmountWithComma(x.Total));
                                row = row.Replace("[discount]", Common.Common.FormatAmountWithComma(x.Discount));
                                row = row.Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(x.Taxable));
                                row = row.Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(x.CGSTRate));
                                row = row.Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(x.CGSTAmount));
                                row = row.Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(x.SGSTRate));
                                row = row.Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(x.SGSTAmount));
                                row = row.Replace("[igst_rate]", Common.Common.FormatAmountWithComma(x.IGSTRate));
                                row = row.Replace("[igst_amt]", Common.Common.FormatAmountWithComma(x.IGSTAmount));
                                strMat.Append(row);
                            }
                            materials = strMat.ToString();
                        }
                        // This runs even when materials is empty, so the raw placeholder never
                        // reaches the PDF.
                        html = html.Replace("[mtrls]", materials);
                        #endregion

                        #region Accessories
                        if (data.Accessories != null && data.Accessories.Any())
                        {
                            System.Text.StringBuilder strMat = new System.Text.StringBuilder();
                            string rowHtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceAccessoryHtmlPath));
                            foreach (M_Sales_invoice_Accessory x in data.Accessories)
                            {
                                // Accessory rows use [acc_name] in place of the model, chassis and
                                // engine fields of the material rows.
                                string row = rowHtml.Replace("[acc_name]", HttpUtility.HtmlEncode(x.MaterialName));
                                row = row.Replace("[hsn_code]", HttpUtility.HtmlEncode(x.HSNCode));
                                row = row.Replace("[qty]", x.Qty.ToString());
                                row = row.Replace("[sell_price]", Common.Common.FormatAmountWithComma(x.SellPrice));
                                row = row.Replace("[total]", Common.Common.FormatAmountWithComma(x.Total));
                                row = row.Replace("[discount]", Common.Common.FormatAmountWithComma(x.Discount));
                                row = row.Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(x.Taxable));
                                row = row.Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(x.CGSTRate));
                                row = row.Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(x.CGSTAmount));
                                row = row.Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(x.SGSTRate));
                                row = row.Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(x.SGSTAmount));
                                row = row.Replace("[igst_rate]", Common.Common.FormatAmountWithComma(x.IGSTRate));
                                row = row.Replace("[igst_amt]", Common.Common.FormatAmountWithComma(x.IGSTAmount));
                                strMat.Append(row);
                            }
                            accessories = strMat.ToString();
                        }
                        html = html.Replace("[accs]", accessories);
                        // An empty accessories string hides the section with "none", and any
                        // rendered row shows it with "block". The material and HSN sections have
                        // no such toggle.
                        html = html.Replace("[acc_display]", accessories == string.Empty ? "none" : "block");
                        #endregion

                        #region Miscellaneous

                        if (data.Miscs != null && data.Miscs.Any())
                        {
                            System.Text.StringBuilder strMat = new System.Text.StringBuilder();
                            string rowHtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMiscHtmlPath));
                            foreach (M_Sales_invoice_Misc x in data.Miscs)
                            {
                                // Misc rows have a price but no HSN code or quantity placeholder.
                                string row = rowHtml.Replace("[misc_name]", HttpUtility.HtmlEncode(x.MiscName));
                                row = row.Replace("[price]", Common.Common.FormatAmountWithComma(x.Price));
                                row = row.Replace("[total]", Common.Common.FormatAmountWithComma(x.Total));
                                row = row.Replace("[discount]", Common.Common.FormatAmountWithComma(x.Discount));
                                row = row.Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(x.Taxable));
                                row = row.Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(x.CGSTRate));
                                row = row.Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(x.CGSTAmount));
                                row = row.Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(x.SGSTRate));
                                row = row.Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(x.SGSTAmount));
                                row = row.Replace("[igst_rate]", Common.Common.FormatAmountWithComma(x.IGSTRate));
                                row = row.Replace("[igst_amt]", Common.Common.FormatAmountWithComma(x.IGSTAmount));
                                strMat.Append(row);
                            }
                            miscs = strMat.ToString();
                        }
                        html = html.Replace("[miscs]", miscs);
                        // Same empty-string test as the accessory toggle above.
                        html = html.Replace("[misc_display]", miscs == string.Empty ? "none" : "block");
                        #endregion

                        #region HSNSACs
                        if (data.HsnSacs != null && data.HsnSacs.Any())
                        {
                            System.Text.StringBuilder strMat = new System.Text.StringBuilder();
                            string rowHtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceHSNSACHtmlPath));
                            foreach (M_Sales_invoice_HsnSac x in data.HsnSacs)
                            {
                                // Each HSN/SAC entry gets one summary row, numbered by its own
                                // SrlNo rather than by its position in the list.
                                string row = rowHtml.Replace("[srl_no]", x.SrlNo.ToString());
                                row = row.Replace("[hsn_sac]", HttpUtility.HtmlEncode(x.HsnSac));
                                row = row.Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(x.Taxable));
                                row = row.Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(x.CGSTRate));
                                row = row.Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(x.CGSTAmount));
                                row = row.Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(x.SGSTRate));
                                row = row.Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(x.SGSTAmount));
                                // In this row template [total] holds TaxAmount, not a line total
                                // as in the item rows.
                                row = row.Replace("[total]", Common.Common.FormatAmountWithComma(x.TaxAmount));
                                strMat.Append(row);
                            }
                            hsnsacs = strMat.ToString();
                        }
                        html = html.Replace("[hsnsacs]", hsnsacs);
                        #endregion
                        #region INSURANCES
                        string insuranceTable = "";
                        // BuildDetailedInsuranceHtmlTable is called only when the list has
                        // entries. Otherwise the placeholder is replaced with an empty string.
                        if (data.InsuranceList != null && data.InsuranceList.Any())
                        {
                            insuranceTable = BuildDetailedInsuranceHtmlTable(data.InsuranceList);
                        }

                        html = html.Replace("[insurance_table]", insuranceTable);
                        html = html.Replace("[total_insurance_amount]", Common.Common.FormatAmountWithComma(data.InsuranceTotalAmount));
                        #endregion
                        // Both are format strings filled with the company id as argument 0 and the
                        // dealer id as argument 1. They go to SaveHTMLtoPDF as its third and
                        // fourth arguments.
                        string savedPath = string.Format(Common.Common.SalesInvoiceSavePath, req.CompanyId, req.DealerId);
                        string fetchPath = string.Format(Common.Common.SalesInvoiceGetPath, req.CompanyId, req.DealerId);

                        // The name is "<customer>_<invoice no>_<ticks>.pdf", with both text parts
                        // passed through AlphaNumericOnly. The DateTime.Now tick count gives
                        // renders of one invoice at different times different names.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(data.CustomerName), Common.Common.AlphaNumericOnly(data.InvoiceNo), DateTime.Now.Ticks.ToString());

                        // A null or empty result means the render failed and is reported as a
                        // generation issue below.
                        url = FileUploadHelper.SaveHTMLtoPDF(html, savedPath, pdf_name, fetchPath);

                        if (!string.IsNullOrEmpty(url))
                        {
                            // The new name is stored through the service only after the file
                            // exists. A result of zero or below sets msg, while url keeps the
                            // saved file's address.
                            output = _SalesService.UpdateSalesInvoicePDF(req, pdf_name);
                            if (output <= 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (output == 0)
                    {
                        // Reuse path: nothing is read or rendered. The URL is the formatted get
                        // path with the service's pdf_name appended directly, without an added
                        // separator.
                        url = string.Format(Common.Common.SalesInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (output == -99)
                    {
                        // -99 is the only known status reported with ResponseCode.Error. The other
                        // listed negative codes use ResponseCode.Fail.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (output == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (output == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Invoice");
                    }
                    else if (output == -3)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                    }
                    else if (output == -4)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (output == -5)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else
                    {
                        // Reached by any unlisted status, including a positive one that came with
                        // null data.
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
                // Any exception overwrites msg with the generic error and is logged. url keeps
                // whatever it held at that moment, so an exception thrown in UpdateSalesInvoicePDF
                // still returns the saved file's URL.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInvoicePDFUrl", ex);
            }
            return url;
        }

        #endregion

        /// <summary>
        /// POST endpoint that returns the certificate PDF's URL in Response.Text. Response.Type
        /// carries either the success marker or the helper's failure message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetCertificatePDF")]
        public Response GetCertificatePDF(M_GetSalesInvoicePDF req)
        {
            Response res = new Response();
            // Text starts empty, so every failure response carries an empty Text.
            res.Text = "";
            try
            {
                // The same id checks as the helper, done here as well so that an invalid request
                // gets the invalid-input message without calling it.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;

                    // url is checked before msg. When the helper returns a URL alongside a
                    // message, such as after a failed PDF update, the response still reports
                    // success.
                    string url = GetCertificatePDFUrl(req, ref msg, ref email, ref pdf_name);
                    if (!string.IsNullOrEmpty(url))
                    {
                        res.Type = Common.Common.SuccessResponse;
                        res.Text = url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // msg is already a complete FailResponseFormat string, so it is passed
                        // through as the Type unchanged.
                        res.Type = msg;
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions escaping the helper land here; the helper catches its own, so this
                // mostly covers failures outside it.
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetCertificatePDF", ex);
            }
            return res;
        }
        #region GetCertificatePDFUrl

        /// <summary>
        /// Certificate counterpart of GetInvoicePDFUrl, with the same status mapping, ref outputs
        /// and empty-url contract. Its template has no row sections: every value is a single field
        /// of M_SalesCertificate_Details.
        /// </summary>
        private string GetCertificatePDFUrl(M_GetSalesInvoicePDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string url = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    int output = 0;
                    M_SalesCertificate_Details data = _SalesService.GeSalesCertificateDetails(req, ref output, ref pdf_name, ref email);
                    // A positive output with null data again falls through to the generic message
                    // at the end of the chain.
                    if (output > 0 && data != null)
                    {
                         // Here the dealer logo is looked up before LoadAppConfiguration, which
                         // still runs before any AppConfiguration value is read.
                         string logoFileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                         string dealerLogoSrc = string.Empty;

                         if (!string.IsNullOrEmpty(logoFileName))
                         {
                             dealerLogoSrc = System.Configuration.ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + logoFileName;
                         }
                        ConfigurationLoader.LoadAppConfiguration();
                        // The certificate template is read only after the status check, so the
                        // reuse and failure paths never touch the file system.
                        string html = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesCertificateHtmlPath));
                        html = html.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        html = html.Replace("[Dealerlogo]", dealerLogoSrc);
                        // [logo] gets Common.LogoPath in addition to the OEM and dealer logos
                        // filled above.
                        html = html.Replace("[logo]", Common.Common.LogoPath);
                        html = html.Replace("[dlr_name]", HttpUtility.HtmlEncode(data.DealerName));
                        html = html.Replace("[brand_name]", AppConfiguration.CompanyName);
                        html = html.Replace("[dlr_desc]", HttpUtility.HtmlEncode(data.DealerDescription));
                        html = html.Replace("[dlr_loc]", HttpUtility.HtmlEncode(data.DealerLocation));
                        // A null DealerGST throws here too and ends in the catch block's generic
                        // error.
                        html = html.Replace("[dlr_gst]", HttpUtility.HtmlEncode(data.DealerGST.ToUpper()));
                        html = html.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(data.DealerAddress));
                        html = html.Replace("[dlr_pin]", HttpUtility.HtmlEncode(data.DealerPincode));
                        html = html.Replace("[dlr_phno]", HttpUtility.HtmlEncode(data.DealerPhoneNo));
                        html = html.Replace("[cust_name]", HttpUtility.HtmlEncode(data.CustomerName));
                        html = html.Replace("[father_name]", HttpUtility.HtmlEncode(data.FatherName));
                        html = html.Replace("[cust_adrs]", HttpUtility.HtmlEncode(data.CustomerAddress));
                        html = html.Replace("[cust_village]", HttpUtility.HtmlEncode(data.CustomerVillage));
                        html = html.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(data.CustomerTehsil));
                        html = html.Replace("[cust_district]", HttpUtility.HtmlEncode(data.CustomerDistrict));
                        html = html.Replace("[cust_temp]", HttpUtility.HtmlEncode(data.CustomerTemp));
                        html = html.Replace("[cust_phno]", HttpUtility.HtmlEncode(data.CustomerPhoneNo));
                        // Unlike the invoice, HypothecatedTo goes in as plain encoded text, with
                        // no extra table row or display toggle.
                        html = html.Replace("[hypo_to]", HttpUtility.HtmlEncode(data.HypothecatedTo));
                        html = html.Replace("[veh_class]", HttpUtility.HtmlEncode(data.VehicleClass));
                        html = html.Replace("[make_name]", HttpUtility.HtmlEncode(data.MakeName));
                        html = html.Replace("[chasis_no]", HttpUtility.HtmlEncode(data.ChasisNo));
                        html = html.Replace("[eng_no]", HttpUtility.HtmlEncode(data.EngineNo));
                        html = html.Replace("[mtrl_desc]", HttpUtility.HtmlEncode(data.MaterialDescription));
                        html = html.Replace("[hp_cubic_capacity]", HttpUtility.HtmlEncode(data.HPCubicCapacity));
                        html = html.Replace("[fuel_used]", HttpUtility.HtmlEncode(data.FuelUsed));
                        html = html.Replace("[cylinders]", HttpUtility.HtmlEncode(data.Cylinders));
                        html = html.Replace("[month]", HttpUtility.HtmlEncode(data.Month));
                        html = html.Replace("[year]", HttpUtility.HtmlEncode(data.Year));
                        html = html.Replace("[seat_capacity]", HttpUtility.HtmlEncode(data.SeatCapacity));
                        html = html.Replace("[unladen_weight]", HttpUtility.HtmlEncode(data.UnladenWeight));
                        html = html.Replace("[front_axle]", HttpUtility.HtmlEncode(data.FrontAxle));
                        html = html.Replace("[rear_axle]", HttpUtility.HtmlEncode(data.RearAxle));
                        html = html.Replace("[other_axle]", HttpUtility.HtmlEncode(data.OtherAxle));
                        html = html.Replace("[tandem_axle]", HttpUtility.HtmlEncode(data.TandemAxle));
                        html = html.Replace("[body_color]", HttpUtility.HtmlEncode(data.BodyColor));
                        html = html.Replace("[gross_weight]", HttpUtility.HtmlEncode(data.GrossWeight));
                        html = html.Replace("[body_type]", HttpUtility.HtmlEncode(data.BodyType));
                        html = html.Replace("[date]", HttpUtility.HtmlEncode(data.Date));
                        html = html.Replace("[time]", HttpUtility.HtmlEncode(data.Time));
                        html = html.Replace("[user]", HttpUtility.HtmlEncode(data.CreatedBy));

                        string savedPath = string.Format(Common.Common.SalesCertificateSavePath, req.CompanyId, req.DealerId);
                        string fetchPath = string.Format(Common.Common.SalesCertificateGetPath, req.CompanyId, req.DealerId);

                        // The name uses the chassis number where the invoice uses the invoice
                        // number: "<customer>_<chassis>_<ticks>.pdf".
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(data.CustomerName), Common.Common.AlphaNumericOnly(data.ChasisNo), DateTime.Now.Ticks.ToString());

                        url = FileUploadHelper.SaveHTMLtoPDF(html, savedPath, pdf_name, fetchPath);

                        if (!string.IsNullOrEmpty(url))
                        {
                            // The certificate file name is recorded separately from the invoice's,
                            // through UpdateSalesCertificatePDF.
                            output = _SalesService.UpdateSalesCertificatePDF(req, pdf_name);
                            if (output <= 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (output == 0)
                    {
                        // Reuse path built from the certificate get path and the service-supplied
                        // pdf_name, with no rendering.
                        url = string.Format(Common.Common.SalesCertificateGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (output == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (output == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (output == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Invoice");
                    }
                    else if (output == -3)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                    }
                    else if (output == -4)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (output == -5)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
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
                // As in the invoice helper, url keeps any value it had when the exception was
                // thrown.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetCertificatePDFUrl", ex);
            }
            return url;
        }

        #endregion
    }
}
