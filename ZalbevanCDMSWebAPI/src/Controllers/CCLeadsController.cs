/*
 * Exposes POST and GET endpoints under API/CDMS/CCLeads that pass call-center lead and complaint
 * requests to an injected call-center service and an oil-data service, wrapping each outcome in a
 * Response or ResponseWithData object. Its Type carries either the success marker or a fail/error
 * string built from a response code and message. The list endpoints serialize service results into
 * a JSON string in Text, and the two complaint-list endpoints also count complaints by status and
 * color. The two save-complaint endpoints read a multipart upload, keep only image files in a
 * configured folder, gather the form fields, and pass them with the saved file names to the
 * service. Exceptions raised inside each try block are logged and turned into an error response
 * instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Threading.Tasks;
using Zalbevan.CDMS.Service.CallCenter;
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.CallCenter;
using Zalbevan.CDMS.Common;
using log4net;
using System.Web.Http.Description;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.IO;
using System.Net.Http.Headers;
using Zalbevan.CDMS.BusinessModel.XmlOilData;
using Zalbevan.CDMS.Service.XmlOilData;
namespace Zalbevan.CDMS.WebAPI.Controllers
{
    [RoutePrefix("API/CDMS/CCLeads")]
    public class CCLeadsController : ApiController
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Read once, when the type is initialised, from the app settings; Convert.ToString turns a
        /// missing key into an empty string instead of null. Only SaveXmlOilData uses it, as the
        /// prefix to which a query string is appended directly, so the configured value must
        /// already end where query parameters can follow.
        /// </summary>
        private static string WebApiBaseUrl = Convert.ToString(System.Web.Configuration.WebConfigurationManager.AppSettings.Get("WebApiBaseUrl"));

        private ICallCenterService _CCService;
        private IXmlOilData _IXmlOilData;

        /// <summary>
        /// The web API dependency resolver must supply both services. The parameter named
        /// accountService is stored as the call-center service that every complaint and lead
        /// endpoint uses.
        /// </summary>
        public CCLeadsController(ICallCenterService accountService, IXmlOilData xmlOilData)
        {
            _CCService = accountService;
            _IXmlOilData = xmlOilData;
        }
        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("AddNewDigitalLead")]
        public Response AddNewDigitalLead(CustomerReferenceRequest obj)
        {
            // Text starts empty so that both the fail branch and the exception path return an
            // empty Text.
            Response resultobj = new Response();
            resultobj.Text = "";
            try
            {
                SPResponseResult result = _CCService.AddReferenceLead(obj);

                // The service reports its outcome as the string "true", not a bool. Any other
                // value, including null, takes the fail branch.
                if (result.ResultStatus == "true")
                {
                    resultobj.Type = Common.Common.SuccessResponse;
                    resultobj.Text = result.ResultMessage;
                }
                else
                {
                    // On failure the service message goes into Type through the fail format, while
                    // Text stays empty. The save-complaint endpoints put that message into Text as
                    // well.
                    resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, result.ResultMessage);
                    resultobj.Text = "";
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in AddNewDigitalLead", ex);
                resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
            }
            return resultobj;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetReferenceServices")]
        public Response GetReferenceServices()
        {
            Response resultobj = new Response();
            try
            {
                // The literal 1 is passed through to the service unchanged, so this endpoint
                // always asks for the same reference list.
                ReferenceListWithState referencelist = _CCService.ReferenceListWithState(1);
                resultobj.Type = Common.Common.SuccessResponse;
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // The default JavaScriptSerializer length limit would throw on large lists.
                // Raising it to Int32.MaxValue lets the whole result be serialized into Text.
                serializer.MaxJsonLength = Int32.MaxValue;
                resultobj.Text = serializer.Serialize(referencelist);
                return resultobj;
            }
            catch (Exception ex)
            {
                log.Error("Error in GetReferenceServices", ex);
                resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                // Unlike AddNewDigitalLead, the list endpoints expose the exception message in
                // Text.
                resultobj.Text = ex.Message;
            }
            return resultobj;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetComplaints")]
        public Response GetComplaints(CustComplaint cust)
        {
            Response resultobj = new Response();
            try
            {
                // Created before the service call so that a null result still serializes as an
                // empty object with default properties, returned with a success Type.
                CustomerComplaintReq custComplaintReq = new CustomerComplaintReq();
                IList<CustomerComplaintRequest> custList = _CCService.GetComplaints(cust);
                Leads leads = new Leads();
                List<Leads> references = new List<Leads>();
                if (custList != null)
                {
                    // Each count scans the whole list once, making nine passes in total. ToUpper
                    // makes status and color matching case-insensitive. A record whose
                    // ComplaintStatus or Color is null throws here and the request ends in the
                    // error response. Statuses other than OPEN, WORK IN PROGRESS and CLOSED, and
                    // colors other than the three listed, are not counted but still appear in
                    // CustComplaint. Example: records (Open, red), (OPEN, Red) and (Closed, GREEN)
                    // give openRed 2, CLoseGreen 1 and every other count 0.
                    leads.openRed = custList.Where(x => x.ComplaintStatus.ToUpper() == "OPEN" && x.Color.ToUpper() == "RED").Count();
                    leads.openYellow = custList.Where(x => x.ComplaintStatus.ToUpper() == "OPEN" && x.Color.ToUpper() == "YELLOW").Count();
                    leads.openGreen = custList.Where(x => x.ComplaintStatus.ToUpper() == "OPEN" && x.Color.ToUpper() == "GREEN").Count();
                    leads.WIPRed = custList.Where(x => x.ComplaintStatus.ToUpper() == "WORK IN PROGRESS" && x.Color.ToUpper() == "RED").Count();
                    leads.WIPYellow = custList.Where(x => x.ComplaintStatus.ToUpper() == "WORK IN PROGRESS" && x.Color.ToUpper() == "YELLOW").Count();
                    leads.WIPGreen = custList.Where(x => x.ComplaintStatus.ToUpper() == "WORK IN PROGRESS" && x.Color.ToUpper() == "GREEN").Count();
                    leads.CLoseRed = custList.Where(x => x.ComplaintStatus.ToUpper() == "CLOSED" && x.Color.ToUpper() == "RED").Count();
                    leads.CLoseYellow = custList.Where(x => x.ComplaintStatus.ToUpper() == "CLOSED" && x.Color.ToUpper() == "YELLOW").Count();
                    leads.CLoseGreen = custList.Where(x => x.ComplaintStatus.ToUpper() == "CLOSED" && x.Color.ToUpper() == "GREEN").Count();
                    references.Add(leads);
                    // The full list travels with the counts, so the client gets both the records
                    // and the summary in one JSON string.
                    custComplaintReq.CustComplaint = custList.ToList();
                    custComplaintReq.Leads = leads;
                }
                resultobj.Type = Common.Common.SuccessResponse;
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;
                resultobj.Text = serializer.Serialize(custComplaintReq);
                return resultobj;
            }
            catch (Exception ex)
            {
                log.Error("Error in GetReferenceServices", ex);
                resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                resultobj.Text = ex.Message;
            }
            return resultobj;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("GetFMComplaints")]
        public Response GetFMComplaints(CustComplaint cust)
        {
            Response resultobj = new Response();
            try
            {
                CustomerComplaintReq custComplaintReq = new CustomerComplaintReq();
                // Same counting and serialization as GetComplaints; only the service call differs.
                IList<CustomerComplaintRequest> custList = _CCService.GetFMComplaints(cust);
                Leads leads = new Leads();
                List<Leads> references = new List<Leads>();
                if (custList != null)
                {
                    // Same nine status-by-color counts as GetComplaints, with the same
                    // case-insensitive matching and the same exception when a status or color is
                    // null.
                    leads.openRed = custList.Where(x => x.ComplaintStatus.ToUpper() == "OPEN" && x.Color.ToUpper() == "RED").Count();
                    leads.openYellow = custList.Where(x => x.ComplaintStatus.ToUpper() == "OPEN" && x.Color.ToUpper() == "YELLOW").Count();
                    leads.openGreen = custList.Where(x => x.ComplaintStatus.ToUpper() == "OPEN" && x.Color.ToUpper() == "GREEN").Count();
                    leads.WIPRed = custList.Where(x => x.ComplaintStatus.ToUpper() == "WORK IN PROGRESS" && x.Color.ToUpper() == "RED").Count();
                    leads.WIPYellow = custList.Where(x => x.ComplaintStatus.ToUpper() == "WORK IN PROGRESS" && x.Color.ToUpper() == "YELLOW").Count();
                    leads.WIPGreen = custList.Where(x => x.ComplaintStatus.ToUpper() == "WORK IN PROGRESS" && x.Color.ToUpper() == "GREEN").Count();
                    leads.CLoseRed = custList.Where(x => x.ComplaintStatus.ToUpper() == "CLOSED" && x.Color.ToUpper() == "RED").Count();
                    leads.CLoseYellow = custList.Where(x => x.ComplaintStatus.ToUpper() == "CLOSED" && x.Color.ToUpper() == "YELLOW").Count();
                    leads.CLoseGreen = custList.Where(x => x.ComplaintStatus.ToUpper() == "CLOSED" && x.Color.ToUpper() == "GREEN").Count();
                    references.Add(leads);
                    custComplaintReq.CustComplaint = custList.ToList();
                    custComplaintReq.Leads = leads;
                }
                resultobj.Type = Common.Common.SuccessResponse;
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;
                resultobj.Text = serializer.Serialize(custComplaintReq);
                return resultobj;
            }
            catch (Exception ex)
            {
                log.Error("Error in GetReferenceServices", ex);
                resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                resultobj.Text = ex.Message;
            }
            return resultobj;
        }

        [HttpPost]
        [Route("SaveComplaints")]
        public async Task<Response> AddComplaints()
        {
            Response resultobj = new Response();
            // Text starts as "true" and is replaced by the service message or the exception
            // message before returning.
            resultobj.Text = "true";
            try
            {
                SPResponseResult result = new SPResponseResult();
                var request = base.Request;
                var imgurl = request.RequestUri.AbsoluteUri;
                // The configured folder is resolved against the application root. CreateDirectory
                // does nothing if the folder already exists, so the call is safe on every request.
                var uploadFolder = string.Format(Common.Common.ComplaintImageSavePath);
                var uploadPath = HostingEnvironment.MapPath("~/" + uploadFolder);
                Directory.CreateDirectory(uploadPath);
                // The provider writes each uploaded file part to uploadPath under a generated
                // local name while ReadAsMultipartAsync runs. Every file is therefore already on
                // disk before the loop below decides to keep or delete it.
                var provider = new MultipartFormDataStreamProvider(uploadPath);
                await Request.Content.ReadAsMultipartAsync(provider);
                var ComplaintID = 0;
                var Response = string.Empty;
                var ComplaintType = 0;
                var ComplaintResolution = string.Empty;
                var Remarks = string.Empty;
                var Picture = string.Empty;
                var TMCCMRemarks = string.Empty;
                var RoleCode = string.Empty;
                var ResponseDateTime = string.Empty;
                var ResolutionDateTime = string.Empty;
                // Counter appended to each kept file name. It keeps names distinct within one
                // request even when consecutive files read the same tick value.
                var i = 1;
                foreach (var file in provider.FileData)
                {
                    // The client-sent file name usually arrives quoted. Quotes and slashes become
                    // spaces and the result is trimmed, so GetExtension sees a bare name such as
                    // photo.jpg and returns ".jpg".
                    var DocFormat = Path.GetExtension(file.Headers.ContentDisposition.FileName.Replace('"', ' ').Replace('/', ' ').Trim());
                    // Non-image uploads are removed from the folder at once and contribute nothing
                    // to Picture.
                    if (!IsImageExtension(DocFormat))
                    {
                        File.Delete(file.LocalFileName);
                        continue;
                    }
                    string fileName;
                    string fileSaveLocation;

                    // The name is the current tick count followed by the counter and the original
                    // extension. Example: ticks 638000000000000000, i of 1 and ".jpg" give
                    // 6380000000000000001.jpg, and the next kept file gets the counter 2.
                    fileName = DateTime.Now.Ticks.ToString() + i++ + DocFormat;
                    fileSaveLocation = Path.Combine(uploadPath, fileName);

                    var localFilePath = Path.GetFullPath(file.LocalFileName);
                    // Files are moved into place before the form fields are read and before the
                    // service call, so they remain in the folder whatever the call returns.
                    File.Move(file.LocalFileName, fileSaveLocation);
                    // Builds a comma-separated list of saved names, for example "a.jpg,b.png". It
                    // stays empty when no image was uploaded.
                    Picture += (Picture.Length > 0 ? "," : "") + fileName;

                }

                foreach (string key in provider.FormData.AllKeys)
                {
                    // Keys are matched case-insensitively. When a key appears more than once, each
                    // value overwrites the previous one, so the last value wins.
                    foreach (string val in provider.FormData.GetValues(key))
                    {
                        int parsedComplaintId = 0;
                        if (key.ToUpper() == "COMPLAINTID")
                        {
                            // A missing or non-numeric id becomes 0 instead of failing the
                            // request.
                            ComplaintID = int.TryParse(val, out parsedComplaintId) ? parsedComplaintId : 0;
                        }
                        if (key.ToUpper() == "RESPONSE")
                        {
                            Response = val;
                        }
                        if (key.ToUpper() == "COMPLAINTTYPE")
                        {
                            // Convert.ToInt32 throws on non-numeric text, which ends the request
                            // in the error response, while a null value yields 0.
                            ComplaintType = Convert.ToInt32(val);
                        }
                        if (key.ToUpper() == "COMPLAINTRESOLUTION")
                        {
                            ComplaintResolution = val;
                        }
                        if (key.ToUpper() == "REMARKS")
                        {
                            Remarks = val;
                        }
                        if (key.ToUpper() == "TMCCMREMARKS")
                        {
                            TMCCMRemarks = val;
                        }
                        if (key.ToUpper() == "ROLE")
                        {
                            RoleCode = val;
                        }
                        // Empty date values are ignored, so they cannot overwrite an earlier
                        // non-empty value for the same key and the service receives string.Empty
                        // when none was sent.
                        if (key.ToUpper() == "RESPONSEDATETIME" && val != "" && val != null)
                        {
                            ResponseDateTime = val;
                        }
                        if (key.ToUpper() == "RESOLUTIONDATETIME" && val != "" && val != null)
                        {
                            ResolutionDateTime = val;
                        }
                    }
                }
                if (resultobj.Text == "true")
                {
                    // All collected fields and the Picture list are handed over in one call. Any
                    // field not present in the form keeps its initial 0 or empty string.
                    result = _CCService.AddCustComplaints(ComplaintID, Response, ComplaintType, ComplaintResolution, Remarks, Picture, TMCCMRemarks, RoleCode, ResponseDateTime, ResolutionDateTime);
                }
                if (result.ResultStatus == "true")
                {
                    resultobj.Type = Common.Common.SuccessResponse;
                    resultobj.Text = result.ResultMessage;
                }
                else
                {
                    resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, result.ResultMessage);
                    // On failure the service message is returned both inside Type and in Text.
                    resultobj.Text = result.ResultMessage;
                }
            }

            catch (Exception ex)
            {
                log.Error("Error in Add CustComplaint", ex);
                resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                resultobj.Text = ex.Message;
            }
            return resultobj;
        }


        [HttpPost]
        [Route("SaveFMComplaints")]
        public async Task<Response> AddFMComplaints()
        {
            Response resultobj = new Response();
            resultobj.Text = "true";
            try
            {
                SPResponseResult result = new SPResponseResult();
                var request = base.Request;
                var imgurl = request.RequestUri.AbsoluteUri;
                // Uses the same folder and file handling as AddComplaints, so FM complaint images
                // share that directory.
                var uploadFolder = string.Format(Common.Common.ComplaintImageSavePath);
                var uploadPath = HostingEnvironment.MapPath("~/" + uploadFolder);
                Directory.CreateDirectory(uploadPath);
                // As in AddComplaints, every file part is written to the folder during the read,
                // and non-image parts are deleted afterwards.
                var provider = new MultipartFormDataStreamProvider(uploadPath);
                await Request.Content.ReadAsMultipartAsync(provider);
                var ComplaintID = 0;
                var Response = string.Empty;
                var ComplaintType = 0;
                var ComplaintResolution = string.Empty;
                var Remarks = string.Empty;
                var Picture = string.Empty;
                var TMCCMRemarks = string.Empty;
                var RoleCode = string.Empty;
                var ResponseDateTime = string.Empty;
                var ResolutionDateTime = string.Empty;
                var i = 1;
                foreach (var file in provider.FileData)
                {
                    var DocFormat = Path.GetExtension(file.Headers.ContentDisposition.FileName.Replace('"', ' ').Replace('/', ' ').Trim());
                    if (!IsImageExtension(DocFormat))
                    {
                        File.Delete(file.LocalFileName);
                        continue;
                    }
                    string fileName;
                    string fileSaveLocation;

                    // Same naming scheme as AddComplaints: tick count, then the per-request
                    // counter, then the extension.
                    fileName = DateTime.Now.Ticks.ToString() + i++ + DocFormat;
                    fileSaveLocation = Path.Combine(uploadPath, fileName);

                    var localFilePath = Path.GetFullPath(file.LocalFileName);
                    File.Move(file.LocalFileName, fileSaveLocation);
                    // Kept image names are joined with commas into the list sent to the service.
                    Picture += (Picture.Length > 0 ? "," : "") + fileName;

                }

                foreach (string key in provider.FormData.AllKeys)
                {
                    // Same case-insensitive field matching as AddComplaints, with the last value
                    // winning for a repeated key.
                    foreach (string val in provider.FormData.GetValues(key))
                    {
                        int parsedComplaintId = 0;
                        if (key.ToUpper() == "COMPLAINTID")
                        {
                            ComplaintID = int.TryParse(val, out parsedComplaintId) ? parsedComplaintId : 0;
                        }
                        if (key.ToUpper() == "RESPONSE")
                        {
                            Response = val;
                        }
                        if (key.ToUpper() == "COMPLAINTTYPE")
                        {
                            // A non-numeric complaint type throws and produces the error response.
                            ComplaintType = Convert.ToInt32(val);
                        }
                        if (key.ToUpper() == "COMPLAINTRESOLUTION")
                        {
                            ComplaintResolution = val;
                        }
                        if (key.ToUpper() == "REMARKS")
                        {
                            Remarks = val;
                        }
                        if (key.ToUpper() == "TMCCMREMARKS")
                        {
                            TMCCMRemarks = val;
                        }
                        if (key.ToUpper() == "ROLE")
                        {
                            RoleCode = val;
                        }
                        if (key.ToUpper() == "RESPONSEDATETIME" && val != "" && val != null)
                        {
                            ResponseDateTime = val;
                        }
                        if (key.ToUpper() == "RESOLUTIONDATETIME" && val != "" && val != null)
                        {
                            ResolutionDateTime = val;
                        }
                    }
                }
                if (resultobj.Text == "true")
                {
                    // Calls the FM variant of the service with the same argument list as
                    // AddComplaints.
                    result = _CCService.AddFMCustComplaints(ComplaintID, Response, ComplaintType, ComplaintResolution, Remarks, Picture, TMCCMRemarks, RoleCode, ResponseDateTime, ResolutionDateTime);
                }
                if (result.ResultStatus == "true")
                {
                    resultobj.Type = Common.Common.SuccessResponse;
                    resultobj.Text = result.ResultMessage;
                }
                else
                {
                    resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, result.ResultMessage);
                    resultobj.Text = result.ResultMessage;
                }
            }

            catch (Exception ex)
            {
                log.Error("Error in Add Cust Complaint", ex);
                resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                resultobj.Text = ex.Message;
            }
            return resultobj;
        }

        [HttpPost]
        [ResponseType(typeof(Response))]
        [Route("SaveXmlOilData")]
        public Response SaveXmlOilData()
        {
            Response resultobj = new Response();
            // Uses the previous calendar day on the server clock. A run on the first day of a
            // month therefore asks for the last day of the month before.
            DateTime dateTime = DateTime.Now;
            dateTime = dateTime.AddDays(-1);
            // The month-day-year format with dashes is the form the remote service receives. The
            // same value is sent as both id1 and id2, so the request covers one day.
            string Currentdate = dateTime.ToString("MM-dd-yyyy");
            // This remote call sits outside the try block, so an exception thrown by it leaves the
            // action unhandled instead of producing the logged error response.
            XmlOilDatarequest PostVehiclelistobj = RestUtility.CallService<XmlOilDatarequest>(WebApiBaseUrl + "id1=" + Currentdate + "&id2=" + Currentdate + "&Username=<API_USERNAME>&password=<API_PASSWORD>", string.Empty, null, "GET", string.Empty, string.Empty, false) as XmlOilDatarequest;
            try
            {
                // A null result or null Table throws here and is reported through the error
                // response. On success the whole table is passed to the save service as one list.
                _IXmlOilData.SaveXmlOilData(PostVehiclelistobj.Table.ToList());
                resultobj.Type = Common.Common.SuccessResponse;
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;
                // A fixed "save" text marks success; the saved rows are not returned.
                resultobj.Text = "save";
                return resultobj;
            }
            catch (Exception ex)
            {
                log.Error("Error in SaveXmlOilData", ex);
                resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                resultobj.Text = ex.Message;
            }
            return resultobj;
        }
        [HttpGet]
        [ResponseType(typeof(ResponseWithData))]
        [Route("ComplaintMasterV2")]
        public ResponseWithData GetComplaintMasterV2()
        {
            // Unlike the list endpoints, this response carries the result object in Data and
            // leaves serialization to the web API formatter.
            ResponseWithData resultobj = new ResponseWithData();
            try
            {
                ComplaintMastersList Objdata = _CCService.GetComplaintMasterV2();
                // A null result from the service is reported as a fail with the no-data message,
                // not as an error.
                if (Objdata != null)
                {
                    resultobj.Type = Common.Common.SuccessResponse;
                    resultobj.Data = Objdata;
                }
                else
                {
                    resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                }
            }
            catch (Exception ex)
            {
                // On an exception Data stays unset and only Type reports the error. Text is not
                // given the exception message here.
                resultobj.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                log.Error("Error in GetComplaintMasterV2", ex);
            }
            return resultobj;
        }

        /// <summary>
        /// The extension is judged by the MIME type that System.Web's mapping table gives to a name
        /// made from it, so ".JPG" and ".png" pass. An unknown extension maps to a non-image type
        /// and fails. Null or empty input returns false before any lookup.
        /// </summary>
        private static bool IsImageExtension(string extension)
        {
            return !string.IsNullOrEmpty(extension)
                && MimeMapping.GetMimeMapping("file" + extension).StartsWith("image/", StringComparison.OrdinalIgnoreCase);
        }



    }
}
