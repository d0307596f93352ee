/*
 * Turns machinery pre-delivery inspection (PDI) records into PDF reports and serves the related
 * list, save, upload, email and checklist endpoints. Each public action checks the request ids and
 * then calls _ServiceManagementService. It maps the status codes or rows that come back into a
 * Response: Type holds the success marker or a formatted failure, and Text holds JSON or stays
 * empty. GetMachineryPDIPDFUrl fills an HTML template from the PDI details, renders it to a PDF
 * and records the new file name, and SendMachineryPDIEmail calls it before mailing that file on a
 * background thread. The attachment upload first builds file names, saves them through the service
 * and only then writes the files to disk.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;
using Account = Zalbevan.CDMS.BusinessModel.Account;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// This method is used to generate machinery PWI PDF and return PDF path and file name. It is called from SaveMachineryPDI and SendMachineryPDIEmail
        /// </summary>
        /// <param name="req">{"USER_ID":568,"COMPANY_ID":5,"DEALER_ID":434,"BRANCH_ID":86,"PDI_ID":3190}</param>
        /// <param name="msg">Msg return by reference</param>
        /// <param name="email">return by reference email address of DSE</param>
        /// <param name="pdf_name">name of pdf by reference</param>
        /// <returns>PDF path</returns>
        private string GetMachineryPDIPDFUrl(M_GetPDIPDF req, ref string msg, ref string email, ref string pdf_name)
        {
            // pdf_path stays empty unless a PDF is built or an earlier one is found. msg is
            // written only when something fails, and it can be filled even when pdf_path is set,
            // namely when recording the new file name fails.
            string pdf_path = string.Empty;
            try
            {
                // A null request or any id of zero or below gives InvalidInput without calling the
                // service.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.PDIId > 0)
                {
                    // result is seeded with -2, the code mapped to "Invalid PDI" below. The
                    // service reports its outcome through it and also hands back pdf_name and the
                    // email address by reference.
                    int result = -2;
                    M_PDI_Details obj = _ServiceManagementService.GetMachineryPDIDetails(req, ref result, ref pdf_name, ref email);

                    // A positive result with details builds a fresh PDF. A result of 0 instead
                    // joins the pdf_name the service returned to the get path, so the file is not
                    // regenerated. Each negative code maps to its own message.
                    if (result > 0 && obj != null)
                    {
                        // MapPath goes through HttpContext.Current, so this only works inside a
                        // live request. Outside one, or when the template file is missing, the
                        // exception lands in the catch below.
                        string html = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.MachineryPDIHtmlPath));
                        string checklist_html = string.Empty;

                        // Placeholders are replaced literally, one after another. A null field
                        // value simply removes its placeholder, because string.Replace treats a
                        // null replacement as empty. DealerGST is the exception: ToUpper on null
                        // throws and ends in the catch.
                        html = html.Replace("[logo]", Common.Common.LogoPath);
                        html = html.Replace("[dlr_name]", obj.DealerName);
                        html = html.Replace("[dlr_loc]", obj.DealerLocation);
                        html = html.Replace("[dlr_gst]", obj.DealerGST.ToUpper());
                        html = html.Replace("[dlr_adrs]", obj.DealerAddress);
                        html = html.Replace("[dlr_pin]", obj.DealerPincode);
                        html = html.Replace("[dlr_phno]", obj.DealerPhoneNo);
                        html = html.Replace("[trnsptr_name]", obj.TransportName);
                        html = html.Replace("[dlr_code]", obj.DealerCode);
                        html = html.Replace("[veh_reg_no]", obj.VehRegNo);
                        html = html.Replace("[pdi_no]", obj.PDINo);
                        html = html.Replace("[trnsptr_grn_no]", obj.TransportGRNNo);
                        html = html.Replace("[rcvng_date]", obj.ReceivingDate);
                        html = html.Replace("[tr_inv_no]", obj.InvoiceNo);
                        html = html.Replace("[tr_inv_date]", obj.InvoiceDate);
                        html = html.Replace("[pdi_done_by]", obj.PDIDoneBy);
                        html = html.Replace("[chasis_no]", obj.ChasisNo);
                        html = html.Replace("[eng_no]", obj.EngineNo);
                        html = html.Replace("[tr_model]", obj.Model);
                        html = html.Replace("[fip_no]", obj.FIPNo);
                        html = html.Replace("[btry_no]", obj.BatteryNo);
                        html = html.Replace("[btry_name]", obj.BatteryName);
                        html = html.Replace("[lf]", obj.LeftFront);
                        html = html.Replace("[lr]", obj.LeftRear);
                        html = html.Replace("[rf]", obj.RightFront);
                        html = html.Replace("[rr]", obj.RightRear);
                        html = html.Replace("[date]", obj.Date);
                        html = html.Replace("[time]", obj.Time);
                        html = html.Replace("[user]", obj.CreatedBy);
                        html = html.Replace("[driver_name]", obj.DriverName);
                        html = html.Replace("[pdi_hours]", obj.PDIHours);
                        // A CRLF pair, a lone CR or a lone LF each become one HTML break, so
                        // "a\r\nb\nc" turns into "a<br />b<br />c". Null Observations would make
                        // Regex.Replace throw.
                        html = html.Replace("[observations]", Regex.Replace(obj.Observations, @"\r\n?|\n", "<br />"));

                        //added checklists
                        if (obj.CheckList != null && obj.CheckList.Any())
                        {
                            // The row template is read once, and one filled copy of it is appended
                            // per checklist entry, in list order.
                            StringBuilder sb = new StringBuilder();
                            string checklist_item = System.IO.File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.TractorPDIItemHtmlPath));

                            foreach (var item in obj.CheckList)
                            {
                                // Each copy gets the row's serial number, name and remarks. For
                                // example, an entry with SrNo 3 puts "3" where "[srl_no]" stood.
                                sb.Append(checklist_item.Replace("[srl_no]", item.SrNo.ToString()).Replace("[chklst_name]", item.Name).Replace("[chklst_remarks]", item.Remarks));
                            }

                            checklist_html = sb.ToString();
                        }
                        // This runs even when there is no checklist, so the placeholder is
                        // replaced with an empty string rather than left in the output.
                        html = html.Replace("[chklst_items]", checklist_html);

                        // Both paths are formatted with the company id first and the dealer id
                        // second. basePath is where the file is written, and path is the form
                        // handed back to callers. SendMachineryPDIEmail rebuilds the disk path
                        // from the same save-path format.
                        string basePath = string.Format(Common.Common.TractorPDISavePath, req.CompanyId, req.DealerId);
                        string path = string.Format(Common.Common.TractorPDIGetPath, req.CompanyId, req.DealerId);
                        // Overwrites the caller's pdf_name. The tick count differs from call to
                        // call, so a regenerated report gets a new name instead of replacing the
                        // earlier file.
                        pdf_name = string.Format("{0}_{1}_{2}.pdf", Common.Common.AlphaNumericOnly(obj.ChasisNo), Common.Common.AlphaNumericOnly(obj.PDINo), DateTime.Now.Ticks.ToString());
                        // An empty return from the PDF helper is treated as a failed render below.
                        pdf_path = FileUploadHelper.SaveHTMLtoPDF(html, basePath, pdf_name, path);

                        if (!string.IsNullOrEmpty(pdf_path))
                        {
                            // Stores the new file name against the PDI through the service. A
                            // negative result leaves pdf_path set but fills msg, and
                            // SendMachineryPDIEmail treats that as a failure.
                            result = _ServiceManagementService.UpdatePDIPDF(req, pdf_name);
                            if (result < 0)
                                msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, "Issue while updating PDF");
                        }
                        else
                        {
                            msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, "Issue while generating PDF");
                        }
                    }
                    else if (result == 0)
                        pdf_path = string.Format(Common.Common.TractorPDIGetPath, req.CompanyId, req.DealerId) + pdf_name;
                    else if (result == -99)
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                    else if (result == -1)
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                    else if (result == -2)
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid PDI");
                    else
                        msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                }
                else
                    msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);

            }
            catch (Exception ex)
            {
                // pdf_path is returned as it stood when the exception hit, while msg carries the
                // Error response.
                msg = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetMachineryPDIDetails", ex);
            }
            return pdf_path;
        }
        /// <summary>
        /// This api allow you to list out machinery Non PDI list
        /// </summary>
        /// <param name="req">*USER_ID, *COMPANY_ID, *DEALER_ID, *BRANCH_ID, From_date, TO_Date, Rtn_Type</param>
        /// <returns>List of machinery Non PDI</returns>
        /// <response code="1">Success Record found</response>
        /// <response code="0">No Data Found</response>
        /// <response code="-1">Invalid</response>
        /// <response code="-99">Error occured.</response>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("GetMachineryNonPDIList")]
        public Account.Response GetMachineryNonPDIList(M_Get_Non_PDI_Request req)
        {
            // Text starts empty, so every failure path returns empty Text and the outcome travels
            // in Type alone.
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                // Both dates are optional, but a date that is given must parse in the FullDateDB
                // format. Otherwise the request is rejected before the service is called.
                if (req != null && req.UserId > 0
                     && req.CompanyId > 0
                    && req.DealerId > 0 && req.BranchId > 0 && (string.IsNullOrEmpty(req.FromDate) || Common.Common.IsValidDate(req.FromDate, Common.Common.FullDateDB)) && (string.IsNullOrEmpty(req.ToDate) ||  Common.Common.IsValidDate(req.ToDate, Common.Common.FullDateDB))
                   )
                {
                    // Empty date strings are turned into null, so the service receives null for a
                    // missing bound rather than an empty string.
                    if (string.IsNullOrEmpty(req.FromDate))
                        req.FromDate = null;
                    if (string.IsNullOrEmpty(req.ToDate))
                        req.ToDate = null;

                    List<M_Non_PDI_Tractor> lst = _ServiceManagementService.GetMachineryNonPDIList(req);

                    // A null or empty list is reported as a NoData failure, not as a success with
                    // an empty array.
                    if (lst != null && lst.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer ser = new JavaScriptSerializer();
                        // The limit is raised because the serializer's default maximum length
                        // would throw on a large list.
                        ser.MaxJsonLength = int.MaxValue;
                        response.Text = ser.Serialize(lst);
                    }
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                }
                else
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
            }
            catch (Exception e)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetMachineryPDIDetails", e);
            }
            return response;
        }

        /// <summary>
        /// This API allow you to save machinery PDI jobcard
        /// </summary>
        /// <param name="req">{"USER_ID":1109,"BRANCH_ID":86,"COMPANY_ID":5,"DEALER_ID":434,"PDI_LIST":[{"PDI_ID":3188,"BAY_ID":5,"MECH_ID":156,"HOURS_USED":1.15,"START_DATE":"2021-12-08 12:45:00","REMARKS":""}]}</param>
        /// <returns>Success message with Status code</returns>
        /// <response code="1">Success Record found</response>
        /// <response code="0">Fail</response>
        /// <response code="-99">Error occured.</response>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("SaveMachineryPDIJobcard")]
        public Account.Response SaveMachineryPDIJobcard(M_PDI_Jobcard_Request req)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                // Every row needs positive PDI, hours, mechanic and bay values plus a start date
                // in FullDateDB format, and one bad row rejects the whole batch. An empty PDIList
                // passes this check, since Any on an empty list is false, and goes on to the
                // service.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.PDIList != null
                   && !req.PDIList.Any(jc => jc.PDIId <= 0 || jc.HoursUsed <= 0 || jc.MechanicId <= 0 || jc.BayId <= 0 || !Common.Common.IsValidDate(jc.ServiceStartDate, Common.Common.FullDateDB)))
                {
                    // The service returns one result per saved row.
                    List<M_PDI_Jobcard_Response> lst = _ServiceManagementService.SaveMachineryPDIJobcard(req);

                    if (lst != null && lst.Any())
                    {
                        // Only the first row's Result decides the outcome. Below 1, that row's
                        // Message becomes the failure text.
                        if (lst.FirstOrDefault().Result >= 1)
                        {
                            response.Type = Common.Common.SuccessResponse;
                            JavaScriptSerializer ser = new JavaScriptSerializer();
                            ser.MaxJsonLength = int.MaxValue;
                            response.Text = ser.Serialize(lst);
                        }
                        else
                            response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, lst.FirstOrDefault().Message);
                    }
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                }
                else
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
            }
            catch (Exception e)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveMachineryPDIJobcard", e);
            }
            return response;
        }
        /// <summary>
        /// This API allows to machinery jobcard pdi attachments upload
        /// </summary>
        /// <param name="req">
        ///* FormData as in multipart/form-data format
        /// photo:file - file
        /// request - in json raw format like as : 
        ///{USER_ID: 0, BRANCH_ID: 0, DEALER_ID: 430, COMPANY_ID: 6, JOBCARD_ID: 15, ATTCH_SET: 3, FILES_CNT: 2 }
        ///</param>
        /// <returns>Result of saving the attachments</returns>
        /// <response code="1">Success.</response>
        /// <response code="0">No Data Found</response>
        /// <response code="-1">Invalid</response>
        /// <response code="-99">Error occured.</response>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("SaveMachineryJobcardPdiAttachments")]
        public Account.Response SaveMachineryJobcardPdiAttachments()
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                log.Info(string.Format("Start SaveMachineryJobcardPdiAttachments: {0}", "service"));
                // The body is multipart form data, so fields and files are read straight from the
                // current request instead of a bound parameter.
                var httpRequest = HttpContext.Current.Request;
                // A request with no form fields at all is rejected as InvalidInput.
                if (httpRequest.Form.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    // The request JSON is read from the form field named "photo" and then
                    // deserialized into the attachment model.
                    var json = Convert.ToString(httpRequest.Form["photo"]);
                    log.Info(string.Format("SaveMachineryJobcardPdiAttachments: {0}", json));
                    log.Info(string.Format("FIle count: {0}", httpRequest.Files.Count));
                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    var obj = ser.Deserialize<M_AddServiceJobCardPDI>(json);
                    // Every uploaded file is checked against the allowed image extensions and the
                    // size limit. An empty string means all of them passed.
                    string errMessage = FileUploadHelper.ValidateMultiFiles(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    if (httpRequest.Files.Count > 0)
                    {
                        // All ids must be positive and the file check must have passed. A failed
                        // file check reports its own message, and other failures report
                        // InvalidInput.
                        if (obj != null && obj.CompanyId > 0 && obj.DealerId > 0 && obj.BranchId > 0 && obj.UserId > 0 && obj.JobCardId > 0 && errMessage == "")
                        {

                            log.Info(string.Format("Inside validation: {0}", "done"));
                            List<string> data = new List<string>();
                            if (httpRequest.Files.Count > 0 && obj.FilesCnt > 0)
                            {
                                log.Info(string.Format("Inside validation 3: {0}", "1 done"));

                                // The loop count comes from FilesCnt in the client JSON, not from
                                // Files.Count. A FilesCnt larger than the number of uploaded files
                                // makes Files[i] throw into the catch, and a smaller one leaves
                                // the extra files unnamed.
                                for (int i = 0; i < obj.FilesCnt; i++)
                                {
                                    System.Random rd = new System.Random();
                                    log.Info(string.Format("Inside loop: {0}", i));
                                    var postedFile = httpRequest.Files[i];
                                    log.Info(string.Format("Inside loop File: {0}", postedFile));
                                    // The extension is taken from the last dot and lowercased, so
                                    // "Photo.JPG" gives ".jpg". A name with no dot makes
                                    // Substring(-1) throw.
                                    string extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                                    // The name is the tick count, then the loop index, then "_"
                                    // and a random number, then the extension. For example, ticks
                                    // T, index 1 and random 42 give "T1_42.jpg".
                                    string file_name = DateTime.Now.Ticks.ToString() + i.ToString() + "_" + rd.Next().ToString() + extension;
                                    data.Add(file_name);
                                }

                                // The names are joined with "|" into one string, for example
                                // "a.jpg|b.png", and that string is what the service receives.
                                obj.Files = string.Join("|", data);
                                log.Info(string.Format("all files result: {0}", obj.Files));
                            }
                            // The names are saved before any file is written, so a failed save
                            // leaves nothing on disk.
                            int result = _ServiceManagementService.SaveMachineryJobcardPdiAttachments(obj);
                            log.Info(string.Format("SaveMachineryJobcardPdiAttachments result: {0}", result));
                            if (result > 0)
                            {
                                if (httpRequest.Files.Count > 0)
                                {
                                    string basePath = string.Format(Common.Common.JobcardPdiFilesSavePath, obj.CompanyId, obj.DealerId);
                                    // Writes the uploaded files under the company and dealer
                                    // folder, using the generated names in data in the same order
                                    // as the loop produced them.
                                    FileUploadHelper.UploadMultiFiles(HttpContext.Current, basePath, data, 0);
                                }

                                response.Type = Common.Common.SuccessResponse;
                                // On success Text carries the service's numeric result.
                                response.Text = result.ToString();
                            }
                            else if (result == -99)
                                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                            else if (result == -1)
                                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidUser);
                            else if (result == -2)
                                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Jobcard");
                            else
                                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Some issue occured");
                        }
                        else if (errMessage != "")
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, errMessage);
                        }
                        else
                            response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception e)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveMachineryJobcardPdiAttachments", e);
            }
            return response;
        }

        /// <summary>
        /// This API allows to send machinery PDI PDF email to the DSE
        /// </summary>
        /// <param name="req">{"USER_ID":568,"COMPANY_ID":5,"DEALER_ID":434,"BRANCH_ID":86,"PDI_ID":3190}</param>
        /// <returns>status of email</returns>
        /// <response code="1">Success Record found</response>
        /// <response code="0">No Data Found</response>
        /// <response code="-1">Invalid</response>
        /// <response code="-99">Error occured.</response>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("SendMachineryPDIEmail")]
        public Account.Response SendMachineryPDIEmail(M_GetPDIPDF req)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                // Same id check as inside GetMachineryPDIPDFUrl. Failing it here skips the PDF
                // step entirely.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.PDIId > 0)
                {
                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // Builds a new PDF or reuses the recorded one. msg, the recipient email and
                    // the file name all come back by reference.
                    string pdf_path = GetMachineryPDIPDFUrl(req, ref msg, ref email, ref pdf_name);
                    // Sending needs no failure message, a file name and an email address. The
                    // branches below report whichever of these is missing, in that order.
                    if (string.IsNullOrEmpty(msg) && !string.IsNullOrEmpty(pdf_name) && !string.IsNullOrEmpty(email))
                    {
                        string subject = Common.Common.TractorPDISubject;
                        string body = Common.Common.TractorPDIBody;

                        ArrayList al = new ArrayList();
                        String[] mailTo = null;
                        al.Add(email);
                        // mailTo ends up as a one-element array holding the single recipient
                        // address.
                        mailTo = (String[])al.ToArray(typeof(string));

                        // pdf_name is reused to hold the absolute disk path of the attachment. It
                        // is resolved here, on the request thread, because MapPath relies on
                        // HttpContext.Current, which the mail thread would not have.
                        pdf_name = HttpContext.Current.Server.MapPath(string.Format(Common.Common.TractorPDISavePath, req.CompanyId, req.DealerId) + pdf_name);

                        ArrayList al1 = new ArrayList();
                        String[] attach = null;
                        al1.Add(pdf_name);
                        attach = (String[])al1.ToArray(typeof(string));

                        // The mail goes out on a separate thread so the response does not wait.
                        // Success is reported once the thread starts, whether or not delivery
                        // later works, and the surrounding catch does not cover that thread.
                        Thread emailThread = new Thread(delegate ()
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, subject, body, attach);
                        });
                        emailThread.Start();
                        response.Type = Common.Common.SuccessResponse;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                        response.Type = msg;
                    else if (string.IsNullOrEmpty(pdf_name))
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Tractor PDI PDF not found");
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, "Invalid Dealer Email Address");
                }
                else
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
            }
            catch (Exception e)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendMachineryPDIEmail", e);
            }
            return response;
        }

        /// <summary>
        /// This api allow you to list out machinery PDI checklist
        /// </summary>
        /// <param name="req">{"MODEL_ID":1}</param>
        /// <returns>List of PDI checklist checklists</returns>
        /// <response code="1">Success Record found</response>
        /// <response code="0">No record found</response>
        /// <response code="-1">Invalid model id</response>
        /// <response code="-99">Error occured.</response>
        [HttpPost]
        [ResponseType(typeof(Account.Response))]
        [Route("GetMachineryPDIChecklistList")]
        public Account.Response GetMachineryPDIChecklistList(M_Machinery_PDI_Checklist_reuqest req)
        {
            Account.Response response = new Account.Response();
            response.Text = "";
            try
            {
                // Only a positive ModelId is required. No user, dealer or branch id is checked for
                // this list.
                if (req != null && req.ModelId > 0)
                {
                    // The checklist is looked up by model id alone, and a null or empty result
                    // becomes a NoData failure.
                    List<M_Machinery_PDI_Checklist> lst = _ServiceManagementService.MachineryPDIList(req.ModelId);
                    if (lst != null && lst.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer ser = new JavaScriptSerializer();
                        ser.MaxJsonLength = int.MaxValue;
                        response.Text = ser.Serialize(lst);
                    }
                    else
                        response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.NoData);
                }
                else
                    response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
            }
            catch (Exception e)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, Common.ResponseCode.Error, Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetMachineryPDIChecklistList", e);
            }
            return response;
        }
    }
}
