/*
 * Serves four POST endpoints: two multipart uploads (one per record kind), a dealer e-invoice
 * eligibility check and a job card PDF lookup. Each upload reads a JSON payload from a form field,
 * validates the posted file against the image extension and size limits, and checks the ids. It
 * then asks _ServiceManagementService to record a generated file name, and writes the file to disk
 * only after a positive result. Every endpoint reports its outcome in Response.Type, as
 * SuccessResponse or FailResponseFormat filled with a code and message. Any exception is caught,
 * logged through log, and returned as a generic error.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveProcessLRFile")]
        public Response SaveProcessLRFile()
        {
            log.Info("SaveProcessLRFile Start");
            Response response = new Response();
            // Text starts empty so every failure branch returns "" rather than null; only the
            // success branch replaces it with the file's public path.
            response.Text = "";
            try
            {
                var httpRequest = HttpContext.Current.Request;
                // A form field and at least one file are both required; if either is missing, the
                // request is rejected before any deserialization or validation.
                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    // The record metadata arrives as JSON in the "processLR" form field next to
                    // the file; a payload that cannot be deserialized throws and ends in the catch
                    // block as an error response.
                    string processLrJson = Convert.ToString(httpRequest.Form["processLR"]);
                    JavaScriptSerializer oSerializer = new JavaScriptSerializer();
                    M_Process_LR_File_Request file = oSerializer.Deserialize<M_Process_LR_File_Request>(processLrJson);
                    // ValidateFile checks the uploaded file against the image extension list and
                    // size limit; a null or empty result means the file passed, otherwise the text
                    // is the message sent back to the client.
                    string errorMsg = Common.FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    // Every id must be positive and the file must have passed validation before
                    // anything is saved.
                    if (file != null && file.CompanyId > 0 && file.DealerId > 0 && file.UserId > 0 && file.ProcessLR_Id > 0 && string.IsNullOrEmpty(errorMsg))
                    {
                        HttpPostedFile hpf = httpRequest.Files[0];
                        // The extension runs from the last dot and is lowercased, so "Scan.JPG"
                        // gives ".jpg"; a name with no dot makes LastIndexOf return -1, Substring
                        // throws, and the catch reports an error.
                        string extension = hpf.FileName.Substring(hpf.FileName.LastIndexOf('.')).ToLower();
                        // The client's file name is discarded and replaced by the current tick
                        // count plus the extension, for example "638000000000000000.jpg".
                        string filenametosave = DateTime.Now.Ticks.ToString() + extension;
                        file.FileName = filenametosave;
                        // The name is recorded through the service before the file is written, so
                        // the file reaches disk only when the service accepts the record.
                        int result = _ServiceManagementService.SaveProcessLrFile(file);
                        // Result codes: positive is success, -99 is a service error, -1 an invalid
                        // user, -2 an invalid ProcessLr; any other non-positive value such as 0 or
                        // -3 matches no branch and leaves Type unset with an empty Text.
                        if (result > 0)
                        {
                            // The file goes to the save location, while the client gets the get
                            // path joined with the same generated name, not the disk location.
                            Common.FileUploadHelper.UploadFile(HttpContext.Current, Common.Common.ProcessLrSavePath, filenametosave, 0);
                            response.Text = Common.Common.ProcessLrGetPath + filenametosave;
                            response.Type = Common.Common.SuccessResponse;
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
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid ProcessLr");
                        }
                    }
                    else if (errorMsg != "")
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, (errorMsg));
                    }
                    else
                    {
                        // The ids were invalid while the file itself passed validation.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveProcessLrFile", ex);
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("SaveProcessLrFile End");
            return response;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveWarrantyClaimFile")]
        public Response SaveWarrantyClaimFile()
        {
            log.Info("SaveWarrantyClaimFile Start");
            Response response = new Response();
            response.Text = "";
            try
            {
                var httpRequest = HttpContext.Current.Request;
                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    // Same flow as the ProcessLR upload, but the JSON comes from the
                    // "WarrantyClaim" form field and the id checked is Claim_Id.
                    string wclaim = Convert.ToString(httpRequest.Form["WarrantyClaim"]);
                    JavaScriptSerializer oSerializer = new JavaScriptSerializer();
                    M_Save_Warranty_Claim_File_Request file = oSerializer.Deserialize<M_Save_Warranty_Claim_File_Request>(wclaim);
                    log.Info(String.Format("file.FileNo: {0}", Convert.ToString(file.FileNo)));
                    log.Info(String.Format("DateTime.Now.Ticks: {0}", Convert.ToString(DateTime.Now.Ticks)));

                    string errorMsg = Common.FileUploadHelper.ValidateFile(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                    if (file != null && file.CompanyId > 0 && file.DealerId > 0 && file.UserId > 0 && file.Claim_Id > 0 && string.IsNullOrEmpty(errorMsg))
                    {
                        HttpPostedFile hpf = httpRequest.Files[0];
                        log.Info(String.Format("DateTime.Now.Ticks: {0}", Convert.ToString(hpf)));
                        string extension = hpf.FileName.Substring(hpf.FileName.LastIndexOf('.')).ToLower();
                        // The stored name is prefixed with the claim's FileNo, so FileNo 45 with
                        // extension ".jpg" gives "45_<ticks>.jpg".
                        string filenametosave = Convert.ToString(file.FileNo) + "_" + DateTime.Now.Ticks.ToString() + extension;
                        file.FileName = filenametosave;

                        // SaveClaimFile uses the same result codes as SaveProcessLrFile, with -2
                        // meaning an invalid claim.
                        int result = _ServiceManagementService.SaveClaimFile(file);
                        if (result > 0)
                        {
                            // Claim files use their own save and get paths, separate from the
                            // ProcessLR ones.
                            Common.FileUploadHelper.UploadFile(HttpContext.Current, Common.Common.ClaimFileSavePath, filenametosave, 0);
                            response.Text = Common.Common.ClaimFileGetPath + filenametosave;
                            response.Type = Common.Common.SuccessResponse;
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
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid claim");
                        }
                    }
                    else if (errorMsg != "")
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, (errorMsg));
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveWarrantyClaimFile", ex);
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("SaveWarrantyClaimFile End");
            return response;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("DealerEligibilityCheck")]
        public Response DealerEligibilityCheck(M_UserDetails userDetails)
        {
            Response response = new Response();
            try
            {
                // The service decides eligibility from the user details; a null result would throw
                // on IsEligible and be returned as an error.
                Zalbevan.CDMS.BusinessModel.Service.DealerEivoiceEligiblity rout = _ServiceManagementService.DealerEligibilityCheckService(userDetails);
                // Both branches assign EInvoiceMessage, so Message ends the same whatever
                // IsEligible holds.
                if (rout.IsEligible)
                {
                    rout.Message = Common.ResponseMessage.EInvoiceMessage;
                }
                else
                {
                    rout.Message = Common.ResponseMessage.EInvoiceMessage;
                }
                // The call reports success whether or not the dealer is eligible; the answer
                // itself travels as JSON in Text.
                response.Type = Common.Common.SuccessResponse;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The length cap is raised to Int32.MaxValue so serializing the result is not cut
                // off by the serializer's default limit.
                serializer.MaxJsonLength = Int32.MaxValue;
                response.Text = serializer.Serialize(rout);
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);

                log.Error("Service/DealerEligibilityCheck", ex);

            }
            return response;
        }


        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_GetJobcardPDF")]
        public Response FM_GetJobcardPDF(M_GetJobcardPDF req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Every id must be positive and Stage non-empty before the stage value is
                // examined.
                if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.UserId > 0
                    && req.JobcardId > 0 && !String.IsNullOrEmpty(req.Stage))
                {
                    // Only the exact strings "1", "2" and "C" are accepted; the match is
                    // case-sensitive, so "c" is rejected as invalid input.
                    if (req.Stage == "1" || req.Stage == "2" || req.Stage == "C")
                    {
                        string ResType = string.Empty;
                        string pdfName = string.Empty;
                        string email = string.Empty;
                        // FM_GetJobcardPDFUrl returns the PDF path and fills ResType through a ref
                        // parameter; a non-empty path means success, otherwise a non-empty ResType
                        // is passed on unchanged as the response type.
                        string filepath = FM_GetJobcardPDFUrl(req, ref ResType, ref email, ref pdfName);
                        if (!String.IsNullOrEmpty(filepath))
                        {
                            response.Type = Common.Common.SuccessResponse;
                            response.Text = filepath;
                        }
                        else if (!String.IsNullOrEmpty(ResType))
                        {
                            response.Type = ResType;
                        }
                        else
                        {
                            // Neither a path nor a response type came back, so a generic failure
                            // message is returned.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised inside FM_GetJobcardPDFUrl, becomes an error
                // response with an empty Text.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);

                log.Error("Error in GetJobcardPDF", ex);

            }
            return response;
        }

    }
}
