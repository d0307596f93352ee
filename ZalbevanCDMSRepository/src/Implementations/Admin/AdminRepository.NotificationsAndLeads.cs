/*
 * Reads and writes notification, lead, lookup and dealer report data for the admin repository.
 * Each method builds a DbParam array from its arguments, passes it with a procedure name to Db,
 * and copies the columns of the returned rows onto business-model objects by column name. The
 * methods share no state and need no call order. The device key reads return null when nothing
 * comes back, while the lookup and report reads return empty lists. The paged reads also take a
 * total row count from a second result table and hand it back through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Sync;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Zalbevan.CDMS.Common;
using System.Web.Hosting;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Marketing;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    /// <summary>
    /// Represents `admin` repository
    /// </summary>
    public partial class AdminRepository : IAdminRepository
    {

        /// <summary>
        /// Fetches SMS configuration of this application
        /// </summary>
        public SMSEntity GetSMSConfiguration()
        {
            // The entity is created before the query, so callers get a non-null SMSEntity even
            // when no configuration row comes back; its properties then keep their defaults.
            SMSEntity obj = new SMSEntity();

            // No filter values are sent, so the configuration read does not depend on any caller
            // input.
            DbParam[] parameters = {

                                   };
            DataTable dt = Db.GetDataTable("usp_Get_SMS_Configuration", parameters);
            // Only the first row is used; any further rows in the table are ignored.
            if (dt != null && dt.Rows.Count > 0)
            {
                var dr = dt.Rows[0];
                obj.SMS_Contact_No = Db.ToString(dr["SMS_Contact_No"]);
                obj.SMS_Gateway_API = Db.ToString(dr["SMS_Gateway_API"]);
                obj.SMS_Gateway_ID = Db.ToInteger(dr["SMS_Gateway_ID"]);
                obj.SMS_Template_Id = Db.ToString(dr["SMS_Template_Id"]);
                obj.SMS_Gateway_Provider_Name = Db.ToString(dr["SMS_Gateway_Provider_Name"]);
                obj.SMS_Text = Db.ToString(dr["SMS_Text"]);
                // Is_Active becomes true only when the column converts to exactly 1; for example,
                // 0 or 2 both give false.
                obj.Is_Active = Db.ToInteger(dr["Is_Active"]) == 1;
                obj.Module = Db.ToString(dr["Module"]);
            }
            return obj;
        }

        public List<M_PurchaseOrderResult> GetNotificationDeviceKeyTM(M_PurchaseOrder_Request request)
        {
            // The list stays null unless the first table has at least one row, so callers must
            // check for null rather than for an empty list.
            List<M_PurchaseOrderResult> objLst = null;
            DataTable dt = new DataTable();
            // The four ids from the request are bound as Int parameters, matched by name, with no
            // checks on their values.
            DbParam[] parameters = {
                                          new DbParam("@user_id",request.UserId,SqlDbType.Int),
                                          new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                                          new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                                          new DbParam("@company_id",request.CompanyId,SqlDbType.Int)
                                      };
            DataSet ds = Db.GetDataSet("usp_en_get_device_key_TM", parameters);
            // All three conditions are needed before reading: a non-null data set, at least one
            // table, and at least one row in the first table.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                objLst = new List<M_PurchaseOrderResult>();
                // Each row becomes one result object, in row order, carrying the device key,
                // content id, text and type, device type and dealer location.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_PurchaseOrderResult obj = new M_PurchaseOrderResult();
                    obj.device_key = Db.ToString(dr["device_key"]);
                    obj.contentsId = Db.ToInteger(dr["contentsId"]);
                    obj.contents = Db.ToString(dr["contents"]);
                    obj.contentsType = Db.ToInteger(dr["contentsType"]);
                    obj.device_type = Db.ToInteger(dr["device_type"]);
                    obj.dealerLocation = Db.ToString(dr["dealerLocation"]);
                    objLst.Add(obj);

                }
            }

            return objLst;
        }

        public List<M_PurchaseOrderResult> GetNotificationDeviceKeyDLR(M_PurchaseOrder_Request request)
        {
            // Works the same way as the other device key reads, including returning null when no
            // rows come back; only the procedure name passed to Db differs.
            List<M_PurchaseOrderResult> objLst = null;
            DataTable dt = new DataTable();
            DbParam[] parameters = {
                                          new DbParam("@user_id",request.UserId,SqlDbType.Int),
                                          new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                                          new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                                          new DbParam("@company_id",request.CompanyId,SqlDbType.Int)
                                      };
            DataSet ds = Db.GetDataSet("usp_en_get_device_key_DLR", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The list is created only once a row is known to exist, which keeps the null
                // result for the empty case.
                objLst = new List<M_PurchaseOrderResult>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_PurchaseOrderResult obj = new M_PurchaseOrderResult();
                    obj.device_key = Db.ToString(dr["device_key"]);
                    obj.contentsId = Db.ToInteger(dr["contentsId"]);
                    obj.contents = Db.ToString(dr["contents"]);
                    obj.contentsType = Db.ToInteger(dr["contentsType"]);
                    obj.device_type = Db.ToInteger(dr["device_type"]);
                    obj.dealerLocation = Db.ToString(dr["dealerLocation"]);
                    objLst.Add(obj);

                }
            }

            return objLst;
        }
        public List<M_PurchaseOrderResult> GetNotificationDeviceKeySVMGR(M_PurchaseOrder_Request request)
        {
            // Works the same way as the other device key reads, including returning null when no
            // rows come back; only the procedure name differs.
            List<M_PurchaseOrderResult> objLst = null;
            DataTable dt = new DataTable();
            DbParam[] parameters = {
                                          new DbParam("@user_id",request.UserId,SqlDbType.Int),
                                          new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                                          new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                                          new DbParam("@company_id",request.CompanyId,SqlDbType.Int)
                                      };
            DataSet ds = Db.GetDataSet("usp_en_get_device_key_SVMGR", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                objLst = new List<M_PurchaseOrderResult>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_PurchaseOrderResult obj = new M_PurchaseOrderResult();
                    // The same six columns are read here as in the other device key reads, so all
                    // of them must be present in the result table.
                    obj.device_key = Db.ToString(dr["device_key"]);
                    obj.contentsId = Db.ToInteger(dr["contentsId"]);
                    obj.contents = Db.ToString(dr["contents"]);
                    obj.contentsType = Db.ToInteger(dr["contentsType"]);
                    obj.device_type = Db.ToInteger(dr["device_type"]);
                    obj.dealerLocation = Db.ToString(dr["dealerLocation"]);
                    objLst.Add(obj);

                }
            }

            return objLst;
        }

        public int SaveNotificationHistoryDlr(UI.Areas.Admin.Models.NotificationHistory obj)
        {
            // Sends the six notification fields; the text, token and title are bound as VarChar
            // and the ids and types as Int.
            DbParam[] parameters = {
                                    new DbParam("@CreatedBy",        obj.CreatedBy,        SqlDbType.Int)
                                    , new DbParam("@appType",         obj.appType,          SqlDbType.Int)
                                    , new DbParam("@notificationText",obj.notificationText, SqlDbType.VarChar)
                                    , new DbParam("@notificationType",obj.notificationType, SqlDbType.Int)
                                    , new DbParam("@device_token",    obj.device_token,     SqlDbType.VarChar)
                                    , new DbParam("@title",           obj.title,            SqlDbType.VarChar)
                                    };

            DataSet ds = Db.GetDataSet("usp_save_notifications_dlr_srv_req", parameters);
            // Returns 1 whenever the call completes without an exception; nothing in the returned
            // data set changes the result.
            return 1;
        }
        public List<M_OpenLeads> GetOpenLeadsRecords(int pageIndex, int pageSize, string from_date, string to_date, string search, string type, int DealerId, int companyId, int BranchId, int UserId, string sortdir, out int recordsCount)
        {
            // Starts with an empty list, so a call with no data returns an empty list, not null.
            List<M_OpenLeads> obj = new List<M_OpenLeads>();
            // The dates are passed on as the strings the caller gave, with no parsing here, so
            // their format is set by the caller; the page index and size select which slice of
            // rows comes back.
            DbParam[] parameters = {
                                      new DbParam("@page_index", pageIndex,SqlDbType.Int),
                                      new DbParam("@page_size",pageSize,SqlDbType.Int),
                                      new DbParam("@from_date",from_date,SqlDbType.NVarChar),
                                      new DbParam("@to_date",to_date,SqlDbType.NVarChar),
                                      new DbParam("@search_string",search,SqlDbType.NVarChar),
                                      new DbParam("@type",type,SqlDbType.NVarChar),
                                      new DbParam("@dealerId",DealerId,SqlDbType.Int),
                                      new DbParam("@companyId", companyId,SqlDbType.Int),
                                      new DbParam("@branchId", BranchId,SqlDbType.Int),
                                      new DbParam("@userId", UserId,SqlDbType.Int),
                                      new DbParam("@SortDir", sortdir,SqlDbType.NVarChar)

                                  };
            DataSet data = Db.GetDataSet("usp_adm_dealer_call_center_open_leads_New", parameters);
            // Set to 0 first so the out parameter still has a value when no data set or no tables
            // come back.
            recordsCount = 0;
            if (data != null && data.Tables.Count > 0)
            {

                foreach (DataRow dr in data.Tables[0].Rows)
                {
                    // Id and EnquiryId go through Convert.ToInt32, which throws on a DBNull value,
                    // while every date and text column is kept as a string exactly as returned.
                    M_OpenLeads openleads = new M_OpenLeads
                    {
                        Id = Convert.ToInt32(dr["Id"]),
                        EnquiryId = Convert.ToInt32(dr["EnquiryId"]),
                        EnquiryNo = Convert.ToString(dr["EnquiryNo"]),
                        EnquiryDate = Convert.ToString(dr["EnquiryDate"]),
                        DeliveryDate = Convert.ToString(dr["DeliveryDate"]),
                        Salesman = Convert.ToString(dr["Salesman"]),
                        InitialStatus = Convert.ToString(dr["InitialStatus"]),
                        CustomerName = Convert.ToString(dr["CustomerName"]),
                        MobileNumber = Convert.ToString(dr["MobileNumber"]),
                        District = Convert.ToString(dr["District"]),
                        Tehsil = Convert.ToString(dr["Tehsil"]),
                        Village = Convert.ToString(dr["Village"]),
                        PreferredModel = Convert.ToString(dr["PreferredModel"]),
                        FollowUpdate = Convert.ToString(dr["FollowUpdate"]),
                        NextFollowUpDate = Convert.ToString(dr["NextFollowUpDate"])
                    };
                    obj.Add(openleads);
                }
                // The second table's first row holds the total match count for the pager, separate
                // from the rows on this page; for example, page 2 of size 10 may return 10 rows
                // while count reports 57.
                DataRow pagerDr = data.Tables[1].Rows[0];

                if (pagerDr != null)
                {
                    recordsCount = Db.ToInteger(pagerDr["count"]);
                }



            }
            return obj;
        }

        public List<M_OpenLeads> GetOpenLeadsRecordsExcel(string from_date, string to_date, string search, string type, int DealerId, int companyId, int BranchId, out int recordsCount)
        {
            // Same mapping as the paged read, but without paging, user or sort parameters, so the
            // whole matching set comes back for export.
            List<M_OpenLeads> obj = new List<M_OpenLeads>();
            // The filter parameters use the same names and types as the paged read, so both calls
            // apply the same date, search, type, dealer, company and branch filters.
            DbParam[] parameters = {
                                      new DbParam("@from_date",from_date,SqlDbType.NVarChar),
                                      new DbParam("@to_date",to_date,SqlDbType.NVarChar),
                                      new DbParam("@search_string",search,SqlDbType.NVarChar),
                                      new DbParam("@type",type,SqlDbType.NVarChar),
                                      new DbParam("@dealerId",DealerId,SqlDbType.Int),
                                      new DbParam("@companyId", companyId,SqlDbType.Int),
                                      new DbParam("@branchId", BranchId,SqlDbType.Int)

                                  };
            DataSet data = Db.GetDataSet("usp_adm_dealer_call_center_open_leads_excel_New", parameters);
            // Set to 0 first so the out parameter has a value when nothing comes back.
            recordsCount = 0;
            if (data != null && data.Tables.Count > 0)
            {

                foreach (DataRow dr in data.Tables[0].Rows)
                {
                    // Each row is mapped exactly as in the paged read; Id and EnquiryId must
                    // convert to integers.
                    M_OpenLeads openleads = new M_OpenLeads
                    {
                        Id = Convert.ToInt32(dr["Id"]),
                        EnquiryId = Convert.ToInt32(dr["EnquiryId"]),
                        EnquiryNo = Convert.ToString(dr["EnquiryNo"]),
                        EnquiryDate = Convert.ToString(dr["EnquiryDate"]),
                        DeliveryDate = Convert.ToString(dr["DeliveryDate"]),
                        Salesman = Convert.ToString(dr["Salesman"]),
                        InitialStatus = Convert.ToString(dr["InitialStatus"]),
                        CustomerName = Convert.ToString(dr["CustomerName"]),
                        MobileNumber = Convert.ToString(dr["MobileNumber"]),
                        District = Convert.ToString(dr["District"]),
                        Tehsil = Convert.ToString(dr["Tehsil"]),
                        Village = Convert.ToString(dr["Village"]),
                        PreferredModel = Convert.ToString(dr["PreferredModel"]),
                        FollowUpdate = Convert.ToString(dr["FollowUpdate"]),
                        NextFollowUpDate = Convert.ToString(dr["NextFollowUpDate"])
                    };
                    obj.Add(openleads);
                }
                // The total count is read from the second table in the same way as in the paged
                // read.
                DataRow pagerDr = data.Tables[1].Rows[0];

                if (pagerDr != null)
                {
                    recordsCount = Db.ToInteger(pagerDr["count"]);
                }



            }
            return obj;
        }

        public IList<M_Decision_Reason> GetClosedLeadsDecision()
        {
            // Returns an empty list, not null, when the data set or its tables are missing.
            List<M_Decision_Reason> objList = new List<M_Decision_Reason>();
            // A fixed value of 0 is sent as @Id; no caller input reaches this query.
            DbParam[] @params = {
                                 new DbParam("@Id",0, SqlDbType.Int)

                                    };
            DataSet data = Db.GetDataSet("usp_adm_dealer_call_center_decision_closed_lead", @params);
            if (data != null && data.Tables.Count > 0)
            {
                foreach (DataRow dr in data.Tables[0].Rows)
                {
                    var obj = new M_Decision_Reason();
                    // Each row gives a reason holding only Id, Code and Name; Type and IsActive
                    // are left unset here, unlike in GetReason.
                    obj.Id = Convert.ToInt32(dr["Id"]);
                    obj.Code = Convert.ToString(dr["Code"]);
                    obj.Name = Convert.ToString(dr["Name"]);

                    objList.Add(obj);
                }

            }
            return objList;
        }

        public IList<M_Manufacturer> GetManufacturers(int DealerId,int companyId,string IsCompetitor)
        {
            // Starts empty, so no rows give an empty list.
            List<M_Manufacturer> objList = new List<M_Manufacturer>();

            // IsCompetitor is sent unchanged as an NVarChar string; its allowed values are not
            // checked here.
            DbParam[] @params = {
                                  new DbParam("@adm_dealer_id", DealerId,System.Data.SqlDbType.Int),
                                  new DbParam("@adm_company_id", companyId,System.Data.SqlDbType.Int),
                                  new DbParam("@is_competitor",IsCompetitor, SqlDbType.NVarChar)

                                    };
            DataSet data = Db.GetDataSet("usp_mst_get_manufacturers_list", @params);
            if (data != null && data.Tables.Count > 0)
            {
                foreach (DataRow dr in data.Tables[0].Rows)
                {
                    var obj = new M_Manufacturer();
                    // The manufacturer_id column supplies Id, while code and name map directly.
                    obj.Id = Convert.ToInt32(dr["manufacturer_id"]);
                    obj.Code = Convert.ToString(dr["code"]);
                    obj.Name = Convert.ToString(dr["name"]);
                   
                    objList.Add(obj);
                }

            }
            return objList;
        }

        public IList<M_Model> GetModel(int manufacturer_id)
        {
            // Starts empty, so a manufacturer with no models gives an empty list.
            List<M_Model> objList = new List<M_Model>();

            // Only the manufacturer id filters this query; no dealer or company is sent.
            DbParam[] @params = {
                                  new DbParam("@manufacturer_id",manufacturer_id, SqlDbType.Int)
                                    };
            DataSet data = Db.GetDataSet("usp_mst_get_model_for_open_leads_list", @params);
            if (data != null && data.Tables.Count > 0)
            {
                foreach (DataRow dr in data.Tables[0].Rows)
                {
                    var obj = new M_Model();
                    // The mst_model_id column supplies Id.
                    obj.Id = Convert.ToInt32(dr["mst_model_id"]);
                    obj.Code = Convert.ToString(dr["code"]);
                    obj.Name = Convert.ToString(dr["name"]);
                    objList.Add(obj);
                }

            }
            return objList;
        }

        public IList<M_Decision> GetReason(int dealer_id, int company_id)
        {
            // Builds decisions with their reasons nested inside, using two result tables:
            // decisions in the first and reasons in the second.
            List<M_Decision> objList = new List<M_Decision>();
            DbParam[] @params = {
                                  new DbParam("@adm_dealer_id",dealer_id, SqlDbType.Int)
                                , new DbParam("@adm_company_id",company_id, SqlDbType.Int)
                                    };
            // The procedure name is given in square brackets, which SQL Server reads as a quoted
            // identifier.
            DataSet data = Db.GetDataSet("[usp_mst_get_decisions_for_open_leads_list]", @params);
            // The first table is read directly, so each of its rows gives one decision.
            foreach (DataRow dr in data.Tables[0].Rows)
            {
                var obj = new M_Decision();
                obj.Id = Db.ToInteger(dr["mst_decision_id"]);
                obj.Code = Db.ToString(dr["code"]);
                obj.Name = Db.ToString(dr["name"]);
                // IsActive is kept as the string value from the column, not turned into a boolean.
                obj.IsActive = Db.ToString(dr["is_active"]);

                // The filter text is built from the integer id; for Id 4 it reads "mst_decision_id
                // = 4", and DataTable.Select returns the matching rows of the second table, or an
                // empty array when there are none.
                DataRow[] drc = data.Tables[1].Select("mst_decision_id = " + obj.Id);
                if (drc != null && drc.Any())
                {
                    // Only reasons whose mst_decision_id equals this decision's id are added, so
                    // each reason ends up under exactly one decision.
                    foreach (DataRow dr1 in drc)
                    {
                        var reason = new M_Decision_Reason();
                        reason.Id = Db.ToInteger(dr1["mst_decision_reason_id"]);
                        reason.Code = Db.ToString(dr1["code"]);
                        reason.Name = Db.ToString(dr1["name"]);
                        reason.Type = Db.ToString(dr1["reason_type"]);
                        reason.IsActive = Db.ToString(dr1["is_active"]);

                        // Reasons go into the decision's Reasons collection in the order of the
                        // second table's rows.
                        obj.Reasons.Add(reason);
                    }
                }
                // The decision is added even when it has no matching reasons, so decisions with
                // empty Reasons still appear.
                objList.Add(obj);
            }

            return objList;
        }
        public int SaveNotificationHistorySrvMgr(UI.Areas.Admin.Models.NotificationHistory obj)
        {
            // Stays 0 when the first table has no rows.
            int result = 0;
            // Sends the same six fields as SaveNotificationHistoryDlr; only the procedure name and
            // the way the result is read differ.
            DbParam[] parameters = {
                                    new DbParam("@CreatedBy",        obj.CreatedBy,        SqlDbType.Int)
                                    , new DbParam("@appType",         obj.appType,          SqlDbType.Int)
                                    , new DbParam("@notificationText",obj.notificationText, SqlDbType.VarChar)
                                    , new DbParam("@notificationType",obj.notificationType, SqlDbType.Int)
                                    , new DbParam("@device_token",    obj.device_token,     SqlDbType.VarChar)
                                    , new DbParam("@title",           obj.title,            SqlDbType.VarChar)
                                    };
            DataSet ds = Db.GetDataSet("usp_save_notifications_srv_mgr_srv_req", parameters);
            // Each row overwrites result, so the value comes from the last row; for example, rows
            // holding 3 and then 7 give 7.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                result = Db.ToInteger(dr["result"]);
            }


            return result;
        }

        public List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request)
        {
            // Like the other device key reads, the list stays null when no rows come back.
            List<M_PurchaseOrderResult> objLst = null;
            DataTable dt = new DataTable();
            // The same four request ids are bound here as in the other device key reads.
            DbParam[] parameters = {
                                          new DbParam("@user_id",request.UserId,SqlDbType.Int),
                                          new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                                          new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                                          new DbParam("@company_id",request.CompanyId,SqlDbType.Int)
                                      };
            DataSet ds = Db.GetDataSet("usp_en_get_device_key", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // One result object is added per row of the first table.
                objLst = new List<M_PurchaseOrderResult>();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_PurchaseOrderResult obj = new M_PurchaseOrderResult();
                    obj.device_key = Db.ToString(dr["device_key"]);
                    obj.contentsId = Db.ToInteger(dr["contentsId"]);
                    obj.contents = Db.ToString(dr["contents"]);
                    obj.contentsType = Db.ToInteger(dr["contentsType"]);
                    obj.device_type = Db.ToInteger(dr["device_type"]);
                    obj.dealerLocation = Db.ToString(dr["dealerLocation"]);
                    objLst.Add(obj);

                }
            }

            return objLst;
        }

        public int SaveNotificationHistory(SparesNotificationHistory obj)
        {
            // Besides the notification fields, the order number, date and value are sent as
            // VarChar, so the caller formats them, and ItemCount is sent as an Int under
            // @order_items.
            DbParam[] parameters = {
                                    new DbParam("@CreatedBy",        obj.CreatedBy,        SqlDbType.Int)
                                    , new DbParam("@appType",         obj.appType,          SqlDbType.Int)
                                    , new DbParam("@notificationText",obj.notificationText, SqlDbType.VarChar)
                                    , new DbParam("@notificationType",obj.notificationType, SqlDbType.Int)
                                    , new DbParam("@device_token",    obj.device_token,     SqlDbType.VarChar)
                                    , new DbParam("@order_no",        obj.OrderNo,          SqlDbType.VarChar)
                                    , new DbParam("@order_date",      obj.OrderDate,        SqlDbType.VarChar)
                                    , new DbParam("@order_value",     obj.OrderValue,       SqlDbType.VarChar)
                                    , new DbParam("@order_items",     obj.ItemCount,        SqlDbType.Int)
                                    };

            DataSet ds = Db.GetDataSet("usp_save_notifications", parameters);
            // Returns 1 whenever the call completes without an exception, whatever the data set
            // holds.
            return 1;
        }

        public List<BusinessModel.DealerReports.M_DealerReports> GetTractorAdvanceList(string Start_date, string End_date, int dealer_id, out int recordsCount, int pageIndex, int pageSize,int companyId)
        {
            // Starts empty, with the count at 0, so these are the values returned when no tables
            // come back.
            List<BusinessModel.DealerReports.M_DealerReports> ListOpenAdvanceReport = new List<BusinessModel.DealerReports.M_DealerReports>();
            recordsCount = 0;
            try
            {
                // Dates go as NVarChar strings exactly as given; the page index and size choose
                // the slice, and the dealer and company ids narrow it.
                DbParam[] Mstparms = {
                                        new DbParam("@StartDate",      Start_date,      SqlDbType.NVarChar),
                                        new DbParam("@EndDate",        End_date,        SqlDbType.NVarChar),
                                        new DbParam("@DealerId",       dealer_id,       SqlDbType.Int),
                                        new DbParam("@page_index",     pageIndex,       SqlDbType.Int),
                                        new DbParam("@page_size",      pageSize,        SqlDbType.Int),
                                        new DbParam("@companyId",      companyId,        SqlDbType.Int)                                        

                                      };
                DataSet data = Db.GetDataSet("Usp_open_advance_report_for_dealer", Mstparms);
                if (data != null && data.Tables.Count > 0)
                {
                    foreach (DataRow dr in data.Tables[0].Rows)
                    {
                        BusinessModel.DealerReports.M_DealerReports obj = new BusinessModel.DealerReports.M_DealerReports();
                        // Several column names differ from the property names: DealerLocation goes
                        // to Location, DelDate to DeliveryDate, DisbDate to DisbursementDate,
                        // AmtPaid to AmountPaid, MobileNo to Mobilenumber and Salesman_Mobile to
                        // SalesmanMobile.
                        obj.DealerCode = Convert.ToString(dr["DealerCode"]);
                        obj.DealerName = Convert.ToString(dr["DealerName"]);
                        obj.Location = Convert.ToString(dr["DealerLocation"]);
                        obj.Material = Convert.ToString(dr["SerialNo"]);
                        obj.Material = Convert.ToString(dr["Material"]);
                        obj.ModelCode = Convert.ToString(dr["ModelCode"]);
                        obj.SerialNo = Convert.ToString(dr["SerialNo"]);
                        obj.DeliveryDate = Convert.ToString(dr["DelDate"]);
                        obj.FinalBank = Convert.ToString(dr["FinalBank"]);
                        obj.DisbursementDate = Convert.ToString(dr["DisbDate"]);
                        obj.Agency = Convert.ToString(dr["Agency"]);
                        // Price, amount paid and amount still due are kept as strings as returned,
                        // not parsed into numbers.
                        obj.InvPrice = Convert.ToString(dr["InvPrice"]);
                        obj.AmountPaid = Convert.ToString(dr["AmtPaid"]);
                        obj.YettoPay = Convert.ToString(dr["YettoPay"]);
                        obj.Village = Convert.ToString(dr["Village"]);
                        obj.Tehsil = Convert.ToString(dr["Tehsil"]);
                        obj.District = Convert.ToString(dr["District"]);
                        obj.CustomerName = Convert.ToString(dr["CustomerName"]);
                        obj.Mobilenumber = Convert.ToString(dr["MobileNo"]);
                        obj.State = Convert.ToString(dr["State"]);
                        obj.Salesman = Convert.ToString(dr["Salesman"]);
                        obj.SalesmanMobile = Convert.ToString(dr["Salesman_Mobile"]);
                        obj.Branch = Convert.ToString(dr["Branch"]);
                        // The enquiry number and date come from enquiry_no and enquiry_date, the
                        // lower-case snake-case column names.
                        obj.enquiryno = Convert.ToString(dr["enquiry_no"]);
                        obj.SaleOrderNo = Convert.ToString(dr["SaleOrderNo"]);
                        // trn_sale_order_id is the only field converted to an integer, so its
                        // column must hold a numeric value.
                        obj.trn_sale_order_id = Convert.ToInt32(dr["trn_sale_order_id"]);
                        obj.SaleOrderDate = Convert.ToString(dr["SaleOrderDate"]);
                        obj.enquiry_date = Convert.ToString(dr["enquiry_date"]);

                        ListOpenAdvanceReport.Add(obj);
                    }
                    // The total for the pager comes from the count column in the first row of the
                    // second table, separate from the rows on this page.
                    DataRow pagerDr = data.Tables[1].Rows[0];

                    if (pagerDr != null)
                    {
                        recordsCount = Db.ToInteger(pagerDr["count"]);
                    }

                }

            }
            catch(Exception ex)
            {

            }
            return ListOpenAdvanceReport;
        }

        public BusinessModel.Service.M_DealerInfo GetDealerDetail(int DealerId)
        {
            // Created first, so a dealer with no rows gives an M_DealerInfo whose fields keep
            // their defaults rather than null.
            var info = new M_DealerInfo();
            // Only the dealer id is sent; no company or branch narrows this lookup.
            DbParam[] parameters = {
                                    new DbParam("@DealerID", DealerId, SqlDbType.Int)
                                    };
            DataSet ds = Db.GetDataSet("usp_report_dealer_information", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                   // Only the first row of the first table is read; its five columns fill the
                   // code, location, name, email and phone.
                   info.DealerCode = Db.ToString(ds.Tables[0].Rows[0]["DealerCode"]);
                   info.Location = Db.ToString(ds.Tables[0].Rows[0]["Location"]);
                   info.Name = Db.ToString(ds.Tables[0].Rows[0]["Name"]);
                   info.Email = Db.ToString(ds.Tables[0].Rows[0]["Email"]);
                   info.Phone = Db.ToString(ds.Tables[0].Rows[0]["Phone"]);
               
            }
            return info;
        }
          
        
    }


}
