/*
 * Builds a stock transfer invoice as HTML from template files, turns it into a PDF with
 * FileUploadHelper, and returns the PDF's URL. Two endpoints sit on top of this: one emails that
 * PDF to an address supplied by the sales service, and the other returns the URL of a
 * return-invoice PDF. GetSTIPDFUrl asks the service for the invoice details and a status flag. A
 * positive flag makes it build a new PDF, zero makes it reuse the file name the service gave, and
 * any other value maps to an error message. Results come back through the ref strings msg, email
 * and pdf_name, and an empty msg means success. Each endpoint puts its status in Response.Type and
 * any payload in Response.Text.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Collections;
using System.Text.RegularExpressions;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel;
using System.Text;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    using Common = Zalbevan.CDMS.Common.Common;

    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Returns the URL of the stock transfer invoice PDF, or an empty string when it cannot. On
        /// failure msg holds a formatted response. email and pdf_name are filled by the service and
        /// by the generation step. An exception is logged, sets msg to an error and returns an empty
        /// string.
        /// </summary>
        private string GetSTIPDFUrl(M_GetStockTransferInvoicePDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // Stays empty on every failure path except the PDF-update failure, so callers can test
            // the return value for emptiness.
            string pdfserverpath = string.Empty;
            try
            {
                // All six ids must be positive. Any zero or negative id goes straight to the
                // InvalidInput branch without calling the service.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0 && req.InvoiceId > 0)
                {
                    // Because flag is passed by ref, if the service leaves it unchanged the result
                    // falls into the -2 "Invalid Stock Transfer" branch.
                    int flag = -2;
                    // The service reports its outcome through flag and may fill pdf_name and
                    // email. A new PDF is built only when flag is positive and details came back.
                    // A positive flag with null details matches none of the branches below and
                    // ends with the generic "Some issue occured" message.
                    M_StockTransferInvoice_Details res = _SalesService.GetStockTransferInvoiceDetails(req, ref flag, ref pdf_name, ref email);
                    if (flag > 0 && res != null)
                    {
                        // The template is read from disk on every call after mapping its virtual
                        // path to a physical one. This needs HttpContext.Current, so it only works
                        // on a request thread.
                        string template = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.TractorTransferInvoiceHtmlPath));
                        string lines = string.Empty;

                        // Each Replace swaps every occurrence of its placeholder. In .NET a null
                        // replacement value removes the placeholder, but a null DealerGST would
                        // throw at ToUpper and land in the catch block.
                        template = template.Replace("[logo]", Common.LogoPath);
                        template = template.Replace("[dlr_name]", res.DealerName);
                        template = template.Replace("[dlr_loc]", res.DealerLocation);
                        template = template.Replace("[dlr_gst]", res.DealerGST.ToUpper());
                        template = template.Replace("[dlr_adrs]", res.DealerAddress);
                        template = template.Replace("[dlr_pin]", res.DealerPincode);
                        template = template.Replace("[dlr_phno]", res.DealerPhoneNo);
                        template = template.Replace("[st_no]", res.STNo);
                        template = template.Replace("[st_date]", res.STDate);
                        template = template.Replace("[inv_no]", res.InvoiceNo);
                        template = template.Replace("[inv_date]", res.InvoiceDate);
                        template = template.Replace("[br_name]", res.BranchName);
                        template = template.Replace("[br_adrs]", res.BranchAddress);
                        template = template.Replace("[br_loc]", res.BranchLocation);
                        template = template.Replace("[dlvry_loc]", res.STDealerLocation);
                        template = template.Replace("[dlvry_adrs]", res.STDealerAddress);
                        template = template.Replace("[st_dlr_city]", res.STDealerCity);
                        template = template.Replace("[st_dlr_gst]", res.STDealerGST);
                        template = template.Replace("[st_dlr_name]", res.STDealerName);
                        template = template.Replace("[st_dlr_adrs]", res.STDealerAddress);
                        template = template.Replace("[brot_by]", res.BroughtBy);
                        // Quantity is written with plain ToString, while every money total below
                        // goes through FormatAmountWithComma.
                        template = template.Replace("[tot_qty]", res.Qty.ToString());
                        template = template.Replace("[tot_sell_price]", Common.FormatAmountWithComma(res.SellPrice));
                        template = template.Replace("[tot_discount]", Common.FormatAmountWithComma(res.Discount));
                        template = template.Replace("[tot_taxable]", Common.FormatAmountWithComma(res.Taxable));
                        template = template.Replace("[tot_cgst_amt]", Common.FormatAmountWithComma(res.CGST));
                        template = template.Replace("[tot_sgst_amt]", Common.FormatAmountWithComma(res.SGST));
                        template = template.Replace("[tot_igst_amt]", Common.FormatAmountWithComma(res.IGST));
                        template = template.Replace("[tot_net_amt]", Common.FormatAmountWithComma(res.NetAmout));
                        template = template.Replace("[grand_total]", Common.FormatAmountWithComma(res.GrandTotal));
                        template = template.Replace("[round_off]", Common.FormatAmountWithComma(res.RoundOff));
                        // The amount in words comes from GrandTotal, the same value shown in
                        // [grand_total].
                        template = template.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(res.GrandTotal));
                        template = template.Replace("[date]", res.Date);
                        template = template.Replace("[time]", res.Time);
                        template = template.Replace("[user]", res.CreatedBy);
                        // Each line break (\r\n, a lone \r, or \n) becomes <br /> so the terms
                        // keep their line breaks in HTML. For example, "A\r\nB\nC" becomes "A<br
                        // />B<br />C".
                        template = template.Replace("[tnc]", Regex.Replace(res.TNC, "\\r\\n?|\\n", "<br />"));
                        // The row template is read only when there are materials. Otherwise lines
                        // stays empty and [tr_lines] is removed from the page.
                        if (res.Materials != null && res.Materials.Any())
                        {
                            StringBuilder sbap = new StringBuilder();
                            string template_lines = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.TractorTransferInvoiceLineHtmlPath));
                            foreach (var obj in res.Materials)
                            {
                                // Each material fills a fresh copy of the row template. The tax
                                // rates are also passed through FormatAmountWithComma, like the
                                // amounts.
                                sbap.Append((template_lines.Replace("[mdl_name]", obj.Model).Replace("[mtrl_name]", obj.MaterialName).Replace("[chasis_no]", obj.ChasisNo).Replace("[eng_no]", obj.EngineNo).Replace("[hsn]", obj.HSNCode).Replace("[qty]", obj.Qty.ToString()).Replace("[sell_price]", Common.FormatAmountWithComma(obj.SellPrice)).Replace("[total]", Common.FormatAmountWithComma(obj.Total)).Replace("[discount]", Common.FormatAmountWithComma(obj.Discount)).Replace("[taxable]", Common.FormatAmountWithComma(obj.Taxable)).Replace("[cgst_rate]", Common.FormatAmountWithComma(obj.CGSTRate)).Replace("[cgst_amt]", Common.FormatAmountWithComma(obj.CGSTAmount)).Replace("[sgst_rate]", Common.FormatAmountWithComma(obj.SGSTRate)).Replace("[sgst_amt]", Common.FormatAmountWithComma(obj.SGSTAmount)).Replace("[igst_rate]", Common.FormatAmountWithComma(obj.IGSTRate)).Replace("[igst_amt]", Common.FormatAmountWithComma(obj.IGSTAmount))));
                            }
                            lines = sbap.ToString();
                        }
                        template = template.Replace("[tr_lines]", lines);

                        // Both path formats take CompanyId then DealerId as arguments. The reuse
                        // branch and the email attachment use the same arguments, so all three
                        // resolve to the same dealer folder.
                        string savepath = string.Format(Common.TractorTransferInvoiceSavePath, req.CompanyId, req.DealerId);
                        string getpath = string.Format(Common.TractorTransferInvoiceGetPath, req.CompanyId, req.DealerId);
                        // The tick count makes each regenerated PDF for the same invoice get a
                        // distinct name. This overwrites any pdf_name the service returned, so the
                        // caller sees the new name.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.AlphaNumericOnly(res.STDealerName), Common.AlphaNumericOnly(res.InvoiceNo), DateTime.Now.Ticks.ToString());
                        // An empty result means the HTML-to-PDF conversion or save did not produce
                        // a file.
                        pdfserverpath = FileUploadHelper.SaveHTMLtoPDF(template, savepath, pdf_name, getpath);
                        if (!string.IsNullOrEmpty(pdfserverpath))
                        {
                            // flag is reused for the update result. When the update fails,
                            // pdfserverpath keeps the URL and msg is also set, so the caller
                            // receives both a URL and an error.
                            flag = _SalesService.UpdateStockTransferInvoicePDF(req, pdf_name);
                            if (flag <= 0)
                            {
                                msg = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (flag == 0)
                    {
                        // For flag 0 nothing is regenerated. The URL is the get path plus the name
                        // the service supplied, and if that name is empty the result is just the
                        // folder path.
                        pdfserverpath = string.Format(Common.TractorTransferInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (flag == -99)
                    {
                        msg = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (flag == -1)
                    {
                        msg = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (flag == -2)
                    {
                        msg = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer");
                    }
                    else if (flag == -3)
                    {
                        msg = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer Invoice");
                    }
                    else
                    {
                        msg = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    msg = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing template file or a null field, replaces msg
                // with a generic error. The exception is logged.
                msg = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSTIPDFUrl", ex);
            }
            return pdfserverpath;
        }

        [HttpPostAttribute]
        [ResponseType(typeof(Response))]
        [RouteAttribute("SendStockTransferInvoiceEmail")]
        public Response SendStockTransferInvoiceEmail(M_GetStockTransferInvoicePDF req)
        {
            // Text stays empty because this endpoint reports only a status in Type.
            Response res = new Response();
            res.Text = "";
            try
            {
                // This repeats GetSTIPDFUrl's input check so invalid input is reported without
                // building anything.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0 && req.InvoiceId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // The returned URL is ignored. Only msg, email and pdf_name decide what
                    // happens next.
                    GetSTIPDFUrl(req, ref msg, ref email, ref pdf_name);
                    // Sending needs all three: no message, a file name and an email. A failed PDF
                    // update sets msg, so no mail is sent even though a file exists.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        string subject = Common.TractorTransferInvoiceSubject;
                        string body = Common.TractorTransferInvoiceBody;
                        // The recipient list always holds exactly one address, the dealer email
                        // from the service.
                        ArrayList mail_to_list = new ArrayList();
                        string[] mailTo = null;
                        mail_to_list.Add(email);
                        mailTo = (string[])mail_to_list.ToArray(typeof(string));

                        // The attachment path is built from the save path, not the get path,
                        // because the file is read from disk. MapPath must run here on the request
                        // thread, before the worker thread starts.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(Common.TractorTransferInvoiceSavePath, req.CompanyId, req.DealerId) + pdf_name);
                        ArrayList attachments_list = new ArrayList();
                        string[] attach = null;
                        attachments_list.Add(pdf_name);
                        attach = (string[])attachments_list.ToArray(typeof(string));
                        // Mail goes out on a separate thread started here, so the success response
                        // returns before sending finishes. A failure inside SendHtmlMail does not
                        // change res.
                        System.Threading.Thread thread = new System.Threading.Thread(delegate ()
                        {
                            // The delegate uses mailTo, subject, body and attach, which are all
                            // set before the thread starts.
                            Common.SendHtmlMail(Common.EmailDisplayName, mailTo, null, subject, body, attach, 0);
                        });
                        thread.Start();

                        res.Type = Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        res.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // This branch is reached when msg is empty but the service gave no file
                        // name.
                        res.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Stock Transfer Invoice PDF not found");
                    }
                    else
                    {
                        // The only remaining case is that msg and pdf_name are present but the
                        // email is empty.
                        res.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    res.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                res.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendStockTransferInvoiceEmail", ex);
            }
            return res;
        }

        [HttpPostAttribute]
        [ResponseType(typeof(Response))]
        [RouteAttribute("GetReturnInvoicePDF")]
        public Response GetReturnInvoicePDF(M_GetSalesInvoicePDF req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                // Only four ids are checked here. Branch and transfer ids play no part in a return
                // invoice request.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // Unlike the email endpoint, the path returned here is what the caller
                    // receives in Text.
                    string path = GetReturnInvoicePDFUrl(req, ref msg, ref email, ref pdf_name);
                    // A non-empty path counts as success even if msg was also set.
                    if (!string.IsNullOrEmpty(path))
                    {
                        res.Type = Common.SuccessResponse;
                        res.Text = path;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        res.Type = msg;
                    }
                    else
                    {
                        // Neither a path nor a message came back, so a generic failure is
                        // reported.
                        res.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    res.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception during the call is logged and reported as a generic error in Type,
                // with Text left empty.
                res.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInvoicePDF", ex);
            }
            return res;
        }
    }
}
