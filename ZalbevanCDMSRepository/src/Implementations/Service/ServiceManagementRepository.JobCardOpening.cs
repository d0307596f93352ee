/*
 * Saves a batch of service job cards and their customer complaints with one stored-procedure call,
 * and returns one result per row the procedure sends back. The job cards and complaints are copied
 * into two DataTables that are passed as table-valued parameters; complaint rows point back to
 * their job card by its place in the batch. User, branch, dealer, company and the repair,
 * appointment and warranty values are read from the first request item alone. The procedure's
 * first result table is mapped into response objects.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// The request must hold at least one item, because header values are read from request[0];
        /// each item must also have non-null Complaints and ServiceSubTypes, which are enumerated
        /// and joined.
        /// </summary>
        public List<M_SaveServiceJobCardStage1Response> SaveServiceJobCardStage1New(List<M_SaveServiceJobCardStage1> request)
        {
            // Stays empty when the procedure returns no rows, so callers get an empty list rather
            // than null.
            var response = new List<M_SaveServiceJobCardStage1Response>();
            // Rows.Add fills columns by position, so the order of these columns must match the
            // order of values in the loop below and the layout the procedure expects for its table
            // parameter.
            var tbl_Jobcard = new DataTable();
            tbl_Jobcard.Columns.Add("jobcard_id", typeof(int));
            tbl_Jobcard.Columns.Add("customer_id", typeof(int));
            tbl_Jobcard.Columns.Add("customer_phone", typeof(string));
            tbl_Jobcard.Columns.Add("appointment_id", typeof(int));
            tbl_Jobcard.Columns.Add("appointment_date", typeof(DateTime));
            tbl_Jobcard.Columns.Add("model_id", typeof(int));
            tbl_Jobcard.Columns.Add("chasis_no", typeof(string));
            tbl_Jobcard.Columns.Add("engine_no", typeof(string));
            tbl_Jobcard.Columns.Add("registration_no", typeof(string));
            tbl_Jobcard.Columns.Add("jobcard_date", typeof(DateTime));
            tbl_Jobcard.Columns.Add("hours_driven", typeof(int));
            tbl_Jobcard.Columns.Add("failure_date", typeof(DateTime));
            tbl_Jobcard.Columns.Add("failure_hours", typeof(int));
            tbl_Jobcard.Columns.Add("jobtype_id", typeof(int));
            tbl_Jobcard.Columns.Add("service_type_id", typeof(int));
            tbl_Jobcard.Columns.Add("service_subtypes", typeof(string));
            tbl_Jobcard.Columns.Add("operation_at_fialure", typeof(int));
            tbl_Jobcard.Columns.Add("is_inside_workshop", typeof(string));
            tbl_Jobcard.Columns.Add("is_normal_service", typeof(string));
            tbl_Jobcard.Columns.Add("workshop_branch_id", typeof(int));
            tbl_Jobcard.Columns.Add("est_cost", typeof(decimal));
            tbl_Jobcard.Columns.Add("exp_del_date", typeof(DateTime));
            tbl_Jobcard.Columns.Add("is_standby_tractor", typeof(string));
            tbl_Jobcard.Columns.Add("sync_id", typeof(long));
            tbl_Jobcard.Columns.Add("class_id", typeof(int));
            tbl_Jobcard.Columns.Add("brought_by", typeof(string));
            tbl_Jobcard.Columns.Add("brought_by_phone", typeof(string));
            tbl_Jobcard.Columns.Add("advisor_id", typeof(int));
            tbl_Jobcard.Columns.Add("fuel_level", typeof(int));
            tbl_Jobcard.Columns.Add("service_due_date", typeof(DateTime));
            tbl_Jobcard.Columns.Add("service_due_hours", typeof(int));

            tbl_Jobcard.Columns.Add("front_right_tyre_pressure", typeof(decimal));
            tbl_Jobcard.Columns.Add("front_left_tyre_pressure", typeof(decimal));
            tbl_Jobcard.Columns.Add("rear_right_tyre_pressure", typeof(decimal));
            tbl_Jobcard.Columns.Add("rear_left_tyre_pressure", typeof(decimal));
            tbl_Jobcard.Columns.Add("battery_voltage", typeof(decimal));
            tbl_Jobcard.Columns.Add("battery_celgravity1", typeof(decimal));
            tbl_Jobcard.Columns.Add("battery_celgravity2", typeof(decimal));
            tbl_Jobcard.Columns.Add("battery_celgravity3", typeof(decimal));
            tbl_Jobcard.Columns.Add("battery_celgravity4", typeof(decimal));
            tbl_Jobcard.Columns.Add("battery_celgravity5", typeof(decimal));
            tbl_Jobcard.Columns.Add("battery_celgravity6", typeof(decimal));
            tbl_Jobcard.Columns.Add("last_svc_hours", typeof(int));
            tbl_Jobcard.Columns.Add("is_web", typeof(string));

            // Holds complaints for all job cards at once; its last column carries the job card's
            // place in the batch, not a database id.
            var tbl_Complaint = new DataTable();
            tbl_Complaint.Columns.Add("JobCardComplaintId", typeof(int));
            tbl_Complaint.Columns.Add("CustComplaintGroupId", typeof(int));
            tbl_Complaint.Columns.Add("CustComplaints", typeof(int));
            tbl_Complaint.Columns.Add("CustComplaintDecp", typeof(string));
            tbl_Complaint.Columns.Add("IsRepeatComplaint", typeof(string));
            tbl_Complaint.Columns.Add("jobcard_n", typeof(int));

            // If TryParseExact fails, MinDateTime is left as DateTime.MinValue, so the date swaps
            // below then change nothing.
            var MinDateTime = new DateTime();
            DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, CultureInfo.InvariantCulture, DateTimeStyles.None, out MinDateTime);

            // Each request item becomes exactly one row of tbl_Jobcard, so a row's place in the
            // table matches the item's place in the batch.
            foreach (var jobcard in request)
            {
                // A missing JobcardId is sent as 0; other null nullable values are stored as
                // DBNull. AppointmentDate, JobCardDate and ExpDelDate equal to DateTime.MinValue
                // are replaced by the parsed MinDateTime; FailureDate and ServiceDueDate are
                // passed unchanged. ServiceSubTypes is flattened to a comma-separated string, e.g.
                // ids 3 and 7 become "3,7".
                tbl_Jobcard.Rows.Add
                    (
                      !jobcard.JobcardId.HasValue ? 0 : jobcard.JobcardId,
                      jobcard.CustomerId,
                      jobcard.CustomerPhone,
                      jobcard.AppointmentId,
                      jobcard.AppointmentDate == DateTime.MinValue ? MinDateTime : jobcard.AppointmentDate,
                      jobcard.ModelId,
                      jobcard.ChasisNo,
                      jobcard.EngineNo,
                      jobcard.RegistrationNo,
                      jobcard.JobCardDate == DateTime.MinValue ? MinDateTime : jobcard.JobCardDate,
                      jobcard.HoursDriven,
                      jobcard.FailureDate,
                      jobcard.FailureHours,
                      jobcard.JobTypeId,
                      jobcard.ServiceTypeId,
                      string.Join(",", jobcard.ServiceSubTypes),
                      jobcard.OprationAtFailure,
                      jobcard.IsInsideWorkshop,
                      jobcard.IsNormalService,
                      jobcard.WorkShopBranchId,
                      jobcard.EstCost,
                      jobcard.ExpDelDate == DateTime.MinValue ? MinDateTime : jobcard.ExpDelDate,
                      jobcard.IsStandByTractor,
                      jobcard.SyncId,
                      jobcard.ServiceClassId,
                      jobcard.BroughtByName,
                      jobcard.BroughtByPhone,
                      jobcard.AdvisorId,
                      jobcard.FuelLevel,
                      jobcard.ServiceDueDate,
                      jobcard.ServiceDueHours,

                      jobcard.FrontRightTyrePressure,
                      jobcard.FrontLeftTyrePressure,
                      jobcard.RearRightTyrePressure,
                      jobcard.RearLeftTyrePressure,
                      jobcard.BatteryVoltage,
                      jobcard.BatteryCelGravity1,
                      jobcard.BatteryCelGravity2,
                      jobcard.BatteryCelGravity3,
                      jobcard.BatteryCelGravity4,
                      jobcard.BatteryCelGravity5,
                      jobcard.BatteryCelGravity6,
                      jobcard.LastServiceHours,
                      jobcard.isWeb

                    );
                // Complaints from every job card go into one flat table. jobcard_n, the place of
                // its job card in the batch (the row just added), links a row to its job card.
                foreach (var item in jobcard.Complaints)
                {
                    // Rows.Count is read after the job card row is added, so the link is 1-based:
                    // complaints of the first job card get 1, those of the third get 3. A job card
                    // with no complaints adds no rows here.
                    tbl_Complaint.Rows.Add
                    (
                        item.JobCardComplaintId,
                        item.CustComplaintGroupId,
                        item.CustComplaints,
                        item.CustComplaintDecp,
                        item.IsRepeatComplaint,
                        tbl_Jobcard.Rows.Count
                    );
                }
            }
            // Header values come only from request[0]; UserId, BranchId, DealerId, CompanyId,
            // isRepairAlongService, appointment_no and WarrantyTypeId on later items are ignored.
            // The two DataTables go in as Structured parameters.
            var parameters = new[]
           {
                new DbParam("@user_id",request[0].UserId,SqlDbType.Int),
                new DbParam("@branch_id", request[0].BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",request[0].DealerId, SqlDbType.Int),
                new DbParam("@company_id",request[0].CompanyId, System.Data.SqlDbType.Int),
                new DbParam("@tbl_new_jobcard",tbl_Jobcard, System.Data.SqlDbType.Structured),
                new DbParam("@tbl_jobcard_complaint",tbl_Complaint, System.Data.SqlDbType.Structured),
                new DbParam("@isRepairAlongService",request[0].isRepairAlongService, System.Data.SqlDbType.Bit),
                new DbParam("@appointment_no",request[0].appointment_no, System.Data.SqlDbType.VarChar),
                new DbParam("@warranty_type_id",request[0].WarrantyTypeId, System.Data.SqlDbType.Int)
            };

            // All job cards and complaints are sent in this single call, so the whole batch
            // reaches the procedure together.
            var result = Db.GetDataSet("usp_api_save_jobcard_stage1_get_new", parameters);

            // A null result, a result with no tables, or an empty first table all leave the
            // response list empty.
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                // Only the first table is read; the procedure may return any number of rows, and
                // each one becomes one response item.
                foreach (DataRow dr in result.Tables[0].Rows)
                {
                    var objResult = new M_SaveServiceJobCardStage1Response();
                    // Each row is expected to carry jobcard_id, status, code, message and sync_id;
                    // a missing column makes the DataRow indexer throw.
                    objResult.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                    objResult.Status = Db.ToInteger(dr["status"]);
                    objResult.JobCardNumber = Db.ToString(dr["code"]);
                    objResult.Message = Db.ToString(dr["message"]);
                    // sync_id is the same value sent in the sync_id column of tbl_Jobcard, so
                    // callers can pair a result with the job card they submitted.
                    objResult.SyncId = Db.ToLong(dr["sync_id"]);
                    response.Add(objResult);

                }
            }
            // The response order follows the order of the procedure's rows, not necessarily the
            // order of the request.
            return response;
        }
    }
}
