/*
 * Saves service job card data through stored procedures. There are four operations: PDI job cards,
 * new tractor customers, stage-two job card details and job card closing. Each method copies its
 * request, and any nested lists, into ADO.NET DataTables or scalar DbParam values. It sends them
 * in one Db.GetDataSet call, together with the user, branch, dealer and company ids, then turns
 * the returned result rows into response objects or output values. The methods share no state with
 * each other apart from the Db helper, and no call order is required between them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    /// <summary>
    /// ServiceManagementRepository
    /// </summary>
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// PDI JOBCARD
        /// </summary>
        /// <param name="request">M_PDI_Jobcard_Request</param>
        /// <returns>List M_PDI_Jobcard_Response</returns>
        public List<M_PDI_Jobcard_Response> SavePDIJobcard(M_PDI_Jobcard_Request request)
        {
            // Stays null unless the procedure returns at least one row, so callers get null rather
            // than an empty list when nothing comes back.
            var response = (List<M_PDI_Jobcard_Response>)null;

            // One row per PDI entry. Table-valued parameter columns bind by position, not by name,
            // so this column order must match the database table type.
            var tblPDI = new DataTable();
            tblPDI.Columns.AddRange(new[]{
                new DataColumn("pdi_id", typeof(int)),
                new DataColumn("service_start_date", typeof(DateTime)),
                new DataColumn("hours_used", typeof(int)),
                new DataColumn("bay_id", typeof(int)),
                new DataColumn("mechanic_id", typeof(int)),
                new DataColumn("defect_type", typeof(int))
            });

            // Jobs from every PDI entry go into this single table. The first column holds the
            // owning PDI id, even though it is named jobcard_id, so the procedure can link each
            // job to its parent.
            var tblJob = new DataTable();
            tblJob.Columns.AddRange(new[]{
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("operation_code_id", typeof(int)),
                new DataColumn("job_description_id", typeof(int)),
                new DataColumn("sublet", typeof(string)),
                new DataColumn("sublet_id", typeof(int)),
                new DataColumn("oe_related", typeof(string)),
                new DataColumn("oe_item_type_id", typeof(int)),
                new DataColumn("oe_make_id", typeof(int)),
                new DataColumn("oe_description", typeof(string)),
                new DataColumn("oe_serialno", typeof(string)),
                new DataColumn("aggregate_id", typeof(string)), 
                new DataColumn("customer_complaint_id", typeof(string)),
                new DataColumn("observations", typeof(string)), 
                new DataColumn("labour_code", typeof(string)),
                new DataColumn("observations_id", typeof(string))
            });

            // OE items from every entry, each tagged in its first column with the PDI id it
            // belongs to.
            var tblOE = new DataTable();
            tblOE.Columns.AddRange(new[]{
                new DataColumn("pdi_id", typeof(int)),
                new DataColumn("make_group_id", typeof(int)),
                new DataColumn("make_id", typeof(int)),
                new DataColumn("tyre_type_id", typeof(int)),
                new DataColumn("serial_no", typeof(string)),
                new DataColumn("specification", typeof(string))
            });

            // Same five-column layout as the parts table in SaveJobcardStage2, so both can be sent
            // to a database table type of the same shape.
            var tblParts = new DataTable();
            tblParts.Columns.AddRange(new[]{
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("part_id", typeof(int)),
                new DataColumn("part_description", typeof(string)),
                new DataColumn("is_local", typeof(string)),
                new DataColumn("qty", typeof(int))
            });

            // Flattens the nested request. Each entry adds one PDI row plus zero or more child
            // rows. For example, entry 12 with two jobs and one part gives one PDI row, two job
            // rows and one part row, all keyed by 12. PDIList itself must not be null.
            foreach (var data in request.PDIList)
            {
                // Values are positional, so their order must follow the tblPDI column list
                // exactly.
                tblPDI.Rows.Add(data.PDIId, data.ServiceStartDate, data.HoursUsed, data.BayId, data.MechanicId, data.DefectType);

                // Job

                if (data.Jobs != null && data.Jobs.Any())
                {
                    // A null or empty job list adds nothing. The job table is still sent later,
                    // just with fewer rows.
                    foreach (var job in data.Jobs)
                    {
                        tblJob.Rows.Add(data.PDIId, job.OperationCodeId, job.JobDescriptionId, job.Sublet, job.SubletId, job.OERelated, job.OEItemTypeId, job.OEMakeId, job.OEDescription, job.OESerialNo, job.aggregate_id, job.customer_complaint_id, job.observations, job.labour_code, job.observations_id);
                    }
                }

                if (data.OEItems != null && data.OEItems.Any())
                {
                    foreach (var oe in data.OEItems)
                    {
                        tblOE.Rows.Add(data.PDIId, oe.GroupId, oe.MakeId, oe.TyreTypeId, oe.SerialNo, oe.Specification);
                    }
                }

                // Part

                if (data.Parts != null && data.Parts.Any())
                {
                    foreach (var dr in data.Parts)
                    {
                        // Only the part id, local flag and quantity come from the request. The
                        // description column is not filled from it.
                        tblParts.Rows.Add(data.PDIId, dr.PartId, "", dr.IsLocal, dr.Qty);
                    }
                }
            }

            // The scalar ids are taken once from the request, not from each entry. All four tables
            // are sent as Structured parameters even when they have no rows.
            var parameters = new[]{
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@tbl_pdi", tblPDI, SqlDbType.Structured),
                new DbParam("@tbl_oe", tblOE, SqlDbType.Structured),
                new DbParam("@tbl_job", tblJob, SqlDbType.Structured),
                new DbParam("@tbl_part", tblParts, SqlDbType.Structured)
            };
            
            // One procedure call saves the whole batch. Only the first result set is read.
            DataSet ds = Db.GetDataSet("usp_api_save_pdi_jobcard_details", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                response = new List<M_PDI_Jobcard_Response>();

                // Each result row becomes one response item holding the PDI id, a numeric result
                // and a message, in the order the procedure returns them.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var data = new M_PDI_Jobcard_Response();
                    data.PDIId = Db.ToInteger(dr["pdi_id"]);
                    data.Result = Db.ToInteger(dr["result"]);
                    data.Message = Db.ToString(dr["message"]);

                    response.Add(data);
                }
            }
            
            return response;
        }

        /// <summary>
        /// NEW TRACTOR CUSTOMER
        /// </summary>
        /// <param name="request">M_New_Tractor_Customer_Request</param>
        /// <returns>result</returns>
        public int NewTractorCustomer(M_New_Tractor_Customer_Request request, ref string message)
        {
            // Remains 0, and message keeps the value the caller passed in, when the procedure
            // returns no rows.
            int output = 0;

            // Each request field maps to one named parameter. PhoneNumber goes to @mobile_no, and
            // Proceed is sent as text.
            var parameters = new[]{
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@customer_name", request.CustomerName, SqlDbType.VarChar),
                new DbParam("@father_name", request.FatherName, SqlDbType.VarChar),
                new DbParam("@mobile_no", request.PhoneNumber, SqlDbType.VarChar),
                new DbParam("@state_id", request.StateId, SqlDbType.Int),
                new DbParam("@district_id", request.DistrictId, SqlDbType.Int),
                new DbParam("@tehsil_id", request.TehsilId, SqlDbType.Int),
                new DbParam("@village_id", request.VillageId, SqlDbType.Int),
                new DbParam("@address", request.Address, SqlDbType.VarChar),
                new DbParam("@pincode", request.Pincode, SqlDbType.VarChar),
                new DbParam("@material_id", request.MaterialId, SqlDbType.Int),
                new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
                new DbParam("@engine_no", request.EngineNo, SqlDbType.VarChar),
                new DbParam("@purchase_date", request.PurchaseDate, SqlDbType.DateTime),
                new DbParam("@reg_no", request.RegNo, SqlDbType.VarChar),
                new DbParam("@proceed", request.Proceed, SqlDbType.VarChar)
            };
            
            DataSet ds = Db.GetDataSet("usp_api_save_new_tractor_customer", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row of the first result set is read. Any further rows are
                // ignored.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                message = Db.ToString(ds.Tables[0].Rows[0]["message"]);
            }

            return output;
        }

        /// <summary>
        /// SaveJobcardStage2
        /// </summary>
        /// <param name="request">M_SaveJobcardStage2</param>
        /// <returns>M_SaveServiceJobCardStage2Response</returns>

        public List<M_SaveServiceJobCardStage2Response> SaveJobcardStage2(List<M_SaveJobcardStage2> request, ref int output)
        {
            // Stays null unless the procedure reports a positive retval and also returns a
            // non-empty second result set.
            var response = (List<M_SaveServiceJobCardStage2Response>)null;

            // JOBCARD STAGE 2

            var tblJobcardStage2 = new DataTable();
            // One row per job card. It holds the assigned mechanics, bay, fuel level, the
            // checklist string, the four tyre pressures, battery voltage and six cell gravity
            // readings as decimals.
            tblJobcardStage2.Columns.AddRange(new[]{
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("mechanic1_id", typeof(int)),
                new DataColumn("mechanic2_id", typeof(int)),
                new DataColumn("bay_id", typeof(int)),
                new DataColumn("fuel_level", typeof(int)),
                new DataColumn("general_checklists", typeof(string)),
                new DataColumn("front_right_tyre_pressure", typeof(decimal)),
                new DataColumn("front_left_tyre_pressure", typeof(decimal)),
                new DataColumn("rear_right_tyre_pressure", typeof(decimal)),
                new DataColumn("rear_left_tyre_pressure", typeof(decimal)),
                new DataColumn("battery_voltage", typeof(decimal)),
                new DataColumn("battery_celgravity1", typeof(decimal)),
                new DataColumn("battery_celgravity2", typeof(decimal)),
                new DataColumn("battery_celgravity3", typeof(decimal)),
                new DataColumn("battery_celgravity4", typeof(decimal)),
                new DataColumn("battery_celgravity5", typeof(decimal)),
                new DataColumn("battery_celgravity6", typeof(decimal)),
            });

            // ACTUAL COMPLAINT STAGE 2

            var tblObservation = new DataTable();
            // Actual complaints found at stage two. Each row carries both the ids and the
            // free-text descriptions, plus the job card id as its parent key.
            tblObservation.Columns.AddRange(new[]{
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("jobcard_observation_id", typeof(int)),
                new DataColumn("jobcard_complaint_id", typeof(int)),
                new DataColumn("complaint_group_id", typeof(int)), 
                new DataColumn("complaint_id", typeof(int)), 
                new DataColumn("act_complaint_id", typeof(int)), 
                new DataColumn("observation_id", typeof(int)), 
                new DataColumn("complaint_desc", typeof(string)), 
                new DataColumn("act_complaint_desc", typeof(string)), 
                new DataColumn("observation_desc", typeof(string)), 
                new DataColumn("remarks", typeof(string)) 
            });

            // PART STAGE 2 

            var tblParts = new DataTable();
            tblParts.Columns.AddRange(new[]{
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("part_id", typeof(int)),
                new DataColumn("part_description", typeof(string)),
                new DataColumn("is_local", typeof(string)),
                new DataColumn("qty", typeof(int))
            });

            DateTime dcWorkStartTime;
            DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, CultureInfo.InvariantCulture, DateTimeStyles.None, out dcWorkStartTime);

            // Each request item contributes one stage-two row, plus its parts and actual
            // complaints tagged with its JobcardId.
            foreach (var data in request)
            {
                // The general checklist values are joined with commas into one string column, so
                // the values 3, 7 and 9 are sent as "3,7,9".
                tblJobcardStage2.Rows.Add(data.JobcardId, data.Mechanic1Id, data.Mechanic2Id, data.BayId, data.FuelLevel, string.Join(",", data.GeneralChecklists), data.FrontRightTyrePressure, data.FrontLeftTyrePressure, data.RearRightTyrePressure, data.RearLeftTyrePressure, data.BatteryVoltage, data.BatteryCelGravity1, data.BatteryCelGravity2, data.BatteryCelGravity3, data.BatteryCelGravity4, data.BatteryCelGravity5, data.BatteryCelGravity6);

                // Part

                if (data.Parts != null && data.Parts.Any())
                {
                    foreach (var dr in data.Parts)
                    {
                        // Unlike the PDI method, the part description here comes from the request.
                        tblParts.Rows.Add(data.JobcardId, dr.PartId, dr.PartDescription, dr.IsLocal, dr.QTY);
                    }
                }

                // Actual Complaint

                if (data.ActualComplaints != null && data.ActualComplaints.Any())
                {
                    foreach (var drc in data.ActualComplaints)
                    {
                        tblObservation.Rows.Add(data.JobcardId, drc.JobCardObservationId, drc.JobCardCustComplaintId, drc.CustComplaintGroupId, drc.CustComplaintId, drc.ActComplaintId, drc.ObservationId, drc.CustComplaintDecp, drc.ActComplaintDecp, drc.Observation, drc.Remarks);
                    }
                }
            }

            // The scalar ids come from the first item only. The list must therefore hold at least
            // one item, and every job card in the batch is saved under that item's user, branch,
            // dealer and company.
            var parameters = new[]{
                new DbParam("@user_id", request[0].UserId, SqlDbType.Int),
                new DbParam("@branch_id", request[0].BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request[0].DealerId, SqlDbType.Int),
                new DbParam("@company_id", request[0].CompanyId, SqlDbType.Int),
                new DbParam("@tbl_jobcard_stage2", tblJobcardStage2, SqlDbType.Structured),
                new DbParam("@tbl_jobcard_stage2_complaint", tblObservation, SqlDbType.Structured),
                new DbParam("@tbl_jobcard_stage2_part", tblParts, SqlDbType.Structured)
            };

            // The procedure is expected to return an overall retval first and per-job-card results
            // second.
            DataSet ds = Db.GetDataSet("usp_api_service_save_jobcard_stage2", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Written to the caller's output only when rows come back. Otherwise output keeps
                // whatever value the caller passed in.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["retval"]);

                // Per-job-card results are read from the second result set, and only when retval
                // is positive. A zero or negative retval leaves response null even if that set has
                // rows.
                if(output > 0 && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    response = new List<M_SaveServiceJobCardStage2Response>();

                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        // Each row of the second result set yields the job card id, its status
                        // code and a message.
                        var data = new M_SaveServiceJobCardStage2Response();
                        data.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                        data.Status = Db.ToInteger(dr["status"]);
                        data.Message = Db.ToString(dr["message"]);

                        response.Add(data);
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// JobcardClose
        /// </summary>
        /// <param name="request">M_SaveJobcardClose</param>
        /// <returns>M_CloseServiceJobCardStage2Response</returns>

        public List<M_CloseServiceJobCardStage2Response> SaveJobcardClose(List<M_SaveJobcardClose> request, ref int output)
        {
            // Null unless retval is positive and the second result set holds rows, the same rule
            // as in SaveJobcardStage2.
            var response = (List<M_CloseServiceJobCardStage2Response>)null;

            // JOBCARD CLOSE

            var tblJobcardStage2 = new DataTable();
            // One row per job card being closed. It carries start time, the next service due date
            // and hours, the close date, a delay reason id with optional free text, and comments.
            tblJobcardStage2.Columns.AddRange(new[]{
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("start_time", typeof(DateTime)),
                new DataColumn("service_due_date", typeof(DateTime)),
                new DataColumn("service_due_hours", typeof(int)),
                new DataColumn("close_date", typeof(DateTime)),
                new DataColumn("delay_reason_id", typeof(int)),
                new DataColumn("other_delay_reason", typeof(string)),
                new DataColumn("comments", typeof(string))
            });

            // Jobs recorded at closing. There are ten columns, ending at oe_serialno, with no
            // aggregate, complaint, observation or labour code fields.
            var tblJobcardStage2Job = new DataTable();
            tblJobcardStage2Job.Columns.AddRange(new[]{
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("operation_code_id", typeof(int)),
                new DataColumn("job_description_id", typeof(int)),
                new DataColumn("sublet", typeof(string)),
                new DataColumn("sublet_id", typeof(int)),
                new DataColumn("oe_related", typeof(string)),
                new DataColumn("oe_item_type_id", typeof(int)),
                new DataColumn("oe_make_id", typeof(int)),
                new DataColumn("oe_description", typeof(string)),
                new DataColumn("oe_serialno", typeof(string)),
            });

            DateTime dcWorkStartTime;
            DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, CultureInfo.InvariantCulture, DateTimeStyles.None, out dcWorkStartTime);

            // Each request item adds one close row and one job row per entry in its Jobs list, all
            // keyed by its JobcardId.
            foreach (var data in request)
            {
                tblJobcardStage2.Rows.Add(data.JobcardId, data.StartTime, data.ServiceDueDate, data.ServiceDueHours, data.CloseDate, data.DelayReasonId, data.OtherDelayReason, data.Comments);
                
                // Jobs is iterated without a null check, so every item must supply a list, though
                // an empty one is fine.
                foreach (var dr in data.Jobs)
                {
                    tblJobcardStage2Job.Rows.Add(data.JobcardId, dr.OperationCodeId, dr.JobDescriptionId, dr.Sublet, dr.SubletId, dr.OERelated, dr.OEItemTypeId, dr.OEMakeId, dr.OEDescription, dr.OESerialNo);
                }
            }

            // As in stage two, the scalar ids come from request[0], so the list must not be empty
            // and the whole batch shares the first item's user, branch, dealer and company.
            var parameters = new[]{
                new DbParam("@user_id", request[0].UserId, SqlDbType.Int),
                new DbParam("@branch_id", request[0].BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request[0].DealerId, SqlDbType.Int),
                new DbParam("@company_id", request[0].CompanyId, SqlDbType.Int),
                new DbParam("@tbl_jobcard_close", tblJobcardStage2, SqlDbType.Structured),
                new DbParam("@tbl_jobcard_close_job", tblJobcardStage2Job, SqlDbType.Structured)
            };

            // Sends the close rows and their jobs together in one call, so the procedure receives
            // each job card's header data and jobs at the same time.
            DataSet ds = Db.GetDataSet("usp_api_service_save_jobcard_close", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Overall result from the first row of the first result set. Output is left
                // unchanged if that set is empty or missing.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["retval"]);

                if (output > 0 && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    response = new List<M_CloseServiceJobCardStage2Response>();

                    // Each row of the second result set becomes one response item with job card
                    // id, status and message, kept in the order returned.
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        var data = new M_CloseServiceJobCardStage2Response();
                        data.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                        data.Status = Db.ToInteger(dr["status"]);
                        data.Message = Db.ToString(dr["message"]);

                        response.Add(data);
                    }
                }
            }

            return response;
        }
    }
}
