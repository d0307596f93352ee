/*
 * Loads admin report data from SQL Server stored procedures and maps the result rows onto report
 * models. The five server-side list methods follow one pattern. Each looks up the role code of the
 * session user, builds a parameter array from the CommonSearchCriteria (paging, search text,
 * dealer, company, dates, role, sort and serialized column filters), and calls Db.GetDataSet. It
 * then turns every row of the first table into a model through a private Fill helper and reads the
 * total row count from the second table into the out parameter. GetPurchaseOrderInvoiceData
 * differs: it takes company and dealer from the session, requires four result tables and assembles
 * a single DispatchOrder from them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.DealerReports;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Repository.Contracts.Admin;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Returns one page of installation report rows and, through totalRecords, the row count
        /// that the procedure reports in its second table. If the procedure returns no data set or
        /// no tables, the result is an empty list and totalRecords is 0.
        /// </summary>
        public IList<M_DealerInstallationReport> GetActualInstallationListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            IList<M_DealerInstallationReport> transactions = new List<M_DealerInstallationReport>();
            // The role code comes from the session user rather than from the criteria, so two
            // users sending identical criteria can get different rows.
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            // A null ColumnFilters is replaced by an empty dictionary, so SerializeColumnFilters
            // is never handed null.
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            DbParam[] parameters =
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
                new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar)
            };

            // The parameter names passed here must match those the procedure declares. Other
            // methods in this class use different names for the same values (for example
            // @loginrole or @DealerId), so a parameter list cannot be copied between methods
            // unchanged.
            DataSet ds = Db.GetDataSet("usp_installation_report_for_dealer_paging_new", parameters);
            // totalRecords is assigned before any result check, so the out parameter has a value
            // even when nothing comes back.
            totalRecords = 0;

            if (ds != null && ds.Tables.Count > 0)
            {
                // Rows are added in the order the procedure returns them. No sorting or paging is
                // applied here; both are left to the procedure through the sort and page
                // parameters.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    transactions.Add(FillActualInstallation(row));
                }

                // Second table contains total count
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    DataRow countRow = ds.Tables[1].Rows[0];
                    // This procedure names its count column "TotalCount". The dealer master
                    // procedure uses "TotalRecords" and the job card procedure uses "count", so
                    // the column name must be kept in step with each procedure.
                    totalRecords = Db.ToInteger(countRow["TotalCount"]);
                }
            }

            return transactions;
        }

        /// <summary>
        /// Maps one installation row. Both dates are turned into strings with day, month and
        /// four-digit year separated by slashes, so callers receive display text, not DateTime
        /// values. Each column named here must exist in the row, or the indexer throws.
        /// </summary>
        private M_DealerInstallationReport FillActualInstallation(DataRow row)
        {
            return new M_DealerInstallationReport
            {
                ChassisNo = Db.ToString(row["Chassis_No"]),
                CustomerName = Db.ToString(row["CustomerName"]),
                DeliveryDate = Db.ToDateTime(row["DelDate"]).ToString("dd/MM/yyyy"),
                InstallerName = Db.ToString(row["InstallerName"]),
                MobileNo = Db.ToString(row["Mobile"]),
                InstallationDate = Db.ToDateTime(row["InstallationDate"]).ToString("dd/MM/yyyy"),
                DealerCode = Db.ToString(row["dealer_code"]),
            };
        }

        public IList<ManPower> GetDealerMasterReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            IList<ManPower> reportdealer = new List<ManPower>();
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            DbParam[] parameters =
            {
                new DbParam("@page_index", criteria.PageIndex,SqlDbType.Int),
                new DbParam("@page_size", criteria.PageSize,SqlDbType.Int),
                new DbParam("@search_string", criteria.SearchText,SqlDbType.VarChar),
                new DbParam("@company_id", criteria.CompanyId,SqlDbType.Int),
                new DbParam("@dealer_id", criteria.DealerId,SqlDbType.Int),

                new DbParam("@loginrole", roleCode,SqlDbType.VarChar),
                new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),

                new DbParam("@sort_column", criteria.SortColumn,SqlDbType.VarChar),
                new DbParam("@sort_direction", criteria.SortDirection,SqlDbType.VarChar),
                new DbParam("@column_filters", SerializeColumnFilters(columnFilters),SqlDbType.VarChar)
            };

            // Table 0 holds the page of rows and table 1 the count. A missing table 1, or a table
            // 1 with no rows, leaves totalRecords at 0 while the rows are still returned.
            DataSet dsResult = Db.GetDataSet("usp_dealer_master_report_paging_new",
                                             parameters);

            totalRecords = 0;

            if (dsResult != null && dsResult.Tables.Count > 0)
            {
                foreach (DataRow row in dsResult.Tables[0].Rows)
                {
                    reportdealer.Add(FillDealerReportNew(row));
                }

                // second table contains total count
                if (dsResult.Tables.Count > 1 && dsResult.Tables[1].Rows.Count > 0)
                {
                    DataRow row = dsResult.Tables[1].Rows[0];
                    // The count is read from "TotalRecords", which differs from the "TotalCount"
                    // column used by most other methods in this class.
                    totalRecords = Db.ToInteger(row["TotalRecords"]);
                }
            }

            return reportdealer;
        }

        /// <summary>
        /// Builds one ManPower from a combined dealer and employee row. JoinDate and LeavingDate
        /// are copied through Db.ToString without any date formatting, so their text follows
        /// whatever the procedure returns. This differs from the installation report, which formats
        /// its dates explicitly.
        /// </summary>
        private ManPower FillDealerReportNew(DataRow row)
        {
            return new ManPower
            {
                // General Info
                AdmDealerId = Db.ToInteger(row["adm_dealer_id"]),
                dealer_code = Db.ToString(row["dealer_code"]),
                DealerName = Db.ToString(row["DealerName"]),
                StateName = Db.ToString(row["StateName"]),
                RegionName = Db.ToString(row["RegionName"]),
                CityName = Db.ToString(row["CityName"]),
                DealerTypes = Db.ToString(row["DealerTypes"]),

                // Manpower Info
                MstEmployeeId = Db.ToInteger(row["mst_employee_id"]),
                Title = Db.ToString(row["Title"]),
                EmployeeName = Db.ToString(row["EmployeeName"]),
                EmployeeCode = Db.ToString(row["EmployeeCode"]),
                phone = Db.ToString(row["phone"]),
                email = Db.ToString(row["email"]),
                aadhar_no = Db.ToString(row["aadhar_no"]),
                Designation = Db.ToString(row["Designation"]),
                JoinDate = Db.ToString(row["JoinDate"]),
                Status = Db.ToString(row["Status"]),
                LeavingDate = Db.ToString(row["LeavingDate"])
            };
        }

        /// <summary>
        /// Returns one page of the dealer-wise enquiry summary. The parameter set and the
        /// "TotalCount" column are the same as in the installation report, but a different
        /// procedure is called.
        /// </summary>
        public IList<DealerWiseEnquirySummaryViewModel> GetDealerWiseEnquirySummaryListServerSide(CommonSearchCriteria criteria,
                                                                                                  out int totalRecords)
        {
            var transactions = new List<DealerWiseEnquirySummaryViewModel>();
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            DbParam[] parameters =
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
                new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar)
            };

            // Any exception thrown by Db.GetDataSet is not caught here, so it reaches the caller
            // unchanged.
            DataSet ds = Db.GetDataSet("usp_mgmt_EnquirySummaryReport_DealerWise_new", parameters);
            totalRecords = 0;

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    transactions.Add(FillDealerWiseEnquirySummaryNew(row));
                }

                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    DataRow countRow = ds.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(countRow["TotalCount"]);
                }
            }

            return transactions;
        }

        /// <summary>
        /// Maps one summary row onto counters. The plain columns Hot, Warm, Cold and Total fill the
        /// Opening properties, the _Current columns fill the Current properties, and the _YTD
        /// columns go to the YTD properties for delivery, lost and closed. The Hot, Warm, Cold and
        /// Total _YTD columns fill the Balance properties, so a property's name does not always
        /// match its column's suffix.
        /// </summary>
        private DealerWiseEnquirySummaryViewModel FillDealerWiseEnquirySummaryNew(DataRow row)
        {
            return new DealerWiseEnquirySummaryViewModel
            {
                State = Db.ToString(row["STATE"]),
                ZonalHead = Db.ToString(row["ZH"]),
                StateHead = Db.ToString(row["SH"]),
                AreaManager = Db.ToString(row["AM"]),
                TerritoryManager = Db.ToString(row["TM"]),
                DealerCode = Db.ToString(row["DealerCode"]),
                DealerLocation = Db.ToString(row["DealerLocation"]),
                DealerId = Db.ToInteger(row["adm_dealer_id"]),

                // Opening
                OpeningHot = Db.ToInteger(row["Hot"]),
                OpeningWarm = Db.ToInteger(row["Warm"]),
                OpeningCold = Db.ToInteger(row["Cold"]),
                OpeningTotal = Db.ToInteger(row["Total"]),

                // Current Period
                CurrentHot = Db.ToInteger(row["Hot_Current"]),
                CurrentWarm = Db.ToInteger(row["Warm_Current"]),
                CurrentCold = Db.ToInteger(row["Cold_Current"]),
                CurrentEnquiryTotal = Db.ToInteger(row["Enquiry_Total_Current"]),
                CurrentDelivery = Db.ToInteger(row["Delivery_Current"]),
                CurrentLostCases = Db.ToInteger(row["LostCases_Current"]),
                CurrentClosedLeads = Db.ToInteger(row["Closed_Leads_Current"]),

                YTDDelivery = Db.ToInteger(row["Delivery_YTD"]),
                YTDLostEnquiries = Db.ToInteger(row["Lost_Enquiries_YTD"]),
                YTDClosedEnquiries = Db.ToInteger(row["Closed_Enquiries_YTD"]),

                // Year-to-Date
                BalanceHot = Db.ToInteger(row["Hot_YTD"]),
                BalanceWarm = Db.ToInteger(row["Warm_YTD"]),
                BalanceCold = Db.ToInteger(row["Cold_YTD"]),
                BalanceTotal = Db.ToInteger(row["Total_YTD"])
            };
        }

        /// <summary>
        /// Builds the invoice view of one purchase order from four result tables: the header, the
        /// ordered lines, the dispatched vehicles and the final totals. Any failure inside the
        /// method, including the structure check below, is rethrown wrapped in a new exception.
        /// </summary>
        public DispatchOrder GetPurchaseOrderInvoiceData(int poId)
        {
            var model = new DispatchOrder();
            try
            {
                // Only the order id comes from the caller. Company and dealer are read from the
                // session, so the same poId can give different results for users of different
                // dealers.
                DbParam[] parameters = new DbParam[3];
                parameters[0] = new DbParam("@trn_purchase_order_id", poId, SqlDbType.Int);
                parameters[1] = new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int);
                parameters[2] = new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int);

                DataSet ds = Db.GetDataSet("usp_get_po_invoice_info", parameters);

                // Fewer than four tables is treated as an error, because tables 0 to 3 are read by
                // index below and would otherwise throw on a missing index.
                if (ds == null || ds.Tables.Count < 4)
                {
                    throw new Exception("Stored procedure returned invalid data structure.");
                }

                // Header Table
                var dtHeader = ds.Tables[0];
                // Without a header row, GeneralInfo and DealerInfo.PartyId are left as they were
                // when the DispatchOrder was constructed.
                if (dtHeader.Rows.Count > 0)
                {
                    DataRow hr = dtHeader.Rows[0];
                    // This line writes into model.DealerInfo without creating it, so it relies on
                    // that object already existing after the DispatchOrder constructor runs.
                    model.DealerInfo.PartyId = hr["dealer_id"] != DBNull.Value ? Convert.ToInt32(hr["dealer_id"]) : 0;
                    // NetAmount is recomputed as amount plus tax_amount, with each NULL counted as
                    // 0; for example, amount 1000 and tax_amount 180 give 1180, and a NULL tax
                    // gives 1000. Dispatch and invoice dates become yyyy-MM-dd strings, or an
                    // empty string when NULL, while OrderDate stays a nullable DateTime. For text
                    // columns, a NULL arrives as DBNull, whose ToString gives an empty string, so
                    // these properties end up empty rather than null.
                    model.GeneralInfo = new GeneralInfo
                    {
                        TrnPurchaseOrderTractorId = hr["trn_Purchase_order_tractor_id"] != DBNull.Value ? Convert.ToInt32(hr["trn_Purchase_order_tractor_id"]) : 0,
                        PartyCode = hr["party_code"]?.ToString(),
                        DispatchDate = hr["dispatch_date"] == DBNull.Value ? "" : Convert.ToDateTime(hr["dispatch_date"]).ToString("yyyy-MM-dd"),
                        OrderStatus = hr["order_status"]?.ToString(),
                        DocNo = hr["doc_no"]?.ToString(),
                        PaymentMode = hr["payment_mode"]?.ToString(),
                        RefNo = hr["ref_no"]?.ToString(),
                        Amount = hr["amount"] != DBNull.Value ? Convert.ToDecimal(hr["amount"]) : 0,
                        TaxAmount = hr["tax_amount"] != DBNull.Value ? Convert.ToDecimal(hr["tax_amount"]) : 0,
                        TaxPercentage = hr["tax_percentage"] != DBNull.Value ? Convert.ToDecimal(hr["tax_percentage"]) : 0,
                        Remark = hr["remark"]?.ToString(),
                        BillTo = hr["bill_to"]?.ToString(),
                        ShipTo = hr["ship_to"]?.ToString(),
                        OrderDate = hr["order_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(hr["order_date"]),
                        ChallanNo = hr["delivery_challan_no"]?.ToString(),
                        InvoiceNo = hr["invoice_no"]?.ToString(),
                        InvoiceDate = hr["invoice_date"] == DBNull.Value ? "" : Convert.ToDateTime(hr["invoice_date"]).ToString("yyyy-MM-dd"),
                        NetAmount = ((hr["amount"] != DBNull.Value ? Convert.ToDecimal(hr["amount"]) : 0) +
                                     (hr["tax_amount"] != DBNull.Value ? Convert.ToDecimal(hr["tax_amount"]) : 0))
                    };
                }

                // Purchase Order Details
                var dtDetails = ds.Tables[1];
                // The list is created even when table 1 has no rows, so callers get an empty list
                // instead of null.
                model.PurchaseOrderDetails = new List<PurchaseOrderDetail>();
                foreach (DataRow row in dtDetails.Rows)
                {
                    // Each ordered line keeps the procedure's own product, tax and net amounts.
                    // Unlike the header, no value is recomputed here, and NULL numbers become 0.
                    model.PurchaseOrderDetails.Add(new PurchaseOrderDetail
                    {
                        ModelCode = row["model_code"]?.ToString(),
                        ModelName = row["model_name"]?.ToString(),
                        VariantName = row["variant_name"]?.ToString(),
                        FuelTypeName = row["fuel_type_name"]?.ToString(),
                        ColorName = row["color_name"]?.ToString(),
                        DispatchQty = row["quantity"] != DBNull.Value ? Convert.ToInt32(row["quantity"]) : 0,
                        ProductAmount = row["product_amount"] != DBNull.Value ? Convert.ToDecimal(row["product_amount"]) : 0,
                        TaxAmount = row["tax_amount"] != DBNull.Value ? Convert.ToDecimal(row["tax_amount"]) : 0,
                        NetAmount = row["net_amount"] != DBNull.Value ? Convert.ToDecimal(row["net_amount"]) : 0,
                        TaxPercentage = row["tax_percentage"] != DBNull.Value ? Convert.ToDecimal(row["tax_percentage"]) : 0
                    });
                }

                // Dispatched Vehicles Details
                var dtVehicles = ds.Tables[2];
                // Dispatched vehicles reuse PurchaseOrderDetail but read different column names
                // (fuel_type, colour, dispatch_quantity). They also fill OrderedQuantity, while
                // ProductAmount, TaxAmount and TaxPercentage are left unset.
                model.DispatchedVehiclesDetails = new List<PurchaseOrderDetail>();
                foreach (DataRow row in dtVehicles.Rows)
                {
                    model.DispatchedVehiclesDetails.Add(new PurchaseOrderDetail
                    {
                        ModelCode = row["model_code"]?.ToString(),
                        ModelName = row["model_name"]?.ToString(),
                        VariantName = row["variant_name"]?.ToString(),
                        FuelTypeName = row["fuel_type"]?.ToString(),
                        ColorName = row["colour"]?.ToString(),
                        DispatchQty = row["dispatch_quantity"] != DBNull.Value ? Convert.ToInt32(row["dispatch_quantity"]) : 0,
                        NetAmount = row["net_amount"] != DBNull.Value ? Convert.ToDecimal(row["net_amount"]) : 0,
                        OrderedQuantity = row["ordered_quantity"] != DBNull.Value ? Convert.ToInt32(row["ordered_quantity"]) : 0
                    });
                }

                //Total Final Amounts (Table 3)
                var dtTotals = ds.Tables[3];
                // Totals go into a separate GeneralInfo. total_net_amount is stored in Amount,
                // total_tax_amount in TaxAmount and final_net_amount in NetAmount, so Amount here
                // holds the pre-tax total, not a product price.
                if (dtTotals.Rows.Count > 0)
                {
                    DataRow tr = dtTotals.Rows[0];
                    model.DispatchedVehilcesInfo = new GeneralInfo
                    {
                        Amount = tr["total_net_amount"] != DBNull.Value ? Convert.ToDecimal(tr["total_net_amount"]) : 0,
                        TaxAmount = tr["total_tax_amount"] != DBNull.Value ? Convert.ToDecimal(tr["total_tax_amount"]) : 0,
                        NetAmount = tr["final_net_amount"] != DBNull.Value ? Convert.ToDecimal(tr["final_net_amount"]) : 0
                    };
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception. Its message and stack
                // trace are available only through InnerException.
                throw new Exception("Error fetching purchase order invoice data.", ex);
            }

            // This point is reached only when all four tables were read without error.
            return model;
        }

        /// <summary>
        /// Returns one page of the detailed enquiry report. It is the one list method that turns
        /// missing dates into database NULLs instead of sending them as they are.
        /// </summary>
        public IList<EnquiryDetailed> GetEnquiryDetailedReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            IList<EnquiryDetailed> enquiray = new List<EnquiryDetailed>();
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            // A null date or DateTime.MinValue is sent as DBNull. MinValue lies below the earliest
            // value that SQL Server's datetime type accepts, so passing it would fail. Sending
            // NULL presumably lets the procedure leave that end of the range open.
            DbParam[] parameters =
            {
        new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
        new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
        new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
        new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
        new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),

        // Handle empty dates
        new DbParam("@from_date", (criteria.FromDate == null || criteria.FromDate == DateTime.MinValue)
                    ? (object)DBNull.Value
                    : criteria.FromDate,
                    SqlDbType.DateTime),

        new DbParam("@to_date", (criteria.ToDate == null || criteria.ToDate == DateTime.MinValue)
                    ? (object)DBNull.Value
                    : criteria.ToDate,
                    SqlDbType.DateTime),

        new DbParam("@role", roleCode, SqlDbType.VarChar),
        new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
        new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
        new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar)
            };

            // The result layout is the same as in the other list methods: rows in table 0, and
            // "TotalCount" in the first row of table 1.
            DataSet dsResult = Db.GetDataSet("usp_mgmt_EnquiryDetailedReport_paging", parameters);
            totalRecords = 0;

            if (dsResult != null && dsResult.Tables.Count > 0)
            {
                foreach (DataRow row in dsResult.Tables[0].Rows)
                {
                    // Each row is mapped through FillEnquiryDetailed.
                    enquiray.Add(FillEnquiryDetailed(row));
                }

                if (dsResult.Tables.Count > 1 && dsResult.Tables[1].Rows.Count > 0)
                {
                    DataRow row = dsResult.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(row["TotalCount"]);
                }
            }

            return enquiray;
        }

        /// <summary>
        /// All fields, including the enquiry, purchase, contact and follow-up dates, are copied as
        /// strings through Db.ToString. Their format is therefore whatever the procedure returns.
        /// </summary>
        private EnquiryDetailed FillEnquiryDetailed(DataRow row)
        {
            return new EnquiryDetailed
            {
                enquiry_no = Db.ToString(row["enquiry_no"]),
                State = Db.ToString(row["State"]),
                SH = Db.ToString(row["SH"]),
                ZH = Db.ToString(row["ZH"]),
                AM = Db.ToString(row["AM"]),
                TM = Db.ToString(row["TM"]),
                Village = Db.ToString(row["Village"]),
                Tehsil = Db.ToString(row["Tehsil"]),
                District = Db.ToString(row["District"]),
                CallCenterContactDate = Db.ToString(row["CallCenterContactDate"]),
                exp_purchase_date = Db.ToString(row["exp_purchase_date"]),
                DealerCode = Db.ToString(row["DealerCode"]),
                enquiry_date = Db.ToString(row["enquiry_date"]),
                customer_name = Db.ToString(row["customer_name"]),
                Salesman = Db.ToString(row["Salesman"]),
                DealerShip = Db.ToString(row["DealerShip"]),
                model_name = Db.ToString(row["model_name"]),
                Rcnm = Db.ToString(row["Rcnm"]),
                Salesmanager = Db.ToString(row["Salesmanager"]),

                enquiry_status = Db.ToString(row["enquiry_status"]),
                CustomerMobileNumber = Db.ToString(row["CustomerMobileNumber"]),
                SourceOfEnquiry = Db.ToString(row["SourceOfEnquiry"]),
                Remarks = Db.ToString(row["Remarks"]),
                DealerLocation = Db.ToString(row["DealerLocation"]),
                lastFollowupdate = Db.ToString(row["lastFollowupdate"]),
                callCenterStatus = Db.ToString(row["callCenterStatus"]),
                callCenterRejectionReason = Db.ToString(row["callCenterRejectionReason"])

            };
        }


        public IList<M_ServiceJobCardReport> GetServiceJobcardListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            IList<M_ServiceJobCardReport> transactions = new List<M_ServiceJobCardReport>();
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            DbParam[] parameters =
            {
                new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
                new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
                new DbParam("@DealerId", criteria.DealerId, SqlDbType.Int),
                new DbParam("@companyId", criteria.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
                new DbParam("@role", roleCode, SqlDbType.VarChar),
                new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
                new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
                new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar)
            };

            // Dates are passed as they are, so a null or DateTime.MinValue in the criteria reaches
            // the procedure unchanged, unlike in the detailed enquiry report.
            DataSet ds = Db.GetDataSet("usp_GetServiceManagerJobCard_for_dealer_new", parameters);
            totalRecords = 0;

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    transactions.Add(FillServiceJobCard(row));
                }

                // Second table contains total count
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    DataRow countRow = ds.Tables[1].Rows[0];
                    // This procedure's count column is named "count".
                    totalRecords = Db.ToInteger(countRow["count"]);
                }
            }

            return transactions;
        }

        /// <summary>
        /// Maps one job card row. Text, hour counts and money amounts are kept in their own types:
        /// repair and next-due hours and deliveries are read as integers, and the parts, labour,
        /// warranty, lubricant, sublet and total amounts as decimals. The dealer_code column fills
        /// DealerCode, and every date stays a string.
        /// </summary>
        private M_ServiceJobCardReport FillServiceJobCard(DataRow row)
        {
            return new M_ServiceJobCardReport
            {
                jobcard_no = Db.ToString(row["jobcard_no"]),
                jobcard_date = Db.ToString(row["jobcard_date"]),
                chasis_no = Db.ToString(row["chasis_no"]),
                repair_time_hours = Db.ToInteger(row["repair_time_hours"]),
                ServiceType = Db.ToString(row["ServiceType"]),
                ServiceSubType = Db.ToString(row["ServiceSubType"]),
                compl_description = Db.ToString(row["compl_description"]),
                exp_delivery_date = Db.ToString(row["exp_delivery_date"]),
                jobcard_type = Db.ToString(row["jobcard_type"]),
                jobcard_close_date = Db.ToString(row["jobcard_close_date"]),
                next_due_date = Db.ToString(row["next_due_date"]),
                next_due_hours = Db.ToInteger(row["next_due_hours"]),
                parts_amount = Db.ToDecimal(row["parts_amount"]),
                labour_amount = Db.ToDecimal(row["labour_amount"]),
                DealerBranchName = Db.ToString(row["DealerBranchName"]),
                repeat_job = Db.ToString(row["repeat_job"]),
                firstname = Db.ToString(row["firstname"]),
                Village = Db.ToString(row["Village"]),
                Post = Db.ToString(row["Post"]),
                Tehsil = Db.ToString(row["Tehsil"]),
                District = Db.ToString(row["District"]),
                mob_number = Db.ToString(row["mob_number"]),
                ModelName = Db.ToString(row["ModelName"]),
                MaterialCode = Db.ToString(row["MaterialCode"]),
                brought_by = Db.ToString(row["brought_by"]),
                CustomerComplaints = Db.ToString(row["CustomerComplaints"]),
                Labour = Db.ToString(row["Labour"]),
                ComplainCategory = Db.ToString(row["ComplainCategory"]),
                JobDescription = Db.ToString(row["JobDescription"]),
                Parts = Db.ToString(row["Parts"]),
                Parts_Desc = Db.ToString(row["Parts_Desc"]),
                Delieveries = Db.ToInteger(row["Delieveries"]),
                Application_time_failure = Db.ToString(row["Application_time_failure"]),
                JCStatus = Db.ToString(row["JCStatus"]),
                warranty = Db.ToDecimal(row["warranty"]),
                lubricants = Db.ToDecimal(row["lubricants"]),
                labour_paid_job = Db.ToDecimal(row["labour_paid_job"]),
                labour_free_warranty_job = Db.ToDecimal(row["labour_free_warranty_job"]),
                sublet = Db.ToDecimal(row["sublet"]),
                Total = Db.ToDecimal(row["Total"]),
                DealerCode = Db.ToString(row["dealer_code"])
            };
        }
    }
}
