/*
 * Exposes installer operations as POST endpoints, each a thin wrapper that checks the request,
 * calls the injected IInstallerService and turns its integer status into a Response. Every action
 * sets Response.Type to Common.SuccessResponse or to a Common.FailResponseFormat string built from
 * a ResponseCode and a message. On success, Response.Text carries JSON, a file path or a count.
 * List and batch-save actions get the status through a ref parameter next to the returned data,
 * while date updates and file saves get it as the return value. File actions read a multipart form
 * holding a JSON field named install and one image, and store the image only after the service
 * accepts the record. Exceptions raised inside an action's try block are logged through one static
 * log4net logger and returned as an error response.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Installer;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Installer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    using Common = Zalbevan.CDMS.Common.Common;

    /// <summary>
    /// Each Route below is appended to this prefix, so GetInstallList is served at
    /// API/CDMS/Installer/GetInstallList.
    /// </summary>
    [RoutePrefix("API/CDMS/Installer")]
    public class InstallerController : ApiController
    {
        /// <summary>
        /// The logger is static, so all controller instances share it, and it is named after the
        /// declaring type found through reflection rather than a hard-coded string.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Every action goes through this one service instance; the controller holds no other state
        /// between calls.
        /// </summary>
        private IInstallerService _InstallerService;

        /// <summary>
        /// The service comes from whatever constructs the controller and is stored without a null
        /// check, so a missing service only shows up as an exception inside an action's try block,
        /// reported as an error response.
        /// </summary>
        public InstallerController(IInstallerService InstallerService)
        {
            _InstallerService = InstallerService;
        }

        /// <summary>
        /// Returns the check list for one material. Four ids must be positive, the service status
        /// must be positive and the list must be non-empty before any JSON is produced; every other
        /// outcome becomes a failure message.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetCheckListByMaterial")]
        public Response GetCheckListByMaterial(M_Install_Check_Request req)
        {
            Response Response = new Response();
            // Starting Text as an empty string means every failure path returns "" rather than
            // null in Text, because only the success branch overwrites it.
            Response.Text = "";
            try
            {
                // Short-circuit order matters: req is tested for null before any property is read,
                // so a missing body yields InvalidInput rather than a NullReferenceException. A
                // zero or negative UserId, CompanyId, DealerId or MaterialId is rejected here
                // without calling the service.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.MaterialId > 0)
                {
                    int res = 0;
                    // The service reports its status through res and its rows through the return
                    // value, so both must be inspected; res starts at 0 and keeps that value if
                    // the service never assigns it.
                    List<M_Install_Check> Data = _InstallerService.GetCheckListByMaterial(req, ref res);
                    // Success needs both a positive status and at least one row. For example, res
                    // = 1 with an empty list skips this branch, matches neither -99 nor -1 below,
                    // and ends as the NoData message.
                    if (res > 0 && Data != null && Data.Any())
                    {
                        Response.Type = Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        // Raising MaxJsonLength to Int32.MaxValue lifts JavaScriptSerializer's
                        // default output cap, so a long check list serializes instead of throwing
                        // and falling into the catch block.
                        serializer.MaxJsonLength = Int32.MaxValue;
                        Response.Text = serializer.Serialize(Data);
                    }
                    else
                    {
                        // Status codes map as follows: -99 is a service-side error reported with
                        // ResponseCode.Error, -1 is an unrecognised installer, and anything else,
                        // including 0 or a positive status with no rows, is reported as no data.
                        if (res == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (res == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                // Anything thrown above, including from serialization, is reported as
                // ResponseCode.Error with the generic message, and the exception detail goes only
                // to the log.
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetCheckListByMaterial", ex);
            }
            return Response;
        }

        /// <summary>
        /// Returns the installer's pending installs and their check lists as one
        /// M_Install_Response. Unlike the material variant, it needs no MaterialId, only the three
        /// base ids.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetInstallList")]
        public Response GetInstallList(M_BaseData req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int res = 0;
                    M_Install_Response Data = _InstallerService.GetInstallList(req, ref res);
                    // The result counts as data when either list has items. With res = 1, an empty
                    // InstallList and a CheckList of three, this branch succeeds and both lists
                    // are serialized; with both empty, the caller gets NoData. Both lists are
                    // dereferenced directly, so a null list raises an exception that the catch
                    // block reports as an error.
                    if (res > 0 && Data != null && (Data.InstallList.Any() || Data.CheckList.Any()))
                    {
                        Response.Type = Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = Int32.MaxValue;
                        Response.Text = serializer.Serialize(Data);
                    }
                    else
                    {
                        // Same status mapping as GetCheckListByMaterial: -99 is an error, -1 is an
                        // invalid installer, and everything else is no data.
                        if (res == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (res == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInstallList", ex);
            }
            return Response;
        }

        /// <summary>
        /// Served at SaveInstallation_old, while the SaveInstallation route belongs to
        /// SaveInstallationWithConsent below. Saves a batch of installations after checking the ids
        /// and the date format of every item, and returns the service's per-item results as JSON.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveInstallation_old")]
        public Response SaveInstallation(M_Install_Process_List_Request req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                // The batch must exist and hold at least one item; an empty InstallList is treated
                // as invalid input rather than a successful no-op.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.InstallList != null && req.InstallList.Any())
                {
                    // All-or-nothing date check: the double negative reads "no item has an invalid
                    // InstallDate or NextServiceDate". If one item of ten has a bad date, the
                    // whole batch is rejected before the service runs, with the same InvalidInput
                    // message as missing ids.
                    if (!req.InstallList.Any(ip => !Common.IsValidDate(ip.InstallDate, Common.DD_MM_YYYY) || !Common.IsValidDate(ip.NextServiceDate, Common.DD_MM_YYYY)))
                    {
                        int res = 0;
                        List<M_Install_Process_Response> Data = _InstallerService.SaveInstallation(req, ref res);
                        // A positive status and a non-empty response list are both required for
                        // success; the list is then serialized as is, with one
                        // M_Install_Process_Response per returned row.
                        if (res > 0 && Data.Any())
                        {
                            Response.Type = Common.SuccessResponse;
                            JavaScriptSerializer serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            Response.Text = serializer.Serialize(Data);
                        }
                        else
                        {
                            // Save failures use the same -99 and -1 codes as the list actions, but
                            // any other status reports a generic issue rather than NoData, because
                            // a save has no "empty result" case.
                            if (res == -99)
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                            }
                            else if (res == -1)
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                            }
                            else
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                            }
                        }
                    }
                    else
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveInstallation", ex);
            }
            return Response;
        }

        /// <summary>
        /// Answers the SaveInstallation route. Validation and response mapping match the method
        /// above; only the service call differs, going to SaveInstallationwithConsent.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveInstallation")]
        public Response SaveInstallationWithConsent(M_Install_Process_List_Request req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.InstallList != null && req.InstallList.Any())
                {
                    // Dates are checked in DD_MM_YYYY form and passed on unchanged; unlike the
                    // date-update actions, this method does not reformat them before calling the
                    // service.
                    if (!req.InstallList.Any(ip => !Common.IsValidDate(ip.InstallDate, Common.DD_MM_YYYY) || !Common.IsValidDate(ip.NextServiceDate, Common.DD_MM_YYYY)))
                    {
                        int res = 0;
                        List<M_Install_Process_Response> Data = _InstallerService.SaveInstallationwithConsent(req, ref res);
                        // res = 0 with rows, or res = 1 with no rows, both fall through to the
                        // generic "Some issue occured" message below.
                        if (res > 0 && Data.Any())
                        {
                            Response.Type = Common.SuccessResponse;
                            JavaScriptSerializer serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            Response.Text = serializer.Serialize(Data);
                        }
                        else
                        {
                            if (res == -99)
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                            }
                            else if (res == -1)
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                            }
                            else
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                            }
                        }
                    }
                    else
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveInstallation", ex);
            }
            return Response;
        }

        /// <summary>
        /// Attaches one image to an existing installation. The request arrives as multipart form
        /// data, not as a bound parameter, so the method reads HttpContext.Current directly. The
        /// record is saved through the service before the file is written.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveInstallationFile")]
        public Response SaveInstallationFile()
        {
            // The Start and End entries bracket every call, including failed ones, because the End
            // entry sits after the try/catch.
            log.Info("SaveInstallationFile Start");
            Response Response = new Response();
            Response.Text = "";
            try
            {
                var httpContext = HttpContext.Current;
                var httpRequest = httpContext.Request;

                // Both a form field and at least one file are required; a request with only a
                // file, or only JSON, stops here with InvalidInput.
                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    // The install field carries the request as a JSON string, which is
                    // deserialized into M_Install_Process_File_Request; malformed JSON throws and
                    // is reported by the catch block as an error.
                    string installJson = Convert.ToString(httpRequest.Form["install"]);

                    JavaScriptSerializer serializer = new JavaScriptSerializer();

                    var req = serializer.Deserialize<M_Install_Process_File_Request>(installJson);

                    // ValidateFile returns a message string, and an empty result means the upload
                    // passed the extension list and size limit given here. Its text is shown to
                    // the caller as the failure reason further down.
                    string validFile = FileUploadHelper.ValidateFile(HttpContext.Current, Common.ImageExtensions(), Common.ImageSizeLimit, Common.ImageSizeLimitText);

                    // Both the ids and the file check must pass. InstallId is required here,
                    // unlike the list actions, because the image belongs to one specific
                    // installation.
                    if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.UserId > 0 && req.InstallId > 0 && string.IsNullOrEmpty(validFile))
                    {
                        var postedFile = httpRequest.Files[0];
                        // Only the text from the last dot onward is kept and lower-cased. For
                        // example, "site.photo.JPG" gives ".jpg", so the client's base name never
                        // reaches the server.
                        var extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                        // The stored name is the current tick count plus the extension, for
                        // example the tick value followed by ".jpg". The client's file name is not
                        // used, and names differ as long as two uploads do not share a tick.
                        var fileName = DateTime.Now.Ticks.ToString() + extension;
                        // FileName is set on the request before the service call so that the saved
                        // record refers to the same name the file will be written under.
                        req.FileName = fileName;
                        int result = _InstallerService.SaveInstallationFile(req);
                        // The file is written only when the service returns a positive result. A
                        // rejected record (-1 invalid user, -2 invalid install, -99 error) leaves
                        // nothing on disk, because UploadFile runs only in this branch.
                        if (result > 0)
                        {
                            FileUploadHelper.UploadFile(HttpContext.Current, Common.InstallSavePath, fileName, 0);
                            // Text returns the public path, InstallGetPath plus the generated
                            // name, while the file itself goes under InstallSavePath; the two
                            // settings must point at the same location for the link to work.
                            Response.Text = Common.InstallGetPath + fileName;
                            Response.Type = Common.SuccessResponse;
                        }
                        else if (result == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (result == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (result == -2)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Install");
                        }
                    }
                    else if (validFile != "")
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, validFile);
                    }
                    else
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveInstallationFile", ex);
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("SaveInstallationFile End");
            return Response;
        }

        /// <summary>
        /// Changes an installation's install date and service due date. Both dates are checked in
        /// DD_MM_YYYY form, converted to the database format and sent to the service, whose status
        /// selects one of six failure messages.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("UpdateInstallDate")]
        public Response UpdateInstallDate(M_Update_Install_Date_Request req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                // BranchId and InstallId are required on top of the base ids. Each date must be
                // non-blank and valid in DD_MM_YYYY, so a whitespace-only date is rejected before
                // IsValidDate is reached.
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.InstallId > 0
                    && !String.IsNullOrWhiteSpace(req.InstallDate) && Common.IsValidDate(req.InstallDate, Common.DD_MM_YYYY)
                    && !String.IsNullOrWhiteSpace(req.ServiceDueDate) && Common.IsValidDate(req.ServiceDueDate, Common.DD_MM_YYYY))
                {
                    // The conversion must come after validation, because the fields are
                    // overwritten in place with the FullDateDB format. Reversing the order would
                    // make the DD_MM_YYYY check see database-format text.
                    req.InstallDate = Common.FormatDate(req.InstallDate, Common.DD_MM_YYYY, Common.FullDateDB);
                    req.ServiceDueDate = Common.FormatDate(req.ServiceDueDate, Common.DD_MM_YYYY, Common.FullDateDB);
                    // The service returns its status directly rather than through a ref parameter;
                    // here a positive value is the only success signal and no data accompanies it.
                    int res = _InstallerService.UpdateInstallDate(req);
                    if (res > 0)
                    {
                        Response.Type = Common.SuccessResponse;
                        // The positive status itself is returned as text, so a result of 1 reaches
                        // the client as "1".
                        Response.Text = res.ToString();
                    }
                    else
                    {
                        // Codes beyond the shared -99 and -1 come from the service's own rules: -2
                        // is an unknown installation, -3 is an installation already done, -4 is an
                        // install date not before the service date, and -5 is a date earlier than
                        // today. The controller only maps these codes and does not compare the
                        // dates itself.
                        if (res == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (res == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else if (res == -2)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installation");
                        }
                        else if (res == -3)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Instalation date cannot be changed for which installation already done");
                        }
                        else if (res == -4)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Next Installation date should be less than Next Service date");
                        }
                        else if (res == -5)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Next Installation date should be greater than or equal to current date");
                        }
                        else
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in UpdateInstallDate", ex);
            }
            return Response;
        }

        /// <summary>
        /// Returns pending machinery installs and check lists through the service's
        /// GetMachineryInstallList. The input check, the success test on either list and the status
        /// mapping are the same as in GetInstallList.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetMachineryInstallList")]
        public Response GetMachineryInstallList(M_BaseData req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int res = 0;
                    M_Install_Response Data = _InstallerService.GetMachineryInstallList(req, ref res);
                    // As in GetInstallList, one non-empty list is enough for success, and a
                    // positive status with both lists empty reports NoData.
                    if (res > 0 && Data != null && (Data.InstallList.Any() || Data.CheckList.Any()))
                    {
                        Response.Type = Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = Int32.MaxValue;
                        Response.Text = serializer.Serialize(Data);
                    }
                    else
                    {
                        if (res == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (res == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetMachineryInstallList", ex);
            }
            return Response;
        }

        /// <summary>
        /// Same flow as GetInstallList but served by the service's GetInstallListNew, so
        /// differences in content come only from the service.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetInstallListNew")]
        public Response GetInstallListNew(M_BaseData req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int res = 0;
                    M_Install_Response Data = _InstallerService.GetInstallListNew(req, ref res);
                    // Success needs res > 0 plus either list with items; otherwise the -99, -1 and
                    // NoData mapping below applies.
                    if (res > 0 && Data != null && (Data.InstallList.Any() || Data.CheckList.Any()))
                    {
                        Response.Type = Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = Int32.MaxValue;
                        Response.Text = serializer.Serialize(Data);
                    }
                    else
                    {
                        if (res == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (res == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInstallListNew", ex);
            }
            return Response;
        }

        /// <summary>
        /// Batch save that calls the service's SaveInstallationNew. Its validation, including
        /// rejecting the whole batch when any item has a bad date, matches SaveInstallation.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveInstallationNew")]
        public Response SaveInstallationNew(M_Install_Process_List_Request req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.InstallList != null && req.InstallList.Any())
                {
                    if (!req.InstallList.Any(ip => !Common.IsValidDate(ip.InstallDate, Common.DD_MM_YYYY) || !Common.IsValidDate(ip.NextServiceDate, Common.DD_MM_YYYY)))
                    {
                        int res = 0;
                        List<M_Install_Process_Response> Data = _InstallerService.SaveInstallationNew(req, ref res);
                        // A positive status together with at least one returned row produces the
                        // JSON; any other combination falls to the failure mapping.
                        if (res > 0 && Data.Any())
                        {
                            Response.Type = Common.SuccessResponse;
                            JavaScriptSerializer serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            Response.Text = serializer.Serialize(Data);
                        }
                        else
                        {
                            if (res == -99)
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                            }
                            else if (res == -1)
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                            }
                            else
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                            }
                        }
                    }
                    else
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveInstallation", ex);
            }
            return Response;
        }

        /// <summary>
        /// Image upload that records the file through the service's SaveInstallationFileNew. The
        /// form field name, file naming, storage paths and ordering (record first, then write)
        /// match SaveInstallationFile.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveInstallationFileNew")]
        public Response SaveInstallationFileNew()
        {
            log.Info("SaveInstallationFileNew Start");
            Response Response = new Response();
            Response.Text = "";
            try
            {
                var httpContext = HttpContext.Current;
                var httpRequest = httpContext.Request;

                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    string installJson = Convert.ToString(httpRequest.Form["install"]);

                    JavaScriptSerializer serializer = new JavaScriptSerializer();

                    var req = serializer.Deserialize<M_Install_Process_File_Request>(installJson);

                    // The same image extensions and size limit apply as in SaveInstallationFile,
                    // and an empty return means the file passed.
                    string validFile = FileUploadHelper.ValidateFile(HttpContext.Current, Common.ImageExtensions(), Common.ImageSizeLimit, Common.ImageSizeLimitText);

                    if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.UserId > 0 && req.InstallId > 0 && string.IsNullOrEmpty(validFile))
                    {
                        var postedFile = httpRequest.Files[0];
                        var extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                        // The file name is again the tick count plus the lower-cased extension, so
                        // the client's file name is discarded here as well.
                        var fileName = DateTime.Now.Ticks.ToString() + extension;
                        req.FileName = fileName;
                        int result = _InstallerService.SaveInstallationFileNew(req);
                        if (result > 0)
                        {
                            // The file is written only after a positive service result, so a
                            // rejected record leaves no file behind.
                            FileUploadHelper.UploadFile(HttpContext.Current, Common.InstallSavePath, fileName, 0);
                            Response.Text = Common.InstallGetPath + fileName;
                            Response.Type = Common.SuccessResponse;
                        }
                        else if (result == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (result == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (result == -2)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Install");
                        }
                    }
                    else if (validFile != "")
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, validFile);
                    }
                    else
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveInstallationFileNew", ex);
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("SaveInstallationFileNew End");
            return Response;
        }

        /// <summary>
        /// Date update routed to the service's UpdateInstallDateNew. Validation, in-place
        /// conversion to the database format and the -1 to -5 and -99 mapping match
        /// UpdateInstallDate.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("UpdateInstallDateNew")]
        public Response UpdateInstallDateNew(M_Update_Install_Date_Request req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.InstallId > 0
                    && !String.IsNullOrWhiteSpace(req.InstallDate) && Common.IsValidDate(req.InstallDate, Common.DD_MM_YYYY)
                    && !String.IsNullOrWhiteSpace(req.ServiceDueDate) && Common.IsValidDate(req.ServiceDueDate, Common.DD_MM_YYYY))
                {
                    // Conversion again follows validation, because the request fields are
                    // overwritten in place.
                    req.InstallDate = Common.FormatDate(req.InstallDate, Common.DD_MM_YYYY, Common.FullDateDB);
                    req.ServiceDueDate = Common.FormatDate(req.ServiceDueDate, Common.DD_MM_YYYY, Common.FullDateDB);
                    int res = _InstallerService.UpdateInstallDateNew(req);
                    if (res > 0)
                    {
                        Response.Type = Common.SuccessResponse;
                        // As in UpdateInstallDate, the positive status is returned as text, for
                        // example "1".
                        Response.Text = res.ToString();
                    }
                    else
                    {
                        if (res == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (res == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else if (res == -2)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installation");
                        }
                        else if (res == -3)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Instalation date cannot be changed for which installation already done");
                        }
                        else if (res == -4)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Next Installation date should be less than Next Service date");
                        }
                        else if (res == -5)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Next Installation date should be greater than or equal to current date");
                        }
                        else
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in UpdateInstallDate", ex);
            }
            return Response;
        }

        /// <summary>
        /// List action for the FM_ route family that calls the service's FM_GetInstallListNew.
        /// Input rules and the either-list success test match GetInstallListNew.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_GetInstallListNew")]
        public Response FM_GetInstallListNew(M_BaseData req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0)
                {
                    int res = 0;
                    M_Install_Response Data = _InstallerService.FM_GetInstallListNew(req, ref res);
                    // Either list being non-empty counts as data; a positive status with both
                    // lists empty still reports NoData.
                    if (res > 0 && Data != null && (Data.InstallList.Any() || Data.CheckList.Any()))
                    {
                        Response.Type = Common.SuccessResponse;
                        JavaScriptSerializer serializer = new JavaScriptSerializer();
                        serializer.MaxJsonLength = Int32.MaxValue;
                        Response.Text = serializer.Serialize(Data);
                    }
                    else
                    {
                        if (res == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (res == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                        }
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetInstallListNew", ex);
            }
            return Response;
        }

        /// <summary>
        /// FM_ batch save through the service's FM_SaveInstallationNew. Every item must carry valid
        /// DD_MM_YYYY dates or the whole batch is rejected.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_SaveInstallationNew")]
        public Response FM_SaveInstallationNew(M_Install_Process_List_Request req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.InstallList != null && req.InstallList.Any())
                {
                    if (!req.InstallList.Any(ip => !Common.IsValidDate(ip.InstallDate, Common.DD_MM_YYYY) || !Common.IsValidDate(ip.NextServiceDate, Common.DD_MM_YYYY)))
                    {
                        int res = 0;
                        List<M_Install_Process_Response> Data = _InstallerService.FM_SaveInstallationNew(req, ref res);
                        // The success path needs both a positive status and a non-empty result
                        // list before serializing.
                        if (res > 0 && Data.Any())
                        {
                            Response.Type = Common.SuccessResponse;
                            JavaScriptSerializer serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            Response.Text = serializer.Serialize(Data);
                        }
                        else
                        {
                            if (res == -99)
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                            }
                            else if (res == -1)
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                            }
                            else
                            {
                                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                            }
                        }
                    }
                    else
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in SaveInstallation", ex);
            }
            return Response;
        }

        /// <summary>
        /// FM_ image upload. It reads the install JSON field and one file, validates the file as an
        /// image, records the generated name through FM_SaveInstallationFileNew, then writes the
        /// file.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_SaveInstallationFileNew")]
        public Response FM_SaveInstallationFileNew()
        {
            log.Info("FM_SaveInstallationFileNew Start");
            Response Response = new Response();
            Response.Text = "";
            try
            {
                var httpContext = HttpContext.Current;
                var httpRequest = httpContext.Request;

                if (httpRequest.Form.Count == 0 || httpRequest.Files.Count == 0)
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
                else
                {
                    string installJson = Convert.ToString(httpRequest.Form["install"]);

                    JavaScriptSerializer serializer = new JavaScriptSerializer();

                    var req = serializer.Deserialize<M_Install_Process_File_Request>(installJson);

                    string validFile = FileUploadHelper.ValidateFile(HttpContext.Current, Common.ImageExtensions(), Common.ImageSizeLimit, Common.ImageSizeLimitText);

                    if (req != null && req.CompanyId > 0 && req.DealerId > 0 && req.UserId > 0 && req.InstallId > 0 && string.IsNullOrEmpty(validFile))
                    {
                        var postedFile = httpRequest.Files[0];
                        var extension = postedFile.FileName.Substring(postedFile.FileName.LastIndexOf('.')).ToLower();
                        // The server-generated tick-based name is stored on the request and later
                        // written to disk, so the record and the file share one name.
                        var fileName = DateTime.Now.Ticks.ToString() + extension;
                        req.FileName = fileName;
                        int result = _InstallerService.FM_SaveInstallationFileNew(req);
                        if (result > 0)
                        {
                            // Writing happens only after a positive result from the FM_ service
                            // call, keeping rejected uploads off the disk.
                            FileUploadHelper.UploadFile(HttpContext.Current, Common.InstallSavePath, fileName, 0);
                            Response.Text = Common.InstallGetPath + fileName;
                            Response.Type = Common.SuccessResponse;
                        }
                        else if (result == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        }
                        else if (result == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        }
                        else if (result == -2)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Install");
                        }
                    }
                    else if (validFile != "")
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, validFile);
                    }
                    else
                    {
                        Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveInstallationFileNew", ex);
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            log.Info("SaveInstallationFileNew End");
            return Response;
        }

        /// <summary>
        /// FM_ date update through the service's FM_UpdateInstallDateNew, with the same required
        /// ids, DD_MM_YYYY checks and status messages as UpdateInstallDate.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("FM_UpdateInstallDateNew")]
        public Response FM_UpdateInstallDateNew(M_Update_Install_Date_Request req)
        {
            Response Response = new Response();
            Response.Text = "";
            try
            {
                if (req != null && req.UserId > 0 && req.CompanyId > 0 && req.DealerId > 0 && req.BranchId > 0 && req.InstallId > 0
                    && !String.IsNullOrWhiteSpace(req.InstallDate) && Common.IsValidDate(req.InstallDate, Common.DD_MM_YYYY)
                    && !String.IsNullOrWhiteSpace(req.ServiceDueDate) && Common.IsValidDate(req.ServiceDueDate, Common.DD_MM_YYYY))
                {
                    // Both dates are rewritten into the FullDateDB format only after they have
                    // passed the DD_MM_YYYY check, because the check would reject database-format
                    // text.
                    req.InstallDate = Common.FormatDate(req.InstallDate, Common.DD_MM_YYYY, Common.FullDateDB);
                    req.ServiceDueDate = Common.FormatDate(req.ServiceDueDate, Common.DD_MM_YYYY, Common.FullDateDB);
                    int res = _InstallerService.FM_UpdateInstallDateNew(req);
                    if (res > 0)
                    {
                        Response.Type = Common.SuccessResponse;
                        Response.Text = res.ToString();
                    }
                    else
                    {
                        // Statuses -99 and -1 to -5 each map to their own message, and any other
                        // non-positive value gets the generic issue text.
                        if (res == -99)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, "Error Occured");
                        }
                        else if (res == -1)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installer");
                        }
                        else if (res == -2)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Invalid Installation");
                        }
                        else if (res == -3)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Instalation date cannot be changed for which installation already done");
                        }
                        else if (res == -4)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Next Installation date should be less than Next Service date");
                        }
                        else if (res == -5)
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Next Installation date should be greater than or equal to current date");
                        }
                        else
                        {
                            Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                        }
                    }
                }
                else
                {
                    Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }
            }
            catch (Exception ex)
            {
                Response.Type = string.Format(Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in UpdateInstallDate", ex);
            }
            return Response;
        }
    }
}
