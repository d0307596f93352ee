/*
 * Runs stored procedures through the shared Db helper and maps their result tables into presales
 * models. It covers saving follow-up discussions, loading today's follow-ups and the discussion
 * history, saving and reporting employee targets, and listing zero-enquiry and no-show
 * notifications. Most methods build a DbParam array, call Db.GetDataSet or Db.GetDataRow, copy a
 * "result" column from the first row into the caller's ref output, and map rows only when that
 * value is positive. SaveFollowupDiscussion calls GetSalesmgrdetails once for each returned row
 * whose notify_mgr is "1", so that row's push message goes to the sales manager.
 * SaveFollowupDiscussion, GetTodayFollowups, GetZeroEnquiryList and GetNoShowList catch and log
 * exceptions and return null, while the other methods let database exceptions reach their caller.
 */
#region --------------------------------------------- USING ---------------------------------------------

using log4net;
using log4net.Config;
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Presales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Configuration;
using System.Xml.Serialization;
using static Zalbevan.CDMS.Common.Common;
using System.Net.Mail;
using System.Net.Mime;
using Zalbevan.CDMS.BusinessModel.Master;
using M_ProspectFollowUp_Result = Zalbevan.CDMS.BusinessModel.Presales.M_ProspectFollowUp_Result;
using M_Followup_Discussion = Zalbevan.CDMS.BusinessModel.Presales.M_Followup_Discussion;
using M_Get_Followup_Discussion_Request = Zalbevan.CDMS.BusinessModel.Presales.M_Get_Followup_Discussion_Request;
using M_Save_Followup_Discussion_Request = Zalbevan.CDMS.BusinessModel.Presales.M_Save_Followup_Discussion_Request;
using M_Save_Followup_Discussion = Zalbevan.CDMS.BusinessModel.Presales.M_Save_Followup_Discussion;
using SalesManagerEmployee = Zalbevan.CDMS.BusinessModel.Master.SalesManagerEmployee;
using M_PushMessage = Zalbevan.CDMS.BusinessModel.Presales.M_PushMessage;
using M_Prospect = Zalbevan.CDMS.BusinessModel.Sync.M_Prospect;

#endregion

namespace Zalbevan.CDMS.Repository.Implementations.Presales
{
    /// <summary>
    /// CDMS: Repository - EnquiryManagement.
    /// </summary>
    public partial class EnquiryManagementRepository : IEnquiryManagementRepository
    {
        /// <summary>
        /// Sends every discussion in the request to usp_api_save_followup_discussion as one
        /// table-valued parameter, together with the user, branch, dealer and company ids. The
        /// first row of table 0 supplies the overall result written to output. When that result is
        /// positive, each row of table 1 becomes a result entry carrying a ready-to-send push
        /// message. Returns null when the dataset is empty, when the result is zero or negative, or
        /// when any step throws. If the dataset has no rows, output keeps the value the caller
        /// passed in.
        /// </summary>
        public List<M_ProspectFollowUp_Result> SaveFollowupDiscussion(M_Save_Followup_Discussion_Request discussion, ref int output)
        {
            try
            {
                // Stays null unless the procedure reports a positive result, so callers must
                // handle null as well as an empty list.
                List<M_ProspectFollowUp_Result> Discussion_Result = null;
                DataTable tblFollowupDiscussion = new DataTable();
                // Rows.Add below fills these columns by position, so the order of its values must
                // follow this column order exactly. The whole table is what the procedure receives
                // through @tbl_followup.
                tblFollowupDiscussion.Columns.AddRange(new DataColumn[] {
                    new DataColumn("enquiry_id", typeof(int)),
                    new DataColumn("visit_date", typeof(DateTime)),
                    new DataColumn("next_followup_date", typeof(DateTime)),
                    new DataColumn("exp_delivery_date", typeof(DateTime)),
                    new DataColumn("discussion", typeof(string)),
                    new DataColumn("sync_id", typeof(long))});
                // A null Discussions collection makes this foreach throw; the catch then logs it
                // and the method returns null. An empty collection sends an empty table.
                foreach (M_Save_Followup_Discussion Discussion in discussion.Discussions)
                {
                    // Each date goes through FormatDateNull, from the DD_MM_YYYY input format to
                    // FullDateDB, before it lands in a DateTime column. A value the DataTable
                    // cannot convert to DateTime makes Rows.Add throw, which ends in the catch.
                    tblFollowupDiscussion.Rows.Add(
                        Discussion.EnquiryId,
                        Common.Common.FormatDateNull(Discussion.VisitDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        Common.Common.FormatDateNull(Discussion.NextFollowupDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        Common.Common.FormatDateNull(Discussion.ExpDeliveryDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        Discussion.Discussion,
                        Discussion.SyncId
                    );
                }
                DbParam[] _params = new DbParam[5];
                _params[0] = new DbParam("@user_id", discussion.UserId, SqlDbType.Int);
                _params[1] = new DbParam("@branch_id", discussion.BranchId, SqlDbType.Int);
                _params[2] = new DbParam("@dealer_id", discussion.DealerId, SqlDbType.Int);
                _params[3] = new DbParam("@company_id", discussion.CompanyId, SqlDbType.Int);
                // Structured marks the DataTable as a table-valued parameter rather than a scalar.
                _params[4] = new DbParam("@tbl_followup", tblFollowupDiscussion, SqlDbType.Structured);
                DataSet dsResult = Db.GetDataSet("usp_api_save_followup_discussion", _params);
                // The status row must exist before reading "result". Without this guard, an empty
                // first table would throw on Rows[0].
                if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
                {
                    // Only the first row of table 0 is read for the overall result. Any further
                    // rows in that table are ignored.
                    output = Db.ToInteger(dsResult.Tables[0].Rows[0]["result"]);
                    if (output > 0)
                    {
                        Discussion_Result = new List<M_ProspectFollowUp_Result>();
                        // Per-enquiry rows come from the second result table, and its presence is
                        // not checked. If the procedure returns only one table, this index throws
                        // and the method returns null through the catch.
                        foreach (DataRow row in dsResult.Tables[1].Rows)
                        {
                            M_ProspectFollowUp_Result _saveProspectResponse = new M_ProspectFollowUp_Result();

                            // Each row carries its own result, status and message, plus the
                            // sync_id that was sent in the input table, next to the overall output
                            // value.
                            _saveProspectResponse.Result = Db.ToInteger(row["result"]);
                            _saveProspectResponse.Status = Db.ToInteger(row["status"]);
                            _saveProspectResponse.Message = Db.ToString(row["message"]);
                            _saveProspectResponse.SyncId = Db.ToLong(row["sync_id"]);
                            // This prospect snapshot becomes the Details payload of the push
                            // message built below. It is not returned in any other way.
                            M_Prospect _followup = new M_Prospect();
                            _followup.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                            _followup.NotificationId = Db.ToInteger(row["notify_id"]);
                            _followup.ProspectCode = Db.ToString(row["enquiry_no"]);
                            _followup.CustomerName = Db.ToString(row["customer_name"]);
                            _followup.FatherName = Db.ToString(row["fathername"]);
                            _followup.Mobile = Db.ToString(row["mob_number"]);
                            _followup.Status = Db.ToString(row["current_status"]);
                            _followup.VillageId = Db.ToInteger(row["village_id"]);
                            _followup.Village = Db.ToString(row["village"]);
                            _followup.City = Db.ToString(row["city"]);
                            _followup.ProspectDate = Db.ToString(row["enquiry_date"]);
                            _followup.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                            _followup.ModelName = Db.ToString(row["model_name"]);
                            string modelImage = Db.ToString(row["model_image"]);
                            // An empty model_image falls back to DefaultModelImage; otherwise the
                            // file name is appended to ModelImageGetPath. For example, "x.png"
                            // yields ModelImageGetPath + "x.png".
                            _followup.ModelImage = (modelImage != "" ? ModelImageGetPath + modelImage : DefaultModelImage);
                            _followup.IsAssigned = Db.ToString(row["is_assigned"]);
                            _followup.AssignedBy = Db.ToString(row["assigned_by"]);
                            _followup.SalesmanId = Db.ToInteger(row["salesman_id"]);
                            _followup.SalesmanName = Db.ToString(row["salesman_name"]);
                            _followup.ModelId = Db.ToInteger(row["mst_model_id"]);
                            _followup.LanguageId = Db.ToInteger(row["mst_language_id"]);
                            _followup.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                            _followup.CurrentStage = Db.ToString(row["current_stage"]);
                            _followup.AadharNumber = Db.ToString(row["aadhar_number"]);
                            _followup.FollowupDate = Db.ToString(row["next_visit_date"]);
                            _followup.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                            _followup.CCStatus = Db.ToString(row["call_center_status"]);
                            _followup.CCDate = Db.ToString(row["agent_contact_date"]);
                            _followup.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                            _followup.CCAddInfo = Db.ToString(row["remarks"]);
                            _followup.CCRejectReason = Db.ToString(row["reject_reason"]);
                            modelImage = Db.ToString(row["file_name"]);
                            // The audio path formats NPCCRetPath with the company and dealer ids
                            // from the request, not from the row, and appends file_name. An empty
                            // file_name leaves AudioFile as "".
                            _followup.AudioFile = (modelImage != "" ? String.Format(NPCCRetPath, discussion.CompanyId, discussion.DealerId) + modelImage : "");
                            // Sales order, allotment, challan, invoice and tractor fields are
                            // always blank in this payload; none of them are read from the row.
                            _followup.SalesOrderCode = "";
                            _followup.SalesOrderTime = "";
                            _followup.AllotmentCode = "";
                            _followup.AllotmentTime = "";
                            _followup.DeliveryChallanCode = "";
                            _followup.DeliveryChallanTime = "";
                            _followup.InvoiceCode = "";
                            _followup.InvoiceTime = "";
                            _followup.AllotmentTractorChasisNo = "";
                            _followup.AllotmentTractorEngineNo = "";
                            _followup.AllotmentTractorColour = "";
                            _followup.AllotmentTractorModel = "";
                            // Kept as a string because the branch below compares it with "1".
                            _followup.notify_mgr = Db.ToString(row["notify_mgr"]);

                            // The employee's device key is the default push target. The manager
                            // branch may replace it.
                            _saveProspectResponse.DeviceKey = Db.ToString(row["emp_device_key"]);
                            _saveProspectResponse.ModelName = _followup.ModelName;
                            _saveProspectResponse.FollowupDate = _followup.FollowupDate;
                            _saveProspectResponse.CustomerName = _followup.CustomerName;
                            // Only the exact string "1" routes the notification to the sales
                            // manager. Any other value, including an empty string, sends it to the
                            // employee device key read from the row.
                            if (_followup.notify_mgr == "1")
                            {
                                // Makes one extra database call per row that needs a manager.
                                // GetSalesmgrdetails returns a new object even when it finds no
                                // rows, so this null check always passes. In that case the device
                                // token keeps whatever value a new SalesManagerEmployee starts
                                // with.
                                SalesManagerEmployee sales_mgr = GetSalesmgrdetails(discussion.UserId);
                                if (sales_mgr != null)
                                {
                                    M_PushMessage message_salesmgr = new M_PushMessage();
                                    _followup.Info = Db.ToString(row["nc_content"]);
                                    message_salesmgr.devicekey = sales_mgr.salesmgr_devicetoken;
                                    message_salesmgr.Type = Db.ToInteger(row["nc_type"]);
                                    message_salesmgr.Details = _followup;
                                    _saveProspectResponse.PushMessage = message_salesmgr;
                                    // Overwrites DeviceKey with the manager's token, so the
                                    // response's DeviceKey and the push message target stay the
                                    // same.
                                    _saveProspectResponse.DeviceKey = message_salesmgr.devicekey;
                                }

                            }
                            else
                            {
                                // Every row that is not routed to a manager gets a message aimed
                                // at emp_device_key.
                                M_PushMessage message = new M_PushMessage();
                                _followup.Info = Db.ToString(row["nc_content"]);
                                // DeviceKey still holds emp_device_key here, so the message and
                                // the response point to the same device.
                                message.devicekey = _saveProspectResponse.DeviceKey;
                                message.Type = Db.ToInteger(row["nc_type"]);
                                message.Details = _followup;
                                _saveProspectResponse.PushMessage = message;
                                _saveProspectResponse.DeviceKey = message.devicekey;
                            }

                            Discussion_Result.Add(_saveProspectResponse);

                        }
                    }
                }
                // The list can be empty if table 1 has no rows even though the result was
                // positive.
                return Discussion_Result;
            }
            catch (Exception ex)
            {
                // After logging, control falls through to return null. By then output may already
                // hold the result value read from the first table.
                log.Error("Error in SaveFollowupDiscussion", ex);
            }
            return null;
        }
        /// <summary>
        /// Runs usp_enh_get_sales_mgr_by_salesmen for the given user and copies the name, phone,
        /// device key and salesmen columns. It never returns null: with no rows it returns a new
        /// object whose fields were never set. There is no try/catch, so database errors reach the
        /// caller; inside SaveFollowupDiscussion they land in its catch.
        /// </summary>
        public SalesManagerEmployee GetSalesmgrdetails(int user_id)
        {
            SalesManagerEmployee salesManagerEmployee = new SalesManagerEmployee();
            DbParam[] prm = new DbParam[1];
            prm[0] = new DbParam("@userId", user_id, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_enh_get_sales_mgr_by_salesmen", prm);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Each row overwrites the same object, so the last row wins. With two rows, only
                // the second manager's details are returned.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    salesManagerEmployee.salesmgr_name = Db.ToString(row["name"]);
                    salesManagerEmployee.salesmgr_phone = Db.ToString(row["phone"]);
                    salesManagerEmployee.salesmgr_devicetoken = Db.ToString(row["device_key"]);
                    salesManagerEmployee.salesmen = Db.ToString(row["salesmen"]);
                }
            }
            return salesManagerEmployee;

        }

        /// <summary>
        /// Loads follow-ups for a whole company from usp_api_get_today_followups. Each row becomes
        /// a result whose push message targets that row's employee device key. There is no manager
        /// routing here. Returns null when there are no rows or when an error is logged.
        /// </summary>
        public List<M_ProspectFollowUp_Result> GetTodayFollowups(int company_id)
        {
            List<M_ProspectFollowUp_Result> lstFu = null;
            try
            {
                DbParam[] parameters = new DbParam[1];
                parameters[0] = new DbParam("@company_id", company_id, SqlDbType.Int);
                // This call passes WebServiceTimeout, unlike the per-user calls in this class,
                // which use the Db default.
                DataSet dsFu = Db.GetDataSet("usp_api_get_today_followups", parameters, Common.Common.WebServiceTimeout);

                if (dsFu != null && dsFu.Tables.Count > 0 && dsFu.Tables[0].Rows.Count > 0)
                {
                    lstFu = new List<M_ProspectFollowUp_Result>();
                    foreach (DataRow row in dsFu.Tables[0].Rows)
                    {
                        M_ProspectFollowUp_Result _followup = new M_ProspectFollowUp_Result();
                        M_Prospect prospect = new M_Prospect();
                        prospect.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                        prospect.NotificationId = Db.ToInteger(row["notify_id"]);
                        prospect.ProspectCode = Db.ToString(row["enquiry_no"]);
                        prospect.CustomerName = Db.ToString(row["customer_name"]);
                        prospect.FatherName = Db.ToString(row["fathername"]);
                        prospect.Mobile = Db.ToString(row["mob_number"]);
                        prospect.Status = Db.ToString(row["current_status"]);
                        prospect.VillageId = Db.ToInteger(row["village_id"]);
                        prospect.Village = Db.ToString(row["village"]);
                        // City is read from the "district" column here, while
                        // SaveFollowupDiscussion reads a "city" column for the same property.
                        prospect.City = Db.ToString(row["district"]);
                        prospect.ProspectDate = Db.ToString(row["enquiry_date"]);
                        prospect.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                        prospect.ModelName = Db.ToString(row["model_name"]);
                        string modelImage = Db.ToString(row["model_image"]);
                        prospect.ModelImage = (modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage);
                        prospect.IsAssigned = Db.ToString(row["is_assigned"]);
                        prospect.AssignedBy = Db.ToString(row["assigned_by"]);
                        prospect.SalesmanId = Db.ToInteger(row["salesman_id"]);
                        prospect.SalesmanName = Db.ToString(row["salesman_name"]);
                        prospect.ModelId = Db.ToInteger(row["mst_model_id"]);
                        prospect.LanguageId = Db.ToInteger(row["mst_language_id"]);
                        prospect.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                        prospect.CurrentStage = Db.ToString(row["current_stage"]);
                        prospect.AadharNumber = Db.ToString(row["aadhar_number"]);
                        prospect.FollowupDate = Db.ToString(row["next_visit_date"]);
                        prospect.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                        prospect.CCStatus = Db.ToString(row["call_center_status"]);
                        prospect.CCDate = Db.ToString(row["agent_contact_date"]);
                        prospect.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                        prospect.CCAddInfo = Db.ToString(row["remarks"]);
                        prospect.CCRejectReason = Db.ToString(row["reject_reason"]);
                        modelImage = Db.ToString(row["file_name"]);
                        // The request carries only a company id, so the audio path uses the
                        // company and dealer ids stored on each row. An empty file_name gives "".
                        prospect.AudioFile = (modelImage != "" ? String.Format(Common.Common.NPCCRetPath, Db.ToInteger(row["adm_company_id"]), Db.ToInteger(row["adm_dealer_id"])) + modelImage : "");
                        prospect.SalesOrderCode = "";
                        prospect.SalesOrderTime = "";
                        prospect.AllotmentCode = "";
                        prospect.AllotmentTime = "";
                        prospect.DeliveryChallanCode = "";
                        prospect.DeliveryChallanTime = "";
                        prospect.InvoiceCode = "";
                        prospect.InvoiceTime = "";
                        prospect.AllotmentTractorChasisNo = "";
                        prospect.AllotmentTractorEngineNo = "";
                        prospect.AllotmentTractorColour = "";
                        prospect.AllotmentTractorModel = "";
                        _followup.DeviceKey = Db.ToString(row["emp_device_key"]);
                        _followup.ModelName = prospect.ModelName;
                        _followup.FollowupDate = prospect.FollowupDate;
                        _followup.CustomerName = prospect.CustomerName;
                        // Every row builds its own message object that wraps its own prospect
                        // snapshot, with nc_content as Info and nc_type as Type.
                        M_PushMessage message = new M_PushMessage();
                        prospect.Info = Db.ToString(row["nc_content"]);
                        message.devicekey = _followup.DeviceKey;
                        message.Type = Db.ToInteger(row["nc_type"]);
                        message.Details = prospect;
                        _followup.PushMessage = message;
                        lstFu.Add(_followup);

                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in Enquiry.GetTodayFollowups", ex);
            }
            // Null means either no rows or a logged failure; callers cannot tell these apart.
            return lstFu;
        }

        /// <summary>
        /// Reads the discussion history of one enquiry from usp_api_get_followup_discussions. The
        /// result code and the discussion rows come from the same table 0, and the first row's
        /// result decides whether any rows are mapped. It returns an empty list, never null. Output
        /// is unchanged when no rows come back. Exceptions propagate.
        /// </summary>
        public List<M_Followup_Discussion> GetFollowupDiscussions(M_Get_Followup_Discussion_Request request, ref int output)
        {
            List<M_Followup_Discussion> Discussions = new List<M_Followup_Discussion>();
            DbParam[] _params = new DbParam[5];
            _params[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            _params[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            _params[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            _params[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            _params[4] = new DbParam("@enquiry_id", request.EnquiryId, SqlDbType.Int);
            DataSet dsResult = Db.GetDataSet("usp_api_get_followup_discussions", _params);
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(dsResult.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    // Iterates all rows of table 0, including the first one that supplied the
                    // result, so the status column and the data share rows.
                    foreach (DataRow row in dsResult.Tables[0].Rows)
                    {
                        M_Followup_Discussion Discussion = new M_Followup_Discussion();
                        Discussion.Id = Db.ToInteger(row["pre_enquiry_followup_diary_id"]);
                        Discussion.Code = Db.ToString(row["diary_code"]);
                        Discussion.FollowupDate = Db.ToString(row["followup_date"]);
                        Discussion.Discussion = Db.ToString(row["discussion"]);
                        Discussions.Add(Discussion);
                    }
                }
            }
            return Discussions;
        }
        /// <summary>
        /// Saves enquiry and delivery target counts for one employee through
        /// usp_api_save_employee_target. It reads a single row via GetDataRow. When the row's
        /// result is positive, it returns the notification details (id, type, device key, and
        /// nc_content as Message); otherwise it returns null. Exceptions are not caught here.
        /// </summary>
        public M_Save_Employee_Target_Response SaveEmployeeTarget(M_TargetInput target, ref int output)
        {
            // Despite its name, this variable holds the target-save response and stays null unless
            // the result is positive.
            M_Save_Employee_Target_Response Discussions = null;
            DbParam[] _params = new DbParam[7];
            _params[0] = new DbParam("@user_id", target.UserId, SqlDbType.Int);
            _params[1] = new DbParam("@branch_id", target.BranchId, SqlDbType.Int);
            _params[2] = new DbParam("@dealer_id", target.DealerId, SqlDbType.Int);
            _params[3] = new DbParam("@company_id", target.CompanyId, SqlDbType.Int);
            _params[4] = new DbParam("@employee_id", target.EmployeeId, SqlDbType.Int);
            _params[5] = new DbParam("@enquiry_count", target.EnquiryCount, SqlDbType.Int);
            _params[6] = new DbParam("@delivery_count", target.DeliveryCount, SqlDbType.Int);
            DataRow row = Db.GetDataRow("usp_api_save_employee_target", _params);
            // When no row comes back, output keeps the caller's value and the method returns null.
            if (row != null)
            {
                output = Db.ToInteger(row["result"]);
                if (output > 0)
                {
                    Discussions = new M_Save_Employee_Target_Response();
                    Discussions.Id = Db.ToInteger(row["notify_id"]);
                    Discussions.Type = Db.ToInteger(row["nc_type"]);
                    Discussions.DeviceKey = Db.ToString(row["device_key"]);
                    Discussions.Message = Db.ToString(row["nc_content"]);
                }
            }
            return Discussions;
        }

        /// <summary>
        /// Returns one statistics entry per row of usp_api_get_employee_target_stats for a year and
        /// month. The first row's result gates the mapping, and the result is an empty list when
        /// nothing qualifies. Output is set from the first row whenever any row exists.
        /// </summary>
        public List<M_EmployeeTargetStat> GetEmployeeTargetStatistics(M_EmployeeTargetStat_Request request, ref int output)
        {
            List<M_EmployeeTargetStat> targets = new List<M_EmployeeTargetStat>();
            DbParam[] _params = new DbParam[6];
            _params[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            _params[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            _params[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            _params[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            _params[4] = new DbParam("@year", request.Year, SqlDbType.Int);
            _params[5] = new DbParam("@month", request.Month, SqlDbType.Int);
            DataSet dsResult = Db.GetDataSet("usp_api_get_employee_target_stats", _params);
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(dsResult.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    foreach (DataRow row in dsResult.Tables[0].Rows)
                    {
                        M_EmployeeTargetStat Target = new M_EmployeeTargetStat();
                        Target.TargetMonth = Db.ToString(row["target_month"]);
                        Target.EmployeeId = Db.ToInteger(row["mst_employee_id"]);
                        Target.Name = Db.ToString(row["name"]);
                        Target.Phone = Db.ToString(row["phone"]);
                        Target.City = Db.ToString(row["city"]);
                        Target.Tehsil = Db.ToString(row["tehsil"]);
                        Target.Village = Db.ToString(row["village"]);
                        // Ratios and targets are read with Db.ToInteger, so each arrives as a
                        // whole number in the model.
                        Target.EnquiryRatio = Db.ToInteger(row["enquiry_ratio"]);
                        Target.DeliveryRatio = Db.ToInteger(row["delivery_ratio"]);
                        Target.EnquiryTarget = Db.ToInteger(row["enquiry_target"]);
                        Target.DeliveryTarget = Db.ToInteger(row["delivery_target"]);
                        Target.HotPlus = Db.ToInteger(row["hot_plus"]);
                        Target.Hot = Db.ToInteger(row["hot"]);
                        Target.Warm = Db.ToInteger(row["warm"]);
                        Target.Cold = Db.ToInteger(row["cold"]);
                        Target.OpenHot = Db.ToInteger(row["open_hot"]);
                        Target.Delivery = Db.ToInteger(row["delivery"]);
                        Target.Short = Db.ToInteger(row["short"]);
                        // The w1_ to w4_ columns map one-to-one onto the W1 to W4 properties, each
                        // with hot plus, hot, warm, cold and delivery counts. Only this
                        // month-based variant fills them.
                        Target.W1HotPlus = Db.ToInteger(row["w1_hot_plus"]);
                        Target.W1Hot = Db.ToInteger(row["w1_hot"]);
                        Target.W1Warm = Db.ToInteger(row["w1_warm"]);
                        Target.W1Cold = Db.ToInteger(row["w1_cold"]);
                        Target.W1Delivery = Db.ToInteger(row["w1_delivery"]);
                        Target.W2HotPlus = Db.ToInteger(row["w2_hot_plus"]);
                        Target.W2Hot = Db.ToInteger(row["w2_hot"]);
                        Target.W2Warm = Db.ToInteger(row["w2_warm"]);
                        Target.W2Cold = Db.ToInteger(row["w2_cold"]);
                        Target.W2Delivery = Db.ToInteger(row["w2_delivery"]);
                        Target.W3HotPlus = Db.ToInteger(row["w3_hot_plus"]);
                        Target.W3Hot = Db.ToInteger(row["w3_hot"]);
                        Target.W3Warm = Db.ToInteger(row["w3_warm"]);
                        Target.W3Cold = Db.ToInteger(row["w3_cold"]);
                        Target.W3Delivery = Db.ToInteger(row["w3_delivery"]);
                        Target.W4HotPlus = Db.ToInteger(row["w4_hot_plus"]);
                        Target.W4Hot = Db.ToInteger(row["w4_hot"]);
                        Target.W4Warm = Db.ToInteger(row["w4_warm"]);
                        Target.W4Cold = Db.ToInteger(row["w4_cold"]);
                        Target.W4Delivery = Db.ToInteger(row["w4_delivery"]);
                        targets.Add(Target);
                    }
                }
            }
            return targets;
        }
         /// <summary>
         /// Same mapping as the month-based statistics, but filtered by a from and to date through
         /// usp_api_get_employee_target_stats_DateRangeWise. The weekly W1 to W4 properties are
         /// never set here, so they keep their defaults.
         /// </summary>
         public List<M_EmployeeTargetStat> GetEmployeeTargetStatisticsDateRangeWise(M_EmployeeTargetStatDateRangeWise_Request request, ref int output)
        {
            List<M_EmployeeTargetStat> targets = new List<M_EmployeeTargetStat>();
            DbParam[] _params = new DbParam[6];
            _params[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            _params[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            _params[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            _params[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            // The dates are bound directly as SqlDbType.DateTime, without the FormatDateNull
            // conversion used for follow-up dates.
            _params[4] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            _params[5] = new DbParam("@to_date", request.ToDate, SqlDbType.DateTime);
            DataSet dsResult = Db.GetDataSet("usp_api_get_employee_target_stats_DateRangeWise", _params);
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                // As in the other readers, the first row's result decides everything. A zero or
                // negative value gives an empty list while output still records that value.
                output = Db.ToInteger(dsResult.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    foreach (DataRow row in dsResult.Tables[0].Rows)
                    {
                        M_EmployeeTargetStat Target = new M_EmployeeTargetStat();
                        Target.TargetMonth = Db.ToString(row["target_month"]);
                        Target.EmployeeId = Db.ToInteger(row["mst_employee_id"]);
                        Target.Name = Db.ToString(row["name"]);
                        Target.Phone = Db.ToString(row["phone"]);
                        Target.City = Db.ToString(row["city"]);
                        Target.Tehsil = Db.ToString(row["tehsil"]);
                        Target.Village = Db.ToString(row["village"]);
                        Target.EnquiryRatio = Db.ToInteger(row["enquiry_ratio"]);
                        Target.DeliveryRatio = Db.ToInteger(row["delivery_ratio"]);
                        Target.EnquiryTarget = Db.ToInteger(row["enquiry_target"]);
                        Target.DeliveryTarget = Db.ToInteger(row["delivery_target"]);
                        Target.HotPlus = Db.ToInteger(row["hot_plus"]);
                        Target.Hot = Db.ToInteger(row["hot"]);
                        Target.Warm = Db.ToInteger(row["warm"]);
                        Target.Cold = Db.ToInteger(row["cold"]);
                        Target.OpenHot = Db.ToInteger(row["open_hot"]);
                        Target.Delivery = Db.ToInteger(row["delivery"]);
                        Target.Short = Db.ToInteger(row["short"]);
                        targets.Add(Target);
                    }
                }
            }
            return targets;
        }
        /// <summary>
        /// Builds push notification records for zero enquiries from usp_api_get_zero_enquiry_list,
        /// filtered by company and dealer, with the web service timeout. Each row yields its notify
        /// id, type, device key and message. Returns null when there are no rows or when an error
        /// is logged.
        /// </summary>
        public List<M_Zero_Enquiry> GetZeroEnquiryList(M_BaseData request)
        {
            List<M_Zero_Enquiry> Zero_Enquiry = null;
            try
            {
                DbParam[] _params = new DbParam[2];
                _params[0] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                _params[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                DataSet dsZE = Db.GetDataSet("usp_api_get_zero_enquiry_list", _params, Common.Common.WebServiceTimeout);

                if (dsZE != null && dsZE.Tables.Count > 0 && dsZE.Tables[0].Rows.Count > 0)
                {
                    Zero_Enquiry = new List<M_Zero_Enquiry>();
                    foreach (DataRow row in dsZE.Tables[0].Rows)
                    {
                        M_Zero_Enquiry _ze = new M_Zero_Enquiry();
                        // No result column is checked here; every row of table 0 is treated as a
                        // notification.
                        _ze.Id = Db.ToInteger(row["notify_id"]);
                        _ze.Type = Db.ToInteger(row["nc_type"]);
                        _ze.DeviceKey = Db.ToString(row["device_key"]);
                        _ze.Message = Db.ToString(row["message"]);
                        Zero_Enquiry.Add(_ze);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in Enquiry.GetZeroEnquiryList", ex);
            }
            return Zero_Enquiry;
        }
        /// <summary>
        /// Follows the same pattern as GetZeroEnquiryList, using usp_api_get_no_show_list. It
        /// returns null on no rows or on a logged error, and otherwise one record per row.
        /// </summary>
        public List<M_No_Show> GetNoShowList(M_BaseData request)
        {
            List<M_No_Show> No_Show = null;
            try
            {
                DbParam[] _params = new DbParam[2];
                _params[0] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
                _params[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
                DataSet dsNS = Db.GetDataSet("usp_api_get_no_show_list", _params, Common.Common.WebServiceTimeout);

                if (dsNS != null && dsNS.Tables.Count > 0 && dsNS.Tables[0].Rows.Count > 0)
                {
                    No_Show = new List<M_No_Show>();
                    foreach (DataRow row in dsNS.Tables[0].Rows)
                    {
                        M_No_Show _ns = new M_No_Show();
                        // As in the zero-enquiry list, every row of table 0 is mapped without a
                        // status check.
                        _ns.Id = Db.ToInteger(row["notify_id"]);
                        _ns.Type = Db.ToInteger(row["nc_type"]);
                        _ns.DeviceKey = Db.ToString(row["device_key"]);
                        _ns.Message = Db.ToString(row["message"]);
                        No_Show.Add(_ns);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in Enquiry.GetNoShowList", ex);
            }
            return No_Show;
        }
    }
}
