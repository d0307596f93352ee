/*
 * Exposes the FM sales endpoints over HTTP POST: listing invoices, saving an invoice, building a
 * sale order PDF, emailing that PDF, and building a delivery challan PDF. Each endpoint checks the
 * ids in the request, calls _SalesService, and packs the result into a Response. Type holds either
 * the success marker or a formatted fail string, and Text holds JSON or a URL. The sale order PDF
 * and email endpoints both go through GetSOPDFUrlFM, which reports problems through a ref message
 * instead of throwing. Every public endpoint catches exceptions, logs them through log, and
 * returns an error-coded Response.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using log4net;
using System.Web.Script.Serialization;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System.IO;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// SalesController Class
    /// </summary>
    public partial class SalesController : ApiController
    {
        #region FM

        /// <summary>
        /// GetFMInvoices.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFMInvoices")]
        public Response GetFMInvoices(M_Lead_Request req)
        {
            // Text starts as an empty string, so failure responses carry "" rather than null.
            Response response = new Response();
            response.Text = "";
            try
            {
                // A null request short-circuits before any id is read. If any of the three ids is
                // zero or negative, the service is not called.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    var resp = _SalesService.GetFMInvoices(req);
                    // Only a null result counts as no record; any non-null value is serialized and
                    // reported as success.
                    if (resp != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var jsonSerializer = new JavaScriptSerializer();
                        // The JSON length limit is raised to Int32.MaxValue so a large result does
                        // not make Serialize throw, which would surface only as the generic error
                        // below.
                        jsonSerializer.MaxJsonLength = Int32.MaxValue;
                        response.Text = jsonSerializer.Serialize(resp);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "No Record Found");
                    }

                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the service or the serializer, becomes an
                // Error-coded response; the details go only to the log.
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetFMInvoices", ex);
            }
            return response;
        }

        /// <summary>
        /// SaveInvoice2FM.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveInvoice2FM")]
        public Response SaveInvoice2FM(M_SaleInvoice req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Sales order, allotment and delivery challan ids must all be positive, and at
                // least one item is required. A null Items list short-circuits before Any is
                // called.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SalesOrderId > 0 && req.AllotmentId > 0 && req.DeliveryChallanId > 0 && req.Items != null && req.Items.Any())
                {
                    // doc receives, through the ref parameter, the document code the service
                    // assigns; it is returned to the caller as Code.
                    string doc = string.Empty;
                    var resp = _SalesService.SaveInvoiceFM(req, ref doc);
                    // A positive StatusId is the saved invoice id. Zero and negative values are
                    // status codes mapped to messages below.
                    if (resp.StatusId > 0)
                    {
                        M_SaleInvoice_Response obj = new M_SaleInvoice_Response();
                        obj.Id = resp.StatusId;
                        obj.Code = doc;
                        var jsonSerializer = new JavaScriptSerializer();
                        jsonSerializer.MaxJsonLength = Int32.MaxValue;
                        response.Text = jsonSerializer.Serialize(obj);
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (resp.StatusId == -99)
                    {
                        // -99 is reported with the Error code rather than Fail, which keeps
                        // service-side errors apart from rule failures.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (resp.StatusId == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (resp.StatusId == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Lead");
                    }
                    else if (resp.StatusId == -3)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else if (resp.StatusId == -4)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (resp.StatusId == -5)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Delivery Challan");
                    }
                    else if (resp.StatusId == -6)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Document");
                    }
                    else if (resp.StatusId == -7)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Performa Field");
                    }
                    else if (resp.StatusId == -8)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Cannot edit Final Invocie");
                    }
                    else if (resp.StatusId == -9)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invoice Date should be greater than or equal to Delivery Challan Date");
                    }
                    else if (resp.StatusId == -10)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invoice already generated for this Delivery Challan");
                    }
                    else if (resp.StatusId == -11)
                    {
                        // resp.Date is appended with the default ToString, so its format follows
                        // the current culture of the server thread.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invoice Date Cannot be Less Than Previous Invoice Date " + resp.Date.ToString());
                    }
                    else
                    {
                        // Zero and any negative code not listed above get this generic message.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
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
                log.Error("Error in SaveInvoice2FM", ex);
            }
            return response;
        }

        /// <summary>
        /// GetSaleOrderFMPDF.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetSaleOrderFMPDF")]
        public Response GetSaleOrderFMPDF(M_GetSaleOrderPDF req)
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
                    // Only url and msg are used here; email and pdf_name are filled by the helper
                    // but not needed by this endpoint.
                    string url = GetSOPDFUrlFM(req, ref msg, ref email, ref pdf_name);
                    // A URL takes precedence over msg. If the PDF was rendered but recording its
                    // name failed, the helper returns both, and this branch still answers with the
                    // URL.
                    if (!string.IsNullOrEmpty(url))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // msg is already a fully formatted fail string, so it is passed through as
                        // Type unchanged.
                        response.Type = msg;
                    }
                    else
                    {
                        // Fallback for when the helper yields neither a URL nor a message.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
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
                log.Error("Error in GetSaleOrderFMPDF", ex);
            }
            return response;
        }

        /// <summary>
        /// SendSaleOrderEmailFM.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendSaleOrderEmailFM")]
        public Response SendSaleOrderEmailFM(M_GetSaleOrderPDF req)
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
                    // The returned URL is ignored; the call is made for its ref outputs. It may
                    // render a fresh PDF or reuse a stored one, as GetSOPDFUrlFM decides.
                    GetSOPDFUrlFM(req, ref msg, ref email, ref pdf_name);
                    // Mail is sent only when there is no message, a file name is present and a
                    // recipient address is present. A failed PDF-name update sets msg, so it
                    // blocks the email.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        var subject = Common.Common.SaleOrderSubject;
                        var body = Common.Common.SaleOrderBody;

                        // The recipient list is a single-element string array holding the address
                        // the service returned.
                        ArrayList dealerEmailArr = new ArrayList();
                        string[] dealerEmail = null;
                        dealerEmailArr.Add(email);
                        dealerEmail = (string[])dealerEmailArr.ToArray(typeof(string));

                        // The bare file name becomes a physical path under the company and dealer
                        // save folder, where SaveHTMLtoPDF wrote it. MapPath runs here because
                        // HttpContext.Current is not available on the new thread started below.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(Common.Common.SaleOrderSavePath, req.CompanyId, req.DealerId) + pdf_name);
                        ArrayList al = new ArrayList();
                        string[] str_array = null;
                        al.Add(pdf_name);
                        str_array = (string[])al.ToArray(typeof(string));

                        // The mail goes out on its own thread so the response does not wait for
                        // it. Success is reported once the thread starts, and an exception thrown
                        // inside it is not caught by this method's catch block.
                        Thread thread1 = new Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, dealerEmail, null, subject, body, str_array, 0);
                        });
                        thread1.Start();

                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // The branches are checked in order. Reaching this one means there was no
                        // message and no file name; the final else means only the email address
                        // was empty.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Sale Term PDF not found");
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Dealer Email Address");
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
                log.Error("Error in SendSaleOrderEmailFM", ex);
            }
            return response;
        }

        /// <summary>
        /// Builds or reuses the sale order PDF and returns its URL, or an empty string. msg, email
        /// and pdf_name are outputs, and msg carries a formatted fail string whenever something
        /// goes wrong.
        /// </summary>
        private string GetSOPDFUrlFM(M_GetSaleOrderPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string url = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleOrderId > 0)
                {
                    // status starts at -2, so if the service leaves it unchanged the result maps
                    // to "Invalid Sales Term".
                    int status = -2;
                    var det = _SalesService.GetSaleOrderDetailsFM(req, ref status, ref pdf_name, ref email);
                    // A positive status with details renders a new PDF. A status of 0 skips
                    // rendering and builds the URL from the pdf_name the service returned.
                    if (status > 0 && det != null)
                    {
                        // The template is read from disk on every call. string.Replace substitutes
                        // every occurrence of each placeholder.
                        var template = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SaleOrderHtmlPath));
                        string mtrls = string.Empty;

                        // The logo path is inserted as is, unlike the data fields, which are
                        // HTML-encoded.
                        template = template.Replace("[logo]", Common.Common.LogoPath);
                        template = template.Replace("[dlr_name]", HttpUtility.HtmlEncode(det.DealerName));
                        template = template.Replace("[dlr_loc]", HttpUtility.HtmlEncode(det.DealerLocation));
                        template = template.Replace("[branch_loc]", HttpUtility.HtmlEncode(det.BranchLocation));
                        // ToUpper runs before encoding, so a null DealerGST throws and ends up in
                        // the catch block as the generic error.
                        template = template.Replace("[dlr_gst]", HttpUtility.HtmlEncode(det.DealerGST.ToUpper()));
                        template = template.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(det.DealerAddress));
                        template = template.Replace("[dlr_pin]", HttpUtility.HtmlEncode(det.DealerPincode));
                        template = template.Replace("[dlr_phno]", HttpUtility.HtmlEncode(det.DealerPhoneNo));

                        // Each placeholder is closed by brackets, so "[total]" cannot match inside
                        // "[total_disc]" and "[date]" cannot match inside "[doc_date]". The order
                        // of the replacements therefore does not matter.
                        template = template.Replace("[npcc_no]", HttpUtility.HtmlEncode(det.EnquiryNo));
                        template = template.Replace("[npcc_date]", HttpUtility.HtmlEncode(det.EnquiryDate));
                        template = template.Replace("[doc_no]", HttpUtility.HtmlEncode(det.SaleOrderNo));
                        template = template.Replace("[doc_date]", HttpUtility.HtmlEncode(det.SaleOrderDate));

                        template = template.Replace("[cust_name]", HttpUtility.HtmlEncode(det.CustomerName));
                        template = template.Replace("[father_name]", HttpUtility.HtmlEncode(det.FatherName));
                        template = template.Replace("[cust_adrs]", HttpUtility.HtmlEncode(det.CustomerAddress));
                        // The second address line is always blanked rather than filled.
                        template = template.Replace("[cust_adrs_2]", "");
                        template = template.Replace("[cust_village]", HttpUtility.HtmlEncode(det.CustomerVillage));
                        template = template.Replace("[cust_tehsil]", HttpUtility.HtmlEncode(det.CustomerTehsil));
                        template = template.Replace("[cust_district]", HttpUtility.HtmlEncode(det.CustomerDistrict));
                        // The delivery challan date slot is filled with the sale order date, the
                        // same value as "[doc_date]".
                        template = template.Replace("[dc_date]", HttpUtility.HtmlEncode(det.SaleOrderDate));


                        template = template.Replace("[cust_phno]", HttpUtility.HtmlEncode(det.CustomerPhoneNo));
                        template = template.Replace("[sman_name]", HttpUtility.HtmlEncode(det.Salesman));
                        template = template.Replace("[mos]", HttpUtility.HtmlEncode(det.SaleMode));
                        template = template.Replace("[mop]", HttpUtility.HtmlEncode(det.PayMode));
                        template = template.Replace("[branch]", HttpUtility.HtmlEncode(det.Branch));
                        template = template.Replace("[epd]", HttpUtility.HtmlEncode(det.ExpPayDate));

                        // Amounts use FormatAmountWithoutComma and are not HTML-encoded. The
                        // amount in words is derived from GrandTotal.
                        template = template.Replace("[margin]", Common.Common.FormatAmountWithoutComma(det.MarginAmount));
                        template = template.Replace("[total]", Common.Common.FormatAmountWithoutComma(det.TotalAmount));
                        template = template.Replace("[total_disc]", Common.Common.FormatAmountWithoutComma(det.TotalDiscount));
                        template = template.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(det.GrandTotal));
                        template = template.Replace("[amt_in_words]", Common.NumberToWord.ConvertNumberToWord(det.GrandTotal));

                        template = template.Replace("[date]", HttpUtility.HtmlEncode(det.Date));
                        template = template.Replace("[time]", HttpUtility.HtmlEncode(det.Time));
                        template = template.Replace("[user]", HttpUtility.HtmlEncode(det.CreatedBy));
                        // The terms are encoded first and line breaks are turned into tags
                        // afterwards; encoding after the swap would escape the tags. The pattern
                        // matches CRLF, a lone CR or a lone LF, so "A\r\nB" becomes "A<br />B".
                        template = template.Replace("[tnc]", Regex.Replace(HttpUtility.HtmlEncode(det.TNC), @"\r\n?|\n", "<br />"));

                        // With a null or empty material list, mtrls stays empty and the "[mtrls]"
                        // placeholder is simply removed.
                        if (det.Materials != null && det.Materials.Any())
                        {
                            StringBuilder sbd = new StringBuilder();

                            // The row template is read once, and each material fills a fresh copy
                            // of it. Line and Qty use ToString, while the name is encoded.
                            var mtrl_template = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SaleOrderMaterialHtmlPath));
                            foreach (var _mtrl in det.Materials)
                            {
                                sbd.Append(mtrl_template
                                    .Replace("[srl_no]", _mtrl.Line.ToString())
                                            .Replace("[mtrl_desc]", HttpUtility.HtmlEncode(_mtrl.Name))
                                            .Replace("[qty]", _mtrl.Qty.ToString())
                                            .Replace("[rate]", Common.Common.FormatAmountWithoutComma(_mtrl.Rate))
                                            .Replace("[amt]", Common.Common.FormatAmountWithoutComma(_mtrl.NetAmount)));
                            }

                            mtrls = sbd.ToString();
                        }
                        template = template.Replace("[mtrls]", mtrls);

                        // Both paths are formatted with the company and dealer ids. savePath is
                        // where the file is written, and getPath is the base of the returned URL.
                        var savePath = string.Format(Common.Common.SaleOrderSavePath, req.CompanyId, req.DealerId);
                        var getPath = string.Format(Common.Common.SaleOrderGetPath, req.CompanyId, req.DealerId);

                        // The tick count makes each render's name distinct, so regenerating writes
                        // a new file instead of overwriting the old one. This value replaces the
                        // service's pdf_name and is the name the email path later attaches.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(det.CustomerName), Common.Common.AlphaNumericOnly(det.SaleOrderNo), DateTime.Now.Ticks.ToString());
                        // An empty return from SaveHTMLtoPDF is treated as a failed render.
                        url = Common.FileUploadHelper.SaveHTMLtoPDF(template, savePath, pdf_name, getPath);
                        if (!string.IsNullOrEmpty(url))
                        {
                            // status is reused for the update result. A non-positive value sets
                            // msg, but url keeps the rendered file's URL.
                            status = _SalesService.UpdateSaleOrderPDF(req, pdf_name);
                            if (status <= 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (status == 0)
                    {
                        // The URL is built from the stored name alone; the file's existence is not
                        // checked here.
                        url = string.Format(Common.Common.SaleOrderGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (status == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (status == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }

                }
                else
                {
                    // The helper repeats the same id checks its callers make, so it does not
                    // depend on their validation.
                    msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // If UpdateSaleOrderPDF throws after a successful render, url is still returned
                // alongside this message.
                msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSOPDFUrlFM", ex);
            }
            return url;
        }

        /// <summary>
        /// GetDeliveryChallanPDFFM.
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetDeliveryChallanPDFFM")]
        public Response GetDeliveryChallanPDFFM(M_GetDeliveryChallanPDF req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallanId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // Delegates to GetDCPDFUrlFM with the same ref contract. Only the URL and the
                    // message are used, with the same precedence as the sale order endpoint.
                    string url = GetDCPDFUrlFM(req, ref msg, ref email, ref pdf_name);
                    if (!string.IsNullOrEmpty(url))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = msg;
                    }
                    else
                    {
                        // Fallback for when the helper yields neither a URL nor a message.
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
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
                // The delivery challan path logs under its own label, so failures can be told
                // apart from the sale order path in the log.
                log.Error("Error in GetDeliveryChallanPDFFM", ex);
            }
            return response;
        }

        #endregion
    }
}
