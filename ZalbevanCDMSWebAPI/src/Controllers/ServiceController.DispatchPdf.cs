/*
 * Builds and emails a PDF for a processed LR, returns warranty help and regional-language data as
 * JSON, and saves job card PDI attachments and stage-two complaints with uploaded images. The PDF
 * path fills HTML templates read from disk with dealer, claim, part and LR values and converts the
 * result through FileUploadHelper.SaveHTMLtoPDF. SendProcessLREmail reuses that path through ref
 * parameters and attaches the file to a mail sent on a separate thread. The upload actions read a
 * JSON model from the form field "photo", build new names for the posted files, store the names
 * joined with '|' through the service, and write the files to disk only after the service reports
 * success. Each action reports its outcome in Response.Type, using SuccessResponse or
 * FailResponseFormat with a code and message, and turns any exception into a generic error.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service;
using Zalbevan.CDMS.Service.Configuration;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region SAP LR
        /// <summary>
        /// Produces the download URL of the LR PDF and reports back through its ref parameters. msg
        /// stays empty on success and otherwise holds a formatted failure. email and pdf_name are
        /// filled by the service call, and on the render path pdf_name is then replaced with the
        /// newly generated file name. An empty return value means there is no URL, whether from bad
        /// input, a non-positive service code, a failed conversion or an exception.
        /// </summary>
        private string GetProcessLRPDFUrl(M_Get_Process_LR_History_Request req, ref string msg, ref string email, ref string pdf_name)
        {
            string downloadUrl = string.Empty;
            try
            {
                // All five ids must be positive; otherwise only msg is set to InvalidInput and an
                // empty URL is returned.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.ProcessLR_Id > 0)
                {
                    // Starts at -2, so if the service leaves it unchanged the Invalid Claim branch
                    // is taken. A positive value means a fresh PDF is built, 0 means an existing
                    // file named by the service's pdf_name is reused, and -99, -1 and -2 map to
                    // specific messages.
                    int Response = -2;
                    var ProcessLRList = _ServiceManagementService.ProcessLRPDF(req, ref Response, ref pdf_name, ref email);
                    if (Response > 0 && ProcessLRList != null)
                    {
                        // Header values come from the first claim only, and the same object later
                        // names the PDF file.
                        var obj = ProcessLRList.claims.FirstOrDefault();
                        // Outer template; its bracketed tokens are swapped for values by the
                        // Replace calls below, and a token that is never replaced stays in the
                        // output as written.
                        string str = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.ClaimProcessLr));
                        string Claim_Details = string.Empty;
                        string strTransaction = string.Empty;
                        int DealerId = req.DealerId;
                        var DealerLogoFileName = _configurationService.GetDealerLogoFileNameById(DealerId);
                        string dealerLogoSrc = string.Empty;
                        // Without a logo file name, [Dealerlogo] becomes an empty string;
                        // otherwise the source is BaseUrl from appSettings, plus
                        // /Content/DealerLogo/, plus the file name.
                        if (!string.IsNullOrEmpty(DealerLogoFileName))
                        {
                            string baseUrl = ConfigurationManager.AppSettings["BaseUrl"];
                            dealerLogoSrc = baseUrl + "/Content/DealerLogo/" + DealerLogoFileName;
                        }

                        // Loads the application settings before AppConfiguration.LogoSrc and
                        // CompanyName are read for the OEM logo and brand name.
                        ConfigurationLoader.LoadAppConfiguration();
                        str = str.Replace("[OEMlogo]", AppConfiguration.LogoSrc);
                        str = str.Replace("[Dealerlogo]", dealerLogoSrc);
                        str = str.Replace("[brand_name]", AppConfiguration.CompanyName);


                        str = str.Replace("[dlr_name]", obj.DealerName);
                        str = str.Replace("[dlr_loc]", obj.DealerLocation);
                        str = str.Replace("[dlr_desc]", obj.DealerDescription);
                        // The GST number is upper-cased; a null DealerGST throws here and ends in
                        // the generic ErrorOccured message.
                        str = str.Replace("[dlr_gst]", obj.DealerGST.ToUpper());
                        str = str.Replace("[dlr_adrs]", obj.DealerAddress);
                        str = str.Replace("[dlr_pin]", obj.DealerPincode);
                        str = str.Replace("[dlr_phno]", obj.DealerPhoneNo);


                        // Claim blocks are built only when both the LR list and the claim list
                        // have entries; otherwise [Claim_Details] is replaced by an empty string.
                        if (ProcessLRList.lrs != null && ProcessLRList.lrs.Any() && ProcessLRList.claims != null && ProcessLRList.claims.Any())
                        {
                            StringBuilder sb = new StringBuilder();
                            // Template for one claim block, filled once per claim.
                            string sbTrans = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.ClaimProcessLr1));
                            // One claim block is appended for every claim under every LR entry, so
                            // two LRs and three claims give six blocks in sb.
                            foreach (var lshr in ProcessLRList.lrs)
                            {
                                foreach (var line in ProcessLRList.claims)
                                {
                                    // Totals restart for each claim, so each block shows only its
                                    // own parts.
                                    decimal totalPrice = 0;
                                    int totalQty = 0;
                                    // When the Parts list is empty, no claim block is appended.
                                    // When it has entries but none for this claim, the block is
                                    // still appended with no part rows, a total quantity of 0 and
                                    // an amount formatted from 0.
                                    if (ProcessLRList.Parts != null && ProcessLRList.Parts.Any())
                                    {
                                        StringBuilder sbDrsTrans = new StringBuilder();
                                        // Template for one part row; rows are numbered from 1
                                        // within each claim.
                                        string strDrsTrans = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.ClaimProcessLr2));
                                        int Srno = 1;
                                        // Only parts whose ClaimId matches the current claim are
                                        // listed. For example, parts with Qty 2 and Amount 200 and
                                        // with Qty 1 and Amount 50 give a total quantity of 3 and
                                        // a total amount of 250 before formatting.
                                        foreach (var trans in ProcessLRList.Parts.Where(x => x.ClaimId == line.ClaimId))
                                        {

                                            sbDrsTrans.Append(strDrsTrans.Replace("[srno]", Srno.ToString()).Replace("[part_no]", trans.PartNo).Replace("[part_desc]", trans.PartDesc).Replace("[parts_qty]", trans.Qty.ToString()).Replace("[parts_unitprice]", Zalbevan.CDMS.Common.Common.FormatAmountWithoutComma(trans.UnitPrice)).Replace("[parts_total]", Zalbevan.CDMS.Common.Common.FormatAmountWithoutComma(trans.Amount)));
                                            totalPrice += trans.Amount;
                                            totalQty = totalQty + trans.Qty;
                                            Srno++;
                                        }
                                        strTransaction = sbDrsTrans.ToString();
                                        // Puts the finished part rows and this claim's totals into
                                        // a copy of the claim template and appends it to sb.
                                        sb.Append(sbTrans.Replace("[claim_no]", line.ClaimNo).Replace("[part_no]", line.ClaimDate).Replace("[chasis_no]", line.ChasisNo).Replace("[claim_hrs]", line.Hours).Replace("[claim_date]", line.ClaimDate).Replace("[Parts_Details]", strTransaction.ToString()).Replace("[total_qty]", totalQty.ToString()).Replace("[total_amount]", Zalbevan.CDMS.Common.Common.FormatAmountWithoutComma(totalPrice)));
                                    }

                                }
                                // Replace changes every occurrence, so these header tokens take
                                // the values of the first LR entry; later entries find nothing
                                // left to replace.
                                str = str.Replace("[lr_no]", lshr.ProcessLRNo.ToString());
                                str = str.Replace("[lr_date]", lshr.LrDate.ToString());
                                str = str.Replace("[transporter_name]", lshr.Transporter.ToString());
                                str = str.Replace("[noofcases]", lshr.NoOfCases.ToString());
                            }
                            Claim_Details = sb.ToString();
                        }

                        str = str.Replace("[Claim_Details]", Claim_Details);

                        // Both paths are format strings filled with the company and dealer ids.
                        // The physical path is where the PDF is written, and the virtual path is
                        // the prefix of the returned URL.
                        string claim_physical_path = string.Format(Common.Common.ClaimProcessLrSavePath, req.CompanyId, req.DealerId);
                        string claim_virtual_path = string.Format(Common.Common.ClaimProcessLrGetPath, req.CompanyId, req.DealerId);
                        // The tick count keeps names distinct across calls for the same claim and
                        // chassis, giving names of the form {claim}_{chassis}_{ticks}.pdf.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(obj.ClaimNo), Common.Common.AlphaNumericOnly(obj.ChasisNo), DateTime.Now.Ticks.ToString());



                        // An empty result from the converter is treated as a failure and reported
                        // as an error, and the URL stays empty.
                        downloadUrl = FileUploadHelper.SaveHTMLtoPDF(str, claim_physical_path, pdf_name, claim_virtual_path);
                        if (string.IsNullOrEmpty(downloadUrl))
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while generating PDF");
                        }

                    }
                    else if (Response == 0)
                    {
                        // Reuses a PDF that was already produced: the URL is built from the get
                        // path and the pdf_name set by the service, with no rendering.
                        downloadUrl = string.Format(Common.Common.ClaimProcessLrGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    }
                    else if (Response == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (Response == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (Response == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Claim");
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
                // Any exception, including a failed template read or a null field, sets a generic
                // error message, and the URL keeps whatever value it had, usually empty.
                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetClaimPDFUrl", ex);
            }
            return downloadUrl;
        }

        /// <summary>
        /// Emails the LR PDF to the address returned by the service. It calls GetProcessLRPDFUrl
        /// only for its effect on msg, email and pdf_name and ignores the returned URL. An empty
        /// msg together with a non-empty pdf_name and email counts as success.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        [Route("SendProcessLREmail")]
        public BusinessModel.Account.Response SendProcessLREmail(M_Get_Process_LR_History_Request req)
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.ProcessLR_Id > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    GetProcessLRPDFUrl(req, ref msg, ref email, ref pdf_name);
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        log.Error("Entered SendProcessLREmail", new Exception());
                        log.Error("pdf_name-" + pdf_name, new Exception());
                        log.Error("email-" + email, new Exception());
                        string subject = Zalbevan.CDMS.Common.Common.ClaimProcessLrSubject;
                        string body = Zalbevan.CDMS.Common.Common.ClaimProcessLrBody;
                        // These ArrayList steps only produce one-element string arrays for the
                        // recipient and the attachment.
                        ArrayList arrmail = new ArrayList();
                        string[] mailTo = null;
                        arrmail.Add(email);
                        mailTo = (string[])arrmail.ToArray(typeof(string));
                        // Turns the file name into a physical path under the save folder, so the
                        // attachment points at the written PDF rather than at its URL; the same
                        // variable now holds the full path.
                        pdf_name = System.Web.HttpContext.Current.Server.MapPath(string.Format(Common.Common.ClaimProcessLrSavePath, req.CompanyId, req.DealerId) + pdf_name);
                        ArrayList arr = new ArrayList();
                        string[] attach = null;
                        arr.Add(pdf_name);
                        attach = (string[])arr.ToArray(typeof(string));
                        // Mail is sent on a new thread and the action returns success without
                        // waiting. A send failure is therefore not reflected in the response and
                        // is not caught by this method's catch block. The delegate captures the
                        // arrays, subject and body built above.
                        var nThread = new System.Threading.Thread(delegate ()
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach, 0);
                        });
                        nThread.Start();
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        // A message from PDF generation takes precedence over the file-name and
                        // email checks.
                        response.Type = msg;
                    }
                    else if (string.IsNullOrEmpty(pdf_name))
                    {
                        // Reached when msg is empty but no file name came back, for example when
                        // the service returned 0 with an empty pdf_name.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Process LR PDF not found");
                    }
                    else
                    {
                        // Remaining case: msg is empty and pdf_name is set, but the service
                        // supplied no email.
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
                log.Error("Error in SendProcessLREmail", ex);
            }
            return response;
        }
        #endregion SAP LR

        #region Help about Warranty
        /// <summary>
        /// Returns the warranty help data from the service, serialized to JSON in Text; a null
        /// result becomes NoData. MaxJsonLength is raised to int.MaxValue so large payloads do not
        /// exceed the serializer's default length limit.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        [Route("GetWarrantyHelp")]
        public BusinessModel.Account.Response GETWarrantyHelp()
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {

                var obj = _ServiceManagementService.GETWarrantyHelp();
                if (obj != null)
                {
                    JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                    jsSerializer.MaxJsonLength = int.MaxValue;
                    response.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                    response.Text = jsSerializer.Serialize(obj);
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GETWarrantyHelp", ex);
            }
            return response;
        }

        #endregion Help about Warranty

        #region Regional Language

        /// <summary>
        /// Looks up regional language data for req.RoleCode and returns it as JSON in Text. A null
        /// req throws inside the try and ends as the generic ErrorOccured response.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        [Route("GETRegionalLang")]
        public BusinessModel.Account.Response GETRegionalLang(M_Request_Regional req)
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {

                var obj = _ServiceManagementService.GETRegionalLang(req.RoleCode);
                if (obj != null)
                {
                    JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                    jsSerializer.MaxJsonLength = int.MaxValue;
                    response.Type = Zalbevan.CDMS.Common.Common.SuccessResponse;
                    response.Text = jsSerializer.Serialize(obj);
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GETRegionalLang", ex);
            }
            return response;
        }

        #endregion Regional Language

        #region Add Jobcard Change Status Pdi Files

        /// <summary>
        /// Saves PDI attachments for a job card from a multipart form: the form field "photo"
        /// carries the JSON model and the posted files are the images. When no files are posted,
        /// neither validation nor the service call runs, and the response is returned with Text
        /// empty and Type as the constructor left it.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        [Route("SaveJobcardPdiAttachments")]
        public BusinessModel.Account.Response SaveJobcardPdiAttachments()
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                log.Info(string.Format("Start SaveJobcardPdiAttachments: {0}", "service"));
                var httpRequest = HttpContext.Current.Request;

                // A request with no form fields cannot carry the model, so it is rejected before
                // any parsing.
                if (httpRequest.Form.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    return response;
                }

                string data = Convert.ToString(httpRequest.Form["photo"]);
                log.Info(string.Format("SaveJobcardPdiAttachments: {0}", data));
                log.Info(string.Format("FIle count: {0}", httpRequest.Files.Count));
                // If deserialization fails it throws, and the catch reports ErrorOccured.
                var model = new JavaScriptSerializer().Deserialize<M_AddServiceJobCardPDI>(data);
                if (httpRequest.Files.Count > 0)
                {
                    // Each posted file is checked against the image extensions and the size limit
                    // before the model is checked, and any returned message stops the request.
                    string ValidateFileResult = FileUploadHelper.ValidateMultiFiles(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    if (!string.IsNullOrEmpty(ValidateFileResult))
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, ValidateFileResult);
                        return response;
                    }
                    // All five ids on the model must be positive.
                    if (model != null && model.CompanyId > 0 && model.DealerId > 0 && model.BranchId > 0 && model.UserId > 0 && model.JobCardId > 0)
                    {
                        log.Info(string.Format("Inside validation: {0}", "done"));

                        List<string> UploadedFiles = new List<string>();
                        // Names are generated for model.FilesCnt files, not for Files.Count; a
                        // count larger than the number of posted files makes httpRequest.Files[i]
                        // throw and end in the catch.
                        if (httpRequest.Files.Count > 0 && model.FilesCnt > 0)
                        {
                            log.Info(string.Format("Inside validation 3: {0}", "1 done"));
                            for (int i = 0; i < model.FilesCnt; i++)
                            {
                                Random rnd = new Random();
                                log.Info(string.Format("Inside loop: {0}", i));
                                var postedFile = httpRequest.Files[i];
                                log.Info(string.Format("Inside loop File: {0}", postedFile));
                                // The extension is taken from the last dot and lower-cased; a file
                                // name without a dot makes LastIndexOf return -1 and Substring
                                // throw.
                                var extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                                // The name is ticks, loop index, underscore, random number and
                                // extension; for example, ticks 638000000000000000, index 1,
                                // random 42 and .jpg give 6380000000000000001_42.jpg.
                                string Filename = DateTime.Now.Ticks.ToString() + i.ToString() + "_" + rnd.Next().ToString() + extension;
                                UploadedFiles.Add(Filename);
                            }
                            // The service receives the names joined with '|', for example
                            // a.jpg|b.png.
                            model.Files = string.Join("|", UploadedFiles);
                            log.Info(string.Format("all files result: {0}", model.Files));
                        }
                        // Files are written to disk only after this returns a positive id, so a
                        // rejected request leaves no files behind, and the id is returned in Text.
                        int result = _ServiceManagementService.SaveJobcardPdiAttachments(model);
                        log.Info(string.Format("SaveJobcardPdiAttachments result: {0}", result));
                        if (result > 0)
                        {
                            if (httpRequest.Files.Count > 0)
                            {
                                string uploaded_Path = string.Format(Common.Common.JobcardPdiFilesSavePath, model.CompanyId, model.DealerId);
                                // Passes the generated names and a folder built from the company
                                // and dealer ids.
                                FileUploadHelper.UploadMultiFiles(HttpContext.Current, uploaded_Path, UploadedFiles, 0);
                            }
                            response.Type = Common.Common.SuccessResponse;
                            response.Text = result.ToString();
                        }
                        else if (result == -99)
                        {
                            // -99 is a service error, -1 an invalid user and -2 an invalid job
                            // card; any other non-positive value gives a generic failure.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (result == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (result == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard");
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

            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveJobcardPdiAttachments", ex);
            }


            return response;
        }
        #endregion Add Jobcard Change Status Pdi Files
        #region 
        /// <summary>
        /// Adds a stage-two complaint to a job card, with optional images, parsing the "photo" form
        /// field as M_AddServiceJobCardStage1Complaint. Unlike the PDI action, it works without
        /// files: validation only runs when files are posted, and otherwise ValidateFileResult
        /// stays empty.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Zalbevan.CDMS.BusinessModel.Account.Response))]
        [Route("AddServiceJobCardStage2Complaint")]
        public BusinessModel.Account.Response AddServiceJobCardStage2Complaint()
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                log.Info(string.Format("Start AddServiceJobCardStage2Complaint: {0}", "Method"));
               
                var httpRequest = HttpContext.Current.Request;


                if (httpRequest.Form.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    return response;
                }

                string data = Convert.ToString(httpRequest.Form["photo"]);
                log.Info(string.Format("AddServiceJobCardStage2Complaint: {0}", data));
                log.Info(string.Format("File count in AddServiceJobCardStage2Complaint : {0}", httpRequest.Files.Count));
                var model = new JavaScriptSerializer().Deserialize<M_AddServiceJobCardStage1Complaint>(data);
                string ValidateFileResult = string.Empty;
                if (httpRequest.Files.Count > 0)
                {
                    ValidateFileResult = FileUploadHelper.ValidateMultiFiles(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                }
                // Either a validation message or a bad model skips the service call, and
                // CustComplaintGroupId must also be positive. The branches below report the
                // validation message first, then InvalidInput.
                if (string.IsNullOrEmpty(ValidateFileResult) && model != null && model.CompanyId > 0 && model.DealerId > 0 && model.BranchId > 0 && model.UserId > 0 && model.JobCardId > 0 && model.CustComplaintGroupId > 0)
                {
                    log.Info(string.Format("Validate step 1 in AddServiceJobCardStage2Complaint : {0}", "true"));
                    // One Random is shared by all names generated in the loop.
                    Random rnd = new Random();
                    List<string>UploadedFiles = new List<string>();
                    
                    if (httpRequest.Files.Count > 0 && model.FilesCnt > 0)
                    {
                        log.Info(string.Format("Validate step 2 in AddServiceJobCardStage2Complaint : {0}", "true"));
                        for (int i = 0; i < model.FilesCnt; i++)
                        {
                            var postedFile = httpRequest.Files[i];
                            log.Info(string.Format("Files in AddServiceJobCardStage2Complaint : {0}", postedFile));
                            var extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                            // Names are ticks, underscore, random number and extension, without
                            // the loop index, for example 638000000000000000_42.jpg.
                            string Filename = DateTime.Now.Ticks.ToString() + "_" + rnd.Next().ToString() + extension;
                            UploadedFiles.Add(Filename);
                        }
                        model.Files = string.Join("|", UploadedFiles);

                    }
                    // As with PDI attachments, files are saved only after a positive result, which
                    // is returned in Text.
                    int result = _ServiceManagementService.AddServiceJobCardStage2Complaint(model);
                    log.Info(string.Format("AddServiceJobCardStage2Complaint result: {0}", result));
                    if (result > 0)
                    {
                        if (httpRequest.Files.Count > 0)
                        {
                            string uploaded_Path = string.Format(Common.Common.JobcardCmplSavePath, model.CompanyId, model.DealerId);
                            FileUploadHelper.UploadMultiFiles(HttpContext.Current, uploaded_Path, UploadedFiles, 0);
                        }
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = result.ToString();
                    }
                    else if (result == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (result == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (result == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard");
                    }
                    else if (result == -3)
                    {
                        // -3 is a job card in a stage that does not accept complaints, -4 an
                        // invalid complaint and -5 a duplicate of a complaint already entered.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard should be in Stage \"I or II or Close\" to add complaint");
                    }
                    else if (result == -4)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid complaint");
                    }
                    else if (result == -5)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Same complaint already entered");
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }

                }
                else if (ValidateFileResult != "")
                {
                    // ValidateFileResult is non-empty only when files were posted and failed
                    // validation.
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, ValidateFileResult);
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }

            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in AddServiceJobCardStage2Complaint", ex);
            }
            return response;
        }
        #endregion
    }
}
