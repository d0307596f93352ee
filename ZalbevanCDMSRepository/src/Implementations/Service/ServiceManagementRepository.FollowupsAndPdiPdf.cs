/*
 * Reads and saves service follow-ups and pre-delivery inspection (PDI) data through stored
 * procedures, copying DataSet rows into business models. GetFollowupsList reads one vehicle per
 * row from the first result table and attaches that vehicle's service history rows from the second
 * table. SaveFollowup sends a single follow-up and reads back a result code. GetPDIDetails reports
 * a status, PDF name and dealer email through ref parameters, and builds the full detail model
 * only when that status is positive, taking fitted-part serials and a checklist from the later
 * tables. UpdatePDIPDF then records a PDF name against the same PDI id.
 */
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Base;
using log4net;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository:IServiceManagementRepository
    {
        /// <summary>
        /// Returns null, not an empty list, when the procedure yields no rows in its first table.
        /// Any exception is caught and swallowed, so the caller receives whatever the list held at
        /// that point: null if the failure came before the first row, otherwise the rows added so
        /// far.
        /// </summary>
        public List<M_GetFollowupsDetailsResponse> GetFollowupsList(M_GetFollowupsDetails request)
        {
            // Reused for every row and overwritten on each pass, so it only ever holds the current
            // row's image name.
            string default_img = "";
            List<M_GetFollowupsDetailsResponse> details = null;
            try
            {
                DbParam[] dbParams = new DbParam[8];
                dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
                dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
                dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                // An empty date string is sent as null, so the procedure receives no bound for
                // that end of the range; a null request value also passes through as null.
                dbParams[4] = new DbParam("@from_date", request.FromDate == "" ? null : request.FromDate, SqlDbType.DateTime);
                dbParams[5] = new DbParam("@to_date", request.ToDate == "" ? null : request.ToDate, SqlDbType.DateTime);
                dbParams[6] = new DbParam("@search_string", request.SearchString, SqlDbType.VarChar);
                dbParams[7] = new DbParam("@followup_type", request.FollowupType, SqlDbType.VarChar);

                // The procedure is read as two tables: vehicle rows in table 0 and service history
                // rows in table 1, linked by vehicle id.
                DataSet ds = Db.GetDataSet("usp_api_service_get_followups_data", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Created only once at least one row exists, which is why an empty result
                    // stays null.
                    details = new List<M_GetFollowupsDetailsResponse>();
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        M_GetFollowupsDetailsResponse dtl = new M_GetFollowupsDetailsResponse();
                        dtl.TractorId = Db.ToInteger(row["mst_vehicle_id"]);
                        dtl.CustomerName = Db.ToString(row["customer_name"]);
                        dtl.VillageName = Db.ToString(row["village_name"]);
                        dtl.DistrictName = Db.ToString(row["district_name"]);

                        dtl.ServiceDueDate = Db.ToString(row["next_service_date"]);
                        dtl.MobileNo = Db.ToString(row["mob_number"]);
                        dtl.ModelName = Db.ToString(row["model_name"]);
                        default_img = Db.ToString(row["image_name"]);
                        // A non-empty image name is appended to the model image path, e.g.
                        // "m1.png" gives ModelImageGetPath + "m1.png"; an empty name falls back to
                        // the default model image.
                        dtl.Img = default_img != "" ? Common.Common.ModelImageGetPath + default_img : Common.Common.DefaultModelImage;
                        dtl.PurchaseDate = Db.ToString(row["sales_date"]);
                        dtl.LastJobCardDate = Db.ToString(row["jobcard_date"]);
                        dtl.LastJobCardHours = Db.ToString(row["service_hours"]);
                        dtl.ServiceDueHours = Db.ToString(row["next_service_hours"]);
                        dtl.PrevoiusJobHours = Db.ToString(row["last_service_hours"]);
                        dtl.LastServiceDate = Db.ToString(row["last_service_date"]);
                        dtl.ServiceDueType = Db.ToString(row["service_type"]);
                        dtl.LastFollowupDate = Db.ToString(row["last_followup_date"]);
                        dtl.Comments = Db.ToString(row["comments"]);
                        dtl.ChasisNo = Db.ToString(row["chasis_no"]);
                        dtl.ServiceDueTypeId = Db.ToString(row["service_type_id"]);
                        dtl.FollowUpCounts = Db.ToInteger(row["follow_up_count"]);
                        // Only vehicles with a positive id look up history, so rows whose id reads
                        // as 0 keep whatever History the model starts with.
                        if(dtl.TractorId >0)
                        { 
                            // Builds the filter from the numeric id, so a TractorId of 42 produces
                            // the filter veh_id= '42' and matches every history row for that
                            // vehicle.
                            DataRow[] sRows = ds.Tables[1].Select("veh_id= '" + Convert.ToString(dtl.TractorId) + "'");
                            if (sRows != null && sRows.Any())
                            {
                                foreach (DataRow sRow in sRows)
                                {
                                    M_ServiceHistory _history = new M_ServiceHistory();
                                    _history.JobType = Db.ToString(sRow["job_type"]);
                                    _history.ServiceType = Db.ToString(sRow["service_type"]);
                                    _history.ServiceSubType = Db.ToString(sRow["service_subtype"]);
                                    _history.ServiceDate = Db.ToString(sRow["service_date"]);
                                    _history.ServiceHours = Db.ToInteger(sRow["service_hours"]);
                                    // History entries are appended in the order Select returns the
                                    // matching rows.
                                    dtl.History.Add(_history);
                                }
                            }
                        }                        
                        details.Add(dtl);
                    }
                }

            }
            catch (Exception)
            {

            }
            return details;
        }

        /// <summary>
        /// Unlike GetFollowupsList, this method has no try/catch, so database errors reach the
        /// caller.
        /// </summary>
        public M_AddFollowupResponse SaveFollowup(M_AddFollowup request)
        {
            M_AddFollowupResponse response = new M_AddFollowupResponse();
            DbParam[] dbParams = new DbParam[10];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[4] = new DbParam("@vehicle_id", request.TractorId, SqlDbType.Int);
            dbParams[5] = new DbParam("@chasisno", request.ChasisNo, SqlDbType.VarChar);
            dbParams[6] = new DbParam("@service_due_date", request.ServiceDueDate, SqlDbType.DateTime);
            dbParams[7] = new DbParam("@service_type", request.ServiceType, SqlDbType.Int);
            dbParams[8] = new DbParam("@next_due_hours", request.NextDueHours, SqlDbType.Int);
            dbParams[9] = new DbParam("@comments", request.Comments, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_api_service_save_followup_details", dbParams);
            // When the procedure returns no row, Result keeps the value the new response object
            // starts with.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row's result column is read; any further rows are ignored.
                response.Result = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
            }
            return response;
        }

        #region ********* PDI Details ************
        /// <summary>
        /// The ref arguments are written only when the first table has a row; otherwise they keep
        /// the caller's values and null is returned. When the table has a row but its result is 0
        /// or less, the ref values are still filled while the return value stays null.
        /// </summary>
        public M_PDI_Details GetPDIDetails(M_GetPDIPDF request,ref int output, ref string pdf_name, ref string email)
        {
            M_PDI_Details details = null;
            DbParam[] dbParams = new DbParam[5];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@pdi_id", request.PDIId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_api_get_pdi_dtl", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row of table 0 is used for the header data.
                DataRow row = ds.Tables[0].Rows[0];
                // These three values are set before the status check so the caller gets the PDF
                // name and dealer email even when no detail model is built.
                output = Db.ToInteger(row["result"]);
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);                
                if (output > 0)
                {
                    details = new M_PDI_Details();
                    details.PDFName = Db.ToString(row["pdf_name"]);
                    details.DealerName = Db.ToString(row["dealer_name"]);
                    details.DealerCode = Db.ToString(row["dealer_code"]);
                    details.DealerGST = Db.ToString(row["dealer_gst"]);
                    details.DealerAddress = Db.ToString(row["dealer_address"]);
                    details.DealerLocation = Db.ToString(row["dealer_location"]);
                    details.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    details.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    details.DealerEmail = Db.ToString(row["dealer_email"]);
                    details.PDINo = Db.ToString(row["pdi_no"]);
                    details.PDIDate = Db.ToString(row["pdi_date"]);
                    details.TransportName = Db.ToString(row["transporter"]);
                    details.TransportGRNNo = Db.ToString(row["transport_grn_no"]);
                    details.ReceivingDate = Db.ToString(row["grn_date"]);
                    details.VehRegNo = Db.ToString(row["veh_reg_no"]);
                    details.InvoiceNo = Db.ToString(row["invoice_no"]);
                    details.InvoiceDate = Db.ToString(row["invoice_date"]);
                    details.ChasisNo = Db.ToString(row["chasis_no"]);
                    details.EngineNo = Db.ToString(row["eng_no"]);
                    details.Model = Db.ToString(row["model"]);
                    details.DriverName = Db.ToString(row["driver_name"]);
                    details.PDIHours = Db.ToString(row["pdi_hours"]);
                    details.Observations = Db.ToString(row["observations"]);
                    // Each part field starts as "NA" so it still reads "NA" when table 1 has no
                    // matching row.
                    details.FIPNo = "NA";
                    // Takes the first table 1 row whose group is the injection pump; any further
                    // matches are ignored.
                    DataRow oe_row = ds.Tables[1].Select(string.Format("oe_make_group='INJECT_PUMP'")).FirstOrDefault();
                    if(oe_row != null)
                    {
                        details.FIPNo = Db.ToString(oe_row["serial_no"]);
                    }

                    details.BatteryName = "NA";
                    details.BatteryNo = "NA";
                    // The battery row supplies both the make and the serial number, and both stay
                    // "NA" together when no such row exists.
                    oe_row = ds.Tables[1].Select(string.Format("oe_make_group='BATTERY'")).FirstOrDefault();
                    if (oe_row != null)
                    {
                        details.BatteryName = Db.ToString(oe_row["oe_make"]);
                        details.BatteryNo = Db.ToString(oe_row["serial_no"]);
                    }

                    details.LeftFront = "NA";
                    details.RightFront = "NA";
                    details.LeftRear = "NA";
                    details.RightRear = "NA";
                    // Each of the four tyre lookups filters on the group plus a position code (LF,
                    // RF, LR or RR). Only the first match for each position is used.
                    oe_row = ds.Tables[1].Select(string.Format("oe_make_group='TYRE' AND tyre_type='LF'")).FirstOrDefault();
                    if (oe_row != null)
                    {
                        // The tyre is shown as make/serial, e.g. make "T1" with serial "9087"
                        // gives "T1/9087".
                        details.LeftFront = string.Format("{0}/{1}",Db.ToString(oe_row["oe_make"]), Db.ToString(oe_row["serial_no"]));
                    }
                    oe_row = ds.Tables[1].Select(string.Format("oe_make_group='TYRE' AND tyre_type='RF'")).FirstOrDefault();
                    if (oe_row != null)
                    {
                        details.RightFront = string.Format("{0}/{1}", Db.ToString(oe_row["oe_make"]), Db.ToString(oe_row["serial_no"]));
                    }
                    oe_row = ds.Tables[1].Select(string.Format("oe_make_group='TYRE' AND tyre_type='LR'")).FirstOrDefault();
                    if (oe_row != null)
                    {
                        details.LeftRear = string.Format("{0}/{1}", Db.ToString(oe_row["oe_make"]), Db.ToString(oe_row["serial_no"]));
                    }
                    oe_row = ds.Tables[1].Select(string.Format("oe_make_group='TYRE' AND tyre_type='RR'")).FirstOrDefault();
                    if (oe_row != null)
                    {
                        details.RightRear = string.Format("{0}/{1}", Db.ToString(oe_row["oe_make"]), Db.ToString(oe_row["serial_no"]));
                    }
                    // These fields come from the header row again, not from table 1.
                    details.PDIDoneBy = Db.ToString(row["pdi_done_by"]);
                    details.CreatedBy = Db.ToString(row["created_by"]);
                    details.Date = Db.ToString(row["curr_date"]);
                    details.Time = Db.ToString(row["curr_time"]);

                    // The checklist table is optional. Its presence is checked here, whereas table
                    // 1 is read without a count check.
                    if(ds.Tables.Count > 2 && ds.Tables[2].Rows.Count  >0 )
                    {
                        // Serial numbers follow the table's row order starting from 1, so three
                        // checklist rows get SrNo 1, 2 and 3.
                        int i = 1;
                        foreach(DataRow cl_row in ds.Tables[2].Rows)
                        {
                            M_PDI_Checklist check = new M_PDI_Checklist();
                            check.SrNo = i;
                            check.Name = Db.ToString(cl_row["checklist_name"]);
                            check.Remarks = Db.ToString(cl_row["remarks"]);
                            i++;
                            details.CheckList.Add(check);
                        }
                    }
                }
            }
            return details;
        }

        /// <summary>
        /// Sends no branch id, unlike GetPDIDetails. The return value is whatever Db.Insert reports
        /// for the procedure call.
        /// </summary>
        public int UpdatePDIPDF(M_GetPDIPDF request,string pdf_name)
        {
            DbParam[] dbParams = new DbParam[5];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@pdi_id", request.PDIId, SqlDbType.Int);
            dbParams[4] = new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar);
            return Db.Insert("usp_api_upd_pdi_pdf", dbParams,true);
        }
        #endregion         
    }
}
