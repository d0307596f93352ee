/*
 * Serves delivery challan PDFs and emails for the sales API, and exposes an invoice PDF endpoint
 * in the same shape. GetDCPDFUrl does the shared work: it asks the sales service for the challan,
 * fills HTML templates from disk and renders them to a PDF through FileUploadHelper. It then
 * stores the new file name and removes the previous file. It reports through its return value and
 * the ref parameters msg, email and pdf_name. GetDeliveryChallanPDF turns that result into a
 * Response, and SendDeliveryChallanEmail uses pdf_name and email to mail the file on a separate
 * thread.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class SalesController : ApiController
    {
        /// <summary>
        /// Returns the challan PDF's relative url in Response.Text on success; on any failure Text
        /// stays empty and Type carries a formatted fail or error message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetDeliveryChallanPDF")]
        public Response GetDeliveryChallanPDF(M_GetDeliveryChallanPDF req)
        {
            // Text starts as an empty string, so callers never see null when the request fails.
            Response response = new Response();
            response.Text = "";

            try
            {
                // Rejects a missing request or any id that is zero or negative before any service
                // or file work is done.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallanId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;

                    // Any exception inside GetDCPDFUrl is logged there and comes back as an empty
                    // url with msg set to an error. If msg is empty, the caller falls through to
                    // the generic "Some issue occured" reply.
                    string url = GetDCPDFUrl(req, ref msg, ref email, ref pdf_name);

                    // A non-empty url wins even if msg was also set, so the success branch is
                    // checked first.
                    if (!string.IsNullOrEmpty(url))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // msg is already a fully formatted response string, so it is passed
                        // through as Type without further formatting.
                        response.Type = msg;
                    }
                    else
                    {
                        // Reached when GetDCPDFUrl returned neither a url nor a message.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Same input rule as GetDCPDFUrl, checked here as well so invalid requests
                    // fail without entering the helper.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Errors here use ResponseCode.Error, while validation problems use
                // ResponseCode.Fail, so clients can tell the two apart.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetDeliveryChallanPDF", ex);
            }

            return response;
        }      

        /// <summary>
        /// Returns the relative url of the challan PDF, or an empty string. Callers must read msg
        /// for the reason when nothing comes back. pdf_name and email come from the sales service
        /// and are overwritten when a new PDF is rendered. Any exception is logged and turned into
        /// an error msg, so callers never see one.
        /// </summary>
        private string GetDCPDFUrl(M_GetDeliveryChallanPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string pdf_url = string.Empty;

            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallanId > 0)
                {
                    // Starts at -2, so a service call that leaves the code unchanged ends in the
                    // "Invalid Delivery Challan" branch.
                    int status_code = -2;
                    M_DeliveryChallan_Details dc = _SalesService.GetDeliveryChallanDetails(req, ref status_code, ref pdf_name, ref email);

                    // A positive status with details means a fresh PDF must be rendered. Status 0
                    // reuses the stored name instead, and negative codes map to the messages
                    // further down.
                    if (status_code > 0 && dc != null)
                    {
                        // The template is read from disk on every call, so edits to the file take
                        // effect without a restart.
                        string html_body = File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.DeliveryChallanHtmlPath));
                        string html_mtrl_rows = string.Empty;
                        string html_oe_rows = string.Empty;
                        // Looked up per dealer. The logo url is built from the BaseUrl app setting
                        // plus the content folder, so it is an absolute url for the PDF renderer.
                        string logo_fileName = _configurationService.GetDealerLogoFileNameById(req.DealerId);
                        string dealer_logo_src = string.Empty;

                        if (!string.IsNullOrEmpty(logo_fileName))
                        {
                            // The template below uses this request's value, which stays empty
                            // when this dealer has no logo file name.
                            dealer_logo_src = System.Configuration.ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + logo_fileName;
                        }

                        // Must run before the AppConfiguration values used in the next lines are
                        // read.
                        ConfigurationLoader.LoadAppConfiguration();

                        html_body = html_body.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        html_body = html_body.Replace("[Dealerlogo]", dealer_logo_src);
                        html_body = html_body.Replace("[brand_name]", AppConfiguration.CompanyName);
                        // Data fields are HTML-encoded before insertion so their text cannot break
                        // the template markup. The logo and brand values above are inserted as
                        // they are.
                        html_body = html_body.Replace("[dlr_name]", HttpUtility.HtmlEncode(dc.DealerName));
                        html_body = html_body.Replace("[dlr_loc]", HttpUtility.HtmlEncode(dc.DealerLocation));
                        html_body = html_body.Replace("[dlr_gst]", HttpUtility.HtmlEncode(dc.DealerGST.ToUpper()));
                        html_body = html_body.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(dc.DealerAddress));                        
                        html_body = html_body.Replace("[dlr_pin]", HttpUtility.HtmlEncode(dc.DealerPincode));
                        html_body = html_body.Replace("[dlr_phno]", HttpUtility.HtmlEncode(dc.DealerPhoneNo));
                        html_body = html_body.Replace("[dc_no]", HttpUtility.HtmlEncode(dc.DeliveryNo));
                        html_body = html_body.Replace("[branch_loc]", HttpUtility.HtmlEncode(dc.BranchLocation));
                        html_body = html_body.Replace("[cust_name]", HttpUtility.HtmlEncode(dc.CustomerName));
                        html_body = html_body.Replace("[father_name]", HttpUtility.HtmlEncode(dc.FatherName));                        
                        html_body = html_body.Replace("[cust_adrs]", HttpUtility.HtmlEncode(dc.CustomerAddress));
                        // The second address line is always blanked. The "[cust_adrs]" replacement
                        // above does not touch it, because that token ends in "]" and this one
                        // continues with "_2".
                        html_body = html_body.Replace("[cust_adrs_2]", "");
                        html_body = html_body.Replace("[cust_village]", HttpUtility.HtmlEncode(dc.CustomerVillage));
                        html_body = html_body.Replace("[dc_date]", HttpUtility.HtmlEncode(dc.DeliveryDate));
                        html_body = html_body.Replace("[cust_phno]", HttpUtility.HtmlEncode(dc.CustomerPhoneNo));
                        html_body = html_body.Replace("[mos]", HttpUtility.HtmlEncode(dc.SaleMode));
                        // When HypothecatedTo is exactly empty the whole table row is dropped.
                        // Otherwise a full row is injected with only the value encoded.
                        html_body = html_body.Replace("[hypo_to]", dc.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:45%;font-weight: 600;\">Hypothecated To</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + HttpUtility.HtmlEncode(dc.HypothecatedTo) + "</td></tr>");
                        // Also keyed on HypothecatedTo, not Location. When there is a
                        // hypothecation but no location, the row still appears with an empty
                        // value.
                        html_body = html_body.Replace("[hypo_loc]", dc.HypothecatedTo == string.Empty ? "" : "<tr><td style=\"width:45%;font-weight: 600;\">Location</td><td style=\"width:2%;\">:</td><td style=\"width:50%;\">" + (string.IsNullOrEmpty(dc.Location) ? "" : HttpUtility.HtmlEncode(dc.Location)) + "</td></tr>");
                        html_body = html_body.Replace("[date]", HttpUtility.HtmlEncode(dc.Date));
                        html_body = html_body.Replace("[time]", HttpUtility.HtmlEncode(dc.Time));
                        html_body = html_body.Replace("[user]", HttpUtility.HtmlEncode(dc.CreatedBy));

                        // With no materials, html_mtrl_rows stays empty, so the "[mtrls]"
                        // placeholder is still replaced and disappears from the output.
                        if (dc.Materials != null && dc.Materials.Any())
                        {
                            StringBuilder sb_rows = new StringBuilder();
                            // The row template is read once and then copied per material. Replace
                            // returns a new string, so each iteration starts from the untouched
                            // template.
                            string html_row = File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.DeliveryChallanMaterialHtmlPath));

                            foreach (M_DeliveryChallan_Material res in dc.Materials)
                            {
                                // Qty is written with ToString and not encoded. Every other field
                                // goes through HtmlEncode.
                                sb_rows.Append(html_row.Replace("[mtrl_code]", HttpUtility.HtmlEncode(res.Code)).
                                    Replace("[mtrl_name]", HttpUtility.HtmlEncode(res.Name)).
                                    Replace("[chasis_no]", HttpUtility.HtmlEncode(res.ChasisNo)).
                                    Replace("[eng_no]", HttpUtility.HtmlEncode(res.EngineNo)).
                                    Replace("[color]", HttpUtility.HtmlEncode(res.Color)).
                                    Replace("[qty]", res.Qty.ToString()));
                            }

                            html_mtrl_rows = sb_rows.ToString();
                        }

                        // Material rows go in only after the header fields, so any bracket tokens
                        // inside the row text are not processed by the earlier replacements.
                        html_body = html_body.Replace("[mtrls]", html_mtrl_rows);

                        if (dc.OEItems != null && dc.OEItems.Any())
                        {
                            StringBuilder sb_rows = new StringBuilder();
                            string html_row = File.ReadAllText(HttpContext.Current.Server.MapPath(Zalbevan.CDMS.Common.Common.DeliveryChallanOEItemHtmlPath));

                            foreach (M_DeliveryChallan_OE res in dc.OEItems)
                            {
                                sb_rows.Append(html_row.Replace("[oe_item]", HttpUtility.HtmlEncode(res.Item)).
                                    Replace("[oe_make]", HttpUtility.HtmlEncode(res.Make)).
                                    Replace("[oe_tyre_type]", HttpUtility.HtmlEncode(res.TyreType)).
                                    Replace("[oe_size]", HttpUtility.HtmlEncode(res.Size)).
                                    Replace("[oe_srno]", HttpUtility.HtmlEncode(res.SerialNo)));
                            }

                            html_oe_rows = sb_rows.ToString();
                        }

                        html_body = html_body.Replace("[oe_items]", html_oe_rows);

                        // Unlike the material and OE sections, "[insurance_table]" is replaced
                        // only when the list has entries.
                        if (dc.InsuranceList != null && dc.InsuranceList.Any())
                        {
                            string html_table = BuildDeliveryChallanInsuranceHtmlTable(dc.InsuranceList);
                            html_body = html_body.Replace("[insurance_table]", html_table);
                        }

                        // Both paths are format strings with the company id and dealer id as
                        // arguments. save_path is where the file is written, and get_path is the
                        // url prefix returned to clients.
                        string save_path = string.Format(Zalbevan.CDMS.Common.Common.DeliveryChallanSavePath, req.CompanyId, req.DealerId);
                        string get_path = string.Format(Zalbevan.CDMS.Common.Common.DeliveryChallanGetPath, req.CompanyId, req.DealerId);
                        // The ticks suffix makes a new name on each render, e.g.
                        // <customer>_<deliveryNo>_<ticks>.pdf, so a regenerated PDF never
                        // overwrites the previous file.
                        pdf_name = Zalbevan.CDMS.Common.Common.AlphaNumericOnly(dc.CustomerName) + "_" + Zalbevan.CDMS.Common.Common.AlphaNumericOnly(dc.DeliveryNo) + "_" + DateTime.Now.Ticks.ToString() + ".pdf";
                        // An empty result is treated as a rendering failure below.
                        pdf_url = FileUploadHelper.SaveHTMLtoPDF(html_body, save_path, pdf_name, get_path);                        

                        if (!string.IsNullOrEmpty(pdf_url))
                        {
                            // The new file name is saved through the service before the old file
                            // is removed. The stored name then always refers to a file that
                            // exists.
                            status_code = _SalesService.UpdateDeliveryChallanPDF(req, pdf_name);

                            if(status_code > 0)
                            {
                                // dc.PDFName is the name stored before this render and is read
                                // from the details loaded earlier.
                                string old_pdfName = dc.PDFName;

                                if (!string.IsNullOrEmpty(old_pdfName))
                                {
                                    old_pdfName = HttpContext.Current.Server.MapPath(string.Format(Zalbevan.CDMS.Common.Common.DeliveryChallanSavePath, req.CompanyId, req.DealerId) + old_pdfName);

                                    // A failed delete is only logged. The new PDF and url still
                                    // count as a success.
                                    try
                                    {
                                        if (File.Exists(old_pdfName))
                                        {
                                            File.Delete(old_pdfName);
                                        }
                                    }
                                    catch(Exception ex)
                                    {
                                        log.Error("Error in GetDeliveryChallanPDF", ex);
                                    }
                                }
                            }
                            else
                            {
                                // pdf_url keeps the rendered file's url here, so
                                // GetDeliveryChallanPDF still reports success while
                                // SendDeliveryChallanEmail sees msg and does not send.
                                msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }                            
                        }
                        else
                        {
                            msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                        
                    }
                    else if (status_code == 0)
                    {
                        // Status 0 skips rendering. The url is built from the get path and the
                        // pdf_name the service returned through the ref parameter.
                        pdf_url = string.Format(Zalbevan.CDMS.Common.Common.DeliveryChallanGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (status_code == -99)
                    {
                        // -99 is reported with ResponseCode.Error; the other negative codes below
                        // use ResponseCode.Fail.
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status_code == -1)
                    {
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (status_code == -2)
                    {
                        // Also the outcome when the service left status_code at its initial -2.
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delivery Challan");
                    }
                    else if (status_code == -3)
                    {
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Allotment");
                    }
                    else if (status_code == -4)
                    {
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Sales Term");
                    }
                    else
                    {
                        msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    // Only reached by direct callers, because both public actions validate the
                    // same fields first.
                    msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Leaves pdf_url as it was, so a url may still be returned if the failure came
                // after rendering.
                msg = string.Format(Zalbevan.CDMS.Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetDCPDFUrl", ex);
            }

            return pdf_url;
        }

        /// <summary>
        /// Makes sure the challan PDF exists, by rendering or reusing it, then mails it as an
        /// attachment to the address the sales service returned.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendDeliveryChallanEmail")]
        public Response SendDeliveryChallanEmail(M_GetDeliveryChallanPDF req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // Same validation as GetDeliveryChallanPDF.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.DeliveryChallanId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;

                    // The url itself is not needed. The file is located on disk from pdf_name, and
                    // the recipient comes from email.
                    GetDCPDFUrl(req, ref msg, ref email, ref pdf_name);
                    
                    // Sending requires no error, a file name and an address. The branches below
                    // report whichever of these is missing, in that order.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        string mail_subject = Zalbevan.CDMS.Common.Common.DeliveryChallanSubject;
                        string mail_body = Zalbevan.CDMS.Common.Common.DeliveryChallanBody;

                        // Builds one-element string arrays for the recipient list and attachment
                        // list expected by SendHtmlMail.
                        ArrayList mailToAL = new ArrayList();
                        string[] mailTo = null;
                        mailToAL.Add(email);
                        mailTo = (string[])mailToAL.ToArray(typeof(string));
                        // Uses the same save path format as GetDCPDFUrl, so the attachment is the
                        // file just written or reused.
                        string pdf_path = HttpContext.Current.Server.MapPath(string.Format(Zalbevan.CDMS.Common.Common.DeliveryChallanSavePath, req.CompanyId, req.DealerId) + pdf_name);
                        ArrayList attachAL = new ArrayList();
                        string[] attach = null;
                        attachAL.Add(pdf_path);
                        attach = (string[])attachAL.ToArray(typeof(string));

                        // The mail is sent on its own thread, so the request does not wait for the
                        // send. Any failure there does not reach this response.
                        Thread th_email = new Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, mail_subject, mail_body, attach, 0);
                        });

                        th_email.Start();
                        // Success means the send was started, not that the mail was delivered.
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // Reached when the service supplied no file name and no error message was
                        // set.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Delivery Challan PDF not found");
                    }
                    else
                    {
                        // The last case: msg and pdf_name are present, so only the email address
                        // is missing.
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
                log.Error("Error in SendDeliveryChallanEmail", ex);
            }

            return response;
        }


        /// <summary>
        /// Follows the same request and response pattern as GetDeliveryChallanPDF, using the sale
        /// invoice id in place of the challan id.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetInvoicePDF")]
        public Response GetInvoicePDF(M_GetSalesInvoicePDF req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.SaleInvoiceId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;

                    // The url, msg and ref values are read in the same order as the challan
                    // endpoint: url first, then msg.
                    string url = GetInvoicePDFUrl(req, ref msg, ref email, ref pdf_name);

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
                        // Used when neither a url nor a message came back from GetInvoicePDFUrl.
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
                log.Error("Error in GetInvoicePDF", ex);
            }

            return response;
        }        
    }
}
