/*
 * Saves and reads sales follow-up data through stored procedures, and creates leads in an external
 * lead service. SaveFollowupDiscussion packs each request's discussions into two table-valued
 * parameters and turns the returned rows into push-message results, calling GetSalesmgrdetails
 * when a row says the manager should be notified. GenerateLead needs a token from
 * GetVymoTokenMaster, which refreshes the token and stores it through UpdateToken when it is
 * missing or expired. After a successful lead call, GenerateLead records the lead through
 * CDMSEnquiry. The other methods map procedure result rows onto list models: follow-up diaries,
 * end results, states and districts.
 */
using log4net;
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.BusinessModel.Vymo;
using SalesManagerEmployee = Zalbevan.CDMS.BusinessModel.Sales.SalesManagerEmployee;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Returns null on failure, on a non-positive result code, or when the procedure returns no
        /// rows. Otherwise it returns one result per row of the second result set. output is
        /// written only when the first result set has a row, so callers should give it a meaningful
        /// starting value.
        /// </summary>
        public List<M_ProspectFollowUp_Result> SaveFollowupDiscussion(M_Save_Followup_Discussion_Request discussion, ref int output)
        {
            try
            {
                // Stays null unless the procedure reports success, so callers must tell null apart
                // from an empty list.
                List<M_ProspectFollowUp_Result> results = null;
                // The first table-valued parameter holds one row per discussion item. A DataTable
                // passed as a structured parameter maps to the SQL table type by column position,
                // so this column order must match the type exactly.
                DataTable tbl_discussions = new DataTable();
                tbl_discussions.Columns.AddRange(new DataColumn[] {
                    new DataColumn("enquiry_id", typeof(int)),
                    new DataColumn("visit_date", typeof(DateTime)),
                    new DataColumn("next_followup_date", typeof(DateTime)),
                    new DataColumn("exp_delivery_date", typeof(DateTime)),
                    new DataColumn("discussion", typeof(string)),
                    new DataColumn("sync_id", typeof(Int64))
                });

                foreach (var item in discussion.Discussions)
                {
                    // Dates arrive as DD_MM_YYYY strings and pass through FormatDateNull into the
                    // FullDateDB form before they go into DateTime columns. sync_id is sent back
                    // in each result row so the caller can match results to its own items.
                    tbl_discussions.Rows.Add(
                        item.EnquiryId,
                        Common.Common.FormatDateNull(item.VisitDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        Common.Common.FormatDateNull(item.NextFollowupDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        Common.Common.FormatDateNull(item.ExpDeliveryDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        item.Discussion,
                        item.SyncId
                        );
                }

                // The second table-valued parameter holds the schedule rows. Each discussion item
                // adds zero, one or two of them, so its row count can differ from tbl_discussions.
                // For example, three items that each have both a current and a planned follow-up
                // give 3 discussion rows and 6 schedule rows.
                DataTable tbl_followup = new DataTable();
                tbl_followup.Columns.Add("follow_up_id", typeof(int));
                tbl_followup.Columns.Add("enquiry_id", typeof(int));
                tbl_followup.Columns.Add("is_planned", typeof(string));
                tbl_followup.Columns.Add("follow_up_date", typeof(DateTime));
                tbl_followup.Columns.Add("assign_to", typeof(int));
                tbl_followup.Columns.Add("remarks", typeof(string));
                tbl_followup.Columns.Add("adm_dealer_id", typeof(int));
                tbl_followup.Columns.Add("adm_company_id", typeof(int));
                tbl_followup.Columns.Add("c_by", typeof(int));
                tbl_followup.Columns.Add("is_active", typeof(string));
                tbl_followup.Columns.Add("doc_status", typeof(string));
                tbl_followup.Columns.Add("action_plan_id", typeof(int));
                tbl_followup.Columns.Add("purpose_id", typeof(int));
                tbl_followup.Columns.Add("result_id", typeof(int));
                tbl_followup.Columns.Add("follow_up_feedback", typeof(string));

                foreach (var item in discussion.Discussions)
                {
                    // The current follow-up is written with is_planned "N". It is the only row
                    // that carries a result id and the item's feedback text.
                    if (item.CurrentFollowUp != null)
                    {
                        // follow_up_id is sent as 0 for every row, and the values follow the
                        // column order declared above. Nullable ids and text are turned into
                        // DBNull explicitly, because the null-coalescing and conditional
                        // expressions need an object on both sides.
                        tbl_followup.Rows.Add(
                            0,
                            item.EnquiryId,
                            "N",
                            Common.Common.FormatDateNull(item.CurrentFollowUp.CurrentFollowUpDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                            item.CurrentFollowUp.AssignedTo == null ? (object)DBNull.Value : (int)item.CurrentFollowUp.AssignedTo,
                            item.CurrentFollowUp.Remarks ?? (object)DBNull.Value,
                            discussion.DealerId,
                            discussion.CompanyId,
                            discussion.UserId,
                            "Y",
                            null,
                            item.CurrentFollowUp.ActionPlan == null ? (object)DBNull.Value : (int)item.CurrentFollowUp.ActionPlan,
                            item.CurrentFollowUp.Purpose == null ? (object)DBNull.Value : (int)item.CurrentFollowUp.Purpose,
                            item.CurrentFollowUp.Result == null ? (object)DBNull.Value : (int)item.CurrentFollowUp.Result,
                            item.FollowupFeedback ?? (object)DBNull.Value
                            );
                    }

                    // The planned follow-up is written with is_planned "Y". Its result_id and
                    // follow_up_feedback are always DBNull, because an outcome is only recorded
                    // for the current follow-up.
                    if (item.PlannedFollowUp != null)
                    {
                        tbl_followup.Rows.Add(
                            0,
                            item.EnquiryId,
                            "Y",
                            Common.Common.FormatDateNull(item.PlannedFollowUp.FollowUpDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                            item.PlannedFollowUp.AssignedTo == null ? (object)DBNull.Value : (int)item.PlannedFollowUp.AssignedTo,
                            item.PlannedFollowUp.Remarks ?? (object)DBNull.Value,
                            discussion.DealerId,
                            discussion.CompanyId,
                            discussion.UserId,
                            "Y",
                            null,
                            item.PlannedFollowUp.ActionPlan == null ? (object)DBNull.Value : (int)item.PlannedFollowUp.ActionPlan,
                            item.PlannedFollowUp.Purpose == null ? (object)DBNull.Value : (int)item.PlannedFollowUp.Purpose,
                            DBNull.Value,
                            DBNull.Value
                            );
                    }
                }

                DbParam[] sp_params = new DbParam[] {
                    new DbParam("@user_id", discussion.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", discussion.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", discussion.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", discussion.CompanyId, SqlDbType.Int),
                    new DbParam("@tbl_followup", tbl_discussions, SqlDbType.Structured),
                    new DbParam("@tbl_followup_schedule", tbl_followup, SqlDbType.Structured)
                };

                // The procedure is expected to return a status row in table 0 and, on success, the
                // per-item rows in table 1. Table 1 is only read when the result is positive.
                DataSet ds_result = Db.GetDataSet("usp_save_followup_discussion", sp_params);
                if (ds_result != null && ds_result.Tables.Count > 0 && ds_result.Tables[0].Rows.Count > 0)
                {
                    output = Db.ToInteger(ds_result.Tables[0].Rows[0]["result"]);
                    if (output > 0)
                    {
                        results = new List<M_ProspectFollowUp_Result>();

                        // Each returned row gives a result summary plus a full prospect snapshot,
                        // which becomes the push-message payload.
                        foreach (DataRow row in ds_result.Tables[1].Rows)
                        {
                            var result = new M_ProspectFollowUp_Result();
                            result.Result = Db.ToInteger(row["result"]);
                            result.Status = Db.ToInteger(row["status"]);
                            result.Message = Db.ToString(row["message"]);
                            result.SyncId = Db.ToLong(row["sync_id"]);

                            var notify = new M_Prospect();
                            notify.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                            notify.NotificationId = Db.ToInteger(row["notify_id"]);
                            notify.ProspectCode = Db.ToString(row["enquiry_no"]);
                            notify.CustomerName = Db.ToString(row["customer_name"]);
                            notify.FatherName = Db.ToString(row["fathername"]);
                            notify.Mobile = Db.ToString(row["mob_number"]);
                            notify.Status = Db.ToString(row["current_status"]);
                            notify.VillageId = Db.ToInteger(row["village_id"]);
                            notify.Village = Db.ToString(row["village"]);
                            notify.City = Db.ToString(row["city"]);
                            notify.ProspectDate = Db.ToString(row["enquiry_date"]);
                            notify.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                            notify.ModelName = Db.ToString(row["model_name"]);
                            var modelImg = Db.ToString(row["model_image"]);
                            // An empty image name falls back to the default model image. Otherwise
                            // the stored file name is appended to the image base path.
                            notify.ModelImage = modelImg != "" ? Common.Common.ModelImageGetPath + modelImg : Common.Common.DefaultModelImage;
                            notify.IsAssigned = Db.ToString(row["is_assigned"]);
                            notify.AssignedBy = Db.ToString(row["assigned_by"]);
                            notify.SalesmanId = Db.ToInteger(row["salesman_id"]);
                            notify.SalesmanName = Db.ToString(row["salesman_name"]);
                            notify.ModelId = Db.ToInteger(row["mst_model_id"]);
                            notify.LanguageId = Db.ToInteger(row["mst_language_id"]);
                            notify.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                            notify.CurrentStage = Db.ToString(row["current_stage"]);
                            notify.AadharNumber = Db.ToString(row["aadhar_number"]);
                            notify.FollowupDate = Db.ToString(row["next_visit_date"]);
                            notify.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                            notify.CCStatus = Db.ToString(row["call_center_status"]);
                            notify.CCDate = Db.ToString(row["agent_contact_date"]);
                            notify.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                            notify.CCAddInfo = Db.ToString(row["remarks"]);
                            notify.CCRejectReason = Db.ToString(row["reject_reason"]);
                            var audioFile = Db.ToString(row["file_name"]);
                            // The audio path template is filled with company id then dealer id,
                            // and the file name is appended. If there is no file, AudioFile is an
                            // empty string rather than a bare base path.
                            notify.AudioFile = audioFile != "" ? (string.Format(Common.Common.NPCCRetPath, discussion.CompanyId, discussion.DealerId) + audioFile) : "";
                            // Order, allotment, challan and invoice fields have no data at this
                            // stage, so they are sent as empty strings.
                            notify.SalesOrderCode = "";
                            notify.SalesOrderTime = "";
                            notify.AllotmentCode = "";
                            notify.AllotmentTime = "";
                            notify.DeliveryChallanCode = "";
                            notify.DeliveryChallanTime = "";
                            notify.InvoiceCode = "";
                            notify.InvoiceTime = "";
                            notify.AllotmentTractorChasisNo = "";
                            notify.AllotmentTractorEngineNo = "";
                            notify.AllotmentTractorColour = "";
                            notify.AllotmentTractorModel = "";
                            notify.notify_mgr = Db.ToString(row["notify_mgr"]);
                            // DeviceKey starts as the employee's key from the row. It is
                            // overwritten below by whichever key the push message actually
                            // targets.
                            result.DeviceKey = Db.ToString(row["emp_device_key"]);
                            result.ModelName = notify.ModelName;
                            result.FollowupDate = notify.FollowupDate;
                            result.CustomerName = notify.CustomerName;
                            // The string "1" in notify_mgr sends the notification to the sales
                            // manager of the calling user instead of the employee on the row. The
                            // manager is looked up once per row, so several such rows mean several
                            // database calls.
                            if (notify.notify_mgr == "1")
                            {
                                // GetSalesmgrdetails returns an object even when no manager row
                                // exists. In that case the device token is whatever default the
                                // model holds.
                                SalesManagerEmployee dr = GetSalesmgrdetails(discussion.UserId);
                                if (dr != null)
                                {
                                    M_PushMessage push = new M_PushMessage();
                                    notify.Info = Db.ToString(row["nc_content"]);
                                    push.devicekey = dr.salesmgr_devicetoken;
                                    push.Type = Db.ToInteger(row["nc_type"]);
                                    push.Details = notify;
                                    result.PushMessage = push;
                                    result.DeviceKey = push.devicekey;
                                }
                            }
                            else
                            {
                                // In the normal case, the message goes to the employee device key
                                // from the row, and that key is copied into the push message
                                // unchanged.
                                M_PushMessage push = new M_PushMessage();
                                notify.Info = Db.ToString(row["nc_content"]);
                                push.devicekey = result.DeviceKey;
                                push.Type = Db.ToInteger(row["nc_type"]);
                                push.Details = notify;
                                result.PushMessage = push;
                                result.DeviceKey = push.devicekey;
                            }
                            results.Add(result);
                        }
                    }
                }

                return results;
            }
            catch (Exception ex)
            {
                // Every exception, including a missing column or a missing second result set, is
                // logged and turned into a null return. output keeps whatever value it had
                // reached.
                log.Error("Error in SaveFollowupDiscussion", ex);
                return null;
            }
        }
        /// <summary>
        /// A new object is returned even when the procedure returns no rows, so callers never get
        /// null here. If several rows come back, each one overwrites the fields, and the last row's
        /// values are returned.
        /// </summary>
        public SalesManagerEmployee GetSalesmgrdetails(int user_id)
        {
            SalesManagerEmployee dr = new SalesManagerEmployee();
            DbParam[] sp_params = new DbParam[] {
            new DbParam("@userId",user_id,SqlDbType.Int)
             };
            DataSet dt = Db.GetDataSet("usp_enh_get_sales_mgr_by_salesmen", sp_params);
            if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dt.Tables[0].Rows)
                {
                    dr.salesmgr_name = Db.ToString(row["name"]);
                    dr.salesmgr_phone = Db.ToString(row["phone"]);
                    dr.salesmgr_devicetoken = Db.ToString(row["device_key"]);
                    dr.salesmen = Db.ToString(row["salesmen"]);
                }
            }
            return dr;
        }
        /// <summary>
        /// Returns an empty list, never null, when there are no rows or the result is not positive.
        /// output is only set when at least one row exists.
        /// </summary>
        public List<M_Followup_Discussion> GetFollowupDiscussions(M_Get_Followup_Discussion_Request request, ref int output)
        {
            var discussions = new List<M_Followup_Discussion>();

            DbParam[] sp_params = new DbParam[] {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@enquiry_id", request.EnquiryId, SqlDbType.Int),
            };

            DataSet ds = Db.GetDataSet("usp_get_followup_discussions", sp_params);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The result code is read from the first row of the same table that holds the
                // diary rows. Every row is therefore expected to carry a result column next to the
                // diary fields.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        var discussion = new M_Followup_Discussion();
                        discussion.Id = Db.ToInteger(row["pre_enquiry_followup_diary_id"]);
                        discussion.Code = Db.ToString(row["diary_code"]);
                        discussion.FollowupDate = Db.ToString(row["followup_date"]);
                        discussion.Discussion = Db.ToString(row["discussion"]);
                        discussions.Add(discussion);
                    }
                }
            }

            return discussions;
        }

        /// <summary>
        /// All items are sent in one call. User, branch, dealer and company are taken from the
        /// first item only, so the list must not be empty and all items should belong to the same
        /// user and dealer.
        /// </summary>
        public List<M_EndResultResponse> SaveEndResult(List<M_EndResult> endresult, ref int output)
        {
            var response = new List<M_EndResultResponse>();
            DataTable tbl_endResult = new DataTable();
            tbl_endResult.Columns.AddRange(new DataColumn[] {
                    new DataColumn("enquiry_id", typeof(int)),
                    new DataColumn("decision_id", typeof(int)),
                    new DataColumn("model_id", typeof(int)),
                    new DataColumn("manfacturer_id", typeof(int)),
                    new DataColumn("chasis_number", typeof(string)),
                    new DataColumn("purchase_date", typeof(DateTime)),
                    new DataColumn("close_date", typeof(DateTime)),
                    new DataColumn("reason_id", typeof(int)),
                    new DataColumn("reason1_id", typeof(int)),
                    new DataColumn("reason2_id", typeof(int)),
                    new DataColumn("remarks", typeof(string))
                });
            foreach (M_EndResult endRes in endresult)
            {
                // The fallback purchase date is parsed from Common.MinDate in the FullDateIndia
                // format. If the parse fails, TryParseExact leaves minDate at DateTime.MinValue.
                // The value is the same on every pass through the loop.
                DateTime minDate;
                DateTime.TryParseExact(Common.Common.MinDate, new[] { Common.Common.FullDateIndia }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out minDate);
                // A PurchaseDate or CloseDate left at DateTime.MinValue counts as unset. An unset
                // purchase date becomes the configured minimum date, and an unset close date
                // becomes the server's local current time.
                tbl_endResult.Rows.Add(
                    endRes.EnquiryId,
                    endRes.DecisionId,
                    endRes.ModelId,
                    endRes.ManfacturerId,
                    endRes.ChasisNumber,
                    endRes.PurchaseDate == DateTime.MinValue ? minDate : endRes.PurchaseDate,
                    endRes.CloseDate == DateTime.MinValue ? DateTime.Now : endRes.CloseDate,
                    endRes.ReasonId,
                    endRes.Reason1Id,
                    endRes.Reason2Id,
                    endRes.Remarks
                    );
            }

            DbParam[] sp_params = new DbParam[] {
                new DbParam("@user_id", endresult[0].UserId, SqlDbType.Int),
                new DbParam("branch_id",endresult[0].BranchId,SqlDbType.Int),
                new DbParam("@dealer_id", endresult[0].DealerId, SqlDbType.Int),
                new DbParam("@company_id", endresult[0].CompanyId, SqlDbType.Int),
                new DbParam("@tbl_end_result",tbl_endResult,SqlDbType.Structured),
            };

            DataSet dssp = Db.GetDataSet("usp_end_result_ins", sp_params);
            if (dssp != null && dssp.Tables.Count > 0 && dssp.Tables[0].Rows.Count > 0)
            {
                // output and the per-enquiry rows come from the same first table, as in
                // GetFollowupDiscussions.
                output = Db.ToInteger(dssp.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    foreach (DataRow row in dssp.Tables[0].Rows)
                    {
                        var result = new M_EndResultResponse();
                        result.EnquiryId = Db.ToInteger(row["EnquiryId"]);
                        result.status = Db.ToInteger(row["status"]);
                        result.Message = Db.ToString(row["message"]);
                        result.Notify = "";
                        // A push payload is filled only for rows with status 1 and a non-empty
                        // device key. Other rows keep Notify as an empty string and a push message
                        // with nothing set here.
                        if (result.status == 1 && Db.ToString(row["device_key"]) != string.Empty)
                        {
                            M_EndResult_PushMessage notification = new M_EndResult_PushMessage();
                            notification.EnquiryId = result.EnquiryId;
                            notification.Info = Db.ToString(row["nc_content"]);
                            notification.NotificationId = Db.ToInteger(row["notify_id"]);
                            result.PushMessage.Type = Db.ToInteger(row["nc_type"]);
                            result.PushMessage.devicekey = Db.ToString(row["device_key"]);
                            result.PushMessage.Details = notification;
                        }
                        response.Add(result);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Returns 1 only when the lead call reports no error and the local record has been written
        /// through CDMSEnquiry. Any other outcome, including exceptions, returns 0 after logging.
        /// </summary>
        public int GenerateLead(int enquiry_id, string customerName, string MobileNo,string VymoDealerID,string CdmsModel)
        {
            int Res = 0;
            bool Error;
            string Message = string.Empty;
            // The request is a list of code/value fields. Each code string must be exactly what
            // the lead service expects, so a changed or misspelled code is sent without any local
            // check.
            LeadRequest obj = new LeadRequest();
            VymoLead VymoObj = new VymoLead();
            VymoObj.enquiry_id = enquiry_id;
            Field objdata = new Field();
            objdata.code = "name";
            objdata.value = customerName;
            obj.fields.Add(objdata);

            objdata = new Field();
            objdata.code = "phone";
            objdata.value = MobileNo;
            obj.fields.Add(objdata);

            objdata = new Field();
            objdata.code = "dealer_code_api";
            objdata.value = VymoDealerID;
            obj.fields.Add(objdata);

            objdata = new Field();
            // The enquiry_id field is sent with an empty value. The local enquiry id is kept only
            // on VymoObj for the local record.
            objdata.code = "enquiry_id";
            objdata.value = "";
            obj.fields.Add(objdata);

            objdata = new Field();
            objdata.code = "channel_upicezm0wi";
            objdata.value = "SD";
            obj.fields.Add(objdata);

            objdata = new Field();
            objdata.code = "asset_code_api";
            objdata.value = "";

            objdata = new Field();
            objdata.code = "asset_make_type_qqahyseloe";
            objdata.value = CdmsModel;
            obj.fields.Add(objdata);

            objdata = new Field();
            objdata.code = "cv_lead_source_xr8rqmmu3t";
            objdata.value = "OEM";
            obj.fields.Add(objdata);

            objdata = new Field();
            objdata.code = "sub_leadsource_api";
            objdata.value = "Dealer";
            obj.fields.Add(objdata);

            // No target user id is sent, and the module is fixed to "BFE".
            obj.user_vymo_id = null;
            obj.module = "BFE";

            try
            {
                // The token is fetched, and refreshed if needed, on every call, so each lead costs
                // at least one extra database round trip.
                VymoHeader Token = GetVymoTokenMaster();
                // The request is serialized with JavaScriptSerializer, but the response is read
                // with Json.NET. Property names in LeadRequest and LeadResponse must fit each
                // serializer's naming rules.
                var objString = new JavaScriptSerializer().Serialize(obj);
                log.Info(string.Format("Vymo Lead Request: {0}", objString));
                Error = false;
                Message = string.Empty;
                string ResponseResult = VymoApi.VymoApiGenerateLead(Token, objString, ref Error, ref Message);
                log.Info(string.Format("Vymo Lead Response: {0}", ResponseResult));
                if (!Error)
                {
                    // track_record_id and success from the response are stored in the generic
                    // field1 and field2 columns of the local lead record.
                    LeadResponse objRes = JsonConvert.DeserializeObject<LeadResponse>(ResponseResult);
                    VymoObj.vymo_lead_id = objRes.vymo_lead_id;
                    VymoObj.field1 = objRes.track_record_id;
                    VymoObj.field2 = objRes.success;

                    // The return value of CDMSEnquiry is ignored. Res becomes 1 once the insert
                    // call returns without throwing.
                    CDMSEnquiry(VymoObj);
                    Res = 1;
                }
            }
            catch (Exception ex)
            {
                log.Error("Error2 in Vymo Lead", ex);
            }
            return Res;
        }

        /// <summary>
        /// Status, executive and field3 values are passed as they are on obj. When called from
        /// GenerateLead, they hold whatever defaults VymoLead gives them, because only the lead id,
        /// enquiry id, field1 and field2 are set.
        /// </summary>
        public int CDMSEnquiry(VymoLead obj)
        {
            DbParam[] sp_params = new DbParam[]
            {
                new DbParam("@vymo_lead_id",obj.vymo_lead_id, SqlDbType.VarChar),
                new DbParam("@status",obj.status, SqlDbType.VarChar),
                new DbParam("@status_date",obj.status_date, SqlDbType.VarChar),
                new DbParam("@executive_name",obj.executive_name, SqlDbType.VarChar),
                new DbParam("@executive_sap_code",obj.executive_sap_code, SqlDbType.VarChar),
                new DbParam("@enquiry_id",obj.enquiry_id, SqlDbType.BigInt),
                new DbParam("@field1",obj.field1, SqlDbType.VarChar),
                new DbParam("@field2",obj.field2, SqlDbType.VarChar),
                new DbParam("@field3",obj.field3, SqlDbType.VarChar),
           };
            return Db.Insert("usp_Vymo_lead", sp_params, true);
        }

        /// <summary>
        /// Uses the stored token unless the procedure says it has expired or no token row exists.
        /// In either of those cases it requests a new token and saves it.
        /// </summary>
        public VymoHeader GetVymoTokenMaster()
        {
            bool Error = false;
            string Message = string.Empty;
            VymoHeader Token = new VymoHeader();
            DataSet dsCheckData = new DataSet();
            DbParam[] sp_paramsgetvymo = new DbParam[]
            {
            };
            dsCheckData = Db.GetDataSet("usp_vymo_token_details", sp_paramsgetvymo);
            if (dsCheckData != null && dsCheckData.Tables.Count > 0 && dsCheckData.Tables[0].Rows.Count > 0)
            {
                DataRow row = dsCheckData.Tables[0].Rows[0];
                Token.Token = Db.ToString(row["Token"]);
                Token.IsTokenExpired = Db.ToString(row["IsTokenExpired"]);

                // An expired token is replaced by a fresh one when the token call succeeds. If
                // that call fails, Token.Token becomes an empty string, and the lead call is then
                // made with an empty token.
                if (Token.IsTokenExpired == "Y")
                {
                    string ResponseResult = VymoApi.VymoApiGenerteToken(ref Error, ref Message);

                    if (!Error)
                    {
                        VymoToken objRes = JsonConvert.DeserializeObject<VymoToken>(ResponseResult);
                        Token.Token = objRes.access_token;
                        UpdateToken(objRes.access_token);
                    }
                    else
                    {
                        Token.Token = "";
                    }
                }
            }
            else
            {
                // With no stored token row, a new token is requested and saved. If that request
                // fails, Token.Token keeps the default from the VymoHeader constructor.
                string ResponseResult = VymoApi.VymoApiGenerteToken(ref Error, ref Message);

                if (!Error)
                {
                    VymoToken objRes = JsonConvert.DeserializeObject<VymoToken>(ResponseResult);
                    Token.Token = objRes.access_token;
                    UpdateToken(objRes.access_token);
                }
            }
            return Token;
        }

        /// <summary>
        /// Returns 1 whatever the procedure returns. The DataSet result is not inspected, and only
        /// an exception signals failure.
        /// </summary>
        public int UpdateToken(string token)
        {
            DataSet dsCheckData = new DataSet();
            DbParam[] sp_paramsgetvymo = new DbParam[]
            {
                new DbParam("@token",token, SqlDbType.NVarChar),
            };
            dsCheckData = Db.GetDataSet("usp_vymo_token_update", sp_paramsgetvymo);
            return 1;
        }

        /// <summary>
        /// The context value is passed straight to the procedure and defaults to "ST". state_id is
        /// fixed at 0, so no parent state filter is sent. The result is empty, never null, when the
        /// procedure returns nothing.
        /// </summary>
        public IList<State> GetStateList(int dealerId, int companyId, int userId, string context = "ST")
        {
            IList<State> states = new List<State>();
            DbParam[] sp_params = new DbParam[] {
                new DbParam("@context", context, SqlDbType.VarChar),
                new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int),
                new DbParam("@state_id", 0, SqlDbType.Int)
            };

            DataSet ds = Db.GetDataSet("usp_mst_state_district_by_dealer", sp_params);
            if (ds != null && ds.Tables.Count > 0)
            {
                // Tables[0] is read without a row check. An empty table simply leaves the list
                // empty.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    states.Add(FillState(row));
                }
            }
            return states;
        }

        /// <summary>
        /// Maps a row's mst_state_id and StateName columns onto a State. The row must have both
        /// columns, or the indexer throws.
        /// </summary>
        private State FillState(DataRow row)
        {
            return new State
            {
                Id = Db.ToInteger(row["mst_state_id"]),
                Name = Db.ToString(row["StateName"])
            };
        }

        /// <summary>
        /// Returns the districts of the given state for a dealer, or an empty list when no rows
        /// come back.
        /// </summary>
        public List<M_District> GetDistrict(int DealerId, int state_id)
        {
            var districts = new List<M_District>();
            DbParam[] sp_params = new DbParam[] {
                new DbParam("@dealer_id", DealerId, SqlDbType.Int),
                new DbParam("@state_id", state_id, SqlDbType.Int)
            };

            DataSet ds = Db.GetDataSet("usp_dealer_district", sp_params);
            // The result DataSet is used without a null check. This code relies on GetDataSet
            // returning a DataSet for this procedure.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    var district = new M_District();
                    district.Id = Db.ToInteger(row["district_id"]);
                    district.Name = Db.ToString(row["name"]);
                    districts.Add(district);
                }
            }
            return districts;
        }
    }
}
