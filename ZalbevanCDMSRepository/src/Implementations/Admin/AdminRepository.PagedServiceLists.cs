/*
 * Fetches report lists for server-side grids by calling stored procedures and mapping their result
 * rows into business models. Most list methods follow the same path. They build parameters from
 * the search criteria plus a role code looked up for the session user, run one procedure through
 * Db.GetDataSet, and map every row of the first result table. They then read the overall count
 * from the first row of the second table. The count starts at zero and stays zero when that table
 * is absent or empty. The territory-manager lookup is not paged, and the area-manager purchase
 * order list works out its page from start and length values and returns rows and total together
 * as a tuple.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.DealerReports;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// One logger shared by the whole class, named after the declaring type that reflection
        /// finds when the type is initialized.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns one page of spare invoice lines. totalRecords receives the count for the whole
        /// filtered query, not the number of rows on this page, so a grid can work out how many
        /// pages there are.
        /// </summary>
        public IList<M_SpareInvoiceNew> GetSpareInvoiceListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            try
            {
                IList<M_SpareInvoiceNew> list = new List<M_SpareInvoiceNew>();

                // The role code comes from the session user, not from the criteria, so an active
                // session is needed for the procedure to scope rows by role.
                var roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

                // A null filter map is replaced by an empty dictionary, so SerializeColumnFilters
                // is never handed null.
                var filters = criteria.ColumnFilters ?? new Dictionary<string, string>();

                // The service notification and service request lists send these same eleven
                // parameters. The service due list sends them plus one more for the report type.
                var dbParams = new[]
                {
                    new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
                    new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
                    new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
                    new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),
                    new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
                    new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
                    new DbParam("@role", roleCode, SqlDbType.VarChar),
                    new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
                    new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
                    new DbParam("@column_filters", SerializeColumnFilters(filters), SqlDbType.VarChar)
                };


                DataSet ds = Db.GetDataSet("usp_spare_invoice_list_paging_new", dbParams);

                // As an out parameter, totalRecords must be set on every path. It is set before
                // the result checks, so it stays 0 when no count comes back.
                totalRecords = 0;
                // A null DataSet or one with no tables falls through, and an empty list is
                // returned.
                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Every column named here must exist in the first result table. The
                        // DataRow indexer throws for an unknown column name, so a changed
                        // procedure result breaks the whole page rather than a single field.
                        M_SpareInvoiceNew spare = new M_SpareInvoiceNew
                        {
                            invoice_no = Db.ToString(row["invoice_no"]),
                            invoice_date = Db.ToString(row["invoice_date"]),
                            dealer_code = Db.ToString(row["dealer_code"]),
                            billed_value = Db.ToDecimal(row["billed_value"]),
                            net_invoice_value = Db.ToDecimal(row["net_invoice_value"]),
                            bill_type = Db.ToString(row["bill_type"]),
                            material = Db.ToString(row["material"]),
                            quanitiy = Db.ToDecimal(row["quanitiy"]),
                            net_value = Db.ToString(row["net_value"]),
                            gross_value = Db.ToDecimal(row["gross_value"]),
                            tax_percent_cgst = Db.ToDecimal(row["tax_percent_cgst"]),
                            tax_percent_sgst = Db.ToDecimal(row["tax_percent_sgst"]),
                            tax_value_cgst = Db.ToDecimal(row["tax_value_cgst"]),
                            tax_value_sgst = Db.ToDecimal(row["tax_value_sgst"]),
                            tax_percent_igst = Db.ToDecimal(row["tax_percent_igst"]),
                            tax_value_igst = Db.ToDecimal(row["tax_value_igst"]),
                            hsn_code = Db.ToString(row["hsn_code"]),
                        };

                        list.Add(spare);
                    }

                    // Only the first row of the second table is read, from its TotalCount column.
                    // A second table with no rows leaves the total at 0 even when page rows were
                    // returned.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        totalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Follows the same steps as the spare invoice list, but without a try block, and it hands
        /// each row to FillServiceNotification.
        /// </summary>
        public IList<ServiceNotificationReportNew> GetServiceNotificationReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            IList<ServiceNotificationReportNew> list = new List<ServiceNotificationReportNew>();

            var roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // Null column filters become an empty map for the same reason as in the spare invoice
            // list.
            var filters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            var dbParams = new[]
            {
                new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
                new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
                new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
                new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
                new DbParam("@role", roleCode, SqlDbType.VarChar),
                new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
                new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
                new DbParam("@column_filters", SerializeColumnFilters(filters), SqlDbType.VarChar)
            };


            DataSet ds = Db.GetDataSet("usp_get_service_notification_paging_new", dbParams);

            totalRecords = 0;
            // With no DataSet or no tables, the method returns an empty list with a total of 0.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(FillServiceNotification(row));
                }

                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    var row = ds.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(row["TotalCount"]);
                }
            }
            return list;
        }

        /// <summary>
        /// The two timestamps are read as DateTime values and turned into day/month/four-digit-year
        /// strings, so their time of day is dropped. In a custom .NET format the slash is replaced
        /// by the current culture's date separator, so the output can differ between server
        /// cultures.
        /// </summary>
        private ServiceNotificationReportNew FillServiceNotification(DataRow row)
        {
            return new ServiceNotificationReportNew
            {
                ServiceId = Db.ToInteger(row["service_id"]),
                DealerCode = Db.ToString(row["dealer_code"]),
                StateName = Db.ToString(row["state_name"]),
                SMSTime = Db.ToDateTime(row["sms_c_time"]).ToString("dd/MM/yyyy"),
                ActivityDate = Db.ToDateTime(row["activity_date"]).ToString("dd/MM/yyyy"),
                CustomerName = Db.ToString(row["customer_name"]),
                CustomerMobile = Db.ToString(row["customer_mobile"]),
                ActivityLocation = Db.ToString(row["activity_location"]),
                ActivityType = Db.ToString(row["activity_type"]),
                SMSLanguage = Db.ToString(row["sms_language"])
            };
        }


        /// <summary>
        /// Same paging flow as the other lists, with criteria.ReportType passed as an extra
        /// procedure parameter. The list is built as a List and returned through the IList
        /// interface.
        /// </summary>
        public IList<ServiceDueReportList> GetServiceDueListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            List<ServiceDueReportList> list = new List<ServiceDueReportList>();

            var roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            var filters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            var dbParams = new[]
            {
                new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
                new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
                new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
                new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
                new DbParam("@role", roleCode, SqlDbType.VarChar),
                new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
                new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
                new DbParam("@column_filters", SerializeColumnFilters(filters), SqlDbType.VarChar),
                new DbParam("@report_type", criteria.ReportType, SqlDbType.VarChar)
            };
            
            
            DataSet ds = Db.GetDataSet("usp_service_due_list_paging_new", dbParams);

            totalRecords = 0;
            // No DataSet or no tables gives an empty list and a total of 0.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(FillDto(row));
                }

                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    totalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
                }

                
            }
            return list;
        }

        /// <summary>
        /// Date columns such as ServiceDueDate and LastServiceDate are copied as strings in
        /// whatever form the procedure returns them, unlike the other fillers, which format dates
        /// here. The FollowUpCount column fills the FollowUpCounts property, so the two names must
        /// be kept in step separately.
        /// </summary>
        private ServiceDueReportList FillDto(DataRow r)
        {
            return new ServiceDueReportList
            {
                DealerCode = Db.ToString(r["DealerCode"]),
                Location = Db.ToString(r["Location"]),
                StateName = Db.ToString(r["StateName"]),
                CustomerName = Db.ToString(r["CustomerName"]),
                CustomerMobile = Db.ToString(r["CustomerMobile"]),
                District = Db.ToString(r["District"]),
                Village = Db.ToString(r["Village"]),
                Tehsil = Db.ToString(r["Tehsil"]),
                ChassisNumber = Db.ToString(r["ChassisNumber"]),
                ServiceDueDate = Db.ToString(r["ServiceDueDate"]),
                Model = Db.ToString(r["Model"]),
                LastJobCardHours = Db.ToInteger(r["LastJobCardHours"]),
                LastServiceDate = Db.ToString(r["LastServiceDate"]),
                NextDueHours = Db.ToInteger(r["NextDueHours"]),
                Comments = Db.ToString(r["Comments"]),
                FollowUpCounts = Db.ToInteger(r["FollowUpCount"]),
                LastServiceType = Db.ToString(r["LastServiceType"])
            };
        }

        /// <summary>
        /// Returns one page of service requests, using the same eleven parameters and the same
        /// count handling as the notification list, with each row mapped by FillDtoNew.
        /// </summary>
        public IList<ServiceRequestReport> GetServiceRequestListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            List<ServiceRequestReport> list = new List<ServiceRequestReport>();

            var roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            var filters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            var dbParams = new[]
            {
                new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
                new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
                new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
                new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
                new DbParam("@role", roleCode, SqlDbType.VarChar),
                new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
                new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
                new DbParam("@column_filters", SerializeColumnFilters(filters), SqlDbType.VarChar)
            };

             
            DataSet ds = Db.GetDataSet("usp_service_request_list_paging", dbParams);

            totalRecords = 0;
            // A missing DataSet or no tables leaves both the list and the total empty.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(FillDtoNew(row));
                }

                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    totalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
                }


            }
            return list;
        }

        /// <summary>
        /// Several column names differ from their property names: firstname feeds first_name,
        /// lastname feeds last_name, and mst_customer_id feeds customer_id. Renaming either side
        /// means changing both. The four date columns, including the job card punch time, are
        /// formatted as day/month/year strings, so the punch time keeps only its date.
        /// </summary>
        private ServiceRequestReport FillDtoNew(DataRow r)
        {
            return new ServiceRequestReport
            {
                srv_service_appointment_id = Db.ToInteger(r["srv_service_appointment_id"]),
                first_name = Db.ToString(r["firstname"]),
                last_name = Db.ToString(r["lastname"]),
                mob_number = Db.ToString(r["mob_number"]),
                model_name = Db.ToString(r["model_name"]),
                village_name = Db.ToString(r["village_name"]),
                tehsil_name = Db.ToString(r["tehsil_name"]),
                district_name = Db.ToString(r["district_name"]),
                state_name = Db.ToString(r["state_name"]),
                appointment_no = Db.ToString(r["appointment_no"]),
                appointment_date_string = Db.ToDateTime(r["appointment_date"]).ToString("dd/MM/yyyy"),
                scheduled_date_string = Db.ToDateTime(r["scheduled_date"]).ToString("dd/MM/yyyy"),
                CCM = Db.ToString(r["CCM"]),
                dealer_code = Db.ToString(r["dealer_code"]),
                dealer_name = Db.ToString(r["dealer_name"]),
                city_name = Db.ToString(r["city_name"]),
                chassis_no = Db.ToString(r["chassis_no"]),
                jobcard_no = Db.ToString(r["jobcard_no"]),
                jobcard_date_string = Db.ToDateTime(r["jobcard_date"]).ToString("dd/MM/yyyy"),
                jobcard_type = Db.ToString(r["jobcard_type"]),
                jobcard_punch_time_string = Db.ToDateTime(r["jobcard_punch_time"]).ToString("dd/MM/yyyy"),
                Status = Db.ToString(r["Status"]),
                customer_id = Db.ToInteger(r["mst_customer_id"]),
                appointment_time_slot_id = Db.ToInteger(r["appointment_time_slot_id"]),
                scheduled_time_slot_id = Db.ToInteger(r["scheduled_time_slot_id"]),
                appointment_time_slot = Db.ToString(r["appointment_time_slot"]),
                scheduled_time_slot = Db.ToString(r["scheduled_time_slot"]),
                Invoice_No = Db.ToString(r["Invoice_No"]),
                grand_total = Db.ToDecimal(r["grand_total"]),
                total_discount = Db.ToDecimal(r["total_discount"]),
                cancel_reason = Db.ToString(r["cancel_reason"]),
                service_address = Db.ToString(r["service_address"]),
                service_type = Db.ToString(r["service_type"])
            };
        }

        /// <summary>
        /// A lookup of territory managers for a state, company and user. There is no paging and no
        /// role code; the procedure's first table alone supplies the rows.
        /// </summary>
        public IList<BaseData> GetTerritoryManagerListByState(int stateId, int companyId, int userId)
        {
            IList<BaseData> baseDataList = new List<BaseData>();

            var dbParams = new[]
            {
                new DbParam("@state_id", stateId, SqlDbType.Int),
                new DbParam("@company_id", companyId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.Int),
            };

            DataSet ds = Db.GetDataSet("usp_adm_user_active_territory_managers_by_state", dbParams);
            if (ds != null && ds.Tables.Count > 0)
            {
                // A table with no rows returns an empty list rather than null.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    var list = ds.Tables[0].Rows;

                    foreach (DataRow dr in list)
                    {
                        BaseData baseData = new BaseData();
                        // The id read is not guarded, so a failure reading adm_user_id escapes the
                        // method, while the name read below is.
                        baseData.Id = Db.ToInteger(dr["adm_user_id"]);
                        // If reading name_with_phone throws, for example because the column is not
                        // in the result, the manager is still added with an empty name instead of
                        // failing the whole list.
                        try
                        {
                            baseData.Name = Db.ToString(dr["name_with_phone"]);
                        }
                        catch (Exception)
                        {
                            baseData.Name = string.Empty;
                        }
                        baseDataList.Add(baseData);
                    }
                }
            }


            return baseDataList;
        }

        /// <summary>
        /// Returns the page of purchase orders and the total count as a tuple, not through an out
        /// parameter.
        /// </summary>
        public (IList<PurchaseOrderDtoNew>, int) GetPurchaseOrderTractorListForAreaManager(RequestModel model)
        {
            List<PurchaseOrderDtoNew> orders = new List<PurchaseOrderDtoNew>();
            int total = 0;
            // The role code and, below, the user id and company id come from the session, not from
            // the request model.
            var roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // When model.Filters is null, the null-conditional reads send null for the dates,
            // dealer, region, state and area parameters. The page number is (Start / Length) + 1
            // with integer division. For example, Start 20 and Length 10 give page 3, and Start 25
            // also gives page 3. A Length of 0 throws DivideByZeroException while this list is
            // being built, before any query runs.
            var dbParams = new List<DbParam>
            {
                new DbParam("@FromDate", model.Filters?.StartDate, SqlDbType.Date),
                new DbParam("@ToDate", model.Filters?.EndDate, SqlDbType.Date),
                new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
                new DbParam("@LoginRole", roleCode, SqlDbType.VarChar),
                new DbParam("@DealerId", model.Filters?.DealerId, SqlDbType.Int),
                new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
                new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
                new DbParam("@PageSize", model.Length, SqlDbType.Int),
                new DbParam("@Search", model.SearchText, SqlDbType.VarChar),
                new DbParam("@RegionId", model.Filters?.ZoneId, SqlDbType.Int),
                new DbParam("@StateId", model.Filters?.StateId, SqlDbType.Int),
                new DbParam("@AreaId", model.Filters?.AreaOfficeId , SqlDbType.Int)
            };

            // The parameter list is copied to an array because GetDataSet is called with arrays
            // everywhere in this class.
            DataSet ds = Db.GetDataSet("usp_purchase_order_tractor_list_paging_area_manager1", dbParams.ToArray());
            // With a null DataSet, ds?.Tables.Count is null and the comparison is false, so empty
            // orders and a total of 0 are returned.
            if (ds?.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    orders.Add(FillOrderNew(row));
                }
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    // This procedure reports its total in a TotalRecords column, not the
                    // TotalCount column the other lists read.
                    total = Db.ToInteger(ds.Tables[1].Rows[0]["TotalRecords"]);
                }
            }
            return (orders, total);
        }
    }
}
