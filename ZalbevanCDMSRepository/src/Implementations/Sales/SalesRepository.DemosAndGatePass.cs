/*
 * Runs stored procedures through Db.GetDataSet and maps the returned DataTable rows into business
 * models for vehicle demos and their feedback, fleet deletion, the FAT report, gate passes, dealer
 * branch, manager and salesman lookups, sold chassis and feedback questions. Each method builds a
 * DbParam array, runs one procedure, checks that the tables it needs are there, and maps the rows.
 * The paged lists read the page rows from table 0 and a total count from the first row of table 1.
 * Company, dealer and user ids come from the Common.Common session helpers unless the caller
 * passes them in. Exception handling differs by method: some catch and discard exceptions and
 * return what was built so far, DeleteFleet wraps and rethrows, and the rest let exceptions reach
 * the caller.
 */
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Returns one page of vehicle demos for the session's company and dealer, each with its
        /// feedback rows, plus the total match count. An empty filter string is sent as null. Dates
        /// are expected as dd-MM-yyyy.
        /// </summary>
        public (IList<VehicleDemoModel> demos, int totalRecords) GetVehicleDemoList(string demoNo = "", string enquiryNo = "", string customerName = "", string mobileNo = "", string fromDate = "", string toDate = "", int PageIndex = 1, int PageSize = 10)
        {
            var list = new List<VehicleDemoModel>();
            int totalRecords = 0;
            try
            {
                // These three session values scope the query. They are read inside the try, so a
                // failure here also ends in an empty result.
                int userId = Common.Common.Session_UserId();
                int dealerId = Common.Common.Session_DealerId();
                int companyId = Common.Common.Session_CompanyId();

                DateTime? fromDt = null, toDt = null;
                // TryParseExact accepts only the exact dd-MM-yyyy layout. A date in any other
                // layout, such as year first or with slashes, leaves the bound null, so the date
                // filter is dropped instead of raising an error.
                if (!string.IsNullOrEmpty(fromDate) && DateTime.TryParseExact(fromDate, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedFrom))
                    fromDt = parsedFrom;
                if (!string.IsNullOrEmpty(toDate) && DateTime.TryParseExact(toDate, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedTo))
                    toDt = parsedTo;

                // Page numbers become an index range, start (PageIndex - 1) * PageSize and end
                // PageIndex * PageSize. For example, PageIndex 3 and PageSize 10 give 20 and 30,
                // and the first page gives 0 and 10. Empty text filters go in as null so the
                // procedure can treat them as absent.
                DbParam[] parameters =
                {
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@demo_no", string.IsNullOrEmpty(demoNo) ? (object)null : demoNo, SqlDbType.NVarChar),
                    new DbParam("@enquiry_no", string.IsNullOrEmpty(enquiryNo) ? (object)null : enquiryNo, SqlDbType.NVarChar),
                    new DbParam("@customer_name", string.IsNullOrEmpty(customerName) ? (object)null : customerName, SqlDbType.NVarChar),
                    new DbParam("@mobile_no", string.IsNullOrEmpty(mobileNo) ? (object)null : mobileNo, SqlDbType.NVarChar),
                    new DbParam("@from_date", fromDt, SqlDbType.Date),
                    new DbParam("@to_date", toDt, SqlDbType.Date),
                    new DbParam("@user_id", userId, SqlDbType.Int),
                    new DbParam("@first_index", (PageIndex - 1) * PageSize, SqlDbType.Int),
                    new DbParam("@last_index", (PageIndex * PageSize), SqlDbType.Int)
                };

                // The mapping below expects three result sets: table 0 holds demo rows, table 1
                // holds a TotalRecords row, and table 2 holds feedback rows keyed by demo_no.
                DataSet result = Db.GetDataSet("usp_get_vehicle_demo_details", parameters);

                if (result != null && result.Tables.Count > 0)
                {
                    foreach (DataRow row in result.Tables[0].Rows)
                    {
                        // Integer columns that are DBNull map to 0 and date columns to
                        // DateTime.MinValue. Text columns go through ToString, so a DBNull text
                        // value becomes an empty string, not null.
                        var demo = new VehicleDemoModel
                        {
                            VehicleDemoId = row["vehicle_demo_id"] != DBNull.Value ? Convert.ToInt32(row["vehicle_demo_id"]) : 0,
                            DemoNo = row["demo_no"]?.ToString(),
                            CustomerName = row["customer_name"]?.ToString(),
                            MobileNo = row["mobile_no"]?.ToString(),
                            ModelName = row["model_name"]?.ToString(),
                            ModelVariant = row["variant_name"]?.ToString(),
                            ModelCode = row["model_code"]?.ToString(),
                            ModelDescription = row["model_description"]?.ToString(),
                            EnquiryNo = row["enquiry_no"]?.ToString(),
                            AssignedSalesman = row["salesman_name"]?.ToString(),
                            ModelId = row["mst_model_id"] != DBNull.Value ? Convert.ToInt32(row["mst_model_id"]) : 0,
                            ModelVariantId = row["mst_material_id"] != DBNull.Value ? Convert.ToInt32(row["mst_material_id"]) : 0,
                            StartKm = row["start_km"] != DBNull.Value ? Convert.ToInt32(row["start_km"]) : 0,
                            EndKm = row["end_km"] != DBNull.Value ? Convert.ToInt32(row["end_km"]) : 0,
                            StartTime = row["start_time"]?.ToString(),
                            EndTime = row["end_time"]?.ToString(),
                            TempRegNo = row["temp_reg_no"]?.ToString(),
                            Comments = row["comments"]?.ToString(),
                            OverallRating = row["overall_rating"]?.ToString(),
                            GivenBy = row["given_by"] != DBNull.Value ? Convert.ToInt32(row["given_by"]) : 0,
                            DemoDate = row["demo_date"] != DBNull.Value ? Convert.ToDateTime(row["demo_date"]) : DateTime.MinValue,
                            EnquiryDate = row["enquiry_date"] != DBNull.Value ? Convert.ToDateTime(row["enquiry_date"]) : DateTime.MinValue,
                            Feedbacks = new List<VehicleFeedbackModel>()
                        };

                        // Table 2: feedbacks, matched to the demo by demo_no.
                        if (result.Tables.Count > 2)
                        {
                            // Table 2 is scanned in full once for every demo row, so the work
                            // grows with demos times feedback rows. Matching compares strings, so
                            // a demo with an empty demo_no also collects feedback rows whose
                            // demo_no is DBNull, because both give an empty string.
                            foreach (var r in result.Tables[2].AsEnumerable()
                                                 .Where(r => r["demo_no"]?.ToString() == demo.DemoNo))
                            {
                                demo.Feedbacks.Add(new VehicleFeedbackModel
                                {
                                    AttributeId = r["attribute_id"] != DBNull.Value ? Convert.ToInt32(r["attribute_id"]) : 0,
                                    AttributeName = r["attribute_name"]?.ToString(),
                                    Rating = r["rating"] != DBNull.Value ? Convert.ToInt32(r["rating"]) : 0,
                                    Remarks = r["remarks"]?.ToString(),
                                    FeedbackId = r["feedback_id"] != DBNull.Value ? Convert.ToInt32(r["feedback_id"]) : 0
                                });
                            }
                        }

                        // The demo is added only after its feedback list is filled.
                        list.Add(demo);
                    }

                    // The total comes from the TotalRecords column of table 1. If that table is
                    // missing or empty, totalRecords stays 0 even when demos were returned.
                    if (result.Tables.Count > 1 && result.Tables[1].Rows.Count > 0)
                    {
                        totalRecords = result.Tables[1].Rows[0]["TotalRecords"] != DBNull.Value
                                        ? Convert.ToInt32(result.Tables[1].Rows[0]["TotalRecords"]) : 0;
                    }
                }
            }
            catch (Exception)
            {
            }
            // The empty catch discards any exception from the session, the database or the
            // mapping. A failure therefore looks like no match or a partial list, and the caller
            // cannot tell the two apart.
            return (list, totalRecords);
        }

        /// <summary>
        /// Returns one page of feedback from earlier demos on an enquiry, using the same start and
        /// end index formula as GetVehicleDemoList. Unlike the demo filters, enquiryNo is passed as
        /// given, with no null conversion.
        /// </summary>
        public (IList<VehicleFeedbackModel> feedbacks, int totalRecords) GetPreviousDemoFeedbackList(string enquiryNo, int pageIndex = 1, int pageSize = 10)
        {
            var list = new List<VehicleFeedbackModel>();
            int totalRecords = 0;
            try
            {
                var parameters = new DbParam[]
                {
                    new DbParam("@enquiry_no", enquiryNo, SqlDbType.VarChar),
                    new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),
                    new DbParam("@first_index", (pageIndex - 1) * pageSize, SqlDbType.Int),
                    new DbParam("@last_index", pageIndex * pageSize, SqlDbType.Int)
                };
                // This procedure names its count column total_records, unlike the TotalRecords
                // column read in the demo list.
                DataSet result = Db.GetDataSet("usp_get_previous_demo_feedback", parameters);
                if (result != null && result.Tables.Count > 0)
                {
                    foreach (DataRow row in result.Tables[0].Rows)
                    {
                        // DemoDate is kept here as a dd-MM-yyyy string, empty when DBNull. GivenBy
                        // is filled from the name column as text, while the demo model keeps
                        // given_by as an integer.
                        list.Add(new VehicleFeedbackModel
                        {
                            FeedbackId = row["feedback_id"] != DBNull.Value ? Convert.ToInt32(row["feedback_id"]) : 0,
                            DemoNo = row["demo_no"]?.ToString(),
                            AttributeId = row["attribute_id"] != DBNull.Value ? Convert.ToInt32(row["attribute_id"]) : 0,
                            Rating = row["rating"] != DBNull.Value ? Convert.ToInt32(row["rating"]) : 0,
                            Remarks = row["remarks"]?.ToString(),
                            AttributeName = row["attribute_name"]?.ToString(),
                            DemoDate = row["demo_date"] != DBNull.Value ? Convert.ToDateTime(row["demo_date"]).ToString("dd-MM-yyyy") : string.Empty,
                            GivenBy = row["name"]?.ToString()
                        });
                    }
                    if (result.Tables.Count > 1 && result.Tables[1].Rows.Count > 0)
                    {
                        totalRecords = result.Tables[1].Rows[0]["total_records"] != DBNull.Value
                                        ? Convert.ToInt32(result.Tables[1].Rows[0]["total_records"]) : 0;
                    }
                }
            }
            catch (Exception)
            {
            }
            return (list, totalRecords);
        }
        /// <summary>
        /// Reports success only when the procedure returns a first row whose result value is
        /// greater than zero. No table, no rows, or a result of zero or less all give false.
        /// </summary>
        public bool DeleteFleet(int fleetId, int userId)
        {
            try
            {
                var objParam = new DbParam[]
                {
                    new DbParam("@fleet_id", fleetId, SqlDbType.Int),
                    new DbParam("@user_id",  userId,  SqlDbType.Int)
                };
                DataSet result = Db.GetDataSet("usp_delete_fleet", objParam);

                if (result != null && result.Tables.Count > 0)
                {
                    var dataTable = result.Tables[0];
                    if (dataTable.Rows.Count > 0 && Db.ToInteger(dataTable.Rows[0]["result"]) > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The new exception keeps the original as InnerException and puts its message
                // after a fixed prefix, so callers see database failures instead of false.
                throw new Exception("Error while deleting fleet: " + ex.Message, ex);
            }
            return false;
        }
        /// <summary>
        /// Builds one page of the FAT report from the request's filters, the session user and that
        /// user's role code. There is no try/catch here, so database or mapping failures reach the
        /// caller.
        /// </summary>
        public (IList<FatReport> items, int totalRecords) GetFatReportList(RequestModel model)
        {
            var reportList = new List<FatReport>();
            int totalRecords = 0;

            // The role code is looked up before the parameters are built and sent as @LoginRole,
            // next to the session user id.
            string loginRole = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // STEP 1: Prepare parameters for stored proc
            List<DbParam> pList = new List<DbParam>()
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
                new DbParam("@LoginRole", loginRole, SqlDbType.NVarChar),
                new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
                new DbParam("@PageSize", model.Length, SqlDbType.Int),
                new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
                new DbParam("@BranchId", model.Filters.BranchId, SqlDbType.Int),
                new DbParam("@ModelId", model.Filters.ModelId, SqlDbType.Int),
                new DbParam("@VariantId", model.Filters.VariantId, SqlDbType.Int),
                new DbParam("@SalesManagerId", model.Filters.SalesManagerId, SqlDbType.Int)
            };

            // STEP 2: Execute SP
            var result = Db.GetDataSet("usp_GetFatReport0", pList.ToArray());

            // STEP 3: Parse result (List, Count)
            if (result?.Tables.Count > 0)
            {
                // FillFatReport maps each row. A row missing any column it reads, other than
                // TotalRecords, raises ArgumentException.
                if (result.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in result.Tables[0].Rows)
                    {
                        reportList.Add(FillFatReport(row));
                    }
                }
                // If table 1 has a TotalRecords value, that is the total. Otherwise the total
                // falls back to the rows on this page, so a multi-page result would report only
                // one page's worth.
                if (result.Tables.Count > 1 && result.Tables[1].Rows.Count > 0 && result.Tables[1].Columns.Contains("TotalRecords"))
                {
                    totalRecords = Convert.ToInt32(result.Tables[1].Rows[0]["TotalRecords"]);
                }
                else
                {
                    // In the fallback the total equals the page row count, for example 25 when the
                    // page is full. Paging controls then show a single page.
                    totalRecords = result.Tables[0].Rows.Count;
                }
            }

            return (reportList, totalRecords);
        }
        /// <summary>
        /// Maps one FAT report row. Dates become dd/MM/yyyy strings, with slashes unlike the dashes
        /// used for demo feedback. Money and percentage values are rounded to two places with
        /// Math.Round's default to-even rule, so 2.345 gives 2.34 and 2.355 gives 2.36.
        /// TotalRecords is read only when the column exists, so the same mapper works for result
        /// sets with or without it.
        /// </summary>
        private FatReport FillFatReport(DataRow row)
        {
            var model = new FatReport
            {
                InvoiceId = Db.ToInt(row["InvoiceId"]),
                InvoiceNo = Db.ToString(row["InvoiceNo"]),
                InvoiceDate = Db.ToDateTime(row["InvoiceDate"]).ToString("dd/MM/yyyy"),
                ChassisNo = Db.ToString(row["ChassisNo"]),
                CustomerName = Db.ToString(row["CustomerName"]),
                FatherName = Db.ToString(row["FatherName"]),
                MobileNo = Db.ToString(row["MobileNo"]),
                Address1 = Db.ToString(row["Address1"]),
                Pincode = Db.ToString(row["Pincode"]),
                AadhaarNo = Db.ToString(row["AadhaarNo"]),
                City = Db.ToString(row["City"]),
                Village = Db.ToString(row["Village"]),
                SalesmanName = Db.ToString(row["SalesmanName"]),
                ModelName = Db.ToString(row["ModelName"]),
                VariantName = Db.ToString(row["VariantName"]),
                ModelImage = Db.ToString(row["ModelImage"]),
                InvoiceAmount = Math.Round(Db.ToDecimal(row["InvoiceAmount"]), 2),
                TaxAmount = Math.Round(Db.ToDecimal(row["TaxAmount"]), 2),
                TaxPercent = Math.Round(Db.ToDecimal(row["TaxPercent"]), 2),
                NetAmount = Math.Round(Db.ToDecimal(row["NetAmount"]), 2),
                ExpectedPaymentDate = Db.ToDateTime(row["ExpectedPaymentDate"]).ToString("dd/MM/yyyy"),
                PaymentMode = Db.ToString(row["PaymentMode"]),
                SchemeName = Db.ToString(row["SchemeName"]),
                FinanceInstitution = Db.ToString(row["FinanceInstitution"]),
                FinanceInstitutionLocation = Db.ToString(row["FinanceInstitutionLocation"]),
                MarginAmount = Math.Round(Db.ToDecimal(row["MarginAmount"]), 2),
                TaxType = Db.ToString(row["TaxType"]),
                Rate = Math.Round(Db.ToDecimal(row["Rate"]), 2),
                Discount = Math.Round(Db.ToDecimal(row["Discount"]), 2),
                TotalAmount = Math.Round(Db.ToDecimal(row["TotalAmount"]), 2),
                TotalTaxAmount = Math.Round(Db.ToDecimal(row["TotalTaxAmount"]), 2),
                RoundOff = Math.Round(Db.ToDecimal(row["RoundOff"]), 2),
                RowNum = Db.ToLong(row["RowNum"]),
                TotalRecords = row.Table.Columns.Contains("TotalRecords") ? Db.ToInt(row["TotalRecords"]) : 0
            };
            // The row's values are copied into a new FatReport for each row. Nothing is cached
            // between rows.
            return model;
        }
        /// <summary>
        /// Sends a gate pass to usp_SaveUpdateGatePass and returns the GatePassId from the first
        /// returned row, or 0 when no row comes back. GatePassNumber is always sent as DBNull. The
        /// number in the result row is written back into the caller's model, so the model is
        /// changed in place.
        /// </summary>
        public int SaveUpdateGatePass(BusinessModel.GatePass.GatePass model)
        {
            int gatePassId = 0;

            // Null strings become empty strings, and a null Kilometer becomes DBNull. UserId uses
            // CreatedBy when it is positive and falls back to UpdatedBy otherwise, so CreatedBy 0
            // with UpdatedBy 7 sends 7.
            DbParam[] paras = new[]
            {
        new DbParam("@GatePassId",      model.GatePassId, SqlDbType.Int),
        new DbParam("@DealerId",        model.DealerId, SqlDbType.Int),
        new DbParam("@GatePassNumber",  DBNull.Value,      SqlDbType.VarChar),
        new DbParam("@GatePassDateTime", model.GatePassDateTime, SqlDbType.DateTime),
        new DbParam("@Status",          model.Status ?? "",   SqlDbType.VarChar),
        new DbParam("@ChassisNumber",   model.ChassisNumber ?? "", SqlDbType.VarChar),
        new DbParam("@Kilometer",       model.Kilometer.HasValue? (object)model.Kilometer.Value : (object)DBNull.Value, SqlDbType.Int),
        new DbParam("@VehicleTakenBy",  model.VehicleTakenBy ?? "", SqlDbType.NVarChar),
        new DbParam("@RegistrationNumber", model.RegistrationNumber ?? "", SqlDbType.VarChar),
        new DbParam("@Remarks",         model.Remarks ?? "",  SqlDbType.NVarChar),
        new DbParam("@UserId",          model.CreatedBy > 0 ? model.CreatedBy : model.UpdatedBy, SqlDbType.Int),
        new DbParam("@CompanyId",       model.CompanyId,      SqlDbType.Int)
    };


            // There is no try/catch, so procedure errors propagate to the caller.
            var result = Db.GetDataSet("usp_SaveUpdateGatePass", paras);
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                // The model's GatePassNumber is set only when a row is returned. With no row it
                // keeps the caller's value, and the method returns 0.
                gatePassId = Db.ToInteger(result.Tables[0].Rows[0]["GatePassId"]);
                model.GatePassNumber = Db.ToString(result.Tables[0].Rows[0]["GatePassNumber"]);

            }
            return gatePassId;
        }
        /// <summary>
        /// Lists gate passes matching optional filters. A null argument is sent as DBNull, but an
        /// empty gatePassNumber is sent as an empty string, which is not the same as null. Returns
        /// an empty list when there are no rows.
        /// </summary>
        public List<BusinessModel.GatePass.GatePass> GetGatePassList
    (string gatePassNumber, DateTime? fromDate, DateTime? toDate, int? dealerId, int? companyId)
        {
            List<BusinessModel.GatePass.GatePass> gatePassList = new List<BusinessModel.GatePass.GatePass>();
            DbParam[] pList = new DbParam[]
            {
        new DbParam("@GatePassNumber", (object)gatePassNumber ?? DBNull.Value, SqlDbType.VarChar),
        new DbParam("@FromDate", (object)fromDate ?? DBNull.Value, SqlDbType.DateTime),
        new DbParam("@ToDate", (object)toDate ?? DBNull.Value, SqlDbType.DateTime),
        new DbParam("@DealerId", (object)dealerId ?? DBNull.Value, SqlDbType.Int),
        new DbParam("@CompanyId", (object)companyId ?? DBNull.Value, SqlDbType.Int)
            };

            // Rows returned here don't fill DealerId or CompanyId. GetGatePassById reads those
            // from the dealer_id and adm_company_id columns.
            var result = Db.GetDataSet("usp_GetGatePassList", pList);
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in result.Tables[0].Rows)
                {
                    var model = new BusinessModel.GatePass.GatePass
                    {
                        GatePassId = Db.ToInteger(row["GatePassId"]),
                        GatePassNumber = Db.ToString(row["GatePassNumber"]),
                        GatePassDateTime = Db.ToDateTime(row["GatePassDateTime"]),
                        Status = Db.ToString(row["Status"]),
                        ChassisNumber = Db.ToString(row["ChassisNumber"]),
                        Kilometer = Db.ToInteger(row["Kilometer"]),
                        VehicleTakenBy = Db.ToString(row["VehicleTakenBy"]),
                        RegistrationNumber = Db.ToString(row["RegistrationNumber"]),
                        Remarks = Db.ToString(row["Remarks"]),
                        CreatedBy = Db.ToInteger(row["CreatedBy"]),
                        CreatedOn = Db.ToDateTime(row["CreatedOn"])
                    };
                    gatePassList.Add(model);
                }
            }
            return gatePassList;
        }
        /// <summary>
        /// Returns the first row for the id, or null when the procedure returns no table or no
        /// rows. Callers must check for null.
        /// </summary>
        public BusinessModel.GatePass.GatePass GetGatePassById(int gatePassId)
        {
            DbParam[] pList = new DbParam[]
            {
        new DbParam("@GatePassId", gatePassId, SqlDbType.Int)
            };
            var ds = Db.GetDataSet("usp_GetGatePassById", pList);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var row = ds.Tables[0].Rows[0];
                return new BusinessModel.GatePass.GatePass
                {
                    GatePassId = Db.ToInteger(row["GatePassId"]),
                    GatePassNumber = Db.ToString(row["GatePassNumber"]),
                    GatePassDateTime = Db.ToDateTime(row["GatePassDateTime"]),
                    Status = Db.ToString(row["Status"]),
                    ChassisNumber = Db.ToString(row["ChassisNumber"]),
                    RegistrationNumber = Db.ToString(row["RegistrationNumber"]),
                    VehicleTakenBy = Db.ToString(row["VehicleTakenBy"]),
                    Kilometer = Db.ToInteger(row["Kilometer"]),
                    Remarks = Db.ToString(row["Remarks"]),
                    DealerId = Db.ToInteger(row["dealer_id"]),
                    CompanyId = Db.ToInteger(row["adm_company_id"]),
                };
            }
            return null;
        }
        /// <summary>
        /// Maps id and name pairs from mst_get_dealer_branches. Returns an empty list when there is
        /// no table or no rows.
        /// </summary>
        public IList<IdName> GetDealerBranches(int DealerId)
        {
            var list = new List<IdName>();

            DbParam[] paras = new DbParam[]
            {
           new DbParam("@DealerId", DealerId, SqlDbType.Int),
            };

            // There is no try/catch here or in the two lookups below, so database errors reach the
            // caller.
            var ds = Db.GetDataSet("mst_get_dealer_branches", paras);
            if (ds != null && ds.Tables.Count >= 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    list.Add(new IdName
                    {
                        Id = Db.ToInteger(dr["id"]),
                        Name = Db.ToString(dr["name"])
                    });

                }

            }
            return list;
        }

        /// <summary>
        /// Same id and name mapping as GetDealerBranches, filtered by branch through
        /// mst_get_sales_managers.
        /// </summary>
        public IList<IdName> GetSalesManagers(int branchId)
        {
            var list = new List<IdName>();
            DbParam[] paras = new DbParam[]
            {
                new DbParam("@BranchId", branchId, SqlDbType.Int),
            };
            var ds = Db.GetDataSet("mst_get_sales_managers", paras);
            if (ds != null && ds.Tables.Count >= 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    list.Add(new IdName
                    {
                        Id = Db.ToInteger(dr["id"]),
                        Name = Db.ToString(dr["name"])
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Same id and name mapping, giving the salesmen under one manager from mst_get_salesmen.
        /// </summary>
        public IList<IdName> GetSalesmenBySalesManager(int managerId)
        {
            var list = new List<IdName>();
            DbParam[] paras = new DbParam[]
            {
              new DbParam("@ManagerId", managerId, SqlDbType.Int),
            };

            var ds = Db.GetDataSet("mst_get_salesmen", paras);
            if (ds != null && ds.Tables.Count >= 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    list.Add(new IdName
                    {
                        Id = Db.ToInteger(dr["id"]),
                        Name = Db.ToString(dr["name"])
                    });
                }
            }
            return list;
        }
        /// <summary>
        /// Returns true only when the first row's IsDeleted equals exactly 1. Any other number, or
        /// no rows, gives false.
        /// </summary>
        public bool DeleteGatePass(int gatePassId, int userId)
        {
            DbParam[] pList = new DbParam[] {
        new DbParam("@GatePassId", gatePassId, SqlDbType.Int),
        new DbParam("@UserId", userId, SqlDbType.Int)
    };
            var ds = Db.GetDataSet("usp_DeleteGatePass", pList);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Convert.ToInt32 throws InvalidCastException if IsDeleted is DBNull, and nothing
                // here catches it.
                int isDeleted = Convert.ToInt32(ds.Tables[0].Rows[0]["IsDeleted"]);
                return (isDeleted == 1);
            }
            return false;
        }

        /// <summary>
        /// Returns one page of sold chassis for the session's company and dealer. pageNumber and
        /// pageSize go to the procedure unchanged, not converted into an index range as in the demo
        /// lists. A null search becomes an empty string. No total count is returned.
        /// </summary>
        public IList<SoldChassisModel> GetSoldChassisList(int pageNumber, int pageSize, string searchText)
        {
            var list = new List<SoldChassisModel>();
            try
            {
                var p = new DbParam[]
                {
            new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
            new DbParam("@adm_dealer_id",  Common.Common.Session_DealerId(),  SqlDbType.Int),
            new DbParam("@page_index",     pageNumber,                        SqlDbType.Int),
            new DbParam("@page_size",      pageSize,                          SqlDbType.Int),
            new DbParam("@search_text",    searchText ?? string.Empty,        SqlDbType.NVarChar)
                };
                // The empty catch below turns any failure into an empty or partial list.
                var result = Db.GetDataSet("usp_get_sold_chassis", p);
                if (result != null && result.Tables.Count > 0)
                {
                    foreach (DataRow row in result.Tables[0].Rows)
                    {
                        // The chassis number is read from the column spelled chasis_no, and
                        // ModelDescription from description.
                        list.Add(new SoldChassisModel
                        {
                            CustomerName = Db.ToString(row["customer_name"]),
                            MobNumber = Db.ToString(row["mob_number"]),
                            ChassisNo = Db.ToString(row["chasis_no"]),
                            DateInvoiced = Db.ToDateTime(row["date_invoiced"]),
                            ModelId = Db.ToInt(row["mst_model_id"]),
                            MaterialId = Db.ToInt(row["mst_material_id"]),
                            ModelName = Db.ToString(row["model_name"]),
                            MaterialName = Db.ToString(row["material_name"]),
                            InvoiceNo = Db.ToString(row["invoice_no"]),
                            ModelDescription = Db.ToString(row["description"]),
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
            return list;
        }
        /// <summary>
        /// Loads feedback questions for a model, with optional variant, vehicle group, chassis and
        /// invoice filters. A variant or group of 0 and an empty chassis or invoice number are sent
        /// as DBNull. modelId is always sent as given, even 0.
        /// </summary>
        public IList<FeedbackQuestionModel> GetFeedbackQuestions(int modelId, int variantId, int vehicleGroup, string chassisNo, string invoiceNo)
        {
            var list = new List<FeedbackQuestionModel>();
            try
            {
                var p = new DbParam[]
                {
                    new DbParam("@model_id",        modelId,                               SqlDbType.Int),
                    new DbParam("@variant_id",      variantId  != 0 ? (object)variantId  : DBNull.Value, SqlDbType.Int),
                    new DbParam("@vehicle_group",   vehicleGroup != 0 ? (object)vehicleGroup : DBNull.Value, SqlDbType.Int),
                    new DbParam("@adm_company_id",  Common.Common.Session_CompanyId(),     SqlDbType.Int),
                    new DbParam("@adm_dealer_id",   Common.Common.Session_DealerId(),      SqlDbType.Int),
                    new DbParam("@chassis_no",      string.IsNullOrEmpty(chassisNo) ? DBNull.Value : (object)chassisNo,   SqlDbType.NVarChar),
                    new DbParam("@invoice_no",      string.IsNullOrEmpty(invoiceNo) ? DBNull.Value : (object)invoiceNo,   SqlDbType.NVarChar)
                };
                var result = Db.GetDataSet("usp_get_feedback_questions", p);
                if (result != null && result.Tables.Count > 0)
                {
                    foreach (DataRow row in result.Tables[0].Rows)
                    {
                        // IsSubmitted is true only when is_submitted equals 1. rating and remarks
                        // fill the answer already stored for each question, if any.
                        list.Add(new FeedbackQuestionModel
                        {
                            QuestionId = Db.ToInt(row["question_id"]),
                            FeedbackTypeId = Db.ToInt(row["feedback_type_id"]),
                            FeedbackTypeName = Db.ToString(row["feedback_type_name"]),
                            QuestionText = Db.ToString(row["question_text"]),
                            VehicleGroup = Db.ToInt(row["vehicle_group"]),
                            ModelId = Db.ToInt(row["model_id"]),
                            VariantId = Db.ToInt(row["variant_id"]),
                            IsSubmitted = Db.ToInt(row["is_submitted"]) == 1,
                            Rating = Db.ToInt(row["rating"]),
                            Remarks = Db.ToString(row["remarks"])
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is written to the console and the list built so far is
                // returned, so a failure looks like fewer questions to the caller.
                Console.WriteLine(ex.Message);
            }
            return list;
        }
    }
}
