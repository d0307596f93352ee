using log4net;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Reports;
using static Zalbevan.CDMS.Common.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Builds one response per open job card from the multi-table result of
        /// usp_api_service_get_job_cards. Child tables are read by fixed position: 1 complaints, 2
        /// jobs, 3 OE details, 4 parts, 5 checklist, 6 observations and customer concerns, 7
        /// accessories, 8 images, 9 service history. Reordering the procedure's result sets breaks
        /// every mapping below. Returns null, not an empty list, when no job card rows come back.
        /// </summary>
        public List<M_GetServiceJobCardsResponse> GetServiceJobCards(M_Get_JobCards_Request request)
        {
            List<M_GetServiceJobCardsResponse> lstJobCards = null;

            DbParam[] dbParams = new DbParam[5];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[4] = new DbParam("@search", request.Search, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_api_service_get_job_cards", dbParams);
            // Only table 0 is checked. Once it has rows, tables 1 to 9 are indexed without a count
            // check, so the procedure must return all ten result sets whenever any job card is
            // found.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                lstJobCards = new List<M_GetServiceJobCardsResponse>();
                // One variable is shared by the model image and every image loop below. Each use
                // assigns it before reading, so no value carries over between rows.
                string imgName = "";

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_GetServiceJobCardsResponse obj = new M_GetServiceJobCardsResponse();

                    obj.JobCardId = Db.ToInteger(dr["srv_jobcard_id"]);
                    obj.JobCardNo = Db.ToString(dr["jobcard_no"]);
                    obj.IsInside = Db.ToString(dr["is_inside"]);
                    obj.Stage = Db.ToString(dr["jobcard_status"]);

                    obj.CustomerId = Db.ToInteger(dr["cust_id"]);
                    obj.CustomerName = Db.ToString(dr["customer_name"]);
                    obj.FatherName = Db.ToString(dr["fathername"]);


                    obj.StateId = Db.ToInteger(dr["state_id"]);
                    obj.DistrictId = Db.ToInteger(dr["district_id"]);
                    obj.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                    obj.VillageId = Db.ToInteger(dr["village_id"]);


                    obj.State = Db.ToString(dr["state"]);
                    obj.District = Db.ToString(dr["district"]);
                    obj.Tehsil = Db.ToString(dr["tehsil"]);
                    obj.Village = Db.ToString(dr["village"]);

                    obj.Address = Db.ToString(dr["address"]);


                    obj.JobCardDate = Db.ToString(dr["job_date"]);
                    obj.JobCardExDelDate = Db.ToString(dr["exp_del_date"]);
                    obj.JobCardCloseDate = Db.ToString(dr["jobcard_close_date"]);

                    obj.ChasisNo = Db.ToString(dr["chasis_no"]);
                    obj.EngineNo = Db.ToString(dr["engine_no"]);
                    obj.RegistrationNo = Db.ToString(dr["veh_reg_no"]);
                    obj.ModelNo = Db.ToString(dr["model_code"]);
                    obj.HoursDriven = Db.ToInteger(dr["hours_driven"]);
                    obj.ModelName = Db.ToString(dr["name"]);

                    imgName = Db.ToString(dr["model_image"]);
                    // An empty file name falls back to the default model image instead of
                    // producing a bare folder path.
                    obj.ModelImage = imgName != "" ? Common.Common.ModelImageGetPath + imgName : Common.Common.DefaultModelImage;
                    obj.CustomerPhoneNo = Db.ToString(dr["mob_number"]);

                    obj.FailureDate = Db.ToString(dr["failure_date"]);
                    obj.FailureHours = Db.ToInteger(dr["failure_hours"]);
                    obj.FailureOperationId = Db.ToInteger(dr["opr_failure_time_id"]);
                    obj.MechanicId1 = Db.ToInteger(dr["mechanic_id"]);
                    obj.MechanicId2 = Db.ToInteger(dr["mechanic2_id"]);
                    obj.BayId = Db.ToInteger(dr["bay_id"]);

                    obj.FrLh = Db.ToDecimal(dr["fr_lh_pressure"]);
                    obj.FrRh = Db.ToDecimal(dr["fr_rh_pressure"]);
                    obj.RrLh = Db.ToDecimal(dr["rr_lh_pressure"]);
                    obj.RrRh = Db.ToDecimal(dr["rr_rh_pressure"]);
                    obj.FuelLevel = Db.ToInteger(dr["fuel_level"]);
                    obj.BatteryVoltage = Db.ToDecimal(dr["battery_voltage"]);
                    obj.CellGravity1 = Db.ToDecimal(dr["cell_gravity_1"]);
                    obj.CellGravity2 = Db.ToDecimal(dr["cell_gravity_2"]);
                    obj.CellGravity3 = Db.ToDecimal(dr["cell_gravity_3"]);
                    obj.CellGravity4 = Db.ToDecimal(dr["cell_gravity_4"]);
                    obj.CellGravity5 = Db.ToDecimal(dr["cell_gravity_5"]);
                    obj.CellGravity6 = Db.ToDecimal(dr["cell_gravity_6"]);


                    obj.LastServiceDate = Db.ToString(dr["last_svc_date"]);
                    obj.LastServiceHours = Db.ToInteger(dr["last_svc_hours"]);
                    obj.NextDueDate = Db.ToString(dr["next_due_date"]);
                    obj.NextDueHours = Db.ToInteger(dr["next_due_hours"]);

                    obj.EstCost = Db.ToDecimal(dr["est_amount"]);

                    obj.StandBy = Db.ToString(dr["stand_by"]);
                    obj.DelayReasonId = Db.ToInteger(dr["delay_reason_id"]);
                    obj.OtherDelayReason = Db.ToString(dr["other_delay_reason"]);
                    obj.AdditionalComments = Db.ToString(dr["additional_comments"]);
                    obj.BroughtBy = Db.ToString(dr["brought_by"]);
                    obj.BroughtByPhone = Db.ToString(dr["brought_by_phone"]);

                    obj.PurchaseDate = Db.ToString(dr["purchase_date"]);

                    obj.JobType = Db.ToInteger(dr["job_type_id"]);
                    obj.ServiceType = Db.ToInteger(dr["service_type_id"]);
                    obj.ServiceSubType = Db.ToInteger(dr["service_subtype_id"]);
                    obj.ServiceClassId = Db.ToInteger(dr["service_class_id"]);
                    obj.BranchId = Db.ToInteger(dr["branch_id"]);
                    obj.install_hours = Db.ToString(dr["install_hours"]);

                    // DataTable.Select takes a filter expression, not SQL. The id is an int, so
                    // concatenating it needs no quoting.
                    DataRow[] complaints = ds.Tables[1].Select("jobcard_id=" + obj.JobCardId);
                    if (complaints != null && complaints.Any())
                    {
                        foreach (DataRow drComp in complaints)
                        {
                            M_JobCardComplaint objComp = new M_JobCardComplaint();
                            objComp.IsCustomerComplaint = Db.ToString(drComp["is_cust_complaint"]);
                            objComp.JobCardComplaintId = Db.ToInteger(drComp["jobcard_complaint_id"]);
                            objComp.ComplaintGroupId = Db.ToInteger(drComp["complaint_group_id"]);
                            objComp.ComplaintId = Db.ToInteger(drComp["complaint_id"]);
                            objComp.ComplaintGroupName = Db.ToString(drComp["compl_group"]);
                            objComp.ComplaintName = Db.ToString(drComp["compl_description"]);
                            objComp.IsRepeatComplaint = Db.ToString(drComp["repeat_compl"]);

                            // Observation added for each complaints
                            DataRow[] details = ds.Tables[6].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", obj.JobCardId, objComp.JobCardComplaintId));
                            if (details != null && details.Any())
                            {
                                foreach (DataRow drDetail in details)
                                {
                                    M_JobCardComplaintObservation observation = new M_JobCardComplaintObservation();

                                    observation.JobCardComplaintObservationId = Db.ToInteger(drDetail["jobcard_observation_id"]);
                                    observation.ActComplaintId = Db.ToInteger(drDetail["act_complaint_id"]);
                                    observation.ActComplaint = Db.ToString(drDetail["actual_complaint"]);
                                    observation.ObservationId = Db.ToInteger(drDetail["observation_id"]);
                                    observation.Observation = Db.ToString(drDetail["observation"]);
                                    observation.Remarks = Db.ToString(drDetail["remarks"]);

                                    objComp.Observations.Add(observation);
                                }
                            }

                            // Images Added
                            DataRow[] images = ds.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", obj.JobCardId, objComp.JobCardComplaintId));
                            if (images != null && images.Any())
                            {
                                foreach (DataRow drImage in images)
                                {
                                    imgName = Db.ToString(drImage["image_name"]);
                                    // Rows with no file name are skipped, so a complaint can have
                                    // fewer images than matching rows.
                                    if (!string.IsNullOrEmpty(imgName))
                                    {
                                        M_JobcardImage img = new M_JobcardImage();
                                        img.Id = Db.ToInteger(drImage["srv_jobcard_file_id"]);
                                        // The image path template is filled with company, dealer
                                        // and file name in that order. The placeholders in
                                        // JobcardCmplGetPath must follow the same order.
                                        img.ImageUrl = string.Format(Common.Common.JobcardCmplGetPath, request.CompanyId, request.DealerId, imgName);

                                        objComp.Images.Add(img);
                                    }
                                }
                            }

                            obj.Complaints.Add(objComp);
                        }
                    }

                    // Customer Concern added independently
                    complaints = ds.Tables[6].Select(string.Format("jobcard_id={0} AND is_cust_complaint='N'", obj.JobCardId));
                    if (complaints != null && complaints.Any())
                    {
                        foreach (DataRow drCustComp in complaints)
                        {
                            // These entries are appended after the table 1 complaints, so
                            // consumers see complaint-table entries first, then concerns.
                            M_JobCardComplaint custComplaints = new M_JobCardComplaint();
                            custComplaints.IsCustomerComplaint = Db.ToString(drCustComp["is_cust_complaint"]);
                            custComplaints.JobCardComplaintId = Db.ToInteger(drCustComp["jobcard_complaint_id"]);
                            custComplaints.ComplaintGroupId = Db.ToInteger(drCustComp["cust_complaint_group_id"]);
                            custComplaints.ComplaintId = Db.ToInteger(drCustComp["cust_complaint_id"]);
                            custComplaints.ComplaintGroupName = Db.ToString(drCustComp["customer_complaint_group"]);
                            custComplaints.ComplaintName = Db.ToString(drCustComp["customer_complaint"]);
                            custComplaints.IsRepeatComplaint = Db.ToString(drCustComp["repeat_compl"]);

                            M_JobCardComplaintObservation observation = new M_JobCardComplaintObservation();

                            observation.JobCardComplaintObservationId = Db.ToInteger(drCustComp["jobcard_observation_id"]);
                            observation.ActComplaintId = Db.ToInteger(drCustComp["act_complaint_id"]);
                            observation.ActComplaint = Db.ToString(drCustComp["actual_complaint"]);
                            observation.ObservationId = Db.ToInteger(drCustComp["observation_id"]);
                            observation.Observation = Db.ToString(drCustComp["observation"]);
                            observation.Remarks = Db.ToString(drCustComp["remarks"]);

                            custComplaints.Observations.Add(observation);
                            obj.Complaints.Add(custComplaints);
                        }
                    }


                    // Jobs
                    DataRow[] job = ds.Tables[2].Select("jobcard_id=" + obj.JobCardId);
                    if (job != null && job.Any())
                    {
                        foreach (DataRow drJob in job)
                        {
                            M_ServiceStage2Job objJob = new M_ServiceStage2Job();

                            objJob.JobId = Db.ToInteger(drJob["srv_jobcard_job_dtl_id"]);
                            objJob.OperationCodeId = Db.ToInteger(drJob["operation_code_id"]);
                            objJob.JobDescriptionId = Db.ToInteger(drJob["job_description_id"]);
                            objJob.Sublet = Db.ToString(drJob["sublet"]);
                            objJob.SubletId = Db.ToInteger(drJob["sublet_id"]);

                            // Jobwise, OE Related data added
                            DataRow drOE = ds.Tables[3].Select("jobcard_id=" + obj.JobCardId + " AND srv_jobcard_job_dtl_id=" + objJob.JobId).FirstOrDefault();
                            if (drOE != null)
                            {
                                // A null tyre_type_id marks a non-tyre OE item: OERelated becomes
                                // "Y" and the item type comes from make_group_id. Otherwise
                                // OERelated is "T" and the tyre type id is used.
                                if (Convert.IsDBNull(drOE["tyre_type_id"]))
                                {
                                    objJob.OERelated = "Y";
                                    objJob.OEItemTypeId = Db.ToInteger(drOE["make_group_id"]);
                                }
                                else
                                {
                                    objJob.OERelated = "T";
                                    objJob.OEItemTypeId = Db.ToInteger(drOE["tyre_type_id"]);
                                }

                                objJob.OEMakeId = Db.ToInteger(drOE["make_id"]);
                                objJob.OEDescription = Db.ToString(drOE["labour_description"]);
                                objJob.OESerialNo = Db.ToString(drOE["serial_no"]);
                            }
                            else
                            {
                                // With no OE row, OE fields are set to empty or zero explicitly,
                                // so no job is left with unset values.
                                objJob.OERelated = "";
                                objJob.OEItemTypeId = 0;
                                objJob.OEMakeId = 0;
                                objJob.OEDescription = "";
                                objJob.OESerialNo = "";
                            }

                            objJob.Units = Db.ToDecimal(drJob["units"]);
                            objJob.JobRate = Db.ToDecimal(drJob["job_rate"]);

                            objJob.IsFixed = Db.ToString(drJob["is_fixed"]);
                            objJob.DiscValue = Db.ToDecimal(drJob["disc_value"]);
                            objJob.DiscAmount = Db.ToDecimal(drJob["disc_amount"]);
                            objJob.TotalAmount = Db.ToDecimal(drJob["total_amount"]);
                            objJob.TaxId = Db.ToInteger(drJob["tax_id"]);
                            objJob.TaxAmount = Db.ToDecimal(drJob["tax_amount"]);

                            objJob.BillToId = Db.ToInteger(drJob["bill_to"]);
                            objJob.TaxPercent = Db.ToDecimal(drJob["tax_percent"]);
                            objJob.IsFixedRate = Db.ToString(drJob["is_fixed_rate"]);
                            objJob.DefaultRate = Db.ToDecimal(drJob["default_rate"]);

                            objJob.Hours = Db.ToInteger(drJob["hours"]);

                            objJob.SACCode = Db.ToString(drJob["sac_code"]);
                            objJob.DefaultBillTo = Db.ToInteger(drJob["default_bill_to"]);

                            objJob.BillNo = Db.ToString(drJob["bill_no"]);
                            objJob.BillDate = Db.ToString(drJob["bill_date"]);
                            objJob.BillAmount = Db.ToDecimal(drJob["bill_amount"]);
                            objJob.BillCharge = Db.ToDecimal(drJob["bill_charge"]);
                            objJob.BillTotal = Db.ToDecimal(drJob["bill_total"]);

                            obj.Jobs.Add(objJob);
                        }
                    }



                    // Parts
                    DataRow[] part = ds.Tables[4].Select("jobcard_id=" + obj.JobCardId);
                    if (part != null && part.Any())
                    {
                        foreach (DataRow drPart in part)
                        {
                            M_ServiceStage2Part objPart = new M_ServiceStage2Part();

                            objPart.JobcardPartDtlId = Db.ToInteger(drPart["srv_jobcard_part_dtl_id"]);
                            objPart.PartId = Db.ToInteger(drPart["srv_jobcard_part_id"]);
                            objPart.QTY = Db.ToDecimal(drPart["qty"]);
                            objPart.IsLocal = Db.ToString(drPart["is_local"]);
                            objPart.PartCode = Db.ToString(drPart["code"]);
                            objPart.PartNo = Db.ToString(drPart["name"]);
                            objPart.PartDescription = Db.ToString(drPart["description"]);
                            objPart.IsLocal = Db.ToString(drPart["is_local"]);
                            objPart.SellingPrice = Db.ToDecimal(drPart["sell_price"]);
                            objPart.MRP = Db.ToDecimal(drPart["mrp"]);
                            objPart.TaxId = Db.ToInteger(drPart["tax_id"]);
                            objPart.TaxAmount = Db.ToDecimal(drPart["tax_amount"]);
                            objPart.DiscValue = Db.ToDecimal(drPart["disc_value"]);
                            objPart.Discount = Db.ToDecimal(drPart["disc_amount"]);
                            objPart.IsFixed = Db.ToString(drPart["is_fixed"]);
                            objPart.TotalAmount = Db.ToDecimal(drPart["total_amount"]);
                            objPart.TaxPercent = Db.ToDecimal(drPart["tax_percent"]);
                            objPart.BillToId = Db.ToInteger(drPart["bill_to"]);

                            objPart.DefaultBillTo = Db.ToInteger(drPart["default_bill_to"]);
                            objPart.HSNCode = Db.ToString(drPart["hsn_code"]);
                            objPart.IsZalbevan = Db.ToString(drPart["is_zalbevan"]);

                            obj.Parts.Add(objPart);
                        }
                    }



                    // CheckList
                    DataRow[] chklst = ds.Tables[5].Select(string.Format("jobcard_id={0}", obj.JobCardId));
                    if (chklst != null && chklst.Any())
                    {
                        foreach (DataRow drChk in chklst)
                        {
                            obj.CheckList.Add(Db.ToInteger(drChk["gen_chklst_id"]));
                        }
                    }


                    // Accessory
                    DataRow[] accs = ds.Tables[7].Select(string.Format("jobcard_id={0}", obj.JobCardId));
                    if (accs != null && accs.Any())
                    {
                        foreach (DataRow drAcc in accs)
                        {
                            M_JobcardAccessory acc = new M_JobcardAccessory();

                            acc.JobcardAccessoryId = Db.ToInteger(drAcc["srv_jobcard_accessories_id"]);
                            acc.MaterialId = Db.ToInteger(drAcc["material_id"]);
                            acc.MaterialCode = Db.ToString(drAcc["material_code"]);
                            acc.MaterialName = Db.ToString(drAcc["material_name"]);

                            // Accessories Images Added
                            DataRow[] images = ds.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_accessories_id={1}", obj.JobCardId, acc.JobcardAccessoryId));
                            if (images != null && images.Any())
                            {
                                foreach (DataRow drImage in images)
                                {
                                    imgName = Db.ToString(drImage["image_name"]);
                                    if (!string.IsNullOrEmpty(imgName))
                                    {
                                        M_JobcardImage img = new M_JobcardImage();
                                        img.Id = Db.ToInteger(drImage["srv_jobcard_file_id"]);
                                        img.ImageUrl = string.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, imgName);

                                        acc.Images.Add(img);
                                    }
                                }
                            }
                            obj.Accessories.Add(acc);
                        }
                    }


                    // Fuel Meter
                    DataRow[] fuelImages = ds.Tables[8].Select($"jobcard_id={obj.JobCardId} AND context='F'");
                    if (fuelImages != null && fuelImages.Any())
                    {
                        foreach (DataRow drImage in fuelImages)
                        {
                            imgName = Db.ToString(drImage["image_name"]);
                            if (!string.IsNullOrEmpty(imgName))
                            {
                                M_JobcardImage img = new M_JobcardImage();
                                img.Id = Db.ToInteger(drImage["srv_jobcard_file_id"]);
                                // The URL is built with the accessory path template, using
                                // company, dealer and file name in that order.
                                img.ImageUrl = string.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, imgName);

                                obj.FuelImages.Add(img);
                            }
                        }
                    }

                    // Service History
                    DataRow[] history = ds.Tables[9]
                        .Select(string.Format("chasis_no='{0}'",
                        (obj.ChasisNo ?? "").Replace("'", "''")));
                    if (history != null && history.Any())
                    {
                        foreach (DataRow drHist in history)
                        {
                            M_ServiceHistory hist = new M_ServiceHistory();

                            hist.JobcardId = Db.ToInteger(drHist["jobcard_id"]);
                            hist.JobType = Db.ToString(drHist["job_type"]);
                            hist.ServiceType = Db.ToString(drHist["service_type"]);
                            hist.ServiceSubType = Db.ToString(drHist["service_subtype"]);
                            hist.ServiceDate = Db.ToString(drHist["service_date"]);
                            hist.ServiceHours = Db.ToInteger(drHist["service_hours"]);
                            hist.JobcardNo = Db.ToString(drHist["jobcard_no"]);
                            hist.InvoiceNo = Db.ToString(drHist["invoice_no"]);
                            hist.InvoiceDate = Db.ToString(drHist["invoice_date"]);
                            hist.InvoiceAmount = Db.ToDecimal(drHist["invoice_amount"]);

                            obj.History.Add(hist);
                        }
                    }





                    // A card is added only after all its child collections are filled.
                    lstJobCards.Add(obj);
                }
            }

            return lstJobCards;
        }

        /// <summary>
        /// Looks up one tractor by chassis number through
        /// usp_api_service_get_tractor_customer_details. The procedure's status code comes back in
        /// the ref argument. The list holds at most one entry. It is empty when no row comes back
        /// or when the status is zero or below. Any exception returns null, and output keeps
        /// whatever value it had at that point.
        /// </summary>
        public List<M_GetTractorCustomerDetailsResponse> GetTractorCustomerDetails(M_GetTractorCustomerDetails request, ref int output)
        {
            try
            {
                List<M_GetTractorCustomerDetailsResponse> lstCustomerDetails = new List<M_GetTractorCustomerDetailsResponse>();


                DbParam[] dbParams = new DbParam[6];
                dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
                dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
                dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                dbParams[4] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);
                dbParams[5] = new DbParam("@active_job", request.ActiveJob, SqlDbType.VarChar);

                DataSet ds = Db.GetDataSet("usp_api_service_get_tractor_customer_details", dbParams);
                // When table 0 is empty, output is left as the caller passed it.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {

                    DataRow dr = ds.Tables[0].Rows[0];

                    // The status is read from the first row's result column before anything else.
                    // Only the first row of table 0 is ever used.
                    output = Db.ToInteger(dr["result"]);

                    // A positive status means customer and vehicle columns are present. For zero
                    // or negative values, only the code is returned, along with an empty list.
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

                        obj.DealerCode = Db.ToString(dr["DealerCode"]);
                        obj.BillingDate = Db.ToString(dr["BillingDate"]);

                        // Status 8 returns customer and vehicle details without history, parts,
                        // complaints, observations or appointments, even when those tables have
                        // rows.
                        if (output != 8)
                        {
                            // Unlike the job card method, each child table is checked for
                            // existence before use. This lets the procedure return fewer result
                            // sets without causing an index error.
                            if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                            {
                                // History rows are not filtered; every row in table 1 is taken as
                                // belonging to this chassis.
                                foreach (DataRow drHist in ds.Tables[1].Rows)
                                {
                                    M_ServiceHistory hist = new M_ServiceHistory();

                                    hist.JobcardId = Db.ToInteger(drHist["jobcard_id"]);
                                    hist.JobType = Db.ToString(drHist["job_type"]);
                                    hist.ServiceType = Db.ToString(drHist["service_type"]);
                                    hist.ServiceSubType = Db.ToString(drHist["service_subtype"]);
                                    hist.ServiceDate = Db.ToString(drHist["service_date"]);
                                    hist.ServiceHours = Db.ToInteger(drHist["service_hours"]);
                                    hist.JobcardNo = Db.ToString(drHist["jobcard_no"]);
                                    hist.InvoiceNo = Db.ToString(drHist["invoice_no"]);
                                    hist.InvoiceDate = Db.ToString(drHist["invoice_date"]);
                                    hist.InvoiceAmount = Db.ToDecimal(drHist["invoice_amount"]);

                                    obj.History.Add(hist);
                                }
                            }

                            if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                            {
                                // Parts, complaints, observations and appointments are all flat
                                // lists. Their jobcard_id values link them back to entries in
                                // History; no nesting is done here.
                                foreach (DataRow drPart in ds.Tables[2].Rows)
                                {
                                    M_ServiceHistory_Part part = new M_ServiceHistory_Part();
                                    part.JobcardId = Db.ToInteger(drPart["jobcard_id"]);
                                    part.PartNo = Db.ToString(drPart["part_no"]);
                                    part.PartDesc = Db.ToString(drPart["part_desc"]);
                                    part.Qty = Db.ToDecimal(drPart["qty"]);
                                    part.BillType = Db.ToString(drPart["bill_type"]);
                                    part.BillTo = Db.ToString(drPart["bill_to"]);

                                    obj.Parts.Add(part);
                                }
                            }

                            if (ds.Tables.Count > 3 && ds.Tables[3].Rows.Count > 0)
                            {
                                foreach (DataRow drCustComp in ds.Tables[3].Rows)
                                {
                                    M_ServiceHistory_Customer_Complaint custComplaints = new M_ServiceHistory_Customer_Complaint();

                                    custComplaints.JobcardId = Db.ToInteger(drCustComp["jobcard_id"]);
                                    custComplaints.ComplaintGroup = Db.ToString(drCustComp["complaint_group"]);
                                    custComplaints.ComplaintName = Db.ToString(drCustComp["complaint"]);

                                    obj.CustomerComplaints.Add(custComplaints);
                                }
                            }

                            if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                            {
                                foreach (DataRow drActObs in ds.Tables[4].Rows)
                                {
                                    M_ServiceHistory_Actual_Complaint_Observation actObs = new M_ServiceHistory_Actual_Complaint_Observation();

                                    actObs.JobcardId = Db.ToInteger(drActObs["jobcard_id"]);
                                    actObs.ActualComplaint = Db.ToString(drActObs["actual_complaint"]);
                                    actObs.Observation = Db.ToString(drActObs["observation"]);

                                    obj.ActualObservations.Add(actObs);
                                }
                            }


                            // Table 5 lists appointments separately from the single appointment
                            // number and date on the main row.
                            if (ds.Tables.Count > 5 && ds.Tables[5].Rows.Count > 0)
                            {
                                foreach (DataRow drAppntmt in ds.Tables[5].Rows)
                                {
                                    M_Service_Appointment app = new M_Service_Appointment();

                                    app.JobcardId = Db.ToInteger(drAppntmt["jobcard_id"]);
                                    app.AppointmentId = Db.ToInteger(drAppntmt["appointment_id"]);
                                    app.AppointmentNo = Db.ToString(drAppntmt["appointment_no"]);
                                    app.AppointmentDate = Db.ToString(drAppntmt["appointment_date"]);
                                    app.BookingDate = Db.ToString(drAppntmt["booking_date"]);

                                    obj.Appointments.Add(app);
                                }
                            }
                        }


                        lstCustomerDetails.Add(obj);
                    }
                }

                return lstCustomerDetails;
            }
            catch (Exception)
            {

            }

            return null;
        }

    }
}
