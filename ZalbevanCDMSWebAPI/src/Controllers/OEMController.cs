/*
 * Handles OEM part complaints from dealers over HTTP: saving a new complaint with its defect
 * photos, listing complaints, exporting them to an Excel report, and producing a per-complaint
 * PDF. A save goes through the injected service first. Only after it reports success are the
 * uploaded photos written to disk and the PDF rendered from an HTML template. That PDF is then
 * mailed to the dealer through SendOEMEmail. Listing, export and PDF lookup all read through the
 * same service call, GetOEMComplaint or GetOEMComplaintDetails, and pick their output from flags
 * on the request. The instance field isPDFEmail links SaveOEMComplaint to GetOEMComplaintPDFUrl
 * and decides whether rendering a PDF also sends mail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.Service.Contracts.Service;
using log4net;
using Zalbevan.CDMS.BusinessModel.Service;
using System.Web.Configuration;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using ClosedXML.Excel;


namespace Zalbevan.CDMS.WebAPI.Controllers
{
    /// <summary>
    /// Every action below is reached under API/CDMS/OEM followed by its own Route name, for example
    /// API/CDMS/OEM/SaveOEMComplaint.
    /// </summary>
    [RoutePrefix("API/CDMS/OEM")]
    public class OEMController : ApiController
    {
        /// <summary>
        /// One logger is shared by all instances and named after the declaring type, so entries
        /// from every action carry the controller's type name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set to true by SaveOEMComplaint just before it calls GetOEMComplaintPDFUrl, which mails
        /// the PDF only while this is true. GetOEMPDF never sets it, so on that request it stays
        /// false and the PDF is produced without an email.
        /// </summary>
        bool isPDFEmail = false;
        /// <summary>
        /// Supplies every database read and write used here; it is assigned once in the constructor
        /// and is not null-checked before use.
        /// </summary>
        private IServiceManagementService _ServiceManagementService;
        public OEMController(IServiceManagementService ServiceManagementService)
        {
            _ServiceManagementService = ServiceManagementService;
        }

        /// <summary>
        /// Reads a multipart form: JSON complaint data in the OEMData field plus the photo files.
        /// It validates the files, stores their generated names in the request, and saves the
        /// complaint. It then writes the files and builds and mails the PDF. On success the
        /// response Text holds the new complaint id; on a service failure code it holds "0".
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("SaveOEMComplaint")]
        public BusinessModel.Account.Response SaveOEMComplaint()
        {
            log.Info("SaveOEMComplaint Start");
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                HttpRequest req = HttpContext.Current.Request;
                if (req.Form.Count == 0 || req.Files.Count == 0)
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);

                }
                // Convert.ToString turns a missing OEMData field into an empty string or null
                // before the JSON is deserialized into OEMRequest.
                string serialize_obj = Convert.ToString(req.Form["OEMData"]);
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

                OEMRequest OEMRequestobj = serializer.Deserialize<OEMRequest>(serialize_obj);
                string Upload_OEMImage = string.Empty;
                {
                    if (req.Files.Count > 0)
                    {
                        // ValidateMultiFiles returns an empty string when every file passes the
                        // extension and size limits, otherwise an error text. A non-empty result
                        // returns at once, before anything is saved.
                        Upload_OEMImage = FileUploadHelper.ValidateMultiFiles(HttpContext.Current, Common.Common.ImageExtensions(), Common.Common.ImageSizeLimit, Common.Common.ImageSizeLimitText);
                        if (!string.IsNullOrEmpty(Upload_OEMImage))
                        {
                            response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, Upload_OEMImage);
                            return response;
                        }
                    }
                }
                if (OEMRequestobj != null)
                {
                    // The generated names are built in the order of req.Files and handed unchanged
                    // to UploadMultiFiles after the save, so the stored names and the written
                    // files come from the same list.
                    List<string> filename = new List<string>();

                    if (req.Files.Count > 0)
                    {
                        for (int i = 0; i < req.Files.Count; i++)
                        {

                            Random random = new Random();
                            var hfc = req.Files[i];


                            // The extension is taken from the last dot and lower-cased; for
                            // example "photo.v2.JPG" gives ".jpg". A file name with no dot makes
                            // LastIndexOf return -1, Substring throws, and the catch below handles
                            // it.
                            string extension = hfc.FileName.Substring(hfc.FileName.LastIndexOf('.')).ToLower();

                            // Name = current tick count, then the file index, then "_", a random
                            // number and the extension. With ticks 638000000000000000, i = 1 and
                            // random 12345 this gives "6380000000000000001_12345.jpg".
                            string uniqueFileName = DateTime.Now.Ticks.ToString() + i.ToString() + "_" + random.Next() + extension;

                            filename.Add(uniqueFileName);
                        }
                        // All names are stored in one field separated by "|", for example
                        // "a.jpg|b.png", before the complaint is saved.
                        OEMRequestobj.UploadDefectPhoto = string.Join("|", filename);
                    }
                    int res = 0;
                    // A positive return means the save worked, and res then carries the new
                    // complaint id; -99, -1 and -2 are the error codes mapped below.
                    int intResult = this._ServiceManagementService.SaveOEMComplaints(OEMRequestobj, ref res);
                    if (intResult > 0)
                    {
                        SavedOEMId SavedOEMId_obj = new SavedOEMId();
                        SavedOEMId_obj.ComplaintId = res;
                        // Photos reach disk only after the record exists, so a failed save leaves
                        // no files behind under OEMPartImage.
                        if (req.Files.Count > 0)
                        {
                            string OemImgPath = Common.Common.OEMPartImage;
                            FileUploadHelper.UploadMultiFiles(HttpContext.Current, OemImgPath, filename);
                        }

                        string pdf_name = string.Empty;
                        string pdf_saved_path = string.Empty;
                        // Setting the flag here makes GetOEMComplaintPDFUrl send the dealer email;
                        // isnew true forces a fresh PDF even when one with the same name already
                        // exists.
                        isPDFEmail = true;
                        // The ref arguments fill the callee's msg, email and pdf_name slots in
                        // that order, so Upload_OEMImage receives any error text, pdf_name
                        // receives the dealer email and pdf_saved_path receives the PDF file name.
                        // The returned path is not used in the response.
                        string path = GetOEMComplaintPDFUrl(SavedOEMId_obj, ref Upload_OEMImage, ref pdf_name, ref pdf_saved_path, true);
                        response.Type = Common.Common.SuccessResponse;
                        // Text carries the id written by the service, which a client can pass back
                        // as ComplaintId to GetOEMPDF.
                        response.Text = res.ToString();
                    }
                    else if (intResult == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                        response.Text = "0";
                    }
                    else if (intResult == -1)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                        response.Text = "0";
                    }
                    else if (intResult == -2)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Complaint");
                        response.Text = "0";
                    }
                    else
                    {
                        response.Text = "0";
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Some issue occured");
                    }
                }
            }
            catch (Exception ex)
            {
                // Only Text is assigned here, so the client sees the exception message and
                // whatever Type was set before the failure.
                response.Text = ex.Message;
                isPDFEmail = false;
            }
            return response;
        }

        /// <summary>
        /// One endpoint serves four uses, chosen by the request's fields. A plain listing needs all
        /// four ids positive and both flags zero. IsExportExcel or IsEmailSend builds an Excel
        /// report. PDF &gt; 0 returns the list for PDF use. Any other non-null request returns the
        /// list as is.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetOEMComplaint")]
        public BusinessModel.Account.Response GetOEMComplaint(OEMResponce req)
        {
            log.Info("GetOEMComplaint Start");
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            try
            {
                // Every id must be greater than zero and both export and email flags must be zero.
                // A request with an id of zero drops into the else block, where it is still served
                // by a later branch.
                if (req != null && req.UserId > 0 && req.BranchID > 0 && req.DealerId > 0 && req.CompanyId > 0 && req.IsExportExcel == 0 && req.IsEmailSend == 0)
                {
                    int res = 0;
                    List<OEMGet> lstResponse = this._ServiceManagementService.GetOEMComplaint(req, ref res);

                    // Success requires a positive res and at least one row. Trace: res = 200 with
                    // an empty list fails here, skips -99, and reaches the NoData branch below.
                    if (res > 0 && lstResponse != null && lstResponse.Any())
                    {
                        response.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        serializer.MaxJsonLength = Int32.MaxValue;
                        response.Text = serializer.Serialize(lstResponse);
                    }
                    else if (res == -99)
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if ((res == 200 && lstResponse.Count == 0))
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.NoData);
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, " Some issue occured");
                    }
                }
                else
                {
                    // Either flag selects the report path. The service is called with the same
                    // request, so the report covers the same rows a listing would return.
                    if (req != null && (req.IsExportExcel > 0 || req.IsEmailSend > 0))
                    {
                        int res = 0;
                        // The name has the pattern day_month_year_hour_minute followed by the
                        // AM/PM designator, with the hour on a 24-hour clock; it is created once
                        // and used for both the saved file and the email attachment path.
                        string filename = "CompalintReport_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_tt") + ".xlsx";
                        string dealeremail = "";
                        M_OEMComplaintReport_Entity objOEMComplaintReport = new M_OEMComplaintReport_Entity();
                        objOEMComplaintReport.objLstResponse = this._ServiceManagementService.GetOEMComplaint(req, ref res);
                        System.Data.DataTable dataTable = new System.Data.DataTable();

                        // The recipient is taken from the first returned row, so the report goes
                        // to that row's dealer.
                        dealeremail = objOEMComplaintReport.objLstResponse[0].DealerEmail.ToString();
                        // Twelve columns are defined here; Export_DMR_Exl styles and sizes columns
                        // A to L, so the count must stay at twelve for the title band and widths
                        // to line up.
                        dataTable.Columns.AddRange(
                                        new DataColumn[] { new DataColumn("Complaint Number", typeof(string)),
                                                           new DataColumn("Complaint date", typeof(string)),
                                                           new DataColumn("Customer Name", typeof(string)),
                                                           new DataColumn("Customer mobile",typeof(string)),
                                                           new DataColumn("Chassis number",typeof(string)),

                                                           new DataColumn("Date of Sale",typeof(string)),
                                                           new DataColumn("Hour Meter Reading",typeof(decimal)),
                                                           new DataColumn("OEM Part",typeof(string)),
                                                           new DataColumn("OEM Make",typeof(string)),
                                                            new DataColumn("Serial Number",typeof(string)),
                                                            new DataColumn("Customer Complaint",typeof(string)),
                                         new DataColumn("Dealer observation",typeof(string))
                                        });

                        foreach (var data in objOEMComplaintReport.objLstResponse)
                        {
                            // Values are added by position and must follow the column order above;
                            // HourMeterReading goes into the one decimal column.
                            dataTable.Rows.Add(data.ComplaintNo, data.ComplaintDate, data.CustomerName, data.Mobile, data.ChassisNumber, data.DateOfSale, data.HourMeterReading, data.OEMPartName, data.OEMSupplierName, data.OEMPartSerialNumber, data.CustomerComplaint, data.DealerObservation);
                        }
                        // The workbook is written to disk and its public URL returned before any
                        // email is sent, so the attachment path below already points at an
                        // existing file.
                        objOEMComplaintReport.ExcelPath = Export_DMR_Exl(dataTable, filename);

                        response.Type = Common.Common.SuccessResponse;
                        System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                        serializer.MaxJsonLength = Int32.MaxValue;
                        if (req.IsEmailSend > 0)
                        {
                            // Dealer id 1 gets a subject prefixed "Dummy" and a fixed list of
                            // three CC recipients; every other dealer uses the configured
                            // OEMCCMSCCMEmail list.
                            if (objOEMComplaintReport.objLstResponse[0].DealerId != 1)
                            {
                                // The attachment path is the physical folder for
                                // OEMComplaintExcelPath plus the same file name Export_DMR_Exl
                                // saved, and the mail body is empty.
                                SendOEMEmail(dealeremail, HttpContext.Current.Server.MapPath("~/" + Common.Common.OEMComplaintExcelPath) + filename, "", "OEM Complaint report.",Common.Common.OEMCCMSCCMEmail);
                            }
                            else
                            {
                                SendOEMEmail(dealeremail, HttpContext.Current.Server.MapPath("~/" + Common.Common.OEMComplaintExcelPath) + filename, "", "Dummy OEM Complaint report.", "tester.one@mail.example,tester.two@mail.example,tester.three@mail.example");
                            }

                        }
                        // The URL string is JSON-serialized, so Text holds it wrapped in quotes.
                        response.Text = serializer.Serialize(objOEMComplaintReport.ExcelPath);

                    }
                    else if (req != null && req.PDF > 0)
                    {
                        int res = 0;
                        List<OEMGet> lstResponse = this._ServiceManagementService.GetOEMComplaint(req, ref res);

                        if (res > 0 && lstResponse != null && lstResponse.Any())
                        {
                            response.Type = Common.Common.SuccessResponse;
                            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            response.Text = serializer.Serialize(lstResponse);
                        }
                    }
                    else if (req != null)
                    {
                        int res = 0;
                        List<OEMGet> lstResponse = this._ServiceManagementService.GetOEMComplaint(req, ref res);

                        if (res > 0 && lstResponse != null && lstResponse.Any())
                        {
                            response.Type = Common.Common.SuccessResponse;
                            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            response.Text = serializer.Serialize(lstResponse);
                        }
                    }

                    else
                    {
                        // Reached only when req is null.
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                    }
                }
            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                response.Text = ex.Message;
                log.Error("Error in GetFMCustomerDetails", ex);
            }
            return response;
        }

        /// <summary>
        /// Builds an .xlsx from the table with a merged title row above the headers. It saves the
        /// file under the OEMComplaintExcelPath folder and returns its public URL from
        /// GetOEMExcelUrl. It also sets attachment headers on the current HTTP response.
        /// </summary>
        public string Export_DMR_Exl(DataTable objDataTable, string fileName)
        {
            string fullPath = string.Empty;
            var variable = string.Empty;
            string virtaulpath = "~/" + Zalbevan.CDMS.Common.Common.OEMComplaintExcelPath;
            string pathToDownload = WebConfigurationManager.AppSettings["OEMComplaintReportPath"].ToString() + fileName;
            HttpResponseMessage result = new HttpResponseMessage();
            string ExcelPath = HttpContext.Current.Server.MapPath(virtaulpath);
            log.Info("Export_DMR_Exl: path" + ExcelPath);
            // Physical target = mapped OEMComplaintExcelPath folder + fileName; the same name
            // feeds the Content-Disposition headers and the returned URL.
            string newfileName = ExcelPath + fileName;
            // The using block disposes the caller's DataTable when the export ends, so callers
            // must not use it afterwards.
            using (DataTable pt = objDataTable)
            {
                using (XLWorkbook wb = new XLWorkbook())
                {
                    // Adding the table writes its column names into row 1 and the data from row 2
                    // on.
                    var sheet = wb.Worksheets.Add(pt, "OEMComplaint");
                    // Pushes headers and data down one row so row 1 is free for the title; from
                    // here on headers sit in row 2.
                    sheet.Row(1).InsertRowsAbove(1);
                    sheet.Range("A1").Value = "OEM Complaint Report";
                    sheet.Range("A1").Style.Font.FontSize = 18;
                    sheet.Range("A1").Style.Font.Bold = true;
                    sheet.Range("A1").Style.Font.FontColor = XLColor.White;
                    // A1:L1 spans the twelve report columns, so the coloured band matches the
                    // table's width.
                    sheet.Range("A1:L1").Style.Fill.BackgroundColor = XLColor.FromArgb(0, 176, 80);

                    sheet.Range("A1").Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                    sheet.Range("A1").Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                    // Merging A1:L1 turns the title into one cell across the table; the styles set
                    // on A1 carry the text's look.
                    sheet.Range("A1:L1").Row(1).Merge();

                    // Each column is sized to its longest value, including the new title row.
                    sheet.Column("A").AdjustToContents();
                    sheet.Column("B").AdjustToContents();
                    sheet.Column("C").AdjustToContents();
                    sheet.Column("D").AdjustToContents();
                    sheet.Column("E").AdjustToContents();
                    sheet.Column("F").AdjustToContents();
                    sheet.Column("G").AdjustToContents();
                    sheet.Column("H").AdjustToContents();
                    sheet.Column("I").AdjustToContents();
                    sheet.Column("J").AdjustToContents();
                    sheet.Column("K").AdjustToContents();
                    sheet.Column("L").AdjustToContents();



                    //-----------------Final Export File-------------
                    HttpContext.Current.Response.Clear();
                    HttpContext.Current.Response.Buffer = true;
                    HttpContext.Current.Response.Charset = "";
                    HttpContext.Current.Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

                    HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=" + fileName);

                    using (MemoryStream stream = new MemoryStream())
                    {
                        // Both branches call SaveAs on the same path, so whether the file already
                        // exists does not change what happens.
                        if (!File.Exists(newfileName))
                        {
                            wb.SaveAs(newfileName);
                        }
                        else
                        {
                            wb.SaveAs(newfileName);
                        }
                        if (stream.Length > 0) stream.WriteTo(HttpContext.Current.Response.OutputStream); // Mono's response stream refuses an empty write
                        log.Info("Export_DMR_Exl: FilePath" + newfileName);
                    }

                    // The saved file is reopened only to fill the content headers and read its
                    // length, then closed straight away.
                    var stream1 = new FileStream(newfileName, FileMode.Open, FileAccess.Read);
                    result.Content = new StreamContent(stream1);
                    result.Content.Headers.ContentDisposition =
                        new ContentDispositionHeaderValue("attachment");
                    result.Content.Headers.ContentDisposition.FileName = fileName;
                    result.Content.Headers.ContentType =
                        new MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                    result.Content.Headers.ContentLength = stream1.Length;
                    stream1.Close();
                    // The returned URL depends only on fileName, so it points at the file just
                    // saved under the matching folder.
                    return Common.Common.GetOEMExcelUrl(fileName);
                }
            }
        }


        /// <summary>
        /// Returns the URL of an existing complaint's PDF, rendering it only when no file with that
        /// name exists yet. Because isPDFEmail is false on this request, no email is sent.
        /// </summary>
        [HttpPost]
        [ResponseType(typeof(BusinessModel.Account.Response))]
        [Route("GetOEMPDF")]
        public BusinessModel.Account.Response GetOEMPDF(SavedOEMId req)
        {
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            try
            {
                if (req != null)
                {

                    string msg = string.Empty;
                    string email = string.Empty;
                    string pdf_name = string.Empty;
                    // isnew false lets GetOEMComplaintPDFUrl reuse a PDF already on disk.
                    string path = GetOEMComplaintPDFUrl(req, ref msg, ref email, ref pdf_name, false);
                    // The result is read in order: a path means success; otherwise a message means
                    // failure with that message in Text; otherwise a generic failure.
                    if (!string.IsNullOrEmpty(path))
                    {
                        response.Type = Common.Common.SuccessResponse;
                        response.Text = path;
                    }
                    else if (!string.IsNullOrEmpty(msg))
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.ErrorOccured);
                        response.Text = msg;
                    }
                    else
                    {
                        response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, msg + " Some issue occured");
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
                log.Error("Error in GetOEMPDF", ex);
            }
            return response;
        }
        /// <summary>
        /// Loads the complaint through the service and fills the HTML template. It writes the PDF,
        /// or reuses one already on disk when isnew is false, and returns its URL, or an empty
        /// string on any failure. Failures report through msg. email and pdf_name are filled by the
        /// service and then pdf_name is overwritten with the file name actually used. An email goes
        /// out only for a newly rendered PDF while isPDFEmail is true.
        /// </summary>
        private string GetOEMComplaintPDFUrl(SavedOEMId req, ref string msg, ref string email, ref string pdf_name, bool isnew)
        {
            string path = string.Empty;
            string subject = "";
            string mailBody = "";
            string pdf_save_path = "~/" + Common.Common.OEMComplaintReportPath;
            string innerHtml = string.Empty;
            string pdfReportBaseUrl = Common.Common.GetOEMPdfReportUrl();
            try
            {
                if (req != null)
                {
                    // The service overwrites res; only 200 leads to rendering, and the other
                    // values pick a message below.
                    int res = 1;
                    // The template is read before the lookup, so a missing template file throws
                    // into the catch and yields an empty path.
                    innerHtml = File.ReadAllText(HttpContext.Current.Server.MapPath(Common.Common.OEMComplaintReportPDFPath));
                    M_OEM_Complaint_Details resultPdf = new M_OEM_Complaint_Details();
                    resultPdf = _ServiceManagementService.GetOEMComplaintDetails(req, ref res, ref pdf_name, ref email);

                    if (res == 200 && resultPdf != null)
                    {
                        log.Info("PDIHtmlPath: " + HttpContext.Current.Server.MapPath(Common.Common.OEMComplaintReportPDFPath));


                        string fullPath = string.Empty;
                        var variable = string.Empty;

                        // Text fields are HTML-encoded before going into the template;
                        // HourMeterReading is a number and goes in through ToString.
                        innerHtml = innerHtml.Replace("[ChassisNo]", HttpUtility.HtmlEncode(resultPdf.ChassisNumber));
                        innerHtml = innerHtml.Replace("[HMR]", resultPdf.HourMeterReading.ToString());
                        innerHtml = innerHtml.Replace("[OEMPart]", HttpUtility.HtmlEncode(resultPdf.OEMPart));
                        innerHtml = innerHtml.Replace("[OEM]", HttpUtility.HtmlEncode(resultPdf.Supplier));
                        innerHtml = innerHtml.Replace("[DateOfSale]", HttpUtility.HtmlEncode(resultPdf.DateOfSale));
                        innerHtml = innerHtml.Replace("[CustomerName]", HttpUtility.HtmlEncode(resultPdf.CustomerName));
                        innerHtml = innerHtml.Replace("[CustomerContact]", HttpUtility.HtmlEncode(resultPdf.CustomerContactNo));
                        innerHtml = innerHtml.Replace("[Address]", HttpUtility.HtmlEncode(resultPdf.CustomerAddress));
                        innerHtml = innerHtml.Replace("[Specification]", HttpUtility.HtmlEncode(resultPdf.Tyre_Specs));
                        innerHtml = innerHtml.Replace("[Model]", HttpUtility.HtmlEncode(resultPdf.TractorModel));
                        innerHtml = innerHtml.Replace("[ComplaintNo]", HttpUtility.HtmlEncode(resultPdf.ComplaintNo));
                        innerHtml = innerHtml.Replace("[CustomerComplaint]", HttpUtility.HtmlEncode(resultPdf.CustomerComplaint));
                        innerHtml = innerHtml.Replace("[DealerObservation]", HttpUtility.HtmlEncode(resultPdf.DealerObservation));
                        innerHtml = innerHtml.Replace("[Supplier]", HttpUtility.HtmlEncode(resultPdf.Supplier));
                        innerHtml = innerHtml.Replace("[DealerCode]", HttpUtility.HtmlEncode(resultPdf.DealerCode));
                        innerHtml = innerHtml.Replace("[EngineNo]", HttpUtility.HtmlEncode(resultPdf.EnginNo));
                        innerHtml = innerHtml.Replace("[AdvisorContact]", HttpUtility.HtmlEncode(resultPdf.SAMobile));
                        innerHtml = innerHtml.Replace("[SerialNumber]", HttpUtility.HtmlEncode(resultPdf.SerialNumber));
                        // Photo i replaces the placeholder "[Photo" + i + "]"; with three photos,
                        // [Photo0] to [Photo2] are filled and any higher placeholders stay as
                        // written in the template.
                        if (resultPdf.DefectPhoto != null)
                        {
                            for (int i = 0; i < (resultPdf.DefectPhoto).Length; i++)
                            {
                                innerHtml = innerHtml.Replace("[Photo" + i + "]", resultPdf.DefectPhoto[i]);
                            }
                        }
                        // The creation date is the server's current date at render time in its
                        // short date format, not a stored value.
                        innerHtml = innerHtml.Replace("[CreateionDate]", DateTime.Now.ToShortDateString());
                        innerHtml = innerHtml.Replace("[DealerName]", HttpUtility.HtmlEncode(resultPdf.DealerName));
                        // DealerAddress and ServiceCentreDetails are inserted without encoding, so
                        // any markup they contain reaches the PDF as HTML.
                        innerHtml = innerHtml.Replace("[DealerAddress]", resultPdf.DealerAddress);
                        innerHtml = innerHtml.Replace("[ServiceCentreDetails]", resultPdf.ServiceCentreDetails);

                        // The name is "{chassis}_{complaint}.pdf", with each part first passed
                        // through AlphaNumericOnly, so the same complaint always maps to the same
                        // file name.
                        pdf_name = string.Format("{0}_{1}.pdf", Common.Common.AlphaNumericOnly(resultPdf.ChassisNumber), Common.Common.AlphaNumericOnly(resultPdf.ComplaintNo));
                        // A reused PDF returns at once with no email and no re-render; data
                        // changed since the first render is not reflected.
                        if (File.Exists(HttpContext.Current.Server.MapPath(pdf_save_path) + pdf_name) && !isnew)
                        {
                            path = pdfReportBaseUrl + pdf_name;
                        }
                        else
                        {
                            // SaveHTMLtoPDF is expected to return the public URL under
                            // pdfReportBaseUrl, or an empty string when no file is produced.
                            path = FileUploadHelper.SaveHTMLtoPDF(innerHtml, pdf_save_path, pdf_name, pdfReportBaseUrl);

                            if (!string.IsNullOrEmpty(path))
                            {
                                // Subject placeholders are filled with raw values, unlike the HTML
                                // body.
                                string EmailSubject = Common.Common.OEMEmailSubject;
                                EmailSubject = EmailSubject.Replace("[OEM Parts Name]", resultPdf.OEMPart);
                                EmailSubject = EmailSubject.Replace("[Dealer Location]", resultPdf.Location);
                                if (res < 0)
                                {
                                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "Issue while updating PDF");
                                }
                                else
                                {
                                    if (isPDFEmail)
                                    {
                                        // Loads the "OEMComplaintEmail" body template; the subject
                                        // it returns is not used, since EmailSubject is sent
                                        // instead.
                                        EmailUtility.GetHtmlContent(ref subject, ref mailBody, "OEMComplaintEmail");

                                        mailBody = mailBody.Replace("[NameLocationState]", HttpUtility.HtmlEncode(resultPdf.DealerName + ", " + resultPdf.Location + ", " + resultPdf.State));
                                        mailBody = mailBody.Replace("[serviceCentreDetails]", resultPdf.ServiceCentreDetails);
                                        mailBody = mailBody.Replace("[ChassisNo]", HttpUtility.HtmlEncode(resultPdf.ChassisNumber));
                                        mailBody = mailBody.Replace("[HMR]", resultPdf.HourMeterReading.ToString());
                                        mailBody = mailBody.Replace("[OEMPart]", HttpUtility.HtmlEncode(resultPdf.OEMPart));
                                        mailBody = mailBody.Replace("[Supplier]", HttpUtility.HtmlEncode(resultPdf.Supplier));
                                        mailBody = mailBody.Replace("[Dateofsale]", HttpUtility.HtmlEncode(resultPdf.DateOfSale));
                                        mailBody = mailBody.Replace("[CustomerName]", HttpUtility.HtmlEncode(resultPdf.CustomerName));
                                        mailBody = mailBody.Replace("[CustomerContact]", HttpUtility.HtmlEncode(resultPdf.CustomerContactNo));
                                        mailBody = mailBody.Replace("[CustomerComplaint]", HttpUtility.HtmlEncode(resultPdf.CustomerComplaint));
                                        mailBody = mailBody.Replace("[DealerObservation]", HttpUtility.HtmlEncode(resultPdf.DealerObservation));
                                        mailBody = mailBody.Replace("[AdvisorContact]", HttpUtility.HtmlEncode(resultPdf.SAMobile));
                                        mailBody = mailBody.Replace("[Specification]", HttpUtility.HtmlEncode(resultPdf.Tyre_Specs));
                                        // Dealer id 1 gets a "Dummy" subject and a fixed CC list;
                                        // others use the configured OEMCCMSCCMEmail list.
                                        if (resultPdf.DealerId != 1)
                                        {
                                            // The attachment is the file just rendered: the mapped
                                            // save folder plus pdf_name.
                                            SendOEMEmail(email, HttpContext.Current.Server.MapPath(pdf_save_path) + pdf_name, mailBody, EmailSubject, Common.Common.OEMCCMSCCMEmail);
                                        }
                                        else
                                        {
                                            SendOEMEmail(email, HttpContext.Current.Server.MapPath(pdf_save_path) + pdf_name, mailBody, "Dummy "+ EmailSubject, "tester.one@mail.example,tester.two@mail.example,tester.three@mail.example");
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // An empty path from the PDF writer becomes a "No Record Found"
                                // message.
                                msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, "No Record Found");
                            }
                        }
                    }
                    else if (res == 0)
                    {
                        path = string.Format(Common.Common.TractorPDIGetPath, resultPdf.ComplaintNo, resultPdf.DealerName) + pdf_name;
                    }
                    else if (res == -99)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, CDMS.Common.ResponseMessage.ErrorOccured);
                    }
                    else if (res == -1)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidUser);
                    }
                    else if (res == -2)
                    {
                        msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid PDI");
                    }
                    else
                    {
                        // Any other status code ends up here with a plain message.
                        msg = "No Record Found.";
                    }

                }
                else
                {
                    msg = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, CDMS.Common.ResponseMessage.InvalidInput);
                }



            }
            catch (Exception ex)
            {

                // The exception is logged only; path keeps any value set before the failure and
                // msg is not touched.
                log.Error("Error in GetPDIPDFUrl", ex);
            }
            return path;
        }
        /// <summary>
        /// Builds the same subject and body as the email block in GetOEMComplaintPDFUrl and sends
        /// them with the PDF at the mapped save folder plus pdf_name. It returns null, and nothing
        /// in this controller calls it.
        /// </summary>
        public string GenerateEmail(M_OEM_Complaint_Details resultPdf, string email, string pdf_save_path, string pdf_name)
        {
            string path = "";
            string subject = "";
            string mailBody = "";

            string EmailSubject = Common.Common.OEMEmailSubject;
            EmailSubject = EmailSubject.Replace("[OEM Parts Name]", resultPdf.OEMPart);
            EmailSubject = EmailSubject.Replace("[Dealer Location]", resultPdf.Location);


            Zalbevan.CDMS.Common.EmailUtility.GetHtmlContent(ref subject, ref mailBody, "OEMComplaintEmail");

            mailBody = mailBody.Replace("[NameLocationState]", HttpUtility.HtmlEncode(resultPdf.DealerName + ", " + resultPdf.Location + ", " + resultPdf.State));
            mailBody = mailBody.Replace("[serviceCentreDetails]", resultPdf.ServiceCentreDetails);
            mailBody = mailBody.Replace("[ChassisNo]", HttpUtility.HtmlEncode(resultPdf.ChassisNumber));
            mailBody = mailBody.Replace("[HMR]", resultPdf.HourMeterReading.ToString());
            mailBody = mailBody.Replace("[OEMPart]", HttpUtility.HtmlEncode(resultPdf.OEMPart));
            mailBody = mailBody.Replace("[Supplier]", HttpUtility.HtmlEncode(resultPdf.Supplier));
            mailBody = mailBody.Replace("[Dateofsale]", HttpUtility.HtmlEncode(resultPdf.DateOfSale));
            mailBody = mailBody.Replace("[CustomerName]", HttpUtility.HtmlEncode(resultPdf.CustomerName));
            mailBody = mailBody.Replace("[CustomerContact]", HttpUtility.HtmlEncode(resultPdf.CustomerContactNo));
            mailBody = mailBody.Replace("[CustomerComplaint]", HttpUtility.HtmlEncode(resultPdf.CustomerComplaint));
            mailBody = mailBody.Replace("[DealerObservation]", HttpUtility.HtmlEncode(resultPdf.DealerObservation));
            mailBody = mailBody.Replace("[AdvisorContact]", HttpUtility.HtmlEncode(resultPdf.SAMobile));
            mailBody = mailBody.Replace("[Specification]", HttpUtility.HtmlEncode(resultPdf.Tyre_Specs));
            if (resultPdf.DealerId != 1)
            {
                SendOEMEmail(email, HttpContext.Current.Server.MapPath(pdf_save_path) + pdf_name, mailBody, EmailSubject,Common.Common.OEMCCMSCCMEmail);
            }
            else
            {
                SendOEMEmail(email, HttpContext.Current.Server.MapPath(pdf_save_path) + pdf_name, mailBody, "Dummy " + EmailSubject, "tester.one@mail.example,tester.two@mail.example,tester.three@mail.example");
            }
            return null;
        }

        /// <summary>
        /// Sends one email to the dealer with the given file attached and the comma-separated CC
        /// list. It returns success once sending has started. The callers in this controller
        /// discard the returned response.
        /// </summary>
        public BusinessModel.Account.Response SendOEMEmail(string dealeremail, string pdf_path, string innerHtml, string subject, string ccemail)
        {
            string[] mailTo;
            string[] ccmailTo;
            string body;
            string[] attach;
            string path = "";
            BusinessModel.Account.Response response = new BusinessModel.Account.Response();
            response.Text = "";
            log.Info("OEM Mail Enter : ");
            try
            {
                // Both a file path and a dealer address are required; a missing path is reported
                // before a missing address.
                if (!string.IsNullOrEmpty(pdf_path) && !string.IsNullOrEmpty(dealeremail))
                {

                    body = innerHtml;
                    ArrayList mailAddress = new ArrayList();
                    mailTo = null;
                    ccmailTo = null;
                    mailAddress.Add(dealeremail);
                    // The CC list is split on commas with no trimming, so "a, b" gives "a" and "
                    // b". A null ccemail throws here and is reported through the catch.
                    ccmailTo = ccemail.Split(',');
                    mailTo = (string[])mailAddress.ToArray(typeof(string));

                    ArrayList FileList = new ArrayList();
                    attach = null;
                    FileList.Add(pdf_path);
                    attach = (string[])FileList.ToArray(typeof(string));
                    log.Info("OEM Mail send to : " + ccmailTo?.ToString() + "," + dealeremail);
                    // Sending runs on a new thread, so the request does not wait for the mail
                    // server. An exception inside SendHtmlMail never reaches the catch below.
                    System.Threading.Thread a = new System.Threading.Thread(delegate ()
                    {
                        Common.Common.SendHtmlMail(Common.Common.EmailDisplayName, mailTo, ccmailTo, subject, body, attach, 0);
                    });
                    a.Start();

                    // Success means only that the send thread was started.
                    response.Type = Common.Common.SuccessResponse;
                }
                else if (string.IsNullOrEmpty(pdf_path))
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "OEM Report PDF not found");
                }
                else
                {
                    response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, "Invalid Dealer Email Address");
                }

            }
            catch (Exception ex)
            {
                response.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, ex.Message);
                log.Error("Error in SendOEMmail", ex);
            }
            return response;
        }
    }
}
