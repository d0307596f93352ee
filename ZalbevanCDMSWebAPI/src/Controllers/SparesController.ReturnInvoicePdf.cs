/*
 * Turns a spare return into an HTML invoice, renders it to PDF and reports the PDF's URL, and also
 * serves two read-only searches for back orders and machinery job cards.
 * GetSpareReturnInvoicePDFUrl asks _SparesService for the invoice details, fills tokens in an HTML
 * template, saves the PDF through FileUploadHelper and records the file name back through the
 * service. When the service reports that a PDF is already saved, it only rebuilds the URL.
 * SendSpareReturnInvoiceEmail calls it, maps the saved file to a disk path and mails it from a
 * background thread. Each endpoint returns a Response whose Type holds the success or failure
 * string and whose Text holds any JSON payload, and each turns an exception into a logged
 * ErrorOccured reply.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Spares;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
namespace Zalbevan.CDMS.WebAPI.Controllers
{
    using Common = Zalbevan.CDMS.Common.Common;

    public partial class SparesController : ApiController
    {
        #region "Private Method"
        /// <summary>
        /// Builds the return-invoice PDF, or finds the one already saved, and returns its view URL.
        /// It returns an empty string on any failure, and the failure text goes into msg.
        /// </summary>
        private string GetSpareReturnInvoicePDFUrl(M_SpareReturnInvoicePDF_Request req, ref string msg, ref string email, ref string pdf_name, ref string inv_ctg)
        {
            // Stays empty unless a PDF is generated or an existing one is found, so callers can
            // test it with string.IsNullOrEmpty.
            string url = string.Empty;
            try
            {
                // Every id must be positive. A null req or any zero or negative id skips the
                // service and sets an InvalidInput message.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReturnId > 0 && req.ReturnTypeId > 0)
                {
                    // Seeded with InvalidOutput and passed to the service, whose value then picks
                    // the branch below: positive with a result builds a new PDF, 0 rebuilds the
                    // URL of a saved one, and the known negative codes map to messages.
                    int ret_out = (int)ResponseCode.InvalidOutput;
                    // pdf_name, email and inv_ctg are passed by ref so the service can fill them.
                    // The ret_out == 0 branch builds its URL from whatever pdf_name holds after
                    // this call.
                    var result = _SparesService.GetSpareReturnInvoiceDetails(req, ref ret_out, ref pdf_name, ref email, ref inv_ctg);
                    if (ret_out > 0 && result != null)
                    {
                        // The category from the detail record replaces whatever inv_ctg held, and
                        // it also reaches the caller through the ref parameter.
                        inv_ctg = result.InvoiceCategory;
                        string htmlContent = string.Empty;

                        // SD, STB, STD and every other category all read the same
                        // SpareReturnInvoiceHtmlPath template, so the page layout does not depend
                        // on the category.
                        if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                        {
                            htmlContent = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.SpareReturnInvoiceHtmlPath));
                        }
                        else if (inv_ctg == "SD")
                        {
                            htmlContent = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.SpareReturnInvoiceHtmlPath));
                        }
                        else
                        {
                            htmlContent = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.SpareReturnInvoiceHtmlPath));
                        }

                        string lineItems = string.Empty;
                        string taxesJSON = string.Empty;
                        string view_URL = string.Empty;
                        string path = string.Empty;

                        // Each token includes its brackets, so a short token such as [date] cannot
                        // match inside [inv_date] or [return_inv_date]. A null field value passed
                        // to string.Replace removes its token.
                        htmlContent = htmlContent.Replace("[logo]", Common.LogoPath);
                        htmlContent = htmlContent.Replace("[dlr_name]", result.DealerName);
                        htmlContent = htmlContent.Replace("[dlr_loc]", result.DealerLocation);
                        htmlContent = htmlContent.Replace("[branch_loc]", result.BranchLocation);
                        htmlContent = htmlContent.Replace("[dlr_desc]", result.DealerDescription);
                        // ToUpper is called on DealerGST directly, so a null GST number throws and
                        // ends in the catch with the ErrorOccured message.
                        htmlContent = htmlContent.Replace("[dlr_gst]", result.DealerGST.ToUpper());
                        htmlContent = htmlContent.Replace("[dlr_adrs]", result.DealerAddress);
                        htmlContent = htmlContent.Replace("[dlr_pin]", result.DealerPincode);
                        htmlContent = htmlContent.Replace("[dlr_phno]", result.DealerPhoneNo);
                        htmlContent = htmlContent.Replace("[inv_type]", result.InvoiceType);
                        htmlContent = htmlContent.Replace("[cust_name]", result.CustomerName);
                        htmlContent = htmlContent.Replace("[father_name]", result.FatherName);
                        htmlContent = htmlContent.Replace("[cust_phno]", result.CustomerPhone);
                        htmlContent = htmlContent.Replace("[cust_adrs]", result.CustomerAddress1);
                        htmlContent = htmlContent.Replace("[cust_adrs_2]", result.CustomerAddress2);
                        htmlContent = htmlContent.Replace("[cust_village]", result.CustomerVillage);
                        htmlContent = htmlContent.Replace("[cust_tehsil]", result.CustomerTehsil);
                        htmlContent = htmlContent.Replace("[cust_district]", result.CustomerDistrict);
                        #region "Customer"
                        // Only the STD category prints "Dealership"; SD, STB and every other
                        // category print "Branch".
                        htmlContent = htmlContent.Replace("[st_ctg]", inv_ctg == "STD" ? "Dealership" : "Branch");
                        htmlContent = htmlContent.Replace("[return_inv_no]", result.ReturnInvoiceNo);
                        htmlContent = htmlContent.Replace("[return_inv_date]", result.ReturnInvoiceDate);
                        htmlContent = htmlContent.Replace("[city_name]", result.CustomerCity);
                        // Stamped with the server's current local date in dd/MM/yyyy, not with a
                        // value from the invoice record.
                        htmlContent = htmlContent.Replace("[chk_date]", System.DateTime.Now.ToString("dd/MM/yyyy"));
                        #endregion
                        #region "Invoice"
                        htmlContent = htmlContent.Replace("[inv_no]", result.InvoiceNo);
                        htmlContent = htmlContent.Replace("[inv_date]", result.InvoiceDate);

                        htmlContent = htmlContent.Replace("[chasis_no]", result.ChasisNo);
                        htmlContent = htmlContent.Replace("[regn_no]", result.RegNo);

                        htmlContent = htmlContent.Replace("[remarks]", result.Remarks);
                        htmlContent = htmlContent.Replace("[date]", result.Date);
                        htmlContent = htmlContent.Replace("[time]", result.Time);
                        htmlContent = htmlContent.Replace("[user]", result.CreatedBy);
                        // Turns every line break in the terms text, whether \r\n, a lone \r or a
                        // lone \n, into an HTML break, so "A\r\nB\nC" becomes "A<br />B<br />C". A
                        // null TNC makes Regex.Replace throw, which lands in the catch.
                        htmlContent = htmlContent.Replace("[tnc]", Regex.Replace(result.TNC, @"\r\n?|\n", "<br />"));
                        #endregion

                        #region "Total"
                        htmlContent = htmlContent.Replace("[tot_part_qty]", result.Tot_Part_Qty.ToString());
                        // The grand total uses the no-comma format while the other totals use the
                        // comma format. The same unformatted GrandTotal also feeds the amount in
                        // words below.
                        htmlContent = htmlContent.Replace("[grand_total]", Common.FormatAmountWithoutComma(result.GrandTotal));
                        htmlContent = htmlContent.Replace("[misc_chg]", Common.FormatAmountWithComma(result.Misc_Charge));
                        htmlContent = htmlContent.Replace("[round_off]", Common.FormatAmountWithComma(result.RoundOff));
                        htmlContent = htmlContent.Replace("[parts_total]", Common.FormatAmountWithComma(result.Tot_Part_Total));
                        htmlContent = htmlContent.Replace("[taxable_total]", Common.FormatAmountWithComma(result.Tot_Part_Taxable));
                        htmlContent = htmlContent.Replace("[amt_in_words]", NumberToWord.ConvertNumberToWord(result.GrandTotal));
                        htmlContent = htmlContent.Replace("[CustomerGstIn]", result.CustomerGstIn);
                        #endregion                       
                        #region "Parts"
                        // With a null or empty part list, lineItems stays empty and the [lines]
                        // token is simply removed from the page.
                        if (result.Parts != null && result.Parts.Any())
                        {
                            StringBuilder str = new StringBuilder();
                            string lineItem = string.Empty; 
                            
                            if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                            {
                                // The row template is read once and reused. string.Replace returns
                                // a new string, so lineItem keeps its tokens for the next part.
                                lineItem = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.SpareReturnInvoiceLineHtmlPath));
                            }
                            else if (inv_ctg == "SD")
                            {
                                lineItem = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.SpareReturnInvoiceLineHtmlPath));
                            }
                            else
                            {
                                lineItem = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.SpareReturnInvoiceLineHtmlPath));
                            }

                            // Rows are appended in the order the service returned the parts. SrNo
                            // is printed as given, not counted here.
                            foreach (var parts in result.Parts)
                            {
                                str.Append(lineItem
                                    .Replace("[srl_no]", parts.SrNo.ToString())
                                    .Replace("[part_no]", parts.PartNo)
                                    .Replace("[part_desc]", parts.PartDesc)
                                    .Replace("[hsn_code]", parts.HSNCode)
                                    .Replace("[qty]", parts.Qty.ToString())
                                    .Replace("[rate]", Common.FormatAmountWithoutComma(parts.SellPrice))
                                    .Replace("[discount]", Common.FormatAmountWithoutComma(parts.Discount))
                                    .Replace("[taxable]", Common.FormatAmountWithoutComma(parts.Taxable))
                                    .Replace("[cgst_rate]", Common.FormatAmountWithoutComma(parts.CGSTRate))
                                    .Replace("[cgst_amt]", Common.FormatAmountWithoutComma(parts.CGSTAmount))
                                    .Replace("[sgst_rate]", Common.FormatAmountWithoutComma(parts.SGSTRate))
                                    .Replace("[sgst_amt]", Common.FormatAmountWithoutComma(parts.SGSTAmount))
                                    .Replace("[total]", Common.FormatAmountWithoutComma(parts.Total))
                                    );
                            }
                            lineItems = str.ToString();
                        }
                        htmlContent = htmlContent.Replace("[lines]", lineItems);
                        htmlContent = htmlContent.Replace("[taxes]", taxesJSON);
                        #endregion
                        #region "For PDF"
                        // The save folder and view URL are format strings filled with CompanyId
                        // and DealerId as arguments 0 and 1, and every category uses the same
                        // pair.
                        path = string.Empty;
                        view_URL = string.Empty;
                        if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                        {
                            path = string.Format(Common.SpareReturnInvoiceSavePath, req.CompanyId, req.DealerId);
                            view_URL = string.Format(Common.SpareReturnInvoiceGetPath, req.CompanyId, req.DealerId);
                        }
                        else if (inv_ctg == "SD")
                        {
                            path = string.Format(Common.SpareReturnInvoiceSavePath, req.CompanyId, req.DealerId);
                            view_URL = string.Format(Common.SpareReturnInvoiceGetPath, req.CompanyId, req.DealerId);                            
                        }
                        else
                        {
                            path = string.Format(Common.SpareReturnInvoiceSavePath, req.CompanyId, req.DealerId);
                            view_URL = string.Format(Common.SpareReturnInvoiceGetPath, req.CompanyId, req.DealerId);                          
                        }
                        // The name is customer_invoice_ticks.pdf, with the customer name and
                        // invoice number passed through Common.AlphaNumericOnly. For SD, STD and
                        // STB the customer part is empty, giving _invoice_ticks.pdf. The current
                        // tick count gives each generation a new file name.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf",
                                     Common.AlphaNumericOnly(inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB" ? result.CustomerName : string.Empty),
                                     Common.AlphaNumericOnly(result.InvoiceNo),
                                     DateTime.Now.Ticks.ToString());
                        // An empty return is treated as a failed render. A non-empty one is the
                        // URL handed back to the caller.
                        url = FileUploadHelper.SaveHTMLtoPDF(htmlContent, path, pdf_name, view_URL);

                        if (!string.IsNullOrEmpty(url))
                        {
                            // Records the new file name through the service. If that fails, msg is
                            // set but url is still returned, so a caller can receive both a URL
                            // and an error message.
                            ret_out = _SparesService.UpdateReturnInvoicePDF(req, pdf_name);
                            if (ret_out < 0)
                            {
                                msg = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }

                        #endregion
                    }
                    else if (ret_out == 0)
                    {
                        #region "PDF Url if already saved"
                        // Rebuilds the view URL from the stored file name. Every category uses
                        // SpareReturnInvoiceGetPath, and nothing is rendered or written.
                        if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                        {
                            url = string.Format(Common.SpareReturnInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                        }
                        else if (inv_ctg == "SD")
                        {
                            url = string.Format(Common.SpareReturnInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                        }
                        else
                        {
                            url = string.Format(Common.SpareReturnInvoiceGetPath, req.CompanyId, req.DealerId) + pdf_name;
                        }
                        #endregion
                    }
                    else if (ret_out == (int)ResponseCode.ErrorOccured)
                    {
                        // ErrorOccured is reported with ResponseCode.Error, while the user,
                        // invoice and fallback cases below use ResponseCode.Fail.
                        msg = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (ret_out == (int)ResponseCode.InvalidUser)
                    {
                        msg = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (ret_out == (int)ResponseCode.InvalidOutput)
                    {
                        msg = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Invoice");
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
            catch (Exception err)
            {
                // url keeps any value assigned before the exception, so a throw after
                // SaveHTMLtoPDF returns both a URL and this error message.
                msg = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSpareReturnInvoicePDFUrl", err);
            }
            return url;
        }
        #endregion

        #region "Public Methods"    
        [HttpPost]
        [Route("SendSpareReturnInvoiceEmail")]
        [ResponseType(typeof(Response))]
        public Response SendSpareReturnInvoiceEmail(M_SpareReturnInvoicePDF_Request req)
        {
            // Text stays empty because this endpoint returns no payload, and only Type carries the
            // outcome.
            Response response = new Response();
            response.Text = "";
            try
            {
                // These are the same id checks the generator makes, repeated here so invalid input
                // is answered before any service call.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ReturnId > 0 && req.ReturnTypeId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    string inv_ctg = string.Empty;

                    // The URL result is ignored. Success is judged only by an empty msg together
                    // with a non-empty pdf_name, email and inv_ctg.
                    GetSpareReturnInvoicePDFUrl(req, ref msg, ref email, ref pdf_name, ref inv_ctg);
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(inv_ctg))
                    {
                        string emailSubject = string.Empty;
                        string emailBody = string.Empty;
                        string path = string.Empty;

                        // The category picks the subject and body: SD uses the dealer texts, STD
                        // and STB use the dealer-transfer texts, and all other categories use the
                        // plain SpareReturnInvoice texts.
                        if (inv_ctg != "SD" && inv_ctg != "STD" && inv_ctg != "STB")
                        {
                            emailSubject = Common.SpareReturnInvoiceSubject;
                            emailBody = Common.SpareReturnInvoiceBody;
                            path = Common.SpareReturnInvoiceSavePath;
                        }
                        else if (inv_ctg == "SD")
                        {
                            emailSubject = Common.SpareReturnInvoiceDealerSubject;
                            emailBody = Common.SpareReturnInvoiceDealerBody;
                            path = Common.SpareReturnInvoiceSavePath;
                        }
                        else
                        {
                            emailSubject = Common.SpareDealerTransferInvoiceSubject;
                            emailBody = Common.SpareDealerTransferInvoiceBody;
                            // The generator saves every return invoice under SpareReturnInvoiceSavePath.
                            path = Common.SpareReturnInvoiceSavePath;
                        }

                        // Wraps the single address in a one-element string array, the form
                        // SendHtmlMail takes for recipients.
                        System.Collections.ArrayList arr1 = new System.Collections.ArrayList();
                        string[] mailTo = null;
                        arr1.Add(email);
                        mailTo = (string[])arr1.ToArray(typeof(string));                     
                        // This has to run here on the request thread, because HttpContext.Current
                        // is not set on the thread started below. From this point pdf_name holds a
                        // full disk path made from the formatted save folder plus the file name,
                        // not a bare name.
                        pdf_name = System.Web.HttpContext.Current.Server.MapPath(string.Format(path, req.CompanyId, req.DealerId) + pdf_name);

                        System.Collections.ArrayList arr = new System.Collections.ArrayList();
                        string[] attach = null;
                        arr.Add(pdf_name);
                        attach = (string[])arr.ToArray(typeof(string));

                        // The mail is sent on a separate thread without waiting, so Success means
                        // the send was started, not delivered. Exceptions inside the thread do not
                        // reach this method's catch.
                        Thread thread = new Thread(delegate ()
                        {
                            Common.SendHtmlMail(Common.EmailDisplayName, mailTo, null, emailSubject, emailBody, attach, (int)Common.EmailPriority.High);
                        });
                        thread.Start();

                        response.Type = Common.SuccessResponse;
                    }
                    else
                    if (!string.IsNullOrEmpty(msg))
                    {
                        // The generator's failure text is passed through unchanged.
                        response.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Spare Return Invoice PDF not found");
                    }
                    else
                    {
                        // Reached when email or inv_ctg is empty, so an empty category is also
                        // reported as an invalid dealer email.
                        response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception err)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendSpareReturnInvoiceEmail", err);
            }
            return response;
        }

        [HttpPost]
        [Route("GetBackOrders")]
        [ResponseType(typeof(Response))]
        public Response GetBackOrders(M_Get_BackOrder req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // OrderDate is optional. When given, it must parse as DD_MM_YYYY, or the whole
                // request is InvalidInput.
                if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.UserId > 0 && req.BranchId > 0 && (string.IsNullOrEmpty(req.OrderDate) || Common.IsValidDate(req.OrderDate, Common.DD_MM_YYYY)))
                {
                    // The request is changed in place: a given date is rewritten to the FullDateDB
                    // format, and an empty string becomes null so the service receives no date
                    // rather than "".
                    if (!string.IsNullOrEmpty(req.OrderDate))
                    {
                        req.OrderDate = Common.FormatDate(req.OrderDate, Common.DD_MM_YYYY, Common.FullDateDB);
                    }
                    else
                    {
                        req.OrderDate = null;
                    }
                    var result = _SparesService.GetBackOrders(req);
                    if (result != null && result.Any())
                    {
                        response.Type = Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer s = new System.Web.Script.Serialization.JavaScriptSerializer();
                        // Lifts the serializer's default length limit so that a large order list
                        // serializes instead of throwing.
                        s.MaxJsonLength = int.MaxValue;
                        response.Text = s.Serialize(result);
                    }
                    else
                    {
                        // A null list and an empty list give the same "No Orders Found." failure.
                        response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "No Orders Found.");
                    }
                }
                else
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception err)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetBackOrders", err);
            }
            return response;
        }

        [HttpPost]
        [Route("SearchJobcardMachinery")]
        [ResponseType(typeof(Response))]
        public Response SearchJobcardMachinery(M_Search_Jobcard_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // SearchBy may be empty, or any value other than "jd" (compared
                // case-insensitively) with Search unchecked. Only "jd" requires Search to be a
                // valid DD_MM_YYYY date, so SearchBy "JD" with Search "abc" is InvalidInput, while
                // SearchBy "x" with an empty Search passes here.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 &&
                    (string.IsNullOrEmpty(req.SearchBy) || (!string.IsNullOrEmpty(req.SearchBy) && (req.SearchBy.ToLower() != "jd" || (req.SearchBy.ToLower() == "jd" && !string.IsNullOrEmpty(req.Search) && Common.IsValidDate(req.Search, Common.DD_MM_YYYY))))))
                {
                    if (!string.IsNullOrEmpty(req.SearchBy) && req.SearchBy.ToLower() == "jd")
                    {
                        // For "jd", the search text is rewritten to FullDateDB before the service
                        // sees it.
                        req.Search = Common.FormatDate(req.Search, Common.DD_MM_YYYY, Common.FullDateDB);
                    }
                    // Starts at 0 and is read only when no rows come back, when the service's code
                    // picks the message.
                    int ret_out = 0;
                    var result = _SparesService.SearchJobcardMachinery(req, ref ret_out);
                    if (result != null && result.Any())
                    {
                        response.Type = Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer s = new System.Web.Script.Serialization.JavaScriptSerializer();
                        s.MaxJsonLength = int.MaxValue;
                        response.Text = s.Serialize(result);
                    }
                    else
                    {
                        // ErrorOccured is reported here with ResponseCode.Fail, not Error. A code
                        // of 0, or any code not listed, falls through to "No Jobcard Found".
                        if (ret_out == (int)ResponseCode.ErrorOccured)
                        {
                            response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (ret_out == (int)ResponseCode.InvalidUser)
                        {
                            response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (ret_out == (int)ResponseCode.SearchRequired)
                        {
                            response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Please Enter Search Text");
                        }
                        else if (ret_out == (int)ResponseCode.InvalidCriteria)
                        {
                            response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Search Criteria");
                        }
                        else
                        {
                            response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "No Jobcard Found");
                        }
                    }
                }
                else
                {
                    response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception err)
            {
                response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SearchJobcardMachinery", err);
            }
            return response;
        }
        #endregion
    }
}
