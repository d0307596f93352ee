/*
 * Reads and writes FM API sales data through stored procedures. Each method builds a fixed-size
 * array of typed DbParam values from a request model and calls one procedure through Db. Save
 * methods return the Db.Insert result unchanged. Read methods map the returned DataSet rows into
 * business models: a status or id column in the first row decides whether a model is built,
 * invoice line items are summed into header totals, and two result tables are split into generated
 * and pending lists. None of the methods depends on another having run first.
 */
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.Repository;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        #region FM Api

        #region ST Invoices..
        /// <summary>
        /// Builds a stock transfer invoice from two result tables: the first row of table 0 is the
        /// header and the rows of table 1 are the line items. The three ref arguments are written
        /// from that header row whenever it exists, even when the result is not positive. For
        /// example, a row with result 0 sets output to 0 and fills pdf_name and email, yet the
        /// method still returns null. If no row comes back at all, the caller's ref values are left
        /// as they were.
        /// </summary>
        public M_StockTransferInvoice_Details GetStockTransferInvoiceDetailsFM(M_GetStockTransferInvoicePDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Stays null unless the header row reports a positive result, so callers must check
            // for null as well as output.
            M_StockTransferInvoice_Details invoice_details = null;

            // The array length must equal the number of parameters filled below; adding a
            // procedure parameter means growing this size too.
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@transfer_id", request.TransferId, SqlDbType.Int);
            parameters[5] = new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int);

            // Table order matters: index 0 is read as the single header row and index 1 as the
            // material lines.
            var dataSet = Db.GetDataSet("usp_api_get_tractor_transfer_invoice_dtl_fm", parameters);
            // Any missing piece (no data set, no tables, or an empty first table) skips all
            // mapping, so the ref arguments keep their incoming values and null is returned.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first row is read; any further rows in table 0 are ignored.
                var dr = dataSet.Tables[0].Rows[0];
                output = Db.ToInteger(dr["result"]);
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);

                // Only this gate decides whether details are built; pdf_name and email above are
                // already set either way.
                if (output > 0)
                {
                    invoice_details = new M_StockTransferInvoice_Details();

                    // Reads the same column that filled the pdf_name ref argument, so both always
                    // carry the same text.
                    invoice_details.PDFName = Db.ToString(dr["pdf_name"]);
                    invoice_details.DealerName = Db.ToString(dr["dealer_name"]);
                    invoice_details.DealerGST = Db.ToString(dr["dealer_gst"]);
                    invoice_details.DealerAddress = Db.ToString(dr["dealer_address"]);
                    invoice_details.DealerLocation = Db.ToString(dr["dealer_location"]);
                    invoice_details.DealerPincode = Db.ToString(dr["dealer_pincode"]);
                    invoice_details.DealerPhoneNo = Db.ToString(dr["dealer_phone"]);
                    invoice_details.DealerEmail = Db.ToString(dr["dealer_email"]);
                    invoice_details.BranchName = Db.ToString(dr["branch_name"]);
                    invoice_details.BranchAddress = Db.ToString(dr["branch_address"]);
                    invoice_details.BranchLocation = Db.ToString(dr["branch_location"]);
                    invoice_details.STNo = Db.ToString(dr["transfer_no"]);
                    // Transfer and invoice dates are kept as strings in whatever form the
                    // procedure returns; nothing here parses or reformats them.
                    invoice_details.STDate = Db.ToString(dr["transfer_date"]);
                    invoice_details.InvoiceNo = Db.ToString(dr["invoice_no"]);
                    invoice_details.InvoiceDate = Db.ToString(dr["invoice_date"]);
                    invoice_details.STDealerName = Db.ToString(dr["st_dealer_name"]);
                    invoice_details.STDealerGST = Db.ToString(dr["st_dealer_gst"]);
                    invoice_details.STDealerAddress = Db.ToString(dr["st_dealer_address"]);
                    invoice_details.STDealerLocation = Db.ToString(dr["st_dealer_location"]);
                    invoice_details.STDealerCity = Db.ToString(dr["st_dealer_city"]);
                    invoice_details.BroughtBy = Db.ToString(dr["brought_by"]);
                    invoice_details.CreatedBy = Db.ToString(dr["created_by"]);
                    invoice_details.Date = Db.ToString(dr["curr_date"]);
                    invoice_details.Time = Db.ToString(dr["curr_time"]);
                    invoice_details.TNC = Db.ToString(dr["tnc"]);
                    // Grand total and round-off come straight from the header row. They are not
                    // derived from, or checked against, the line sums built below.
                    invoice_details.GrandTotal = Db.ToDecimal(dr["grand_total"]);
                    invoice_details.RoundOff = Db.ToDecimal(dr["round_off"]);

                    // Running totals across all material rows, copied onto the header once the
                    // loop ends.
                    int qty = 0;
                    decimal qty_price = 0;
                    decimal total_amt = 0;
                    decimal discount = 0;
                    decimal total_taxable = 0;
                    decimal total_cgst = 0;
                    decimal total_sgst = 0;
                    decimal total_igst = 0;

                    // The line-item table is optional. Without it, the header is returned with no
                    // materials added, and the aggregate fields below are never assigned.
                    if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        foreach (System.Data.DataRow dr1 in dataSet.Tables[1].Rows)
                        {
                            // One material per row of table 1, mapped column by column with no
                            // filtering.
                            M_StockTransferInvoice_Material material = new M_StockTransferInvoice_Material();
                            material.Model = Db.ToString(dr1["model"]);
                            material.MaterialCode = Db.ToString(dr1["material_code"]);
                            material.MaterialName = Db.ToString(dr1["material_name"]);
                            material.ChasisNo = Db.ToString(dr1["chasis_no"]);
                            material.EngineNo = Db.ToString(dr1["eng_no"]);
                            material.HSNCode = Db.ToString(dr1["hsn_code"]);
                            material.Qty = Db.ToInteger(dr1["qty"]);
                            material.SellPrice = Db.ToDecimal(dr1["sale_price"]);
                            material.Total = Db.ToDecimal(dr1["net_amount"]);
                            material.Discount = Db.ToDecimal(dr1["discount"]);
                            material.Taxable = Db.ToDecimal(dr1["taxable_amount"]);
                            material.CGSTRate = Db.ToDecimal(dr1["cgst_rate"]);
                            material.SGSTRate = Db.ToDecimal(dr1["sgst_rate"]);
                            material.IGSTRate = Db.ToDecimal(dr1["igst_rate"]);
                            material.CGSTAmount = Db.ToDecimal(dr1["cgst_amount"]);
                            material.SGSTAmount = Db.ToDecimal(dr1["sgst_amount"]);
                            material.IGSTAmount = Db.ToDecimal(dr1["igst_amount"]);

                            // Qty is summed as an integer count across lines. For example, lines
                            // with qty 3 and 1 give 4.
                            qty += material.Qty;
                            // Adds each line's SellPrice as it stands, without multiplying by Qty.
                            // Lines priced 100 and 100 with quantities 3 and 1 give 200, not 400.
                            qty_price += material.SellPrice;
                            // Total sums the net_amount column, not price times quantity, so it
                            // reflects whatever the procedure computed per line.
                            total_amt += material.Total;
                            discount += material.Discount;
                            total_taxable += material.Taxable;
                            // Each tax component is summed separately, so a line with IGST and
                            // zero CGST/SGST adds only to total_igst.
                            total_cgst += material.CGSTAmount;
                            total_sgst += material.SGSTAmount;
                            total_igst += material.IGSTAmount;

                            // Materials keep the row order returned by the procedure.
                            invoice_details.Materials.Add(material);
                        }

                        // These header aggregates are written only inside the branch where table 1
                        // has rows.
                        invoice_details.Qty = qty;
                        invoice_details.SellPrice = qty_price;
                        invoice_details.NetAmout = total_amt;
                        invoice_details.Discount = discount;
                        invoice_details.Taxable = total_taxable;
                        invoice_details.CGST = total_cgst;
                        invoice_details.SGST = total_sgst;
                        invoice_details.IGST = total_igst;
                    }
                }
            }

            return invoice_details;
        }
        #endregion

        /// <summary>
        /// Gets Closed Sale Invoice List
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_ServiceInvoiceClosed> GetClosedSaleInvoices(M_ServiceInvoiceClosedRequest request, ref int output)
        {
            // Returns null unless the first row's mst_customer_id is positive. The output argument
            // receives that customer id rather than a count: for example, a first row with id 57
            // sets output to 57 and maps every row. With no rows, output is left unchanged and
            // null is returned.
            List<M_ServiceInvoiceClosed> list = null;

            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            parameters[5] = new DbParam("@to_date", request.ToDate, SqlDbType.DateTime);

            var dataSet = Db.GetDataSet("usp_api_closed_enquiry", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // The gate looks only at the first row; later rows are mapped even if their own
                // customer id is zero.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["mst_customer_id"]);
                if (output > 0)
                {
                    list = new List<M_ServiceInvoiceClosed>();

                    foreach (System.Data.DataRow dr in dataSet.Tables[0].Rows)
                    {
                        M_ServiceInvoiceClosed service = new M_ServiceInvoiceClosed();

                        service.CustomerId = Db.ToInteger(dr["mst_customer_id"]);
                        service.CustomerName = Db.ToString(dr["firstname"]);
                        service.CustomerLocation = Db.ToString(dr["CustomerLocation"]);
                        service.ChassisNo = Db.ToString(dr["chasis_no"]);
                        service.NpccNo = Db.ToString(dr["enquiry_no"]);
                        service.DeliveryChallanNo = Db.ToString(dr["DeliveryNo"]);
                        service.DeliveryChallanId = Db.ToInteger(dr["trn_outward_id"]);
                        service.DeliveryChallanDate = Db.ToString(dr["date_delivered"]);
                        service.InvoiceNo = Db.ToString(dr["InvoiceNo"]);
                        service.SaleOrderId = Db.ToInteger(dr["trn_sale_order_id"]);
                        service.InvoiceId = Db.ToInteger(dr["trn_sale_invoice_id"]);
                        service.InvoiceDate = Db.ToString(dr["date_invoiced"]);
                        service.SaleOrderNo = Db.ToString(dr["SaleOrderNo"]);
                        // An empty model_image column selects the default image.
                        string image = Db.ToString(dr["model_image"]);
                        // Otherwise the file name is appended directly to the path prefix with no
                        // separator added, so the prefix must already end as the file name
                        // expects.
                        service.ModelImage = (image != "" ? Common.Common.ModelImageGetPath + image : Common.Common.DefaultModelImage);
                        service.City = Db.ToString(dr["City"]);
                        service.Village = Db.ToString(dr["Village"]);

                        list.Add(service);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Stores one sales order file record and returns the Db.Insert result unchanged; what that
        /// number means is decided by the procedure and Db. This is the only attachment save that
        /// also sends an id type.
        /// </summary>
        public int FM_SaveSalesOrderAttachment(M_SalesOrderAttachment request)
        {
            DbParam[] parameters = new DbParam[7];
            parameters[0] = new DbParam("@sales_order_id", request.SalesOrderId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int);
            parameters[3] = new DbParam("@c_by", request.UserId, SqlDbType.Int);
            parameters[4] = new DbParam("@file_name", request.FileName, SqlDbType.VarChar);
            // The parameter is named @file_no here but @fileno in the allotment and delivery
            // challan saves; each name has to match its own procedure.
            parameters[5] = new DbParam("@file_no", request.FileNo, SqlDbType.Int);
            parameters[6] = new DbParam("@idtype_id", request.IdTypeId, SqlDbType.Int);
            return Db.Insert("usp_api_sales_order_file_ins_fm", parameters, true);
        }

        /// <summary>
        /// Same pattern as the sales order attachment but keyed by allotment id, with six
        /// parameters and no id type.
        /// </summary>
        public int FM_SaveAllotmentAttachment(M_AllotmentAttachment request)
        {
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@allotment_id", request.AllotmentId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int);
            parameters[3] = new DbParam("@c_by", request.UserId, SqlDbType.Int);
            parameters[4] = new DbParam("@file_name", request.FileName, SqlDbType.VarChar);
            // Spelled @fileno to match this procedure's parameter, unlike the sales order save.
            parameters[5] = new DbParam("@fileno", request.FileNo, SqlDbType.Int);
            return Db.Insert("usp_api_allotment_file_ins_fm", parameters, true);
        }

        /// <summary>
        /// Same pattern again, keyed by delivery challan id; the result of Db.Insert is passed back
        /// as is.
        /// </summary>
        public int FM_SaveDeliveryChallanAttachment(M_DeliveryChallanAttachment request)
        {
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@deliverychallan_id", request.DeliveryChallanId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", request.DealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", request.CompanyId, SqlDbType.Int);
            parameters[3] = new DbParam("@c_by", request.UserId, SqlDbType.Int);
            parameters[4] = new DbParam("@file_name", request.FileName, SqlDbType.VarChar);
            parameters[5] = new DbParam("@fileno", request.FileNo, SqlDbType.Int);
            return Db.Insert("usp_api_delivery_challan_file_ins_fm", parameters, true);
        }

        /// <summary>
        /// Always returns a response object. Rows of table 0 become GeneratedInvoices with invoice
        /// fields filled, and rows of table 1 become PendingInvoices with invoice fields blanked.
        /// Both loops map the same lead columns, so a column renamed in the procedure must be
        /// changed in both places.
        /// </summary>
        public M_InvoiceResponse_FM FM_GetInvoicesCollection(M_Lead_Request request)
        {
            M_InvoiceResponse_FM response = new M_InvoiceResponse_FM();

            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@from_date", request.from_date, SqlDbType.DateTime);
            parameters[5] = new DbParam("@to_date", request.to_date, SqlDbType.DateTime);

            // The procedure is expected to return two tables. Once any table exists, table 1 is
            // read without a further count check.
            var dataSet = Db.GetDataSet("usp_api_fm_collection_list_fm", parameters);
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                // Shared scratch string reused for both the model image and the audio file name in
                // each row.
                string image = string.Empty;

                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dataSet.Tables[0].Rows)
                    {
                        M_Prospect_lead lead = new M_Prospect_lead();

                        lead.ProspectId = Db.ToInteger(dr["pre_enquiry_id"]);
                        lead.ProspectCode = Db.ToString(dr["enquiry_no"]);
                        lead.CustomerName = Db.ToString(dr["customer_name"]);
                        lead.FatherName = Db.ToString(dr["fathername"]);
                        lead.Mobile = Db.ToString(dr["mob_number"]);
                        lead.Status = Db.ToString(dr["current_status"]);
                        lead.VillageId = Db.ToInteger(dr["village_id"]);
                        lead.DistrictId = Db.ToInteger(dr["district_id"]);
                        lead.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                        lead.BlockId = Db.ToInteger(dr["block_id"]);
                        lead.PostId = Db.ToInteger(dr["post_id"]);
                        lead.Village = Db.ToString(dr["village"]);
                        lead.City = Db.ToString(dr["city"]);
                        lead.Tehsil = Db.ToString(dr["tehsil"]);
                        lead.Block = Db.ToString(dr["block"]);
                        lead.Post = Db.ToString(dr["post"]);
                        lead.Address = Db.ToString(dr["address1"]);
                        lead.Pincode = Db.ToString(dr["pincode"]);
                        lead.ProspectDate = Db.ToString(dr["enquiry_date"]);
                        lead.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                        lead.ModelName = Db.ToString(dr["model_name"]);

                        image = Db.ToString(dr["model_image"]);
                        // An empty model_image selects the default image; otherwise the prefix and
                        // file name are joined directly.
                        lead.ModelImage = (image != "" ? Common.Common.ModelImageGetPath + image : Common.Common.DefaultModelImage);

                        lead.IsAssigned = Db.ToString(dr["is_assigned"]);
                        lead.AssignedBy = Db.ToString(dr["assigned_by"]);
                        lead.SalesmanId = Db.ToInteger(dr["salesman_id"]);
                        lead.SalesmanName = Db.ToString(dr["salesman_name"]);
                        lead.ModelId = Db.ToInteger(dr["mst_model_id"]);
                        lead.LanguageId = Db.ToInteger(dr["mst_language_id"]);
                        lead.WhatsappNumber = Db.ToString(dr["whatsapp_number"]);
                        lead.CurrentStage = Db.ToString(dr["current_stage"]);
                        lead.AadharNumber = Db.ToString(dr["aadhar_number"]);
                        lead.FollowupDate = Db.ToString(dr["next_visit_date"]);
                        lead.FollowupFlag = Db.ToInteger(dr["followup_flag"]);
                        lead.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                        lead.FinanceModeName = Db.ToString(dr["finance_mode_name"]);

                        lead.SyncId = Db.ToLong(dr["sync_id"]);
                        lead.CCStatus = Db.ToString(dr["call_center_status"]);
                        lead.CCDate = Db.ToString(dr["agent_contact_date"]);
                        lead.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                        lead.CCAddInfo = Db.ToString(dr["remarks"]);
                        lead.CCRejectReason = Db.ToString(dr["reject_reason"]);

                        image = Db.ToString(dr["file_name"]);
                        // The audio path fills the NPCCRetPath format with the request's CompanyId
                        // and DealerId, not values from the row, then appends the file name. With
                        // no file name the result is an empty string rather than a default.
                        lead.AudioFile = (image != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + image : "");

                        // In this table doc_no feeds both SalesOrderCode and InvoiceCode below, so
                        // the two carry the same text.
                        lead.SalesOrderCode = Db.ToString(dr["doc_no"]);
                        lead.SalesOrderTime = Db.ToString(dr["so_time"]);
                        lead.AllotmentCode = Db.ToString(dr["AllotmentCode"]);
                        lead.AllotmentTime = Db.ToString(dr["allotmentDate"]);
                        lead.AllotmentTractorChasisNo = Db.ToString(dr["chasis_no"]);
                        lead.AllotmentTractorEngineNo = Db.ToString(dr["eng_no"]);
                        lead.AllotmentTractorColour = Db.ToString(dr["colour"]);
                        lead.AllotmentTractorModel = Db.ToString(dr["model"]);
                        lead.DeliveryChallanCode = Db.ToString(dr["DeliveryCode"]);
                        lead.DeliveryChallanTime = Db.ToString(dr["DeliveryDate"]);
                        // Info is always blank here; nothing from the row fills it.
                        lead.Info = "";
                        lead.PaidAmount = Db.ToDecimal(dr["paid_amt"]);
                        lead.SaleOrderPaymentDate = Db.ToString(dr["exp_pay_date"]);
                        lead.PaymentModeName = Db.ToString(dr["payment_mode_name"]);
                        lead.SaleOrderFinanaceSchemeName = Db.ToString(dr["finance_scheme_name"]);
                        lead.SaleOrderFinanaceLocation = Db.ToString(dr["finance_location"]);

                        lead.InstallerName = Db.ToString(dr["installer_name"]);
                        lead.InstallDate = Db.ToString(dr["install_date"]);

                        lead.ExchangeModelName = Db.ToString(dr["exchange_model_name"]);
                        lead.ExchangeBrandName = Db.ToString(dr["exchange_manufacturer_name"]);
                        lead.ExchangeAmount = Db.ToDecimal(dr["exchange_price"]);
                        lead.PurchaseYear = Db.ToInteger(dr["purchase_year"]);

                        lead.Amount = Db.ToDecimal(dr["grand_total"]);
                        lead.MarginAmount = Db.ToDecimal(dr["margin_amount"]);
                        lead.SalesOrderId = Db.ToInteger(dr["SalesOrderId"]);
                        lead.SaleOrderFinanaceSchemeId = Db.ToInteger(dr["finance_scheme_id"]);
                        lead.ExchangeModelId = Db.ToInteger(dr["exchange_model_id"]);
                        lead.PaymentModeId = Db.ToInteger(dr["payment_mode_id"]);
                        lead.DeliveryChallanId = Db.ToInteger(dr["DeliverytId"]);
                        lead.AllotmentId = Db.ToInteger(dr["AllotmentId"]);
                        lead.IsTradePlate = Db.ToString(dr["is_trade_plate"]);
                        lead.CommReasonId = Db.ToInteger(dr["comm_reason_id"]);
                        lead.NonCommReasonId1 = Db.ToInteger(dr["non_comm_reason1_id"]);
                        lead.NonCommReasonId2 = Db.ToInteger(dr["non_comm_reason2_id"]);

                        // The invoice block reassigns several fields already set above (payment
                        // mode, finance scheme, comm reasons) from the same columns. The later
                        // writes repeat the same values, so removing either copy leaves the result
                        // unchanged.
                        lead.InvoiceId = Db.ToInteger(dr["invoice_id"]);
                        lead.InvoiceCode = Db.ToString(dr["doc_no"]);
                        lead.InvoiceTime = Db.ToString(dr["invoicedate"]);
                        // The payment mode on the invoice and on the sale order both come from
                        // payment_mode_id.
                        lead.InvoiceModeofPayId = Db.ToInteger(dr["payment_mode_id"]);
                        lead.PaymentModeId = Db.ToInteger(dr["payment_mode_id"]);
                        lead.PaymentModeName = Db.ToString(dr["payment_mode_name"]);
                        lead.SaleOrderFinanaceSchemeId = Db.ToInteger(dr["finance_scheme_id"]);
                        lead.SaleOrderFinanaceSchemeName = Db.ToString(dr["finance_scheme_name"]);
                        lead.SaleOrderFinanaceLocation = Db.ToString(dr["finance_location"]);
                        lead.InvoiceTaxId = Db.ToInteger(dr["tax_id"]);
                        lead.InvoiceTaxAmount = Db.ToDecimal(dr["tax_amount"]);
                        lead.IsPerforma = Db.ToString(dr["is_performa"]);
                        // InvoiceAmount and Amount both read grand_total, so they are equal for
                        // generated invoices.
                        lead.InvoiceAmount = Db.ToDecimal(dr["grand_total"]);
                        lead.CommReasonId = Db.ToInteger(dr["comm_reason_id"]);
                        lead.NonCommReasonId1 = Db.ToInteger(dr["non_comm_reason1_id"]);
                        lead.NonCommReasonId2 = Db.ToInteger(dr["non_comm_reason2_id"]);

                        response.GeneratedInvoices.Add(lead);
                    }
                }

                // Resets the scratch string before the pending loop; each row reassigns it anyway
                // before use.
                image = string.Empty;

                // Pending rows use the same lead mapping but carry no invoice, so invoice fields
                // are set to empty or zero instead of read.
                if (dataSet.Tables[1].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in dataSet.Tables[1].Rows)
                    {
                        M_Prospect_lead lead = new M_Prospect_lead();

                        lead.ProspectId = Db.ToInteger(dr["pre_enquiry_id"]);
                        lead.ProspectCode = Db.ToString(dr["enquiry_no"]);
                        lead.CustomerName = Db.ToString(dr["customer_name"]);
                        lead.FatherName = Db.ToString(dr["fathername"]);
                        lead.Mobile = Db.ToString(dr["mob_number"]);
                        lead.Status = Db.ToString(dr["current_status"]);
                        lead.VillageId = Db.ToInteger(dr["village_id"]);
                        lead.DistrictId = Db.ToInteger(dr["district_id"]);
                        lead.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                        lead.BlockId = Db.ToInteger(dr["block_id"]);
                        lead.PostId = Db.ToInteger(dr["post_id"]);
                        lead.Village = Db.ToString(dr["village"]);
                        lead.City = Db.ToString(dr["city"]);
                        lead.Tehsil = Db.ToString(dr["tehsil"]);
                        lead.Block = Db.ToString(dr["block"]);
                        lead.Post = Db.ToString(dr["post"]);
                        lead.Address = Db.ToString(dr["address1"]);
                        lead.Pincode = Db.ToString(dr["pincode"]);
                        lead.ProspectDate = Db.ToString(dr["enquiry_date"]);
                        lead.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                        lead.ModelName = Db.ToString(dr["model_name"]);

                        image = Db.ToString(dr["model_image"]);
                        lead.ModelImage = (image != "" ? Common.Common.ModelImageGetPath + image : Common.Common.DefaultModelImage);

                        lead.IsAssigned = Db.ToString(dr["is_assigned"]);
                        lead.AssignedBy = Db.ToString(dr["assigned_by"]);
                        lead.SalesmanId = Db.ToInteger(dr["salesman_id"]);
                        lead.SalesmanName = Db.ToString(dr["salesman_name"]);
                        lead.ModelId = Db.ToInteger(dr["mst_model_id"]);
                        lead.LanguageId = Db.ToInteger(dr["mst_language_id"]);
                        lead.WhatsappNumber = Db.ToString(dr["whatsapp_number"]);
                        lead.CurrentStage = Db.ToString(dr["current_stage"]);
                        lead.AadharNumber = Db.ToString(dr["aadhar_number"]);
                        lead.FollowupDate = Db.ToString(dr["next_visit_date"]);
                        lead.FollowupFlag = Db.ToInteger(dr["followup_flag"]);
                        lead.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                        lead.FinanceModeName = Db.ToString(dr["finance_mode_name"]);
                        lead.SyncId = Db.ToLong(dr["sync_id"]);
                        lead.CCStatus = Db.ToString(dr["call_center_status"]);
                        lead.CCDate = Db.ToString(dr["agent_contact_date"]);
                        lead.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                        lead.CCAddInfo = Db.ToString(dr["remarks"]);
                        lead.CCRejectReason = Db.ToString(dr["reject_reason"]);

                        // The audio path is built exactly as for generated invoices, from the
                        // request's company and dealer ids.
                        image = Db.ToString(dr["file_name"]);
                        lead.AudioFile = (image != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + image : "");

                        // doc_no feeds only SalesOrderCode here, since InvoiceCode is cleared
                        // below.
                        lead.SalesOrderCode = Db.ToString(dr["doc_no"]);
                        lead.SalesOrderTime = Db.ToString(dr["so_time"]);
                        lead.AllotmentCode = Db.ToString(dr["AllotmentCode"]);
                        lead.AllotmentTime = Db.ToString(dr["allotmentDate"]);
                        lead.AllotmentTractorChasisNo = Db.ToString(dr["chasis_no"]);
                        lead.AllotmentTractorEngineNo = Db.ToString(dr["eng_no"]);
                        lead.AllotmentTractorColour = Db.ToString(dr["colour"]);
                        lead.AllotmentTractorModel = Db.ToString(dr["model"]);
                        lead.DeliveryChallanCode = Db.ToString(dr["DeliveryCode"]);
                        lead.DeliveryChallanTime = Db.ToString(dr["DeliveryDate"]);
                        // These explicit blanks and zeros mark a pending row as not yet invoiced,
                        // so consumers can tell it apart from a generated one by empty InvoiceCode
                        // and zero InvoiceAmount.
                        lead.InvoiceCode = "";
                        lead.InvoiceTime = "";
                        lead.Info = "";
                        lead.PaidAmount = Db.ToDecimal(dr["paid_amt"]);
                        lead.InvoiceAmount = 0;
                        lead.InvoiceModeofPayId = 0;
                        lead.InvoiceTaxId = 0;
                        lead.InvoiceTaxAmount = 0;
                        lead.IsPerforma = "";
                        lead.SaleOrderPaymentDate = Db.ToString(dr["exp_pay_date"]);
                        lead.PaymentModeName = Db.ToString(dr["payment_mode_name"]);
                        lead.SaleOrderFinanaceSchemeName = Db.ToString(dr["finance_scheme_name"]);
                        lead.SaleOrderFinanaceLocation = Db.ToString(dr["finance_location"]);

                        lead.InstallerName = Db.ToString(dr["installer_name"]);
                        lead.InstallDate = Db.ToString(dr["install_date"]);

                        lead.ExchangeModelName = Db.ToString(dr["exchange_model_name"]);
                        lead.ExchangeBrandName = Db.ToString(dr["exchange_manufacturer_name"]);
                        lead.ExchangeAmount = Db.ToDecimal(dr["exchange_price"]);
                        lead.PurchaseYear = Db.ToInteger(dr["purchase_year"]);

                        // Amount still reads grand_total, while InvoiceAmount stays zero for
                        // pending rows.
                        lead.Amount = Db.ToDecimal(dr["grand_total"]);
                        lead.MarginAmount = Db.ToDecimal(dr["margin_amount"]);
                        lead.SalesOrderId = Db.ToInteger(dr["SalesOrderId"]);
                        lead.SaleOrderFinanaceSchemeId = Db.ToInteger(dr["finance_scheme_id"]);
                        lead.ExchangeModelId = Db.ToInteger(dr["exchange_model_id"]);
                        lead.PaymentModeId = Db.ToInteger(dr["payment_mode_id"]);
                        lead.DeliveryChallanId = Db.ToInteger(dr["DeliverytId"]);
                        lead.AllotmentId = Db.ToInteger(dr["AllotmentId"]);
                        lead.IsTradePlate = Db.ToString(dr["is_trade_plate"]);
                        lead.CommReasonId = Db.ToInteger(dr["comm_reason_id"]);
                        lead.NonCommReasonId1 = Db.ToInteger(dr["non_comm_reason1_id"]);
                        lead.NonCommReasonId2 = Db.ToInteger(dr["non_comm_reason2_id"]);

                        // Pending rows keep the procedure's row order.
                        response.PendingInvoices.Add(lead);
                    }
                }

            }

            // Returned even when the procedure yields no tables, in which case neither list
            // receives anything.
            return response;
        }

        #endregion
    }


}
