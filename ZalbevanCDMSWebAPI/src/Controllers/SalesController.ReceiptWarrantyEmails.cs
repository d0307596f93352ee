/*
 * Builds PDF documents from HTML templates for two sales records, a final payment receipt and a
 * warranty registration coupon, and emails them as attachments. Each endpoint calls a private
 * builder that loads the record from the sales service, fills placeholder tokens in a template
 * under ~/Content/Html, and converts the HTML to PDF bytes. The builders report failure through a
 * ResponseVM and hand extra values (recipient email, attachment name, customer name) back to the
 * caller through ref or out parameters. Each endpoint then composes the subject and body and sends
 * the bytes through Common.SendEmailWithPdfBytesSync. The PDF bytes are also returned in the
 * response Data on success.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Response;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using System;
using System.IO;
using System.Reflection;
using Zalbevan.CDMS.Service.Contracts.Sales;
using log4net;
using System.Collections;
using System.Configuration;
using System.Web;
using System.Web.Http;
using System.Web.UI;


namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Emails the final payment receipt PDF for a customer and chassis number, then returns the
        /// same bytes; every outcome is reported through the returned response rather than by
        /// throwing.
        /// </summary>
        [HttpPost]
        [Route("SendFinalPaymentReceiptEmailNEW")]
        public ResponseVM<byte[]> SendFinalPaymentReceiptEmailNEW(M_FinalPaymentReceipt req)
        {
            // Starts as a failure (500, no data) so that any path that never reaches the success
            // block returns a failure.
            ResponseVM<byte[]> response = new ResponseVM<byte[]>
            {
                Data = null,
                Success = false,
                StatusCode = 500,
                Message = string.Empty
            };

            try
            {
                // If the request is null or any of UserId, CompanyId or DealerId is zero or
                // negative, nothing below runs and the caller gets the initial failure response:
                // status 500 with an empty message.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {

                    // These are passed by ref so the builder can return its status text, the
                    // recipient address and the bare PDF file name along with the bytes.
                    string msg = string.Empty, email = string.Empty, pdf_name = string.Empty;


                    // The builder fills email from the dealer email of the receipt record, so the
                    // recipient is the dealer, not the customer.
                    var fileResponse = GetFinalPaymentReceiptFileBytes(req, ref msg, ref email, ref pdf_name);
                    if (!fileResponse.Success)
                    {
                        response.Success = false;
                        response.StatusCode = fileResponse.StatusCode;
                        // The builder sometimes leaves its own Message empty and only sets msg
                        // (invalid input, or an exception inside it), so msg is used as the
                        // fallback text.
                        response.Message = string.IsNullOrEmpty(fileResponse.Message) ? msg : fileResponse.Message;
                        return response;
                    }
                    byte[] pdfBytes = fileResponse.Data;

                    // A second lookup with the same customer and chassis values, used only for the
                    // email text; every field below is read through ?. so a null result still
                    // produces a message.
                    var orderDetails = _SalesService.GetFinalPaymentReceiptDTL(req.CustomerId, req.ChasisNo);




                    // Extract required values
                    string customerName = orderDetails?.CustomerName?.Trim() ?? "";
                    // Trim runs before the fallback, so a missing value becomes "N/A" but a blank
                    // one stays empty here.
                    string receiptNo = orderDetails?.ReceiptNo?.Trim() ?? "N/A";
                    string chassisNo = orderDetails?.SerialNo?.Trim() ?? "N/A";
                    // A null dealer name falls back to the configured company name; a blank one is
                    // left for the next fallback.
                    string dealerName = orderDetails?.DealerName?.Trim() ?? AppConfiguration.CompanyName;

                    // Friendly fallbacks
                    string safeCustomerName = string.IsNullOrWhiteSpace(customerName) ? "Valued Customer" : customerName;
                    // Only whitespace or empty names reach these friendly defaults, because nulls
                    // were already replaced above.
                    string safeDealerName = string.IsNullOrWhiteSpace(dealerName) ? "Service Team" : dealerName;

                    // Build email content
                    string subject = $"Final Payment Receipt - {receiptNo} for {safeCustomerName}";
                    // Verbatim interpolated string: the line breaks and spacing inside it are sent
                    // exactly as written.
                    string body = $@"Dear {safeCustomerName},

Please find attached the Final Payment Receipt for **Receipt No. {receiptNo}**.
Chassis No.: **{chassisNo}**

This confirms full payment has been received for your vehicle.

Thank you for your business.

Best regards,
{safeDealerName}";

                    // One-element list holding the dealer email; if the record had no email, the
                    // array holds a single null entry.
                    ArrayList arrTO = new ArrayList { email };
                    // The copy is typed as string[] because that is the shape the send helper
                    // takes for recipients.
                    string[] TO = (string[])arrTO.ToArray(typeof(string));

                    // Replaces the bare name from the builder with a physical server path: the
                    // save-path format filled with CompanyId and DealerId, then the file name
                    // appended. This full path is what the send helper receives as the attachment
                    // name.
                    pdf_name = HttpContext.Current.Server.MapPath(
                        string.Format(CDMS.Common.Common.FinalPaymentReceiptSavePath, req.CompanyId,
                            req.DealerId)
                        + pdf_name);

                    // Sends synchronously. The last three arguments are no CC, a retry count of 3
                    // and a retry delay value of 2000, all handed to the helper.
                    var emailResult = CDMS.Common.Common.SendEmailWithPdfBytesSync(
                        CDMS.Common.Common.EmailDisplayName,
                        TO,
                        subject,
                        body,
                        pdfBytes,
                        pdf_name,
                        null,       // CC
                        3,          // Retries
                        2000        // Retry Delay
                    );

                    // A failed send discards the generated PDF and returns 500 with the helper's
                    // message.
                    if (!emailResult.Success)
                    {
                        response.Success = false;
                        response.StatusCode = 500;
                        response.Message = emailResult.Message;
                        return response;
                    }

                    // Success
                    response.Success = true;
                    response.StatusCode = 200;
                    response.Message = "Sale Order email sent successfully";
                    // The bytes are returned so the caller can also keep or show the receipt it
                    // emailed.
                    response.Data = pdfBytes;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes a generic 500; the details go only to the log.
                response.Success = false;
                response.StatusCode = 500;
                response.Message = CDMS.Common.ResponseMessage.ErrorOccured;
                log.Error("Error in SendSaleOrderEmailNEW", ex);
            }

            return response;
        }
        /// <summary>
        /// Builds the receipt PDF bytes. On success it returns 200 with the bytes, sets msg to a
        /// success text and sets pdf_name to "&lt;receipt number through AlphaNumericOnly&gt;.pdf".
        /// On failure Data stays null and the result is 400 or 500; email is assigned even when the
        /// record is missing.
        /// </summary>
        private ResponseVM<byte[]> GetFinalPaymentReceiptFileBytes(M_FinalPaymentReceipt req, ref string msg, ref string email, ref string pdf_name)
        {
            // Same default-failure starting state as the caller, so a missing record or an
            // exception yields 500 with no data.
            var response = new ResponseVM<byte[]>
            {
                Data = null,
                Success = false,
                StatusCode = 500,
                Message = string.Empty
            };
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    FileLogger("genrating file");
                    int rowCount = -2;
                    SalesOrderReceiptViewModel SODTL = _SalesService.GetFinalPaymentReceiptDTL(req.CustomerId, req.ChasisNo);
                    // Read before the null check, so a missing record sets the caller's email to
                    // null.
                    email = SODTL?.DealerEmail;
                    if (SODTL != null)
                    {
                        // The template is read from the web application's Content folder on each
                        // call; a missing file throws and ends in the catch below.
                        string htmlContent = System.IO.File.ReadAllText(
                            HttpContext.Current.Server.MapPath("~/Content/Html/final_payment_receipt.html"));

                        // The dealer logo is an absolute URL built from the BaseUrl app setting
                        // and the stored file name; when no file name is stored, the token is
                        // replaced with an empty string.
                        string storedFileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        string dealerLogoSrc = string.Empty;
                        // Loaded before the replacements below, which read
                        // AppConfiguration.LogoSrc and CompanyName.
                        ConfigurationLoader.LoadAppConfiguration();
                        if (!string.IsNullOrEmpty(storedFileName))
                        {
                            dealerLogoSrc = $"{ConfigurationManager.AppSettings["BaseUrl"]}/Content/DealerLogo/{storedFileName}";

                        }
                        FileLogger("genmrating file start");
                        // Each bracketed token is replaced in order. Record fields are
                        // HTML-encoded; configuration values and the logo URL go in unencoded.
                        // Amounts are turned into text with Convert.ToString. The receipt date is
                        // the server's current date, formatted day/month/four-digit year.
                        string updatedHtmlContent = htmlContent
                            .Replace("[OEMlogo]", AppConfiguration.LogoSrc)
                            .Replace("[Dealerlogo]", dealerLogoSrc)
                            .Replace("[brand_name]", AppConfiguration.CompanyName)
                            .Replace("[dlr_name]", HttpUtility.HtmlEncode(SODTL.DealerName))
                            .Replace("[OEMlogo]", AppConfiguration.LogoSrc)
                            .Replace("[CompanyName]", AppConfiguration.CompanyName)
                            .Replace("[Dealer/Branch]", HttpUtility.HtmlEncode(SODTL.DealerName))
                            .Replace("[dlr_loc]", HttpUtility.HtmlEncode(SODTL.DealerLocation))
                            .Replace("[VehicleModel]", HttpUtility.HtmlEncode(Convert.ToString(SODTL.Material ?? "")?.ToUpper()))
                            .Replace("[ChassisNo]", HttpUtility.HtmlEncode(SODTL.SerialNo))
                            .Replace("[EngineNo]", HttpUtility.HtmlEncode(SODTL.EngineNo))
                            .Replace("[VehicleColor]", HttpUtility.HtmlEncode(SODTL.Colour))
                            .Replace("[AdvancePaid]", HttpUtility.HtmlEncode(Convert.ToString(SODTL.AmtPaid)))
                            .Replace("[BalancePaid]", HttpUtility.HtmlEncode(Convert.ToString(SODTL.YettoPay)))
                            .Replace("[CustomerName]", HttpUtility.HtmlEncode(SODTL.CustomerName))
                            .Replace("[FinalPaymentReceived]", HttpUtility.HtmlEncode(SODTL.LastReceivedAmount))
                            .Replace("[TotalAmount]", HttpUtility.HtmlEncode(Convert.ToString(SODTL.InvPrice)))
                            .Replace("[CustomerMobileNo]", HttpUtility.HtmlEncode(Convert.ToString(SODTL.MobileNo)))
                            .Replace("[ModeofPayment]", HttpUtility.HtmlEncode(SODTL.LastPaymentMode))
                            .Replace("[ReceiptNo]", HttpUtility.HtmlEncode(SODTL.ReceiptNo))
                            .Replace("[ReceiptDate]", DateTime.Now.ToString("dd/MM/yyyy"));

                        // File name only, no path; the caller later prefixes the dealer save
                        // folder.
                        pdf_name = $"{CDMS.Common.Common.AlphaNumericOnly(SODTL.ReceiptNo)}.pdf";
                        // The helper may write its own error text into msg; on failure it is
                        // replaced below anyway.
                        byte[] pdfBytes = CDMS.Common.FileUploadHelper.ConvertHtmlToPdfBytes(updatedHtmlContent, ref msg);
                        // Both null and zero-length output count as a failed conversion.
                        if (pdfBytes != null && pdfBytes.Length > 0)
                        {
                            msg = "Final Payment Receipt generated successfully";
                            response.Message = msg;
                            response.Data = pdfBytes;
                            response.Success = true;
                            response.StatusCode = 200;

                        }
                        else
                        {
                            // Conversion failure is reported as 400, not 500, and the fixed text
                            // replaces anything the helper put in msg.
                            msg = "Failed to generate Final Payment Receipt";
                            response.Message = msg;
                            response.Success = false;
                            response.StatusCode = 400;
                        }


                    }
                    else if (rowCount == 0)
                    {
                        msg = string.Format(CDMS.Common.Common.FailResponseFormat, CDMS.Common.ResponseCode.Error,
                            " No payment record found for this chassis number.");
                        FileLogger("genmrating file failed");
                    }

                }

                else
                {
                    // Invalid input only sets msg; the response keeps its 500 status and empty
                    // Message, which is why the caller falls back to msg.
                    msg = string.Format(CDMS.Common.Common.FailResponseFormat, CDMS.Common.ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged but msg and the response are left as they were, so the
                // caller sees 500 with whatever msg held before.
                log.Error("Error in GetFPRFUrl", ex);
            }
            return response;
        }
        /// <summary>
        /// Builds a warranty coupon PDF for a coupon number, taking the dealer from request headers
        /// instead of parameters. Returns 200 with bytes, 400 for bad input or failed conversion,
        /// 404 for a missing coupon or template, and 500 on exceptions.
        /// </summary>
        public ResponseVM<byte[]> GetWarrantyCouponPdfBytes(string couponNo)
        {
            var resposne = new ResponseVM<byte[]>
            {
                Data = null,
                Success = false,
                StatusCode = 500,
                Message = string.Empty
            };
            try
            {
                if (!string.IsNullOrEmpty(couponNo))
                {
                    FileLogger("Generating Warranty Coupon PDF");
                    string errorMsg = string.Empty;

                    // Both values come from HTTP headers of the current request, so this only
                    // works inside a request context; the Email header is optional and has a
                    // default below.
                    string dealerEmail = HttpContext.Current.Request.Headers["Email"];
                    string dealerIdHeader = HttpContext.Current.Request.Headers["DealerId"];

                    // Only DealerId is required; without it the method stops before any lookup.
                    if (string.IsNullOrEmpty(dealerIdHeader))
                    {
                        resposne.Message = "Missing DealerId header.";
                        resposne.StatusCode = 400;
                        return resposne;
                    }

                    // A header that is not a valid int (for example "12a") throws here, which the
                    // catch turns into a 500 rather than a 400.
                    int id = Convert.ToInt32(dealerIdHeader);
                    string storedFileName = _configurationService.GetDealerLogoFileNameById(id);
                    string dealerLogoSrc = string.Empty;

                    if (!string.IsNullOrEmpty(storedFileName))
                    {
                        dealerLogoSrc =
                            $"{ConfigurationManager.AppSettings["BaseUrl"]}/Content/DealerLogo/{storedFileName}";
                    }
                    // Called after the logo URL is built; that URL reads BaseUrl directly from app
                    // settings, so it does not depend on this load.
                    ConfigurationLoader.LoadAppConfiguration();

                    // A missing coupon returns 404 before the template is touched.
                    var record = _SalesService.GetCouponDetails(couponNo);
                    if (record == null)
                    {
                        resposne.Message = "Warranty coupon not found.";
                        resposne.StatusCode = 404;
                        return resposne;
                    }

                    // The existence check gives a 404 with its own message, distinguishing a
                    // missing template from a missing coupon.
                    string filePath = HttpContext.Current.Server.MapPath("~/Content/Html/WarrantyCoupon.html");
                    // Checked after the coupon lookup, so an unknown coupon reports 404 for the
                    // coupon even when the template is also absent.
                    if (!File.Exists(filePath))
                    {
                        resposne.Message = "Warranty coupon template not found.";
                        resposne.StatusCode = 404;
                        return resposne;
                    }

                    // Fills the {{...}} tokens. Nested parts (Vehicle, Customer, Warranty) may be
                    // null and then give empty text. A null Warranty makes the whole date
                    // expression null, which ?? turns into an empty string. The QR image goes in
                    // as Base64 text, with an empty array giving "". Logos are inserted unencoded.
                    string htmlContent = File.ReadAllText(filePath)
                        .Replace("{{issue_date}}", record.IssueDate.ToString("dd-MM-yyyy"))
                        .Replace("{{vehicle.vin}}", HttpUtility.HtmlEncode(record.Vehicle?.Vin ?? ""))
                        .Replace("{{vehicle.make}}", HttpUtility.HtmlEncode(record.Vehicle?.Make ?? ""))
                        .Replace("{{vehicle.model}}", HttpUtility.HtmlEncode(record.Vehicle?.Model ?? ""))
                        .Replace("{{vehicle.year}}", HttpUtility.HtmlEncode(record.Vehicle?.Year ?? ""))
                        .Replace("{{vehicle.engine}}", HttpUtility.HtmlEncode(record.Vehicle?.Engine ?? ""))
                        .Replace("{{vehicle.color}}", HttpUtility.HtmlEncode(record.Vehicle?.Color ?? ""))
                        .Replace("{{vehicle.mileage}}", HttpUtility.HtmlEncode(record.Vehicle?.Mileage ?? ""))
                        .Replace("{{customer.name}}", HttpUtility.HtmlEncode(record.Customer?.Name ?? ""))
                        .Replace("{{customer.phone}}", HttpUtility.HtmlEncode(record.Customer?.Phone ?? ""))
                        .Replace("{{customer.email}}", HttpUtility.HtmlEncode(record.Customer?.Email ?? ""))
                        .Replace("{{customer.address}}", HttpUtility.HtmlEncode(record.Customer?.Address ?? ""))
                        .Replace("{{warranty.period}}", HttpUtility.HtmlEncode(record.Warranty?.Period ?? ""))
                        .Replace("{{warranty.start_date}}", record.Warranty?.StartDate.ToString("dd-MM-yyyy") ?? "")
                        .Replace("{{warranty.end_date}}", record.Warranty?.EndDate.ToString("dd-MM-yyyy") ?? "")
                        .Replace("{{warranty.type}}", HttpUtility.HtmlEncode(record.Warranty?.Type ?? ""))
                        .Replace("{{warranty.coverage}}", HttpUtility.HtmlEncode(record.Warranty?.Coverage ?? ""))
                        .Replace("{{warranty.service_network}}", HttpUtility.HtmlEncode(record.Warranty?.ServiceNetwork ?? ""))
                        .Replace("{{coupon_number}}", HttpUtility.HtmlEncode(record.CouponNumber ?? ""))
                        .Replace("{{qr_code}}", Convert.ToBase64String(record.QrCodeImage ?? new byte[0]))
                        .Replace("{{oem_logo}}", AppConfiguration.LogoSrc ?? "")
                        .Replace("{{dealer_logo}}", dealerLogoSrc ?? "")
                        .Replace("{{dealer_email}}",
                            HttpUtility.HtmlEncode(dealerEmail ?? "dealer@mail.example"));

                    FileLogger("Converting Warranty Coupon HTML to PDF");
                    // Uses the shared conversion helper; its error text in errorMsg is not passed
                    // back, only the fixed message below.
                    byte[] pdfBytes = CDMS.Common.FileUploadHelper.ConvertHtmlToPdfBytes(htmlContent, ref errorMsg);
                    if (pdfBytes != null && pdfBytes.Length > 0)
                    {
                        resposne.Message = "Warranty Coupon generated successfully.";
                        resposne.Data = pdfBytes;
                        resposne.Success = true;
                        resposne.StatusCode = 200;
                    }
                    else
                    {
                        resposne.Message = "Failed to generate Warranty Coupon PDF.";
                        resposne.Success = false;
                        resposne.StatusCode = 400;
                    }
                }
                else
                {
                    // An empty or null coupon number is rejected before any header or service
                    // access.
                    resposne.Message = "Invalid input. Coupon number is required.";
                    resposne.StatusCode = 400;
                }
            }
            catch (Exception ex)
            {
                resposne.Message = "Error occurred while generating Warranty Coupon.";
                resposne.StatusCode = 500;
                resposne.Success = false;
                log.Error("Error in GetWarrantyCouponPdfBytes", ex);

            }
            return resposne;
        }


        // POST: API/CDMS/Sales/SendWRCEmail
        [HttpPost, Route("SendWRCEmail")]
        public ResponseVM<byte[]> SendWRCEmail(M_GetWRCPDF req)
        {
            // Generates the warranty coupon PDF for the requested coupon and dealer and emails it.
            // Responses: 400 for invalid input, the builder's status when generation fails, 500
            // for a failed send or an exception.
            var response = new ResponseVM<byte[]>();

            try
            {
                // Unlike the receipt endpoint, invalid input gets an explicit 400 with the shared
                // InvalidInput message.
                if (req == null || req.UserId <= 0 || req.CompanyId <= 0 || req.DealerId <= 0 || string.IsNullOrWhiteSpace(req.CouponNumber))
                {
                    response.Success = false;
                    response.StatusCode = 400; // Bad Request
                    response.Message = CDMS.Common.ResponseMessage.InvalidInput;
                    return response;
                }

                // 🔹 Generate Warranty Coupon PDF bytes using existing logic
                var pdfResponse = GetWRCPdfBytes(req.CouponNumber, req.DealerId, out string customerName, out string couponNumber, out string dealerName, out string dealerEmail, out string pdfFileName);
                // The builder's status (404 for an unknown coupon, 500 for a rendering error) and
                // its message are passed through unchanged.
                if (!pdfResponse.Success)
                {
                    response.Success = false;
                    response.StatusCode = pdfResponse.StatusCode;
                    response.Message = pdfResponse.Message;
                    return response;
                }

                // couponNumber and customerName are the builder's out values, taken from the
                // coupon record rather than from the request.
                string subject = $"Warranty Registration Coupon - {couponNumber} for {customerName}";
                string body = $@"Dear {(string.IsNullOrWhiteSpace(customerName) ? "Valued Customer" : customerName)},

Please find attached the Warranty Registration Coupon for Coupon No. **{couponNumber}**.

This coupon confirms your vehicle warranty coverage. Keep it safe for future reference.

Thank you for choosing us.

Best regards,
The {(AppConfiguration.CompanyName ?? "Service")} Team";

                // Every coupon email is copied to this fixed CC list.
                string[] ccEmails = new[] { "cc.recipient@mail.example" };

                // 🔹 Send email with PDF attachment
                var emailResult = CDMS.Common.Common.SendEmailWithPdfBytesSync(
                    CDMS.Common.Common.EmailDisplayName,
                    new[] { dealerEmail },
                    subject,
                    body,
                    pdfResponse.Data,
                    pdfFileName,
                    ccEmails,   // CC
                    3,          // Retries
                    2000        // Retry Delay
                );

                // As with the receipt, a failed send returns 500 and the generated bytes are not
                // included.
                if (!emailResult.Success)
                {
                    response.Success = false;
                    response.StatusCode = 500; // Internal Server Error
                    response.Message = emailResult.Message;
                    return response;
                }

                // ✅ Success
                response.Success = true;
                response.StatusCode = 200;
                response.Message = "WRC email sent successfully";
                // The same bytes that were attached are returned to the caller.
                response.Data = pdfResponse.Data;
            }
            catch (Exception ex)
            {
                response.Success = false;
                response.StatusCode = 500;
                response.Message = CDMS.Common.ResponseMessage.ErrorOccured;
                log.Error("Error in SendWRCEmail (API)", ex);
            }

            return response;
        }
        /// <summary>
        /// Renders the coupon PDF and returns, through out parameters, the values the email needs:
        /// customer name, coupon number, recipient email and the attachment name
        /// "WarrantyCoupon_&lt;couponNo&gt;.pdf" (for couponNo "A1" that is
        /// "WarrantyCoupon_A1.pdf").
        /// </summary>
        private ResponseVM<byte[]> GetWRCPdfBytes(
            string couponNo,
            int dealerId,
            out string customerName,
            out string couponNumber,
            out string dealerName,
            out string dealerEmail,
            out string pdfFileName)
        {
            // Every out parameter gets a value up front, because C# requires them to be assigned
            // on the early-return and exception paths too.
            customerName = couponNumber = dealerName = dealerEmail = pdfFileName = string.Empty;
            var response = new ResponseVM<byte[]>
            {
                Data = null,
                Success = false,
                StatusCode = 500,
                Message = string.Empty
            };

            try
            {
                // 🔹 Step 1: Get coupon details
                var couponDetails = _SalesService.GetCouponDetails(couponNo);
                // Unknown coupons stop here with 404 and leave all out values empty.
                if (couponDetails == null)
                {
                    response.Message = "Coupon not found";
                    response.StatusCode = 404;
                    return response;
                }

                // 🔹 Step 2: Dealer logo configuration
                string storedFileName = _configurationService.GetDealerLogoFileNameById(dealerId);
                string dealerLogoSrc = string.Empty;
                // With no stored logo file name, dealerLogoSrc stays empty and the {{dealer_logo}}
                // token is blanked.
                if (!string.IsNullOrEmpty(storedFileName))
                {
                    dealerLogoSrc =
                        $"{ConfigurationManager.AppSettings["BaseUrl"]}/Content/DealerLogo/{storedFileName}";
                }

                // Same token set as GetWarrantyCouponPdfBytes, with three differences: dates are
                // cut to .Date first, {{brand_name}} is filled from CompanyName, and
                // {{dealer_email}} takes the customer's email. There is no template existence
                // check; a missing file throws and ends in the catch.
                string htmlContent = System.IO.File.ReadAllText(
                    HttpContext.Current.Server.MapPath("~/Content/Html/WarrantyCoupon.html"))
                    .Replace("{{issue_date}}", couponDetails.IssueDate.Date.ToString("dd-MM-yyyy"))
                    .Replace("{{vehicle.vin}}", HttpUtility.HtmlEncode(couponDetails.Vehicle?.Vin ?? ""))
                    .Replace("{{vehicle.make}}", HttpUtility.HtmlEncode(couponDetails.Vehicle?.Make ?? ""))
                    .Replace("{{vehicle.model}}", HttpUtility.HtmlEncode(couponDetails.Vehicle?.Model ?? ""))
                    .Replace("{{vehicle.year}}", HttpUtility.HtmlEncode(couponDetails.Vehicle?.Year ?? ""))
                    .Replace("{{vehicle.engine}}", HttpUtility.HtmlEncode(couponDetails.Vehicle?.Engine ?? ""))
                    .Replace("{{vehicle.color}}", HttpUtility.HtmlEncode(couponDetails.Vehicle?.Color ?? ""))
                    .Replace("{{vehicle.mileage}}", HttpUtility.HtmlEncode(couponDetails.Vehicle?.Mileage ?? ""))
                    .Replace("{{customer.name}}", HttpUtility.HtmlEncode(couponDetails.Customer?.Name ?? ""))
                    .Replace("{{customer.phone}}", HttpUtility.HtmlEncode(couponDetails.Customer?.Phone ?? ""))
                    .Replace("{{customer.email}}", HttpUtility.HtmlEncode(couponDetails.Customer?.Email ?? ""))
                    .Replace("{{customer.address}}", HttpUtility.HtmlEncode(couponDetails.Customer?.Address ?? ""))
                    .Replace("{{warranty.period}}", HttpUtility.HtmlEncode(couponDetails.Warranty?.Period ?? ""))
                    .Replace("{{warranty.start_date}}", couponDetails.Warranty?.StartDate.Date.ToString("dd-MM-yyyy") ?? "")
                    .Replace("{{warranty.end_date}}", couponDetails.Warranty?.EndDate.Date.ToString("dd-MM-yyyy") ?? "")
                    .Replace("{{warranty.type}}", HttpUtility.HtmlEncode(couponDetails.Warranty?.Type ?? ""))
                    .Replace("{{warranty.coverage}}", HttpUtility.HtmlEncode(couponDetails.Warranty?.Coverage ?? ""))
                    .Replace("{{warranty.service_network}}", HttpUtility.HtmlEncode(couponDetails.Warranty?.ServiceNetwork ?? ""))
                    .Replace("{{coupon_number}}", HttpUtility.HtmlEncode(couponDetails.CouponNumber))
                    .Replace("{{qr_code}}", Convert.ToBase64String(couponDetails.QrCodeImage ?? new byte[0]))
                    .Replace("{{oem_logo}}", AppConfiguration.LogoSrc ?? "")
                    .Replace("{{brand_name}}", AppConfiguration.CompanyName)
                    .Replace("{{dealer_logo}}", dealerLogoSrc ?? "")
                    .Replace("{{dealer_email}}", HttpUtility.HtmlEncode(couponDetails.Customer?.Email ?? "dealer@mail.example"));

                // 🔹 Step 3: Convert HTML → PDF → Bytes
                var renderer = new SelectPdf.HtmlToPdf();
                // Renders with SelectPdf directly instead of the shared helper, so conversion
                // errors arrive as exceptions and not as an empty result.
                SelectPdf.PdfDocument document1 = renderer.ConvertHtmlString(htmlContent);
                using (MemoryStream ms = new MemoryStream())
                {
                    // The document is saved into memory and copied out with ToArray before Close
                    // releases it.
                    document1.Save(ms);
                    byte[] pdfBytes = ms.ToArray();
                    document1.Close();
                    // 🔹 Step 4: Fill output params
                    customerName = couponDetails.Customer?.Name ?? "";
                    // Out values are only filled after rendering succeeds; any earlier exception
                    // leaves them as the empty strings set at the top.
                    couponNumber = couponDetails.CouponNumber;
                    // The recipient that SendWRCEmail uses is this customer email, blank when the
                    // coupon has no customer data.
                    dealerEmail = couponDetails.Customer?.Email ?? "";
                    pdfFileName = $"WarrantyCoupon_{couponNo}.pdf";

                    response.Data = pdfBytes;
                    response.Success = true;
                    response.StatusCode = 200;
                    response.Message = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // The exception text is returned as the message with the default status 500, and
                // SendWRCEmail passes it on to its own caller.
                log.Error("Error in GetWRCPdfBytes", ex);
                response.Message = ex.Message;
            }

            return response;
        }

    }
}
