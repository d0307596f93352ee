/*
 * Reads and saves machinery service job cards through three stored procedures, each called by
 * Db.GetDataSet with an array of DbParam values. The list method sends user, dealer, company and
 * branch ids plus search text, and maps rows of the first result table into list models. The stage
 * 1 save packs a batch of new job cards and their complaints into two table-valued parameters,
 * linked by each job card's 1-based position in the batch. The stage 2 close packs headers, parts,
 * complaints and jobs into four table-valued parameters, linked by jobcard_id and a batch number
 * counted per job card, and reports an overall retval through a ref argument. Both save methods
 * take user and organisation ids only from the first request item.
 */
using Zalbevan.CDMS.BusinessModel.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Reads the machinery job card list for one user, dealer, company and branch, filtered by
        /// the search text. Each row of the first result table becomes one response model, kept in
        /// the order the procedure returns them.
        /// </summary>
        public List<M_GetServiceJobCardsListResponse> GetServiceJobCardsListMachinery(M_Get_JobCards_Request request)
        {
            List<M_GetServiceJobCardsListResponse> jobCards = null;

            // The parameter names must match the procedure's declared parameters. The four ids are
            // sent as Int and the search text as VarChar.
            var param = new[]
            {
                new DbParam("@user_id",         request.UserId,   SqlDbType.Int),
                new DbParam("@dealer_id",       request.DealerId,   SqlDbType.Int),
                new DbParam("@company_id",       request.CompanyId,   SqlDbType.Int),
                new DbParam("@branch_id",       request.BranchId,   SqlDbType.Int),
                new DbParam("@search",   request.Search,   SqlDbType.VarChar)
            };

            // The search text is passed as given, and a null value is left to DbParam to handle.
            var dataSet = Db.GetDataSet("usp_api_service_get_job_cards_lst_machinery", param);
            // Rows are read only from the first result table. Any further tables are ignored.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // The list is created only after the first table is known to have rows.
                jobCards = new List<M_GetServiceJobCardsListResponse>();
                // Holds the raw image name of the current row. It is overwritten for each row
                // before it is tested, so no value carries over from one row to the next.
                var modelImage = ""; 
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    // Each row gets its own model instance, so no two list entries share state.
                    M_GetServiceJobCardsListResponse model = new M_GetServiceJobCardsListResponse();

                    // Column names here must match the procedure's result set exactly. If a column
                    // is missing, the DataRow indexer throws ArgumentException and the whole list
                    // is lost.
                    model.JobCardId = Db.ToInteger(dr["srv_jobcard_id"]);
                    model.JobCardNo = Db.ToString(dr["jobcard_no"]);
                    // IsInside and Stage are kept as the strings the procedure returns. They are
                    // not mapped to flags or enums here.
                    model.IsInside = Db.ToString(dr["is_inside"]);
                    model.Stage = Db.ToString(dr["jobcard_status"]);
                    
                    // Each place in the customer's location has both an id and a display name, and
                    // the two are read from separate columns.
                    model.CustomerId = Db.ToInteger(dr["cust_id"]);
                    model.CustomerName = Db.ToString(dr["customer_name"]);
                    model.FatherName = Db.ToString(dr["fathername"]);
                    model.StateId = Db.ToInteger(dr["state_id"]);
                    model.DistrictId = Db.ToInteger(dr["district_id"]);
                    model.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                    model.VillageId = Db.ToInteger(dr["village_id"]);
                    model.State = Db.ToString(dr["state"]);
                    model.District = Db.ToString(dr["district"]);
                    model.Tehsil = Db.ToString(dr["tehsil"]);
                    model.Village = Db.ToString(dr["village"]);
                    model.Address = Db.ToString(dr["address"]);

                    // Dates are read as strings. Their text format therefore comes from the
                    // procedure and Db.ToString, not from any parsing in this method.
                    model.JobCardDate = Db.ToString(dr["job_date"]);
                    model.JobCardExDelDate = Db.ToString(dr["exp_del_date"]);
                    model.JobCardCloseDate = Db.ToString(dr["jobcard_close_date"]);
                    model.ChasisNo = Db.ToString(dr["chasis_no"]);
                    model.EngineNo = Db.ToString(dr["engine_no"]);
                    model.RegistrationNo = Db.ToString(dr["veh_reg_no"]);
                    model.ModelNo = Db.ToString(dr["model_code"]);
                    // ModelName is read from the column called name, not from a column with model
                    // in its name.
                    model.ModelName = Db.ToString(dr["name"]);
                    modelImage = Db.ToString(dr["model_image"]);
                    // An empty image name falls back to the default model image. Otherwise the
                    // name is prefixed with the image base path.
                    model.ModelImage = (modelImage != "") ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;
                    model.CustomerPhoneNo = Db.ToString(dr["mob_number"]);
                    // This flag is the only boolean read from the row.
                    model.isRepairAlongService = Db.ToBoolean(dr["isRepairAlongService"]);


                    jobCards.Add(model);
                }
                
            }
            // This returns null, not an empty list, when the procedure returns no rows.
            return jobCards;
        }
        /// <summary>
        /// Saves a batch of new machinery job cards in a single procedure call. The job cards go
        /// into one table-valued parameter and their complaints into a second, and the rows the
        /// procedure returns are mapped back into responses.
        /// </summary>
        public List<M_SaveServiceJobCardStage1Response> SaveServiceJobCardStage1NewMachinery(List<M_SaveServiceJobCardStage1> request)
        {
            List<M_SaveServiceJobCardStage1Response> savedJobCards = new List<M_SaveServiceJobCardStage1Response>();
            // jobcard listing
            DataTable tableJobCardListing = new DataTable();
            // The column order and types must match the table-valued parameter @tbl_new_jobcard,
            // because rows are added positionally below. Adding, removing or reordering a column
            // here requires the same change in the row array.
            tableJobCardListing.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("customer_id", typeof(int)),
                new DataColumn("customer_phone", typeof(string)),
                new DataColumn("appointment_id", typeof(int)),
                new DataColumn("appointment_date", typeof(DateTime)),
                new DataColumn("model_id", typeof(int)),
                new DataColumn("chasis_no", typeof(string)),
                new DataColumn("engine_no", typeof(string)),
                new DataColumn("registration_no", typeof(string)),
                new DataColumn("jobcard_date", typeof(DateTime)),
                new DataColumn("hours_driven", typeof(int)),
                new DataColumn("failure_date", typeof(DateTime)),
                new DataColumn("failure_hours", typeof(int)),
                new DataColumn("jobtype_id", typeof(int)),
                new DataColumn("service_type_id", typeof(int)),
                new DataColumn("service_subtypes", typeof(string)),
                new DataColumn("operation_at_fialure", typeof(int)),
                new DataColumn("is_inside_workshop", typeof(string)),
                new DataColumn("is_normal_service", typeof(string)),
                new DataColumn("workshop_branch_id", typeof(int)),
                new DataColumn("est_cost", typeof(decimal)),
                new DataColumn("exp_del_date", typeof(DateTime)),
                new DataColumn("is_standby_tractor", typeof(string)),
                new DataColumn("sync_id", typeof(long)),
                new DataColumn("class_id", typeof(int)),
                new DataColumn("brought_by", typeof(string)),
                new DataColumn("brought_by_phone", typeof(string)),
                new DataColumn("advisor_id", typeof(int)),
                new DataColumn("fuel_level", typeof(int)),
                new DataColumn("service_due_date", typeof(string)),
                new DataColumn("service_due_hours", typeof(int)),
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
                new DataColumn("last_svc_hours", typeof(int))
            });

            // jobcard complaints
            DataTable tableJobCardComplaint = new DataTable();
            // These columns are matched positionally to @tbl_jobcard_complaint, and the row arrays
            // below follow this order.
            tableJobCardComplaint.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("JobCardComplaintId", typeof(int)),
                new DataColumn("CustComplaintGroupId", typeof(int)),
                new DataColumn("CustComplaints", typeof(int)),
                new DataColumn("CustComplaintDecp", typeof(string)),
                new DataColumn("IsRepeatComplaint", typeof(string)),
                new DataColumn("CustComplaintName", typeof(string)),
                new DataColumn("jobcard_n", typeof(int))
            });


            // This one date is written in place of unset appointment, job card and expected
            // delivery dates. It is parsed once, before the loop, and shared by every row.
            DateTime minDate;
            // The return value of TryParseExact is ignored. If MinDate does not match the
            // FullDateIndia format, minDate stays DateTime.MinValue, and that value is then
            // written in place of unset dates.
            DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, CultureInfo.InvariantCulture, DateTimeStyles.None, out minDate);
            // Each request item adds exactly one job card row, followed by its complaint rows. The
            // listing row count therefore always equals the number of items processed so far.
            foreach (M_SaveServiceJobCardStage1 jobCard in request)
            {
                // Values are positional and must follow the column order above, and Rows.Add
                // throws if a value cannot be converted to its column's type. A null JobcardId is
                // sent as 0. Dates equal to DateTime.MinValue are replaced by minDate, but
                // FailureDate is passed unchanged. ServiceSubTypes is joined with commas, so {3,7}
                // becomes "3,7" and null becomes "". ServiceDueDate is converted to text because
                // its column is a string.
                tableJobCardListing.Rows.Add(new object[]
                {
                    jobCard.JobcardId == null ? 0 : jobCard.JobcardId,
                    jobCard.CustomerId,
                    jobCard.CustomerPhone,
                    jobCard.AppointmentId,
                    jobCard.AppointmentDate == DateTime.MinValue ? minDate : jobCard.AppointmentDate,
                    jobCard.ModelId,
                    jobCard.ChasisNo,
                    jobCard.EngineNo,
                    jobCard.RegistrationNo,
                    jobCard.JobCardDate == DateTime.MinValue ? minDate : jobCard.JobCardDate,
                    jobCard.HoursDriven,
                    jobCard.FailureDate,
                    jobCard.FailureHours,
                    jobCard.JobTypeId,
                    jobCard.ServiceTypeId,
                    jobCard.ServiceSubTypes != null ? string.Join(",", jobCard.ServiceSubTypes) : "",
                    jobCard.OprationAtFailure,
                    jobCard.IsInsideWorkshop,
                    jobCard.IsNormalService,
                    jobCard.WorkShopBranchId,
                    jobCard.EstCost,
                    jobCard.ExpDelDate == DateTime.MinValue ? minDate : jobCard.ExpDelDate,
                    jobCard.IsStandByTractor,
                    jobCard.SyncId,
                    jobCard.ServiceClassId,
                    jobCard.BroughtByName,
                    jobCard.BroughtByPhone,
                    jobCard.AdvisorId,
                    jobCard.FuelLevel,
                    Convert.ToString(jobCard.ServiceDueDate),
                    jobCard.ServiceDueHours,
                    jobCard.FrontRightTyrePressure,
                    jobCard.FrontLeftTyrePressure,
                    jobCard.RearRightTyrePressure,
                    jobCard.RearLeftTyrePressure,
                    jobCard.BatteryVoltage,
                    jobCard.BatteryCelGravity1,
                    jobCard.BatteryCelGravity2,
                    jobCard.BatteryCelGravity3,
                    jobCard.BatteryCelGravity4,
                    jobCard.BatteryCelGravity5,
                    jobCard.BatteryCelGravity6,
                    jobCard.LastServiceHours
                });

                // Complaints is iterated without a null check, so a job card with a null
                // Complaints list throws. Each complaint row carries jobcard_n, the place of its job
                // card in the batch (the row just added), which links it to that job card.
                foreach (M_Complaints complaint in jobCard.Complaints)
                {
                    // jobcard_n is read after the parent row has been added, so it is 1-based.
                    // With three job cards, the first card's complaints get 1, the second card's
                    // get 2 and the third card's get 3. Swapping the order of the two Rows.Add
                    // calls would shift every link by one.
                    tableJobCardComplaint.Rows.Add(new object[]
                    {
                        complaint.JobCardComplaintId,
                        complaint.CustComplaintGroupId,
                        complaint.CustComplaints,
                        complaint.CustComplaintDecp,
                        complaint.IsRepeatComplaint,
                        complaint.CustComplaintName,
                        tableJobCardListing.Rows.Count
                    });
                }
            }

           
            // The user, branch, dealer, company, repair-along-service flag and custom subtype are
            // taken only from the first request item and applied to the whole batch. An empty
            // request list throws here, after both tables have been built.
            var param = new[]
            {
                new DbParam("@user_id",         request[0].UserId,   SqlDbType.Int),
                new DbParam("@branch_id",              request[0].BranchId,   SqlDbType.Int),
                new DbParam("@dealer_id",              request[0].DealerId,   SqlDbType.Int),
                new DbParam("@company_id",              request[0].CompanyId,   SqlDbType.Int),
                new DbParam("@tbl_new_jobcard",         tableJobCardListing,   SqlDbType.Structured),
                new DbParam("@tbl_jobcard_complaint",   tableJobCardComplaint,   SqlDbType.Structured),
                new DbParam("@isRepairAlongService",          request[0].isRepairAlongService,   SqlDbType.Bit),
                new DbParam("@CustomServiceSubtype",          request[0].CustomServiceSubtype,   SqlDbType.VarChar)
            };

            // Both tables are sent in this single call, together with the ids taken from the first
            // item.
            var dataSet = Db.GetDataSet("usp_api_save_jobcard_stage1_get_new_machinery", param);

            // One result row is expected per saved job card, and sync_id lets the caller match
            // each row to the item it sent. An empty result yields an empty list, not null.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
               
                // Every row is mapped whatever its status value, so each response carries its own
                // status and message.
                foreach(DataRow dr in dataSet.Tables[0].Rows)
                {
                    M_SaveServiceJobCardStage1Response model = new M_SaveServiceJobCardStage1Response();
                    // The columns read here are jobcard_id, status, code, message and sync_id. A
                    // missing column makes the indexer throw.
                    model.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                    model.Status = Db.ToInteger(dr["status"]);
                    // The job card number comes from the column named code.
                    model.JobCardNumber = Db.ToString(dr["code"]);
                    model.Message = Db.ToString(dr["message"]);
                    // sync_id is read as a long, which matches the long sync_id column sent in the
                    // listing table.
                    model.SyncId = Db.ToLong(dr["sync_id"]);

                    savedJobCards.Add(model);
                }
            }

            // The list may hold fewer or more entries than the request had items, because its
            // length follows the procedure's rows.
            return savedJobCards;
        }
        /// <summary>
        /// Closes machinery job cards in a single procedure call that carries four table-valued
        /// parameters: job card headers, actual complaints, parts and jobs. The procedure's overall
        /// result is written to output, and the per-job-card results are returned as a list.
        /// </summary>
        public List<M_SaveServiceJobCardStage2Response> SaveJobcardStage2_close_New_Machinery(List<M_SaveJobcardStage2> request, ref int output)
        {
            List<M_SaveServiceJobCardStage2Response> retResponse = null;


            // jobcard
            DataTable tableJobCardListing = new DataTable();
            // These columns are matched positionally to @tbl_jobcard_stage2. The delay reason,
            // other delay reason and comments columns are always sent as 0, null and null.
            tableJobCardListing.Columns.AddRange(new DataColumn[]
            {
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
                new DataColumn("start_time", typeof(DateTime)),
                new DataColumn("service_due_date", typeof(DateTime)),
                new DataColumn("service_due_hours", typeof(int)),
                new DataColumn("close_date", typeof(DateTime)),
                new DataColumn("delay_reason_id", typeof(int)),
                new DataColumn("other_delay_reason", typeof(int)),
                new DataColumn("comments", typeof(string)),
                new DataColumn("workshop_branch_id", typeof(int))
            });

            // complaints
            DataTable tableJobCardComplaint = new DataTable();
            // Complaint rows are identified by jobcard_id together with batchId. Jobs written for
            // a complaint carry the same pair of values.
            tableJobCardComplaint.Columns.AddRange(new DataColumn[]
            {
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
                new DataColumn("remarks", typeof(string)),
                new DataColumn("batchId", typeof(int))
            });

            // parts
            DataTable tableJobCardPart = new DataTable();
            // Part rows link only to their job card, not to a complaint.
            tableJobCardPart.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("part_id", typeof(int)),
                new DataColumn("part_description", typeof(string)),
                new DataColumn("is_local", typeof(string)),
                new DataColumn("qty", typeof(int))
            });

            // jobs
            DataTable tableJobCardJob = new DataTable();
            // This table holds both the jobs tied to a complaint and the jobs that are not. The
            // last two columns tell them apart, because jobs not tied to a complaint carry 0 in
            // both.
            tableJobCardJob.Columns.AddRange(new DataColumn[] 
            {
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
                new DataColumn("jobcard_complaint_id", typeof(int)),
                new DataColumn("batchId", typeof(int))
            });

            DateTime minDate;
            DateTime.TryParseExact(Common.Common.MinDate,Common.Common.FullDateIndia, CultureInfo.InvariantCulture, DateTimeStyles.None, out minDate);
            // For each job card, rows are written in this order: one header row, then its parts,
            // then each actual complaint followed by its jobs, then its jobs that are not tied to
            // a complaint. Rows inside each table keep the order of this loop.
            foreach (M_SaveJobcardStage2 jobCard in request)
            {   
                // Dates here are passed without the DateTime.MinValue replacement used in stage 1.
                // GeneralChecklists must not be null, because string.Join throws
                // ArgumentNullException for a null collection. Its items are joined with commas,
                // so {2,5,9} becomes "2,5,9".
                tableJobCardListing.Rows.Add(new object[]                                                     
                {
                    jobCard.JobcardId,
                    jobCard.Mechanic1Id,
                    jobCard.Mechanic2Id,
                    jobCard.BayId,
                    jobCard.FuelLevel,
                    string.Join(",", jobCard.GeneralChecklists),
                    jobCard.FrontRightTyrePressure,
                    jobCard.FrontLeftTyrePressure,
                    jobCard.RearRightTyrePressure,
                    jobCard.RearLeftTyrePressure,
                    jobCard.BatteryVoltage,
                    jobCard.BatteryCelGravity1,
                    jobCard.BatteryCelGravity2,
                    jobCard.BatteryCelGravity3,
                    jobCard.BatteryCelGravity4,
                    jobCard.BatteryCelGravity5,
                    jobCard.BatteryCelGravity6,
                    jobCard.StartTime,
                    jobCard.ServiceDueDate,
                    jobCard.ServiceDueHours,
                    jobCard.CloseDate,
                    0,
                    null,
                    null,
                    jobCard.workshop_branch_id
                });


                // Part rows take jobcard_id from the parent job card, so one table can carry the
                // parts of several job cards.
                if (jobCard.Parts != null && jobCard.Parts.Any())
                {
                    // A null or empty part list skips this loop, so a job card may end up with no
                    // part rows.
                    foreach (var part in jobCard.Parts)
                    {
                        // The part row repeats the header's JobcardId, so the part and its header
                        // always agree on it.
                        tableJobCardPart.Rows.Add(new object[]
                        {
                            jobCard.JobcardId,
                            part.PartId,
                            part.PartDescription,
                            part.IsLocal,
                            part.QTY
                        });
                    }
                }

                // Complaint rows come only from actual complaints. A job card without any adds
                // nothing to the complaint table and no complaint jobs to the job table.
                if (jobCard.ActualComplaints != null && jobCard.ActualComplaints.Any())
                {
                    // The batch number starts at 100 and goes up by one per actual complaint
                    // before its row is written, so the first complaint of each job card gets 101,
                    // the second 102, and so on. It restarts at 100 for every job card, which
                    // means batch numbers are unique only in combination with jobcard_id.
                    int l = 100;
                    foreach (var actc in jobCard.ActualComplaints)
                    {
                        // l is incremented before it is used, so the complaint row and the job
                        // rows below it share the same value.
                        l = l + 1;
                        // The row holds the observation, the customer complaint and the actual
                        // complaint ids, each with its description, so all three are sent in one
                        // row.
                        tableJobCardComplaint.Rows.Add(new object[]
                        {
                            jobCard.JobcardId,
                            actc.JobCardObservationId,
                            actc.JobCardCustComplaintId,
                            actc.CustComplaintGroupId,
                            actc.CustComplaintId,
                            actc.ActComplaintId,
                            actc.ObservationId,
                            actc.CustComplaintDecp,
                            actc.ActComplaintDecp,
                            actc.Observation,
                            actc.Remarks,
                            l
                        });

                        // Child Jobs
                        if (actc.Jobs != null && actc.Jobs.ToList().Count() > 0)
                        {                            
                            // The jobs of a complaint are written right after that complaint,
                            // while l still holds its batch number.
                            foreach (var job in actc.Jobs)
                            {
                                // Each job under a complaint gets that complaint's
                                // JobCardCustComplaintId and the current l. For example, the jobs
                                // of a card's second complaint carry batchId 102.
                                tableJobCardJob.Rows.Add(new object[]
                                {
                                    jobCard.JobcardId,
                                    job.OperationCodeId,
                                    job.JobDescriptionId,
                                    job.Sublet,
                                    job.SubletId,
                                    job.OERelated,
                                    job.OEItemTypeId,
                                    job.OEMakeId,
                                    job.OEDescription,
                                    job.OESerialNo,
                                    actc.JobCardCustComplaintId,
                                    l
                                });
                            }
                        }
                    }
                }

                // is non complaint jobs
                if (jobCard.Jobs != null && jobCard.Jobs.ToList().Count() > 0)
                {
                    // Job card level jobs that are not tied to any complaint.
                    foreach (var job in jobCard.Jobs)
                    {
                        // The two final zeros fill jobcard_complaint_id and batchId. Complaint
                        // batch numbers start at 101, so 0 never matches a complaint's batchId.
                        tableJobCardJob.Rows.Add(new object[]
                        {
                            jobCard.JobcardId,
                            job.OperationCodeId,
                            job.JobDescriptionId,
                            job.Sublet,
                            job.SubletId,
                            job.OERelated,
                            job.OEItemTypeId,
                            job.OEMakeId,
                            job.OEDescription,
                            job.OESerialNo,
                             0,
                             0
                        });
                    }
                }
            }

            // The user, branch, dealer, company and mechanic_ids are taken only from the first
            // request item. An empty request list throws here.
            var param = new[]
            {
                    new DbParam("@user_id",                 request[0].UserId,   SqlDbType.Int),
                    new DbParam("@branch_id",               request[0].BranchId,   SqlDbType.Int),
                    new DbParam("@dealer_id",               request[0].DealerId,   SqlDbType.Int),
                    new DbParam("@company_id",              request[0].CompanyId,   SqlDbType.Int),
                    new DbParam("@tbl_jobcard_stage2",      tableJobCardListing,   SqlDbType.Structured),
                    new DbParam("@tbl_jobcard_stage2_complaint", tableJobCardComplaint,   SqlDbType.Structured),
                    new DbParam("@tbl_jobcard_stage2_part",      tableJobCardPart,   SqlDbType.Structured),
                    new DbParam("@tbl_jobcard_close_job",      tableJobCardJob,   SqlDbType.Structured),
                    new DbParam("@mechanic_ids",      request[0].mechanic_ids,   SqlDbType.VarChar)               
            };

            // One call carries all four tables, together with the ids and mechanic_ids of the
            // first item.
            var dataSet = Db.GetDataSet("usp_api_service_save_jobcard_stage2_close_new_Machinery", param);
            // If the procedure returns no rows, output keeps whatever value the caller passed in.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // The retval in the first row of the first table is always copied to the caller,
                // even when no per-job-card rows follow. The per-job-card results in the second
                // table are read only when retval is positive.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["retval"]);
                // For example, a retval of 1 with two rows in the second table gives a list of two
                // responses. A retval of 0, or a result with only one table, gives null even
                // though output was set.
                if (output > 0 && dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                {
                    retResponse = new List<M_SaveServiceJobCardStage2Response>();
                    // Each row of the second table becomes one response, kept in the procedure's
                    // order.
                    foreach (DataRow dr in dataSet.Tables[1].Rows)
                    {
                        var model = new M_SaveServiceJobCardStage2Response();
                        // The close response has no job card number and no sync id, so callers
                        // match entries to their items by jobcard_id.
                        model.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                        model.Status = Db.ToInteger(dr["status"]);
                        model.Message = Db.ToString(dr["message"]);
                        retResponse.Add(model);
                    }
                }
            }
            // This returns null, not an empty list, when the procedure returns nothing, when
            // retval is zero or less, or when the second table is missing or empty.
            return retResponse;
        }
    }
}
