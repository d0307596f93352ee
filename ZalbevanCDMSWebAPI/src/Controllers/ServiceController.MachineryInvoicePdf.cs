/*
 * Builds a machinery job-card invoice as HTML from template files, renders it to a PDF and returns
 * the PDF's URL. The request ids are checked first. The service-management service then supplies
 * the invoice details, a result code, a stored PDF name and an email, and the result code picks
 * the branch. For a positive code the main template's header, customer and job placeholders are
 * filled, per-row templates are expanded for parts, labour, sublets, miscellaneous items, HSN/SAC
 * lines and tax summaries, a rounded grand total is computed, and the PDF is saved under a company
 * and dealer path with its new name recorded through the service. A zero code reuses the stored
 * PDF name; other codes and exceptions put a failure response into msg, while msg, email and
 * pdf_name carry the extra results back to the caller.
 */
using ClosedXML.Excel;
using Unity;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Web.Http;
using System.Web.UI.WebControls;
using log4net;
using System.Configuration;
using System.Text.RegularExpressions;
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Returns the PDF URL, or an empty string on most failures. msg is assigned only on
        /// failure paths and is left as the caller passed it on success. email is filled only by
        /// the service call, and pdf_name is first set by the service and then replaced when a new
        /// PDF is generated.
        /// </summary>
        private string GetInvoicePDFUrlMachinery(M_JobcardInvoicePDF_Request req, ref string msg, ref string email, ref string pdf_name)
        {
            // Stays empty unless a PDF is generated or an existing one is reused, so callers can
            // treat an empty result as "no PDF".
            string url = string.Empty;
            try
            {
                // All five ids must be positive; a null request or any id of zero or below skips
                // all work and yields the InvalidInput response.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId>0 && req.InvoiceId > 0)
                {
                    // Running total built from several sections below. It starts at zero, each
                    // section adds or subtracts its share, and only its rounded value is printed.
                    decimal grandTotal = 0;
                    // Passed by reference to the service, whose value afterwards selects the
                    // branch. It starts at -2, the code that the "Invalid Invoice" branch handles.
                    int res = -2;
                    // Besides the details, this call fills res, pdf_name and email through their
                    // references; pdf_name here is the name of any PDF already stored for the
                    // invoice.
                    M_JobcardInvoice_Details data = _ServiceManagementService.GetInvoiceDetailsMachinery(req, ref res, ref pdf_name, ref email);
                    // A positive code with null data does not render; it falls through the else-if
                    // chain to "Some issue occured" because no branch matches a positive code.
                    if (res > 0 && data != null)
                    {
                        // Server.MapPath and HttpContext.Current tie this method to a live
                        // request; outside one, the failure lands in the catch block.
                        string filehtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceHtmlPath));
                        // These buffers start empty, so a section with no rows replaces its
                        // placeholder with nothing and its display flag becomes "none".
                        string qpParts = string.Empty;
                        string qpLabours = string.Empty;
                        string qpSublets = string.Empty;
                        string qpMiscs = string.Empty;
                        string qpHsnSacs = string.Empty;
                        string qpPartTaxes = string.Empty;
                        string qpLabourTaxes = string.Empty;
                        string SlabParts_Labour = string.Empty;


                        int DealerId = req.DealerId;
                        // Looked up by the request's dealer id, not by any dealer field in data.
                        string dealerLogoFileName = this._configurationService.GetDealerLogoFileNameById(DealerId);
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(dealerLogoFileName))
                        {
                            // The logo URL is only set when the dealer has a logo file name.
                            dealerLogoSrc = System.Configuration.ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogoFileName;

                        }
                        // Called before AppConfiguration.LogoSrc and CompanyName are read on the
                        // next lines.
                        ConfigurationLoader.LoadAppConfiguration();
                        // Each Replace runs over the whole document built so far, including text
                        // inserted by earlier steps. Every occurrence of a placeholder is
                        // replaced, not only the first.
                        filehtml = filehtml.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        // Receives an empty string when the dealer has no logo file name.
                        filehtml = filehtml.Replace("[Dealerlogo]", dealerLogoSrc);
                        filehtml = filehtml.Replace("[brand_name]", AppConfiguration.CompanyName);
                        // Values taken from data are HTML-encoded before insertion, so characters
                        // such as < or & in names and addresses show as text instead of markup.
                        filehtml = filehtml.Replace("[dlr_name]", HttpUtility.HtmlEncode(data.DealerName));
                        filehtml = filehtml.Replace("[dlr_loc]", HttpUtility.HtmlEncode(data.DealerLocation));
                        filehtml = filehtml.Replace("[branch_loc]", HttpUtility.HtmlEncode(data.BranchLocation));
                        filehtml = filehtml.Replace("[dlr_desc]", HttpUtility.HtmlEncode(data.DealerDescription));
                        filehtml = filehtml.Replace("[dlr_gst]", HttpUtility.HtmlEncode(data.DealerGST.ToUpper()));
                        filehtml = filehtml.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(data.DealerAddress));
                        filehtml = filehtml.Replace("[dlr_pin]", HttpUtility.HtmlEncode(data.DealerPincode));
                        filehtml = filehtml.Replace("[dlr_phno]", HttpUtility.HtmlEncode(data.DealerPhoneNo));
                        filehtml = filehtml.Replace("[inv_type]", HttpUtility.HtmlEncode(data.InvoiceType));
                        //customer details
                        filehtml = filehtml.Replace("[cust_name]", HttpUtility.HtmlEncode(data.CustomerName));
                        filehtml = filehtml.Replace("[father_name]", HttpUtility.HtmlEncode(data.FatherName));
                        filehtml = filehtml.Replace("[cust_adrs]", HttpUtility.HtmlEncode(data.CustomerAddress1));
                        filehtml = filehtml.Replace("[cust_adrs_2]", HttpUtility.HtmlEncode(data.CustomerAddress2));
                        filehtml = filehtml.Replace("[cust_village]", HttpUtility.HtmlEncode(data.CustomerVillage));
                        filehtml = filehtml.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(data.CustomerTehsil));
                        filehtml = filehtml.Replace("[cust_district]", HttpUtility.HtmlEncode(data.CustomerDistrict));
                        filehtml = filehtml.Replace("[cust_phno]", HttpUtility.HtmlEncode(data.CustomerPhone));


                        //Job details
                        filehtml = filehtml.Replace("[jc_no]", HttpUtility.HtmlEncode(data.JobcardNo));
                        filehtml = filehtml.Replace("[jc_date]", HttpUtility.HtmlEncode(data.JobcardDate));
                        filehtml = filehtml.Replace("[inv_no]", HttpUtility.HtmlEncode(data.InvoiceNo));
                        filehtml = filehtml.Replace("[inv_date]", HttpUtility.HtmlEncode(data.InvoiceDate));
                        filehtml = filehtml.Replace("[chasis_no]", HttpUtility.HtmlEncode(data.ChasisNo));
                        filehtml = filehtml.Replace("[eng_no]", HttpUtility.HtmlEncode(data.EngineNo));
                        filehtml = filehtml.Replace("[model]", HttpUtility.HtmlEncode(data.Model));
                        filehtml = filehtml.Replace("[dlvry_date]", HttpUtility.HtmlEncode(data.DeliveryDate));
                        filehtml = filehtml.Replace("[reg_no]", HttpUtility.HtmlEncode(data.RegNo));
                        // HMR is converted to text before encoding because Replace needs a string.
                        filehtml = filehtml.Replace("[hmr]", HttpUtility.HtmlEncode(data.HMR.ToString()));
                        filehtml = filehtml.Replace("[job_type]", HttpUtility.HtmlEncode(data.JobType));
                        filehtml = filehtml.Replace("[svc_type]", HttpUtility.HtmlEncode(data.ServiceType));
                        filehtml = filehtml.Replace("[svc_subtype]", HttpUtility.HtmlEncode(data.ServiceSubType));
                        filehtml = filehtml.Replace("[ndd]", HttpUtility.HtmlEncode(data.NextDueDate));
                        filehtml = filehtml.Replace("[ndh]", HttpUtility.HtmlEncode(data.NextDueHours));
                        filehtml = filehtml.Replace("[remarks]", HttpUtility.HtmlEncode(data.Remarks));
                        filehtml = filehtml.Replace("[date]", HttpUtility.HtmlEncode(data.Date));
                        filehtml = filehtml.Replace("[time]", HttpUtility.HtmlEncode(data.Time));
                        filehtml = filehtml.Replace("[user]", HttpUtility.HtmlEncode(data.CreatedBy));
                        // Terms text is encoded first and line breaks become <br /> afterwards, so
                        // the inserted tags are not escaped. The pattern matches CRLF, a lone CR
                        // or a lone LF, so "A\r\nB\nC" becomes "A<br />B<br />C".
                        filehtml = filehtml.Replace("[tnc]", System.Text.RegularExpressions.Regex.Replace(HttpUtility.HtmlEncode(data.TNC ?? string.Empty), "\r\n?|\n", "<br />"));

                        filehtml = filehtml.Replace("[CustomerGstIn]", HttpUtility.HtmlEncode(data.CustomerGstIn));
                        // Part rows are built only when the list has entries; the row template
                        // file is read only in that case.
                        if (data.Parts != null && data.Parts.Any())
                        {
                            StringBuilder strHtml = new StringBuilder();
                            // The row template is read once and reused. string.Replace returns a
                            // new string, so file keeps its placeholders for every item.
                            string file = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoicePartHtmlPath));
                            foreach (var item in data.Parts)
                            {
                                // One filled copy of the row template is appended per part, in
                                // list order. Amounts go through FormatAmountWithoutComma and text
                                // fields through HtmlEncode.
                                strHtml.Append(file.Replace("[srl_no]", item.SrNo.ToString()).Replace("[part_no]", HttpUtility.HtmlEncode(item.PartNo))
                                    .Replace("[hsn_code]", HttpUtility.HtmlEncode(item.HSNCode)).Replace("[part_desc]", HttpUtility.HtmlEncode(item.PartDesc))
                                    .Replace("[qty]", item.Qty.ToString()).Replace("[sell_price]", Common.Common.FormatAmountWithoutComma(item.SellPrice))
                                    .Replace("[discount]", Common.Common.FormatAmountWithoutComma(item.Discount))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(item.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(item.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(item.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total)));
                            }
                            qpParts = strHtml.ToString();

                        }
                        //Slab PArt
                        if (data.lstLabPartTax != null && data.lstLabPartTax.Any())
                        {
                            StringBuilder labslab = new StringBuilder();
                            string file = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceJobCardInvoicePartTaxSlab));
                            foreach (var item in data.lstLabPartTax)
                            {
                                // In this template the [tax_SellPrice] placeholder receives the
                                // slab's TaxPercent, not a price.
                                labslab.Append(file
                                 .Replace("[tax_SellPrice]", Common.Common.FormatAmountWithoutComma(item.TaxPercent))
                                    .Replace("[tax_amt]", Common.Common.FormatAmountWithoutComma(item.TaxAmount)));
                                // Example: slabs with tax amounts 9 and 9 add 18 to grandTotal.
                                grandTotal = grandTotal + item.TaxAmount;
                            }
                            SlabParts_Labour = labslab.ToString();
                        }

                        // Filled even when there are no slab rows, in which case the placeholder
                        // becomes empty.
                        filehtml = filehtml.Replace("[PartTaxableAmt]", SlabParts_Labour);

                        // The part rows go in here, and [part_display] becomes "none" when no rows
                        // were built, so the template can hide the part section.
                        filehtml = filehtml.Replace("[parts]", qpParts);
                        filehtml = filehtml.Replace("[part_display]", string.IsNullOrWhiteSpace(qpParts) ? "none" : "block");
                        // The part totals are taken precomputed from data; they are not summed
                        // from the rows rendered above.
                        filehtml = filehtml.Replace("[tot_part_qty]", Common.Common.FormatAmountWithoutComma(data.Tot_Part_Qty));
                        filehtml = filehtml.Replace("[tot_part_sell_price]", Common.Common.FormatAmountWithoutComma(data.Tot_Part_SellPrice));
                        filehtml = filehtml.Replace("[tot_part_discount]", Common.Common.FormatAmountWithoutComma(data.Tot_Part_Discount));
                        filehtml = filehtml.Replace("[tot_part_taxable]", Common.Common.FormatAmountWithoutComma(data.Tot_Part_Taxable));
                        filehtml = filehtml.Replace("[tot_part_cgst]", Common.Common.FormatAmountWithoutComma(data.Tot_Part_CGST));
                        filehtml = filehtml.Replace("[tot_part_sgst]", Common.Common.FormatAmountWithoutComma(data.Tot_Part_SGST));
                        filehtml = filehtml.Replace("[tot_part_igst]", Common.Common.FormatAmountWithoutComma(data.Tot_Part_IGST));
                        filehtml = filehtml.Replace("[tot_part_total]", Common.Common.FormatAmountWithoutComma(data.Tot_Part_Total));
                        // Only the part discount total feeds grandTotal from the parts section;
                        // the part tax amounts enter through the slab and part-tax loops.
                        grandTotal -= data.Tot_Part_Discount;

                        // Labour rows follow the same pattern as parts: one row template read
                        // once, filled per item and appended.
                        if (data.Labours != null && data.Labours.Any())
                        {
                            StringBuilder strHtml = new StringBuilder();
                            string file = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceLabourHtmlPath));
                            foreach (var item in data.Labours)
                            {
                                strHtml.Append(file.Replace("[srl_no]", item.SrNo.ToString())
                                    .Replace("[lbr_desc]", HttpUtility.HtmlEncode(item.JobDesc)).Replace("[sac_code]", HttpUtility.HtmlEncode(item.SACCode))
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithoutComma(item.SellPrice))
                                    .Replace("[discount]", Common.Common.FormatAmountWithoutComma(item.Discount))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(item.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(item.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(item.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total)));
                            }
                            qpLabours = strHtml.ToString();
                        }
                        // Unlike parts, sublets and miscs, labour has no display flag, so its
                        // section is not hidden when empty.
                        filehtml = filehtml.Replace("[lbrs]", qpLabours);

                        filehtml = filehtml.Replace("[tot_lbr_sell_price]", Common.Common.FormatAmountWithoutComma(data.Tot_Labour_SellPrice));
                        filehtml = filehtml.Replace("[tot_lbr_discount]", Common.Common.FormatAmountWithoutComma(data.Tot_Labour_Discount));
                        filehtml = filehtml.Replace("[tot_lbr_taxable]", Common.Common.FormatAmountWithoutComma(data.Tot_Labour_Taxable));
                        filehtml = filehtml.Replace("[tot_lbr_cgst]", Common.Common.FormatAmountWithoutComma(data.Tot_Labour_CGST));
                        filehtml = filehtml.Replace("[tot_lbr_sgst]", Common.Common.FormatAmountWithoutComma(data.Tot_Labour_SGST));
                        filehtml = filehtml.Replace("[tot_lbr_igst]", Common.Common.FormatAmountWithoutComma(data.Tot_Labour_IGST));
                        filehtml = filehtml.Replace("[tot_lbr_total]", Common.Common.FormatAmountWithoutComma(data.Tot_Labour_Total));
                        // From the labour section the taxable total is added to grandTotal; labour
                        // tax enters later through the labour-tax loop.
                        grandTotal += data.Tot_Labour_Taxable;
                        /* Sublets*/
                        if (data.Sublets != null && data.Sublets.Any())
                        {
                            StringBuilder strHtml = new StringBuilder();
                            string file = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceSubletHtmlPath));
                            foreach (var item in data.Sublets)
                            {
                                strHtml.Append(file.Replace("[srl_no]", item.SrNo.ToString())
                                    .Replace("[sblt_desc]", HttpUtility.HtmlEncode(item.SubletDesc)).Replace("[bill_no]", HttpUtility.HtmlEncode(item.BillNo))
                                    .Replace("[bill_date]", HttpUtility.HtmlEncode(item.BillDate))
                                    .Replace("[charge]", Common.Common.FormatAmountWithoutComma(item.Charges))
                                    .Replace("[amt]", Common.Common.FormatAmountWithoutComma(item.Amount)));
                            }
                            qpSublets = strHtml.ToString();
                        }
                        filehtml = filehtml.Replace("[sublets]", qpSublets);
                        // Set to "none" when no sublet rows were built, so the template can hide
                        // the sublet section.
                        filehtml = filehtml.Replace("[sublet_display]", string.IsNullOrWhiteSpace(qpSublets) ? "none" : "block");
                        filehtml = filehtml.Replace("[sublet_amount]", Common.Common.FormatAmountWithoutComma(data.Sublet_Amount));
                        filehtml = filehtml.Replace("[sublet_charges]", Common.Common.FormatAmountWithoutComma(data.Sublet_Charges));
                        filehtml = filehtml.Replace("[sublet_total]", Common.Common.FormatAmountWithoutComma(data.Sublet_Total));
                        // The full sublet total is added to grandTotal.
                        grandTotal += data.Sublet_Total;
                        /* Miscs*/
                        if (data.Miscs != null && data.Miscs.Any())
                        {
                            StringBuilder strHtml = new StringBuilder();
                            string file = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceMiscHtmlPath));
                            foreach (var item in data.Miscs)
                            {
                                strHtml.Append(file.Replace("[srl_no]", item.SrNo.ToString())
                                    .Replace("[misc_desc]", HttpUtility.HtmlEncode(item.MiscDesc))
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithoutComma(item.Rate))
                                    .Replace("[discount]", Common.Common.FormatAmountWithoutComma(item.Discount))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(item.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(item.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(item.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total)));
                            }
                            qpMiscs = strHtml.ToString();
                        }
                        filehtml = filehtml.Replace("[miscs]", qpMiscs);
                        filehtml = filehtml.Replace("[misc_display]", string.IsNullOrWhiteSpace(qpMiscs) ? "none" : "block");
                        filehtml = filehtml.Replace("[tot_misc_sell_price]", Common.Common.FormatAmountWithoutComma(data.Tot_Misc_Rate));
                        filehtml = filehtml.Replace("[tot_misc_discount]", Common.Common.FormatAmountWithoutComma(data.Tot_Misc_Discount));
                        filehtml = filehtml.Replace("[tot_misc_taxable]", Common.Common.FormatAmountWithoutComma(data.Tot_Misc_Taxable));
                        filehtml = filehtml.Replace("[tot_misc_cgst]", Common.Common.FormatAmountWithoutComma(data.Tot_Misc_CGST));
                        filehtml = filehtml.Replace("[tot_misc_sgst]", Common.Common.FormatAmountWithoutComma(data.Tot_Misc_SGST));
                        filehtml = filehtml.Replace("[tot_misc_igst]", Common.Common.FormatAmountWithoutComma(data.Tot_Misc_IGST));
                        filehtml = filehtml.Replace("[tot_misc_total]", Common.Common.FormatAmountWithoutComma(data.Tot_Misc_Total));
                        // The full misc total is added to grandTotal.
                        grandTotal += data.Tot_Misc_Total;
                        /* HSN/SAC */
                        if (data.HsnSacs != null && data.HsnSacs.Any())
                        {
                            StringBuilder strHtml = new StringBuilder();
                            string file = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceHSNSACHtmlPath));
                            foreach (var item in data.HsnSacs)
                            {
                                strHtml.Append(file.Replace("[srl_no]", item.SrNo.ToString())
                                    .Replace("[hsn_sac]", HttpUtility.HtmlEncode(item.HsnSacCode))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(item.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(item.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(item.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(item.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(item.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(item.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total)));
                            }
                            qpHsnSacs = strHtml.ToString();
                        }
                        filehtml = filehtml.Replace("[hsnsacs]", qpHsnSacs);
                        filehtml = filehtml.Replace("[tot_hsnsac]", Common.Common.FormatAmountWithoutComma(data.Tot_HsnSac_Total));
                        //part tax
                        if (data.PartTaxes != null && data.PartTaxes.Any())
                        {
                            StringBuilder strHtml = new StringBuilder();
                            string file = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoicePartTaxHtmlPath));
                            foreach (var item in data.PartTaxes)
                            {
                                strHtml.Append(file
                                    .Replace("[tax_percent]", Common.Common.FormatAmountWithoutComma(item.TaxPercent))
                                    .Replace("[tax_amt]", Common.Common.FormatAmountWithoutComma(item.TaxAmount)));
                                grandTotal = grandTotal + item.TaxAmount;
                            }
                            qpPartTaxes = strHtml.ToString();
                        }
                        filehtml = filehtml.Replace("[part_taxes]", qpPartTaxes);

                        //lbr tax
                        if (data.LabourTaxes != null && data.LabourTaxes.Any())
                        {
                            StringBuilder strHtml = new StringBuilder();
                            string file = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceLabourTaxHtmlPath));
                            foreach (var item in data.LabourTaxes)
                            {
                                strHtml.Append(file
                                    .Replace("[tax_percent]", Common.Common.FormatAmountWithoutComma(item.TaxPercent))
                                    .Replace("[tax_amt]", Common.Common.FormatAmountWithoutComma(item.TaxAmount)));
                                grandTotal = grandTotal + item.TaxAmount;
                            }
                            qpLabourTaxes = strHtml.ToString();
                        }
                        filehtml = filehtml.Replace("[lbr_taxes]", qpLabourTaxes);

                        decimal rounded_val = 0, roundedOff = 0, round_off_value = 0;
                        // Math.Round on a decimal rounds midpoints to the nearest even whole
                        // number, so 1234.50 becomes 1234 and 1235.50 becomes 1236.
                        rounded_val = Math.Round(grandTotal);
                        // Example: 1234.40 rounds to 1234, leaving 0.40; 1234.60 rounds to 1235,
                        // leaving -0.40.
                        roundedOff = grandTotal - rounded_val;
                        if (roundedOff > 0.50m)
                        {
                            round_off_value = (roundedOff);
                        }
                        else
                        {
                            // Tracing the examples: 0.40 gives a round-off of -0.40 and -0.40
                            // gives 0.40, so in each case the printed round-off equals the rounded
                            // total minus the unrounded total.
                            round_off_value = -roundedOff;
                        }
                        // The printed grand total, the amount in words and the gate-pass amount
                        // all use the rounded value, so the three agree.
                        filehtml = filehtml.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(rounded_val));
                        filehtml = filehtml.Replace("[round_off]", Common.Common.FormatAmountWithoutComma(round_off_value));
                        filehtml = filehtml.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(rounded_val));

                        // The gate-pass placeholders come from data's GetPass fields, apart from
                        // the amount, which reuses the rounded invoice total.
                        filehtml = filehtml.Replace("[GetPass_GpNumber]", HttpUtility.HtmlEncode(data.GetPass_GpNumber));
                        filehtml = filehtml.Replace("[GetPass_GatePassDate]", HttpUtility.HtmlEncode(data.GetPass_GatePassDate));
                        filehtml = filehtml.Replace("[GetPass_JobCardNo]", HttpUtility.HtmlEncode(data.GetPass_JobCardNo));
                        filehtml = filehtml.Replace("[GetPass_CustomeName]", HttpUtility.HtmlEncode(data.GetPass_CustomeName));
                        filehtml = filehtml.Replace("[GetPass_Model]", HttpUtility.HtmlEncode(data.GetPass_Model.ToString()));
                        filehtml = filehtml.Replace("[GetPass_BillNo]", HttpUtility.HtmlEncode(data.GetPass_BillNo));
                        filehtml = filehtml.Replace("[GetPass_Mechanic]", HttpUtility.HtmlEncode(data.GetPass_Mechanic));
                        filehtml = filehtml.Replace("[GetPass_RegNo]", HttpUtility.HtmlEncode(data.GetPass_RegNo));
                        filehtml = filehtml.Replace("[GetPass_BillDate]", HttpUtility.HtmlEncode(data.GetPass_BillDate));
                        filehtml = filehtml.Replace("[GetPass_Amount]", Common.Common.FormatAmountWithoutComma(rounded_val));

                        // The company and dealer ids are substituted, in that order, into the
                        // configured save and get path templates, so each dealer's PDFs are kept
                        // apart.
                        string savePath = string.Format(Common.Common.JobcardInvoiceSavePath, req.CompanyId, req.DealerId);
                        string getPath = string.Format(Common.Common.JobcardInvoiceGetPath, req.CompanyId, req.DealerId);
                        // The name is the cleaned customer name, the cleaned invoice number and
                        // the current tick count joined by underscores. The tick count makes each
                        // regeneration produce a new file name, and this value is what is returned
                        // to the caller through pdf_name.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(data.CustomerName), Common.Common.AlphaNumericOnly(data.InvoiceNo), DateTime.Now.Ticks.ToString());
                        // A null or empty return is treated as a failed render.
                        url = FileUploadHelper.SaveHTMLtoPDF(filehtml, savePath, pdf_name, getPath);
                        if (!string.IsNullOrEmpty(url))
                        {
                            // The new file name is recorded so that a later request can take the
                            // res == 0 path and reuse this file. If recording fails, url is still
                            // returned while msg also carries an error response.
                            res = this._ServiceManagementService.UpdateInvoicePDF(req, pdf_name);
                            if (res < 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (res == 0)
                    {
                        // Reuse path: no rendering happens, and the URL is built from the same
                        // get-path template and the pdf_name the service returned.
                        url = string.Format(Common.Common.JobcardInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (res == -99)
                    {
                        // -99 maps to a generic error, while -1 and -2 below map to fail responses
                        // for an invalid user and an invalid invoice.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (res == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (res == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Invoice");
                    }
                    else
                    {
                        // Reached for any other code, including a positive code with null data.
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
                // Any exception is logged and url is returned as it stands, which is empty unless
                // it was already set. msg is set to an error response.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInvoicePDFUrl", ex);
            }
            return url;
        }
    }
}
