/*
 * Loads service job cards from stored procedures for a user, dealer, company, branch and search
 * text, and maps the returned rows into response models. The full load calls one procedure and
 * reads eleven result sets by position. It builds one card per row of the first set, then fills
 * each card's child collections by filtering the later sets on the card id, or on the chassis
 * number for service history. The list load calls a separate procedure with one extra parameter
 * and maps only the first set into a lighter model. Both methods return null rather than an empty
 * list when no card rows come back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Builds full job cards: one object per row of set 0, with complaints, observations, jobs,
        /// parts, checklist, accessories, images, history and mechanics filled in from the later
        /// result sets by matching on jobcard_id.
        /// </summary>
        public List<M_GetServiceJobCardsResponse> GetServiceJobCardsNew(M_Get_JobCards_Request request)
        {
            // Stays null unless at least one job card row is returned.
            List<M_GetServiceJobCardsResponse> objreslist = null;
            // The parameter names and types must match those declared by
            // usp_api_service_get_job_cards_new.
            DbParam[] param = new DbParam[5];
            // All ids from the request are passed as Int parameters. The procedure decides how the
            // user, dealer, company and branch narrow the cards that are returned.
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[3] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            // The search text is passed as VarChar. Any matching on it happens inside the
            // procedure, not in this method.
            param[4] = new DbParam("@search", request.Search, SqlDbType.VarChar);
            // Db.GetDataSet runs the named procedure with these parameters. Its result is checked
            // for null on the next test before any table is touched.
            DataSet ds = Db.GetDataSet("usp_api_service_get_job_cards_new", param);
            // The result is null, not an empty list, when the procedure returns no set or no card
            // rows. Callers must check for null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The list is created only once card rows exist, which is what lets the method
                // return null for the empty case.
                objreslist = new List<M_GetServiceJobCardsResponse>();
                // This variable is reused for the model image and then for every complaint,
                // accessory and fuel image name. Each use assigns it first, so no value carries
                // over between uses.
                string _modelImage = "";
                // Each row of set 0 yields exactly one response object, and objects are appended
                // in the same order as the rows.
                foreach (DataRow _r in ds.Tables[0].Rows)
                {
                    // A fresh object per row keeps the child collections of one card from mixing
                    // with those of another.
                    M_GetServiceJobCardsResponse _objres = new M_GetServiceJobCardsResponse();
                    // The card id read here is the key used to filter every child result set
                    // below, so it must be set before any of them are read.
                    _objres.JobCardId = Db.ToInteger(_r["srv_jobcard_id"]);
                    _objres.JobCardNo = Db.ToString(_r["jobcard_no"]);
                    _objres.IsInside = Db.ToString(_r["is_inside"]);
                    _objres.Stage = Db.ToString(_r["jobcard_status"]);
                    _objres.CustomerId = Db.ToInteger(_r["cust_id"]);
                    _objres.CustomerName = Db.ToString(_r["customer_name"]);
                    _objres.FatherName = Db.ToString(_r["fathername"]);
                    _objres.StateId = Db.ToInteger(_r["state_id"]);
                    _objres.DistrictId = Db.ToInteger(_r["district_id"]);
                    _objres.TehsilId = Db.ToInteger(_r["tehsil_id"]);
                    _objres.VillageId = Db.ToInteger(_r["village_id"]);
                    _objres.State = Db.ToString(_r["state"]);
                    _objres.District = Db.ToString(_r["district"]);
                    _objres.Tehsil = Db.ToString(_r["tehsil"]);
                    _objres.Village = Db.ToString(_r["village"]);
                    _objres.Address = Db.ToString(_r["address"]);
                    // Job, delivery and close dates are kept as the strings Db.ToString produces.
                    // No date parsing or formatting happens in this method.
                    _objres.JobCardDate = Db.ToString(_r["job_date"]);
                    _objres.JobCardExDelDate = Db.ToString(_r["exp_del_date"]);
                    _objres.JobCardCloseDate = Db.ToString(_r["jobcard_close_date"]);
                    _objres.ChasisNo = Db.ToString(_r["chasis_no"]);
                    _objres.EngineNo = Db.ToString(_r["engine_no"]);
                    _objres.RegistrationNo = Db.ToString(_r["veh_reg_no"]);
                    _objres.ModelNo = Db.ToString(_r["model_code"]);
                    // Hour readings such as hours_driven are converted with Db.ToInteger, so any
                    // fractional part in the column is not kept in the model.
                    _objres.HoursDriven = Db.ToInteger(_r["hours_driven"]);
                    _objres.ModelName = Db.ToString(_r["name"]);
                    _modelImage = Db.ToString(_r["model_image"]);
                    // An empty image name falls back to the default model image. Otherwise the
                    // name is appended to the base path, for example "m1.png" becomes
                    // ModelImageGetPath + "m1.png".
                    _objres.ModelImage = _modelImage != "" ? Common.Common.ModelImageGetPath + _modelImage : Common.Common.DefaultModelImage;
                    _objres.CustomerPhoneNo = Db.ToString(_r["mob_number"]);
                    _objres.FailureDate = Db.ToString(_r["failure_date"]);
                    _objres.FailureHours = Db.ToInteger(_r["failure_hours"]);
                    _objres.FailureOperationId = Db.ToInteger(_r["opr_failure_time_id"]);
                    // These two mechanic ids come from the card row itself. The separate Mechanic
                    // list filled from set 10 near the end of the loop is a different source.
                    _objres.MechanicId1 = Db.ToInteger(_r["mechanic_id"]);
                    _objres.MechanicId2 = Db.ToInteger(_r["mechanic2_id"]);
                    _objres.BayId = Db.ToInteger(_r["bay_id"]);
                    // The four tyre pressures are read as decimals from the front and rear, left
                    // and right columns, in that order.
                    _objres.FrLh = Db.ToDecimal(_r["fr_lh_pressure"]);
                    _objres.FrRh = Db.ToDecimal(_r["fr_rh_pressure"]);
                    _objres.RrLh = Db.ToDecimal(_r["rr_lh_pressure"]);
                    _objres.RrRh = Db.ToDecimal(_r["rr_rh_pressure"]);
                    // Fuel level is read as an integer, while battery voltage and cell gravities
                    // below are read as decimals.
                    _objres.FuelLevel = Db.ToInteger(_r["fuel_level"]);
                    _objres.BatteryVoltage = Db.ToDecimal(_r["battery_voltage"]);
                    // Six cell gravity values are read from six numbered columns, one property for
                    // each.
                    _objres.CellGravity1 = Db.ToDecimal(_r["cell_gravity_1"]);
                    _objres.CellGravity2 = Db.ToDecimal(_r["cell_gravity_2"]);
                    _objres.CellGravity3 = Db.ToDecimal(_r["cell_gravity_3"]);
                    _objres.CellGravity4 = Db.ToDecimal(_r["cell_gravity_4"]);
                    _objres.CellGravity5 = Db.ToDecimal(_r["cell_gravity_5"]);
                    _objres.CellGravity6 = Db.ToDecimal(_r["cell_gravity_6"]);
                    _objres.LastServiceDate = Db.ToString(_r["last_svc_date"]);
                    _objres.LastServiceHours = Db.ToInteger(_r["last_svc_hours"]);
                    _objres.NextDueDate = Db.ToString(_r["next_due_date"]);
                    // NextDueHours here and ServiceDueHours a few lines below both read the
                    // service_hours column, so the two properties get the same value.
                    _objres.NextDueHours = Db.ToInteger(_r["service_hours"]);
                    _objres.EstCost = Db.ToDecimal(_r["est_amount"]);
                    _objres.StandBy = Db.ToString(_r["stand_by"]);
                    _objres.DelayReasonId = Db.ToInteger(_r["delay_reason_id"]);
                    _objres.OtherDelayReason = Db.ToString(_r["other_delay_reason"]);
                    _objres.AdditionalComments = Db.ToString(_r["additional_comments"]);
                    _objres.BroughtBy = Db.ToString(_r["brought_by"]);
                    _objres.BroughtByPhone = Db.ToString(_r["brought_by_phone"]);
                    _objres.PurchaseDate = Db.ToString(_r["purchase_date"]);
                    _objres.JobType = Db.ToInteger(_r["job_type_id"]);
                    _objres.ServiceType = Db.ToInteger(_r["service_type_id"]);
                    _objres.ServiceSubType = Db.ToInteger(_r["service_subtype_id"]);
                    _objres.ServiceClassId = Db.ToInteger(_r["service_class_id"]);
                    _objres.BranchId = Db.ToInteger(_r["branch_id"]);
                    // install_hours is read as a string, unlike the other hour fields on this
                    // card, which are converted to integers.
                    _objres.install_hours = Db.ToString(_r["install_hours"]);
                    _objres.ServiceDueDate = Db.ToString(_r["service_due_date"]);
                    _objres.ServiceDueHours = Db.ToInteger(_r["service_hours"]);
                    // The repair-along-service flag is read with Db.ToBoolean from the
                    // isRepairAlongService column.
                    _objres.isRepairAlongService = Db.ToBoolean(_r["isRepairAlongService"]);
                    // This array is reassigned before each child set is read, so rows found for
                    // one set never carry into the next.
                    DataRow[] _foundRows;
                    // The stored procedure returns its result sets in a fixed order and this
                    // method reads them by position: 0 cards, 1 complaints, 2 jobs, 3 OE details,
                    // 4 parts, 5 checklist, 6 observations, 7 accessories, 8 images, 9 service
                    // history, 10 assigned mechanics. Adding, removing or reordering a set in the
                    // procedure shifts every index below.
                    _foundRows = ds.Tables[1].Select("jobcard_id=" + _objres.JobCardId);
                    // Each complaint row builds one complaint, then gathers that complaint's
                    // observations, images and jobs before the complaint is added to the card.
                    if (_foundRows != null && _foundRows.Any())
                    {
                        foreach (DataRow _r2 in _foundRows)
                        {
                            M_JobCardComplaint _c = new M_JobCardComplaint();
                            // The customer-complaint flag is kept as the string read from
                            // is_cust_complaint. The block that reads set 6 filters on the value
                            // 'N' of a column with the same name.
                            _c.IsCustomerComplaint = Db.ToString(_r2["is_cust_complaint"]);
                            _c.JobCardComplaintId = Db.ToInteger(_r2["jobcard_complaint_id"]);
                            _c.ComplaintGroupId = Db.ToInteger(_r2["complaint_group_id"]);
                            _c.ComplaintId = Db.ToInteger(_r2["complaint_id"]);
                            _c.ComplaintGroupName = Db.ToString(_r2["compl_group"]);
                            _c.ComplaintName = Db.ToString(_r2["compl_description"]);
                            _c.IsRepeatComplaint = Db.ToString(_r2["repeat_compl"]);
                            // created_stage is read only for complaints from set 1. The complaints
                            // built from set 6 further down leave this property unset.
                            _c.created_stage = Db.ToInteger(_r2["created_stage"]);
                            // Observations are matched on both the card id and the complaint id.
                            // This keeps the observations of one complaint from attaching to
                            // another complaint on the same card.
                            DataRow[] _foundRows2 = ds.Tables[6].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", _objres.JobCardId, _c.JobCardComplaintId));
                            if (_foundRows2 != null && _foundRows2.Any())
                            {
                                foreach (DataRow _r4 in _foundRows2)
                                {
                                    // Each matching observation row becomes one observation on
                                    // this complaint, in the order Select returns the rows.
                                    M_JobCardComplaintObservation _o = new M_JobCardComplaintObservation();
                                    _o.JobCardComplaintObservationId = Db.ToInteger(_r4["jobcard_observation_id"]);
                                    _o.ActComplaintId = Db.ToInteger(_r4["act_complaint_id"]);
                                    _o.ActComplaint = Db.ToString(_r4["actual_complaint"]);
                                    _o.ObservationId = Db.ToInteger(_r4["observation_id"]);
                                    _o.Observation = Db.ToString(_r4["observation"]);
                                    _o.Remarks = Db.ToString(_r4["remarks"]);
                                    // Add is called without creating the list here, so
                                    // M_JobCardComplaint must already hold a list when it is
                                    // constructed.
                                    _c.Observations.Add(_o);
                                }
                            }
                            // Complaint images share result set 8 with accessory and fuel images.
                            // Here only the rows whose jobcard_complaint_id matches are taken.
                            DataRow[] _foundRows3 = ds.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", _objres.JobCardId, _c.JobCardComplaintId));
                            if (_foundRows3 != null && _foundRows3.Any())
                            {
                                foreach (DataRow _r5 in _foundRows3)
                                {
                                    // The shared string is overwritten for each image row before
                                    // it is tested, so an earlier name never carries over.
                                    _modelImage = Db.ToString(_r5["image_name"]);
                                    // Image rows with an empty name are skipped, so no URL is ever
                                    // built from the path template alone.
                                    if (!string.IsNullOrEmpty(_modelImage))
                                    {
                                        M_JobcardImage _jc = new M_JobcardImage();
                                        // The image id comes from srv_jobcard_file_id, and the URL
                                        // is built from the name only.
                                        _jc.Id = Db.ToInteger(_r5["srv_jobcard_file_id"]);
                                        // The URL template is filled in order with company id,
                                        // dealer id and file name. Its placeholders must stay in
                                        // that order.
                                        _jc.ImageUrl = string.Format(Common.Common.JobcardCmplGetPath, request.CompanyId, request.DealerId, _modelImage);
                                        // The image is attached to this complaint only, not to the
                                        // card as a whole.
                                        _c.Images.Add(_jc);
                                    }
                                }
                            }
                            // Jobs tied to a complaint are nested under that complaint. Jobs with
                            // complaint id 0 are added to the card directly in the loop further
                            // down.
                            DataRow[] _foundRows4 = ds.Tables[2].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", _objres.JobCardId, _c.JobCardComplaintId));
                            if (_foundRows4 != null && _foundRows4.Any())
                            {
                                foreach (DataRow _j in _foundRows4)
                                {
                                    // A complaint job is mapped field by field in the same way as
                                    // a card-level job further down. The only difference is the
                                    // list it is added to.
                                    M_ServiceStage2Job _job = new M_ServiceStage2Job();
                                    _job.JobId = Db.ToInteger(_j["srv_jobcard_job_dtl_id"]);
                                    _job.OperationCodeId = Db.ToInteger(_j["operation_code_id"]);
                                    _job.JobDescriptionId = Db.ToInteger(_j["job_description_id"]);
                                    _job.Sublet = Db.ToString(_j["sublet"]);
                                    _job.SubletId = Db.ToInteger(_j["sublet_id"]);
                                    // The OE row is looked up by job card and job, so each job
                                    // gets its own OE values.
                                    DataRow _oeRow = ds.Tables[3].Select("jobcard_id=" + _objres.JobCardId + " AND srv_jobcard_job_dtl_id=" + _job.JobId).FirstOrDefault();
                                    // When no OE row matches, _oeRow is null and the else branch
                                    // blanks all OE fields. When several rows match,
                                    // FirstOrDefault keeps only the first. For example, a row with
                                    // tyre_type_id 4 gives OERelated "T" and OEItemTypeId 4. A row
                                    // with a null tyre_type_id and make_group_id 7 gives "Y" and
                                    // 7.
                                    if (_oeRow != null)
                                    {
                                        // A null tyre_type_id marks the OE item as a make group
                                        // ("Y"), and its id comes from make_group_id. Otherwise it
                                        // is a tyre ("T"), and the tyre type id is used instead.
                                        if (DBNull.Value.Equals(_oeRow["tyre_type_id"]))
                                        {
                                            _job.OERelated = "Y";
                                            _job.OEItemTypeId = Db.ToInteger(_oeRow["make_group_id"]);
                                        }
                                        else
                                        {
                                            _job.OERelated = "T";
                                            _job.OEItemTypeId = Db.ToInteger(_oeRow["tyre_type_id"]);
                                        }
                                        // Make id, description and serial number are read the same
                                        // way for both OE kinds. Only the type flag and item type
                                        // id depend on tyre_type_id.
                                        _job.OEMakeId = Db.ToInteger(_oeRow["make_id"]);
                                        _job.OEDescription = Db.ToString(_oeRow["labour_description"]);
                                        _job.OESerialNo = Db.ToString(_oeRow["serial_no"]);
                                    }
                                    else
                                    {
                                        // A job with no OE row still gets defined values, an empty
                                        // flag and strings with zero ids, so callers can test
                                        // OERelated against "".
                                        _job.OERelated = "";
                                        _job.OEItemTypeId = 0;
                                        _job.OEMakeId = 0;
                                        _job.OEDescription = "";
                                        _job.OESerialNo = "";
                                    }
                                    // Quantities, rates, discounts, tax and totals are copied as
                                    // stored. Nothing is computed or checked against other fields
                                    // here.
                                    _job.Units = Db.ToDecimal(_j["units"]);
                                    _job.JobRate = Db.ToDecimal(_j["job_rate"]);
                                    _job.IsFixed = Db.ToString(_j["is_fixed"]);
                                    _job.DiscValue = Db.ToDecimal(_j["disc_value"]);
                                    _job.DiscAmount = Db.ToDecimal(_j["disc_amount"]);
                                    _job.TotalAmount = Db.ToDecimal(_j["total_amount"]);
                                    _job.TaxId = Db.ToInteger(_j["tax_id"]);
                                    _job.TaxAmount = Db.ToDecimal(_j["tax_amount"]);
                                    // The bill-to id and the default bill-to a few lines below
                                    // come from separate columns, bill_to and default_bill_to.
                                    _job.BillToId = Db.ToInteger(_j["bill_to"]);
                                    _job.TaxPercent = Db.ToDecimal(_j["tax_percent"]);
                                    _job.IsFixedRate = Db.ToString(_j["is_fixed_rate"]);
                                    _job.DefaultRate = Db.ToDecimal(_j["default_rate"]);
                                    _job.Hours = Db.ToInteger(_j["hours"]);
                                    _job.SACCode = Db.ToString(_j["sac_code"]);

                                    // The bill number, date, amount, charge and total describe a
                                    // bill held on the job row, and they are copied without
                                    // change.
                                    _job.DefaultBillTo = Db.ToInteger(_j["default_bill_to"]);
                                    _job.BillNo = Db.ToString(_j["bill_no"]);
                                    _job.BillDate = Db.ToString(_j["bill_date"]);
                                    _job.BillAmount = Db.ToDecimal(_j["bill_amount"]);
                                    _job.BillCharge = Db.ToDecimal(_j["bill_charge"]);
                                    _job.BillTotal = Db.ToDecimal(_j["bill_total"]);



                                    // The job goes into the complaint's Jobs list, not the card's,
                                    // so callers must look in both places to see every job on a
                                    // card.
                                    _c.Jobs.Add(_job);
                                }
                            }
                            // The complaint is added only after its observations, images and jobs
                            // are attached.
                            _objres.Complaints.Add(_c);
                        }
                    }
                    // custome complaint observations
                    _foundRows = ds.Tables[6].Select(string.Format("jobcard_id={0} AND is_cust_complaint='N'", _objres.JobCardId));
                    if (_foundRows != null && _foundRows.Any())
                    {
                        foreach (DataRow _r2 in _foundRows)
                        {
                            M_JobCardComplaint _c = new M_JobCardComplaint();
                            _c.IsCustomerComplaint = Db.ToString(_r2["is_cust_complaint"]);
                            _c.JobCardComplaintId = Db.ToInteger(_r2["jobcard_complaint_id"]);
                            _c.ComplaintGroupId = Db.ToInteger(_r2["cust_complaint_group_id"]);
                            _c.ComplaintId = Db.ToInteger(_r2["cust_complaint_id"]);
                            _c.ComplaintGroupName = Db.ToString(_r2["customer_complaint_group"]);
                            _c.ComplaintName = Db.ToString(_r2["customer_complaint"]);
                            _c.IsRepeatComplaint = Db.ToString(_r2["repeat_compl"]);
                            // The observation is read from the same row as its complaint, so each
                            // complaint built here holds exactly one observation.
                            M_JobCardComplaintObservation _o = new M_JobCardComplaintObservation();
                            _o.JobCardComplaintObservationId = Db.ToInteger(_r2["jobcard_observation_id"]);
                            _o.ActComplaintId = Db.ToInteger(_r2["act_complaint_id"]);
                            _o.ActComplaint = Db.ToString(_r2["actual_complaint"]);
                            _o.ObservationId = Db.ToInteger(_r2["observation_id"]);
                            _o.Observation = Db.ToString(_r2["observation"]);
                            _o.Remarks = Db.ToString(_r2["remarks"]);
                            // This is the only observation these complaints carry. No images or
                            // jobs are attached to them.
                            _c.Observations.Add(_o);
                            // Because this block runs after the set 1 loop, Complaints lists the
                            // set 1 complaints first and then these.
                            _objres.Complaints.Add(_c);
                        }
                    }
                    // All jobs of the card are read again here. The test inside the loop keeps
                    // only those not tied to a complaint.
                    _foundRows = ds.Tables[2].Select("jobcard_id=" + _objres.JobCardId);
                    if (_foundRows != null && _foundRows.Any())
                    {
                        foreach (DataRow _j in _foundRows)
                        {
                            // Only jobs whose complaint id converts to 0 land here. Jobs with a
                            // nonzero complaint id were already attached to their complaint above,
                            // so no job is listed twice.
                            if (Db.ToInteger(_j["jobcard_complaint_id"]) == 0)
                            {
                                M_ServiceStage2Job _job = new M_ServiceStage2Job();
                                _job.JobId = Db.ToInteger(_j["srv_jobcard_job_dtl_id"]);
                                _job.OperationCodeId = Db.ToInteger(_j["operation_code_id"]);
                                _job.JobDescriptionId = Db.ToInteger(_j["job_description_id"]);
                                _job.Sublet = Db.ToString(_j["sublet"]);
                                _job.SubletId = Db.ToInteger(_j["sublet_id"]);
                                // This uses the same per-job OE lookup as the complaint jobs
                                // above. Any change to how OE values are read must be made in both
                                // places.
                                DataRow _oeRow = ds.Tables[3].Select("jobcard_id=" + _objres.JobCardId + " AND srv_jobcard_job_dtl_id=" + _job.JobId).FirstOrDefault();
                                // When no OE row matches, _oeRow is null and the OE fields are
                                // blanked. When several match, only the first is used. The tyre or
                                // make-group choice works as in the complaint jobs above.
                                if (_oeRow != null)
                                {
                                    if (DBNull.Value.Equals(_oeRow["tyre_type_id"]))
                                    {
                                        _job.OERelated = "Y";
                                        _job.OEItemTypeId = Db.ToInteger(_oeRow["make_group_id"]);
                                    }
                                    else
                                    {
                                        _job.OERelated = "T";
                                        _job.OEItemTypeId = Db.ToInteger(_oeRow["tyre_type_id"]);
                                    }
                                    _job.OEMakeId = Db.ToInteger(_oeRow["make_id"]);
                                    _job.OEDescription = Db.ToString(_oeRow["labour_description"]);
                                    _job.OESerialNo = Db.ToString(_oeRow["serial_no"]);
                                }
                                else
                                {
                                    _job.OERelated = "";
                                    _job.OEItemTypeId = 0;
                                    _job.OEMakeId = 0;
                                    _job.OEDescription = "";
                                    _job.OESerialNo = "";
                                }
                                // Pricing and tax values are copied as stored, the same as for
                                // complaint jobs.
                                _job.Units = Db.ToDecimal(_j["units"]);
                                _job.JobRate = Db.ToDecimal(_j["job_rate"]);
                                _job.IsFixed = Db.ToString(_j["is_fixed"]);
                                _job.DiscValue = Db.ToDecimal(_j["disc_value"]);
                                _job.DiscAmount = Db.ToDecimal(_j["disc_amount"]);
                                _job.TotalAmount = Db.ToDecimal(_j["total_amount"]);
                                _job.TaxId = Db.ToInteger(_j["tax_id"]);
                                _job.TaxAmount = Db.ToDecimal(_j["tax_amount"]);
                                _job.BillToId = Db.ToInteger(_j["bill_to"]);
                                _job.TaxPercent = Db.ToDecimal(_j["tax_percent"]);
                                _job.IsFixedRate = Db.ToString(_j["is_fixed_rate"]);
                                _job.DefaultRate = Db.ToDecimal(_j["default_rate"]);
                                _job.Hours = Db.ToInteger(_j["hours"]);
                                _job.SACCode = Db.ToString(_j["sac_code"]);

                                // The bill fields are copied in the same order as for complaint
                                // jobs, so the two mappings stay in step.
                                _job.DefaultBillTo = Db.ToInteger(_j["default_bill_to"]);
                                _job.BillNo = Db.ToString(_j["bill_no"]);
                                _job.BillDate = Db.ToString(_j["bill_date"]);
                                _job.BillAmount = Db.ToDecimal(_j["bill_amount"]);
                                _job.BillCharge = Db.ToDecimal(_j["bill_charge"]);
                                _job.BillTotal = Db.ToDecimal(_j["bill_total"]);

                                // Card-level jobs go into _objres.Jobs. Jobs tied to a complaint
                                // were placed under that complaint instead.
                                _objres.Jobs.Add(_job);
                            }
                        }
                    }
                    // parts
                    _foundRows = ds.Tables[4].Select("jobcard_id=" + _objres.JobCardId);
                    // Parts are attached to the card as a whole, not to a complaint or a job.
                    if (_foundRows != null && _foundRows.Any())
                    {
                        // Each part row becomes one part, appended in the order Select returns the
                        // rows.
                        foreach (DataRow _p in _foundRows)
                        {
                            M_ServiceStage2Part _part = new M_ServiceStage2Part();
                            _part.JobcardPartDtlId = Db.ToInteger(_p["srv_jobcard_part_dtl_id"]);
                            // The detail-row id comes from srv_jobcard_part_dtl_id, and PartId
                            // from srv_jobcard_part_id.
                            _part.PartId = Db.ToInteger(_p["srv_jobcard_part_id"]);
                            _part.QTY = Db.ToDecimal(_p["qty"]);
                            _part.IsLocal = Db.ToString(_p["is_local"]);
                            _part.PartCode = Db.ToString(_p["code"]);
                            // PartNo takes the name column and PartCode the code column. The two
                            // properties are filled from different columns.
                            _part.PartNo = Db.ToString(_p["name"]);
                            _part.PartDescription = Db.ToString(_p["description"]);
                            _part.IsLocal = Db.ToString(_p["is_local"]);
                            // Selling price and MRP are read from separate columns. No price is
                            // derived here.
                            _part.SellingPrice = Db.ToDecimal(_p["sell_price"]);
                            _part.MRP = Db.ToDecimal(_p["mrp"]);
                            _part.TaxId = Db.ToInteger(_p["tax_id"]);
                            _part.TaxAmount = Db.ToDecimal(_p["tax_amount"]);
                            _part.DiscValue = Db.ToDecimal(_p["disc_value"]);
                            _part.Discount = Db.ToDecimal(_p["disc_amount"]);
                            _part.IsFixed = Db.ToString(_p["is_fixed"]);
                            _part.TotalAmount = Db.ToDecimal(_p["total_amount"]);
                            _part.TaxPercent = Db.ToDecimal(_p["tax_percent"]);
                            _part.BillToId = Db.ToInteger(_p["bill_to"]);
                            _part.DefaultBillTo = Db.ToInteger(_p["default_bill_to"]);
                            _part.HSNCode = Db.ToString(_p["hsn_code"]);
                            // The is_zalbevan flag is kept as the string read from the row.
                            _part.IsZalbevan = Db.ToString(_p["is_zalbevan"]);
                            _part.MinOrderQty = Db.ToDecimal(_p["min_order_qty"]);
                            // Stock units are converted to an integer, while quantity and minimum
                            // order quantity are decimals.
                            _part.StockUnits = Db.ToInteger(_p["stock_units"]);
                            _objres.Parts.Add(_part);
                        }
                    }
                    // checklist
                    _foundRows = ds.Tables[5].Select(string.Format("jobcard_id={0}", _objres.JobCardId));
                    if (_foundRows != null && _foundRows.Any())
                    {
                        foreach (DataRow _r2 in _foundRows)
                        {
                            // The checklist is returned only as the ids of the checklist items on
                            // this card.
                            _objres.CheckList.Add(Db.ToInteger(_r2["gen_chklst_id"]));
                        }
                    }
                    // accessories
                    _foundRows = ds.Tables[7].Select(string.Format("jobcard_id={0}", _objres.JobCardId));
                    if (_foundRows != null && _foundRows.Any())
                    {
                        foreach (DataRow _r2 in _foundRows)
                        {
                            // Each accessory row becomes one accessory, whose images are collected
                            // before it is added to the card.
                            M_JobcardAccessory _acc = new M_JobcardAccessory();
                            _acc.JobcardAccessoryId = Db.ToInteger(_r2["srv_jobcard_accessories_id"]);
                            _acc.MaterialId = Db.ToInteger(_r2["material_id"]);
                            _acc.MaterialCode = Db.ToString(_r2["material_code"]);
                            _acc.MaterialName = Db.ToString(_r2["material_name"]);
                            // Accessory images are matched on both the card id and the accessory
                            // id, from the same image set 8 as complaint images.
                            DataRow[] _foundImages = ds.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_accessories_id={1}", _objres.JobCardId, _acc.JobcardAccessoryId));
                            if (_foundImages != null && _foundImages.Any())
                            {
                                foreach (DataRow _r3 in _foundImages)
                                {
                                    // Empty image names are skipped here, the same as for
                                    // complaint images, so no URL is built without a file name.
                                    _modelImage = Db.ToString(_r3["image_name"]);
                                    if (!string.IsNullOrEmpty(_modelImage))
                                    {
                                        M_JobcardImage _jc = new M_JobcardImage();
                                        _jc.Id = Db.ToInteger(_r3["srv_jobcard_file_id"]);
                                        // The accessory template is filled with company id, dealer
                                        // id and file name, in the same order as the complaint
                                        // template.
                                        _jc.ImageUrl = string.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, _modelImage);
                                        _acc.Images.Add(_jc);
                                    }
                                }
                            }
                            // The accessory is added after its images are attached.
                            _objres.Accessories.Add(_acc);
                        }
                    }
                    // Fuel images are picked from set 8 by context 'F' and use the accessory path
                    // template, not the complaint template.
                    DataRow[] _foundFuelImages = ds.Tables[8].Select(string.Format("jobcard_id={0} AND context='F'", _objres.JobCardId));
                    // Fuel images are matched on the card id and context only, not on any
                    // complaint or accessory id.
                    if (_foundFuelImages != null && _foundFuelImages.Any())
                    {
                        foreach (DataRow _r3 in _foundFuelImages)
                        {
                            // The shared image-name string is overwritten again before it is
                            // tested, so names from accessory images do not carry over.
                            _modelImage = Db.ToString(_r3["image_name"]);
                            if (!string.IsNullOrEmpty(_modelImage))
                            {
                                M_JobcardImage _jc = new M_JobcardImage();
                                _jc.Id = Db.ToInteger(_r3["srv_jobcard_file_id"]);
                                _jc.ImageUrl = string.Format(Common.Common.JobcardAccGetPath, request.CompanyId, request.DealerId, _modelImage);
                                // Fuel images go into the card's FuelImages list, apart from
                                // accessory and complaint images.
                                _objres.FuelImages.Add(_jc);
                            }
                        }
                    }
                    // service history
                    _foundRows = ds.Tables[9].Select(string.Format("chasis_no='{0}'", _objres.ChasisNo));
                    if (_foundRows != null && _foundRows.Any())
                    {
                        foreach (DataRow _r2 in _foundRows)
                        {
                            M_ServiceHistory _hist = new M_ServiceHistory();
                            // Each history row keeps its own jobcard_id, which may differ from the
                            // id of the card it is attached to.
                            _hist.JobcardId = Db.ToInteger(_r2["jobcard_id"]);
                            _hist.JobType = Db.ToString(_r2["job_type"]);
                            _hist.ServiceType = Db.ToString(_r2["service_type"]);
                            _hist.ServiceSubType = Db.ToString(_r2["service_subtype"]);
                            _hist.ServiceDate = Db.ToString(_r2["service_date"]);
                            _hist.ServiceHours = Db.ToInteger(_r2["service_hours"]);
                            _hist.JobcardNo = Db.ToString(_r2["jobcard_no"]);
                            _hist.InvoiceNo = Db.ToString(_r2["invoice_no"]);
                            _hist.InvoiceDate = Db.ToString(_r2["invoice_date"]);
                            _hist.InvoiceAmount = Db.ToDecimal(_r2["invoice_amount"]);
                            // History entries are appended in the order Select returns them. No
                            // sorting by date is done here.
                            _objres.History.Add(_hist);
                        }
                    }
                    // assign to
                    _foundRows = ds.Tables[10].Select(string.Format("jobcard_id={0}", _objres.JobCardId));
                    if (_foundRows != null && _foundRows.Any())
                    {
                        foreach (DataRow _r2 in _foundRows)
                        {
                            // Each matching row adds one id, so a mechanic repeated in set 10
                            // appears more than once in the list.
                            _objres.Mechanic.Add(Db.ToInteger(_r2["mechanic_id"]));
                        }
                    }
                    // The card is added only after every child set has been read for it.
                    objreslist.Add(_objres);
                }
            }
            // Callers get null when no card rows came back, or else one entry per row of set 0.
            return objreslist;
        }

        /// <summary>
        /// Builds the short list view from set 0 only. No child sets are read, so the complaints,
        /// jobs, parts and other collections are not filled in here.
        /// </summary>
        public List<M_GetServiceJobCardsListResponse> GetServiceJobCardsList(M_Get_JobCards_Request request)
        {
            // As in the full load, the result is null when no rows come back, not an empty list.
            List<M_GetServiceJobCardsListResponse> objreslist = null;
            // The list procedure takes six parameters: the five the full load passes, plus one
            // more.
            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[3] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[4] = new DbParam("@search", request.Search, SqlDbType.VarChar);
            // This sixth parameter is passed only by the list procedure, not by the full load. Its
            // name and type must match usp_api_service_get_job_cards_lst.
            param[5] = new DbParam("@isTofOrderPlaced", request.IsTofOrderPlaced, SqlDbType.VarChar);
            // Only set 0 is read from this result. Any further sets the procedure returns are
            // ignored.
            DataSet ds = Db.GetDataSet("usp_api_service_get_job_cards_lst", param);
            // Like the full load, this returns null unless set 0 has at least one row.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The list exists only when rows are present, which keeps the null-on-empty rule.
                objreslist = new List<M_GetServiceJobCardsListResponse>();
                // Holds the model image name from each row. It is overwritten before each use.
                string _modelImage = "";
                // Each row of set 0 becomes one list item, in row order.
                foreach (DataRow _r in ds.Tables[0].Rows)
                {
                    // The list model carries a subset of the card fields, mapped from the same
                    // column names the full load uses.
                    M_GetServiceJobCardsListResponse _objres = new M_GetServiceJobCardsListResponse();
                    // Card id, number, status and customer fields are read from the same column
                    // names as in the full load.
                    _objres.JobCardId = Db.ToInteger(_r["srv_jobcard_id"]);
                    _objres.JobCardNo = Db.ToString(_r["jobcard_no"]);
                    _objres.IsInside = Db.ToString(_r["is_inside"]);
                    _objres.Stage = Db.ToString(_r["jobcard_status"]);
                    _objres.CustomerId = Db.ToInteger(_r["cust_id"]);
                    _objres.CustomerName = Db.ToString(_r["customer_name"]);
                    _objres.FatherName = Db.ToString(_r["fathername"]);
                    _objres.StateId = Db.ToInteger(_r["state_id"]);
                    _objres.DistrictId = Db.ToInteger(_r["district_id"]);
                    _objres.TehsilId = Db.ToInteger(_r["tehsil_id"]);
                    _objres.VillageId = Db.ToInteger(_r["village_id"]);
                    _objres.State = Db.ToString(_r["state"]);
                    _objres.District = Db.ToString(_r["district"]);
                    _objres.Tehsil = Db.ToString(_r["tehsil"]);
                    _objres.Village = Db.ToString(_r["village"]);
                    _objres.Address = Db.ToString(_r["address"]);
                    _objres.JobCardDate = Db.ToString(_r["job_date"]);
                    _objres.JobCardExDelDate = Db.ToString(_r["exp_del_date"]);
                    _objres.JobCardCloseDate = Db.ToString(_r["jobcard_close_date"]);
                    // The vehicle identifiers are read as strings, as in the full load.
                    _objres.ChasisNo = Db.ToString(_r["chasis_no"]);
                    _objres.EngineNo = Db.ToString(_r["engine_no"]);
                    _objres.RegistrationNo = Db.ToString(_r["veh_reg_no"]);
                    _objres.ModelNo = Db.ToString(_r["model_code"]);
                    _objres.ModelName = Db.ToString(_r["name"]);
                    // The image name is overwritten for each row before the fallback test below.
                    _modelImage = Db.ToString(_r["model_image"]);
                    // Uses the same fallback as the full load: the default image when no model
                    // image name is stored.
                    _objres.ModelImage = _modelImage != "" ? Common.Common.ModelImageGetPath + _modelImage : Common.Common.DefaultModelImage;
                    _objres.CustomerPhoneNo = Db.ToString(_r["mob_number"]);
                    // The repair-along-service flag is converted with Db.ToBoolean, as in the full
                    // load.
                    _objres.isRepairAlongService = Db.ToBoolean(_r["isRepairAlongService"]);
                    // PDI hours come only from the list procedure. The full load does not read a
                    // pdi_hours column.
                    _objres.PDIHours = Db.ToInteger(_r["pdi_hours"]);
                    _objres.JobType = Db.ToInteger(_r["job_type_id"]);
                    // Each item is added once its fields are mapped. No child collections are
                    // filled in this method.
                    objreslist.Add(_objres);
                }
            }
            // Callers get null when no rows came back, or else one item per row of set 0.
            return objreslist;
        }
    }
}
