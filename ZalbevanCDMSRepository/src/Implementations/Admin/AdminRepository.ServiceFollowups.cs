/*
 * Reads dealer lookups, service follow-up reports, notification and coupon reports, and model and
 * dealer lists from stored procedures through the shared Db helper, then maps result rows into
 * business-model objects. Each public method builds a DbParam array, calls Db.GetDataSet with a
 * procedure name and walks the result tables by index. The order of the tables each procedure
 * returns is therefore part of the contract. The three follow-up report methods page their rows
 * and read a total row count from a second table into an out parameter. The coupon report hands
 * each row to FillCPNNew, which splits comma-separated columns in parallel and sorts the values
 * into P1 to P4 fields by the coupon type at the same position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.DealerReports;
using Zalbevan.CDMS.BusinessModel.Sync;
using log4net;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        #region Methods
        /// <summary>
        /// Fills three lookup lists from one procedure call: table 1 gives sales receipt types,
        /// table 2 gives payment modes and table 3 gives finance institutions, while table 0 is
        /// never read here. Each block checks Tables.Count before it indexes, so if the procedure
        /// returns fewer tables, nothing is added to the matching list and no exception is raised.
        /// </summary>
        public M_MasterResponse ModePayment(int DealerId, int CompanyId, int UserId, int BranchId)
        {
            M_MasterResponse _result = new M_MasterResponse();

            // All four ids go to the procedure as Int parameters; the names must match the
            // procedure's parameter names exactly.
            DbParam[] Params = {
             new DbParam("@user_id", UserId, SqlDbType.Int),
               new DbParam("@branch_id", BranchId, SqlDbType.Int),
               new DbParam("@dealer_id", DealerId, SqlDbType.Int),
                              new DbParam("@company_id", CompanyId, SqlDbType.Int)
                              };
            DataSet dataSet = Db.GetDataSet("usp_api_mode_of_payment", Params);

            // Count > 2 guarantees that index 2 exists before Tables[2] is touched; the row check
            // only skips the loop for an empty table.
            if (dataSet.Tables.Count > 2 && dataSet.Tables[2].Rows.Count > 0)
            {

                foreach (DataRow row in dataSet.Tables[2].Rows)
                {
                    M_Payment_Mode _c = new M_Payment_Mode();
                    // IsActive is kept as the string that Db.ToString produces, not as a bool, so
                    // callers compare it as text.
                    _c.Id = Db.ToInteger(row["ref_list_id"]);
                    _c.Code = Db.ToString(row["ref_list_code"]);
                    _c.Name = Db.ToString(row["ref_list_name"]);
                    _c.IsActive = Db.ToString(row["is_active"]);
                    _result.PaymentModes.Add(_c);
                }
                
            }
            // Table 1 is read after table 2, but the order does not matter because each block
            // fills its own list.
            if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
            {

                foreach (DataRow row in dataSet.Tables[1].Rows)
                {
                    M_Sales_Receipt_Type _c = new M_Sales_Receipt_Type();
                    _c.Id = Db.ToInteger(row["ref_list_id"]);
                    _c.Code = Db.ToString(row["ref_list_code"]);
                    _c.Name = Db.ToString(row["ref_list_name"]);
                 
                    _c.IsActive = Db.ToString(row["is_active"]);
                    _result.SalesReceiptTypes.Add(_c);
                }
                
            }
            // The finance institution table uses its own column names instead of the ref_list_*
            // columns of tables 1 and 2; FinanceModeId ties each institution to a finance mode id.
            if (dataSet.Tables.Count > 3 && dataSet.Tables[3].Rows.Count > 0)
            {

                foreach (DataRow row in dataSet.Tables[3].Rows)
                {
                    M_FinanceInstitution _c = new M_FinanceInstitution();
                    _c.Id = Db.ToInteger(row["mst_finance_institution_id"]);
                    _c.FinanceModeId = Db.ToInteger(row["mst_finance_mode_id"]);
                    _c.Code = Db.ToString(row["code"]);
                    _c.Name = Db.ToString(row["name"]);
                    _c.Description = Db.ToString(row["description"]);
                    _c.IsActive = Db.ToString(row["is_active"]);
                    _result.FinanceInstitutions.Add(_c);
                }
                
            }


            return _result;
        }

        /// <summary>
        /// Returns one page of service-due rows from table 0 and the total row count from the first
        /// row of table 1. StartDate and EndDate are sent as NVarChar strings without parsing, so
        /// their format is whatever the procedure accepts. Unlike the Miss and Lost variants below,
        /// this one also sends companyId and maps FollowUpCount and LastServiceType.
        /// </summary>
        public List<ServiceDueReportList> ServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize, int companyId)
        {
            try
            {
                List<ServiceDueReportList> lstSDRlist = new List<ServiceDueReportList>();
                DbParam[] Params = {
                new DbParam("@DealerId", DealerId, SqlDbType.Int),
                new DbParam("@StartDate", StartDate, SqlDbType.NVarChar),
                 new DbParam("@EndDate", EndDate, SqlDbType.NVarChar),
                 new DbParam("@page_index", pageIndex, SqlDbType.Int),
                 new DbParam("@page_size", pageSize, SqlDbType.Int),
                 new DbParam("@companyId", companyId, SqlDbType.Int)
                                   };
                DataSet ds = Db.GetDataSet("usp_Services_Due_report_dlr", Params);
                // recordsCount is assigned before anything is read, so the out parameter is set on
                // every normal return; a null DataSet or one with no tables yields an empty list
                // and a count of 0.
                recordsCount = 0;
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        // Convert.ToString turns a DBNull column into an empty string.
                        // Convert.ToInt32 throws on DBNull, so LastJobCardHours, NextDueHours and
                        // FollowUpCount must come back non-null for every row.
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            ServiceDueReportList SDR = new ServiceDueReportList();
                            SDR.DealerCode = Convert.ToString(row["DealerCode"]);
                            SDR.Location = Convert.ToString(row["Location"]);
                            SDR.StateName = Convert.ToString(row["StateName"]);
                            SDR.CustomerName = Convert.ToString(row["CustomerName"]);
                            SDR.CustomerMobile = Convert.ToString(row["CustomerMobile"]);
                            SDR.District = Convert.ToString(row["District"]);
                            SDR.Village = Convert.ToString(row["Village"]);
                            SDR.Tehsil = Convert.ToString(row["Tehsil"]);
                            SDR.ChassisNumber = Convert.ToString(row["ChassisNumber"]);
                            SDR.ServiceDueDate = Convert.ToString(row["ServiceDueDate"]);
                            SDR.Model = Convert.ToString(row["Model"]);
                            SDR.LastJobCardHours = Convert.ToInt32(row["LastJobCardHours"]);
                            SDR.LastServiceDate = Convert.ToString(row["LastServiceDate"]);
                            SDR.NextDueHours = Convert.ToInt32(row["NextDueHours"]);
                            SDR.Comments = Convert.ToString(row["Comments"]);
                            SDR.FollowUpCounts = Convert.ToInt32(row["FollowUpCount"]);
                            SDR.LastServiceType = Convert.ToString(row["LastServiceType"]);
                            lstSDRlist.Add(SDR);
                        }
                        // The Tables.Count > 0 check only proves that table 0 exists; this line
                        // also needs a second table with at least one row, or indexing throws and
                        // the exception reaches the caller.
                        var result2row = ds.Tables[1].Rows[0];
                        if (result2row != null)
                        {
                            // The total across all pages comes from the count column of that row,
                            // so the caller can work out the page count from it and pageSize.
                            recordsCount = Db.ToInteger(result2row["count"]);
                        }
                    }
                }
                return lstSDRlist;
            }
            catch (Exception ex)
            {
                // The catch adds no handling of its own; any failure from the database call or the
                // row mapping goes back to the caller as an exception.
                throw ex;
            }
        }

        /// <summary>
        /// Same shape as ServiceFollowup, but it calls the miss-service procedure, sends no
        /// companyId, and leaves FollowUpCounts and LastServiceType unset on each row.
        /// </summary>
        public List<ServiceDueReportList> MissServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize)
        {
            try
            {
                List<ServiceDueReportList> lstSDRlist = new List<ServiceDueReportList>();
                DbParam[] Params = {
                new DbParam("@DealerId", DealerId, SqlDbType.Int),
                new DbParam("@StartDate", StartDate, SqlDbType.NVarChar),
                 new DbParam("@EndDate", EndDate, SqlDbType.NVarChar),
                 new DbParam("@page_index", pageIndex, SqlDbType.Int),
                 new DbParam("@page_size", pageSize, SqlDbType.Int),
                                   };
                DataSet ds = Db.GetDataSet("usp_Services_Due_MissService_report_dlr", Params);
                // Set before reading, as in ServiceFollowup, so a null or empty DataSet returns 0
                // with an empty list.
                recordsCount = 0;
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        // LastJobCardHours and NextDueHours go through Convert.ToInt32, which
                        // throws on DBNull, so these columns must not be null.
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            ServiceDueReportList SDR = new ServiceDueReportList();
                            SDR.DealerCode = Convert.ToString(row["DealerCode"]);
                            SDR.Location = Convert.ToString(row["Location"]);
                            SDR.StateName = Convert.ToString(row["StateName"]);
                            SDR.CustomerName = Convert.ToString(row["CustomerName"]);
                            SDR.CustomerMobile = Convert.ToString(row["CustomerMobile"]);
                            SDR.District = Convert.ToString(row["District"]);
                            SDR.Village = Convert.ToString(row["Village"]);
                            SDR.Tehsil = Convert.ToString(row["Tehsil"]);
                            SDR.ChassisNumber = Convert.ToString(row["ChassisNumber"]);
                            SDR.ServiceDueDate = Convert.ToString(row["ServiceDueDate"]);
                            SDR.Model = Convert.ToString(row["Model"]);
                            SDR.LastJobCardHours = Convert.ToInt32(row["LastJobCardHours"]);
                            SDR.LastServiceDate = Convert.ToString(row["LastServiceDate"]);
                            SDR.NextDueHours = Convert.ToInt32(row["NextDueHours"]);
                            SDR.Comments = Convert.ToString(row["Comments"]);
                            lstSDRlist.Add(SDR);
                        }
                        // A second table holding at least one row is required here; only table 0
                        // was checked above.
                        var result2row = ds.Tables[1].Rows[0];
                        if (result2row != null)
                        {
                            recordsCount = Db.ToInteger(result2row["count"]);
                        }
                    }
                }
                return lstSDRlist;
            }
            catch (Exception ex)
            {
                // Failures are passed straight back to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Identical in mapping and paging to MissServiceFollowup; only the procedure name differs,
        /// which selects the no-show rows instead of the missed ones.
        /// </summary>
        public List<ServiceDueReportList> LostServiceFollowup(int DealerId, string StartDate, string EndDate, out int recordsCount, int pageIndex, int pageSize)
        {
            try
            {
                List<ServiceDueReportList> lstSDRlist = new List<ServiceDueReportList>();
                DbParam[] Params = {
                new DbParam("@DealerId", DealerId, SqlDbType.Int),
                new DbParam("@StartDate", StartDate, SqlDbType.NVarChar),
                 new DbParam("@EndDate", EndDate, SqlDbType.NVarChar),
                 new DbParam("@page_index", pageIndex, SqlDbType.Int),
                 new DbParam("@page_size", pageSize, SqlDbType.Int),
                                   };
                DataSet ds = Db.GetDataSet("usp_Services_Due_No_show_report_dlr", Params);
                // Zero is the count reported when the procedure returns nothing.
                recordsCount = 0;
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            ServiceDueReportList SDR = new ServiceDueReportList();
                            SDR.DealerCode = Convert.ToString(row["DealerCode"]);
                            SDR.Location = Convert.ToString(row["Location"]);
                            SDR.StateName = Convert.ToString(row["StateName"]);
                            SDR.CustomerName = Convert.ToString(row["CustomerName"]);
                            SDR.CustomerMobile = Convert.ToString(row["CustomerMobile"]);
                            SDR.District = Convert.ToString(row["District"]);
                            SDR.Village = Convert.ToString(row["Village"]);
                            SDR.Tehsil = Convert.ToString(row["Tehsil"]);
                            SDR.ChassisNumber = Convert.ToString(row["ChassisNumber"]);
                            SDR.ServiceDueDate = Convert.ToString(row["ServiceDueDate"]);
                            SDR.Model = Convert.ToString(row["Model"]);
                            SDR.LastJobCardHours = Convert.ToInt32(row["LastJobCardHours"]);
                            SDR.LastServiceDate = Convert.ToString(row["LastServiceDate"]);
                            SDR.NextDueHours = Convert.ToInt32(row["NextDueHours"]);
                            SDR.Comments = Convert.ToString(row["Comments"]);
                            lstSDRlist.Add(SDR);
                        }
                        // The total count is taken from the first row of the second table, which
                        // the procedure must always return.
                        var result2row = ds.Tables[1].Rows[0];
                        if (result2row != null)
                        {
                            recordsCount = Db.ToInteger(result2row["count"]);
                        }
                    }
                }
                return lstSDRlist;
            }
            catch (Exception ex)
            {
                // Failures are passed straight back to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Unlike the follow-up reports, the dates are parsed here and sent as DateTime values.
        /// ParseExact with the "yyyy-MM-dd" pattern and a null provider (the current culture)
        /// accepts only a four-digit year, two-digit month and two-digit day joined by hyphens. A
        /// value with slashes or a time part throws FormatException before the database is called.
        /// </summary>
        public IList<ServiceNotificationReport> GetServiceNotificationReportlist(string StartDate, string EndDate, int dealerId, int stateId, int companyId)
        {

            List<ServiceNotificationReport> ServiceNotificationReport = new List<ServiceNotificationReport>();
            DateTime fdt = DateTime.ParseExact(StartDate, "yyyy-MM-dd", null);
            DateTime tdt = DateTime.ParseExact(EndDate, "yyyy-MM-dd", null);

            DbParam[] Params = {
                new DbParam("@from_date",fdt, SqlDbType.DateTime),
           new DbParam("@to_date",tdt, SqlDbType.DateTime),
           new DbParam("@state_id",stateId, SqlDbType.Int),
           new DbParam("@dealer_id",dealerId, SqlDbType.Int),
                              new DbParam("@companyId",companyId, SqlDbType.Int)
                                   };
            DataSet ds = Db.GetDataSet("usp_get_mst_customer_service_notification_detail", Params);

            // A null DataSet or an empty first table returns an empty list, not null.
            if (ds != null)
            {

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        ServiceNotificationReport _c = new ServiceNotificationReport();
                        // service_id goes through Convert.ToInt32, and sms_c_time and
                        // activity_date go through Convert.ToDateTime; all of these throw on
                        // DBNull, so those columns must be filled for every row.
                        _c.ServiceId = Convert.ToInt32(row["service_id"]);
                        _c.DealerCode = Convert.ToString(row["dealer_code"]);
                        _c.StateName = Convert.ToString(row["state_name"]);
                        _c.SMSTime = Convert.ToDateTime(row["sms_c_time"]);
                        _c.CustomerName = Convert.ToString(row["customer_name"]);
                        _c.CustomerMobile = Convert.ToString(row["customer_mobile"]);
                        _c.ActivityDate = Convert.ToDateTime(row["activity_date"]);
                        _c.ActivityLocation = Convert.ToString(row["activity_location"]);
                        _c.ActivityType = Convert.ToString(row["activity_type"]);
                        _c.SMSLanguage = Convert.ToString(row["sms_language"]);
                        ServiceNotificationReport.Add(_c);
                    }
                }


            }
            return ServiceNotificationReport;
        }

        /// <summary>
        /// The incoming dates use the pattern named Common.Common.dd_MM_yyyy and are rewritten into
        /// the FullDateDB pattern for the procedure. Only an empty string selects a default:
        /// MinDateDB for the start and the current local time for the end. A null value is not
        /// treated as empty and goes to FormatDate instead. StateId defaults to 0 when the caller
        /// omits it.
        /// </summary>
        public IList<CPNPanIndiaReportList> GetCPNPanIndiaReportList(string Dealer, string Location, string DateFrom, string Dateto, int? StateId = 0)
        {
            if (DateFrom != "")
                DateFrom = Common.Common.FormatDate(DateFrom, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            else
                DateFrom = Common.Common.MinDateDB;

            if (Dateto != "")
                Dateto = Common.Common.FormatDate(Dateto, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB);
            else
                Dateto = DateTime.Now.ToString(Common.Common.FullDateDB, System.Globalization.CultureInfo.InvariantCulture);

            IList<CPNPanIndiaReportList> CPN = new List<CPNPanIndiaReportList>();
            // The date strings are sent with SqlDbType.DateTime, so the FullDateDB text must be
            // something the Db layer can turn into a DateTime.
            DbParam[] Params = {
                  new DbParam("@StateId", StateId, SqlDbType.Int),
                  new DbParam("@dealer", Dealer, SqlDbType.VarChar),
                  new DbParam("@location", Location, SqlDbType.VarChar),
                  new DbParam("@InvoiceDateFrom", DateFrom, SqlDbType.DateTime),
                  new DbParam("@InvoiceDateTo", Dateto, SqlDbType.DateTime)
                                 };
            DataSet ds = Db.GetDataSet("usp_cpn_get_coupon_report_pan_india", Params);
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {

                    // Each report row becomes one CPNPanIndiaReportList object; an empty table
                    // simply yields an empty list.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        CPN.Add(FillCPNNew(row));
                    }
                }
            }
            return CPN;
        }

        /// <summary>
        /// Turns one coupon report row into an object with up to four coupon slots. CouponType,
        /// Dealer, Amount, InstalltionDate, Creditnote, CreditDate and ClaimDate are
        /// comma-separated lists aligned by position. Element i of each list belongs to the coupon
        /// type at position i.
        /// </summary>
        private CPNPanIndiaReportList FillCPNNew(DataRow row)
        {
            CPNPanIndiaReportList _location = new CPNPanIndiaReportList();
            _location.ChassisNo = Db.ToString(row["ChassisNo"]);
            _location.DeliveryDate = Db.ToString(row["DeliveryDate"]);
            _location.BillingDate = Db.ToString(row["BillingDate"]);
            _location.DealerCode = Db.ToString(row["dealer_code"]);
            _location.DealerLocation = Db.ToString(row["dealer_location"]);
            _location.DealerCategory = Db.ToString(row["coupon_code"]);
            // The whole CouponType string is trimmed at both ends, but each element is later
            // trimmed only at the start. An element with a space before its comma, as in "P1 ,P2",
            // stays "P1 " and matches none of the slots.
            var CouponType = Db.ToString(row["CouponType"]).Trim().TrimStart().Split(',');
            var Dealer = Db.ToString(row["Dealer"]).Split(',');
            var Amount = Db.ToString(row["Amount"]).Split(',');
            var InstalltionDate = Db.ToString(row["InstalltionDate"]).Split(',');
            var Creditnote = Db.ToString(row["Creditnote"]).Split(',');
            var CreditDate = Db.ToString(row["CreditDate"]).Split(',');
            var ClaimDate = Db.ToString(row["ClaimDate"]).Split(',');
            // Example: CouponType "P1, P3", Dealer "D1, D2" and Amount "500". At i=0, "P1" gets
            // P1Dealer "D1" and P1Amount "500". At i=1, " P3" trims to "P3" and gets P3Dealer
            // "D2", but P3Amount is "0" because Amount has only one element. Types other than P1
            // to P4 are ignored, and if a type repeats, the later position overwrites the earlier
            // one.
            for (int i = 0; i < CouponType.Length; i++)
            {
                if (Convert.ToString(CouponType[i]).TrimStart() == "P1")
                {
                    // A list shorter than CouponType gives "NA" for text fields and "0" for the
                    // amount. An empty column still splits into one empty element, so position 0
                    // yields an empty string, not "NA".
                    _location.P1Dealer = Dealer.Count() > i ? Convert.ToString(Dealer[i]).TrimStart() : "NA";
                    _location.P1Amount = Amount.Count() > i ? Convert.ToString(Amount[i]).TrimStart() : "0";
                    _location.P1InstalltionDate = InstalltionDate.Count() > i ? Convert.ToString(InstalltionDate[i]).TrimStart() : "NA";

                    _location.P1ClaimDate = ClaimDate.Count() > i ? Convert.ToString(ClaimDate[i]).TrimStart() : "NA";
                    _location.P1CreditNote = Creditnote.Count() > i ? Convert.ToString(Creditnote[i]).TrimStart() : "NA";
                    _location.P1CreditDate = CreditDate.Count() > i ? Convert.ToString(CreditDate[i]).TrimStart() : "NA";
                }
                // The checks are separate ifs, but one element can equal only one literal, so at
                // most one slot is filled per position.
                if (Convert.ToString(CouponType[i]).TrimStart() == "P2")
                {
                    _location.P2Dealer = Dealer.Count() > i ? Convert.ToString(Dealer[i]).TrimStart() : "NA";
                    _location.P2Amount = Amount.Count() > i ? Convert.ToString(Amount[i]).TrimStart() : "0";
                    _location.P2InstalltionDate = InstalltionDate.Count() > i ? Convert.ToString(InstalltionDate[i]).TrimStart() : "NA";

                    _location.P2ClaimDate = ClaimDate.Count() > i ? Convert.ToString(ClaimDate[i]).TrimStart() : "NA";
                    _location.P2CreditNote = Creditnote.Count() > i ? Convert.ToString(Creditnote[i]).TrimStart() : "NA";
                    _location.P2CreditDate = CreditDate.Count() > i ? Convert.ToString(CreditDate[i]).TrimStart() : "NA";
                }
                // Slot P3 follows the same fallback rules as P1 and P2.
                if (Convert.ToString(CouponType[i]).TrimStart() == "P3")
                {
                    _location.P3Dealer = Dealer.Count() > i ? Convert.ToString(Dealer[i]).TrimStart() : "NA";
                    _location.P3Amount = Amount.Count() > i ? Convert.ToString(Amount[i]).TrimStart() : "0";
                    _location.P3InstalltionDate = InstalltionDate.Count() > i ? Convert.ToString(InstalltionDate[i]).TrimStart() : "NA";

                    _location.P3ClaimDate = ClaimDate.Count() > i ? Convert.ToString(ClaimDate[i]).TrimStart() : "NA";
                    _location.P3CreditNote = Creditnote.Count() > i ? Convert.ToString(Creditnote[i]).TrimStart() : "NA";
                    _location.P3CreditDate = CreditDate.Count() > i ? Convert.ToString(CreditDate[i]).TrimStart() : "NA";
                }
                // Slot P4 is the last one; a fifth coupon type in the list has nowhere to go and
                // is dropped.
                if (Convert.ToString(CouponType[i]).TrimStart() == "P4")
                {
                    _location.P4Dealer = Dealer.Count() > i ? Convert.ToString(Dealer[i]).TrimStart() : "NA";
                    _location.P4Amount = Amount.Count() > i ? Convert.ToString(Amount[i]).TrimStart() : "0";
                    _location.P4InstalltionDate = InstalltionDate.Count() > i ? Convert.ToString(InstalltionDate[i]).TrimStart() : "NA";

                    _location.P4ClaimDate = ClaimDate.Count() > i ? Convert.ToString(ClaimDate[i]).TrimStart() : "NA";
                    _location.P4CreditNote = Creditnote.Count() > i ? Convert.ToString(Creditnote[i]).TrimStart() : "NA";
                    _location.P4CreditDate = CreditDate.Count() > i ? Convert.ToString(CreditDate[i]).TrimStart() : "NA";
                }
            }

            return _location;
        }


        /// <summary>
        /// Lists the models for one manufacturer id. The same ModelId column fills both Id and
        /// Idlong, so the two fields always hold the same value.
        /// </summary>
        public List<CommonObject> GetModels(int manufacturer_Id)
        {
            List<CommonObject> list = new List<CommonObject>();
            try
            {
                DbParam[] Params =
            {
                 new DbParam("@manufacturer_Id", manufacturer_Id, SqlDbType.Int)
                                    };
                var ds = Db.GetDataSet("usp_Cust_GetOtherManufacturersModel", Params);

                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        // An empty or missing table yields an empty list; exceptions are passed
                        // back to the caller.
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            CommonObject _c = new CommonObject();
                            _c.Id = Db.ToInteger(row["ModelId"]);
                            _c.Idlong = Db.ToInteger(row["ModelId"]);
                            _c.Name = Db.ToString(row["Name"]);
                            list.Add(_c);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// Nullable filters are passed to the procedure as they are, so the procedure decides how a
        /// null date, model, status or state narrows the report. companyId and dealerId default to
        /// 0 when omitted.
        /// </summary>
        public List<ServiceRequestReport> GetServiceRequestReport(DateTime? from_date, DateTime? to_date, string dealer_name, int? tractor_model_id, string status, int? state_id, int? UserId = null, string UserRole = "", int companyId = 0, int dealerId = 0)
        {
            List<ServiceRequestReport> list = new List<ServiceRequestReport>();
            try
            {
                DbParam[] Params =
            {
                 new DbParam("@StartDate", from_date, SqlDbType.DateTime),
                new DbParam("@EndDate", to_date, SqlDbType.DateTime),
                new DbParam("@DealerName", dealer_name, SqlDbType.VarChar),
                new DbParam("@ModelID", tractor_model_id, SqlDbType.Int),
                new DbParam("@status", status, SqlDbType.VarChar),
                new DbParam("@StateID", state_id, SqlDbType.Int),
                new DbParam("@userid", UserId, SqlDbType.Int),
                 new DbParam("@companyId", companyId, SqlDbType.Int),
                 new DbParam("@dealerId", dealerId, SqlDbType.Int)
                                    };
                var ds = Db.GetDataSet("usp_get_customer_serviceReport_HO", Params);

                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            // Several properties come from columns with different names: firstname
                            // and lastname fill first_name and last_name, and mst_customer_id
                            // fills customer_id. Changing a column name in the procedure means
                            // changing it here too.
                            ServiceRequestReport _c = new ServiceRequestReport
                            {
                                srv_service_appointment_id = Db.ToInteger(row["srv_service_appointment_id"]),
                                first_name = Db.ToString(row["firstname"]),
                                last_name = Db.ToString(row["lastname"]),
                                mob_number = Db.ToString(row["mob_number"]),
                                model_name = Db.ToString(row["model_name"]),
                                village_name = Db.ToString(row["village_name"]),
                                tehsil_name = Db.ToString(row["tehsil_name"]),
                                district_name = Db.ToString(row["district_name"]),
                                state_name = Db.ToString(row["state_name"]),
                                appointment_no = Db.ToString(row["appointment_no"]),
                                appointment_date = Db.ToDateTime(row["appointment_date"]),
                                scheduled_date = Db.ToDateTime(row["scheduled_date"]),
                                CCM = Db.ToString(row["CCM"]),
                                dealer_code = Db.ToString(row["dealer_code"]),
                                dealer_name = Db.ToString(row["dealer_name"]),
                                city_name = Db.ToString(row["city_name"]),
                                chassis_no = Db.ToString(row["chassis_no"]),
                                jobcard_no = Db.ToString(row["jobcard_no"]),
                                jobcard_date = Db.ToDateTime(row["jobcard_date"]),
                                jobcard_type = Db.ToString(row["jobcard_type"]),
                                jobcard_punch_time = Db.ToDateTime(row["jobcard_punch_time"]),
                                Status = Db.ToString(row["Status"]),
                                customer_id = Db.ToInteger(row["mst_customer_id"]),
                                appointment_time_slot_id = Db.ToInteger(row["appointment_time_slot_id"]),
                                scheduled_time_slot_id = Db.ToInteger(row["scheduled_time_slot_id"]),
                                appointment_time_slot = Db.ToString(row["appointment_time_slot"]),
                                scheduled_time_slot = Db.ToString(row["scheduled_time_slot"]),
                                Invoice_No = Db.ToString(row["Invoice_No"]),
                                grand_total = Db.ToDecimal(row["grand_total"]),
                                total_discount = Db.ToDecimal(row["total_discount"]),
                                cancel_reason = Db.ToString(row["cancel_reason"]),
                                service_address = Db.ToString(row["service_address"]),
                                service_type = Db.ToString(row["service_type"]),
                            };
                            // Rows are added in the order the procedure returns them; no sorting
                            // or filtering happens here.
                            list.Add(_c);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// Lists dealer ids with their plant codes from a procedure that takes no parameters; an
        /// empty DbParam array is sent. Unlike the other methods, exceptions are logged and not
        /// rethrown. A failure returns whatever rows were already added, which may be none.
        /// </summary>
        public List<Dealer2> GetDealersWithPantCode()
        {
            List<Dealer2> list = new List<Dealer2>();
            try
            {
                DbParam[] Params =
        {
                };
                var ds = Db.GetDataSet("[usp_cpn_GetDealersWithPlantCode]", Params);

                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            Dealer2 _c = new Dealer2();
                            _c.Id = Db.ToInteger(row["adm_dealer_id"]);
                            // The plant_code column is stored in Code, so callers read the plant
                            // code from that property.
                            _c.Code = Db.ToString(row["plant_code"]);
                            list.Add(_c);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is logged with this fixed message, and the method then returns the
                // list normally.
                log.Error("Error2 in GetDealersWithPantCode", ex);
            }
            return list;
        }


        #endregion
    }
}
