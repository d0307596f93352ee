/*
 * Serves two POST endpoints that work with stored PDF documents: SendPDIEmail mails a PDI PDF to
 * the dealer, and GetJobcardPDF returns a jobcard PDF URL. SendPDIEmail relies on the private
 * GetPDIPDFUrl. That method loads PDI details from the service layer, fills an HTML template with
 * encoded values and one row per checklist item, converts the result to a PDF in a company- and
 * dealer-specific folder, and records the file name through the service. Results travel back
 * through ref parameters, and a non-empty msg always means failure and already holds the formatted
 * response. Each method checks its ids first and turns any exception into a logged error response.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Builds the PDI PDF from the HTML templates, or reuses the one already stored, and
        /// returns its public URL. Errors are reported through msg; email and pdf_name are filled
        /// by the service call. On an exception it sets msg to an error response.
        /// </summary>
        private string GetPDIPDFUrl(M_GetPDIPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string retVal = string.Empty;
            try
            {
                // All five ids must be positive. Any zero or negative id skips the service call
                // and yields InvalidInput.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.PDIId > 0)
                {
                    // The status starts at -2, so if the service call leaves it unchanged, the
                    // request is reported below as "Invalid PDI".
                    int retMsg = -2;
                    M_PDI_Details res = _ServiceManagementService.GetPDIDetails(req, ref retMsg, ref pdf_name, ref email);
                    // A positive status means a new PDF must be built from the returned details.
                    // Status 0 is handled further down as reuse of the file named in pdf_name.
                    if (retMsg > 0 && res != null)
                    {
                        string html = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorPDIHtmlPath));
                        string strItems = string.Empty;
                        string strCheck = string.Empty;
                        // The logo path is inserted without encoding because it is markup-level
                        // configuration, while every database value below passes through
                        // HtmlEncode so stray characters cannot break the template markup.
                        html = html.Replace("[logo]", Common.Common.LogoPath);
                        html = html.Replace("[dlr_name]", HttpUtility.HtmlEncode(res.DealerName));
                        html = html.Replace("[dlr_loc]", HttpUtility.HtmlEncode(res.DealerLocation));
                        // A null GST number is treated as empty before upper-casing, so ToUpper
                        // cannot throw on a missing value.
                        html = html.Replace("[dlr_gst]", HttpUtility.HtmlEncode((res.DealerGST ?? string.Empty).ToUpper()));
                        html = html.Replace("[dlr_adrs]", HttpUtility.HtmlEncode(res.DealerAddress));
                        html = html.Replace("[dlr_pin]", HttpUtility.HtmlEncode(res.DealerPincode));
                        html = html.Replace("[dlr_phno]", HttpUtility.HtmlEncode(res.DealerPhoneNo));
                        html = html.Replace("[trnsptr_name]", HttpUtility.HtmlEncode(res.TransportName));
                        html = html.Replace("[dlr_code]", HttpUtility.HtmlEncode(res.DealerCode));
                        html = html.Replace("[veh_reg_no]", HttpUtility.HtmlEncode(res.VehRegNo));
                        html = html.Replace("[pdi_no]", HttpUtility.HtmlEncode(res.PDINo));

                        html = html.Replace("[trnsptr_grn_no]", HttpUtility.HtmlEncode(res.TransportGRNNo));
                        html = html.Replace("[rcvng_date]", HttpUtility.HtmlEncode(res.ReceivingDate));
                        html = html.Replace("[tr_inv_no]", HttpUtility.HtmlEncode(res.InvoiceNo));
                        html = html.Replace("[tr_inv_date]", HttpUtility.HtmlEncode(res.InvoiceDate));
                        html = html.Replace("[pdi_done_by]", HttpUtility.HtmlEncode(res.PDIDoneBy));

                        html = html.Replace("[chasis_no]", HttpUtility.HtmlEncode(res.ChasisNo));
                        html = html.Replace("[eng_no]", HttpUtility.HtmlEncode(res.EngineNo));
                        html = html.Replace("[tr_model]", HttpUtility.HtmlEncode(res.Model));
                        html = html.Replace("[fip_no]", HttpUtility.HtmlEncode(res.FIPNo));
                        html = html.Replace("[btry_no]", HttpUtility.HtmlEncode(res.BatteryNo));
                        html = html.Replace("[btry_name]", HttpUtility.HtmlEncode(res.BatteryName));
                        html = html.Replace("[lf]", HttpUtility.HtmlEncode(res.LeftFront));
                        html = html.Replace("[lr]", HttpUtility.HtmlEncode(res.LeftRear));
                        html = html.Replace("[rf]", HttpUtility.HtmlEncode(res.RightFront));
                        html = html.Replace("[rr]", HttpUtility.HtmlEncode(res.RightRear));
                        html = html.Replace("[date]", HttpUtility.HtmlEncode(res.Date));
                        html = html.Replace("[time]", HttpUtility.HtmlEncode(res.Time));
                        html = html.Replace("[user]", HttpUtility.HtmlEncode(res.CreatedBy));
                        html = html.Replace("[driver_name]", HttpUtility.HtmlEncode(res.DriverName));
                        html = html.Replace("[pdi_hours]", HttpUtility.HtmlEncode(res.PDIHours));
                        // Encoding runs before the newline swap, so the inserted <br /> tags
                        // survive as markup. The pattern covers CRLF, CR and LF; for example, "Oil
                        // low\r\nHorn ok" becomes "Oil low<br />Horn ok".
                        html = html.Replace("[observations]", System.Text.RegularExpressions.Regex.Replace(HttpUtility.HtmlEncode(res.Observations ?? string.Empty), "\r\n?|\n", "<br />"));

                        // The item template is read only when there are checklist rows. With a
                        // null or empty list, strItems stays empty and the placeholder is still
                        // replaced, so no raw token is left in the output.
                        if (res.CheckList != null && res.CheckList.Any())
                        {
                            System.Text.StringBuilder items = new System.Text.StringBuilder();
                            string item_html = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorPDIItemHtmlPath));
                            foreach (var item in res.CheckList)
                            {
                                // Each row is an independent copy of the item template with its
                                // own serial number, name and remarks. Rows are appended in the
                                // order the service returned them.
                                items.Append(item_html.Replace("[srl_no]", item.SrNo.ToString()).Replace("[chklst_name]", HttpUtility.HtmlEncode(item.Name)).Replace("[chklst_remarks]", HttpUtility.HtmlEncode(item.Remarks)));
                            }
                            strItems = items.ToString();
                        }
                        html = html.Replace("[chklst_items]", strItems);
                        // Both path formats take the company id as {0} and the dealer id as {1}.
                        // savePath is where the file is written, and getPath is the public base
                        // that prefixes the returned URL.
                        string savePath = string.Format(Common.Common.TractorPDISavePath, req.CompanyId, req.DealerId);
                        string getPath = string.Format(Common.Common.TractorPDIGetPath, req.CompanyId, req.DealerId);
                        // The tick count is appended so that regenerating the same PDI produces a
                        // new file name each time instead of reusing an earlier one.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(res.ChasisNo), Common.Common.AlphaNumericOnly(res.PDINo), DateTime.Now.Ticks.ToString());
                        // converted into pdf
                        retVal = FileUploadHelper.SaveHTMLtoPDF(html, savePath, pdf_name, getPath);
                        if (!string.IsNullOrEmpty(retVal))
                        {
                            // The new name is recorded only after conversion produced a URL. If
                            // recording fails, retVal is still returned but msg marks the call as
                            // failed, which makes SendPDIEmail reject it.
                            retMsg = _ServiceManagementService.UpdatePDIPDF(req, pdf_name);
                            if (retMsg < 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (retMsg == 0)
                    {
                        string getPath = string.Format(Common.Common.TractorPDIGetPath, req.CompanyId, req.DealerId);
                        retVal = getPath + pdf_name;
                    }
                    else if (retMsg == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (retMsg == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (retMsg == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid PDI");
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
                // An exception after SaveHTMLtoPDF leaves retVal holding the new URL, but msg is
                // still set to the error response, so callers that check msg first treat the call
                // as failed.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetPDIPDFUrl", ex);
            }
            return retVal;
        }
        [HttpPost]
        [Route("SendPDIEmail")]
        [ResponseType(typeof(Response))]
        public Response SendPDIEmail(M_GetPDIPDF req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                // This repeats the id checks of GetPDIPDFUrl, so invalid input is rejected before
                // any service or file work starts.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.PDIId > 0)
                {
                    string msg = string.Empty;
                    string dlr_email = string.Empty;
                    string pdf_name = string.Empty;
                    string retVal = GetPDIPDFUrl(req, ref msg, ref dlr_email, ref pdf_name);
                    // Mail is sent only when the PDF step reported no error and returned both a
                    // file name and a dealer address. The branches below then report the first
                    // missing piece in that order.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(dlr_email))
                    {
                        string Subject = Common.Common.TractorPDISubject;
                        string Body = Common.Common.TractorPDIBody;
                        // The ArrayList steps just produce single-element string arrays for the
                        // mail helper: one recipient and one attachment.
                        System.Collections.ArrayList vaMailIds = new System.Collections.ArrayList();
                        string[] vaMailTo = null;
                        vaMailIds.Add(dlr_email);
                        vaMailTo = (string[])vaMailIds.ToArray(typeof(string));

                        // pdf_name is turned into a physical path on the request thread, because
                        // HttpContext.Current is not available inside the thread started below.
                        // For the reuse case this points at the stored file name from the service.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(Common.Common.TractorPDISavePath, req.CompanyId, req.DealerId) + pdf_name);
                        System.Collections.ArrayList vaAttachments = new System.Collections.ArrayList();
                        string[] vaAttach = null;
                        vaAttachments.Add(pdf_name);
                        vaAttach = (string[])vaAttachments.ToArray(typeof(string));

                        // The mail is sent on a separate thread, so the request does not wait for
                        // delivery. The helper's result is discarded and never reaches the
                        // response.
                        System.Threading.ThreadStart delegateMethod = new System.Threading.ThreadStart(delegate ()
                        {
                            var emailStatus = Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, vaMailTo, null, Subject, Body, vaAttach);
                        });
                        System.Threading.Thread newThread = new System.Threading.Thread(delegateMethod);
                        newThread.Start();
                        // Success is reported as soon as the thread starts, so it means the mail
                        // was queued, not that it was delivered.
                        res.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // msg already holds a fully formatted failure response from GetPDIPDFUrl,
                        // so it is passed through unchanged.
                        res.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Tractor PDI PDF not found");
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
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
                log.Error("Error in SendPDIEmail", ex);
            }
            return res;
        }
        [HttpPost]
        [Route("GetJobcardPDF")]
        [ResponseType(typeof(Response))]
        public Response GetJobcardPDF(M_GetJobcardPDF req)
        {
            Response res = new Response();
            res.Text = "";
            try
            {
                // Besides the positive ids, a non-empty Stage is required. The stage value itself
                // is checked separately below.
                if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.UserId > 0 && req.JobcardId > 0 && !string.IsNullOrEmpty(req.Stage))
                {
                    // Only the exact strings "1", "2" and "C" are accepted; the comparison is
                    // case-sensitive, so "c" falls to InvalidInput.
                    if (req.Stage == "1" || req.Stage == "2" || req.Stage == "C")
                    {
                        string msg = string.Empty;
                        string dlr_email = string.Empty;
                        string pdf_name = string.Empty;
                        string retVal = GetJobcardPDFUrl(req, ref msg, ref dlr_email, ref pdf_name);
                        // A non-empty URL counts as success even if msg was also set. Otherwise an
                        // error in msg is passed through, and a generic failure covers the case
                        // where neither was produced.
                        if (!string.IsNullOrEmpty(retVal))
                        {
                            res.Type = Common.Common.SuccessResponse;
                            // The URL goes back in Text. On every other path Text keeps the empty
                            // string set at the start, and Type carries the outcome.
                            res.Text = retVal;
                        }
                        else if (!string.IsNullOrEmpty(msg))
                        {
                            res.Type = msg;
                        }
                        else
                        {
                            res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        res.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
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
                log.Error("Error in GetJobcardPDF", ex);
            }
            return res;
        }
    }
}
