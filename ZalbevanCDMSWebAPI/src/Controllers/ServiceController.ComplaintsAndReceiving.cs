/*
 * Serves five POST actions of the service controller: reading a tractor's past service history and
 * its receiving status by chassis number, adding a complaint or an accessory with optional images
 * to a job card, and saving a tractor receiving. Each action checks its ids, calls the shared
 * _ServiceManagementService, and maps the service's list or integer result into a Response. Type
 * is either SuccessResponse or a FailResponseFormat string, and any exception is logged and turned
 * into a generic error. The job card actions read JSON from a multipart form field, name the files
 * before the service call and write them only after it succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System.Web.Script.Serialization;
using Zalbevan.CDMS.BusinessModel.Account;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        /// <summary>
        /// Returns the tractor's past service records as a JSON string in Text; a null or empty
        /// result is reported as no data rather than as success.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetTractorPastServiceHist")]
        public Response GetTractorPastServiceHist(M_GetTractorCustomerDetails req)
        {
            // Text starts empty so that every failure path returns an empty string rather than
            // null; only the success paths overwrite it.
            Response response = new Response();
            response.Text = "";
            try
            {
                // All four ids must be positive and the chassis number non-empty. A null body,
                // such as one that could not be bound to the model, fails here as invalid input
                // instead of throwing further down.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && !string.IsNullOrEmpty(req.ChasisNo))
                {
                    var res = _ServiceManagementService.GetTractorPastServiceHist(req);

                    // Both null and an empty sequence fall through to the no-data message, so
                    // callers never get a success carrying an empty list.
                    if (res != null && res.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        // Raising the limit to Int32.MaxValue keeps the serializer's default
                        // maximum length from throwing on a long history, which would otherwise
                        // end in the catch block.
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(res);
                    }
                    else
                    {
                        // FailResponseFormat packs both the response code and the message into
                        // Type, while Text stays empty.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised inside the service call, becomes the generic
                // error response; the details go only to the log.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorPastServiceHist", ex);
            }
            return response;
        }


        /// <summary>
        /// Adds a customer complaint to a job card from a multipart form. The request object
        /// arrives as JSON in the jobcardcomplaint field and optional images come as posted files;
        /// on success the new id is returned in Text.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("AddServiceJobCardStage1Complaint")]
        public Response AddServiceJobCardStage1Complaint()
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                log.Info(string.Format("Start AddServiceJobCardStage1Complaint: {0}", "Service"));
                // The request is read through HttpContext because the action has no bound
                // parameter, and the form fields and files are taken straight from the raw
                // request.
                var httpRequest = HttpContext.Current.Request;
                // A request with no form fields at all is rejected before any parsing happens.
                if (httpRequest.Form.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    string objM_AddServiceJobCardStage1Complaint = Convert.ToString(httpRequest.Form["jobcardcomplaint"]);

                    // The raw JSON and the file count are logged before deserializing, so a
                    // request that fails to parse still leaves its input in the log.
                    log.Info(string.Format("AddServiceJobCardStage1Complaint: {0}", objM_AddServiceJobCardStage1Complaint));
                    log.Info(string.Format("File count AddServiceJobCardStage1Complaint: {0}", httpRequest.Files.Count));

                    // If the form lacks this field, the string passed to Deserialize is null and
                    // the call throws, which the catch block reports as the generic error.
                    M_AddServiceJobCardStage1Complaint req = new JavaScriptSerializer().Deserialize<M_AddServiceJobCardStage1Complaint>(objM_AddServiceJobCardStage1Complaint);
                    string validateFiles = string.Empty;
                    // File checks run only when files were posted. An empty result means every
                    // file passed the allowed image extensions and size limit; otherwise it holds
                    // the message that is sent back.
                    if (httpRequest.Files.Count > 0)
                    {
                        validateFiles = FileUploadHelper.ValidateMultiFiles(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    }
                    // A complaint needs positive ids and a complaint group, plus either a selected
                    // complaint id or a free-text description; one of the two is enough.
                    if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.UserId > 0 && req.JobCardId > 0 && req.CustComplaintGroupId > 0 && (req.CustComplaints>0 || !string.IsNullOrEmpty(req.CustComplaintDecp)))
                    {
                        if (string.IsNullOrEmpty(validateFiles))
                        {
                            log.Info(string.Format("Validate Step 1 AddServiceJobCardStage1Complaint: {0}", "true"));

                            List<string> arr = new List<string>();
                            // Names are generated only when files were posted and the request
                            // declares a positive FilesCnt. The loop follows FilesCnt, so a count
                            // larger than the number of uploaded files makes Files[i] throw and
                            // ends in the generic error.
                            if (httpRequest.Files.Count > 0 && req.FilesCnt > 0)
                            {
                                log.Info(string.Format("Validate Step 2 AddServiceJobCardStage1Complaint: {0}", "true"));
                                for (int i = 0; i < req.FilesCnt; i++)
                                {
                                    var rndNumber = new Random();
                                    var postedFile = httpRequest.Files[i];
                                    log.Info(string.Format("Files Step 5 AddServiceJobCardStage1Complaint: {0}", postedFile.FileName));

                                    // The extension is everything from the last dot onward,
                                    // lower-cased. A file name without a dot makes Substring(-1)
                                    // throw, which also ends in the catch block.
                                    var extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                                    // Example: with Ticks 1000, i = 2, a random value of 77 and
                                    // "photo.PNG", the stored name becomes "10002_77.png", because
                                    // the loop index is appended straight after the ticks with no
                                    // separator.
                                    string filename = DateTime.Now.Ticks.ToString() + i + "_" + rndNumber.Next().ToString() + extension;
                                    log.Info(string.Format("Files name Step 6 AddServiceJobCardStage1Complaint: {0}", filename));
                                    arr.Add(filename);
                                }
                                // The names are joined with '|' into req.Files so the service
                                // stores them with the complaint. The same arr list is used later
                                // to write the files under these names, so both must keep the same
                                // order.
                                req.Files = string.Join("|", arr);
                            }

                            // The service returns a positive id on success or a negative code,
                            // which the chain below maps to messages. Any code not listed,
                            // including zero, gives the generic "Some issue occured" failure.
                            int resp = _ServiceManagementService.AddServiceJobCardStage1Complaint(req);
                            log.Info(string.Format("AddServiceJobCardStage1Complaint result: {0}", resp));


                            if (resp > 0)
                            {
                                // Files are written only after the service accepted the complaint,
                                // so a rejected request puts nothing on disk. The folder comes
                                // from JobcardCmplSavePath filled with the company and dealer ids.
                                if (httpRequest.Files.Count > 0)
                                {
                                    string savepath = string.Format(Common.Common.JobcardCmplSavePath, req.CompanyId, req.DealerId);
                                    FileUploadHelper.UploadMultiFiles(HttpContext.Current, savepath, arr, 0);
                                }
                                response.Type = Common.Common.SuccessResponse;
                                // Text carries the service's positive id as a decimal string.
                                response.Text = resp.ToString();
                            }
                            else if (resp == -99)
                            {
                                // Only -99 is reported with ResponseCode.Error; the other negative
                                // codes are treated as ordinary failures.
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                            }
                            else if (resp == -1)
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                            }
                            else if (resp == -2)
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard");
                            }
                            else if (resp == -3)
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard should be in Stage \"I or II or Close\" to add complaint");
                            }
                            else if (resp == -4)
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid complaint");
                            }
                            else if (resp == -5)
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Same complaint already entered");
                            }
                            else
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                            }
                        }
                        else
                        {
                            // The ids were valid but the files were rejected, so the validator's
                            // own message is returned.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, validateFiles);
                        }
                    }
                    else if (validateFiles != "")
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, validateFiles);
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
                log.Error("Error in AddServiceJobCardStage1Complaint", ex);
            }
            return response;
        }


        /// <summary>
        /// Adds an accessory to a job card using the same multipart pattern as the complaint
        /// action, with the JSON in the jobcardaccessory field and optional images as posted files.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("AddServiceJobCardStage1Accessory")]
        public Response AddServiceJobCardStage1Accessory()
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                var httpRequest = HttpContext.Current.Request;
                if (httpRequest.Form.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    string objM_AddServiceJobCardStage1Accessory = Convert.ToString(httpRequest.Form["jobcardaccessory"]);
                    log.Info(string.Format("AddServiceJobCardStage1Accessory: {0}", objM_AddServiceJobCardStage1Accessory));

                    M_AddServiceJobCardStage1Accessory req = new JavaScriptSerializer().Deserialize<M_AddServiceJobCardStage1Accessory>(objM_AddServiceJobCardStage1Accessory);
                    string validateFiles = string.Empty;
                    if (httpRequest.Files.Count > 0)
                    {
                        validateFiles = FileUploadHelper.ValidateMultiFiles(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    }
                    // File validity is part of this single condition. The branches below still
                    // return the file message first whenever validation failed, whatever the ids
                    // were.
                    if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.UserId > 0 && req.JobCardId > 0 && req.AccessoryId > 0 && string.IsNullOrEmpty(validateFiles))
                    {
                        // One Random instance serves the whole loop, and the name has no loop
                        // index: ticks, underscore, random number, extension. For example, ticks
                        // 1000, a random value of 77 and "a.JPG" give "1000_77.jpg".
                        var rnd = new Random();
                        List<string> arr = new List<string>();
                        if (httpRequest.Files.Count > 0 && req.FilesCnt > 0)
                        {
                            // As in the complaint action, the loop follows FilesCnt rather than
                            // the number of posted files, and a file name with no dot throws into
                            // the catch block.
                            for (int i = 0; i < req.FilesCnt; i++)
                            {
                                var postedFile = httpRequest.Files[i];

                                var extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                                string filename = DateTime.Now.Ticks.ToString() + "_" + rnd.Next().ToString() + extension;
                                arr.Add(filename);
                            }
                            req.Files = string.Join("|", arr);
                        }

                        // The result codes match the complaint action only up to -3. Here -4, -5
                        // and -6 mean an invalid accessory edit, an invalid accessory and a
                        // duplicate accessory.
                        int resp = _ServiceManagementService.AddServiceJobCardStage1Accessory(req);
                        log.Info(string.Format("AddServiceJobCardStage1Accessory result: {0}", resp));

                        if (resp > 0)
                        {
                            if (httpRequest.Files.Count > 0)
                            {
                                // The files are saved under JobcardAccSavePath only after a
                                // positive result, using the names already stored through
                                // req.Files.
                                string savepath = string.Format(Common.Common.JobcardAccSavePath, req.CompanyId, req.DealerId);
                                FileUploadHelper.UploadMultiFiles(HttpContext.Current, savepath, arr, 0);
                            }
                            response.Type = Common.Common.SuccessResponse;
                            response.Text = resp.ToString();
                        }
                        else if (resp == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (resp == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (resp == -2)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid jobcard");
                        }
                        else if (resp == -3)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard should be in Stage \"I or II or Close\" to add accessory");
                        }
                        else if (resp == -4)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid jobcard accessory edit");
                        }
                        else if (resp == -5)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invaid accessory");
                        }
                        else if (resp == -6)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Same accessory already entered");
                        }
                        else
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else if (validateFiles != "")
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, validateFiles);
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
                log.Error("Error in AddServiceJobCardStage1Accessory", ex);
            }
            return response;
        }


        /// <summary>
        /// Checks by chassis number whether a tractor can be received at the caller's branch.
        /// Besides the details, the service returns a status code and a related name through ref
        /// parameters, and many failure messages use that name.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetTractorReceivingDetails")]
        public Response GetTractorReceivingDetails(M_GetTractorCustomerDetails req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && !string.IsNullOrEmpty(req.ChasisNo))
                {
                    int respId = 0;
                    // frName starts as "NA", so any message built from it shows "NA" if the
                    // service leaves it unchanged.
                    string frName = "NA";
                    // A missing GRNCategoryCode is set to "B" on the request object itself before
                    // the service sees it.
                    if(string.IsNullOrEmpty(req.GRNCategoryCode))
                    {
                        req.GRNCategoryCode = "B";
                    }
                    var res = _ServiceManagementService.GetTractorReceivingDetails(req, ref respId, ref frName);

                    // Success needs both a positive status and a non-null result; a positive
                    // status with a null result falls through to the final else.
                    if (respId > 0 && res != null)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(res);
                    }
                    else if (respId == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (respId == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (respId == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor received but pending for PDI");
                    }
                    else if (respId == -3)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis number is in '" + frName + "'  dealer's stock. Please perform Stock Transfer.");
                    }
                    else if (respId == -4)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is in your Stock.");
                    }
                    else if (respId == -5)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number already in stock at another branch.");
                    }
                    else if (respId == -6)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is pending for PDI at another branch.");
                    }
                    else if (respId == -7)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor chassis no is wrong.");
                    }
                    else if (respId == -8)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Scanned Tractor marked as sold in SAP Table.");
                    }
                    else if (respId == -9)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is transferred to '" + frName + "' Dealership");
                    }
                    else if (respId == -10)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is transferred to '" + frName + "' Branch");
                    }
                    else if (respId == -11)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No Transfer found for this Chassis Number");
                    }
                    else if (respId == -12)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to  '" + frName + "'");
                    }
                    else if (respId == -13)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is not billed to your dealership.");
                    }
                    else if (respId == -14)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor billed to '" + frName + "'");
                    }
                    else if (respId == -15)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor received at '" + frName + "'   but PDI is pending ");
                    }
                    else if (respId == -16)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is in'" + frName + "' stock ");
                    }
                    else if (respId == -17)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to you check Dealer option");
                    }
                    else if (respId == -19)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor is in'" + frName + "' stock ");
                    }
                    else if (respId == -20)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This tractor has been transferred to you check Branch option");
                    }
                    else if (respId == -21)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor is Allotted to " + frName);
                    }
                    else if (respId == -22)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor is in Allotment of " + frName);
                    }
                    else if (respId == -23)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor has been Delivered to " + frName);
                    }
                    else if (respId == -24)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Tractor has been Delivered at  " + frName);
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
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetTractorReceivingDetails", ex);
            }
            return response;
        }

        /// <summary>
        /// Records a tractor receiving. A positive result is the new id returned as text, and
        /// negative codes map to messages.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveTractorReceiving")]
        public Response SaveTractorReceiving(M_SaveTractorReceiving req)
        {
            Response response = new Response();
            response.Text = "";

            try
            {
                // These are the same id and chassis checks as the read actions. Other fields are
                // left to the service, which reports problems such as a future ReceivingDate (-5)
                // or a chassis that is already received (-3).
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.CompanyId > 0 && req.DealerId > 0 && !string.IsNullOrEmpty(req.ChasisNo))
                {
                    int res = _ServiceManagementService.SaveTractorReceiving(req);

                    if (res > 0)
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = res.ToString();
                    }
                    else if (res == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (res == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (res == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid To Branch");
                    }
                    else if (res == -3)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "This Chassis Number is already received/in stock.");
                    }
                    else if (res == -4)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Tractor Receiving.");
                    }
                    else if (res == -5)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "ReceivingDate cannot be greater than current date");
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
            catch (Exception ex)
            {
                // As in the other actions, an exception returns ResponseCode.Error with the
                // generic message, and the details go only to the log.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveTractorReceiving", ex);
            }
            return response;
        }
    }
}
