/*
 * Reads tractor, customer and service details for one chassis number from stored procedures and
 * saves stage-two job card close data in a single procedure call. Both read methods send the same
 * six parameters. They copy the status fields of the first header row into the caller's ref
 * arguments, and they build one response object only when the result code is positive. The newer
 * read method also fills history, parts, complaint, observation, appointment and payable-amount
 * data from fixed table positions, unless the result is 8. The save method flattens a list of job
 * cards into four positional DataTables, sends them as table-valued parameters, and maps the
 * per-job-card status rows that come back.
 */
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Repository.Contracts.Service;
using Zalbevan.CDMS.BusinessModel.Base;
using System.Data.SqlClient;


namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
          /// <summary>
          /// Returns a list with at most one item. Every ref argument is written only when table 0
          /// has a row; otherwise each keeps the value the caller passed in. A result of 0 or below
          /// still sets the ref strings but yields an empty list. A result of 8 yields the header
          /// item without any child data.
          /// </summary>
          public List<M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetailsNew(M_GetTractorCustomerDetails request, ref int output, ref string DealerCode, ref string BillingDate, ref string JobcardNo, ref string InstallerName)
		{
			// Any exception from the procedure call or from a column read is caught, and the
			// method then returns null. A column read throws if the procedure stops returning that
			// column. Callers therefore see null for a failure and an empty list for "no row" or
			// "non-positive result".
			try
            {
                List<M_GetTractorCustomerDetailsResponse> data = new List<M_GetTractorCustomerDetailsResponse>();
				// The parameter order and types match GetTractorCustomerDetail, so a change to one
				// parameter list usually has to be made in both methods.
				DbParam[] parameterList=new DbParam[6];
                parameterList[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
                parameterList[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
                parameterList[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                parameterList[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                parameterList[4] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);
				parameterList[5] = new DbParam("@active_job", request.ActiveJob, SqlDbType.VarChar);
                // Table positions in the returned set are fixed. Table 0 is the header, 1 is
                // history, 2 is parts, 3 is customer complaints, 4 is observations, 5 is
                // appointments and 7 is the payable amount. Table 6 is never read.
                DataSet ds = Db.GetDataSet("usp_api_service_get_tractor_customer_details_new", parameterList);
                
                // If the dataset is null or has no tables, the method returns an empty list and
                // leaves every ref argument untouched.
                if(ds!=null && ds.Tables.Count>0)
                {
                    if(ds.Tables[0].Rows.Count>0)
                    {
                        // Only the first header row is used; any further rows in table 0 are
                        // ignored.
                        DataRow oData = ds.Tables[0].Rows[0];
                        // The status fields are assigned before the result check, so a caller gets
                        // the dealer code, billing date, job card number and installer name even
                        // when no response item is built.
                        output = Db.ToInteger(oData["result"]);
                        DealerCode = Db.ToString(oData["DealerCode"]);
                        BillingDate = Db.ToString(oData["BillingDate"]);
                        JobcardNo = Db.ToString(oData["JobcardNo"]);
                        InstallerName = Db.ToString(oData["InstallerName"]);
                        // A positive result code is the only case in which a response item is
                        // created.
                        if(output>0)
                        {
                            M_GetTractorCustomerDetailsResponse mData = new M_GetTractorCustomerDetailsResponse();
                            // Column names differ from property names in places. For example,
                            // mob_number feeds CustomerMobileNo, sale_date feeds
                            // TractorPurchaseDate and service_hours feeds ServiceDueHours.
                            // Renaming a column in the procedure breaks the read here.
                            mData.CustomerId = Db.ToInteger(oData["customer_id"]);
                            mData.CustomerName = Db.ToString(oData["customer_name"]);
                            mData.CustomerAddress = Db.ToString(oData["customer_address"]);
                            mData.FatherName = Db.ToString(oData["fathername"]);
                            mData.AppointmentNo = Db.ToString(oData["appointment_no"]);
                            mData.AppointmentDate = Db.ToString(oData["appointment_date"]);
                            mData.CustomerMobileNo = Db.ToString(oData["mob_number"]);
                            mData.ChasisNo = Db.ToString(oData["chasis_no"]);
                            mData.EngineNo = Db.ToString(oData["engine_no"]);
                            mData.TractorRegistrationNo = Db.ToString(oData["reg_no"]);
                            mData.TractorPurchaseDate = Db.ToString(oData["sale_date"]);
                            mData.ModelNo = Db.ToString(oData["model_no"]);
                            mData.TractorModelId = Db.ToInteger(oData["mst_model_id"]);
                            mData.TractorColor = Db.ToString(oData["vehicle_color"]);
                            mData.LastServiceHours = Db.ToInteger(oData["last_service_hours"]);
                            mData.State = Db.ToString(oData["state"]);
                            mData.District = Db.ToString(oData["district"]);
                            mData.Tehsil = Db.ToString(oData["tehsil"]);
                            mData.Village = Db.ToString(oData["village"]);
                            mData.Block = Db.ToString(oData["block"]);
                            mData.Post = Db.ToString(oData["post"]);
                            mData.Pincode = Db.ToString(oData["pincode"]);
                            mData.LastServiceDate = Db.ToString(oData["last_service_date"]);
                            mData.LastServiceType = Db.ToString(oData["last_service_type"]);
                            mData.InstallHours = Db.ToInteger(oData["install_hours"]);
                            mData.MaterialCode = Db.ToString(oData["material_code"]);
                            mData.MaterialId = Db.ToInteger(oData["material_id"]);
                            // These reuse the same header columns already copied into the
                            // DealerCode and BillingDate ref arguments, so both places always hold
                            // the same values.
                            mData.DealerCode = Db.ToString(oData["DealerCode"]);
                            mData.BillingDate = Db.ToString(oData["BillingDate"]);
                            mData.WarrantyDate = Db.ToString(oData["warranty_date"]);
                            mData.PrevServiceHours = Db.ToInteger(oData["prev_service_hours"]);
                            mData.PrevFailureHours= Db.ToInteger(oData["prev_failure_hours"]);
                            mData.PrevFailureDate = Db.ToString(oData["prev_failure_date"]);
                            mData.HoursDriven = Db.ToInteger(oData["hours_driven"]);
                            mData.ServiceDueDate = Db.ToString(oData["service_due_date"]);
                            mData.ServiceDueHours = Db.ToInteger(oData["service_hours"]);
							mData.ServiceBookingNo = Db.ToString(oData["Service_Booking_No"]);
							mData.StateId = Db.ToInteger(oData["mst_state_id"]);
							mData.DistrictId = Db.ToInteger(oData["mst_district_id"]);
							mData.TehsilId = Db.ToInteger(oData["mst_tehsil_id"]);
							mData.VillageId = Db.ToInteger(oData["mst_village_id"]);
							mData.PDIHours = Db.ToInteger(oData["pdi_hours"]);
                            // ExtendedWarranty is mapped only in this method;
                            // GetTractorCustomerDetail does not read the column.
                            mData.ExtendedWarranty = Db.ToInteger(oData["ExtendedWarranty"]);
                            // When the result is exactly 8, the child collections are left as the
                            // response model initialises them. The header item is still added to
                            // the list.
                            if(output!=8)
                            {
                                // Each child table is checked for existence and for rows, so the
                                // procedure may return fewer tables without an index error. Child
                                // rows are not nested per job card. All of them go into flat lists
                                // on the single response, tagged only by jobcard_id.
                                if(ds.Tables.Count>1 && ds.Tables[1].Rows.Count>0)
                                {
                                    foreach(DataRow row in ds.Tables[1].Rows)
                                    {
                                        M_ServiceHistory history = new M_ServiceHistory();
                                        history.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                        history.JobType = Db.ToString(row["job_type"]);
                                        history.ServiceType = Db.ToString(row["service_type"]);
                                        history.ServiceSubType = Db.ToString(row["service_subtype"]);
                                        history.ServiceDate = Db.ToString(row["service_date"]);
                                        history.ServiceHours = Db.ToInteger(row["service_hours"]);
                                        history.JobcardNo = Db.ToString(row["jobcard_no"]);
                                        history.InvoiceNo = Db.ToString(row["invoice_no"]);
                                        history.InvoiceDate = Db.ToString(row["invoice_date"]);
                                        // The amount is read as a decimal, whereas most dates and
                                        // codes on these models are kept as strings.
                                        history.InvoiceAmount = Db.ToDecimal(row["invoice_amount"]);
                                        history.ServiceSubTypeId = Db.ToInteger(row["service_subtype_id"]);
                                        // History, Parts, CustomerComplaints, ActualObservations
                                        // and Appointments must already be non-null on a new
                                        // response. If one is null, Add throws, the catch handles
                                        // it and the whole call returns null.
                                        mData.History.Add(history);
                                    }
                                }
                                if(ds.Tables.Count>2 && ds.Tables[2].Rows.Count>0)
                                {
                                    foreach(DataRow row in ds.Tables[2].Rows)
                                    {
                                        M_ServiceHistory_Part part = new M_ServiceHistory_Part();
                                        part.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                        part.PartNo = Db.ToString(row["part_no"]);
                                        part.PartDesc = Db.ToString(row["part_desc"]);
                                        part.Qty = Db.ToDecimal(row["qty"]);
                                        part.BillType = Db.ToString(row["bill_type"]);
                                        part.BillTo = Db.ToString(row["bill_to"]);
                                        mData.Parts.Add(part);
                                    }
                                }
                                if(ds.Tables.Count>3 && ds.Tables[3].Rows.Count>0)
                                {
                                    foreach(DataRow row in ds.Tables[3].Rows)
                                    {
                                        M_ServiceHistory_Customer_Complaint cData = new M_ServiceHistory_Customer_Complaint();
                                        cData.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                        cData.ComplaintGroup = Db.ToString(row["complaint_group"]);
                                        cData.ComplaintName = Db.ToString(row["complaint"]);
                                        mData.CustomerComplaints.Add(cData);
                                    }
                                }
                                if(ds.Tables.Count>4 && ds.Tables[4].Rows.Count>0)
                                {
                                    foreach(DataRow row in ds.Tables[4].Rows)
                                    {
                                        M_ServiceHistory_Actual_Complaint_Observation aData = new M_ServiceHistory_Actual_Complaint_Observation();
                                        aData.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                        aData.ActualComplaint = Db.ToString(row["actual_complaint"]);
                                        aData.Observation = Db.ToString(row["observation"]);
                                        mData.ActualObservations.Add(aData);
                                    }
                                }
                                if(ds.Tables.Count>5 && ds.Tables[5].Rows.Count>0)
                                {
                                    foreach(DataRow row in ds.Tables[5].Rows)
                                    {
                                        M_Service_Appointment app = new M_Service_Appointment();
                                        app.JobcardId = Db.ToInteger(row["jobcard_id"]);
                                        app.AppointmentId = Db.ToInteger(row["appointment_id"]);
                                        app.AppointmentNo = Db.ToString(row["appointment_no"]);
                                        app.AppointmentDate = Db.ToString(row["appointment_date"]);
                                        app.BookingDate = Db.ToString(row["booking_date"]);
                                        mData.Appointments.Add(app);
                                    }
                                }
								// Every row of table 7 overwrites PayableAmount, so the last row
								// wins. For example, rows "100" then "250" leave "250".
								if(ds.Tables.Count>7 && ds.Tables[7].Rows.Count>0)
								{
									foreach(DataRow row in ds.Tables[7].Rows)
									{
										mData.PayableAmount=Db.ToString(row["payable_amount"]);
									}
								}
                            }
                            // The item is added only inside the positive-result branch, which is
                            // why the list never holds more than one entry.
                            data.Add(mData);
                        }
                    }
                }
                // This point is reached only without an exception; the list may be empty.
                return data;
            }
            catch(Exception ex) { }
            // Reached only through the catch, so null here always means the call failed.
            return null;
        }

        /// <summary>
        /// Takes the same request and ref arguments as GetTractorCustomerDetailsNew but calls a
        /// different procedure. It reads only table 0, so the response carries no child collections
        /// and no ExtendedWarranty. A result of 8 gets no special handling. It returns at most one
        /// item, or null if any exception occurs.
        /// </summary>
        public List<M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetail(M_GetTractorCustomerDetails request, ref int output, ref string DealerCode, ref string BillingDate, ref string JobcardNo, ref string InstallerName)
		{
			try
            {
                List<M_GetTractorCustomerDetailsResponse> data = new List<M_GetTractorCustomerDetailsResponse>();
				DbParam[] parameterList=new DbParam[6];
                parameterList[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
                parameterList[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
                parameterList[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                parameterList[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                parameterList[4] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);
				parameterList[5] = new DbParam("@active_job", request.ActiveJob, SqlDbType.VarChar);
                // Only the header table of this procedure's result is read. Any extra tables it
                // returns are ignored.
                DataSet ds = Db.GetDataSet("usp_api_service_get_tractor_customer_detail", parameterList);
                
                // A null dataset, no tables or an empty table 0 gives an empty list with the ref
                // arguments unchanged.
                if(ds!=null && ds.Tables.Count>0)
                {
                    if(ds.Tables[0].Rows.Count>0)
                    {
                        DataRow oData = ds.Tables[0].Rows[0];
                        // As in the newer method, the ref status fields are set whether or not the
                        // result code is positive.
                        output = Db.ToInteger(oData["result"]);
                        DealerCode = Db.ToString(oData["DealerCode"]);
                        BillingDate = Db.ToString(oData["BillingDate"]);
                        JobcardNo = Db.ToString(oData["JobcardNo"]);
                        InstallerName = Db.ToString(oData["InstallerName"]);
                        // Only a positive result code produces a response item.
                        if(output>0)
                        {
                            M_GetTractorCustomerDetailsResponse mData = new M_GetTractorCustomerDetailsResponse();
                            mData.CustomerId = Db.ToInteger(oData["customer_id"]);
                            mData.CustomerName = Db.ToString(oData["customer_name"]);
                            mData.CustomerAddress = Db.ToString(oData["customer_address"]);
                            mData.FatherName = Db.ToString(oData["fathername"]);
                            mData.AppointmentNo = Db.ToString(oData["appointment_no"]);
                            mData.AppointmentDate = Db.ToString(oData["appointment_date"]);
                            mData.CustomerMobileNo = Db.ToString(oData["mob_number"]);
                            mData.ChasisNo = Db.ToString(oData["chasis_no"]);
                            mData.EngineNo = Db.ToString(oData["engine_no"]);
                            mData.TractorRegistrationNo = Db.ToString(oData["reg_no"]);
                            mData.TractorPurchaseDate = Db.ToString(oData["sale_date"]);
                            mData.ModelNo = Db.ToString(oData["model_no"]);
                            mData.TractorModelId = Db.ToInteger(oData["mst_model_id"]);
                            mData.TractorColor = Db.ToString(oData["vehicle_color"]);
                            mData.LastServiceHours = Db.ToInteger(oData["last_service_hours"]);
                            mData.State = Db.ToString(oData["state"]);
                            mData.District = Db.ToString(oData["district"]);
                            mData.Tehsil = Db.ToString(oData["tehsil"]);
                            mData.Village = Db.ToString(oData["village"]);
                            mData.Block = Db.ToString(oData["block"]);
                            mData.Post = Db.ToString(oData["post"]);
                            mData.Pincode = Db.ToString(oData["pincode"]);
                            mData.LastServiceDate = Db.ToString(oData["last_service_date"]);
                            mData.LastServiceType = Db.ToString(oData["last_service_type"]);
                            mData.InstallHours = Db.ToInteger(oData["install_hours"]);
                            mData.MaterialCode = Db.ToString(oData["material_code"]);
                            mData.MaterialId = Db.ToInteger(oData["material_id"]);
                            mData.DealerCode = Db.ToString(oData["DealerCode"]);
                            mData.BillingDate = Db.ToString(oData["BillingDate"]);
                            mData.WarrantyDate = Db.ToString(oData["warranty_date"]);
                            mData.PrevServiceHours = Db.ToInteger(oData["prev_service_hours"]);
                            mData.PrevFailureHours= Db.ToInteger(oData["prev_failure_hours"]);
                            mData.PrevFailureDate = Db.ToString(oData["prev_failure_date"]);
                            mData.HoursDriven = Db.ToInteger(oData["hours_driven"]);
                            mData.ServiceDueDate = Db.ToString(oData["service_due_date"]);
                            mData.ServiceDueHours = Db.ToInteger(oData["service_hours"]);
							mData.ServiceBookingNo = Db.ToString(oData["Service_Booking_No"]);
							mData.StateId = Db.ToInteger(oData["mst_state_id"]);
							mData.DistrictId = Db.ToInteger(oData["mst_district_id"]);
							mData.TehsilId = Db.ToInteger(oData["mst_tehsil_id"]);
							mData.VillageId = Db.ToInteger(oData["mst_village_id"]);
							mData.PDIHours = Db.ToInteger(oData["pdi_hours"]);
                            // The item is added with only header fields populated.
                            data.Add(mData);
                        }
                    }
                }
                return data;
            }
            catch(Exception ex) { }
            // Reached only through the catch; the caller receives null instead of a list.
            return null;
        }
		
		
		/// <summary>
		/// Sends every job card in the request to one procedure call. There is no try/catch, so
		/// database and mapping exceptions reach the caller. The list must contain at least one
		/// item, because user, branch, dealer, company and mechanic ids are taken from the first
		/// item only. The method returns null unless the returned code is positive and a status
		/// table comes back.
		/// </summary>
		public List<M_SaveServiceJobCardStage2Response> SaveJobcardStage2_close_New(List<M_SaveJobcardStage2> request, ref int output)
		{
			List<M_SaveServiceJobCardStage2Response> data = null;
			// Rows are added by position, so the column order here must match both the object
			// arrays in the loop below and the table type the procedure expects. Adding or
			// reordering a column means changing all three.
			DataTable tbl_jobcard_stage2=new DataTable();
			tbl_jobcard_stage2.Columns.AddRange(new DataColumn[]{
				new DataColumn("jobcard_id",typeof(Int32)),
				new DataColumn("mechanic1_id",typeof(Int32)),
				new DataColumn("mechanic2_id",typeof(Int32)),
				new DataColumn("bay_id",typeof(Int32)),
				new DataColumn("fuel_level",typeof(Int32)),
				new DataColumn("general_checklists",typeof(String)),
				new DataColumn("front_right_tyre_pressure",typeof(Decimal)),
				new DataColumn("front_left_tyre_pressure",typeof(Decimal)),
				new DataColumn("rear_right_tyre_pressure",typeof(Decimal)),
				new DataColumn("rear_left_tyre_pressure",typeof(Decimal)),
				new DataColumn("battery_voltage",typeof(Decimal)),
				new DataColumn("battery_celgravity1",typeof(Decimal)),
				new DataColumn("battery_celgravity2",typeof(Decimal)),
				new DataColumn("battery_celgravity3",typeof(Decimal)),
				new DataColumn("battery_celgravity4",typeof(Decimal)),
				new DataColumn("battery_celgravity5",typeof(Decimal)),
				new DataColumn("battery_celgravity6",typeof(Decimal)),
				new DataColumn("start_time",typeof(DateTime)),
				new DataColumn("service_due_date",typeof(DateTime)),
				new DataColumn("service_due_hours",typeof(int)),
				new DataColumn("close_date",typeof(DateTime)),
				new DataColumn("delay_reason_id",typeof(int)),
				new DataColumn("other_delay_reason",typeof(int)),
				new DataColumn("comments",typeof(string)),
                new DataColumn("workshop_branch_id",typeof(Int32)),
            });
			// Holds one row per actual complaint, each tagged with a batchId that links it to its
			// jobs in tbl_jobcard_close_job.
			DataTable tbl_jobcard_stage2_complaint=new DataTable();
			tbl_jobcard_stage2_complaint.Columns.AddRange(new DataColumn[]{
				new DataColumn("jobcard_id",typeof(Int32)),
				new DataColumn("jobcard_observation_id",typeof(Int32)),
				new DataColumn("jobcard_complaint_id",typeof(Int32)),
				new DataColumn("complaint_group_id",typeof(Int32)),
				new DataColumn("complaint_id",typeof(Int32)),
				new DataColumn("act_complaint_id",typeof(Int32)),
				new DataColumn("observation_id",typeof(Int32)),
				new DataColumn("complaint_desc",typeof(String)),
				new DataColumn("act_complaint_desc",typeof(String)),
				new DataColumn("observation_desc",typeof(String)),
				new DataColumn("remarks",typeof(String)),
				new DataColumn("batchId",typeof(Int32))
			});
			// Holds one row per part, keyed only by the parent job card id.
			DataTable tbl_jobcard_stage2_part=new DataTable();
			tbl_jobcard_stage2_part.Columns.AddRange(new DataColumn[]{
				new DataColumn("jobcard_id",typeof(Int32)),
				new DataColumn("part_id",typeof(Int32)),
				new DataColumn("part_description",typeof(String)),
				new DataColumn("is_local",typeof(String)),
				new DataColumn("qty",typeof(Int32))
			});
			// Holds jobs from two sources: jobs under a complaint carry that complaint's id and
			// batchId, and job-card-level jobs carry 0 for both.
			DataTable tbl_jobcard_close_job=new DataTable();
			tbl_jobcard_close_job.Columns.AddRange(new DataColumn[]{
				new DataColumn("jobcard_id",typeof(Int32)),
				new DataColumn("operation_code_id",typeof(Int32)),
				new DataColumn("job_description_id",typeof(Int32)),
                new DataColumn("sublet",typeof(String)),
				new DataColumn("sublet_id",typeof(Int32)),
				new DataColumn("oe_related",typeof(String)),
				new DataColumn("oe_item_type_id",typeof(Int32)),
				new DataColumn("oe_make_id",typeof(Int32)),
				new DataColumn("oe_description",typeof(String)),
				new DataColumn("oe_serialno",typeof(String)),
				new DataColumn("jobcard_complaint_id",typeof(int)),
				new DataColumn("batchId",typeof(Int32))
			});
			DateTime minDate;
			DateTime.TryParseExact(Common.Common.MinDate,new string[]{Common.Common.FullDateIndia},
				System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None,out minDate);
			foreach(var row in request)
			{
				// GeneralChecklists is joined with commas; for example, ["A","B"] becomes "A,B".
				// string.Join throws on a null list, so it must be non-null. The delay_reason_id,
				// other_delay_reason and comments columns are filled with fixed values (0, null
				// and null), not with values from the request.
				tbl_jobcard_stage2.Rows.Add(new object[]{row.JobcardId,row.Mechanic1Id,row.Mechanic2Id,row.BayId,row.FuelLevel,
                    string.Join(",",row.GeneralChecklists),row.FrontRightTyrePressure,row.FrontLeftTyrePressure,row.RearRightTyrePressure,row.RearLeftTyrePressure,
					row.BatteryVoltage,row.BatteryCelGravity1,row.BatteryCelGravity2,row.BatteryCelGravity3,row.BatteryCelGravity4,row.BatteryCelGravity5,row.BatteryCelGravity6,
					row.StartTime,row.ServiceDueDate,row.ServiceDueHours,row.CloseDate,0,null,null,
                    row.workshop_branch_id
                });
				// Parts are optional per job card; a null or empty list adds no rows.
				if(row.Parts!=null && row.Parts.Any())
				{
					foreach(var part in row.Parts)
					{
						tbl_jobcard_stage2_part.Rows.Add(new object[]{row.JobcardId,part.PartId,part.PartDescription,part.IsLocal,part.QTY});
					}
				}
				if(row.ActualComplaints!=null && row.ActualComplaints.Any())
				{
					// The counter restarts at 100 for each job card and is incremented before use,
					// so the first complaint gets 101 and the second 102. Batch numbers therefore
					// repeat across job cards. A complaint row and its jobs are matched by
					// jobcard_id and batchId together.
					int batchId=100;
					foreach(var actual in row.ActualComplaints)
					{
						batchId=batchId+1;
						// The column order follows tbl_jobcard_stage2_complaint exactly, with
						// batchId last.
						tbl_jobcard_stage2_complaint.Rows.Add(new object[]{row.JobcardId,actual.JobCardObservationId,actual.JobCardCustComplaintId,actual.CustComplaintGroupId,
                            actual.CustComplaintId,actual.ActComplaintId,actual.ObservationId,actual.CustComplaintDecp,actual.ActComplaintDecp,actual.Observation,actual.Remarks,batchId});
						// Jobs nested under a complaint copy the complaint's
						// JobCardCustComplaintId and the current batchId, which ties them to the
						// complaint row added just above.
						if(actual.Jobs!=null && actual.Jobs.ToList().Count()>0)
						{
							foreach(var job in actual.Jobs)
							{
								tbl_jobcard_close_job.Rows.Add(new object[]{row.JobcardId,job.OperationCodeId,job.JobDescriptionId,job.Sublet,job.SubletId,job.OERelated,
                                    job.OEItemTypeId,job.OEMakeId,job.OEDescription,job.OESerialNo,actual.JobCardCustComplaintId,batchId});
							}
						}
					}
				}
				// Jobs attached directly to the job card get 0 for jobcard_complaint_id and
				// batchId. Complaint batches start at 101, so 0 never matches a complaint.
				if(row.Jobs!=null && row.Jobs.ToList().Count()>0)
				{
					foreach(var job in row.Jobs)
					{
						tbl_jobcard_close_job.Rows.Add(new object[]{row.JobcardId,job.OperationCodeId,job.JobDescriptionId,job.Sublet,job.SubletId,job.OERelated,
                            job.OEItemTypeId,job.OEMakeId,job.OEDescription,job.OESerialNo,0,0});
					}
				}
			}
			
			// The first four values and mechanic_ids come from request[0] only, so every item is
			// assumed to share them. Values on later items are ignored.
			DbParam[] parames=new DbParam[9];
			parames[0]=new DbParam("@user_id",request[0].UserId,SqlDbType.Int);
			parames[1]=new DbParam("@branch_id",request[0].BranchId,SqlDbType.Int);
			parames[2]=new DbParam("@dealer_id",request[0].DealerId,SqlDbType.Int);
			parames[3]=new DbParam("@company_id",request[0].CompanyId,SqlDbType.Int);
			// The four DataTables are passed as Structured parameters, which is why their column
			// layouts must match the database table types.
			parames[4]=new DbParam("@tbl_jobcard_stage2",tbl_jobcard_stage2,SqlDbType.Structured);
			parames[5]=new DbParam("@tbl_jobcard_stage2_complaint",tbl_jobcard_stage2_complaint,SqlDbType.Structured);
			parames[6]=new DbParam("@tbl_jobcard_stage2_part",tbl_jobcard_stage2_part,SqlDbType.Structured);
			parames[7]=new DbParam("@tbl_jobcard_close_job",tbl_jobcard_close_job,SqlDbType.Structured);
			parames[8]=new DbParam("@mechanic_ids",request[0].mechanic_ids,SqlDbType.VarChar);


            // One call carries all job cards, parts, complaints and jobs together.
            DataSet ds=Db.GetDataSet("usp_api_service_save_jobcard_stage2_close_new",parames);
			
			// If no status row comes back, output keeps the caller's value and the method returns
			// null.
			if(ds!=null && ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
			{
				// The retval column of the first row of table 0 becomes the overall result code.
				output=Db.ToInteger(ds.Tables[0].Rows[0]["retval"]);
				// Per-job-card status rows are mapped only for a positive code. With a zero or
				// negative code, output is set but the returned list stays null.
				if(output>0 && ds.Tables.Count>1 && ds.Tables[1].Rows.Count>0)
				{
					data=new List<M_SaveServiceJobCardStage2Response>();
					foreach(DataRow row in ds.Tables[1].Rows)
					{
						M_SaveServiceJobCardStage2Response dataItem=new M_SaveServiceJobCardStage2Response();
						dataItem.JobCardId=Db.ToInteger(row["jobcard_id"]);
						dataItem.Status=Db.ToInteger(row["status"]);
						dataItem.Message=Db.ToString(row["message"]);
						data.Add(dataItem);
					}
				}
			}
			// Returns null or a list holding one entry per row of the second result table.
			return data;
		}
    }
}
