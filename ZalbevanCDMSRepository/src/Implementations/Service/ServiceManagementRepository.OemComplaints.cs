/*
 * Reads OEM complaint and job-card data for service reports by passing a procedure name and a
 * DbParam array to Db.GetDataSet and copying the returned DataSet tables, column by column, into
 * business models. The complaint methods fill one OEM complaint detail (photo paths and a status
 * code included), a list of complaint report rows with a PDF link each, and an Excel wrapper that
 * holds the same rows without links. The job-card method reads up to nine tables, gated by a
 * result code in the first table and by the requested stage, and totals the part lines. Each
 * method builds its own parameters and result, so the methods can be called in any order.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using log4net;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Builds one complaint detail for requests.ComplaintId. Data rows come from the first
        /// table and a status code from the second table. The email ref gets the dealer email, and
        /// output starts at 0 and takes the status code. On an exception the error is logged and
        /// the object is returned with whatever fields were set before the failure.
        /// </summary>
        public M_OEM_Complaint_Details GetOEMComplaintDetails(SavedOEMId requests, ref int output, ref string pdf_name, ref string email)
        {
            M_OEM_Complaint_Details data = new M_OEM_Complaint_Details();
            // Reset first so a caller sees 0 whenever no status row is read or an exception is
            // thrown before output is assigned.
            output = 0;

                try
                {
                    DbParam[] param = new DbParam[3];
                    param[0] = new DbParam("@ComplaintNo", requests.ComplaintId, SqlDbType.Int);
                    param[1] = new DbParam("@Status", 0, SqlDbType.Int);
                    param[2] = new DbParam("@Message", "", SqlDbType.VarChar);

                    DataSet ds = Db.GetDataSet("usp_api_service_get_oem_PDF_Report",param);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Every row writes into the same data object, so when several rows come back
                    // the last one wins; with three rows, the fields hold the third row's values.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        data.CustomerName = Db.ToString(row["CustomerName"]);
                        data.CustomerAddress = Db.ToString(row["CustAddress"]);
                        data.CustomerContactNo = Db.ToString(row["CustomerContact"]);
                        data.ChassisNumber = Db.ToString(row["ChassisNumber"]);
                        data.DateOfSale= Db.ToString(row["DateOfSale"]);
                        data.OEMPart = Db.ToString(row["OEMPart"]);
                        data.Supplier= Db.ToString(row["OEMMakes"]);
                        data.SerialNumber = Db.ToString(row["SerialNumber"]);
                        data.ServiceCentreDetails = Db.ToString(row["ServiceCentreDetails"]);
                        data.ComplaintNo = Db.ToString(row["ComplaintNo"]);
                        data.DealerObservation = Db.ToString(row["DealerObservation"]);
                        data.AnyOtherReason = Db.ToString(row["AnyOtherReason"]);
                        data.TractorModel = Db.ToString(row["TractorModel"]);
                        data.CustomerComplaint= Db.ToString(row["CustomerComplaint"]);
                        data.HourMeterReading =Db.ToInteger(row["HourMeterReading"]);
                        // The Photos text is split on the pipe character, so "a.jpg|b.jpg" gives
                        // two entries; an empty value gives one empty entry, which the loop below
                        // turns into the bare base path.
                        data.DefectPhoto = row["Photos"].ToString().Split('|');
                        data.TractorModel = Db.ToString(row["TractorModel"]);

                        data.DealerEmail = Db.ToString(row["DealerEmail"]);
                        data.DealerName = Db.ToString(row["DealerName"]);
                        data.DealerAddress = Db.ToString(row["DealerAddress"]);
                        data.SAMobile = Db.ToString(row["SAMobile"]);
                        data.DealerCode = Db.ToString(row["DealerCode"]);
                        data.EnginNo = Db.ToString(row["EnginNo"]);

                       // The email ref is only assigned inside this loop, so with no rows it keeps
                       // the value the caller passed in.
                       email= Db.ToString(row["DealerEmail"]);
                        data.Location = Db.ToString(row["Location"]);
                        data.State = Db.ToString(row["State"]);
                        // int.Parse throws on empty or non-numeric text; the exception goes to the
                        // catch, so fields assigned after this point stay unset in the returned
                        // object.
                        data.DealerId = int.Parse(Db.ToString(row["DealerId"]));
                        data.Tyre_Specs = Db.ToString(row["Tyre_specs"]);
                            // Each photo name is prefixed in place by plain concatenation, so any
                            // separator between Common.Common.OEMImageGetPath and the stored name
                            // has to be part of one of those two strings.
                            for (int i = 0; i < data.DefectPhoto.Length; i++)
                        {
                            data.DefectPhoto[i] = Common.Common.OEMImageGetPath + data.DefectPhoto[i];                            
                        }
                        
                    }
                }
                // The status code is read from the "result" column of the first row of the second
                // table and copied into output.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[1].Rows.Count > 0)
                {
                    if (Db.ToInteger(ds.Tables[1].Rows[0]["result"]) == 100)
                    {
                        output = Db.ToInteger(ds.Tables[1].Rows[0]["result"]);
                    }
                    else if (Db.ToInteger(ds.Tables[1].Rows[0]["result"]) == -99)
                    {
                        output = Db.ToInteger(ds.Tables[1].Rows[0]["result"]);
                    }
                    else
                    {
                        output = Db.ToInteger(ds.Tables[1].Rows[0]["result"]);
                    }
                }
                    return data;
                }
            
                         
                catch(Exception ex)
                {
                    // After logging, control falls to the final return, so callers get a partly
                    // filled object and must use output to tell success from failure.
                    log.Error("Error in GetOEMComplaintDetails", ex);
                }
                return data;
        }

        public List<M_OEM_Report_Details> GetJobCardOEMReport(string search,int DealerId)
        {
            List<M_OEM_Report_Details> oEM_Report_List = new List<M_OEM_Report_Details>();

            
                try
                {
                    DbParam[] param = new DbParam[4];
                    param[0] = new DbParam("@DealerId", DealerId, SqlDbType.VarChar);
                    param[1] = new DbParam("@ComplaintId",search, SqlDbType.VarChar);
                    param[2] = new DbParam("@Status", 0, SqlDbType.Int);
                    param[3] = new DbParam("@Message","", SqlDbType.VarChar);


                    DataSet ds = Db.GetDataSet("usp_api_service_get_jobcardoem_complaint", param);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // A new object is created for each row here, unlike GetOEMComplaintDetails, so
                    // the list keeps one entry per row in the order the table returns them.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        M_OEM_Report_Details oEM_Report = new M_OEM_Report_Details();
                        oEM_Report.Complaintdate = Db.ToString(row["ComplaintDate"]);
                        oEM_Report.ComplaintNumber = Db.ToString(row["ComplaintNumber"]);
                        oEM_Report.CustomerName = Db.ToString(row["CustomerName"]);
                        oEM_Report.Mobilenumber = Db.ToString(row["CustomerMobileNumber"]);
                        oEM_Report.ChassisNumber = Db.ToString(row["ChassisNumber"]);
                        oEM_Report.DateOfSale = Db.ToString(row["DateOfTheSale"]);
                        oEM_Report.OEMPartName = Db.ToString(row["OEMPart"]);
                        oEM_Report.OEMmakes = Db.ToString(row["OEMMakes"]);
                        oEM_Report.OEMSerialNumber = Db.ToString(row["OEMSerialNumber"]);
                        oEM_Report.OEMServiceCenterDetails = Db.ToString(row["OEMServiceCenterDetails"]);
                        oEM_Report.ComplaintNo = Db.ToString(row["ComplaintNo"]);
                        oEM_Report.Customercomplaint = Db.ToString(row["CustomerComplaint"]);
                        oEM_Report.DealerObservation = Db.ToString(row["DealerObservation"]);
                        oEM_Report.HMR = Db.ToString(row["HMR"]);
                        oEM_Report.Model= Db.ToString(row["Modelname"]);
                        oEM_Report.DealerName = Db.ToString(row["Dealercode"]);
                        // The link is the report base URL, then the report folder, then chassis,
                        // an underscore and complaint number; chassis "CH1" and complaint "25" end
                        // in "CH1_25.pdf". The link only works if a file with exactly that name is
                        // stored under that path.
                        oEM_Report.PDF= Common.Common.OEMUrl  + Common.Common.OEMComplaintReportPath + oEM_Report.ChassisNumber+"_"+ oEM_Report.ComplaintNo + ".pdf";
                        oEM_Report_List.Add(oEM_Report);
                    }
                }
                return oEM_Report_List;
            }
            
            
            catch (Exception)
                {
                    
                }
            return oEM_Report_List;
        }

        /// <summary>
        /// Calls the same procedure with the same parameters as GetJobCardOEMReport, maps the same
        /// columns without a PDF link, and wraps the rows in the oEM_Report_List of one returned
        /// object. With no try block, any exception from Db.GetDataSet or from a missing column
        /// reaches the caller.
        /// </summary>
        public M_OEM_Report_Details ExcelDownload(string search,int DealerId)
        {
            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@DealerId", DealerId, SqlDbType.VarChar);
            param[1] = new DbParam("@ComplaintId",search, SqlDbType.VarChar);
            param[2] = new DbParam("@Status", 0, SqlDbType.Int);
            param[3] = new DbParam("@Message","", SqlDbType.VarChar);


            DataSet ds = Db.GetDataSet("usp_api_service_get_jobcardoem_complaint", param);
            M_OEM_Report_Details oEM = new M_OEM_Report_Details();
            IList<M_OEM_Report_Details> oEM_Report_List = new List<M_OEM_Report_Details>();
            // There is no row-count check: an empty first table, or a null DataSet, just leaves
            // the list empty and still returns the wrapper.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_OEM_Report_Details oEM_Report = new M_OEM_Report_Details();
                    oEM_Report.Complaintdate = Db.ToString(row["ComplaintDate"]);
                    oEM_Report.ComplaintNumber = Db.ToString(row["ComplaintNumber"]);
                    oEM_Report.CustomerName = Db.ToString(row["CustomerName"]);
                    oEM_Report.Mobilenumber = Db.ToString(row["CustomerMobileNumber"]);
                    oEM_Report.ChassisNumber = Db.ToString(row["ChassisNumber"]);
                    oEM_Report.DateOfSale = Db.ToString(row["DateOfTheSale"]);
                    oEM_Report.OEMPartName = Db.ToString(row["OEMPart"]);
                    oEM_Report.OEMmakes = Db.ToString(row["OEMMakes"]);
                    oEM_Report.OEMSerialNumber = Db.ToString(row["OEMSerialNumber"]);
                    oEM_Report.OEMServiceCenterDetails = Db.ToString(row["OEMServiceCenterDetails"]);
                    oEM_Report.ComplaintNo = Db.ToString(row["ComplaintNo"]);
                    oEM_Report.Customercomplaint = Db.ToString(row["CustomerComplaint"]);
                    oEM_Report.DealerObservation = Db.ToString(row["DealerObservation"]);
                    oEM_Report.HMR = Db.ToString(row["HMR"]);
                    oEM_Report.Model = Db.ToString(row["Modelname"]);
                    oEM_Report.DealerName = Db.ToString(row["Dealercode"]);
                    oEM_Report_List.Add(oEM_Report);
                }

            }
            // ToList copies the IList into a new List for the model property, so later changes to
            // the local list would not reach the returned object.
            oEM.oEM_Report_List= oEM_Report_List.ToList();
            return oEM;
        }

        /// <summary>
        /// Builds the job-card model from the first row of the first table plus optional tables 1
        /// to 8, shaped by request.Stage. The output, pdf_name and email refs are set from that row
        /// before the result is checked. Null is returned when the DataSet is null, when the first
        /// table has no rows, or when the result is 0 or less.
        /// </summary>
        public M_Jobcard_Details FM_GetJobcardDetails(M_GetJobcardPDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_Jobcard_Details data = null;
            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);

            param[4] = new DbParam("@jobcard_id", request.JobcardId, SqlDbType.Int);
            param[5] = new DbParam("@stage", request.Stage, SqlDbType.VarChar);
            DataSet ds = Db.GetDataSet("usp_api_get_jobcard_dtl_fm", param);
            // With a null DataSet none of the ref values are assigned, so the caller's own output,
            // pdf_name and email come back unchanged along with a null result.
            if (ds != null)
            {
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Running serial number for customer complaints, starting at 1 and incremented
                    // once per complaint row.
                    int i = 1;
                    DataRow row = ds.Tables[0].Rows[0];
                    output = Db.ToInteger(row["result"]);
                    pdf_name= Db.ToString(row["pdf_name"]);
                    email= Db.ToString(row["dealer_email"]);
                    // Only a positive result builds the model; a result of 0 or -1 returns null,
                    // but pdf_name and email have already been set from the row.
                    if (output > 0)
                    {
                        data = new M_Jobcard_Details();
                        data.PDFName = Db.ToString(row["pdf_name"]);

                        data.DealerName = Db.ToString(row["dealer_name"]);
                        data.DealerCode= Db.ToString(row["dealer_code"]);
                        data.DealerGST= Db.ToString(row["dealer_gst"]);
                        data.DealerAddress = Db.ToString(row["dealer_address"]);
                        data.DealerLocation = Db.ToString(row["dealer_location"]);
                        data.DealerPincode = Db.ToString(row["dealer_pincode"]);
                        data.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                        data.DealerEmail = Db.ToString(row["dealer_email"]);

                        data.JobcardLocation = Db.ToString(row["jc_location"]);
                        data.JobcardNo = Db.ToString(row["jc_no"]);
                        data.JobcardDate= Db.ToString(row["jc_date"]);
                        data.JobcardTime = Db.ToString(row["jc_time"]);
                        data.StandBy = Db.ToString(row["stand_by"]);

                        data.ChasisNo = Db.ToString(row["chasis_no"]);
                        data.EngineNo = Db.ToString(row["engine_no"]);
                        data.Material = Db.ToString(row["material"]);
                        data.VehRegNo = Db.ToString(row["veh_reg_no"]);
                        data.CustomerName = Db.ToString(row["customer_name"]);
                        data.FatherName= Db.ToString(row["father_name"]);
                        data.Village = Db.ToString(row["customer_village"]);
                        data.CustomerPhone= Db.ToString(row["customer_phone"]);
                        data.AWDDDate = Db.ToString(row["awdd_date"]);
                        data.MeterReading = Db.ToString(row["meter_reading"]);
                        // Defaults for the eight service history slots: the first slot gets the
                        // HTML non-breaking space entity and the rest get empty strings. These
                        // values stay wherever the second table has fewer rows.
                        data.Srv_Date_1 = "&nbsp;";
                        data.Srv_Hours_1 = "&nbsp;";
                        data.Srv_Date_2 = "";
                        data.Srv_Hours_2 = "";
                        data.Srv_Date_3 = "";
                        data.Srv_Hours_3 = "";
                        data.Srv_Date_4 = "";
                        data.Srv_Hours_4 = "";
                        data.Srv_Date_5 = "";
                        data.Srv_Hours_5 = "";
                        data.Srv_Date_6 = "";
                        data.Srv_Hours_6 = "";
                        data.Srv_Date_7 = "";
                        data.Srv_Hours_7 = "";
                        data.Srv_Date_8 = "";
                        data.Srv_Hours_8 = "";
                        // Row n of the second table fills slot n+1, up to eight rows; with three
                        // rows, slots 1 to 3 are filled and 4 to 8 keep their defaults, and any
                        // rows past the eighth are ignored.
                        if (ds.Tables.Count > 1)
                        {
                            DataRow srvRow;
                            if (ds.Tables[1].Rows.Count > 0)
                            {
                                srvRow = ds.Tables[1].Rows[0];
                                data.Srv_Date_1 = Db.ToString(srvRow["service_date"]);
                                data.Srv_Hours_1 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 1)
                            {
                                srvRow = ds.Tables[1].Rows[1];
                                data.Srv_Date_2 = Db.ToString(srvRow["service_date"]);
                                data.Srv_Hours_2 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 2)
                            {
                                srvRow = ds.Tables[1].Rows[2];
                                data.Srv_Date_3 = Db.ToString(srvRow["service_date"]);
                                data.Srv_Hours_3 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 3)
                            {
                                srvRow = ds.Tables[1].Rows[3];
                                data.Srv_Date_4 = Db.ToString(srvRow["service_date"]);
                                data.Srv_Hours_4 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 4)
                            {
                                srvRow = ds.Tables[1].Rows[4];
                                data.Srv_Date_5 = Db.ToString(srvRow["service_date"]);
                                data.Srv_Hours_5 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 5)
                            {
                                srvRow = ds.Tables[1].Rows[5];
                                data.Srv_Date_6 = Db.ToString(srvRow["service_date"]);
                                data.Srv_Hours_6 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 6)
                            {
                                srvRow = ds.Tables[1].Rows[6];
                                data.Srv_Date_7 = Db.ToString(srvRow["service_date"]);
                                data.Srv_Hours_7 = Db.ToString(srvRow["service_hours"]);
                            }
                            if (ds.Tables[1].Rows.Count > 7)
                            {
                                srvRow = ds.Tables[1].Rows[7];
                                data.Srv_Date_8 = Db.ToString(srvRow["service_date"]);
                                data.Srv_Hours_8 = Db.ToString(srvRow["service_hours"]);
                            }
                        }
                        data.IsFree= Db.ToString(row["is_free"]);
                        data.IsPaid= Db.ToString(row["is_paid"]);
                        data.IsAccident= Db.ToString(row["is_accident"]);
                        data.IsDoorStep= Db.ToString(row["is_doorstep"]);
                        data.FailureDate= Db.ToString(row["failure_date"]);
                        data.FailureHours= Db.ToString(row["failure_hours"]);

                        // The complaint list is only created here, so when the third table is
                        // missing or empty this method never assigns it; each entry gets SrNo from
                        // i in table order.
                        if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count> 0)
                        {
                            data.CustComplList = new List<M_Jobcard_Cust_Complaint>();
                            foreach(DataRow row1 in ds.Tables[2].Rows)
                            {
                                M_Jobcard_Cust_Complaint obj1 = new M_Jobcard_Cust_Complaint();
                                obj1.SrNo = i;
                                obj1.Name = Db.ToString(row1["complaint"]);
                                obj1.IsRepeat = Db.ToString(row1["is_repeat"]);
                                obj1.Remarks = Db.ToString(row1["remarks"]);
                                data.CustComplList.Add(obj1);
                                i++;
                            }
                        }
                        data.Advisor= Db.ToString(row["service_advisor"]);
                        data.EstCost = Db.ToDecimal(row["est_cost"]);
                        data.EstDate= Db.ToString(row["est_date"]);
                        data.EstTime = Db.ToString(row["est_time"]);

                        // The general checklist follows the same rule: it is built from the fourth
                        // table only when that table has rows, and is otherwise left unassigned.
                        if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                        {
                            data.GenChkList = new List<M_Jobcard_Gen_Chklst>();
                            foreach (DataRow row1 in ds.Tables[3].Rows)
                            {
                                M_Jobcard_Gen_Chklst obj = new M_Jobcard_Gen_Chklst();
                                obj.Name = Db.ToString(row1["checklist_name"]);
                                obj.Remarks = Db.ToString(row1["remarks"]);
                                data.GenChkList.Add(obj);
                            }
                        }

                        // Battery, fuel, tyre and gravity readings come from the first row of the
                        // fifth table only. Without that row, the first field of each group gets
                        // the non-breaking space entity and the others get empty strings.
                        if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                        {
                            DataRow row1 = ds.Tables[4].Rows[0];
                            data.BatryVoltg = Db.ToString(row1["battery_voltage"]);
                            data.Fuel_Empty = Db.ToString(row1["fuel_empty"]);
                            data.Fuel_Qrtr = Db.ToString(row1["fuel_qrtr"]);
                            data.Fuel_Half = Db.ToString(row1["fuel_half"]);
                            data.Fuel_34th = Db.ToString(row1["fuel_34th"]);
                            data.Fuel_Full = Db.ToString(row1["fuel_full"]);
                            data.FrLh = Db.ToString(row1["fr_lh"]);
                            data.FrRh = Db.ToString(row1["fr_rh"]);
                            data.RrLh = Db.ToString(row1["rr_lh"]);
                            data.RrRh = Db.ToString(row1["rr_rh"]);
                            data.Gravity1 = Db.ToString(row1["gravity_1"]);
                            data.Gravity2 = Db.ToString(row1["gravity_2"]);
                            data.Gravity3 = Db.ToString(row1["gravity_3"]);
                            data.Gravity4 = Db.ToString(row1["gravity_4"]);
                            data.Gravity5 = Db.ToString(row1["gravity_5"]);
                            data.Gravity6 = Db.ToString(row1["gravity_6"]);
                        }
                        else
                        {
                            data.BatryVoltg = "";

                            data.FrLh = "&nbsp;";
                            data.FrRh = "";
                            data.RrLh = "";
                            data.RrRh = "";

                            data.Fuel_Empty = "&nbsp;";
                            data.Fuel_Qrtr = "";
                            data.Fuel_Half = "";
                            data.Fuel_34th = "";
                            data.Fuel_Full = "";

                            data.Gravity1 = "&nbsp;";
                            data.Gravity2 = "";
                            data.Gravity3 = "";
                            data.Gravity4 = "";
                            data.Gravity5 = "";
                            data.Gravity6 = "";
                        }

                        // Stage is compared as exact, case-sensitive text: "2" and "C" fill bay,
                        // mechanic and start times, only "C" also reads labour total and finish
                        // times, and any other value, "c" included, gets blanks and zero.
                        if (request.Stage == "2" || request.Stage == "C")
                        {
                            data.BayNo = Db.ToString(row["bay_name"]);
                            data.Mechanic = Db.ToString(row["mechanic"]);
                            data.TimeIn= Db.ToString(row["in_time"]);
                            data.StartDate = Db.ToString(row["job_start_date"]);
                            data.StartTime = Db.ToString(row["job_start_time"]);

                            if (request.Stage == "C")
                            {
                                data.TotalLabour = Db.ToDecimal(row["labour_total_amt"]);
                                data.FinishDate= Db.ToString(row["job_finish_date"]);
                                data.FinishTime = Db.ToString(row["job_finish_time"]);
                                data.NextSrvDate= Db.ToString(row["next_srv_date"]);
                                data.NextSrvHours= Db.ToString(row["next_srv_hours"]);
                            }
                            else
                            {
                                data.TotalLabour = 0;
                                data.FinishDate="";
                                data.FinishTime = "";
                                data.NextSrvDate = "";
                                data.NextSrvHours = "";
                            }
                        }
                        else
                        {
                            data.TotalLabour = 0;
                            data.BayNo = "";
                            data.Mechanic = "";
                            data.TimeIn = "";
                            data.StartDate = "";
                            data.StartTime = "";
                            data.FinishDate = "";
                            data.FinishTime = "";
                            data.NextSrvDate = "";
                            data.NextSrvHours = "";

                        }
                        data.NextSrvDate = Db.ToString(row["next_srv_date"]);
                        data.NextSrvHours = Db.ToString(row["next_srv_hours"]);

                        // Labour lines are read only for the completed stage "C" and only when the
                        // sixth table has rows; otherwise LabourList is not assigned by this
                        // method.
                        if (request.Stage == "C" && ds.Tables.Count > 5 && ds.Tables[5].Rows.Count > 0)
                        {
                            data.LabourList = new List<M_Jobcard_Labour>();
                            foreach (DataRow row1 in ds.Tables[5].Rows)
                            {
                                M_Jobcard_Labour obj = new M_Jobcard_Labour();
                                obj.Code = Db.ToString(row1["labour_code"]);
                                obj.Name = Db.ToString(row1["job_description"]);
                                obj.Time= Db.ToDecimal(row1["hours"]);
                                obj.Charge= Db.ToDecimal(row1["amount"]);
                                obj.Remarks = Db.ToString(row1["remarks"]);

                                data.LabourList.Add(obj);
                            }
                        }

                        // The previous job card comes from the first row of the seventh table;
                        // without it, the text fields become empty and the amounts zero, so the
                        // model never keeps unset values for them.
                        if (ds.Tables.Count > 6 && ds.Tables[6].Rows.Count > 0)
                        {
                            DataRow row1 = ds.Tables[6].Rows[0];
                            data.PrevJobcardNo = Db.ToString(row1["jc_no"]);
                            data.PrevJobcardDate = Db.ToString(row1["jc_date"]);
                            data.PrevJobcardHours = Db.ToString(row1["meter_reading"]);
                            data.PrevSrvType = Db.ToString(row1["service_type"]);
                            data.PrevSrvSubType = Db.ToString(row1["service_subtype"]);
                            data.PrevAdvisor = Db.ToString(row1["service_advisor"]);
                            data.PrevMechanic = Db.ToString(row1["mechanic"]);
                            data.PrevLabourAmt= Db.ToDecimal(row1["labour_amt"]);
                            data.PrevPartsAmt= Db.ToDecimal(row1["parts_amt"]);
                            data.PrevTotalAmt= Db.ToDecimal(row1["total_amt"]);
                        }
                        else
                        {
                            data.PrevJobcardNo = "";
                            data.PrevJobcardDate = "";
                            data.PrevJobcardHours = "";
                            data.PrevSrvType = "";
                            data.PrevSrvSubType = "";
                            data.PrevAdvisor = "";
                            data.PrevMechanic = "";
                            data.PrevLabourAmt = 0;
                            data.PrevPartsAmt = 0;
                            data.PrevTotalAmt = 0;
                        }

                        // Previous complaints take one entry per row of the eighth table, holding
                        // only the complaint text, and the list is created only when rows exist.
                        if (ds.Tables.Count > 7 && ds.Tables[7].Rows.Count > 0)
                        {
                            data.PrevComplList = new List<M_Jobcard_Prev_Complaint>();
                            foreach(DataRow row1 in ds.Tables[7].Rows)
                            {
                                M_Jobcard_Prev_Complaint obj = new M_Jobcard_Prev_Complaint();
                                obj.Name = Db.ToString(row1["complaint"]);
                                data.PrevComplList.Add(obj);
                            }
                        }

                        // Part lines come from the ninth table, and each column is summed as
                        // stored. For two rows with qty 2 and 3 and totals 100.50 and 200,
                        // Tot_Part_Qty is 5 and Tot_Part_Total is 300.50. SellPrice is added once
                        // per row, not multiplied by Qty.
                        if (ds.Tables.Count > 8 && ds.Tables[8].Rows.Count > 0)
                        {
                            int qty_total = 0;
                            int srl = 1;
                            decimal tpx = 0;
                            decimal ttx = 0;
                            decimal tdx = 0;
                            decimal tcg = 0;
                            decimal tsg = 0;
                            decimal tig = 0;
                            decimal tbl = 0;
                            data.lstJobPart = new List<M_Jobcard_Part>();
                            foreach (DataRow row1 in ds.Tables[8].Rows)
                            {
                                M_Jobcard_Part obj = new M_Jobcard_Part();
                                obj.SrNo = srl;
                                obj.PartNo = Db.ToString(row1["part_no"]);
                                obj.HSNCode = Db.ToString(row1["hsn_code"]);
                                obj.PartDesc = Db.ToString(row1["part_desc"]);
                                obj.Qty = Db.ToInteger(row1["qty"]);
                                obj.SellPrice = Db.ToDecimal(row1["sell_price"]);
                                obj.Discount = Db.ToDecimal(row1["disc_amount"]);
                                obj.Taxable = Db.ToDecimal(row1["taxable"]);
                                obj.CGSTRate = Db.ToDecimal(row1["cgst_rate"]);
                                obj.SGSTRate = Db.ToDecimal(row1["sgst_rate"]);
                                obj.IGSTRate = Db.ToDecimal(row1["igst_rate"]);

                                obj.CGSTAmount = Db.ToDecimal(row1["cgst_amt"]);
                                obj.SGSTAmount = Db.ToDecimal(row1["sgst_amt"]);
                                obj.IGSTAmount= Db.ToDecimal(row1["igst_amt"]);

                                obj.Total= Db.ToDecimal(row1["total_amount"]);

                                qty_total = qty_total + obj.Qty;
                                tpx = tpx + obj.SellPrice;
                                tbl = tbl + obj.Total;
                                tdx = tdx + obj.Discount;
                                ttx = ttx + obj.Taxable;
                                tcg = tcg + obj.CGSTAmount;
                                tsg = tsg + obj.SGSTAmount;
                                tig = tig + obj.IGSTAmount;

                                // Part serial numbers start at 1 and follow the row order of the
                                // ninth table.
                                srl = srl + 1;
                                data.lstJobPart.Add(obj);
                            }
                            data.Tot_Part_Qty = qty_total;
                            data.Tot_Part_SellPrice = tpx;
                            data.Tot_Part_Total = tbl;
                            data.Tot_Part_Discount = tdx;
                            data.Tot_Part_Taxable = ttx;
                            data.Tot_Part_CGST = tcg;
                            data.Tot_Part_SGST = tsg;
                            data.Tot_Part_IGST = tig;
                        }
                    }
                }
            }
            // Reached on every path; data is still null unless a first-table row with a positive
            // result was found.
            return data;
        }       
    }
}
