/*
 * Spare-part records are read and saved through stored procedures for stock transfer printouts, FM
 * credit bill sales, FM spare order saving, lapse orders and spare orders. Each method builds a
 * DbParam array from the request, passes it with a procedure name to Db.GetDataSet, and maps the
 * returned DataSet into business models. Where a header table and a line table come back together,
 * the lines are attached to their header with DataTable.Select on a shared id. The methods keep no
 * shared state, need no call order, and return null when the first table has no rows.
 */
using log4net;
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
        #region stock Transfer

        /// <summary>
        /// Builds the printable details of one stock transfer. The header comes from the first row
        /// of table 0, and the material lines come from table 1. The ref values output, pdf_name
        /// and email are filled whenever a header row exists, even if the model itself is not
        /// built. When the DataSet or its first table is empty, all three keep the caller's values
        /// and null is returned.
        /// </summary>
        public M_SpareStockTransfer_Details GetStockTransferDetailsNew(M_GetSpareStockTransferPDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Stays null unless the procedure reports a positive result, so callers must check for
            // null as well as output.
            M_SpareStockTransfer_Details response = null;

            // All five values are sent as Int. UserId, BranchId, DealerId and CompanyId scope the
            // lookup, and TransferId picks the transfer.
            DbParam[] param = new DbParam[] {
                new DbParam("@user_id",request.UserId, SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId, SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId, SqlDbType.Int),
                new DbParam("@transfer_id",request.TransferId, SqlDbType.Int),
            };
            // The procedure is expected to return the header in table 0, with its status in the
            // result column, and the transfer lines in table 1.
            DataSet ds = Db.GetDataSet("usp_api_get_spare_stock_transfer_dtl_new", param);


            // The guard covers a null DataSet, a DataSet with no tables and an empty first table.
            // Without it, Rows[0] below would throw.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is read. Any further rows in table 0 are ignored.
                var dr = ds.Tables[0].Rows[0];
                // The ref values are assigned before the result check. A caller therefore gets
                // pdf_name and dealer_email back even when output is zero or negative and the
                // method returns null.
                output = Db.ToInteger(dr["result"]);
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);

                // The model is built only for a strictly positive result. Zero or a negative value
                // leaves response null.
                if (output > 0)
                {
                    response = new M_SpareStockTransfer_Details();
                    response.PDFName = Db.ToString(dr["pdf_name"]);
                    response.DealerName = Db.ToString(dr["dealer_name"]);
                    response.DealerGST = Db.ToString(dr["dealer_gst"]);
                    response.DealerAddress = Db.ToString(dr["dealer_address"]);
                    response.DealerLocation = Db.ToString(dr["dealer_location"]);
                    response.DealerPincode = Db.ToString(dr["dealer_pincode"]);
                    response.DealerPhoneNo = Db.ToString(dr["dealer_phone"]);
                    response.DealerEmail = Db.ToString(dr["dealer_email"]);

                    response.BranchName = Db.ToString(dr["branch_name"]);
                    response.BranchAddress = Db.ToString(dr["branch_address"]);
                    response.BranchLocation = Db.ToString(dr["branch_location"]);

                    // The transfer date is copied as a string, so its format is whatever the
                    // procedure returns. No parsing happens here.
                    response.STType = Db.ToString(dr["transfer_type"]);
                    response.STNo = Db.ToString(dr["transfer_no"]);
                    response.STDate = Db.ToString(dr["transfer_date"]);
                    response.STVendorName = Db.ToString(dr["st_vendor_name"]);
                    response.STVendorGST = Db.ToString(dr["st_vendor_gst"]);
                    response.STVendorAddress = Db.ToString(dr["st_vendor_address"]);
                    response.STVendorCity = Db.ToString(dr["st_vendor_city"]);
                    response.TNC = Db.ToString(dr["tnc"]);

                    response.CreatedBy = Db.ToString(dr["created_by"]);
                    // Date and Time are taken from curr_date and curr_time returned by the
                    // procedure, not from the application clock.
                    response.Date = Db.ToString(dr["curr_date"]);
                    response.Time = Db.ToString(dr["curr_time"]);

                    // GrandTotal is copied from the header row and is not recomputed from the
                    // lines. It can therefore differ from TotalAmount, which is summed below.
                    response.GrandTotal = Db.ToDecimal(dr["grand_total"]);
                    response.GRNNo = Db.ToString(dr["grn_no"]);
                    response.GRNDate = Db.ToString(dr["grn_date"]);

                    // These running totals stay at zero when there is no line table or it is
                    // empty. Zero is what ends up in the totals then.
                    int totQty = 0;
                    decimal totRate = 0;
                    decimal totAmt = 0;

                    // The line table is optional. The Tables.Count check keeps a single-table
                    // result from throwing on Tables[1].
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // Serial numbers start at 1 and follow the row order of table 1, not any
                        // value from the database.
                        int count = 1;
                        foreach (DataRow item in ds.Tables[1].Rows)
                        {
                            M_SpareStockTransfer_Material line = new M_SpareStockTransfer_Material()
                            {
                                SrlNo = count,
                                Code = Db.ToString(item["material_code"]),
                                Name = Db.ToString(item["material_name"]),
                                HSN = Db.ToString(item["hsn_code"]),
                                Qty = Db.ToInteger(item["qty"]),
                                SellPrice = Db.ToDecimal(item["sell_price"]),
                                NetAmount = Db.ToDecimal(item["line_net_amount"])
                            };
                            totQty += line.Qty;
                            // TotalRate adds the unit sell prices without weighting them by
                            // quantity. For example, lines of qty 2 at 10 and qty 1 at 5 give
                            // TotalQty 3 and TotalRate 15, while TotalAmount adds the two
                            // line_net_amount values.
                            totRate += line.SellPrice;
                            totAmt += line.NetAmount;

                            response.Materials.Add(line);
                            count++;
                        }
                    }

                    // The totals are set after the loop, so they exist even for a transfer with no
                    // lines.
                    response.TotalQty = totQty;
                    response.TotalRate = totRate;
                    response.TotalAmount = totAmt;
                }
            }

            return response;
        }

        #endregion


        #region FM Credit Bill

        /// <summary>
        /// Returns FM credit bill sales. Table 0 has one row per sale, and its first row also
        /// carries the overall result. Table 1 has the sale lines, matched to each sale by sale_id.
        /// output is left untouched when table 0 is empty.
        /// </summary>
        public List<M_GetSparesSalesResponse> GetFMCreditBillSparesSales(M_GetSparesSalesRequest request, ref int output)
        {
            // Null is returned when the DataSet is empty or the result is not positive, so an
            // empty list is never returned.
            List<M_GetSparesSalesResponse> response = null;
            // The search text, search field, date range and transaction type are passed unchanged.
            // Filtering happens inside the procedure.
            DbParam[] param = new DbParam[] {
                    new DbParam("@user_id",request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId, SqlDbType.Int),
                    new DbParam("@search_by",request.SearchBy, SqlDbType.VarChar),
                    new DbParam("@search",request.Search, SqlDbType.VarChar),
                    new DbParam("@from_date",request.FromDate, SqlDbType.DateTime),
                    new DbParam("@to_date",request.ToDate, SqlDbType.DateTime),
                    new DbParam("@tran_type",request.TranType, SqlDbType.VarChar),
                };
            DataSet ds = Db.GetDataSet("usp_enhance_api_spares_sales_Credit_get_fm", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The status is read from the first row only but decides the fate of every row. It
                // is not read per sale.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {

                    response = new List<M_GetSparesSalesResponse>();
                    // Every row of table 0, including the first one that held result, becomes a
                    // sale.
                    foreach (DataRow item in ds.Tables[0].Rows)
                    {
                        M_GetSparesSalesResponse spareSaleItem = new M_GetSparesSalesResponse();
                        spareSaleItem.SaleId = Db.ToInteger(item["sale_id"]);
                        spareSaleItem.TransferId = Db.ToInteger(item["transfer_id"]);
                        spareSaleItem.InvoiceCategoryId = Db.ToInteger(item["invoice_category_id"]);
                        spareSaleItem.InvoiceCategoryCode = Db.ToString(item["invoice_category_code"]);
                        spareSaleItem.InvoiceTypeId = Db.ToInteger(item["invoice_type_id"]);
                        spareSaleItem.CustomerId = Db.ToInteger(item["customer_id"]);
                        spareSaleItem.CustomerName = Db.ToString(item["customer_name"]);
                        spareSaleItem.CustomerTypeId = Db.ToInteger(item["customer_type_id"]);
                        spareSaleItem.CustomerTypeName = Db.ToString(item["customer_type"]);
                        spareSaleItem.InvoiceNo = Db.ToString(item["invoice_no"]);
                        spareSaleItem.InvoiceDate = Db.ToString(item["invoice_date"]);
                        spareSaleItem.InvoiceAmount = Db.ToDecimal(item["invoice_amount"]);
                        // GrandTotal and InvoiceAmount both come from invoice_amount, so the two
                        // fields always hold the same value.
                        spareSaleItem.GrandTotal = Db.ToDecimal(item["invoice_amount"]);
                        spareSaleItem.IsPerforma = Db.ToString(item["is_performa"]);
                        spareSaleItem.Address = Db.ToString(item["address1"]);
                        spareSaleItem.StateId = Db.ToInteger(item["state_id"]);
                        spareSaleItem.State = Db.ToString(item["state"]);
                        spareSaleItem.DistrictId = Db.ToInteger(item["district_id"]);
                        spareSaleItem.District = Db.ToString(item["district"]);
                        spareSaleItem.TehsilId = Db.ToInteger(item["tehsil_id"]);
                        spareSaleItem.VillageId = Db.ToInteger(item["village_id"]);
                        spareSaleItem.Village = Db.ToString(item["village"]);
                        spareSaleItem.BlockId = Db.ToInteger(item["block_id"]);
                        spareSaleItem.PostId = Db.ToInteger(item["post_id"]);
                        spareSaleItem.Remarks = Db.ToString(item["remarks"]);
                        spareSaleItem.MobileNo = Db.ToString(item["phone"]);
                        // Message is set to an empty string rather than taken from the row.
                        spareSaleItem.Message = "";
                        spareSaleItem.Pincode = Db.ToString(item["pincode"]);
                        spareSaleItem.ChasisNo = Db.ToString(item["chasis_no"]);
                        spareSaleItem.MiscIsDiscount = Db.ToString(item["is_discount"]);
                        spareSaleItem.MiscIsPercent = Db.ToString(item["is_percent"]);
                        spareSaleItem.MiscDesc = Db.ToString(item["charge_desc"]);
                        spareSaleItem.MiscEntered = Db.ToDecimal(item["charge_value"]);
                        spareSaleItem.MiscCalculated = Db.ToDecimal(item["charge_amount"]);
                        spareSaleItem.TotalItems = Db.ToInteger(item["total_lines"]);
                        spareSaleItem.TotalQty = Db.ToInteger(item["total_qty"]);
                        spareSaleItem.ToDealerId = Db.ToInteger(item["to_dealer_id"]);
                        spareSaleItem.ToDealerName = Db.ToString(item["to_dealer_name"]);
                        spareSaleItem.ToDealerLocation = Db.ToString(item["to_dealer_location"]);
                        spareSaleItem.ToBranchId = Db.ToInteger(item["to_branch_id"]);
                        spareSaleItem.ToBranchName = Db.ToString(item["to_branch_name"]);
                        spareSaleItem.ToBranchLocation = Db.ToString(item["to_branch_location"]);
                        spareSaleItem.MarginPercent = Db.ToDecimal(item["margin_percent"]);
                        spareSaleItem.MarginAmount = Db.ToDecimal(item["margin_amount"]);
                        // is_foc is converted with ToDecimal, so IsFOC holds a number rather than
                        // a flag string.
                        spareSaleItem.IsFOC = Db.ToDecimal(item["is_foc"]);

                        // This is the only column here read under a PascalCase name, so the
                        // procedure must return it under that spelling.
                        spareSaleItem.BalanceAmount = Db.ToDecimal(item["BalanceAmount"]);
                        // Table 1 is read without a Tables.Count check, so the procedure must
                        // return a second table whenever table 0 has rows. The filter is built
                        // from an int SaleId and so contains only digits and an optional minus
                        // sign. For SaleId 42, the filter is "sale_id = 42".
                        DataRow[] drItemList = ds.Tables[1].Select("sale_id = " + spareSaleItem.SaleId.ToString());
                        // DataTable.Select returns an empty array when nothing matches. A sale
                        // with no line rows is still added, only without items.
                        if (drItemList != null && drItemList.Any())
                        {
                            foreach (DataRow itemLine in drItemList)
                            {
                                M_GetSparesSalesItem spareSaleLine = new M_GetSparesSalesItem();
                                spareSaleLine.PartId = Db.ToInteger(itemLine["material_id"]);
                                spareSaleLine.PartNo = Db.ToString(itemLine["material_no"]);
                                spareSaleLine.PartDescription = Db.ToString(itemLine["material_desc"]);
                                spareSaleLine.Qty = Db.ToInteger(itemLine["qty"]);
                                spareSaleLine.MRP = Db.ToDecimal(itemLine["mrp"]);
                                spareSaleLine.SellingPrice = Db.ToDecimal(itemLine["sell_price"]);
                                spareSaleLine.IsPercent = Db.ToString(itemLine["is_percent"]);
                                spareSaleLine.DiscEntered = Db.ToDecimal(itemLine["discount_value"]);
                                spareSaleLine.DiscCalculated = Db.ToDecimal(itemLine["discount"]);
                                spareSaleLine.NetAmount = Db.ToDecimal(itemLine["line_net_amount"]);
                                spareSaleLine.IsLocal = Db.ToString(itemLine["is_local"]);
                                spareSaleLine.HSNCode = Db.ToString(itemLine["hsn_code"]);
                                spareSaleLine.TaxPercent = Db.ToDecimal(itemLine["tax_percent"]);
                                spareSaleLine.Stock = Db.ToInteger(itemLine["stock"]);
                                // Lines are appended in table 1 row order for that sale. No totals
                                // are computed from them here.
                                spareSaleItem.Items.Add(spareSaleLine);
                            }
                        }
                        response.Add(spareSaleItem);
                    }
                }
            }
            return response;
        }
        #endregion


        #region FM PO
        /// <summary>
        /// Saves FM spare orders in one procedure call. Every order and its lines are flattened
        /// into two DataTables that are sent as structured parameters. Table 0 of the reply holds
        /// the overall result, and table 1 holds one status row per order. output is left unchanged
        /// when no reply rows come back.
        /// </summary>
        public List<M_PurchaseOrderResult> FM_SaveSpareOrder(M_PurchaseOrder_Request request, ref int output)
        {
            List<M_PurchaseOrderResult> response = null;

            // Header rows are added by position, so the column order and types must match what the
            // procedure's @tbl_order parameter expects. Reordering these columns would shift
            // values into the wrong fields.
            DataTable dtHeader = new DataTable();
            dtHeader.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("spare_order_id",typeof(int)),
                new DataColumn("order_type",typeof(string)),
                new DataColumn("order_date",typeof(DateTime)),
                new DataColumn("vendor_id",typeof(int)),
                new DataColumn("plant_code",typeof(string)),
                new DataColumn("chasis_no",typeof(string)),
                new DataColumn("remarks",typeof(string)),
                new DataColumn("total_lines",typeof(int)),
                new DataColumn("total_qty",typeof(int)),
                new DataColumn("transport_type",typeof(int)),
                new DataColumn("grand_total",typeof(decimal)),
                new DataColumn("doc_status",typeof(string)),
                new DataColumn("sync_id",typeof(Int64)),
            });

            // Each line repeats its parent's spare_order_id and sync_id, the only link between
            // @tbl_order_line rows and their header.
            DataTable dtLine = new DataTable();
            dtLine.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("spare_order_id",typeof(int)),
                new DataColumn("sync_id",typeof(Int64)),
                new DataColumn("lapse_id",typeof(int)),
                new DataColumn("material_id",typeof(int)),
                new DataColumn("qty",typeof(int)),
                new DataColumn("ndp",typeof(decimal)),
                new DataColumn("sellprice",typeof(string)),
                new DataColumn("mrp",typeof(decimal)),
                new DataColumn("line_net_amount",typeof(decimal)),
            });

            // OrderList and each OrderLineList are iterated directly, so neither may be null. An
            // empty OrderList sends two empty tables.
            foreach (M_PurchaseOrder item in request.OrderList)
            {
                // The object array follows the column order declared above, one value per column.
                dtHeader.Rows.Add(new object[]
                {
                    item.PurchaseOrderId,
                    item.OrderType,
                    Common.Common.FormatDate(item.OrderDate,Common.Common.DD_MM_YYYY,Common.Common.FullDateDB),
                    item.VendorId,
                    item.PlantCode,
                    item.ChassisNo,
                    item.Remarks,
                    item.TotalLines,
                    item.TotalQty,
                    item.TransportType,
                    item.GrandTotal,
                    item.OrderStatus,
                    item.SyncId
                });

                // Lines are taken from the same order object as the header, so all of one order's
                // lines share its ids.
                foreach (M_PurchaseOrderLine item2 in item.OrderLineList)
                {
                    // The order of values matches the dtLine columns: order id, sync id, lapse id,
                    // material, qty, ndp, sell price, mrp and net amount.
                    dtLine.Rows.Add(new object[]
                    {
                        item.PurchaseOrderId,
                        item.SyncId,
                        item2.LapseId,
                        item2.MaterialId,
                        item2.Qty,
                        item2.NDP,
                        item2.SellPrice,
                        item2.MRP,
                        item2.LineNetAmount,
                    });
                }
            }

            // The header and line tables travel as SqlDbType.Structured, so the whole batch goes
            // to the database in one call.
            DbParam[] param = new DbParam[] {
                    new DbParam("@user_id",request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId, SqlDbType.Int),
                    new DbParam("@tbl_order",dtHeader, SqlDbType.Structured),
                    new DbParam("@tbl_order_line",dtLine, SqlDbType.Structured),
                    new DbParam("@is_machinery" ,request.is_machinery,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_api_spare_order_ins_upd_get_landing_fm", param);

            // Without a first reply row, output keeps the caller's value and null is returned.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                // A positive result with a missing or empty second table still returns null.
                // Callers should not treat a null list as a failure when output is positive.
                if (output > 0 && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    response = new List<M_PurchaseOrderResult>();
                    foreach (DataRow item in ds.Tables[1].Rows)
                    {
                        M_PurchaseOrderResult PurchaseOrderItem = new M_PurchaseOrderResult();
                        // Each order carries its own Result and Status, separate from the overall
                        // output. One order in a batch can report differently from the rest.
                        PurchaseOrderItem.Result = Db.ToInteger(item["result"]);
                        // sync_id is read as long, matching the Int64 sync_id column sent in the
                        // header table.
                        PurchaseOrderItem.SyncId = Db.ToLong(item["sync_id"]);
                        PurchaseOrderItem.PurchaseOrderId = Db.ToInteger(item["spare_order_id"]);
                        PurchaseOrderItem.PurchaseOrderNo = Db.ToString(item["spare_order_no"]);
                        PurchaseOrderItem.OrderStatus = Db.ToString(item["order_status"]);
                        PurchaseOrderItem.OrderType = Db.ToString(item["order_type"]);
                        PurchaseOrderItem.OrderTypeCode = Db.ToString(item["order_type_code"]);
                        PurchaseOrderItem.Status = Db.ToInteger(item["status"]);
                        PurchaseOrderItem.Message = Db.ToString(item["message"]);
                        PurchaseOrderItem.DealerCode = Db.ToString(item["dealer_code"]);
                        // The outstanding amount, line count and grand total are returned as
                        // strings, copied exactly as the procedure formats them.
                        PurchaseOrderItem.DealerOutstandingAmount = Db.ToString(item["dealer_final_outstanding_amount"]);
                        PurchaseOrderItem.TotalLine = Db.ToString(item["total_line"]);
                        PurchaseOrderItem.GrandTotal = Db.ToString(item["grand_total"]);

                        response.Add(PurchaseOrderItem);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Returns FM lapse orders with their lines. This method reads no result column and has no
        /// output parameter, so the only signal is null (no header rows) or a list. Lines from
        /// table 1 are matched to a header by purchase_order_id equal to its trn_purchase_order_id.
        /// </summary>
        public List<M_LapseOrder> FM_GetLapseOrders(M_Get_LapseOrder request)
        {
            List<M_LapseOrder> response = null;

            // is_machinery is sent as VarChar along with the order date and order number filters.
            DbParam[] param = new DbParam[] {
                    new DbParam("@user_id",request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId, SqlDbType.Int),
                    new DbParam("@order_date" ,request.OrderDate,SqlDbType.DateTime),
                    new DbParam("@order_no" ,request.OrderNo,SqlDbType.VarChar),
                    new DbParam("@is_machinery" ,request.is_machinery,SqlDbType.VarChar)
                };
            DataSet ds = Db.GetDataSet("usp_api_spare_get_lapse_orders_fm", param);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The list is created only when table 0 has rows, so an empty search returns null
                // rather than an empty list.
                response = new List<M_LapseOrder>();
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    M_LapseOrder OrderItem = new M_LapseOrder();
                    // OrderId is read first because the line lookup below filters on it.
                    OrderItem.OrderId = Db.ToInteger(item["trn_purchase_order_id"]);
                    OrderItem.OrderNo = Db.ToString(item["doc_no"]);
                    OrderItem.OrderType = Db.ToString(item["order_type"]);
                    OrderItem.OrderTypeName = Db.ToString(item["order_type_name"]);
                    OrderItem.OrderDate = Db.ToString(item["order_date"]);

                    OrderItem.TransportType = Db.ToInteger(item["transport_type"]);
                    OrderItem.TransportTypeName = Db.ToString(item["transport_type_name"]);

                    OrderItem.VendorId = Db.ToInteger(item["vendor_id"]);
                    OrderItem.VendorName = Db.ToString(item["vendor_name"]);

                    OrderItem.GrandTotal = Db.ToDecimal(item["grand_total"]);
                    OrderItem.TotalLines = Db.ToInteger(item["total_lines"]);
                    OrderItem.TotalQty = Db.ToInteger(item["total_qty"]);

                    OrderItem.ChasisNumber = Db.ToString(item["chasis_no"]);
                    OrderItem.SAPOrderNo = Db.ToString(item["sap_order_no"]);
                    // LapseQty and ReceivedQty here are header-level figures. Each line also
                    // carries its own lapse_qty.
                    OrderItem.LapseQty = Db.ToInteger(item["lapse_qty"]);
                    OrderItem.ReceivedQty = Db.ToInteger(item["received_qty"]);
                    OrderItem.is_machinery = Db.ToString(item["is_machinery"]);


                    // Table 1 must exist whenever table 0 has rows, as it is read without a check.
                    // For OrderId 15, the filter is "purchase_order_id=15".
                    DataRow[] drLines = ds.Tables[1].Select(string.Format("purchase_order_id={0}", OrderItem.OrderId));
                    if (drLines != null && drLines.Any())
                    {
                        foreach (DataRow item1 in drLines)
                        {
                            M_SpareOrderLine orderLine = new M_SpareOrderLine();
                            // LapseId is kept on each line, and FM_SaveSpareOrder sends it back in
                            // the lapse_id column when lapsed lines are re-ordered.
                            orderLine.LapseId = Db.ToInteger(item1["lapse_id"]);
                            orderLine.MaterialId = Db.ToInteger(item1["material_id"]);
                            orderLine.Code = Db.ToString(item1["material_code"]);
                            orderLine.Name = Db.ToString(item1["material_name"]);
                            orderLine.Description = Db.ToString(item1["material_description"]);

                            orderLine.Qty = Db.ToInteger(item1["qty"]);

                            orderLine.NDP = Db.ToDecimal(item1["ndp"]);
                            orderLine.SellPrice = Db.ToDecimal(item1["sellprice"]);
                            orderLine.MRP = Db.ToDecimal(item1["mrp"]);

                            orderLine.VendorName = Db.ToString(item1["vendor_name"]);
                            orderLine.NetAmount = Db.ToDecimal(item1["line_net_amount"]);
                            orderLine.MOQ = Db.ToInteger(item1["min_order_qty"]);
                            orderLine.Stock = Db.ToInteger(item1["stock_units"]);

                            orderLine.LapseQty = Db.ToInteger(item1["lapse_qty"]);
                            orderLine.LapseAmount = Db.ToDecimal(item1["lapse_amount"]);



                            // A header with no matching lines is still returned, with no line
                            // items added.
                            OrderItem.LineItems.Add(orderLine);
                        }
                    }
                    response.Add(OrderItem);
                }
            }
            return response;
        }

        /// <summary>
        /// Returns FM spare orders with their lines, using the same header and line matching as
        /// FM_GetLapseOrders. When the request names an OrderType, the header totals are replaced
        /// by figures summed from the returned lines.
        /// </summary>
        public List<M_SpareOrder> FM_GetSpareOrders(M_Get_SpareOrder request)
        {
            List<M_SpareOrder> response = null;

            DbParam[] param = new DbParam[] {
                    new DbParam("@user_id",request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId, SqlDbType.Int),
                    new DbParam("@from_date",request.FromDate, SqlDbType.DateTime),
                    new DbParam("@to_date",request.ToDate, SqlDbType.DateTime),
                    new DbParam("@order_type",request.OrderType, SqlDbType.VarChar),
                    new DbParam("@order_date" ,request.OrderDate,SqlDbType.DateTime),
                    new DbParam("@order_no" ,request.OrderNo,SqlDbType.VarChar),
                     new DbParam("@is_machinery" ,request.is_machinery,SqlDbType.VarChar)
                };
            // Table 0 holds the order headers and table 1 their lines. This method does not read a
            // result column either.
            DataSet ds = Db.GetDataSet("usp_api_get_spare_orders_fm", param);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                response = new List<M_SpareOrder>();
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    M_SpareOrder OrderItem = new M_SpareOrder();
                    OrderItem.OrderId = Db.ToInteger(item["trn_purchase_order_id"]);
                    OrderItem.OrderNo = Db.ToString(item["doc_no"]);
                    OrderItem.OrderType = Db.ToString(item["order_type"]);
                    OrderItem.OrderTypeName = Db.ToString(item["order_type_name"]);
                    OrderItem.OrderDate = Db.ToString(item["order_date"]);

                    OrderItem.TransportType = Db.ToInteger(item["transport_type"]);
                    OrderItem.TransportTypeName = Db.ToString(item["transport_type_name"]);

                    OrderItem.VendorId = Db.ToInteger(item["vendor_id"]);
                    OrderItem.VendorName = Db.ToString(item["vendor_name"]);

                    // Unlike lapse orders, each order here carries its status, copied as a string.
                    OrderItem.OrderStatus = Db.ToString(item["order_status"]);

                    OrderItem.GrandTotal = Db.ToDecimal(item["grand_total"]);
                    OrderItem.TotalLines = Db.ToInteger(item["total_lines"]);
                    OrderItem.TotalQty = Db.ToInteger(item["total_qty"]);

                    OrderItem.ChasisNumber = Db.ToString(item["chasis_no"]);
                    OrderItem.SAPOrderNo = Db.ToString(item["sap_order_no"]);
                    // The header's GrandTotal, TotalLines and TotalQty are set here from the
                    // procedure and may be overwritten below.
                    OrderItem.is_machinery = Db.ToString(item["is_machinery"]);

                    // The counters are reset per order, so totals never carry over from one order
                    // to the next.
                    int lineItemsCount = 0;
                    int totalQuantity = 0;
                    decimal totalAmount = 0;

                    // Table 1 is read without a check, so the procedure must return it whenever
                    // table 0 has rows.
                    DataRow[] drLines = ds.Tables[1].Select(string.Format("purchase_order_id={0}", OrderItem.OrderId));
                    if (drLines != null && drLines.Any())
                    {
                        foreach (DataRow item1 in drLines)
                        {
                            M_SpareOrderLine orderLine = new M_SpareOrderLine();
                            // LapseId is not set on these lines, unlike in FM_GetLapseOrders.
                            orderLine.MaterialId = Db.ToInteger(item1["material_id"]);
                            orderLine.Code = Db.ToString(item1["material_code"]);
                            orderLine.Name = Db.ToString(item1["material_name"]);
                            orderLine.Description = Db.ToString(item1["material_description"]);

                            orderLine.Qty = Db.ToInteger(item1["qty"]);

                            orderLine.NDP = Db.ToDecimal(item1["ndp"]);
                            orderLine.SellPrice = Db.ToDecimal(item1["sellprice"]);
                            orderLine.MRP = Db.ToDecimal(item1["mrp"]);

                            orderLine.VendorName = Db.ToString(item1["vendor_name"]);
                            orderLine.NetAmount = Db.ToDecimal(item1["line_net_amount"]);
                            orderLine.MOQ = Db.ToInteger(item1["min_order_qty"]);
                            orderLine.Stock = Db.ToInteger(item1["stock_units"]);
                            // NdpAndTax is read only by this method, so the procedure must return
                            // that column under that exact name.
                            orderLine.NdpAndTax = Db.ToDecimal(item1["NdpAndTax"]);
                            OrderItem.LineItems.Add(orderLine);
                            lineItemsCount++;
                            // Quantity and net amount are summed as each line is added. For
                            // example, lines of qty 2 with net 100 and qty 3 with net 50 give
                            // count 2, quantity 5 and amount 150.
                            totalQuantity += orderLine.Qty;
                            totalAmount += orderLine.NetAmount;
                        }
                        // Totals are overwritten only when OrderType is non-blank and the order
                        // has at least one line. Otherwise the header values from the procedure
                        // stay. In the example above, GrandTotal becomes 150, TotalLines 2 and
                        // TotalQty 5.
                        if (!string.IsNullOrWhiteSpace(request.OrderType))
                        {
                            OrderItem.GrandTotal = totalAmount;
                            OrderItem.TotalLines = lineItemsCount;
                            OrderItem.TotalQty = totalQuantity;
                        }
                    }
                    // Every header row is added whether or not it has lines or recomputed totals.
                    response.Add(OrderItem);
                }
            }
            return response;
        }
        #endregion
    }
}
