/*
 * Turns the multi-table result of one stored procedure into a list of machinery job card models.
 * Each card carries nested complaints, observations, images, jobs, parts, checklist ids,
 * accessories, fuel images, service history and mechanic ids. Table 0 drives the outer loop. For
 * each card, every child table is filtered in memory with DataTable.Select on the card's id.
 * Complaint and accessory children are filtered further by their own id. Image URLs are built from
 * path templates in Common.Common, using the request's company and dealer ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        #region GetServiceJobCardsNewMachinery

        /// <summary>
        /// Builds every job card visible to the given user, dealer, company and branch that matches
        /// the search text. Returns null, not an empty list, when the procedure returns no data
        /// set, no tables, or no job card rows, so callers must check for null. Each card's child
        /// lists are filled in place, so the model must create those collections before they are
        /// added to.
        /// </summary>
        public List<M_GetServiceJobCardsResponse> GetServiceJobCardsNewMachinery(M_Get_JobCards_Request request)
        {
            List<M_GetServiceJobCardsResponse> jobCards = null;
            // Five parameters scope and filter the cards: four integer ids taken from the request,
            // and the search text sent as VarChar. Their names must match the procedure's
            // parameter names, or the call fails.
            DbParam[] dbParams = new DbParam[] {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@search", request.Search, SqlDbType.VarChar)
            };
            // The procedure must return its result tables in a fixed order, because they are read
            // by index: 0 cards, 1 complaints, 2 labour jobs, 3 OE or tyre details, 4 parts, 5
            // checklist, 6 observations, 7 accessories, 8 files, 9 service history, 10 mechanics.
            // Only table 0 is checked. If any later table is missing, the first card throws an
            // IndexOutOfRangeException.
            DataSet ds = Db.GetDataSet("usp_api_service_get_job_cards_new_machinery", dbParams);
            // The conditions run left to right and stop at the first false one. Tables is never
            // read on a null data set, and Rows is never read from a missing table 0. A data set
            // that has tables but no card rows also leaves the result null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                jobCards = new List<M_GetServiceJobCardsResponse>();
                // Reused as a scratch string for the model image and for every image file name
                // below. Each use assigns it before reading it, so no value carries over from one
                // card or row to the next.
                string modelImage = "";

                // Each table-0 row becomes one card. Everything else in the data set is linked to
                // it by matching jobcard_id against that row's srv_jobcard_id value, which is read
                // into JobCardId below.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_GetServiceJobCardsResponse jc = new M_GetServiceJobCardsResponse();
                    // The Db conversion helpers are assumed to turn DBNull into 0, an empty value
                    // or false, so a missing column value does not throw here. A column missing
                    // from the result set still throws an ArgumentException.
                    jc.JobCardId = Db.ToInteger(dr["srv_jobcard_id"]);
                    jc.JobCardNo = Db.ToString(dr["jobcard_no"]);
                    jc.IsInside = Db.ToString(dr["is_inside"]);
                    jc.Stage = Db.ToString(dr["jobcard_status"]);
                    jc.CustomerId = Db.ToInteger(dr["cust_id"]);
                    jc.CustomerName = Db.ToString(dr["customer_name"]);
                    jc.FatherName = Db.ToString(dr["fathername"]);
                    jc.StateId = Db.ToInteger(dr["state_id"]);
                    jc.DistrictId = Db.ToInteger(dr["district_id"]);
                    jc.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                    jc.VillageId = Db.ToInteger(dr["village_id"]);
                    jc.State = Db.ToString(dr["state"]);
                    jc.District = Db.ToString(dr["district"]);
                    jc.Tehsil = Db.ToString(dr["tehsil"]);
                    jc.Village = Db.ToString(dr["village"]);
                    jc.Address = Db.ToString(dr["address"]);
                    // The card's dates are kept as strings and never parsed here. Their format is
                    // whatever the procedure and the string conversion produce, so a caller that
                    // needs dates must parse them itself.
                    jc.JobCardDate = Db.ToString(dr["job_date"]);
                    jc.JobCardExDelDate = Db.ToString(dr["exp_del_date"]);
                    jc.JobCardCloseDate = Db.ToString(dr["jobcard_close_date"]);
                    jc.ChasisNo = Db.ToString(dr["chasis_no"]);
                    jc.EngineNo = Db.ToString(dr["engine_no"]);
                    jc.RegistrationNo = Db.ToString(dr["veh_reg_no"]);
                    jc.ModelNo = Db.ToString(dr["model_code"]);
                    jc.HoursDriven = Db.ToInteger(dr["hours_driven"]);
                    jc.ModelName = Db.ToString(dr["name"]);
                    // The raw file name is read into the scratch string first, so the empty test
                    // below sees the column value before any path is added to it.
                    modelImage = Db.ToString(dr["model_image"]);
                    // An empty model image name falls back to the default image, so ModelImage is
                    // never empty. For example, m1.png becomes the model image base path followed
                    // by m1.png.
                    jc.ModelImage = (modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage);
                    jc.CustomerPhoneNo = Db.ToString(dr["mob_number"]);
                    jc.FailureDate = Db.ToString(dr["failure_date"]);
                    jc.FailureHours = Db.ToInteger(dr["failure_hours"]);
                    jc.FailureOperationId = Db.ToInteger(dr["opr_failure_time_id"]);
                    // These two mechanic fields come from table 0. The Mechanic list filled from
                    // table 10 near the end is separate, and nothing here checks that the two
                    // agree.
                    jc.MechanicId1 = Db.ToInteger(dr["mechanic_id"]);
                    jc.MechanicId2 = Db.ToInteger(dr["mechanic2_id"]);
                    jc.BayId = Db.ToInteger(dr["bay_id"]);
                    // The four pressure columns and the battery and cell gravity readings are read
                    // as decimals, each from its own column, with no range check on the values.
                    jc.FrLh = Db.ToDecimal(dr["fr_lh_pressure"]);
                    jc.FrRh = Db.ToDecimal(dr["fr_rh_pressure"]);
                    jc.RrLh = Db.ToDecimal(dr["rr_lh_pressure"]);
                    jc.RrRh = Db.ToDecimal(dr["rr_rh_pressure"]);
                    jc.FuelLevel = Db.ToInteger(dr["fuel_level"]);
                    jc.BatteryVoltage = Db.ToDecimal(dr["battery_voltage"]);
                    jc.CellGravity1 = Db.ToDecimal(dr["cell_gravity_1"]);
                    jc.CellGravity2 = Db.ToDecimal(dr["cell_gravity_2"]);
                    jc.CellGravity3 = Db.ToDecimal(dr["cell_gravity_3"]);
                    jc.CellGravity4 = Db.ToDecimal(dr["cell_gravity_4"]);
                    jc.CellGravity5 = Db.ToDecimal(dr["cell_gravity_5"]);
                    jc.CellGravity6 = Db.ToDecimal(dr["cell_gravity_6"]);
                    jc.LastServiceDate = Db.ToString(dr["last_svc_date"]);
                    jc.LastServiceHours = Db.ToInteger(dr["last_svc_hours"]);
                    jc.NextDueDate = Db.ToString(dr["next_due_date"]);
                    // NextDueHours here and ServiceDueHours further down both read the
                    // service_hours column, so the two always carry the same number.
                    jc.NextDueHours = Db.ToInteger(dr["service_hours"]);
                    jc.EstCost = Db.ToDecimal(dr["est_amount"]);
                    jc.StandBy = Db.ToString(dr["stand_by"]);
                    jc.DelayReasonId = Db.ToInteger(dr["delay_reason_id"]);
                    jc.OtherDelayReason = Db.ToString(dr["other_delay_reason"]);
                    jc.AdditionalComments = Db.ToString(dr["additional_comments"]);
                    jc.BroughtBy = Db.ToString(dr["brought_by"]);
                    jc.BroughtByPhone = Db.ToString(dr["brought_by_phone"]);
                    jc.PurchaseDate = Db.ToString(dr["purchase_date"]);
                    // Job type, service type, subtype and class are kept as ids only, and no names
                    // are looked up for them. The service history rows below carry the matching
                    // values as text instead.
                    jc.JobType = Db.ToInteger(dr["job_type_id"]);
                    jc.ServiceType = Db.ToInteger(dr["service_type_id"]);
                    jc.ServiceSubType = Db.ToInteger(dr["service_subtype_id"]);
                    jc.ServiceClassId = Db.ToInteger(dr["service_class_id"]);
                    jc.BranchId = Db.ToInteger(dr["branch_id"]);
                    // install_hours is read as a string, while the other hour fields are integers,
                    // so whatever text the column holds passes through unchanged.
                    jc.install_hours = Db.ToString(dr["install_hours"]);
                    jc.ServiceDueDate = Db.ToString(dr["service_due_date"]);
                    jc.ServiceDueHours = Db.ToInteger(dr["service_hours"]);
                    // The repair-along-service flag is the only Boolean on the card header.
                    jc.isRepairAlongService = Db.ToBoolean(dr["isRepairAlongService"]);

                    // Reused for each child table in turn. Each Select returns an empty array,
                    // never null, when nothing matches, so the null checks only guard the loops.
                    DataRow[] rows;
                    // Stage 1
                    rows = ds.Tables[1].Select("jobcard_id=" + jc.JobCardId);
                    // The filter is built by appending the integer id, for example jobcard_id=42,
                    // so no quoting is needed. Any runs over the returned array, and an empty
                    // array skips the whole block.
                    if (rows != null && rows.Any())
                    {
                        foreach (DataRow row in rows)
                        {
                            // Each table-1 row becomes one complaint. Its observations, images and
                            // jobs are then gathered from tables 6, 8 and 2 by the pair of card id
                            // and complaint id. For example, card 42 and complaint 7 give
                            // jobcard_id=42 AND jobcard_complaint_id=7.
                            M_JobCardComplaint complaint = new M_JobCardComplaint();
                            complaint.IsCustomerComplaint = Db.ToString(row["is_cust_complaint"]);
                            complaint.JobCardComplaintId = Db.ToInteger(row["jobcard_complaint_id"]);
                            complaint.ComplaintGroupId = Db.ToInteger(row["complaint_group_id"]);
                            complaint.ComplaintId = Db.ToInteger(row["complaint_id"]);
                            complaint.ComplaintGroupName = Db.ToString(row["compl_group"]);
                            complaint.ComplaintName = Db.ToString(row["compl_description"]);
                            complaint.IsRepeatComplaint = Db.ToString(row["repeat_compl"]);

                            // created_stage is set only on complaints from table 1. The complaints
                            // built later from flagged table-6 rows leave it at the model's
                            // default.
                            complaint.created_stage = Db.ToInteger(row["created_stage"]);

                            // Observations
                            DataRow[] drs = ds.Tables[6].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jc.JobCardId, complaint.JobCardComplaintId));
                            // This filter does not test is_cust_complaint. A table-6 row whose
                            // complaint id matches is attached here whatever that flag holds,
                            // independently of the separate pass over rows flagged N further down.
                            if (drs != null && drs.Any())
                            {
                                foreach (DataRow r in drs)
                                {
                                    // Each matching table-6 row becomes one observation under this
                                    // complaint. The actual complaint and the observation each
                                    // come as an id and text pair.
                                    M_JobCardComplaintObservation obsv = new M_JobCardComplaintObservation();
                                    obsv.JobCardComplaintObservationId = Db.ToInteger(r["jobcard_observation_id"]);
                                    obsv.ActComplaintId = Db.ToInteger(r["act_complaint_id"]);
                                    obsv.ActComplaint = Db.ToString(r["actual_complaint"]);
                                    obsv.ObservationId = Db.ToInteger(r["observation_id"]);
                                    obsv.Observation = Db.ToString(r["observation"]);
                                    obsv.Remarks = Db.ToString(r["remarks"]);

                                    complaint.Observations.Add(obsv);
                                }
                            }

                            // Images
                            drs = ds.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jc.JobCardId, complaint.JobCardComplaintId));
                            // The same file table supplies complaint, accessory and fuel images.
                            // Here only rows carrying this complaint's id are taken.
                            if (drs != null && drs.Any())
                            {
                                foreach (DataRow r in drs)
                                {
                                    modelImage = Db.ToString(r["image_name"]);
                                    // Rows with an empty or null file name are skipped, so a
                                    // complaint can have fewer images than it has file rows.
                                    if (!string.IsNullOrEmpty(modelImage))
                                    {
                                        M_JobcardImage img = new M_JobcardImage();
                                        img.Id = Db.ToInteger(r["srv_jobcard_file_id"]);
                                        // The path template takes company id, dealer id and file
                                        // name, in that order, as arguments 0, 1 and 2. These are
                                        // the request's ids, not the card's branch. For example,
                                        // company 3, dealer 15 and a.jpg fill {0}, {1} and {2} of
                                        // the template.
                                        img.ImageUrl = string.Format(Common.Common.JobcardCmplGetPath, request.CompanyId, request.DealerId, modelImage);
                                        complaint.Images.Add(img);
                                    }
                                }
                            }

                            // Stage 2
                            drs = ds.Tables[2].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jc.JobCardId, complaint.JobCardComplaintId));
                            // Jobs for this complaint come from the same labour table that the
                            // card-level pass reads later. Only rows with this complaint's id are
                            // taken here.
                            if (drs != null && drs.Any())
                            {
                                foreach (DataRow r in drs)
                                {
                                    M_ServiceStage2Job job = new M_ServiceStage2Job();
                                    job.JobId = Db.ToInteger(r["srv_jobcard_job_dtl_id"]);
                                    job.OperationCodeId = Db.ToInteger(r["operation_code_id"]);
                                    job.JobDescriptionId = Db.ToInteger(r["job_description_id"]);
                                    job.Sublet = Db.ToString(r["sublet"]);
                                    job.SubletId = Db.ToInteger(r["sublet_id"]);
                                    // The OE lookup is filtered by card and job, so each job gets
                                    // its own table-3 row. When there is no row, the OE fields are
                                    // reset to empty strings and zeros rather than left null.
                                    DataRow oeRow = ds.Tables[3].Select("jobcard_id=" + jc.JobCardId.ToString() + " AND srv_jobcard_job_dtl_id=" + job.JobId).FirstOrDefault<DataRow>();
                                    // FirstOrDefault takes only the first matching table-3 row, so
                                    // if several rows share a card and job id, the rest are
                                    // ignored. When none match, it gives null and the else branch
                                    // runs.
                                    if (oeRow != null)
                                    {
                                        // A null tyre_type_id marks a non-tyre OE item: OERelated
                                        // is "Y" and the item type comes from make_group_id.
                                        // Otherwise OERelated is "T" and the item type is the tyre
                                        // type id. DBNull must be tested here, because the integer
                                        // conversion would hide null as a number.
                                        if (DBNull.Value.Equals(oeRow["tyre_type_id"]))
                                        {
                                            job.OERelated = "Y";
                                            job.OEItemTypeId = Db.ToInteger(oeRow["make_group_id"]);
                                        }
                                        else
                                        {
                                            job.OERelated = "T";
                                            job.OEItemTypeId = Db.ToInteger(oeRow["tyre_type_id"]);
                                        }
                                        job.OEMakeId = Db.ToInteger(oeRow["make_id"]);
                                        job.OEDescription = Db.ToString(oeRow["labour_description"]);
                                        job.OESerialNo = Db.ToString(oeRow["serial_no"]);
                                    }
                                    else
                                    {

                                        job.OERelated = "";
                                        job.OEItemTypeId = 0;
                                        job.OEMakeId = 0;
                                        job.OEDescription = "";
                                        job.OESerialNo = "";
                                    }
                                    // Amounts, discounts and tax are copied as stored. Nothing
                                    // here recomputes TotalAmount from units, rate, discount or
                                    // tax, so the procedure's figures are returned unchanged.
                                    job.Units = Db.ToDecimal(r["units"]);
                                    job.JobRate = Db.ToDecimal(r["job_rate"]);
                                    job.IsFixed = Db.ToString(r["is_fixed"]);
                                    job.DiscValue = Db.ToDecimal(r["disc_value"]);
                                    job.DiscAmount = Db.ToDecimal(r["disc_amount"]);
                                    job.TotalAmount = Db.ToDecimal(r["total_amount"]);
                                    job.TaxId = Db.ToInteger(r["tax_id"]);
                                    job.TaxAmount = Db.ToDecimal(r["tax_amount"]);
                                    job.BillToId = Db.ToInteger(r["bill_to"]);
                                    job.TaxPercent = Db.ToDecimal(r["tax_percent"]);
                                    job.IsFixedRate = Db.ToString(r["is_fixed_rate"]);
                                    job.DefaultRate = Db.ToDecimal(r["default_rate"]);
                                    // Hours on a job is an integer, while units, rates and amounts
                                    // are decimals.
                                    job.Hours = Db.ToInteger(r["hours"]);
                                    job.SACCode = Db.ToString(r["sac_code"]);
                                    job.DefaultBillTo = Db.ToInteger(r["default_bill_to"]);
                                    // The bill fields are read straight from the row. BillDate
                                    // stays text, like the card dates.
                                    job.BillNo = Db.ToString(r["bill_no"]);
                                    job.BillDate = Db.ToString(r["bill_date"]);
                                    job.BillAmount = Db.ToDecimal(r["bill_amount"]);
                                    job.BillCharge = Db.ToDecimal(r["bill_charge"]);
                                    job.BillTotal = Db.ToDecimal(r["bill_total"]);
                                    // Complaint-linked jobs go into complaint.Jobs, not into the
                                    // card's own Jobs list.
                                    complaint.Jobs.Add(job);
                                }
                            }
                            // The complaint is appended only after its observations, images and
                            // jobs are filled, so Complaints follows the row order that Select
                            // returned from table 1.
                            jc.Complaints.Add(complaint);
                        }
                    }
                    // Observation rows marked is_cust_complaint='N' are not attached to any
                    // complaint from table 1. Each such row becomes its own complaint, and its
                    // group and name come from the cust_complaint columns of the same row. Each of
                    // these complaints carries exactly one observation, built from that row, and
                    // has no images or jobs.
                    rows = ds.Tables[6].Select(string.Format("jobcard_id={0} AND is_cust_complaint='N'", jc.JobCardId));
                    if (rows != null && rows.Any())
                    {
                        foreach (DataRow row in rows)
                        {
                            // Unlike the table-1 complaints, the group and complaint ids here come
                            // from cust_complaint_group_id and cust_complaint_id.
                            // JobCardComplaintId still comes from the row's own
                            // jobcard_complaint_id column.
                            M_JobCardComplaint complaint = new M_JobCardComplaint();
                            complaint.IsCustomerComplaint = Db.ToString(row["is_cust_complaint"]);
                            complaint.JobCardComplaintId = Db.ToInteger(row["jobcard_complaint_id"]);
                            complaint.ComplaintGroupId = Db.ToInteger(row["cust_complaint_group_id"]);
                            complaint.ComplaintId = Db.ToInteger(row["cust_complaint_id"]);
                            complaint.ComplaintGroupName = Db.ToString(row["customer_complaint_group"]);
                            complaint.ComplaintName = Db.ToString(row["customer_complaint"]);

                            complaint.IsRepeatComplaint = Db.ToString(row["repeat_compl"]);


                            M_JobCardComplaintObservation obsv = new M_JobCardComplaintObservation();
                            obsv.JobCardComplaintObservationId = Db.ToInteger(row["jobcard_observation_id"]);
                            obsv.ActComplaintId = Db.ToInteger(row["act_complaint_id"]);
                            obsv.ActComplaint = Db.ToString(row["actual_complaint"]);
                            obsv.ObservationId = Db.ToInteger(row["observation_id"]);
                            obsv.Observation = Db.ToString(row["observation"]);
                            obsv.Remarks = Db.ToString(row["remarks"]);

                            complaint.Observations.Add(obsv);

                            // These complaints are appended after all table-1 complaints of the
                            // card, so a caller finds them at the end of Complaints.
                            jc.Complaints.Add(complaint);
                        }
                    }

                    // Only jobs whose jobcard_complaint_id converts to 0 are card-level jobs. Jobs
                    // with a nonzero complaint id were already attached under their complaint in
                    // the loop above. If that id matches no complaint in table 1, the job appears
                    // in neither list.
                    rows = ds.Tables[2].Select("jobcard_id=" + jc.JobCardId);
                    if (rows != null && rows.Any())
                    {
                        foreach (DataRow ro in rows)
                        {
                            if (Db.ToInteger(ro["jobcard_complaint_id"]) == 0)
                            {
                                M_ServiceStage2Job job = new M_ServiceStage2Job();
                                job.JobId = Db.ToInteger(ro["srv_jobcard_job_dtl_id"]);
                                job.OperationCodeId = Db.ToInteger(ro["operation_code_id"]);
                                job.JobDescriptionId = Db.ToInteger(ro["job_description_id"]);
                                job.Sublet = Db.ToString(ro["sublet"]);
                                job.SubletId = Db.ToInteger(ro["sublet_id"]);
                                // This is the same OE lookup and branch as for complaint jobs
                                // above. A null tyre_type_id gives Y and the make group, otherwise
                                // T and the tyre type, and no matching row gives empty OE fields.
                                // A change to one copy has to be made to the other to keep both
                                // job lists alike.
                                DataRow oeRow = ds.Tables[3].Select("jobcard_id=" + jc.JobCardId.ToString() + " AND srv_jobcard_job_dtl_id=" + job.JobId).FirstOrDefault<DataRow>();
                                if (oeRow != null)
                                {
                                    if (DBNull.Value.Equals(oeRow["tyre_type_id"]))
                                    {
                                        job.OERelated = "Y";
                                        job.OEItemTypeId = Db.ToInteger(oeRow["make_group_id"]);
                                    }
                                    else
                                    {
                                        job.OERelated = "T";
                                        job.OEItemTypeId = Db.ToInteger(oeRow["tyre_type_id"]);
                                    }
                                    job.OEMakeId = Db.ToInteger(oeRow["make_id"]);
                                    job.OEDescription = Db.ToString(oeRow["labour_description"]);
                                    job.OESerialNo = Db.ToString(oeRow["serial_no"]);
                                }
                                else
                                {

                                    job.OERelated = "";
                                    job.OEItemTypeId = 0;
                                    job.OEMakeId = 0;
                                    job.OEDescription = "";
                                    job.OESerialNo = "";
                                }
                                // The amount fields are mapped column for column as in the
                                // complaint-job block, so card-level and complaint-level jobs have
                                // the same shape.
                                job.Units = Db.ToDecimal(ro["units"]);
                                job.JobRate = Db.ToDecimal(ro["job_rate"]);
                                job.IsFixed = Db.ToString(ro["is_fixed"]);
                                job.DiscValue = Db.ToDecimal(ro["disc_value"]);
                                job.DiscAmount = Db.ToDecimal(ro["disc_amount"]);
                                job.TotalAmount = Db.ToDecimal(ro["total_amount"]);
                                job.TaxId = Db.ToInteger(ro["tax_id"]);
                                job.TaxAmount = Db.ToDecimal(ro["tax_amount"]);
                                job.BillToId = Db.ToInteger(ro["bill_to"]);
                                job.TaxPercent = Db.ToDecimal(ro["tax_percent"]);
                                job.IsFixedRate = Db.ToString(ro["is_fixed_rate"]);
                                job.DefaultRate = Db.ToDecimal(ro["default_rate"]);
                                job.Hours = Db.ToInteger(ro["hours"]);
                                job.SACCode = Db.ToString(ro["sac_code"]);
                                job.DefaultBillTo = Db.ToInteger(ro["default_bill_to"]);
                                job.BillNo = Db.ToString(ro["bill_no"]);
                                job.BillDate = Db.ToString(ro["bill_date"]);
                                job.BillAmount = Db.ToDecimal(ro["bill_amount"]);
                                job.BillCharge = Db.ToDecimal(ro["bill_charge"]);
                                job.BillTotal = Db.ToDecimal(ro["bill_total"]);
                                // Card-level jobs go into jc.Jobs, leaving out every row with a
                                // nonzero complaint id.
                                jc.Jobs.Add(job);
                            }
                        }
                    }


                    // Parts are always card-level, with no link to a complaint.
                    rows = ds.Tables[4].Select("jobcard_id=" + jc.JobCardId);
                    // Filtered by card id alone, so every part row for this card lands in
                    // jc.Parts.
                    if (rows != null && rows.Any())
                    {
                        foreach (DataRow r in rows)
                        {
                            M_ServiceStage2Part part = new M_ServiceStage2Part();
                            part.JobcardPartDtlId = Db.ToInteger(r["srv_jobcard_part_dtl_id"]);
                            // JobcardPartDtlId and PartId come from two different columns:
                            // srv_jobcard_part_dtl_id and srv_jobcard_part_id.
                            part.PartId = Db.ToInteger(r["srv_jobcard_part_id"]);
                            // Quantity is a decimal, while StockUnits below is an integer.
                            // Fractional quantities are kept, but stock is read as a whole number.
                            part.QTY = Db.ToDecimal(r["qty"]);
                            part.IsLocal = Db.ToString(r["is_local"]);
                            part.PartCode = Db.ToString(r["code"]);
                            // PartNo is filled from the name column and PartCode from the code
                            // column. The two are separate values.
                            part.PartNo = Db.ToString(r["name"]);
                            part.PartDescription = Db.ToString(r["description"]);
                            part.IsLocal = Db.ToString(r["is_local"]);
                            // Selling price and MRP are both copied. The total, discount and tax
                            // values are read as stored, not computed from them.
                            part.SellingPrice = Db.ToDecimal(r["sell_price"]);
                            part.MRP = Db.ToDecimal(r["mrp"]);
                            part.TaxId = Db.ToInteger(r["tax_id"]);
                            part.TaxAmount = Db.ToDecimal(r["tax_amount"]);
                            part.DiscValue = Db.ToDecimal(r["disc_value"]);
                            part.Discount = Db.ToDecimal(r["disc_amount"]);
                            part.IsFixed = Db.ToString(r["is_fixed"]);
                            part.TotalAmount = Db.ToDecimal(r["total_amount"]);
                            part.TaxPercent = Db.ToDecimal(r["tax_percent"]);
                            part.BillToId = Db.ToInteger(r["bill_to"]);
                            part.DefaultBillTo = Db.ToInteger(r["default_bill_to"]);
                            part.HSNCode = Db.ToString(r["hsn_code"]);
                            part.IsZalbevan = Db.ToString(r["is_zalbevan"]);
                            part.MinOrderQty = Db.ToDecimal(r["min_order_qty"]);
                            part.StockUnits = Db.ToInteger(r["stock_units"]);
                            jc.Parts.Add(part);
                        }
                    }

                    // Stage 4
                    // Checklist
                    rows = ds.Tables[5].Select(string.Format("jobcard_id={0}", jc.JobCardId));
                    // Only the checklist ids are kept, one integer per row. A card with no
                    // checklist rows keeps the list as the model created it.
                    if (rows != null && rows.Any())
                    {
                        foreach (DataRow r in rows)
                        {
                            jc.CheckList.Add(Db.ToInteger(r["gen_chklst_id"]));
                        }
                    }

                    // Accessories
                    rows = ds.Tables[7].Select(string.Format("jobcard_id={0}", jc.JobCardId));
                    // Each table-7 row becomes one accessory, and its images are found in table 8
                    // by card id and accessory id.
                    if (rows != null && rows.Any())
                    {
                        foreach (DataRow r in rows)
                        {
                            M_JobcardAccessory acc = new M_JobcardAccessory();
                            acc.JobcardAccessoryId = Db.ToInteger(r["srv_jobcard_accessories_id"]);
                            acc.MaterialId = Db.ToInteger(r["material_id"]);
                            acc.MaterialCode = Db.ToString(r["material_code"]);
                            acc.MaterialName = Db.ToString(r["material_name"]);

                            // Accessory Images
                            DataRow[] drs = ds.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_accessories_id={1}", jc.JobCardId, acc.JobcardAccessoryId));
                            // Here the file rows are matched on jobcard_accessories_id instead of
                            // the complaint id. For example, card 42 and accessory 5 give
                            // jobcard_id=42 AND jobcard_accessories_id=5.
                            if (drs != null && drs.Any())
                            {
                                foreach (DataRow r1 in drs)
                                {
                                    modelImage = Db.ToString(r1["image_name"]);
                                    // Empty or null file names are skipped, as they are for
                                    // complaint images.
                                    if (!string.IsNullOrEmpty(modelImage))
                                    {
                                        M_JobcardImage img = new M_JobcardImage();
                                        img.Id = Db.ToInteger(r1["srv_jobcard_file_id"]);
                                        // Accessory image URLs use the accessory path template,
                                        // with the same argument order as complaint images:
                                        // company id, dealer id, then file name.
                                        img.ImageUrl = string.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, modelImage);
                                        acc.Images.Add(img);
                                    }
                                }
                            }

                            jc.Accessories.Add(acc);
                        }
                    }

                    // Fuel Images
                    rows = ds.Tables[8].Select(string.Format("jobcard_id={0} AND context='F'", jc.JobCardId));
                    // Fuel images are the card's file rows whose context column equals the text F.
                    // The quotes make this a string comparison in the filter expression.
                    if (rows != null && rows.Any())
                    {
                        foreach (DataRow r in rows)
                        {
                            modelImage = Db.ToString(r["image_name"]);
                            if (!string.IsNullOrEmpty(modelImage))
                            {
                                M_JobcardImage img = new M_JobcardImage();
                                img.Id = Db.ToInteger(r["srv_jobcard_file_id"]);
                                // Fuel image URLs are built with the accessory path template, from
                                // the request's company and dealer ids and the file name.
                                img.ImageUrl = string.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, modelImage);
                                jc.FuelImages.Add(img);
                            }
                        }
                    }

                    // Service History
                    rows = ds.Tables[9].Select(string.Format("chasis_no='{0}'", (jc.ChasisNo ?? "").Replace("'", "''")));
                    // History rows are matched by chassis number, not by card id, so they follow
                    // the vehicle. The text is quoted, and any single quote is doubled to fit the
                    // filter syntax, so AB'1 becomes chasis_no='AB''1'. A null chassis number
                    // filters on an empty string.
                    if (rows != null && rows.Any())
                    {
                        foreach (DataRow r in rows)
                        {
                            // Each matching table-9 row becomes one history entry. Job type,
                            // service type and subtype are strings here, while the card header
                            // holds the matching ids.
                            M_ServiceHistory history = new M_ServiceHistory();
                            history.JobcardId = Db.ToInteger(r["jobcard_id"]);
                            history.JobType = Db.ToString(r["job_type"]);
                            history.ServiceType = Db.ToString(r["service_type"]);
                            history.ServiceSubType = Db.ToString(r["service_subtype"]);
                            history.ServiceDate = Db.ToString(r["service_date"]);
                            history.ServiceHours = Db.ToInteger(r["service_hours"]);
                            history.JobcardNo = Db.ToString(r["jobcard_no"]);
                            history.InvoiceNo = Db.ToString(r["invoice_no"]);
                            history.InvoiceDate = Db.ToString(r["invoice_date"]);
                            history.InvoiceAmount = Db.ToDecimal(r["invoice_amount"]);
                            jc.History.Add(history);
                        }
                    }

                    // Mechanic tags
                    rows = ds.Tables[10].Select(string.Format("jobcard_id={0}", jc.JobCardId));
                    // The card's mechanic ids come from table 10 and are kept as plain integers,
                    // one per row.
                    if (rows != null && rows.Any())
                    {
                        foreach (DataRow r in rows)
                        {
                            jc.Mechanic.Add(Db.ToInteger(r["mechanic_id"]));
                        }
                    }

                    // The card is added only after all of its child lists are filled, so the
                    // returned list keeps the row order of table 0.
                    jobCards.Add(jc);
                }
            }

            // This is either null or a list with exactly one entry per table-0 row.
            return jobCards;
        }

        #endregion
    }
}
