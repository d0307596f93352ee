/*
 * Reads and writes agriculture news items through stored procedures, mapping result rows into
 * model objects for an admin area. Each method builds its own DbParam array, calls a procedure
 * through Db and copies columns by name, so the methods share no state and can be called in any
 * order. The listing pages through items and also returns a total count, Save inserts or updates
 * depending on the Id, and two methods supply the item content and device keys used for push
 * notifications.
 */
using Zalbevan.CDMS.BusinessModel.Agriculture;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.UI.Areas.Admin.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.Agriculture
{
    public class AgricultureRepository : IAgricultureRepository
    {
        /// <summary>
        /// Returns one page of news with the category fixed at 1, while the total count comes back
        /// through recordsCount. If the procedure reports a count of 25 and the page size is 10,
        /// the list holds only the rows returned for the requested page, but recordsCount is 25.
        /// </summary>
        public IList<M_Agriculture> GetAgricultureNews(int pageIndex, int pageSize, string from_date, string to_date, string search, int languageId, out int recordsCount,string columnName = "")
        {
            IList<M_Agriculture> List = new List<M_Agriculture>();
            DbParam[] Params = {
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@from_date", from_date, SqlDbType.NVarChar),
                new DbParam("@to_date", to_date, SqlDbType.NVarChar),
                new DbParam("@search_string", search, SqlDbType.NVarChar),
                new DbParam("@language_Id", languageId, SqlDbType.Int),
                new DbParam("@category_id",1, SqlDbType.Int),
                new DbParam("@columnName",columnName, SqlDbType.NVarChar)
            };
            var result = Db.GetDataSet("usp_mst_agriculture_news_list_paging", Params);
            // The out parameter has to be set before returning. It stays 0, with an empty list,
            // when the dataset is null or has fewer than two tables.
            recordsCount = 0;
            if (result != null && result.Tables.Count > 1)
            {


                foreach (DataRow row in result.Tables[0].Rows)
                {
                    M_Agriculture obj = new M_Agriculture();
                    obj.Id = Convert.ToInt32(row["Id"]);
                    obj.Name = Convert.ToString(row["Name"]);
                    obj.ImageName = Convert.ToString(row["ImageName"]);
                    // A null or empty stored name is replaced by AgricultureIcon. Otherwise the
                    // name is turned into a full URL, so callers get a displayable image in both
                    // cases.
                    if (!string.IsNullOrEmpty(obj.ImageName))
                    {
                        obj.ImageName = Zalbevan.CDMS.Common.Common.GetAgricultureImageUrl(obj.ImageName);
                    }
                    else
                    {
                        obj.ImageName = Zalbevan.CDMS.Common.Common.AgricultureIcon;
                    }
                    // The value is converted to text first and then parsed, so only "True" or
                    // "False" text (in any case) is accepted. A DBNull becomes an empty string,
                    // and Convert.ToBoolean throws a FormatException on that.
                    obj._IsActive = Convert.ToBoolean(Convert.ToString(row["isactive"]));
                    obj.CreatedOn = Convert.ToString(row["CreatedOn"]);
                    obj.CategoryId = Convert.ToInt32(row["CategoryId"]);
                    // This is built after the fallback above, so the 160x100 thumbnail points at
                    // either the resolved URL or the icon.
                    obj.ImageHtml = "<div> <img src ='" + obj.ImageName + "' style = 'width:160px;height:100px' /> </div>";
                    List.Add(obj);
                }
                // The total comes from the "count" column of the first row of the second result
                // table.
                var totalRecords = result.Tables[1].Rows[0];
                if (totalRecords != null)
                {
                    recordsCount = Db.ToInteger(totalRecords["count"]);

                }


            }
            return List;
        }
        /// <summary>
        /// Returns the procedure's retval from the first row of the first table, so the procedure
        /// must return at least one row.
        /// </summary>
        public int Delete(int Id)
        {
            DbParam[] Params = {
                new DbParam("@Id", Id, SqlDbType.Int)
            };
            DataRow dr = Db.GetDataSet("usp_delete_mst_agriculture_news", Params).Tables[0].Rows[0];
            return Db.ToInteger(dr["retval"]);
        }
        /// <summary>
        /// Both Id and IsActive are sent as text rather than as typed values, and dealerId goes
        /// along with them. The result is the procedure's retval.
        /// </summary>
        public int ActivateDeactivate(string Id, string IsActive, int dealerId)
        {
            DbParam[] Params = {
                new DbParam("@Id", Id, SqlDbType.NVarChar),
                new DbParam("@dealerId", dealerId, SqlDbType.Int),
                new DbParam("@IsActive", IsActive, SqlDbType.NVarChar)
            };
            DataRow dr = Db.GetDataSet("usp_active_disactive_mst_agriculture_news", Params).Tables[0].Rows[0];
            return Db.ToInteger(dr["retval"]);
        }
        /// <summary>
        /// Returns a new, empty M_Agriculture when no row matches. If several rows come back, the
        /// last one wins. ImageName is left as the stored name here, unlike in the listing.
        /// </summary>
        public M_Agriculture Edit(int Id)
        {
            M_Agriculture obj = new M_Agriculture();
            DbParam[] Params = {
                new DbParam("@Id", Id, SqlDbType.Int)
            };
            var result = Db.GetDataSet("usp__mst_get_agriculture_news", Params);
            foreach (DataRow row in result.Tables[0].Rows)
            {
                obj.Id = Convert.ToInt32(row["Id"]);
                obj.Name = Convert.ToString(row["Name"]);
                obj.NewsDescription = Convert.ToString(row["Description"]);
                obj.ImageName = Convert.ToString(row["ImageName"]);
                obj.CategoryId = Convert.ToInt32(row["CategoryId"]);
                obj.LanguageId = Convert.ToInt32(row["LanguageId"]);
                // The active flag is kept as text in RefCode, the same field Save fills with
                // "true" or "false".
                obj.RefCode = Convert.ToString(row["IsActive"]);
            }
            return obj;
        }

        /// <summary>
        /// Gathers one item's details for a notification payload, with the last row winning as in
        /// Edit. ImageName is first set to the raw value and then overwritten with the URL or the
        /// icon.
        /// </summary>
        public M_AgriculturePushNotification AgriculturePushNotification(int Id)
        {
            M_AgriculturePushNotification obj = new M_AgriculturePushNotification();
            DbParam[] Params = {
                new DbParam("@Id", Id, SqlDbType.Int)
            };
            var result = Db.GetDataSet("usp_api_details_agriculture_news_list", Params);
            foreach (DataRow row in result.Tables[0].Rows)
            {
                obj.Id = Convert.ToInt32(row["Id"]);
                obj.Title = Convert.ToString(row["Title"]);
                obj.CreatedOn = Convert.ToString(row["CreatedOn"]);
                obj.Description = Convert.ToString(row["Description"]);
                obj.ImageName = Convert.ToString(row["ImageName"]);
                // The link is the configured detail link followed by the Id, so an item with Id 42
                // gets AgricultureDetailsLink + "42".
                obj.UrlLink = string.Format(Common.Common.AgricultureDetailsLink + obj.Id.ToString());
                if (!string.IsNullOrEmpty(Convert.ToString(row["ImageName"])))
                {
                    obj.ImageName = Common.Common.GetAgricultureImageUrl(Convert.ToString(row["ImageName"]));
                }
                else
                {
                    obj.ImageName = Common.Common.AgricultureIcon;
                }
            }
            return obj;
        }
        /// <summary>
        /// The procedure is called with fixed values: code "AN", company 1 and customer 0. The
        /// result is an empty list when the table is null or has no rows.
        /// </summary>
        public List<CustomerDeviceKey> GetAgricultureCustomerToken()
        {

            List<CustomerDeviceKey> lstCustomerDeviceKey = new List<CustomerDeviceKey>();

            DbParam[] dbParams = {
                new DbParam("@code","AN",SqlDbType.NVarChar),
                new DbParam("@company_id",1,SqlDbType.Int),
                new DbParam("@mst_customer_id",0,SqlDbType.Int)
            };

            DataTable DT_Customer = Db.GetDataTable("mst_Customer_DeviceToken_for_agriculture_news", dbParams);

            if (DT_Customer != null && DT_Customer.Rows.Count > 0)
            {

                lstCustomerDeviceKey = new List<CustomerDeviceKey>();
                foreach (DataRow item in DT_Customer.Rows)
                {
                    CustomerDeviceKey obj_CustomerDeviceKey = new CustomerDeviceKey();

                    obj_CustomerDeviceKey.device_key = Db.ToString(item["device_key"]);



                    obj_CustomerDeviceKey.device_type = Db.ToInteger(item["device_type"]);

                    obj_CustomerDeviceKey.contents = Db.ToString(item["contents"]);
                    obj_CustomerDeviceKey.contentsId = Db.ToInteger(item["contentsId"]);
                    obj_CustomerDeviceKey.contentsType = Db.ToInteger(item["contentsType"]);
                    obj_CustomerDeviceKey.customer_id = Db.ToInteger(item["customer_id"]);
                    obj_CustomerDeviceKey.CustomerMobile = Db.ToString(item["CustomerMobile"]);

                    lstCustomerDeviceKey.Add(obj_CustomerDeviceKey);

                }


            }

            return lstCustomerDeviceKey;
        }
        /// <summary>
        /// Loads the language choices for company 1. The result is an empty list when nothing comes
        /// back.
        /// </summary>
        public List<Language> GetLanguages()
        {
            List<Language> _obj = new List<Language>();
            DbParam[] Params = {
                new DbParam("@adm_company_id", 1, SqlDbType.Int)
            };
           var   DT = Db.GetDataTable("usp_mst_get_languages_agriculture_news", Params);

            if (DT != null && DT.Rows.Count > 0)
            {

                _obj = new List<Language>();
                foreach (DataRow item in DT.Rows)
                {
                    Language obj = new Language();

                    obj.Id = Db.ToInteger(item["Id"]);
                    obj.Name =Db.ToString(item["Name"]);
                    _obj.Add(obj);

                }
            }


            return _obj;
        }
        /// <summary>
        /// An Id greater than 0 sends the item to the update procedure, and any other Id sends it
        /// to the insert procedure. Both receive the same fields, except that the update also gets
        /// the Id.
        /// </summary>
        public ResponceResult Save(M_Agriculture agriculture, int dealerId)
        {
            ResponceResult result = new ResponceResult();
            DataSet ds = new DataSet();
            // The boolean is written into the caller's object as "true" or "false" text before
            // either call, so the passed-in model is changed by Save.
            agriculture.RefCode = agriculture._IsActive ? "true" : "false";
            if (agriculture.Id > 0)
            {
                DbParam[] Params = {
                    new DbParam("@mst_agriculture_news_Id", agriculture.Id, SqlDbType.Int),
                    new DbParam("@name", agriculture.Name, SqlDbType.NVarChar),
                    new DbParam("@description", agriculture.NewsDescription, SqlDbType.NVarChar),
                    new DbParam("@is_active", agriculture.RefCode, SqlDbType.NVarChar),
                    new DbParam("@image_name", agriculture.ImageName, SqlDbType.NVarChar),
                    new DbParam("@dealerId", dealerId, SqlDbType.Int),
                    new DbParam("@mst_language_id", agriculture.LanguageId, SqlDbType.Int),
                    new DbParam("@category_id", agriculture.CategoryId, SqlDbType.Int)
                };
                ds = Db.GetDataSet("usp_mst_update_agriculture_news", Params);
            }
            else
            {
                DbParam[] Params = {
                    new DbParam("@name", agriculture.Name, SqlDbType.NVarChar),
                    new DbParam("@description", agriculture.NewsDescription, SqlDbType.NVarChar),
                    new DbParam("@is_active", agriculture.RefCode, SqlDbType.NVarChar),
                    new DbParam("@image_name", agriculture.ImageName, SqlDbType.NVarChar),
                    new DbParam("@dealerId", dealerId, SqlDbType.Int),
                    new DbParam("@mst_language_id", agriculture.LanguageId, SqlDbType.Int),
                    new DbParam("@category_id", agriculture.CategoryId, SqlDbType.Int)
                };
                ds = Db.GetDataSet("usp_mst_save_agriculture_news", Params);
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Result keeps its default value when the procedure returns no rows.
                result.Result = Convert.ToInt32(ds.Tables[0].Rows[0]["retval"]);
            }
            // Both procedures are expected to return mst_agriculture_news_Id in the same first row
            // as retval.
            result.Id = Convert.ToInt32(ds.Tables[0].Rows[0]["mst_agriculture_news_Id"]);
            return result;
        }
    }
}
