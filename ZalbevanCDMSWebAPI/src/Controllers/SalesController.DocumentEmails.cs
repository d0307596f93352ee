/*
 * Renders sales documents (delivery challan, sales certificate and sale order) from HTML templates
 * into PDF bytes in memory, and emails them as attachments. Each renderer checks the ids, asks
 * _SalesService for the document details, which also fill a file name and a recipient email by
 * ref, reads a template through Server.MapPath, replaces bracketed placeholders with mostly
 * HTML-encoded values and converts the result with FileUploadHelper.ConvertHtmlToPdfBytes.
 * Renderers report failure through the ref msg string as well as the ResponseVM. The two endpoints
 * check msg first, then the bytes, then the recipient, before sending. Because the templates are
 * found through HttpContext.Current, rendering only works inside a live request.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Zalbevan.CDMS.BusinessModel.Response;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;
using Zalbevan.CDMS.Service.Configuration;
using log4net;
using System.IO;
using System.Web;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Text;


namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Renders one delivery challan to PDF bytes and returns the customer name, challan number
        /// and dealer name through out parameters. msg, email and pdf_name come in by ref: the
        /// details call may fill email and pdf_name, and pdf_name is then replaced by a generated
        /// name. On failure Data stays null and msg holds the reason; on success msg holds whatever
        /// the converter wrote.
        /// </summary>
        private ResponseVM<byte[]> GetDCPDFBytesemail(M_GetDeliveryChallanPDF req, ref string msg, ref string email, ref string pdf_name, out string customerName, out string deliveryChallanNo, out string dealerName)
        {
            // The out values are set first, so every return path leaves them as empty strings,
            // including the catch.
            customerName = deliveryChallanNo = dealerName = string.Empty;
            // Starts as a failed 500 response; only the full render path turns it into a success.
            ResponseVM<byte[]> res = new ResponseVM<byte[]>
            {
                Data = null,
                Success = false,
                StatusCode = 500,
                Message = string.Empty
            };

            try
            {
                // A null request or any id of zero or below skips the service call and sets the
                // InvalidInput message.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallanId > 0)
                {
                    // Starts at -2, the code that later maps to "Invalid Delivery Challan", so the
                    // branch taken depends on what the service writes back.
                    int ret = -2;
                    M_DeliveryChallan_Details dcDetails = _SalesService.GetDeliveryChallanDetails(req, ref ret, ref pdf_name, ref email);

                    // Needs both a positive code and non-null details. A positive code with null
                    // details matches none of -99, -1 or -2, so it ends at "Some issue occurred".
                    if (ret > 0 && dcDetails != null)
                    {
                        // The path is resolved against the web root of the current request. A
                        // missing file throws, and the catch then returns the exception message.
                        string htmlCode = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.DeliveryChallanHtmlPath));

                        // Dealer logo
                        string fileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        // When no logo file name is found, the logo stays empty for this request.
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            // The logo URL is the BaseUrl app setting followed by
                            // /Content/DealerLogo/ and the file name; for example, BaseUrl B and
                            // file x.png give B/Content/DealerLogo/x.png.
                            string baseUrl = ConfigurationManager.AppSettings["BaseUrl"];
                            dealerLogoSrc = $"{baseUrl}/Content/DealerLogo/{fileName}";
                        }

                        // Runs before AppConfiguration.LogoSrc and CompanyName are read on the
                        // next lines.
                        ConfigurationLoader.LoadAppConfiguration();

                        // Replacements run one after another on the growing string, so placeholder
                        // text inside an earlier inserted value would also be replaced, because
                        // HtmlEncode leaves square brackets unchanged. The logo sources and brand
                        // name go in without encoding.
                        htmlCode = htmlCode.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        htmlCode = htmlCode.Replace("[Dealerlogo]", dealerLogoSrc);
                        htmlCode = htmlCode.Replace("[brand_name]", AppConfiguration.CompanyName);
                        htmlCode = htmlCode.Replace("[dlr_name]", HttpUtility.HtmlEncode(dcDetails.DealerName));
                        htmlCode = htmlCode.Replace("[dlr_loc]", HttpUtility.HtmlEncode(dcDetails.DealerLocation));
                        // ToUpper is called directly, so a null DealerGST throws and the render
                        // ends in the catch with the exception text as msg.
                        htmlCode = htmlCode.Replace("[dlr_gst]", HttpUtility.HtmlEncode(dcDetails.DealerGST.ToUpper()));
                        htmlCode = htmlCode.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(dcDetails.DealerAddress));
                        htmlCode = htmlCode.Replace("[dlr_pin]", HttpUtility.HtmlEncode(dcDetails.DealerPincode));
                        htmlCode = htmlCode.Replace("[dlr_phno]", HttpUtility.HtmlEncode(dcDetails.DealerPhoneNo));
                        htmlCode = htmlCode.Replace("[dc_no]", HttpUtility.HtmlEncode(dcDetails.DeliveryNo));
                        htmlCode = htmlCode.Replace("[branch_loc]", HttpUtility.HtmlEncode(dcDetails.BranchLocation));
                        htmlCode = htmlCode.Replace("[cust_name]", HttpUtility.HtmlEncode(dcDetails.CustomerName));
                        htmlCode = htmlCode.Replace("[father_name]", HttpUtility.HtmlEncode(dcDetails.FatherName));
                        htmlCode = htmlCode.Replace("[cust_adrs]", HttpUtility.HtmlEncode(dcDetails.CustomerAddress));
                        // The second address line is always blanked. The earlier [cust_adrs]
                        // replacement does not touch it, because the closing bracket keeps the two
                        // tokens apart.
                        htmlCode = htmlCode.Replace("[cust_adrs_2]", "");
                        htmlCode = htmlCode.Replace("[cust_village]", HttpUtility.HtmlEncode(dcDetails.CustomerVillage));
                        htmlCode = htmlCode.Replace("[dc_date]", HttpUtility.HtmlEncode(dcDetails.DeliveryDate));
                        htmlCode = htmlCode.Replace("[cust_phno]", HttpUtility.HtmlEncode(dcDetails.CustomerPhoneNo));
                        htmlCode = htmlCode.Replace("[mos]", HttpUtility.HtmlEncode(dcDetails.SaleMode));
                        // Only an exactly empty HypothecatedTo removes the row. A null value is
                        // not equal to string.Empty, so the labelled row is still written, with an
                        // empty cell.
                        htmlCode = htmlCode.Replace("[hypo_to]", dcDetails.HypothecatedTo == string.Empty ? "" : $"<tr><td style=\"width:45%;font-weight: 600;\">Hypothecated To</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">{HttpUtility.HtmlEncode(dcDetails.HypothecatedTo)}</td></tr>");
                        // This row depends on HypothecatedTo, not on Location. It appears whenever
                        // the hypothecation row does, with an empty cell when Location is null or
                        // empty.
                        htmlCode = htmlCode.Replace("[hypo_loc]", dcDetails.HypothecatedTo == string.Empty ? "" : $"<tr><td style=\"width:45%;font-weight: 600;\">Location</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">{(string.IsNullOrEmpty(dcDetails.Location) ? "" : HttpUtility.HtmlEncode(dcDetails.Location))}</td></tr>");
                        htmlCode = htmlCode.Replace("[date]", HttpUtility.HtmlEncode(dcDetails.Date));
                        htmlCode = htmlCode.Replace("[time]", HttpUtility.HtmlEncode(dcDetails.Time));
                        htmlCode = htmlCode.Replace("[user]", HttpUtility.HtmlEncode(dcDetails.CreatedBy));

                        // Each material becomes one filled copy of the row template. A null or
                        // empty list removes the [mtrls] placeholder so it does not show up in the
                        // PDF.
                        if (dcDetails.Materials != null && dcDetails.Materials.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // Read once and reused for every item; Replace returns new strings and
                            // leaves the template text unchanged.
                            string row_Html_Material = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.DeliveryChallanMaterialHtmlPath));

                            foreach (var item in dcDetails.Materials)
                            {
                                // Text fields are HTML-encoded, while Qty is inserted with a plain
                                // ToString.
                                sb.Append(row_Html_Material
                                    .Replace("[mtrl_code]", HttpUtility.HtmlEncode(item.Code))
                                    .Replace("[mtrl_name]", HttpUtility.HtmlEncode(item.Name))
                                    .Replace("[chasis_no]", HttpUtility.HtmlEncode(item.ChasisNo))
                                    .Replace("[eng_no]", HttpUtility.HtmlEncode(item.EngineNo))
                                    .Replace("[color]", HttpUtility.HtmlEncode(item.Color))
                                    .Replace("[qty]", item.Qty.ToString()));
                            }
                            htmlCode = htmlCode.Replace("[mtrls]", sb.ToString());
                        }
                        else
                        {
                            htmlCode = htmlCode.Replace("[mtrls]", "");
                        }

                        // Same pattern as the materials, with its own row template. A null or
                        // empty OE list blanks [oe_items].
                        if (dcDetails.OEItems != null && dcDetails.OEItems.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            string row_Html_Material = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.DeliveryChallanOEItemHtmlPath));

                            foreach (var item in dcDetails.OEItems)
                            {
                                sb.Append(row_Html_Material
                                    .Replace("[oe_item]", HttpUtility.HtmlEncode(item.Item))
                                    .Replace("[oe_make]", HttpUtility.HtmlEncode(item.Make))
                                    .Replace("[oe_tyre_type]", HttpUtility.HtmlEncode(item.TyreType))
                                    .Replace("[oe_size]", HttpUtility.HtmlEncode(item.Size))
                                    .Replace("[oe_srno]", HttpUtility.HtmlEncode(item.SerialNo)));
                            }
                            htmlCode = htmlCode.Replace("[oe_items]", sb.ToString());
                        }
                        else
                        {
                            htmlCode = htmlCode.Replace("[oe_items]", "");
                        }

                        // The insurance section is built as ready HTML from InsuranceList by a
                        // separate helper and inserted unencoded.
                        htmlCode = htmlCode.Replace("[insurance_table]", BuildDeliveryChallanInsuranceHtmlTable(dcDetails.InsuranceList));

                        // Replaces any name the service wrote into pdf_name. The pattern is
                        // customer_challanNo_ticks.pdf, with both text parts passed through
                        // AlphaNumericOnly; the tick count makes repeated renders of the same
                        // challan get different names.
                        pdf_name = $"{Common.Common.AlphaNumericOnly(dcDetails.CustomerName)}_{Common.Common.AlphaNumericOnly(dcDetails.DeliveryNo)}_{DateTime.Now.Ticks}.pdf";

                        // Convert HTML to PDF bytes
                        byte[] pdfBytes = Zalbevan.CDMS.Common.FileUploadHelper.ConvertHtmlToPdfBytes(htmlCode, ref msg);

                        // Filled only on this path; on every failure path the out values stay
                        // empty.
                        customerName = dcDetails.CustomerName;
                        deliveryChallanNo = dcDetails.DeliveryNo;
                        dealerName = dcDetails.DealerName;

                        // Success is set whenever the converter returns without throwing. A null
                        // or empty byte array still gives Success true, with the converter's msg.
                        res.Data = pdfBytes;
                        res.Message = msg;
                        res.Success = true;
                        res.StatusCode = 200;
                    }
                    else if (ret == -99) { msg = CDMS.Common.ResponseMessage.ErrorOccured; }
                    else if (ret == -1) { msg = CDMS.Common.ResponseMessage.InvalidUser; }
                    else if (ret == -2) { msg = "Invalid Delivery Challan"; }
                    else { msg = "Some issue occurred"; }
                }
                else
                {
                    // Reached for a null request or any id that is not positive.
                    msg = CDMS.Common.ResponseMessage.InvalidInput;
                }
            }
            catch (Exception ex)
            {
                // Logs the exception; its message becomes msg and, through the final assignment,
                // the response message.
                log.Error("Error in GetDCPDFBytes", ex);
                msg = ex.Message;
            }
            // Runs on every path, so the ref msg and res.Message always match on return.
            res.Message = msg;
            return res;
        }

        /* ================================================================
         *  SendInvoiceEmailNEW
         * ================================================================ */
        [HttpPost]
        [Route("SendInvoiceEmailNEW")]
        public ResponseVM<byte[]> SendInvoiceEmailNEW(M_GetSalesInvoicePDF req)
        {
            // Sends the sales invoice and the sales certificate of one sale as two separate
            // emails, both to the address the invoice helper returns. The response starts as a
            // failed 500 and never carries PDF bytes.
            ResponseVM<byte[]> res = new ResponseVM<byte[]>
            {
                Data = null,
                Success = false,
                StatusCode = 500,
                Message = string.Empty
            };

            try
            {
                // Same id rules as the renderers; failing here returns before either PDF is built.
                if (req == null ||
                    req.UserId <= 0 ||
                    req.CompanyId <= 0 ||
                    req.DealerId <= 0 ||
                    req.SaleInvoiceId <= 0)
                {
                    res.Message = CDMS.Common.ResponseMessage.InvalidInput;
                    res.StatusCode = (int)ResponseCode.Fail;
                    return res;
                }

                string msgInvoice = string.Empty;
                string msgCertificate = string.Empty;
                string toEmail = string.Empty;
                string certificateEmail = string.Empty;
                string invoiceFileName = string.Empty;
                string certificateFileName = string.Empty;

                // The invoice helper reports failure through msgInvoice and fills toEmail and
                // invoiceFileName by ref. toEmail is the only recipient for both emails.
                byte[] invoicePdfBytes = GetInvoicePDFBytes(req, ref msgInvoice, ref toEmail, ref invoiceFileName);

                // Built before any result is checked, so the certificate is rendered even when the
                // invoice has already failed.
                var certRes = GetCertificatePDFBytes(req, ref msgCertificate, ref certificateEmail, ref certificateFileName);
                byte[] certificatePdfBytes = certRes.Data;
                // Taken from the response, so msgCertificate holds the final message. That
                // includes a converter message on success, which the check below still treats as a
                // failure if it is non-empty.
                msgCertificate = certRes.Message;

                // The checks run in this order: invoice message, invoice bytes, certificate
                // message, certificate bytes, recipient. The first one that fails returns with
                // ResponseCode.Fail.
                if (!string.IsNullOrEmpty(msgInvoice))
                {
                    res.Message = msgInvoice;
                    res.StatusCode = (int)ResponseCode.Fail;
                    return res;
                }
                if (invoicePdfBytes == null || invoicePdfBytes.Length == 0)
                {
                    res.Message = "Invoice PDF not found";
                    res.StatusCode = (int)ResponseCode.Fail;
                    return res;
                }

                if (!string.IsNullOrEmpty(msgCertificate))
                {
                    res.Message = msgCertificate;
                    res.StatusCode = (int)ResponseCode.Fail;
                    return res;
                }
                if (certificatePdfBytes == null || certificatePdfBytes.Length == 0)
                {
                    res.Message = "Sales Certificate PDF not found";
                    res.StatusCode = (int)ResponseCode.Fail;
                    return res;
                }

                // A blank or whitespace-only address stops the send, although both PDFs have
                // already been built.
                if (string.IsNullOrWhiteSpace(toEmail))
                {
                    res.Message = "Invalid Dealer Email Address";
                    res.StatusCode = (int)ResponseCode.Fail;
                    return res;
                }

                // ── get customer / chassis info for email subject ─────
                string customerNameForEmail = "";
                string chassisNoForEmail = "";
                string dealerNameForEmail = "";

                int retDetails = 0;
                // The certificate details are fetched again only to build the subject and body;
                // retDetails is not checked. certificateFileName goes in by ref again, so whatever
                // this call leaves in it becomes the certificate attachment name, replacing the
                // Certificate_ name the renderer built.
                M_SalesCertificate_Details certDetails =
                    _SalesService.GeSalesCertificateDetails(req, ref retDetails, ref certificateFileName, ref certificateEmail);

                if (certDetails != null)
                {
                    // A null name becomes an empty string here and is turned into "Valued
                    // Customer" at customerPart.
                    customerNameForEmail = certDetails.CustomerName?.Trim() ?? "";
                    // "N/A" is used only when ChasisNo is null. A whitespace-only value trims to
                    // an empty string, and that empty string goes into the subject.
                    chassisNoForEmail = certDetails.ChasisNo?.Trim() ?? "N/A";
                    // Two fallbacks stack. A null DealerName gives "Zalbevan Dealer", while a
                    // blank one trims to an empty string and later becomes "Service Team" at
                    // dealerPart.
                    dealerNameForEmail = certDetails.DealerName?.Trim() ?? "Zalbevan Dealer";
                }

                // For example, a CustomerName of "  X " becomes "X", and a null or blank name
                // becomes "Valued Customer".
                string customerPart = string.IsNullOrWhiteSpace(customerNameForEmail) ? "Valued Customer" : customerNameForEmail;
                string dealerPart = string.IsNullOrWhiteSpace(dealerNameForEmail) ? "Service Team" : dealerNameForEmail;

                // For example, chassis "CH1" with a blank customer gives "Sales Invoice &
                // Certificate - CH1 for Valued Customer". Both emails use this same subject and
                // the same body.
                string emailSubject = $"Sales Invoice & Certificate - {chassisNoForEmail} for {customerPart}";
                // Plain-text body whose lines are separated by CRLF pairs, signed with dealerPart.
                string emailBody = $"Dear {customerPart},\r\n\r\nPlease find attached the Sales Invoice and Sales Certificate for Chassis No. **{chassisNoForEmail}**.\r\n\r\nThank you for choosing us.\r\n\r\nBest regards,\r\n{dealerPart}";

                // SEND EMAIL 1: INVOICE ONLY WITH BCC TO ADMIN
                string[] adminBcc = new[] { "admin.copy@mailhost.example" };
                // The first message carries only the invoice and copies the fixed admin BCC list.
                // The trailing 3 and 2000 are passed the same way to both sends.
                var sendResInvoice = Zalbevan.CDMS.Common.Common.SendEmailWithPdfBytesSync(
                    Common.Common.EmailDisplayName,
                    new[] { toEmail },
                    emailSubject,
                    emailBody,
                    invoicePdfBytes,
                    invoiceFileName,
                    adminBcc,
                    3,
                    2000);

                // A failed invoice send returns the mail helper's message and status code, and the
                // certificate is never sent.
                if (!sendResInvoice.Success)
                {
                    res.Message = sendResInvoice.Message;
                    res.StatusCode = sendResInvoice.StatusCode;
                    return res;
                }

                // SEND EMAIL 2: CERTIFICATE ONLY WITHOUT BCC
                var sendResCert = Zalbevan.CDMS.Common.Common.SendEmailWithPdfBytesSync(
                    Common.Common.EmailDisplayName,
                    new[] { toEmail },
                    emailSubject,
                    emailBody,
                    certificatePdfBytes,
                    certificateFileName,
                    null,
                    3,
                    2000);

                // If this send fails, the invoice email has already gone out but the response
                // reports failure, so calling the endpoint again sends the invoice a second time.
                if (!sendResCert.Success)
                {
                    res.Message = sendResCert.Message;
                    res.StatusCode = sendResCert.StatusCode;
                    return res;
                }

                // Data stays null on success; neither PDF is returned to the client.
                res.Data = null;
                res.Message = "Email sent successfully";
                res.StatusCode = 200;
                res.Success = true;
            }

            catch (Exception ex)
            {
                // Exceptions from the second details call or from the mail helper end here. The
                // client gets a generic message and the details go only to the log.
                res.Message = CDMS.Common.ResponseMessage.ErrorOccured;
                res.StatusCode = (int)ResponseCode.Error;
                res.Success = false;
                log.Error("Error in SendInvoiceEmailNEW", ex);
            }

            return res;
        }

        /// <summary>
        /// Renders the sales certificate for one sale invoice. Unlike the other two renderers, it
        /// marks failure in both msg and the response, defaults to status 400 and treats an empty
        /// converter result as a failure. Every detail field is coalesced to an empty string before
        /// encoding, so null fields show as blank instead of throwing.
        /// </summary>
        private ResponseVM<byte[]> GetCertificatePDFBytes(M_GetSalesInvoicePDF req, ref string msg, ref string email, ref string pdf_name)
        {
            ResponseVM<byte[]> res = new ResponseVM<byte[]>
            {
                Data = null,
                Message = string.Empty,
                Success = false,
                StatusCode = 400
            };

            try
            {
                // Repeats the caller's id check so the helper can be called on its own; the
                // message here is a literal string, not ResponseMessage.InvalidInput.
                if (req == null ||
                    req.UserId <= 0 ||
                    req.CompanyId <= 0 ||
                    req.DealerId <= 0 ||
                    req.SaleInvoiceId <= 0)
                {
                    msg = "Invalid input data";
                    res.Message = msg;
                    return res;
                }

                int retDetails = 0;
                var certificateDetails = _SalesService.GeSalesCertificateDetails(
                    req,
                    ref retDetails,
                    ref pdf_name,
                    ref email
                );

                // Every non-positive code, and a null result, ends with the same "No certificate
                // data found" message; the codes are not told apart as in the other renderers.
                if (retDetails <= 0 || certificateDetails == null)
                {
                    msg = "No certificate data found";
                    res.Message = msg;
                    return res;
                }

                // Dealer logo path
                string fileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                // When no logo file name is found, the logo stays empty for this request.
                string dealerLogoSrc = string.Empty;
                if (!string.IsNullOrEmpty(fileName))
                {
                    // Same logo URL rule as the other renderers: the BaseUrl app setting, then
                    // /Content/DealerLogo/, then the file name.
                    string baseUrl = ConfigurationManager.AppSettings["BaseUrl"];
                    dealerLogoSrc = $"{baseUrl}/Content/DealerLogo/{fileName}";
                }

                // Certificate HTML template
                string htmlTemplate = File.ReadAllText(
                    System.Web.HttpContext.Current.Server.MapPath(Common.Common.SalesCertificateHtmlPath)
                );

                // Placeholder replacement
                htmlTemplate = htmlTemplate
                    .Replace("[OEMlogo]", AppConfiguration.LogoSrc)
                    .Replace("[Dealerlogo]", dealerLogoSrc)
                    .Replace("[brand_name]", AppConfiguration.CompanyName)
                    .Replace("[logo]", Common.Common.LogoPath)
                    .Replace("[dlr_name]", HttpUtility.HtmlEncode(certificateDetails.DealerName ?? ""))
                    .Replace("[dlr_desc]", HttpUtility.HtmlEncode(certificateDetails.DealerDescription ?? ""))
                    .Replace("[dlr_loc]", HttpUtility.HtmlEncode(certificateDetails.DealerLocation ?? ""))
                    .Replace("[dlr_gst]", HttpUtility.HtmlEncode(certificateDetails.DealerGST?.ToUpper() ?? ""))
                    .Replace("[dlr_adrs]", HttpUtility.HtmlEncode(certificateDetails.DealerAddress ?? ""))
                    .Replace("[dlr_pin]", HttpUtility.HtmlEncode(certificateDetails.DealerPincode ?? ""))
                    .Replace("[dlr_phno]", HttpUtility.HtmlEncode(certificateDetails.DealerPhoneNo ?? ""))
                    .Replace("[cust_name]", HttpUtility.HtmlEncode(certificateDetails.CustomerName ?? ""))
                    .Replace("[father_name]", HttpUtility.HtmlEncode(certificateDetails.FatherName ?? ""))
                    .Replace("[cust_adrs]", HttpUtility.HtmlEncode(certificateDetails.CustomerAddress ?? ""))
                    .Replace("[cust_village]", HttpUtility.HtmlEncode(certificateDetails.CustomerVillage ?? ""))
                    .Replace("[cust_tehsil]", HttpUtility.HtmlEncode(certificateDetails.CustomerTehsil ?? ""))
                    .Replace("[cust_district]", HttpUtility.HtmlEncode(certificateDetails.CustomerDistrict ?? ""))
                    .Replace("[cust_temp]", HttpUtility.HtmlEncode(certificateDetails.CustomerTemp ?? ""))
                    .Replace("[cust_phno]", HttpUtility.HtmlEncode(certificateDetails.CustomerPhoneNo ?? ""))
                    .Replace("[hypo_to]", HttpUtility.HtmlEncode(certificateDetails.HypothecatedTo ?? ""))
                    .Replace("[veh_class]", HttpUtility.HtmlEncode(certificateDetails.VehicleClass ?? ""))
                    .Replace("[make_name]", HttpUtility.HtmlEncode(certificateDetails.MakeName ?? ""))
                    .Replace("[chasis_no]", HttpUtility.HtmlEncode(certificateDetails.ChasisNo ?? ""))
                    .Replace("[eng_no]", HttpUtility.HtmlEncode(certificateDetails.EngineNo ?? ""))
                    .Replace("[mtrl_desc]", HttpUtility.HtmlEncode(certificateDetails.MaterialDescription ?? ""))
                    .Replace("[hp_cubic_capacity]", HttpUtility.HtmlEncode(certificateDetails.HPCubicCapacity ?? ""))
                    .Replace("[fuel_used]", HttpUtility.HtmlEncode(certificateDetails.FuelUsed ?? ""))
                    .Replace("[cylinders]", HttpUtility.HtmlEncode(certificateDetails.Cylinders ?? ""))
                    .Replace("[month]", HttpUtility.HtmlEncode(certificateDetails.Month ?? ""))
                    .Replace("[year]", HttpUtility.HtmlEncode(certificateDetails.Year ?? ""))
                    .Replace("[seat_capacity]", HttpUtility.HtmlEncode(certificateDetails.SeatCapacity ?? ""))
                    .Replace("[unladen_weight]", HttpUtility.HtmlEncode(certificateDetails.UnladenWeight ?? ""))
                    .Replace("[front_axle]", HttpUtility.HtmlEncode(certificateDetails.FrontAxle ?? ""))
                    .Replace("[rear_axle]", HttpUtility.HtmlEncode(certificateDetails.RearAxle ?? ""))
                    .Replace("[other_axle]", HttpUtility.HtmlEncode(certificateDetails.OtherAxle ?? ""))
                    .Replace("[tandem_axle]", HttpUtility.HtmlEncode(certificateDetails.TandemAxle ?? ""))
                    .Replace("[body_color]", HttpUtility.HtmlEncode(certificateDetails.BodyColor ?? ""))
                    .Replace("[gross_weight]", HttpUtility.HtmlEncode(certificateDetails.GrossWeight ?? ""))
                    .Replace("[body_type]", HttpUtility.HtmlEncode(certificateDetails.BodyType ?? ""))
                    .Replace("[date]", HttpUtility.HtmlEncode(certificateDetails.Date ?? ""))
                    .Replace("[time]", HttpUtility.HtmlEncode(certificateDetails.Time ?? ""))
                    .Replace("[user]", HttpUtility.HtmlEncode(certificateDetails.CreatedBy ?? ""));

                // PDF filename
                pdf_name = $"Certificate_{Common.Common.AlphaNumericOnly(certificateDetails.CustomerName)}_" +
                           $"{Common.Common.AlphaNumericOnly(certificateDetails.ChasisNo)}_{DateTime.Now.Ticks}.pdf";

                // Convert HTML → PDF bytes
                byte[] pdfBytes = Zalbevan.CDMS.Common.FileUploadHelper.ConvertHtmlToPdfBytes(htmlTemplate, ref msg);

                // The converter may have written msg already. If it returned null or no bytes, msg
                // is replaced by a fixed failure text.
                if (pdfBytes == null || pdfBytes.Length == 0)
                {
                    msg = "Failed to generate certificate PDF";
                    res.Message = msg;
                    return res;
                }

                // On success msg keeps whatever the converter wrote, and SendInvoiceEmailNEW
                // treats any non-empty value as a failure.
                res.Data = pdfBytes;
                res.Message = msg;
                res.Success = true;
                res.StatusCode = 200;
                return res;
            }
            catch (Exception ex)
            {
                // The exception text becomes both msg and Message, Data is reset to null and the
                // status stays 400.
                log.Error("Error in GetCertificatePDFBytes", ex);
                msg = ex.Message;
                res.Message = msg;
                res.Data = null;
                res.Success = false;
                res.StatusCode = 400;
                return res;
            }
        }

        /* ================================================================
         *  SendSaleOrderEmailNEW  –  Bytes in memory only (ZERO filesystem)
         * ================================================================ */
        [HttpPost]
        [Route("SendSaleOrderEmailNEW")]
        public ResponseVM<byte[]> SendSaleOrderEmailNEW(M_GetSaleOrderPDF req)
        {
            // Emails one sale order PDF and, on success, also returns the PDF bytes in Data. The
            // response is created without defaults, so every return path sets Success and
            // StatusCode itself.
            ResponseVM<byte[]> res = new ResponseVM<byte[]>();
            try
            {
                // A null request or any id that is not positive returns 400 before anything is
                // rendered.
                if (req == null || req.UserId <= 0 || req.CompanyId <= 0 || req.DealerId <= 0 || req.SaleOrderId <= 0)
                {
                    res.Success = false; res.StatusCode = 400;
                    res.Message = CDMS.Common.ResponseMessage.InvalidInput;
                    return res;
                }

                string msg = string.Empty, toEmail = string.Empty, pdfName = string.Empty;
                // These starting values are overwritten by the out parameters of GetSOPDFBytes.
                string customerName = string.Empty, saleOrderNo = string.Empty, dealerName = string.Empty;

                var pdfRes = GetSOPDFBytes(req, ref msg, ref toEmail, ref pdfName,
                                           out customerName, out saleOrderNo, out dealerName);

                // Any non-empty msg counts as failure, whether it is a coded message from the
                // helper or a message the converter wrote during a good render. It is returned as
                // 500.
                if (!string.IsNullOrEmpty(msg))
                {
                    res.Success = false; res.StatusCode = 500;
                    res.Message = msg; return res;
                }
                // Reached with an empty msg when the helper's details call returned code 0, or
                // when the helper threw, because neither path sets msg. It is reported as 404.
                if (pdfRes.Data == null || pdfRes.Data.Length == 0)
                {
                    res.Success = false; res.StatusCode = 404;
                    res.Message = "Sale Order PDF not found"; return res;
                }
                // A blank recipient returns 400 after the PDF has already been built.
                if (string.IsNullOrWhiteSpace(toEmail))
                {
                    res.Success = false; res.StatusCode = 400;
                    res.Message = "Invalid Dealer Email Address"; return res;
                }

                // The subject trims the customer name and uses "Valued Customer" when it is blank.
                // The body on the next line uses customerName as given, untrimmed and with no
                // fallback.
                string emailSubject = $"Sale Term - Order No. {saleOrderNo} for {(string.IsNullOrWhiteSpace(customerName) ? "Valued Customer" : customerName.Trim())}";
                string emailBody = $"Dear {customerName},\r\n\r\nPlease find attached the Sale Term for Order No. {saleOrderNo}.\r\n\r\nThank you for choosing us.\r\n\r\nBest regards,\r\n{dealerName}";

                string[] adminBcc = new[] { "admin.copy@mailhost.example" };
                // Sends a single message with the PDF attached and the fixed admin BCC list.
                var sendRes = Zalbevan.CDMS.Common.Common.SendEmailWithPdfBytesSync(
                    Common.Common.EmailDisplayName, new[] { toEmail },
                    emailSubject, emailBody, pdfRes.Data, pdfName, adminBcc, 3, 2000);

                // A failed send returns 500 with the mail helper's message; the helper's own
                // status code is not used.
                if (!sendRes.Success)
                {
                    res.Success = false; res.StatusCode = 500;
                    res.Message = sendRes.Message; return res;
                }

                res.Success = true; res.StatusCode = 200;
                res.Message = "Sale Order email sent successfully";
                // Unlike the invoice endpoint, a successful call hands the PDF bytes back to the
                // client.
                res.Data = pdfRes.Data;
            }
            catch (Exception ex)
            {
                res.Success = false;
                res.StatusCode = 500;
                res.Message = CDMS.Common.ResponseMessage.ErrorOccured;
                // The client gets a generic message; the exception goes only to the log.
                log.Error("Error in SendSaleOrderEmailNEW", ex);
            }
            return res;
        }



        /* ================================================================
         *  GetSOPDFBytes  –  Internal helper
         * ================================================================ */
        private ResponseVM<byte[]> GetSOPDFBytes(M_GetSaleOrderPDF req, ref string msg, ref string email, ref string pdf_name,
                                                  out string customerName, out string saleOrderNo, out string dealerName)
        {
            // Renders one sale order to PDF bytes and returns its customer name, order number and
            // dealer name through out parameters. Failure messages are built with
            // FailResponseFormat from a ResponseCode and a text, and are passed only through msg.
            customerName = saleOrderNo = dealerName = string.Empty;
            // Success and StatusCode are never changed here, even after a successful render, so
            // SendSaleOrderEmailNEW judges the result only by msg and Data.
            ResponseVM<byte[]> res = new ResponseVM<byte[]> { Data = null, Success = false, StatusCode = 500, Message = string.Empty };
            try
            {
                // A null request or any id that is not positive goes to the InvalidInput message.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleOrderId > 0)
                {
                    // Starts at -2, the code that maps to "Invalid Sales Term", so the branch
                    // taken depends on what the service writes back.
                    int ret = -2;
                    M_SaleOrder_Details saleOrderDetails = _SalesService.GetSaleOrderDetails(req, ref ret, ref pdf_name, ref email);

                    // Needs both a positive code and non-null details. A positive code with null
                    // details matches no specific code and gives "Some issue occured".
                    if (ret > 0 && saleOrderDetails != null)
                    {
                        // Resolved against the web root of the current request; a missing file
                        // throws into the catch, which only logs.
                        string htmlCode = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.SaleOrderHtmlPath));

                        string fileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        // When no logo file name is found, the logo stays empty for this request.
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            string baseUrl = ConfigurationManager.AppSettings["BaseUrl"];
                            dealerLogoSrc = $"{baseUrl}/Content/DealerLogo/{fileName}";
                        }

                        // Runs before AppConfiguration.LogoSrc and CompanyName are read below.
                        ConfigurationLoader.LoadAppConfiguration();
                        htmlCode = htmlCode.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        htmlCode = htmlCode.Replace("[Dealerlogo]", dealerLogoSrc);
                        htmlCode = htmlCode.Replace("[brand_name]", AppConfiguration.CompanyName);
                        htmlCode = htmlCode.Replace("[dlr_name]", HttpUtility.HtmlEncode(saleOrderDetails.DealerName));
                        htmlCode = htmlCode.Replace("[dlr_loc]", HttpUtility.HtmlEncode(saleOrderDetails.DealerLocation));
                        htmlCode = htmlCode.Replace("[branch_loc]", HttpUtility.HtmlEncode(saleOrderDetails.BranchLocation));
                        // ToUpper is called directly, so a null DealerGST throws, the catch only
                        // logs, and the caller sees null Data.
                        htmlCode = htmlCode.Replace("[dlr_gst]", HttpUtility.HtmlEncode(saleOrderDetails.DealerGST.ToUpper()));
                        htmlCode = htmlCode.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(saleOrderDetails.DealerAddress));
                        htmlCode = htmlCode.Replace("[dlr_pin]", HttpUtility.HtmlEncode(saleOrderDetails.DealerPincode));
                        htmlCode = htmlCode.Replace("[dlr_phno]", HttpUtility.HtmlEncode(saleOrderDetails.DealerPhoneNo));
                        // The [npcc_no] and [npcc_date] placeholders are filled from the enquiry
                        // number and date.
                        htmlCode = htmlCode.Replace("[npcc_no]", HttpUtility.HtmlEncode(saleOrderDetails.EnquiryNo));
                        htmlCode = htmlCode.Replace("[npcc_date]", HttpUtility.HtmlEncode(saleOrderDetails.EnquiryDate));
                        htmlCode = htmlCode.Replace("[doc_no]", HttpUtility.HtmlEncode(saleOrderDetails.SaleOrderNo));
                        htmlCode = htmlCode.Replace("[doc_date]", HttpUtility.HtmlEncode(saleOrderDetails.SaleOrderDate));
                        htmlCode = htmlCode.Replace("[cust_name]", HttpUtility.HtmlEncode(saleOrderDetails.CustomerName));
                        htmlCode = htmlCode.Replace("[father_name]", HttpUtility.HtmlEncode(saleOrderDetails.FatherName));
                        htmlCode = htmlCode.Replace("[cust_adrs]", HttpUtility.HtmlEncode(saleOrderDetails.CustomerAddress));
                        htmlCode = htmlCode.Replace("[cust_adrs_2]", "");
                        htmlCode = htmlCode.Replace("[cust_village]", HttpUtility.HtmlEncode(saleOrderDetails.CustomerVillage));
                        htmlCode = htmlCode.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(saleOrderDetails.CustomerTehsil));
                        htmlCode = htmlCode.Replace("[cust_district]", HttpUtility.HtmlEncode(saleOrderDetails.CustomerDistrict));
                        // [dc_date] gets the sale order date, the same value as [doc_date].
                        htmlCode = htmlCode.Replace("[dc_date]", HttpUtility.HtmlEncode(saleOrderDetails.SaleOrderDate));
                        htmlCode = htmlCode.Replace("[cust_phno]", HttpUtility.HtmlEncode(saleOrderDetails.CustomerPhoneNo));
                        htmlCode = htmlCode.Replace("[sman_name]", HttpUtility.HtmlEncode(saleOrderDetails.Salesman));
                        htmlCode = htmlCode.Replace("[mos]", HttpUtility.HtmlEncode(saleOrderDetails.SaleMode));
                        htmlCode = htmlCode.Replace("[mop]", HttpUtility.HtmlEncode(saleOrderDetails.PayMode));
                        htmlCode = htmlCode.Replace("[branch]", HttpUtility.HtmlEncode(saleOrderDetails.Branch));
                        htmlCode = htmlCode.Replace("[epd]", HttpUtility.HtmlEncode(saleOrderDetails.ExpPayDate));
                        // Amounts are formatted by FormatAmountWithoutComma and inserted
                        // unencoded; [amt_in_words] is spelled from GrandTotal, the same value as
                        // [grand_total].
                        htmlCode = htmlCode.Replace("[margin]", Common.Common.FormatAmountWithoutComma(saleOrderDetails.MarginAmount));
                        htmlCode = htmlCode.Replace("[total]", Common.Common.FormatAmountWithoutComma(saleOrderDetails.TotalAmount));
                        htmlCode = htmlCode.Replace("[total_disc]", Common.Common.FormatAmountWithoutComma(saleOrderDetails.TotalDiscount));
                        htmlCode = htmlCode.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(saleOrderDetails.GrandTotal));
                        htmlCode = htmlCode.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(saleOrderDetails.GrandTotal));
                        htmlCode = htmlCode.Replace("[date]", HttpUtility.HtmlEncode(saleOrderDetails.Date));
                        htmlCode = htmlCode.Replace("[time]", HttpUtility.HtmlEncode(saleOrderDetails.Time));
                        htmlCode = htmlCode.Replace("[user]", HttpUtility.HtmlEncode(saleOrderDetails.CreatedBy));
                        // The terms are encoded first and then every CRLF, lone CR or lone LF
                        // becomes <br />, so the added tags are not escaped. For example,
                        // "A\r\nB\nC" becomes "A<br />B<br />C".
                        htmlCode = htmlCode.Replace("[tnc]", System.Text.RegularExpressions.Regex.Replace(HttpUtility.HtmlEncode(saleOrderDetails.TNC), @"\r\n?|\n", "<br />"));

                        // A null or empty material list blanks both row placeholders and hides
                        // both sections.
                        if (saleOrderDetails.Materials != null && saleOrderDetails.Materials.Any())
                        {
                            StringBuilder sbPurchase = new StringBuilder();
                            StringBuilder sbExchange = new StringBuilder();
                            // One row template is shared by purchase and exchange rows and is read
                            // once for all items.
                            string row_Html_Material = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.SaleOrderMaterialHtmlPath));

                            foreach (var item in saleOrderDetails.Materials)
                            {
                                // [srl_no] comes from item.Line, not from the item's position in
                                // the loop.
                                string row = row_Html_Material
                                    .Replace("[srl_no]", item.Line.ToString())
                                    .Replace("[mtrl_desc]", HttpUtility.HtmlEncode(item.Name))
                                    .Replace("[qty]", item.Qty.ToString())
                                    .Replace("[rate]", Common.Common.FormatAmountWithoutComma(item.Rate))
                                    .Replace("[amt]", Common.Common.FormatAmountWithoutComma(item.NetAmount));

                                // Only an IsExchange value of exactly 1 puts a row in the exchange
                                // section; 0 or any other value puts it in the purchase section.
                                if (item.IsExchange == 1)
                                    sbExchange.Append(row);
                                else
                                    sbPurchase.Append(row);
                            }

                            htmlCode = htmlCode.Replace("[purchase_mtrls]", sbPurchase.ToString())
                                               .Replace("[exchange_mtrls]", sbExchange.ToString());
                            // Each section is hidden when it got no rows. For example, items with
                            // IsExchange 0 and 0 show the purchase section as table-row and set
                            // the exchange section to none.
                            string purchaseDisplay = sbPurchase.Length > 0 ? "table-row" : "none";
                            string exchangeDisplay = sbExchange.Length > 0 ? "table-row" : "none";
                            htmlCode = htmlCode.Replace("[purchase_display]", purchaseDisplay)
                                               .Replace("[exchange_display]", exchangeDisplay);
                        }
                        else
                        {
                            htmlCode = htmlCode.Replace("[purchase_mtrls]", "")
                                               .Replace("[exchange_mtrls]", "")
                                               .Replace("[purchase_display]", "none")
                                               .Replace("[exchange_display]", "none");
                        }

                        // Uses BuildInsuranceHtmlTable, a different builder from the one the
                        // challan renderer uses, and inserts its HTML unencoded.
                        string insuranceHtmlTable = BuildInsuranceHtmlTable(saleOrderDetails.InsuranceList);
                        htmlCode = htmlCode.Replace("[insurance_table]", insuranceHtmlTable);

                        // Replaces any name the service wrote into pdf_name, using
                        // customer_orderNo_ticks.pdf with both text parts passed through
                        // AlphaNumericOnly.
                        pdf_name = $"{Common.Common.AlphaNumericOnly(saleOrderDetails.CustomerName)}_{Common.Common.AlphaNumericOnly(saleOrderDetails.SaleOrderNo)}_{DateTime.Now.Ticks}.pdf";

                        // Convert HTML to PDF bytes
                        byte[] pdfBytes = Zalbevan.CDMS.Common.FileUploadHelper.ConvertHtmlToPdfBytes(htmlCode, ref msg);

                        // Filled only on this path; every other path leaves the out values empty.
                        customerName = saleOrderDetails.CustomerName;
                        saleOrderNo = saleOrderDetails.SaleOrderNo;
                        dealerName = saleOrderDetails.DealerName;

                        // msg is left as the converter set it, and Data may be null if conversion
                        // produced nothing.
                        res.Message = msg;
                        res.Data = pdfBytes;
                        return res;
                    }
                    else if (ret == -99) { msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured); }
                    else if (ret == -1) { msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser); }
                    else if (ret == -2) { msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term"); }
                    else if (ret != 0) { msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured"); }
                }
                else { msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput); }
            }
            catch (Exception ex) { log.Error("Error in GetSOPDFUrl", ex); }
            // Every failure path returns null Data. Code 0 and exceptions leave msg unset, so
            // SendSaleOrderEmailNEW reports them as a missing PDF; every other failure carries a
            // formatted msg.
            return res;
        }
    }
}
