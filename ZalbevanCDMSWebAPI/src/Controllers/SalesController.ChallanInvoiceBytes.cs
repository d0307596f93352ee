/*
 * Builds delivery challan and sales invoice PDFs by filling HTML templates read from disk with
 * values from the sales service, then converting the finished HTML to PDF bytes; it also exposes
 * an invoice download endpoint and a delivery challan email endpoint. Each builder fetches one
 * record through _SalesService and replaces bracketed tokens in the main template with header
 * fields and totals. Each item list is expanded by filling a separate row template once per item
 * and inserting the joined rows at a list token. Most record text is HTML-encoded before
 * insertion, while logo sources, brand name, built table markup and the challan terms go in as
 * given. The two builders report failure by returning null with a reason in the msg ref parameter,
 * and the endpoints turn results into a ResponseVM carrying a status code and message.
 */
using Zalbevan.CDMS.BusinessModel.Response;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Http;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Builds the delivery challan PDF for the challan identified by req. The service call
        /// fills dc_count, pdf_name and email through ref parameters; email goes back to the
        /// caller, while pdf_name stays local. The method returns the converter's bytes, or null
        /// with msg set when the record is missing, a template cannot be read or any step throws.
        /// </summary>
        private byte[] GetDCPDFBytes(M_GetDeliveryChallanPDF req, ref string msg, ref string email)
        {
            try
            {
                // Any count not above zero is treated as no record, including this starting value
                // if the service leaves it untouched.
                int dc_count = -2;
                string pdf_name = string.Empty;
                var dc_details = _SalesService.GetDeliveryChallanDetails(req, ref dc_count, ref pdf_name, ref email);

                // Both a positive count and a non-null detail object are required. For example, a
                // count of 0 with details present still takes the "Invalid Delivery Challan data"
                // branch.
                if (dc_count > 0 && dc_details != null)
                {
                    // MapPath turns the app-relative template path into a disk path. A missing
                    // file makes ReadAllText throw, and the catch below turns that into a null
                    // result carrying the exception message.
                    string htmlContent = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.DeliveryChallanHtmlPath));
                    // The logo file is looked up by the request's dealer id. A null or empty name
                    // leaves dealerLogoSrc empty, so [Dealerlogo] is replaced with nothing.
                    string dealerLogoFileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                    string dealerLogoSrc = string.Empty;
                    if (!string.IsNullOrEmpty(dealerLogoFileName))
                    {
                        // Builds the logo address from the BaseUrl app setting. For example, a
                        // BaseUrl of X and a file name of a.png give X/Content/DealerLogo/a.png.
                        dealerLogoSrc = System.Configuration.ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogoFileName;
                    }
                    // Called just before AppConfiguration.LogoSrc and CompanyName are read on the
                    // next lines. Those two values and the dealer logo source go into the template
                    // without HTML encoding.
                    ConfigurationLoader.LoadAppConfiguration();
                    // String.Replace swaps every occurrence, so a token used more than once in the
                    // template is filled everywhere. A token absent from the template is simply
                    // skipped.
                    htmlContent = htmlContent.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                    htmlContent = htmlContent.Replace("[Dealerlogo]", dealerLogoSrc);
                    htmlContent = htmlContent.Replace("[brand_name]", AppConfiguration.CompanyName);
                    htmlContent = htmlContent.Replace("[dlr_name]", HttpUtility.HtmlEncode(dc_details.DealerName));
                    htmlContent = htmlContent.Replace("[dlr_loc]", HttpUtility.HtmlEncode(dc_details.DealerLocation));
                    // ToUpper needs DealerGST to be non-null. A null value throws and ends in the
                    // catch with a null result.
                    htmlContent = htmlContent.Replace("[dlr_gst]", HttpUtility.HtmlEncode(dc_details.DealerGST.ToUpper()));
                    htmlContent = htmlContent.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(dc_details.DealerAddress));
                    htmlContent = htmlContent.Replace("[dlr_pin]", HttpUtility.HtmlEncode(dc_details.DealerPincode));
                    htmlContent = htmlContent.Replace("[dlr_phno]", HttpUtility.HtmlEncode(dc_details.DealerPhoneNo));
                    htmlContent = htmlContent.Replace("[dc_no]", HttpUtility.HtmlEncode(dc_details.DeliveryNo));
                    htmlContent = htmlContent.Replace("[branch_loc]", HttpUtility.HtmlEncode(dc_details.BranchLocation));
                    htmlContent = htmlContent.Replace("[cust_name]", HttpUtility.HtmlEncode(dc_details.CustomerName));
                    htmlContent = htmlContent.Replace("[father_name]", HttpUtility.HtmlEncode(dc_details.FatherName));
                    htmlContent = htmlContent.Replace("[cust_adrs]", HttpUtility.HtmlEncode(dc_details.CustomerAddress));
                    // The second address line is blanked in every challan.
                    htmlContent = htmlContent.Replace("[cust_adrs_2]", "");
                    htmlContent = htmlContent.Replace("[cust_village]", HttpUtility.HtmlEncode(dc_details.CustomerVillage));
                    htmlContent = htmlContent.Replace("[dc_date]", HttpUtility.HtmlEncode(dc_details.DeliveryDate));
                    htmlContent = htmlContent.Replace("[cust_phno]", HttpUtility.HtmlEncode(dc_details.CustomerPhoneNo));
                    // Record text goes through HtmlEncode so that characters such as < and &
                    // appear as text instead of being read as markup.
                    htmlContent = htmlContent.Replace("[mos]", HttpUtility.HtmlEncode(dc_details.SaleMode));

                    // ✅ Hypothecation
                    htmlContent = htmlContent.Replace("[hypo_to]", (dc_details.HypothecatedTo == string.Empty)
                                                                    ? ""
                                                                    : "<tr><td style=\"width:45%;font-weight: 600;\">Hypothecated To</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + HttpUtility.HtmlEncode(dc_details.HypothecatedTo) + "</td></tr>");
                    // Both hypothecation tokens depend on HypothecatedTo being exactly the empty
                    // string, in which case both become empty. Any other value, including null,
                    // produces the two table rows. The Location cell is left blank when Location
                    // is null or empty.
                    htmlContent = htmlContent.Replace("[hypo_loc]", (dc_details.HypothecatedTo == string.Empty)
                                                                    ? ""
                                                                    : "<tr><td style=\"width:45%;font-weight: 600;\">Location</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + (string.IsNullOrEmpty(dc_details.Location) ? "" : HttpUtility.HtmlEncode(dc_details.Location)) + "</td></tr>");
                    htmlContent = htmlContent.Replace("[date]", HttpUtility.HtmlEncode(dc_details.Date));
                    htmlContent = htmlContent.Replace("[time]", HttpUtility.HtmlEncode(dc_details.Time));
                    htmlContent = htmlContent.Replace("[user]", HttpUtility.HtmlEncode(dc_details.CreatedBy));
                    // The terms text is inserted without encoding, so any markup it holds renders
                    // as part of the page.
                    htmlContent = htmlContent.Replace("[tnc]", dc_details.TNC);
                    // With no materials, this block is skipped and [mtrls] stays in the HTML
                    // unreplaced.
                    if (dc_details.Materials != null && dc_details.Materials.Any())
                    {
                        StringBuilder sb = new StringBuilder();
                        // The row template is read once. Each item fills a fresh copy, because
                        // Replace returns a new string and leaves mtrlString unchanged.
                        string mtrlString = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.DeliveryChallanMaterialHtmlPath));
                        foreach (var itm in dc_details.Materials)
                        {
                            // Each material row gets its encoded code, name, chassis number,
                            // engine number and color, plus Qty in its default ToString form.
                            sb.Append(mtrlString
                          .Replace("[mtrl_code]", HttpUtility.HtmlEncode(itm.Code))
                          .Replace("[mtrl_name]", HttpUtility.HtmlEncode(itm.Name))
                          .Replace("[chasis_no]", HttpUtility.HtmlEncode(itm.ChasisNo))
                          .Replace("[eng_no]", HttpUtility.HtmlEncode(itm.EngineNo))
                          .Replace("[color]", HttpUtility.HtmlEncode(itm.Color))
                          .Replace("[qty]", itm.Qty.ToString()));
                        }
                        htmlContent = htmlContent.Replace("[mtrls]", sb.ToString());
                    }
                    StringBuilder oesb = new StringBuilder();
                    // This template is read before the emptiness check because the fallback row
                    // below also needs it.
                    string oeString = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.DeliveryChallanOEItemHtmlPath));
                    if (dc_details.OEItems != null && dc_details.OEItems.Any())
                    {
                        foreach (var itm in dc_details.OEItems)
                        {
                            oesb.Append(oeString
                                .Replace("[oe_item]", HttpUtility.HtmlEncode(itm.Item))
                                .Replace("[oe_make]", HttpUtility.HtmlEncode(itm.Make))
                                .Replace("[oe_tyre_type]", HttpUtility.HtmlEncode(itm.TyreType))
                                .Replace("[oe_size]", HttpUtility.HtmlEncode(itm.Size))
                                .Replace("[oe_srno]", HttpUtility.HtmlEncode(itm.SerialNo)));
                        }
                    }
                    else
                    {
                        // With no OE items the table still gets exactly one row, with N/A in every
                        // cell.
                        oesb.Append(oeString
                          .Replace("[oe_item]", "N/A")
                          .Replace("[oe_make]", "N/A")
                          .Replace("[oe_tyre_type]", "N/A")
                          .Replace("[oe_size]", "N/A")
                          .Replace("[oe_srno]", "N/A")
                        );
                    }
                    htmlContent = htmlContent.Replace("[oe_items]", oesb.ToString());

                    // The insurance markup from BuildDeliveryChallanInsuranceHtmlTable is inserted
                    // as returned, with no encoding here. Unlike the invoice builder, this method
                    // calls the helper even when InsuranceList is null or empty.
                    htmlContent = htmlContent.Replace(
    "[insurance_table]",
    BuildDeliveryChallanInsuranceHtmlTable(dc_details.InsuranceList)
);

                    // The converter may set msg. Its result is returned unchecked, so a null or
                    // empty array reaches the caller as it is.
                    byte[] pdfBytes = FileUploadHelper.ConvertHtmlToPdfBytes(htmlContent, ref msg);
                    return pdfBytes;
                }
                else
                {
                    // Reached when the count is not positive or the details are null.
                    msg = "Invalid Delivery Challan data";
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is logged, and its message goes back through
                // msg with a null result.
                log.Error("Error in GetDCPDFBytes", ex);
                msg = ex.Message.ToString();
                return null;
            }
        }

        /// <summary>
        /// Invoice download endpoint that checks the ids, builds the PDF with GetInvoicePDFBytes
        /// and wraps the result in a ResponseVM. Success gives status 200 with the bytes. A null or
        /// empty build gives 400 with the builder's msg, and a null request or any non-positive id
        /// gives 400 with "Invalid user.". Anything else that throws gives 500 with the exception
        /// message.
        /// </summary>
        [HttpPost]
        [Route("GetInvoicePDFNEW")]
        public ResponseVM<byte[]> GetInvoicePDFNEW(M_GetSalesInvoicePDF req)
        {
            ResponseVM<byte[]> response = new ResponseVM<byte[]>();
            try
            {
                // All four ids must be above zero; the builder repeats this same check.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    string msg = string.Empty;
                    string emailId = string.Empty;
                    string pdfName = string.Empty;
                    // emailId and pdfName are filled by the builder but not used by this endpoint.
                    byte[] pdfBytes = GetInvoicePDFBytes(req, ref msg, ref emailId, ref pdfName);
                    
                    // An empty array is treated like null, and both return 400 with whatever msg
                    // the builder or converter set.
                    if (pdfBytes != null && pdfBytes.Length > 0)
                    {
                        response.Message = Common.Common.SuccessResponse;
                        response.StatusCode = 200;
                        response.Data = pdfBytes;
                        response.Success = true;
                    }
                    else
                    {
                        response.Message = msg;
                        response.StatusCode = 400;
                    }
                }
                else
                {
                    response.Message = "Invalid user.";
                    response.StatusCode = 400;
                }
            }
            catch (Exception ex)

            {
                log.Error("Error in GetDeliveryChallanPDFNEW", ex);
                response.StatusCode = 500;
                response.Message = ex.Message.ToString();
            }
            return response;
        }


        /// <summary>
        /// Builds the sales invoice PDF. It fetches the invoice through GeSalesInvoiceDetails and
        /// fills header, customer, hypothecation and section totals into the main template. It then
        /// expands materials, accessories, misc charges, HSN/SAC summary and insurance into their
        /// tokens before converting the HTML. It returns null with "Invalid Invoice data" for bad
        /// ids or no record, or with the exception message if a step throws; email and pdf_name
        /// come back through ref.
        /// </summary>
        private byte[] GetInvoicePDFBytes(M_GetSalesInvoicePDF req, ref string msg, ref string email, ref string pdf_name)
        {
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    // This stays 0 unless the service sets it, and only a positive count means an
                    // invoice was found.
                    int invoice_count = 0;
                    var dc_details = _SalesService.GeSalesInvoiceDetails(req, ref invoice_count, ref pdf_name, ref email);
                    if (invoice_count > 0 && dc_details != null)
                    {
                        string htmlContent = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceHtmlPath));
                        // The section strings start empty, so a section with no items replaces its
                        // token with nothing instead of leaving the token in the page.
                        string mtrlString = string.Empty;
                        string accessoryString = string.Empty;
                        string miscString = string.Empty;
                        string hsnSacString = string.Empty;
                        string dealerLogoFileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(dealerLogoFileName))
                        {
                            dealerLogoSrc = System.Configuration.ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogoFileName;
                        }

                        ConfigurationLoader.LoadAppConfiguration();
                        htmlContent = htmlContent.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        htmlContent = htmlContent.Replace("[Dealerlogo]", dealerLogoSrc);
                        htmlContent = htmlContent.Replace("[brand_name]", AppConfiguration.CompanyName);
                        htmlContent = htmlContent.Replace("[dlr_name]", HttpUtility.HtmlEncode(dc_details.DealerName));
                        htmlContent = htmlContent.Replace("[dlr_desc]", HttpUtility.HtmlEncode(dc_details.DealerDescription));
                        htmlContent = htmlContent.Replace("[dlr_loc]", HttpUtility.HtmlEncode(dc_details.DealerLocation));
                        htmlContent = htmlContent.Replace("[branch_loc]", HttpUtility.HtmlEncode(dc_details.BranchLocation));
                        htmlContent = htmlContent.Replace("[dlr_gst]", HttpUtility.HtmlEncode(dc_details.DealerGST.ToUpper()));
                        htmlContent = htmlContent.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(dc_details.DealerAddress));
                        htmlContent = htmlContent.Replace("[dlr_pin]", HttpUtility.HtmlEncode(dc_details.DealerPincode));
                        htmlContent = htmlContent.Replace("[dlr_phno]", HttpUtility.HtmlEncode(dc_details.DealerPhoneNo));
                        htmlContent = htmlContent.Replace("[inv_no]", HttpUtility.HtmlEncode(dc_details.InvoiceNo));
                        htmlContent = htmlContent.Replace("[cust_name]", HttpUtility.HtmlEncode(dc_details.CustomerName));
                        htmlContent = htmlContent.Replace("[father_name]", HttpUtility.HtmlEncode(dc_details.FatherName));
                        htmlContent = htmlContent.Replace("[cust_adrs]", HttpUtility.HtmlEncode(dc_details.CustomerAddress));
                        htmlContent = htmlContent.Replace("[cust_adrs_2]", "");
                        htmlContent = htmlContent.Replace("[cust_village]", HttpUtility.HtmlEncode(dc_details.CustomerVillage));
                        htmlContent = htmlContent.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(dc_details.CustomerTehsil));
                        htmlContent = htmlContent.Replace("[cust_district]", HttpUtility.HtmlEncode(dc_details.CustomerDistrict));
                        htmlContent = htmlContent.Replace("[inv_date]", HttpUtility.HtmlEncode(dc_details.InvoiceDate));
                        htmlContent = htmlContent.Replace("[cust_phno]", HttpUtility.HtmlEncode(dc_details.CustomerPhoneNo));
                        htmlContent = htmlContent.Replace("[mop]", HttpUtility.HtmlEncode(dc_details.MOP));
                        // Gets the word none when HypothecatedTo is null, empty or whitespace, and
                        // block otherwise, for use as a display value in the template.
                        htmlContent = htmlContent.Replace("[hypo_display]",
        string.IsNullOrWhiteSpace(dc_details.HypothecatedTo) ? "none" : "block");

                        // This follows the same rule as the challan builder: an exactly empty
                        // HypothecatedTo gives no row, and any other value gives a row with the
                        // encoded text. The location row below takes HypothecatedLocation.
                        htmlContent = htmlContent.Replace("[hypo_to]", (dc_details.HypothecatedTo == string.Empty)
                                                ? ""
                                                : "<tr><td style=\"width:40%;font-weight: 600;\">Hypothecated To</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + HttpUtility.HtmlEncode(dc_details.HypothecatedTo) + "</td></tr>");
                        htmlContent = htmlContent.Replace("[hypo_loc]", (dc_details.HypothecatedTo == string.Empty)
                                                                        ? ""
                                                                        : "<tr><td style=\"width:40%;font-weight: 600;\">Location</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + (string.IsNullOrEmpty(dc_details.HypothecatedLocation) ? "" : HttpUtility.HtmlEncode(dc_details.HypothecatedLocation)) + "</td></tr>");
                        // Quantities are written with ToString, while amounts go through
                        // FormatAmountWithComma. The TR_, ACC_ and MISC_ totals come straight from
                        // the record and are not recomputed from the item rows.
                        htmlContent = htmlContent.Replace("[tot_tr_qty]", dc_details.TR_Total_Qty.ToString());
                        htmlContent = htmlContent.Replace("[tot_tr_sell_price]", Common.Common.FormatAmountWithComma(dc_details.TR_Total_SellPrice));
                        htmlContent = htmlContent.Replace("[tot_tr_discount]", Common.Common.FormatAmountWithComma(dc_details.TR_Total_Discount));
                        htmlContent = htmlContent.Replace("[tot_tr_taxable_amt]", Common.Common.FormatAmountWithComma(dc_details.TR_Total_Taxable));
                        htmlContent = htmlContent.Replace("[tot_tr_cgst_amt]", Common.Common.FormatAmountWithComma(dc_details.TR_Total_CGST));
                        htmlContent = htmlContent.Replace("[tot_tr_sgst_amt]", Common.Common.FormatAmountWithComma(dc_details.TR_Total_SGST));
                        htmlContent = htmlContent.Replace("[tot_tr_igst_amt]", Common.Common.FormatAmountWithComma(dc_details.TR_Total_IGST));
                        htmlContent = htmlContent.Replace("[tot_tr_total]", Common.Common.FormatAmountWithComma(dc_details.TR_Total_Amount));
                        htmlContent = htmlContent.Replace("[tot_acc_qty]", dc_details.ACC_Total_Qty.ToString());
                        htmlContent = htmlContent.Replace("[tot_acc_sell_price]", Common.Common.FormatAmountWithComma(dc_details.ACC_Total_SellPrice));
                        htmlContent = htmlContent.Replace("[tot_acc_discount]", Common.Common.FormatAmountWithComma(dc_details.ACC_Total_Discount));
                        htmlContent = htmlContent.Replace("[tot_acc_taxable_amt]", Common.Common.FormatAmountWithComma(dc_details.ACC_Total_Taxable));
                        htmlContent = htmlContent.Replace("[tot_acc_cgst_amt]", Common.Common.FormatAmountWithComma(dc_details.ACC_Total_CGST));
                        htmlContent = htmlContent.Replace("[tot_acc_sgst_amt]", Common.Common.FormatAmountWithComma(dc_details.ACC_Total_SGST));
                        htmlContent = htmlContent.Replace("[tot_acc_igst_amt]", Common.Common.FormatAmountWithComma(dc_details.ACC_Total_IGST));
                        htmlContent = htmlContent.Replace("[tot_acc_total]", Common.Common.FormatAmountWithComma(dc_details.ACC_Total_Amount));

                        // The misc section has no quantity total, only price, discount, taxable,
                        // tax and total amounts.
                        htmlContent = htmlContent.Replace("[tot_misc_price]", Common.Common.FormatAmountWithComma(dc_details.MISC_Total_Price));
                        htmlContent = htmlContent.Replace("[tot_misc_discount]", Common.Common.FormatAmountWithComma(dc_details.MISC_Total_Discount));
                        htmlContent = htmlContent.Replace("[tot_misc_taxable_amt]", Common.Common.FormatAmountWithComma(dc_details.MISC_Total_Taxable));
                        htmlContent = htmlContent.Replace("[tot_misc_cgst_amt]", Common.Common.FormatAmountWithComma(dc_details.MISC_Total_CGST));
                        htmlContent = htmlContent.Replace("[tot_misc_sgst_amt]", Common.Common.FormatAmountWithComma(dc_details.MISC_Total_SGST));
                        htmlContent = htmlContent.Replace("[tot_misc_igst_amt]", Common.Common.FormatAmountWithComma(dc_details.MISC_Total_IGST));
                        htmlContent = htmlContent.Replace("[tot_misc_total]", Common.Common.FormatAmountWithComma(dc_details.MISC_Total_Amount));

                       
                        // GrandTotal, HsnSacTax and RoundOff are taken from the record as given;
                        // no arithmetic here links them.
                        htmlContent = htmlContent.Replace("[grand_total]", Common.Common.FormatAmountWithComma(dc_details.GrandTotal));

                        htmlContent = htmlContent.Replace("[tot_hsnsac]", Common.Common.FormatAmountWithComma(dc_details.HsnSacTax));
                        htmlContent = htmlContent.Replace("[round_off]", Common.Common.FormatAmountWithComma(dc_details.RoundOff));
                        // The words come from the same GrandTotal shown in [grand_total] and are
                        // inserted without encoding.
                        htmlContent = htmlContent.Replace("[amt_in_words]", Common.NumberToWord.ConvertNumberToWord(dc_details.GrandTotal));
                        htmlContent = htmlContent.Replace("[date]", HttpUtility.HtmlEncode(dc_details.Date));
                        htmlContent = htmlContent.Replace("[time]", HttpUtility.HtmlEncode(dc_details.Time));
                        htmlContent = htmlContent.Replace("[user]", HttpUtility.HtmlEncode(dc_details.CreatedBy));
                        // The terms are encoded first, and then every line break (\r\n, a lone \r
                        // or \n) becomes <br />; for example, "A\r\nB\nC" becomes "A<br />B<br
                        // />C". In the opposite order, the inserted tags would themselves be
                        // encoded and show as literal text.
                        htmlContent = htmlContent.Replace("[tnc]", System.Text.RegularExpressions.Regex.Replace(HttpUtility.HtmlEncode(dc_details.TNC), @"\r\n?|\n", "<br />"));

                        htmlContent = htmlContent.Replace("[CustomerGstIn]", HttpUtility.HtmlEncode(dc_details.CustomerGstIn));
                        // InsuranceTotalAmount fills this token and also [total_insurance_amount]
                        // further down.
                        htmlContent = htmlContent.Replace("[tot_insu_total]", Common.Common.FormatAmountWithComma(dc_details.InsuranceTotalAmount));



                        // Item rows are inserted after all header and total tokens, so those
                        // replacements never run over item text. Tokens handled later, such as
                        // [accs] or [insurance_table], still scan the whole page including
                        // inserted rows.
                        if (dc_details.Materials != null && dc_details.Materials.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string mtrlString1 = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMaterialHtmlPath));
                            foreach (var itm in dc_details.Materials)
                            {
                                // Material rows carry every tax column. Each rate and amount goes
                                // through FormatAmountWithComma, while Qty uses ToString.
                                sb.Append(mtrlString1
                          .Replace("[mdl_code]", HttpUtility.HtmlEncode(itm.ModelCode))
                          .Replace("[mtrl_desc]", HttpUtility.HtmlEncode(itm.MaterialName))
                          .Replace("[chasis_no]", HttpUtility.HtmlEncode(itm.ChasisNo))
                          .Replace("[eng_no]", HttpUtility.HtmlEncode(itm.EngineNo))
                          .Replace("[hsn_code]", HttpUtility.HtmlEncode(itm.HSNCode))
                          .Replace("[qty]", itm.Qty.ToString())
                          .Replace("[sell_price]", Common.Common.FormatAmountWithComma(itm.SellPrice))
                          .Replace("[total]", Common.Common.FormatAmountWithComma(itm.Total))
                          .Replace("[discount]", Common.Common.FormatAmountWithComma(itm.Discount))
                          .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(itm.Taxable))
                          .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(itm.CGSTRate))
                          .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(itm.CGSTAmount))
                          .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(itm.SGSTRate))
                          .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(itm.SGSTAmount))
                          .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(itm.IGSTRate))
                          .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(itm.IGSTAmount)));
                            }
                            mtrlString = sb.ToString();
                        }
                        // This runs whether or not there were materials, so an empty list leaves
                        // the table body empty.
                        htmlContent = htmlContent.Replace("[mtrls]", mtrlString);

                        if (dc_details.Accessories != null && dc_details.Accessories.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // The accessory row uses the material row's price and tax tokens but
                            // has no model, chassis or engine fields.
                            string mtrlString1 = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceAccessoryHtmlPath));
                            foreach (var itm in dc_details.Accessories)
                            {
                                sb.Append(mtrlString1.Replace("[acc_name]", HttpUtility.HtmlEncode(itm.MaterialName))
                                .Replace("[hsn_code]", HttpUtility.HtmlEncode(itm.HSNCode))
                                .Replace("[qty]", itm.Qty.ToString())
                                .Replace("[sell_price]", Common.Common.FormatAmountWithComma(itm.SellPrice))
                          .Replace("[total]", Common.Common.FormatAmountWithComma(itm.Total))
                          .Replace("[discount]", Common.Common.FormatAmountWithComma(itm.Discount))
                          .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(itm.Taxable))
                          .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(itm.CGSTRate))
                          .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(itm.CGSTAmount))
                          .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(itm.SGSTRate))
                          .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(itm.SGSTAmount))
                          .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(itm.IGSTRate))
                          .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(itm.IGSTAmount)));
                            }
                            accessoryString = sb.ToString();
                        }
                        htmlContent = htmlContent.Replace("[accs]", accessoryString);
                        // When no accessory rows were built, the section gets none so the template
                        // can hide it. For example, an empty Accessories list gives "" and
                        // therefore "none".
                        htmlContent = htmlContent.Replace("[acc_display]",
        string.IsNullOrWhiteSpace(accessoryString) ? "none" : "block");
                        

                        if (dc_details.Miscs != null && dc_details.Miscs.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string mtrlString1 = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceMiscHtmlPath));
                            foreach (var itm in dc_details.Miscs)
                            {
                                // Misc rows take Price in place of a quantity and sell price.
                                sb.Append(mtrlString1.Replace("[misc_name]", HttpUtility.HtmlEncode(itm.MiscName))
                                .Replace("[price]", Common.Common.FormatAmountWithComma(itm.Price))
                          .Replace("[total]", Common.Common.FormatAmountWithComma(itm.Total))
                          .Replace("[discount]", Common.Common.FormatAmountWithComma(itm.Discount))
                          .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(itm.Taxable))
                          .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(itm.CGSTRate))
                          .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(itm.CGSTAmount))
                          .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(itm.SGSTRate))
                          .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(itm.SGSTAmount))
                          .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(itm.IGSTRate))
                          .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(itm.IGSTAmount)));
                            }
                            miscString = sb.ToString();
                        }
                        htmlContent = htmlContent.Replace("[miscs]", miscString);
                        // This uses the same hide rule as accessories, based on the built misc
                        // string.
                        htmlContent = htmlContent.Replace("[misc_display]",
                        string.IsNullOrWhiteSpace(miscString) ? "none" : "block");

                        if (dc_details.HsnSacs != null && dc_details.HsnSacs.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string mtrlString1 = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SalesInvoiceHSNSACHtmlPath));
                            foreach (var itm in dc_details.HsnSacs)
                            {
                                // In HSN/SAC rows the [total] token gets TaxAmount, not a line
                                // total, and this section has no display toggle.
                                sb.Append(mtrlString1
                                .Replace("[srl_no]", itm.SrlNo.ToString())
                                .Replace("[hsn_sac]", HttpUtility.HtmlEncode(itm.HsnSac))
                          .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(itm.Taxable))
                          .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(itm.CGSTRate))
                          .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(itm.CGSTAmount))
                          .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(itm.SGSTRate))
                          .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(itm.SGSTAmount))
                          .Replace("[total]", Common.Common.FormatAmountWithComma(itm.TaxAmount)));
                            }
                            hsnSacString = sb.ToString();
                        }
                        htmlContent = htmlContent.Replace("[hsnsacs]", hsnSacString);

                      
// Insurance markup is built only for a non-empty list; otherwise [insurance_table] becomes empty.
string insuranceHtml = "";
if (dc_details.InsuranceList != null && dc_details.InsuranceList.Any())
{
    insuranceHtml = BuildDetailedInsuranceHtmlTable(dc_details.InsuranceList);
}
htmlContent = htmlContent.Replace("[insurance_table]", insuranceHtml);
htmlContent = htmlContent = htmlContent.Replace("[total_insurance_amount]", Common.Common.FormatAmountWithComma(dc_details.InsuranceTotalAmount));
                        // The converter's bytes are returned as they come, and the converter may
                        // set msg, just as in the challan builder.
                        byte[] pdfBytes = FileUploadHelper.ConvertHtmlToPdfBytes(htmlContent, ref msg);
                        return pdfBytes;
                    }
                    else
                    {
                        // Reached when the ids are valid but the count is not positive or the
                        // details are null.
                        msg = "Invalid Invoice data";
                        return null;
                    }
                }
                else
                {
                    msg = "Invalid Invoice data";
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, its message goes to msg, and the method returns null.
                log.Error("Error in GetDCPDFBytes", ex);
                msg = ex.Message.ToString();
                return null;
            }
        }
        /// <summary>
        /// Email endpoint that gets the challan PDF and naming values from GetDCPDFBytesemail,
        /// checks the bytes and recipient, and mails the PDF. Each failing check returns at once
        /// with its own status: 400 for bad input or a blank recipient, the builder's status on
        /// builder failure, 404 for empty bytes, and 500 for a failed send or any exception. On
        /// success the PDF bytes are returned as well.
        /// </summary>
        [HttpPost]
        [Route("SendDeliveryChallanEmailNEW")]
        public ResponseVM<byte[]> SendDeliveryChallanEmailNEW(M_GetDeliveryChallanPDF req)
        {
            var response = new ResponseVM<byte[]>();

            try
            {
                // A null request or any non-positive id stops here before any data access.
                if (req == null || req.UserId <= 0 || req.CompanyId <= 0 || req.DealerId <= 0 || req.DeliveryChallanId <= 0)
                {
                    response.Success = false;
                    response.StatusCode = 400;
                    response.Message = Common.ResponseMessage.InvalidInput;
                    return response;
                }

                string msg = string.Empty;
                string emailId = string.Empty;
                string pdfName = string.Empty;

                // The out parameters below overwrite these starting values.
                string dlrName = "", dcNo = "", orgName = "";

                var pdfResponse = GetDCPDFBytesemail(
                    req, ref msg, ref emailId, ref pdfName,
                    out dlrName, out dcNo, out orgName
                );

                // The builder's status code passes through unchanged. Its message is used when
                // present, with a fixed fallback otherwise.
                if (!pdfResponse.Success)
                {
                    response.Success = false;
                    response.StatusCode = pdfResponse.StatusCode;
                    response.Message = string.IsNullOrEmpty(pdfResponse.Message)
                        ? "Failed to generate Delivery Challan PDF"
                        : pdfResponse.Message;
                    return response;
                }

                byte[] pdfBytes = pdfResponse.Data;

                // This is checked even after a successful builder response, since Success alone
                // does not guarantee non-empty Data.
                if (pdfBytes == null || pdfBytes.Length == 0)
                {
                    response.Success = false;
                    response.StatusCode = 404;
                    response.Message = "Delivery Challan PDF not found";
                    return response;
                }

                // The recipient comes from the builder through emailId, and a blank value stops
                // before sending.
                if (string.IsNullOrWhiteSpace(emailId))
                {
                    response.Success = false;
                    response.StatusCode = 400;
                    response.Message = "Invalid Dealer Email Address";
                    return response;
                }

                // The subject falls back to "Valued Customer" for a blank dealer name and trims it
                // otherwise. For example, dcNo D1 and dlrName " ABC " give "Delivery Challan - DC
                // No. D1 for ABC". The body below uses dlrName untrimmed and with no fallback.
                string subject = $"Delivery Challan - DC No. {dcNo} for {(string.IsNullOrWhiteSpace(dlrName) ? "Valued Customer" : dlrName.Trim())}";

                // CRLF breaks lay out a plain-text body that is signed with orgName.
                string body =
                    $"Dear {dlrName},\r\n\r\n" +
                    $"Please find attached the Delivery Challan for Challan No. {dcNo}.\r\n\r\n" +
                    $"Thank you for choosing us.\r\n\r\n" +
                    $"Best regards,\r\n{orgName}";

                // ✅ Directly define email CC here
                string[] ccEmails = new string[]
                {
        "dispatch.copy@dealer-mail.example"
                };



                // Sends to the single recipient address, with the fixed CC list above and the PDF
                // bytes together with pdfName. The two numeric arguments are passed exactly as
                // written.
                var emailResult = Common.Common.SendEmailWithPdfBytesSync(
    Common.Common.EmailDisplayName,
    new string[] { emailId },
    subject,
    body,
    pdfBytes,
    pdfName,
    ccEmails,
    3,
    2000
);



                // A failed send returns 500 with the helper's own message.
                if (!emailResult.Success)
                {
                    response.Success = false;
                    response.StatusCode = 500;
                    response.Message = emailResult.Message;
                    return response;
                }

                // On success the reply carries the same PDF bytes that were mailed.
                response.Success = true;
                response.StatusCode = 200;
                response.Message = "Delivery Challan email sent successfully";
                response.Data = pdfBytes;
            }
            catch (Exception ex)
            {
                // Unlike the invoice endpoint, this reply carries the generic ErrorOccured
                // message, and the exception detail goes only to the log.
                response.Success = false;
                response.StatusCode = 500;
                response.Message = Common.ResponseMessage.ErrorOccured;
                log.Error("Error in SendDeliveryChallanEmailNEW", ex);
            }

            return response;
        }


    }
}
