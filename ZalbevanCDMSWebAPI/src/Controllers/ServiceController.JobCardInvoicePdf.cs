/*
 * Builds a job card invoice as HTML and turns it into a PDF, returning the PDF's URL.
 * GetInvoiceDetails runs first and sets a result code. A positive code with data renders a new
 * PDF, zero reuses a stored file name, and each negative code maps to its own failure message.
 * Rendering reads a main template and one row template per section, replaces each bracketed
 * placeholder, adds up a running total, rounds it, and hands the markup to
 * FileUploadHelper.SaveHTMLtoPDF. The stored file name is then saved back through
 * UpdateInvoicePDF. Results go back through the returned URL and the ref parameters msg, email and
 * pdf_name.
 */
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using Zalbevan.CDMS.Service.Service;
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Unity;
using System.Web.Http.Description;
using ClosedXML.Excel;
using System.IO;
using System.Web.Hosting;
using System.Text;
using QRCoder;
using System.Drawing.Imaging;
using static QRCoder.PayloadGenerator;
using System.Web.Http.Cors;
using Zalbevan.CDMS.BusinessModel.Admin;
using System.Text.RegularExpressions;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region Invoice Print
        /// <summary>
        /// Returns the invoice PDF URL, or an empty string when none is produced. msg is set only
        /// on failure, so an empty msg with a non-empty URL means success. email and pdf_name are
        /// filled by GetInvoiceDetails, and pdf_name is overwritten when a new PDF is written. A
        /// failed UpdateInvoicePDF, or an exception after the PDF is saved, leaves both a URL and
        /// an error message for the caller.
        /// </summary>
        private string GetInvoicePDFUrl(M_JobcardInvoicePDF_Request req, ref string msg, ref string email, ref string pdf_name)
        {
            // Stays empty on every path except a successful save or the chk == 0 reuse branch.
            string url = string.Empty;
            // Any exception from the service calls, file reads or string work ends in the catch
            // block at the bottom, with the generic error message.
            try
            {
                // All five ids must be positive, for example UserId 5, CompanyId 1, DealerId 12,
                // BranchId 3 and InvoiceId 40. A zero or negative id, or a null request, skips the
                // lookup and returns InvalidInput with an empty URL.
                if (req != null
                    && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.InvoiceId > 0)
                {

                    // Running sum that becomes the grand total. It gains the labour/part slab tax
                    // amounts, loses the part discount total, then gains labour taxable, sublet
                    // total, misc total, part tax amounts and labour tax amounts, in that order.
                    decimal totTax = 0;
                    // Starts at -2, the value the chain below reports as "Invalid Invoice", unless
                    // GetInvoiceDetails assigns another code through the ref.
                    int chk = -2;
                    // Fills chk, pdf_name and email by reference along with returning the invoice
                    // data, so all three are read after this call.
                    var res = _ServiceManagementService.GetInvoiceDetails(req, ref chk, ref pdf_name, ref email);
                    // A positive code with null data falls through the else-if chain to the final
                    // "Some issue occured" branch.
                    if (chk > 0 && res != null)
                    {
                        // Main template; every "[name]" token in it is swapped for a value below
                        // with string.Replace, which replaces every occurrence of the token.
                        string TableStart = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceHtmlPath));

                        // Section fragments below stay empty when their list is null or empty, so
                        // their placeholders are replaced with nothing.
                        string part = string.Empty;
                        string labour = string.Empty;
                        string sublet = string.Empty;
                        string misc = string.Empty;
                        string hsnsac = string.Empty;
                        string parttaxes = string.Empty;
                        string labourtaxes = string.Empty;
                        string labPart_Taxable = string.Empty;
                        // File name of this dealer's logo, used to build an absolute image URL
                        // below.
                        string logoFileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        // This invoice uses its own value, which stays empty when this dealer has no
                        // logo file name.
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(logoFileName))
                        {
                            // With a logo file "logo.png", this yields the BaseUrl app setting
                            // followed by "/Content/DealerLogo/logo.png".
                            dealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + logoFileName;
                        }
                        // Must run before AppConfiguration.LogoSrc and
                        // AppConfiguration.CompanyName are read on the next lines.
                        ConfigurationLoader.LoadAppConfiguration();

                        TableStart = TableStart.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        TableStart = TableStart.Replace("[Dealerlogo]", dealerLogoSrc);
                        TableStart = TableStart.Replace("[brand_name]", AppConfiguration.CompanyName);
                        // Text values from the invoice data are passed through
                        // HttpUtility.HtmlEncode, so characters such as < and & show as text in
                        // the rendered invoice.
                        TableStart = TableStart.Replace("[dlr_name]", HttpUtility.HtmlEncode(res.DealerName));

                        TableStart = TableStart.Replace("[dlr_loc]", HttpUtility.HtmlEncode(res.DealerLocation));
                        TableStart = TableStart.Replace("[branch_loc]", HttpUtility.HtmlEncode(res.BranchLocation));
                        TableStart = TableStart.Replace("[dlr_desc]", HttpUtility.HtmlEncode(res.DealerDescription));
                        TableStart = TableStart.Replace("[dlr_gst]", HttpUtility.HtmlEncode(res.DealerGST.ToUpper()));
                        TableStart = TableStart.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(res.DealerAddress));
                        TableStart = TableStart.Replace("[dlr_pin]", HttpUtility.HtmlEncode(res.DealerPincode));
                        TableStart = TableStart.Replace("[dlr_phno]", HttpUtility.HtmlEncode(res.DealerPhoneNo));
                        TableStart = TableStart.Replace("[inv_type]", HttpUtility.HtmlEncode(res.InvoiceType));
                        TableStart = TableStart.Replace("[cust_name]", HttpUtility.HtmlEncode(res.CustomerName));
                        TableStart = TableStart.Replace("[father_name]", HttpUtility.HtmlEncode(res.FatherName));
                        TableStart = TableStart.Replace("[cust_adrs]", HttpUtility.HtmlEncode(res.CustomerAddress1));
                        TableStart = TableStart.Replace("[cust_adrs_2]", HttpUtility.HtmlEncode(res.CustomerAddress2));
                        TableStart = TableStart.Replace("[cust_village]", HttpUtility.HtmlEncode(res.CustomerVillage));
                        TableStart = TableStart.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(res.CustomerTehsil));
                        TableStart = TableStart.Replace("[cust_district]", HttpUtility.HtmlEncode(res.CustomerDistrict));
                        TableStart = TableStart.Replace("[cust_phno]", HttpUtility.HtmlEncode(res.CustomerPhone));
                        TableStart = TableStart.Replace("[jc_no]", HttpUtility.HtmlEncode(res.JobcardNo));
                        TableStart = TableStart.Replace("[jc_date]", HttpUtility.HtmlEncode(res.JobcardDate));
                        TableStart = TableStart.Replace("[inv_no]", HttpUtility.HtmlEncode(res.InvoiceNo));
                        TableStart = TableStart.Replace("[inv_date]", HttpUtility.HtmlEncode(res.InvoiceDate));
                        TableStart = TableStart.Replace("[chasis_no]", HttpUtility.HtmlEncode(res.ChasisNo));
                        TableStart = TableStart.Replace("[eng_no]", HttpUtility.HtmlEncode(res.EngineNo));
                        TableStart = TableStart.Replace("[model]", HttpUtility.HtmlEncode(res.Model));
                        TableStart = TableStart.Replace("[dlvry_date]", HttpUtility.HtmlEncode(res.DeliveryDate));
                        TableStart = TableStart.Replace("[reg_no]", HttpUtility.HtmlEncode(res.RegNo));
                        // HMR is inserted through ToString without encoding.
                        TableStart = TableStart.Replace("[hmr]", res.HMR.ToString());
                        TableStart = TableStart.Replace("[job_type]", HttpUtility.HtmlEncode(res.JobType));
                        TableStart = TableStart.Replace("[svc_type]", HttpUtility.HtmlEncode(res.ServiceType));
                        TableStart = TableStart.Replace("[svc_subtype]", HttpUtility.HtmlEncode(res.ServiceSubType));
                        TableStart = TableStart.Replace("[ndd]", HttpUtility.HtmlEncode(res.NextDueDate));
                        TableStart = TableStart.Replace("[ndh]", HttpUtility.HtmlEncode(res.NextDueHours));
                        TableStart = TableStart.Replace("[remarks]", HttpUtility.HtmlEncode(res.Remarks));
                        TableStart = TableStart.Replace("[date]", HttpUtility.HtmlEncode(res.Date));
                        TableStart = TableStart.Replace("[time]", HttpUtility.HtmlEncode(res.Time));
                        TableStart = TableStart.Replace("[user]", HttpUtility.HtmlEncode(res.CreatedBy));
                        // The pattern matches CRLF, a lone CR or a lone LF, so each line break in
                        // the terms text becomes exactly one <br /> tag.
                        TableStart = TableStart.Replace("[tnc]", Regex.Replace(res.TNC, @"\r\n?|\n", "<br />"));
                        TableStart = TableStart.Replace("[CustomerGstIn]", HttpUtility.HtmlEncode(res.CustomerGstIn));
                        // Case-sensitive exact match; only the job type "General Checkups" gets
                        // the "Bill of Supply" heading, and every other type gets "Tax Invoice".
                        if (res.JobType == "General Checkups")
                        {
                            TableStart = TableStart.Replace("[TaxInvoice]", "Bill of Supply");

                        }
                        else
                        {
                            TableStart = TableStart.Replace("[TaxInvoice]", "Tax Invoice");
                        }
                        // Only the first complaint's description fills this placeholder. With no
                        // complaints, FirstOrDefault yields null.
                        TableStart = TableStart.Replace("[tot_complaint_desc]", HttpUtility.HtmlEncode(res.Job_Card_Compl.Select(x => x.compl_description).FirstOrDefault()));
                        // i numbers the complaint rows from 1, e.g. three complaints give rows 1,
                        // 2 and 3.
                        int i = 1; string Table = "";
                        foreach (var item in res.Job_Card_Compl)
                        {
                            // Each complaint becomes one centred table row holding its number and
                            // its HTML-encoded description, left-aligned.
                            Table = Table + "<tr style=\"text-align:center;\">"
                                + string.Format("<td style=\"border-bottom: 1px solid #666; padding:6px;\">{0}</td>", i)
                                + "<td style=\"border-bottom: 1px solid #666; padding:6px; text-align:left;\">" + HttpUtility.HtmlEncode(item.compl_description) + "</td></tr>";
                            i++;
                        }
                        // This token differs from "[tot_complaint_desc]" by its "_1]" ending, so
                        // the earlier replacement does not touch it.
                        TableStart = TableStart.Replace("[tot_complaint_desc_1]", Table);

                        // The part section is built only when parts exist. Otherwise part stays
                        // empty and "[part_display]" becomes "none" below.
                        if (res.Parts != null && res.Parts.Any())
                        {
                            StringBuilder partBuilder = new StringBuilder();
                            // The row template is read once per section. Replace returns a new
                            // string, so partHtml stays unchanged and is reused for every record.
                            string partHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoicePartHtmlPath));
                            foreach (var record in res.Parts)
                            {
                                // Row-level tokens such as "[srl_no]" and "[total]" are filled
                                // inside the fragment before it is inserted. This keeps them
                                // separate from the same tokens in the other section templates.
                                partBuilder.Append(partHtml.Replace("[srl_no]", record.SrNo.ToString())
                                    .Replace("[part_no]", HttpUtility.HtmlEncode(record.PartNo))
                                    .Replace("[hsn_code]", HttpUtility.HtmlEncode(record.HSNCode))
                                    .Replace("[part_desc]", HttpUtility.HtmlEncode(record.PartDesc))
                                    .Replace("[qty]", record.Qty.ToString())
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithoutComma(record.SellPrice))
                                    .Replace("[discount]", Common.Common.FormatAmountWithoutComma(record.Discount))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(record.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(record.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(record.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(record.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(record.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(record.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(record.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(record.Total)));
                            }
                            part = partBuilder.ToString();
                        }

                        // Tax slab rows for parts and labour. Each slab's amount also feeds the
                        // running total.
                        if (res.lstLabPartTax != null && res.lstLabPartTax.Any())
                        {
                            StringBuilder tax_labBuilder = new StringBuilder();
                            string tax_lab = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceJobCardInvoicePartTaxSlab));

                            foreach (var item in res.lstLabPartTax)
                            {
                                // The "[tax_SellPrice]" token is filled with the slab's tax
                                // percent.
                                tax_labBuilder.Append(tax_lab.Replace("[tax_SellPrice]", Common.Common.FormatAmountWithoutComma(item.TaxPercent))
                                     .Replace("[tax_amt]", Common.Common.FormatAmountWithoutComma(item.TaxAmount)));

                                // For example, slabs of 500.00 and 300.00 bring totTax to 800.00.
                                totTax = totTax + item.TaxAmount;
                            }
                            labPart_Taxable = tax_labBuilder.ToString();
                        }
                        // Replaced even when labPart_Taxable is empty, which removes the token
                        // from the output.
                        TableStart = TableStart.Replace("[PartTaxableAmt]", labPart_Taxable);
                        TableStart = TableStart.Replace("[parts]", part);
                        // A CSS display value: "none" hides the part block when no part rows were
                        // built, "block" shows it.
                        TableStart = TableStart.Replace("[part_display]", string.IsNullOrWhiteSpace(part) ? "none" : "block");
                        // The quantity total goes through the same amount formatter as the money
                        // totals.
                        TableStart = TableStart.Replace("[tot_part_qty]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_Qty));
                        TableStart = TableStart.Replace("[tot_part_sell_price]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_SellPrice));
                        TableStart = TableStart.Replace("[tot_part_discount]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_Discount));
                        TableStart = TableStart.Replace("[tot_part_taxable]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_Taxable));
                        TableStart = TableStart.Replace("[tot_part_cgst]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_CGST));
                        TableStart = TableStart.Replace("[tot_part_sgst]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_SGST));
                        TableStart = TableStart.Replace("[tot_part_igst]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_IGST));
                        TableStart = TableStart.Replace("[tot_part_total]", Common.Common.FormatAmountWithoutComma(res.Tot_Part_Total));
                        // Continuing the example, a part discount total of 50.00 brings 800.00
                        // down to 750.00.
                        totTax = totTax - res.Tot_Part_Discount;
                        // Labour rows use their own template but share token names with the part
                        // rows, such as "[sell_price]" and "[cgst_amt]".
                        if (res.Labours != null && res.Labours.Any())
                        {
                            StringBuilder labourBuilder = new StringBuilder();
                            string labourHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceLabourHtmlPath));
                            foreach (var record in res.Labours)
                            {
                                labourBuilder.Append(labourHtml.Replace("[srl_no]", record.SrNo.ToString())
                                    .Replace("[lbr_desc]", HttpUtility.HtmlEncode(record.JobDesc))
                                    .Replace("[sac_code]", HttpUtility.HtmlEncode(record.SACCode))
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithoutComma(record.SellPrice))
                                    .Replace("[discount]", Common.Common.FormatAmountWithoutComma(record.Discount))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(record.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(record.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(record.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(record.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(record.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(record.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(record.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(record.Total)));
                            }
                            labour = labourBuilder.ToString();
                        }
                        // Unlike parts, sublets and misc, the labour section has no display toggle
                        // placeholder.
                        TableStart = TableStart.Replace("[lbrs]", labour);
                        TableStart = TableStart.Replace("[tot_lbr_sell_price]", Common.Common.FormatAmountWithoutComma(res.Tot_Labour_SellPrice));
                        TableStart = TableStart.Replace("[tot_lbr_discount]", Common.Common.FormatAmountWithoutComma(res.Tot_Labour_Discount));
                        TableStart = TableStart.Replace("[tot_lbr_taxable]", Common.Common.FormatAmountWithoutComma(res.Tot_Labour_Taxable));
                        TableStart = TableStart.Replace("[tot_lbr_cgst]", Common.Common.FormatAmountWithoutComma(res.Tot_Labour_CGST));
                        TableStart = TableStart.Replace("[tot_lbr_sgst]", Common.Common.FormatAmountWithoutComma(res.Tot_Labour_SGST));
                        TableStart = TableStart.Replace("[tot_lbr_igst]", Common.Common.FormatAmountWithoutComma(res.Tot_Labour_IGST));
                        TableStart = TableStart.Replace("[tot_lbr_total]", Common.Common.FormatAmountWithoutComma(res.Tot_Labour_Total));
                        // Labour's taxable total is added, not its grand total. For example,
                        // 200.00 takes the running sum from 750.00 to 950.00.
                        totTax = totTax + res.Tot_Labour_Taxable;

                        // Sublet rows carry bill number, bill date, charge and amount instead of
                        // tax columns.
                        if (res.Sublets != null && res.Sublets.Any())
                        {
                            StringBuilder subletBuilder = new StringBuilder();
                            string subletHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceSubletHtmlPath));
                            foreach (var record in res.Sublets)
                            {
                                subletBuilder.Append(subletHtml.Replace("[srl_no]", record.SrNo.ToString())
                                    .Replace("[sblt_desc]", HttpUtility.HtmlEncode(record.SubletDesc))
                                    .Replace("[bill_no]", HttpUtility.HtmlEncode(record.BillNo))
                                    .Replace("[bill_date]", HttpUtility.HtmlEncode(record.BillDate))
                                    .Replace("[charge]", Common.Common.FormatAmountWithoutComma(record.Charges))
                                    .Replace("[amt]", Common.Common.FormatAmountWithoutComma(record.Amount)));
                            }
                            sublet = subletBuilder.ToString();
                        }
                        TableStart = TableStart.Replace("[sublets]", sublet);
                        // Hides the sublet block when no sublet rows were built, as with parts.
                        TableStart = TableStart.Replace("[sublet_display]", string.IsNullOrWhiteSpace(sublet) ? "none" : "block");
                        TableStart = TableStart.Replace("[sublet_amount]", Common.Common.FormatAmountWithoutComma(res.Sublet_Amount));
                        TableStart = TableStart.Replace("[sublet_charges]", Common.Common.FormatAmountWithoutComma(res.Sublet_Charges));
                        TableStart = TableStart.Replace("[sublet_total]", Common.Common.FormatAmountWithoutComma(res.Sublet_Total));
                        // The full sublet total is added, e.g. 100.00 takes 950.00 to 1050.00.
                        totTax = totTax + res.Sublet_Total;

                        // Misc rows fill "[sell_price]" from each record's Rate.
                        if (res.Miscs != null && res.Miscs.Any())
                        {
                            StringBuilder miscBuilder = new StringBuilder();
                            string miscHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceMiscHtmlPath));
                            foreach (var record in res.Miscs)
                            {
                                miscBuilder.Append(miscHtml.Replace("[srl_no]", record.SrNo.ToString())
                                    .Replace("[misc_desc]", HttpUtility.HtmlEncode(record.MiscDesc))
                                    .Replace("[sell_price]", Common.Common.FormatAmountWithoutComma(record.Rate))
                                    .Replace("[discount]", Common.Common.FormatAmountWithoutComma(record.Discount))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(record.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(record.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(record.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(record.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(record.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(record.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(record.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(record.Total)));
                            }
                            misc = miscBuilder.ToString();
                        }
                        TableStart = TableStart.Replace("[miscs]", misc);
                        TableStart = TableStart.Replace("[misc_display]", string.IsNullOrWhiteSpace(misc) ? "none" : "block");
                        TableStart = TableStart.Replace("[tot_misc_sell_price]", Common.Common.FormatAmountWithoutComma(res.Tot_Misc_Rate));
                        TableStart = TableStart.Replace("[tot_misc_discount]", Common.Common.FormatAmountWithoutComma(res.Tot_Misc_Discount));
                        TableStart = TableStart.Replace("[tot_misc_taxable]", Common.Common.FormatAmountWithoutComma(res.Tot_Misc_Taxable));
                        TableStart = TableStart.Replace("[tot_misc_cgst]", Common.Common.FormatAmountWithoutComma(res.Tot_Misc_CGST));
                        TableStart = TableStart.Replace("[tot_misc_sgst]", Common.Common.FormatAmountWithoutComma(res.Tot_Misc_SGST));
                        TableStart = TableStart.Replace("[tot_misc_igst]", Common.Common.FormatAmountWithoutComma(res.Tot_Misc_IGST));
                        TableStart = TableStart.Replace("[tot_misc_total]", Common.Common.FormatAmountWithoutComma(res.Tot_Misc_Total));
                        // The whole misc total, tax included, joins the running sum.
                        totTax = totTax + res.Tot_Misc_Total;

                        // Summary rows by HSN/SAC code. They are display only and do not change
                        // totTax.
                        if (res.HsnSacs != null && res.HsnSacs.Any())
                        {
                            StringBuilder hsnsacBuilder = new StringBuilder();
                            string hsnsacHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceHSNSACHtmlPath));
                            foreach (var record in res.HsnSacs)
                            {
                                hsnsacBuilder.Append(hsnsacHtml.Replace("[srl_no]", record.SrNo.ToString())
                                    .Replace("[hsn_sac]", HttpUtility.HtmlEncode(record.HsnSacCode))
                                    .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(record.Taxable))
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(record.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(record.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(record.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(record.SGSTAmount))
                                    .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(record.IGSTRate))
                                    .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(record.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(record.Total)));
                            }
                            hsnsac = hsnsacBuilder.ToString();
                        }
                        TableStart = TableStart.Replace("[hsnsacs]", hsnsac);
                        TableStart = TableStart.Replace("[tot_hsnsac]", Common.Common.FormatAmountWithoutComma(res.Tot_HsnSac_Total));

                        // Part tax rows per rate. Each amount is added to the running sum, e.g.
                        // 45.20 takes 1050.00 to 1095.20.
                        if (res.PartTaxes != null && res.PartTaxes.Any())
                        {
                            StringBuilder partTaxBuilder = new StringBuilder();
                            string partTaxHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoicePartTaxHtmlPath));

                            foreach (var item in res.PartTaxes)
                            {
                                partTaxBuilder.Append(partTaxHtml.Replace("[tax_percent]", Common.Common.FormatAmountWithoutComma(item.TaxPercent))
                                    .Replace("[tax_amt]", Common.Common.FormatAmountWithoutComma(item.TaxAmount)));

                                totTax = totTax + item.TaxAmount;
                            }
                            parttaxes = partTaxBuilder.ToString();
                        }
                        TableStart = TableStart.Replace("[part_taxes]", parttaxes);

                        // Labour tax rows per rate, added the same way, e.g. 18.00 takes 1095.20
                        // to 1113.20.
                        if (res.LabourTaxes != null && res.LabourTaxes.Any())
                        {
                            StringBuilder labourTaxBuilder = new StringBuilder();
                            string labourTaxHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.JobcardInvoiceLabourTaxHtmlPath));

                            foreach (var item in res.LabourTaxes)
                            {
                                labourTaxBuilder.Append(labourTaxHtml.Replace("[tax_percent]", Common.Common.FormatAmountWithoutComma(item.TaxPercent))
                                    .Replace("[tax_amt]", Common.Common.FormatAmountWithoutComma(item.TaxAmount)));

                                totTax = totTax + item.TaxAmount;
                            }
                            labourtaxes = labourTaxBuilder.ToString();
                        }
                        TableStart = TableStart.Replace("[lbr_taxes]", labourtaxes);
                        // Math.Round on a decimal with no mode uses banker's rounding: 1113.20
                        // gives 1113, 1234.50 gives 1234, and 1235.50 gives 1236.
                        decimal roundedGrandTotal = Math.Round(totTax);
                        // The gap between the raw sum and its rounded value, e.g. 1113.20 - 1113 =
                        // 0.20, or 1234.60 - 1235 = -0.40.
                        decimal decimalPortion = totTax - roundedGrandTotal;
                        decimal roundOff;
                        // With the traced values the else branch runs, so roundOff is the amount
                        // added to reach the rounded total. 1113.20 gives -0.20, and 1234.60 gives
                        // +0.40.
                        if (decimalPortion > 0.50m)
                        {
                            roundOff = decimalPortion;
                        }
                        else
                        {
                            roundOff = -decimalPortion;
                        }
                        // The rounded figure is printed as the grand total, and the same value
                        // feeds the amount in words and the gate pass amount below.
                        TableStart = TableStart.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(roundedGrandTotal));
                        TableStart = TableStart.Replace("[round_off]", Common.Common.FormatAmountWithoutComma(roundOff));
                        // Converts the rounded total to words, so the words and the printed figure
                        // agree.
                        TableStart = TableStart.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(roundedGrandTotal));
                        // Gate pass fields from the same invoice data fill a gate pass part of the
                        // template.
                        TableStart = TableStart.Replace("[GetPass_GpNumber]", HttpUtility.HtmlEncode(res.GetPass_GpNumber));
                        TableStart = TableStart.Replace("[GetPass_GatePassDate]", HttpUtility.HtmlEncode(res.GetPass_GatePassDate));
                        TableStart = TableStart.Replace("[GetPass_JobCardNo]", HttpUtility.HtmlEncode(res.GetPass_JobCardNo));
                        TableStart = TableStart.Replace("[GetPass_CustomeName]", HttpUtility.HtmlEncode(res.GetPass_CustomeName));
                        TableStart = TableStart.Replace("[GetPass_Model]", HttpUtility.HtmlEncode(res.GetPass_Model.ToString()));
                        TableStart = TableStart.Replace("[GetPass_BillNo]", HttpUtility.HtmlEncode(res.GetPass_BillNo));
                        TableStart = TableStart.Replace("[GetPass_Mechanic]", HttpUtility.HtmlEncode(res.GetPass_Mechanic));
                        TableStart = TableStart.Replace("[GetPass_RegNo]", HttpUtility.HtmlEncode(res.GetPass_RegNo));
                        TableStart = TableStart.Replace("[GetPass_BillDate]", HttpUtility.HtmlEncode(res.GetPass_BillDate));
                        // Shows the rounded grand total rather than any stored gate pass amount.
                        TableStart = TableStart.Replace("[GetPass_Amount]", Common.Common.FormatAmountWithoutComma(roundedGrandTotal));

                        // CompanyId and DealerId are the two format arguments for both the save
                        // location and the public URL prefix.
                        string savepath = string.Format(Common.Common.JobcardInvoiceSavePath, req.CompanyId, req.DealerId);
                        string getpath = string.Format(Common.Common.JobcardInvoiceGetPath, req.CompanyId, req.DealerId);

                        // The DateTime.Now tick count makes the file name differ each time the
                        // same invoice is rendered.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(res.CustomerName), Common.Common.AlphaNumericOnly(res.InvoiceNo), DateTime.Now.Ticks.ToString());
                        // Writes the PDF and returns its URL. An empty result is treated as a
                        // failed render.
                        url = FileUploadHelper.SaveHTMLtoPDF(TableStart, savepath, pdf_name, getpath);

                        if (!string.IsNullOrEmpty(url))
                        {
                            // chk is reused here for the update result. A negative result sets an
                            // error message, but the already-built URL is still returned.
                            chk = _ServiceManagementService.UpdateInvoicePDF(req, pdf_name);
                            if (chk < 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (chk == 0)
                    {
                        // No new file is rendered. The URL is the public prefix plus the file name
                        // GetInvoiceDetails wrote into pdf_name.
                        url = string.Format(Common.Common.JobcardInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (chk == -99)
                    {
                        // -99 is reported as an error (ResponseCode.Error), while -1, -2 and other
                        // codes are reported as failures (ResponseCode.Fail).
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (chk == -1)
                    {
                        // user not found 
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (chk == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Invoice");
                    }
                    else
                    {
                        // Also reached when chk is positive but the invoice data came back null.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {

                    // Reached for a null request or any id that is zero or negative.
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // The message is generic; the exception itself goes only to the log.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInvoicePDFUrl", ex);
            }
            // May be non-empty even when msg holds an error, if the PDF was saved before the
            // failure.
            return url;
        }
        #endregion
    }
}
