/*
 * Renders sales documents as PDFs for the dealer API. GetDCPDFUrlFM fills an HTML delivery challan
 * template from the sales service's challan details and from per-row templates. It has
 * FileUploadHelper convert that HTML to a PDF, then records the file name through the service. It
 * reports problems through a ref msg string rather than throwing. SendDeliveryChallanEmailFM runs
 * it and mails the saved PDF, on a separate thread, to the address the service returned.
 * GetInvoicePDFFM wraps GetInvoicePDFUrlFM and returns its URL in Response.Text, with failures
 * coming back as strings in Response.Type.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Builds the delivery challan PDF and returns its relative URL, or an empty string when
        /// nothing was produced. Failures are reported through msg as a FailResponseFormat string.
        /// email and pdf_name are filled in by GetDeliveryChallanDetails. Any exception is
        /// logged and reported through msg as an error.
        /// </summary>
        private string GetDCPDFUrlFM(M_GetDeliveryChallanPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // Stays empty unless a PDF is rendered or the service reports a stored file, so
            // callers can treat an empty result as failure.
            string pdf_url = string.Empty;
            try
            {
                // Every id must be positive; otherwise nothing is fetched or rendered and msg gets
                // the InvalidInput failure.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallanId > 0)
                {
                    // Starts at -2, so if the service leaves it unchanged the chain below reports
                    // "Invalid Delivery Challan".
                    int response = -2;
                    // The service fills response, pdf_name and email by ref; the branches below
                    // read response to decide whether to render a new PDF, reuse a stored name or
                    // report a failure.
                    M_DeliveryChallan_Details details = _SalesService.GetDeliveryChallanDetails(req, ref response, ref pdf_name, ref email);
                    // A positive code with null details matches none of the branches from 0 down
                    // to -4, so it ends in "Some issue occured". For example, response 5 with null
                    // details gives that message.
                    if (response > 0 && details != null)
                    {
                        // The template is read from disk on every call, so edits to the HTML file
                        // take effect without a restart.
                        string file_text = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.DeliveryChallanHtmlPathFM));

                        string matStr = string.Empty;
                        string oeStr = string.Empty;
                        string logoName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        string dealerLogoSrc = string.Empty;
                        if (!string.IsNullOrEmpty(logoName))
                        {
                            // The template below uses this request's value, which stays empty
                            // when this dealer has no logo.
                            dealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + logoName;

                        }

                        // Load Configuration
                        ConfigurationLoader.LoadAppConfiguration();

                        // string.Replace swaps every occurrence, so a placeholder may appear
                        // several times in the template; one left out of the template is simply
                        // skipped.
                        file_text = file_text.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        file_text = file_text.Replace("[Dealerlogo]", dealerLogoSrc);
                        file_text = file_text.Replace("[brand_name]", AppConfiguration.CompanyName);

                        // Values from the details are HTML-encoded before insertion so that
                        // characters such as < or & in names and addresses render as text, not
                        // markup.
                        file_text = file_text.Replace("[dlr_name]", HttpUtility.HtmlEncode(details.DealerName));
                        file_text = file_text.Replace("[dlr_loc]", HttpUtility.HtmlEncode(details.DealerLocation));
                        // A null DealerGST is treated as an empty string.
                        file_text = file_text.Replace("[dlr_gst]", HttpUtility.HtmlEncode((details.DealerGST ?? string.Empty).ToUpper()));
                        file_text = file_text.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(details.DealerAddress));
                        file_text = file_text.Replace("[dlr_pin]", HttpUtility.HtmlEncode(details.DealerPincode));
                        file_text = file_text.Replace("[dlr_phno]", HttpUtility.HtmlEncode(details.DealerPhoneNo));

                        file_text = file_text.Replace("[dc_no]", HttpUtility.HtmlEncode(details.DeliveryNo));
                        file_text = file_text.Replace("[branch_loc]", HttpUtility.HtmlEncode(details.BranchLocation));

                        file_text = file_text.Replace("[cust_name]", HttpUtility.HtmlEncode(details.CustomerName));
                        file_text = file_text.Replace("[father_name]", HttpUtility.HtmlEncode(details.FatherName));
                        file_text = file_text.Replace("[cust_adrs]", HttpUtility.HtmlEncode(details.CustomerAddress));
                        file_text = file_text.Replace("[cust_adrs_2]", "");
                        file_text = file_text.Replace("[cust_village]", HttpUtility.HtmlEncode(details.CustomerVillage));
                        file_text = file_text.Replace("[dc_date]", HttpUtility.HtmlEncode(details.DeliveryDate));
                        file_text = file_text.Replace("[cust_phno]", HttpUtility.HtmlEncode(details.CustomerPhoneNo));
                        file_text = file_text.Replace("[mos]", HttpUtility.HtmlEncode(details.SaleMode));
                        // Both the Hypothecated To row and the Location row are added only when
                        // HypothecatedTo is not the empty string. The Location cell is left blank
                        // when Location is null or empty.
                        file_text = file_text.Replace("[hypo_to]", details.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:45%;font-weight: 600;\">Hypothecated To</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + HttpUtility.HtmlEncode(details.HypothecatedTo) + "</td></tr>");
                        file_text = file_text.Replace("[hypo_loc]", details.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:45%;font-weight: 600;\">Location</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + ((string.IsNullOrEmpty(details.Location))?"":HttpUtility.HtmlEncode(details.Location)) + "</td></tr>");

                        file_text = file_text.Replace("[date]", HttpUtility.HtmlEncode(details.Date));
                        file_text = file_text.Replace("[time]", HttpUtility.HtmlEncode(details.Time));
                        file_text = file_text.Replace("[user]", HttpUtility.HtmlEncode(details.CreatedBy));

                        // The text is encoded first and line breaks are converted afterwards, so
                        // the inserted <br /> tags survive. Each of "\r\n", "\r" and "\n" becomes
                        // a single <br />. A null TNC is treated as an empty string.
                        file_text = file_text.Replace("[tnc]", Regex.Replace(details.TNC == null ? string.Empty : HttpUtility.HtmlEncode(details.TNC), @"\r\n?|\n", "<br />"));

                        // Each material is rendered from its own copy of the row template, and the
                        // rows are concatenated in list order. A null or empty list leaves matStr
                        // empty, so [mtrls] is removed.
                        if (details.Materials != null && details.Materials.Any())
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            string temp = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.DeliveryChallanMaterialHtmlPath));
                            foreach (var item in details.Materials)
                            {
                                stringBuilder.Append(temp.Replace("[mtrl_code]", HttpUtility.HtmlEncode(item.Code))
                                    .Replace("[mtrl_name]", HttpUtility.HtmlEncode(item.Name))
                                    .Replace("[chasis_no]", HttpUtility.HtmlEncode(item.ChasisNo))
                                    .Replace("[eng_no]", HttpUtility.HtmlEncode(item.EngineNo))
                                    .Replace("[color]", HttpUtility.HtmlEncode(item.Color))
                                    .Replace("[qty]", item.Qty.ToString()));
                            }
                            matStr = stringBuilder.ToString();
                        }
                        file_text = file_text.Replace("[mtrls]", matStr);

                        // Works like the materials block, using the OE item row template. With no
                        // OE items, [oe_items] is replaced by an empty string.
                        if (details.OEItems != null && details.OEItems.Any())
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            string temp = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.DeliveryChallanOEItemHtmlPath));
                            foreach (var item in details.OEItems)
                            {
                                stringBuilder.Append(temp.Replace("[oe_item]", HttpUtility.HtmlEncode(item.Item))
                                    .Replace("[oe_make]", HttpUtility.HtmlEncode(item.Make))
                                    .Replace("[oe_tyre_type]", HttpUtility.HtmlEncode(item.TyreType))
                                    .Replace("[oe_size]", HttpUtility.HtmlEncode(item.Size))
                                    .Replace("[oe_srno]", HttpUtility.HtmlEncode(item.SerialNo)));
                            }
                            oeStr = stringBuilder.ToString();
                        }
                        file_text = file_text.Replace("[oe_items]", oeStr);

                        // abs_path is where the file is written and rel_path is the URL prefix
                        // returned to clients; both format CompanyId and DealerId into
                        // per-company, per-dealer folders.
                        string abs_path = string.Format(Common.Common.DeliveryChallanSavePath, req.CompanyId, req.DealerId);
                        string rel_path = string.Format(Common.Common.DeliveryChallanGetPath, req.CompanyId, req.DealerId);
                        // This overwrites the pdf_name the service returned, so
                        // SendDeliveryChallanEmailFM attaches the newly rendered file. The
                        // trailing DateTime.Now.Ticks makes each render's name distinct, giving a
                        // form like "<customer>_<dcno>_638400000000000000.pdf".
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(details.CustomerName), Common.Common.AlphaNumericOnly(details.DeliveryNo), DateTime.Now.Ticks.ToString());

                        // An empty return from SaveHTMLtoPDF is treated as a failed conversion.
                        pdf_url = FileUploadHelper.SaveHTMLtoPDF(file_text, abs_path, pdf_name, rel_path);
                        if (!string.IsNullOrEmpty(pdf_url))
                        {
                            // The name is recorded only after the PDF exists. If recording fails,
                            // msg is set but pdf_url is still returned, so a caller that checks
                            // msg first treats the call as failed.
                            response = _SalesService.UpdateDeliveryChallanPDF(req, pdf_name);
                            if (response <= 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (response == 0)
                    {
                        // For response 0 no HTML is rendered. The URL is the relative folder path
                        // plus the pdf_name the service filled in.
                        pdf_url = string.Format(Common.Common.DeliveryChallanGetPath, req.CompanyId, req.DealerId) + pdf_name;

                    }
                    else if (response == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (response == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (response == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                    }
                    else if (response == -3)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (response == -4)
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
                // msg is set before logging, so callers see a failure even if logging itself
                // throws.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetDCPDFUrlFM", ex);
            }
            // A non-empty URL can come back together with a non-empty msg when the PDF was saved
            // but the update call failed.
            return pdf_url;
        }

        [HttpPost]
        [Route("SendDeliveryChallanEmailFM")]
        [ResponseType(typeof(Response))]
        public Response SendDeliveryChallanEmailFM(M_GetDeliveryChallanPDF req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                // Same check as in GetDCPDFUrlFM, so invalid input is answered here without
                // calling it.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallanId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // The returned URL is not used; only msg, email and pdf_name decide whether a
                    // mail goes out.
                    GetDCPDFUrlFM(req, ref msg, ref email, ref pdf_name);
                    // If GetDCPDFUrlFM hits an exception, it sets msg, so no mail is sent.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        string subject = Common.Common.DeliveryChallanSubject;
                        string body = Common.Common.DeliveryChallanBody;

                        // sending email
                        ArrayList sendTo = new ArrayList();
                        string[] mailTo = null;
                        sendTo.Add(email);

                        // The mail helper takes string arrays, so the single address is converted
                        // from the ArrayList.
                        mailTo = (string[])sendTo.ToArray(typeof(string));

                        // pdf_name is turned into a physical path under the save folder, not the
                        // relative URL folder, because the attachment must be read from disk.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(Common.Common.DeliveryChallanSavePath, req.CompanyId, req.DealerId) + pdf_name);

                        ArrayList path_attach = new ArrayList();
                        string[] attach = null;
                        path_attach.Add(pdf_name);
                        attach = (string[])path_attach.ToArray(typeof(string));

                        // HttpContext.Current is tied to the request thread, so the attachment
                        // path is resolved above and the thread only captures finished values.
                        Thread newThr = new Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach, 0);
                        });
                        newThr.Start();

                        // Success is reported as soon as the thread starts, so a mail that later
                        // fails to send is not reflected in this response.
                        res.Type = Common.Common.SuccessResponse;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(msg))
                        {
                            res.Type = msg;
                        }
                        else
                        {
                            // With no message set, an empty pdf_name is reported before the email,
                            // so a call missing both says the PDF was not found.
                            if (string.IsNullOrEmpty(pdf_name))
                            {
                                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan PDF not found");
                            }
                            else
                            {
                                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                            }
                        }
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendDeliveryChallanEmail", ex);
            }
            return res;
        }

        [HttpPost]
        [Route("GetInvoicePDFFM")]
        [ResponseType(typeof(Response))]
        public Response GetInvoicePDFFM(M_GetSalesInvoicePDF req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                // SaleInvoiceId takes the place of the challan id in the same positive-id check.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // email and pdf_name are filled by ref but not read afterwards; only the URL
                    // and msg shape the response.
                    string url = GetInvoicePDFUrlFM(req, ref msg, ref email, ref pdf_name);

                    // A non-empty URL counts as success even if msg was also set, and the URL goes
                    // in Text while Type carries SuccessResponse.
                    if (!string.IsNullOrEmpty(url))
                    {
                        res.Type = Common.Common.SuccessResponse;
                        res.Text = url;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(msg))
                        {
                            res.Type = msg;
                        }
                        else
                        {
                            // Covers an empty URL with no message, so the client always gets a
                            // failure string in Type.
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInvoicePDF", ex);
            }
            return res;
        }

    }
}
