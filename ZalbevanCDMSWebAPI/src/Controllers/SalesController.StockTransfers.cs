/*
 * These endpoints handle stock transfers over HTTP POST. They list transfers, generate a transfer
 * invoice, delete attached files, build a transfer PDF or return its stored URL, and email that
 * PDF. Each public action first checks that the request ids are positive, then calls _SalesService
 * and maps its numeric status codes onto a Response. In that Response, Type holds either
 * SuccessResponse or a FailResponseFormat string, and Text holds the payload. Every exception is
 * caught, logged through log and turned into an error response. GetSTPDFUrl is shared by the PDF
 * and email actions and reports its outcome through ref msg, email and pdf_name, which callers
 * start as empty strings because they branch on whether each stays empty.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Sales;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// Sales related operations
    /// </summary>
    public partial class SalesController : ApiController
    {
        #region "StockTransfer"

        /// <summary>
        /// Get stock transfer list
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetStockTransfers")]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        public BusinessModel.Account.Response GetStockTransfers(M_Get_StockTransfer_Request req)
        {
            var resp = new BusinessModel.Account.Response();
            // Text starts as an empty string, so every failure path returns "" rather than null
            // and only success paths fill it.
            resp.Text = "";
            try
            {
                // Both dates are optional, but a date that is present must match FullDateDB,
                // otherwise the whole request is rejected as InvalidInput. The three ids must be
                // greater than zero, so a zero or negative id also rejects.
                if (req != null && req.CompanyId > 0 && req.UserId > 0 && req.DealerId > 0
                    && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB))
                    && (string.IsNullOrEmpty(req.ToDate) || Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB)))
                {
                    //Default date values
                    if (string.IsNullOrEmpty(req.FromDate)) req.FromDate = Common.Common.MinDateDB;
                    // A missing ToDate becomes the current server time in FullDateDB format under
                    // invariant culture, giving it the same shape as a validated input. A request
                    // with only FromDate therefore lists from that date up to now, and one with
                    // neither date starts at MinDateDB.
                    if (string.IsNullOrEmpty(req.ToDate)) req.ToDate = DateTime.Now.ToString(Common.Common.FullDateDB, System.Globalization.CultureInfo.InvariantCulture);

                    // The request object itself carries the defaulted dates into the service, so
                    // the service always receives both dates filled.
                    var resplist = _SalesService.GetStockTransfers(req);
                    // A null result and an empty list are treated alike: the client gets a NoData
                    // fail rather than a success with an empty array.
                    if (resplist != null && resplist.Any())
                    {
                        resp.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer json = new JavaScriptSerializer();
                        // JavaScriptSerializer throws when output exceeds MaxJsonLength, so the
                        // limit is raised to int.MaxValue to let large transfer lists serialize.
                        json.MaxJsonLength = int.MaxValue;
                        // The list travels as a JSON string inside Text, so clients parse the
                        // Response first and then parse Text a second time.
                        resp.Text = json.Serialize(resplist);
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised by the service, yields the Error code with
                // the generic ErrorOccured message. The exception details go only to the log.
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransfers", ex);
            }
            return resp;
        }

        /// <summary>
        /// Generate stock transfer invoice
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GenerateInvoiceStockTransfer")]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        public BusinessModel.Account.Response GenerateInvoiceStockTransfer(M_GenerateInvoiceStockTransfer req)
        {
            var resp = new BusinessModel.Account.Response();
            resp.Text = "";
            try
            {
                // StockTransferId must be positive along with the user, company and dealer ids.
                // Otherwise the service is not called.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.StockTransferId > 0)
                {
                    var resobj = _SalesService.SaveStockTransferInvoice(req);
                    // A positive StatusId means success, and its value is returned as text. The
                    // negative codes below each map to a message. Zero and any unlisted negative
                    // code fall through to the final "Some issue occured" branch.
                    if (resobj.StatusId > 0)
                    {
                        resp.Type = Common.Common.SuccessResponse;
                        resp.Text = resobj.StatusId.ToString();
                    }
                    else if (resobj.StatusId == -99)
                    {
                        // Only -99 is reported with ResponseCode.Error. The other service codes
                        // use ResponseCode.Fail.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (resobj.StatusId == -1)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (resobj.StatusId == -2)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer");
                    }
                    else if (resobj.StatusId == -3)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer Invoice");
                    }
                    else if (resobj.StatusId == -4)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer Invoice Update");
                    }
                    else if (resobj.StatusId == -11)
                    {
                        // Code -11 means the requested invoice date is earlier than the previous
                        // invoice. The previous date returned by the service in resobj.Date is
                        // appended to the message through ToString.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invoice Date Cannot be Less Than Previous Invoice Date " + resobj.Date.ToString());
                    }
                    else
                    {
                        // Reached for StatusId 0 or any negative code not matched above.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GenerateInvoiceStockTransfer", ex);
            }
            return resp;
        }

        /// <summary>
        /// Delete Files with Context
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("DeleteFile")]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        public BusinessModel.Account.Response DeleteFile(M_DeleteFileRequest req)
        {
            var resp = new BusinessModel.Account.Response();
            resp.Text = "";
            try
            {
                // Every file entry needs a nonzero FileId and a non-blank FilePath, so one bad
                // entry rejects the whole request before any database change. An empty Files list
                // passes this check, because Any over no elements is false.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ContextId > 0 && !string.IsNullOrEmpty(req.Context)
                    && req.Files != null && !req.Files.Any(fl => fl.FileId == 0 || string.IsNullOrWhiteSpace(fl.FilePath)))
                {
                    // The service delete runs first, and files on disk are removed only when it
                    // returns a positive value. Any non-positive result leaves the physical files
                    // untouched.
                    var resobj = _SalesService.DeleteFile(req);
                    if (resobj > 0)
                    {
                        //Delete file
                        foreach (var fl in req.Files)
                        {
                            // Each file has its own try block, so a failed deletion is logged and
                            // the loop moves on. The response still reports success with the
                            // service result.
                            try
                            {
                                if (!string.IsNullOrEmpty(fl.FilePath))
                                {
                                    // The stored path is lower-cased and APIFileBaseUrl is removed
                                    // from it, turning a client-facing URL into an
                                    // application-relative path. MapPath converts that path to a
                                    // physical location, and GetFullPath normalises any relative
                                    // segments before the prefix check below.
                                    var fileName = System.IO.Path.GetFullPath(HttpContext.Current.Server.MapPath("~/" + fl.FilePath.ToLower().Replace(Common.Common.APIFileBaseUrl, "")));
                                    // A file is deleted only if its resolved path starts with the
                                    // physical Content/Files folder (case-insensitive) and the
                                    // file exists. Paths outside that folder, and missing files,
                                    // are skipped without error.
                                    if (fileName.StartsWith(HttpContext.Current.Server.MapPath("~/Content/Files/"), StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(fileName))
                                    {
                                        System.IO.File.Delete(fileName);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Delete Error in DeleteFile", ex);
                            }
                        }

                        resp.Type = Common.Common.SuccessResponse;
                        // The positive value returned by the service is echoed back as text.
                        resp.Text = resobj.ToString();
                    }
                    else if (resobj == -99)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (resobj == -1)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (resobj == -2)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid File Context");
                    }
                    else if (resobj == -3)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Files");
                    }
                    else if (resobj == -4)
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delete Operation");
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in DeleteFile", ex);
            }
            return resp;
        }

        /// <summary>
        /// Get tractor transfer PDF url
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetStockTransferPDF")]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        public BusinessModel.Account.Response GetStockTransferPDF(M_GetStockTransferPDF req)
        {
            var resp = new BusinessModel.Account.Response();
            resp.Text = "";
            try
            {
                // BranchId and TransferId must also be positive. GetSTPDFUrl repeats this same
                // check.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // The helper returns a URL on success or an empty string. On failure it puts
                    // an already formatted fail string in msg.
                    string pdf_url = GetSTPDFUrl(req, ref msg, ref email, ref pdf_name);
                    // A non-empty URL wins even if msg was also set, for example when the PDF was
                    // created but recording its name failed.
                    if (!string.IsNullOrEmpty(pdf_url))
                    {
                        resp.Type = Common.Common.SuccessResponse;
                        resp.Text = pdf_url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // msg is already a complete FailResponseFormat string, so it is used as
                        // Type unchanged.
                        resp.Type = msg;
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransferPDF", ex);
            }
            return resp;
        }

        /// <summary>
        /// Builds the transfer PDF from HTML templates, or returns the URL of an existing one.
        /// Callers learn the outcome from the return value and three ref outputs. msg is set only
        /// on failure. email is filled by the service with the address used for mailing. pdf_name
        /// holds the stored or newly generated file name.
        /// </summary>
        private string GetSTPDFUrl(M_GetStockTransferPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            string pdf_url = string.Empty;
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    // resp starts at -2 before the ref call, so if the service leaves it unchanged
                    // the result maps to "Invalid Stock Transfer".
                    int resp = -2;
                    var objData = _SalesService.GetStockTransferDetails(req, ref resp, ref pdf_name, ref email);
                    // A positive resp with data triggers fresh generation. The later branches
                    // handle 0, which reuses the stored file, and the negative error codes.
                    if (resp > 0 && objData != null)
                    {

                        //Generate HTML
                        string bodyHtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorTransferHtmlPath));
                        // Both fragment strings start empty, so their placeholders are still
                        // replaced (with nothing) when there are no materials or OE items.
                        string lHtml = string.Empty;
                        string oeHtml = string.Empty;
                        // Placeholders are filled by plain string Replace in sequence. A null
                        // value removes the placeholder, but a null DealerGST throws at ToUpper
                        // and ends in the catch with the ErrorOccured message.
                        bodyHtml = bodyHtml.Replace("[logo]", Common.Common.LogoPath);
                        bodyHtml = bodyHtml.Replace("[dlr_name]", objData.DealerName);
                        bodyHtml = bodyHtml.Replace("[dlr_loc]", objData.DealerLocation);
                        bodyHtml = bodyHtml.Replace("[dlr_gst]", objData.DealerGST.ToUpper());
                        bodyHtml = bodyHtml.Replace("[dlr_adrs]", objData.DealerAddress);
                        bodyHtml = bodyHtml.Replace("[dlr_pin]", objData.DealerPincode);
                        bodyHtml = bodyHtml.Replace("[dlr_phno]", objData.DealerPhoneNo);
                        bodyHtml = bodyHtml.Replace("[st_no]", objData.STNo);
                        bodyHtml = bodyHtml.Replace("[st_date]", objData.STDate);
                        bodyHtml = bodyHtml.Replace("[br_name]", objData.BranchName);
                        bodyHtml = bodyHtml.Replace("[br_adrs]", objData.BranchAddress);
                        bodyHtml = bodyHtml.Replace("[br_loc]", objData.BranchLocation);
                        bodyHtml = bodyHtml.Replace("[dlvry_loc]", objData.STDealerLocation);
                        bodyHtml = bodyHtml.Replace("[dlvry_adrs]", objData.STDealerAddress);
                        bodyHtml = bodyHtml.Replace("[st_dlr_city]", objData.STDealerCity);
                        bodyHtml = bodyHtml.Replace("[st_dlr_gst]", objData.STDealerGST);
                        bodyHtml = bodyHtml.Replace("[st_dlr_name]", objData.STDealerName);
                        bodyHtml = bodyHtml.Replace("[st_dlr_adrs]", objData.STDealerAddress);
                        bodyHtml = bodyHtml.Replace("[brot_by]", objData.BroughtBy);
                        // Terms text has CRLF, lone CR and LF breaks turned into <br /> so they
                        // survive in HTML. A null TNC makes Regex.Replace throw, which ends in the
                        // catch.
                        bodyHtml = bodyHtml.Replace("[tnc]", System.Text.RegularExpressions.Regex.Replace(objData.TNC, @"\r\n?|\n", "<br />"));
                        bodyHtml = bodyHtml.Replace("[date]", objData.Date);
                        bodyHtml = bodyHtml.Replace("[time]", objData.Time);
                        bodyHtml = bodyHtml.Replace("[user]", objData.CreatedBy);
                        // Each material gets a copy of the line template, filled in and appended
                        // in list order.
                        if (objData.Materials != null && objData.Materials.Any())
                        {
                            System.Text.StringBuilder sbL = new System.Text.StringBuilder();
                            // The line template is read from disk once and reused for every
                            // material.
                            string lhtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorTransferLineHtmlPath));
                            foreach (var material in objData.Materials)
                            {
                                sbL.Append(lhtml.Replace("[srl_no]", material.SrlNo.ToString())
                                                .Replace("[mtrl_code]", material.Code)
                                                .Replace("[mtrl_name]", material.Name)
                                                .Replace("[mdl_name]", material.Model)
                                                .Replace("[tr_srl_no]", material.TrSerialNo)
                                                .Replace("[eng_no]", material.EngineNo)
                                                .Replace("[chasis_no]", material.ChasisNo)
                                                .Replace("[color]", material.Color));
                            }
                            lHtml = sbL.ToString();
                        }
                        // Replaced even when lHtml is empty, so the raw placeholder never reaches
                        // the PDF.
                        bodyHtml = bodyHtml.Replace("[tr_lines]", lHtml);

                        //OE Items
                        if (objData.OEItems != null && objData.OEItems.Any())
                        {
                            System.Text.StringBuilder sbL = new System.Text.StringBuilder();
                            // The OE item template is read once and filled per item, the same way
                            // as material lines.
                            string lhtml = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorTransferOEItemHtmlPath));
                            foreach (var oe in objData.OEItems)
                            {
                                sbL.Append(lhtml.Replace("[oe_item]", oe.OEItem)
                                                .Replace("[make]", oe.Make)
                                                .Replace("[tyre_type]", oe.TyreType)
                                                .Replace("[size]", oe.Size)
                                                .Replace("[serial_no]", oe.SerialNo));
                            }
                            oeHtml = sbL.ToString();
                        }
                        // As with [tr_lines], an absent OE list leaves this placeholder replaced
                        // with an empty string.
                        bodyHtml = bodyHtml.Replace("[tr_oe_items]", oeHtml);

                        //Server Path
                        var filePath = string.Format(Common.Common.TractorTransferSavePath, req.CompanyId, req.DealerId);
                        var clientPath = string.Format(Common.Common.TractorTransferGetPath, req.CompanyId, req.DealerId);
                        // The name combines the destination dealer name and transfer number,
                        // passed through AlphaNumericOnly, with DateTime.Now.Ticks. Each
                        // regeneration therefore gets a distinct name. The value also flows out
                        // through the ref parameter to SendStockTransferEmail.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(objData.STDealerName), Common.Common.AlphaNumericOnly(objData.STNo), DateTime.Now.Ticks.ToString());
                        // SaveHTMLtoPDF returns the URL, or an empty string when conversion fails.
                        // The empty case is handled by the else branch below.
                        pdf_url = Common.FileUploadHelper.SaveHTMLtoPDF(bodyHtml, filePath, pdf_name, clientPath);
                        if (!string.IsNullOrEmpty(pdf_url))
                        {
                            // The new name is stored against the transfer. If this returns zero or
                            // less, msg is set but pdf_url stays filled. GetStockTransferPDF then
                            // still returns the URL, while SendStockTransferEmail sees msg and
                            // does not send.
                            resp = _SalesService.UpdateStockTransferPDF(req, pdf_name);
                            if (resp <= 0)
                            {
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                            }
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (resp == 0)
                    {
                        //File already exist, return URL only
                        pdf_url = string.Format(Common.Common.TractorTransferGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (resp == -99)
                    {
                        // -99 is the only service code reported as Error. -1 and -2 follow as
                        // Fail, and any other negative code gets the generic message.
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (resp == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (resp == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Stock Transfer");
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
                // An exception sets msg. pdf_url keeps whatever it held, so a failure after
                // generation can still return a URL alongside msg.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetSTPDFUrl", ex);
            }
            return pdf_url;
        }

        /// <summary>
        /// Send tractor transfer PDF to dealer by email
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("SendStockTransferEmail")]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        public BusinessModel.Account.Response SendStockTransferEmail(M_GetStockTransferPDF req)
        {
            var resp = new BusinessModel.Account.Response();
            resp.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // The returned URL is ignored, and only the ref outputs are used. The call may
                    // still generate and record a new PDF as a side effect.
                    GetSTPDFUrl(req, ref msg, ref email, ref pdf_name);
                    //send email if pdf found
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        //Send Mail
                        string subject = Common.Common.TractorTransferSubject;
                        // The subject and body are fixed texts, so every dealer gets the same
                        // wording with only the attachment differing.
                        string body = Common.Common.TractorTransferBody;
                        var mailTo = new System.Collections.ArrayList();
                        mailTo.Add(email);
                        // A single recipient is copied into a string array. No CC is set.
                        string[] mailToList = (string[])mailTo.ToArray(typeof(string));
                        string[] mailCC = null;
                        string[] attach = null;
                        // pdf_name is reused to hold the physical path of the PDF, built from the
                        // save path rather than the client URL, so it can be attached.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(Common.Common.TractorTransferSavePath, req.CompanyId, req.DealerId) + pdf_name);
                        var sendFile = new System.Collections.ArrayList();
                        sendFile.Add(pdf_name);
                        attach = (string[])sendFile.ToArray(typeof(string));
                        // The mail is sent on a new thread, so the response returns success before
                        // sending finishes and send failures never reach the client. All paths are
                        // resolved before the thread starts because HttpContext.Current is not
                        // available on a manually created thread.
                        System.Threading.Thread trdSendMail = new System.Threading.Thread(delegate ()
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailToList, mailCC, subject, body, attach, 0);
                        });
                        trdSendMail.Start();
                        resp.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        resp.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // Reached when no error message was set but the helper produced no file
                        // name.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Stock Transfer PDF not found");
                    }
                    else
                    {
                        // The only case left is an empty email returned by the service.
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendStockTransferEmail", ex);
            }
            return resp;
        }

        /// <summary>
        /// Get tractor transfer invoice PDF url
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetStockTransferInvoicePDF")]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        public BusinessModel.Account.Response GetStockTransferInvoicePDF(M_GetStockTransferInvoicePDF req)
        {
            var resp = new BusinessModel.Account.Response();
            resp.Text = "";
            try
            {
                // InvoiceId must also be positive, in addition to the ids required for the
                // transfer PDF.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.TransferId > 0 && req.InvoiceId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // GetSTIPDFUrl follows the same contract as GetSTPDFUrl: it returns a URL, or
                    // an empty string with msg set to a formatted fail string.
                    string pdf_url = GetSTIPDFUrl(req, ref msg, ref email, ref pdf_name);
                    if (!string.IsNullOrEmpty(pdf_url))
                    {
                        resp.Type = Common.Common.SuccessResponse;
                        resp.Text = pdf_url;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // msg is already a full FailResponseFormat string and is passed through as
                        // Type unchanged.
                        resp.Type = msg;
                    }
                    else
                    {
                        resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
                else
                {
                    resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                resp.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetStockTransferInvoicePDF", ex);
            }
            return resp;
        }

        #endregion
    }
}
