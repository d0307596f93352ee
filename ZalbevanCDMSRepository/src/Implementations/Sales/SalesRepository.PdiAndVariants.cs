/*
 * Reads dealer sales data through stored procedures and maps the result tables into business DTOs:
 * a paged PDI vehicle report, PDI types, colours and details of a variant, a follow-up report, a
 * gate pass, chassis numbers for a sales order, a variant colour price, and a server-side chassis
 * list. Each public method builds its DbParam array, calls Db.GetDataSet, and maps the rows of the
 * first table. The paged methods also read a total count from a second table. Two methods send the
 * session user's role code. Two other methods log through the shared static logger and rethrow,
 * and the follow-up report swallows errors instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using Zalbevan.CDMS.BusinessModel.Sales;
using log4net;
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Reports;
using Zalbevan.CDMS.BusinessModel.StandAlone;
using static Zalbevan.CDMS.Common.Common;
using System.Data.SqlClient;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// One logger per declaring type. It is shared by all instances. Here only the
        /// chassis-number and colour-price lookups write to it, logging just before they rethrow.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns one page of PDI report rows plus the total row count across all pages. Any
        /// filter value on model.Filters goes to the procedure as given, so blank or zero filters
        /// are left for the procedure to interpret.
        /// </summary>
        public (IList<VehiclePDIReport> Data, int TotalRecords) GetVehiclePDIReportList(global::Zalbevan.CDMS.BusinessModel.Reports.RequestModel model)
        {
            var list = new List<VehiclePDIReport>();
            int totalRecords = 0;
            // The role code is looked up from the session user id and sent as @LoginRole next to
            // @LoginUserId. The procedure can then scope rows by both the user and the role.
            string _RoleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // The 1-based page number comes from integer division of the row offset by the page
            // size. For Start 20 and Length 10 that is 20/10+1 = 3, and Start 25 also gives page
            // 3. A Length of 0 throws DivideByZeroException before the database is called.
            var param = new List<DbParam>
            {
                new DbParam("@FromDate", model.Filters.StartDate, SqlDbType.Date),
                new DbParam("@ToDate", model.Filters.EndDate, SqlDbType.Date),
                new DbParam("@DealerId", model.Filters.DealerId, SqlDbType.Int),
                new DbParam("@StateId", model.Filters.StateId, SqlDbType.Int),
                new DbParam("@RegionId", model.Filters.ZoneId, SqlDbType.Int),
                new DbParam("@AreaId", model.Filters.AreaOfficeId, SqlDbType.Int),
                new DbParam("@SalesmanId", model.Filters.SalesmanId, SqlDbType.Int),
                new DbParam("@LoginUserId", Common.Common.Session_UserId(), SqlDbType.Int),
                new DbParam("@LoginRole", _RoleCode, SqlDbType.NVarChar),
                new DbParam("@PageNo", (model.Start / model.Length) + 1, SqlDbType.Int),
                new DbParam("@PageSize", model.Length, SqlDbType.Int),
                new DbParam("@Search", model.SearchText, SqlDbType.NVarChar),
                new DbParam("@BranchId", model.Filters.BranchId, SqlDbType.Int),
                new DbParam("@FinancialYearId", model.Filters.FinancialYearId, SqlDbType.Int),
                new DbParam("@ModelId", model.Filters.ModelId, SqlDbType.Int),
                new DbParam("@VariantId", model.Filters.VariantId, SqlDbType.Int),
                new DbParam("@ReportType", model.Filters.ReportType, SqlDbType.NVarChar),
                new DbParam("@SalesManagerId", model.Filters.SalesManagerId, SqlDbType.Int)
            };

            // The procedure is expected to return the page rows in table 0 and, optionally, a
            // TotalRecords value in table 1.
            var ds = Db.GetDataSet("usp_Get_PDI_Report_Vehicles0", param.ToArray());
            // A null DataSet makes the lifted comparison false, so the caller gets an empty list
            // and 0.
            if (ds?.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        list.Add(FillVehiclePDIReport(row));
                    }
                }

                // If no second table, no row, or no TotalRecords column comes back, the total
                // falls back to the number of rows on this page. A caller paging on that value
                // then sees only one page.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0 && ds.Tables[1].Columns.Contains("TotalRecords"))
                {
                    totalRecords = Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
                }
                else
                {
                    totalRecords = ds.Tables[0].Rows.Count;
                }
            }

            return (list, totalRecords);
        }

        /// <summary>
        /// Maps one report row. Every column except TotalRecords must exist, since the DataRow
        /// indexer throws ArgumentException for an unknown column name. TotalRecords is optional
        /// and becomes 0 when absent. PDIDate is carried as a string, not a DateTime.
        /// </summary>
        private VehiclePDIReport FillVehiclePDIReport(DataRow row)
        {
            return new VehiclePDIReport
            {
                PDITypeId = Db.ToInt(row["PDITypeId"]),
                DealerName = Db.ToString(row["DealerName"]),
                BranchName = Db.ToString(row["BranchName"]),
                ModelName = Db.ToString(row["ModelName"]),
                VariantName = Db.ToString(row["VariantName"]),
                ChasisNo = Db.ToString(row["ChasisNo"]),
                EngineNo = Db.ToString(row["EngineNo"]),
                PDI_Type = Db.ToString(row["PDI_Type"]),
                BayName = Db.ToString(row["BayName"]),
                PDIDate = Db.ToString(row["PDIDate"]),
                RegionName = Db.ToString(row["RegionName"]),
                Username = Db.ToString(row["Username"]),
                RowNum = Db.ToLong(row["RowNum"]),
                TotalRecords = row.Table.Columns.Contains("TotalRecords") ? Db.ToInt(row["TotalRecords"]) : 0
            };
        }

        /// <summary>
        /// Lists all PDI types; the procedure takes no parameters. The columns are read by their
        /// lower-case names (id, name, short_name, description).
        /// </summary>
        public IList<PDIType> GetPDITypes()
        {
            var list = new List<PDIType>();
            var param = new List<DbParam>();
            var ds = Db.GetDataSet("usp_GetPDITypes", param.ToArray());
            if (ds?.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(new PDIType
                    {
                        Id = Db.ToInt(row["id"]),
                        Name = Db.ToString(row["name"]),
                        ShortName = Db.ToString(row["short_name"]),
                        Description = Db.ToString(row["description"])
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the colours available for a variant, scoped by dealer, company, user and branch.
        /// No DataSet or no rows gives an empty list.
        /// </summary>
        public List<M_Color> GetColorsByVariant(int dealerId, int companyId, int userId, int branchId, int variantId)
        {
            
            var colors = new List<M_Color>();

            DbParam[] param = new DbParam[]
            {
         new DbParam("@DealerId", dealerId, SqlDbType.Int),
         new DbParam("@CompanyId", companyId, SqlDbType.Int),
         new DbParam("@UserId", userId, SqlDbType.Int),
         new DbParam("@BranchId", branchId, SqlDbType.Int),
         new DbParam("@VariantId", variantId, SqlDbType.Int)
            };

            var ds = Db.GetDataSet("usp_GetColorsByVariant", param);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Convert.ToInt32 throws InvalidCastException on a DBNull Id. Convert.ToString
                    // turns a DBNull Name into an empty string.
                    colors.Add(new M_Color
                    {
                        Id = Convert.ToInt32(row["Id"]),
                        Name = Convert.ToString(row["Name"]),
                    });
                }
            }

            return colors;
        }

        /// <summary>
        /// Returns one page of follow-up rows for an enquiry, optionally filtered by follow-up
        /// status, together with the total count. The defaults are page 1, 10 rows and no status
        /// filter.
        /// </summary>
        public (IList<FollowUpReport> Data, int TotalCount) GetFollowUpsReportDetailed(int enquiryId,int pageIndex = 1, int pageSize = 10,string followUpStatus = null)
        {
            var followUps = new List<FollowUpReport>();
            int totalCount = 0;

            // Any exception from the call or from mapping is caught and dropped. The caller then
            // receives the rows mapped before the failure and a count of 0.
            try
            {
                var _params = new List<DbParam>
                {
                    new DbParam("@enquiry_id", enquiryId, SqlDbType.Int),
                    new DbParam("@followup_status", followUpStatus, SqlDbType.VarChar),
                    new DbParam("@page_no" ,pageIndex, SqlDbType.Int),
                    new DbParam("@page_size" ,pageSize, SqlDbType.Int),
                };

                var ds = Db.GetDataSet("sp_get_followup_report_detailed", _params.ToArray());

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // A DBNull cell read with ?.ToString() becomes an empty string, because
                        // the indexer returns DBNull rather than null. The two dates become
                        // dd-MM-yyyy text, or empty when DBNull.
                        followUps.Add(new FollowUpReport
                        {
                            EnquiryId = Convert.ToInt32(row["pre_enquiry_id"]),
                            CustomerName = row["firstname"]?.ToString(),
                            EnquiryStatus = row["current_status"]?.ToString(),
                            EnquiryNo = row["enquiry_no"]?.ToString(),
                            AssignedToName = row["assigned_to_name"]?.ToString(),
                            EnquiryDate = row["enquiry_date"] != DBNull.Value ? Convert.ToDateTime(row["enquiry_date"]).ToString("dd-MM-yyyy") : "",
                            FollowUpDate = row["follow_up_date"] != DBNull.Value ? Convert.ToDateTime(row["follow_up_date"]).ToString("dd-MM-yyyy") : "",
                            CompleteStatus = row["complete_status"]?.ToString(),
                            Discussion = row["discussion"]?.ToString(),
                            Feedback = row["follow_up_feedback"]?.ToString()
                        });
                    }
                }

                // The total comes from total_records in the first row of table 1. Without that
                // table it stays 0 even when rows were returned.
                if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    totalCount = Convert.ToInt32(ds.Tables[1].Rows[0]["total_records"]);
                }
                
            }
            catch (Exception)
            {
               
            }
            return (followUps, totalCount);
        }

        /// <summary>
        /// Loads one gate pass by id within company and dealer scope. Returns null when no row
        /// comes back, and reads only the first row if several do.
        /// </summary>
        public GatePassDto GetGatePassFullDetail(int gatePassId, int companyId, int dealerId, int userId)
        {
            GatePassDto gatePassdto = null;


            DbParam[] parms = new DbParam[]
             {
                 new DbParam("@GatePassId", gatePassId, SqlDbType.Int),
                 new DbParam("@CompanyId", companyId, SqlDbType.Int),
                 new DbParam("@DealerId", dealerId, SqlDbType.Int),
                 new DbParam("@UserId", userId, SqlDbType.Int)
             };


            var ds = Db.GetDataSet("usp_GetGatePassFullDetail", parms);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow gatePassRow = ds.Tables[0].Rows[0];

                // Only Kilometer is guarded against DBNull, defaulting to 0. A DBNull in
                // GatePassId, GatePassDateTime, CreatedBy or Dealer_id makes Convert throw
                // InvalidCastException, while DBNull strings become empty.
                gatePassdto = new GatePassDto
                {
                    GatePassId = Convert.ToInt32(gatePassRow["GatePassId"]),
                    GatePassNumber = Convert.ToString(gatePassRow["GatePassNumber"]),
                    GatePassDateTime = Convert.ToDateTime(gatePassRow["GatePassDateTime"]),
                    ChassisNumber = Convert.ToString(gatePassRow["ChassisNumber"]),
                    Kilometer = gatePassRow["Kilometer"] != DBNull.Value ? Convert.ToInt32(gatePassRow["Kilometer"]) : 0,
                    VehicleTakenBy = Convert.ToString(gatePassRow["VehicleTakenBy"]),
                    RegistrationNumber = Convert.ToString(gatePassRow["RegistrationNumber"]),
                    Remarks = Convert.ToString(gatePassRow["Remarks"]),
                    CreatedBy = Convert.ToInt32(gatePassRow["CreatedBy"]),
                    DealerId = Convert.ToInt32(gatePassRow["Dealer_id"]),
                    DealershipName = Convert.ToString(gatePassRow["dealershipName"])
                };
            }

            return gatePassdto;
        }

        /// <summary>
        /// Builds a variant from up to three tables: the header in table 0, fuel mappings in table
        /// 1 and colour mappings in table 2. Returns null when table 0 has no row.
        /// </summary>
        public VariantDetailDto GetVariantDetails(int materialId, int userId, int dealerId, int companyId)
        {
            VariantDetailDto variant = null;

            // The method takes int ids, but user, dealer and company are sent as BigInt while
            // material stays Int.
            DbParam[] param = new DbParam[]
            {
                new DbParam("@material_id", materialId, SqlDbType.Int),
                new DbParam("@user_id", userId, SqlDbType.BigInt),
                new DbParam("@dealer_id", dealerId, SqlDbType.BigInt),
                new DbParam("@company_id", companyId, SqlDbType.BigInt)
            };

            var ds = Db.GetDataSet("sp_GetVariantDetails", param);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                // Both lists start empty, so a variant without fuel or colour rows still has
                // non-null collections. A DBNull mst_model_id becomes ModelId 0.
                variant = new VariantDetailDto
                {
                    VariantId = Convert.ToInt32(row["VariantId"]),
                    VariantName = Convert.ToString(row["VariantName"]),
                    MaterialCode = Convert.ToString(row["MaterialCode"]),
                    ModelId = row["mst_model_id"] != DBNull.Value ? Convert.ToInt32(row["mst_model_id"]) : 0,

                    VariantColors = new List<VariantColorDto>(),
                    VariantFuels = new List<VariantFuelDto>()
                };


                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow fuelRow in ds.Tables[1].Rows)
                    {
                        variant.VariantFuels.Add(new VariantFuelDto
                        {
                            VariantFuelMapId = Convert.ToInt32(fuelRow["VariantFuelMapId"]),
                            FuelId = Convert.ToInt32(fuelRow["FuelId"]),
                            FuelName = Convert.ToString(fuelRow["FuelName"])
                        });
                    }
                    // Fuel names are joined in row order, so fuels named X and Y give "X, Y". When
                    // table 1 has no rows, FuelName is left at its default.
                    variant.FuelName = string.Join(", ", variant.VariantFuels.Select(f => f.FuelName));
                }

                // Colour mappings come from the third table. Each row needs non-null ColorId and
                // ColorMapId.
                if (ds.Tables.Count>2 && ds.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow colorRow in ds.Tables[2].Rows)
                    {
                        variant.VariantColors.Add(new VariantColorDto
                        {
                            ColorId = Convert.ToInt32(colorRow["ColorId"]),
                            ColorName = Convert.ToString(colorRow["ColorName"]),
                            ColorMapId = Convert.ToInt32(colorRow["ColorMapId"])
                        });
                    }
                }
            }

            return variant;
        }


        /// <summary>
        /// Returns the non-blank chassis numbers for a sales order in procedure order. No DataSet,
        /// no rows or no chasis_no column all give an empty list.
        /// </summary>
        public List<string> GetChassisNumbersBySalesOrder(int salesOrderId, int companyId, int dealerId, int branchId, int userId)
        {
            var chassisList = new List<string>();

            try
            {
                DbParam[] dbParams = new DbParam[]
                {
                    new DbParam("@user_id", userId, SqlDbType.Int),
                    new DbParam("@branch_id", branchId, SqlDbType.Int),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@salesorder_id", salesOrderId, SqlDbType.Int)
                };

                var ds = Db.GetDataSet("usp_api_tractor_details_list_NEW", dbParams);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // The column check runs for each row. A result without chasis_no therefore
                        // yields nothing rather than an ArgumentException.
                        if (ds.Tables[0].Columns.Contains("chasis_no"))
                        {
                            string chasisNo = Convert.ToString(row["chasis_no"]);
                            // Null, empty and whitespace-only values are skipped, so the list can
                            // be shorter than the row count.
                            if (!string.IsNullOrWhiteSpace(chasisNo))
                            {
                                chassisList.Add(chasisNo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged with its exception and rethrown unchanged with throw;, which
                // keeps the original stack trace for the caller.
                log.Error("Error in GetChassisNumbersBySalesOrder", ex);
                throw;
            }

            return chassisList;
        }

        /// <summary>
        /// Returns the price for one variant and colour pair. When no row or no price column comes
        /// back, the price stays 0, so a 0 result does not show whether a price exists.
        /// </summary>
        public decimal GetVariantColorPrice(int userId, int dealerId, int companyId, int variantId, int colorId)
        {
            decimal price = 0;

            try
            {
                DbParam[] dbParams = new DbParam[]
                {
                    new DbParam("@user_id", userId, SqlDbType.Int),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@variant_id", variantId, SqlDbType.Int),
                    new DbParam("@color_id", colorId, SqlDbType.Int)
                };

                var ds = Db.GetDataSet("usp_get_variant_color_price", dbParams);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    var row = ds.Tables[0].Rows[0];
                    
                    if (ds.Tables[0].Columns.Contains("price"))
                    {
                        // A DBNull price makes Convert.ToDecimal throw InvalidCastException, which
                        // is logged below and rethrown.
                        price = Convert.ToDecimal(row["price"]);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in GetVariantColorPrice", ex);
                throw;
            }

            return price;
        }

        /// <summary>
        /// Flattens column filters into one string of key:value pairs joined by "|". For example,
        /// keys Status and Model with values Open and A give "Status:Open|Model:A" in dictionary
        /// enumeration order. Keys and values are inserted as they are.
        /// </summary>
        private string SerializeColumnFilters(Dictionary<string, string> columnFilters)
        {
            // A null or empty dictionary yields null, so the procedure receives no filter string
            // rather than an empty one.
            if (columnFilters == null || columnFilters.Count == 0)
                return null;

            return string.Join("|", columnFilters.Select(kvp => $"{kvp.Key}:{kvp.Value}"));
        }

        /// <summary>
        /// Returns one page of chassis rows for a server-side grid and sets total to the full match
        /// count. PageIndex and PageSize are passed as given, so their base and range are set by
        /// the procedure.
        /// </summary>
        public IList<ChassisDTO> GetChassisListServerSide(CommonSearchCriteria c, out int total)
        {
            // The role is looked up from the session user, and a null sort direction defaults to
            // "asc". A null SortColumn is sent as is.
            DbParam[] p = new DbParam[]
            {
        new DbParam("@page_index", c.PageIndex, SqlDbType.Int),
        new DbParam("@page_size", c.PageSize, SqlDbType.Int),
        new DbParam("@search_string", c.SearchText, SqlDbType.VarChar),
        new DbParam("@dealer_id", c.DealerId, SqlDbType.Int),
        new DbParam("@company_id", c.CompanyId, SqlDbType.Int),
        new DbParam("@from_date", c.FromDate, SqlDbType.Date),
        new DbParam("@to_date", c.ToDate, SqlDbType.Date),
        new DbParam("@role", GetRoleCodeFromUserId(Common.Common.Session_UserId()), SqlDbType.VarChar),
        new DbParam("@sort_column", c.SortColumn, SqlDbType.VarChar),
        new DbParam("@sort_direction", c.SortDirection ?? "asc", SqlDbType.VarChar),
        new DbParam("@column_filters", SerializeColumnFilters(c.ColumnFilters), SqlDbType.VarChar)
            };

            var ds = Db.GetDataSet("usp_chassis_list_paging_new", p);
            var list = new List<ChassisDTO>();
            // total is assigned before any result is read, so it is 0 whenever no DataSet or no
            // tables come back.
            total = 0;

            if (ds?.Tables.Count > 0)
            {
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    list.Add(new ChassisDTO
                    {
                        ChassisId = Db.ToInteger(r["ChassisId"]),
                        ChassisNo = Db.ToString(r["ChassisNo"]),
                        EngineNo = Db.ToString(r["EngineNo"]),
                        ModelName = Db.ToString(r["ModelName"]),
                        VariantName = Db.ToString(r["VariantName"]),
                        FuelName = Db.ToString(r["FuelName"]),
                        Colour = Db.ToString(r["Colour"]),
                        PlantCode = Db.ToString(r["PlantCode"]),
                        Status = Db.ToString(r["Status"]),
                        ManufacturingMonth = Db.ToInteger(r["ManufacturingMonth"]),
                        ManufacturingYear = Db.ToInteger(r["ManufacturingYear"])
                    });
                }

                // The count is read from the first row of table 1 without checking for rows. An
                // empty second table throws IndexOutOfRangeException.
                if (ds.Tables.Count > 1)
                {
                    total = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
                }
            }

            return list;
        }
    }
}
