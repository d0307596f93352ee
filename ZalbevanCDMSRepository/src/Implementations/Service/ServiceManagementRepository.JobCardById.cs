using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Service;
using System;
using System.Data;
using System.Linq;
using log4net;
using Zalbevan.CDMS.Repository.Contracts.Service;
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Account;
using System.Collections.Generic;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    /// <summary>
    /// Repository over the service workshop procedures; each method maps the result tables of one
    /// stored procedure into business models by column name.
    /// </summary>
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
       

        /// <summary>
        /// Loads a job card with all its child data from one procedure call. The result tables are
        /// read by position: 0 header rows, 1 complaints, 2 jobs, 3 OE item details, 4 parts, 5
        /// checklist, 6 observations, 7 accessories, 8 images, 9 service history, 10 mechanics, 11
        /// payable amount, 12 warranty types. Returns null, not an empty list, when the procedure
        /// gives no header rows.
        /// </summary>
        public List<M_GetServiceJobCardsResponse> GetServiceJobCardsById(M_Get_JobCards_Request_enh request)
        {
            List<M_GetServiceJobCardsResponse> response = null;

            DbParam[] commandParameters = new DbParam[5];
            commandParameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            commandParameters[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            commandParameters[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            commandParameters[3] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            commandParameters[4] = new DbParam("@jobcard_id", request.JobcardId, SqlDbType.Int);

            // Tables 1 to 10 are indexed without a count check below, so the procedure must always
            // return at least eleven tables once table 0 has rows; only tables 11 and 12 are
            // treated as optional.
            DataSet ds = Db.GetDataSet("usp_api_service_get_job_cards_by_id", commandParameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                response = new List<M_GetServiceJobCardsResponse>();
                // Reused for the model image and every attachment name below; each use overwrites
                // it before reading, so no value carries across rows.
                var image = "";

                // Child tables are filtered by this row's job card id, so one call can build
                // several cards without mixing their children.
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    M_GetServiceJobCardsResponse rowData = new M_GetServiceJobCardsResponse();

                    rowData.JobCardId           = Db.ToInteger(item["srv_jobcard_id"]);
                    rowData.JobCardNo           = Db.ToString(item["jobcard_no"]);
                    rowData.IsInside            = Db.ToString(item["is_inside"]);
                    rowData.Stage               = Db.ToString(item["jobcard_status"]);
                    rowData.CustomerId          = Db.ToInteger(item["cust_id"]);
                    rowData.CustomerName        = Db.ToString(item["customer_name"]);
                    rowData.FatherName          = Db.ToString(item["fathername"]);
                    rowData.StateId             = Db.ToInteger(item["state_id"]);
                    rowData.DistrictId          = Db.ToInteger(item["district_id"]);
                    rowData.TehsilId            = Db.ToInteger(item["tehsil_id"]);
                    rowData.VillageId           = Db.ToInteger(item["village_id"]);
                    rowData.State               = Db.ToString(item["state"]);
                    rowData.District            = Db.ToString(item["district"]);
                    rowData.Tehsil              = Db.ToString(item["tehsil"]);
                    rowData.Village             = Db.ToString(item["village"]);
                    rowData.Address             = Db.ToString(item["address"]);
                    rowData.JobCardDate         = Db.ToString(item["job_date"]);
                    rowData.JobCardExDelDate    = Db.ToString(item["exp_del_date"]);
                    rowData.JobCardCloseDate    = Db.ToString(item["jobcard_close_date"]);
                    rowData.ChasisNo            = Db.ToString(item["chasis_no"]);
                    rowData.EngineNo            = Db.ToString(item["engine_no"]);
                    rowData.RegistrationNo      = Db.ToString(item["veh_reg_no"]);
                    rowData.ModelNo             = Db.ToString(item["model_code"]);
                    rowData.HoursDriven         = Db.ToInteger(item["hours_driven"]);
                    rowData.ModelName           = Db.ToString(item["name"]);
                    rowData.ModelId             = Db.ToInteger(item["mst_model_id"]);
                    image                       = Db.ToString(item["model_image"]);
                    // An empty file name falls back to the default image, so the result always
                    // holds a usable image path.
                    rowData.ModelImage          = image != "" ? Common.Common.ModelImageGetPath + image : Common.Common.DefaultModelImage;
                    rowData.CustomerPhoneNo     = Db.ToString(item["mob_number"]);
                    rowData.FailureDate         = Db.ToString(item["failure_date"]);
                    rowData.FailureHours        = Db.ToInteger(item["failure_hours"]);
                    rowData.FailureOperationId  = Db.ToInteger(item["opr_failure_time_id"]);
                    rowData.MechanicId1          = Db.ToInteger(item["mechanic_id"]);
                    rowData.MechanicId2          = Db.ToInteger(item["mechanic2_id"]);
                    rowData.BayId               = Db.ToInteger(item["bay_id"]);
                    rowData.FrLh                = Db.ToDecimal(item["fr_lh_pressure"]);
                    rowData.FrRh                = Db.ToDecimal(item["fr_rh_pressure"]);
                    rowData.RrLh                = Db.ToDecimal(item["rr_lh_pressure"]);
                    rowData.RrRh                = Db.ToDecimal(item["rr_rh_pressure"]);
                    rowData.FuelLevel           = Db.ToInteger(item["fuel_level"]);

                    rowData.BatteryVoltage      = Db.ToDecimal(item["battery_voltage"]);
                    rowData.CellGravity1        = Db.ToDecimal(item["cell_gravity_1"]);
                    rowData.CellGravity2        = Db.ToDecimal(item["cell_gravity_2"]);
                    rowData.CellGravity3        = Db.ToDecimal(item["cell_gravity_3"]);
                    rowData.CellGravity4        = Db.ToDecimal(item["cell_gravity_4"]);
                    rowData.CellGravity5        = Db.ToDecimal(item["cell_gravity_5"]);
                    rowData.CellGravity6        = Db.ToDecimal(item["cell_gravity_6"]);

                    rowData.LastServiceDate     = Db.ToString(item["last_svc_date"]);
                    rowData.LastServiceHours    = Db.ToInteger(item["last_svc_hours"]);
                    rowData.NextDueDate         = Db.ToString(item["next_due_date"]);
                    rowData.NextDueHours        = Db.ToInteger(item["next_due_hours"]);
                    rowData.EstCost             = Db.ToDecimal(item["est_amount"]);
                    rowData.StandBy             = Db.ToString(item["stand_by"]);
                    rowData.DelayReasonId       = Db.ToInteger(item["delay_reason_id"]);
                    rowData.OtherDelayReason    = Db.ToString(item["other_delay_reason"]);
                    rowData.AdditionalComments  = Db.ToString(item["additional_comments"]);
                    rowData.BroughtBy           = Db.ToString(item["brought_by"]);
                    rowData.BroughtByPhone      = Db.ToString(item["brought_by_phone"]);
                    rowData.PurchaseDate        = Db.ToString(item["purchase_date"]);
                    rowData.JobType             = Db.ToInteger(item["job_type_id"]);
                    rowData.ServiceType         = Db.ToInteger(item["service_type_id"]);
                    rowData.ServiceSubType      = Db.ToInteger(item["service_subtype_id"]);
                    rowData.ServiceClassId      = Db.ToInteger(item["service_class_id"]);
                    rowData.BranchId            = Db.ToInteger(item["branch_id"]);
                    rowData.install_hours       = Db.ToString(item["install_hours"]);
                    rowData.ServiceDueDate      = Db.ToString(item["service_due_date"]);
                    rowData.ServiceDueHours     = Db.ToInteger(item["service_hours"]);
                    rowData.isRepairAlongService= Db.ToBoolean(item["isRepairAlongService"]);
                    rowData.WarrantyDate        = Db.ToString(item["warranty_date"]);

                    rowData.PrevServiceHours    = Db.ToInteger(item["prev_service_hours"]);
                    rowData.PrevFailureDate     = Db.ToString(item["prev_failure_date"]);
                    rowData.PrevFailureHours    = Db.ToInteger(item["prev_failure_hours"]);
                    rowData.ServiceBookingNo    = Db.ToString(item["appointment_no"]);
                    rowData.PDIHours = Db.ToInteger(item["pdi_hours"]);
                    rowData.ExtendedWarranty = Db.ToInteger(item["ExtendedWarranty"]);
                    rowData.WarrantyTypeId   = Db.ToInteger(item["warranty_type_id"]);
                    
                    //  ***** COMPLAINTS *****
                    DataRow[] drsComplaints = ds.Tables[1].Select("jobcard_id=" + rowData.JobCardId);
                    if (drsComplaints != null && drsComplaints.Any())
                    {
                        foreach (DataRow dr in drsComplaints)
                        {
                            M_JobCardComplaint complaint = new M_JobCardComplaint();
                            complaint.IsCustomerComplaint   = Db.ToString(dr["is_cust_complaint"]);
                            complaint.JobCardComplaintId    = Db.ToInteger(dr["jobcard_complaint_id"]);
                            complaint.ComplaintGroupId      = Db.ToInteger(dr["complaint_group_id"]);
                            complaint.ComplaintId           = Db.ToInteger(dr["complaint_id"]);
                            complaint.ComplaintGroupName    = Db.ToString(dr["compl_group"]);
                            complaint.ComplaintName         = Db.ToString(dr["compl_description"]);
                            complaint.IsRepeatComplaint     = Db.ToString(dr["repeat_compl"]);
                            complaint.created_stage         = Db.ToInteger(dr["created_stage"]);

                            // Observations for a customer complaint sit in table 6 and are matched
                            // on both job card and complaint id; table 6 also holds the
                            // non-customer complaint rows read further down.
                            DataRow[] drsObs = ds.Tables[6].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", rowData.JobCardId, complaint.JobCardComplaintId));
                            if (drsObs != null && drsObs.Any())
                            {
                                foreach (DataRow drObs in drsObs)
                                {
                                    M_JobCardComplaintObservation observation = new M_JobCardComplaintObservation();
               
                                    observation.JobCardComplaintObservationId   = Db.ToInteger(drObs["jobcard_observation_id"]);
                                    observation.ActComplaintId                  = Db.ToInteger(drObs["act_complaint_id"]);
                                    observation.ActComplaint                    = Db.ToString(drObs["actual_complaint"]);
                                    observation.ObservationId                   = Db.ToInteger(drObs["observation_id"]);
                                    observation.Observation                     = Db.ToString(drObs["observation"]);
                                    observation.Remarks                         = Db.ToString(drObs["remarks"]);

                                    complaint.Observations.Add(observation);
                                }
                            }


                            // Table 8 holds every attachment of the card; the complaint id in the
                            // filter keeps accessory and fuel images out of this list.
                            DataRow[] drsImages = ds.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", rowData.JobCardId, complaint.JobCardComplaintId));
                            if (drsImages != null && drsImages.Any())
                            {
                                foreach (DataRow drImage in drsImages)
                                {
                                    image = Db.ToString(drImage["image_name"]);
                                    // Rows with a blank file name are skipped, so a complaint can
                                    // have fewer images than matching rows.
                                    if (!string.IsNullOrEmpty(image))
                                    {
                                        M_JobcardImage jcImage = new M_JobcardImage();

                                        jcImage.Id          = Db.ToInteger(drImage["srv_jobcard_file_id"]);
                                        // The format string is filled with company, dealer and
                                        // file name in that order; swapping the arguments builds a
                                        // path to another dealer's folder.
                                        jcImage.ImageUrl    = string.Format(Common.Common.JobcardCmplGetPath, request.CompanyId, request.DealerId, image);

                                        complaint.Images.Add(jcImage);
                                    }
                                }
                            }

                            // Jobs tied to a complaint are nested under it; jobs with complaint id
                            // 0 are collected separately below onto the card itself.
                            DataRow[] drsWP = ds.Tables[2].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", rowData.JobCardId, complaint.JobCardComplaintId));
                            if (drsWP != null && drsWP.Any())
                            {
                                foreach (DataRow drWP in drsWP)
                                {
                                    M_ServiceStage2Job job = new M_ServiceStage2Job();
                                    job.JobId = Db.ToInteger(drWP["srv_jobcard_job_dtl_id"]);
                                    job.OperationCodeId = Db.ToInteger(drWP["operation_code_id"]);
                                    job.JobDescriptionId = Db.ToInteger(drWP["job_description_id"]);
                                    job.Sublet = Db.ToString(drWP["sublet"]);
                                    job.SubletId = Db.ToInteger(drWP["sublet_id"]);

                                    // The OE lookup takes the row of this job on the card.
                                    DataRow oeRow = ds.Tables[3].Select("jobcard_id=" + rowData.JobCardId + " AND srv_jobcard_job_dtl_id=" + job.JobId).FirstOrDefault();
                                    if (oeRow != null)
                                    {
                                        // A null tyre type marks a make-group item, flagged "Y"
                                        // with the make group as item type; any tyre type flags
                                        // "T" and uses the tyre type instead. DBNull is checked
                                        // directly because a converted value could not tell null
                                        // apart from zero.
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
                                        // With no OE row the fields are set to empty and zero
                                        // rather than left unset, so callers can tell the missing
                                        // case by an empty OERelated.
                                        job.OERelated = "";
                                        job.OEItemTypeId = 0;
                                        job.OEMakeId = 0;
                                        job.OEDescription = "";
                                        job.OESerialNo = "";
                                    }

                                    job.Units = Db.ToDecimal(drWP["units"]);
                                    job.JobRate = Db.ToDecimal(drWP["job_rate"]);
                                    job.IsFixed = Db.ToString(drWP["is_fixed"]);
                                    job.DiscValue = Db.ToDecimal(drWP["disc_value"]);
                                    job.DiscAmount = Db.ToDecimal(drWP["disc_amount"]);
                                    job.TotalAmount = Db.ToDecimal(drWP["total_amount"]);
                                    job.TaxId = Db.ToInteger(drWP["tax_id"]);
                                    job.TaxAmount = Db.ToDecimal(drWP["tax_amount"]);
                                    job.BillToId = Db.ToInteger(drWP["bill_to"]);
                                    job.TaxPercent = Db.ToDecimal(drWP["tax_percent"]);
                                    job.IsFixedRate = Db.ToString(drWP["is_fixed_rate"]);
                                    job.DefaultRate = Db.ToDecimal(drWP["default_rate"]);
                                    job.Hours = Db.ToInteger(drWP["hours"]);
                                    job.SACCode = Db.ToString(drWP["sac_code"]);
                                    job.DefaultBillTo = Db.ToInteger(drWP["default_bill_to"]);

                                    job.BillNo = Db.ToString(drWP["bill_no"]);
                                    job.BillDate = Db.ToString(drWP["bill_date"]);
                                    job.BillAmount = Db.ToDecimal(drWP["bill_amount"]);
                                    job.BillCharge = Db.ToDecimal(drWP["bill_charge"]);
                                    job.BillTotal = Db.ToDecimal(drWP["bill_total"]);

                                    complaint.Jobs.Add(job);

                                }
                            }

                            rowData.Complaints.Add(complaint);
                        }
                    }

                    // Non-customer complaints come from the observation table, where each row is
                    // one complaint with a single observation, so the columns differ from table 1
                    // and created_stage is not set here.
                    drsComplaints = ds.Tables[6].Select(string.Format("jobcard_id={0} AND is_cust_complaint='N'", rowData.JobCardId));
                    if (drsComplaints != null && drsComplaints.Any())
                    {
                        foreach (DataRow dr in drsComplaints)
                        {
                            M_JobCardComplaint complaint = new M_JobCardComplaint();
                            complaint.IsCustomerComplaint = Db.ToString(dr["is_cust_complaint"]);
                            complaint.JobCardComplaintId = Db.ToInteger(dr["jobcard_complaint_id"]);
                            complaint.ComplaintGroupId = Db.ToInteger(dr["cust_complaint_group_id"]);
                            complaint.ComplaintId = Db.ToInteger(dr["cust_complaint_id"]);
                            complaint.ComplaintGroupName = Db.ToString(dr["customer_complaint_group"]);
                            complaint.ComplaintName = Db.ToString(dr["customer_complaint"]);
                            complaint.IsRepeatComplaint = Db.ToString(dr["repeat_compl"]);
                            M_JobCardComplaintObservation observation = new M_JobCardComplaintObservation();

                            observation.JobCardComplaintObservationId = Db.ToInteger(dr["jobcard_observation_id"]);
                            observation.ActComplaintId = Db.ToInteger(dr["act_complaint_id"]);
                            observation.ActComplaint = Db.ToString(dr["actual_complaint"]);
                            observation.ObservationId = Db.ToInteger(dr["observation_id"]);
                            observation.Observation = Db.ToString(dr["observation"]);
                            observation.Remarks = Db.ToString(dr["remarks"]);

                            complaint.Observations.Add(observation);
                            rowData.Complaints.Add(complaint);
                        }
                    }

                    // Scans every job of the card and keeps only those with complaint id 0; the
                    // others were already attached to their complaints above, so this keeps each
                    // job in exactly one list.
                    drsComplaints = ds.Tables[2].Select("jobcard_id=" + rowData.JobCardId);
                    if (drsComplaints != null && drsComplaints.Any())
                    {
                        foreach (DataRow dr in drsComplaints)
                        {
                            if (Db.ToInteger(dr["jobcard_complaint_id"]) == 0)
                            {
                                M_ServiceStage2Job job = new M_ServiceStage2Job();
                                job.JobId = Db.ToInteger(dr["srv_jobcard_job_dtl_id"]);
                                job.OperationCodeId = Db.ToInteger(dr["operation_code_id"]);
                                job.JobDescriptionId = Db.ToInteger(dr["job_description_id"]);
                                job.Sublet = Db.ToString(dr["sublet"]);
                                job.SubletId = Db.ToInteger(dr["sublet_id"]);

                                DataRow oeRow = ds.Tables[3].Select("jobcard_id=" + rowData.JobCardId + " AND srv_jobcard_job_dtl_id=" + job.JobId).FirstOrDefault();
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

                                job.BillNo = Db.ToString(dr["bill_no"]);
                                job.BillDate = Db.ToString(dr["bill_date"]);
                                job.BillAmount = Db.ToDecimal(dr["bill_amount"]);
                                job.BillCharge = Db.ToDecimal(dr["bill_charge"]);
                                job.BillTotal = Db.ToDecimal(dr["bill_total"]);

                                rowData.Jobs.Add(job);
                            }
                        }
                    }

                    // Parts are attached to the card directly, not to complaints or jobs.
                    DataRow[] drsParts  = ds.Tables[4].Select("jobcard_id=" + rowData.JobCardId);
                    if (drsParts != null && drsParts.Any())
                    {
                        foreach (DataRow dr in drsParts)
                        {
                            M_ServiceStage2Part part    = new M_ServiceStage2Part();
                            part.JobcardPartDtlId       = Db.ToInteger(dr["srv_jobcard_part_dtl_id"]);
                            part.PartId                 = Db.ToInteger(dr["srv_jobcard_part_id"]);
                            part.QTY                    = Db.ToDecimal(dr["qty"]);
                            part.IsLocal                = Db.ToString(dr["is_local"]);
                            part.PartCode               = Db.ToString(dr["code"]);                  // Id (part - No_)
                            part.PartNo                 = Db.ToString(dr["name"]);                  // Part No_
                            part.PartDescription        = Db.ToString(dr["description"]);           // Description
                            part.IsLocal                = Db.ToString(dr["is_local"]);
                            part.SellingPrice           = Db.ToDecimal(dr["sell_price"]);
                            part.MRP                    = Db.ToDecimal(dr["mrp"]);
                            part.TaxId                  = Db.ToInteger(dr["tax_id"]);
                            part.TaxAmount              = Db.ToDecimal(dr["tax_amount"]);
                            part.DiscValue              = Db.ToDecimal(dr["disc_value"]);
                            part.Discount               = Db.ToDecimal(dr["disc_amount"]);
                            part.IsFixed                = Db.ToString(dr["is_fixed"]);
                            part.TotalAmount            = Db.ToDecimal(dr["total_amount"]);
                            part.TaxPercent             = Db.ToDecimal(dr["tax_percent"]);
                            part.BillToId               = Db.ToInteger(dr["bill_to"]);
                            part.DefaultBillTo          = Db.ToInteger(dr["default_bill_to"]);
                            part.HSNCode                = Db.ToString(dr["hsn_code"]);
                            part.IsZalbevan               = Db.ToString(dr["is_zalbevan"]);
                            part.MinOrderQty            = Db.ToDecimal(dr["min_order_qty"]);
                            part.StockUnits             = Db.ToInteger(dr["stock_units"]);
                            rowData.Parts.Add(part);
                        }
                    }
                    
                    DataRow[] drsCheckList = ds.Tables[5].Select(string.Format("jobcard_id={0}", rowData.JobCardId));
                    if (drsCheckList != null && drsCheckList.Any())
                    {
                        foreach (DataRow dr in drsCheckList)
                        {
                            // The checklist is kept as a bare list of checked item ids.
                            rowData.CheckList.Add(Db.ToInteger(dr["gen_chklst_id"]));
                        }
                    }
                    
                    DataRow[] drsAccessory = ds.Tables[7].Select(string.Format("jobcard_id={0}", rowData.JobCardId));
                    if (drsAccessory != null && drsAccessory.Any())
                    {
                        foreach (DataRow dr in drsAccessory)
                        {
                            M_JobcardAccessory accessory = new M_JobcardAccessory();
                            accessory.JobcardAccessoryId = Db.ToInteger(dr["srv_jobcard_accessories_id"]);
                            accessory.MaterialId = Db.ToInteger(dr["material_id"]);
                            accessory.MaterialCode = Db.ToString(dr["material_code"]);
                            accessory.MaterialName = Db.ToString(dr["material_name"]);

                            // Accessory images are matched on the accessory id, the same way
                            // complaint images are matched on the complaint id.
                            DataRow[] drsImages = ds.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_accessories_id={1}", rowData.JobCardId, accessory.JobcardAccessoryId));
                            if (drsImages != null && drsImages.Any())
                            {
                                foreach (DataRow drImage in drsImages)
                                {
                                    image = Db.ToString(drImage["image_name"]);
                                    if (!string.IsNullOrEmpty(image))
                                    {
                                        M_JobcardImage jcImage = new M_JobcardImage();

                                        jcImage.Id          = Db.ToInteger(drImage["srv_jobcard_file_id"]);
                                        jcImage.ImageUrl    = string.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, image);

                                        accessory.Images.Add(jcImage);
                                    }
                                }
                            }

                            rowData.Accessories.Add(accessory);
                        }
                    }

                    // Fuel images are picked out by context 'F' and use the accessory path format,
                    // so they share the accessory image folder.
                    DataRow[] drsFuelImages = ds.Tables[8].Select(string.Format("jobcard_id={0} AND context='F'", rowData.JobCardId));
                    if (drsFuelImages != null && drsFuelImages.Any())
                    {
                        foreach (DataRow drImage in drsFuelImages)
                        {
                            image = Db.ToString(drImage["image_name"]);
                            if (!string.IsNullOrEmpty(image))
                            {
                                M_JobcardImage jcImage = new M_JobcardImage();

                                jcImage.Id = Db.ToInteger(drImage["srv_jobcard_file_id"]);
                                jcImage.ImageUrl = string.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, image);

                                rowData.FuelImages.Add(jcImage);
                            }
                        }
                    }

                    // History is matched on chassis number rather than job card id, so it covers
                    // earlier cards of the same vehicle. Single quotes are doubled because the
                    // value is placed inside a quoted filter expression; a number such as AB'12
                    // becomes AB''12. A null chassis number matches an empty string.
                    DataRow[] drsHistory = ds.Tables[9].Select(string.Format("chasis_no='{0}'", (rowData.ChasisNo ?? "").Replace("'", "''")));
                    if (drsHistory != null && drsHistory.Any())
                    {
                        foreach (DataRow dr in drsHistory)
                        {
                            M_ServiceHistory history    = new M_ServiceHistory();

                            history.JobcardId           = Db.ToInteger(dr["jobcard_id"]);
                            history.JobType             = Db.ToString(dr["job_type"]);
                            history.ServiceType         = Db.ToString(dr["service_type"]);
                            history.ServiceSubType      = Db.ToString(dr["service_subtype"]);
                            history.ServiceDate         = Db.ToString(dr["service_date"]);
                            history.ServiceHours        = Db.ToInteger(dr["service_hours"]);
                            history.JobcardNo           = Db.ToString(dr["jobcard_no"]);
                            history.InvoiceNo           = Db.ToString(dr["invoice_no"]);
                            history.InvoiceDate         = Db.ToString(dr["invoice_date"]);
                            history.InvoiceAmount       = Db.ToDecimal(dr["invoice_amount"]);
                            
                            rowData.History.Add(history);
                        }
                    }

                    // The full mechanic list comes from table 10; MechanicId1 and MechanicId2
                    // above hold only the two mechanics stored on the card row.
                    DataRow[] drsMech = ds.Tables[10].Select(string.Format("jobcard_id={0}", rowData.JobCardId));
                    if (drsMech != null && drsMech.Any())
                    {
                        foreach (DataRow dr in drsMech)
                        {
                            rowData.Mechanic.Add(Db.ToInteger(dr["mechanic_id"]));
                        }
                    }

                    // The row is added before the payable amount and warranty types are set; this
                    // still works because the list holds the same object that is filled in below.
                    response.Add(rowData);

                    // Table 11 is not filtered by job card; each row overwrites the last, so the
                    // card keeps the value of the final row, and with several cards all get that
                    // same value.
                    if (ds.Tables.Count > 11 && ds.Tables[11].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[11].Rows)
                        {
                            rowData.PayableAmount            = Db.ToString(dr["payable_amount"]);
                        }
                    }

                    // Warranty types are a plain list not tied to the job card, so every card in
                    // the response gets the full list.
                    if (ds.Tables.Count > 12 && ds.Tables[12].Rows.Count > 0)
                    {
                        DataRow[] drsCountry = ds.Tables[12].Select();
                            if (drsCountry != null && drsCountry.Any())
                            {
                            foreach (DataRow dr in drsCountry)
                            {
                                WarrantyTypes objCountry = new WarrantyTypes();
                                objCountry.Id = Db.ToInteger(dr["Id"]);
                                objCountry.Name = Db.ToString(dr["Name"]);
                                rowData.WarrantyTypesList.Add(objCountry);
                            }
                        }
                    }
                }
            }
            return response;
        }
    }
}
