/*
 * Moves spares sales, spare part lookups and spare purchase orders between request models and
 * stored procedures. Each method builds a DbParam array from the request and calls Db with a
 * procedure name, then turns the tables of the returned DataSet into response models row by row.
 * The four methods that take a ref output read it from the "result" column of the first row of
 * table 0. The two save methods first flatten nested request lists into a header DataTable and a
 * line DataTable, which go out as structured table parameters; each line row carries a key
 * pointing back to its header row. Child rows in the responses, such as sale items, part stocks
 * and order lines, are attached by filtering a later table with DataTable.Select on the parent's
 * id.
 */
using Zalbevan.CDMS.BusinessModel.Spares;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    public partial class SparesRepository : Contracts.Spares.ISparesRepository
    {


        /// <summary>
        /// Returns null rather than an empty list in three cases: no data set or tables come back,
        /// the first table has no rows, or the first-row "result" is zero or less. Callers must
        /// check for null. output is written only when the first table has rows; otherwise it keeps
        /// the value the caller passed in.
        /// </summary>
        public List<M_GetSparesSalesResponse> GetSparesSales(M_GetSparesSalesRequest request, ref int output)
        {
            List<M_GetSparesSalesResponse> responses = null;

            // Every filter field of the request is sent unchanged: the search_by and search pair,
            // the from and to date window, and tran_type. The method does no filtering of its own.
            DbParam[] dParams = new DbParam[]
            {
                new DbParam("@user_id",request.UserId,SqlDbType.Int ),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int ),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int ),
                new DbParam("@search_by",request.SearchBy,SqlDbType.VarChar),
                new DbParam("@search",request.Search,SqlDbType.VarChar),
                new DbParam("@from_date",request.FromDate,SqlDbType.DateTime ),
                new DbParam("@to_date",request.ToDate,SqlDbType.DateTime ),
                new DbParam("@tran_type",request.TranType,SqlDbType.VarChar )
            };

            // The code below reads table 0 as both the status carrier and the sale header list,
            // and table 1 as the line rows of all those sales, each tagged with sale_id.
            var dataSet = Db.GetDataSet("usp_api_spares_sales_get", dParams);

            // The first row's "result" column is read as the status. Every row, including that
            // first one, also becomes a sale header.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {

                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);

                // A status of zero or less skips the mapping entirely, so any header rows in table
                // 0 are dropped and null is returned.
                if (output > 0)
                {
                    responses = new List<M_GetSparesSalesResponse>();

                    foreach (DataRow item in dataSet.Tables[0].Rows)
                    {
                        M_GetSparesSalesResponse response = new M_GetSparesSalesResponse();
                        // Several column names differ from their properties: customer_type goes to
                        // CustomerTypeName, address1 to Address, phone to MobileNo and total_lines
                        // to TotalItems. Renaming a column in the procedure means editing the
                        // matching string here.
                        response.SaleId = Db.ToInteger(item["sale_id"]);
                        response.TransferId = Db.ToInteger(item["transfer_id"]);
                        response.InvoiceCategoryId = Db.ToInteger(item["invoice_category_id"]);
                        response.InvoiceCategoryCode = Db.ToString(item["invoice_category_code"]);
                        response.InvoiceTypeId = Db.ToInteger(item["invoice_type_id"]);
                        response.CustomerId = Db.ToInteger(item["customer_id"]);
                        response.CustomerName = Db.ToString(item["customer_name"]);
                        response.CustomerTypeId = Db.ToInteger(item["customer_type_id"]);
                        response.CustomerTypeName = Db.ToString(item["customer_type"]);
                        response.InvoiceNo = Db.ToString(item["invoice_no"]);
                        response.InvoiceDate = Db.ToString(item["invoice_date"]);
                        response.InvoiceAmount = Db.ToDecimal(item["invoice_amount"]);
                        // GrandTotal and InvoiceAmount both read invoice_amount, so in this
                        // response the two properties always carry the same value.
                        response.GrandTotal = Db.ToDecimal(item["invoice_amount"]);
                        response.IsPerforma = Db.ToString(item["is_performa"]);
                        response.Address = Db.ToString(item["address1"]);
                        response.StateId = Db.ToInteger(item["state_id"]);
                        response.DistrictId = Db.ToInteger(item["district_id"]);
                        response.TehsilId = Db.ToInteger(item["tehsil_id"]);
                        response.VillageId = Db.ToInteger(item["village_id"]);
                        response.BlockId = Db.ToInteger(item["block_id"]);
                        response.PostId = Db.ToInteger(item["post_id"]);
                        response.Remarks = Db.ToString(item["remarks"]);
                        response.MobileNo = Db.ToString(item["phone"]);
                        // Reads set Message to an empty string. SaveSparesSales fills it from the
                        // procedure's message column instead.
                        response.Message = "";
                        response.Pincode = Db.ToString(item["pincode"]);
                        response.ChasisNo = Db.ToString(item["chasis_no"]);
                        response.MiscIsDiscount = Db.ToString(item["is_discount"]);
                        response.MiscIsPercent = Db.ToString(item["is_percent"]);
                        response.MiscDesc = Db.ToString(item["charge_desc"]);
                        response.MiscEntered = Db.ToDecimal(item["charge_value"]);
                        response.MiscCalculated = Db.ToDecimal(item["charge_amount"]);
                        response.TotalItems = Db.ToInteger(item["total_lines"]);
                        response.TotalQty = Db.ToInteger(item["total_qty"]);
                        response.ToDealerId = Db.ToInteger(item["to_dealer_id"]);
                        response.ToDealerName = Db.ToString(item["to_dealer_name"]);
                        response.ToDealerLocation = Db.ToString(item["to_dealer_location"]);
                        response.ToBranchId = Db.ToInteger(item["to_branch_id"]);
                        response.ToBranchName = Db.ToString(item["to_branch_name"]);
                        response.ToBranchLocation = Db.ToString(item["to_branch_location"]);
                        response.MarginPercent = Db.ToDecimal(item["margin_percent"]);
                        response.MarginAmount = Db.ToDecimal(item["margin_amount"]);
                        response.IsFOC = Db.ToDecimal(item["is_foc"]);

                        // Line items for all sales arrive together in the second table and are
                        // matched to this header with a DataTable.Select filter on sale_id. SaleId
                        // is an int, so the filter text is numeric: sale id 42 gives "sale_id =
                        // 42". A header with no matching lines is still added, just with nothing
                        // appended to Items.
                        var details = dataSet.Tables[1].Select("sale_id = " + response.SaleId + "");

                        if (details != null && details.Any())
                        {
                            foreach (var _item in details)
                            {
                                M_GetSparesSalesItem saleItem = new M_GetSparesSalesItem();
                                // Detail columns use material_* names, which map to the Part*
                                // properties. The line's own is_percent, discount_value and
                                // discount columns are read separately from the header's
                                // is_percent, charge_value and charge_amount.
                                saleItem.PartId = Db.ToInteger(_item["material_id"]);
                                saleItem.PartNo = Db.ToString(_item["material_no"]);
                                saleItem.PartDescription = Db.ToString(_item["material_desc"]);
                                saleItem.Qty = Db.ToInteger(_item["qty"]);
                                saleItem.MRP = Db.ToDecimal(_item["mrp"]);
                                saleItem.SellingPrice = Db.ToDecimal(_item["sell_price"]);
                                saleItem.IsPercent = Db.ToString(_item["is_percent"]);
                                saleItem.DiscEntered = Db.ToDecimal(_item["discount_value"]);
                                saleItem.DiscCalculated = Db.ToDecimal(_item["discount"]);
                                saleItem.NetAmount = Db.ToDecimal(_item["line_net_amount"]);
                                saleItem.IsLocal = Db.ToString(_item["is_local"]);
                                saleItem.HSNCode = Db.ToString(_item["hsn_code"]);
                                saleItem.TaxPercent = Db.ToDecimal(_item["tax_percent"]);
                                saleItem.Stock = Db.ToInteger(_item["stock"]);
                                response.Items.Add(saleItem);
                            }
                        }

                        // The header is added after its lines are attached, so the list follows
                        // the row order of table 0.
                        responses.Add(response);
                    }
                }
            }

            return responses;
        }

        /// <summary>
        /// Saves one or more sales in a single call and returns one result per sale. output and
        /// outInvoceDate come from the first row of the first table. The list is null unless a
        /// second table with rows comes back; unlike GetSparesSales, a non-positive output does not
        /// suppress it.
        /// </summary>
        public List<M_GetSparesSalesResponse> SaveSparesSales(M_SaveSparesSales request, ref int output, ref string outInvoceDate)
        {
            List<M_GetSparesSalesResponse> responses = null;

            // Header table, with one row per entry in request.SparesSales. Rows.Add fills columns
            // by position, and structured parameters are matched by ordinal. The value order in
            // the Rows.Add call below must therefore follow this column order and the order the
            // procedure's table type expects.
            DataTable sparesSalesTable = new DataTable();
            sparesSalesTable.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("spares_sale_id", typeof(int)),
                new DataColumn("invoice_id", typeof(int)),
                new DataColumn("invoice_category", typeof(int)),
                new DataColumn("invoice_pay_type", typeof(int)),
                new DataColumn("is_invoice_performa", typeof(string)),
                new DataColumn("invoice_date", typeof(DateTime)),
                new DataColumn("chasis_no", typeof(string)),
                new DataColumn("remarks", typeof(string)),
                new DataColumn("customer_id", typeof(int)),
                new DataColumn("misc_is_discount", typeof(string)),
                new DataColumn("misc_desc", typeof(string)),
                new DataColumn("misc_is_fixed", typeof(string)),
                new DataColumn("misc_entered", typeof(decimal)),
                new DataColumn("misc_calculated", typeof(decimal)),
                new DataColumn("total_items", typeof(int)),
                new DataColumn("total_qty", typeof(int)),
                new DataColumn("grand_total", typeof(decimal)),
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("to_dealer_id", typeof(int)),
                new DataColumn("to_branch_id", typeof(int)),
                new DataColumn("margin_percent", typeof(decimal)),
                new DataColumn("margin_amount", typeof(decimal)),
                new DataColumn("is_foc", typeof(string)),
            });

            // Line table, with one row per spare within each sale, linked to its header only
            // through spares_sale_id.
            DataTable sparesTable = new DataTable();
            sparesTable.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("spares_sale_id", typeof(int)),
                new DataColumn("invoice_id", typeof(int)),
                new DataColumn("spare_part_id", typeof(int)),
                new DataColumn("part_no", typeof(string)),
                new DataColumn("part_descsription", typeof(string)),
                new DataColumn("selling_price", typeof(decimal)),
                new DataColumn("mrp", typeof(decimal)),
                new DataColumn("is_local", typeof(string)),
                new DataColumn("is_fixed", typeof(string)),
                new DataColumn("disc_entered", typeof(decimal)),
                new DataColumn("disc_calculated", typeof(decimal)),
                new DataColumn("qty", typeof(int)),
                new DataColumn("ex_mrp", typeof(decimal)),
            });

            // index is a 1-based sequence number, not a database id, shared by a sale's header row
            // and its line rows. Example: two sales, the first with three spares and the second
            // with one. The line rows get spares_sale_id 1, 1, 1, 2 and the header rows get 1 and
            // 2.
            int index = 0;

            foreach (var item in request.SparesSales)
            {
                // index is incremented before use, so numbering starts at 1. A sale with no spares
                // still uses up a number and still gets a header row.
                index++;

                foreach (var spare in item.Spares)
                {
                    // Lines are added before their header, but both carry the same index, so the
                    // insertion order across the two tables does not break the link.
                    // part_descsription is always sent as an empty string; no request value fills
                    // it. is_fixed is the inverse of IsPercent: "y" or "Y" gives "N", any other
                    // non-empty value such as "n" or "yes" gives "Y", and null or empty gives "".
                    sparesTable.Rows.Add(
                        index,
                        item.SpareInvoiceId,
                        spare.SparePartId,
                        spare.PartNo,
                        "",
                        spare.SellingPrice,
                        spare.MRP,
                        spare.IsLocal,
                        !string.IsNullOrEmpty(spare.IsPercent) ? spare.IsPercent.ToLower() == "y" ? "N" : "Y" : "",
                        spare.DiscEntered,
                        spare.DiscCalculated,
                        spare.QTY,
                        spare.ExMRP
                        );
                }

                // The header row applies the same inversion to MiscIsPercent to fill
                // misc_is_fixed. Every other value goes in unchanged, so a value the DataTable
                // cannot convert to its column type, such as a non-date for invoice_date, makes
                // Rows.Add throw.
                sparesSalesTable.Rows.Add(
                    index,
                        item.SpareInvoiceId,
                        item.InvoiceCategoryId,
                        item.InvoicePayTypeId,
                        item.IsInvoicePerforma,
                        item.InvoiceDate,
                        item.ChasisNo,
                        item.Remarks,
                        item.CustomerId,
                        item.MiscIsDiscount,
                        item.MiscDesc,
                        !string.IsNullOrEmpty(item.MiscIsPercent) ? item.MiscIsPercent.ToLower() == "y" ? "N" : "Y" : "",
                        item.MiscEntered,
                        item.MiscCalculated,
                        item.TotalItems,
                        item.TotalQty,
                        item.GrandTotal,
                        item.JobcardId,
                        item.ToDealerId,
                        item.ToBranchId,
                        item.MarginPercent,
                        item.MarginAmount,
                        item.IsFOC
                    );
            }

            // Both tables go as SqlDbType.Structured, that is as table-valued parameters. All
            // sales and their lines therefore reach the procedure in one call.
            DbParam[] dParams = new DbParam[]
            {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@spares_sales",sparesSalesTable,SqlDbType.Structured),
                new DbParam("@spares",sparesTable,SqlDbType.Structured)
            };

            // The reads below expect table 0 to hold the status and the previous invoice date,
            // table 1 the per-sale results and table 2 the part stock rows.
            var ds = Db.GetDataSet("usp_api_save_spares_sales_get", dParams);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Convert is used here instead of the Db conversions. Convert.ToInt32 throws on
                // DBNull or non-numeric text, while Convert.ToString turns DBNull into an empty
                // string. The PrvInvoiceDate column must exist in table 0, or the DataRow indexer
                // throws.
                output = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
                outInvoceDate = Convert.ToString(ds.Tables[0].Rows[0]["PrvInvoiceDate"]);

                // The Tables.Count check means a response with only the status table leaves the
                // list null while output and outInvoceDate are still set.
                if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    responses = new List<M_GetSparesSalesResponse>();

                    foreach (DataRow item in ds.Tables[1].Rows)
                    {
                        M_GetSparesSalesResponse response = new M_GetSparesSalesResponse();
                        response.SaleId = Db.ToInteger(item["sale_id"]);
                        response.TransferId = Db.ToInteger(item["transfer_id"]);
                        response.InvoiceCategoryId = Db.ToInteger(item["invoice_category_id"]);
                        response.InvoiceTypeId = Db.ToInteger(item["invoice_type_id"]);
                        response.CustomerId = Db.ToInteger(item["customer_id"]);
                        response.CustomerName = Db.ToString(item["customer_name"]);
                        response.InvoiceNo = Db.ToString(item["invoice_no"]);
                        response.InvoiceDate = Db.ToString(item["invoice_date"]);
                        response.InvoiceAmount = Db.ToDecimal(item["invoice_amount"]);
                        response.GrandTotal = Db.ToDecimal(item["invoice_amount"]);
                        response.IsPerforma = Db.ToString(item["is_performa"]);
                        // Message and Status are read per sale, so each sale in the batch carries
                        // its own outcome alongside the overall output.
                        response.Message = Db.ToString(item["message"]);
                        response.Status = Db.ToInteger(item["status"]);

                        // Part stocks are looked up only for a positive SaleId. A row with SaleId
                        // zero or less is still returned, just with no stock entries. Table 2 is
                        // matched on sale_invoice_id, not the sale_id column name used in
                        // GetSparesSales.
                        if (response.SaleId > 0)
                        {
                            var partStocks = ds.Tables[2].Select("sale_invoice_id=" + response.SaleId + "");

                            if (partStocks != null && partStocks.Any())
                            {
                                foreach (DataRow _PartStock in partStocks)
                                {
                                    M_PartStock _stock = new M_PartStock();

                                    // Each matched row adds the stock figure of one material to
                                    // the sale's PartsStock list.
                                    _stock.PartId = Db.ToInteger(_PartStock["material_id"]);
                                    _stock.Stock = Db.ToInteger(_PartStock["stock"]);

                                    response.PartsStock.Add(_stock);
                                }
                            }
                        }

                        responses.Add(response);
                    }
                }
            }

            return responses;
        }

        /// <summary>
        /// Unlike the other getters, this one returns an empty list, never null, when nothing comes
        /// back; output then keeps the caller's value.
        /// </summary>
        public List<M_GetSparePartResponse> GetSparePart(M_GetSparePart request, ref int output)
        {
            List<M_GetSparePartResponse> responses = new List<M_GetSparePartResponse>();

            // in_stock and is_machinery go as VarChar strings and max_ord_qty as an int. Their
            // meaning is applied by the procedure, not here.
            DbParam[] dParams = new DbParam[]
            {
                new DbParam("@user_id",request.UserId,SqlDbType.Int ),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int ),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int ),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int ),
                new DbParam("@spare_part_code",request.SparePartCode,SqlDbType.VarChar  ),
                new DbParam("@in_stock",request.InStock,SqlDbType.VarChar  ),
                new DbParam("@is_machinery",request.is_machinery,SqlDbType.VarChar  ),
                new DbParam("@max_ord_qty",request.MaxOrderQuantity,SqlDbType.Int)
            };

            var ds = Db.GetDataSet("usp_api_spare_part_get", dParams);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The status is taken from the first row, but every row is mapped whatever its
                // value. A caller checking only the list count can therefore get rows alongside a
                // non-positive output.
                output = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);

                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    M_GetSparePartResponse response = new M_GetSparePartResponse();
                    response.SparePartId = Db.ToInteger(item["spare_part_id"]);
                    response.SupplierName = Db.ToString(item["supplier_name"]);
                    response.PartDescription = Db.ToString(item["part_description"]);
                    response.PartNo = Db.ToString(item["part_no"]);
                    response.MRP = Db.ToDecimal(item["mrp"]);
                    response.SellingPrice = Db.ToDecimal(item["selling_price"]);
                    response.NDP = Db.ToDecimal(item["ndp"]);
                    response.StockUnits = Db.ToInteger(item["stock_units"]);
                    response.HSNCode = Db.ToString(item["hsn_code"]);
                    response.TaxPercent = Db.ToDecimal(item["tax_percent"]);
                    response.MinOrderQty = Db.ToInteger(item["min_order_qty"]);
                    response.MaxOrderQty = Db.ToInteger(item["max_order_qty"]);
                    response.BinNo = Db.ToString(item["bin_no"]);
                    response.BinLocation = Db.ToString(item["bin_location"]);
                    response.MinStockQty = Db.ToInteger(item["min_stock_qty"]);
                    response.NdpAndTax = Db.ToDecimal(item["NdpAndTax"]);

                    responses.Add(response);
                }
            }

            return responses;
        }

        /// <summary>
        /// Saves purchase orders with their lines in one call. It returns null unless output is
        /// positive and a second table with rows comes back. output itself is written only when
        /// table 0 has rows.
        /// </summary>
        public List<M_PurchaseOrderResult> SaveSpareOrder(M_PurchaseOrder_Request request, ref int output)
        {
            List<M_PurchaseOrderResult> responses = null;

            // Order header table. The positional Rows.Add below must follow this column order.
            DataTable tbl = new DataTable();
            tbl.Columns.AddRange(new DataColumn[]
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
                new DataColumn("sync_id",typeof(long)),
                new DataColumn("jobcard_id",typeof(int))
            });

            // Line table. Each line repeats its parent's spare_order_id and sync_id, which are the
            // only link from a line row back to its header row.
            DataTable tblLine = new DataTable();
            tblLine.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("spare_order_id",typeof(int)),
                new DataColumn("sync_id",typeof(long)),
                new DataColumn("lapse_id",typeof(int)),
                new DataColumn("material_id",typeof(int)),
                new DataColumn("qty",typeof(int)),
                new DataColumn("ndp",typeof(decimal)),
                new DataColumn("sellprice",typeof(string)),
                new DataColumn("mrp",typeof(decimal)),
                new DataColumn("line_net_amount",typeof(decimal))
            });

            foreach (var item in request.OrderList)
            {
                // order_date is not passed raw: it is the result of Common.Common.FormatDate over
                // item.OrderDate with the DD_MM_YYYY and FullDateDB constants. That result must
                // convert to the DateTime column, or Rows.Add throws.
                tbl.Rows.Add(
                    item.PurchaseOrderId,
                    item.OrderType,
                    Common.Common.FormatDate(item.OrderDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                    item.VendorId,
                    item.PlantCode,
                    item.ChassisNo,
                    item.Remarks,
                    item.TotalLines,
                    item.TotalQty,
                    item.TransportType,
                    item.GrandTotal,
                    item.OrderStatus,
                    item.SyncId,
                    item.JobCardId
                    );

                // Lines have no sequence number of their own. Two orders sharing both
                // PurchaseOrderId and SyncId would be indistinguishable in tblLine.
                foreach (var _item in item.OrderLineList)
                {
                    tblLine.Rows.Add(
                            item.PurchaseOrderId,
                            item.SyncId,
                            _item.LapseId,
                            _item.MaterialId,
                            _item.Qty,
                            _item.NDP,
                            _item.SellPrice,
                            _item.MRP,
                            _item.LineNetAmount
                        );
                }
            }

            // Beyond the user, branch, dealer and company ids and the two tables, only
            // is_machinery is sent, as VarChar.
            DbParam[] dParams = new DbParam[] {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@tbl_order",tbl,SqlDbType.Structured),
                new DbParam("@tbl_order_line",tblLine,SqlDbType.Structured),
                new DbParam("@is_machinery",request.is_machinery,SqlDbType.VarChar)
            };

            var ds = Db.GetDataSet("usp_api_spare_order_ins_upd_get_landing", dParams);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // A non-positive status skips the result rows even when table 1 has some, leaving
                // the list null.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);

                if (output > 0 && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                {
                    responses = new List<M_PurchaseOrderResult>();

                    foreach (DataRow item in ds.Tables[1].Rows)
                    {
                        M_PurchaseOrderResult response = new M_PurchaseOrderResult();
                        response.Result = Db.ToInteger(item["result"]);
                        // sync_id is read with ToLong, matching the long sync_id column in the
                        // input tables. Each result row can therefore be matched to the order it
                        // came from by that value.
                        response.SyncId = Db.ToLong(item["sync_id"]);
                        response.PurchaseOrderId = Db.ToInteger(item["spare_order_id"]);
                        response.PurchaseOrderNo = Db.ToString(item["spare_order_no"]);
                        response.OrderStatus = Db.ToString(item["order_status"]);
                        response.OrderType = Db.ToString(item["order_type"]);
                        response.OrderTypeCode = Db.ToString(item["order_type_code"]);
                        response.Status = Db.ToInteger(item["status"]);
                        response.Message = Db.ToString(item["message"]);
                        response.DealerCode = Db.ToString(item["dealer_code"]);
                        // DealerOutstandingAmount, TotalLine and GrandTotal are read as strings
                        // here, unlike the decimal and int totals elsewhere in this class.
                        response.DealerOutstandingAmount = Db.ToString(item["dealer_final_outstanding_amount"]);
                        response.TotalLine = Db.ToString(item["total_line"]);
                        response.GrandTotal = Db.ToString(item["grand_total"]);
                        responses.Add(response);
                    }
                }
            }

            return responses;
        }

        /// <summary>
        /// Updates a single order's status and returns whatever Db.Insert yields for
        /// usp_api_spare_order_status_upd. No branch id is sent, unlike the other operations, and
        /// no result set is read.
        /// </summary>
        public int UpdateSpareOrderStatus(M_SpareOrder_Status_Update request)
        {
            DbParam[] dParams = new DbParam[]
            {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@spare_order_id",request.SpareOrderId,SqlDbType.Int),
                new DbParam("@doc_status",request.Status,SqlDbType.VarChar)
            };

            return Db.Insert("usp_api_spare_order_status_upd", dParams, true);
        }

        /// <summary>
        /// Returns null when the first table is missing or empty. There is no ref output, so
        /// callers can tell "nothing found" only by the null.
        /// </summary>
        public List<M_SpareOrder> GetSpareOrders(M_Get_SpareOrder request)
        {
            List<M_SpareOrder> responses = null;

            DbParam[] dParams = new DbParam[]
            {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@from_date",request.FromDate,SqlDbType.DateTime),
                new DbParam("@to_date",request.ToDate,SqlDbType.DateTime),
                new DbParam("@order_type",request.OrderType,SqlDbType.VarChar),
                new DbParam("@order_date",request.OrderDate,SqlDbType.DateTime),
                new DbParam("@order_no",request.OrderNo,SqlDbType.VarChar),
                new DbParam("@is_machinery",request.is_machinery,SqlDbType.VarChar)
            };

            // Table 0 holds order headers and table 1 the lines of all those orders.
            var ds = Db.GetDataSet("cc", dParams);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                responses = new List<M_SpareOrder>();

                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    M_SpareOrder response = new M_SpareOrder();
                    response.OrderId = Db.ToInteger(item["trn_purchase_order_id"]);
                    response.OrderNo = Db.ToString(item["doc_no"]);
                    response.OrderType = Db.ToString(item["order_type"]);
                    response.OrderTypeName = Db.ToString(item["order_type_name"]);
                    response.OrderDate = Db.ToString(item["order_date"]);
                    response.TransportType = Db.ToInteger(item["transport_type"]);
                    response.TransportTypeName = Db.ToString(item["transport_type_name"]);
                    response.VendorId = Db.ToInteger(item["vendor_id"]);
                    response.VendorName = Db.ToString(item["vendor_name"]);
                    response.OrderStatus = Db.ToString(item["order_status"]);
                    response.GrandTotal = Db.ToDecimal(item["grand_total"]);
                    response.TotalLines = Db.ToInteger(item["total_lines"]);
                    response.TotalQty = Db.ToInteger(item["total_qty"]);
                    response.ChasisNumber = Db.ToString(item["chasis_no"]);
                    response.SAPOrderNo = Db.ToString(item["sap_order_no"]);
                    response.JobcardId = Db.ToInteger(item["jobcard_id"]);
                    response.JobcardNumber = Db.ToString(item["jobcard_no"]);
                    response.is_machinery = Db.ToString(item["is_machinery"]);

                    // These running totals are rebuilt from the matched lines. They replace the
                    // header's own figures only when request.OrderType is not blank.
                    int totalLines = 0;
                    int totalQty = 0;
                    decimal grandTotal= 0;

                    // Lines are matched where purchase_order_id equals the header's
                    // trn_purchase_order_id value; an order id of 17 gives the filter
                    // "purchase_order_id=17".
                    var orderLines = ds.Tables[1].Select(string.Format("purchase_order_id={0}", response.OrderId));

                    if (orderLines != null && orderLines.Any())
                    {
                        foreach (var x in orderLines)
                        {
                            M_SpareOrderLine lines = new M_SpareOrderLine();
                            lines.MaterialId = Db.ToInteger(x["material_id"]);
                            lines.Code = Db.ToString(x["material_code"]);
                            lines.Name = Db.ToString(x["material_name"]);
                            lines.Description = Db.ToString(x["material_description"]);
                            lines.Qty = Db.ToInteger(x["qty"]);
                            lines.NDP = Db.ToDecimal(x["ndp"]);
                            lines.SellPrice = Db.ToDecimal(x["sellprice"]);
                            lines.MRP = Db.ToDecimal(x["mrp"]);
                            lines.VendorName = Db.ToString(x["vendor_name"]);
                            lines.NetAmount = Db.ToDecimal(x["line_net_amount"]);
                            lines.MOQ = Db.ToInteger(x["min_order_qty"]);
                            lines.Stock = Db.ToInteger(x["stock_units"]);
                            lines.NdpAndTax = Db.ToDecimal(x["NdpAndTax"]);
                            response.LineItems.Add(lines);

                            // Example: lines with Qty 2 and NetAmount 100.50, and Qty 3 and
                            // NetAmount 50, give totalLines 2, totalQty 5 and grandTotal 150.50.
                            totalLines += 1;
                            totalQty += lines.Qty;
                            grandTotal += lines.NetAmount;
                        }

                        // With a blank OrderType, the grand_total, total_lines and total_qty read
                        // from table 0 remain. An order with no matching lines keeps them too,
                        // because this block sits inside the lines check.
                        if (!string.IsNullOrWhiteSpace(request.OrderType))
                        {
                            response.GrandTotal = grandTotal;
                            response.TotalLines = totalLines;
                            response.TotalQty = totalQty;
                        }
                    }

                    // Every header row is returned, including orders with no matching lines.
                    responses.Add(response);
                }
            }

            return responses;
        }
    }
}
