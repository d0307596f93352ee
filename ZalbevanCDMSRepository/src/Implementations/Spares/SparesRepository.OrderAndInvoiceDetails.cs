/*
 * Reads dealer spare-part data from multi-table DataSets into response models. It covers order
 * tracking, stock-transfer listings, and the order and invoice details for PDFs, and it records
 * PDF names. Every read method follows one pattern. It sends the caller's user, branch, dealer and
 * company ids plus a record id to Db.GetDataSet. It then copies the "result" column of the first
 * row of table 0 into the ref output parameter, and builds the model only when that value is
 * positive, otherwise returning null. Later tables sit at fixed positions and are matched to their
 * parent rows through DataTable.Select filters. The two Update methods send the same identifying
 * fields as the matching detail request, plus a pdf_name, to Db.Insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;

namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    public partial class SparesRepository : ISparesRepository
    {
        #region Spares Order Track
        /// <summary>
        /// Builds the tracking view of one order. Table 0 row 0 is the header with counts. Tables 1
        /// to 6, in fixed order, hold confirmed lines, not-confirmed lines, invoices, invoice part
        /// lines, dispatches and dispatch part lines. Each later table is optional, so a shorter
        /// result set still yields a header-only response.
        /// </summary>
        public M_Order_Track_Response OrderTrack(M_Order_Track_Request request, ref int output)
        {
            // Stays null unless a header row exists and its result is positive.
            M_Order_Track_Response response = null;
            DbParam[] _params = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@order_id", request.OrderId, SqlDbType.Int)
            };
            DataSet dataSet = Db.GetDataSet("usp_api_spare_order_track", _params);
            // When there is no header row, output is never assigned, so the caller's ref value
            // comes back unchanged along with a null response.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                DataRow rwHead = dataSet.Tables[0].Rows[0];
                // The result code is copied out before it is tested, so a zero or negative code
                // still reaches the caller, paired with a null response.
                output = Db.ToInteger(rwHead["result"]);
                if (output > 0)
                {
                    // ConfirmList, NotConfirmList, InvoiceList and DispatchList are added to
                    // without being created here, so a new instance must already hold these
                    // collections.
                    response = new M_Order_Track_Response();

                    response.OrderId = Db.ToInteger(rwHead["order_id"]);
                    response.OrderNo = Db.ToString(rwHead["order_no"]);
                    response.OrderDate = Db.ToString(rwHead["order_date"]);
                    response.OrderStatus = Db.ToString(rwHead["order_status"]);
                    response.SAPOrderNo = Db.ToString(rwHead["sap_order_no"]);
                    response.TotalQty = Db.ToInteger(rwHead["total_qty"]);
                    // TotalItems is read from the total_lines column, not from a column named
                    // after items.
                    response.TotalItems = Db.ToInteger(rwHead["total_lines"]);
                    response.ConfirmItems = Db.ToInteger(rwHead["confirm_items"]);
                    response.NotConfirmItems = Db.ToInteger(rwHead["not_confirm_items"]);
                    response.NotConfirmQty = Db.ToInteger(rwHead["not_confirm_qty"]);
                    response.InvoiceItems = Db.ToInteger(rwHead["invoice_items"]);
                    response.InvoiceQty = Db.ToInteger(rwHead["invoice_qty"]);
                    response.DispatchItems = Db.ToInteger(rwHead["dispatch_items"]);
                    response.DispatchQty = Db.ToInteger(rwHead["dispatch_qty"]);
                    response.ConfirmQty = Db.ToInteger(rwHead["confirm_qty"]);

                    // Each later table is guarded by both Tables.Count and a row count, so a
                    // missing or empty table leaves its list as the model created it.
                    if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        // Rows are added in the order the table returns them; no sorting or
                        // de-duplication is applied.
                        foreach (DataRow rwCI in dataSet.Tables[1].Rows)
                        {
                            M_Confirm_Item repM = new M_Confirm_Item();

                            repM.PartNo = Db.ToString(rwCI["part_no"]);
                            repM.PartDescription = Db.ToString(rwCI["part_desc"]);
                            repM.Qty = Db.ToInteger(rwCI["qty"]);

                            response.ConfirmList.Add(repM);
                        }
                    }

                    // Not-confirmed lines carry the same part fields as confirmed ones, plus the
                    // reason column.
                    if (dataSet.Tables.Count > 2 && dataSet.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow rwNCI in dataSet.Tables[2].Rows)
                        {
                            M_Not_Confirm_Item repM = new M_Not_Confirm_Item();

                            repM.PartNo = Db.ToString(rwNCI["part_no"]);
                            repM.PartDescription = Db.ToString(rwNCI["part_desc"]);
                            repM.Qty = Db.ToInteger(rwNCI["qty"]);
                            repM.Reason = Db.ToString(rwNCI["reason"]);

                            response.NotConfirmList.Add(repM);
                        }
                    }

                    // Each invoice row becomes one entry, and its part lines are attached from
                    // table 4 in the loop body.
                    if (dataSet.Tables.Count > 3 && dataSet.Tables[3].Rows.Count > 0)
                    {
                        foreach (DataRow rwInv in dataSet.Tables[3].Rows)
                        {
                            M_Invoice_Item invM = new M_Invoice_Item();

                            invM.InvoiceNo = Db.ToString(rwInv["invoice_no"]);
                            invM.InvoiceDate = Db.ToString(rwInv["invoice_date"]);
                            invM.Items = Db.ToInteger(rwInv["items"]);
                            invM.Qty = Db.ToInteger(rwInv["qty"]);

                            // Table 4 holds the invoiced part lines for every invoice, and each
                            // invoice gets only its own rows. Quotes in the invoice number are
                            // doubled because DataTable.Select parses the filter as an expression.
                            // Without the doubling, a number containing an apostrophe would throw
                            // or match the wrong rows. A null number becomes an empty string,
                            // which matches only rows whose invoice_no is also empty. Table 4 is
                            // read only when the procedure returns it.
                            DataRow[] rows = dataSet.Tables.Count > 4 ? dataSet.Tables[4].Select("invoice_no = '" + (invM.InvoiceNo ?? string.Empty).Replace("'", "''") + "'") : null;
                            // Select returns only the rows matching this invoice number. When none
                            // match, the invoice is still added with no part lines.
                            if (rows != null && rows.Any())
                            {
                                foreach (DataRow rwInvI in rows)
                                {
                                    M_Confirm_Item repM = new M_Confirm_Item();

                                    repM.PartNo = Db.ToString(rwInvI["part_no"]);
                                    repM.PartDescription = Db.ToString(rwInvI["part_desc"]);
                                    repM.Qty = Db.ToInteger(rwInvI["qty"]);

                                    invM.ItemList.Add(repM);
                                }
                            }

                            response.InvoiceList.Add(invM);
                        }
                    }

                    // Dispatch rows carry delivery, invoice and transporter fields, and their part
                    // lines come from table 6.
                    if (dataSet.Tables.Count > 5 && dataSet.Tables[5].Rows.Count > 0)
                    {
                        foreach (DataRow rwDis in dataSet.Tables[5].Rows)
                        {
                            M_Dispatch_Item disM = new M_Dispatch_Item();

                            disM.DeliveryNo = Db.ToString(rwDis["delivery_no"]);
                            disM.DeliveryDate = Db.ToString(rwDis["delivery_date"]);
                            disM.InvoiceNo = Db.ToString(rwDis["invoice_no"]);
                            disM.InvoiceDate = Db.ToString(rwDis["invoice_date"]);
                            // DispatchDate is read from the dispatched_date column.
                            disM.DispatchDate = Db.ToString(rwDis["dispatched_date"]);
                            disM.Transporter = Db.ToString(rwDis["transporter_name"]);
                            disM.LRNo = Db.ToString(rwDis["lr_no"]);
                            disM.LRDate = Db.ToString(rwDis["lr_date"]);
                            disM.Items = Db.ToInteger(rwDis["items"]);
                            disM.Qty = Db.ToInteger(rwDis["qty"]);

                            // Dispatch part lines in table 6 are keyed by invoice number, not
                            // delivery number. Two deliveries that share an invoice therefore both
                            // receive all of that invoice's part rows. Quotes are doubled for
                            // DataTable.Select, as for the invoice lines above. Table 6 is indexed
                            // only when the procedure returns it.
                            DataRow[] rows = dataSet.Tables.Count > 6 ? dataSet.Tables[6].Select("invoice_no = '" + (disM.InvoiceNo ?? string.Empty).Replace("'", "''") + "'") : null;
                            // As with invoices, a dispatch with no matching part rows is still
                            // added, with an empty item list.
                            if (rows != null && rows.Any())
                            {
                                foreach (DataRow rwDisI in rows)
                                {
                                    M_Confirm_Item repM = new M_Confirm_Item();

                                    repM.PartNo = Db.ToString(rwDisI["part_no"]);
                                    repM.PartDescription = Db.ToString(rwDisI["part_desc"]);
                                    repM.Qty = Db.ToInteger(rwDisI["qty"]);

                                    disM.ItemList.Add(repM);
                                }
                            }

                            // Dispatches are appended in table order, after all invoices have been
                            // processed.
                            response.DispatchList.Add(disM);
                        }
                    }
                }
            }

            // Null unless a header row existed and its result was positive.
            return response;
        }
        #endregion

        #region Spare Stock Transfer
        /// <summary>
        /// Lists stock transfers that match a transfer type, a search field and term, and a date
        /// range. Each row of table 0 is one transfer; table 1 holds the part lines of all
        /// transfers together. The lines are attached to each transfer by matching sale_invoice_id
        /// to the transfer's invoice_id. Returns null when table 0 is empty or its first row's
        /// result is not positive.
        /// </summary>
        public List<M_Stock_Transfer> GetStockTransfers(M_Stock_Transfer_Request request, ref int output)
        {
            List<M_Stock_Transfer> res = null;

            DbParam[] _params = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@transfer_type_id", request.TransferTypeId,  SqlDbType.Int),
                new DbParam("@search_by", request.SearchBy,  SqlDbType.VarChar),
                new DbParam("@search", request.Search,  SqlDbType.VarChar),
                new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", request.ToDate, SqlDbType.DateTime)
            };

            DataSet dataSet = Db.GetDataSet("usp_api_spare_stock_transfers_get", _params);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first row's result is read, but every row of table 0, the first
                // included, is then turned into a transfer.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    // Created only on a positive result, so a non-null return always holds at
                    // least one transfer.
                    res = new List<M_Stock_Transfer>();

                    foreach (DataRow rw in dataSet.Tables[0].Rows)
                    {
                        M_Stock_Transfer repMST = new M_Stock_Transfer();

                        repMST.TransferId = Db.ToInteger(rw["transfer_id"]);
                        repMST.ToName = Db.ToString(rw["to_name"]);
                        repMST.ToLocation = Db.ToString(rw["to_location"]);
                        repMST.ToCode = Db.ToString(rw["to_code"]);
                        repMST.ToMobile = Db.ToString(rw["to_mobile"]);
                        repMST.ToGSTNo = Db.ToString(rw["to_gst"]);
                        repMST.InvoiceId = Db.ToInteger(rw["invoice_id"]);
                        repMST.InvoiceNo = Db.ToString(rw["invoice_no"]);
                        repMST.InvoiceDate = Db.ToString(rw["invoice_date"]);
                        repMST.InvoiceType = Db.ToString(rw["invoice_type"]);
                        repMST.InvoiceQty = Db.ToInteger(rw["total_qty"]);
                        repMST.InvoiceAmount = Db.ToDecimal(rw["invoice_amount"]);
                        repMST.MarginAmount = Db.ToDecimal(rw["margin_amount"]);

                        // Tables[1] is read without a count check, so a second table must come
                        // back whenever table 0 has rows with a positive result, or the indexer
                        // throws. The filter joins an integer, so it needs no quoting: InvoiceId
                        // 57 gives "sale_invoice_id = 57". Transfers that share an invoice id each
                        // receive the same part rows.
                        DataRow[] rows = dataSet.Tables[1].Select("sale_invoice_id = " + repMST.InvoiceId);
                        if (rows != null && rows.Any())
                        {
                            foreach (DataRow rwDis in rows)
                            {
                                M_Stock_Transfer_Part disM = new M_Stock_Transfer_Part();

                                disM.PartId = Db.ToInteger(rwDis["material_id"]);
                                disM.PartNo = Db.ToString(rwDis["material_code"]);
                                disM.PartDesc = Db.ToString(rwDis["material_name"]);
                                disM.HSN = Db.ToString(rwDis["hsn_code"]);
                                disM.Qty = Db.ToInteger(rwDis["qty"]);
                                // MRP_NDP is read as a single decimal from the mrp_ndp column.
                                disM.MRP_NDP = Db.ToDecimal(rwDis["mrp_ndp"]);
                                disM.SellPrice = Db.ToDecimal(rwDis["sell_price"]);
                                disM.TaxPercent = Db.ToDecimal(rwDis["tax_percent"]);
                                disM.TaxAmount = Db.ToDecimal(rwDis["tax_amount"]);
                                disM.Discount = Db.ToDecimal(rwDis["discount"]);
                                disM.NetAmount = Db.ToDecimal(rwDis["line_net_amount"]);

                                repMST.Parts.Add(disM);
                            }
                        }

                        // Transfers keep the row order of table 0.
                        res.Add(repMST);
                    }
                }
            }

            // Null when there were no rows or the first row's result was not positive.
            return res;
        }
        #endregion

        #region Order Details Get
        /// <summary>
        /// Loads an order header and its part lines for PDF output. The pdf_name and dealer email
        /// from the header are copied to the ref parameters before the result is tested, so the
        /// caller gets them even when the result is not positive. Part lines come from table 1.
        /// </summary>
        public M_Order_Details GetOrderDetails(M_OrderPDF_Request request, ref int output, ref string pdf_name, ref string email)
        {
            M_Order_Details response = null;

            DbParam[] _params = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@order_id", request.OrderId, SqlDbType.Int)
            };

            DataSet dataSet = Db.GetDataSet("usp_api_get_spare_order_dtl", _params);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                DataRow rwHead = dataSet.Tables[0].Rows[0];
                output = Db.ToInteger(rwHead["result"]);
                // Assigned only when a header row exists; otherwise pdf_name and email keep the
                // caller's values.
                pdf_name = Db.ToString(rwHead["pdf_name"]);
                email = Db.ToString(rwHead["dealer_email"]);

                if (output > 0)
                {
                    // Parts is added to without being created here, so a new M_Order_Details must
                    // already hold that list.
                    response = new M_Order_Details();

                    // PDFName repeats the pdf_name value already passed back through the ref
                    // parameter.
                    response.PDFName = Db.ToString(rwHead["pdf_name"]);
                    response.DealerName = Db.ToString(rwHead["dealer_name"]);
                    response.DealerCode = Db.ToString(rwHead["dealer_code"]);
                    response.DealerGST = Db.ToString(rwHead["dealer_gst"]);
                    response.DealerAddress = Db.ToString(rwHead["dealer_address"]);
                    response.DealerLocation = Db.ToString(rwHead["dealer_location"]);
                    response.DealerPincode = Db.ToString(rwHead["dealer_pincode"]);
                    response.DealerPhoneNo = Db.ToString(rwHead["dealer_phone"]);
                    response.DealerEmail = Db.ToString(rwHead["dealer_email"]);
                    response.OrderNo = Db.ToString(rwHead["order_no"]);
                    response.OrderDate = Db.ToString(rwHead["order_date"]);
                    response.OrderType = Db.ToString(rwHead["order_type"]);
                    response.TransportMode = Db.ToString(rwHead["transport_type"]);
                    response.Supplier = Db.ToString(rwHead["supplier"]);
                    response.SupplierAddress1 = Db.ToString(rwHead["supplier_address1"]);
                    response.SupplierAddress2 = Db.ToString(rwHead["supplier_address2"]);
                    // ShowChasis is kept as the integer the procedure returns; it is not turned
                    // into a bool here.
                    response.ShowChasis = Db.ToInteger(rwHead["show_chasis"]);
                    response.ChasisNo = Db.ToString(rwHead["chasis_no"]);
                    // GrandTotal is taken from the header as returned; it is not summed from the
                    // part lines below.
                    response.GrandTotal = Db.ToDecimal(rwHead["grand_total"]);
                    response.CreatedBy = Db.ToString(rwHead["created_by"]);
                    response.Date = Db.ToString(rwHead["curr_date"]);
                    response.Time = Db.ToString(rwHead["curr_time"]);
                    response.TNC = Db.ToString(rwHead["tnc"]);
                    response.NdpAndTax = Db.ToDecimal(rwHead["NdpAndTax"]);

                    if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        // Serial numbers are assigned by row position and start at 1, so three
                        // part rows get SrNo 1, 2 and 3.
                        int srNo = 1;
                        foreach (DataRow rw in dataSet.Tables[1].Rows)
                        {
                            M_Order_Part pM = new M_Order_Part();

                            pM.SrNo = srNo;
                            pM.PartNo = Db.ToString(rw["part_no"]);
                            pM.HSNCode = Db.ToString(rw["hsn_code"]);
                            pM.PartDesc = Db.ToString(rw["part_desc"]);
                            pM.Qty = Db.ToInteger(rw["qty"]);
                            pM.NDP = Db.ToDecimal(rw["ndp"]);
                            // A line's Total comes from the line_net_amount column, not from Qty
                            // times NDP.
                            pM.Total = Db.ToDecimal(rw["line_net_amount"]);

                            srNo++;
                            response.Parts.Add(pM);
                        }
                    }
                }
            }

            return response;
        }
        #endregion

        #region Update Order PDF
        /// <summary>
        /// Sends the order's identifying fields and the given pdf_name to the
        /// usp_api_upd_spare_order_pdf procedure, and returns whatever integer Db.Insert gives
        /// back, without checking it.
        /// </summary>
        public int UpdateOrderPDF(M_OrderPDF_Request request, string pdf_name)
        {
            DbParam[] _params = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@order_id", request.OrderId, SqlDbType.Int),
                new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar)
            };

            return Db.Insert("usp_api_upd_spare_order_pdf", _params, true);
        }
        #endregion

        #region Invoice Details Get
        /// <summary>
        /// Loads an invoice header and its detail tables for PDF output. The pdf_name, dealer
        /// email, invoice category and tax type are copied to ref parameters before the result is
        /// tested. Table 1 holds part lines, from which column totals are summed, and table 2 holds
        /// HSN/SAC summary rows. Tables 3 and 5 hold per-percent tax rows, and table 4 holds misc
        /// discount and charge rows.
        /// </summary>
        public M_Invoice_Details GetInvoiceDetails(M_InvoicePDF_Request request, ref int output, ref string pdf_name, ref string email, ref string inv_ctg, ref string tax_type)
        {
            M_Invoice_Details response = null;

            DbParam[] _params = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int)
            };

            DataSet dataSet = Db.GetDataSet("usp_api_get_spare_invoice_dtl", _params);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                DataRow rwHead = dataSet.Tables[0].Rows[0];
                output = Db.ToInteger(rwHead["result"]);
                pdf_name = Db.ToString(rwHead["pdf_name"]);
                email = Db.ToString(rwHead["dealer_email"]);
                // The column name invocie_category is spelled as the procedure returns it;
                // correcting the spelling here alone would fail the column lookup.
                inv_ctg = Db.ToString(rwHead["invocie_category"]);
                tax_type = Db.ToString(rwHead["tax_type"]);

                if (output > 0)
                {
                    // Running totals for the parts loop. They are written to the response only if
                    // table 1 has rows.
                    int Total_Qty = 0;
                    decimal Total_SellPrice = decimal.Zero;
                    decimal Total_Amount = decimal.Zero;
                    decimal Total_Discount = decimal.Zero;
                    decimal Total_Taxable = decimal.Zero;
                    decimal Total_CGST = decimal.Zero;
                    decimal Total_SGST = decimal.Zero;
                    decimal Total_IGST = decimal.Zero;
                    decimal CUST_Total_IGST = decimal.Zero;

                    // Parts, HsnSacs, Taxes and Taxes_Slab are added to without being created
                    // here, so a new M_Invoice_Details must already hold these lists.
                    response = new M_Invoice_Details();

                    response.PDFName = Db.ToString(rwHead["pdf_name"]);
                    response.DealerName = Db.ToString(rwHead["dealer_name"]);
                    response.DealerDescription = Db.ToString(rwHead["dealer_description"]);
                    response.DealerCode = Db.ToString(rwHead["dealer_code"]);
                    response.DealerGST = Db.ToString(rwHead["dealer_gst"]);
                    response.DealerAddress = Db.ToString(rwHead["dealer_address"]);
                    response.DealerLocation = Db.ToString(rwHead["dealer_location"]);
                    response.BranchLocation = Db.ToString(rwHead["branch_location"]);
                    response.DealerPincode = Db.ToString(rwHead["dealer_pincode"]);
                    response.DealerPhoneNo = Db.ToString(rwHead["dealer_phone"]);
                    response.DealerEmail = Db.ToString(rwHead["dealer_email"]);
                    response.InvoiceNo = Db.ToString(rwHead["invoice_no"]);
                    response.InvoiceDate = Db.ToString(rwHead["invoice_date"]);
                    response.InvoiceType = Db.ToString(rwHead["invoice_type"]);
                    response.InvoiceCategory = Db.ToString(rwHead["invocie_category"]);
                    response.CustomerName = Db.ToString(rwHead["customer_name"]);
                    response.FatherName = Db.ToString(rwHead["father_name"]);
                    response.CustomerPhone = Db.ToString(rwHead["customer_phone"]);
                    response.CustomerAddress1 = Db.ToString(rwHead["customer_address1"]);
                    response.CustomerAddress2 = Db.ToString(rwHead["customer_address2"]);
                    response.CustomerVillage = Db.ToString(rwHead["customer_village"]);
                    response.CustomerTehsil = Db.ToString(rwHead["customer_tehsil"]);
                    response.CustomerDistrict = Db.ToString(rwHead["customer_district"]);
                    response.VendorName = Db.ToString(rwHead["vendor_name"]);
                    response.VendorAddress = Db.ToString(rwHead["vendor_address"]);
                    response.VendorCity = Db.ToString(rwHead["vendor_city"]);
                    response.VendorGST = Db.ToString(rwHead["vendor_gst"]);
                    response.ChasisNo = Db.ToString(rwHead["chasis_no"]);
                    response.RegNo = Db.ToString(rwHead["reg_no"]);
                    response.GrandTotal = Db.ToDecimal(rwHead["grand_total"]);
                    response.RoundOff = Db.ToDecimal(rwHead["round_off"]);
                    response.MarginAmount = Db.ToDecimal(rwHead["margin_amount"]);
                    response.Remarks = Db.ToString(rwHead["remarks"]);
                    response.CreatedBy = Db.ToString(rwHead["created_by"]);
                    response.Date = Db.ToString(rwHead["curr_date"]);
                    response.Time = Db.ToString(rwHead["curr_time"]);
                    response.TNC = Db.ToString(rwHead["tnc"]);
                    response.CustomerGstIn = Db.ToString(rwHead["CustomerGstIn"]);

                    // Parts
                    if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        // Part serial numbers start at 1 and follow the row order of table 1.
                        int srNo = 1;
                        foreach (DataRow rw in dataSet.Tables[1].Rows)
                        {
                            M_Invoice_Part pM = new M_Invoice_Part();

                            pM.SrNo = srNo;
                            pM.PartNo = Db.ToString(rw["part_no"]);
                            pM.HSNCode = Db.ToString(rw["hsn_code"]);
                            pM.PartDesc = Db.ToString(rw["part_desc"]);
                            pM.Qty = Db.ToInteger(rw["qty"]);
                            pM.SellPrice = Db.ToDecimal(rw["sell_price"]);
                            pM.Discount = Db.ToDecimal(rw["discount"]);
                            pM.Taxable = Db.ToDecimal(rw["taxable"]);
                            pM.CGSTRate = Db.ToDecimal(rw["cgst_rate"]);
                            pM.SGSTRate = Db.ToDecimal(rw["sgst_rate"]);
                            pM.IGSTRate = Db.ToDecimal(rw["igst_rate"]);
                            pM.CUST_IGSTRate = Db.ToDecimal(rw["cust_igst_rate"]);
                            pM.CGSTAmount = Db.ToDecimal(rw["cgst_amt"]);
                            pM.SGSTAmount = Db.ToDecimal(rw["sgst_amt"]);
                            pM.IGSTAmount = Db.ToDecimal(rw["igst_amt"]);
                            pM.CUST_IGSTAmount = Db.ToDecimal(rw["cust_igst_amt"]);
                            pM.Total = Db.ToDecimal(rw["total"]);

                            // Each total adds the per-line column as read. Total_SellPrice sums
                            // unit sell prices without weighting by quantity: parts with qty 2 at
                            // 10 and qty 3 at 20 give Total_Qty 5 but Total_SellPrice 30.
                            Total_Qty = Total_Qty + pM.Qty;
                            Total_SellPrice = Total_SellPrice + pM.SellPrice;
                            Total_Amount = Total_Amount + pM.Total;
                            Total_Discount = Total_Discount + pM.Discount;
                            Total_Taxable = Total_Taxable + pM.Taxable;
                            Total_CGST = Total_CGST + pM.CGSTAmount;
                            Total_SGST = Total_SGST + pM.SGSTAmount;
                            Total_IGST = Total_IGST + pM.IGSTAmount;
                            CUST_Total_IGST = CUST_Total_IGST + pM.CUST_IGSTAmount;

                            srNo++;
                            response.Parts.Add(pM);
                        }

                        // The totals are assigned only inside this block, so an invoice with no
                        // part rows keeps whatever totals the model starts with.
                        response.Total_Qty = Total_Qty;
                        response.Total_SellPrice = Total_SellPrice;
                        response.Total_Amount = Total_Amount;
                        response.Total_Discount = Total_Discount;
                        response.Total_Taxable = Total_Taxable;
                        response.Total_CGST = Total_CGST;
                        response.Total_SGST = Total_SGST;
                        response.Total_IGST = Total_IGST;
                        response.CUST_Total_IGST = CUST_Total_IGST;
                    }

                    // Total_Amount is reused below to sum HSN/SAC tax amounts, so it has to start
                    // at zero. Without the reset, HsnSacTax would also include the part totals.
                    Total_Amount = decimal.Zero;
                    Total_CGST = decimal.Zero;
                    Total_SGST = decimal.Zero;
                    Total_Taxable = decimal.Zero;

                    // HsnSac
                    if (dataSet.Tables.Count > 2 && dataSet.Tables[2].Rows.Count > 0)
                    {
                        // HSN/SAC summary rows are numbered from 1, separately from the part
                        // serial numbers.
                        int SrlNo = 1;
                        foreach (DataRow rw in dataSet.Tables[2].Rows)
                        {
                            M_invoice_HsnSac hsnM = new M_invoice_HsnSac();

                            hsnM.SrlNo = SrlNo;
                            hsnM.HsnSac = Db.ToString(rw["hsn_sac"]);
                            hsnM.Taxable = Db.ToDecimal(rw["taxable_amount"]);
                            hsnM.CGSTRate = Db.ToDecimal(rw["cgst_rate"]);
                            hsnM.SGSTRate = Db.ToDecimal(rw["sgst_rate"]);
                            hsnM.IGSTRate = Db.ToDecimal(rw["igst_rate"]);
                            hsnM.CUST_IGSTRate = Db.ToDecimal(rw["cust_igst_rate"]);
                            hsnM.CGSTAmount = Db.ToDecimal(rw["cgst_amount"]);
                            hsnM.SGSTAmount = Db.ToDecimal(rw["sgst_amount"]);
                            hsnM.IGSTAmount = Db.ToDecimal(rw["igst_amount"]);
                            hsnM.CUST_IGSTAmount = Db.ToDecimal(rw["cust_igst_amount"]);
                            hsnM.TaxAmount = Db.ToDecimal(rw["tax_amount"]);
                            hsnM.TotalAmount = Db.ToDecimal(rw["total_amount"]);

                            // The sum takes TaxAmount, not TotalAmount: rows with tax 18 and 12
                            // give HsnSacTax 30.
                            Total_Amount = Total_Amount + hsnM.TaxAmount;

                            SrlNo++;
                            response.HsnSacs.Add(hsnM);
                        }

                        // HsnSacTax is set only when table 2 has rows.
                        response.HsnSacTax = Total_Amount;
                    }

                    //Hsn wise taxes
                    if (dataSet.Tables.Count > 3 && dataSet.Tables[3].Rows.Count > 0)
                    {
                        // Each row of table 3 adds one tax-percent and amount pair to Taxes.
                        foreach (DataRow rw in dataSet.Tables[3].Rows)
                        {
                            M_Invoice_Tax tax = new M_Invoice_Tax();

                            tax.TaxPercent = Db.ToDecimal(rw["tax_percent"]);
                            tax.TaxAmount = Db.ToDecimal(rw["tax_amount"]);

                            response.Taxes.Add(tax);
                        }

                        // This assigns the same Total_Amount again. When table 2 is missing but
                        // table 3 is present, Total_Amount is still zero from the reset, so
                        // HsnSacTax becomes 0.
                        response.HsnSacTax = Total_Amount;
                    }

                    // Both default to zero, so a missing table 4, or one without a row for a given
                    // flag, leaves that amount at 0.
                    response.Misc_Discount = decimal.Zero;
                    response.Misc_Charge = decimal.Zero;

                    // Misc Discounts and Charges
                    if (dataSet.Tables.Count > 4 && dataSet.Tables[4].Rows.Count > 0)
                    {
                        // Only the first row flagged 'Y' is used, and any further discount rows
                        // are ignored; likewise only the first 'N' row below becomes the charge.
                        DataRow rowD = dataSet.Tables[4].Select("is_discount = 'Y'").FirstOrDefault();
                        if (rowD != null)
                        {
                            response.Misc_Discount = Db.ToDecimal(rowD["misc_amount"]);
                        }

                        DataRow rowC = dataSet.Tables[4].Select("is_discount = 'N'").FirstOrDefault();
                        if (rowC != null)
                        {
                            response.Misc_Charge = Db.ToDecimal(rowC["misc_amount"]);
                        }
                    }


                    // Table 5 has the same tax_percent and tax_amount shape as table 3 but goes
                    // into Taxes_Slab.
                    if (dataSet.Tables.Count > 5 && dataSet.Tables[5].Rows.Count > 0)
                    {
                        foreach (DataRow rw in dataSet.Tables[5].Rows)
                        {
                            M_Invoice_Tax tax = new M_Invoice_Tax();

                            tax.TaxPercent = Db.ToDecimal(rw["tax_percent"]);
                            tax.TaxAmount = Db.ToDecimal(rw["tax_amount"]);

                            response.Taxes_Slab.Add(tax);
                        }
                    }

                    // GrandDiscount equals the misc discount alone; the summed part discounts in
                    // Total_Discount are not added to it.
                    response.GrandDiscount = response.Misc_Discount;
                }
            }

            // Null unless a header row existed and its result was positive; the ref values are set
            // whenever a header row existed.
            return response;
        }
        #endregion

        #region Update Invoice PDF
        /// <summary>
        /// Sends the invoice's identifying fields and the given pdf_name to
        /// usp_api_upd_spare_invoice_pdf, and returns the integer from Db.Insert unchanged, as
        /// UpdateOrderPDF does for orders.
        /// </summary>
        public int UpdateInvoicePDF(M_InvoicePDF_Request request, string pdf_name)
        {
            DbParam[] _params = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int),
                new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar)
            };

            return Db.Insert("usp_api_upd_spare_invoice_pdf", _params, true);
        }
        #endregion
    }
}
