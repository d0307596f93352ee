/*
 * Reads and writes the rows behind stock transfer and sales order documents by calling stored
 * procedures through the shared Db helper with arrays of DbParam. The two Get methods fill detail
 * models for printable transfer notes and transfer invoices, and hand back the procedure's result
 * code, stored PDF name and dealer email through ref arguments. The matching Update methods then
 * record a PDF name against the same transfer or invoice keys. Other methods delete attached files
 * by a comma-joined id list, cancel a saved allotment, and save a batch of sales orders passed as
 * two table-valued parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : Contracts.Sales.ISalesRepository
    {
        /// <summary>
        /// Deletes the files listed in the request for one context record and returns whatever
        /// Db.Insert reports for the delete procedure.
        /// </summary>
        public int DeleteFile(M_DeleteFileRequest request)
        {
            DbParam[] param = new DbParam[6];
            // File ids go to the procedure as one comma-separated string, so files 7 and 12 become
            // "7,12" and an empty Files list gives an empty string.
            string ids = String.Join(",", request.Files.Select(fl => fl.FileId));
            param[0] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[2] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[3] = new DbParam("@context", request.Context, SqlDbType.VarChar);
            param[4] = new DbParam("@context_id", request.ContextId, SqlDbType.Int);
            param[5] = new DbParam("@context_file_ids", ids, SqlDbType.VarChar);
            // The delete runs through Db.Insert with the same trailing flag that the PDF update
            // methods pass.
            return Db.Insert("usp_api_delete_files", param, true);
        }

        /// <summary>
        /// Calls the transfer detail procedure and maps its first table to header fields, its
        /// second table to materials and its third table to OE items. The ref arguments are written
        /// only when the first table has a row. If there is no row, or the row's result is zero or
        /// less, the method returns null. In both of those cases the caller still learns why
        /// through output, pdf_name and email when a row exists.
        /// </summary>
        public M_StockTransfer_Details GetStockTransferDetails(M_GetStockTransferPDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Stays null unless the procedure reports a positive result, so a caller has to check
            // for null before using the details.
            M_StockTransfer_Details dtl = null;
            DbParam[] param = new DbParam[5];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[4] = new DbParam("@transfer_id", request.TransferId, SqlDbType.Int);
            DataSet results = Db.GetDataSet("usp_api_get_tractor_transfer_dtl", param);
            // Every table is checked before it is indexed, so a missing or empty result set leaves
            // output, pdf_name and email at the values the caller passed in.
            if (results != null && results.Tables.Count > 0 && results.Tables[0].Rows.Count > 0)
            {
                DataRow row = results.Tables[0].Rows[0];
                // The "result" column is the procedure's status code. The values greater than zero
                // are the only ones that cause the detail model to be built below.
                output = Db.ToInteger(row["result"]);
                // The PDF name and dealer email are returned even when output is zero or negative,
                // so a caller can still use an existing file name or address after a non-positive
                // result.
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);
                if (output > 0)
                {
                    dtl = new M_StockTransfer_Details();
                    dtl.PDFName = Db.ToString(row["pdf_name"]);
                    dtl.DealerName = Db.ToString(row["dealer_name"]);
                    dtl.DealerGST = Db.ToString(row["dealer_gst"]);
                    dtl.DealerAddress = Db.ToString(row["dealer_address"]);
                    dtl.DealerLocation = Db.ToString(row["dealer_location"]);
                    dtl.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    dtl.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    dtl.DealerEmail = Db.ToString(row["dealer_email"]);
                    dtl.BranchName = Db.ToString(row["branch_name"]);
                    dtl.BranchAddress = Db.ToString(row["branch_address"]);
                    dtl.BranchLocation = Db.ToString(row["branch_location"]);
                    dtl.STNo = Db.ToString(row["transfer_no"]);
                    dtl.STDate = Db.ToString(row["transfer_date"]);
                    dtl.STDealerName = Db.ToString(row["st_dealer_name"]);
                    dtl.STDealerGST = Db.ToString(row["st_dealer_gst"]);
                    dtl.STDealerAddress = Db.ToString(row["st_dealer_address"]);
                    dtl.STDealerLocation = Db.ToString(row["st_dealer_location"]);
                    dtl.STDealerCity = Db.ToString(row["st_dealer_city"]);
                    dtl.BroughtBy = Db.ToString(row["brought_by"]);
                    dtl.TNC = Db.ToString(row["tnc"]);
                    dtl.CreatedBy = Db.ToString(row["created_by"]);
                    dtl.Date = Db.ToString(row["curr_date"]);
                    dtl.Time = Db.ToString(row["curr_time"]);
                    // The material table is optional. When it is absent or has no rows, Materials
                    // gets nothing added and the header is still returned.
                    if (results.Tables.Count > 1 && results.Tables[1].Rows.Count > 0)
                    {
                        // Serial numbers are assigned here by row order and are not read from the
                        // data, so three material rows get SrlNo 1, 2 and 3 in the order the
                        // procedure returns them.
                        int sno = 1;
                        foreach (DataRow row2 in results.Tables[1].Rows)
                        {
                            M_StockTransfer_Material mtl = new M_StockTransfer_Material();
                            mtl.SrlNo = sno;
                            mtl.Code = Db.ToString(row2["material_code"]);
                            mtl.Name = Db.ToString(row2["material_name"]);
                            mtl.Model = Db.ToString(row2["model_name"]);
                            mtl.TrSerialNo = Db.ToString(row2["serial_no"]);
                            mtl.EngineNo = Db.ToString(row2["eng_no"]);
                            mtl.ChasisNo = Db.ToString(row2["chasis_no"]);
                            mtl.Color = Db.ToString(row2["color"]);
                            dtl.Materials.Add(mtl);
                            sno++;
                        }
                    }
                    // The OE item table is the third table and is read independently of the
                    // material table. A transfer can therefore have OE items and no materials, or
                    // the other way round.
                    if (results.Tables.Count > 2 && results.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow row3 in results.Tables[2].Rows)
                        {
                            M_StockTransfer_OEItem oe = new M_StockTransfer_OEItem();
                            oe.OEItem = Db.ToString(row3["oe_item"]);
                            oe.Make = Db.ToString(row3["make"]);
                            oe.TyreType = Db.ToString(row3["tyre_type"]);
                            oe.Size = Db.ToString(row3["size"]);
                            oe.SerialNo = Db.ToString(row3["serial_no"]);
                            dtl.OEItems.Add(oe);
                        }
                    }
                }
            }
            return dtl;
        }

        /// <summary>
        /// Stores pdf_name against the transfer identified by the same five keys that
        /// GetStockTransferDetails sends, and returns the Db.Insert result.
        /// </summary>
        public int UpdateStockTransferPDF(M_GetStockTransferPDF request, string pdf_name)
        {
            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[4] = new DbParam("@transfer_id", request.TransferId, SqlDbType.Int);
            param[5] = new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar);
            return Db.Insert("usp_api_upd_tractor_transfer_pdf", param, true);
        }

        /// <summary>
        /// Works like GetStockTransferDetails, but it uses the invoice procedure, adds the invoice
        /// id as a key, and also computes totals over the material lines. The header row gives the
        /// result code, PDF name, email, invoice number, date, grand total and round-off. The
        /// second table gives one priced line per material. There is no third table.
        /// </summary>
        public M_StockTransferInvoice_Details GetStockTransferInvoiceDetails(M_GetStockTransferInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_StockTransferInvoice_Details dtl = null;
            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[4] = new DbParam("@transfer_id", request.TransferId, SqlDbType.Int);
            param[5] = new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int);
            DataSet results = Db.GetDataSet("usp_api_get_tractor_transfer_invoice_dtl", param);
            if (results != null && results.Tables.Count > 0 && results.Tables[0].Rows.Count > 0)
            {
                DataRow row = results.Tables[0].Rows[0];
                output = Db.ToInteger(row["result"]);
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);
                // A zero or negative result code leaves dtl null even though output, pdf_name and
                // email have already been written from the header row.
                if (output > 0)
                {
                    dtl = new M_StockTransferInvoice_Details();
                    dtl.PDFName = Db.ToString(row["pdf_name"]);
                    dtl.DealerName = Db.ToString(row["dealer_name"]);
                    dtl.DealerGST = Db.ToString(row["dealer_gst"]);
                    dtl.DealerAddress = Db.ToString(row["dealer_address"]);
                    dtl.DealerLocation = Db.ToString(row["dealer_location"]);
                    dtl.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    dtl.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    dtl.DealerEmail = Db.ToString(row["dealer_email"]);
                    dtl.BranchName = Db.ToString(row["branch_name"]);
                    dtl.BranchAddress = Db.ToString(row["branch_address"]);
                    dtl.BranchLocation = Db.ToString(row["branch_location"]);
                    dtl.STNo = Db.ToString(row["transfer_no"]);
                    dtl.STDate = Db.ToString(row["transfer_date"]);
                    dtl.InvoiceNo = Db.ToString(row["invoice_no"]);
                    dtl.InvoiceDate = Db.ToString(row["invoice_date"]);
                    dtl.STDealerName = Db.ToString(row["st_dealer_name"]);
                    dtl.STDealerGST = Db.ToString(row["st_dealer_gst"]);
                    dtl.STDealerAddress = Db.ToString(row["st_dealer_address"]);
                    dtl.STDealerLocation = Db.ToString(row["st_dealer_location"]);
                    dtl.STDealerCity = Db.ToString(row["st_dealer_city"]);
                    dtl.BroughtBy = Db.ToString(row["brought_by"]);
                    dtl.CreatedBy = Db.ToString(row["created_by"]);
                    dtl.Date = Db.ToString(row["curr_date"]);
                    dtl.Time = Db.ToString(row["curr_time"]);
                    dtl.TNC = Db.ToString(row["tnc"]);
                    // Grand total and round-off come from the header row as stored, and they are
                    // not recomputed from the line sums below.
                    dtl.GrandTotal = Db.ToDecimal(row["grand_total"]);
                    dtl.RoundOff = Db.ToDecimal(row["round_off"]);
                    // These accumulators collect the line values so that the invoice footer totals
                    // match exactly the lines that were added to Materials.
                    int mtl_qty = 0;
                    Decimal mtl_price = 0, mtl_total = 0, mtl_discount = 0,
                        mtl_taxable = 0, mtl_cgst = 0, mtl_sgst = 0, mtl_igst = 0;
                    // The totals are assigned only inside this block. If the material table is
                    // missing or empty, the footer fields keep whatever defaults the model gives
                    // them and are not set to zero here.
                    if (results.Tables.Count > 1 && results.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row2 in results.Tables[1].Rows)
                        {
                            M_StockTransferInvoice_Material mtl = new M_StockTransferInvoice_Material();
                            mtl.Model = Db.ToString(row2["model"]);
                            mtl.MaterialCode = Db.ToString(row2["material_code"]);
                            mtl.MaterialName = Db.ToString(row2["material_name"]);
                            mtl.ChasisNo = Db.ToString(row2["chasis_no"]);
                            mtl.EngineNo = Db.ToString(row2["eng_no"]);
                            mtl.HSNCode = Db.ToString(row2["hsn_code"]);
                            mtl.Qty = Db.ToInteger(row2["qty"]);
                            mtl.SellPrice = Db.ToDecimal(row2["sale_price"]);
                            mtl.Total = Db.ToDecimal(row2["net_amount"]);
                            mtl.Discount = Db.ToDecimal(row2["discount"]);
                            mtl.Taxable = Db.ToDecimal(row2["taxable_amount"]);
                            mtl.CGSTRate = Db.ToDecimal(row2["cgst_rate"]);
                            mtl.SGSTRate = Db.ToDecimal(row2["sgst_rate"]);
                            mtl.IGSTRate = Db.ToDecimal(row2["igst_rate"]);
                            mtl.CGSTAmount = Db.ToDecimal(row2["cgst_amount"]);
                            mtl.SGSTAmount = Db.ToDecimal(row2["sgst_amount"]);
                            mtl.IGSTAmount = Db.ToDecimal(row2["igst_amount"]);
                            mtl_qty += mtl.Qty;
                            // Sale prices are added as they are, without multiplying by quantity.
                            // Two lines priced 500000 and 450000 with quantities 1 and 2 give
                            // SellPrice 950000 and Qty 3.
                            mtl_price += mtl.SellPrice;
                            // The net_amount column feeds both each line's Total and the footer
                            // NetAmout.
                            mtl_total += mtl.Total;
                            mtl_discount += mtl.Discount;
                            mtl_taxable += mtl.Taxable;
                            // CGST, SGST and IGST amounts are summed separately, so the footer
                            // shows each tax column as the total of the same column across the
                            // lines.
                            mtl_cgst += mtl.CGSTAmount;
                            mtl_sgst += mtl.SGSTAmount;
                            mtl_igst += mtl.IGSTAmount;
                            dtl.Materials.Add(mtl);
                        }
                        dtl.Qty = mtl_qty;
                        dtl.SellPrice = mtl_price;
                        dtl.NetAmout = mtl_total;
                        dtl.Discount = mtl_discount;
                        dtl.Taxable = mtl_taxable;
                        dtl.CGST = mtl_cgst;
                        dtl.SGST = mtl_sgst;
                        dtl.IGST = mtl_igst;
                    }
                }
            }
            return dtl;
        }

        /// <summary>
        /// Stores the invoice PDF name against the transfer and invoice keys that
        /// GetStockTransferInvoiceDetails uses, and returns the Db.Insert result.
        /// </summary>
        public int UpdateStockTransferInvoicePDF(M_GetStockTransferInvoicePDF request, string pdf_name)
        {
            DbParam[] param = new DbParam[7];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[4] = new DbParam("@transfer_id", request.TransferId, SqlDbType.Int);
            param[5] = new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int);
            param[6] = new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar);
            return Db.Insert("usp_api_upd_tractor_transfer_invoice_pdf", param, true);
        }

        /// <summary>
        /// Cancels the allotment for one sales order and returns the "result" column of the first
        /// row. It returns 0 when the procedure gives back no table or no row.
        /// </summary>
        public int CancelSavedAllotment(M_CancelAllotmentRequest request)
        {
            int result = 0;
            DbParam[] param = new DbParam[5];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            param[4] = new DbParam("@sale_order_id", request.SalesOrderID, SqlDbType.Int);
            DataSet results = Db.GetDataSet("usp_api_cancel_allotment", param);
            if (results != null && results.Tables.Count > 0 && results.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(results.Tables[0].Rows[0]["result"]);
            }
            return result;
        }
        /// <summary>
        /// Saves one or more sales orders in a single procedure call and returns one result entry
        /// per row of the procedure's second table. Each order becomes a row in an order table.
        /// Each of its accessories becomes a row in an accessory table that repeats the order's
        /// sale order id and enquiry id. The overall status is written to output only when the
        /// procedure returns a first row. An exception anywhere in the method is caught, and the
        /// method then returns whatever list exists at that point. That is null before the second
        /// table is read, or a partly filled list if the exception happens during that loop.
        /// </summary>
        public List<M_SalesOrder_Result> SaveSalesOrderNew(M_SalesOrder_Request salesorder, ref int output)
        {
            List<M_SalesOrder_Result> salesOrderResults = null;
            try
            {
                // The column order here has to match the positional values added in the loop
                // below. The procedure receives this table as the structured @tbl_order parameter.
                DataTable tblSalesOrder = new DataTable();
                tblSalesOrder.Columns.AddRange(new DataColumn[] {
                new DataColumn("sale_order_id", typeof(int)), new DataColumn("sale_order_date", typeof(DateTime)),
                new DataColumn("prospect_id", typeof(int)), new DataColumn("model_id", typeof(int)),
                new DataColumn("material_id", typeof(int)), new DataColumn("amount", typeof(decimal)),
                new DataColumn("delvery_date", typeof(DateTime)), new DataColumn("expected_payment_date", typeof(DateTime)),
                new DataColumn("margin_amount", typeof(decimal)), new DataColumn("payment_mode_id", typeof(int)),
                new DataColumn("finance_scheme_id", typeof(int)), new DataColumn("finance_institution_id", typeof(int)), new DataColumn("finance_institution_village", typeof(string)),
                new DataColumn("exchange_model_id", typeof(int)), new DataColumn("exchange_amount", typeof(decimal)),
                new DataColumn("exchange_model_year", typeof(int)),
                new DataColumn("customer_name", typeof(string)), new DataColumn("father_name", typeof(string)),
                new DataColumn("customer_address", typeof(string)), new DataColumn("district_id", typeof(int)),
                new DataColumn("tehsil_id", typeof(int)), new DataColumn("village_id", typeof(int)),
                new DataColumn("block_id", typeof(int)), new DataColumn("post_id", typeof(int)),
                new DataColumn("aadhar_number", typeof(string)), new DataColumn("pincode", typeof(string)),
                new DataColumn("sync_id", typeof(long)),
                new DataColumn("exchangedTractorModelID", typeof(string)),
                new DataColumn("exchangedTractorModelName", typeof(string)),
                new DataColumn("exchangedTractorModelOther", typeof(string)),
                new DataColumn("machinery_model_id", typeof(int)), new DataColumn("machinery_amount", typeof(decimal)),
                new DataColumn("machineryexchangedTractorModelID", typeof(string)), new DataColumn("machineryexchangedTractorModelName", typeof(string)),
                new DataColumn("machineryexchangedTractorModelOther", typeof(string)), new DataColumn("machinery_exchange_model_id", typeof(int)),
                new DataColumn("machinery_exchange_amount", typeof(decimal)), new DataColumn("machinery_exchange_model_year", typeof(int))
            });

                // Accessory rows are kept in a separate table from the orders and are linked to
                // their order only by the sale_order_id and prospect_id values copied into each
                // row.
                DataTable tblSalesOrderAccessory = new DataTable();
                tblSalesOrderAccessory.Columns.AddRange(new DataColumn[] {
                new DataColumn("sale_order_id", typeof(int)), new DataColumn("prospect_id", typeof(int)),
                new DataColumn("material_id", typeof(int)), new DataColumn("qty", typeof(int)),
                new DataColumn("amount", typeof(decimal)), new DataColumn("discount_type", typeof(string)),
                new DataColumn("discount_value", typeof(decimal)), new DataColumn("net_amount", typeof(decimal)),
                new DataColumn("tax_id", typeof(int)), new DataColumn("tax_amount", typeof(decimal))
            });

                // One order row is added for each entry in SalesOrders, even when that order has
                // no accessories.
                foreach (M_SalesOrder order in salesorder.SalesOrders)
                {
                    // Values are matched to columns by position and not by name, so adding or
                    // reordering a column means changing this array in the same position.
                    // Otherwise a value lands in the wrong column, or the row add throws a
                    // conversion error and the catch returns null.
                    tblSalesOrder.Rows.Add(new object[] {
                order.SaleOrderId,
                string.IsNullOrWhiteSpace(order.SaleOrderDate)?(object)DBNull.Value:
                    Common.Common.FormatDate(order.SaleOrderDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                order.EnquiryId,
                order.ModelId,
                order.VariantId,
                order.Amount,
                order.DelveryDate,
                order.ExpectedPaymentDate,
                order.MarginAmount,
                order.PaymentModeId,
                order.FinanceSchemeId,
                order.FinanceInstitutionId,
                order.FinanceInstitutionVillageId,
                order.ExchangeModelId,
                order.ExchangeAmount,
                order.ExchangeModelYear,
                order.CustomerAddress?.Name,
                order.CustomerAddress?.FatherName,
                order.CustomerAddress?.Address,
                order.CustomerAddress?.DistrictId,
                order.CustomerAddress?.TehsilId,
                order.CustomerAddress?.VillageId,
                order.CustomerAddress?.BlockId,
                order.CustomerAddress?.PostId,
                order.CustomerAddress?.AadharNumber,
                order.CustomerAddress?.Pincode,
                order.SyncId ,
                 order.exchangedTractorModelID,
                 order.exchangedTractorModelName,
                 order.exchangedTractorModelOther,
                 order.MachineryModelID,
                 order.MachineryAmount,
                 order.machineryexchangedTractorModelID,
                 order.machineryexchangedTractorModelName,
                 order.machineryexchangedTractorModelOther,
                 Convert.ToInt32(order.ExchangeMachineryBrandId),
                 Convert.ToDecimal(order.ExchangeMachineryAmount),
                 Convert.ToInt32(order.ExchangeMachineryModelYear)
            });

                    // A null or empty accessory list adds nothing, and the order row still goes to
                    // the procedure on its own.
                    if (order.SalesOrderAccessories != null && order.SalesOrderAccessories.Count > 0)
                    {
                        foreach (M_SalesOrderAccessory acc in order.SalesOrderAccessories)
                        {
                            tblSalesOrderAccessory.Rows.Add(new object[] {
                        order.SaleOrderId,
                        order.EnquiryId,
                        acc.MaterialId,
                        acc.Qty,
                        acc.Amount,
                        acc.DiscountType,
                        acc.DiscountValue,
                        acc.NetAmount,
                        acc.TaxId,
                        acc.TaxAmount
                    });
                        }
                    }
                }

                // The user, branch, dealer and company ids come from the outer request and apply
                // to every order in the batch.
                DbParam[] param = new DbParam[8];
                param[0] = new DbParam("@user_id", salesorder.UserId, SqlDbType.Int);
                param[1] = new DbParam("@branch_id", salesorder.BranchId, SqlDbType.Int);
                param[2] = new DbParam("@dealer_id", salesorder.DealerId, SqlDbType.Int);
                param[3] = new DbParam("@company_id", salesorder.CompanyId, SqlDbType.Int);
                param[4] = new DbParam("@tbl_order", tblSalesOrder, SqlDbType.Structured);
                param[5] = new DbParam("@tbl_order_accessory", tblSalesOrderAccessory, SqlDbType.Structured);
                param[6] = new DbParam("@is_web", salesorder.is_web, SqlDbType.VarChar);
                // Only the first order's variant colour is sent. With an empty SalesOrders list
                // this index throws, the catch returns null, and output keeps its incoming value.
                param[7] = new DbParam("@variant_color_id", salesorder.SalesOrders[0].VariantColorId, SqlDbType.Int);

                // The procedure name ends in ins_upd_get, and the second table it returns is read
                // as per-order results that carry sync_id, sale order id and sale order number.
                DataSet results = Db.GetDataSet("usp_api_sales_order_ins_upd_get_new", param);
                if (results != null && results.Tables.Count > 0 && results.Tables[0].Rows.Count > 0)
                {
                    // output is set from the first row's "result" before anything else is read, so
                    // it can already hold the procedure's status when the list stays null.
                    output = Db.ToInteger(results.Tables[0].Rows[0]["result"]);

                    // The per-order list is built only for a positive status with a second table
                    // present. An empty second table gives an empty list rather than null.
                    if (output > 0 && results.Tables.Count > 1)
                    {
                        salesOrderResults = new List<M_SalesOrder_Result>();
                        foreach (DataRow row in results.Tables[1].Rows)
                        {
                            M_SalesOrder_Result item = new M_SalesOrder_Result();
                            item.Result = Db.ToInteger(row["result"]);
                            // sync_id is returned with each result so that the caller can match it
                            // to the SyncId it sent in that order's row.
                            item.SyncId = Db.ToLong(row["sync_id"]);
                            item.EnquiryId = Db.ToInteger(row["prospect_id"]);
                            item.SaleOrderId = Db.ToInteger(row["sale_order_id"]);
                            item.Status = Db.ToInteger(row["status"]);
                            item.Message = Db.ToString(row["message"]);
                            item.SaleOrderNo = Db.ToString(row["sale_order_no"]);
                            salesOrderResults.Add(item);
                        }
                    }
                }

                return salesOrderResults;
            }
            catch (Exception)
            {
                // The catch returns the list as it stands. This is null if the failure happened
                // before the result loop, or partly filled if it happened inside the loop, and
                // output may already have been written.
                return salesOrderResults;
            }
        }
    }
}
