/*
 * Turns request models into PDF documents and one emailed receipt, and passes pre-sales dashboard
 * queries through to the admin service. Each public PDF endpoint calls a private generator and
 * maps its result onto a Response. The generator reads an HTML template from a server path, loads
 * app configuration, and looks up the dealer logo through _configurationService. It then replaces
 * bracketed placeholders with HTML-encoded request values and hands the finished HTML to
 * FileUploadHelper.SaveHTMLtoPDF together with save and get paths built from company and dealer
 * ids. HttpContext.Current is needed on the request thread for path mapping, and errors are
 * written to the shared log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using log4net;
using System.Text;
using Zalbevan.CDMS.Service.Master;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Response;
using Zalbevan.CDMS.Service.Admin;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Returns an empty string for a null or empty list, so whatever placeholder receives it
        /// collapses to nothing. Otherwise it returns a bold "Insurance Details" heading followed
        /// by a bordered five-column table with one row per policy.
        /// </summary>
        private string BuildInsuranceHtmlTable(IList<Insurance> list)
        {
            if (list == null || !list.Any()) return "";

            var sb = new StringBuilder();

            sb.Append("<div style=\"font-family: 'Open Sans', sans-serif; font-size: 12.5px; text-align: left; margin-bottom: 5px; font-weight: bold;\">");
            sb.Append("Insurance Details");
            sb.Append("</div>");

            sb.Append("<table style='width:100%; border-collapse:collapse;' border='1'>");
            sb.Append("<thead>");
            sb.Append("<tr>");
            sb.Append("<th style='text-align:center; width:10%;'>Sr. No.</th>");
            sb.Append("<th style='text-align:left; width:30%;'>Policy Number</th>");
            sb.Append("<th style='text-align:center; width:20%;'>Premium (Rs.)</th>");
            sb.Append("<th style='text-align:center; width:20%;'>Service Tax (%)</th>");
            sb.Append("<th style='text-align:center; width:20%;'>Total (Rs.)</th>");
            sb.Append("</tr>");
            sb.Append("</thead>");
            sb.Append("<tbody style='text-align:center;'>");

            // Serial numbers start at 1 and go up after every row, external or not. For example,
            // three policies give the numbers 1, 2 and 3.
            int srNo = 1;
            foreach (var item in list)
            {
                sb.Append("<tr>");
                sb.Append($"<td>{srNo}</td>");

                // Only the exact character 'Y' marks a policy as external. Any other value, a
                // lowercase 'y' included, takes the priced branch.
                if (item.IsExternal == 'Y')
                {
                    // External policies show only the encoded code with a suffix, and one cell
                    // marked N/A takes the place of the amount columns.
                    sb.Append("<td style='text-align:left;'>" + HttpUtility.HtmlEncode(item.PolicyCode) + " (External)</td>");
                    sb.Append("<td colspan='4' style='text-align:center;'>N/A</td>");
                }
                else
                {
                    // The policy code is HTML-encoded because it is free text placed into markup.
                    // The amounts go through FormatAmountWithoutComma, and the tax percent is
                    // written with its default ToString.
                    sb.Append("<td style='text-align:left;'>" + HttpUtility.HtmlEncode(item.PolicyCode) + "</td>");
                    sb.Append("<td>" + Common.Common.FormatAmountWithoutComma(item.PremiumFlatFee) + "</td>");
                    sb.Append($"<td>{item.ServiceTaxPercent}</td>");
                    sb.Append("<td>" + Common.Common.FormatAmountWithoutComma(item.PriceWithTax) + "</td>");
                }

                sb.Append("</tr>");
                srNo++;
            }

            sb.Append("</tbody>");
            sb.Append("</table>");

            return sb.ToString();
        }

        /// <summary>
        /// Reports success only through the returned URL. A non-empty URL gives type "$200" with
        /// the URL as Text, an empty one gives "$400", and an exception that escapes gives "$500".
        /// The message and file name that the generator writes back are not copied into the
        /// response.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetVehicleDemoPDF")]
        public Response GetVehicleDemoPDF(VehicleDemoModel req)
        {
            Response response = new Response();
            response.Text = "";

            string messageText = string.Empty;
            string url = string.Empty;
            string pdf_url = "";

            try
            {
                // The url variable receives the generated PDF file name through the pdf_name
                // parameter, not the URL.
                pdf_url = GenerateVehicleDemoPDF(req, ref messageText, ref url);

                if (!string.IsNullOrEmpty(pdf_url))
                {
                    response.Type = "$200";
                    response.Text = pdf_url;
                }
                else
                {
                    response.Type = "$400";
                    response.Text = "Failed to generate PDF";
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in GetVehicleDemoPDF", ex);
                response.Type = "$500";
                response.Text = "Internal server error while generating PDF.";
            }

            return response;
        }

        /// <summary>
        /// Returns the saved PDF's URL, or an empty string on any failure. Failures are caught
        /// here, logged, and described in msg, so the caller tests only for an empty result.
        /// </summary>
        private string GenerateVehicleDemoPDF(
            VehicleDemoModel req, ref string msg, ref string pdf_name)
        {
            string fileUrl = string.Empty;

            try
            {
                // MapPath turns the configured virtual template path into a physical file path. It
                // depends on HttpContext.Current, so this method has to run on the request thread.
                string htmlPath = HttpContext.Current.Server.MapPath(Common.Common.VehicleDemoPDFHtmlPath);
                string emailTemplate = File.ReadAllText(htmlPath);

                // The configuration is loaded first because AppConfiguration.LogoSrc and
                // CompanyName are read in the replacements that follow.
                ConfigurationLoader.LoadAppConfiguration();
                string dealerLogoFile = _configurationService.GetDealerLogoFileNameById(req.DealerId);

                // string.Replace substitutes every occurrence of each token. Free-text fields are
                // HTML-encoded, and a null becomes an empty string. The dealer logo stays empty
                // when no file name is found; otherwise it is BaseUrl plus /Content/DealerLogo/
                // plus the file name. Both dates use the dd-MMM-yyyy pattern, and the kilometre
                // readings use their default ToString.
                emailTemplate = emailTemplate
                    .Replace("[OEMlogo]", AppConfiguration.LogoSrc)
                    .Replace("[Dealerlogo]", string.IsNullOrEmpty(dealerLogoFile) ? string.Empty : ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogoFile) 
                    .Replace("[dlr_name]", HttpUtility.HtmlEncode(req.DealerName.ToString()))
                    .Replace("[brand_name]", AppConfiguration.CompanyName)          
                    .Replace("[demo_no]", HttpUtility.HtmlEncode(req.DemoNo ?? ""))
                    .Replace("[demo_date]", req.DemoDate.ToString("dd-MMM-yyyy"))
                    .Replace("[enquiry_no]", HttpUtility.HtmlEncode(req.EnquiryNo ?? ""))
                    .Replace("[enquiry_date]", req.EnquiryDate.ToString("dd-MMM-yyyy"))
                    .Replace("[start_time]", HttpUtility.HtmlEncode(req.StartTime ?? ""))
                    .Replace("[end_time]", HttpUtility.HtmlEncode(req.EndTime ?? ""))
                    .Replace("[model_name]", HttpUtility.HtmlEncode(req.ModelName ?? ""))
                    .Replace("[model_variant]", HttpUtility.HtmlEncode(req.ModelVariant ?? ""))
                    .Replace("[model_code]", HttpUtility.HtmlEncode(req.ModelCode ?? ""))
                    .Replace("[model_desc]", HttpUtility.HtmlEncode(req.ModelDescription ?? ""))
                    .Replace("[start_km]", req.StartKm.ToString())
                    .Replace("[end_km]", req.EndKm.ToString())
                    .Replace("[temp_reg_no]", HttpUtility.HtmlEncode(req.TempRegNo ?? ""))
                    .Replace("[given_by]", HttpUtility.HtmlEncode(req.GivenByName ?? ""))
                    .Replace("[cust_name]", HttpUtility.HtmlEncode(req.CustomerName ?? ""))
                    .Replace("[cust_mobile]", HttpUtility.HtmlEncode(req.MobileNo ?? ""))
                    .Replace("[comments]", HttpUtility.HtmlEncode(req.Comments ?? ""))
                    .Replace("[rating]", HttpUtility.HtmlEncode(req.OverallRating ?? ""));


                // Builds one table row per feedback entry, numbered from 1. When the list is null
                // or empty, a single row spanning four columns reads "No Feedback Available"
                // instead.
                StringBuilder feedbackList = new StringBuilder();
                if (req.Feedbacks != null && req.Feedbacks.Count > 0)
                {
                    int srNo = 1;
                    foreach (var fb in req.Feedbacks)
                    {
                        // AppendFormat treats {0} through {3} as slots, so any literal brace added
                        // to this row markup would have to be doubled.
                        feedbackList.AppendFormat(@"
                            <tr>
                                <td style='text-align:center;'>{0}</td>
                                <td>{1}</td>
                                <td style='text-align:center;'>{2}</td>
                                <td style='text-align:center;'>{3}</td>
                            </tr>",
                            srNo++,
                            HttpUtility.HtmlEncode(fb.AttributeName ?? ""),
                            (fb.Rating > 0 ? fb.Rating.ToString() : ""),
                            HttpUtility.HtmlEncode(fb.Remarks ?? "")
                        );
                    }
                }
                else
                {
                    feedbackList.Append("<tr><td colspan='4' style='text-align:center;'>No Feedback Available</td></tr>");
                }
                emailTemplate = emailTemplate.Replace("[feedback_rows]", feedbackList.ToString());

                // Stamps the document with the server's local date and a 12-hour time with AM/PM.
                // The user falls back to "System" when the null-conditional chain finds no
                // context, user or identity name.
                emailTemplate = emailTemplate.Replace("[date]", DateTime.Now.ToString("dd-MMM-yyyy"))
                                     .Replace("[time]", DateTime.Now.ToString("hh:mm tt"))
                                     .Replace("[user]", HttpUtility.HtmlEncode(HttpContext.Current?.User?.Identity?.Name ?? "System"));

                // The format strings take the company id as {0} and the dealer id as {1}, so files
                // are grouped per company and dealer. Both paths are given to SaveHTMLtoPDF, whose
                // return value becomes the result.
                var savePATH = string.Format(Common.Common.VehicleDemoPDFSavePath, req.CompanyId, req.DealerId);
                var getPath = string.Format(Common.Common.VehicleDemoPDFGetPath, req.CompanyId, req.DealerId);
                // The name joins the filtered customer name, the filtered enquiry number and a
                // timestamp down to the second. Two requests with the same customer and enquiry in
                // the same second therefore produce the same file name.
                pdf_name = string.Format("{0}_{1}_{2:yyyyMMddHHmmss}.pdf",                          
                                   Common.Common.AlphaNumericOnly(req.CustomerName),
                                   Common.Common.AlphaNumericOnly(req.EnquiryNo),
                                   DateTime.Now);

                // An empty return from SaveHTMLtoPDF is treated as failure, which the next check
                // reports.
                fileUrl = FileUploadHelper.SaveHTMLtoPDF(emailTemplate, savePATH, pdf_name, getPath);

                if (string.IsNullOrEmpty(fileUrl))
                {
                    msg = string.Format(Common.Common.FailResponseFormat,
                                        ResponseCode.Error, "Issue while generating PDF");
                }
            }
            catch (Exception ex)
            {
                // Logs the exception and sets a generic error message. fileUrl keeps its current
                // value, which is still empty if the save call did not finish.
                log.Error("Error in GenerateVehicleDemoPDF", ex);
                msg = string.Format(Common.Common.FailResponseFormat,
                                    ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }

            return fileUrl;
        }

        /// <summary>
        /// Uses the same result mapping as the vehicle demo endpoint: "$200" with the URL, "$400"
        /// when the URL is empty, and "$500" when an exception escapes.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetSalesQuotationPDF")]
        public Response GetSalesQuotationPDF(M_SalesQuotationDetail req)
        {
            Response response = new Response();
            response.Text = "";

            string messageText = string.Empty;
            string url = string.Empty;
            string pdf_url = "";

            try
            {
                pdf_url = GenerateSalesQuotationPDF(req, ref messageText, ref url);

                if (!string.IsNullOrEmpty(pdf_url))
                {
                    response.Type = "$200";
                    response.Text = pdf_url;
                }
                else
                {
                    response.Type = "$400";
                    response.Text = "Failed to generate PDF";
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in GetSalesQuotationPDF", ex);
                response.Type = "$500";
                response.Text = "Internal server error while generating PDF.";
            }

            return response;
        }

        /// <summary>
        /// Follows the same template-to-PDF pipeline as the demo generator, adding a composed
        /// customer address and fixed two-decimal money fields. It returns the URL, or an empty
        /// string with msg set.
        /// </summary>
        private string GenerateSalesQuotationPDF(M_SalesQuotationDetail req, ref string msg, ref string pdf_name)
        {
            string fileUrl = string.Empty;

            try
            {
                string htmlPath = HttpContext.Current.Server.MapPath(Common.Common.SalesQuotationHtmlPath);
                string emailTemplate = File.ReadAllText(htmlPath);

                ConfigurationLoader.LoadAppConfiguration();
                string dealerLogoFile = _configurationService.GetDealerLogoFileNameById(req.AdmDealerId);

                // Joins address line, locality, tehsil, city and state with ", ", skipping null or
                // empty parts, then adds " - " and the pin code, then ", " and the country. For
                // example, parts A, C and S with pin P and country N give "A, C, S - P, N". With
                // only a pin code the result starts with " - P".
                string address = String.Join(", ", new[]
                {
                    req.Address1,
                    req.Locality,
                    req.Tehsil,
                    req.City,
                    req.State
                }.Where(x => !String.IsNullOrEmpty(x)));

                if (!String.IsNullOrEmpty(req.PinCode))
                    address += " - " + req.PinCode;

                if (!String.IsNullOrEmpty(req.Country))
                    address += ", " + req.Country;

                // The bracketed tokens differ as whole strings, so replacing [Address] leaves
                // [Address1] intact and [TotalVehiclePrice] does not match [VehiclePrice].
                // [DealerName] and [BranchName] both come from BranchName, with "Unknown Dealer"
                // as the fallback for [DealerName] only. A missing GST number prints a fixed
                // placeholder, and a present one is upper-cased.
                emailTemplate = emailTemplate
                    .Replace("[OEMlogo]", AppConfiguration.LogoSrc)
                    .Replace("[Dealerlogo]", string.IsNullOrEmpty(dealerLogoFile) ? string.Empty : ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogoFile)
                    .Replace("[BrandName]", AppConfiguration.CompanyName)
                    .Replace("[DealerName]", HttpUtility.HtmlEncode(req.BranchName ?? "Unknown Dealer"))
                    .Replace("[DealerGST]", HttpUtility.HtmlEncode(req.GSTNumber?.ToUpper() ?? "GSTIN-XXXXXXXXXXXXXXX"))
                    .Replace("[Address]", HttpUtility.HtmlEncode(address))
                    .Replace("[Address1]", HttpUtility.HtmlEncode(req.Address1 ?? ""))
                    .Replace("[Locality]", HttpUtility.HtmlEncode(req.Locality ?? ""))
                    .Replace("[PinCode]", HttpUtility.HtmlEncode(req.PinCode ?? ""))
                    .Replace("[EnquiryNo]", HttpUtility.HtmlEncode(req.EnquiryNo ?? ""))
                    .Replace("[EnquiryDate]", HttpUtility.HtmlEncode(req.EnquiryDate ?? ""))
                    .Replace("[CustomerName]", HttpUtility.HtmlEncode(req.CustomerName ?? ""))
                    .Replace("[DealerPhoneNo]", HttpUtility.HtmlEncode(req.DealerMobNo ?? ""))
                    .Replace("[CustomerMobileNo]", HttpUtility.HtmlEncode(req.MobileNo ?? "N/A"))
                    .Replace("[CustomerEmail]", HttpUtility.HtmlEncode(req.Email ?? "N/A"))
                    .Replace("[PreferredFinancer]", HttpUtility.HtmlEncode(req.PreferredFinancer ?? "N/A"))
                    .Replace("[Tehsil]", HttpUtility.HtmlEncode(req.Tehsil ?? ""))
                    .Replace("[City]", HttpUtility.HtmlEncode(req.City ?? ""))
                    .Replace("[QuotationNo]", HttpUtility.HtmlEncode(req.QuotationNo ?? ""))
                    .Replace("[QuotationDate]", HttpUtility.HtmlEncode(req.QuotationDate ?? ""))
                    .Replace("[SalesPerson]", HttpUtility.HtmlEncode(req.SalesPerson ?? ""))
                    .Replace("[SaleType]", HttpUtility.HtmlEncode(req.SaleType ?? "N/A"))
                    .Replace("[BranchName]", HttpUtility.HtmlEncode(req.BranchName ?? ""))
                    .Replace("[ModelName]", HttpUtility.HtmlEncode(req.ModelName ?? ""))
                    .Replace("[ModelDesc]", HttpUtility.HtmlEncode(req.ModelDesc ?? ""))
                    .Replace("[ModelVariant]", HttpUtility.HtmlEncode(req.ModelVariant ?? ""))
                    .Replace("[VehicleColor]", HttpUtility.HtmlEncode(req.VehicleColor ?? ""))
                    .Replace("[Quantity]", req.Quantity.ToString())
                    .Replace("[Rate]", req.Rate.ToString("0.00"))
                    .Replace("[TotalVehiclePrice]", (req.Rate * req.Quantity).ToString("0.00"))
                    .Replace("[VehiclePrice]", req.VehiclePrice.ToString("0.00"))
                    .Replace("[FabricationCharges]", req.FabricationCharges.ToString("0.00"))
                    .Replace("[RtoCharges]", req.RtoCharges.ToString("0.00"))
                    .Replace("[InsuranceCharges]", req.InsuranceCharges.ToString("0.00"))
                    .Replace("[LocalBodyTaxCharges]", req.LocalBodyTaxCharges.ToString("0.00"))
                    .Replace("[Tax_Amount]", req.Tax_Amount.ToString("0.00"))
                    .Replace("[TaxPercent]", req.TaxPercent.ToString("0.00"))
                    .Replace("[Total_Charge]", req.Total_Charge.ToString("0.00"))
                    .Replace("[Discount]", req.Discount.ToString("0.00"))
                    .Replace("[TotalAmount]", req.TotalAmount.ToString("0.00"))
                    .Replace("[Net_Total]", req.Net_Total.ToString("0.00"))
                    .Replace("[Round_Off]", req.Round_Off.ToString("0.00"))
                    .Replace("[Grand_Total]", req.Grand_Total.ToString("0.00"))
                    .Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(req.Grand_Total))
                    .Replace("[Date]", DateTime.Now.ToString("dd-MM-yyyy"))
                    .Replace("[Time]", DateTime.Now.ToString("HH:mm"));

                // The quotation paths use AdmCompanyId and AdmDealerId, not the CompanyId and
                // DealerId fields used by the other documents.
                var savePATH = string.Format(Common.Common.SalesQuotationSavePath, req.AdmCompanyId, req.AdmDealerId);
                var getPath = string.Format(Common.Common.SalesQuotationGetPath, req.AdmCompanyId, req.AdmDealerId);

                // The quotation number stands where the demo uses the enquiry number, followed by
                // the same second-level timestamp.
                pdf_name = string.Format("{0}_{1}_{2:yyyyMMddHHmmss}.pdf",
                                   Common.Common.AlphaNumericOnly(req.CustomerName),
                                   Common.Common.AlphaNumericOnly(req.QuotationNo),
                                   DateTime.Now);

                fileUrl = FileUploadHelper.SaveHTMLtoPDF(emailTemplate, savePATH, pdf_name, getPath);

                if (string.IsNullOrEmpty(fileUrl))
                {
                    msg = string.Format(Common.Common.FailResponseFormat,
                                        ResponseCode.Error, "Issue while generating PDF");
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in GenerateSalesQuotationPDF", ex);
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }

            return fileUrl;
        }

        /// <summary>
        /// Emails the final payment receipt. It needs a non-null request with positive user,
        /// company and dealer ids. GetFinalPaymentReceiptFileUrl fills the message, recipient and
        /// file name; a non-empty file name triggers a background send, and otherwise the helper's
        /// message becomes the response type. Success means the send was started, not that it
        /// finished.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendFinalPaymentReceiptEmail")]
        public Response SendFinalPaymentReceiptEmail(M_FinalPaymentReceipt req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    string messageText = string.Empty;
                    string to_emails = string.Empty;
                    string pdf_name = string.Empty;

                    GetFinalPaymentReceiptFileUrl(req, ref messageText, ref to_emails, ref pdf_name);

                    if (!string.IsNullOrEmpty(pdf_name))
                    {
                        string subject = Common.Common.FinalPaymentReceiptSubject;
                        string body = Common.Common.FinalPaymentReceiptBody;

                        // The whole to_emails string goes in as a single entry, so mailTo always
                        // has exactly one element.
                        ArrayList list = new ArrayList();
                        list.Add(to_emails);

                        string[] mailTo = (string[])list.ToArray(typeof(string));
                        
                        // Replaces the bare file name with its physical path under the company and
                        // dealer receipt folder. It is resolved here because MapPath needs the
                        // request's HttpContext, which the background thread does not share.
                        pdf_name = HttpContext.Current.Server.MapPath(
                            String.Format(Common.Common.FinalPaymentReceiptSavePath, req.CompanyId, req.DealerId) + pdf_name);

                        ArrayList attch = new ArrayList();
                        attch.Add(pdf_name);

                        string[] attach = (string[])attch.ToArray(typeof(string));

                        // The delegate captures only plain strings and arrays prepared above. The
                        // thread is started and never joined, so the response returns immediately,
                        // and exceptions thrown by SendHtmlMail happen outside this method's
                        // catch.
                        ThreadStart delegateSend = delegate
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach,0);
                        };

                        Thread thread = new Thread(delegateSend);
                        thread.Start();

                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(messageText))
                    {
                        response.Type = messageText;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Final Payment Receipt PDF not found");
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Email Address");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }


            catch (Exception ex)
            {
                // Any exception while preparing the send gives an error-coded response and a log
                // entry. The exception's text is not returned to the caller.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error,CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendFinalPaymentReceiptEmail", ex);
            }
            return response;
        }

        /// <summary>
        /// Uses the same result mapping as the other PDF endpoints: "$200" with the URL, "$400"
        /// when the URL is empty, and "$500" when an exception escapes.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetGatePassPDF")]
        public Response GetGatePassPDF(M_GatePassDetail req)
        {
            Response response = new Response();
            response.Text = "";

            string messageText = string.Empty;
            string url = string.Empty;
            string pdf_url = "";

            try
            {
                pdf_url = GenerateGatePassPDF(req, ref messageText, ref url);

                if (!string.IsNullOrEmpty(pdf_url))
                {
                    response.Type = "$200";
                    response.Text = pdf_url;
                }
                else
                {
                    response.Type = "$400";
                    response.Text = "Failed to generate PDF";
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in GetGatePassPDF", ex);
                response.Type = "$500";
                response.Text = "Internal server error while generating PDF.";
            }

            return response;
        }

        /// <summary>
        /// Builds the gate pass PDF. Unlike the other generators it sets msg to plain sentences
        /// instead of FailResponseFormat strings, and it takes date and time from the request
        /// rather than the server clock.
        /// </summary>
        private string GenerateGatePassPDF(M_GatePassDetail req, ref string msg, ref string pdf_name)
        {
            string fileUrl = string.Empty;

            try
            {
                string htmlPath = HttpContext.Current.Server.MapPath(Common.Common.GatePassHtmlPath);
                string emailTemplate = File.ReadAllText(htmlPath);

                // Uses the same address rule as the quotation: non-empty parts joined by ", ",
                // then " - " and the pin code, then ", " and the country.
                string address = String.Join(", ", new[]
                {
                    req.Address1,
                    req.Locality,
                    req.Tehsil,
                    req.City,
                    req.State
                }.Where(x => !String.IsNullOrEmpty(x)));

                if (!String.IsNullOrEmpty(req.PinCode))
                    address += " - " + req.PinCode;

                if (!String.IsNullOrEmpty(req.Country))
                    address += ", " + req.Country;

                // The configuration is loaded before AppConfiguration.LogoSrc is read in the
                // replacements.
                ConfigurationLoader.LoadAppConfiguration();

                string dealerLogoimgPath = _configurationService.GetDealerLogoFileNameById(req.DealerId);

                string dealerLogoSrc = string.Empty;
                if (!string.IsNullOrEmpty(dealerLogoimgPath))
                {
                    dealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogoimgPath;
                }

                // Date and time both come from GatePassDateTime, as dd-MM-yyyy and 24-hour HH:mm.
                // The kilometre reading uses its default ToString, and text fields fall back to
                // empty strings.
                emailTemplate = emailTemplate
                    .Replace("[OEMlogo]", AppConfiguration.LogoSrc)
                    .Replace("[Dealerlogo]", dealerLogoSrc)
                    .Replace("[GatePassNumber]", HttpUtility.HtmlEncode(req.GatePassNumber ?? ""))
                    .Replace("[GatePassDate]", req.GatePassDateTime.ToString("dd-MM-yyyy"))
                    .Replace("[GatePassTime]", req.GatePassDateTime.ToString("HH:mm"))
                    .Replace("[ChassisNumber]", HttpUtility.HtmlEncode(req.ChassisNumber ?? ""))
                    .Replace("[RegistrationNumber]", HttpUtility.HtmlEncode(req.RegistrationNumber ?? ""))
                    .Replace("[VehicleTakenBy]", HttpUtility.HtmlEncode(req.VehicleTakenBy ?? ""))
                    .Replace("[Kilometer]", req.Kilometer.ToString())
                    .Replace("[Remarks]", HttpUtility.HtmlEncode(req.Remarks ?? ""))
                    .Replace("[DealerName]", HttpUtility.HtmlEncode(req.DealershipName ?? ""))
                    .Replace("[DealerAddress]", HttpUtility.HtmlEncode(address));

                // Mixes AdmCompanyId with DealerId, and the same pair is used for the dealer logo
                // lookup above.
                var savePATH = string.Format(Common.Common.GatePassSavePath, req.AdmCompanyId, req.DealerId);
                var getPath = string.Format(Common.Common.GatePassGetPath, req.AdmCompanyId, req.DealerId);

                // The name has only two parts, the filtered gate pass number and a timestamp down
                // to the second.
                pdf_name = string.Format("{0}_{1:yyyyMMddHHmmss}.pdf",
                                   Common.Common.AlphaNumericOnly(req.GatePassNumber),
                                   DateTime.Now);

                fileUrl = FileUploadHelper.SaveHTMLtoPDF(emailTemplate, savePATH, pdf_name, getPath);

                if (string.IsNullOrEmpty(fileUrl))
                {
                    msg = "Issue while generating Gate Pass PDF";
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in GenerateGatePassPDF", ex);
                msg = "Error occurred while generating PDF";
            }

            return fileUrl;
        }

        /// <summary>
        /// Returns the model filter options and the financial-year list for the given user. Both
        /// come directly from _adminService.
        /// </summary>
        [HttpGet]
        [Route("Dashboard/{userId}")]
        public PreSaleDashboardCount_Reponse Dashboard(int userId)
        {
            var _ddlist = new PreSaleDashboardCount_Reponse();
            _ddlist.ModelDD = new List<PreSaleDashboardFilterDD> { };

            _ddlist.ModelDD = _adminService.GetPreSaleDDS(userId);
            _ddlist.FinancialYears = _adminService.GetListFinancialYearList(userId);
            return _ddlist;
        }

        /// <summary>
        /// Passes the filter unchanged to the admin service and returns its wrapped result as is.
        /// </summary>
        [HttpPost]
        [Route("GetFilterPreSalesDashboard")]
        public ResponseVM<DashboardResult> GetFilterPreSalesDashboard(PreSalesDasboardFilter preSalesDasboardFilter)
        {            
            return _adminService.GetFilterPreSalesDashboard(preSalesDasboardFilter);

        }

        /// <summary>
        /// Appends one timestamped line to Logs/log.txt under the application base directory,
        /// creating the folder if it is missing. All failures are swallowed, so a logging problem
        /// never reaches the caller.
        /// </summary>
        private void FileLogger(string message)
        {
            try
            {
                string folderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                if (!Directory.Exists(folderPath))
                    Directory.CreateDirectory(folderPath);

                string filePath = Path.Combine(folderPath, "log.txt");
                string logMessage = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {message}";

                File.AppendAllText(filePath, logMessage + Environment.NewLine);
            }
            catch (Exception)
            {
                // Ignore file logging failure
            }
        }


        /// <summary>
        /// Returns the delivery challan PDF as raw bytes. It needs positive user, company, dealer
        /// and challan ids. Non-empty bytes give status 200 with the data; null or zero-length
        /// bytes give 400 with whatever message GetDCPDFBytes set, which may be empty.
        /// </summary>
        [HttpPost]
        [Route("GetDeliveryChallanPDFNEW")]
        public ResponseVM<byte[]> GetDeliveryChallanPDFNEW(M_GetDeliveryChallanPDF req)
        {
            var response = new ResponseVM<byte[]>();
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0
                      && req.DeliveryChallanId > 0)
                {

                    string messageText = string.Empty;
                    string email = string.Empty;
                 
                    byte[] pdfBytes = GetDCPDFBytes(req, ref messageText, ref email);
                    if (pdfBytes != null && pdfBytes.Length > 0 )
                    {
                        response.Message = Common.Common.SuccessResponse;
                        response.StatusCode = 200;
                        response.Data = pdfBytes;
                        response.Success = true;

                    }
                    else
                    {
                        response.Message = messageText;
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
                // Unlike the other endpoints, this one returns the exception's own message to the
                // caller along with status 500.
                log.Error("Error in GetDeliveryChallanPDFNEW", ex);
                response.StatusCode = 500;
                response.Message = ex.Message.ToString();
            }
            return response;
        }
    }
}
