/*
 * Loads one machinery job card and everything attached to it from a single stored procedure call
 * that returns a DataSet of related tables. Table 0 gives one header row per job card. For each
 * header, the method filters the other tables by job card id with DataTable.Select and nests the
 * matching rows under it: complaints with their observations, images and jobs, plus standalone
 * jobs, parts, checklist ids, accessories with their images, fuel images, service history matched
 * by chassis number, and mechanic ids. Tables 1 to 10 are read by fixed index for every header
 * row, while table 11 is read only when present. The result is null when no header row comes back.
 */
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// All five request values travel as SqlDbType.Int parameters, and the procedure decides
        /// how they filter rows. The method only shapes whatever rows come back. Image URLs take
        /// CompanyId and DealerId from the request, not from the returned rows.
        /// </summary>
        public List<M_GetServiceJobCardsResponse> GetServiceJobCardsByIdMachinery(M_Get_JobCards_Request_enh request)
        {
            // Stays null unless table 0 has at least one row, so callers get null, not an empty
            // list, when nothing matches or no DataSet is returned.
            List<M_GetServiceJobCardsResponse> response = null;
            DbParam[] param = {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@jobcard_id", request.JobcardId, SqlDbType.Int)
                };

            // The table positions are the contract with the procedure: 0 header, 1 complaints, 2
            // jobs, 3 outside-equipment details, 4 parts, 5 checklist, 6 observations, 7
            // accessories, 8 files, 9 history, 10 mechanics, 11 optional payable amount.
            DataSet ds = Db.GetDataSet("usp_api_service_get_job_cards_by_id_machinery", param);

            // The checks run in this order so Tables[0] is never indexed on a null or table-less
            // DataSet. Past this point, tables 1 to 10 must exist, because they are indexed
            // without any count check.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count>0)
            {
                response = new List<M_GetServiceJobCardsResponse>();
                // One scratch variable serves the model image and every image row below. Each use
                // assigns it before reading it, so no earlier file name carries over.
                string imgName = "";
                // Each header row becomes one response object. All child lookups below key on its
                // JobCardId, or on ChasisNo for history, so two header rows with the same id would
                // receive the same children.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_GetServiceJobCardsResponse jc = new M_GetServiceJobCardsResponse();
                    // Every column is read by name through the DataRow indexer, which throws for
                    // an unknown column. The names here must therefore match the procedure's
                    // output exactly.
                    jc.JobCardId = Db.ToInteger(row["srv_jobcard_id"]);
                    jc.JobCardNo = Db.ToString(row["jobcard_no"]);
                    jc.IsInside = Db.ToString(row["is_inside"]);
                    jc.Stage = Db.ToString(row["jobcard_status"]);
                    jc.CustomerId = Db.ToInteger(row["cust_id"]);
                    jc.CustomerName = Db.ToString(row["customer_name"]);
                    jc.FatherName = Db.ToString(row["fathername"]);
                    jc.StateId = Db.ToInteger(row["state_id"]);
                    jc.DistrictId = Db.ToInteger(row["district_id"]);
                    jc.TehsilId = Db.ToInteger(row["tehsil_id"]);
                    jc.VillageId = Db.ToInteger(row["village_id"]);
                    jc.State = Db.ToString(row["state"]);
                    jc.District = Db.ToString(row["district"]);
                    jc.Tehsil = Db.ToString(row["tehsil"]);
                    jc.Village = Db.ToString(row["village"]);
                    jc.Address = Db.ToString(row["address"]);
                    jc.JobCardDate = Db.ToString(row["job_date"]);
                    jc.JobCardExDelDate = Db.ToString(row["exp_del_date"]);
                    jc.JobCardCloseDate = Db.ToString(row["jobcard_close_date"]);
                    jc.ChasisNo = Db.ToString(row["chasis_no"]);
                    jc.EngineNo = Db.ToString(row["engine_no"]);
                    jc.RegistrationNo = Db.ToString(row["veh_reg_no"]);
                    jc.ModelNo = Db.ToString(row["model_code"]);
                    jc.HoursDriven = Db.ToInteger(row["hours_driven"]);
                    jc.ModelName = Db.ToString(row["name"]);
                    imgName = Db.ToString(row["model_image"]);
                    // A non-empty name is appended to ModelImageGetPath, so 'x.png' becomes
                    // ModelImageGetPath + 'x.png'. An empty string falls back to
                    // DefaultModelImage.
                    jc.ModelImage = imgName != "" ? Common.Common.ModelImageGetPath + imgName : Common.Common.DefaultModelImage;
                    jc.CustomerPhoneNo = Db.ToString(row["mob_number"]);
                    jc.FailureDate = Db.ToString(row["failure_date"]);
                    jc.FailureHours = Db.ToInteger(row["failure_hours"]);
                    jc.FailureOperationId= Db.ToInteger(row["opr_failure_time_id"]);
                    jc.MechanicId1 = Db.ToInteger(row["mechanic_id"]);
                    jc.MechanicId2 = Db.ToInteger(row["mechanic2_id"]);
                    jc.BayId = Db.ToInteger(row["bay_id"]);
                    jc.FrLh = Db.ToDecimal(row["fr_lh_pressure"]);
                    jc.FrRh = Db.ToDecimal(row["fr_rh_pressure"]);
                    jc.RrLh = Db.ToDecimal(row["rr_lh_pressure"]);
                    jc.RrRh = Db.ToDecimal(row["rr_rh_pressure"]);
                    jc.FuelLevel = Db.ToInteger(row["fuel_level"]);
                    jc.BatteryVoltage = Db.ToDecimal(row["battery_voltage"]);
                    jc.CellGravity1 = Db.ToDecimal(row["cell_gravity_1"]);
                    jc.CellGravity2 = Db.ToDecimal(row["cell_gravity_2"]);
                    jc.CellGravity3 = Db.ToDecimal(row["cell_gravity_3"]);
                    jc.CellGravity4 = Db.ToDecimal(row["cell_gravity_4"]);
                    jc.CellGravity5 = Db.ToDecimal(row["cell_gravity_5"]);
                    jc.CellGravity6 = Db.ToDecimal(row["cell_gravity_6"]);
                    jc.LastServiceDate = Db.ToString(row["last_svc_date"]);
                    jc.LastServiceHours = Db.ToInteger(row["last_svc_hours"]);
                    jc.NextDueDate = Db.ToString(row["next_due_date"]);
                    jc.NextDueHours = Db.ToInteger(row["next_due_hours"]);
                    jc.EstCost = Db.ToDecimal(row["est_amount"]);
                    jc.StandBy = Db.ToString(row["stand_by"]);
                    jc.DelayReasonId = Db.ToInteger(row["delay_reason_id"]);
                    jc.OtherDelayReason = Db.ToString(row["other_delay_reason"]);
                    jc.AdditionalComments = Db.ToString(row["additional_comments"]);
                    jc.BroughtBy = Db.ToString(row["brought_by"]);
                    jc.BroughtByPhone = Db.ToString(row["brought_by_phone"]);
                    jc.PurchaseDate = Db.ToString(row["purchase_date"]);
                    jc.JobType = Db.ToInteger(row["job_type_id"]);
                    jc.ServiceType = Db.ToInteger(row["service_type_id"]);
                    jc.ServiceSubType = Db.ToInteger(row["service_subtype_id"]);
                    jc.ServiceClassId = Db.ToInteger(row["service_class_id"]);
                    jc.BranchId = Db.ToInteger(row["branch_id"]);
                    jc.install_hours = Db.ToString(row["install_hours"]);
                    jc.ServiceDueDate = Db.ToString(row["service_due_date"]);
                    jc.ServiceDueHours = Db.ToInteger(row["service_hours"]);
                    jc.isRepairAlongService = Db.ToBoolean(row["isRepairAlongService"]);
                    jc.WarrantyDate = Db.ToString(row["warranty_date"]);
                    jc.PrevServiceHours = Db.ToInteger(row["prev_service_hours"]);
                    jc.PrevFailureDate = Db.ToString(row["prev_failure_date"]);
                    jc.PrevFailureHours = Db.ToInteger(row["prev_failure_hours"]);
                    jc.PostSeasonServiceCount = Db.ToInteger(row["PostSeasonServiceCount"]);
                    jc.FreeServicesCount = Db.ToInteger(row["FreeServicesCount"]);
                    jc.isPostSeason = Db.ToBoolean(row["isPostSeason"]);
                    jc.isFreeServices = Db.ToBoolean(row["isFreeServices"]);
                    jc.WarrantyHours = Db.ToInteger(row["WarrantyHours"]);
                    jc.PostSeasonWarrantyDate = Db.ToString(row["PostSeasonWarrantyDate"]);

                    // Complaints
                    DataTable dtComplaints = ds.Tables[1];
                    // The filter is built by concatenating the integer id, so card 42 gives
                    // 'jobcard_id=42'. Select returns an empty array when nothing matches, which
                    // makes the Any() check the step that skips the block.
                    DataRow[] returnRows = dtComplaints.Select("jobcard_id=" + jc.JobCardId);
                    if (returnRows!=null && returnRows.Any())
                    {
                        M_JobCardComplaint cmpl;
                        foreach (DataRow dr in returnRows)
                        {
                            cmpl = new M_JobCardComplaint();
                            cmpl.IsCustomerComplaint = Db.ToString(dr["is_cust_complaint"]);
                            cmpl.JobCardComplaintId = Db.ToInteger(dr["jobcard_complaint_id"]);
                            cmpl.ComplaintGroupId = Db.ToInteger(dr["complaint_group_id"]);
                            cmpl.ComplaintId= Db.ToInteger(dr["complaint_id"]);
                            cmpl.ComplaintGroupName = Db.ToString(dr["compl_group"]);
                            cmpl.ComplaintName = Db.ToString(dr["compl_description"]);
                            cmpl.IsRepeatComplaint = Db.ToString(dr["repeat_compl"]);
                            cmpl.created_stage = Db.ToInteger(dr["created_stage"]);

                            // Observations
                            DataTable dtObservations = ds.Tables[6];
                            // Observations are matched on both the job card and the complaint id,
                            // for example 'jobcard_id=42 AND jobcard_complaint_id=7'. Each
                            // complaint therefore gets only its own rows from table 6.
                            var obserRows = dtObservations.Select(String.Format("jobcard_id={0} AND jobcard_complaint_id={1}",jc.JobCardId,cmpl.JobCardComplaintId));
                            if (obserRows != null && obserRows.Any())
                            {
                                M_JobCardComplaintObservation obs;
                                foreach (DataRow obsRow in obserRows)
                                {
                                    obs = new M_JobCardComplaintObservation();
                                    obs.JobCardComplaintObservationId= Db.ToInteger(obsRow["jobcard_observation_id"]);
                                    obs.ActComplaintId = Db.ToInteger(obsRow["act_complaint_id"]);
                                    obs.ActComplaint = Db.ToString(obsRow["actual_complaint"]);
                                    obs.ObservationId = Db.ToInteger(obsRow["observation_id"]);
                                    obs.Observation = Db.ToString(obsRow["observation"]);
                                    obs.Remarks = Db.ToString(obsRow["remarks"]);
                                    cmpl.Observations.Add(obs);
                                }
                            }

                            //-- attach complaint image
                            DataTable dtComplImgs = ds.Tables[8];
                            // Table 8 holds files for complaints, accessories and fuel. This
                            // filter picks the rows tied to the current complaint. Rows with an
                            // empty image_name are skipped, so Images can hold fewer entries than
                            // the rows matched.
                            var imgRows = dtComplImgs.Select(String.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jc.JobCardId, cmpl.JobCardComplaintId));
                            if (imgRows != null && imgRows.Any())
                            {
                                foreach (DataRow imgRow in imgRows)
                                {
                                    imgName = Db.ToString(imgRow["image_name"]);
                                    if (!string.IsNullOrEmpty(imgName))
                                    {
                                        M_JobcardImage imgObj = new M_JobcardImage();
                                        imgObj.Id = Db.ToInteger(imgRow["srv_jobcard_file_id"]);
                                        // JobcardCmplGetPath is a composite format string that
                                        // receives company id, dealer id and file name as
                                        // arguments 0, 1 and 2, all but the file name taken from
                                        // the request.
                                        imgObj.ImageUrl = String.Format(Common.Common.JobcardCmplGetPath, request.CompanyId, request.DealerId, imgName);
                                        cmpl.Images.Add(imgObj);
                                    }
                                }
                            }

                            // attach jobs
                            DataTable dtJobs = ds.Tables[2];
                            // Only jobs linked to this complaint are nested here. Jobs whose
                            // complaint id is 0 are read again from the same table further down
                            // and placed in jc.Jobs instead.
                            var jobRows = dtJobs.Select(String.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jc.JobCardId, cmpl.JobCardComplaintId));
                            if (jobRows != null && jobRows.Any())
                            {
                                M_ServiceStage2Job job;
                                foreach (DataRow jobRow in jobRows)
                                {
                                    job = new M_ServiceStage2Job();
                                    job.JobId = Db.ToInteger(jobRow["srv_jobcard_job_dtl_id"]);
                                    job.OperationCodeId = Db.ToInteger(jobRow["operation_code_id"]);
                                    job.JobDescriptionId = Db.ToInteger(jobRow["job_description_id"]);
                                    job.Sublet = Db.ToString(jobRow["sublet"]);
                                    job.SubletId = Db.ToInteger(jobRow["sublet_id"]);
                                    DataTable dtjobOEs = ds.Tables[3];
                                    // The outside-equipment row is looked up by job card and job,
                                    // so each job gets the details of its own table 3 row.
                                    DataRow jobOE = dtjobOEs.Select("jobcard_id=" + jc.JobCardId + " AND srv_jobcard_job_dtl_id=" + job.JobId).FirstOrDefault();
                                    // FirstOrDefault means only the first matching table 3 row is
                                    // used when several exist. When none exists it returns null,
                                    // which leads to the empty defaults in the else branch.
                                    if (jobOE != null)
                                    {
                                        // A DBNull tyre_type_id marks a non-tyre item: OERelated
                                        // becomes 'Y' and the item type comes from make_group_id,
                                        // so make_group_id 3 gives 'Y' and 3. Otherwise OERelated
                                        // is 'T' and the tyre type id itself is the item type, so
                                        // tyre_type_id 5 gives 'T' and 5.
                                        if (System.DBNull.Value.Equals(jobOE["tyre_type_id"]))
                                        {
                                            job.OERelated = "Y";
                                            job.OEItemTypeId = Db.ToInteger(jobOE["make_group_id"]);
                                        }
                                        else
                                        {
                                            job.OERelated = "T";
                                            job.OEItemTypeId = Db.ToInteger(jobOE["tyre_type_id"]);
                                        }
                                        job.OEMakeId= Db.ToInteger(jobOE["make_id"]);
                                        job.OEDescription = Db.ToString(jobOE["labour_description"]);
                                        job.OESerialNo = Db.ToString(jobOE["serial_no"]);
                                    }
                                    else
                                    {
                                        // Without a matching row, every outside-equipment field is
                                        // set to an empty string or zero, so consumers see ''
                                        // rather than 'Y' or 'T'.
                                        job.OERelated = "";
                                        job.OEItemTypeId = 0;
                                        job.OEMakeId = 0;
                                        job.OEDescription = "";
                                        job.OESerialNo = "";
                                    }

                                    // Amounts, discounts and tax are copied as stored. Nothing
                                    // here recomputes TotalAmount from units, rate or discount.
                                    job.Units = Db.ToDecimal(jobRow["units"]);
                                    job.JobRate = Db.ToDecimal(jobRow["job_rate"]);
                                    job.IsFixed = Db.ToString(jobRow["is_fixed"]);
                                    job.DiscValue = Db.ToDecimal(jobRow["disc_value"]);
                                    job.DiscAmount = Db.ToDecimal(jobRow["disc_amount"]);
                                    job.TotalAmount = Db.ToDecimal(jobRow["total_amount"]);
                                    job.TaxId = Db.ToInteger(jobRow["tax_id"]);
                                    job.TaxAmount = Db.ToDecimal(jobRow["tax_amount"]);
                                    job.BillToId = Db.ToInteger(jobRow["bill_to"]);

                                    job.TaxPercent = Db.ToDecimal(jobRow["tax_percent"]);
                                    job.IsFixedRate= Db.ToString(jobRow["is_fixed_rate"]);
                                    job.DefaultRate = Db.ToDecimal(jobRow["default_rate"]);
                                    job.Hours = Db.ToInteger(jobRow["hours"]);
                                    job.SACCode = Db.ToString(jobRow["sac_code"]);
                                    job.DefaultBillTo = Db.ToInteger(jobRow["default_bill_to"]);
                                    // attach bill
                                    job.BillNo = Db.ToString(jobRow["bill_no"]);
                                    job.BillDate = Db.ToString(jobRow["bill_date"]);
                                    job.BillAmount = Db.ToDecimal(jobRow["bill_amount"]);
                                    job.BillCharge = Db.ToDecimal(jobRow["bill_charge"]);
                                    job.BillTotal = Db.ToDecimal(jobRow["bill_total"]);

                                    cmpl.Jobs.Add(job);
                                }
                            }

                            // Complaints from table 1 are added first. The table 6 complaints
                            // built below are appended after them in jc.Complaints.
                            jc.Complaints.Add(cmpl);
                        }
                    }

                    // Table 6 is read a second time here. Every row flagged is_cust_complaint='N'
                    // becomes a complaint of its own, whatever its jobcard_complaint_id. Such a
                    // row can therefore also appear as an observation under a table 1 complaint
                    // above.
                    returnRows = ds.Tables[6].Select(String.Format("jobcard_id={0} AND is_cust_complaint='N'", jc.JobCardId));
                    if (returnRows != null && returnRows.Any())
                    {
                        M_JobCardComplaint cmpl;
                        foreach (DataRow crow in returnRows)
                        {
                            // These complaints take their group and complaint ids and names from
                            // the cust_complaint_* and customer_complaint* columns. They never set
                            // created_stage and receive no images or jobs.
                            cmpl = new M_JobCardComplaint();
                            cmpl.IsCustomerComplaint = Db.ToString(crow["is_cust_complaint"]);
                            cmpl.JobCardComplaintId = Db.ToInteger(crow["jobcard_complaint_id"]);
                            cmpl.ComplaintGroupId = Db.ToInteger(crow["cust_complaint_group_id"]);
                            cmpl.ComplaintId = Db.ToInteger(crow["cust_complaint_id"]);
                            cmpl.ComplaintGroupName = Db.ToString(crow["customer_complaint_group"]);
                            cmpl.ComplaintName = Db.ToString(crow["customer_complaint"]);
                            cmpl.IsRepeatComplaint = Db.ToString(crow["repeat_compl"]);

                            // Each such row yields exactly one observation, built from the same
                            // row that produced the complaint.
                            M_JobCardComplaintObservation obs = new M_JobCardComplaintObservation();
                            obs.JobCardComplaintObservationId = Db.ToInteger(crow["jobcard_observation_id"]);
                            obs.ActComplaintId = Db.ToInteger(crow["act_complaint_id"]);
                            obs.ActComplaint = Db.ToString(crow["actual_complaint"]);
                            obs.ObservationId = Db.ToInteger(crow["observation_id"]);
                            obs.Observation = Db.ToString(crow["observation"]);
                            obs.Remarks = Db.ToString(crow["remarks"]);
                            cmpl.Observations.Add(obs);

                            jc.Complaints.Add(cmpl);
                        }
                    }

                    // new jobs
                    DataTable dtJs = ds.Tables[2];
                    // All jobs for the card are fetched again, but only rows whose
                    // jobcard_complaint_id reads as 0 are kept. Jobs already nested under a
                    // complaint are therefore not repeated in jc.Jobs.
                    returnRows = dtJs.Select("jobcard_id=" + jc.JobCardId);
                    if (returnRows != null && returnRows.Any())
                    {
                        M_ServiceStage2Job job;
                        foreach (DataRow dr in returnRows)
                        {
                            if (Db.ToInteger(dr["jobcard_complaint_id"]) == 0)
                            {
                                job = new M_ServiceStage2Job();
                                job.JobId = Db.ToInteger(dr["srv_jobcard_job_dtl_id"]);
                                job.OperationCodeId = Db.ToInteger(dr["operation_code_id"]);
                                job.JobDescriptionId = Db.ToInteger(dr["job_description_id"]);
                                job.Sublet = Db.ToString(dr["sublet"]);
                                job.SubletId = Db.ToInteger(dr["sublet_id"]);
                                // Same outside-equipment rule as for complaint jobs: the job's
                                // own table 3 row is used.
                                DataTable dtjobOEs = ds.Tables[3];
                                DataRow jobOE = dtjobOEs.Select("jobcard_id=" + jc.JobCardId + " AND srv_jobcard_job_dtl_id=" + job.JobId).FirstOrDefault();
                                if (jobOE != null)
                                {
                                    if (System.DBNull.Value.Equals(jobOE["tyre_type_id"]))
                                    {
                                        job.OERelated = "Y";
                                        job.OEItemTypeId = Db.ToInteger(jobOE["make_group_id"]);
                                    }
                                    else
                                    {
                                        job.OERelated = "T";
                                        job.OEItemTypeId = Db.ToInteger(jobOE["tyre_type_id"]);
                                    }

                                    job.OEMakeId = Db.ToInteger(jobOE["make_id"]);
                                    job.OEDescription = Db.ToString(jobOE["labour_description"]);
                                    job.OESerialNo = Db.ToString(jobOE["serial_no"]);
                                }
                                else
                                {
                                    job.OERelated = "";
                                    job.OEItemTypeId = 0;
                                    job.OEMakeId = 0;
                                    job.OEDescription = "";
                                    job.OESerialNo = "";
                                }

                                job.Units = Db.ToDecimal(dr["units"]);
                                job.JobRate = Db.ToDecimal(dr["job_rate"]);
                                job.IsFixed = Db.ToString(dr["is_fixed"]);
                                job.DiscValue = Db.ToDecimal(dr["disc_value"]);
                                job.DiscAmount = Db.ToDecimal(dr["disc_amount"]);
                                job.TotalAmount = Db.ToDecimal(dr["total_amount"]);

                                job.TaxId = Db.ToInteger(dr["tax_id"]);
                                job.TaxAmount = Db.ToDecimal(dr["tax_amount"]);
                                job.BillToId = Db.ToInteger(dr["bill_to"]);

                                job.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                                job.IsFixedRate = Db.ToString(dr["is_fixed_rate"]);
                                job.DefaultRate = Db.ToDecimal(dr["default_rate"]);
                                job.Hours = Db.ToInteger(dr["hours"]);
                                job.SACCode = Db.ToString(dr["sac_code"]);
                                job.DefaultBillTo = Db.ToInteger(dr["default_bill_to"]);

                                job.BillNo= Db.ToString(dr["bill_no"]);
                                job.BillDate= Db.ToString(dr["bill_date"]);
                                job.BillAmount= Db.ToDecimal(dr["bill_amount"]);
                                job.BillCharge= Db.ToDecimal(dr["bill_charge"]);
                                job.BillTotal= Db.ToDecimal(dr["bill_total"]);

                                jc.Jobs.Add(job);
                            }
                        }
                    }

                    //-- new parts
                    DataTable dtParts = ds.Tables[4];
                    // Parts belong to the card itself, not to a complaint or a job. Every table 4
                    // row with the card id is attached.
                    returnRows = dtParts.Select("jobcard_id=" + jc.JobCardId);
                    if (returnRows != null && returnRows.Any())
                    {
                        M_ServiceStage2Part part;
                        foreach (DataRow dr in returnRows)
                        {
                            part = new M_ServiceStage2Part();
                            part.JobcardPartDtlId = Db.ToInteger(dr["srv_jobcard_part_dtl_id"]);
                            part.PartId = Db.ToInteger(dr["srv_jobcard_part_id"]);
                            part.QTY = Db.ToDecimal(dr["qty"]);
                            part.IsLocal = Db.ToString(dr["is_local"]);
                            part.PartCode =Db.ToString(dr["code"]);
                            // PartNo is filled from the name column and PartCode from the code
                            // column.
                            part.PartNo = Db.ToString(dr["name"]);
                            part.PartDescription = Db.ToString(dr["description"]);
                            part.IsLocal = Db.ToString(dr["is_local"]);
                            part.SellingPrice = Db.ToDecimal(dr["sell_price"]);
                            part.MRP = Db.ToDecimal(dr["mrp"]);
                            part.TaxId = Db.ToInteger (dr["tax_id"]);
                            part.TaxAmount =Db.ToDecimal(dr["tax_amount"]);
                            part.DiscValue = Db.ToDecimal(dr["disc_value"]);
                            part.Discount = Db.ToDecimal(dr["disc_amount"]);
                            part.IsFixed =Db.ToString(dr["is_fixed"]);
                            part.TotalAmount = Db.ToDecimal(dr["total_amount"]);

                            part.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                            part.BillToId = Db.ToInteger(dr["bill_to"]);
                            part.DefaultBillTo = Db.ToInteger(dr["default_bill_to"]);
                            part.HSNCode = Db.ToString(dr["hsn_code"]);
                            part.IsZalbevan = Db.ToString(dr["is_zalbevan"]);
                            part.MinOrderQty = Db.ToDecimal(dr["min_order_qty"]);
                            part.StockUnits = Db.ToInteger(dr["stock_units"]);
                            jc.Parts.Add(part);
                        }
                    }

                    // check list
                    DataTable dtChklst = ds.Tables[5];
                    // Only gen_chklst_id is kept from each matching row, so CheckList is a flat
                    // list of ids in table row order.
                    returnRows = dtChklst.Select(String.Format("jobcard_id={0}", jc.JobCardId));
                    if (returnRows != null && returnRows.Any())
                    {
                        foreach (DataRow dr in returnRows)
                        {
                            jc.CheckList.Add(Db.ToInteger(dr["gen_chklst_id"]));
                        }
                    }

                    // attach accessories
                    DataTable dtAccs = ds.Tables[7];
                    returnRows = dtAccs.Select(String.Format("jobcard_id={0}", jc.JobCardId));
                    if (returnRows != null && returnRows.Any())
                    {
                        foreach (DataRow dr in returnRows)
                        {
                            M_JobcardAccessory acc = new M_JobcardAccessory();
                            acc.JobcardAccessoryId = Db.ToInteger(dr["srv_jobcard_accessories_id"]);
                            acc.MaterialId = Db.ToInteger(dr["material_id"]);
                            acc.MaterialCode = Db.ToString(dr["material_code"]);
                            acc.MaterialName = Db.ToString(dr["material_name"]);

                            // image
                            DataTable dtRow = ds.Tables[8];
                            // Accessory images share table 8 with complaint images and are told
                            // apart by jobcard_accessories_id in the filter. Rows with an empty
                            // image_name are dropped, as for complaints.
                            var imgRows = dtRow.Select(String.Format("jobcard_id={0} AND jobcard_accessories_id={1}", jc.JobCardId, acc.JobcardAccessoryId));
                            if (imgRows != null && imgRows.Any())
                            {
                                foreach (DataRow imgRow in imgRows)
                                {
                                    imgName = Db.ToString(imgRow["image_name"]);
                                    if (!string.IsNullOrEmpty(imgName))
                                    {
                                        M_JobcardImage imgObj = new M_JobcardImage();
                                        imgObj.Id = Db.ToInteger(imgRow["srv_jobcard_file_id"]);
                                        // Accessory URLs use JobcardAccGetPath with the same
                                        // argument order as complaint images: company id, dealer
                                        // id, file name.
                                        imgObj.ImageUrl = String.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, imgName);
                                        acc.Images.Add(imgObj);
                                    }
                                }
                            }

                          
                            jc.Accessories.Add(acc);
                          
                        }
                    }

                    // fuel images
                    DataTable dtFx = ds.Tables[8];
                    // Fuel images are the table 8 rows for this card whose context is 'F'. They
                    // are built with the accessory template JobcardAccGetPath, not the complaint
                    // one.
                    returnRows = dtFx.Select(String.Format("jobcard_id={0} AND context='F'", jc.JobCardId));
                    if (returnRows != null && returnRows.Any())
                    {
                        foreach (DataRow imgRow in returnRows)
                        {
                            imgName = Db.ToString(imgRow["image_name"]);
                            if (!string.IsNullOrEmpty(imgName))
                            {
                                M_JobcardImage imgObj = new M_JobcardImage();
                                imgObj.Id = Db.ToInteger(imgRow["srv_jobcard_file_id"]);
                                imgObj.ImageUrl = String.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, imgName);
                                jc.FuelImages.Add(imgObj);
                            }
                        }
                    }

                    DataTable dtHist = ds.Tables[9];
                    // History is matched on chassis number, not job card id, so it includes every
                    // table 9 row for the same machine, whatever job card it came from. The value
                    // sits inside single quotes because the column is compared as a string.
                    returnRows = dtHist.Select(String.Format("chasis_no='{0}'", jc.ChasisNo));
                    if (returnRows != null && returnRows.Any())
                    {
                        foreach (DataRow dr in returnRows)
                        {
                            M_ServiceHistory snItem = new M_ServiceHistory();
                            snItem.JobcardId = Db.ToInteger(dr["jobcard_id"]);
                            snItem.JobType = Db.ToString(dr["job_type"]);
                            snItem.ServiceType = Db.ToString(dr["service_type"]);
                            snItem.ServiceSubType = Db.ToString(dr["service_subtype"]);
                            snItem.ServiceDate = Db.ToString(dr["service_date"]);
                            snItem.ServiceHours = Db.ToInteger(dr["service_hours"]);
                            snItem.JobcardNo = Db.ToString(dr["jobcard_no"]);
                            snItem.InvoiceNo = Db.ToString(dr["invoice_no"]);
                            snItem.InvoiceDate = Db.ToString(dr["invoice_date"]);
                            snItem.InvoiceAmount = Db.ToDecimal(dr["invoice_amount"]);
                            jc.History.Add(snItem);
                        }
                    }

                    DataTable dtMechs = ds.Tables[10];
                    // Table 10 supplies a list of mechanic ids, kept alongside the two single ids
                    // MechanicId1 and MechanicId2 read from the header row.
                    returnRows = dtMechs.Select(string.Format("jobcard_id={0}", jc.JobCardId));
                    if (returnRows!=null && returnRows.Any())
                    {
                        foreach (DataRow dr in returnRows)
                        {
                            jc.Mechanic.Add(Db.ToInteger(dr["mechanic_id"]));
                        }
                    }

                    // The card is added before PayableAmount is set. Because the list holds the
                    // object reference, the assignment below still shows up in the response.
                    response.Add(jc);

                    // Table 11 is optional and guarded by a count check. Its rows are not filtered
                    // by job card, and each row overwrites PayableAmount. The last row's value
                    // ends up on this card, and that same value is set on every card in the
                    // response.
                    if (ds.Tables.Count > 11 && ds.Tables[11].Rows.Count > 0)
                    {
                        foreach (DataRow objRow in ds.Tables[11].Rows)
                        {
                            jc.PayableAmount = Db.ToString(objRow["payable_amount"]);
                        }
                    }
                }
            }
            // Null when no header rows came back; otherwise one entry per table 0 row, in table
            // order.
            return response;
        }
    }
}
