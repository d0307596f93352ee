/*
 * Renders warranty claims into PDF files and serves them through three POST endpoints: one returns
 * a claim PDF URL, one mails the claim PDF, and one returns a tax invoice PDF URL. GetClaimPDFUrl
 * backs the first two. It fetches claim details from the service, picks an HTML template by
 * PdfType and fills its bracketed markers. It then appends row fragments for parts, labours,
 * credit/debit and rejection lines and saves the result through FileUploadHelper.SaveHTMLtoPDF. It
 * reports back through its return value and the ref parameters msg, email and pdf_name. Each
 * endpoint turns that into a Response whose Type carries the status string and whose Text carries
 * the URL, and each catches and logs its own exceptions.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.IO;
using System.Threading;
using System.Collections;
using System.Configuration;
using System.Web.Http;
using System.Web.Http.Description;
using System.Text;
using System.Linq;
using System.Net.Http;
using System.Web;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Puts the URL of a freshly built or previously stored claim PDF in Text, with the success
        /// status in Type. When no URL comes back, the message set by GetClaimPDFUrl becomes Type,
        /// and if that is empty too a generic failure is used. Text is preset to empty so failure
        /// responses carry no URL.
        /// </summary>
        [HttpPost]
        [Route("GetWarrantyClaimPDF")]
        [ResponseType(typeof(Response))]
        public Response GetWarrantyClaimPDF(M_Get_Warranty_Claim_PDF req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // All five ids must be positive before the claim lookup runs. Invalid input is
                // reported with the Fail code, while exceptions below use the Error code.
                if (req != null && req.UserId > 0 && req.BranchId > 0
                            && req.CompanyId > 0 && req.DealerId > 0
                            && req.ClaimId > 0)
                {
                    // GetClaimPDFUrl fills msg, email and pdf_name by ref; this endpoint reads
                    // only msg and ignores the other two.
                    string msg = string.Empty, email = string.Empty; string pdf_name = string.Empty;
                    string pdf_url = GetClaimPDFUrl(req, ref msg, ref email, ref pdf_name);
                    // Success is decided by the URL alone, and msg is consulted only when the URL
                    // is empty.
                    if (!string.IsNullOrEmpty(pdf_url))
                    {
                        response.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                        response.Text = pdf_url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = msg;
                    }
                    else
                    {
                        // Reached when GetClaimPDFUrl returned neither a URL nor a message.
                        response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // GetClaimPDFUrl catches its own exceptions and reports them through msg, so this
                // catch only sees errors raised in this method.
                response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetWarrantyClaimPDF", ex);
            }

            return response;
        }

        /// <summary>
        /// Builds or locates the claim PDF through GetClaimPDFUrl, ignores the returned URL, and
        /// mails the file named by pdf_name to the address the claim lookup put in email. The
        /// response reports success as soon as the mail thread is started, not after delivery.
        /// </summary>
        [HttpPost]
        [Route("SendWarrantyClaimEmail")]
        [ResponseType(typeof(Response))]
        public Response SendWarrantyClaimEmail(M_Get_Warranty_Claim_PDF req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0
                            && req.CompanyId > 0 && req.DealerId > 0
                            && req.ClaimId > 0)
                {
                    string msg = string.Empty, email = string.Empty; string pdf_name = string.Empty;
                    GetClaimPDFUrl(req, ref msg, ref email, ref pdf_name);
                    // Mail goes out only when no error message came back and both the file name
                    // and the address are known. With lookup code 0 the name is the one stored by
                    // the lookup; on a fresh build it is the newly generated file name.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        string mail_sub = Common.Common.WarrantyClaimSubject;
                        string mail_msg = Common.Common.WarrantyClaimBody;
                        string path = Common.Common.WarrantyClaimSavePath;
                        // The single address is wrapped in a string array because SendHtmlMail
                        // receives its recipients as string[].
                        ArrayList to = new ArrayList();
                        string[] mailTo = null;
                        to.Add(email);
                        mailTo = (string[])to.ToArray(typeof(string));
                        // Points the attachment at the same folder GetClaimPDFUrl saves into. The
                        // save pattern is filled with CompanyId as {0} and DealerId as {1}, the
                        // bare file name is appended, and MapPath turns the virtual path into a
                        // physical one. This runs on the request thread, so the worker below only
                        // uses values already built.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(path, req.CompanyId, req.DealerId) + pdf_name);
                        ArrayList al = new ArrayList();
                        string[] attach = null;
                        al.Add(pdf_name);
                        attach = (string[])al.ToArray(typeof(string));
                        // Sending on a separate thread keeps the response from waiting on the
                        // mail. An exception thrown inside the worker is not seen by this method's
                        // catch, and the response has already been set to success.
                        Thread th = new Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, mail_sub, mail_msg, attach);
                        });
                        th.Start();
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = msg;
                    }
                    else if(string.IsNullOrEmpty(pdf_name))
                    {
                        response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Claim PDF not found");
                    }
                    else
                    {
                        response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendWarrantyClaimEmail", ex);
            }

            return response;
        }

        /// <summary>
        /// Returns the claim PDF URL, or an empty string on every failure path, which is why
        /// callers test the return value before msg. msg receives a formatted failure string, email
        /// the address from the lookup, and pdf_name the file name. The lookup code decides the
        /// path: a positive code with details builds a new PDF, zero reuses the stored file name,
        /// and the listed error codes map to messages.
        /// </summary>
        private string GetClaimPDFUrl(M_Get_Warranty_Claim_PDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string pdf_path = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0
                            && req.CompanyId > 0 && req.DealerId > 0
                            && req.ClaimId > 0)
                {
                    // Passed by ref to GetWarrantyClaimDetails together with pdf_name and email,
                    // so the lookup can set all three.
                    int return_id = (int)ReturnCode.NoRecordFound;
                    M_Warranty_Claim_Details claim_details = _ServiceManagementService.GetWarrantyClaimDetails(req, ref return_id, ref pdf_name, ref email);
                    // A fresh build needs both a positive code and a details object. A positive
                    // code with null details falls through to the code comparisons below.
                    if (return_id > 0 && claim_details != null)
                    {
                        string html_text = "";

                        // PdfType picks the base template: 2, 3 and 6 share one, 4 has its own,
                        // and any other value, 0 included, uses the default claim template. The
                        // type is checked again further down to decide which extra sections get
                        // built.
                        if (req.PdfType == 2 || req.PdfType == 3 || req.PdfType == 6)
                        {
                            html_text = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.WarrantyClaimSapRejHtmlPath));
                        }
                        else if (req.PdfType == 4)
                        {
                            html_text = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.WarrantyClaimMM));
                        }

                        else
                        {
                            html_text = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.WarrantyClaimHtmlPath));
                        }
                        string Parts = string.Empty; string Labours = string.Empty;

                        string dealerLogoFileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        // The logo source is only filled when this dealer has a logo. Otherwise
                        // it stays empty for this request.
                        string dealer_logo_src = "";
                        if (dealerLogoFileName != "" && dealerLogoFileName != null)
                        {
                            // With BaseUrl B and logo file f.png, the source becomes
                            // B/Content/DealerLogo/f.png.
                            dealer_logo_src = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogoFileName;
                        }

                        // Loads the application configuration before AppConfiguration.LogoSrc and
                        // CompanyName are read on the following lines.
                        ConfigurationLoader.LoadAppConfiguration();

                        // Each Replace swaps every occurrence of its marker and returns a new
                        // string, so the result is reassigned each time. Claim and dealer values
                        // are HTML-encoded, so characters such as & or < show as text in the page
                        // instead of being read as markup.
                        html_text = html_text.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        html_text = html_text.Replace("[Dealerlogo]", dealer_logo_src);
                        html_text = html_text.Replace("[brand_name]", AppConfiguration.CompanyName);
                        html_text = html_text.Replace("[dlr_name]", HttpUtility.HtmlEncode(claim_details.DealerName));
                        html_text = html_text.Replace("[dlr_loc]", HttpUtility.HtmlEncode(claim_details.DealerLocation));
                        html_text = html_text.Replace("[dlr_desc]", HttpUtility.HtmlEncode(claim_details.DealerDescription));
                        html_text = html_text.Replace("[dlr_gst]", HttpUtility.HtmlEncode(claim_details.DealerGST.ToUpper()));
                        html_text = html_text.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(claim_details.DealerAddress));
                        html_text = html_text.Replace("[dlr_pin]", HttpUtility.HtmlEncode(claim_details.DealerPincode));
                        html_text = html_text.Replace("[dlr_phno]", HttpUtility.HtmlEncode(claim_details.DealerPhoneNo));
                        html_text = html_text.Replace("[wc_no]", HttpUtility.HtmlEncode(claim_details.ClaimNo));
                        html_text = html_text.Replace("[ti_no]", HttpUtility.HtmlEncode(claim_details.TaxInvoiceNo));
                        html_text = html_text.Replace("[new_ti_no]", HttpUtility.HtmlEncode(claim_details.NewTaxInvoiceNo));
                        html_text = html_text.Replace("[tof]", HttpUtility.HtmlEncode(claim_details.FailureType));
                        html_text = html_text.Replace("[wc_date]", HttpUtility.HtmlEncode(claim_details.ClaimDate));
                        html_text = html_text.Replace("[ti_date]", HttpUtility.HtmlEncode(claim_details.TaxInvoiceDate));
                        html_text = html_text.Replace("[new_ti_date]", HttpUtility.HtmlEncode(claim_details.NewTaxInvoiceDate));
                        html_text = html_text.Replace("[ao_name]", HttpUtility.HtmlEncode(claim_details.AOName));
                        html_text = html_text.Replace("[dlr_code]", HttpUtility.HtmlEncode(claim_details.DealerCode));
                        html_text = html_text.Replace("[cust_name]", HttpUtility.HtmlEncode(claim_details.CustomerName));
                        html_text = html_text.Replace("[cust_phno]", HttpUtility.HtmlEncode(claim_details.CustomerPhone));
                        html_text = html_text.Replace("[jc_no]", HttpUtility.HtmlEncode(claim_details.JobcardNo));
                        html_text = html_text.Replace("[inv_no]", HttpUtility.HtmlEncode(Convert.ToString(claim_details.InvoiceNo)));
                        html_text = html_text.Replace("[inv_date]", HttpUtility.HtmlEncode(claim_details.InvoiceDate));
                        html_text = html_text.Replace("[chasis_no]", HttpUtility.HtmlEncode(claim_details.ChasisNo));
                        html_text = html_text.Replace("[eng_no]", HttpUtility.HtmlEncode(claim_details.EngineNo));
                        html_text = html_text.Replace("[model]", HttpUtility.HtmlEncode(claim_details.Model));
                        html_text = html_text.Replace("[awdd_date]", HttpUtility.HtmlEncode(claim_details.AWDDDate));
                        html_text = html_text.Replace("[oatof]", HttpUtility.HtmlEncode(claim_details.FailureOperation));
                        html_text = html_text.Replace("[cmpl_date]", HttpUtility.HtmlEncode(claim_details.ComplaintDate));
                        html_text = html_text.Replace("[cust_cmpl]", HttpUtility.HtmlEncode(claim_details.Complaint));
                        html_text = html_text.Replace("[dlr_obsrv]", HttpUtility.HtmlEncode(claim_details.Observation));
                        html_text = html_text.Replace("[actn_tkn]", HttpUtility.HtmlEncode(claim_details.Comments));
                        html_text = html_text.Replace("[hrs]", HttpUtility.HtmlEncode(claim_details.Hours));
                        html_text = html_text.Replace("[dor]", HttpUtility.HtmlEncode(claim_details.RepairDate));
                        html_text = html_text.Replace("[lr_no]", HttpUtility.HtmlEncode(claim_details.LRNo));
                        html_text = html_text.Replace("[transporter]", HttpUtility.HtmlEncode(claim_details.Transporter));
                        html_text = html_text.Replace("[rcpt_date]", HttpUtility.HtmlEncode(claim_details.ReceiptDate));
                        html_text = html_text.Replace("[lr_date]", HttpUtility.HtmlEncode(claim_details.LRDate));
                        html_text = html_text.Replace("[noc]", claim_details.NoofCases.ToString());
                        html_text = html_text.Replace("[claim_status]", HttpUtility.HtmlEncode(claim_details.ClaimStatus));
                        html_text = html_text.Replace("[appr_by]", HttpUtility.HtmlEncode(claim_details.ApprovedBy));
                        html_text = html_text.Replace("[appr_name]", HttpUtility.HtmlEncode(claim_details.ApprovedName));
                        html_text = html_text.Replace("[appr_remarks]", HttpUtility.HtmlEncode(claim_details.ApprovedRemarks));
                        html_text = html_text.Replace("[appr_date]", HttpUtility.HtmlEncode(claim_details.ApprovedDate));
                        html_text = html_text.Replace("[appr_by_2]", HttpUtility.HtmlEncode(claim_details.ApprovedBy2));
                        html_text = html_text.Replace("[appr_name_2]", HttpUtility.HtmlEncode(claim_details.ApprovedName2));
                        html_text = html_text.Replace("[appr_remarks_2]", HttpUtility.HtmlEncode(claim_details.ApprovedRemarks2));
                        html_text = html_text.Replace("[appr_date_2]", HttpUtility.HtmlEncode(claim_details.ApprovedDate2));
                        html_text = html_text.Replace("[rej_desc]", HttpUtility.HtmlEncode(claim_details.RejectionDesc));
                        html_text = html_text.Replace("[GwReason]", HttpUtility.HtmlEncode(claim_details.GwReason));
                        html_text = html_text.Replace("[GwShare]", HttpUtility.HtmlEncode(claim_details.GwShare));
                        html_text = html_text.Replace("[cn_no]", HttpUtility.HtmlEncode(claim_details.TaxInvoiceCreditNo));
                        html_text = html_text.Replace("[cd_date]", HttpUtility.HtmlEncode(claim_details.TaxInvoiceCreditDate));
                        // The failure type is lowercased and compared with "p.d.i". For that value
                        // the complaint heading reads Complaint and [pdi_heading_tr] receives
                        // none; every other value, null or empty included, gets the customer
                        // heading and an empty string.
                        if (claim_details.FailureType != null && claim_details.FailureType != "" && claim_details.FailureType.ToString().ToLower() == "p.d.i")
                        {
                            html_text = html_text.Replace("[cust_cmplHeading]", "Complaint");
                            html_text = html_text.Replace("[pdi_heading_tr]", "none");
                        }
                        else
                        {
                            html_text = html_text.Replace("[cust_cmplHeading]", "Customer's complaint");
                            html_text = html_text.Replace("[pdi_heading_tr]", "");
                        }
                        // The share and reason labels appear only for non-empty values, so blank
                        // values leave no stray label. Each branch also fills one of the two
                        // separator markers with a colon or an empty string.
                        if (claim_details.GwShare != "" && claim_details.GwShare != null)
                        {
                            html_text = html_text.Replace("[GwShareTr]", "Amount Share by Zalbevan (%)");
                            html_text = html_text.Replace("[GwReasonTrComma]", ":");
                        }
                        else
                        {
                            html_text = html_text.Replace("[GwShareTr]", "");
                            html_text = html_text.Replace("[GwReasonTrComma]", "");
                        }
                        if (claim_details.GwReason != "" && claim_details.GwReason != null)
                        {
                            html_text = html_text.Replace("[GwReasonTr]", "Reason");
                            html_text = html_text.Replace("[GwShareTrComma]", ":");
                        }
                        else
                        {
                            html_text = html_text.Replace("[GwReasonTr]", "");
                            html_text = html_text.Replace("[GwShareTrComma]", "");
                        }
                        // Only the exact string "Y" selects the FM heading; anything else, null or
                        // lowercase "y" included, gets the tractor heading.
                        if (claim_details.is_machinery == "Y")
                        {
                            html_text = html_text.Replace("[chasis_no_heading]", "FM Serial No");
                        }
                        else
                        {
                            html_text = html_text.Replace("[chasis_no_heading]", "Tractor Serial No");
                        }
                        // Sections are shown or hidden by writing block or none into a display
                        // marker. When the parts list is null or empty, the section stays none and
                        // [parts] receives an empty string.
                        string part_disply = "none";
                        if (claim_details.Parts != null && claim_details.Parts.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // The row template is read once and filled for each part. Because
                            // Replace leaves th_text unchanged, every row starts from the clean
                            // template. Amounts go through FormatAmountWithoutComma, numbers
                            // through ToString and text through HtmlEncode.
                            string th_text = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.WarrantyClaimPartHtmlPath));
                            foreach (M_Warranty_Claim_Part p in claim_details.Parts)
                            {
                                sb.Append(th_text.Replace("[srl_no]", p.SrNo.ToString()).
                                    Replace("[part_no]", HttpUtility.HtmlEncode(p.PartNo)).
                                    Replace("[part_desc]", HttpUtility.HtmlEncode(p.PartDesc)).
                                    Replace("[qty]", p.Qty.ToString()).
                                    Replace("[amt]", CDMS.Common.Common.FormatAmountWithoutComma(p.Amount)).
                                    Replace("[make_code]", HttpUtility.HtmlEncode(p.MakeCode)).
                                    Replace("[defect_code]", HttpUtility.HtmlEncode(p.DefectCode)).
                                    Replace("[foc]", HttpUtility.HtmlEncode(p.FOC)));
                            }
                            Parts = sb.ToString();
                            part_disply = "block";
                        }
                        html_text = html_text.Replace("[part_dsply]", part_disply);
                        html_text = html_text.Replace("[parts]", Parts);

                        // The same variable is reset and reused for the labour section, so the
                        // parts result cannot carry over into [lbr_dsply].
                        part_disply = "none";
                        if (claim_details.Labours != null && claim_details.Labours.Any())
                        {
                            part_disply = "block";
                            StringBuilder sb = new StringBuilder();
                            string th_text = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.WarrantyClaimLabourHtmlPath));
                            foreach (M_Warranty_Claim_Labour l in claim_details.Labours)
                            {
                                sb.Append(th_text.Replace("[srl_no]", l.SrNo.ToString()).
                                    Replace("[lbr_code]", HttpUtility.HtmlEncode(l.LabourCode)).
                                    Replace("[make_code]", HttpUtility.HtmlEncode(l.MakeCode)).
                                    Replace("[defect_code]", HttpUtility.HtmlEncode(l.DefectCode)).
                                    Replace("[lbr_desc]", HttpUtility.HtmlEncode(l.LabourDesc)).
                                    Replace("[amt]", CDMS.Common.Common.FormatAmountWithoutComma(l.Amount)));
                            }
                            Labours = sb.ToString();
                        }
                        html_text = html_text.Replace("[lbr_dsply]", part_disply);
                        html_text = html_text.Replace("[labours]", Labours);

                        // These defaults are written into the template further down for every
                        // PdfType. The credit/debit and partial-rejection markers therefore end up
                        // as none and empty unless type 2 or 6 fills them.
                        string claimCDDisplay = "none";
                        string strCreditDebitsPart = string.Empty;
                        string strDebitCreditStatus = string.Empty;
                        string claim_status_prnt = "";

                        string PartialRejectionTaxInvoiceDisplay = "none";
                        string TaxInvoicePartialRejection = string.Empty;

                        // Types 2 and 6 share the credit/debit table and the CreditDebitGrandTotal
                        // totals. Type 2 labels the status Credit, and type 6 sets it to Partial
                        // Rejection below.
                        if (req.PdfType == 2 || req.PdfType == 6)
                        {
                            if (req.PdfType == 2)
                            {
                                claim_status_prnt = "Credit";
                            }

                            if (claim_details.CreditDebits != null && claim_details.CreditDebits.Any())
                            {
                                claimCDDisplay = "block";
                                StringBuilder sbcredit = new StringBuilder();
                                // Rows are numbered 1, 2, 3 in list order from this counter, not
                                // from any number stored on the rows.
                                Int16 srNo = 1;

                                string th_text_Credit = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.CreditDebitDetails));
                                foreach (var creditpart in claim_details.CreditDebits)
                                {
                                    sbcredit.Append(th_text_Credit.Replace("[credit_debit_srno]", srNo.ToString()).Replace("[credit_debit_no]", HttpUtility.HtmlEncode(creditpart.CredtDebitNo)).Replace("[credit_debit_date]", HttpUtility.HtmlEncode(creditpart.CredtDebitDate)).Replace("[credit_claim_part_code]", HttpUtility.HtmlEncode(creditpart.Part)).Replace("[credit_claim_part_desc]", HttpUtility.HtmlEncode(creditpart.PartDescription)).
                                        Replace("[credit_qty]", creditpart.Qty.ToString()).Replace("[credit_debit_amount]", CDMS.Common.Common.FormatAmountWithoutComma(creditpart.Amount)));
                                    srNo++;
                                    // Overwritten on every row, so after the loop it holds the
                                    // last row's encoded value; with no rows it stays empty.
                                    TaxInvoicePartialRejection = HttpUtility.HtmlEncode(creditpart.PartialRejectionTaxInvoice);
                                }

                                strCreditDebitsPart = sbcredit.ToString();

                            }

                            if (req.PdfType == 6)
                            {

                                claim_status_prnt = "Partial Rejection";
                                PartialRejectionTaxInvoiceDisplay = "block";
                            }

                            html_text = html_text.Replace("[claim_CD_status]", claim_status_prnt);
                            html_text = html_text.Replace("[CreditGrandAmount]", CDMS.Common.Common.FormatAmountWithoutComma(claim_details.CreditDebitGrandTotal));
                            // The grand total is written twice: once formatted as an amount and
                            // once spelled out through NumberToWord.
                            html_text = html_text.Replace("[CreditGrandAmountInWords]", CDMS.Common.NumberToWord.ConvertNumberToWord(claim_details.CreditDebitGrandTotal));
                        }


                        html_text = html_text.Replace("[PartialRejectionTaxInvoiceTr]", PartialRejectionTaxInvoiceDisplay);
                        html_text = html_text.Replace("[PartialRejectionTaxInvoice]", TaxInvoicePartialRejection);

                        html_text = html_text.Replace("[claim_CD_display]", claimCDDisplay);
                        html_text = html_text.Replace("[Credit_Debit_Details]", strCreditDebitsPart);


                        // Defaults for the rejection table and the AddField2 row; they are written
                        // into the template for every PdfType.
                        string claimSapRejectDisplay = "none";
                        string strSapRejectionPart = string.Empty;
                        string addField2Display = "none";

                        #region  // sap rejection
                        // Type 3 builds the rejection table from WarrantySapRejections with its
                        // own row template and takes its totals from CreditDebitGrandTotalRej. The
                        // AddField2 row is shown for this type even when the list is empty.
                        if (req.PdfType == 3)
                        {
                            addField2Display = "block";
                            if (claim_details.WarrantySapRejections != null && claim_details.WarrantySapRejections.Any())
                            {
                                claimSapRejectDisplay = "block";
                                StringBuilder sbsaprejection = new StringBuilder();
                                Int16 srNo = 1;

                                string th_text_sapreject = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.SapRejectionDetails));
                                foreach (var sappart in claim_details.WarrantySapRejections)
                                {
                                    sbsaprejection.Append(th_text_sapreject.Replace("[credit_debit_srno]", srNo.ToString())
                                        .Replace("[credit_claim_part_code]", HttpUtility.HtmlEncode(sappart.Part.ToString()))
                                        .Replace("[credit_debit_no]", HttpUtility.HtmlEncode(sappart.CredtDebitNo.ToString()))
                                        .Replace("[credit_debit_date]", HttpUtility.HtmlEncode(sappart.CredtDebitDate.ToString()))
                                        .Replace("[credit_qty]", sappart.Qty.ToString())
                                        .Replace("[RejectedCode]", HttpUtility.HtmlEncode(sappart.RejectedCode))
                                        .Replace("[RejectedReason]", HttpUtility.HtmlEncode(sappart.RejectedReason))
                                        .Replace("[credit_debit_amount]", CDMS.Common.Common.FormatAmountWithoutComma(sappart.Amount)));
                                    srNo++;
                                }
                                strSapRejectionPart = sbsaprejection.ToString();
                            }
                            // The status and total markers are filled outside the list check, so
                            // they get values even when there are no rejection rows.
                            claim_status_prnt = "Rejection";
                            html_text = html_text.Replace("[claim_CD_status]", claim_status_prnt);
                            html_text = html_text.Replace("[CreditGrandAmount]", CDMS.Common.Common.FormatAmountWithoutComma(claim_details.CreditDebitGrandTotalRej));
                            html_text = html_text.Replace("[CreditGrandAmountInWords]", CDMS.Common.NumberToWord.ConvertNumberToWord(claim_details.CreditDebitGrandTotalRej));

                        }

                        html_text = html_text.Replace("[claim_sap_Rejection_display]", claimSapRejectDisplay);
                        html_text = html_text.Replace("[Sap_Rejection_Details]", strSapRejectionPart);

                        html_text = html_text.Replace("[AddField2Tr]", addField2Display);
                        html_text = html_text.Replace("[AddField2]", claim_details.AddField2);

                        #endregion

                        // The save pattern gives the folder the file is written to, and the get
                        // pattern gives the URL prefix returned to callers. Both take CompanyId as
                        // {0} and DealerId as {1}.
                        string path = Zalbevan.CDMS.Common.Common.WarrantyClaimSavePath;
                        string serv_url = Zalbevan.CDMS.Common.Common.WarrantyClaimGetPath;
                        string savePath = string.Format(path, req.CompanyId, req.DealerId);
                        string getPath = string.Format(serv_url, req.CompanyId, req.DealerId);
                        // For ClaimNo C, ChasisNo S and tick count T, the name is
                        // AlphaNumericOnly(C)_AlphaNumericOnly(S)_T.pdf. The tick count keeps
                        // repeated builds of the same claim from sharing a name. pdf_name is a ref
                        // parameter, so the caller receives this name as well.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf",
                                        Zalbevan.CDMS.Common.Common.AlphaNumericOnly(claim_details.ClaimNo),
                                        Zalbevan.CDMS.Common.Common.AlphaNumericOnly(claim_details.ChasisNo),
                                        DateTime.Now.Ticks.ToString());
                        // An empty result from SaveHTMLtoPDF is treated as a failed render. It
                        // becomes an error message and the return value stays empty.
                        pdf_path = FileUploadHelper.SaveHTMLtoPDF(html_text, savePath, pdf_name, getPath);
                        if (string.IsNullOrEmpty(pdf_path))
                        {
                            msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (return_id == 0)
                    {
                        // Code 0 means no new build: the URL joins the get pattern with the
                        // pdf_name the lookup returned.
                        pdf_path = string.Format(Zalbevan.CDMS.Common.Common.WarrantyClaimGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (return_id == (int)ReturnCode.ExceptionOccured)
                    {
                        // The remaining codes map to formatted failure strings in msg, and any
                        // code not listed gets the generic message.
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (return_id == (int)ReturnCode.InvalidUser)
                    {
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (return_id == (int)ReturnCode.NoRecordFound)
                    {
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Claim");
                    }
                    else
                    {
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the build, such as a template file that cannot be read, ends
                // here as an error message. pdf_path is still empty at this point, because every
                // statement that can throw runs before it is set.
                msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetClaimPDFUrl", ex);
            }

            return pdf_path;
        }


        /// <summary>
        /// Uses the same request check and response shape as GetWarrantyClaimPDF, but the URL comes
        /// from GetTaxInvoicePDFUrl. A non-empty URL goes to Text with the success status;
        /// otherwise its message, or a generic failure, goes to Type.
        /// </summary>
        [HttpPost]
        [Route("GetWarrantyTaxInvoicePDF")]
        [ResponseType(typeof(Response))]
        public Response GetWarrantyTaxInvoicePDF(M_Get_Warranty_Tax_Invoice_PDF req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0
                            && req.CompanyId > 0 && req.DealerId > 0
                            && req.ClaimId > 0)
                {
                    string msg = string.Empty, email = string.Empty; string pdf_name = string.Empty;
                    string pdf_url = GetTaxInvoicePDFUrl(req, ref msg, ref email, ref pdf_name);
                    if (!string.IsNullOrEmpty(pdf_url))
                    {
                        response.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                        response.Text = pdf_url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = msg;
                    }
                    else
                    {
                        response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged under this endpoint's name and reported with the Error
                // code rather than the Fail code used for invalid input.
                response.Type = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetWarrantyTaxInvoicePDF", ex);
            }

            return response;
        }


    }
}
