/*
 * Turns service-workshop requests into stored-procedure calls through Db and maps the returned
 * data sets into business models. GetTractorCustomerDetail looks up one tractor by chassis number
 * and returns a result code and header values through ref parameters, along with an optional
 * detail object that carries its history collections. The three job card methods flatten a list of
 * request objects into DataTables that go to the procedures as structured (table-valued)
 * parameters, while the user, branch, dealer and company scalars come from the first element
 * alone. GetTractorCustomerDetail catches and logs exceptions; the other methods let them reach
 * the caller.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        #region GetTractorCustomerDetail
        /// <summary>
        /// Returns a list with at most one element, an empty list when the procedure yields no row,
        /// and null only when an exception was caught. The ref values are overwritten only when a
        /// row comes back; otherwise they keep whatever the caller passed in.
        /// </summary>
        public List<M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetail(M_GetTractorCustomerDetails request, ref int output, ref string DealerCode, ref string JobcardNo, ref string InstallerName)
        {
            log.Info("Enter GetTractorCustomerDetail ->");

            // Everything, including parameter building and column reads, sits inside this try, so
            // a missing column also ends in the null return rather than a thrown exception.
            try
            {
                List<M_GetTractorCustomerDetailsResponse> response = new List<M_GetTractorCustomerDetailsResponse>();

                // ActiveJob is passed as VarChar rather than as a flag or number, so the procedure
                // receives whatever string the request holds.
                DbParam[] dbParam = new DbParam[6] {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
                    new DbParam("@active_job", request.ActiveJob, SqlDbType.VarChar)
                };

                // The result is read positionally: table 0 is the header row, and tables 1 to 5
                // hold history, parts, customer complaints, actual complaints with observations,
                // and appointments, in that order.
                DataSet ds = Db.GetDataSet("usp_api_service_get_tractor_customer_detail", dbParam);

                // With no data set, no tables or no header row, the method skips all mapping and
                // returns the empty list.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Only this first row is read; any further rows in table 0 are ignored.
                    DataRow dr = ds.Tables[0].Rows[0];

                    // The first row of the first table carries the procedure's result code, with the
                    // dealer, job card number and installer it names, which are handed back through the
                    // refs even when it is zero or negative and no detail object is built.
                    output = Db.ToInteger(dr["result"]);
                    DealerCode = Db.ToString(dr["DealerCode"]);
                    JobcardNo = Db.ToString(dr["JobcardNo"]);
                    InstallerName = Db.ToString(dr["InstallerName"]);

                    // Only a positive result code builds a detail object. For example, output 0 or
                    // -1 still sets the refs but returns an empty list.
                    if (output > 0)
                    {
                        M_GetTractorCustomerDetailsResponse obj = new M_GetTractorCustomerDetailsResponse();

                        obj.CustomerId = Db.ToInteger(dr["customer_id"]);
                        obj.CustomerName = Db.ToString(dr["customer_name"]);
                        obj.CustomerAddress = Db.ToString(dr["customer_address"]);
                        obj.FatherName = Db.ToString(dr["fathername"]);
                        obj.AppointmentNo = Db.ToString(dr["appointment_no"]);
                        obj.AppointmentDate = Db.ToString(dr["appointment_date"]);
                        obj.CustomerMobileNo = Db.ToString(dr["mob_number"]);
                        obj.ChasisNo = Db.ToString(dr["chasis_no"]);
                        obj.EngineNo = Db.ToString(dr["engine_no"]);
                        obj.TractorRegistrationNo = Db.ToString(dr["reg_no"]);
                        obj.TractorPurchaseDate = Db.ToString(dr["sale_date"]);
                        obj.ModelNo = Db.ToString(dr["model_no"]);
                        obj.TractorModelId = Db.ToInteger(dr["mst_model_id"]);
                        obj.TractorColor = Db.ToString(dr["vehicle_color"]);
                        obj.LastServiceHours = Db.ToInteger(dr["last_service_hours"]);
                        obj.State = Db.ToString(dr["state"]);
                        obj.District = Db.ToString(dr["district"]);
                        obj.Tehsil = Db.ToString(dr["tehsil"]);
                        obj.Village = Db.ToString(dr["village"]);
                        obj.Block = Db.ToString(dr["block"]);
                        obj.Post = Db.ToString(dr["post"]);
                        obj.Pincode = Db.ToString(dr["pincode"]);
                        obj.LastServiceDate = Db.ToString(dr["last_service_date"]);
                        obj.LastServiceType = Db.ToString(dr["last_service_type"]);
                        obj.InstallHours = Db.ToInteger(dr["install_hours"]);
                        obj.MaterialCode = Db.ToString(dr["material_code"]);
                        obj.MaterialId = Db.ToInteger(dr["material_id"]);
                        // DealerCode comes from the same column already copied into the ref above,
                        // so the ref and obj.DealerCode always match.
                        obj.DealerCode = Db.ToString(dr["DealerCode"]);
                        obj.BillingDate = Db.ToString(dr["BillingDate"]);
                        // Result codes 8 and 82 still return the header object but skip all five
                        // child tables. For example, output 8 yields customer and tractor fields
                        // with no history or parts, while output 5 fills both.
                        if (output != 8 && output != 82)
                        {
                            // Each child table is guarded by its own count check, so a shorter
                            // data set or an empty table leaves that collection as the model
                            // created it and does not throw.
                            if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                            {
                                // History rows are added flat rather than nested per job card;
                                // each carries jobcard_id, which is also the key on the parts,
                                // complaint, observation and appointment rows.
                                foreach (DataRow drHistory in ds.Tables[1].Rows)
                                {
                                    M_ServiceHistory objHistory = new M_ServiceHistory();

                                    objHistory.JobcardId = Db.ToInteger(drHistory["jobcard_id"]);
                                    objHistory.JobType = Db.ToString(drHistory["job_type"]);
                                    objHistory.ServiceType = Db.ToString(drHistory["service_type"]);
                                    objHistory.ServiceSubType = Db.ToString(drHistory["service_subtype"]);
                                    objHistory.ServiceDate = Db.ToString(drHistory["service_date"]);
                                    objHistory.ServiceHours = Db.ToInteger(drHistory["service_hours"]);
                                    objHistory.JobcardNo = Db.ToString(drHistory["jobcard_no"]);
                                    objHistory.InvoiceNo = Db.ToString(drHistory["invoice_no"]);
                                    objHistory.InvoiceDate = Db.ToString(drHistory["invoice_date"]);
                                    objHistory.InvoiceAmount = Db.ToDecimal(drHistory["invoice_amount"]);

                                    obj.History.Add(objHistory);
                                }
                            }

                            // Parts from every past job card land in one list; callers relate each
                            // part to its visit by matching JobcardId against the History entries.
                            if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                            {
                                foreach (DataRow drServiceHistoryPart in ds.Tables[2].Rows)
                                {
                                    M_ServiceHistory_Part objHistoryPart = new M_ServiceHistory_Part();

                                    objHistoryPart.JobcardId = Db.ToInteger(drServiceHistoryPart["jobcard_id"]);
                                    objHistoryPart.PartNo = Db.ToString(drServiceHistoryPart["part_no"]);
                                    objHistoryPart.PartDesc = Db.ToString(drServiceHistoryPart["part_desc"]);
                                    objHistoryPart.Qty = Db.ToDecimal(drServiceHistoryPart["qty"]);
                                    objHistoryPart.BillType = Db.ToString(drServiceHistoryPart["bill_type"]);
                                    objHistoryPart.BillTo = Db.ToString(drServiceHistoryPart["bill_to"]);

                                    obj.Parts.Add(objHistoryPart);
                                }
                            }

                            // Table 3 fills CustomerComplaints, again keyed only by jobcard_id.
                            if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                            {
                                foreach (DataRow drServiceCustomerComplaint in ds.Tables[3].Rows)
                                {
                                    M_ServiceHistory_Customer_Complaint objHistoryPart = new M_ServiceHistory_Customer_Complaint();

                                    objHistoryPart.JobcardId = Db.ToInteger(drServiceCustomerComplaint["jobcard_id"]);
                                    objHistoryPart.ComplaintGroup = Db.ToString(drServiceCustomerComplaint["complaint_group"]);
                                    objHistoryPart.ComplaintName = Db.ToString(drServiceCustomerComplaint["complaint"]);

                                    obj.CustomerComplaints.Add(objHistoryPart);
                                }
                            }

                            // Table 4 pairs each actual complaint with its observation on one row
                            // per jobcard_id.
                            if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                            {
                                foreach (DataRow drActualCompalintObservation in ds.Tables[4].Rows)
                                {
                                    M_ServiceHistory_Actual_Complaint_Observation objHistoryPart = new M_ServiceHistory_Actual_Complaint_Observation();

                                    objHistoryPart.JobcardId = Db.ToInteger(drActualCompalintObservation["jobcard_id"]);
                                    objHistoryPart.ActualComplaint = Db.ToString(drActualCompalintObservation["actual_complaint"]);
                                    objHistoryPart.Observation = Db.ToString(drActualCompalintObservation["observation"]);

                                    obj.ActualObservations.Add(objHistoryPart);
                                }
                            }

                            // Table 5 supplies appointments linked to job cards, separate from the
                            // single appointment number and date on the header row.
                            if (ds.Tables.Count > 5 && ds.Tables[5].Rows.Count > 0)
                            {
                                foreach (DataRow drService_Appointment in ds.Tables[5].Rows)
                                {
                                    M_Service_Appointment objHistoryPart = new M_Service_Appointment();

                                    objHistoryPart.JobcardId = Db.ToInteger(drService_Appointment["jobcard_id"]);
                                    objHistoryPart.AppointmentId = Db.ToInteger(drService_Appointment["appointment_id"]);
                                    objHistoryPart.AppointmentNo = Db.ToString(drService_Appointment["appointment_no"]);
                                    objHistoryPart.AppointmentDate = Db.ToString(drService_Appointment["appointment_date"]);
                                    objHistoryPart.BookingDate = Db.ToString(drService_Appointment["booking_date"]);

                                    obj.Appointments.Add(objHistoryPart);
                                }
                            }
                        }
                        // Reached only for a positive code, so the returned list never holds more
                        // than this one object.
                        response.Add(obj);
                    }
                }

                return response;
            }
            catch (Exception ex)
            {
                log.Error("GetTractorCustomerDetail ->" + ex.Message);
            }

            // Reached only from the catch, after the message has been logged; the stack trace is
            // not logged.
            return null;
        }
        #endregion

        #region Save Service Job Card Stage 1
        /// <summary>
        /// Builds one table-valued row per request item and returns one response per row of the
        /// procedure's first result table. There is no try, so database errors reach the caller.
        /// The list must hold at least one element, because request[0] supplies the scalar
        /// parameters; an empty list fails at that index after the loop.
        /// </summary>
        public List<M_SaveServiceJobCardStage1Response> SaveServiceJobCardStage1(List<M_SaveServiceJobCardStage1> request)
        {
            List<M_SaveServiceJobCardStage1Response> response = new List<M_SaveServiceJobCardStage1Response>();

            DataTable dt = new DataTable();

            // Rows.Add below is positional, so the order of these columns must match both the
            // values passed per row and the structured type the procedure expects. Adding or
            // moving a column means changing all three together.
            dt.Columns.AddRange(new DataColumn[] { new DataColumn("jobcard_id", typeof(Int32)),
                new DataColumn("customer_id", typeof(Int32)),
                new DataColumn("customer_phone", typeof(string)),
                new DataColumn("appointment_id", typeof(Int32)),
                new DataColumn("appointment_date", typeof(DateTime)),
                new DataColumn("model_id", typeof(Int32)),
                new DataColumn("chasis_no", typeof(string)),
                new DataColumn("engine_no", typeof(string)),
                new DataColumn("registration_no", typeof(string)),
                new DataColumn("jobcard_date", typeof(DateTime)),
                new DataColumn("hours_driven",typeof(Int32)),
                new DataColumn("failure_date", typeof(DateTime)),
                new DataColumn("failure_hours",typeof(Int32)),
                new DataColumn("jobtype_id",typeof(Int32)),
                new DataColumn("service_type_id",typeof(Int32)),
                new DataColumn("service_subtypes",typeof(string)),
                new DataColumn("operation_at_fialure",typeof(Int32)),
                new DataColumn("is_inside_workshop",typeof(string)),
                new DataColumn("is_normal_service",typeof(string)),
                new DataColumn("workshop_branch_id",typeof(Int32)),
                new DataColumn("est_cost",typeof(decimal)),
                new DataColumn("exp_del_date",typeof(DateTime)),
                new DataColumn("is_standby_tractor",typeof(string)),
                new DataColumn("sync_id",typeof(Int64)),
                new DataColumn("class_id",typeof(Int32)),
                new DataColumn("brought_by",typeof(string)),
                new DataColumn("brought_by_phone",typeof(string)),
                new DataColumn("advisor_id",typeof(Int32)),
                new DataColumn("fuel_level",typeof(Int32))
            });

            // dtNull stands in for unset dates. If Common.MinDate does not parse with the
            // FullDateIndia format, TryParseExact leaves dtNull at DateTime.MinValue and the
            // substitution below has no effect.
            DateTime dtNull;
            DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtNull);

            foreach (M_SaveServiceJobCardStage1 obj in request)
            {
                // A null JobcardId is sent as 0. Any of the four dates equal to DateTime.MinValue
                // is swapped for dtNull, so unset dates reach the procedure as that placeholder
                // instead of year 1. ServiceSubTypes is joined with commas, so ["2","5"] becomes
                // "2,5"; a null list makes string.Join throw.
                dt.Rows.Add(obj.JobcardId.HasValue ==false ? 0 : obj.JobcardId,
                obj.CustomerId,
                obj.CustomerPhone, 
                obj.AppointmentId,
                obj.AppointmentDate == DateTime.MinValue ? dtNull : obj.AppointmentDate,
                obj.ModelId,
                obj.ChasisNo,
                obj.EngineNo,
                obj.RegistrationNo,
                obj.JobCardDate == DateTime.MinValue ? dtNull : obj.JobCardDate,
                obj.HoursDriven,
                obj.FailureDate == DateTime.MinValue ? dtNull : obj.FailureDate,
                obj.FailureHours,
                obj.JobTypeId,
                obj.ServiceTypeId,
                string.Join(",", obj.ServiceSubTypes),
                obj.OprationAtFailure,
                obj.IsInsideWorkshop,
                obj.IsNormalService,
                obj.WorkShopBranchId,
                obj.EstCost,
                obj.ExpDelDate == DateTime.MinValue ? dtNull : obj.ExpDelDate,
                obj.IsStandByTractor,
                obj.SyncId,
                obj.ServiceClassId,
                obj.BroughtByName,
                obj.BroughtByPhone,
                obj.AdvisorId,
                obj.FuelLevel);
            }

            // UserId, BranchId, DealerId and CompanyId are taken from the first item only;
            // differing values on later items are silently ignored.
            DbParam[] dbParam = new DbParam[5] {
                    new DbParam("@user_id", request[0].UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request[0].BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request[0].DealerId, SqlDbType.Int),
                    new DbParam("@company_id",request[0].CompanyId, SqlDbType.Int),
                    new DbParam("@tbl_new_jobcard", dt, SqlDbType.Structured)
                };

            // Every row of the first result table becomes one response, with no check that the
            // count matches the number of request items.
            DataSet ds = Db.GetDataSet("usp_api_save_jobcard_stage1_get", dbParam);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_SaveServiceJobCardStage1Response objResponse = new M_SaveServiceJobCardStage1Response();

                    objResponse.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                    objResponse.Status = Db.ToInteger(dr["status"]);
                    objResponse.JobCardNumber = Db.ToString(dr["code"]);
                    objResponse.Message = Db.ToString(dr["message"]);
                    // SyncId is read back alongside the new jobcard_id and code, which lets a
                    // caller pair each result with the request item that sent the same SyncId.
                    objResponse.SyncId = Db.ToLong(dr["sync_id"]);

                    response.Add(objResponse);
                }
            }

            // An empty list means the procedure returned no rows; it is not an error signal.
            return response;
        }
        #endregion

        #region Save Service Job Card Stage 2
        /// <summary>
        /// Sends three related tables in one call: one header row per job card, plus job and part
        /// rows keyed by the parent's JobcardId. Jobs, Parts and GeneralChecklists must be non-null
        /// (empty is fine), because they are enumerated without checks. The list must be non-empty
        /// for request[0].
        /// </summary>
        public List<M_SaveServiceJobCardStage2Response> SaveServiceJobCardStage2(List<M_SaveServiceJobCardStage2> request)
        {
            List<M_SaveServiceJobCardStage2Response> response = new List<M_SaveServiceJobCardStage2Response>();
            DataTable dt1 = new DataTable();
            // The header table carries mechanics, bay, fuel level, the comma-joined checklist ids,
            // four tyre pressures, battery voltage and six per-cell gravity readings, in the
            // positional order the dt1.Rows.Add call follows.
            dt1.Columns.AddRange(new DataColumn[] { new DataColumn("jobcard_id", typeof(Int32)),
                new DataColumn("mechanic1_id",typeof(Int32)),
                new DataColumn("mechanic2_id",typeof(Int32)),
                new DataColumn("bay_id",typeof(Int32)),
                new DataColumn("fuel_level",typeof(Int32)),
                new DataColumn("general_checklists",typeof(string)),
                new DataColumn("front_right_tyre_pressure",typeof(decimal)),
                new DataColumn("front_left_tyre_pressure",typeof(decimal)),
                new DataColumn("rear_right_tyre_pressure",typeof(decimal)),
                new DataColumn("rear_left_tyre_pressure",typeof(decimal)),
                new DataColumn("battery_voltage",typeof(decimal)),
                new DataColumn("battery_celgravity1",typeof(decimal)),
                new DataColumn("battery_celgravity2",typeof(decimal)),
                new DataColumn("battery_celgravity3",typeof(decimal)),
                new DataColumn("battery_celgravity4",typeof(decimal)),
                new DataColumn("battery_celgravity5",typeof(decimal)),
                new DataColumn("battery_celgravity6",typeof(decimal)),});

            DataTable dt2 = new DataTable();
            // Job rows carry operation code, description, sublet and OE item details.
            dt2.Columns.AddRange(new DataColumn[] { new DataColumn("jobcard_id", typeof(Int32)),
                new DataColumn("operation_code_id",typeof(Int32)),
                new DataColumn("job_description_id",typeof(Int32)),
                new DataColumn("sublet",typeof(string)),
                new DataColumn("sublet_id",typeof(Int32)) ,
                new DataColumn("oe_related",typeof(string)),
                new DataColumn("oe_item_type_id",typeof(Int32)),
                new DataColumn("oe_make_id",typeof(Int32)) ,
                new DataColumn("oe_description",typeof(string)) ,
                new DataColumn("oe_serialno",typeof(string))});


            DataTable dt3 = new DataTable();
            // Part rows carry id, description, a local flag and an integer quantity.
            dt3.Columns.AddRange(new DataColumn[] { new DataColumn("jobcard_id", typeof(Int32)),
                new DataColumn("part_id",typeof(Int32)),
                new DataColumn("part_description",typeof(string)),
                new DataColumn("is_local",typeof(string)),
                new DataColumn("qty",typeof(Int32))});

            DateTime dtNull;
            DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtNull);

            foreach (M_SaveServiceJobCardStage2 obj in request)
            {
                // Unlike stage 1, JobcardId and the values here go in unchanged, with no
                // null-to-zero or date substitution.
                dt1.Rows.Add(obj.JobcardId,
                    obj.Mechanic1Id,
                    obj.Mechanic2Id,
                    obj.BayId,
                    obj.FuelLevel,
                    string.Join(",", obj.GeneralChecklists),
                    obj.FrontRightTyrePressure,
                    obj.FrontLeftTyrePressure,
                    obj.RearRightTyrePressure,
                    obj.RearLeftTyrePressure,
                    obj.BatteryVoltage,
                    obj.BatteryCelGravity1,
                    obj.BatteryCelGravity2,
                    obj.BatteryCelGravity3,
                    obj.BatteryCelGravity4,
                    obj.BatteryCelGravity5,
                    obj.BatteryCelGravity6);
                foreach (M_ServiceStage2Job o in obj.Jobs)
                {
                    // Child rows take the parent's JobcardId rather than any id on the job itself,
                    // which is what ties them to their header row when several job cards are sent
                    // together.
                    dt2.Rows.Add(obj.JobcardId,
                        o.OperationCodeId,
                        o.JobDescriptionId,
                        o.Sublet,
                        o.SubletId,
                        o.OERelated,
                        o.OEItemTypeId,
                        o.OEMakeId,
                        o.OEDescription,
                        o.OESerialNo

                        );
                }

                // A job card with no parts adds no rows here, but the structured parameter is
                // still sent as an empty table.
                foreach (M_ServiceStage2Part p in obj.Parts)
                {
                    dt3.Rows.Add(obj.JobcardId,
                        p.PartId,
                        p.PartDescription,
                        p.IsLocal,
                        p.QTY
                        );
                }
            }

            // All three tables travel in one call, so the procedure sees every header and child
            // row of the batch together.
            DbParam[] dbParam = new DbParam[7] {
                    new DbParam("@user_id", request[0].UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request[0].BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request[0].DealerId, SqlDbType.Int),
                    new DbParam("@company_id",request[0].CompanyId, SqlDbType.Int),
                    new DbParam("@tbl_jobcard_stage2", dt1, SqlDbType.Structured),
                    new DbParam("@tbl_jobcard_stage2_jobs", dt2, SqlDbType.Structured),
                    new DbParam("@tbl_jobcard_stage2_parts", dt3, SqlDbType.Structured)
               };

            DataSet ds = Db.GetDataSet("usp_api_save_jobcard_stage2_get", dbParam);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_SaveServiceJobCardStage2Response objResponse = new M_SaveServiceJobCardStage2Response();

                    objResponse.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                    // This procedure reports its outcome in a column named result, not status as
                    // in the stage 1 and close procedures; renaming it on either side breaks this
                    // mapping.
                    objResponse.Status = Db.ToInteger(dr["result"]);
                    objResponse.Message = Db.ToString(dr["message"]);

                    response.Add(objResponse);
                }
            }

            return response;
        }
        #endregion

        #region GetSparesStock
        /// <summary>
        /// Returns every material row the procedure gives for the caller's user, branch, dealer and
        /// company, or an empty list. There is no try, so errors propagate.
        /// </summary>
        public List<M_Material> GetSparesStock(M_BaseData request)
        {
            List<M_Material> response = new List<M_Material>();

            DbParam[] dbParam = new DbParam[4] {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int)
            };

            DataSet ds = Db.GetDataSet("usp_api_service_get_spares_stock", dbParam);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach(DataRow drMaterial in ds.Tables[0].Rows)
                {
                    M_Material obj = new M_Material();

                    obj.Id = Db.ToInteger(drMaterial["mst_material_id"]);
                    obj.Materialtype_Id = Db.ToInteger(drMaterial["mst_materialtype_id"]);
                    obj.ModelId = Db.ToInteger(drMaterial["mst_model_id"]);
                    // ClassificationId is filled from the group_id column.
                    obj.ClassificationId = Db.ToInteger(drMaterial["group_id"]);
                    obj.Code = Db.ToString(drMaterial["code"]);
                    obj.Name = Db.ToString(drMaterial["name"]);
                    obj.Description = Db.ToString(drMaterial["description"]);
                    obj.IsActive = Db.ToString(drMaterial["is_active"]);
                    obj.SupplyLineId = Db.ToInteger(drMaterial["supply_line_id"]);
                    obj.NDP = Db.ToDecimal(drMaterial["ndp"]);
                    obj.SellPrice = Db.ToDecimal(drMaterial["sellprice"]);
                    obj.MRP = Db.ToDecimal(drMaterial["mrp"]);
                    // Stock, MinOrderQty and MinStockQty are read as integers, while prices and
                    // tax percent keep decimals.
                    obj.Stock = Db.ToInteger(drMaterial["stock"]);
                    obj.SupplierName = Db.ToString(drMaterial["supplier_name"]);
                    obj.HSNCode = Db.ToString(drMaterial["hsn_code"]);
                    obj.TaxPercent = Db.ToDecimal(drMaterial["tax_percent"]);
                    obj.MinOrderQty = Db.ToInteger(drMaterial["min_order_qty"]);
                    obj.MinStockQty = Db.ToInteger(drMaterial["min_stock_qty"]);

                    response.Add(obj);
                }
            }

            return response;
        }
        #endregion

        #region Close Service Job Card Stage 2
        /// <summary>
        /// Closes job cards by sending one header row per item and, where present, its actual
        /// complaint rows keyed by the parent's JobcardId. The list must be non-empty, because
        /// request[0] supplies the scalar parameters.
        /// </summary>
        public List<M_CloseServiceJobCardStage2Response> CloseServiceJobCardStage2(List<M_CloseServiceJobCardStage2> request)
        {
            List<M_CloseServiceJobCardStage2Response> response = new List<M_CloseServiceJobCardStage2Response>();

            DataTable dt1 = new DataTable();

            // The close header holds start time, next service due date and hours, close date,
            // delay reason and comments, in the order dt1.Rows.Add uses.
            dt1.Columns.AddRange(new DataColumn[] { new DataColumn("jobcard_id", typeof(Int32)),
                new DataColumn("start_time", typeof(DateTime)),
                new DataColumn("service_due_date", typeof(DateTime)),
                new DataColumn("service_due_hours", typeof(Int32)),
                new DataColumn("close_date", typeof(DateTime)),
                new DataColumn("delay_reason_id", typeof(Int32)),
                new DataColumn("other_delay_reason", typeof(string)),
                new DataColumn("comments", typeof(string))
            });

            DataTable dt2 = new DataTable();

            dt2.Columns.AddRange(new DataColumn[] { new DataColumn("jobcard_id", typeof(Int32)),
                new DataColumn("jobcard_complaint_id", typeof(Int32)),
                new DataColumn("complaint_group_id",typeof(Int32)),
                new DataColumn("complaint_id",typeof(Int32)),
                new DataColumn("act_complaint_id",typeof(Int32)),
                new DataColumn("observation_id",typeof(Int32)),
                new DataColumn("complaint_desc",typeof(string)),
                new DataColumn("act_complaint_desc",typeof(string)),
                new DataColumn("observation_desc",typeof(string)),
                new DataColumn("remarks",typeof(string))
            });

            DateTime dtNull;
            DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtNull);

            foreach (M_CloseServiceJobCardStage2 obj in request)
            {
                // These dates go in exactly as received, with no swap of DateTime.MinValue for the
                // placeholder.
                dt1.Rows.Add(obj.JobcardId,
                    obj.StartTime,
                    obj.ServiceDueDate,
                    obj.ServiceDueHours,
                    obj.CloseDate,
                    obj.DelayReasonId,
                    obj.OtherDelayReason,
                    obj.Comments);

                // A null or empty ActualComplaints list is skipped, so a card can close without
                // complaint rows; dt2 is then sent empty for that card.
                if (obj.ActualComplaints != null && obj.ActualComplaints.Any())
                {
                    foreach (M_AddStage2ActualComplaint o in obj.ActualComplaints)
                    {
                        // Each row links the job card's existing customer complaint id to the
                        // actual complaint and observation ids, plus free-text descriptions and
                        // remarks.
                        dt2.Rows.Add(obj.JobcardId,
                        o.JobCardCustComplaintId,
                        o.CustComplaintGroupId,
                        o.CustComplaintId,
                        o.ActComplaintId,
                        o.ObservationId,
                        o.CustComplaintDecp,
                        o.ActComplaintDecp,
                        o.Observation,
                        o.Remarks);
                    }
                }
            }

            // The same first-item context applies as in the save methods, with the header and
            // complaint tables sent together in one call.
            DbParam[] dbParam = new DbParam[6] {
                new DbParam("@user_id", request[0].UserId, SqlDbType.Int),
                new DbParam("@branch_id", request[0].BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request[0].DealerId, SqlDbType.Int),
                new DbParam("@company_id",request[0].CompanyId, SqlDbType.Int),
                new DbParam("@tbl_close_jobcard_stage2", dt1, SqlDbType.Structured),
                new DbParam("@tbl_jobcard_act_complaint", dt2, SqlDbType.Structured)
           };

            // One response is built per row of the first result table, read from jobcard_id,
            // status and message.
            DataSet ds = Db.GetDataSet("usp_api_close_jobcard_stage2_get", dbParam);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_CloseServiceJobCardStage2Response objResponse = new M_CloseServiceJobCardStage2Response();

                    objResponse.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                    objResponse.Status = Db.ToInteger(dr["status"]);
                    objResponse.Message = Db.ToString(dr["message"]);

                    response.Add(objResponse);
                }
            }

            return response;
        }
        #endregion
    }
}
