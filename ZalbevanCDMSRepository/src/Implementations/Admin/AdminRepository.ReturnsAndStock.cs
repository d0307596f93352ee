/*
 * Reads and writes goods received notes, vehicle returns, stock uploads and chassis or tractor
 * records through stored procedures, mapping result tables onto business models. Most methods add
 * the signed-in user, dealer, company and branch from `Common.Common` session helpers, so the
 * procedures scope their results to that context. The two search methods report problems through a
 * `Message` string and never throw, and `GetPOReturnReasons` returns an empty list instead. The
 * form-data methods wrap any failure in a new exception, while the paged list, save, delete,
 * chassis and tractor methods let database errors propagate. Paged list methods return their rows
 * and pass the total count back through an `out` parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {

        /// <summary>
        /// Pages through GRNs for the session context, with optional date-range and GRN-number
        /// filters. Table 0 rows must carry `result` and `message` columns as well as the GRN
        /// columns, and table 1 holds the total count. Every failure, including a missing column,
        /// ends up in `Message` instead of an exception, so callers must inspect `Message` to tell
        /// "no rows" from "error".
        /// </summary>
        public GRNSearchResult GetGRNSearchList(GRNSearchFilters filters, int pageIndex, int pageSize)
        {
            GRNSearchResult result = new GRNSearchResult();

            try
            {
                // Each empty or null filter string becomes `DBNull` rather than an empty string,
                // presumably so the procedure skips that filter. Dates travel as `VarChar`, so
                // their format is whatever the caller supplied.
                DbParam[] dbParams = new DbParam[] {
                    new DbParam("@user_id", Common.Common.Session_UserId(), SqlDbType.Int),              // 0
                    new DbParam("@branch_id", Common.Common.Session_BranchId(), SqlDbType.Int),          // 1
                    new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),          // 2
                    new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),        // 3
                    new DbParam("@from_date", !string.IsNullOrEmpty(filters.FromDate) ? filters.FromDate : (object)DBNull.Value, SqlDbType.VarChar), // 4
                    new DbParam("@to_date", !string.IsNullOrEmpty(filters.ToDate) ? filters.ToDate : (object)DBNull.Value, SqlDbType.VarChar),         // 5
                    new DbParam("@grn_number", !string.IsNullOrEmpty(filters.GrnNumber) ? filters.GrnNumber : (object)DBNull.Value, SqlDbType.VarChar), // 6
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),       // 7
                    new DbParam("@page_size", pageSize, SqlDbType.Int)          // 8
                };

                DataSet ds = Db.GetDataSet("usp_get_grn_search_list", dbParams);

                if (ds != null && ds.Tables.Count > 0)
                {
                    DataTable dt = ds.Tables[0];

                    // Check execution result
                    if (dt.Rows.Count > 0)
                    {
                        DataRow firstRow = dt.Rows[0];
                        // The procedure reports its status in-band: a `result` of zero or less in
                        // the first row means the call did not succeed, and the caller gets only
                        // that row's message with an empty list and `TotalRecords` left at its
                        // default.
                        int executionResult = Db.ToInteger(firstRow["result"]);
                        result.Message = Db.ToString(firstRow["message"]);

                        if (executionResult <= 0)
                        {
                            return result;
                        }

                        // Process GRN data
                        foreach (DataRow row in dt.Rows)
                        {
                            // Skip empty rows (like the "No data found" row)
                            if (row["grn_id"] != DBNull.Value)
                            {
                                result.GRNList.Add(new GRNSearchItem
                                {
                                    GRNId = Db.ToInteger(row["grn_id"]),
                                    GRNNumber = Db.ToString(row["grn_number"]),
                                    GRNDate = Db.ToString(row["grn_date"])
                                });
                            }
                        }

                        // Second result set contains the total count
                        if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                        {
                            // A missing or empty second table leaves `TotalRecords` untouched, so
                            // pagers would see the model's default count.
                            result.TotalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalRecords"]);
                        }

                        // Get success message from last row if available
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // The last row's message replaces the first row's only when its
                            // `result` is exactly 1. With a single row, first and last are the
                            // same row and the message does not change.
                            DataRow lastRow = dt.Rows[dt.Rows.Count - 1];
                            if (Db.ToInteger(lastRow["result"]) == 1)
                            {
                                result.Message = Db.ToString(lastRow["message"]);
                            }
                        }
                    }
                    else
                    {
                        result.Message = "No GRN records found";
                    }
                }
                else
                {
                    result.Message = "No data returned from search";
                }
            }
            catch (Exception ex)
            {
                // Swallowing the exception here means callers never see a stack trace; only
                // `ex.Message` is kept, prefixed for display.
                result.Message = "Error occurred while searching GRNs: " + ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Retrieves vehicle GRN data with multiple line items from the database
        /// </summary>
        /// <param name="grnNumber">GRN number to retrieve</param>
        /// <returns>VehicleGRNViewModel populated with data from database</returns>
        public VehicleGRNViewModel GetVehicleFormData(string grnNumber)
        {
            VehicleGRNViewModel viewModel = new VehicleGRNViewModel();

            try
            {
                // Create database parameters
                DbParam[] prams = new DbParam[3];
                prams[0] = new DbParam("@GRNNumber", grnNumber, SqlDbType.VarChar);
                prams[1] = new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int);
                prams[2] = new DbParam("@BranchId", Common.Common.Session_BranchId(), SqlDbType.Int);

                // Execute stored procedure using Db.GetDataSet
                DataSet ds = Db.GetDataSet("usp_get_vehicle_form_data", prams);

                // Check if data retrieval was successful
                if (ds != null && ds.Tables.Count >= 2)
                {
                    // First table contains GRN header information
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row of the header table is used; extra rows are ignored.
                        DataRow dr = ds.Tables[0].Rows[0];
                        viewModel.Header = new VehicleGRNHeaderModel
                        {
                            GRNNumber = Db.ToString(dr["grn_number"]),
                            GRNDate = Convert.ToDateTime(dr["grn_date"]).ToString("dd/MM/yyyy"),
                            InvoiceNo = Db.ToString(dr["invoice_no"]),
                            InvoiceDate = Convert.ToDateTime(dr["invoice_date"]).ToString("dd/MM/yyyy"),
                            InvoiceAmount = Db.ToDecimal(dr["invoice_amount"]),
                            InwardTaxAmount = Db.ToDecimal(dr["inward_tax_amount"]),
                            TotalQty = Db.ToInteger(dr["total_qty"]),
                            OrderInvoiceReference = Db.ToString(dr["order_invoice_reference"]),
                            GrandTotal = Db.ToDecimal(dr["grand_total"]),
                            TransportName = Db.ToString(dr["transport_name"]),
                            VehicleNo = Db.ToString(dr["vehicle_no"]),
                            InwardId = Db.ToInt(dr["inward_id"]),
                            LRNumber = Db.ToString(dr["lr_number"])
                        };
                    }

                    // Second table contains GRN line item details
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        // Line items are appended to the existing `Details` collection, in the
                        // order the procedure returns them.
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            var detail = new VehicleGRNDetailModel
                            {
                                Id = Db.ToInteger(dr["trn_inward_line_id"]),
                                VariantCode = Db.ToString(dr["variant_code"]),
                                VariantName = Db.ToString(dr["variant_name"]),
                                ModelName = Db.ToString(dr["model_name"]),
                                Color = Db.ToString(dr["color"]),
                                Rate = Db.ToDecimal(dr["rate"]),
                                Quantity = Db.ToInteger(dr["quantity"]),
                                TotalPrice = Db.ToDecimal(dr["total_price"]),
                                SerialNo = Db.ToString(dr["serial_no"]),
                                EngineNo = Db.ToString(dr["engine_no"]),
                                HSNCode = Db.ToString(dr["hsn_code"]),
                                QtyAccepted = Db.ToInteger(dr["qty_accepted"]),
                                QtyShort = Db.ToInteger(dr["qty_short"]),
                                QtyExcess = Db.ToInteger(dr["qty_excess"]),
                                DiscountPercent = Db.ToDecimal(dr["discount_percent"]),
                                ChargePercent = Db.ToDecimal(dr["charge_percent"]),
                                LineNetAmount = Db.ToDecimal(dr["line_net_amount"]),
                                TaxPercent = Db.ToDecimal(dr["tax_percent"]),
                                TaxAmount = Db.ToDecimal(dr["tax_amount"])
                            };

                            viewModel.Details.Add(detail);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error retrieving vehicle GRN data from database", ex);
            }

            return viewModel;
        }

        /// <summary>
        /// Returns the return-reason lookup list for the session context. Any exception is
        /// swallowed and yields whatever was added before the failure, usually an empty list, so
        /// callers cannot tell an error from an empty lookup.
        /// </summary>
        public IList<PoReturnReason> GetPOReturnReasons()
        {
            List<PoReturnReason> reasons = new List<PoReturnReason>();

            try
            {
                DbParam[] dbParams = new DbParam[]
                {
                    new DbParam("@user_id", Common.Common.Session_UserId(), SqlDbType.Int),
                    new DbParam("@branch_id", Common.Common.Session_BranchId(), SqlDbType.Int),
                    new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),
                    new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int)
                };

                DataSet ds = Db.GetDataSet("usp_get_po_return_reasons", dbParams);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        reasons.Add(new PoReturnReason
                        {
                            Id = Db.ToInteger(row["Id"]),
                            Name = Db.ToString(row["Name"])
                        });
                    }
                }
            }
            catch (Exception)
            {
                // Returning empty list on error
            }

            return reasons;
        }

        /// <summary>
        /// Saves a vehicle return against an inward transaction and returns what `Db.Insert`
        /// returns for the procedure. There is no try/catch, so database errors surface to the
        /// caller.
        /// </summary>
        public int SaveVehicleReturn(VehicleReturnViewModel model)
        {
            DbParam[] prams = new DbParam[]
            {
                new DbParam("@TrnInwardId", model.TrnInwardId, SqlDbType.Int),
                new DbParam("@ReturnDate", DateTime.ParseExact(model.ReturnDate, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture), SqlDbType.DateTime),
                new DbParam("@ReturnStatus", model.ReturnStatus, SqlDbType.VarChar),
                new DbParam("@ReturnReasonId", model.ReturnReasonId, SqlDbType.Int),
                new DbParam("@Remarks", model.Remarks, SqlDbType.VarChar),
                new DbParam("@Condition", model.Condition, SqlDbType.VarChar),
                new DbParam("@AdmUserId", Common.Common.Session_UserId(), SqlDbType.Int),
                new DbParam("@AdmDealerId", Common.Common.Session_DealerId(), SqlDbType.Int),
                new DbParam("@AdmCompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int)
            };

            return Db.Insert("sp_SaveVehicleReturn", prams, true);
        }
        /// <summary>
        /// Mirrors `GetGRNSearchList` for return numbers: the same in-band `result`/`message`
        /// protocol, the same `DBNull` filter mapping, and the same count from the second table.
        /// Rows are keyed on an `id` column instead of `grn_id`.
        /// </summary>
        public POReturnSearchResult GetReturnSearchList(ReturnSearchFilters filters, int pageIndex, int pageSize)
        {
            POReturnSearchResult result = new POReturnSearchResult();

            try
            {

                DbParam[] dbParams = new DbParam[] {
                    new DbParam("@user_id", Common.Common.Session_UserId(), SqlDbType.Int),              // 0
                    new DbParam("@branch_id", Common.Common.Session_BranchId(), SqlDbType.Int),          // 1
                    new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int),          // 2
                    new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int),        // 3
                    new DbParam("@from_date", !string.IsNullOrEmpty(filters.FromDate) ? filters.FromDate : (object)DBNull.Value, SqlDbType.VarChar), // 4
                    new DbParam("@to_date", !string.IsNullOrEmpty(filters.ToDate) ? filters.ToDate : (object)DBNull.Value, SqlDbType.VarChar),         // 5
                    new DbParam("@return_number", !string.IsNullOrEmpty(filters.ReturnNo) ? filters.ReturnNo : (object)DBNull.Value, SqlDbType.VarChar), // 6
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),       // 7
                    new DbParam("@page_size", pageSize, SqlDbType.Int)          // 8
                };

                DataSet ds = Db.GetDataSet("usp_get_return_search_list", dbParams);

                if (ds != null && ds.Tables.Count > 0)
                {
                    DataTable dt = ds.Tables[0];

                    // Check execution result
                    if (dt.Rows.Count > 0)
                    {
                        DataRow firstRow = dt.Rows[0];
                        int executionResult = Db.ToInteger(firstRow["result"]);
                        result.Message = Db.ToString(firstRow["message"]);

                        // A non-positive status in the first row stops processing; `ReturnNoList`
                        // stays empty and only that row's message is returned.
                        if (executionResult <= 0)
                        {
                            return result;
                        }

                        // Process return data
                        foreach (DataRow row in dt.Rows)
                        {
                            // Skip empty rows (like the "No data found" row)
                            if (row["id"] != DBNull.Value)
                            {
                                result.ReturnNoList.Add(new POReturnSearchItem
                                {
                                    Id = Db.ToInteger(row["id"]),
                                    ReturnNumber = Db.ToString(row["return_number"]),
                                    ReturnDate = Db.ToString(row["return_date"])
                                });
                            }
                        }

                        // Second result set contains the total count
                        if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                        {
                            result.TotalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalRecords"]);
                        }

                        // Get success message from last row if available
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // The message is overridden only when the final row reports a `result`
                            // of exactly 1.
                            DataRow lastRow = dt.Rows[dt.Rows.Count - 1];
                            if (Db.ToInteger(lastRow["result"]) == 1)
                            {
                                result.Message = Db.ToString(lastRow["message"]);
                            }
                        }
                    }
                    else
                    {
                        result.Message = "No Return records found";
                    }
                }
                else
                {
                    result.Message = "No data returned from search";
                }
            }
            catch (Exception ex)
            {
                result.Message = "Error occurred while searching Return numbers: " + ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Loads a saved vehicle return's header and lines by return id, scoped to the session
        /// company and branch. As with `GetVehicleFormData`, fewer than two tables gives an empty
        /// model, and failures are rethrown wrapped.
        /// </summary>
        public VehicleReturnFormModel GetVehicleReturnFormData(int returnId)
        {
            VehicleReturnFormModel viewModel = new VehicleReturnFormModel();

            try
            {
                DbParam[] prams = new DbParam[3];
                prams[0] = new DbParam("@ReturnId", returnId, SqlDbType.Int);
                prams[1] = new DbParam("@CompanyId", Common.Common.Session_CompanyId(), SqlDbType.Int);
                prams[2] = new DbParam("@BranchId", Common.Common.Session_BranchId(), SqlDbType.Int);

                DataSet ds = Db.GetDataSet("usp_get_vehicle_return_form_data", prams);

                if (ds != null && ds.Tables.Count >= 2)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds.Tables[0].Rows[0];
                        // Return, GRN and invoice dates are converted and reformatted, so a null
                        // in any of them throws and aborts the whole load. Dispatch and LR dates
                        // are copied as the procedure's own text without conversion.
                        viewModel.Header = new VehicleReturnHeaderModel
                        {
                            ReturnId = Db.ToInteger(dr["id"]),
                            ReturnNumber = Db.ToString(dr["return_no"]),
                            ReturnDate = Convert.ToDateTime(dr["return_date"]).ToString("dd/MM/yyyy"),
                            GRNNumber = Db.ToString(dr["grn_number"]),
                            GRNDate = Convert.ToDateTime(dr["grn_date"]).ToString("dd/MM/yyyy"),
                            InvoiceNo = Db.ToString(dr["invoice_no"]),
                            InvoiceDate = Convert.ToDateTime(dr["invoice_date"]).ToString("dd/MM/yyyy"),
                            DispatchDate = Db.ToString(dr["dispatch_date"]),
                            TransportName = Db.ToString(dr["transport_name"]),
                            ReturnStatus = Db.ToString(dr["return_status"]),
                            LRNumber = Db.ToString(dr["lr_number"]),
                            LRDate = Db.ToString(dr["lr_date"]),
                            ReturnReason = Db.ToInt(dr["return_reason"]),
                            DealerName = Db.ToString(dr["DealerName"]),
                            DealerCode = Db.ToString(dr["DealerCode"]),
                            DealerMobile = Db.ToString(dr["DealerMobile"]),
                            Reason = Db.ToString(dr["Reason"])
                        };
                    }

                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            // The chassis number is taken from the `serial_no` column, the same
                            // column that `GetVehicleFormData` exposes as `SerialNo`.
                            viewModel.Details.Add(new VehicleReturnDetailModel
                            {
                                Id = Db.ToInteger(dr["trn_inward_line_id"]),
                                VariantCode = Db.ToString(dr["variant_code"]),
                                VariantName = Db.ToString(dr["variant_name"]),
                                ModelName = Db.ToString(dr["model_name"]),
                                Color = Db.ToString(dr["color"]),
                                ChasisNo = Db.ToString(dr["serial_no"]),
                                EngineNo = Db.ToString(dr["engine_no"]),
                                Rate = Db.ToDecimal(dr["rate"]),
                                Quantity = Db.ToInteger(dr["quantity"]),
                                TotalPrice = Db.ToDecimal(dr["total_price"]),
                                TaxPercent = Db.ToDecimal(dr["tax_percent"]),
                                TaxAmount = Db.ToDecimal(dr["tax_amount"]),
                                NetAmount = Db.ToDecimal(dr["net_amount"]),
                                Condition = Db.ToString(dr["condition"]),
                                Remarks = Db.ToString(dr["remarks"])
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error retrieving vehicle return data from database", ex);
            }

            return viewModel;
        }

        /// <summary>
        /// Returns one page of vehicle returns for the grid, filtered by a free-text search string
        /// and by the session company and dealer. A role code looked up for the session user is
        /// also passed to the procedure. No exception handling is done here; procedure or mapping
        /// errors propagate.
        /// </summary>
        public List<VehicleReturnGridDetail> GetVehicleReturnList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            List<VehicleReturnGridDetail> list = new List<VehicleReturnGridDetail>();
            string roleName = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            DbParam[] prams = new DbParam[6];
            prams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            prams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            prams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            prams[3] = new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int);
            prams[4] = new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int);
            prams[5] = new DbParam("@role", roleName, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_vehicle_return_list_paging", prams);

            // The `out` parameter must be assigned on every path, so it is zeroed before the
            // result check. Fewer than two tables returns an empty list with a count of 0.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dtRow in ds.Tables[0].Rows)
                {
                    list.Add(FillVehicleReturn(dtRow));
                }

                // The total count is read from the first row of the second table. If that table
                // has no rows, `Rows[0]` throws instead of leaving the count at 0.
                DataRow dtCountRow = ds.Tables[1].Rows[0];
                if (dtCountRow != null)
                {
                    recordsCount = Db.ToInteger(dtCountRow["count"]);
                }
            }

            return list;
        }

        /// <summary>
        /// Maps one grid row. `return_date` is converted to `DateTime` and reformatted to
        /// day/month/year, so a null there throws, while every other column goes through the `Db`
        /// helpers.
        /// </summary>
        private VehicleReturnGridDetail FillVehicleReturn(DataRow row)
        {
            return new VehicleReturnGridDetail
            {
                Id = Db.ToInteger(row["id"]),
                ReturnNo = Db.ToString(row["return_no"]),
                ReturnDate = Convert.ToDateTime(row["return_date"]).ToString("dd/MM/yyyy"),
                ReturnStatus = Db.ToString(row["return_status"]),
                ReturnReason = Db.ToString(row["return_reason"]),
                Remarks = Db.ToString(row["remarks"]),
                DealerCode = Db.ToString(row["dealer_code"]),
                DealerName = Db.ToString(row["dealer_name"]),
                GRNNo = Db.ToString(row["grn_no"]),
                LRNo = Db.ToString(row["lr_no"]),
                Transport = Db.ToString(row["transport"])
            };
        }

        /// <summary>
        /// Deletes a vehicle return by id, passing the session company, user and dealer plus the
        /// current UTC time to the procedure. It returns `Db.Insert`'s result.
        /// </summary>
        public int DeleteReturn(int id)
        {
            DbParam[] prams = new DbParam[5];
            prams[0] = new DbParam("@Id", id, SqlDbType.Int);
            prams[1] = new DbParam("@Company_Id", Common.Common.Session_CompanyId(), SqlDbType.Int);
            prams[2] = new DbParam("@User_Id", Common.Common.Session_UserId(), SqlDbType.Int);
            prams[3] = new DbParam("@Dealer_Id", Common.Common.Session_DealerId(), SqlDbType.Int);
            prams[4] = new DbParam("@Curr_Time", System.DateTime.UtcNow, SqlDbType.DateTime);
            return Db.Insert("sp_delete_vehicle_return", prams, true);
        }

        /// <summary>
        /// Bulk-loads uploaded stock rows through a table-valued parameter and returns the
        /// procedure's insert, update, skip, duplicate and invalid counts. An empty list still
        /// calls the procedure, with a zero-row table.
        /// </summary>
        public StockUploadResult UploadStock(List<StockUploadModel> stockList)
        {
            StockUploadResult objStockUploadResult = new StockUploadResult();

            try
            {
                // Create DataTable with the correct column types
                DataTable dtStock = new DataTable();
                // `Rows.Add` below fills columns by position, so this column order and these types
                // must match the `@Stocks` table type expected by the procedure. Reordering or
                // adding a column here without changing the row values below shifts every value
                // into the wrong column.
                dtStock.Columns.Add("variant_code", typeof(string));
                dtStock.Columns.Add("variant_name", typeof(string));
                dtStock.Columns.Add("model_name", typeof(string));
                dtStock.Columns.Add("color", typeof(string));
                dtStock.Columns.Add("quantity_sold", typeof(int));
                dtStock.Columns.Add("quantity_in_stock", typeof(int));
                dtStock.Columns.Add("adm_dealer_id", typeof(int));
                dtStock.Columns.Add("adm_company_id", typeof(int));
                dtStock.Columns.Add("branch_id", typeof(int));
                dtStock.Columns.Add("c_by", typeof(int));
                dtStock.Columns.Add("is_active", typeof(string));



                // Populate the DataTable from the stock list
                foreach (var row in stockList)
                {
                    // Dealer, company, branch and user come from the session rather than from the
                    // upload, so every row is stamped with the current user's context whatever the
                    // file contained.
                    dtStock.Rows.Add(row.VariantCode, row.VariantName, row.ModelName, row.Color,
                        row.QuantitySold, row.QuantityInStock,
                        Common.Common.Session_DealerId(),
                        Common.Common.Session_CompanyId(),
                        Common.Common.Session_BranchId(),
                        Common.Common.Session_UserId(),
                        row.IsActive);
                }

                // Execute the stored procedure to insert data into the database
                DataSet ds = Db.GetDataSetBulk("usp_mst_stockcsv_ins_upd", dtStock, "@Stocks");
                // If no dataset or no summary row comes back, the result keeps its default counts
                // and the call still appears to succeed.
                if (ds != null)
                {
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds.Tables[0].Rows[0];

                        objStockUploadResult.Inserted = Db.ToInteger(dr["Inserted"]);
                        objStockUploadResult.Updated = Db.ToInteger(dr["Updated"]);
                        objStockUploadResult.Skipped = Db.ToInteger(dr["Skipped"]);
                        objStockUploadResult.DuplicateName = Db.ToInteger(dr["Duplicate"]);
                        objStockUploadResult.InvalidRecordNumber = Db.ToInteger(dr["InvalidRecordNumber"]);
                        objStockUploadResult.ErrorMessage = Db.ToString(dr["ErrorMessage"]);
                    }
                }


            }
            catch (Exception ex)
            {
                // Log error with timestamp and details
                Console.WriteLine($"Error in Upload Stock at {DateTime.Now}: {ex.Message}");
                // The inner exception's message is written as well, because wrapped exceptions
                // often carry the underlying database error only in `InnerException`.
                if (ex.InnerException != null)
                    Console.WriteLine($"Inner Exception: {ex.InnerException.Message}");
                throw; // Rethrow to preserve the original stack trace
            }

            return objStockUploadResult;
        }

        /// <summary>
        /// Returns one page of stock rows for the grid. The parameters match `GetVehicleReturnList`
        /// with the session branch added, so results are narrowed to that branch as well as the
        /// company, dealer and role.
        /// </summary>
        public List<StockGridInformation> GetStockList(int pageIndex, int pageSize, string filter, out int recordsCount)
        {
            List<StockGridInformation> list = new List<StockGridInformation>();
            string Role = GetRoleCodeFromUserId(Common.Common.Session_UserId());

            DbParam[] prams = new DbParam[7];
            prams[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            prams[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            prams[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            prams[3] = new DbParam("@company_id", Common.Common.Session_CompanyId(), SqlDbType.Int);
            prams[4] = new DbParam("@dealer_id", Common.Common.Session_DealerId(), SqlDbType.Int);
            prams[5] = new DbParam("@branch_id", Common.Common.Session_BranchId(), SqlDbType.Int);
            prams[6] = new DbParam("@role", Role, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_vehicle_stock_list_paging", prams);

            recordsCount = 0;
            // The count is 0 unless at least two tables come back. The count table must then
            // contain a row, or `Rows[0]` throws.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dtRow in ds.Tables[0].Rows)
                {
                    list.Add(FillStock(dtRow));
                }

                DataRow dtCountRow = ds.Tables[1].Rows[0];
                if (dtCountRow != null)
                {
                    recordsCount = Db.ToInteger(dtCountRow["count"]);
                }
            }

            return list;
        }

        /// <summary>
        /// Maps one stock grid row. These column names are PascalCase, unlike the snake_case
        /// columns used by the return list, so the two mappers are not interchangeable.
        /// </summary>
        private StockGridInformation FillStock(DataRow dtRow)
        {
            return new StockGridInformation
            {
                Id = Db.ToInteger(dtRow["Id"]),
                VariantCode = Db.ToString(dtRow["VariantCode"]),
                VariantName = Db.ToString(dtRow["VariantName"]),
                ModelName = Db.ToString(dtRow["ModelName"]),
                Color = Db.ToString(dtRow["Color"]),
                QuantitySold = Db.ToInteger(dtRow["QuantitySold"]),
                QuantityInStock = Db.ToInteger(dtRow["QuantityInStock"]),
                DealerCode = Db.ToString(dtRow["DealerCode"]),
                DealerName = Db.ToString(dtRow["DealerName"]),
                Branch = Db.ToString(dtRow["Branch"])
            };
        }

        /// <summary>
        /// Deletes a stock record by id with the same session and UTC-time parameters as
        /// `DeleteReturn`, and returns `Db.Insert`'s result.
        /// </summary>
        public int DeleteStock(int id)
        {
            DbParam[] prams = new DbParam[5];
            prams[0] = new DbParam("@Id", id, SqlDbType.Int);
            prams[1] = new DbParam("@Company_Id", Common.Common.Session_CompanyId(), SqlDbType.Int);
            prams[2] = new DbParam("@User_Id", Common.Common.Session_UserId(), SqlDbType.Int);
            prams[3] = new DbParam("@Dealer_Id", Common.Common.Session_DealerId(), SqlDbType.Int);
            prams[4] = new DbParam("@Curr_Time", System.DateTime.UtcNow, SqlDbType.DateTime);
            return Db.Insert("sp_delete_stock", prams, true);
        }


        /// <summary>
        /// Asks the procedure to generate chassis records for a purchase order and returns them.
        /// Unlike most methods here, dealer, company, branch and creator come from the request, not
        /// the session, so the caller is responsible for supplying the correct context.
        /// </summary>
        public IList<ChassisResponse> GenerateChassisForPO(GenerateChassisRequest request)
        {
            var chassisList = new List<ChassisResponse>();

            DbParam[] prams = new DbParam[8];
            // `request.PurchaseOrderId` is sent as the tractor purchase order id parameter; the
            // procedure receives it under that name.
            prams[0] = new DbParam("@PurchaseOrderTractorId", request.PurchaseOrderId, SqlDbType.Int);
            prams[1] = new DbParam("@PlantCode", request.PlantCode, SqlDbType.VarChar);
            prams[2] = new DbParam("@MfgYear", request.MfgYear, SqlDbType.Int);
            prams[3] = new DbParam("@MfgMon", request.MfgMonth, SqlDbType.Int);
            prams[4] = new DbParam("@CreatedBy", request.CreatedBy, SqlDbType.Int);
            prams[5] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            prams[6] = new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int);
            prams[7] = new DbParam("@adm_branch_id", request.BranchId, SqlDbType.Int);

            var dt = Db.GetDataTable("usp_Generate_Chassis_For_PO", prams);

            // `Convert.ToInt32` and `Convert.ToDateTime` throw on `DBNull`, so a null in any
            // numeric or time column aborts the whole list. A null string column becomes an empty
            // string through `ToString()`.
            foreach (DataRow row in dt.Rows)
            {
                chassisList.Add(new ChassisResponse
                {
                    SapTractorMstId = Convert.ToInt32(row["sap_tractor_mst_id"]),
                    ChassisNo = row["chasis_no"].ToString(),
                    VariantId = Convert.ToInt32(row["VariantId"]),
                    Color = row["Color"].ToString(),
                    DealerId = Convert.ToInt32(row["dealer_id"]),
                    PurchaseOrderTractorId = Convert.ToInt32(row["purchase_order_tractor_id"]),
                    YearId = Convert.ToInt32(row["year_id"]),
                    Status = row["status"].ToString(),
                    CreatedTime = Convert.ToDateTime(row["c_time"])
                });
            }

            return chassisList;
        }

        /// <summary>
        /// Fetches tractor master rows in a date range, optionally narrowed by dealer and company,
        /// and maps each row with `FillSAPTractor`. `dealerId` defaults to 0 and is always sent as
        /// a number, while a null `companyId` is sent as `DBNull`.
        /// </summary>
        public IList<SAPTractorMSTDto> GetSAPTractorList(DateTime? fromDate, DateTime? toDate, int dealerId = 0, int? companyId = null)
        {
            IList<SAPTractorMSTDto> list = new List<SAPTractorMSTDto>();

            // Prepare DB parameters
            DbParam[] prams = new DbParam[4];
            // Nullable dates are passed through as they are, so an open-ended range relies on how
            // `DbParam` and the procedure handle a null value.
            prams[0] = new DbParam("@FromDate", fromDate, SqlDbType.Date);
            prams[1] = new DbParam("@ToDate", toDate, SqlDbType.Date);
            prams[2] = new DbParam("@DealerId", dealerId, SqlDbType.Int);
            // The cast to `object` is needed so the null-coalescing operator can fall back to
            // `DBNull.Value`, which has a different type from `int?`.
            prams[3] = new DbParam("@CompanyId", (object)companyId ?? DBNull.Value, SqlDbType.Int);

            // Execute stored procedure
            DataSet ds = Db.GetDataSet("USP_Get_SAP_Tractor_MST", prams);

            // Map result set
            if (ds != null && ds.Tables.Count > 0)
            {
                // Only the first result table is mapped; any other tables the procedure returns
                // are ignored.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    list.Add(FillSAPTractor(row));
                }
            }

            return list;
        }
    }
}
