/*
 * Builds a spare-parts order PDF from two HTML templates and exposes endpoints that email that PDF
 * or return an invoice PDF link. GetOrderPDFUrl loads order data through _SparesService, fills
 * placeholders in an order template and in one row template per part, saves the result as a PDF
 * and records the new file name through the service. It returns a URL and passes the message,
 * email and file name back through ref parameters. SendSpareOrderEmail uses those outputs to mail
 * the saved file on a background thread, and GetSpareInvoicePDF turns the result of
 * GetInvoicePDFUrl into a Response. Failures are reported as formatted strings in Response.Type,
 * not as HTTP errors.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Spares;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SparesController : ApiController
    {
        /// <summary>
        /// Returns the PDF's URL, or an empty string when no PDF is available. An empty msg means
        /// success; otherwise msg holds a FailResponseFormat string. email and pdf_name are filled
        /// by the service call, and pdf_name is overwritten when a new PDF is generated.
        /// </summary>
        private string GetOrderPDFUrl(M_OrderPDF_Request req, ref string msg, ref string email, ref string pdf_name)
        {
            string retValue = string.Empty;
            try
            {
                // Any id that is zero or negative skips the service entirely and yields the
                // InvalidInput message.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.OrderId > 0)
                {
                    // Starts at -2, so if the service leaves it unchanged the Invalid Order branch
                    // below is taken.
                    int status_code = -2;
                    // Also fills pdf_name and email by ref; email is passed straight back to the
                    // caller.
                    M_Order_Details m_OrderDetails = _SparesService.GetOrderDetails(req, ref status_code, ref pdf_name, ref email);

                    // A positive status with details regenerates the PDF; status 0 instead reuses
                    // an existing file name.
                    if (status_code > 0 && m_OrderDetails != null)
                    {
                        // The template is read from disk on every call, so edits to it take effect
                        // without a restart.
                        string htmlToPdf = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareOrderHtmlPath));

                        string htmlLine = string.Empty;


                        htmlToPdf = htmlToPdf.Replace("[logo]", Common.Common.LogoPath);

                        htmlToPdf = htmlToPdf.Replace("[dlr_name]", m_OrderDetails.DealerName);
                        htmlToPdf = htmlToPdf.Replace("[dlr_loc]", m_OrderDetails.DealerLocation);
                        // ToUpper throws on a null DealerGST, which lands in the catch block and
                        // gives an ErrorOccured message.
                        htmlToPdf = htmlToPdf.Replace("[dlr_gst]", m_OrderDetails.DealerGST.ToUpper());
                        htmlToPdf = htmlToPdf.Replace("[dlr_adrs]", m_OrderDetails.DealerAddress);
                        htmlToPdf = htmlToPdf.Replace("[dlr_pin]", m_OrderDetails.DealerPincode);
                        htmlToPdf = htmlToPdf.Replace("[dlr_phno]", m_OrderDetails.DealerPhoneNo);

                        htmlToPdf = htmlToPdf.Replace("[order_type]", m_OrderDetails.OrderType);

                        htmlToPdf = htmlToPdf.Replace("[supl_name]", m_OrderDetails.Supplier);
                        htmlToPdf = htmlToPdf.Replace("[supl_adrs]", m_OrderDetails.SupplierAddress1);
                        htmlToPdf = htmlToPdf.Replace("[supl_adrs2]", m_OrderDetails.SupplierAddress2);

                        htmlToPdf = htmlToPdf.Replace("[order_no]", m_OrderDetails.OrderNo);
                        htmlToPdf = htmlToPdf.Replace("[order_date]", m_OrderDetails.OrderDate);
                        // When ShowChasis is 0 the placeholder is removed; any other value inserts
                        // a whole table row showing ChasisNo.
                        htmlToPdf = htmlToPdf.Replace("[chasis_no]", (m_OrderDetails.ShowChasis == 0 ? "" : "<tr><td style=\"width:35%;\">Chassis No.</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + m_OrderDetails.ChasisNo + "</td></tr>"));
                        htmlToPdf = htmlToPdf.Replace("[transport]", m_OrderDetails.TransportMode);

                        htmlToPdf = htmlToPdf.Replace("[date]", m_OrderDetails.Date);
                        htmlToPdf = htmlToPdf.Replace("[time]", m_OrderDetails.Time);
                        htmlToPdf = htmlToPdf.Replace("[user]", m_OrderDetails.CreatedBy);
                        // Converts each "\r\n", lone "\r" or lone "\n" to "<br />", e.g. "a\r\nb"
                        // becomes "a<br />b".
                        htmlToPdf = htmlToPdf.Replace("[tnc]", Regex.Replace(m_OrderDetails.TNC, @"\r\n?|\n", "<br />"));
                        htmlToPdf = htmlToPdf.Replace("[grand_total]", Common.Common.FormatAmountWithoutComma(m_OrderDetails.GrandTotal));
                        htmlToPdf = htmlToPdf.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(m_OrderDetails.GrandTotal));
                        htmlToPdf = htmlToPdf.Replace("[NdpAndTax]", Common.Common.FormatAmountWithoutComma(m_OrderDetails.NdpAndTax));

                        // With no parts, htmlLine stays empty and the [parts] placeholder is
                        // simply removed.
                        if (m_OrderDetails.Parts != null && m_OrderDetails.Parts.Any())
                        {
                            StringBuilder partsBuilder = new StringBuilder();

                            // Read once before the loop and reused for every part.
                            string htmlLineItem = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.SpareOrderLineHtmlPath));

                            foreach (M_Order_Part m_StockDetail in m_OrderDetails.Parts)
                            {
                                // Replace returns a new string, so the template stays untouched
                                // and each part gets its own filled copy; the row number comes
                                // from SrNo, not from the loop position.
                                partsBuilder.Append(htmlLineItem.Replace("[srl_no]", m_StockDetail.SrNo.ToString())
                                    .Replace("[part_no]", m_StockDetail.PartNo)
                                    .Replace("[hsn_code]", m_StockDetail.HSNCode)
                                    .Replace("[part_desc]", m_StockDetail.PartDesc)
                                    .Replace("[qty]", m_StockDetail.Qty.ToString())
                                    .Replace("[ndp]", Common.Common.FormatAmountWithoutComma(m_StockDetail.NDP))
                                    .Replace("[total]", Common.Common.FormatAmountWithoutComma(m_StockDetail.Total)));
                            }

                            htmlLine = partsBuilder.ToString();

                        }

                        htmlToPdf = htmlToPdf.Replace("[parts]", htmlLine);

                        // Both the save location and the public URL base are formatted with
                        // CompanyId and DealerId, so files are grouped per company and dealer.
                        string sharePath = string.Format(Common.Common.SpareOrderSavePath, req.CompanyId, req.DealerId);
                        string getPath = string.Format(Common.Common.SpareOrderGetPath, req.CompanyId, req.DealerId);

                        // OrderType and OrderNo go through AlphaNumericOnly, and current ticks are
                        // added so each generation gets a new name; cleaned values "SO" and "123"
                        // give "SO_123_<ticks>.pdf".
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(m_OrderDetails.OrderType), Common.Common.AlphaNumericOnly(m_OrderDetails.OrderNo), DateTime.Now.Ticks.ToString());

                        // An empty return value means the PDF could not be saved.
                        retValue = Common.FileUploadHelper.SaveHTMLtoPDF(htmlToPdf, sharePath, pdf_name, getPath);

                        if (!string.IsNullOrEmpty(retValue))
                        {

                            // If recording the name fails, msg is set but retValue keeps the URL,
                            // so the file exists even though an error is reported.
                            status_code = _SparesService.UpdateOrderPDF(req, pdf_name);

                            if (status_code < 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, "Issue while generating PDF");
                        }

                    }
                    else if (status_code == 0)
                    {
                        // Builds the URL from the file name the service returned, without
                        // generating a new PDF.
                        retValue = string.Format(Common.Common.SpareOrderGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (status_code == -99)
                    {
                        // Each remaining status code maps to its own message; any code not listed
                        // falls to the generic "Some issue occured".
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status_code == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    }
                    else if (status_code == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Order");
                    }
                    else
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and msg is set to an error response, so the caller does
                // not treat the partly filled file name as a usable PDF.
                msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetOrderPDFUrl", ex);
            }
            // Still empty on every failure path except a failed UpdateOrderPDF.
            return retValue;
        }

        /// <summary>
        /// Emails the order PDF to the address returned with the order details.
        /// </summary>
        [Route("SendSpareOrderEmail")]
        [HttpPost]
        [ResponseType(typeof(Response))]
        public Response SendSpareOrderEmail(M_OrderPDF_Request req)
        {
            Response response = new Response()
            {
                Text = ""
            };

            try
            {
                // Also requires BranchId, which GetOrderPDFUrl itself does not check.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 &&
                    req.DealerId > 0 && req.OrderId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string file_name = string.Empty;

                    // The returned URL is ignored; only the ref outputs decide what happens next.
                    GetOrderPDFUrl(req, ref msg, ref email, ref file_name);

                    // Mail is sent only when there is no error message and both a file name and a
                    // recipient are present.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(file_name) && !string.IsNullOrEmpty(email))
                    {
                        string subject = Common.Common.SpareOrderSubject;
                        string body = Common.Common.SpareOrderBody;

                        ArrayList al = new ArrayList();
                        string[] mailTo = null;

                        al.Add(email);

                        // The recipient list always contains exactly this one address.
                        mailTo = (string[])al.ToArray(typeof(string));


                        // Turns the saved file's virtual location into a physical path so it can
                        // be attached.
                        file_name = HttpContext.Current.Server.MapPath(string.Format(Common.Common.SpareOrderSavePath, req.CompanyId, req.DealerId) + file_name);

                        ArrayList alattach = new ArrayList();
                        string[] attach = null;

                        alattach.Add(file_name);

                        attach = (string[])alattach.ToArray(typeof(string));

                        // Sends on a separate thread, so success is reported before sending
                        // finishes and mail errors do not change the response.
                        Thread mailThread = new Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo
                            , (string[])null, subject, body
                            , attach, 0);
                            return;
                        });

                        mailThread.Start();

                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // An error from GetOrderPDFUrl is checked before the missing-file and
                        // missing-email cases.
                        response.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(file_name))
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Spare Order PDF not found");
                    }
                    else
                    {
                        // Reached only when a file name exists but the email is empty.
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
                log.Error("Error in SendSpareOrderEmail", ex);
            }

            return response;
        }


        /// <summary>
        /// Returns a download link for an invoice PDF in Response.Text.
        /// </summary>
        [Route("GetSpareInvoicePDF")]
        [HttpPost]
        [ResponseType(typeof(Response))]
        public Response GetSpareInvoicePDF(M_InvoicePDF_Request req)
        {
            Response response = new Response()
            {
                Text = ""
            };

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 &&
                    req.DealerId > 0 && req.InvoiceId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    string inv_ctg = string.Empty;
                    string tax_type = string.Empty;
                    string download_url = string.Empty;

                    // A non-empty URL takes precedence over any msg set alongside it.
                    download_url = GetInvoicePDFUrl(req, ref msg, ref email, ref pdf_name, ref inv_ctg, ref tax_type);

                    // On success the URL goes in Text and Type holds the success marker.
                    if (!string.IsNullOrEmpty(download_url))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = download_url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = msg;
                    }
                    else
                    {
                        // Neither a URL nor a message came back.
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
                log.Error("Error in GetSpareInvoicePDF", ex);
            }

            return response;
        }
    }
}
