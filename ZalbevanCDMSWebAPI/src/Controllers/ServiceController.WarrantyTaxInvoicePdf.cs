/*
 * Serves warranty tax invoice PDFs and two other service requests for the controller.
 * GetTaxInvoicePDFUrl asks the service layer for invoice details, picks an HTML template, fills
 * its bracketed placeholders and the part and labour row templates, then hands the HTML to
 * FileUploadHelper to save as a PDF and returns its URL. The email endpoint calls that helper and
 * mails the saved file to the dealer address the service reported. Helpers report failure through
 * a preformatted response string passed by ref, which the endpoints copy into Response.Type. The
 * no-show follow-up endpoint converts a due date and saves through the service, and the LR
 * endpoint returns a generated PDF URL in the response text.
 */
using System;
using System.Text;
using System.Web;
using System.Linq;
using System.Web.Http;
using System.Dynamic;
using System.Net.Http;
using Zalbevan.CDMS.Common;
using System.Threading;
using System.Web.Http.Cors;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using System.Net.Http.Headers;
using System.Collections;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using Unity;
using System.Configuration;
using log4net;
using System.IO;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Builds the warranty tax invoice HTML from templates, renders it to a PDF and returns the
        /// PDF's public URL, or an empty string when nothing was produced. Results also flow back
        /// through the ref parameters: msg holds a formatted failure response (left empty on
        /// success), while email and pdf_name are filled by the service call. Any exception is
        /// logged and comes back as an empty URL with msg set to an error.
        /// </summary>
        private string GetTaxInvoicePDFUrl(M_Get_Warranty_Tax_Invoice_PDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // Starts empty so that every failure path, including the catch block, returns an empty
            // URL.
            string PDF_Url = string.Empty;
            try
            {
                // Every id must be positive; otherwise the service is never called and msg gets
                // the InvalidInput response.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ClaimId > 0)
                {
                    // val is a status code set by the service and starts at -2, so if the service
                    // leaves it untouched the result maps to "Invalid Tax Invoice" below. The same
                    // call fills pdf_name and email, which the val == 0 branch and the email
                    // endpoint depend on.
                    var val = -2;
                    var detail = _ServiceManagementService.GetWarrantyTaxInvoiceDetails(req, ref val, ref pdf_name, ref email);
                    // Only a positive status with non-null details builds a new PDF. A positive
                    // status with null details matches none of the later codes and ends in the
                    // "Some issue occured" branch.
                    if (val > 0 && detail != null)
                    {
                        string html_path = "";
                        // PdfType 4 selects the WarrantyClaimMM template pair and any other type
                        // selects the WarrantyTaxInvoiceHtmlPath pair; within each pair, an IRN
                        // that is not null, empty or "NA" selects the E variant. html_path holds
                        // the template text itself, not a path.
                        if (req.PdfType == 4)
                        {
                            if (detail.IRN != "NA" && detail.IRN != "" && detail.IRN != null)
                            {
                                html_path = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyClaimMME));
                            }
                            else
                            {
                                html_path = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyClaimMM));
                            }
                        }
                        else
                        {
                            if (detail.IRN != "NA" && detail.IRN != "" && detail.IRN != null)
                            {
                                html_path = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyTaxInvoiceHtmlPathE));
                            }
                            else
                            {
                                html_path = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyTaxInvoiceHtmlPath));
                            }
                        }
                        string partsData = string.Empty;
                        string labsData = string.Empty;
                        // A dealer with no logo file name leaves dealerLogoSrc empty, so
                        // [Dealerlogo] is replaced with an empty string.
                        string fileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            dealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + fileName;
                        }
                        // Runs before AppConfiguration.LogoSrc and AppConfiguration.CompanyName
                        // are read on the following lines.
                        ConfigurationLoader.LoadAppConfiguration();
                        // string.Replace swaps every occurrence and returns a new string, so each
                        // result is assigned back. A null replacement value just removes the
                        // placeholder, so null detail fields leave blanks; only a field that is
                        // dereferenced, like DealerGST below, can throw.
                        html_path = html_path.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        html_path = html_path.Replace("[Dealerlogo]", dealerLogoSrc);

                        html_path = html_path.Replace("[brand_name]", AppConfiguration.CompanyName);
                        html_path = html_path.Replace("[dlr_name]", detail.DealerName);
                        html_path = html_path.Replace("[dlr_loc]", detail.DealerLocation);
                        html_path = html_path.Replace("[dlr_desc]", detail.DealerDescription);
                        // ToUpper throws on a null DealerGST. The exception is caught below, and
                        // the method then returns an empty URL with msg set to an error.
                        html_path = html_path.Replace("[dlr_gst]", detail.DealerGST.ToUpper());
                        html_path = html_path.Replace("[dlr_adrs]", detail.DealerAddress);
                        html_path = html_path.Replace("[dlr_pin]", detail.DealerPincode);
                        html_path = html_path.Replace("[dlr_phno]", detail.DealerPhoneNo);
                        html_path = html_path.Replace("[wc_no]", detail.ClaimNo);
                        html_path = html_path.Replace("[ti_no]", detail.TaxInvoiceNo);
                        html_path = html_path.Replace("[tof]", detail.FailureType);
                        html_path = html_path.Replace("[wc_date]", detail.ClaimDate);
                        html_path = html_path.Replace("[ti_date]", detail.TaxInvoiceDate);
                        html_path = html_path.Replace("[dlr_code]", detail.DealerCode);
                        html_path = html_path.Replace("[chasis_no]", detail.ChasisNo);
                        html_path = html_path.Replace("[cmpl_date]", detail.ComplaintDate);
                        html_path = html_path.Replace("[cp]", detail.ClaimPlant);
                        html_path = html_path.Replace("[cpsc]", detail.ClaimPlantState);
                        html_path = html_path.Replace("[dlr_state]", detail.DealerState);
                        html_path = html_path.Replace("[party_gst]", detail.BillToPartyGST);
                        // Totals go through FormatAmountWithoutComma, and the grand total is also
                        // written out in words for [amt_in_words].
                        html_path = html_path.Replace("[tot_part_tax]", Common.Common.FormatAmountWithoutComma(detail.Tot_Part_Tax));
                        html_path = html_path.Replace("[tot_part_amt]", Common.Common.FormatAmountWithoutComma(detail.Tot_Part_Amount));
                        html_path = html_path.Replace("[tot_lbr_tax]", Common.Common.FormatAmountWithoutComma(detail.Tot_Labour_Tax));
                        html_path = html_path.Replace("[tot_lbr_amt]", Common.Common.FormatAmountWithoutComma(detail.Tot_Labour_Amount));
                        html_path = html_path.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(detail.GrandTotal));
                        html_path = html_path.Replace("[amt_in_words]", Common.NumberToWord.ConvertNumberToWord(detail.GrandTotal));
                        html_path = html_path.Replace("[cn_no]", detail.TaxInvoiceCreditNo);
                        html_path = html_path.Replace("[cd_date]", detail.TaxInvoiceCreditDate);
                        html_path = html_path.Replace("[cn_no]", detail.TaxInvoiceCreditNo);
                        html_path = html_path.Replace("[cd_date]", detail.TaxInvoiceCreditDate);
                        html_path = html_path.Replace("[shiptopartyname]", detail.ShipToPartyName);
                        html_path = html_path.Replace("[shiptopartygst]", detail.ShipToPartyGST);
                        html_path = html_path.Replace("[BillToParty]", detail.BillToParty);
                        // The ship-to heading shows when either the name or the GST is present.
                        // The literal words block and none are written into the template so it can
                        // use them as a display value.
                        if ((detail.ShipToPartyName != "" && detail.ShipToPartyName != null)
                            || (detail.ShipToPartyGST != "" && detail.ShipToPartyGST != null))
                        {
                            html_path = html_path.Replace("[shiptopartyheading]", "block");
                        }
                        else
                        {
                            html_path = html_path.Replace("[shiptopartyheading]", "none");
                        }
                        // PdfType 6 titles the document PARTIAL TAX INVOICE; every other type,
                        // including 4, gets TAX INVOICE.
                        if (req.PdfType == 6)
                        {
                            html_path = html_path.Replace("[TAX_INVOICE]", "PARTIAL TAX INVOICE");
                        }
                        else
                        {
                            html_path = html_path.Replace("[TAX_INVOICE]", "TAX INVOICE");
                        }
                        // Only an is_machinery value of exactly "Y" gives the FM heading; anything
                        // else, including null, gives the tractor heading.
                        if (detail.is_machinery == "Y")
                        {
                            html_path = html_path.Replace("[chasis_no_heading]", "FM Serial No");
                        }
                        else
                        {
                            html_path = html_path.Replace("[chasis_no_heading]", "Tractor Serial No");
                        }
                        // A QR image is generated only for a signed code that is not null, empty
                        // or "NA"; otherwise the literal text NA fills [QRCodeImg].
                        string qrImgTag = "NA";
                        if (detail.SignedQRCode != "NA" && detail.SignedQRCode != "" && detail.SignedQRCode != null)
                        {
                             qrImgTag = Common.GenerateQRCode.GetQRCode(detail.SignedQRCode);
                        }
                        html_path = html_path.Replace("[IRN]", detail.IRN);
                        html_path = html_path.Replace("[AckNo]", detail.AckNo);
                        html_path = html_path.Replace("[AckDate]", detail.AckDate);
                        html_path = html_path.Replace("[QRCodeImg]", qrImgTag);
                        // disply starts as none and becomes block only when rows exist. It is
                        // reset to none before the labour section so that section never inherits
                        // the parts value.
                        string disply = "none";
                        if (detail.Parts != null && detail.Parts.Any())
                        {
                            var sPart = new StringBuilder();
                            // The row template is read once and copied per item: each Replace
                            // chain yields a new string, so the template text stays intact for the
                            // next row. Rows are appended in list order, so two parts give two
                            // filled rows joined in sequence.
                            string part_html_path = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyTaxInvoicePartHtmlPath));
                            foreach (var item in detail.Parts)
                            {
                                sPart.Append(part_html_path.Replace("[srl_no]", item.SrNo.ToString()).Replace("[part_no]", item.PartNo)
                                    .Replace("[part_desc]", item.PartDesc).Replace("[hsn_code]", item.HSNCode).Replace("[qty]", item.Qty.ToString())
                                    .Replace("[rate]", Common.Common.FormatAmountWithoutComma(item.Rate)).Replace("[taxable]", Common.Common.FormatAmountWithoutComma(item.Taxable)).Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(item.CGSTRate))
                                    .Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(item.CGSTAmount)).Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(item.SGSTAmount)).Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(item.IGSTRate)).Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(item.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total)));
                            }
                            partsData = sPart.ToString();
                            disply = "block";
                        }
                        html_path = html_path.Replace("[part_dsply]", disply);
                        // Row text is inserted only after the header placeholders are filled, so
                        // header placeholders are not looked for inside part data. The later
                        // [lbr_dsply] and [labours] replacements do scan it.
                        html_path = html_path.Replace("[parts]", partsData);

                        disply = "none";
                        // Labour rows follow the same pattern with their own template, so
                        // [srl_no], [total] and the tax placeholders can share names with the part
                        // row without clashing. Hours and Amount take the place of quantity, rate
                        // and taxable value.
                        if (detail.Labours != null && detail.Labours.Any())
                        {
                            var sLab = new StringBuilder();
                            string lab_html_path = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyTaxInvoiceLabourHtmlPath));
                            foreach (var item in detail.Labours)
                            {
                                sLab.Append(lab_html_path.Replace("[srl_no]", item.SrNo.ToString()).Replace("[lbr_code]", item.LabourCode)
                                    .Replace("[lbr_desc]", item.LabourDesc).Replace("[sac_code]", item.SACCode).Replace("[lbr_hrs]", item.Hours.ToString())
                                    .Replace("[cgst_rate]", Common.Common.FormatAmountWithoutComma(item.CGSTRate)).Replace("[cgst_amt]", Common.Common.FormatAmountWithoutComma(item.CGSTAmount)).Replace("[sgst_rate]", Common.Common.FormatAmountWithoutComma(item.SGSTRate))
                                    .Replace("[sgst_amt]", Common.Common.FormatAmountWithoutComma(item.SGSTAmount)).Replace("[igst_rate]", Common.Common.FormatAmountWithoutComma(item.IGSTRate)).Replace("[igst_amt]", Common.Common.FormatAmountWithoutComma(item.IGSTAmount))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(item.Total)).Replace("[lbr_amt]", Common.Common.FormatAmountWithoutComma(item.Amount)));

                            }
                            labsData = sLab.ToString();
                            disply = "block";
                        }
                        html_path = html_path.Replace("[lbr_dsply]", disply);
                        html_path = html_path.Replace("[labours]", labsData);
                        // Both strings are formatted with CompanyId and DealerId as arguments 0
                        // and 1. get_path is passed to SaveHTMLtoPDF and is also the prefix the
                        // val == 0 branch uses to build a URL.
                        var save_path = string.Format(Common.Common.WarrantyTaxInvoiceSavePath, req.CompanyId, req.DealerId);
                        var get_path = string.Format(Common.Common.WarrantyTaxInvoiceGetPath, req.CompanyId, req.DealerId);
                        // Replaces the name the service returned. The invoice number and claim
                        // number pass through AlphaNumericOnly, and the current tick count is
                        // appended, giving the shape X_Y_T.pdf, so each generation yields a
                        // different file name.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(detail.TaxInvoiceNo), Common.Common.AlphaNumericOnly(detail.ClaimNo), DateTime.Now.Ticks.ToString());
                        PDF_Url = FileUploadHelper.SaveHTMLtoPDF(html_path, save_path, pdf_name, get_path);
                        // An empty URL from the saver becomes an Error response, so callers get a
                        // message instead of a bare empty result.
                        if (string.IsNullOrEmpty(PDF_Url))
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (val == 0)
                    {
                        // Status 0 builds no PDF: the URL is the formatted get path followed by
                        // the pdf_name the service returned, and msg stays empty.
                        PDF_Url = string.Format(Common.Common.WarrantyTaxInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (val == -99)
                    {
                        // -99 maps to the Error response code, while -1, -2 and any other
                        // non-positive status map to Fail.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (val == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (val == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Tax Invoice");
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
                // The catch covers template reads, the service call and the PDF save. If the save
                // throws, pdf_name already holds the newly built name.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTaxInvoicePDFUrl", ex);
            }
            return PDF_Url;
        }
         /// <summary>
         /// Builds or reuses the invoice PDF and emails it as an attachment to the dealer address
         /// from the service. A success response means the mail was handed to a worker thread, not
         /// that it was delivered.
         /// </summary>
         [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendWarrantyTaxInvoiceEmail")]
        public Response SendWarrantyTaxInvoiceEmail(M_Get_Warranty_Tax_Invoice_PDF req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Repeats the helper's id checks so invalid requests are answered before any
                // service or file work.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ClaimId > 0)
                {
                    string error = string.Empty, dealer_email = string.Empty, pdf_name = string.Empty;
                    // The returned URL is not used; success is decided by an empty error together
                    // with a pdf_name and a dealer email set by the helper.
                    var res = GetTaxInvoicePDFUrl(req, ref error, ref dealer_email, ref pdf_name);
                    // Failures are reported in this order: a helper error first, then a missing
                    // PDF name, then a missing dealer email.
                    if (string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(pdf_name)
                        && !string.IsNullOrEmpty(dealer_email))
                    {
                        string subject = Common.Common.WarrantyTaxInvoiceSubject;
                        string completeMessage = Common.Common.WarrantyTaxInvoiceBody;
                        ArrayList mailTo = new ArrayList();
                        string[] mailTo_List = null;
                        mailTo.Add(dealer_email);
                        // ArrayList.ToArray(typeof(string)) returns a string-typed array that the
                        // cast turns into string[]. The list holds only the dealer address, so the
                        // mail has one recipient.
                        mailTo_List = (string[])(mailTo.ToArray(typeof(string)));
                        var save_path = string.Format(Common.Common.WarrantyTaxInvoiceSavePath, req.CompanyId, req.DealerId);
                        // MapPath is resolved here on the request thread because
                        // HttpContext.Current is not available on the new thread. The worker only
                        // uses locals captured by the lambda.
                        var path = HttpContext.Current.Server.MapPath(save_path + pdf_name);
                        ArrayList attachments = new ArrayList();
                        string[] attach = null;
                        attachments.Add(path);
                        attach = (string[])(attachments.ToArray(typeof(string)));
                        // The endpoint answers without waiting for the thread, so a failure while
                        // sending is neither caught by the catch below nor reported in this
                        // response.
                        var worker = new Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo_List, null, subject, completeMessage, attach, 0);
                        });
                        worker.Start();                        
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(error))
                    {
                        // The helper's message is already a formatted response, so it is passed
                        // through unchanged.
                        response.Type = error;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Tax Invoice PDF not found");
                    }
                    else
                    {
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
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendWarrantyTaxInvoiceEmail", ex);
            }
            return response;
        }

    [HttpPost]
    [ResponseType(typeof(Response))]
    [Route("SaveNoshowFollowup")]
    public Response SaveNoshowFollowup(M_AddNoShowFollowup req)
    {
        // Saves a no-show follow-up for a tractor once the ids and the due date pass validation,
        // then returns the service result as JSON text.
        Response response = new Response();
        response.Text = "";
        try
        {
            // A due date that fails the DD_MM_YYYY check is rejected as InvalidInput, just like a
            // non-positive id.
            if (req != null && req.UserId > 0 && req.CompanyId > 0
                 && req.DealerId > 0 && req.BranchId > 0 && req.TractorId > 0 && Common.Common.IsValidDate(req.ServiceDueDate, Common.Common.DD_MM_YYYY))
            {
                // Rewrites ServiceDueDate in place into the FullDateDB format, so the service
                // receives the converted value rather than the one the client sent.
                req.ServiceDueDate = Common.Common.FormatDate(req.ServiceDueDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                var res = _ServiceManagementService.SaveNoShowFollowup(req);
                if (res != null)
                {
                    // A positive Result serializes the whole result object into Text. -99, -1 and
                    // -2 map to Fail messages; any other non-positive value matches no branch, so
                    // Type keeps the Response default and Text stays empty.
                    if (res.Result > 0) // Success
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        // Raised to Int32.MaxValue so that a large result is not rejected by the
                        // serializer's default length limit.
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(res);
                    }
                    else if (res.Result == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (res.Result == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (res.Result == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Chassis Number");
                    }
                }
                else
                {
                    // A null result from the service is reported as NoData rather than as an
                    // error.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
            }
            else
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
            }
        }
        catch (Exception ex)
        {
            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            log.Error("Error in SaveNoshowFollowup", ex);
        }
        return response;
    }

        #region ProcessLR

        /// <summary>
        /// Returns the LR PDF URL in Text when GetProcessLRPDFUrl yields one. Otherwise the
        /// helper's preformatted error becomes Type, and an empty URL with no error falls back to a
        /// generic Fail message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("ProcessLRPDF")]
        public Response ProcessLRPDF(M_Get_Process_LR_History_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ProcessLR_Id > 0)
                {
                    string error = string.Empty, dealer_email = string.Empty, pdf_name = string.Empty;
                    // Only the returned URL and the error string are used; the dealer_email and
                    // pdf_name outputs are ignored by this endpoint.
                    var res = GetProcessLRPDFUrl(req, ref error, ref dealer_email, ref pdf_name);
                    if (!string.IsNullOrEmpty(res))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = res;
                    }
                    else if (!string.IsNullOrEmpty(error))
                    {
                        response.Type = error;
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetProcessLRPDFUrl", ex);
            }
            return response;
        }

        #endregion ProcessLR
    }
}
