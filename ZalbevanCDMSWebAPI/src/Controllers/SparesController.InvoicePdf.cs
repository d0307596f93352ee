/*
 * Turns one stored spare-parts invoice into a PDF and can email that PDF. GetInvoicePDFUrl asks
 * the spares service for the invoice and picks one of three template families by invoice category.
 * It fills the HTML templates, builds the line, HSN/SAC and tax sections, renders the PDF, records
 * its file name and returns its URL. Failures come back through the ref msg string, not as
 * exceptions. SendSpareInvoiceEmail calls GetInvoicePDFUrl and then uses the ref outputs (email,
 * pdf name, category) to find the PDF on disk and mail it on a background thread.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Spares;
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SparesController : ApiController
    {
        /// <summary>
        /// Returns the public URL of the invoice PDF, or an empty string; callers must treat a
        /// non-empty msg as failure. pdf_name, email, inv_ctg and tax_type are filled by the
        /// service call and then read by the caller. pdf_name is overwritten with a fresh name when
        /// a new PDF is generated, and inv_ctg is overwritten from the loaded invoice.
        /// </summary>
        private string GetInvoicePDFUrl(M_InvoicePDF_Request req, ref string msg, ref string email, ref string pdf_name, ref string inv_ctg, ref string tax_type)
        {
            var url = string.Empty;
            try
            {
                // Every id must be positive. A null request or any zero or negative id skips the
                // service entirely, sets the InvalidInput message and leaves url empty.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.InvoiceId > 0)
                {
                    // Seeded with -2, the code that maps to "Invalid Invoice" below, in case the
                    // service does not assign it. Codes used after the call: above 0 with an
                    // invoice means build a new PDF; 0 means reuse the existing PDF named in
                    // pdf_name; -99, -1 and -2 map to specific failure messages; anything else
                    // maps to a generic one.
                    var result = -2;
                    var invoice = _SparesService.GetInvoiceDetails(req, ref result, ref pdf_name, ref email, ref inv_ctg, ref tax_type);
                    if (result > 0 && invoice != null)
                    {
                        // Category routing used throughout: "SD" picks the dealer templates and
                        // paths, "STD" and "STB" pick the dealer-transfer ones, and every other
                        // value, including null, picks the standard customer ones. The same
                        // three-way test repeats for each template, save path and file name, so a
                        // new category must be added at every site.
                        inv_ctg = invoice.InvoiceCategory;
                        var invoice_tmpl = string.Empty;
                        if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                        {
                            // Templates are read from disk on every call through MapPath, relative
                            // to the web application root. A missing file throws, and the catch at
                            // the end turns that into the generic error message.
                            invoice_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareInvoiceHtmlPath));
                        }
                        else
                        {
                            if (inv_ctg == "SD")
                            {
                                invoice_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareInvoiceDealerHtmlPath));
                            }
                            else
                            {
                                invoice_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareDealerTransferInvoiceHtmlPath));
                            }
                        }
                        var lines = string.Empty;
                        var hsnsacs = string.Empty;
                        var taxes = string.Empty;

                        // string.Replace swaps every occurrence of a bracketed token. Free-text
                        // fields are HTML-encoded so invoice data cannot add markup; the logo path
                        // and fixed literals are inserted as they are.
                        invoice_tmpl = invoice_tmpl.Replace("[logo]", Common.Common.LogoPath);
                        invoice_tmpl = invoice_tmpl.Replace("[dlr_name]", HttpUtility.HtmlEncode(invoice.DealerName));
                        invoice_tmpl = invoice_tmpl.Replace("[dlr_loc]", HttpUtility.HtmlEncode(invoice.DealerLocation));
                        invoice_tmpl = invoice_tmpl.Replace("[branch_loc]", HttpUtility.HtmlEncode(invoice.BranchLocation));
                        invoice_tmpl = invoice_tmpl.Replace("[dlr_desc]", HttpUtility.HtmlEncode(invoice.DealerDescription));
                        // ToUpper runs before encoding, so a null DealerGST throws here and ends
                        // in the catch's generic error.
                        invoice_tmpl = invoice_tmpl.Replace("[dlr_gst]", HttpUtility.HtmlEncode(invoice.DealerGST.ToUpper()));
                        invoice_tmpl = invoice_tmpl.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(invoice.DealerAddress));
                        invoice_tmpl = invoice_tmpl.Replace("[dlr_pin]", HttpUtility.HtmlEncode(invoice.DealerPincode));
                        invoice_tmpl = invoice_tmpl.Replace("[dlr_phno]", HttpUtility.HtmlEncode(invoice.DealerPhoneNo));

                        invoice_tmpl = invoice_tmpl.Replace("[inv_type]", HttpUtility.HtmlEncode(invoice.InvoiceType));
                        invoice_tmpl = invoice_tmpl.Replace("[cust_name]", HttpUtility.HtmlEncode(invoice.CustomerName));
                        invoice_tmpl = invoice_tmpl.Replace("[father_name]", HttpUtility.HtmlEncode(invoice.FatherName));
                        invoice_tmpl = invoice_tmpl.Replace("[cust_phno]", HttpUtility.HtmlEncode(invoice.CustomerPhone));
                        invoice_tmpl = invoice_tmpl.Replace("[cust_adrs]", HttpUtility.HtmlEncode(invoice.CustomerAddress1));
                        invoice_tmpl = invoice_tmpl.Replace("[cust_adrs_2]", HttpUtility.HtmlEncode(invoice.CustomerAddress2));
                        invoice_tmpl = invoice_tmpl.Replace("[cust_village]", HttpUtility.HtmlEncode(invoice.CustomerVillage));
                        invoice_tmpl = invoice_tmpl.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(invoice.CustomerTehsil));
                        invoice_tmpl = invoice_tmpl.Replace("[cust_district]", HttpUtility.HtmlEncode(invoice.CustomerDistrict));
                        // Only "STD" shows "Dealership"; "STB" and every non-transfer category
                        // show "Branch".
                        invoice_tmpl = invoice_tmpl.Replace("[st_ctg]", inv_ctg == "STD" ? "Dealership" : "Branch");
                        invoice_tmpl = invoice_tmpl.Replace("[st_vndr_name]", HttpUtility.HtmlEncode(invoice.VendorName));
                        invoice_tmpl = invoice_tmpl.Replace("[st_vndr_adrs]", HttpUtility.HtmlEncode(invoice.VendorAddress));
                        invoice_tmpl = invoice_tmpl.Replace("[st_vndr_city]", HttpUtility.HtmlEncode(invoice.VendorCity));
                        invoice_tmpl = invoice_tmpl.Replace("[st_vndr_gst]", HttpUtility.HtmlEncode(invoice.VendorGST));
                        invoice_tmpl = invoice_tmpl.Replace("[inv_no]", HttpUtility.HtmlEncode(invoice.InvoiceNo));
                        invoice_tmpl = invoice_tmpl.Replace("[inv_date]", HttpUtility.HtmlEncode(invoice.InvoiceDate));
                        invoice_tmpl = invoice_tmpl.Replace("[chasis_no]", HttpUtility.HtmlEncode(invoice.ChasisNo));
                        invoice_tmpl = invoice_tmpl.Replace("[regn_no]", HttpUtility.HtmlEncode(invoice.RegNo));
                        invoice_tmpl = invoice_tmpl.Replace("[remarks]", HttpUtility.HtmlEncode(invoice.Remarks));
                        invoice_tmpl = invoice_tmpl.Replace("[date]", HttpUtility.HtmlEncode(invoice.Date));
                        invoice_tmpl = invoice_tmpl.Replace("[time]", HttpUtility.HtmlEncode(invoice.Time));
                        invoice_tmpl = invoice_tmpl.Replace("[user]", HttpUtility.HtmlEncode(invoice.CreatedBy));
                        // Terms are encoded first and only then have their line breaks swapped, so
                        // the inserted <br /> tags are the only live markup. CRLF, a lone CR and a
                        // lone LF each become one break; "a\r\nb" becomes "a<br />b".
                        invoice_tmpl = invoice_tmpl.Replace("[tnc]", System.Text.RegularExpressions.Regex.Replace(HttpUtility.HtmlEncode(invoice.TNC), @"\r\n?|\n", "<br />"));

                        // Summary totals use the comma-grouped format. The grand total below is
                        // the one amount shown without commas.
                        invoice_tmpl = invoice_tmpl.Replace("[tot_qty]", invoice.Total_Qty.ToString());
                        invoice_tmpl = invoice_tmpl.Replace("[tot_rate]", Common.Common.FormatAmountWithComma(invoice.Total_SellPrice));
                        invoice_tmpl = invoice_tmpl.Replace("[tot_discount]", Common.Common.FormatAmountWithComma(invoice.Total_Discount));
                        invoice_tmpl = invoice_tmpl.Replace("[tot_taxable]", Common.Common.FormatAmountWithComma(invoice.Total_Taxable));
                        invoice_tmpl = invoice_tmpl.Replace("[tot_hsnsac]", Common.Common.FormatAmountWithComma(invoice.HsnSacTax));
                        // tax_type comes from the service by ref. For "IGST" the CGST, SGST and
                        // IGST totals are printed as zero and only the customer IGST total is
                        // real. Any other value prints the three regular totals and zeroes the
                        // customer IGST total. Both branches fill all four tokens so none remain
                        // in the output.
                        if (tax_type == "IGST")
                        {
                            invoice_tmpl = invoice_tmpl.Replace("[tot_cgst]", Common.Common.FormatAmountWithComma(0));
                            invoice_tmpl = invoice_tmpl.Replace("[tot_sgst]", Common.Common.FormatAmountWithComma(0));
                            invoice_tmpl = invoice_tmpl.Replace("[tot_igst]", Common.Common.FormatAmountWithComma(0));
                            invoice_tmpl = invoice_tmpl.Replace("[cust_tot_igst]", Common.Common.FormatAmountWithComma(invoice.CUST_Total_IGST));
                        }
                        else
                        {
                            invoice_tmpl = invoice_tmpl.Replace("[tot_cgst]", Common.Common.FormatAmountWithComma(invoice.Total_CGST));
                            invoice_tmpl = invoice_tmpl.Replace("[tot_sgst]", Common.Common.FormatAmountWithComma(invoice.Total_SGST));
                            invoice_tmpl = invoice_tmpl.Replace("[tot_igst]", Common.Common.FormatAmountWithComma(invoice.Total_IGST));
                            invoice_tmpl = invoice_tmpl.Replace("[cust_tot_igst]", Common.Common.FormatAmountWithComma(0));
                        }
                        invoice_tmpl = invoice_tmpl.Replace("[tot_total]", Common.Common.FormatAmountWithComma(invoice.Total_Amount));

                        invoice_tmpl = invoice_tmpl.Replace("[grand_discount]", Common.Common.FormatAmountWithComma(invoice.GrandDiscount));
                        invoice_tmpl = invoice_tmpl.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(invoice.GrandTotal));
                        // Inline CSS hides the misc discount and misc charge rows when the amount
                        // is zero or negative. The amount tokens are still filled either way.
                        invoice_tmpl = invoice_tmpl.Replace("[misc_disc_display]", invoice.Misc_Discount > 0 ? "" : "display:none;");
                        invoice_tmpl = invoice_tmpl.Replace("[misc_chg_display]", invoice.Misc_Charge > 0 ? "" : "display:none;");
                        invoice_tmpl = invoice_tmpl.Replace("[misc_disc]", Common.Common.FormatAmountWithComma(invoice.Misc_Discount));
                        invoice_tmpl = invoice_tmpl.Replace("[misc_chg]", Common.Common.FormatAmountWithComma(invoice.Misc_Charge));
                        invoice_tmpl = invoice_tmpl.Replace("[round_off]", Common.Common.FormatAmountWithComma(invoice.RoundOff));
                        invoice_tmpl = invoice_tmpl.Replace("[margin]", Common.Common.FormatAmountWithComma(invoice.MarginAmount));
                        // The amount in words is derived from GrandTotal, the same value printed
                        // as [grand_total].
                        invoice_tmpl = invoice_tmpl.Replace("[amt_in_words]", Common.NumberToWord.ConvertNumberToWord(invoice.GrandTotal));
                        invoice_tmpl = invoice_tmpl.Replace("[CustomerGstIn]", HttpUtility.HtmlEncode(invoice.CustomerGstIn));
                        invoice_tmpl = invoice_tmpl.Replace("[tax_type]", tax_type);
                       
                        // With no parts, lines stays empty, and [lines] is still replaced below so
                        // the raw token never reaches the PDF.
                        if (invoice.Parts != null && invoice.Parts.Any())
                        {
                            StringBuilder stb = new StringBuilder();
                            var qut_line_tmpl = string.Empty;
                            // The row template follows the same category routing as the page
                            // template, so rows always match their page layout.
                            if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                            {
                                qut_line_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareInvoiceLineHtmlPath));
                            }
                            else
                            {
                                if (inv_ctg == "SD")
                                {
                                    qut_line_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareInvoiceDealerLineHtmlPath));
                                }
                                else
                                {
                                    qut_line_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareDealerTransferInvoiceLineHtmlPath));
                                }
                            }

                            foreach (var item in invoice.Parts)
                            {
                                // Same IGST split as the totals, applied per row. Row amounts use
                                // the format without commas, unlike the summary figures.
                                if (tax_type == "IGST")
                                {
                                    // The template is copied by each Replace chain and appended,
                                    // so rows appear in the order of invoice.Parts. Row numbers
                                    // come from SrNo, not from the loop position.
                                    stb.Append(
                                        qut_line_tmpl.Replace("[srl_no]", item.SrNo.ToString())
                                        .Replace("[part_no]", HttpUtility.HtmlEncode(item.PartNo))
                                        .Replace("[hsn_code]", HttpUtility.HtmlEncode(item.HSNCode))
                                        .Replace("[part_desc]", HttpUtility.HtmlEncode(item.PartDesc))
                                        .Replace("[qty]", item.Qty.ToString())
                                        .Replace("[rate]", Common.Common.FormatAmountWithoutComma(item.SellPrice))
                                        .Replace("[discount]", Common.Common.FormatAmountWithoutComma(item.Discount))
                                        .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(item.Taxable))
                                        .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(0))
                                        .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(0))
                                        .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(0))
                                        .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(0))
                                        .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(0))
                                        .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(0))
                                        .Replace("[cust_igst_rate]", Common.Common.FormatAmountWithoutComma(item.CUST_IGSTRate))
                                        .Replace("[cust_igst_amt]", Common.Common.FormatAmountWithoutComma(item.CUST_IGSTAmount))
                                        .Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total))
                                        );
                                }
                                else
                                {
                                    stb.Append(
                                        qut_line_tmpl.Replace("[srl_no]", item.SrNo.ToString())
                                        .Replace("[part_no]", HttpUtility.HtmlEncode(item.PartNo))
                                        .Replace("[hsn_code]", HttpUtility.HtmlEncode(item.HSNCode))
                                        .Replace("[part_desc]", HttpUtility.HtmlEncode(item.PartDesc))
                                        .Replace("[qty]", item.Qty.ToString())
                                        .Replace("[rate]", Common.Common.FormatAmountWithoutComma(item.SellPrice))
                                        .Replace("[discount]", Common.Common.FormatAmountWithoutComma(item.Discount))
                                        .Replace("[taxable]", Common.Common.FormatAmountWithoutComma(item.Taxable))
                                        .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(item.CGSTRate))
                                        .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(item.CGSTAmount))
                                        .Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(item.SGSTRate))
                                        .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(item.SGSTAmount))
                                        .Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(item.IGSTRate))
                                        .Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(item.IGSTAmount))
                                        .Replace("[cust_igst_rate]", Common.Common.FormatAmountWithoutComma(0))
                                        .Replace("[cust_igst_amt]", Common.Common.FormatAmountWithoutComma(0))
                                        .Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total))
                                        );
                                }
                            }
                            lines = stb.ToString();
                        }
                        // Replaced even when empty, for the same reason as an empty parts list.
                        invoice_tmpl = invoice_tmpl.Replace("[lines]", lines);

                        // HSN/SAC summary rows. Unlike part rows, these amounts use the
                        // comma-grouped format.
                        if (invoice.HsnSacs != null && invoice.HsnSacs.Any())
                        {
                            StringBuilder stb = new StringBuilder();
                            var hsnsac_tmpl = string.Empty;
                            if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                            {
                                hsnsac_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareInvoiceHsnSacHtmlPath));
                            }
                            else
                            {
                                if (inv_ctg == "SD")
                                {
                                    hsnsac_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareInvoiceDealerHSNHtmlPath));
                                }
                                else
                                {
                                    hsnsac_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareDealerTransferInvoiceHSNHtmlPath));
                                }
                            }

                            foreach (var item in invoice.HsnSacs)
                            {
                                // Zeroes the same columns per HSN/SAC row as the IGST split does
                                // for the totals and the part rows.
                                if (tax_type == "IGST")
                                {
                                    stb.Append(
                                hsnsac_tmpl.Replace("[srl_no]", item.SrlNo.ToString())
                                .Replace("[hsn_sac]", HttpUtility.HtmlEncode(item.HsnSac))
                                .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable))
                                .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(0))
                                .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(0))
                                .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(0))
                                .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(0))
                                .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(0))
                                .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(0))
                                .Replace("[cust_igst_rate]", Common.Common.FormatAmountWithComma(item.CUST_IGSTRate))
                                .Replace("[cust_igst_amt]", Common.Common.FormatAmountWithComma(item.CUST_IGSTAmount))
                                .Replace("[total]", Common.Common.FormatAmountWithComma(item.TotalAmount))
                                );
                                }
                                else
                                {
                                    stb.Append(
                                hsnsac_tmpl.Replace("[srl_no]", item.SrlNo.ToString())
                                .Replace("[hsn_sac]", HttpUtility.HtmlEncode(item.HsnSac))
                                .Replace("[taxable_amt]", Common.Common.FormatAmountWithComma(item.Taxable))
                                .Replace("[cgst_rate]", Common.Common.FormatAmountWithComma(item.CGSTRate))
                                .Replace("[cgst_amt]", Common.Common.FormatAmountWithComma(item.CGSTAmount))
                                .Replace("[sgst_rate]", Common.Common.FormatAmountWithComma(item.SGSTRate))
                                .Replace("[sgst_amt]", Common.Common.FormatAmountWithComma(item.SGSTAmount))
                                .Replace("[igst_rate]", Common.Common.FormatAmountWithComma(item.IGSTRate))
                                .Replace("[igst_amt]", Common.Common.FormatAmountWithComma(item.IGSTAmount))
                                .Replace("[cust_igst_rate]", Common.Common.FormatAmountWithComma(0))
                                .Replace("[cust_igst_amt]", Common.Common.FormatAmountWithComma(0))
                                .Replace("[total]", Common.Common.FormatAmountWithComma(item.TotalAmount))
                                );
                                }
                               
                            }
                            hsnsacs = stb.ToString();
                        }
                        // Empty when HsnSacs is null or empty, which clears the token.
                        invoice_tmpl = invoice_tmpl.Replace("[hsnsacs]", hsnsacs);


                        // Only Taxes is checked, but the first loop below walks Taxes_Slab. All
                        // three categories share the SparePartTaxSlab template; only the per-rate
                        // template differs.
                        if (invoice.Taxes != null && invoice.Taxes.Any())
                        {
                            StringBuilder stb = new StringBuilder();
                            var taxes_tmpl = string.Empty;
                            var taxes_slab_tmpl = string.Empty;

                            if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                            {
                                taxes_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareInvoiceTaxHtmlPath));
                                taxes_slab_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SparePartTaxSlab));
                            }
                            else
                            {
                                if (inv_ctg == "SD")
                                {
                                    taxes_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareInvoiceDealerTaxHtmlPath));
                                    taxes_slab_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SparePartTaxSlab));
                                }
                                else
                                {
                                    taxes_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareDealerTransferInvoiceTaxHtmlPath));
                                    taxes_slab_tmpl = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SparePartTaxSlab));
                                }
                            }

                            // Slab rows go into the builder before the per-rate rows, so both
                            // appear in that order under the single [taxes] token. The slab
                            // percentage fills the [tax_SellPrice] token.
                            foreach (var item in invoice.Taxes_Slab)
                            {
                                stb.Append(
                                taxes_slab_tmpl.Replace("[tax_SellPrice]", Common.Common.FormatAmountWithoutComma(item.TaxPercent))
                                .Replace("[tax_amt]", Common.Common.FormatAmountWithoutComma(item.TaxAmount))
                                );
                            }

                            // Each per-rate row also gets the invoice-wide tax_type label.
                            foreach (var item in invoice.Taxes)
                            {
                                stb.Append(
                                taxes_tmpl.Replace("[tax_percent]", Common.Common.FormatAmountWithoutComma(item.TaxPercent))
                                .Replace("[tax_amt]", Common.Common.FormatAmountWithoutComma(item.TaxAmount))
                                .Replace("[tax_type]", tax_type)
                                );
                            }
                            taxes = stb.ToString();
                        }
                        invoice_tmpl = invoice_tmpl.Replace("[taxes]", taxes);

                        // The save path is a disk-side format and the get path is its URL-side
                        // twin. Both take CompanyId as {0} and DealerId as {1}, so each dealer's
                        // PDFs sit in their own folder.
                        var spare_save_path = string.Empty;
                        var spare_get_path = string.Empty;
                        if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                        {
                            spare_save_path = string.Format(Common.Common.SpareInvoiceSavePath, req.CompanyId, req.DealerId);
                            spare_get_path = string.Format(Common.Common.SpareInvoiceGetPath, req.CompanyId, req.DealerId);
                        }
                        else
                        {
                            if (inv_ctg == "SD")
                            {
                                spare_save_path = string.Format(Common.Common.SpareInvoiceDealerSavePath, req.CompanyId, req.DealerId);
                                spare_get_path = string.Format(Common.Common.SpareInvoiceDealerGetPath, req.CompanyId, req.DealerId);
                            }
                            else
                            {
                                spare_save_path = string.Format(Common.Common.SpareDealerTransferInvoiceSavePath, req.CompanyId, req.DealerId);
                                spare_get_path = string.Format(Common.Common.SpareDealerTransferInvoiceGetPath, req.CompanyId, req.DealerId);
                            }
                        }

                        // The file name has the form {party}_{invoiceNo}_{ticks}.pdf. The party is
                        // the customer for standard invoices and the vendor for SD, STD and STB.
                        // Both parts pass through AlphaNumericOnly, and the current Ticks give
                        // each regeneration a distinct name.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf",
                                Common.Common.AlphaNumericOnly(inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB" ? invoice.CustomerName : invoice.VendorName),
                                Common.Common.AlphaNumericOnly(invoice.InvoiceNo), System.DateTime.Now.Ticks.ToString());
                        // An empty return is treated as a render failure. Only a non-empty URL
                        // leads to storing the new name through UpdateInvoicePDF.
                        url = Common.FileUploadHelper.SaveHTMLtoPDF(invoice_tmpl, spare_save_path, pdf_name, spare_get_path);
                        if (!string.IsNullOrEmpty(url))
                        {
                            result = _SparesService.UpdateInvoicePDF(req, pdf_name);
                            // If storing the name fails, url keeps the rendered PDF's address, but
                            // msg is set. The email endpoint checks msg first, so it treats this
                            // as a failure.
                            if (result < 0)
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
                        // Reuse path: no rendering happens. The URL is the category's get path
                        // plus the pdf_name the service returned by ref, routed by the inv_ctg the
                        // service returned.
                        if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                        {
                            url = string.Format(Common.Common.SpareInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                        }
                        else
                        {
                            if (inv_ctg == "SD")
                            {
                                url = string.Format(Common.Common.SpareInvoiceDealerGetPath, req.CompanyId, req.DealerId) + pdf_name;
                            }
                            else
                            {
                                url = string.Format(Common.Common.SpareDealerTransferInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                            }
                        }
                    }
                    else if (result == -99)
                    {
                        // -99 is reported with the Error response code; the codes below use Fail.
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
                    else
                    {
                        // Any result not handled above, including a positive result with a null
                        // invoice, ends here.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Reached only for a null request or a non-positive id.
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends here. url keeps whatever was assigned before the throw, so a
                // failure inside UpdateInvoicePDF still returns the rendered URL alongside the
                // error message.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInvoicePDFUrl", ex);
            }
            return url;
        }


        /// <summary>
        /// POST endpoint that emails an invoice PDF to the address the service returns for the
        /// invoice. The outcome string is carried in Response.Type; Text is always empty.
        /// </summary>
        [Route("SendSpareInvoiceEmail"), HttpPost, ResponseType(typeof(Response))]
        public Response SendSpareInvoiceEmail(M_InvoicePDF_Request req)
        {
            Response resp = new Response();
            resp.Text = "";
            try
            {
                // Repeats the input check so a bad request is rejected before any service or file
                // work.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.InvoiceId > 0)
                {
                    var msg = string.Empty;
                    var email = string.Empty;
                    var pdf_name = string.Empty;
                    var inv_ctg = string.Empty;
                    var tax_type = string.Empty;
                    // The returned URL is not used; only the ref outputs matter here. This covers
                    // both a newly rendered PDF and the reuse path, where pdf_name is the stored
                    // name.
                    GetInvoicePDFUrl(req, ref msg, ref email, ref pdf_name, ref inv_ctg, ref tax_type);
                    // Mail goes out only when there is no message and the PDF name, recipient
                    // email and category are all non-empty.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(inv_ctg)))
                    {
                        var subject = string.Empty;
                        var bdy = string.Empty;
                        var save_path = string.Empty;
                        // Picks subject, body and save-path format with the same category routing
                        // used for generation. The save path must be the same format the PDF was
                        // written with, or the mapped path below points at another folder.
                        if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                        {
                            subject = Common.Common.SpareInvoiceSubject;
                            bdy = Common.Common.SpareInvoiceBody;
                            save_path = Common.Common.SpareInvoiceSavePath;
                        }
                        else
                        {
                            if (inv_ctg == "SD")
                            {
                                subject = Common.Common.SpareInvoiceDealerSubject;
                                bdy = Common.Common.SpareInvoiceDealerBody;
                                save_path = Common.Common.SpareInvoiceDealerSavePath;
                            }
                            else
                            {
                                subject = Common.Common.SpareDealerTransferInvoiceSubject;
                                bdy = Common.Common.SpareDealerTransferInvoiceBody;
                                save_path = Common.Common.SpareDealerTransferInvoiceSavePath;
                            }
                        }
                        // The ArrayList only turns the single recipient into a one-element
                        // string[]. mailCC stays null, so no CC is passed. The same variable is
                        // reused for the attachment list below.
                        var attachments=new System.Collections.ArrayList();;
                        var mailTo = new string[0];
                        string[] mailCC = null;
                        attachments.Add(email);
                        mailTo =(string[])attachments.ToArray(typeof(string));
                        
                        // pdf_name changes here from a bare file name to an absolute server path:
                        // the save-path format is filled with the company and dealer ids, the name
                        // is appended, and the result goes through MapPath. This runs on the
                        // request thread because HttpContext.Current is not available on the mail
                        // thread.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(save_path, req.CompanyId, req.DealerId) + pdf_name);

                        attachments = new System.Collections.ArrayList();
                        attachments.Add(pdf_name);
                        var attach = new string[0];
                        attach =(string[])attachments.ToArray(typeof(string));

                        // The mail is sent on a separate thread that captures the recipient,
                        // subject, body and attachment arrays. The request does not wait for it,
                        // so SMTP failures never reach the response.
                        System.Threading.Thread master_thread = new System.Threading.Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, mailCC, subject, bdy,
                                attach, 0);
                        });
                        master_thread.Start();
                        // Success means only that the send was started, not that the mail was
                        // delivered.
                        resp.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // An error from PDF generation takes precedence over the checks below.
                        resp.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // Reached when no PDF name came back even though no message was set.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Spare Invoice PDF not found");
                    }
                    else
                    {
                        // The remaining case is an empty email or an empty category. Both are
                        // reported as an invalid dealer email address.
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
                // Any exception, including one thrown while mapping the path or starting the
                // thread, is logged and reported as a generic error.
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendSpareInvoiceEmail", ex);
            }

            return resp;
        }

    }
}
