/*
 * Serves server-side paged reports for sales: vehicle stock, deliveries, enquiries, enquiry
 * conversion, delivery challans and invoices. Each public method turns the request's filters,
 * search text and paging window into parameters, adds the session company, the session user and
 * that user's role code, and runs one stored procedure through Db.GetDataSet. Rows of the first
 * result table become report objects through a matching Fill helper. The total record count comes
 * from a TotalRecords column in the second table or on the data rows, or from a row count when
 * neither is present. The list and the total are returned together as a tuple.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Marketing;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {

        /// <summary>
        /// Returns one page of vehicle stock rows plus the total across all pages, so the caller
        /// can draw a pager. Returns an empty list and 0 when the procedure yields no tables.
        /// </summary>
        public (IList<VehicleStock>, int) GetVehicleStockList(Zalbevan.CDMS.BusinessModel.Reports.RequestModel model)
        {
            List<VehicleStock> list = new List<VehicleStock>();
            int totalRecords = 0;


            // The role code is looked up for the session user and passed as @LoginRole alongside
            // @LoginUserId.
            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            // Page number is derived from the row offset: Start 20 with Length 10 gives (20 / 10)
            // + 1 = 3. Length must be non-zero, or the integer division throws
            // DivideByZeroException. The first filters use ?. and send null when Filters is null,
            // but region, area and state read model.Filters directly, so Filters must be set.
            // @is_competitor is always sent as 'N'.
            List<DbParam> parameters = new List<DbParam>
            {
              new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
               new DbParam("@DealerId", model.Filters?.DealerId, SqlDbType.Int),
                new DbParam("@BranchId", model.Filters?.BranchId, SqlDbType.Int),
                 new DbParam("@ModelId", model.Filters?.ModelId, SqlDbType.Int),
                  new DbParam("@VariantId", model.Filters?.VariantId, SqlDbType.Int),
                   new DbParam("@FinancialYear", model.Filters?.FinancialYearId, SqlDbType.NVarChar),
                    new DbParam("@FromDate", model.Filters?.StartDate, SqlDbType.Date),
                     new DbParam("@ToDate", model.Filters?.EndDate, SqlDbType.Date),
                      new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
                      new DbParam("@PageNo",(model.Start / model.Length) + 1, SqlDbType.Int),
                     new DbParam("@PageSize", model.Length, SqlDbType.Int),
                      new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
                       new DbParam("@LoginRole", roleCode, SqlDbType.NVarChar),

                       new DbParam("@RegionId", model.Filters.ZoneId, SqlDbType.Int),
                       new DbParam("@AreaId", model.Filters.AreaOfficeId, SqlDbType.Int),
                       new DbParam("@StateId", model.Filters.StateId, SqlDbType.Int),
                       new DbParam("@is_competitor", 'N', SqlDbType.VarChar)
            };
            // The procedure is expected to return the page rows in table 0 and a TotalRecords
            // value in table 1.
            DataSet dataSet = Db.GetDataSet("sp_GetVehicleStockReport", parameters.ToArray());
            // When dataSet is null, the lifted comparison null > 0 is false, so the method skips
            // to the return with an empty list and 0.
            if (dataSet?.Tables.Count > 0)
            {


                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        // Rows are added in the order the procedure returns them; no sorting
                        // happens here.
                        list.Add(FillVehicleStock(dr));
                    }
                }

                // Only the first row of table 1 is read. Without a second table or row,
                // totalRecords stays 0 even if table 0 had data.
                if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                {
                    totalRecords = Convert.ToInt32(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                }
            }

            // Both values are returned even when empty, so callers always get a list, never null.
            return (list, totalRecords);
        }

        /// <summary>
        /// Returns one page of delivery detail rows and the overall count, using the same table 0
        /// data / table 1 count layout as the stock report.
        /// </summary>
        public (IList<DeliveryDetails>, int) GetDeliveryReportDetails(Zalbevan.CDMS.BusinessModel.Reports.RequestModel model)
        {
            List<DeliveryDetails> list = new List<DeliveryDetails>();
            int totalRecords = 0;

            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // Every filter here is read as model.Filters.X with no ?., so a null Filters throws
            // NullReferenceException before the database is called. Paging works as in the stock
            // report: @PageNo = Start / Length + 1.
            List<DbParam> parameters = new List<DbParam>
            {
           new DbParam("@EndDate",model.Filters.EndDate, SqlDbType.Date),
           new DbParam("@DealerId",model.Filters.DealerId, SqlDbType.Int),
            new DbParam("@StartDate",model.Filters.StartDate, SqlDbType.Date),
             new DbParam("@StateId",model.Filters.StateId, SqlDbType.Int),
              new DbParam("@RegionId",model.Filters.ZoneId, SqlDbType.Int),
               new DbParam("@AreaId",model.Filters.AreaOfficeId, SqlDbType.Int),
                new DbParam("@SalesmanId",model.Filters.SalesmanId, SqlDbType.Int),
                 new DbParam("@FinancialYearId",model.Filters.FinancialYearId, SqlDbType.Int),
                  new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
                  new DbParam("@LoginRole", roleCode, SqlDbType.NVarChar),
                  new DbParam("@PageNo",(model.Start / model.Length) + 1, SqlDbType.Int),
                  new DbParam("@PageSize",model.Length, SqlDbType.Int),
                      new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
                       new DbParam("@BranchId",model.Filters.BranchId, SqlDbType.Int),
                        new DbParam("@ModelId",model.Filters.ModelId, SqlDbType.Int),
                         new DbParam("@VariantId",model.Filters.VariantId, SqlDbType.Int),
                         new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
                          new DbParam("@SalesManagerId",model.Filters.SalesManagerId, SqlDbType.Int)

            };
            // Parameters are matched by name, so the order of this list does not need to follow
            // the procedure's declaration.
            DataSet dataSet = Db.GetDataSet("sp_GetDeliveryDetailsReport", parameters.ToArray());
            if (dataSet?.Tables.Count > 0)
            {


                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        list.Add(FillDeliveryDetails(dr));
                    }
                }

                // The count is taken from table 1 only; with no count table the total is 0.
                if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                {
                    totalRecords = Convert.ToInt32(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                }
            }

            return (list, totalRecords);
        }


        /// <summary>
        /// Maps one delivery report row by column name. The DataRow indexer throws
        /// ArgumentException if any listed column is absent, so the procedure must return all of
        /// them. The delivery date is read twice: as a DateTime from date_delivered and as
        /// ready-formatted text from date_delivered1.
        /// </summary>
        private DeliveryDetails FillDeliveryDetails(DataRow row)
        {
            return new DeliveryDetails
            {

                trn_outward_id = Db.ToInteger(row["trn_outward_id"]),
                Isdisabled = Db.ToString(row["Isdisabled"]),
                DealerCode = Db.ToString(row["DealerCode"]),
                Dealership = Db.ToString(row["Dealership"]),
                chasis_no = Db.ToString(row["chasis_no"]),
                date_delivered = Db.ToDateTime(row["date_delivered"]),
                date_delivered1 = Db.ToString(row["date_delivered1"]),
                CustomerName = Db.ToString(row["CustomerName"]),
                firstname = Db.ToString(row["firstname"]),
                lastname = Db.ToString(row["lastname"]),
                mob_number = Db.ToString(row["mob_number"]),
                DealerLocation = Db.ToString(row["DealerLocation"]),
                Village = Db.ToString(row["Village"]),
                District = Db.ToString(row["District"]),
                Tehsile = Db.ToString(row["Tehsile"]),
                Model = Db.ToString(row["Model"]),
                Date_Delivery_Approval = Db.ToString(row["Date_Delivery_Approval"]),
                Material = Db.ToString(row["Material"]),
                Landline = Db.ToString(row["Landline"]),
                CustType = Db.ToString(row["CustType"]),
                Company = Db.ToString(row["Company"]),
                ModelType = Db.ToString(row["ModelType"]),
                EmployeeName = Db.ToString(row["EmployeeName"]),
                ActualBillingDealer = Db.ToString(row["ActualBillingDealer"]),
                Address1 = Db.ToString(row["Address1"]),
                Address2 = Db.ToString(row["Address2"]),

            };
        }


        /// <summary>
        /// Returns one page of enquiry (open lead) rows and a total. Unlike the other reports,
        /// filters that are null or not positive go to the procedure as DBNull, and the total falls
        /// back to the row count.
        /// </summary>
        public (IList<M_OpenLeads>, int) GetEnquiryReport(Zalbevan.CDMS.BusinessModel.Reports.RequestModel model)
        {
            List<M_OpenLeads> list = new List<M_OpenLeads>();

            string loginrole = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // A sales manager who picked no manager filter is limited to their own enquiries by
            // putting their user id into the filter. This writes to the caller's model, so the
            // change is visible after the call returns.
            if (model.Filters.SalesManagerId == null && loginrole == "SMGR")
                model.Filters.SalesManagerId = Common.Common.Session_UserId();

            // Each id filter follows one rule: a positive value is sent, while null or 0 becomes
            // DBNull. For example, DealerId 0 sends DBNull, so 0 means no dealer filter. LoginRole
            // and Search become empty strings instead of null. Filters was already dereferenced
            // above, so the ?. here never sees a null Filters.
            List<DbParam> parameters = new List<DbParam>
    {
       new DbParam("@FromDate", model.Filters?.StartDate ?? (object)DBNull.Value, SqlDbType.Date),
       new DbParam("@ToDate", model.Filters?.EndDate ?? (object)DBNull.Value, SqlDbType.Date),
       new DbParam("@DealerId", model.Filters.DealerId > 0 ? model.Filters.DealerId : (object)DBNull.Value, SqlDbType.Int),
       new DbParam("@CompanyId", Common.Common.Session_CompanyId() > 0 ? Common.Common.Session_CompanyId(): (object)DBNull.Value, SqlDbType.Int),
       new DbParam("@BranchId", model.Filters.BranchId > 0 ? model.Filters.BranchId : (object)DBNull.Value, SqlDbType.Int),
       new DbParam("@UserId", Common.Common.Session_UserId() > 0 ? Common.Common.Session_UserId(): (object)DBNull.Value, SqlDbType.Int),
       new DbParam("@LoginRole", string.IsNullOrEmpty(loginrole) ? "" : loginrole, SqlDbType.NVarChar),
       new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
       new DbParam("@PageSize", model.Length, SqlDbType.Int),
       new DbParam("@Search", string.IsNullOrEmpty(model.SearchText) ? "" : model.SearchText, SqlDbType.NVarChar),
       new DbParam("@LeadType", !string.IsNullOrEmpty(model.Filters?.EnquiryStatus) ? model.Filters.EnquiryStatus : (object)DBNull.Value, SqlDbType.NVarChar),
       new DbParam("@ZoneId", model.Filters?.ZoneId > 0 ? model.Filters.ZoneId : (object)DBNull.Value, SqlDbType.Int),
       new DbParam("@AreaOfficeId", model.Filters?.AreaOfficeId > 0 ? model.Filters.AreaOfficeId : (object)DBNull.Value, SqlDbType.Int),
       new DbParam("@financial_year", model.Filters?.FinancialYearId > 0 ? model.Filters.FinancialYearId : (object)DBNull.Value, SqlDbType.Int),
       new DbParam("@SalesManId", model.Filters?.SalesmanId > 0 ? model.Filters.SalesmanId : (object)DBNull.Value, SqlDbType.Int),
       new DbParam("@StateId", model.Filters?.StateId > 0 ? model.Filters.StateId : (object)DBNull.Value, SqlDbType.Int),
       new DbParam("@SalesManagerId", model.Filters?.SalesManagerId > 0 ? model.Filters.SalesManagerId : (object)DBNull.Value, SqlDbType.Int),
    };

            // The procedure may return a count table, or put TotalRecords on each data row; both
            // shapes are handled below.
            var dataSet = Db.GetDataSet("usp_GetEnquiryReport", parameters.ToArray());

            list = new List<M_OpenLeads>();

            // Any of a null DataSet, no tables or an empty first table leaves the list empty.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    // A DataRow indexer returns DBNull.Value rather than null for empty cells, and
                    // DBNull.ToString() gives an empty string, so the ?. calls yield "" for
                    // missing values. EnquiryNo alone uses "0" instead.
                    M_OpenLeads openLeads = new M_OpenLeads
                    {
                        EnquiryNo = dr["EnquiryNo"] != DBNull.Value ? dr["EnquiryNo"].ToString() : "0",
                        EnquiryDate = dr["EnquiryDate"]?.ToString(),
                        DeliveryDate = dr["DeliveryDate"]?.ToString(),
                        CustomerName = dr["CustomerName"]?.ToString(),
                        MobileNumber = dr["MobileNumber"]?.ToString(),
                        InitialStatus = dr["InitialStatus"]?.ToString(),
                        PreferredModel = dr["PreferredModel"]?.ToString(),
                        Salesman = dr["Salesman"]?.ToString(),
                        District = dr["District"]?.ToString(),
                        Tehsil = dr["Tehsil"]?.ToString(),
                        Village = dr["Village"]?.ToString(),
                        FollowUpdate = dr["FollowUpdate"]?.ToString(),
                        NextFollowUpDate = dr["NextFollowUpDate"]?.ToString()
                    };


                    list.Add(openLeads);
                }
            }

            // The total comes from a TotalRecords column when the procedure supplies one, either in
            // a count table or on the data rows; otherwise it is the number of rows on this page.
            int totalRecords = list.Count;
            // Example: the procedure returns 10 rows with no TotalRecords anywhere, so the total
            // is 10, the page size, even if more rows exist in the database.
            if (dataSet != null && dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0 && dataSet.Tables[1].Columns.Contains("TotalRecords"))
                totalRecords = Convert.ToInt32(dataSet.Tables[1].Rows[0]["TotalRecords"]);
            else if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0 && dataSet.Tables[0].Columns.Contains("TotalRecords"))
                totalRecords = Convert.ToInt32(dataSet.Tables[0].Rows[0]["TotalRecords"]);
            return (list, totalRecords);
        }

        /// <summary>
        /// Returns one page of enquiry conversion rows and a total. Here the total is carried on
        /// every data row instead of in a separate table.
        /// </summary>
        public (IList<EnquiryConversion>, int) GetEnquiryConversionList(Zalbevan.CDMS.BusinessModel.Reports.RequestModel model)
        {
            List<EnquiryConversion> list = new List<EnquiryConversion>();
            int totalRecords = 0;

            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // EnquiryStatus and EnquiryConversion are passed as text filters. As in the delivery
            // report, Filters must be non-null and Length non-zero.
            List<DbParam> parameters = new List<DbParam>
            {
           new DbParam("@FromDate",model.Filters.StartDate, SqlDbType.Date),
           new DbParam("@ToDate",model.Filters.EndDate, SqlDbType.Date),
           new DbParam("@DealerId",model.Filters.DealerId, SqlDbType.Int),
            new DbParam("@StateId",model.Filters.StateId, SqlDbType.Int),
              new DbParam("@RegionId",model.Filters.ZoneId, SqlDbType.Int),
               new DbParam("@AreaId",model.Filters.AreaOfficeId, SqlDbType.Int),
                new DbParam("@SalesmanId",model.Filters.SalesmanId, SqlDbType.Int),
                 new DbParam("@FinancialYearId",model.Filters.FinancialYearId, SqlDbType.Int),
                  new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
                  new DbParam("@LoginRole", roleCode, SqlDbType.NVarChar),
                  new DbParam("@PageNo",(model.Start / model.Length) + 1, SqlDbType.Int),
                  new DbParam("@PageSize",model.Length, SqlDbType.Int),
                      new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
                       new DbParam("@BranchId",model.Filters.BranchId, SqlDbType.Int),
                       new DbParam("@EnquiryStatus",model.Filters.EnquiryStatus, SqlDbType.NVarChar),
                       new DbParam("@EnquiryConversion",model.Filters.EnquiryConversion, SqlDbType.NVarChar),
                          new DbParam("@SalesManagerId",model.Filters.SalesManagerId, SqlDbType.Int)

            };
            // The result is expected in table 0 only; any second table is not read by this method.
            DataSet dataSet = Db.GetDataSet("sp_GetEnquiryConversionReport0", parameters.ToArray());
            if (dataSet?.Tables.Count > 0)
            {


                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        list.Add(FillEnquiryConversion(dr));
                    }
                }

                // The total is taken from the first data row's TotalRecords column, which must
                // exist or the indexer throws. With no rows, the total stays 0.
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    totalRecords = Convert.ToInt32(dataSet.Tables[0].Rows[0]["TotalRecords"]);
                }
            }

            return (list, totalRecords);
        }
        /// <summary>
        /// Maps one conversion row, including the procedure's RowNum position and the per-row
        /// TotalRecords. EnquiryId and UserId go through Db.ToInt, and RowNum through Db.ToLong.
        /// Every named column must be present in the result.
        /// </summary>
        private EnquiryConversion FillEnquiryConversion(DataRow row)
        {
            return new EnquiryConversion
            {
                StatusType = Db.ToString(row["StatusType"]),
                EnquiryId = Db.ToInt(row["EnquiryId"]),
                EnquiryNumber = Db.ToString(row["EnquiryNumber"]),
                EnquiryDate = Db.ToString(row["EnquiryDate"]),
                InvoiceDate = Db.ToString(row["InvoiceDate"]),
                InvoiceNo = Db.ToString(row["InvoiceNo"]),
                ChassisNumber = Db.ToString(row["ChassisNumber"]),
                MobileNumber = Db.ToString(row["MobileNumber"]),
                CustomerName = Db.ToString(row["CustomerName"]),
                FatherName = Db.ToString(row["FatherName"]),
                Address = Db.ToString(row["Address"]),
                Pincode = Db.ToString(row["Pincode"]),
                ModelName = Db.ToString(row["ModelName"]),
                SalesmanName = Db.ToString(row["SalesmanName"]),
                Status = Db.ToString(row["Status"]),
                UserId = Db.ToInt(row["UserId"]),
                UserName = Db.ToString(row["UserName"]),
                ActionDate = Db.ToDateTime(row["ActionDate"]),
                DecisionName = Db.ToString(row["DecisionName"]),
                Remarks = Db.ToString(row["Remarks"]),
                RowNum = Db.ToLong(row["RowNum"]),
                TotalRecords = Db.ToInt(row["TotalRecords"])
            };
        }
        /// <summary>
        /// Returns one page of delivery challans and a total. The total comes from the TotalRecords
        /// column of table 1 when that column exists, and otherwise from the number of rows on this
        /// page.
        /// </summary>
        public (IList<DeliveryChallan>, int) GetDeliveryChallanList(Zalbevan.CDMS.BusinessModel.Reports.RequestModel model)
        {
            List<DeliveryChallan> list = new List<DeliveryChallan>();
            int totalRecords = 0;

            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // The date filters are sent as DateTime instead of Date, so any time part of StartDate
            // or EndDate reaches the procedure unchanged.
            List<DbParam> parameters = new List<DbParam>
    {
           new DbParam("@StartDate",model.Filters.StartDate, SqlDbType.DateTime),
           new DbParam("@EndDate",model.Filters.EndDate, SqlDbType.DateTime),
           new DbParam("@DealerId",model.Filters.DealerId, SqlDbType.Int),
           new DbParam("@StateId",model.Filters.StateId, SqlDbType.Int),
           new DbParam("@RegionId",model.Filters.ZoneId, SqlDbType.Int),
           new DbParam("@AreaId",model.Filters.AreaOfficeId, SqlDbType.Int),
           new DbParam("@SalesmanId",model.Filters.SalesmanId, SqlDbType.Int),
           new DbParam("@FinancialYearId",model.Filters.FinancialYearId, SqlDbType.Int),
           new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
           new DbParam("@LoginRole", roleCode, SqlDbType.NVarChar),
           new DbParam("@PageNo",(model.Start / model.Length) + 1, SqlDbType.Int),
           new DbParam("@PageSize",model.Length, SqlDbType.Int),
           new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
           new DbParam("@BranchId",model.Filters.BranchId, SqlDbType.Int),
           new DbParam("@ModelId",model.Filters.ModelId, SqlDbType.Int),
           new DbParam("@VariantId",model.Filters.VariantId, SqlDbType.Int),
           new DbParam("@SalesManagerId",model.Filters.SalesManagerId, SqlDbType.Int)
        };

            // A null DataSet or one with no tables leaves the list empty and the total 0, skipping
            // the row-count fallback.
            DataSet dataSet = Db.GetDataSet("sp_GetDeliveryChallanReport0", parameters.ToArray());

            // The fallback below runs only when at least one table exists.
            if (dataSet?.Tables.Count > 0)
            {
                // Table 0: Data rows (each row may contain TotalRecords)
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        list.Add(FillDeliveryChallan(dr));
                    }
                }

                // Table 1: Contains TotalRecords info
                if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0 && dataSet.Tables[1].Columns.Contains("TotalRecords"))
                {
                    totalRecords = Convert.ToInt32(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                }
                else
                {
                    // fallback: if not available, count rows in first table
                    totalRecords = dataSet.Tables[0].Rows.Count;
                }

            }

            return (list, totalRecords);
        }

        /// <summary>
        /// Maps one challan row. TotalRecords is the only column checked for presence and defaults
        /// to 0. Every other column must exist in the result, or the indexer throws
        /// ArgumentException.
        /// </summary>
        private DeliveryChallan FillDeliveryChallan(DataRow row)
        {
            return new DeliveryChallan
            {
                ChallanID = Db.ToInt(row["ChallanID"]),
                ChallanNo = Db.ToString(row["ChallanNo"]),
                ChallanDate = Db.ToDateTime(row["ChallanDate"]),
                ChallanStatus = Db.ToString(row["ChallanStatus"]),
                ChassisNo = Db.ToString(row["ChassisNo"]),
                CustomerID = Db.ToInt(row["CustomerID"]),
                CustomerMobile = Db.ToString(row["CustomerMobile"]),
                CustomerName = Db.ToString(row["CustomerName"]),
                CustomerAddress = Db.ToString(row["CustomerAddress"]),
                CustomerAddress2 = Db.ToString(row["CustomerAddress2"]),
                ColorName = Db.ToString(row["ColorName"]),
                BranchID = Db.ToInt(row["BranchID"]),
                ModelID = Db.ToInt(row["ModelID"]),
                ModelName = Db.ToString(row["ModelName"]),
                VariantName = Db.ToString(row["VariantName"]),
                StateName = Db.ToString(row["StateName"]),
                DistrictName = Db.ToString(row["DistrictName"]),
                DealerID = Db.ToInt(row["DealerID"]),
                DealerName = Db.ToString(row["DealerName"]),
                ZoneId = Db.ToInt(row["ZoneId"]),
                ZoneName = Db.ToString(row["ZoneName"]),
                RowNum = Db.ToLong(row["RowNum"]),
                TotalRecords = row.Table.Columns.Contains("TotalRecords") ? Db.ToInt(row["TotalRecords"]) : 0
            };
        }

        /// <summary>
        /// Returns one page of invoice report rows and a total. It follows the challan report's
        /// count rules: the count table's TotalRecords when present, otherwise the page's row
        /// count.
        /// </summary>
        public (IList<InvoiceReport>, int) GetInvoiceReportList(Zalbevan.CDMS.BusinessModel.Reports.RequestModel model)
        {
            List<InvoiceReport> list = new List<InvoiceReport>();
            int totalRecords = 0;

            string roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // InvoiceType is passed as text to narrow the report. Length must be non-zero for the
            // @PageNo division.
            List<DbParam> parameters = new List<DbParam>
        {
        new DbParam("@FromDate", model.Filters.StartDate, SqlDbType.Date),
        new DbParam("@ToDate", model.Filters.EndDate, SqlDbType.Date),
        new DbParam("@DealerId", model.Filters.DealerId, SqlDbType.Int),
        new DbParam("@StateId", model.Filters.StateId, SqlDbType.Int),
        new DbParam("@RegionId", model.Filters.ZoneId, SqlDbType.Int),
        new DbParam("@AreaId", model.Filters.AreaOfficeId, SqlDbType.Int),
        new DbParam("@SalesmanId", model.Filters.SalesmanId, SqlDbType.Int),
        new DbParam("@FinancialYearId", model.Filters.FinancialYearId, SqlDbType.Int),
        new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
        new DbParam("@LoginRole", roleCode, SqlDbType.NVarChar),
        new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
        new DbParam("@PageSize", model.Length, SqlDbType.Int),
        new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
        new DbParam("@BranchId", model.Filters.BranchId, SqlDbType.Int),
        new DbParam("@ModelId", model.Filters.ModelId, SqlDbType.Int),
        new DbParam("@VariantId", model.Filters.VariantId, SqlDbType.Int),
        new DbParam("@InvoiceType", model.Filters.InvoiceType, SqlDbType.NVarChar),
        new DbParam("@SalesManagerId", model.Filters.SalesManagerId, SqlDbType.Int)
    };

            // Table 0 holds the invoice rows, and an optional table 1 holds the count.
            DataSet dataSet = Db.GetDataSet("usp_GetInvoiceReport0", parameters.ToArray());

            if (dataSet?.Tables.Count > 0)
            {
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        list.Add(FillInvoiceReport(dr));
                    }
                }

                // The Columns.Contains check avoids an ArgumentException when table 1 exists but
                // has no TotalRecords column.
                if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0 && dataSet.Tables[1].Columns.Contains("TotalRecords"))
                {
                    totalRecords = Convert.ToInt32(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                }
                else
                {
                    // Example: a page of 25 rows with no count table reports 25 as the total. When
                    // the page is empty, the total is 0.
                    totalRecords = dataSet.Tables[0].Rows.Count;
                }
            }

            // When no tables come back, the empty list and 0 from the start of the method are
            // returned.
            return (list, totalRecords);
        }
    }
}
