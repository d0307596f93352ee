/*
 * Turns a warranty claim into a PDF and exposes a few related service endpoints. FM_GetClaimPDFUrl
 * fetches claim details through _ServiceManagementService and picks an HTML template by PdfType.
 * It fills the template's bracketed placeholders with HTML-encoded claim data and with repeated
 * row fragments for parts, labour, credit/debit and SAP rejection lines, then passes the HTML to
 * FileUploadHelper.SaveHTMLtoPDF and returns the resulting URL. The public actions share one
 * pattern: check ids, call the service, and turn its integer code or list into a Response whose
 * Type holds success or a formatted failure and whose Text holds the payload. Each action catches
 * exceptions, logs them through log and returns an error response instead of throwing.
 */
#region Using NameSpaces
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Web;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
#endregion
namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region Private Methods

        /// <summary>
        /// Builds the claim PDF and returns its URL, or an empty string when nothing was produced,
        /// so callers must read msg to learn why. email comes back from the service call. pdf_name
        /// is both an input to that call and an output: on the rendering path it is overwritten
        /// with a fresh name, and on the Code == 0 path the service's value is used to build the
        /// URL.
        /// </summary>
        private string FM_GetClaimPDFUrl(M_Get_Warranty_Claim_PDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string FileUrl = string.Empty;
            string strImagesT = string.Empty;
            string laboursString = string.Empty;
            try
            {
                // All five ids must be positive; otherwise no service call is made and msg gets
                // InvalidInput. req is passed whole to the service.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ClaimId > 0)
                {
                    // Starts at -2, so if the service leaves it untouched the outcome maps to the
                    // "Invalid Claim" message below.
                    int Code = -2;
                    // Besides the details, the service sets Code, pdf_name and email by reference.
                    M_Warranty_Claim_Details ClaimDetails = _ServiceManagementService.FM_GetWarrantyClaimDetails(req, ref Code, ref pdf_name, ref email);
                    // A positive code with non-null details leads to rendering. A positive code
                    // with null details falls to the last else below and yields "Some issue
                    // occured", because it matches none of 0, -99, -1 or -2.
                    if (Code > 0 && ClaimDetails != null)
                    {
                        string htmlText = "";
                        // PdfType selects the template: 2, 3 and 6 share the SAP rejection
                        // template, 4 uses WarrantyClaimMM, and every other value, including 0 and
                        // negatives, uses the standard claim template. Template paths are virtual
                        // and resolved with Server.MapPath, so a current HttpContext is required.
                        if (req.PdfType == 2 || req.PdfType == 3 || req.PdfType == 6)
                        {
                            htmlText = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyClaimSapRejHtmlPath));
                        }
                        else if (req.PdfType == 4)
                        {
                            htmlText = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyClaimMM));
                        }
                        else
                        {
                            htmlText = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyClaimHtmlPath));
                        }

                        //Dealer Logo Support Fix for Multiple Dealer
                        string dealerLogo = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        // Stays empty when the dealer has no logo file name, so [Dealerlogo]
                        // becomes an empty string; otherwise it is the BaseUrl app setting
                        // followed by /Content/DealerLogo/ and the file name.
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(dealerLogo))
                        {
                            dealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogo;
                        }
                        // Loads AppConfiguration before LogoSrc and CompanyName are read on the
                        // next lines; those two values are inserted without HTML encoding, unlike
                        // the claim fields that follow.
                        ConfigurationLoader.LoadAppConfiguration();

                        htmlText = htmlText.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        htmlText = htmlText.Replace("[Dealerlogo]", dealerLogoSrc);
                        htmlText = htmlText.Replace("[brand_name]", AppConfiguration.CompanyName);

                        // Claim fields are HtmlEncoded before insertion, so characters such as <
                        // or & become entities in the markup. String.Replace swaps every
                        // occurrence of a tag, so a tag used twice in a template is filled in both
                        // places.
                        htmlText = htmlText.Replace("[dlr_name]", HttpUtility.HtmlEncode(ClaimDetails.DealerName));
                        htmlText = htmlText.Replace("[dlr_loc]", HttpUtility.HtmlEncode(ClaimDetails.DealerLocation));
                        htmlText = htmlText.Replace("[dlr_desc]", HttpUtility.HtmlEncode(ClaimDetails.DealerDescription));
                        htmlText = htmlText.Replace("[dlr_gst]", HttpUtility.HtmlEncode(ClaimDetails.DealerGST.ToUpper()));
                        htmlText = htmlText.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(ClaimDetails.DealerAddress));
                        htmlText = htmlText.Replace("[dlr_pin]", HttpUtility.HtmlEncode(ClaimDetails.DealerPincode));
                        htmlText = htmlText.Replace("[dlr_phno]", HttpUtility.HtmlEncode(ClaimDetails.DealerPhoneNo));
                        htmlText = htmlText.Replace("[wc_no]", HttpUtility.HtmlEncode(ClaimDetails.ClaimNo));
                        htmlText = htmlText.Replace("[ti_no]", HttpUtility.HtmlEncode(ClaimDetails.TaxInvoiceNo));
                        htmlText = htmlText.Replace("[new_ti_no]", HttpUtility.HtmlEncode(ClaimDetails.NewTaxInvoiceNo));
                        htmlText = htmlText.Replace("[tof]", HttpUtility.HtmlEncode(ClaimDetails.FailureType));
                        htmlText = htmlText.Replace("[wc_date]", HttpUtility.HtmlEncode(ClaimDetails.ClaimDate));
                        htmlText = htmlText.Replace("[ti_date]", HttpUtility.HtmlEncode(ClaimDetails.TaxInvoiceDate));
                        htmlText = htmlText.Replace("[new_ti_date]", HttpUtility.HtmlEncode(ClaimDetails.NewTaxInvoiceDate));
                        htmlText = htmlText.Replace("[ao_name]", HttpUtility.HtmlEncode(ClaimDetails.AOName));
                        htmlText = htmlText.Replace("[dlr_code]", HttpUtility.HtmlEncode(ClaimDetails.DealerCode));
                        htmlText = htmlText.Replace("[cust_name]", HttpUtility.HtmlEncode(ClaimDetails.CustomerName));
                        htmlText = htmlText.Replace("[cust_phno]", HttpUtility.HtmlEncode(ClaimDetails.CustomerPhone));
                        htmlText = htmlText.Replace("[jc_no]", HttpUtility.HtmlEncode(ClaimDetails.JobcardNo));
                        htmlText = htmlText.Replace("[inv_no]", HttpUtility.HtmlEncode(Convert.ToString(ClaimDetails.InvoiceNo)));
                        htmlText = htmlText.Replace("[inv_date]", HttpUtility.HtmlEncode(ClaimDetails.InvoiceDate));
                        htmlText = htmlText.Replace("[chasis_no]", HttpUtility.HtmlEncode(ClaimDetails.ChasisNo));
                        htmlText = htmlText.Replace("[eng_no]", HttpUtility.HtmlEncode(ClaimDetails.EngineNo));
                        htmlText = htmlText.Replace("[model]", HttpUtility.HtmlEncode(ClaimDetails.Model));
                        htmlText = htmlText.Replace("[awdd_date]", HttpUtility.HtmlEncode(ClaimDetails.AWDDDate));
                        htmlText = htmlText.Replace("[oatof]", HttpUtility.HtmlEncode(ClaimDetails.FailureOperation));
                        htmlText = htmlText.Replace("[cmpl_date]", HttpUtility.HtmlEncode(ClaimDetails.ComplaintDate));

                        htmlText = htmlText.Replace("[cust_cmpl]", HttpUtility.HtmlEncode(ClaimDetails.Complaint));
                        htmlText = htmlText.Replace("[dlr_obsrv]", HttpUtility.HtmlEncode(ClaimDetails.Observation));
                        htmlText = htmlText.Replace("[actn_tkn]", HttpUtility.HtmlEncode(ClaimDetails.Comments));

                        htmlText = htmlText.Replace("[hrs]", HttpUtility.HtmlEncode(ClaimDetails.Hours));
                        htmlText = htmlText.Replace("[dor]", HttpUtility.HtmlEncode(ClaimDetails.RepairDate));
                        htmlText = htmlText.Replace("[lr_no]", HttpUtility.HtmlEncode(ClaimDetails.LRNo));
                        htmlText = htmlText.Replace("[transporter]", HttpUtility.HtmlEncode(ClaimDetails.Transporter));
                        htmlText = htmlText.Replace("[rcpt_date]", HttpUtility.HtmlEncode(ClaimDetails.ReceiptDate));
                        htmlText = htmlText.Replace("[lr_date]", HttpUtility.HtmlEncode(ClaimDetails.LRDate));
                        htmlText = htmlText.Replace("[noc]", ClaimDetails.NoofCases.ToString());
                        htmlText = htmlText.Replace("[claim_status]", HttpUtility.HtmlEncode(ClaimDetails.ClaimStatus));
                        htmlText = htmlText.Replace("[appr_by]", HttpUtility.HtmlEncode(ClaimDetails.ApprovedBy));
                        htmlText = htmlText.Replace("[appr_name]", HttpUtility.HtmlEncode(ClaimDetails.ApprovedName));
                        htmlText = htmlText.Replace("[appr_remarks]", HttpUtility.HtmlEncode(ClaimDetails.ApprovedRemarks));
                        htmlText = htmlText.Replace("[appr_date]", HttpUtility.HtmlEncode(ClaimDetails.ApprovedDate));
                        // Second-approval fields use separate tags. Each tag ends with its closing
                        // bracket, so replacing [appr_by] earlier leaves [appr_by_2] intact.
                        htmlText = htmlText.Replace("[appr_by_2]", HttpUtility.HtmlEncode(ClaimDetails.ApprovedBy2));
                        htmlText = htmlText.Replace("[appr_name_2]", HttpUtility.HtmlEncode(ClaimDetails.ApprovedName2));
                        htmlText = htmlText.Replace("[appr_remarks_2]", HttpUtility.HtmlEncode(ClaimDetails.ApprovedRemarks2));
                        htmlText = htmlText.Replace("[appr_date_2]", HttpUtility.HtmlEncode(ClaimDetails.ApprovedDate2));

                        htmlText = htmlText.Replace("[rej_desc]", HttpUtility.HtmlEncode(ClaimDetails.RejectionDesc));

                        htmlText = htmlText.Replace("[GwReason]", HttpUtility.HtmlEncode(ClaimDetails.GwReason));
                        htmlText = htmlText.Replace("[GwShare]", HttpUtility.HtmlEncode(ClaimDetails.GwShare));

                        htmlText = htmlText.Replace("[cn_no]", HttpUtility.HtmlEncode(ClaimDetails.TaxInvoiceCreditNo));
                        htmlText = htmlText.Replace("[cd_date]", HttpUtility.HtmlEncode(ClaimDetails.TaxInvoiceCreditDate));

                        // ToLower makes the test case-insensitive, so "P.D.I" and "p.d.i" both
                        // count as PDI. For PDI the heading reads "Complaint" and [pdi_heading_tr]
                        // gets "none", the same value used below for hidden sections; for any
                        // other failure type, including null or empty, that tag is blanked.
                        if (ClaimDetails.FailureType != null && ClaimDetails.FailureType != "" && ClaimDetails.FailureType.ToString().ToLower() == "p.d.i")
                        {
                            htmlText = htmlText.Replace("[cust_cmplHeading]", "Complaint");
                            htmlText = htmlText.Replace("[pdi_heading_tr]", "none");
                        }
                        else
                        {
                            htmlText = htmlText.Replace("[cust_cmplHeading]", "Customer's complaint");
                            htmlText = htmlText.Replace("[pdi_heading_tr]", "");
                        }

                        // A non-empty GwShare fills both the share label and the [GwReasonTrComma]
                        // colon, and a non-empty GwReason fills the reason label and the
                        // [GwShareTrComma] colon. Each label-and-colon pair is either filled
                        // together or blanked together.
                        if (ClaimDetails.GwShare != "" && ClaimDetails.GwShare != null)
                        {
                            htmlText = htmlText.Replace("[GwShareTr]", "Amount Share by Zalbevan (%)");
                            htmlText = htmlText.Replace("[GwReasonTrComma]", ":");
                        }
                        else
                        {
                            htmlText = htmlText.Replace("[GwShareTr]", "");
                            htmlText = htmlText.Replace("[GwReasonTrComma]", "");
                        }
                        if (ClaimDetails.GwReason != "" && ClaimDetails.GwReason != null)
                        {
                            htmlText = htmlText.Replace("[GwReasonTr]", "Reason");
                            htmlText = htmlText.Replace("[GwShareTrComma]", ":");
                        }
                        else
                        {
                            htmlText = htmlText.Replace("[GwReasonTr]", "");
                            htmlText = htmlText.Replace("[GwShareTrComma]", "");
                        }

                        // Only the exact, case-sensitive value "Y" switches the serial-number
                        // heading to FM; null, "y" or any other value gives the tractor heading.
                        if (ClaimDetails.is_machinery == "Y")
                        {
                            htmlText = htmlText.Replace("[chasis_no_heading]", "FM Serial No");
                        }
                        else
                        {
                            htmlText = htmlText.Replace("[chasis_no_heading]", "Tractor Serial No");
                        }

                        // Repeated sections are shown or hidden by substituting a display value:
                        // "none" by default and "block" once at least one row is rendered.
                        string strDisplay = "none";

                        // Each part row is a copy of the part fragment with its own tags replaced,
                        // appended in list order. The fragment file is read only when there is at
                        // least one part; with none, [parts] becomes empty and the section stays
                        // hidden.
                        if (ClaimDetails.Parts != null && ClaimDetails.Parts.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string strPart = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyClaimPartHtmlPath));
                            foreach (var part in ClaimDetails.Parts)
                            {
                                // Amounts go through FormatAmountWithoutComma and numbers through
                                // ToString; only the text fields are HTML-encoded.
                                sb.Append(strPart.Replace("[srl_no]", part.SrNo.ToString()).Replace("[part_no]", HttpUtility.HtmlEncode(part.PartNo)).Replace("[part_desc]", HttpUtility.HtmlEncode(part.PartDesc)).Replace("[qty]", part.Qty.ToString())
                                    .Replace("[amt]", Common.Common.FormatAmountWithoutComma(part.Amount)).Replace("[make_code]", HttpUtility.HtmlEncode(part.MakeCode)).Replace("[defect_code]", HttpUtility.HtmlEncode(part.DefectCode)).Replace("[foc]", HttpUtility.HtmlEncode(part.FOC)));
                            }

                            // strImagesT holds the concatenated part rows.
                            strImagesT = sb.ToString();
                            strDisplay = "block";
                        }

                        htmlText = htmlText.Replace("[part_dsply]", strDisplay);
                        htmlText = htmlText.Replace("[parts]", strImagesT);

                        // Reset so the labour section starts hidden whether or not parts were
                        // shown.
                        strDisplay = "none";

                        // Labour rows are built the same way from their own fragment. The serial
                        // number comes from each labour item, unlike the credit/debit and SAP rows
                        // below, which number themselves.
                        if (ClaimDetails.Labours != null && ClaimDetails.Labours.Any())
                        {
                            strDisplay = "block";
                            StringBuilder sb2 = new StringBuilder();
                            string strLabour = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.WarrantyClaimLabourHtmlPath));
                            foreach (var labour in ClaimDetails.Labours)
                            {
                                sb2.Append(strLabour.Replace("[srl_no]", labour.SrNo.ToString()).Replace("[lbr_code]", HttpUtility.HtmlEncode(labour.LabourCode)).Replace("[make_code]", HttpUtility.HtmlEncode(labour.MakeCode))
                            .Replace("[defect_code]", HttpUtility.HtmlEncode(labour.DefectCode)).Replace("[lbr_desc]", HttpUtility.HtmlEncode(labour.LabourDesc)).Replace("[amt]", Common.Common.FormatAmountWithoutComma(labour.Amount)));
                            }
                            laboursString = sb2.ToString();
                        }


                        // [lbr_dsply] is "block" only when at least one labour item exists;
                        // otherwise [labours] becomes empty.
                        htmlText = htmlText.Replace("[lbr_dsply]", strDisplay);
                        htmlText = htmlText.Replace("[labours]", laboursString);

                        //Credit Debit
                        string claimCreDebDisplay = "none";
                        string Credit_Debit_Details = "";
                        string claim_CD_status = "";
                        string PartialRejectionTaxInvoice = "none";
                        string PartialRejectionTaxInvoiceDisplay = "";
                        // Credit/debit rows are rendered only for PdfType 2 or 6. Type 2 labels
                        // the section "Credit"; type 6 sets the label to "Partial Rejection" and
                        // shows the partial rejection tax invoice row. For other types the status,
                        // grand amount and amount-in-words tags are not replaced here.
                        if (req.PdfType == 2 || req.PdfType == 6)
                        {

                            if (req.PdfType == 2)
                            {
                                claim_CD_status = "Credit";
                            }
                            if (ClaimDetails.CreditDebits != null && ClaimDetails.CreditDebits.Any())
                            {
                                claimCreDebDisplay = "block";
                                StringBuilder CreditDebitBuilder = new StringBuilder();
                                // Serial numbers are a counter starting at 1, not a value from the
                                // data, so three entries are numbered 1, 2 and 3.
                                int SrNo = 1;
                                string strCreDebDet = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.CreditDebitDetails));
                                foreach (var part in ClaimDetails.CreditDebits)
                                {
                                    CreditDebitBuilder.Append(strCreDebDet.Replace("[credit_debit_srno]", SrNo.ToString()).Replace("[credit_debit_no]", HttpUtility.HtmlEncode(part.CredtDebitNo)).Replace("[credit_debit_date]", HttpUtility.HtmlEncode(part.CredtDebitDate))
                                        .Replace("[credit_claim_part_code]", HttpUtility.HtmlEncode(part.Part)).Replace("[credit_claim_part_desc]", HttpUtility.HtmlEncode(part.PartDescription))
                                        .Replace("[credit_qty]", part.Qty.ToString()).Replace("[credit_debit_amount]", Common.Common.FormatAmountWithoutComma(part.Amount)));
                                    SrNo++;
                                    // Overwritten on every pass, so the tax invoice shown is the
                                    // one on the last credit/debit entry. With one entry it is
                                    // that entry's value, and with none it stays empty.
                                    PartialRejectionTaxInvoiceDisplay = part.PartialRejectionTaxInvoice;
                                }

                                Credit_Debit_Details = CreditDebitBuilder.ToString();
                            }
                            if (req.PdfType == 6)
                            {
                                claim_CD_status = "Partial Rejection";
                                PartialRejectionTaxInvoice = "block";
                            }
                            htmlText = htmlText.Replace("[claim_CD_status]", claim_CD_status);
                            htmlText = htmlText.Replace("[CreditGrandAmount]", Common.Common.FormatAmountWithoutComma(ClaimDetails.CreditDebitGrandTotal));
                            // The grand total is written twice: formatted as a number and spelled
                            // out by NumberToWord.ConvertNumberToWord.
                            htmlText = htmlText.Replace("[CreditGrandAmountInWords]", NumberToWord.ConvertNumberToWord(ClaimDetails.CreditDebitGrandTotal));
                        }

                        // These four tags are replaced for every PdfType, so types other than 2
                        // and 6 get "none" displays and empty details.
                        htmlText = htmlText.Replace("[PartialRejectionTaxInvoiceTr]", PartialRejectionTaxInvoice);
                        htmlText = htmlText.Replace("[PartialRejectionTaxInvoice]", HttpUtility.HtmlEncode(PartialRejectionTaxInvoiceDisplay));
                        htmlText = htmlText.Replace("[claim_CD_display]", claimCreDebDisplay);
                        htmlText = htmlText.Replace("[Credit_Debit_Details]", Credit_Debit_Details);

                        //S A P  Rejection
                        string strSapRejectionDisplay = "none";
                        string SapRejectionDetails = "";
                        string AddField2TrDisplay = "none";
                        // PdfType 3 renders SAP rejection rows and shows the AddField2 row. It
                        // uses the fixed label "Rejection" and the CreditDebitGrandTotalRej total
                        // instead of CreditDebitGrandTotal.
                        if (req.PdfType == 3)
                        {
                            AddField2TrDisplay = "block";

                            if (ClaimDetails.WarrantySapRejections != null && ClaimDetails.WarrantySapRejections.Any())
                            {
                                strSapRejectionDisplay = "block";
                                StringBuilder SapRejectionBuilder = new StringBuilder();
                                int SrNo = 1;
                                string strSapRejDet = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SapRejectionDetails));
                                foreach (var part in ClaimDetails.WarrantySapRejections)
                                {
                                    // SAP rows reuse the credit/debit tag names for serial number,
                                    // part, number, date, quantity and amount, and add the
                                    // rejected code and reason.
                                    SapRejectionBuilder.Append(strSapRejDet.Replace("[credit_debit_srno]", SrNo.ToString()).Replace("[credit_claim_part_code]", HttpUtility.HtmlEncode(part.Part.ToString())).Replace("[credit_debit_no]", HttpUtility.HtmlEncode(part.CredtDebitNo.ToString()))
                                        .Replace("[credit_debit_date]", HttpUtility.HtmlEncode(part.CredtDebitDate.ToString())).Replace("[credit_qty]", part.Qty.ToString())
                                        .Replace("[RejectedCode]", HttpUtility.HtmlEncode(part.RejectedCode)).Replace("[RejectedReason]", HttpUtility.HtmlEncode(part.RejectedReason)).Replace("[credit_debit_amount]", Common.Common.FormatAmountWithoutComma(part.Amount)));
                                    SrNo++;
                                }
                                SapRejectionDetails = SapRejectionBuilder.ToString();
                            }
                            // PdfType 3 never enters the credit/debit branch above, so
                            // [claim_CD_status] and the grand-amount tags are still unreplaced
                            // here and are filled only by these lines.
                            htmlText = htmlText.Replace("[claim_CD_status]", "Rejection");
                            htmlText = htmlText.Replace("[CreditGrandAmount]", Common.Common.FormatAmountWithoutComma(ClaimDetails.CreditDebitGrandTotalRej));
                            htmlText = htmlText.Replace("[CreditGrandAmountInWords]", NumberToWord.ConvertNumberToWord(ClaimDetails.CreditDebitGrandTotalRej));
                        }
                        htmlText = htmlText.Replace("[claim_sap_Rejection_display]", strSapRejectionDisplay);
                        htmlText = htmlText.Replace("[Sap_Rejection_Details]", SapRejectionDetails);

                        htmlText = htmlText.Replace("[AddField2Tr]", AddField2TrDisplay);
                        // AddField2 is inserted for every PdfType; only the display of its row
                        // depends on PdfType 3.
                        htmlText = htmlText.Replace("[AddField2]", HttpUtility.HtmlEncode(ClaimDetails.AddField2));

                        // Both paths are format strings that take CompanyId and DealerId, so the
                        // save location and URL base are specific to each company and dealer pair.
                        string claimFileSavePath = string.Format(Zalbevan.CDMS.Common.Common.WarrantyClaimSavePath, req.CompanyId, req.DealerId);
                        string claimFileGetPath = string.Format(Zalbevan.CDMS.Common.Common.WarrantyClaimGetPath, req.CompanyId, req.DealerId);
                        // The name is ClaimNo and ChasisNo, each passed through AlphaNumericOnly,
                        // then DateTime.Now.Ticks, joined by underscores and ending in .pdf.
                        // Because ticks advance, regenerating the same claim gives a new name.
                        // This replaces any pdf_name the service returned.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Zalbevan.CDMS.Common.Common.AlphaNumericOnly(ClaimDetails.ClaimNo), Zalbevan.CDMS.Common.Common.AlphaNumericOnly(ClaimDetails.ChasisNo), DateTime.Now.Ticks.ToString());

                        // SaveHTMLtoPDF receives the finished HTML, save path, file name and get
                        // path, and its return value is used as the URL.
                        FileUrl = Common.FileUploadHelper.SaveHTMLtoPDF(htmlText, claimFileSavePath, pdf_name, claimFileGetPath);
                        // An empty return is the only failure signal here; msg is set and FileUrl
                        // stays empty.
                        if (string.IsNullOrEmpty(FileUrl))
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (Code == 0)
                    {
                        // Code 0 skips rendering entirely and builds the URL from the get path
                        // plus the pdf_name the service returned, so no file is written on this
                        // path.
                        FileUrl = string.Format(Zalbevan.CDMS.Common.Common.WarrantyClaimGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (Code == -99)
                    {
                        // -99 maps to the error response code; -1 and -2 below map to failure
                        // codes for an invalid user and an invalid claim.
                        msg = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Error, Zalbevan.CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Code == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, Zalbevan.CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Code == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, "Invalid Claim");
                    }
                    else
                    {
                        // Every other code ends here, including a positive code with null details.
                        msg = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    msg = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, Zalbevan.CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Only logs: msg is not set, so the caller sees an empty URL alongside whatever
                // msg held before the call.
                log.Error("Error in GetClaimPDFUrl", ex);
            }
            return FileUrl;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Accepts a multipart form whose "WarrantyClaim" field holds the request as JSON and whose
        /// first uploaded file is the attachment. The record is saved through FM_SaveClaimFile
        /// first with the generated FileName. The file is written to ClaimFileSavePath only when
        /// that call returns a positive code, and Text then carries ClaimFileGetPath plus the file
        /// name.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_SaveWarrantyClaimFile")]
        public Response FM_SaveWarrantyClaimFile()
        {
            log.Info("FM_SaveWarrantyClaimFile Start");
            Response response = new Response();
            response.Text = "";
            try
            {
                HttpRequest request = HttpContext.Current.Request;
                // A form field and at least one file are both required; if either is missing the
                // response is InvalidInput and nothing is deserialized.
                if (request.Form.Count == 0 || request.Files.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, Zalbevan.CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    string serData = Convert.ToString(request.Form["WarrantyClaim"]);
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    M_Save_Warranty_Claim_File_Request file = js.Deserialize<M_Save_Warranty_Claim_File_Request>(serData);
                    log.Info(string.Format("file.FileNo: {0}", Convert.ToString(file.FileNo)));
                    log.Info(string.Format("DateTime.Now.Ticks: {0}", Convert.ToString(DateTime.Now.Ticks)));
                    // File validation against the image extensions and size limit runs before the
                    // id checks. When it yields a message, that message is returned as the failure
                    // text instead of InvalidInput.
                    string vMessage = FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);

                    if (file != null && file.CompanyId > 0 && file.DealerId > 0 && file.UserId > 0 && file.Claim_Id > 0 && string.IsNullOrEmpty(vMessage))
                    {
                        HttpPostedFile hpf = request.Files[0];
                        log.Info(string.Format("DateTime.Now.Ticks: {0}", Convert.ToString(hpf)));
                        // The extension is the text from the last dot, lower-cased, so "Photo.JPG"
                        // gives ".jpg". A name without a dot makes Substring throw, and the catch
                        // turns that into the error response.
                        string extension = hpf.FileName.Substring(hpf.FileName.LastIndexOf('.')).ToLower();
                        // The stored name is FileNo, an underscore, the current ticks and the
                        // extension; for example, FileNo 12 with ".jpg" gives "12_" followed by
                        // the ticks and ".jpg".
                        string fileName1 = Convert.ToString(file.FileNo) + "_" + DateTime.Now.Ticks.ToString() + extension;
                        file.FileName = fileName1;
                        // FileName is set on the request before the service call, so the saved
                        // record and the uploaded file share one name.
                        int Code = _ServiceManagementService.FM_SaveClaimFile(file);
                        if (Code > 0)
                        {
                            // The upload runs only after a positive save code, so a rejected save
                            // writes no file.
                            FileUploadHelper.UploadFile(HttpContext.Current, Zalbevan.CDMS.Common.Common.ClaimFileSavePath, fileName1);

                            response.Text = Common.Common.ClaimFileGetPath + fileName1;
                            response.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                        }
                        else if (Code == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Error, Zalbevan.CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (Code == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, Zalbevan.CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (Code == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, "Invalid claim");
                        }
                    }
                    else if (vMessage != "")
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, vMessage);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, Zalbevan.CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }

            }
            catch (Exception ex)
            {
                log.Error("Error in FM_SaveWarrantyClaimFile", ex);
                response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Error, Zalbevan.CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("FM_SaveWarrantyClaimFile End");
            return response;
        }
        /// <summary>
        /// Increments the follow-up count for model.TractorId through SaveFollowupCounts, blocking
        /// on its task through Result. A positive result is reported as success; any other result
        /// is reported as an invalid tractor id. A null model or a faulted task throws inside the
        /// try, and the catch returns the generic error response.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveFollowUpCount")]
        public Response SaveFollowUpCount(SaveFollowUpCountRequest model)
        {
            log.Info("SaveFollowUpCount Start");
            M_AddServiceReadinessResponse response = new M_AddServiceReadinessResponse();
            Response response1 = new Response();
            try
            {
                int chkcode = _ServiceManagementService.SaveFollowupCounts(model.TractorId).Result;
                if (chkcode > 0)
                {
                    response1.Type = Common.Common.SuccessResponse;
                    response1.Text = "Follow Up Count Increased by 1";
                }
                else
                {
                    response1.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, "Tractor Id Invalid");
                    response1.Text = "Please Enter Valid Tractor Id";
                }
            }
            catch (Exception ex)
            {
                log.Info("SaveFollowUpCount Exception");
                response1.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Error, Zalbevan.CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveFollowUpCount", ex);
            }
            log.Info("SaveFollowUpCount End");
            return response1;
        }
        /// <summary>
        /// Returns the PDI jobcard list for the given company, dealer, user and branch as JSON in
        /// Text. All four ids must be positive, and a null or empty list gives NoData rather than
        /// an empty array.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetPDIJobcardList")]
        public Response GetPDIJobcardList(M_BaseData req)
        {
            Response response = new Response();
            try
            {
                if (req != null && req.DealerId > 0 && req.CompanyId > 0 && req.UserId > 0 && req.BranchId > 0)
                {
                    List<M_JobcardPDIResponse> lstRes = _ServiceManagementService.GetJobcardPDIList(req);
                    if (lstRes != null && lstRes.Any())
                    {
                        response.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        // Raises the serializer's length cap to its maximum so that a large list
                        // serializes instead of throwing at the default limit.
                        js.MaxJsonLength = int.MaxValue;
                        response.Text = js.Serialize(lstRes);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetPDIJobcardList {0}", ex);
            }
            return response;
        }
        /// <summary>
        /// Returns service follow-ups as JSON in Text, with optional date filters; it otherwise
        /// follows the same checks and responses as GetPDIJobcardList.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetServiceFollowUps")]
        public Response GetServiceFollowUps(M_GetFollowupsDetails req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Each date may be null or empty; if given, it must pass IsValidDate against
                // FullDateDB. For example, an empty FromDate with a valid ToDate passes, while a
                // ToDate in another format fails the whole check and yields InvalidInput.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 &&
                    (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {
                    List<M_GetFollowupsDetailsResponse> lstRes = _ServiceManagementService.GetServiceFollowUps(req);

                    if (lstRes != null && lstRes.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        // Same cap as in GetPDIJobcardList, so long follow-up lists serialize
                        // without hitting the default limit.
                        js.MaxJsonLength = int.MaxValue;
                        response.Text = js.Serialize(lstRes);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, Zalbevan.CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Fail, Zalbevan.CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Zalbevan.CDMS.Common.ResponseCode.Error, Zalbevan.CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetServiceFollowUps", ex);
            }
            return response;
        }
        #endregion
    }
}
