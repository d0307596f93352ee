/*
 * Handles the later stages of a job card through six POST endpoints: emailing the invoice PDF,
 * saving stage-two data, saving the close, listing stock transfers, deleting attached files and
 * saving warranty claims. Each endpoint follows the same path: it checks the request fields, calls
 * the class's _ServiceManagementService (or GetInvoicePDFUrl for the email), and turns the integer
 * status it gets back into a Response. On success Type holds SuccessResponse and Text holds either
 * JSON from JavaScriptSerializer or a short message. Failures put a FailResponseFormat string
 * built from a ResponseCode and a message in Type. Any exception is caught, logged through the
 * shared log field and returned as an Error response, so no endpoint lets an exception escape to
 * the caller.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region SEND EMAIL
        /// <summary>
        /// Method to SendJobcardInvoiceEmail
        /// </summary>
        /// <returns>returns JobcardInvoiceEmail information</returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SendJobcardInvoiceEmail")]
        public Response SendJobcardInvoiceEmail(M_JobcardInvoicePDF_Request req)
        {
            Response response = new Response();
            // Text starts empty so that every failure path returns an empty string rather than
            // null, because only the success branches fill it.
            response.Text = "";
            try
            {
                // All six ids must be positive; a null request or any id of zero or less goes
                // straight to the InvalidInput response without calling GetInvoicePDFUrl.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.JobcardId > 0 && req.InvoiceId > 0)
                {
                    string errorMsg = string.Empty;
                    string dealerEmail = string.Empty;
                    string fileName = string.Empty;

                    // GetInvoicePDFUrl reports its outcome only through the three ref strings,
                    // which start empty so that the checks below can tell which of them it filled.
                    GetInvoicePDFUrl(req, ref errorMsg, ref dealerEmail, ref fileName);

                    // Mailing needs no error, a file name and a dealer email. Otherwise the
                    // branches below are tried in order: a non-empty errorMsg wins, then a missing
                    // file name gives "PDF not found", and only when both of those are fine does a
                    // missing email give "Invalid Dealer Email Address".
                    if (string.IsNullOrEmpty(errorMsg) && !string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(dealerEmail))
                    {
                        string emailSubject = Common.Common.JobcardInvoiceSubject;
                        string emailBody = Common.Common.JobcardInvoiceBody;

                        // SendHtmlMail takes recipients as a string array, so the single dealer
                        // address is wrapped in an ArrayList and converted, giving a one-element
                        // array.
                        ArrayList mailToArrlst = new ArrayList();
                        string[] mailTo = null;
                        mailToArrlst.Add(dealerEmail);
                        mailTo = (string[])mailToArrlst.ToArray(typeof(string));

                        // The bare file name is turned into an absolute server path by formatting
                        // JobcardInvoiceSavePath with CompanyId and DealerId and appending the
                        // name. This runs here on the request thread because HttpContext.Current
                        // is normally null on the new thread started below.
                        fileName = HttpContext.Current.Server.MapPath(string.Format(Zalbevan.CDMS.Common.Common.JobcardInvoiceSavePath, req.CompanyId, req.DealerId) + fileName);

                        ArrayList fileArrlst = new ArrayList();
                        string[] attach = null;
                        fileArrlst.Add(fileName);
                        attach = (string[])fileArrlst.ToArray(typeof(string));
                        // The mail is sent on a separate thread so the request does not wait for
                        // it. The closure captures mailTo, attach, subject and body, which are
                        // already fully built, and an exception thrown inside the thread is
                        // outside this method's try/catch.
                        Thread thread = new Thread(() =>
                        {
                            Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, null, emailSubject, emailBody, attach, 0);
                        });
                        thread.Start();

                        // Success is reported as soon as the thread starts, so it means the mail
                        // was handed off, not that it was delivered.
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = "Jobcard Invoice PDF mailed.";
                    }
                    else if (!string.IsNullOrEmpty(errorMsg))
                    {
                        // The error text from GetInvoicePDFUrl goes into Type as it is, without
                        // FailResponseFormat being applied here.
                        response.Type = errorMsg;
                    }
                    else if (string.IsNullOrEmpty(fileName))
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Jobcard Invoice PDF not found");
                    }
                    else
                    {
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
                // Any exception on the request thread, including from MapPath, ends here; the
                // caller gets the generic Error response and the details go only to the log.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SendJobcardInvoiceEmail", ex);
            }
            return response;
        }
        #endregion

        #region SAVE JOBCARD STAGE2
        /// <summary>
        /// Method to save jobcard stage2
        /// </summary>
        /// <returns>returns jobcard stage2 save response</returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveJobcardStage2")]
        public Response SaveJobcardStage2(List<M_SaveJobcardStage2> req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // A null or empty list is rejected before the per-item check, because Any over an
                // empty list would otherwise let it through.
                if (req != null && req.Any())
                {
                    // Every job card id must be positive; a single item with an id of zero or less
                    // rejects the whole batch and nothing is saved.
                    if (!req.Any(jc => jc.JobcardId <= 0))
                    {
                        int status = 0;
                        // The service returns its result rows and also sets status by ref; both
                        // are needed to choose the response.
                        List<M_SaveServiceJobCardStage2Response> saveRes = _ServiceManagementService.SaveJobcardStage2(req, ref status);

                        // A positive status alone is not enough: the result list must also be
                        // non-null and non-empty, or the code falls through to the status branches
                        // below.
                        if (status > 0 && saveRes != null && saveRes.Any())
                        {
                            // Only the first result row decides success or failure for the whole
                            // batch, and on failure its Message is what the caller sees.
                            if (saveRes.FirstOrDefault().Status >= 1)
                            {
                                response.Type = Common.Common.SuccessResponse;
                                var js = new JavaScriptSerializer();
                                // The serializer's default MaxJsonLength is small, and Serialize
                                // throws InvalidOperationException when the output is longer, so
                                // the limit is raised to allow large result lists.
                                js.MaxJsonLength = Int32.MaxValue;
                                response.Text = js.Serialize(saveRes);
                            }
                            else
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, saveRes.FirstOrDefault().Message);
                            }
                        }
                        else if (status == -99)
                        {
                            // A status of -99 is reported as an Error, unlike the other failures,
                            // which are reported as Fail.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (status == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else
                        {
                            // Reached for any other status, including a positive status with an
                            // empty result list; for example, status 1 with zero rows ends here.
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
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveJobcardStage2", ex);
            }
            return response;
        }
        #endregion

        #region SAVE JOBCARD CLOSE
        /// <summary>
        /// Method to save jobcard close
        /// </summary>
        /// <returns>returns jobcard close save response</returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveJobcardClose")]
        public Response SaveJobcardClose(List<M_SaveJobcardClose> req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                if (req != null && req.Any())
                {
                    // Besides a positive JobcardId, each item must carry a non-null, non-empty
                    // Jobs list; one item without jobs rejects the whole request.
                    if (!req.Any(jc => jc.JobcardId <= 0 || jc.Jobs == null || !jc.Jobs.Any()))
                    {
                        int status = 0;
                        // The status and result handling below matches SaveJobcardStage2, with the
                        // first row's Status of 1 or more meaning success.
                        List<M_CloseServiceJobCardStage2Response> saveRes = _ServiceManagementService.SaveJobcardClose(req, ref status);

                        if (status > 0 && saveRes != null && saveRes.Any())
                        {
                            // As in stage two, the first row speaks for the whole batch.
                            if (saveRes.FirstOrDefault().Status >= 1)
                            {
                                response.Type = Common.Common.SuccessResponse;
                                var js = new JavaScriptSerializer();
                                js.MaxJsonLength = Int32.MaxValue;
                                response.Text = js.Serialize(saveRes);
                            }
                            else
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, saveRes.FirstOrDefault().Message);
                            }
                        }
                        else if (status == -99)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (status == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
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
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveJobcardClose", ex);
            }
            return response;
        }
        #endregion

        #region GET STOCK TRANSFER LIST  
        /// <summary>
        /// Method to GetStockTransfers
        /// </summary>
        /// <returns>returns GetStockTransfers information</returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetStockTransfers")]
        public Response GetStockTransfers(M_GetStockTransfer_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // GRNCategoryCode is required in addition to the four positive ids; an empty or
                // null code is treated as invalid input before the service is called.
                if (req != null && req.UserId > 0 && req.BranchId > 0 && req.DealerId > 0 && req.CompanyId > 0 && !string.IsNullOrEmpty(req.GRNCategoryCode))
                {
                    int status = 0;
                    List<M_StockTransfer> stockTransfers = _ServiceManagementService.GetStockTransfers(req, ref status);

                    // Success needs a positive status and at least one transfer; the list is
                    // returned to the caller as JSON.
                    if (status > 0 && stockTransfers != null && stockTransfers.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        var js = new JavaScriptSerializer();
                        js.MaxJsonLength = Int32.MaxValue;
                        response.Text = js.Serialize(stockTransfers);
                    }
                    else if (status == 0)
                    {
                        // Status 0 is treated as an empty result rather than an error.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "No stock transfers found.");
                    }
                    else if (status == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (status == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid GRN Code");
                    }
                    else
                    {
                        // A positive status with a null or empty list does not match any branch
                        // above and ends here; for example, status 3 with no rows gives "Some
                        // issue occured".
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
                log.Error("Error in GetStockTransfers", ex);
            }
            return response;
        }
        #endregion

        #region DELETE Jocard File
        /// <summary>
        /// Method to delete jobcard files or images
        /// </summary>
        /// <returns>returns delete jobcard files information</returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("DeleteJocardFile")]
        public Response DeleteJocardFile(M_DeleteJobcardFileRequest req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // Checks the scalar fields first, then every file: FileId must not be zero, and
                // when IsImage is exactly "Y" (case-sensitive) each file needs a non-blank
                // FilePath. An empty Files list passes, because Any over it is false.
                if (req != null
                    && req.UserId > 0
                    && req.BranchId > 0
                    && req.CompanyId > 0
                    && req.DealerId > 0
                    && req.ContextId > 0
                    && !string.IsNullOrEmpty(req.Context)
                    && !string.IsNullOrEmpty(req.IsImage)
                    && req.Files != null
                    && !req.Files.Any(fl => fl.FileId == 0
                                      || (req.IsImage == "Y" && string.IsNullOrWhiteSpace(fl.FilePath))))
                {
                    // The service is called before anything is removed from disk, so physical
                    // files are deleted only once it reports a positive status.
                    int status = _ServiceManagementService.DeleteJocardFile(req);

                    if (status > 0)
                    {
                        // Each file has its own try/catch, so a failure on one file is logged and
                        // the loop goes on; such failures do not change the success response.
                        foreach (var file in req.Files)
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(file.FilePath))
                                {
                                    // Context "A", compared after ToUpper so "a" also matches,
                                    // selects the accessory save path and any other value selects
                                    // the complaint path. Path.GetFileName keeps only the final
                                    // name, so "x/y/photo.jpg" becomes "photo.jpg" before it is
                                    // appended to the formatted folder.
                                    string filePath = HttpContext.Current.Server.MapPath(string.Format(req.Context.ToUpper() == "A" ? Common.Common.JobcardAccSavePath : Common.Common.JobcardCmplSavePath, req.CompanyId, req.DealerId) + System.IO.Path.GetFileName(file.FilePath));
                                    if (System.IO.File.Exists(filePath))
                                    {
                                        System.IO.File.Delete(filePath);
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                // Disk errors are only logged; the database deletion has already
                                // succeeded and is not reversed.
                                log.Error("Delete Error in DeleteJocardFile", ex);
                            }
                        }

                        response.Type = Common.Common.SuccessResponse;
                        // The service's positive status is returned as text in place of JSON.
                        response.Text = status.ToString();
                    }
                    else if (status == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (status == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (status == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Jobcard");
                    }
                    else if (status == -3)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Files");
                    }
                    else if (status == -4)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Delete Context");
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
                log.Error("Error in DeleteJocardFile", ex);
            }
            return response;
        }
        #endregion

        #region SAVE WARRANTY CLAIM
        /// <summary>
        /// Method to save warranty claim
        /// </summary>
        /// <returns>returns save warranty claim response</returns>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveWarrantyClaim")]
        public Response SaveWarrantyClaim(M_Save_Warranty_Claim_Request req)
        {
            Response response = new Response();
            response.Text = "";
            try
            {
                // The request needs four positive ids and a non-empty ClaimList; the claims are
                // checked one by one below.
                if (req != null
                    && req.UserId > 0
                    && req.BranchId > 0
                    && req.DealerId > 0
                    && req.CompanyId > 0
                    && req.ClaimList != null && req.ClaimList.Any())
                {
                    // A claim is rejected if JobcardId or WarrantyTypeId is zero, or if any of
                    // ClaimDate, ComplaintDate or RepairtDate fails IsValidDate with DD_MM_YYYY.
                    // It is also rejected when both LabourList and PartList are null, when a
                    // labour row has a zero JobcardJobId, LabourId, DefectId or IdentificationId,
                    // or when a part row has a zero JobcardPartId, PartId, Qty, DefectId or
                    // IdentificationId, or a blank IsFOC. Only zero is tested, so negative values
                    // are not rejected by these checks, and a non-null but empty list passes.
                    if (!req.ClaimList.Any(wc => wc.JobcardId == 0
                                         || wc.WarrantyTypeId == 0
                                         || !Common.Common.IsValidDate(wc.ClaimDate, Common.Common.DD_MM_YYYY)
                                         || !Common.Common.IsValidDate(wc.ComplaintDate, Common.Common.DD_MM_YYYY)
                                         || !Common.Common.IsValidDate(wc.RepairtDate, Common.Common.DD_MM_YYYY)
                                         || ((wc.LabourList == null && wc.PartList == null)
                                             || (wc.LabourList != null
                                                 && (wc.LabourList.Any(wcl => wcl.JobcardJobId == 0
                                                                        || wcl.LabourId == 0
                                                                        || wcl.DefectId == 0
                                                                        || wcl.IdentificationId == 0))
                                                )
                                              || (wc.PartList != null
                                                  && (wc.PartList.Any(wcp => wcp.JobcardPartId == 0
                                                                        || wcp.PartId == 0
                                                                        || wcp.Qty == 0
                                                                        || wcp.DefectId == 0
                                                                        || wcp.IdentificationId == 0
                                                                        || string.IsNullOrWhiteSpace(wcp.IsFOC))
                                                )
                                            )
                                         )
                                 ))
                    {
                        int status = 0;
                        // As with the other saves, status is set by ref next to the returned rows.
                        List<M_Save_Warranty_Claim_Response> saveRes = _ServiceManagementService.SaveWarrantyClaim(req, ref status);
                        // Unlike the other endpoints, this one does not require a positive status
                        // first: any non-empty result is inspected, and status is consulted only
                        // when no rows come back.
                        if (saveRes != null && saveRes.Any())
                        {
                            // The first row's Status decides for the whole request, and on failure
                            // its Message is returned.
                            if (saveRes.FirstOrDefault().Status > 0)
                            {
                                response.Type = Common.Common.SuccessResponse;
                                var js = new JavaScriptSerializer();
                                js.MaxJsonLength = Int32.MaxValue;
                                response.Text = js.Serialize(saveRes);
                            }
                            else
                            {
                                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, saveRes.FirstOrDefault().Message);
                            }
                        }
                        else if (status == -99)
                        {
                            // Reached only when the result is null or empty; -99 maps to Error, -1
                            // to InvalidUser, and every other value to the generic failure.
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (status == -1)
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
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
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from validation, including from IsValidDate, from the service or from
                // serialization all produce the same Error response and are logged under this
                // method's name.
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveWarrantyClaim", ex);
            }
            return response;
        }
        #endregion
    }
}
