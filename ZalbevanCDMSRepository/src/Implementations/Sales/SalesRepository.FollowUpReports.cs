/*
 * Reads sales follow-up, enquiry analytics, vehicle demo and lead data through stored procedures
 * and maps the returned rows into business models, and saves a vehicle demo together with its
 * feedback rows. Each method builds a DbParam array that mixes caller-supplied filters with
 * company, dealer, branch or user ids read from the session, then calls Db.GetDataSet or
 * Db.Insert. The paged report methods read records from the first result table and the total from
 * the "TotalRecords" column of the second table's first row. The methods wrapped in try/catch
 * return an empty list and 0, or -1 for the save, when any exception occurs, while the other
 * methods let exceptions reach the caller.
 */
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Builds one SalesQuotation from a quotation row that is joined with enquiry, customer,
        /// model and dealer columns, matching each column by name through the Db conversion
        /// helpers. If the row lacks any of these columns, the DataRow indexer throws
        /// ArgumentException, so every stored procedure whose rows are passed here must return all
        /// of these column names.
        /// </summary>
        private SalesQuotation FillSalesQuotation(DataRow row)
        {
            return new SalesQuotation
            {
                QuotationId = Db.ToInt(row["QuotationId"]),
                QuotationNo = Db.ToString(row["QuotationNo"]),
                QuotationDate = Db.ToString(row["QuotationDate"]),
                EnquiryId = Db.ToInt(row["EnquiryId"]),
                Quantity = Db.ToInt(row["Quantity"]),
                Rate = Db.ToDecimal(row["Rate"]),
                Discount = Db.ToDecimal(row["Discount"]),
                TotalAmount = Db.ToDecimal(row["TotalAmount"]),
                FabricationCharges = Db.ToDecimal(row["FabricationCharges"]),
                RtoCharges = Db.ToDecimal(row["RtoCharges"]),
                InsuranceCharges = Db.ToDecimal(row["InsuranceCharges"]),
                LocalBodyTaxCharges = Db.ToDecimal(row["LocalBodyTaxCharges"]),
                Total_Charge = Db.ToDecimal(row["Total_Charge"]),
                Tax_Amount = Db.ToDecimal(row["Tax_Amount"]),
                Net_Total = Db.ToDecimal(row["Net_Total"]),
                Round_Off = Db.ToDecimal(row["Round_Off"]),
                Grand_Total = Db.ToDecimal(row["Grand_Total"]),
                EnquiryNo = Db.ToString(row["EnquiryNo"]),
                EnquiryDate = Db.ToString(row["EnquiryDate"]),
                PreferredFinancer = Db.ToString(row["PreferredFinancer"]),
                EnquiryStatus = Db.ToString(row["EnquiryStatus"]),
                SalesPerson = Db.ToString(row["SalesPerson"]),
                CustomerName = Db.ToString(row["CustomerName"]),
                Address1 = Db.ToString(row["Address1"]),
                Address2 = Db.ToString(row["Address2"]),
                Address3 = Db.ToString(row["Address3"]),
                Tehsil = Db.ToString(row["Tehsil"]),
                City = Db.ToString(row["City"]),
                State = Db.ToString(row["State"]),
                PinCode = Db.ToString(row["PinCode"]),
                Locality = Db.ToString(row["Locality"]),
                Country = Db.ToString(row["Country"]),
                Email = Db.ToString(row["Email"]),
                ModelCode = Db.ToString(row["ModelCode"]),
                ModelName = Db.ToString(row["ModelName"]),
                ModelDescription = Db.ToString(row["ModelDescription"]),
                ModelVariant = Db.ToString(row["ModelVariant"]),
                DealerName = Db.ToString(row["DealerName"]),
                BranchId = Db.ToInt(row["BranchId"]),
                FinancialYear = Db.ToString(row["FinancialYear"]),
                RowNum = Db.ToLong(row["RowNum"])
            };
        }

        public IList<VehicleFeedbackAttribute> GetVehicleFeedbackAttributeList()
        {
            // The attribute list is scoped only by the session company, not by dealer or user.
            DbParam[] paramArr = new DbParam[]
            {
                new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_get_vehicle_feedback_attributes", paramArr);
            var list = new List<VehicleFeedbackAttribute>();
            // The method never returns null: a missing result set or an empty first table leaves
            // the list empty.
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dtbl = ds.Tables[0];
                if (dtbl.Rows.Count > 0)
                {
                    foreach (DataRow row in dtbl.Rows)
                    {
                        var m = new VehicleFeedbackAttribute
                        {
                            AttributeId = Db.ToInt(row["attribute_id"]),
                            AttributeName = Db.ToString(row["attribute_name"]),
                            AttributeDesc = Db.ToString(row["attribute_desc"]),
                        };
                        list.Add(m);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The returned model is never null; when the procedure returns no rows, FollowUpHistory
        /// stays as M_SalesOrder_List creates it. The enquiry id is combined with the session
        /// company and dealer, so the same enquiry id under another dealer yields no history here.
        /// </summary>
        public M_SalesOrder_List GetFollowUpHistoryList(int EnquiryId)
        {
            M_SalesOrder_List model = new M_SalesOrder_List();
            DbParam[] paramArr = new DbParam[]
            {
                    new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@enquiry_id", EnquiryId, SqlDbType.Int),
                    new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int)
            };
            DataSet ds = Db.GetDataSet("usp_get_followup_history", paramArr);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A null follow-up date stays an empty string instead of null.
                    string date = string.Empty;
                    if (row["follow_up_date"] != DBNull.Value)
                    {
                        // The value's string form must match "dd/MM/yyyy" exactly, with two-digit
                        // day and month and a four-digit year. Any other form throws
                        // FormatException, and this method has no catch, so the exception reaches
                        // the caller. Re-formatting with the same pattern only passes a valid
                        // string through unchanged.
                        var originalDate = DateTime.ParseExact(row["follow_up_date"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        date = originalDate.ToString("dd/MM/yyyy");
                    }
                    FollowUp m = new FollowUp
                    {
                        FollowUpDate = date,
                        ActionPlanName = row["action_plan_name"]?.ToString(),
                        PurposeName = row["purpose_name"]?.ToString(),
                        AssignedToName = row["assigned_to"]?.ToString(),
                        Remarks = row["remarks"]?.ToString(),
                        FollowupFeedback = row["follow_up_feedback"]?.ToString(),
                    };
                    model.FollowUpHistory.Add(m);

                }
            }
            return model;
        }


        /// <summary>
        /// Returns one page of follow-up rows plus the unpaged total reported by the procedure. Any
        /// exception inside the try block, including a failure while building parameters, is
        /// swallowed, and the caller receives whatever had been collected so far together with the
        /// count at that point, which is normally an empty list and 0.
        /// </summary>
        public (IList<FollowUpReport> List, int TotalRecords) GetFollowUpReport(RequestModel model)
        {
            int totalCount = 0;
            List<FollowUpReport> followUpReports = new List<FollowUpReport>();

            try
            {
               // The role code is looked up from the session user and passed below as @LoginRole,
               // so the procedure can widen or narrow the rows by role.
               var loginRole = GetRoleCodeFromUserId(Common.Common.Session_UserId());

                List<DbParam> dbParams = new List<DbParam>
                {
                    new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@LoginUserId",Common.Common.Session_UserId(), SqlDbType.Int),
                    new DbParam("@DealerId",model.Filters.DealerId, SqlDbType.Int),
                    new DbParam("@BranchId",model.Filters.BranchId, SqlDbType.Int)
                };


              
                // StartDate and EndDate are null-guarded on Filters, but the surrounding
                // parameters dereference Filters directly, so a null Filters throws and the method
                // returns the empty result.
                dbParams.Add(new DbParam("@FromDate", model.Filters?.StartDate, SqlDbType.Date));
                dbParams.Add(new DbParam("@ToDate", model.Filters?.EndDate, SqlDbType.Date));
                dbParams.Add(new DbParam("@FinancialYear", model.Filters.FinancialYearId, SqlDbType.Int));
                dbParams.Add(new DbParam("@Search", model.SearchText, SqlDbType.NVarChar));
                // Converts the zero-based row offset into a one-based page number: Start 20 with
                // Length 10 gives page 3. Length must be non-zero; zero makes the division throw,
                // and the catch below turns that into an empty list and 0.
                dbParams.Add(new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int));
                dbParams.Add(new DbParam("@PageSize", model.Length, SqlDbType.Int));
                // An empty role code is sent as null, so the procedure receives no role rather
                // than an empty string.
                dbParams.Add(new DbParam("@LoginRole", (!string.IsNullOrEmpty(loginRole) ? loginRole : null), SqlDbType.NVarChar));
                // The salesman id is sent as NVarChar here, while the analytic report sends its
                // salesman filter as Int.
                dbParams.Add(new DbParam("@SalesManId", model.Filters.SalesmanId, SqlDbType.NVarChar));
                dbParams.Add(new DbParam("@ZoneId", model.Filters.ZoneId, SqlDbType.Int));
                dbParams.Add(new DbParam("@AreaId", model.Filters.AreaOfficeId, SqlDbType.Int));
                dbParams.Add(new DbParam("@CompleteStatus", model.Filters.CompleteStatus, SqlDbType.NVarChar));
                // Maps the UI status word to the single-letter code the procedure expects: "Hot"
                // becomes H, "Cold" becomes C, and any other non-empty value, not only "Warm",
                // becomes W. A null or empty status sends DBNull, which disables that filter.
                dbParams.Add(new DbParam("@EnquiryStatus",string.IsNullOrEmpty(model.Filters.EnquiryStatus) ? (object)DBNull.Value : model.Filters.EnquiryStatus == "Hot" ? "H" : model.Filters.EnquiryStatus == "Cold" ? "C" : "W" , SqlDbType.NVarChar));
                // A SalesManagerId of 0 or less, or a null Filters, makes the lifted comparison
                // false and sends DBNull, so only positive ids filter the report.
                dbParams.Add(new DbParam("@SalesManagerId", model.Filters?.SalesManagerId > 0 ? model.Filters.SalesManagerId : (object)DBNull.Value, SqlDbType.Int));
                var dbParamArray = dbParams.ToArray();

                    var ds = Db.GetDataSet("sp_GetFollowUpReport", dbParamArray);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        var followup = new FollowUpReport
                        {
                            EnquiryId = Db.ToInt(row["pre_enquiry_id"]),
                            CustomerName = Db.ToString(row["firstname"]),
                            EnquiryStatus = row["current_status"] != DBNull.Value ? row["current_status"].ToString() == "H" ? "HOT" : row["current_status"].ToString() == "C" ? "COLD" : "WARM" : null,
                            EnquiryDate = row["enquiry_date"] != DBNull.Value ? Convert.ToDateTime(row["enquiry_date"]).ToString("dd-MM-yyyy") : null,
                            FollowUpDate = row["follow_up_date"] != DBNull.Value ? Convert.ToDateTime(row["follow_up_date"]).ToString("dd-MM-yyyy") : null,
                            AssignedToName = Db.ToString(row["AssignedToName"]),
                            CompleteStatus = row["CompleteStatus"] != DBNull.Value ? Db.ToString(row["CompleteStatus"]) : null,
                            EnquiryNo = row["enquiry_no"] != DBNull.Value ? Db.ToString(row["enquiry_no"]) : null
                        };
                        

                        followUpReports.Add(followup);
                    }
                }

               

                // The total comes from the second result table, so the list length here is only
                // the page size while totalCount is the full match count used for paging.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    totalCount = Db.ToInt(ds.Tables[1].Rows[0]["TotalRecords"]);
                }
            }
            catch (Exception ex)
            {

            }

            return (followUpReports, totalCount);
        }


        /// <summary>
        /// Produces per-dealer or per-person lead counts for one page, with the same paging and
        /// error handling as the follow-up report. Every Filters member is read directly, so a null
        /// Filters ends in the catch block and returns an empty list with 0.
        /// </summary>
        public (IList<EnquiryReportModel> List, int TotalRecords) GetEnquiryAnalyticReport(RequestModel model)
        {
            // The total is read from the second result table. With no such table, or an empty one,
            // it is returned as 0.
            int totalCount = 0;
            List<EnquiryReportModel> enquiryReports = new List<EnquiryReportModel>();


            try
            {
                

                // Unlike the follow-up report, an empty role code is passed through as is rather
                // than converted to null.
                var loginRole = GetRoleCodeFromUserId(Common.Common.Session_UserId());
                List<DbParam> dbParams = new List<DbParam>
                {
                    new DbParam("@EndDate", model.Filters.EndDate, SqlDbType.Date),
                    new DbParam("@DealerId", model.Filters.DealerId, SqlDbType.Int),
                    new DbParam("@StartDate", model.Filters.StartDate, SqlDbType.Date),
                    new DbParam("@StateId", model.Filters.StateId,SqlDbType.Int),
                    new DbParam("@RegionId", model.Filters.ZoneId, SqlDbType.Int),
                    new DbParam("@AreaId", model.Filters.AreaOfficeId, SqlDbType.Int),
                    new DbParam("@SalesmanId", model.Filters.SalesmanId, SqlDbType.Int),
                    new DbParam("@FinancialYearId", model.Filters.FinancialYearId, SqlDbType.Int),
                    new DbParam("@LoginUserId",Common.Common.Session_UserId(), SqlDbType.Int),
                    new DbParam("@LoginRole", loginRole, SqlDbType.NVarChar),
                    new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
                    new DbParam("@PageSize", model.Length, SqlDbType.Int),
                    new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
                    new DbParam("@BranchId", model.Filters.BranchId, SqlDbType.Int),
                    new DbParam("@ModelId", model.Filters.ModelId, SqlDbType.Int),
                    new DbParam("@VariantId", model.Filters.VariantId, SqlDbType.Int),
                    new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@SalesManagerId", model.Filters.SalesManagerId, SqlDbType.Int),
                    new DbParam("@year_id", model.Filters.FinancialYearId, SqlDbType.Int),
                    new DbParam("@user_id", Common.Common.Session_UserId(), SqlDbType.Int)
                };

                var dataSet = Db.GetDataSet("get_enquery_analytic_report", dbParams.ToArray());

                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    DataTable resultsTable = dataSet.Tables[0];

                    enquiryReports= new List<EnquiryReportModel>();
                    for (int i = 0; i < resultsTable.Rows.Count; i++)
                    {
                        var row = resultsTable.Rows[i];
                        EnquiryReportModel enquiry = new EnquiryReportModel()
                        {
                            Name = row["name"]?.ToString(),
                            DealerCode = row["dealer_code"]?.ToString(),
                            TotalLeads = row["total_leads"] != DBNull.Value ? Convert.ToInt32(row["total_leads"]) : 0,
                            TotalConvertedLeads = row["total_converted_leads"] != DBNull.Value ? Convert.ToInt32(row["total_converted_leads"]) : 0,
                            PendingFollowupReport = row["pending_followup_report"] != DBNull.Value ? Convert.ToInt32(row["pending_followup_report"]) : 0,
                            CloseLeads = row["close_leads"] != DBNull.Value ? Convert.ToInt32(row["close_leads"]) : 0
                        };

                        enquiryReports.Add(enquiry);
                    }

                }

                // Here the data set is null-checked again before the second table is read, so a
                // null result leaves totalCount at 0.
                if (dataSet != null && dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                {
                    totalCount = Db.ToInt(dataSet.Tables[1].Rows[0]["TotalRecords"]);
                }



            }
            catch (Exception ex)
            {

            }

            return (enquiryReports, totalCount);


        }

        /// <summary>
        /// Returns the value Db.Insert reports for usp_vehicle_demo_add, or -1 when any exception
        /// is thrown, including a null Feedbacks collection, which makes the foreach throw before
        /// the procedure is called.
        /// </summary>
        public int SaveVehicleDemo(VehicleDemoModel model)
        {
            int result = -1;
            try
            {
                // Create DataTable for feedbacks
                DataTable liFeedbacks = new DataTable();
                // The column names, order and types must match the table type that the procedure's
                // @feedbacks parameter expects, because Rows.Add below fills the columns by
                // position.
                liFeedbacks.Columns.Add("attribute_id", typeof(int));
                liFeedbacks.Columns.Add("feedback_id", typeof(int));
                liFeedbacks.Columns.Add("feedback_type_id", typeof(int));
                liFeedbacks.Columns.Add("rating", typeof(string));
                liFeedbacks.Columns.Add("remarks", typeof(string));
                liFeedbacks.Columns.Add("c_by", typeof(int));
                liFeedbacks.Columns.Add("adm_company_id", typeof(int));
                liFeedbacks.Columns.Add("adm_dealer_id", typeof(int));

                foreach (var item in model.Feedbacks)
                {
                    // Values are positional in the column order defined above. The feedback type
                    // is fixed at 1 for every row, and the creator, company and dealer come from
                    // the session rather than from the feedback item.
                    liFeedbacks.Rows.Add(
                        item.AttributeId,
                        item.FeedbackId,
                        1,
                        item.Rating,
                        item.Remarks,
                        Common.Common.Session_UserId(),
                        Common.Common.Session_CompanyId(),
                        Common.Common.Session_DealerId()
                    );
                }

                var dbParams = new DbParam[]
                {
                    new DbParam("@name", model.CustomerName, SqlDbType.NVarChar),
                    new DbParam("@model_id", model.ModelId, SqlDbType.Int),
                    new DbParam("@mobile_no", model.MobileNo, SqlDbType.NVarChar),
                    new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),
                    new DbParam("@demo_date", model.DemoDate, SqlDbType.DateTime),
                    new DbParam("@enquiry_no", model.EnquiryNo, SqlDbType.NVarChar),
                    new DbParam("@start_time", model.StartTime, SqlDbType.NVarChar),
                    new DbParam("@end_time", model.EndTime, SqlDbType.NVarChar),
                    new DbParam("@start_km", model.StartKm, SqlDbType.Int),
                    new DbParam("@end_km", model.EndKm, SqlDbType.Int),
                    new DbParam("@temp_reg_no", model.TempRegNo, SqlDbType.NVarChar),
                    new DbParam("@model_variant_id", model.ModelVariantId, SqlDbType.Int),
                    new DbParam("@model_code", model.ModelCode, SqlDbType.NVarChar),
                    new DbParam("@model_description", model.ModelDescription, SqlDbType.NVarChar),
                    new DbParam("@given_by", model.GivenBy, SqlDbType.NVarChar),
                    new DbParam("@comments", model.Comments, SqlDbType.NVarChar),
                    new DbParam("@overall_rating", model.OverallRating, SqlDbType.NVarChar), 
                    new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@c_by", Common.Common.Session_UserId(), SqlDbType.Int),
                    new DbParam("@branch_id", Common.Common.Session_BranchId(), SqlDbType.Int),
                    new DbParam("@demo_no",model.DemoNo ?? (object)DBNull.Value, SqlDbType.NVarChar),
                    new DbParam("@feedbacks", liFeedbacks, SqlDbType.Structured)
                };

                result = Db.Insert("usp_vehicle_demo_add", dbParams, true);
            }
            catch (Exception ex)
            {
            }

            return result;
        }
        /// <summary>
        /// Lists pre-enquiries that can take a vehicle demo, filtered by date range, customer name
        /// and mobile number and paged by a one-based PageIndex. Any exception, including a date
        /// string that is not in "dd/MM/yyyy" form, is swallowed, and the method returns what it
        /// had collected with the count at that point, normally an empty list and 0.
        /// </summary>
        public (IList<VehicleDemoModel> Leads, int TotalCount) GetLeadsList(string fromdate = "", string todate = "", string customerName = "",string mobileNumber = "",int PageIndex = 1, int PageSize = 10)
        {
            var vehicleDemos = new List<VehicleDemoModel>();
            int totalCount = 0;
            try
            {
                // Only the user, dealer and company ids of this request object reach the procedure
                // parameters; the date strings and page fields set on it are not read again below.
                M_Lead_Request request = new M_Lead_Request();
                request.UserId = Common.Common.Session_UserId();
                request.DealerId = Common.Common.Session_DealerId();
                request.CompanyId = Common.Common.Session_CompanyId();
                request.from_date = fromdate;
                request.to_date = todate;
                request.PageIndex = PageIndex;
                request.PageSize = PageSize;
                // An empty date string becomes null, which the procedure receives as no bound. A
                // non-empty value must be exactly "dd/MM/yyyy", or ParseExact throws into the
                // catch.
                DateTime? sfromDate = !string.IsNullOrEmpty(fromdate) ? DateTime.ParseExact(fromdate, "dd/MM/yyyy", CultureInfo.InvariantCulture) : (DateTime?)null;
                DateTime? stoDate = !string.IsNullOrEmpty(todate) ? DateTime.ParseExact(todate, "dd/MM/yyyy", CultureInfo.InvariantCulture) : (DateTime?)null;

                var dbParams = new DbParam[]
                {
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),  
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),  
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),  
                    new DbParam("@from_date", sfromDate, SqlDbType.Date),
                    new DbParam("@to_date",stoDate, SqlDbType.Date),
                    new DbParam("@customer_name", customerName, SqlDbType.NVarChar),
                    new DbParam("@mobile_number", mobileNumber, SqlDbType.NVarChar),
                    new DbParam("@first_index", (PageIndex - 1) * PageSize, SqlDbType.Int),
                    new DbParam("@last_index", PageIndex * PageSize, SqlDbType.Int)
                };
                
                var ds = Db.GetDataSet("usp_get_pre_enquiries", dbParams);

                if (ds != null && ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // If no format matches, the date stays DateTime.MinValue, because a failed
                        // TryParse also sets its out value to default(DateTime).
                        DateTime parsedEnquiryDate = DateTime.MinValue;
                        var enquiryDateStr = row["enquiry_date"]?.ToString();
                        if (!string.IsNullOrWhiteSpace(enquiryDateStr))
                        {
                            // Try parse with known format first
                            if (!DateTime.TryParseExact(enquiryDateStr, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedEnquiryDate))
                            {
                                // Fallback to flexible parsing
                                DateTime.TryParse(enquiryDateStr, out parsedEnquiryDate);
                            }
                        }
                        var model = new VehicleDemoModel
                        {
                            EnquiryId = row["pre_enquiry_id"] != DBNull.Value ? Convert.ToInt32(row["pre_enquiry_id"]) : 0,
                            EnquiryNo = row["enquiry_no"]?.ToString(),
                            EnquiryDate = parsedEnquiryDate,
                            CustomerName = row["customer_name"]?.ToString(),
                            MobileNo = row["mob_number"]?.ToString(),
                            ModelName = row["model_name"]?.ToString(),
                            ModelVariant = row["variant_name"]?.ToString(),
                            AssignedSalesman = row["salesman_name"]?.ToString(),
                            ModelId = row["mst_model_id"] != DBNull.Value ? Convert.ToInt32(row["mst_model_id"]) : 0,
                            ModelVariantId = row["mst_material_id"] != DBNull.Value ? Convert.ToInt32(row["mst_material_id"]) : 0,
                            ModelCode = row["code"]?.ToString(),
                            ModelDescription = row["description"]?.ToString(),
                            GivenBy = row["salesman_id"] != DBNull.Value ? Convert.ToInt32(row["salesman_id"]) : 0,
                        };

                        vehicleDemos.Add(model);
                    }

                    // The total is read only when the first result set exists and a second table
                    // with at least one row follows; a DBNull total counts as 0.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        totalCount = ds.Tables[1].Rows[0]["TotalRecords"] != DBNull.Value
                            ? Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"])
                            : 0;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return (vehicleDemos, totalCount);
        }

    }
}
