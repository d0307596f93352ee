/*
 * Reads and writes spare-parts records for a dealer: sale returns, credit-bill spare sales,
 * stock-transfer and return-invoice print details, stored PDF names, notification history and
 * notification device keys. Nearly every method fills a DbParam array scoped by user, branch,
 * dealer and company ids, calls a named stored procedure and maps the returned DataSet rows onto
 * business models. The readers follow one shape: the first table holds header rows whose first row
 * carries a result status, and a second table holds line rows that are matched to headers by id or
 * taken in order. The two detail readers also hand back pdf_name and email through ref parameters,
 * and the two Update methods take a pdf_name string to store against the same transfer or return.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Service;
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
        /// Builds one M_Sale_Return_Tran per row of the first table and attaches its lines from the
        /// second table. If the DataSet is null or the first table is empty, output keeps the
        /// caller's value and null is returned. If the result column is zero or negative, output
        /// takes that value and null is still returned.
        /// </summary>
        public List<M_Sale_Return_Tran> SaleReturns(M_Get_Sale_Return_Request request, ref int output)
        {
            List<M_Sale_Return_Tran> response = null;
            // Slots are filled by index, so the array length of 7 must change along with any
            // parameter that is added or removed.
            var parameters = new DbParam[7];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@return_type", request.ReturnType, SqlDbType.Int);
            // The range is typed SqlDbType.Date, which holds no time part, whereas
            // GetCreditBillSparesSales sends its range as DateTime.
            parameters[5] = new DbParam("@from_date", request.FromDate, SqlDbType.Date);
            parameters[6] = new DbParam("@to_date", request.ToDate, SqlDbType.Date);

            DataSet ds = Db.GetDataSet("usp_api_spare_get_sale_returns", parameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row's result value decides whether any row is mapped, and that
                // first row is then mapped as a return like every other row.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    response = new List<M_Sale_Return_Tran>();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        var l = new M_Sale_Return_Tran();
                        l.ReturnId = Db.ToInteger(dr["trn_sale_return_invoice_id"]);
                        l.ReturnType = Db.ToString(dr["return_type"]);
                        l.ReturnNo = Db.ToString(dr["return_no"]);
                        l.ReturnDate = Db.ToString(dr["return_date"]);
                        l.InvoiceNo = Db.ToString(dr["invoice_no"]);
                        l.InvoiceDate = Db.ToString(dr["invoice_date"]);
                        l.CustomerName = Db.ToString(dr["customer_name"]);
                        l.CustomerCity = Db.ToString(dr["customer_city"]);
                        l.CustomerVillage = Db.ToString(dr["customer_village"]);
                        l.JobcardNo = Db.ToString(dr["jobcard_no"]);
                        l.JobcardDate = Db.ToString(dr["jobcard_date"]);
                        l.ChasisNo = Db.ToString(dr["chasis_no"]);
                        l.TotalItems = Db.ToInteger(dr["total_lines"]);
                        l.TotalQty = Db.ToInteger(dr["total_qty"]);
                        l.GrandTotal = Db.ToDecimal(dr["grand_total"]);

                        // For a ReturnId of 42 the filter text is "sale_return_invoice_id=42",
                        // which selects that return's lines from the second table. A return with
                        // no matching lines is still added, and nothing is added to its Items.
                        DataRow[] result = ds.Tables[1].Select(string.Format("sale_return_invoice_id={0}", l.ReturnId));
                        if (result != null && result.Any())
                        {
                            foreach (DataRow dr1 in result)
                            {
                                var d = new M_Sale_Return_Tran_Line();
                                d.ReturnItemId = Db.ToInteger(dr1["trn_sale_return_invoice_line_id"]);
                                d.MaterialId = Db.ToInteger(dr1["material_id"]);
                                d.Code = Db.ToString(dr1["material_code"]);
                                d.Name = Db.ToString(dr1["material_desc"]);
                                d.MRP = Db.ToDecimal(dr1["mrp"]);
                                d.SellPrice = Db.ToDecimal(dr1["sell_price"]);
                                d.TaxPercent = Db.ToDecimal(dr1["tax_percent"]);
                                d.TaxAmount = Db.ToDecimal(dr1["tax_amount"]);
                                d.InvoiceQty = Db.ToInteger(dr1["invoice_qty"]);
                                d.Qty = Db.ToInteger(dr1["qty"]);
                                d.NetAmount = Db.ToDecimal(dr1["line_net_amount"]);

                                l.Items.Add(d);
                            }
                        }

                        response.Add(l);
                    }
                }
            }
            return response;

        }

        /// <summary>
        /// Loads one stock transfer for printing: header fields come from the first row of the
        /// first table, and materials come from the second table in row order. pdf_name and email
        /// are set from that first row before the result test, so the caller receives them even
        /// when output is zero or negative and the method returns null. With no rows at all,
        /// output, pdf_name and email keep the caller's values.
        /// </summary>
        public M_SpareStockTransfer_Details GetStockTransferDetails(M_GetSpareStockTransferPDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_SpareStockTransfer_Details response = null;

            var parameters = new DbParam[5];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@transfer_id", request.TransferId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_api_get_spare_stock_transfer_dtl", parameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                output = Db.ToInteger(dr["result"]);
                // These ref values are written before output is checked, so they are filled
                // whether or not a response object is built.
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);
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
                    response.STType = Db.ToString(dr["transfer_type"]);
                    response.STNo = Db.ToString(dr["transfer_no"]);
                    response.STDate = Db.ToString(dr["transfer_date"]);
                    response.STVendorName = Db.ToString(dr["st_vendor_name"]);
                    response.STVendorGST = Db.ToString(dr["st_vendor_gst"]);
                    response.STVendorAddress = Db.ToString(dr["st_vendor_address"]);
                    response.STVendorCity = Db.ToString(dr["st_vendor_city"]);
                    response.TNC = Db.ToString(dr["tnc"]);
                    response.CreatedBy = Db.ToString(dr["created_by"]);
                    response.Date = Db.ToString(dr["curr_date"]);
                    response.Time = Db.ToString(dr["curr_time"]);
                    response.GrandTotal = Db.ToDecimal(dr["grand_total"]);


                    // Running totals for the material loop; they stay 0 when the second table is
                    // missing or empty.
                    int tqty = 0; decimal ratetot = 0; decimal totalamount = 0;
                    // materials
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // SrlNo numbers materials from 1 in the order the rows arrive, not by any
                        // column value.
                        int i = 1;
                        foreach (DataRow drj in ds.Tables[1].Rows)
                        {
                            var m = new M_SpareStockTransfer_Material();
                            m.SrlNo = i;
                            m.Code = Db.ToString(drj["material_code"]);
                            m.Name = Db.ToString(drj["material_name"]);
                            m.HSN = Db.ToString(drj["hsn_code"]);
                            m.Qty = Db.ToInteger(drj["qty"]);
                            m.SellPrice = Db.ToDecimal(drj["sell_price"]);
                            m.NetAmount = Db.ToDecimal(drj["line_net_amount"]);

                            tqty = tqty + m.Qty;
                            // TotalRate sums unit sell prices and is not multiplied by quantity.
                            // For rows with qty 3 and 2, sell_price 10.00 and 5.50, and
                            // line_net_amount 30.00 and 11.00, the totals are TotalQty 5,
                            // TotalRate 15.50 and TotalAmount 41.00.
                            ratetot += m.SellPrice;
                            totalamount += m.NetAmount;
                            response.Materials.Add(m);
                            i += 1;
                        }
                    }
                    // The totals are assigned even when there are no material rows, leaving all
                    // three at 0 in that case.
                    response.TotalQty = tqty;
                    response.TotalRate = ratetot;
                    response.TotalAmount = totalamount; 

                }
            } 

            return response;
        }

        /// <summary>
        /// Stores pdf_name against the transfer identified by TransferId, under the same user,
        /// branch, dealer and company ids used to read it, and returns the int produced by the
        /// Insert call for usp_api_upd_spare_stock_transfer_pdf.
        /// </summary>
        public int UpdateStockTransferPDF(M_GetSpareStockTransferPDF request, string pdf_name)
        {
            var parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@transfer_id", request.TransferId, SqlDbType.Int);
            parameters[5] = new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar);

            return Db.Insert("usp_api_upd_spare_stock_transfer_pdf", parameters, true);
        }

        /// <summary>
        /// Lists credit-bill spare sales. Each row of the first table becomes one sale, and its
        /// lines are taken from the second table by sale_id. The null-DataSet, empty-table and
        /// non-positive-result cases behave as in SaleReturns: output is left alone or set, and
        /// null is returned.
        /// </summary>
        public List<M_GetSparesSalesResponse> GetCreditBillSparesSales(M_GetSparesSalesRequest request, ref int output)
        {
            List<M_GetSparesSalesResponse> response = null;
            var parameters = new DbParam[9];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@search_by", request.SearchBy, SqlDbType.VarChar);
            parameters[5] = new DbParam("@search", request.Search, SqlDbType.VarChar);
            // Unlike SaleReturns, the date range is sent as DateTime, so any time part of FromDate
            // and ToDate is passed through.
            parameters[6] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            parameters[7] = new DbParam("@to_date", request.ToDate, SqlDbType.DateTime);
            // SearchBy, Search and TranType are passed as VarChar text, and the procedure applies
            // them as filters.
            parameters[8] = new DbParam("@tran_type", request.TranType, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_enhance_api_spares_sales_Credit_get", parameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    response = new List<M_GetSparesSalesResponse>();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        var i = new M_GetSparesSalesResponse();
                        i.SaleId = Db.ToInteger(dr["sale_id"]);
                        i.TransferId = Db.ToInteger(dr["transfer_id"]);
                        i.InvoiceCategoryId = Db.ToInteger(dr["invoice_category_id"]);
                        i.InvoiceCategoryCode = Db.ToString(dr["invoice_category_code"]);
                        i.InvoiceTypeId = Db.ToInteger(dr["invoice_type_id"]);
                        i.CustomerId = Db.ToInteger(dr["customer_id"]);
                        i.CustomerName = Db.ToString(dr["customer_name"]);
                        i.CustomerTypeId = Db.ToInteger(dr["customer_type_id"]);
                        i.CustomerTypeName = Db.ToString(dr["customer_type"]); ;
                        i.InvoiceNo = Db.ToString(dr["invoice_no"]);
                        i.InvoiceDate = Db.ToString(dr["invoice_date"]);
                        i.InvoiceAmount = Db.ToDecimal(dr["invoice_amount"]);
                        // InvoiceAmount and GrandTotal are both read from invoice_amount, so the
                        // two properties are equal on every sale returned here.
                        i.GrandTotal = Db.ToDecimal(dr["invoice_amount"]);
                        i.IsPerforma = Db.ToString(dr["is_performa"]);
                        i.Address = Db.ToString(dr["address1"]);
                        i.StateId = Db.ToInteger(dr["state_id"]);
                        i.State = Db.ToString(dr["state"]);
                        i.DistrictId = Db.ToInteger(dr["district_id"]);
                        i.District = Db.ToString(dr["district"]);
                        i.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                        i.VillageId = Db.ToInteger(dr["village_id"]);
                        i.Village = Db.ToString(dr["village"]);
                        i.BlockId = Db.ToInteger(dr["block_id"]);
                        i.PostId = Db.ToInteger(dr["post_id"]);
                        i.Remarks = Db.ToString(dr["remarks"]);
                        i.MobileNo = Db.ToString(dr["phone"]);
                        // Message is set to an empty string for every row and is not read from the
                        // result set.
                        i.Message = "";
                        i.Pincode = Db.ToString(dr["pincode"]);
                        i.ChasisNo = Db.ToString(dr["chasis_no"]);
                        i.MiscIsDiscount = Db.ToString(dr["is_discount"]);
                        i.MiscIsPercent = Db.ToString(dr["is_percent"]);
                        i.MiscDesc = Db.ToString(dr["charge_desc"]);
                        i.MiscEntered = Db.ToDecimal(dr["charge_value"]);
                        i.MiscCalculated = Db.ToDecimal(dr["charge_amount"]);
                        i.TotalItems = Db.ToInteger(dr["total_lines"]);
                        i.TotalQty = Db.ToInteger(dr["total_qty"]);
                        i.ToDealerId = Db.ToInteger(dr["to_dealer_id"]);
                        i.ToDealerName = Db.ToString(dr["to_dealer_name"]);
                        i.ToDealerLocation = Db.ToString(dr["to_dealer_location"]);
                        i.ToBranchId = Db.ToInteger(dr["to_branch_id"]);
                        i.ToBranchName = Db.ToString(dr["to_branch_name"]);
                        i.ToBranchLocation = Db.ToString(dr["to_branch_location"]);
                        i.MarginPercent = Db.ToDecimal(dr["margin_percent"]);
                        i.MarginAmount = Db.ToDecimal(dr["margin_amount"]);
                        // IsFOC is read as a decimal, while the other flag-like columns, such as
                        // is_performa, is_discount and is_percent, are read as strings.
                        i.IsFOC = Db.ToDecimal(dr["is_foc"]);
                        i.BalanceAmount = Db.ToDecimal(dr["BalanceAmount"]);

                        // For a SaleId of 15 the filter text is "sale_id = 15". A sale with no
                        // matching line rows is still added, and nothing is added to its Items.
                        DataRow[] result = ds.Tables[1].Select("sale_id = " + i.SaleId);
                        if (result != null && result.Any())
                        {
                            foreach (DataRow dr1 in result)
                            {
                                var d = new M_GetSparesSalesItem();
                                d.PartId = Db.ToInteger(dr1["material_id"]);
                                d.PartNo = Db.ToString(dr1["material_no"]);
                                d.PartDescription = Db.ToString(dr1["material_desc"]);
                                d.Qty = Db.ToInteger(dr1["qty"]);
                                d.MRP = Db.ToDecimal(dr1["mrp"]);
                                d.SellingPrice = Db.ToDecimal(dr1["sell_price"]);
                                d.IsPercent = Db.ToString(dr1["is_percent"]);
                                d.DiscEntered = Db.ToDecimal(dr1["discount_value"]);
                                d.DiscCalculated = Db.ToDecimal(dr1["discount"]);
                                d.NetAmount = Db.ToDecimal(dr1["line_net_amount"]);
                                d.IsLocal = Db.ToString(dr1["is_local"]);
                                d.HSNCode = Db.ToString(dr1["hsn_code"]);
                                d.TaxPercent = Db.ToDecimal(dr1["tax_percent"]);
                                d.Stock = Db.ToInteger(dr1["stock"]);
                                i.Items.Add(d);
                            }
                        }
                        response.Add(i);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Passes one notification record, including its order number, date, value and item count,
        /// to usp_save_notifications.
        /// </summary>
        public int SaveNotificationHistory(SparesNotificationHistory obj)
        {
            var parameters = new DbParam[9];
            parameters[0] = new DbParam("@CreatedBy", obj.CreatedBy, SqlDbType.Int);
            parameters[1] = new DbParam("@appType", obj.appType, SqlDbType.Int);
            parameters[2] = new DbParam("@notificationText", obj.notificationText, SqlDbType.VarChar);
            parameters[3] = new DbParam("@notificationType", obj.notificationType, SqlDbType.Int);
            parameters[4] = new DbParam("@device_token", obj.device_token, SqlDbType.VarChar);
            parameters[5] = new DbParam("@order_no", obj.OrderNo, SqlDbType.VarChar);
            // The order date is sent as VarChar, so whatever text form OrderDate holds is what
            // gets stored.
            parameters[6] = new DbParam("@order_date", obj.OrderDate, SqlDbType.VarChar);
            parameters[7] = new DbParam("@order_value", obj.OrderValue, SqlDbType.Decimal);
            parameters[8] = new DbParam("@order_items", obj.ItemCount, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_save_notifications", parameters);
            // The value 1 is returned no matter what the procedure sends back in the DataSet.
            return 1;
        }

        /// <summary>
        /// Returns one M_PurchaseOrderResult per row of the first table, carrying a device key,
        /// content fields, device type and dealer location. There is no result-column check here,
        /// so every row is mapped. A null DataSet or an empty first table returns null rather than
        /// an empty list.
        /// </summary>
        public List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request)
        {
            List<M_PurchaseOrderResult> response = null;
            var parameters = new DbParam[4];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_en_get_device_key", parameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                response = new List<M_PurchaseOrderResult>();

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var item = new M_PurchaseOrderResult();
                    item.device_key = Db.ToString(dr["device_key"]);
                    item.contentsId = Db.ToInteger(dr["contentsId"]);
                    item.contents = Db.ToString(dr["contents"]);
                    item.contentsType = Db.ToInteger(dr["contentsType"]);
                    item.device_type = Db.ToInteger(dr["device_type"]);
                    item.dealerLocation = Db.ToString(dr["dealerLocation"]);
                    response.Add(item);
                }

            }
            return response;
        }

        /// <summary>
        /// Loads one return invoice for printing, selected by ReturnTypeId and ReturnId. Header
        /// fields come from the first row of the first table, part lines and their totals from the
        /// second table, and optional summary figures from the third table. pdf_name, email and
        /// inv_ctg are set before output is tested, so they are filled even when the method returns
        /// null.
        /// </summary>
        public M_ReturnInvoice_Details GetSpareReturnInvoiceDetails(M_SpareReturnInvoicePDF_Request request, ref int output, ref string pdf_name, ref string email, ref string inv_ctg)
        {
            M_ReturnInvoice_Details response = null;

            var parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@return_type_id", request.ReturnTypeId, SqlDbType.Int);
            parameters[5] = new DbParam("@return_id", request.ReturnId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_api_get_spare_return_invoice_dtl", parameters);


            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                output = Db.ToInteger(dr["result"]);
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);
                // inv_ctg and response.InvoiceCategory both come from the invoice_category column;
                // the ref copy is available even when no response is built.
                inv_ctg = Db.ToString(dr["invoice_category"]);
                if (output > 0)
                {
                    // Accumulators for the part loop. Note the pairing: tsellprice collects
                    // total_amount while ttotal collects sell_price.
                    int tqty = 0;
                    decimal tsellprice = 0;
                    decimal ttotal = 0;

                    decimal tdisc = 0;
                    decimal ttax = 0;
                    decimal tcgst = 0;
                    decimal tsgst = 0;
                    decimal tigst = 0;

                    decimal InvGrossTotal = 0;

                    response = new M_ReturnInvoice_Details();
                    response.PDFName = Db.ToString(dr["pdf_name"]);
                    response.DealerName = Db.ToString(dr["dealer_name"]);
                    response.DealerDescription = Db.ToString(dr["dealer_description"]);
                    response.InvoiceCategory = Db.ToString(dr["invoice_category"]);
                    response.DealerCode = Db.ToString(dr["dealer_code"]);
                    response.DealerGST = Db.ToString(dr["dealer_gst"]);
                    response.DealerAddress = Db.ToString(dr["dealer_address"]);
                    response.DealerLocation = Db.ToString(dr["dealer_location"]);
                    response.BranchLocation = Db.ToString(dr["branch_location"]);
                    response.DealerPincode = Db.ToString(dr["dealer_pincode"]);
                    response.DealerPhoneNo = Db.ToString(dr["dealer_phone"]);
                    response.DealerEmail = Db.ToString(dr["dealer_email"]);
                    response.JobcardNo = Db.ToString(dr["jobcard_no"]);
                    response.JobcardDate = Db.ToString(dr["jobcard_date"]);
                    response.ReturnInvoiceNo = Db.ToString(dr["return_invoice_no"]);
                    response.ReturnInvoiceDate = Db.ToString(dr["return_invoice_date"]);
                    response.InvoiceType = Db.ToString(dr["invoice_type"]);
                    response.CustomerName = Db.ToString(dr["customer_name"]);
                    response.FatherName = Db.ToString(dr["father_name"]);
                    response.CustomerAddress1 = Db.ToString(dr["customer_address1"]);
                    response.CustomerAddress2 = Db.ToString(dr["customer_address2"]);
                    response.CustomerVillage = Db.ToString(dr["customer_village"]);
                    response.CustomerTehsil = Db.ToString(dr["customer_tehsil"]);
                    response.CustomerDistrict = Db.ToString(dr["customer_district"]);
                    response.CustomerPhone = Db.ToString(dr["customer_phone"]);
                    response.ChasisNo = Db.ToString(dr["chasis_no"]);
                    response.EngineNo = Db.ToString(dr["engine_no"]);
                    response.Model = Db.ToString(dr["model"]);
                    response.RegNo = Db.ToString(dr["reg_no"]);
                    response.DeliveryDate = Db.ToString(dr["delivery_date"]);
                    response.HMR = Db.ToInteger(dr["hmr"]);
                    response.JobType = Db.ToString(dr["job_type"]);
                    response.ServiceType = Db.ToString(dr["service_type"]);
                    response.ServiceSubType = Db.ToString(dr["service_subtype"]);
                    // This grand_total is replaced further down by the summed line totals, so the
                    // value read here does not reach the caller.
                    response.GrandTotal = Db.ToDecimal(dr["grand_total"]);
                    response.RoundOff = Db.ToDecimal(dr["round_off"]);
                    response.Remarks = Db.ToString(dr["remarks"]);
                    response.CreatedBy = Db.ToString(dr["created_by"]);
                    response.Date = Db.ToString(dr["curr_date"]);
                    response.Time = Db.ToString(dr["curr_time"]);
                    response.TNC = Db.ToString(dr["tnc"]);
                    response.NextDueDate = Db.ToString(dr["next_due_date"]);
                    response.NextDueHours = Db.ToString(dr["next_due_hours"]);
                    response.CustomerGstIn = Db.ToString(dr["CustomerGstIn"]);
                    response.CustomerCity = Db.ToString(dr["city_name"]);
                    response.Misc_Charge = Db.ToDecimal(dr["misc_amount"]);

                    // The original sale invoice number and date, from invoice_no and
                    // date_invoiced, are carried alongside the return invoice number and date.
                    response.InvoiceNo = Db.ToString(dr["invoice_no"]);
                    response.InvoiceDate = Db.ToString(dr["date_invoiced"]);


                    // return qty
                    int i = 1;
                    // Line rows are numbered from 1 in the order they are returned. Quantity,
                    // sell price, discount, taxable, tax amounts and total_amount are summed into
                    // the totals.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow drj in ds.Tables[1].Rows)
                        {
                            // SrNo uses the counter declared above the block, so parts are
                            // numbered 1, 2, 3 in row order.
                            var part = new M_Return_Invoice_Part();
                            part.SrNo = i;
                            part.PartNo = Db.ToString(drj["part_no"]);
                            part.HSNCode = Db.ToString(drj["hsn_code"]);
                            part.PartDesc = Db.ToString(drj["part_desc"]);
                            part.Qty = Db.ToInteger(drj["qty"]);
                            part.SellPrice = Db.ToDecimal(drj["sell_price"]);
                            part.Discount = Db.ToDecimal(drj["disc_amount"]);
                            part.Taxable = Db.ToDecimal(drj["taxable"]);

                            part.CGSTRate = Db.ToDecimal(drj["cgst_rate"]);
                            part.SGSTRate = Db.ToDecimal(drj["sgst_rate"]);
                            part.IGSTRate = Db.ToDecimal(drj["igst_rate"]);

                            part.CGSTAmount = Db.ToDecimal(drj["cgst_amt"]);
                            part.SGSTAmount = Db.ToDecimal(drj["sgst_amt"]);
                            part.IGSTAmount = Db.ToDecimal(drj["igst_amt"]);

                            part.Total = Db.ToDecimal(drj["total_amount"]);

                            // Tot_Part_Total therefore ends up as the sum of total_amount,
                            // Tot_Part_SellPrice as the sum of unit sell prices, and
                            // Tot_Part_Taxable as the sum of the taxable amounts.
                            tsellprice += part.Total;
                            tqty += part.Qty;
                            ttotal += part.SellPrice;
                            tdisc += part.Discount;
                            ttax += part.Taxable;
                            tcgst += part.CGSTAmount;
                            tsgst += part.SGSTAmount;
                            tigst += part.IGSTAmount;

                            i = i + 1;
                            response.Parts.Add(part);
                        }
                        // These totals are assigned only when part rows exist. With no part rows
                        // they keep whatever values a new M_ReturnInvoice_Details starts with.
                        response.Tot_Part_Qty = tqty;
                        response.Tot_Part_SellPrice = ttotal;
                        response.Tot_Part_Total = tsellprice;
                        response.Tot_Part_Discount = tdisc;
                        response.Tot_Part_Taxable = ttax;

                        response.Tot_Part_CGST = tcgst;
                        response.Tot_Part_SGST = tsgst;
                        response.Tot_Part_IGST = tigst;

                        // The part totals written to the response come only from this loop's
                        // accumulators; the tax result set below may replace some of them.
                        // For two rows with total_amount
                        // 118.00 and 59.00, Tot_Part_Total and InvGrossTotal are both 177.00.
                        InvGrossTotal = tsellprice;
                    }

                    // GrandTotal is set to the summed part totals, not to the header's
                    // grand_total. With no part rows, InvGrossTotal stays 0 and so does
                    // GrandTotal.
                    response.GrandTotal = 0; 

                    response.GrandTotal = Db.ToDecimal(InvGrossTotal);
                    // When the summed total is zero or negative, the round-off read from the
                    // header is discarded. For example, a return with no part rows ends with
                    // GrandTotal 0 and RoundOff 0.
                    if (InvGrossTotal <= 0)
                    {
                        response.RoundOff = 0;
                    }

                    // Tax
                    if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                    {
                        // When a third table has rows, its first row overwrites Tot_Part_Total,
                        // Tot_Part_Taxable and Tot_Part_Qty. The CGST, SGST, IGST, discount and
                        // sell-price totals and GrandTotal keep the values computed in the part
                        // loop.
                        foreach (DataRow drj in ds.Tables[2].Rows)
                        { 
                            // Each pass reads the first row of the third table, so the assigned
                            // values are those of that first row however many rows the table has.
                            DataRow dr2 = ds.Tables[2].Select().FirstOrDefault();
                            response.Tot_Part_Total = Db.ToDecimal(dr2["parts_total"]);
                            response.Tot_Part_Taxable = Db.ToDecimal(dr2["total_tax_amount"]);
                            response.Tot_Part_Qty = Db.ToInteger(dr2["qty"]);
                        }
                    }


                }
            } 
            return response;
        }

        public int UpdateReturnInvoicePDF(M_SpareReturnInvoicePDF_Request request, string pdf_name)
        {
            var parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@invoice_id", request.ReturnId, SqlDbType.Int);
            parameters[5] = new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar);

            // The square brackets are SQL Server identifier quoting around the procedure name; the
            // call returns the int produced by the Insert call.
            return Db.Insert("[usp_api_upd_spare_return_invoice_pdf]", parameters, true);
        }
    }
}
