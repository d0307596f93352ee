/*
 * Exposes POST endpoints under API/CDMS/Sales that save sales orders, attach an uploaded image to
 * a saved order, render a sale order as a PDF, and email that PDF. Every endpoint returns a
 * Response whose Type holds either the success marker or a formatted fail/error code with a
 * message, and whose Text holds JSON or a URL on success. Service status codes are read the same
 * way throughout: a positive value means success, -99 means an internal error, -1 an invalid user,
 * and -2 an invalid sales term where checked. GetSaleOrderPDF and SendSaleOrderEmail both go
 * through the private GetSOPDFUrl. That method either reuses an existing PDF or fills HTML
 * templates from the order details, converts them to PDF and records the file name, reporting
 * problems through a ref message instead of throwing.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Account;
using Zalbevan.CDMS.Service.Admin;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Sales;
using Zalbevan.CDMS.Service.DigiSense;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using System.Web.Http.Description;
using log4net;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using System.Threading;
using System.Configuration;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/Sales")]
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Services handed in by the constructor; the sales service does persistence and PDF
        /// bookkeeping, and the configuration service supplies the dealer logo file name.
        /// </summary>
        private ISalesService _SalesService;
        private IAccountService _AccountService;
        private IDigisenseService _DigiSenseService;
        private IConfigurationService _configurationService;
        private IAdminService _adminService;
        public SalesController(ISalesService SalesService, IAccountService accountService, IDigisenseService digiSenseService, IConfigurationService configurationService, IAdminService adminService)
        {
            _SalesService = SalesService;
            _AccountService = accountService;
            _DigiSenseService = digiSenseService;
            _configurationService = configurationService;
            _adminService = adminService;
        }

        /// <summary>
        /// Validates a batch of sales orders, passes them to the service in one call and returns
        /// the saved rows as JSON in Text.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveSalesOrder")]
        public Response SaveSalesOrder(M_SalesOrder_Request req)
        {
            // Text starts as an empty string, so failure responses still carry a non-null Text.
            Response response = new Response();
            response.Text = "";
            try
            {
                // Header checks: all three ids must be positive and at least one order must be
                // present; otherwise the InvalidInput branch at the end is taken.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrders != null && req.SalesOrders.Any())
                {
                    // One bad order rejects the whole batch before anything is saved. Each order
                    // needs a positive EnquiryId, PaymentModeId and Amount; SaleOrderDate may be
                    // blank, but if given it must be valid in DD_MM_YYYY form. For example, one
                    // order with Amount 0 fails the request even if all other orders are valid.
                    if (req.SalesOrders.Any(so => (so.EnquiryId <= 0 || so.PaymentModeId <= 0 || so.Amount <= 0 || (!string.IsNullOrWhiteSpace(so.SaleOrderDate) && !Common.Common.IsValidDate(so.SaleOrderDate, Common.Common.DD_MM_YYYY)))))
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                        return response;
                    }
                    // The service reports its status through this ref value alongside the returned
                    // list.
                    int return_val = 0;
                    var save_ls = _SalesService.SaveSalesOrder(req, ref return_val);
                    // Success needs both a positive status and a non-empty list; a positive status
                    // with an empty or null list falls through to the generic "Some issue occured"
                    // branch.
                    if (return_val > 0 && save_ls != null && save_ls.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        // Raising MaxJsonLength keeps large result lists from exceeding the
                        // serializer's default length limit.
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(save_ls);
                    }
                    else if (return_val == -99)
                    {
                        // -99 from the service is reported as an Error rather than a Fail.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (return_val == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else
                    {
                        // Any other status, such as 0 or -2, ends up here.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch(Exception ex)
            {
                // The exception is logged and turned into an Error response, so the HTTP call
                // still completes with this body instead of a fault.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveSalesOrder",ex);
            }
            return response;
        }

        /// <summary>
        /// Reads the multipart request straight from HttpContext instead of binding parameters. The
        /// form field "photo" carries JSON metadata, and the first uploaded file is the image to
        /// store.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveSalesOrderAttachment")]
        public Response SaveSalesOrderAttachment()
        {
            log.Info("SaveSalesOrderAttachment Start");
            Response response = new Response();
            response.Text = "";
            try
            {
                var httpRequest = System.Web.HttpContext.Current.Request;
                // Both a form field and a file are required; the early return logs "End" so the
                // Start/End log lines stay paired.
                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    log.Info("SaveSalesOrderAttachment End");
                    return response;
                }
                var inputString = Convert.ToString(httpRequest.Form["photo"]);
                // Malformed JSON in "photo" throws here and is reported as an Error by the catch
                // block.
                M_SalesOrderAttachment inputData = new JavaScriptSerializer().Deserialize<M_SalesOrderAttachment>(inputString);
                // ValidateFile returns an empty string when the file passes the image extension
                // and size checks, and a message otherwise; that message becomes the fail text
                // further down.
                string val = Common.FileUploadHelper.ValidateFile(System.Web.HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                // val is computed before this check, so the else branches can tell a file problem
                // from bad metadata.
                if(inputData != null && inputData.CompanyId> 0 && inputData.DealerId> 0 && inputData.UserId > 0 && inputData.IdTypeId > 0 && inputData.SalesOrderId > 0 && string.IsNullOrEmpty(val))
                {
                    var postedFile = httpRequest.Files[0];
                    // The extension runs from the last dot, includes the dot and is lowercased,
                    // e.g. "Scan.JPG" gives ".jpg". A name with no dot makes LastIndexOf return
                    // -1, Substring throws, and the catch reports an Error.
                    string extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                    // The stored name is FileNo, an underscore, the current tick count and the
                    // extension, e.g. FileNo 12 gives "12_<ticks>.jpg"; the ticks keep repeat
                    // uploads for the same FileNo apart.
                    string fileName = Convert.ToString(inputData.FileNo) + "_" + DateTime.Now.Ticks.ToString() +extension;
                    inputData.FileName = fileName;
                    // The database record is created first, and the file is written to disk only
                    // after a positive id comes back.
                    int fileId = _SalesService.SaveSalesOrderAttachment(inputData);
                    if(fileId>0)
                    {
                        // Both paths are formatted with CompanyId and DealerId: savepath is where
                        // the file is written, and getpath is the prefix of the URL given back to
                        // the client.
                        string savepath = string.Format(Common.Common.SalesOrderAttachementSavePath, inputData.CompanyId, inputData.DealerId);
                        string getpath = string.Format(Common.Common.SalesOrderAttachementGetPath, inputData.CompanyId, inputData.DealerId);
                        string imageName = fileName;
                        FileUploadHelper.UploadFile(System.Web.HttpContext.Current, savepath, imageName, 0);
                        M_SaveAttachmentResponse data = new M_SaveAttachmentResponse();
                        data.FileId = fileId;
                        // Url joins the name directly onto getpath, while FilePath puts a "/"
                        // between savepath and the name.
                        data.Url = getpath + imageName;
                        data.FilePath = savepath + "/" + imageName;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(data);
                        
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (fileId == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (fileId == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (fileId == -2)
                    {
                        // -2 from the attachment save is reported as an invalid sales term.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else if(val!="")
                {
                    // The validator's own message is passed through as the fail text.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, val);
                }
                else
                {
                    // Reached when the file is valid but the metadata is missing or has a
                    // non-positive id.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveSalesOrderAttachment", ex);
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            // Logged on every path that does not return early, including after an exception.
            log.Info("SaveSalesOrderAttachment End");
            return response;
        }

        /// <summary>
        /// Returns the sale order PDF URL in Text. The URL is checked before the message, so a PDF
        /// that was generated but whose file name could not be recorded is still reported as a
        /// success here.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetSaleOrderPDF")]
        public Response GetSaleOrderPDF(M_GetSaleOrderPDF req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleOrderId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    string url = GetSOPDFUrl(req, ref msg, ref email, ref pdf_name);
                    if(!string.IsNullOrEmpty(url))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = url;
                    }
                    else if(! string.IsNullOrEmpty(msg))
                    {
                        // msg from GetSOPDFUrl is already a fully formatted Type string, so it is
                        // used as-is.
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
                log.Error("Error in GetSaleOrderPDF", ex);
            }
            return response;
        }

        /// <summary>
        /// Returns the PDF URL, or an empty string on failure, and fills msg, email and pdf_name
        /// through ref. A positive service status renders a new PDF, 0 reuses the file name the
        /// service returned, and negative codes become messages. msg stays empty when all goes
        /// well.
        /// </summary>
        private string GetSOPDFUrl(M_GetSaleOrderPDF req, ref string msg,ref string email,ref string pdf_name)
        {
            string url = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleOrderId > 0)
                {
                    // Starts at -2, which maps to "Invalid Sales Term" if the service leaves it
                    // unchanged.
                    int return_val = -2;
                    // Along with the details, the service supplies the stored PDF name and the
                    // recipient email through ref.
                    M_SaleOrder_Details data = _SalesService.GetSaleOrderDetails(req, ref return_val,ref pdf_name, ref email);
                    if (return_val > 0 && data != null)
                    {
                        // Templates are read from disk on every call through MapPath, so this
                        // needs a live HttpContext.
                        string template = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.SaleOrderHtmlPath));

                        #region Header
                        string emailerLogo = string.Empty;
                        string dealerLogo = string.Empty;

                        // The dealer logo URL is built only when a file name is configured;
                        // otherwise the placeholder is replaced with an empty string.
                        string fileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            dealerLogo = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + fileName;
                        }
                        // LoadAppConfiguration runs before AppConfiguration.LogoSrc and
                        // CompanyName are read.
                        ConfigurationLoader.LoadAppConfiguration();
                        emailerLogo = AppConfiguration.LogoSrc;

                        // string.Replace swaps every occurrence of a placeholder, and a
                        // placeholder missing from the template is simply ignored.
                        template = template.Replace("[OEMlogo]", emailerLogo);
                        template = template.Replace("[Dealerlogo]", dealerLogo);
                        template = template.Replace("[brand_name]", AppConfiguration.CompanyName);
                        // Order values are HTML-encoded so characters such as < and & appear as
                        // text in the rendered page; the logo URLs and company name above go in
                        // without encoding.
                        template = template.Replace("[dlr_name]", WebUtility.HtmlEncode(data.DealerName));
                        template = template.Replace("[dlr_loc]", WebUtility.HtmlEncode(data.DealerLocation));
                        template = template.Replace("[branch_loc]", WebUtility.HtmlEncode(data.BranchLocation));
                        // DealerGST is uppercased before encoding; a null value throws and is
                        // reported by the catch as ErrorOccured.
                        template = template.Replace("[dlr_gst]", WebUtility.HtmlEncode(data.DealerGST.ToUpper()));
                        template = template.Replace("[dlr_adrs]", WebUtility.HtmlEncode(data.DealerAddress));
                        template = template.Replace("[dlr_pin]", WebUtility.HtmlEncode(data.DealerPincode));
                        template = template.Replace("[dlr_phno]", WebUtility.HtmlEncode(data.DealerPhoneNo));

                        #endregion
                        #region Initial Info
                        template = template.Replace("[npcc_no]", WebUtility.HtmlEncode(data.EnquiryNo));
                        template = template.Replace("[npcc_date]", WebUtility.HtmlEncode(data.EnquiryDate));
                        template = template.Replace("[doc_no]", WebUtility.HtmlEncode(data.SaleOrderNo));
                        template = template.Replace("[doc_date]", WebUtility.HtmlEncode(data.SaleOrderDate));
                        template = template.Replace("[cust_name]", WebUtility.HtmlEncode(data.CustomerName));
                        template = template.Replace("[father_name]", WebUtility.HtmlEncode(data.FatherName));
                        template = template.Replace("[cust_adrs]", WebUtility.HtmlEncode(data.CustomerAddress));
                        // The second address line is always blanked.
                        template = template.Replace("[cust_adrs_2]", "");
                        template = template.Replace("[cust_village]", WebUtility.HtmlEncode(data.CustomerVillage));
                        template = template.Replace("[cust_tehsil]", WebUtility.HtmlEncode(data.CustomerTehsil));
                        template = template.Replace("[cust_district]", WebUtility.HtmlEncode(data.CustomerDistrict));
                        // The dc_date placeholder reuses SaleOrderDate, the same value as
                        // doc_date.
                        template = template.Replace("[dc_date]", WebUtility.HtmlEncode(data.SaleOrderDate));
                        template = template.Replace("[cust_phno]", WebUtility.HtmlEncode(data.CustomerPhoneNo));
                        template = template.Replace("[sman_name]", WebUtility.HtmlEncode(data.Salesman));
                        template = template.Replace("[mos]", WebUtility.HtmlEncode(data.SaleMode));
                        template = template.Replace("[mop]", WebUtility.HtmlEncode(data.PayMode));
                        template = template.Replace("[branch]", WebUtility.HtmlEncode(data.Branch));
                        template = template.Replace("[epd]", WebUtility.HtmlEncode(data.ExpPayDate));
                        #endregion
                        #region Price Info
                        // Amounts are formatted without thousands separators and are not
                        // HTML-encoded; the grand total is also spelled out in words below.
                        template = template.Replace("[margin]", Common.Common.FormatAmountWithoutComma(data.MarginAmount));
                        template = template.Replace("[total]", Common.Common.FormatAmountWithoutComma(data.TotalAmount));
                        template = template.Replace("[total_disc]", Common.Common.FormatAmountWithoutComma(data.TotalDiscount));
                        template = template.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(data.GrandTotal));
                        template = template.Replace("[amt_in_words]", Common.NumberToWord.ConvertNumberToWord(data.GrandTotal));
                        #endregion
                        #region Footer
                        template = template.Replace("[date]", WebUtility.HtmlEncode(data.Date));
                        template = template.Replace("[time]", WebUtility.HtmlEncode(data.Time));
                        template = template.Replace("[user]", WebUtility.HtmlEncode(data.CreatedBy));
                        // The terms are encoded first and then CRLF, lone CR and LF breaks become
                        // <br />. Reversing the order would escape the inserted tags into visible
                        // text.
                        template = template.Replace("[tnc]", Regex.Replace(WebUtility.HtmlEncode(data.TNC), @"\r\n?|\n", "<br />"));
                        #endregion

                        #region Material Details
                        // Materials are split into purchase and exchange sections, each built from
                        // a row template.
                        if (data.Materials != null && data.Materials.Any())
                        {
                            StringBuilder purchase_table = new StringBuilder();
                            StringBuilder exchange_table = new StringBuilder();
                            string materialTemplate = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(Common.Common.SaleOrderMaterialHtmlPath));
                            foreach (M_SaleOrder_Material mat in data.Materials)
                            {
                                // Each material fills one copy of the row template with its line
                                // number, encoded name, quantity, rate and net amount.
                                string var = materialTemplate.Replace("[srl_no]", (mat.Line).ToString())
                                .Replace("[mtrl_desc]", WebUtility.HtmlEncode(mat.Name)).Replace("[qty]", mat.Qty.ToString())
                                .Replace("[rate]", Common.Common.FormatAmountWithoutComma(mat.Rate))
                                .Replace("[amt]", Common.Common.FormatAmountWithoutComma(mat.NetAmount));
                                // Only IsExchange equal to 1 counts as an exchange; any other
                                // value goes to the purchase table.
                                if (mat.IsExchange == 1)
                                {
                                    exchange_table.Append(var);
                                }
                                else
                                {
                                    purchase_table.Append(var);
                                }
                            }
                            template = template.Replace("[purchase_mtrls]", purchase_table.ToString())
                                .Replace("[exchange_mtrls]", exchange_table.ToString());
                            // Each section's CSS display value depends on whether it got rows,
                            // e.g. an order with only purchase items shows the purchase section
                            // and hides the exchange one.
                            string purchase_display = purchase_table.Length > 0 ? "table-row" : "none";
                            string exchange_display = exchange_table.Length > 0 ? "table-row" : "none";
                            template = template.Replace("[purchase_display]", purchase_display).Replace("[exchange_display]", exchange_display);
                        }
                        else
                        {
                            // With no materials, both sections are emptied and hidden so no raw
                            // placeholders reach the PDF.
                            template = template.Replace("[purchase_mtrls]", "").Replace("[exchange_mtrls]", "")
                                .Replace("[purchase_display]", "none").Replace("[exchange_display]", "none");
                        }
                        #endregion
                        #region Insurance Details
                        // Insurance rows come from BuildInsuranceHtmlTable as one HTML fragment.
                        string ins_table = BuildInsuranceHtmlTable(data.InsuranceList);
                        template = template.Replace("[insurance_table]", ins_table);                        
                        #endregion

                        #region File Generation
                        string savepath = string.Format(Common.Common.SaleOrderSavePath, req.CompanyId, req.DealerId);
                        string getpath = string.Format(Common.Common.SaleOrderGetPath, req.CompanyId, req.DealerId);
                        // The new name overwrites the ref pdf_name, so callers get this file:
                        // customer name and sale order number passed through AlphaNumericOnly,
                        // then ticks, e.g. "<name>_<orderno>_<ticks>.pdf".
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(data.CustomerName), Common.Common.AlphaNumericOnly(data.SaleOrderNo), Convert.ToString(DateTime.Now.Ticks));
                        // An empty return from SaveHtmlToPdfNew means the PDF was not produced.
                        url = Common.FileUploadHelper.SaveHtmlToPdfNew(template, savepath, pdf_name, getpath);
                        if (!string.IsNullOrEmpty(url))
                        {
                            // Records the new file name against the order. If that update fails,
                            // url stays set but msg also gets an Error.
                            return_val = _SalesService.UpdateSaleOrderPDF(req, pdf_name);
                            if (return_val <= 0)
                            {
                                msg= string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                        #endregion
                    }
                    else if(return_val==0)
                    {
                        // Status 0 skips rendering and builds the URL from getpath and the
                        // pdf_name the service supplied.
                        string getpath = string.Format(Common.Common.SaleOrderGetPath, req.CompanyId, req.DealerId);
                        url = getpath + pdf_name;
                    }
                    else if (return_val == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (return_val == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (return_val == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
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
                // url keeps whatever value it had when the exception was thrown, and msg gets the
                // generic error.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSOPDFUrl", ex);
            }
            return url;
        }

        /// <summary>
        /// Emails the sale order PDF to the address the service returned, generating the PDF first
        /// or reusing the stored one.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendSaleOrderEmail")]
        public Response SendSaleOrderEmail(M_GetSaleOrderPDF req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleOrderId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // The returned URL is not needed here; only msg, pdf_name and email decide
                    // what happens next.
                    GetSOPDFUrl(req, ref msg, ref email, ref pdf_name);
                    // Any msg blocks the send, including a failed name update after a successful
                    // render, which GetSaleOrderPDF would still report as success.
                    if (string.IsNullOrEmpty(msg) && ! string.IsNullOrEmpty(pdf_name) &&! string.IsNullOrEmpty(email))
                    {
                        string subject = Common.Common.SaleOrderSubject;
                        string body = Common.Common.SaleOrderBody;
                        // The single recipient is converted to the string[] that SendHtmlMail
                        // takes.
                        ArrayList al = new ArrayList();
                        string[] mailTo = null;
                        al.Add(email);
                        mailTo = (string[])al.ToArray(typeof(string));
                        // The attachment's physical path is resolved here on the request thread,
                        // because HttpContext.Current is not available inside the new thread.
                        string url = System.Web.HttpContext.Current.Server.MapPath(string.Format(Common.Common.SaleOrderSavePath, req.CompanyId, req.DealerId) + pdf_name);
                        ArrayList al2 = new ArrayList();
                        string[] attach = null;
                        al2.Add(url);
                        attach = (string[])al2.ToArray(typeof(string));
                        // The mail goes out on a separate thread, so Success is returned before
                        // sending finishes and send errors never reach this response.
                        Thread thread = new Thread(new ThreadStart(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach, 0);
                        }));
                        thread.Start();
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // Reached when there is no message and no file name.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Sale Term PDF not found");
                    }
                    else
                    {
                        // Reached when a file name exists but the email address is empty.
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
                log.Error("Error in SendSaleOrderEmail", ex);
            }
            return response;
        }
    }
}
