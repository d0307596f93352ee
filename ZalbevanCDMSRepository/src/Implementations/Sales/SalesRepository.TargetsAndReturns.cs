/*
 * Reads and writes sales data for one dealer through stored procedures: it saves customer feedback
 * ratings, loads a vehicle demo with its feedback for PDF output, builds employee
 * target-versus-achievement reports, and supports vehicle invoice returns (invoice search, invoice
 * details with vehicle and accessory lines, and return reasons). Some methods take company,
 * dealer, branch and user ids from the Common.Common session helpers. Others take them from the
 * request object the caller passes in. Each method sends parameters to one procedure through Db,
 * then maps the returned DataSet tables, by position, onto business models. Which table index
 * means what is fixed by the procedure.
 */
using log4net;
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Sends every feedback answer to usp_save_feedback in one call, as a table of rows plus
        /// the session's company, dealer, user and branch ids. It returns the value
        /// Db.BulkInstertWithParams gives back, or 0 if any step throws, because the catch leaves
        /// result untouched.
        /// </summary>
        public int SaveFeedback(List<FeedbackQuestionModel> feedbacks)
        {
            int result = 0;

            try
            {
                // The six columns are added in the same order that Rows.Add supplies values below.
                // Rows.Add fills columns by position, so reordering either list without the other
                // puts values in the wrong columns.
                DataTable feedbackTable = new DataTable();
                feedbackTable.Columns.Add("feedback_type_id", typeof(int));
                feedbackTable.Columns.Add("chassis_no", typeof(string));
                feedbackTable.Columns.Add("invoice_no", typeof(string));
                feedbackTable.Columns.Add("question_id", typeof(int));
                feedbackTable.Columns.Add("rating", typeof(int));
                feedbackTable.Columns.Add("remarks", typeof(string));

                // An empty feedbacks list still makes the call, with a table that has no rows. A
                // null list throws here, and the method returns 0.
                foreach (var item in feedbacks)
                {
                    feedbackTable.Rows.Add(
                        item.FeedbackTypeId,
                        item.ChassisNo,
                        item.InvoiceNo,
                        item.QuestionId,
                        item.Rating,
                        item.Remarks
                    );
                }

                // The stamping ids come from the session rather than from the feedback items, so
                // every row in this call is saved under the same company, dealer, branch and
                // creating user.
                var parameters = new[]
                {
                    new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),
                    new DbParam("@c_by", Common.Common.Session_UserId(), SqlDbType.Int),
                    new DbParam("@adm_branch_id", Common.Common.Session_BranchId(), SqlDbType.Int)
                };

                // The table is passed under the name "feedbacks" alongside the scalar parameters.
                // The procedure receives the rows and the session ids in a single round trip.
                result = Db.BulkInstertWithParams("usp_save_feedback", feedbackTable, "feedbacks", parameters);
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Returns a single demo record with its feedback lines, or null when the procedure returns
        /// no header row or when anything throws. Either argument may be null or empty; such values
        /// are sent as DBNull instead of an empty string.
        /// </summary>
        public VehicleDemoModel GetVehicleDemoDetailForPdf(string demoNo, string enquiryNo)
        {
            VehicleDemoModel vehicleDemo = null;

            try
            {
                // Company and dealer scope come from the session. demoNo and enquiryNo are
                // optional, and an empty string is treated the same as null.
                var parameters = new[]
                {
                    new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),
                    new DbParam("@demo_no", string.IsNullOrEmpty(demoNo) ? DBNull.Value : (object)demoNo, SqlDbType.NVarChar),
                    new DbParam("@enquiry_no", string.IsNullOrEmpty(enquiryNo) ? DBNull.Value : (object)enquiryNo, SqlDbType.NVarChar)
                };

                // The procedure is expected to return the demo header in table 0 and the
                // per-attribute feedback rows in table 1.
                var ds = Db.GetDataSet("usp_get_vehicle_demo_details_for_pdf", parameters);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first header row is used; any further rows in table 0 are ignored.
                    DataRow row = ds.Tables[0].Rows[0];

                    // Nullable columns are defaulted so the PDF code gets no DBNull. Dates fall
                    // back to DateTime.MinValue, numbers to 0, and text passed through
                    // Convert.ToString becomes an empty string. DealerId and CompanyId are copied
                    // from the session, not read from the row.
                    vehicleDemo = new VehicleDemoModel
                    {
                        VehicleDemoId = Convert.ToInt32(row["vehicle_demo_id"]),
                        DemoNo = Convert.ToString(row["demo_no"]),
                        DemoDate = row["demo_date"] != DBNull.Value ? Convert.ToDateTime(row["demo_date"]) : DateTime.MinValue,
                        EnquiryNo = Convert.ToString(row["enquiry_no"]),
                        EnquiryDate = row["enquiry_date"] != DBNull.Value ? Convert.ToDateTime(row["enquiry_date"]) : DateTime.MinValue,
                        StartTime = Convert.ToString(row["start_time"]),
                        EndTime = Convert.ToString(row["end_time"]),
                        StartKm = row["start_km"] != DBNull.Value ? Convert.ToInt32(row["start_km"]) : 0,
                        EndKm = row["end_km"] != DBNull.Value ? Convert.ToInt32(row["end_km"]) : 0,
                        TempRegNo = Convert.ToString(row["temp_reg_no"]),
                        ModelCode = Convert.ToString(row["model_code"]),
                        ModelDescription = Convert.ToString(row["model_description"]),
                        ModelName = Convert.ToString(row["model_name"]),
                        ModelId = row["mst_model_id"] != DBNull.Value ? Convert.ToInt32(row["mst_model_id"]) : 0,
                        ModelVariant = Convert.ToString(row["variant_name"]),
                        CustomerName = Convert.ToString(row["customer_name"]),
                        MobileNo = Convert.ToString(row["mobile_no"]),
                        GivenBy = row["given_by"] != DBNull.Value ? Convert.ToInt32(row["given_by"]) : 0,
                        Comments = Convert.ToString(row["comments"]),
                        OverallRating = Convert.ToString(row["overall_rating"]),
                        AssignedSalesman = Convert.ToString(row["salesman_name"]),
                        NextFollowupDate = row["next_visit_date"] != DBNull.Value ? Convert.ToDateTime(row["next_visit_date"]) : DateTime.MinValue,
                        DealerId = Common.Common.Session_DealerId(),
                        CompanyId = Common.Common.Session_CompanyId(),
                        DealerName = Convert.ToString(row["dealer_name"]),
                        Feedbacks = new List<VehicleFeedbackModel>()
                    };

                    // Get all feedbacks from second table
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // Each row of table 1 becomes one feedback line, with null ids and ratings
                        // read as 0. When table 1 is missing or empty, Feedbacks stays an empty
                        // list rather than null.
                        foreach (DataRow feedbackRow in ds.Tables[1].Rows)
                        {
                            vehicleDemo.Feedbacks.Add(new VehicleFeedbackModel
                            {
                                FeedbackId = feedbackRow["feedback_id"] != DBNull.Value ? Convert.ToInt32(feedbackRow["feedback_id"]) : 0,
                                DemoNo = Convert.ToString(feedbackRow["demo_no"]),
                                AttributeId = feedbackRow["attribute_id"] != DBNull.Value ? Convert.ToInt32(feedbackRow["attribute_id"]) : 0,
                                AttributeName = Convert.ToString(feedbackRow["attribute_name"]),
                                Rating = feedbackRow["rating"] != DBNull.Value ? Convert.ToInt32(feedbackRow["rating"]) : 0,
                                Remarks = Convert.ToString(feedbackRow["remarks"])
                            });
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Still null if the header table was empty or an exception occurred before the model
            // was built.
            return vehicleDemo;
        }

        /// <summary>
        /// Returns one page of employee target-versus-achieved rows and the total row count for
        /// paging. This method has no try/catch, so database or conversion errors reach the caller.
        /// A DataSet with no tables gives an empty list and a count of 0.
        /// </summary>
        public (IList<EmployeeSalesTargetReport> Records, int TotalCount) GetEmployeeSalesReport(RequestModel model)
        {
            var reportList = new List<EmployeeSalesTargetReport>();
            int totalCount = 0;

            // The role code of the logged-in user is looked up and passed as @LoginRole, alongside
            // @LoginUserId.
            var loginRole = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // Filters may be null; every filter value then becomes null via the ?. operator.
            // @PageNo is one-based and comes from the row offset by integer division. For example,
            // Start 20 and Length 10 give page 3, and Start 25 with Length 10 also gives page 3.
            var parameters = new List<DbParam>
            {
                new DbParam("@StartDate", model.Filters?.StartDate, SqlDbType.DateTime),
                new DbParam("@EndDate", model.Filters?.EndDate, SqlDbType.DateTime),
                new DbParam("@DealerId", model.Filters?.DealerId, SqlDbType.Int),
                new DbParam("@StateId", model.Filters?.StateId, SqlDbType.Int),
                new DbParam("@RegionId", model.Filters?.ZoneId, SqlDbType.Int),
                new DbParam("@AreaId", model.Filters?.AreaOfficeId, SqlDbType.Int),
                new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
                new DbParam("@LoginRole", loginRole, SqlDbType.VarChar),
                new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
                new DbParam("@PageSize", model.Length, SqlDbType.Int),
                new DbParam("@Search", model.SearchText, SqlDbType.VarChar),
                new DbParam("@BranchId", model.Filters?.BranchId, SqlDbType.Int),
                new DbParam("@FinancialYearId", model.Filters?.FinancialYearId, SqlDbType.Int),
                new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
                new DbParam("@SalesmanId", model.Filters?.SalesmanId, SqlDbType.Int),
                new DbParam("@SalesManagerId", model.Filters?.SalesManagerId, SqlDbType.Int)
            };


            // These two are added after the initializer. They send DBNull when Filters is null or
            // the id is 0 or less, and the id otherwise. @RegionId and @AreaId above carry the
            // same ZoneId and AreaOfficeId values with no such check.
            parameters.Add(new DbParam("@ZoneId", model.Filters != null && model.Filters.ZoneId > 0 ? (object)model.Filters.ZoneId : DBNull.Value, SqlDbType.Int));
            parameters.Add(new DbParam("@AreaOfficeId", model.Filters != null && model.Filters.AreaOfficeId > 0 ? (object)model.Filters.AreaOfficeId : DBNull.Value, SqlDbType.Int));


            // Table 0 holds the page of report rows and table 1 holds a TotalRecords value.
            var ds = Db.GetDataSet(
                "sp_EmployeeTargetVsAchievedReport",
                parameters.ToArray()
            );

            if (ds?.Tables.Count > 0)
            {
                // Main data
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Target and achieved are read into locals, with null treated as 0, so the
                        // over and under split below can be worked out in code rather than read
                        // from the row.
                        decimal target = row["Year_Target"] != DBNull.Value ? Convert.ToDecimal(row["Year_Target"]) : 0;
                        decimal achieved = row["achieved"] != DBNull.Value ? Convert.ToDecimal(row["achieved"]) : 0;
                        // A positive diff means above target and a negative one means short of it.
                        // For example, target 120 and achieved 100 give diff -20, so
                        // UnderAchievement is 20 and OverAchievement is 0. Target 80 with achieved
                        // 100 gives OverAchievement 20.
                        decimal diff = achieved - target;

                        // Gap, ProgressRatio and AchievementPercent are taken as returned by the
                        // procedure. UnderAchievement and OverAchievement are worked out locally
                        // from the same two columns. Employee, target and dealer ids and row_num
                        // are converted without a null check.
                        var item = new EmployeeSalesTargetReport
                        {
                            EmployeeTargetId = Convert.ToInt32(row["employee_target_id"]),
                            EmployeeId = Convert.ToInt32(row["employee_id"]),
                            EmployeeName = row["employee_name"]?.ToString(),
                            YearTarget = row["Year_Target"] != DBNull.Value ? Convert.ToDecimal(row["Year_Target"]) : 0,
                            Achieved = row["achieved"] != DBNull.Value ? Convert.ToDecimal(row["achieved"]) : 0,
                            Gap = row["gap"] != DBNull.Value ? Convert.ToDecimal(row["gap"]) : 0,
                            ProgressRatio = row["progress_ratio"] != DBNull.Value ? Convert.ToDecimal(row["progress_ratio"]) : 0,
                            AchievementPercent = row["achievement_percent"] != DBNull.Value ? Convert.ToDecimal(row["achievement_percent"]) : 0,
                            DealerId = Convert.ToInt32(row["adm_dealer_id"]),
                            DealerName = row["dealer_name"]?.ToString(),
                            UnderAchievement = diff < 0 ? Math.Abs(diff) : 0,
                            OverAchievement = diff > 0 ? diff : 0,
                            RowNum = Convert.ToInt64(row["row_num"])
                        };
                        reportList.Add(item);
                    }
                }
                // Pagination total
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    // Only the first row of table 1 is read. When that table is absent or empty,
                    // totalCount stays 0 even if rows were returned.
                    totalCount = Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
                }
            }

            // The list and the count are returned together as a tuple, so the caller can page
            // without a second query.
            return (reportList, totalCount);
        }
        /// <summary>
        /// Builds one EmployeeSalesTarget holding an employee's target and achieved values for each
        /// period of one year. It returns a list with that single item, or an empty list when no
        /// rows come back or anything throws.
        /// </summary>
        public IList<EmployeeSalesTarget> GetEmployeeSalesReportDetailed(int saleTargetId, int yearId, int employeeId)
        {
            List<EmployeeSalesTarget> yearlyReportList = new List<EmployeeSalesTarget>();

            try
            {
                var parameters = new List<DbParam>
                {
                    new DbParam("@employee_id", employeeId, SqlDbType.Int),
                    new DbParam("@employee_target_id", saleTargetId, SqlDbType.Int),
                    new DbParam("@year_id", yearId, SqlDbType.Int),
                    new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int)
                };

                var ds = Db.GetDataSet("sp_EmployeeTargetVsAchievedReportDetailed", parameters.ToArray());

                if (ds != null && ds.Tables.Count > 0)
                {
                    var table = ds.Tables[0];

                    if (table.Rows.Count > 0)
                    {
                        // The period code is read only from the first row and trimmed, so padded
                        // values such as "MON " still match the cases below. Every row is then
                        // interpreted with that code.
                        EmployeeSalesTarget targetRow = new EmployeeSalesTarget();
                        targetRow.PeriodCode = table.Rows[0]["PeriodCode"].ToString().Trim();

                        foreach (DataRow row in table.Rows)
                        {
                            // Achieved and target are rounded to two decimals with Math.Round's
                            // default midpoint-to-even rule. For example, 1234.567 becomes
                            // 1234.57, and 2.345 becomes 2.34.
                            int periodNumber = Convert.ToInt32(row["PeriodNumber"]);
                            decimal achieved = Math.Round(Convert.ToDecimal(row["Achieved"]), 2);
                            decimal target = Math.Round(Convert.ToDecimal(row["Target"]), 2);

                            // A code other than the four handled here matches no case, so the item
                            // is still added with all period fields left at their defaults.
                            switch (targetRow.PeriodCode)
                            {
                                // Monthly periods are numbered from April, not January. Period 1
                                // fills Apr and period 10 fills Jan, so that period 12 lands on
                                // Mar.
                                case "MON":
                                    switch (periodNumber)
                                    {
                                        case 1: targetRow.Apr = target; targetRow.AprAchieved = achieved; break;
                                        case 2: targetRow.May = target; targetRow.MayAchieved = achieved; break;
                                        case 3: targetRow.Jun = target; targetRow.JunAchieved = achieved; break;
                                        case 4: targetRow.Jul = target; targetRow.JulAchieved = achieved; break;
                                        case 5: targetRow.Aug = target; targetRow.AugAchieved = achieved; break;
                                        case 6: targetRow.Sep = target; targetRow.SepAchieved = achieved; break;
                                        case 7: targetRow.Oct = target; targetRow.OctAchieved = achieved; break;
                                        case 8: targetRow.Nov = target; targetRow.NovAchieved = achieved; break;
                                        case 9: targetRow.Dec = target; targetRow.DecAchieved = achieved; break;
                                        // Periods 10 to 12 map to Jan, Feb and Mar. Numbers
                                        // outside 1 to 12 match no case and are ignored.
                                        case 10: targetRow.Jan = target; targetRow.JanAchieved = achieved; break;
                                        case 11: targetRow.Feb = target; targetRow.FebAchieved = achieved; break;
                                        case 12: targetRow.Mar = target; targetRow.MarAchieved = achieved; break;
                                    }
                                    break;

                                // Quarter numbers 1 to 4 fill Q1 to Q4; any other number is
                                // ignored.
                                case "QTR":
                                    switch (periodNumber)
                                    {
                                        case 1: targetRow.Q1 = target; targetRow.Q1Achieved = achieved; break;
                                        case 2: targetRow.Q2 = target; targetRow.Q2Achieved = achieved; break;
                                        case 3: targetRow.Q3 = target; targetRow.Q3Achieved = achieved; break;
                                        case 4: targetRow.Q4 = target; targetRow.Q4Achieved = achieved; break;
                                    }
                                    break;

                                // Half-year numbers 1 and 2 fill H1 and H2; any other number is
                                // ignored.
                                case "HY":
                                    switch (periodNumber)
                                    {
                                        case 1: targetRow.H1 = target; targetRow.H1Achieved = achieved; break;
                                        case 2: targetRow.H2 = target; targetRow.H2Achieved = achieved; break;
                                    }
                                    break;

                                // For a yearly code, the period number is not checked. Each row
                                // overwrites YearTarget and YearAchieved, so the last row read
                                // wins.
                                case "YR":
                                    targetRow.YearTarget = target; targetRow.YearAchieved = achieved; break;
                            }
                        }

                        // The method adds one item however many rows were read, since every row
                        // writes into the same targetRow.
                        yearlyReportList.Add(targetRow);
                    }
                }

                return yearlyReportList;
            }
            catch (Exception)
            {
            }

            return yearlyReportList;
        }

        /// <summary>
        /// Searches invoices that may be returned, scoped by the ids in the request, and returns a
        /// result object whose Message always describes the outcome. InvoiceList is never null,
        /// even on failure. pageNo and pageSize are passed through unchanged, and exceptions are
        /// caught and reported in Message rather than thrown.
        /// </summary>
        public InvoiceSearchResult GetInvoiceSearchListForReturn(
            M_Lead_Request request,
            InvoiceSearchFilters filters,
            string role,
            int pageNo,
            int pageSize)
        {
            var result = new InvoiceSearchResult
            {
                InvoiceList = new List<InvoiceSearchItem>(),
                Message = "Initializing invoice search"
            };

            try
            {
                // The role is looked up from the request's user id, not the session. A null role
                // is sent as an empty string.
                var loginRole = GetRoleCodeFromUserId(request.UserId);

                // Each optional text filter is sent as DBNull when null or empty. The dates are
                // passed as strings, so their format is whatever the caller supplied.
                var parameters = new[]
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@role", loginRole ?? string.Empty, SqlDbType.VarChar),
                    new DbParam("@from_date", !string.IsNullOrEmpty(filters.FromDate) ? (object)filters.FromDate : DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@to_date", !string.IsNullOrEmpty(filters.ToDate) ? (object)filters.ToDate : DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@customer_name", !string.IsNullOrEmpty(filters.CustomerName) ? (object)filters.CustomerName : DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@mobile", !string.IsNullOrEmpty(filters.Mobile) ? (object)filters.Mobile : DBNull.Value, SqlDbType.VarChar),
                    new DbParam("@page_index", pageNo, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int)
                };

                var dataSet = Db.GetDataSet("usp_api_get_invoice_search_list_for_return", parameters);

                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    var resultTable = dataSet.Tables[0];

                    if (resultTable.Rows.Count > 0)
                    {
                        var firstRow = resultTable.Rows[0];

                        // The procedure signals a rejection through a result column in the first
                        // row. A value of 0 or less returns early with the procedure's own message
                        // and an empty list, and the invoice rows are not read.
                        if (Db.ToInteger(firstRow["result"]) <= 0)
                        {
                            result.Message = Db.ToString(firstRow["message"]);
                            return result;
                        }

                        // Every row of table 0 is mapped, including the first one, which was also
                        // used for the result check above.
                        foreach (DataRow row in resultTable.Rows)
                        {
                            result.InvoiceList.Add(new InvoiceSearchItem
                            {
                                Id = Db.ToString(row["Id"]),
                                InvoiceNumber = Db.ToString(row["InvoiceNumber"]),
                                CustomerName = Db.ToString(row["CustomerName"]),
                                Mobile = Db.ToString(row["Mobile"]),
                                Date = Db.ToString(row["Date"]),
                                ChassisNo = Db.ToString(row["ChassisNo"]),
                                EnquiryNumber = Db.ToString(row["EnquiryNumber"]),
                                ModelName = Db.ToString(row["ModelName"])
                            });
                        }

                        // The total comes from the first row of table 1. Without a second table,
                        // TotalRecords keeps its initial value.
                        if (dataSet.Tables.Count > 1)
                        {
                            result.TotalRecords = Db.ToInteger(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                        }

                        // The message reports the overall total, not the number of rows on this
                        // page.
                        result.Message = $"Found {result.TotalRecords} invoice records";
                    }
                    else
                    {
                        // An empty first table leaves the list empty and TotalRecords unset.
                        result.Message = "No invoice records found";
                    }
                }
                else
                {
                    result.Message = "No data returned from search";
                }
            }
            catch (Exception ex)
            {
                // Only the exception text goes back to the caller. Rows added before the failure
                // stay in InvoiceList.
                result.Message = $"Error occurred while searching invoices: {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Loads one invoice for a return screen: the header and customer fields from table 0,
        /// vehicle lines from table 1 and accessory lines from table 2. Failures are reported
        /// through Message, and both line lists start empty, so callers never see null lists.
        /// </summary>
        public M_InvoiceDetailsForReturnView GetInvoiceDetailsForReturn(
            int? invoiceId,
            M_InvoiceRequest request)
        {
            var result = new M_InvoiceDetailsForReturnView
            {
                VehicleDetails = new List<M_VehicleDetailForReturn>(),
                AccessoriesDetails = new List<M_AccessoryDetailForReturn>(),
                Message = "Initializing invoice details for return"
            };

            try
            {
                // A null invoiceId is sent as DBNull, and the procedure decides what that returns.
                var parameters = new[]
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@invoice_id", invoiceId.HasValue ? (object)invoiceId.Value : DBNull.Value, SqlDbType.Int)
                };

                var dataSet = Db.GetDataSet("usp_api_get_invoice_details_for_return", parameters);

                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    // Only the first row of table 0 is used, for both the result check and the
                    // header fields.
                    var invoiceRow = dataSet.Tables[0].Rows[0];

                    // A result of 0 or less returns at once with the procedure's message. Result
                    // keeps its default, and no vehicle or accessory lines are loaded.
                    if (Db.ToInteger(invoiceRow["result"]) <= 0)
                    {
                        result.Message = Db.ToString(invoiceRow["message"]);
                        return result;
                    }

                    // Result and Message are copied from the row only after the check above has
                    // passed, so a positive Result means the header fields were filled.
                    result.Result = Db.ToInteger(invoiceRow["result"]);
                    result.Message = Db.ToString(invoiceRow["message"]);
                    result.InvoiceId = Db.ToInteger(invoiceRow["InvoiceId"]);
                    result.InvoiceNo = Db.ToString(invoiceRow["InvoiceNo"]);
                    result.InvoiceDate = Db.ToString(invoiceRow["InvoiceDate"]);
                    result.VehicleDeliveryFrom = Db.ToString(invoiceRow["VehicleDeliveryFrom"]);
                    result.SalesPersonId = Db.ToInteger(invoiceRow["SalesPersonId"]);
                    result.SalesPerson = Db.ToString(invoiceRow["SalesPerson"]);
                    result.CustomerId = Db.ToInteger(invoiceRow["CustomerId"]);
                    result.CustomerCode = Db.ToString(invoiceRow["CustomerCode"]);
                    result.CustomerType = Db.ToString(invoiceRow["CustomerType"]);
                    result.FirstName = Db.ToString(invoiceRow["FirstName"]);
                    result.Mobile = Db.ToString(invoiceRow["Mobile"]);
                    result.Email = Db.ToString(invoiceRow["Email"]);
                    result.AdharCardNo = Db.ToString(invoiceRow["AdharCardNo"]);
                    result.PanCardNo = Db.ToString(invoiceRow["PanCardNo"]);
                    result.Address1 = Db.ToString(invoiceRow["Address1"]);
                    result.City = Db.ToString(invoiceRow["City"]);
                    result.Tehsil = Db.ToString(invoiceRow["Tehsil"]);
                    result.Locality = Db.ToString(invoiceRow["Locality"]);
                    result.PinCode = Db.ToString(invoiceRow["PinCode"]);
                    result.State = Db.ToString(invoiceRow["State"]);
                    result.Country = Db.ToString(invoiceRow["Country"]);
                }

                // This block sits outside the header check, so vehicle lines are read even when
                // table 0 has no rows. Each row becomes one vehicle line, with its amounts
                // converted through Db.ToDecimal.
                if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[1].Rows)
                    {
                        result.VehicleDetails.Add(new M_VehicleDetailForReturn
                        {
                            Srl = Db.ToInteger(row["VehicleDetailSrl"]),
                            ModelName = Db.ToString(row["ModelName"]),
                            VariantName = Db.ToString(row["VariantName"]),
                            ColorName = Db.ToString(row["ColorName"]),
                            ChassisNo = Db.ToString(row["ChassisNo"]),
                            EngineNo = Db.ToString(row["EngineNo"]),
                            Qty = Db.ToInteger(row["VehicleDetailQty"]),
                            MRP = Db.ToDecimal(row["VehicleDetailMRP"]),
                            Discount = Db.ToDecimal(row["VehicleDetailDiscount"]),
                            TotalAmount = Db.ToDecimal(row["VehicleDetailTotalAmount"]),
                            TaxDescription = Db.ToString(row["VehicleDetailTaxDescription"]),
                            TaxAmount = Db.ToDecimal(row["VehicleDetailTaxAmount"]),
                            GrandTotal = Db.ToDecimal(row["VehicleDetailGrandTotal"]),
                            MaterialId = Db.ToInteger(row["MaterialId"]),
                            MaterialTypeId = Db.ToInteger(row["MaterialTypeId"]),
                            ModelId = Db.ToInteger(row["ModelId"]),
                            ColorId = Db.ToInteger(row["ColorId"])
                        });
                    }
                }

                // Table 2 holds the accessory lines. They use their own column names but follow
                // the same mapping as the vehicle lines, without model or color ids.
                if (dataSet.Tables.Count > 2 && dataSet.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[2].Rows)
                    {
                        result.AccessoriesDetails.Add(new M_AccessoryDetailForReturn
                        {
                            Srl = Db.ToInteger(row["AccessoryDetailSrl"]),
                            Name = Db.ToString(row["AccessoryDetailName"]),
                            Qty = Db.ToInteger(row["AccessoryDetailQty"]),
                            MRP = Db.ToDecimal(row["AccessoryDetailMRP"]),
                            Discount = Db.ToDecimal(row["AccessoryDetailDiscount"]),
                            TotalAmount = Db.ToDecimal(row["AccessoryDetailTotalAmount"]),
                            TaxDescription = Db.ToString(row["AccessoryDetailTaxDescription"]),
                            TaxAmount = Db.ToDecimal(row["AccessoryDetailTaxAmount"]),
                            GrandTotal = Db.ToDecimal(row["AccessoryDetailGrandTotal"]),
                            MaterialId = Db.ToInteger(row["MaterialId"]),
                            MaterialTypeId = Db.ToInteger(row["MaterialTypeId"])
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Lines read before the exception stay in the lists, so a caller can receive
                // partial data along with this message.
                result.Message = $"Error occurred while fetching invoice details for return: {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Returns the return-reason master list for the request's company, dealer, branch and
        /// user. IsActive is true only when is_active is exactly "Y", so "y" or "N" both read as
        /// false.
        /// </summary>
        public List<M_ReturnReason> GetReturnReasons(M_Lead_Request request)
        {
            var reasons = new List<M_ReturnReason>();
            try
            {
                // Create parameter array for stored procedure
                var parameters = new[]
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int)
                };

                // Call stored procedure using Db.GetDataSet
                var dataSet = Db.GetDataSet("usp_mst_get_return_reasons", parameters);

                // Check if data was returned
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    // Loop through each row in the result
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        // Map each row to M_ReturnReason object
                        reasons.Add(new M_ReturnReason
                        {
                            ReturnReasonId = Db.ToInteger(row["mst_return_reason_id"]),
                            Name = Db.ToString(row["name"]),
                            Description = Db.ToString(row["desc"]),
                            IsActive = Db.ToString(row["is_active"]) == "Y"
                        });
                    }
                }
            }
            catch (Exception)
            {
            }

            // Empty when no rows come back or when any exception occurs, so callers cannot tell
            // those two cases apart from the return value.
            return reasons;
        }
    }
}
