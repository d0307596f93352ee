/*
 * Reads and saves spare-part lapse orders, back orders, goods received, purchase returns, invoices
 * and sale returns by calling stored procedures through the Db helper. Each read method builds a
 * DbParam array from the request, calls Db.GetDataSet, maps header rows into model objects, and
 * attaches line items found by filtering a later result table on the header's id with
 * DataTable.Select. The two save methods pack the request lines into a DataTable sent as a
 * structured (table-valued) parameter, then read one result row back. Every method returns null
 * rather than an empty list when no usable rows come back. The ref output, where present, receives
 * the procedure's "result" value and is left at the caller's value when no rows are returned at
 * all.
 */
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    public partial class SparesRepository : ISparesRepository
    {
        /// <summary>
        /// Returns lapse orders with their lines: header rows come from table 0 and line rows from
        /// table 1, linked by purchase_order_id. There is no status column here, so the list itself
        /// is the only signal, and it is null when no header rows are found.
        /// </summary>
        public List<M_LapseOrder> GetLapseOrders(M_Get_LapseOrder request)
        {
            List<M_LapseOrder> response = null;

            // Parameter names must match the procedure's own; is_machinery is sent as text, while
            // the order date is typed as DateTime.
            DbParam[] dbParams = {
                                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                                    new DbParam("@order_date", request.OrderDate, SqlDbType.DateTime),
                                    new DbParam("@order_no", request.OrderNo, SqlDbType.VarChar),
                                    new DbParam("@is_machinery", request.is_machinery, SqlDbType.VarChar),
                                };

            DataSet dsResult = Db.GetDataSet("usp_api_spare_get_lapse_orders", dbParams);
            // A null DataSet, a DataSet with no tables, or an empty first table all give a null
            // result, so callers must check for null before iterating.
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                response = new List<M_LapseOrder>();
                foreach (DataRow row in dsResult.Tables[0].Rows)
                {
                    M_LapseOrder tran = new M_LapseOrder();
                    // OrderId is read first because the line lookup below filters table 1 by this
                    // value.
                    tran.OrderId = Db.ToInteger(row["trn_purchase_order_id"]);
                    tran.OrderNo = Db.ToString(row["doc_no"]);
                    tran.OrderType = Db.ToString(row["order_type"]);
                    tran.OrderTypeName = Db.ToString(row["order_type_name"]);
                    // The date is carried as the text Db.ToString produces, so any formatting
                    // comes from that helper, not from this method.
                    tran.OrderDate = Db.ToString(row["order_date"]);
                    tran.TransportType = Db.ToInteger(row["transport_type"]);
                    tran.TransportTypeName = Db.ToString(row["transport_type_name"]);
                    tran.VendorId = Db.ToInteger(row["vendor_id"]);
                    tran.VendorName = Db.ToString(row["vendor_name"]);
                    tran.GrandTotal = Db.ToDecimal(row["grand_total"]);
                    tran.TotalLines = Db.ToInteger(row["total_lines"]);
                    tran.TotalQty = Db.ToInteger(row["total_qty"]);
                    tran.ChasisNumber = Db.ToString(row["chasis_no"]);
                    tran.SAPOrderNo = Db.ToString(row["sap_order_no"]);
                    tran.LapseQty = Db.ToInteger(row["lapse_qty"]);
                    tran.ReceivedQty = Db.ToInteger(row["received_qty"]);
                    tran.is_machinery = Db.ToString(row["is_machinery"]);

                    // Builds a DataTable filter expression per header; for example, OrderId 42
                    // gives "purchase_order_id=42" and returns only the line rows of that order.
                    // Each call scans table 1 again, so the work grows with headers times lines.
                    DataRow[] lineRows = dsResult.Tables[1].Select(string.Format("purchase_order_id={0}", tran.OrderId));
                    // A header with no matching lines is still added to the result; it simply gets
                    // no lines appended.
                    if (lineRows != null && lineRows.Any())
                    {
                        foreach (DataRow lineRow in lineRows)
                        {
                            M_SpareOrderLine line = new M_SpareOrderLine();
                            // The line fields are read by column name, so the procedure must
                            // return every one of these columns, including the lapse ones, or the
                            // indexer throws.
                            line.LapseId = Db.ToInteger(lineRow["lapse_id"]);
                            line.MaterialId = Db.ToInteger(lineRow["material_id"]);
                            line.Code = Db.ToString(lineRow["material_code"]);
                            line.Name = Db.ToString(lineRow["material_name"]);
                            line.Description = Db.ToString(lineRow["material_description"]);
                            line.Qty = Db.ToInteger(lineRow["qty"]);
                            line.NDP = Db.ToDecimal(lineRow["ndp"]);
                            line.SellPrice = Db.ToDecimal(lineRow["sellprice"]);
                            line.MRP = Db.ToDecimal(lineRow["mrp"]);
                            line.VendorName = Db.ToString(lineRow["vendor_name"]);
                            line.NetAmount = Db.ToDecimal(lineRow["line_net_amount"]);
                            line.MOQ = Db.ToInteger(lineRow["min_order_qty"]);
                            line.Stock = Db.ToInteger(lineRow["stock_units"]);
                            line.LapseQty = Db.ToInteger(lineRow["lapse_qty"]);
                            line.LapseAmount = Db.ToDecimal(lineRow["lapse_amount"]);
                            tran.LineItems.Add(line);
                        }
                    }
                    // Headers keep the order in which the procedure returned them in table 0.
                    response.Add(tran);
                }
            }
            return response;
        }

        /// <summary>
        /// Returns back orders with the same mapping as GetLapseOrders, including the lapse and
        /// received quantities, so this procedure must return the same table layout and column
        /// names. It differs only in which procedure is called.
        /// </summary>
        public List<M_BackOrder> GetBackOrders(M_Get_BackOrder request)
        {
            List<M_BackOrder> response = null;

            DbParam[] dbParams = {
                                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                                    new DbParam("@order_date", request.OrderDate, SqlDbType.DateTime),
                                    new DbParam("@order_no", request.OrderNo, SqlDbType.VarChar),
                                    new DbParam("@is_machinery", request.is_machinery, SqlDbType.VarChar),
                                };

            // The same request fields and parameter names as the lapse query are sent, so both
            // procedures share one signature.
            DataSet dsResult = Db.GetDataSet("usp_api_spare_get_back_orders", dbParams);
            // No rows in table 0 leaves the response null, exactly as in the lapse query.
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                response = new List<M_BackOrder>();
                foreach (DataRow row in dsResult.Tables[0].Rows)
                {
                    M_BackOrder tran = new M_BackOrder();
                    tran.OrderId = Db.ToInteger(row["trn_purchase_order_id"]);
                    tran.OrderNo = Db.ToString(row["doc_no"]);
                    tran.OrderType = Db.ToString(row["order_type"]);
                    tran.OrderTypeName = Db.ToString(row["order_type_name"]);
                    tran.OrderDate = Db.ToString(row["order_date"]);
                    tran.TransportType = Db.ToInteger(row["transport_type"]);
                    tran.TransportTypeName = Db.ToString(row["transport_type_name"]);
                    tran.VendorId = Db.ToInteger(row["vendor_id"]);
                    tran.VendorName = Db.ToString(row["vendor_name"]);
                    tran.GrandTotal = Db.ToDecimal(row["grand_total"]);
                    tran.TotalLines = Db.ToInteger(row["total_lines"]);
                    tran.TotalQty = Db.ToInteger(row["total_qty"]);
                    tran.ChasisNumber = Db.ToString(row["chasis_no"]);
                    tran.SAPOrderNo = Db.ToString(row["sap_order_no"]);
                    tran.LapseQty = Db.ToInteger(row["lapse_qty"]);
                    tran.ReceivedQty = Db.ToInteger(row["received_qty"]);
                    tran.is_machinery = Db.ToString(row["is_machinery"]);

                    // Lines are linked to their back order through purchase_order_id in table 1,
                    // as in the lapse query.
                    DataRow[] lineRows = dsResult.Tables[1].Select(string.Format("purchase_order_id={0}", tran.OrderId));
                    if (lineRows != null && lineRows.Any())
                    {
                        foreach (DataRow lineRow in lineRows)
                        {
                            M_SpareOrderLine line = new M_SpareOrderLine();
                            // The line model is shared with lapse orders, so LapseId and the lapse
                            // quantity and amount are filled here as well.
                            line.LapseId = Db.ToInteger(lineRow["lapse_id"]);
                            line.MaterialId = Db.ToInteger(lineRow["material_id"]);
                            line.Code = Db.ToString(lineRow["material_code"]);
                            line.Name = Db.ToString(lineRow["material_name"]);
                            line.Description = Db.ToString(lineRow["material_description"]);
                            line.Qty = Db.ToInteger(lineRow["qty"]);
                            line.NDP = Db.ToDecimal(lineRow["ndp"]);
                            line.SellPrice = Db.ToDecimal(lineRow["sellprice"]);
                            line.MRP = Db.ToDecimal(lineRow["mrp"]);
                            line.VendorName = Db.ToString(lineRow["vendor_name"]);
                            line.NetAmount = Db.ToDecimal(lineRow["line_net_amount"]);
                            line.MOQ = Db.ToInteger(lineRow["min_order_qty"]);
                            line.Stock = Db.ToInteger(lineRow["stock_units"]);
                            line.LapseQty = Db.ToInteger(lineRow["lapse_qty"]);
                            line.LapseAmount = Db.ToDecimal(lineRow["lapse_amount"]);
                            tran.LineItems.Add(line);
                        }
                    }
                    response.Add(tran);
                }
            }
            return response;
        }

        /// <summary>
        /// Searches received goods (GRNs) by invoice number and supplier. Table 0 carries only a
        /// status row, the GRN headers are in table 1, and their lines are in table 2, linked by
        /// inward_id.
        /// </summary>
        public List<M_Spare_Received> SearchSparesReceived(M_Get_Spare_Received_Request request, ref int output)
        {
            List<M_Spare_Received> response = null;

            DbParam[] dbParams = {
                                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                                    new DbParam("@invoice_no", request.InvoiceNo, SqlDbType.VarChar),
                                    new DbParam("@supplier", request.Supplier, SqlDbType.VarChar),
                                };

            // The procedure decides how InvoiceNo and Supplier match; they are passed through as
            // text without any checks here.
            DataSet dsResult = Db.GetDataSet("usp_api_spare_search_received_list", dbParams);
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                // The status is taken from the first row of table 0 and written to output even if
                // no list is built. For example, result 0 sets output to 0 and leaves the response
                // null.
                output = Db.ToInteger(dsResult.Tables[0].Rows[0]["result"]);
                // A list is built only when the status is positive and a second table has rows; a
                // positive status with an empty table 1 still yields null.
                if (output > 0 && dsResult.Tables.Count > 1 && dsResult.Tables[1].Rows.Count > 0)
                {
                    response = new List<M_Spare_Received>();
                    foreach (DataRow row in dsResult.Tables[1].Rows)
                    {
                        M_Spare_Received tran = new M_Spare_Received();
                        // GRNId comes from trn_inward_id and is the key that the line filter below
                        // matches against inward_id.
                        tran.GRNId = Db.ToInteger(row["trn_inward_id"]);
                        tran.GRNNo = Db.ToString(row["grn_no"]);
                        tran.GRNDate = Db.ToString(row["grn_date"]);
                        tran.InvoiceNo = Db.ToString(row["invoice_no"]);
                        tran.InvoiceDate = Db.ToString(row["invoice_date"]);
                        tran.Supplier = Db.ToString(row["supplier"]);

                        // For example, GRNId 15 selects the table 2 rows whose inward_id is 15.
                        DataRow[] lineRows = dsResult.Tables[2].Select(string.Format("inward_id={0}", tran.GRNId));
                        if (lineRows != null && lineRows.Any())
                        {
                            foreach (DataRow lineRow in lineRows)
                            {
                                M_Spare_Received_Line line = new M_Spare_Received_Line();
                                line.GRNItemId = Db.ToInteger(lineRow["trn_inward_line_id"]);
                                line.MaterialId = Db.ToInteger(lineRow["material_id"]);
                                line.Code = Db.ToString(lineRow["material_code"]);
                                // Name is filled from material_desc here, whereas the order
                                // queries above read material_name into Name.
                                line.Name = Db.ToString(lineRow["material_desc"]);
                                line.Stock = Db.ToInteger(lineRow["stock"]);
                                line.InvoiceQty = Db.ToInteger(lineRow["invoice_qty"]);
                                // The previous return and balance quantities come from the
                                // procedure as given; this method does not compute them from the
                                // invoice quantity.
                                line.PreviousReturnQty = Db.ToInteger(lineRow["previous_return_qty"]);
                                line.BalanceQty = Db.ToInteger(lineRow["balance_qty"]);
                                line.NDP = Db.ToDecimal(lineRow["ndp"]);
                                tran.Items.Add(line);
                            }
                        }
                        // GRNs with no matching lines are still returned, with no items added.
                        response.Add(tran);
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Saves a purchase return against a GRN. The lines travel as one table-valued parameter,
        /// and the procedure's single result row tells whether the save succeeded and, if it did,
        /// gives the new return's id and number.
        /// </summary>
        public M_Purchase_Return_Response SavePurchaseReturn(M_Purchase_Return_Request request, ref int output)
        {
            M_Purchase_Return_Response response = null;

            // The columns and their types must match the table type the procedure expects for
            // @tbl_purchase_return_line.
            DataTable dtLines = new DataTable();
            dtLines.Columns.AddRange(new DataColumn[]
                              {
                                    new DataColumn("grn_line_id", typeof(int)),
                                    new DataColumn("material_id", typeof(int)),
                                    new DataColumn("qty", typeof(int)),
                                    new DataColumn("ndp", typeof(decimal)),
                                    new DataColumn("line_net_amount", typeof(decimal))
                              });
            // Rows are added by position, so the value order must stay in step with the column
            // order defined above; an empty Items list sends an empty table.
            foreach (M_Purchase_Return_Line item in request.Items)
                dtLines.Rows.Add(item.GRNItemId, item.MaterialId, item.Qty, item.NDP, item.NetAmount);
            
            // The header totals are taken from the request as sent; they are not recomputed here
            // from the lines.
            DbParam[] dbParams = {
                                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                                    new DbParam("@grn_id", request.GRNId, SqlDbType.Int),
                                    new DbParam("@return_type", request.ReturnType, SqlDbType.Int),
                                    new DbParam("@return_date", request.ReturnDate, SqlDbType.DateTime),
                                    new DbParam("@total_items", request.TotalItems, SqlDbType.Int),
                                    new DbParam("@total_qty", request.TotalQty, SqlDbType.Int),
                                    new DbParam("@grand_total", request.GrandTotal, SqlDbType.Decimal),
                                    new DbParam("@tbl_purchase_return_line", dtLines, SqlDbType.Structured),
                                 };

            DataSet dsResult = Db.GetDataSet("usp_api_spare_save_purchase_return", dbParams);
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                DataRow row = dsResult.Tables[0].Rows[0];
                // The result value doubles as the new return's id. For example, result 57 gives
                // ReturnId 57 and the number from return_no, while 0 or a negative value leaves
                // the response null and leaves only the code in output.
                output = Db.ToInteger(row["result"]);
                if (output > 0)
                {
                    response = new M_Purchase_Return_Response();
                    response.ReturnId = output;
                    response.ReturnNo = Db.ToString(row["return_no"]);
                }
            }

            return response;
        }

        /// <summary>
        /// Lists purchase returns in a date range. Unlike the GRN search, the status and the return
        /// headers share table 0, so each header row carries its own result column. Lines are in
        /// table 1, linked by purchase_return_order_id.
        /// </summary>
        public List<M_Purchase_Return_Tran> PurchaseReturns(M_Get_Purchase_Return_Request request, ref int output)
        {
            List<M_Purchase_Return_Tran> response = null;

            DbParam[] dbParams = {
                                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                                    new DbParam("@from_date", request.FromDate, SqlDbType.Date),
                                    new DbParam("@to_date", request.ToDate, SqlDbType.Date),
                                };

            DataSet dsResult = Db.GetDataSet("usp_api_spare_get_purchase_returns", dbParams);
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                // Only the first row's result decides whether any headers are mapped at all; the
                // result values on the later rows are not read.
                output = Db.ToInteger(dsResult.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    response = new List<M_Purchase_Return_Tran>();
                    // Every row of table 0 is mapped as a header, including the first row, the one
                    // whose result was just read.
                    foreach (DataRow row in dsResult.Tables[0].Rows)
                    {
                        M_Purchase_Return_Tran tran = new M_Purchase_Return_Tran();
                        tran.ReturnId = Db.ToInteger(row["trn_purchase_return_order_id"]);
                        // The return type is read back as text here, although the save methods
                        // send it as an Int.
                        tran.ReturnType = Db.ToString(row["return_type"]);
                        tran.ReturnNo = Db.ToString(row["return_no"]);
                        tran.ReturnDate = Db.ToString(row["return_date"]);
                        tran.GRNNo = Db.ToString(row["grn_no"]);
                        tran.GRNDate = Db.ToString(row["grn_date"]);
                        tran.InvoiceNo = Db.ToString(row["invoice_no"]);
                        tran.InvoiceDate = Db.ToString(row["invoice_date"]);
                        tran.Supplier = Db.ToString(row["supplier"]);
                        tran.TotalItems = Db.ToInteger(row["total_lines"]);
                        tran.TotalQty = Db.ToInteger(row["total_qty"]);
                        tran.GrandTotal = Db.ToDecimal(row["grand_total"]);

                        // For example, ReturnId 8 gives the filter "purchase_return_order_id=8" on
                        // table 1.
                        DataRow[] lineRows = dsResult.Tables[1].Select(string.Format("purchase_return_order_id={0}", tran.ReturnId));
                        if (lineRows != null && lineRows.Any())
                        {
                            foreach (DataRow lineRow in lineRows)
                            {
                                M_Purchase_Return_Tran_Line line = new M_Purchase_Return_Tran_Line();
                                line.ReturnItemId = Db.ToInteger(lineRow["trn_purchase_return_order_line_id"]);
                                line.MaterialId = Db.ToInteger(lineRow["material_id"]);
                                line.Code = Db.ToString(lineRow["material_code"]);
                                line.Name = Db.ToString(lineRow["material_desc"]);
                                line.NDP = Db.ToDecimal(lineRow["ndp"]);
                                // GRNQty sits next to the returned Qty, so a caller can compare
                                // what was received with what was sent back.
                                line.GRNQty = Db.ToInteger(lineRow["grn_qty"]);
                                line.Qty = Db.ToInteger(lineRow["qty"]);
                                line.NetAmount = Db.ToDecimal(lineRow["line_net_amount"]);
                                tran.Items.Add(line);
                            }
                        }
                        response.Add(tran);
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Searches sale invoices with the same shape as PurchaseReturns: the status and invoice
        /// headers share table 0, and the lines in table 1 are linked by sale_invoice_id. How
        /// SearchBy and SearchStr select invoices is decided inside the procedure.
        /// </summary>
        public List<M_Spare_Invoiced> SearchInvoices(M_Search_Spare_Invoice_Request request, ref int output)
        {
            List<M_Spare_Invoiced> response = null;
            
            DbParam[] dbParams = {
                                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                                    new DbParam("@invoice_type", request.InvoiceType, SqlDbType.Int),
                                    new DbParam("@search_by", request.SearchBy, SqlDbType.VarChar),
                                    new DbParam("@search_str", request.SearchStr, SqlDbType.VarChar),
                                };

            DataSet dsResult = Db.GetDataSet("usp_api_spare_search_invoice_list", dbParams);
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                // A non-positive result from the first row leaves the response null but still
                // writes the code to output.
                output = Db.ToInteger(dsResult.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    response = new List<M_Spare_Invoiced>();
                    foreach (DataRow row in dsResult.Tables[0].Rows)
                    {
                        M_Spare_Invoiced tran = new M_Spare_Invoiced();
                        tran.InvoiceId = Db.ToInteger(row["trn_sale_invoice_id"]);
                        tran.InvoiceNo = Db.ToString(row["invoice_no"]);
                        tran.InvoiceDate = Db.ToString(row["invoice_date"]);
                        tran.CustomerName = Db.ToString(row["customer_name"]);
                        tran.CustomerCity = Db.ToString(row["customer_city"]);
                        tran.CustomerVillage = Db.ToString(row["customer_village"]);
                        tran.JobcardNo = Db.ToString(row["jobcard_no"]);
                        tran.JobcardDate = Db.ToString(row["jobcard_date"]);
                        tran.ChasisNo = Db.ToString(row["chasis_no"]);
                        tran.TotalItems = Db.ToInteger(row["total_lines"]);
                        tran.TotalQty = Db.ToInteger(row["total_qty"]);
                        tran.GrandTotal = Db.ToDecimal(row["grand_total"]);

                        // InvoiceId, read from trn_sale_invoice_id, is the value the line filter
                        // matches; for example, InvoiceId 120 gives "sale_invoice_id=120".
                        DataRow[] lineRows = dsResult.Tables[1].Select(string.Format("sale_invoice_id={0}", tran.InvoiceId));
                        if(lineRows != null && lineRows.Any())
                        {
                            foreach (DataRow lineRow in lineRows)
                            {
                                M_Spare_Invoiced_Line line = new M_Spare_Invoiced_Line();
                                line.InvoiceItemId = Db.ToInteger(lineRow["trn_sale_invoice_line_id"]);
                                line.MaterialId = Db.ToInteger(lineRow["material_id"]);
                                line.Code = Db.ToString(lineRow["material_code"]);
                                line.Name = Db.ToString(lineRow["material_desc"]);
                                line.MRP = Db.ToDecimal(lineRow["mrp"]);
                                line.SellPrice = Db.ToDecimal(lineRow["sell_price"]);
                                // The discount flag is kept as the string Db.ToString returns, and
                                // both the discount value and the discount amount are copied as
                                // given, without being worked out here.
                                line.IsDiscountFixed = Db.ToString(lineRow["is_fixed"]);
                                line.DiscountValue = Db.ToDecimal(lineRow["discount_value"]);
                                line.DiscountAmount = Db.ToDecimal(lineRow["discount_amount"]);
                                line.TaxId = Db.ToInteger(lineRow["tax_id"]);
                                line.TaxPercent = Db.ToDecimal(lineRow["tax_percent"]);
                                line.TaxAmount = Db.ToDecimal(lineRow["tax_amount"]);
                                line.InvoiceQty = Db.ToInteger(lineRow["invoice_qty"]);
                                line.Stock = Db.ToInteger(lineRow["stock"]);
                                // The previous return and balance quantities come from the
                                // procedure, as in the GRN search, and are not computed from the
                                // invoice quantity.
                                line.PreviousReturnQty = Db.ToInteger(lineRow["previous_return_qty"]);
                                line.BalanceQty = Db.ToInteger(lineRow["balance_qty"]);
                                line.NetAmount = Db.ToDecimal(lineRow["net_amount"]);
                                tran.Items.Add(line);
                            }
                        }
                        // Invoices with no matching line rows are still included, with no items
                        // added.
                        response.Add(tran);
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Saves a sale return against an invoice, in the same way as SavePurchaseReturn. Its lines
        /// are keyed by invoice line id and carry mrp and sell_price instead of ndp.
        /// </summary>
        public M_Sale_Return_Response SaveSaleReturn(M_Sale_Return_Request request, ref int output)
        {
            M_Sale_Return_Response response = null;
            
            // The columns and types must match the table type behind @tbl_spare_sale_return_line,
            // and they differ from the purchase return's table type.
            DataTable dtLines = new DataTable();
            dtLines.Columns.AddRange(new DataColumn[]
                              {
                                    new DataColumn("invoice_line_id", typeof(int)),
                                    new DataColumn("material_id", typeof(int)),
                                    new DataColumn("qty", typeof(int)),
                                    new DataColumn("mrp", typeof(decimal)),
                                    new DataColumn("sell_price", typeof(decimal)),
                                    new DataColumn("line_net_amount", typeof(decimal))
                              });
            // Values are added by position in column order: invoice line id, material, qty, mrp,
            // sell price, net amount.
            foreach (M_Sale_Return_Line item in request.Items)
                dtLines.Rows.Add(item.InvoiceItemId, item.MaterialId, item.Qty, item.MRP, item.SellPrice, item.NetAmount);
            
            // The item count is sent as @total_lines here, while the purchase return sends it as
            // @total_items; each name must match its own procedure.
            DbParam[] dbParams = {
                                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                                    new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int),
                                    new DbParam("@return_type", request.ReturnType, SqlDbType.Int),
                                    new DbParam("@return_date", request.ReturnDate, SqlDbType.DateTime),
                                    new DbParam("@total_lines", request.TotalItems, SqlDbType.Int),
                                    new DbParam("@total_qty", request.TotalQty, SqlDbType.Int),
                                    new DbParam("@grand_total", request.GrandTotal, SqlDbType.Decimal),
                                    new DbParam("@tbl_spare_sale_return_line", dtLines, SqlDbType.Structured),
                                 };

            DataSet dsResult = Db.GetDataSet("usp_api_spare_save_sale_return", dbParams);
            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                DataRow row = dsResult.Tables[0].Rows[0];
                // As with purchase returns, a positive result becomes the ReturnId, and any other
                // value leaves the response null with the code in output.
                output = Db.ToInteger(row["result"]);
                if (output > 0)
                {
                    response = new M_Sale_Return_Response();
                    response.ReturnId = output;
                    response.ReturnNo = Db.ToString(row["return_no"]);
                }
            }

            // Callers should read output to tell a failed save (a code written) from an empty
            // DataSet (output left at its old value).
            return response;
        }
    }
}
