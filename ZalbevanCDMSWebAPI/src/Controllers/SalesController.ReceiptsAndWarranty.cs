using Newtonsoft.Json.Linq;
using QRCoder;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection.Emit;
using System.Text;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        //Dealer - API For Lead-Approved 
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetSaleTermData1")]
        public BusinessModel.Account.Response GetSaleTermData1(BusinessModel.Sales.M_Lead_Request req)
        {
            // Text starts empty, so every failure branch returns an empty payload and only Type
            // tells the caller what went wrong.
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                // All three ids must be positive. A null body, or any id of zero or below, falls
                // through to the InvalidInput reply without touching the service.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // An empty or missing from_date becomes null, so the service receives null
                    // rather than an empty string. A present value is rewritten in place from the
                    // DD_MM_YYYY format into FullDateDB.
                    if (string.IsNullOrEmpty(req.from_date))
                    {
                        req.from_date = null;
                    }
                    else
                    {
                        req.from_date = Common.Common.FormatDate(req.from_date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    // to_date is handled independently of from_date, so either end of the range
                    // may be sent alone.
                    if (string.IsNullOrEmpty(req.to_date))
                    {
                        req.to_date = null;
                    }
                    else
                    {
                        req.to_date = Common.Common.FormatDate(req.to_date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    // Only a null result counts as no data; any non-null object is serialized and
                    // reported as success.
                    var FMTXMLResult = _SalesService.GetSaleTermData1(req);
                    if (FMTXMLResult != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        // JavaScriptSerializer defaults to a limit of 2,097,152 characters and
                        // throws past it. Raising the limit to Int32.MaxValue lets large result
                        // sets serialize into Text.
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(FMTXMLResult);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception from date formatting, the service call or serialization ends here.
                // The client sees only the generic error code, while the detail goes to the log.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFMTransactions", ex);
            }

            return response;
        }

        //Dealer - API For Follow Up
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetSaleTermData")]
        public BusinessModel.Account.Response GetSaleTermData(BusinessModel.Sales.Follow_up_Request req)
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                // LastSyncTime is optional, but when given it must parse as FullDateIndia. An
                // unparseable value rejects the whole request as InvalidInput before any date is
                // reformatted.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0
                    && (string.IsNullOrEmpty(req.LastSyncTime) || Common.Common.IsValidDate(req.LastSyncTime, Common.Common.FullDateIndia)))
                {
                    // An absent LastSyncTime becomes Common.MinDate, which then goes through the
                    // same FullDateIndia-to-FullDateDB conversion, so MinDate must itself be in
                    // FullDateIndia format for that conversion to succeed.
                    if (string.IsNullOrEmpty(req.LastSyncTime))
                    {
                        req.LastSyncTime = Common.Common.MinDate;
                    }
                    req.LastSyncTime = Common.Common.FormatDate(req.LastSyncTime, Common.Common.FullDateIndia, Common.Common.FullDateDB);
                    // From_Date and To_Date use the DD_MM_YYYY input format, unlike LastSyncTime,
                    // and become null when empty.
                    if (string.IsNullOrEmpty(req.From_Date))
                    {
                        req.From_Date = null;
                    }
                    else
                    {
                        req.From_Date = Common.Common.FormatDate(req.From_Date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    if (string.IsNullOrEmpty(req.To_Date))
                    {
                        req.To_Date = null;
                    }
                    else
                    {
                        req.To_Date = Common.Common.FormatDate(req.To_Date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    var FMTXMLResult = _SalesService.GetSaleTermData(req);
                    if (FMTXMLResult != null)
                    {
                        // The server's current time is stamped in FullDateIndia with the invariant
                        // culture. This is the same format the LastSyncTime check accepts, so a
                        // client can send the value back as its next LastSyncTime.
                        FMTXMLResult.Date = DateTime.Now.ToString(Common.Common.FullDateIndia, System.Globalization.CultureInfo.InvariantCulture);
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(FMTXMLResult);
                    }
                    else
                    {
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
                log.Error("Error in Transactions", ex);
            }

            return response;
        }

        //BO - API For Lead
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetNPCCLeads")]
        public BusinessModel.Account.Response GetNPCCLeads(BusinessModel.Sales.M_Lead_Request req)
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                // Validation, date normalization and serialization match GetSaleTermData1; only
                // the service method differs.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    if (string.IsNullOrEmpty(req.from_date))
                    {
                        req.from_date = null;
                    }
                    else
                    {
                        req.from_date = Common.Common.FormatDate(req.from_date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    if (string.IsNullOrEmpty(req.to_date))
                    {
                        req.to_date = null;
                    }
                    else
                    {
                        req.to_date = Common.Common.FormatDate(req.to_date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    // req now carries its dates rewritten in place, as FullDateDB strings or null,
                    // when it reaches the service.
                    var FMTXMLResult = _SalesService.GetNPCCLeads(req);
                    if (FMTXMLResult != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(FMTXMLResult);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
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
                log.Error("Error in SaveSalesOrder", ex);
            }

            return response;
        }

        //BO - API For Invoice
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetInvoices")]
        public BusinessModel.Account.Response GetInvoices(BusinessModel.Sales.M_Lead_Request req)
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                // Same input contract as the other M_Lead_Request endpoints: positive ids plus
                // optional DD_MM_YYYY dates converted to FullDateDB before the service call.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    if (string.IsNullOrEmpty(req.from_date))
                    {
                        req.from_date = null;
                    }
                    else
                    {
                        req.from_date = Common.Common.FormatDate(req.from_date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    if (string.IsNullOrEmpty(req.to_date))
                    {
                        req.to_date = null;
                    }
                    else
                    {
                        req.to_date = Common.Common.FormatDate(req.to_date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    var result = _SalesService.GetInvoices(req);
                    if (result != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(result);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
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
                log.Error("Error in GetPF04Invoices", ex);
            }

            return response;
        }


        //BO - API For Collections
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetCollectionInvoices")]
        public BusinessModel.Account.Response GetCollectionInvoices(BusinessModel.Sales.M_Lead_Request req)
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    if (string.IsNullOrEmpty(req.from_date))
                    {
                        req.from_date = null;
                    }
                    else
                    {
                        req.from_date = Common.Common.FormatDate(req.from_date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    if (string.IsNullOrEmpty(req.to_date))
                    {
                        req.to_date = null;
                    }
                    else
                    {
                        req.to_date = Common.Common.FormatDate(req.to_date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB);
                    }
                    // A null service result yields the literal "No Record Found" failure, while an
                    // exception anywhere in this block yields the generic error instead.
                    var FMTXMLResult = _SalesService.GetCollectionInvoices(req);
                    if (FMTXMLResult != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(FMTXMLResult);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Record Found");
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
                log.Error("Error in GetFMInvoices", ex);
            }

            return response;
        }


        /// <summary>
        /// Returns a location rather than the PDF bytes: on success Text holds the string produced
        /// by GetFinalPaymentReceiptFileUrl and Type is the success marker.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetFinalPaymentReceiptPDF")]
        public BusinessModel.Account.Response GetFinalPaymentReceiptPDF(BusinessModel.Sales.M_FinalPaymentReceipt req)
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    // msg, email and pdf_name are filled by the helper through ref parameters.
                    string msg = string.Empty, email = string.Empty, pdf_name = string.Empty;
                    FileLogger("Fetching data");
                    string userFileUrl = GetFinalPaymentReceiptFileUrl(req, ref msg, ref email, ref pdf_name);
                    FileLogger("Fetching data succsfully");
                    // The branch order matters. A non-empty URL wins; otherwise a failure string
                    // prepared by the helper is passed through as Type; otherwise a generic
                    // failure is reported. The helper catches its own exceptions without setting
                    // msg, so a failure inside it lands in the last branch rather than in the
                    // catch below.
                    if (!string.IsNullOrEmpty(userFileUrl))
                    {
                        response.Type = CDMS.Common.Common.SuccessResponse;
                        response.Text = userFileUrl;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = msg;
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
                log.Error("Error in GetDeliveryChallanPDF", ex);
            }

            return response;
        }


        /// <summary>
        /// Builds the receipt HTML from a template, converts it to a PDF on disk and returns what
        /// SaveHTMLtoPDF gives back. The result is an empty string when the input is invalid, no
        /// receipt data is found, or an exception occurs before saving.
        /// </summary>
        private string GetFinalPaymentReceiptFileUrl(BusinessModel.Sales.M_FinalPaymentReceipt req, ref string msg, ref string email, ref string pdf_name)
        {
            string path = string.Empty;
            try
            {
                // The ids are checked again so the helper can report InvalidInput through msg on
                // its own.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    FileLogger("genrating file");
                    int CreateFile = -2;
                    // The receipt is looked up by CustomerId and ChasisNo only. The company and
                    // dealer ids are used for the logo and the storage paths, not for this lookup.
                    BusinessModel.Sales.SalesOrderReceiptViewModel data= _SalesService.GetFinalPaymentReceiptDTL(req.CustomerId,req.ChasisNo);
                    // email is assigned before the null check, so it becomes null when no receipt
                    // data exists.
                    email = data?.DealerEmail;
                    if (data!=null)
                    {

                        // MapPath resolves the app-relative template path against the site root.
                        // It needs HttpContext.Current, so this only works while a request is
                        // being handled.
                        string html = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath("~/Content/Html/final_payment_receipt.html"));

                        int DealerId = req.DealerId;
                        string dealerLogofileName = _configurationService.GetDealerLogoFileNameById(DealerId);
                        // Loading runs before AppConfiguration.LogoSrc and CompanyName are read in
                        // the replacements below.
                        ConfigurationLoader.LoadAppConfiguration();
                        string dealerLogoSrc = string.Empty;
                        // Without a logo file name, the dealer logo placeholder is replaced by an
                        // empty string. Otherwise it gets BaseUrl, then /Content/DealerLogo/, then
                        // the file name; for example, BaseUrl X and file d7.png give
                        // X/Content/DealerLogo/d7.png.
                        if (!string.IsNullOrEmpty(dealerLogofileName))
                        {
                            dealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogofileName;
                        }
                        FileLogger("genmrating file start");
                        // Record fields are HTML-encoded so characters such as < or & in names do
                        // not break the markup, while the logo URLs and CompanyName are inserted
                        // as they are. String.Replace swaps every occurrence, so a placeholder
                        // repeated in the template is filled everywhere. A null Material becomes
                        // an empty string before ToUpper, and ReceiptDate is the server's current
                        // date as dd/MM/yyyy.
                        string data1 = html.Replace("[OEMlogo]", AppConfiguration.LogoSrc)
                            .Replace("[Dealerlogo]", dealerLogoSrc)
                            .Replace("[brand_name]", AppConfiguration.CompanyName)
                            .Replace("[dlr_name]", HttpUtility.HtmlEncode(data.DealerName))
                            .Replace("[OEMlogo]", AppConfiguration.LogoSrc)
                            .Replace("[CompanyName]", AppConfiguration.CompanyName)
                            .Replace("[Dealer/Branch]", HttpUtility.HtmlEncode(data.DealerName))
                            .Replace("[dlr_loc]", HttpUtility.HtmlEncode(data.DealerLocation))
                            .Replace("[VehicleModel]", HttpUtility.HtmlEncode(System.Convert.ToString(data.Material!= null ? data.Material : "")?.ToUpper()))
                            .Replace("[ChassisNo]", HttpUtility.HtmlEncode(data.SerialNo))
                            .Replace("[EngineNo]", HttpUtility.HtmlEncode(data.EngineNo))
                            .Replace("[VehicleColor]", HttpUtility.HtmlEncode(data.Colour))
                            .Replace("[AdvancePaid]", HttpUtility.HtmlEncode(System.Convert.ToString( data.AmtPaid)))
                            .Replace("[BalancePaid]", HttpUtility.HtmlEncode(System.Convert.ToString (data.YettoPay)))
                            .Replace("[CustomerName]", HttpUtility.HtmlEncode(data.CustomerName))
                            .Replace("[FinalPaymentReceived]", HttpUtility.HtmlEncode(data.LastReceivedAmount))
                            .Replace("[TotalAmount]", HttpUtility.HtmlEncode(System.Convert.ToString( data.InvPrice)))
                            .Replace("[CustomerMobileNo]", HttpUtility.HtmlEncode(System.Convert.ToString( data.MobileNo)))
                            .Replace("[ModeofPayment]", HttpUtility.HtmlEncode(data.LastPaymentMode))
                            .Replace("[ReceiptNo]", HttpUtility.HtmlEncode(data.ReceiptNo))
                            .Replace("[ReceiptDate]", DateTime.Now.ToString("dd/MM/yyyy"));

                        // Both format strings receive CompanyId as argument 0 and DealerId as
                        // argument 1. The save path is where the file is written, and the get path
                        // is passed along for the returned location.
                        string PdfSavePath = string.Format(Common.Common.FinalPaymentReceiptSavePath, req.CompanyId, req.DealerId);
                        string PdfGetPath = string.Format(Common.Common.FinalPaymentReceiptGetPath, req.CompanyId, req.DealerId);

                        // The file name depends only on the receipt number after AlphaNumericOnly,
                        // so generating the same receipt again yields the same file name.
                        string DocumentFileName = string.Format("{0}.pdf", (Common.Common.AlphaNumericOnly(data.ReceiptNo)));
                        pdf_name = DocumentFileName;

                        // SaveHTMLtoPDF receives the filled HTML and both paths, and its return
                        // value becomes the string the endpoint sends back.
                        path = CDMS.Common.FileUploadHelper.SaveHTMLtoPDF(data1, PdfSavePath, DocumentFileName, PdfGetPath);
                    }
                    else if (CreateFile == 0) { msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, " No payment record found for this chassis number."); FileLogger("genmrating file failed"); }
                }
                else
                {
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {

                // Exceptions are logged and swallowed, leaving msg unchanged and path empty, since
                // the assignment to path is the last step that can fail.
                log.Error("Error in GetFPRFUrl", ex);
            }
            return path;
        }

        [HttpGet, Route("Warranty/{couponNo}")]
        public IHttpActionResult GetWarrantyCoupon(string couponNo)
        {
            // The coupon is looked up by its number alone; a null result becomes 404, and any
            // other result is returned as 200 through Web API's formatter.
            var coupon = _SalesService.GetCouponDetails(couponNo);
            if (coupon == null)
            {
                return NotFound();
            }
            return Ok(coupon);
        }

        [HttpPost, Route("SaveWarrantyCoupon")]
        public IHttpActionResult CreateWarrantyCoupon(WarrantyCouponRequest request)
        {

            // An invalid model returns 400 with the ModelState errors before any coupon number or
            // QR code is generated.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }


            // The QR code encodes only the coupon number, so scanning it yields the same string
            // that is stored as CouponNumber.
            var couponNumber = GenerateCouponNumber();
            var qrCodeBytes = GenerateQrCode(couponNumber); // returns byte[]

            // Server-side values overwrite whatever the client sent for IssueDate, CouponNumber
            // and QrCodeImage.
            request.IssueDate = DateTime.Now;
            request.CouponNumber = couponNumber;
            request.QrCodeImage = qrCodeBytes;

            // The flag passed to SaveCoupon is fixed to false at this call.
            bool _bIsSend_Email = false;

            _SalesService.SaveCoupon(request, _bIsSend_Email);

            // The reply echoes the generated number, the issue date and request.Warranty. The PNG
            // bytes are sent as Base64 so they fit in JSON.
            return Ok(new { couponNumber, request.IssueDate, request.Warranty, QrCodeBase64 = Convert.ToBase64String(qrCodeBytes) });
        }

        [HttpGet, Route("Warranty/pdf/{couponNo}")]
        public IHttpActionResult GetWarrantyCouponPdf(string couponNo)
        {
            try
            {
                // DealerId and Email come from request headers. Convert.ToInt32 turns a missing
                // header (null) into 0, while a non-numeric value throws FormatException, which
                // the catch turns into a 500.
                var dealerId = HttpContext.Current.Request.Headers["DealerId"];
                var email = HttpContext.Current.Request.Headers["Email"];
                int DealerId=Convert.ToInt32(dealerId);
                string dealerLogoFile = _configurationService.GetDealerLogoFileNameById(DealerId);
                ConfigurationLoader.LoadAppConfiguration();
                string dealerLogoSrc = string.Empty;
                if (!string.IsNullOrEmpty(dealerLogoFile))
                {
                    dealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerLogoFile;
                }
                var coupon = _SalesService.GetCouponDetails(couponNo);
                if (coupon == null)
                {
                    return NotFound();
                }

                var template = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath("~/Content/Html/WarrantyCoupon.html"));

                // Vehicle, Customer and Warranty are read with ?. and ??, so a missing section
                // fills its placeholders with empty text instead of throwing. For the warranty
                // dates, ?. makes the whole ToString call null when Warranty is null, and ?? then
                // supplies the empty string. A null QrCodeImage becomes an empty array, whose
                // Base64 form is an empty string. The dealer email falls back to a fixed value
                // when the Email header is absent.
                var htmlContent = template.Replace("{{issue_date}}", coupon.IssueDate.Date.ToString("dd-MM-yyyy"))
                    .Replace("{{vehicle.vin}}", HttpUtility.HtmlEncode(coupon.Vehicle?.Vin ?? ""))
                    .Replace("{{vehicle.make}}", HttpUtility.HtmlEncode(coupon.Vehicle?.Make ?? ""))
                    .Replace("{{vehicle.model}}", HttpUtility.HtmlEncode(coupon.Vehicle?.Model ?? ""))
                    .Replace("{{vehicle.year}}", HttpUtility.HtmlEncode(coupon.Vehicle?.Year ?? ""))
                     .Replace("{{vehicle.engine}}", HttpUtility.HtmlEncode(coupon.Vehicle?.Engine ?? ""))
                    .Replace("{{vehicle.color}}", HttpUtility.HtmlEncode(coupon.Vehicle?.Color ?? ""))
                    .Replace("{{vehicle.mileage}}", HttpUtility.HtmlEncode(coupon.Vehicle?.Mileage ?? ""))
                    .Replace("{{customer.name}}", HttpUtility.HtmlEncode(coupon.Customer?.Name ?? ""))
                    .Replace("{{customer.phone}}", HttpUtility.HtmlEncode(coupon.Customer?.Phone ?? ""))
                    .Replace("{{customer.email}}", HttpUtility.HtmlEncode(coupon.Customer?.Email ?? ""))
                    .Replace("{{customer.address}}", HttpUtility.HtmlEncode(coupon.Customer?.Address ?? ""))
                    .Replace("{{warranty.period}}", HttpUtility.HtmlEncode(coupon.Warranty?.Period ?? ""))
                    .Replace("{{warranty.start_date}}", coupon.Warranty?.StartDate.ToString("dd-MM-yyyy") ?? "")
                    .Replace("{{warranty.end_date}}", coupon.Warranty?.EndDate.ToString("dd-MM-yyyy") ?? "")
                    .Replace("{{warranty.type}}", HttpUtility.HtmlEncode(coupon.Warranty?.Type ?? ""))
                    .Replace("{{warranty.coverage}}", HttpUtility.HtmlEncode(coupon.Warranty?.Coverage ?? ""))
                    .Replace("{{warranty.service_network}}", HttpUtility.HtmlEncode(coupon.Warranty?.ServiceNetwork ?? ""))
                    .Replace("{{coupon_number}}", HttpUtility.HtmlEncode(coupon.CouponNumber))
                    .Replace("{{qr_code}}", Convert.ToBase64String(coupon.QrCodeImage ?? new byte[0]))
                    .Replace("{{brand_name}}", AppConfiguration.CompanyName)
                    .Replace("{{oem_logo}}", AppConfiguration.LogoSrc ?? "")
                    .Replace("{{dealer_logo}}", dealerLogoSrc)
                    .Replace("{{dealer_email}}", HttpUtility.HtmlEncode(email ?? "dealer.contact@mail.example"));

                // SelectPdf renders the filled HTML string in memory; unlike the receipt path,
                // nothing is written to disk.
                var htmlToPdf = new SelectPdf.HtmlToPdf();
                var pdfDoc = htmlToPdf.ConvertHtmlString(htmlContent);

                using (var ms = new System.IO.MemoryStream())
                {
                    // The document is saved into the stream and copied to an array before Close,
                    // so pdfBytes does not depend on the document after it is released.
                    pdfDoc.Save(ms);
                    var pdfBytes = ms.ToArray();
                    pdfDoc.Close();

                    var response = new HttpResponseMessage(HttpStatusCode.OK)
                    {
                        Content = new ByteArrayContent(pdfBytes)
                    };
                    response.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/pdf");
                    // "inline" asks the client to display the PDF rather than download it, and the
                    // suggested file name carries the coupon number, for example
                    // WarrantyCoupon_WRC-3F2A9C1B.pdf.
                    response.Content.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("inline")
                    {
                        FileName = $"WarrantyCoupon_{couponNo}.pdf"
                    };

                    return ResponseMessage(response);
                }
            }
            catch (Exception ex)
            {
                // Any failure in header parsing, lookup, template reading or conversion becomes a
                // 500 that carries the exception.
                return InternalServerError(ex);
            }
        }

        private string GenerateCouponNumber()
        {
            // Builds "WRC-" plus the first eight hex digits of a new GUID in upper case. For
            // example, a GUID starting 3f2a9c1b- gives WRC-3F2A9C1B; eight hex digits allow 16^8,
            // about 4.3 billion, values.
            return "WRC-" + Guid.NewGuid().ToString().Substring(0, 8).ToUpper();
        }

        private byte[] GenerateQrCode(string text)
        {
            // QRCoder encodes the text at error-correction level Q, which tolerates roughly a
            // quarter of the symbol being damaged, and renders a PNG with 20 pixels per module.
            // The generator is disposed once the bytes are produced.
            using (var qrGenerator = new QRCodeGenerator())
            {
                var qrCodeData = qrGenerator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q);
                var qrCode = new PngByteQRCode(qrCodeData);
                return qrCode.GetGraphic(20);
            }
        }
        private string BuildDeliveryChallanInsuranceHtmlTable(IList<Insurance> list)
        {
            // Emits only <tr> rows with five cells whose widths sum to 100%, so the surrounding
            // table markup must come from the caller. Null or empty input returns an empty string.
            if (list == null || !list.Any()) return "";

            var builder = new StringBuilder();

            foreach (var ins in list)
            {
                builder.Append("<tr>");

                // Only an uppercase 'Y' marks an external policy; any other value, including 'y',
                // takes the internal branch. External rows show the policy code with "(External)"
                // and NA in the remaining four cells, so the row keeps five columns.
                if (ins.IsExternal == 'Y')
                {
                    builder.Append("<td style='width:20%; text-align:left;'>" + HttpUtility.HtmlEncode(ins.PolicyCode) + " (External)</td>");
                    builder.Append("<td style='width:30%; text-align:left;'>" + "NA" + "</td>");
                    builder.Append("<td style='width:20%; text-align:left;'>" + "NA" + "</td>");
                    builder.Append("<td style='width:20%; text-align:left;'>" + "NA" + "</td>");
                    builder.Append("<td style='width:10%; text-align:left;'>" + "NA" + "</td>");
                }
                else
                {
                    builder.Append("<td style='width:20%; text-align:left;'>" + HttpUtility.HtmlEncode(ins.PolicyCode) + "</td>");
                    builder.Append("<td style='width:30%; text-align:left;'>" + HttpUtility.HtmlEncode(ins.InsurerName) + "</td>");
                    builder.Append("<td style='width:20%; text-align:left;'>" + HttpUtility.HtmlEncode(ins.CoverageType) + "</td>");
                    // The premium goes through FormatAmountWithoutComma, while the tax percent
                    // uses the default ToString of its type.
                    builder.Append("<td style='width:20%; text-align:left;'>" + Common.Common.FormatAmountWithoutComma(ins.PremiumFlatFee) + "</td>");
                    builder.Append("<td style='width:10%; text-align:left;'>" + ins.ServiceTaxPercent.ToString() + "</td>");
                }

                builder.Append("</tr>");
            }

            return builder.ToString();
        }
        private string BuildDetailedInsuranceHtmlTable(IList<Insurance> list)
        {
            // Produces numbered rows of eight cells each: a 1-based serial, then either the seven
            // fields of an internal policy or the external policy code plus one cell spanning six
            // columns. External rows also take a serial number, so numbering counts every entry.
            if (list == null || !list.Any()) return "";

            var builder = new StringBuilder();
            int counter = 1;
            decimal totalValue = 0;
            foreach (var ins in list)
            {
                builder.Append("<tr>");
                builder.Append($"<td>{counter}</td>");

                if (ins.IsExternal == 'Y')
                {
                    builder.Append("<td style='text-align:left;'>" + HttpUtility.HtmlEncode(ins.PolicyCode) + " (External)</td>");
                    // colspan 6 keeps external rows aligned with the eight-cell internal rows:
                    // serial, code, then six spanned columns.
                    builder.Append("<td colspan='6' style='text-align:center;'>N/A</td>");
                }
                else
                {
                    builder.Append("<td style='text-align:left;'>" + HttpUtility.HtmlEncode(ins.PolicyCode) + "</td>");
                    builder.Append("<td style='text-align:left;'>" + HttpUtility.HtmlEncode(ins.InsurerName) + "</td>");
                    builder.Append("<td style='text-align:left;'>" + HttpUtility.HtmlEncode(ins.CoverageType) + "</td>");
                    builder.Append("<td style='text-align:center;'>" + Common.Common.FormatAmountWithoutComma(ins.PremiumFlatFee) + "</td>");
                    // The service tax percent is interpolated directly, without the amount
                    // formatter used on the neighbouring cells.
                    builder.Append($"<td style='text-align:center;'>{ins.ServiceTaxPercent}</td>");
                    builder.Append("<td style='text-align:center;'>" + Common.Common.FormatAmountWithoutComma(ins.ServiceTaxAmount) + "</td>");
                    builder.Append("<td style='text-align:center;'>" + Common.Common.FormatAmountWithoutComma(ins.PriceWithTax) + "</td>");
                    totalValue += ins.PriceWithTax;
                }

                builder.Append("</tr>");
                counter++;
            }
            return builder.ToString();
        }
    }
}
