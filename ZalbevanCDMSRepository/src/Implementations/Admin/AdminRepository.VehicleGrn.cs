/*
 * Reads and writes vehicle purchase-order, GRN, dealer manpower, RTO and presales dashboard data
 * by calling stored procedures and turning their DataSets into view models. The paged listings all
 * follow the same pattern: fill a DbParam array, map each row of the first result table, and read
 * a total from the single row of the second table into an out parameter that stays zero when fewer
 * than two tables come back. Company, branch, dealer and user ids are mostly read from the
 * Common.Common session helpers at call time, so these methods depend on a populated session. The
 * two role-filtered listings first call GetRoleCodeFromUserId and pass its result as @role. Error
 * handling differs by method: some swallow exceptions, some wrap them, some let them propagate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Response;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Returns one page of purchase-order report rows and, through recordsCount, the total
        /// number of matching rows. Filters are forwarded unchanged; the nullable dates go through
        /// as nullable values.
        /// </summary>
        public IList<VehiclePODto> VehiclePurchaseOrderReport(int pageIndex, int pageSize, string filter, int dealerId, int companyId, out int recordsCount, DateTime? fromDate, DateTime? toDate, string status)
        {
            IList<VehiclePODto> list = new List<VehiclePODto>();

            // The role has to be resolved before the array is filled because it takes the ninth
            // slot. Each call therefore makes one extra database round trip, and if the lookup
            // fails an empty string is sent as @role.
            string _role = this.GetRoleCodeFromUserId(Common.Common.Session_UserId());
            // The array size must match the highest index assigned below; adding a parameter
            // without raising the size throws IndexOutOfRangeException at the assignment.
            DbParam[] paramCollection = new DbParam[9];

            paramCollection[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramCollection[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramCollection[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramCollection[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramCollection[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramCollection[5] = new DbParam("@from_date", fromDate, SqlDbType.DateTime);
            paramCollection[6] = new DbParam("@to_date", toDate, SqlDbType.DateTime);
            paramCollection[7] = new DbParam("@status", status, SqlDbType.VarChar);
            paramCollection[8] = new DbParam("@role", _role, SqlDbType.VarChar);

            // Call SP
            DataSet ds = Db.GetDataSet("sp_VehiclePOReport", paramCollection);

            // Set before the check so the out parameter has a value on every path; a null DataSet
            // or a single result table gives the caller an empty list and zero.
            recordsCount = 0;

            // Both tables are required. With only one table even the data rows are ignored. The
            // second table must also hold at least one row, because Rows[0] is read without a
            // row-count check.
            if (ds != null && ds.Tables.Count > 1)
            {
                // Table 0 → Report Data
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Rows are appended in the order they come back, so any sorting has to come
                    // from the procedure.
                    list.Add(FillPoReport(row));
                }

                // Table 1 → Total Count
                DataRow countRow = ds.Tables[1].Rows[0];
                if (countRow != null)
                {
                    recordsCount = Db.ToInteger(countRow["TotalCount"]);
                }
            }

            return list;
        }

        /// <summary>
        /// Turns one report row into a DTO. Most values are stored as display strings rather than
        /// typed values. Column names must match the procedure's output exactly; a missing column
        /// makes the DataRow indexer throw ArgumentException.
        /// </summary>
        private VehiclePODto FillPoReport(DataRow row)
        {
            VehiclePODto purchaseOrderTractorDTO = new VehiclePODto();
            purchaseOrderTractorDTO.TrnPurchaseOrderTractorId = Db.ToInteger(row["trn_Purchase_order_tractor_id"]);
            // The amount is stored as text with the rupee sign and a space in front, so anyone
            // doing arithmetic on it must strip the prefix and parse it first.
            purchaseOrderTractorDTO.Amount = "₹ " + Db.ToString(row["amount"]);
            // No culture is passed, so the "/" in the custom format is replaced by the current
            // culture's date separator, and day and month are always two digits.
            purchaseOrderTractorDTO.OrderDate = Db.ToDateTime(row["order_Date"]).ToString("dd/MM/yyyy");
            // The dispatch date is passed through as plain string conversion without the order
            // date's formatting, so the two dates can look different in the grid.
            purchaseOrderTractorDTO.DispatchDate = Db.ToString(row["dispatch_date"]);
            purchaseOrderTractorDTO.ModelCode = Db.ToString(row["model_Code"]);
            purchaseOrderTractorDTO.Quantity = Db.ToInteger(row["quantity"]);
            purchaseOrderTractorDTO.StatusName = Db.ToString(row["status_name"]);
            purchaseOrderTractorDTO.DealerName =Db.ToString(row["dealer_name"]);
            purchaseOrderTractorDTO.VariantName = Db.ToString(row["variant_name"]);
            purchaseOrderTractorDTO.VariantDescription = Db.ToString(row["variant_description"]);
            purchaseOrderTractorDTO.ModelName = Db.ToString(row["model_name"]);
            purchaseOrderTractorDTO.ModelShortName = Db.ToString(row["model_short_name"]);
            purchaseOrderTractorDTO.Color = Db.ToString(row["color"]);
            purchaseOrderTractorDTO.PartyName = Db.ToString(row["party_name"]);
            purchaseOrderTractorDTO.BankName = Db.ToString(row["bank_name"]);
            purchaseOrderTractorDTO.PaymentMode = Db.ToString(row["payment_mode"]);
            // The purchase-order number is taken from the doc_no column.
            purchaseOrderTractorDTO.Po_number = Db.ToString(row["doc_no"]);
            purchaseOrderTractorDTO.BillTo = Db.ToString(row["bill_to"]); 
            purchaseOrderTractorDTO.ShipTo = Db.ToString(row["ship_to"]);
            purchaseOrderTractorDTO.Remark = Db.ToString(row["Remark"]);
            purchaseOrderTractorDTO.Branch = Db.ToString(row["branch_name"]);
            return purchaseOrderTractorDTO;
        }

        /// <summary>
        /// Returns the role_code of the first row for the user, or an empty string when there is no
        /// row or any exception occurs. Callers cannot tell a user without a role from a failed
        /// lookup.
        /// </summary>
        public string GetRoleCodeFromUserId(int userId)
        {
            string roleCode = string.Empty;
            try
            {
                DbParam[] paramCollection = new DbParam[1]
                {
                    new DbParam("@UserId", userId, SqlDbType.Int)
                };

                DataSet ds = Db.GetDataSet("usp_GetEmployeeDetailsByUserId", paramCollection);

                // All three checks are needed before Rows[0] can be indexed. If the result holds
                // several rows, only the first one counts.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    roleCode = Db.ToString(ds.Tables[0].Rows[0]["role_code"]);
                }
            }
            catch (Exception ex)
            {
                roleCode = string.Empty;
            }

            return roleCode;
        }

        /// <summary>
        /// Returns one page of GRN grid rows, limited to the session's company and branch and to
        /// the current user's role. The total is read from a column named "count", not "TotalCount"
        /// as in the purchase-order report.
        /// </summary>
        public List<GrnGridInformation> GetGRNList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            List<GrnGridInformation> list = new List<GrnGridInformation>();

            string _role = this.GetRoleCodeFromUserId(Common.Common.Session_UserId());
            DbParam[] paramCollection = new DbParam[6];
            paramCollection[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramCollection[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramCollection[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            // Company and branch come from the session, not from the method's arguments, so the
            // same call returns different data for different logged-in users.
            paramCollection[3] = new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int);
            paramCollection[4] = new DbParam("@branch_id", Common.Common.Session_BranchId(), SqlDbType.Int);
            paramCollection[5] = new DbParam("@role", _role, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("sp_GetVehicleGRNReport", paramCollection);

            recordsCount = 0;

            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(FillGRN(row));
                }

                DataRow countRow = ds.Tables[1].Rows[0];
                if (countRow != null)
                {
                    recordsCount = Db.ToInteger(countRow["count"]);
                }
            }

            return list;
        }

        /// <summary>
        /// Performs the same mapping as FillGRNReport and also fills Dealership. When a column is
        /// added to one mapping, check whether the other needs it too.
        /// </summary>
        private GrnGridInformation FillGRN(DataRow row)
        {
            GrnGridInformation grnGridInformation = new GrnGridInformation();

            grnGridInformation.Id = Db.ToInteger(row["id"]);
            grnGridInformation.GrnType = Db.ToString(row["grn_type"]);
            grnGridInformation.GrnNumber = Db.ToString(row["grn_number"]);
            // Convert.ToDateTime throws InvalidCastException on DBNull, so grn_date and
            // invoice_date must never be null in this procedure's output. The other columns go
            // through Db helpers instead.
            grnGridInformation.GrnDate = Convert.ToDateTime(row["grn_date"]).ToString("dd/MM/yyyy");
            grnGridInformation.PartyType = Db.ToString(row["party_type"]);
            grnGridInformation.PartyName = Db.ToString(row["party_name"]);
            grnGridInformation.InvoiceNumber = Db.ToString(row["invoice_number"]);
            grnGridInformation.InvoiceDate = Convert.ToDateTime(row["invoice_date"]).ToString("dd/MM/yyyy");
            grnGridInformation.TransporterName = Db.ToString(row["transporter_name"]);
            grnGridInformation.VehicleNumber = Db.ToString(row["vehicle_number"]);
            // Amounts are kept as decimals here, unlike the text amount in the purchase-order
            // report, so these grid values can be summed directly.
            grnGridInformation.TotalInvoiceAmount = Db.ToDecimal(row["total_invoice_amount"]);
            grnGridInformation.TotalTaxValue = Db.ToDecimal(row["total_tax_value"]);
            grnGridInformation.GrnStatus = Db.ToString(row["grn_status"]);
            grnGridInformation.VariantCode = Db.ToString(row["variant_code"]);
            grnGridInformation.VariantName = Db.ToString(row["variant_name"]);
            grnGridInformation.ModelName = Db.ToString(row["model_name"]);
            grnGridInformation.Colour = Db.ToString(row["color"]);
            grnGridInformation.Rate = Db.ToDecimal(row["rate"]);
            grnGridInformation.Quantity = Db.ToInteger(row["quantity"]);
            grnGridInformation.TotalPrice = Db.ToDecimal(row["total_price"]);
            grnGridInformation.VehicleCondition = Db.ToString(row["condition"]);
            grnGridInformation.VehicleStatus = Db.ToString(row["vehicle_status"]);
            grnGridInformation.Remarks = Db.ToString(row["remarks"]);
            grnGridInformation.Dealership = Db.ToString(row["dealership"]);
            return grnGridInformation;
        }

        /// <summary>
        /// Builds the header and line items for one GRN number within the session's company and
        /// branch. The header comes from the first row of table 0, and each row of table 1 becomes
        /// one detail line.
        /// </summary>
        public VehicleGRNViewModel GetVehicleGRNData(string grnNumber)
        {
            VehicleGRNViewModel result = new VehicleGRNViewModel();

            try
            {
                DbParam[] paramCollection = new DbParam[3]
                {
                    new DbParam("@GRNNumber", grnNumber, SqlDbType.VarChar),
                    new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@BranchId", Common.Common.Session_BranchId(), SqlDbType.Int)
                };

                
                DataSet ds = Db.GetDataSet("sp_GetVehicleGRNDataByGRN", paramCollection);

                // With fewer than two tables, the model is returned exactly as constructed, with
                // neither Header nor Details touched.
                if (ds != null && ds.Tables.Count >= 2)
                {
                    // Header is set only when a header row exists; detail lines are still read
                    // when it does not. grn_date and invoice_date in that row must be non-null
                    // because they go through Convert.ToDateTime.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow headerRow = ds.Tables[0].Rows[0];
                        result.Header = new VehicleGRNHeaderModel
                        {
                            GRNNumber = Db.ToString(headerRow["grn_number"]),
                            GRNDate = Convert.ToDateTime(headerRow["grn_date"]).ToString("dd/MM/yyyy"),
                            InvoiceNo = Db.ToString(headerRow["invoice_no"]),
                            InvoiceDate = Convert.ToDateTime(headerRow["invoice_date"]).ToString("dd/MM/yyyy"),
                            InvoiceAmount = Db.ToDecimal(headerRow["invoice_amount"]),
                            InwardTaxAmount = Db.ToDecimal(headerRow["inward_tax_amount"]),
                            TotalQty = Db.ToInteger(headerRow["total_qty"]),
                            OrderInvoiceReference = Db.ToString(headerRow["order_invoice_reference"]),
                            GrandTotal = Db.ToDecimal(headerRow["grand_total"]),
                            TransportName = Db.ToString(headerRow["transport_name"]),
                            VehicleNo = Db.ToString(headerRow["vehicle_no"]),
                            InwardId = Db.ToInt(headerRow["inward_id"]),
                            LRNumber = Db.ToString(headerRow["lr_number"])
                        };
                    }

                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow detailRow in ds.Tables[1].Rows)
                        {
                            // Each detail row becomes its own model, with Id taken from
                            // trn_inward_line_id so a line can be identified again when it is
                            // saved.
                            VehicleGRNDetailModel detail = new VehicleGRNDetailModel
                            {
                                Id = Db.ToInteger(detailRow["trn_inward_line_id"]),
                                VariantCode = Db.ToString(detailRow["variant_code"]),
                                VariantName = Db.ToString(detailRow["variant_name"]),
                                ModelName = Db.ToString(detailRow["model_name"]),
                                Color = Db.ToString(detailRow["color"]),
                                Rate = Db.ToDecimal(detailRow["rate"]),
                                Quantity = Db.ToInteger(detailRow["quantity"]),
                                TotalPrice = Db.ToDecimal(detailRow["total_price"]),
                                SerialNo = Db.ToString(detailRow["serial_no"]),
                                EngineNo = Db.ToString(detailRow["engine_no"]),
                                HSNCode = Db.ToString(detailRow["hsn_code"]),
                                QtyAccepted = Db.ToInteger(detailRow["qty_accepted"]),
                                QtyShort = Db.ToInteger(detailRow["qty_short"]),
                                QtyExcess = Db.ToInteger(detailRow["qty_excess"]),
                                DiscountPercent = Db.ToDecimal(detailRow["discount_percent"]),
                                ChargePercent = Db.ToDecimal(detailRow["charge_percent"]),
                                LineNetAmount = Db.ToDecimal(detailRow["line_net_amount"]),
                                TaxPercent = Db.ToDecimal(detailRow["tax_percent"]),
                                TaxAmount = Db.ToDecimal(detailRow["tax_amount"])
                            };
                            // Lines are appended in the procedure's row order, next to whatever
                            // Details holds on a newly constructed view model.
                            result.Details.Add(detail);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing column or a null date, is rethrown as a plain
                // Exception with the original as InnerException, so the real cause is found only
                // in the inner exception.
                throw new Exception("Error retrieving vehicle GRN data from database", ex);
            }

            return result;
        }

        /// <summary>
        /// Returns one page of GRN numbers for a lookup, limited to the session's company, branch
        /// and dealer. Paging totals are carried on every item rather than in a separate count
        /// table.
        /// </summary>
        public List<GRNSearchModel> GetGRNNumbers(int pageNumber, int pageSize, string searchTerm)
        {
            List<GRNSearchModel> resultList = new List<GRNSearchModel>();

            try
            {
                // A null search term is sent as an empty string, so the procedure always receives
                // a value.
                DbParam[] paramCollection = new DbParam[6]
                {
                    new DbParam("@PageNumber", pageNumber, SqlDbType.Int),
                    new DbParam("@PageSize", pageSize, SqlDbType.Int),
                    new DbParam("@SearchTerm", searchTerm ?? "", SqlDbType.VarChar),
                    new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
                    new DbParam("@Branch_Id", Common.Common.Session_BranchId(), SqlDbType.Int),
                    new DbParam("@Dealer_Id", Common.Common.Session_DealerId(), SqlDbType.Int),
                };

                // Call stored procedure
                DataSet ds = Db.GetDataSet("sp_GetGRNNumbers", paramCollection);

                // A missing or empty result gives an empty list rather than an exception. On an
                // empty page the caller also gets no TotalRecords or TotalPages.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // The date uses "dd/MMM/yyyy", so the month appears as the current
                        // culture's abbreviated name, unlike the numeric months used elsewhere in
                        // this class.
                        var item = new GRNSearchModel
                        {
                            GRNId = Db.ToInteger(row["grn_id"]),
                            GRNNumber = Db.ToString(row["grn_number"]),
                            GRNDate = Db.ToDateTime(row["grn_date"]).ToString("dd/MMM/yyyy"),
                            TotalRecords = Db.ToInteger(row["TotalRecords"]),
                            TotalPages = Db.ToInteger(row["TotalPages"])
                        };
                        resultList.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are wrapped with the original as InnerException, the same way as in
                // GetVehicleGRNData.
                throw new Exception("Error retrieving invoice numbers from database", ex);
            }

            return resultList;
        }

        /// <summary>
        /// Saves GRN values for one inward header and line together with the session's company,
        /// branch, user and dealer ids, and returns the integer from Db.Insert unchanged. There is
        /// no try block, so database errors reach the caller.
        /// </summary>
        public int SaveVehicleGRN(VehicleGrnSaveViewModel model)
        {
            // The declared size must equal the number of initializers; if they differ, the code
            // does not compile.
            DbParam[] paramCollection = new DbParam[13]
            {  
                new DbParam("@TrnInwardId", model.TrnInwardId, SqlDbType.Int),
                new DbParam("@TrnInwardLineId", model.TrnInwardLineId, SqlDbType.Int),
                new DbParam("@GRNNumber", model.GRNNumber, SqlDbType.VarChar),
                new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
                new DbParam("@BranchId", Common.Common.Session_BranchId(), SqlDbType.Int),
                new DbParam("@UserId", Common.Common.Session_UserId(), SqlDbType.Int),
                new DbParam("@DealerId", Common.Common.Session_DealerId(), SqlDbType.Int),

                new DbParam("@GRNType", model.GRNType, SqlDbType.VarChar),
                new DbParam("@PartyType", model.PartyType, SqlDbType.VarChar),
                new DbParam("@PartyName", model.PartyName, SqlDbType.VarChar),
                new DbParam("@Remarks", model.Remarks, SqlDbType.VarChar),

                new DbParam("@Condition", model.Condition, SqlDbType.VarChar),
                new DbParam("@Status", model.Status, SqlDbType.VarChar)
            };

            int result = Db.Insert("sp_SaveVehicleGRNData", paramCollection, true);

            return result;
        }

        /// <summary>
        /// Returns the entries for the presales filter dropdowns. Every row carries its dd_type, so
        /// a single flat list holds several dropdowns for the caller to group.
        /// </summary>
        public List<PreSaleDashboardFilterDD> GetPreSaleDDS(int userId)
        {
            List<PreSaleDashboardFilterDD> dds = new List<PreSaleDashboardFilterDD>();
            try
            {
                DbParam[] paramCollection = new DbParam[]{
                new DbParam("@userId", userId, SqlDbType.Int)
                };

                DataSet ds = Db.GetDataSet("[dbo].[get_presales_dropdown]", paramCollection);

                // No row-count check is needed, because looping over an empty Rows collection adds
                // nothing.
                if (ds != null && ds.Tables.Count > 0)
                {

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        dds.Add(new PreSaleDashboardFilterDD
                        {
                            DDType = Db.ToString(row["dd_type"]),
                            Name = Db.ToString(row["name"]),
                            Id = Db.ToInt(row["id"]),
                            DDName = Db.ToString(row["dd_name"])
                        });
                    }
                }
            }
            catch (Exception ex)
            {

            }
            // Exceptions are swallowed, so a failure partway through returns the rows mapped so
            // far. A complete failure returns an empty list that looks the same as having no data.
            return dds;
        }

        /// <summary>
        /// Wraps the dashboard counts in a ResponseVM. StatusCode is 200 when at least one table
        /// comes back, 404 when there is no DataSet or no tables, and 500 with the exception
        /// message when the query or mapping fails.
        /// </summary>
        public ResponseVM<DashboardResult> GetFilterPreSalesDashboard(PreSalesDasboardFilter preSalesDasboardFilter)
        {
            ResponseVM<DashboardResult> responsee = new ResponseVM<DashboardResult>();
            // The parameters are built outside the try block, so a failed conversion of UserId or
            // ZoneId reaches the caller as an exception instead of a 500 response. Convert.ToInt16
            // also throws OverflowException for a ZoneId outside -32768 to 32767.
            var paramColl = new DbParam[]{
                   new DbParam("@user_id",Convert.ToInt32( preSalesDasboardFilter.UserId),SqlDbType.Int),
                   new DbParam("@year_id",preSalesDasboardFilter.YearId,SqlDbType.Int), 
                   new DbParam("@search_by",preSalesDasboardFilter.SearchBy,SqlDbType.NVarChar),
                   new DbParam("@page_name",preSalesDasboardFilter.PageName,SqlDbType.NVarChar),
                   new DbParam("@zone_id",Convert.ToInt16( preSalesDasboardFilter.ZoneId),SqlDbType.NVarChar),
                   new DbParam("@area_office_id",Convert.ToString( preSalesDasboardFilter.AreaOfficeId),SqlDbType.NVarChar),
                   new DbParam("@dealer_id",Convert.ToString( preSalesDasboardFilter.DealerId),SqlDbType.NVarChar),
                   new DbParam("@branch_id",Convert.ToString( preSalesDasboardFilter.BranchId),SqlDbType.NVarChar)

            };
            try
            {
                DataSet ds = Db.GetDataSet("[dbo].[get_filter_presale_dashboard]", paramColl);
                if (ds != null && ds.Tables.Count > 0)
                {
                    // 200 is returned even when table 0 has no rows; PreSaleData is then an empty
                    // list.
                    responsee.Success = true;
                    responsee.StatusCode = 200;
                    responsee.Data = new DashboardResult();
                    
                    responsee.Data.PreSaleData = new List<PreSaleDashboardFilterResponse>();
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        var result = new PreSaleDashboardFilterResponse();
                        result.Name = Db.ToString(row["name"]);
                        result.Counts = Db.ToInt(row["counts"]);
                        responsee.Data.PreSaleData.Add(result);
                    }
                    // SaleData is assigned only when a second table exists and has rows; otherwise
                    // it keeps whatever DashboardResult sets when constructed.
                    if (ds.Tables.Count > 1 && ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)                        
                    {
                        responsee.Data.SaleData = new List<PreSaleDashboardFilterResponse>();
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            var result = new PreSaleDashboardFilterResponse();
                            result.Name = Db.ToString(row["name"]);
                            result.Counts = Db.ToInt(row["counts"]);
                            responsee.Data.SaleData.Add(result);
                        }
                    }
                    
                }
                else
                {
                    // Data stays unset on this path, so callers must check StatusCode before
                    // reading it.
                    responsee.StatusCode = 404;
                    responsee.Message = "no record found.";
                }



            }
            catch (Exception ex)
            {
                // Data was assigned before the loops, so after a failure during mapping it can
                // still hold some rows next to the 500 status.
                responsee.Success = false;
                responsee.Message = ex.Message;
                responsee.StatusCode = 500;
            }

            return responsee;
        }

        /// <summary>
        /// Returns one page of dealer staff rows. Unlike the GRN listings, the caller passes the
        /// login role instead of it being looked up, and company and dealer come from the arguments
        /// instead of the session.
        /// </summary>
        public IList<ManPower> GetDealerMasterReport(int pageIndex, int pageSize, string searchString, int? companyId, int? dealerId, string loginRole, out int totalRecords)
        {
            IList<ManPower> records = new List<ManPower>();

            DbParam[] paramCollection = new DbParam[6];

            paramCollection[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramCollection[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramCollection[2] = new DbParam("@search_string", searchString, SqlDbType.VarChar);
            // A null company or dealer id is passed through as given; what null means is left to
            // DbParam and the procedure.
            paramCollection[3] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramCollection[4] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramCollection[5] = new DbParam("@loginrole", loginRole, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_dealer_master_report_paging", paramCollection);

            totalRecords = 0;

            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    records.Add(FillDealerReport(row));
                }

                DataRow recordCountRow = ds.Tables[1].Rows[0];
                if (recordCountRow != null)
                {
                    // This procedure names its total column "TotalRecords", which differs from the
                    // other paged methods in this class.
                    totalRecords = Db.ToInteger(recordCountRow["TotalRecords"]);
                }
            }

            return records;
        }

        /// <summary>
        /// Maps one employee row together with its dealer's location. The join and leaving dates
        /// stay as unformatted strings.
        /// </summary>
        private ManPower FillDealerReport(DataRow row)
        {
            ManPower manpower = new ManPower();

            manpower.AdmDealerId = Db.ToInteger(row["adm_dealer_id"]);
            manpower.dealer_code = Db.ToString(row["dealer_code"]);
            manpower.DealerName = Db.ToString(row["DealerName"]);
            manpower.StateName = Db.ToString(row["StateName"]);
            manpower.RegionName = Db.ToString(row["RegionName"]);
            manpower.CityName = Db.ToString(row["CityName"]);
            manpower.DealerTypes = Db.ToString(row["DealerTypes"]);
            manpower.MstEmployeeId = Db.ToInteger(row["mst_employee_id"]);
            manpower.Title = Db.ToString(row["Title"]);
            manpower.EmployeeName = Db.ToString(row["EmployeeName"]);
            manpower.EmployeeCode = Db.ToString(row["EmployeeCode"]);
            manpower.phone = Db.ToString(row["phone"]);
            manpower.email = Db.ToString(row["email"]);
            manpower.aadhar_no = Db.ToString(row["aadhar_no"]);
            manpower.Designation = Db.ToString(row["Designation"]);
            manpower.JoinDate = Db.ToString(row["JoinDate"]);
            manpower.Status = Db.ToString(row["Status"]);
            manpower.LeavingDate = Db.ToString(row["LeavingDate"]);

            return manpower;
        }

        public List<Rto> GetRtosByZone(int zoneId, int? companyId = null)
        {
            var list = new List<Rto>();
            DbParam[] paramCollection;
            if (companyId.HasValue)
            {
                paramCollection = new DbParam[2]
            {
                new DbParam("@zone_id", zoneId, SqlDbType.Int),
                new DbParam("@adm_company_id", companyId.Value, SqlDbType.Int)
            };
            }
            else
            {
                paramCollection = new DbParam[1]
            {
                new DbParam("@zone_id", zoneId, SqlDbType.Int)
            };
            }

            var ds = Db.GetDataSet("usp_rto_list_by_zone", paramCollection);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    // A DBNull in rto_id or rto_name becomes 0 or an empty string instead of
                    // throwing.
                    list.Add(new Rto
                    {
                        RtoId = row["rto_id"] != DBNull.Value ? Convert.ToInt32(row["rto_id"]) : 0,
                        RtoName = row["rto_name"] != DBNull.Value ? row["rto_name"].ToString() : string.Empty
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Returns RTOs for a set of tehsils in a state. The ids are sent as one table-valued
        /// parameter of type dbo.TehsilIdList, so a single round trip covers every id.
        /// </summary>
        public List<Rto> GetRtosByTehsils(List<int> tehsilIds, int stateId, int? companyId = null)
        {
            var list = new List<Rto>();

            // Create DataTable for TVP
            DataTable tehsilTable = new DataTable();
            // The column name and type must match the server-side table type; if the structure
            // differs, the call fails.
            tehsilTable.Columns.Add("TehsilId", typeof(int));

            // A null or empty list still sends an empty table, so @TehsilIds is never null.
            // Duplicate ids are sent as they are.
            if (tehsilIds != null && tehsilIds.Count > 0)
            {
                foreach (var id in tehsilIds)
                {
                    tehsilTable.Rows.Add(id);
                }
            }

            // Create DbParams
            var paramList = new List<DbParam>
    {
        new DbParam("@TehsilIds", tehsilTable, SqlDbType.Structured) { TypeName = "dbo.TehsilIdList" },
        new DbParam("@StateId", stateId, SqlDbType.Int)
    };

            // The company filter is added last, and only when supplied.
            if (companyId.HasValue)
            {
                paramList.Add(new DbParam("@adm_company_id", companyId.Value, SqlDbType.Int));
            }

            try
            {
                var ds = Db.GetDataSet("usp_rto_list_by_tehsil_state", paramList.ToArray());
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // Every column is checked for DBNull and defaults to 0 or an empty string,
                        // so partially filled rows still map.
                        var rto = new Rto
                        {
                            RtoId = row["rto_id"] != DBNull.Value ? Convert.ToInt32(row["rto_id"]) : 0,
                            RtoName = row["rto_name"] != DBNull.Value ? row["rto_name"].ToString() : string.Empty,
                            TehsilId = row["tehsil_id"] != DBNull.Value ? Convert.ToInt32(row["tehsil_id"]) : 0,
                            TehsilName = row["tehsil_name"] != DBNull.Value ? row["tehsil_name"].ToString() : string.Empty,
                            StateId = row["state_id"] != DBNull.Value ? Convert.ToInt32(row["state_id"]) : 0,
                            StateName = row["state_name"] != DBNull.Value ? row["state_name"].ToString() : string.Empty
                        };

                        list.Add(rto);
                    }
                }
            }
            catch (Exception ex)
            {
                // A bare throw rethrows with the original stack trace kept; this catch adds no
                // handling of its own.
                throw;
            }

            return list;
        }

        /// <summary>
        /// Returns a paged GRN report for the session's company and branch. It uses a different
        /// procedure from GetGRNList, sends no role, and maps rows with FillGRNReport, which leaves
        /// out Dealership.
        /// </summary>
        public List<GrnGridInformation> GetGRNReport(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            List<GrnGridInformation> list = new List<GrnGridInformation>();

            DbParam[] paramCollection = new DbParam[5];

            paramCollection[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramCollection[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramCollection[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramCollection[3] = new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int);
            paramCollection[4] = new DbParam("@branch_id", Common.Common.Session_BranchId(), SqlDbType.Int);         

            // Call SP
            DataSet ds = Db.GetDataSet("usp_vehicle_grn_report_paging", paramCollection);

            recordsCount = 0;

            if (ds != null && ds.Tables.Count > 1)
            {
                // Table 0 → Report Data               
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(FillGRNReport(row));
                }

                // Table 1 → Total Count
                DataRow countRow = ds.Tables[1].Rows[0];
                if (countRow != null)
                {
                    recordsCount = Db.ToInteger(countRow["count"]);
                }
            }

            return list;
        }

        /// <summary>
        /// Follows the same null-date precondition as FillGRN: grn_date and invoice_date must be
        /// non-null because they go through Convert.ToDateTime.
        /// </summary>
        private GrnGridInformation FillGRNReport(DataRow row)
        {
            GrnGridInformation grnGridInformation = new GrnGridInformation();

            grnGridInformation.Id = Db.ToInteger(row["id"]);
            grnGridInformation.GrnType = Db.ToString(row["grn_type"]);
            grnGridInformation.GrnNumber = Db.ToString(row["grn_number"]);
            grnGridInformation.GrnDate = Convert.ToDateTime(row["grn_date"]).ToString("dd/MM/yyyy");
            grnGridInformation.PartyType = Db.ToString(row["party_type"]);
            grnGridInformation.PartyName = Db.ToString(row["party_name"]);
            grnGridInformation.InvoiceNumber = Db.ToString(row["invoice_number"]);
            grnGridInformation.InvoiceDate = Convert.ToDateTime(row["invoice_date"]).ToString("dd/MM/yyyy");
            grnGridInformation.TransporterName = Db.ToString(row["transporter_name"]);
            grnGridInformation.VehicleNumber = Db.ToString(row["vehicle_number"]);
            grnGridInformation.TotalInvoiceAmount = Db.ToDecimal(row["total_invoice_amount"]);
            grnGridInformation.TotalTaxValue = Db.ToDecimal(row["total_tax_value"]);
            grnGridInformation.GrnStatus = Db.ToString(row["grn_status"]);
            grnGridInformation.VariantCode = Db.ToString(row["variant_code"]);
            grnGridInformation.VariantName = Db.ToString(row["variant_name"]);
            grnGridInformation.ModelName = Db.ToString(row["model_name"]);
            grnGridInformation.Colour = Db.ToString(row["color"]);
            grnGridInformation.Rate = Db.ToDecimal(row["rate"]);
            grnGridInformation.Quantity = Db.ToInteger(row["quantity"]);
            grnGridInformation.TotalPrice = Db.ToDecimal(row["total_price"]);
            grnGridInformation.VehicleCondition = Db.ToString(row["condition"]);
            grnGridInformation.VehicleStatus = Db.ToString(row["vehicle_status"]);
            grnGridInformation.Remarks = Db.ToString(row["remarks"]);
            return grnGridInformation;
        }

        /// <summary>
        /// Sends the GRN id, company, user and a timestamp, and returns the integer from Db.Insert
        /// unchanged.
        /// </summary>
        public int DeleteGRN(int Id, string context, int dealerid, int companyId, int userid)
        {
            // The timestamp is taken as UTC on the application server, not from the database clock
            // or local time.
            DbParam[] paramCollection = new DbParam[]{
                new DbParam("@Id", Id, SqlDbType.Int),              
                new DbParam("@Company_Id", companyId, SqlDbType.Int),
                new DbParam("@User_Id", userid, SqlDbType.Int),
                new DbParam("@Curr_Time", DateTime.UtcNow, SqlDbType.DateTime)
            };
            return Db.Insert("sp_delete_vehiclegrndata", paramCollection, true);
        }

        /// <summary>
        /// Looks up a GRN by its number string within the session's branch, company and dealer, and
        /// returns null when nothing matches, so callers must check for null.
        /// </summary>
        public VehicleGRNData GetVehicleGRNById(string grnNo)
        {
            DbParam[] paramCollection = new DbParam[]
            {
            new DbParam("@GRNNO", grnNo, SqlDbType.VarChar),
            new DbParam("@BranchId", Common.Common.Session_BranchId(), SqlDbType.Int),
            new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int),
            new DbParam("@DealerId", Common.Common.Session_DealerId(), SqlDbType.Int)
                };

            DataSet ds = Db.GetDataSet("sp_GetVehicleGRNDataById", paramCollection);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                // Only the first row is used, even if the procedure returns several.
                return FillVehicleGRN(row);
            }

            return null;
        }


        /// <summary>
        /// Fills only remarks, condition and status; Status is read from the vehicle_status column.
        /// </summary>
        private VehicleGRNData FillVehicleGRN(DataRow row)
        {
            VehicleGRNData model = new VehicleGRNData();

            model.Remarks = Db.ToString(row["Remarks"]);
            model.Condition = Db.ToString(row["Condition"]);
            model.Status = Db.ToString(row["vehicle_status"]);
            return model;
        }
    }
}
