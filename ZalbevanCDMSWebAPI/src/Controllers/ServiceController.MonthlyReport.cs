/*
 * Builds a dealer's monthly service report for a POST request. Report rows and dealer details come
 * from the service-management service, and the rows are copied into a 29-column DataTable in a
 * fixed order. When export or email is requested, Export_DMR_Exl turns that table into a styled
 * Excel workbook saved on the server, and the path it returns may then be passed to the email
 * call. The response reports success or failure in Type and carries the serialized report entity
 * in Text. Export_DMR_Exl places its section labels by fixed column letters, so the column order
 * built here and those letters must change together.
 */
using Zalbevan.CDMS.BusinessModel.Account;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Service.Contracts.Service;
using System;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using ClosedXML.Excel;
using System.Collections.Generic;
using System.Linq;
using System.Web.Configuration;
using Zalbevan.CDMS.Service;
using System.Reflection.Emit;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.WebAPI.Controllers
{
    public partial class ServiceController : ApiController
    {
        #region Service
        /// <summary>
        /// Returns a Response whose Type is the success code or a formatted fail/error code. Any
        /// exception thrown along the way is logged and turned into the Error response rather than
        /// propagating. That includes a missing StartDate or EndDate, a failing service call, or a
        /// failed export or email.
        /// </summary>
        [HttpPost, ResponseType(typeof(BusinessModel.Account.Response)), Route(CDMSRoutingConstants.ServiceMonthlyReport)]
        public BusinessModel.Account.Response ServiceMonthlyReport(M_MonthlyDealerReport_request req)
        {
            Response objResponse = new Response();
            // Text starts empty so that every failure path, including the catch block, returns an
            // empty Text; it is filled only after the entity has been serialized.
            objResponse.Text = "";
            try
            {
                // A null request skips all work and yields the InvalidInput fail response.
                if (req != null)
                {
                    M_MonthlyDealerReport_Entity objEntity = new M_MonthlyDealerReport_Entity();
                    // Only objLstResponse is filled here. ExcelPath is set later, and only when
                    // export or email is requested, so the serialized entity carries a path only
                    // in that case.
                    objEntity.objLstResponse = _ServiceManagementService.GetServiceMonthlyReport(req);
                    if (objEntity != null)
                    {
                        M_DealerInfo objInfo = new M_DealerInfo();
                        // The dealer name, code, location and email from this lookup feed the
                        // workbook banner and the email call.
                        objInfo = _ServiceManagementService.GetDealerDetail(req.DealerId);

                        List<M_MonthlyDealerReport_Response> lstItems = new List<M_MonthlyDealerReport_Response>();

                        lstItems = objEntity.objLstResponse;
                        string reportname = string.Empty;
                        string reportSubject = string.Empty;
                        // Reading Value on a nullable date that has no value throws
                        // InvalidOperationException, so a request without StartDate or EndDate
                        // ends in the Error response. ToShortDateString follows the server's
                        // current culture, so the banner and subject text depend on it.
                        string FromDate = req.StartDate.Value.ToShortDateString();
                        string ToDate = req.EndDate.Value.ToShortDateString();

                        // The name is the fixed prefix plus the current day, month, year, hour,
                        // minute and AM/PM designator, then .xlsx. Two reports made in the same
                        // minute therefore get the same file name.
                        string fileName = "MonthlyDealerReport_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_tt") + ".xlsx";
                        reportname = "Monthly Dealer Report";

                        // reportSubject is passed only to the email call; with both dates present
                        // it is the two short date strings joined by " - ".
                        if (!String.IsNullOrEmpty(FromDate))
                        {
                            reportSubject = FromDate + " - " + ToDate;
                        }
                        else
                        {
                            reportSubject = ToDate;
                        }

                        DataTable DtMaster = ToDataTable(lstItems);
                        DtMaster = new DataTable();
                        // This column order is shared with two other places. The Rows.Add call
                        // below supplies values by position in the same order, and the row-3
                        // section labels in the sheet are pinned to letters: A–C spares, D–F oil,
                        // G warranty, H–P job cards, Q–R branch, S–V SFS, W–Z SC@5+, then AA
                        // onward. Inserting a column here shifts every later column one letter
                        // right under the existing labels.
                        DtMaster.Columns.AddRange(new DataColumn[] {
                            #region Spares
                                new DataColumn("Plan",typeof(decimal)),
                                new DataColumn("Actual",typeof(decimal)),
                                new DataColumn("Spares Retail(in Rs.)",typeof(decimal)),
                                #endregion

                            #region oil
                                new DataColumn("Oil Plan",typeof(decimal)),
                                new DataColumn("XM-Oil Actual",typeof(decimal)),
                                 new DataColumn("XM-Oil Retail(in KL.)",typeof(decimal)),
                            #endregion
                            #region Warranty
                                new DataColumn("Warranty",typeof(int)),
                                #endregion
                            #region JobCards
                                new DataColumn("Free Services (UW)",typeof(int)),
                                  new DataColumn("Repair (UW)",typeof(int)),
                                    new DataColumn("Free Services (PW)",typeof(int)),
                                  new DataColumn("Repair (PW)",typeof(int)),
                                  new DataColumn("Total Job",typeof(int)),
                                new DataColumn("Door Step Jobs",typeof(int)),
                                new DataColumn("Same Day Service",typeof(int)),
                                new DataColumn("Engine Overhaul Billing",typeof(int)),
                                new DataColumn("No of Engine OverHaul",typeof(int)),
                            #endregion
                            #region Branch
                                new DataColumn("Count of New Branch Open",typeof(int)),
                                new DataColumn("Branch Location",typeof(string)),
                                #endregion
                            #region SFS
                                new DataColumn("Count of SFS",typeof(int)),
                                     new DataColumn("No of SFS Customers",typeof(int)),
                                       new DataColumn("Spares Retails(in Rs.)",typeof(decimal)),
                                    new DataColumn("XM-Oil Retails(in Rs.)",typeof(decimal)),
                            #endregion
                            #region SC@5+
                                     new DataColumn("Count of SC@5+",typeof(int)),
                                     new DataColumn("No of Customers",typeof(int)),
                                       new DataColumn("SC@5+ Spares Retails in(Rs.)",typeof(decimal)),
                                    new DataColumn("SC@5+ XM-Oil Retails in(Rs.)",typeof(decimal)),
                            #endregion
                            #region Fdfl
                                     new DataColumn("No.of Camps",typeof(int)),
                                     new DataColumn("No of Tractors",typeof(int)),
                            #endregion
                            #region Stand By
                                    new DataColumn("No of Transaction",typeof(int))
                            #endregion
                        });

                        // An empty list leaves the table with its 29 columns and no rows, and the
                        // report is still exported or mailed as a header-only sheet.
                        foreach (M_MonthlyDealerReport_Response rw in lstItems)
                        {
                            // Values are matched to columns by position only. Each is converted to
                            // its column's type on insert, and a value that can't be converted
                            // throws and ends the request in the Error response.
                            DtMaster.Rows.Add(
                                rw.Spares_Plan,
                                rw.Spares_Actual,
                                rw.Spares_Retail_Amount,
                                rw.OilPlan,
                                rw.XM_Oil_actual,
                                rw.XM_Oil_Retail_Unit,
                                rw.Warranty,
                                rw.FreeServices,
                                rw.UnderWarrantyRepair,
                                rw.PW_Service,
                                rw.PW_Repair,
                                rw.TotalJobs,
                                rw.DoorSteps,
                                rw.SameDayService,
                                rw.EngineOverHaulBilling,
                                rw.NoEngineOverHaul,
                                rw.BranchCount,
                                rw.BranchLocation,
                                rw.No_SfS_Count,
                                rw.No_SfS_Cust,
                                rw.Sfs_Spare_Retail,
                                rw.SFSXMOilRetail,
                                rw.NoSC5,
                                rw.NoSC5Customer,
                                 rw.SC5SparesRetail,
                                rw.SC5XMOilRetail,
                                rw.FDFL,
                                rw.NoTractotors,
                                rw.NoTransaction);
                            
                        }


                        // The workbook is built when either flag is set, because the email call is
                        // given the path that the export returns. With neither flag set, the
                        // report goes back only as serialized rows.
                        if (req.IsExportExcel == true || req.IsEmailSend == true)
                        {
                            // ExcelPath receives the configured-path string that Export_DMR_Exl
                            // returns, and that string is what the email call receives below.
                            objEntity.ExcelPath = Export_DMR_Exl(DtMaster, fileName, objInfo.Name, objInfo.DealerCode, objInfo.Location, ToDate, FromDate, reportname);

                            if(req.IsEmailSend == true)
                            {
                                // The email body is looked up on every send, and the last argument
                                // stamps today's date as a short date string.
                                EmailUtility.SendDealerMonthlyEmail(objInfo.Name, objInfo.Email, objEntity.ExcelPath, reportname, reportSubject, string.Empty, string.Empty, reportname, _ServiceManagementService.GetReportEmailContent().Body, DateTime.Now.ToShortDateString());
                            }                            
                        }
                       
                        objResponse.Type = Common.Common.SuccessResponse;
                        // The JavaScriptSerializer default MaxJsonLength is small enough that a
                        // large month of rows would make Serialize throw. Raising it to
                        // int.MaxValue removes that limit, and if Serialize still throws, the
                        // catch replaces the success Type set just above.
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        js.MaxJsonLength = int.MaxValue;
                        objResponse.Text = js.Serialize(objEntity);

                    }
                    else
                    {
                        objResponse.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, Common.ResponseMessage.NoData);
                    }
                }
                else
                {
                    objResponse.Type = String.Format(Common.Common.FailResponseFormat, ResponseCode.Fail, Common.ResponseMessage.InvalidInput);
                }
            }

            catch (Exception ex)
            {
                // The error Type uses the same fail format as the other branches but with
                // ResponseCode.Error, so callers can tell an exception apart from empty or invalid
                // input; the exception detail goes only to the log.
                objResponse.Type = string.Format(Common.Common.FailResponseFormat, ResponseCode.Error, Common.ResponseMessage.ErrorOccured);

                log.Error("Error in ServiceMonthlyReport", ex);
            }
            return objResponse;
        }

        /// <summary>
        /// Convert Data into Datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <returns></returns>
        public DataTable ToDataTable<T>(List<T> items)
        {
            // The table is named after T, and one column per public instance property is added by
            // name without a type, so every column is typed string and column order follows what
            // reflection returns.
            DataTable dataTable = new DataTable(typeof(T).Name);

            //Get all the properties
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
            {
                //Setting column names as Property names
                dataTable.Columns.Add(prop.Name);
            }
            // An empty list gives a table with columns and no rows; a null list throws at the
            // foreach, and a null element throws when its properties are read.
            foreach (T item in items)
            {
                // Each row gets a fresh array indexed like Props, so value i lands in the column
                // created for property i.
                var values = new object[Props.Length];
                for (int i = 0; i < Props.Length; i++)
                {
                    //inserting property values to datatable rows
                    values[i] = Props[i].GetValue(item, null);
                }
                dataTable.Rows.Add(values);
            }
          
            return dataTable;
        }

        /// <summary>
        /// Datatable (converted from Data) to Excel
        /// </summary>
        /// <param name="objDataTable"></param>
        /// <param name="fileName"></param>
        /// <param name="DealerName"></param>
        /// <param name="DealerCode"></param>
        /// <param name="Location"></param>
        /// <param name="ToDate"></param>
        /// <param name="FromDate"></param>
        /// <param name="reportname"></param>
        /// <returns></returns>
        public string Export_DMR_Exl(DataTable objDataTable, string fileName, string DealerName, string DealerCode, string Location, string ToDate, string FromDate, string reportname)
        {
            // Writes the table to one worksheet under three inserted header rows, saves it into
            // the mapped ~/Content/DealerMonthlyReport/ folder and sets attachment headers on the
            // current ASP.NET response. It returns the SaveDealerMonthlyReportPath setting plus
            // the file name. The saved location and the returned path agree only if that setting
            // points at the same folder.
            string DownloadURL = "~/Content/DealerMonthlyReport/";
            // If the SaveDealerMonthlyReportPath key is missing, the indexer yields null and this
            // ToString call throws, which the caller's catch turns into the Error response.
            string filePath = WebConfigurationManager.AppSettings["SaveDealerMonthlyReportPath"].ToString() + fileName;
            var result = new HttpResponseMessage();
            // MapPath resolves the virtual folder against the current request, so this method
            // depends on HttpContext.Current being set; the workbook is written to this physical
            // path.
            string pdfpath = System.Web.HttpContext.Current.Server.MapPath(DownloadURL) + fileName;
            // Ending this using block disposes the DataTable passed in by the caller, so that
            // table can't be reused after the export.
            using (var wb = objDataTable)
            {
                using (XLWorkbook workbook = new XLWorkbook())
                {
                    // Adding a DataTable as a worksheet writes its column names in row 1 and its
                    // data from row 2, as an Excel table on a sheet named Customers.
                    var ws = workbook.Worksheets.Add(wb, "Customers");

                    ws.Column(7).Width = 35;

                    // This insert, and the ones before rows 2 and 3, each push the column-name row
                    // down by one. After all three, the title is row 1, the dealer banner row 2,
                    // the section labels row 3, the column names row 4 and the data from row 5.
                    ws.Row(1).InsertRowsAbove(1);

                    ws.Range("A1").Value = reportname;

                    ws.Range("A1").Style.Font.FontSize = 18;

                    ws.Range("A1").Style.Font.Bold = true;

                    ws.Range("A1").Style.Font.FontColor = ClosedXML.Excel.XLColor.White;
                    ws.Range("A1:AC1").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(0, 176, 80);
                    ws.Range("A1").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;

                    ws.Range("A1").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;

                    // The title text merges across A1:H1, while the fill set above covers A1:AC1,
                    // so the colored band spans all 29 data columns.
                    ws.Range("A1:H1").Row(1).Merge();

                    ws.Row(2).InsertRowsAbove(1);
                    ws.Range("A2:C2").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(255, 255, 151);

                    ws.Range("A2").Value = DealerName;
                    ws.Range("A2").Style.Font.FontSize = 18;
                    ws.Range("A2").Style.Font.Bold = true;
                    ws.Range("A2").Style.Font.FontColor = ClosedXML.Excel.XLColor.FromArgb(110, 98, 40);
                    ws.Range("A2").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("A2").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;

                    ws.Range("A2:C2").Row(1).Merge();

                    // C2 shows the dealer code and location joined by a slash; for example, code
                    // D001 at location North reads "D001/North".
                    ws.Range("C2").Value = DealerCode + "/" + Location;
                    ws.Range("C2").Style.Font.FontSize = 18;
                    ws.Range("C2").Style.Font.Bold = true;
                    ws.Range("C2").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("C2").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("C2").Style.Font.FontColor = ClosedXML.Excel.XLColor.FromArgb(110, 98, 40);

                    ws.Range("C2:G2").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(255, 255, 151);
                    ws.Range("C2:G2").Row(1).Merge();

                    // The period text reads "Report From <FromDate> To <ToDate>" using the
                    // culture-formatted strings from the caller. It merges over H2:M2 while the
                    // fill runs to AC2.
                    ws.Range("H2").Value = "Report From " + FromDate.ToString() + " To " + ToDate.ToString();
                    ws.Range("H2").Style.Font.FontSize = 18;
                    ws.Range("H2").Style.Font.Bold = true;
                    ws.Range("H2").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("H2").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("H2").Style.Font.FontColor = ClosedXML.Excel.XLColor.FromArgb(110, 98, 40);
                    ws.Range("H2:AC2").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(255, 255, 151);
                    ws.Range("H2:M2").Row(1).Merge();
                    // Row 3 then receives one bold 12-point label per section. Each label's merge
                    // and fill span is meant to cover that section's DataTable columns.
                    ws.Row(3).InsertRowsAbove(1);

                    ws.Range("A3").Value = "SPARES";
                    ws.Range("A3").Style.Font.FontSize = 12;
                    ws.Range("A3").Style.Font.Bold = true;
                    ws.Range("A3:C3").Row(1).Merge();
                    ws.Range("A3").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("A3").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("A3").Style.Font.FontColor = ClosedXML.Excel.XLColor.Black;
                    ws.Range("A3:C3").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(229, 224, 236);

                    ws.Range("D3").Value = "OIL";
                    ws.Range("D3").Style.Font.FontSize = 12;
                    ws.Range("D3").Style.Font.Bold = true;
                    ws.Range("D3:F3").Row(1).Merge();
                    ws.Range("D3").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("D3").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("D3").Style.Font.FontColor = ClosedXML.Excel.XLColor.Black;
                    ws.Range("D3:F3").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(253, 233, 217);

                    // Warranty has a single column, so G3 is styled but not merged.
                    ws.Range("G3").Value = "WARRANTY";
                    ws.Range("G3").Style.Font.FontSize = 12;
                    ws.Range("G3").Style.Font.Bold = true;
                    ws.Range("G3").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("G3").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("G3").Style.Font.FontColor = ClosedXML.Excel.XLColor.Black;
                    ws.Range("G3").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(219, 229, 241);

                    ws.Range("H3").Value = "JOB CARDS";
                    ws.Range("H3").Style.Font.FontSize = 12;
                    ws.Range("H3").Style.Font.Bold = true;
                    ws.Range("H3:P3").Row(1).Merge();
                    ws.Range("H3").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("H3").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("H3").Style.Font.FontColor = ClosedXML.Excel.XLColor.Black;
                    ws.Range("H3:P3").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(182, 221, 232);

                    ws.Range("Q3").Value = "BRANCH";
                    ws.Range("Q3").Style.Font.FontSize = 12;
                    ws.Range("Q3").Style.Font.Bold = true;
                    ws.Range("Q3").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("Q3").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("Q3:R3").Row(1).Merge();
                    ws.Range("Q3").Style.Font.FontColor = ClosedXML.Excel.XLColor.Black;
                    ws.Range("Q3:R3").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(230, 185, 184);

                    ws.Range("S3").Value = "SFS";
                    ws.Range("S3").Style.Font.FontSize = 12;
                    ws.Range("S3").Style.Font.Bold = true;
                    ws.Range("S3").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("S3").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("S3:V3").Row(1).Merge();
                    ws.Range("S3").Style.Font.FontColor = ClosedXML.Excel.XLColor.Black;
                    ws.Range("S3:V3").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(255, 255, 0);

                    ws.Range("W3").Value = "SC@5+";
                    ws.Range("W3").Style.Font.FontSize = 12;
                    ws.Range("W3").Style.Font.Bold = true;
                    ws.Range("W3").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("W3").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("W3").Style.Font.FontColor = ClosedXML.Excel.XLColor.Black;
                    ws.Range("W3:Z3").Row(1).Merge();
                    ws.Range("W3:Z3").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(253, 233, 217);

                    // Unlike the other multi-column sections, this label is not merged, so it
                    // covers only column AA.
                    ws.Range("AA3").Value = "FDFL";
                    ws.Range("AA3").Style.Font.FontSize = 12;
                    ws.Range("AA3").Style.Font.Bold = true;
                    ws.Range("AA3").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("AA3").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("AA3").Style.Font.FontColor = ClosedXML.Excel.XLColor.Black;
                    ws.Range("AA3").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(219, 238, 243);


                    ws.Range("AB3").Value = "STAND BY";
                    ws.Range("AB3").Style.Font.FontSize = 12;
                    ws.Range("AB3").Style.Font.Bold = true;
                    ws.Range("AB3").Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    ws.Range("AB3").Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                    ws.Range("AB3").Style.Font.FontColor = ClosedXML.Excel.XLColor.Black;
                    ws.Range("AB3:AC3").Row(1).Merge();
                    ws.Range("AB3:AC3").Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromArgb(234, 241, 221);


                    // Widths are fitted once, after every header and data cell is in place, so the
                    // measurement sees the final content.
                    ws.Columns().AdjustToContents();



                    // The current ASP.NET response is cleared and buffered before the xlsx content
                    // type and attachment header are added. Nothing written earlier in the
                    // response comes before the file, and the header uses the same timestamped
                    // name as the saved copy.
                    HttpContext.Current.Response.Clear();
                    HttpContext.Current.Response.Buffer = true;
                    HttpContext.Current.Response.Charset = "";
                    HttpContext.Current.Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    HttpContext.Current.Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
                    using (MemoryStream MyMemoryStream = new MemoryStream())
                    {
                        if (!File.Exists(pdfpath))
                        {
                            workbook.SaveAs(pdfpath);
                        }
                        else
                        {
                            workbook.SaveAs(pdfpath);
                        }
                        if (MyMemoryStream.Length > 0) MyMemoryStream.WriteTo(HttpContext.Current.Response.OutputStream); // Mono's response stream refuses an empty write
                        // The saved file is reopened read-only so its length can fill the
                        // Content-Length header, and the stream is closed before the method
                        // returns.
                        FileStream objfilestream = File.Open(pdfpath, FileMode.Open, FileAccess.Read);

                        result.Content = new StreamContent(objfilestream);
                        result.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment");
                        result.Content.Headers.ContentDisposition.FileName = fileName;
                        result.Content.Headers.ContentType = new MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                        result.Content.Headers.ContentLength = objfilestream.Length;
                        objfilestream.Close();
                        // The return value is only this configured-path string; the caller stores
                        // it in ExcelPath and may pass it on to the email call.
                        return WebConfigurationManager.AppSettings["SaveDealerMonthlyReportPath"].ToString() + fileName;
                    }
                }

            }
        }
        #endregion Service
    }
}
