/*
 * Builds the data behind several paged report grids and the purchase-order dispatch screen by
 * calling stored procedures through Db and mapping each returned DataRow onto a DTO. Each
 * server-side list method follows one pattern: it gathers the search criteria, a role code and the
 * serialized column filters into a DbParam array, calls Db.GetDataSet, maps the first result table
 * row by row through a private Fill method, and reads the total row count from the second table.
 * GetPurchaseOrderDispatchData reads three result tables into one DispatchOrder. SaveDispatchOrder
 * sends the order's detail and logistics lists back as table-valued parameters and turns the first
 * returned row into a DbResult.
 */
using log4net;
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        #region Filter Function
        /// <summary>
        /// Maps one purchase-order row to a PurchaseOrderDtoNew. Order date is turned into
        /// dd/MM/yyyy text, while dispatch_date is passed through Db.ToString with no date
        /// formatting. Amount, tax and total go through Db.ToInteger, so the DTO holds them as
        /// integers rather than decimals.
        /// </summary>
        private PurchaseOrderDtoNew FillOrderReportNew(DataRow row)
        {
            return new PurchaseOrderDtoNew
            {
                Id = Db.ToInteger(row["trn_Purchase_order_tractor_id"]),
                PONo = Db.ToString(row["doc_no"]),
                DealerCode = Db.ToString(row["dealer_code"]),
                OrderDate = Db.ToDateTime(row["order_Date"]).ToString("dd/MM/yyyy"),
                DealerName = Db.ToString(row["dealer_name"]),
                PartyName = Db.ToString(row["party_name"]),
                PartyCode = Db.ToString(row["party_code"]),
                PaymentMode = Db.ToString(row["payment_mode"]),
                BankName = Db.ToString(row["bank_name"]),
                Amount = Db.ToInteger(row["amount_numeric"]),
                TaxAmount = Db.ToInteger(row["tax_amount"]),
                TotalAmount = Db.ToInteger(row["total_amount"]),
                BillingAddress = Db.ToString(row["bill_to"]),
                ShippingAddress = Db.ToString(row["ship_to"]),
                Status = Db.ToString(row["status_name"]),
                Remarks = Db.ToString(row["Remark"]),
                DispatchDate = Db.ToString(row["dispatch_date"])
            };
        }
        /// <summary>
        /// Returns one page of GRN report rows and, through totalRecords, the count the stored
        /// procedure reports for the whole filtered set, which the grid needs for paging. Rows come
        /// from table 0 and the count from column TotalCount of the first row of table 1.
        /// </summary>
        public IList<GrnGridInformation> GetVehicleGRNReportListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            var dt = new List<GrnGridInformation>();
            // The role code is looked up from the session's user id rather than taken from
            // criteria, so results follow whoever is logged in, whatever the caller passes.
            var roleCode = this.GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // A null ColumnFilters is replaced by an empty dictionary, so SerializeColumnFilters
            // always receives a dictionary instead of null.
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            DbParam[] parameters = new DbParam[]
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
            // Every criteria value is passed as given, so the procedure decides what a zero id, a
            // null date or an empty search string means.
            var dataset = Db.GetDataSet("sp_GetVehicleGRNReport_new", parameters);
            // totalRecords is set before any check because an out parameter must be assigned on
            // every path; it stays 0 when the dataset is null or has no tables.
            totalRecords = 0;

            if (dataset != null && dataset.Tables.Count > 0)
            {
                foreach (DataRow dr in dataset.Tables[0].Rows)
                {
                    dt.Add(FillGRNReportNew(dr));
                }
                // The count table is optional; if it is missing or empty, rows from table 0 are
                // still returned but totalRecords stays 0.
                if (dataset.Tables.Count > 1 && dataset.Tables[1].Rows.Count > 0)
                {
                    var countRow = dataset.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(countRow["TotalCount"]);
                }
            }
            return dt;
        }
        /// <summary>
        /// Maps one GRN report row; GRN and invoice dates become dd/MM/yyyy text and the money and
        /// rate columns are read as decimals through Db.ToDecimal. The column-to-property mapping
        /// is identical to FillGRNNew's.
        /// </summary>
        private GrnGridInformation FillGRNReportNew(DataRow row)
        {
            return new GrnGridInformation
            {
                Id = Db.ToInteger(row["id"]),
                GrnType = Db.ToString(row["grn_type"]),
                GrnNumber = Db.ToString(row["grn_number"]),
                GrnDate = Db.ToDateTime(row["grn_date"]).ToString("dd/MM/yyyy"),
                PartyType = Db.ToString(row["party_type"]),
                PartyName = Db.ToString(row["party_name"]),
                InvoiceNumber = Db.ToString(row["invoice_number"]),
                InvoiceDate = Db.ToDateTime(row["invoice_date"]).ToString("dd/MM/yyyy"),
                TransporterName = Db.ToString(row["transporter_name"]),
                VehicleNumber = Db.ToString(row["vehicle_number"]),
                TotalInvoiceAmount = Db.ToDecimal(row["total_invoice_amount"]),
                TotalTaxValue = Db.ToDecimal(row["total_tax_value"]),
                GrnStatus = Db.ToString(row["grn_status"]),
                VariantCode = Db.ToString(row["variant_code"]),
                VariantName = Db.ToString(row["variant_name"]),
                ModelName = Db.ToString(row["model_name"]),
                Colour = Db.ToString(row["color"]),
                Rate = Db.ToDecimal(row["rate"]),
                Quantity = Db.ToInteger(row["quantity"]),
                TotalPrice = Db.ToDecimal(row["total_price"]),
                VehicleCondition = Db.ToString(row["condition"]),
                VehicleStatus = Db.ToString(row["vehicle_status"]),
                Remarks = Db.ToString(row["remarks"]),
                Dealership = Db.ToString(row["dealership"]),
            };
        }

        /// <summary>
        /// Returns one page of vehicle-return rows in the same way as the other list methods,
        /// reading the count from TotalCount in table 1.
        /// </summary>
        public IList<VehicleReturnGridDetail> GetVehicleReturnListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            var dt = new List<VehicleReturnGridDetail>();
            var roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // Null column filters become an empty dictionary before serializing, as in the other
            // list methods.
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();
            DbParam[] parameters = new DbParam[]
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

            // With a null dataset or no tables the method returns an empty list and a count of 0
            // instead of throwing.
            var dataset = Db.GetDataSet("usp_vehicle_return_list_paging_new", parameters);
            totalRecords = 0;

            if (dataset != null && dataset.Tables.Count > 0)
            {
                foreach (DataRow dr in dataset.Tables[0].Rows)
                {
                    dt.Add(FillVehicleReturnNew(dr));
                }

                if (dataset.Tables.Count > 1 && dataset.Tables[1].Rows.Count > 0)
                {
                    var countRow = dataset.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(countRow["TotalCount"]);
                }
            }

            return dt;
        }
        /// <summary>
        /// Maps one vehicle-return row; only return_date is reformatted, to dd/MM/yyyy, and the
        /// other columns are copied as strings or integers.
        /// </summary>
        private VehicleReturnGridDetail FillVehicleReturnNew(DataRow row)
        {
            return new VehicleReturnGridDetail
            {
                Id = Db.ToInteger(row["id"]),
                ReturnNo = Db.ToString(row["return_no"]),
                ReturnDate = Db.ToDateTime(row["return_date"]).ToString("dd/MM/yyyy"),
                ReturnStatus = Db.ToString(row["return_status"]),
                ReturnReason = Db.ToString(row["return_reason"]),
                Remarks = Db.ToString(row["remarks"]),
                DealerCode = Db.ToString(row["dealer_code"]),
                DealerName = Db.ToString(row["dealer_name"]),
                GRNNo = Db.ToString(row["grn_no"]),
                LRNo = Db.ToString(row["lr_no"]),
                Transport = Db.ToString(row["transport"]),
            };
        }

        /// <summary>
        /// Returns one page of stock rows. Unlike the other list methods, it takes the role code
        /// straight from Session_RoleCode and reads the total from a column named TotalRecords, not
        /// TotalCount.
        /// </summary>
        public IList<StockReport> GetStockReportServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            var dt = new List<StockReport>();
            string roleCode = Common.Common.Session_RoleCode();

            // Use empty dictionary if ColumnFilters is null
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            DbParam[] parameters = new DbParam[]
            {
    new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
    new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
    new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
    new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),
    new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
    new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
    new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
    new DbParam("@role", roleCode, SqlDbType.VarChar),
    new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
    new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
    new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar)
            };

            var dataset = Db.GetDataSet("usp_stock_report_paging_new", parameters);
            totalRecords = 0;

            if (dataset != null && dataset.Tables.Count > 0)
            {
                foreach (DataRow dr in dataset.Tables[0].Rows)
                {
                    dt.Add(FillStockReportNew(dr));
                }
                if (dataset.Tables.Count > 1 && dataset.Tables[1].Rows.Count > 0)
                {
                    var countRow = dataset.Tables[1].Rows[0];
                    // Column name TotalRecords must match what usp_stock_report_paging_new
                    // returns; a different name would make the indexer throw.
                    totalRecords = Db.ToInteger(countRow["TotalRecords"]);
                }
            }

            return dt;
        }
        /// <summary>
        /// Maps one stock row; the variant name is read from column MaterialName and the colour
        /// from column Colour, so the DTO names and the column names differ here.
        /// </summary>
        private StockReport FillStockReportNew(DataRow row)
        {
            return new StockReport
            {
                ChassisNo = Db.ToString(row["ChassisNo"]),
                EngineNo = Db.ToString(row["EngineNo"]),
                DealerName = Db.ToString(row["DealerName"]),
                BranchName = Db.ToString(row["BranchName"]),
                BranchID = Db.ToInteger(row["BranchID"]),
                CompanyId = Db.ToInteger(row["adm_company_id"]),
                DealerId = Db.ToInteger(row["adm_dealer_id"]),
                ModelId = Db.ToInteger(row["model_id"]),
                ModelName = Db.ToString(row["ModelName"]),
                MaterialId = Db.ToInteger(row["material_id"]),
                VariantName = Db.ToString(row["MaterialName"]),
                Color = Db.ToString(row["Colour"]),
                Status = Db.ToString(row["Status"]),
            };
        }

        /// <summary>
        /// Loads everything the dispatch screen shows for one purchase order. Table 0 gives the
        /// header, table 1 the line items and table 2 the logistics entries. Company and dealer
        /// come from the session, so the same poId can yield different results for different
        /// logged-in dealers.
        /// </summary>
        public DispatchOrder GetPurchaseOrderDispatchData(int poId)
        {
            var result = new DispatchOrder();

            try
            {
                DbParam[] parameters = new DbParam[]
                {
        new DbParam("@trn_purchase_order_id", poId, SqlDbType.Int),
        new DbParam("@adm_company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),
        new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int)
                };

                // The procedure must return at least three tables, in the order header, details,
                // logistics, because each is read by index below.
                var ds = Db.GetDataSet("usp_get_po_dispatch_info", parameters);

                // This exception is caught by the generic catch below and rewrapped, so callers
                // see the "processing dispatch order" message with this one as its inner
                // exception.
                if (ds == null || ds.Tables.Count < 3)
                {
                    throw new Exception("Stored procedure returned invalid data structure.");
                }

                // Table 0: General Info (Bill To, Ship To, Party Code, Dispatch Date, etc.)
                var dt1 = ds.Tables[0];
                // With no header row, GeneralInfo and DealerInfo.PartyId keep whatever
                // DispatchOrder's constructor gives them.
                if (dt1.Rows.Count > 0)
                {
                    // Only the first header row is read; any further rows in table 0 are ignored.
                    var row = dt1.Rows[0];

                    // Writes into result.DealerInfo instead of creating it, so it needs DealerInfo
                    // to be non-null on a new DispatchOrder. A null dealer_id becomes 0.
                    result.DealerInfo.PartyId = row["dealer_id"] != DBNull.Value ? Convert.ToInt32(row["dealer_id"]) : 0;

                    // String fields use ?.ToString(), and DBNull.Value.ToString() returns an empty
                    // string, so null text columns arrive as "" rather than null. Dates become
                    // yyyy-MM-dd text, or "" when null. NetAmount is amount plus tax_amount with
                    // each null treated as 0, so amount 100000 and tax 18000 give 118000, and
                    // amount 100000 with a null tax gives 100000.
                    result.GeneralInfo = new GeneralInfo
                    {
                        TrnPurchaseOrderTractorId = Convert.ToInt32(row["trn_Purchase_order_tractor_id"]),
                        PartyCode = row["party_code"]?.ToString(),
                        DispatchDate = row["dispatch_date"] == DBNull.Value ? "" : Convert.ToDateTime(row["dispatch_date"]).ToString("yyyy-MM-dd"),
                        OrderStatus = row["order_status"]?.ToString(),
                        DocNo = row["doc_no"]?.ToString(),
                        PaymentMode = row["payment_mode"]?.ToString(),
                        RefNo = row["ref_no"]?.ToString(),
                        Amount = row["amount"] != DBNull.Value ? Convert.ToDecimal(row["amount"]) : 0,
                        TaxAmount = row["tax_amount"] != DBNull.Value ? Convert.ToDecimal(row["tax_amount"]) : 0,
                        TaxPercentage = row["tax_percentage"] != DBNull.Value ? Convert.ToDecimal(row["tax_percentage"]) : 0,
                        Remark = row["remark"]?.ToString(),
                        BillTo = row["bill_to"]?.ToString(),
                        ShipTo = row["ship_to"]?.ToString(),
                        OrderDate = row["order_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["order_date"]),
                        ChallanNo = row["delivery_challan_no"]?.ToString(),
                        NetAmount = (row["amount"] != DBNull.Value ? Convert.ToDecimal(row["amount"]) : 0)
                                  + (row["tax_amount"] != DBNull.Value ? Convert.ToDecimal(row["tax_amount"]) : 0)
                    };
                }

                // Table 1: Purchase Order Details
                var dt2 = ds.Tables[1];
                // Both lists are created fresh, so the result never carries a null list even when
                // a table has no rows.
                result.PurchaseOrderDetails = new List<PurchaseOrderDetail>();
                // Each detail row sets only the names, quantity and amounts; ModelId, VariantId,
                // ColorId, FuelTypeId and AvailableChassis are not filled here, although
                // SaveDispatchOrder sends them.
                foreach (DataRow row in dt2.Rows)
                {
                    result.PurchaseOrderDetails.Add(new PurchaseOrderDetail
                    {
                        ModelCode = row["model_code"]?.ToString(),
                        ModelName = row["model_name"]?.ToString(),
                        VariantName = row["variant_name"]?.ToString(),
                        FuelTypeName = row["fuel_type_name"]?.ToString(),
                        ColorName = row["color_name"]?.ToString(),
                        DispatchQty = row["quantity"] != DBNull.Value ? Convert.ToInt32(row["quantity"]) : 0,
                        ProductAmount = row["product_amount"] != DBNull.Value ? Convert.ToDecimal(row["product_amount"]) : 0,
                        NetAmount = row["net_amount"] != DBNull.Value ? Convert.ToDecimal(row["net_amount"]) : 0,
                        TaxAmount = row["tax_amount"] != DBNull.Value ? Convert.ToDecimal(row["tax_amount"]) : 0,
                        TaxPercentage = row["tax_percentage"] != DBNull.Value ? Convert.ToDecimal(row["tax_percentage"]) : 0,
                    });
                }

                // Table 2: Logistics Info
                var dt3 = ds.Tables[2];
                // Each logistics row becomes one LogisticsInfo; null dates become "", and null
                // transport ids and chassis counts become 0.
                result.LogisticsList = new List<LogisticsInfo>();
                foreach (DataRow row in dt3.Rows)
                {
                    result.LogisticsList.Add(new LogisticsInfo
                    {
                        TransportId = row["mst_transport_id"] != DBNull.Value ? Convert.ToInt32(row["mst_transport_id"]) : 0,
                        TransportName = row["transport_name"]?.ToString(),
                        TransportCode = row["transport_code"]?.ToString(),
                        ExpectedDeliveryDate = row["expected_delivery_date"] == DBNull.Value ? "" : Convert.ToDateTime(row["expected_delivery_date"]).ToString("yyyy-MM-dd"),
                        GoodsDescription = row["goods_description"]?.ToString(),
                        DispatchDate = row["dispatch_date"] == DBNull.Value ? "" : Convert.ToDateTime(row["dispatch_date"]).ToString("yyyy-MM-dd"),
                        DispatchStatus = row["dispatch_status"]?.ToString(),
                        TotalChassis = row["total_chassis"] != DBNull.Value ? Convert.ToInt32(row["total_chassis"]) : 0,
                        FirstChassisNo = row["first_chassis_no"]?.ToString(),
                        LastChassisNo = row["last_chassis_no"]?.ToString()
                    });
                }
            }
            catch (SqlException ex)
            {
                // A SqlException is wrapped with a database-specific message. This catch is listed
                // first because a SqlException would otherwise fall into the generic catch, and an
                // exception thrown from here is not caught by the generic catch below it.
                throw new Exception("Database error occurred while fetching purchase order dispatch data.", ex);
            }
            catch (Exception ex)
            {
                // Every other failure, including the invalid-structure exception above and
                // conversion errors from Convert calls, is wrapped with a generic message and the
                // original as inner exception.
                throw new Exception("An error occurred while processing dispatch order.", ex);
            }

            return result;
        }

        /// <summary>
        /// Saves a dispatch for one purchase order and reports the outcome through a DbResult
        /// instead of exceptions. StatusId is 1 only when the procedure returns a Success row, and
        /// -1 for a failure row, an empty result or any exception raised inside the try.
        /// </summary>
        public DbResult SaveDispatchOrder(DispatchOrder model)
        {
            var result = new DbResult();

            try
            {
                // Create table for chassis info
                var chassisTable = new DataTable();
                // Table-valued parameter columns are matched to dbo.udt_dispatch_chassis by
                // position, so the order and types of these six columns must follow that type.
                chassisTable.Columns.Add("model_id", typeof(int));
                chassisTable.Columns.Add("variant_id", typeof(int));
                chassisTable.Columns.Add("color", typeof(string));
                chassisTable.Columns.Add("fuel_type_id", typeof(int));
                chassisTable.Columns.Add("available_chassis", typeof(int));
                chassisTable.Columns.Add("dispatch_qty", typeof(int));

                // One row is added per purchase-order detail; a null PurchaseOrderDetails throws,
                // which the catch turns into StatusId -1.
                foreach (var detail in model.PurchaseOrderDetails)
                {
                    // The values go in the column order declared above; ColorId is placed in the
                    // string column color.
                    chassisTable.Rows.Add(detail.ModelId, detail.VariantId, detail.ColorId, detail.FuelTypeId, detail.AvailableChassis, detail.DispatchQty);
                }

                // Create table for logistics info
                var logisticsTable = new DataTable();
                // These four columns must likewise follow dbo.udt_dispatch_logistics in order and
                // type.
                logisticsTable.Columns.Add("TransportId", typeof(int));
                logisticsTable.Columns.Add("ExpectedDeliveryDate", typeof(DateTime));
                logisticsTable.Columns.Add("DispatchDate", typeof(DateTime));
                logisticsTable.Columns.Add("GoodsDescription", typeof(string));

                foreach (var logistics in model.LogisticsList)
                {
                    // Null or empty date text becomes DBNull; other text is parsed with
                    // Convert.ToDateTime under the current culture, so the yyyy-MM-dd text
                    // produced by GetPurchaseOrderDispatchData parses, while unparseable text
                    // throws and ends as StatusId -1 with the FormatException message. A null
                    // goods description is sent as an empty string.
                    logisticsTable.Rows.Add(
                        logistics.TransportId,
                        string.IsNullOrEmpty(logistics.ExpectedDeliveryDate) ? (object)DBNull.Value : Convert.ToDateTime(logistics.ExpectedDeliveryDate),
                        string.IsNullOrEmpty(logistics.DispatchDate) ? (object)DBNull.Value : Convert.ToDateTime(logistics.DispatchDate),
                        logistics.GoodsDescription ?? (object)""
                    );
                }

                // Unlike GetPurchaseOrderDispatchData, company, dealer and creator are taken from
                // the model, not the session, so the caller must set them on GeneralInfo. The
                // status is fixed to Dispatched on every save.
                DbParam[] parameters = new DbParam[]
                {
        new DbParam("@trn_purchase_order_id", model.GeneralInfo.TrnPurchaseOrderTractorId, SqlDbType.Int),
        new DbParam("@dispatch_date", model.GeneralInfo.DispatchDate, SqlDbType.Date),
        new DbParam("@created_by", model.GeneralInfo.CreatedBy, SqlDbType.Int),
        new DbParam("@adm_company_id", model.GeneralInfo.CompanyId, SqlDbType.Int),
        new DbParam("@adm_dealer_id", model.GeneralInfo.DealerId, SqlDbType.Int),
        new DbParam("@dispatch_status", "Dispatched", SqlDbType.VarChar),
        new DbParam("@chassis_list", chassisTable, SqlDbType.Structured) { TypeName = "dbo.udt_dispatch_chassis" },
        new DbParam("@logistics_list", logisticsTable, SqlDbType.Structured) { TypeName = "dbo.udt_dispatch_logistics" }
                };

                // The procedure is read through GetDataSet so that its reply row can be inspected
                // below.
                var ds = Db.GetDataSet("usp_save_dispatch", parameters);

                // StatusId is 1 when the returned row's MessageType is Success and -1 otherwise,
                // and Message carries that row's text. Only the first row is read.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    var row = ds.Tables[0].Rows[0];
                    string msgType = row["MessageType"].ToString();
                    string message = row["Message"].ToString();

                    result.Message = message;
                    result.StatusId = string.Equals(msgType, "Success", StringComparison.OrdinalIgnoreCase) ? 1 : -1;
                    return result;
                }

                // A call that returns no table or no row is treated as a failure with a fixed
                // message.
                result.Message = "No response from database.";
                result.StatusId = -1;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception's message, including a database error's text, is passed back to
                // the caller as the result message.
                result.Message = ex.Message;
                result.StatusId = -1;

                return result;
            }
        }

        /// <summary>
        /// Returns one page of dispatch orders, following the same pattern as the other list
        /// methods and reading the count from TotalCount in table 1.
        /// </summary>
        public IList<DispatchOrderDto> GetDispatchOrderListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            IList<DispatchOrderDto> dt = new List<DispatchOrderDto>();
            var roleCode = this.GetRoleCodeFromUserId(Common.Common.Session_UserId());

            // Null column filters become an empty dictionary, as in the other list methods.
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            DbParam[] parameters = new DbParam[]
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

            // Rows come from table 0 and are mapped by FillDispatchOrder.
            var dataset = Db.GetDataSet("usp_dispatch_order_list_paging_new", parameters);
            totalRecords = 0;

            if (dataset != null && dataset.Tables.Count > 0)
            {
                foreach (DataRow dr in dataset.Tables[0].Rows)
                {
                    dt.Add(FillDispatchOrder(dr));
                }

                if (dataset.Tables.Count > 1 && dataset.Tables[1].Rows.Count > 0)
                {
                    var countRow = dataset.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(countRow["TotalCount"]);
                }
            }

            return dt;
        }
        /// <summary>
        /// Maps one dispatch row. Dispatch and expected-delivery dates become "" when null and
        /// dd/MM/yyyy otherwise, while order_date goes straight through Db.ToDateTime. Status is
        /// read from dispatch_status.
        /// </summary>
        private DispatchOrderDto FillDispatchOrder(DataRow row)
        {
            return new DispatchOrderDto
            {
                Id = Db.ToInteger(row["id"]),
                PONumber = Db.ToString(row["doc_no"]),
                OrderDate = Db.ToDateTime(row["order_date"]).ToString("dd/MM/yyyy"),
                DispatchDate = row["dispatch_date"] == DBNull.Value ? "" : Db.ToDateTime(row["dispatch_date"]).ToString("dd/MM/yyyy"),
                ExpectedDeliveryDate = row["expected_delivery_date"] == DBNull.Value ? "" : Db.ToDateTime(row["expected_delivery_date"]).ToString("dd/MM/yyyy"),
                TransportName = Db.ToString(row["transport_name"]),
                GoodsDescription = Db.ToString(row["goods_description"]),
                Status = Db.ToString(row["dispatch_status"]),
                BranchName = Db.ToString(row["branch_name"])
            };
        }

        /// <summary>
        /// Returns one page of GRN list rows. It differs from GetVehicleGRNReportListServerSide in
        /// calling usp_vehicle_grn_list_paging_new and in also passing criteria.BranchId.
        /// </summary>
        public IList<GrnGridInformation> GetVehicleGRNListServerSide(CommonSearchCriteria criteria, out int totalRecords)
        {
            IList<GrnGridInformation> dt = new List<GrnGridInformation>();
            var roleCode = GetRoleCodeFromUserId(Common.Common.Session_UserId());
            // Null column filters become an empty dictionary before serializing.
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            DbParam[] parameters = new DbParam[]
            {
         new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
         new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
         new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
         new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
         new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),
         new DbParam("@branch_id", criteria.BranchId, SqlDbType.Int),
         new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
         new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
         new DbParam("@role", roleCode, SqlDbType.VarChar),
         new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
         new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
         new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar)
            };
            // The count is read from TotalCount in table 1, and totalRecords stays 0 when that
            // table is absent.
            var dataset = Db.GetDataSet("usp_vehicle_grn_list_paging_new", parameters);
            totalRecords = 0;

            if (dataset != null && dataset.Tables.Count > 0)
            {
                foreach (DataRow dr in dataset.Tables[0].Rows)
                {
                    dt.Add(FillGRNNew(dr));
                }
                if (dataset.Tables.Count > 1 && dataset.Tables[1].Rows.Count > 0)
                {
                    var countRow = dataset.Tables[1].Rows[0];
                    totalRecords = Db.ToInteger(countRow["TotalCount"]);
                }
            }
            return dt;
        }
        /// <summary>
        /// Maps one GRN list row with the same columns and formats as FillGRNReportNew: dd/MM/yyyy
        /// dates, decimal amounts and integer quantity.
        /// </summary>
        private GrnGridInformation FillGRNNew(DataRow row)
        {
            return new GrnGridInformation
            {
                Id = Db.ToInteger(row["id"]),
                GrnType = Db.ToString(row["grn_type"]),
                GrnNumber = Db.ToString(row["grn_number"]),
                GrnDate = Db.ToDateTime(row["grn_date"]).ToString("dd/MM/yyyy"),
                PartyType = Db.ToString(row["party_type"]),
                PartyName = Db.ToString(row["party_name"]),
                InvoiceNumber = Db.ToString(row["invoice_number"]),
                InvoiceDate = Db.ToDateTime(row["invoice_date"]).ToString("dd/MM/yyyy"),
                TransporterName = Db.ToString(row["transporter_name"]),
                VehicleNumber = Db.ToString(row["vehicle_number"]),
                TotalInvoiceAmount = Db.ToDecimal(row["total_invoice_amount"]),
                TotalTaxValue = Db.ToDecimal(row["total_tax_value"]),
                GrnStatus = Db.ToString(row["grn_status"]),
                VariantCode = Db.ToString(row["variant_code"]),
                VariantName = Db.ToString(row["variant_name"]),
                ModelName = Db.ToString(row["model_name"]),
                Colour = Db.ToString(row["color"]),
                Rate = Db.ToDecimal(row["rate"]),
                Quantity = Db.ToInteger(row["quantity"]),
                TotalPrice = Db.ToDecimal(row["total_price"]),
                VehicleCondition = Db.ToString(row["condition"]),
                VehicleStatus = Db.ToString(row["vehicle_status"]),
                Remarks = Db.ToString(row["remarks"]),
                Dealership = Db.ToString(row["dealership"]),
            };
        }

        #endregion

    }
}
