/*
 * Reads dealer sales data through stored procedures and maps the result rows onto business models,
 * and writes warranty coupons. Each method builds a DbParam array and calls Db.GetDataSet, or
 * Db.Insert when saving a coupon, then converts each column with the Db.ToX helpers. When a
 * procedure returns more than one result table, the code tells them apart only by position: the
 * first table holds the main rows, and the second holds extra data such as pending invoices, line
 * items or a total record count. The methods share no state except the Db helper, so they can be
 * called in any order. GetCouponDetails and SaveCoupon use the same coupon columns: one reads them
 * and the other writes them.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Builds the collection screen data for one dealer and date range. Rows from the first
        /// result table become GeneratedInvoices with their invoice fields filled in. Rows from the
        /// second table become PendingInvoices, whose invoice fields are set to blanks and zeros.
        /// Both lists are filled from the same set of lead and order columns, so a change to a
        /// column name in the procedure must be made in both loops.
        /// </summary>
        public M_InvoiceResponse_FM GetCollectionInvoices(M_Lead_Request request)
        {
            M_InvoiceResponse_FM response = new M_InvoiceResponse_FM();
            // The array length must match the six parameters filled below; a seventh assignment
            // would throw IndexOutOfRangeException.
            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            // The dates are sent as DateTime, so any time of day in from_date and to_date reaches
            // the procedure. GetInvoiceList sends the same request fields as Date instead.
            param[4] = new DbParam("@from_date", request.from_date, SqlDbType.DateTime);
            param[5] = new DbParam("@to_date", request.to_date, SqlDbType.DateTime);

            DataSet ds = Db.GetDataSet("usp_api_fm_collection_list_NEW", param);
            // A null DataSet or one with no tables skips all mapping, and the caller receives a
            // response with no rows added.
            if (ds != null && ds.Tables.Count > 0)
            {
                // img is a scratch variable reused for two columns in each row: first the model
                // image name, then the audio file name.
                string img = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Each row makes a new M_Prospect_lead, so rows never share an object.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        M_Prospect_lead invoice = new M_Prospect_lead();
                        invoice.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                        invoice.ProspectCode = Db.ToString(row["enquiry_no"]);
                        invoice.CustomerName = Db.ToString(row["customer_name"]);
                        invoice.FatherName = Db.ToString(row["fathername"]);
                        invoice.Mobile = Db.ToString(row["mob_number"]);
                        invoice.Status = Db.ToString(row["current_status"]);
                        invoice.VillageId = Db.ToInteger(row["village_id"]);
                        invoice.DistrictId = Db.ToInteger(row["district_id"]);
                        invoice.TehsilId = Db.ToInteger(row["tehsil_id"]);
                        invoice.BlockId = Db.ToInteger(row["block_id"]);
                        invoice.PostId = Db.ToInteger(row["post_id"]);
                        invoice.Village = Db.ToString(row["village"]);
                        invoice.City = Db.ToString(row["city"]);
                        invoice.Tehsil = Db.ToString(row["tehsil"]);
                        invoice.Block = Db.ToString(row["block"]);
                        invoice.Post = Db.ToString(row["post"]);
                        invoice.Address = Db.ToString(row["address1"]);
                        invoice.Pincode = Db.ToString(row["pincode"]);
                        invoice.ProspectDate = Db.ToString(row["enquiry_date"]);
                        invoice.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                        invoice.ModelName = Db.ToString(row["model_name"]);
                        // Builds the image location. An empty model_image gives DefaultModelImage;
                        // a value such as "x.png" gives ModelImageGetPath followed by "x.png".
                        img = Db.ToString(row["model_image"]);
                        invoice.ModelImage = img == "" ? Common.Common.DefaultModelImage : Common.Common.ModelImageGetPath + img;
                        invoice.IsAssigned = Db.ToString(row["is_assigned"]);
                        invoice.AssignedBy = Db.ToString(row["assigned_by"]);
                        invoice.SalesmanId = Db.ToInteger(row["salesman_id"]);
                        invoice.SalesmanName = Db.ToString(row["salesman_name"]);
                        invoice.ModelId = Db.ToInteger(row["mst_model_id"]);
                        invoice.LanguageId = Db.ToInteger(row["mst_language_id"]);
                        invoice.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                        invoice.CurrentStage = Db.ToString(row["current_stage"]);
                        invoice.AadharNumber = Db.ToString(row["aadhar_number"]);
                        invoice.FollowupDate = Db.ToString(row["next_visit_date"]);
                        invoice.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                        invoice.FinanceModeId = Db.ToInteger(row["finance_mode_id"]);
                        invoice.FinanceModeName = Db.ToString(row["finance_mode_name"]);
                        invoice.SyncId = Db.ToLong(row["sync_id"]);
                        invoice.CCStatus = Db.ToString(row["call_center_status"]);
                        invoice.CCDate = Db.ToString(row["agent_contact_date"]);
                        invoice.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                        invoice.CCAddInfo = Db.ToString(row["remarks"]);
                        invoice.CCRejectReason = Db.ToString(row["reject_reason"]);
                        img = Db.ToString(row["file_name"]);
                        // The audio path is NPCCRetPath with the company id put in placeholder {0}
                        // and the dealer id in {1}, followed by the file name. An empty file_name
                        // leaves AudioFile as "".
                        invoice.AudioFile = img == "" ? "" : string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + img;
                        invoice.SalesOrderCode = Db.ToString(row["doc_no"]);
                        invoice.SalesOrderTime = Db.ToString(row["so_time"]);
                        invoice.AllotmentCode = Db.ToString(row["AllotmentCode"]);
                        invoice.AllotmentTime = Db.ToString(row["allotmentDate"]);
                        invoice.AllotmentTractorChasisNo = Db.ToString(row["chasis_no"]);
                        invoice.AllotmentTractorEngineNo = Db.ToString(row["eng_no"]);
                        invoice.AllotmentTractorColour = Db.ToString(row["colour"]);
                        invoice.AllotmentTractorModel = Db.ToString(row["model"]);
                        invoice.DeliveryChallanCode = Db.ToString(row["DeliveryCode"]);
                        invoice.DeliveryChallanTime = Db.ToString(row["DeliveryDate"]);
                        // Info is always cleared here; no column feeds it.
                        invoice.Info = "";
                        invoice.PaidAmount = Db.ToDecimal(row["paid_amt"]);
                        invoice.SaleOrderPaymentDate = Db.ToString(row["exp_pay_date"]);
                        invoice.PaymentModeName = Db.ToString(row["payment_mode_name"]);
                        invoice.SaleOrderFinanaceSchemeName = Db.ToString(row["finance_scheme_name"]);
                        invoice.SaleOrderFinanaceLocation = Db.ToString(row["finance_location"]);
                        invoice.InstallerName = Db.ToString(row["installer_name"]);
                        invoice.InstallDate = Db.ToString(row["install_date"]);
                        invoice.ExchangeModelName = Db.ToString(row["exchange_model_name"]);
                        invoice.ExchangeBrandName = Db.ToString(row["exchange_manufacturer_name"]);
                        invoice.ExchangeAmount = Db.ToDecimal(row["exchange_price"]);
                        invoice.PurchaseYear = Db.ToInteger(row["purchase_year"]);
                        invoice.Amount = Db.ToDecimal(row["grand_total"]);
                        invoice.MarginAmount = Db.ToDecimal(row["margin_amount"]);


                        // These ids, such as order, allotment and delivery challan, are kept next
                        // to their codes so later calls can look up the linked records.
                        invoice.SalesOrderId = Db.ToInteger(row["SalesOrderId"]);
                        invoice.SaleOrderFinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                        invoice.ExchangeModelId = Db.ToInteger(row["exchange_model_id"]);
                        invoice.PaymentModeId = Db.ToInteger(row["payment_mode_id"]);
                        invoice.DeliveryChallanId = Db.ToInteger(row["DeliverytId"]);
                        invoice.AllotmentId = Db.ToInteger(row["AllotmentId"]);
                        invoice.IsTradePlate = Db.ToString(row["is_trade_plate"]);
                        invoice.CommReasonId = Db.ToInteger(row["comm_reason_id"]);
                        invoice.NonCommReasonId1 = Db.ToInteger(row["non_comm_reason1_id"]);
                        invoice.NonCommReasonId2 = Db.ToInteger(row["non_comm_reason2_id"]);

                        // This block fills the invoice side of a generated row. PaymentModeId,
                        // PaymentModeName, the finance scheme fields and the reason ids were
                        // already set above. Setting them again reads the same columns, so the
                        // values do not change.
                        invoice.InvoiceId = Db.ToInteger(row["invoice_id"]);
                        invoice.InvoiceCode = Db.ToString(row["doc_no"]);
                        invoice.InvoiceTime = Db.ToString(row["invoicedate"]);
                        invoice.InvoiceModeofPayId = Db.ToInteger(row["payment_mode_id"]);
                        invoice.PaymentModeId = Db.ToInteger(row["payment_mode_id"]);
                        invoice.PaymentModeName = Db.ToString(row["payment_mode_name"]);
                        invoice.SaleOrderFinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                        invoice.SaleOrderFinanaceSchemeName = Db.ToString(row["finance_scheme_name"]);
                        invoice.SaleOrderFinanaceLocation = Db.ToString(row["finance_location"]);
                        invoice.InvoiceTaxId = Db.ToInteger(row["tax_id"]);
                        invoice.InvoiceTaxAmount = Db.ToDecimal(row["tax_amount"]);
                        invoice.IsPerforma = Db.ToString(row["is_performa"]);
                        // InvoiceAmount and Amount (set above) both come from grand_total, so the
                        // two are equal on generated invoices.
                        invoice.InvoiceAmount = Db.ToDecimal(row["grand_total"]);
                        invoice.CommReasonId = Db.ToInteger(row["comm_reason_id"]);
                        invoice.NonCommReasonId1 = Db.ToInteger(row["non_comm_reason1_id"]);
                        invoice.NonCommReasonId2 = Db.ToInteger(row["non_comm_reason2_id"]);

                        // Rows are added in the order the procedure returns them; no sorting is
                        // done here.
                        response.GeneratedInvoices.Add(invoice);
                    }
                    // Clears the scratch value between the two result tables. Every row overwrites
                    // img before reading it, so no value leaks from one row to the next.
                    img = string.Empty;
                }
                // The second result table holds orders that have no invoice yet.
                if (ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        // The lead, location, order, allotment and delivery fields match the
                        // generated-invoice loop column for column.
                        M_Prospect_lead invoice = new M_Prospect_lead();
                        invoice.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                        invoice.ProspectCode = Db.ToString(row["enquiry_no"]);
                        invoice.CustomerName = Db.ToString(row["customer_name"]);
                        invoice.FatherName = Db.ToString(row["fathername"]);
                        invoice.Mobile = Db.ToString(row["mob_number"]);
                        invoice.Status = Db.ToString(row["current_status"]);
                        invoice.VillageId = Db.ToInteger(row["village_id"]);
                        invoice.DistrictId = Db.ToInteger(row["district_id"]);
                        invoice.TehsilId = Db.ToInteger(row["tehsil_id"]);
                        invoice.BlockId = Db.ToInteger(row["block_id"]);
                        invoice.PostId = Db.ToInteger(row["post_id"]);
                        invoice.Village = Db.ToString(row["village"]);
                        invoice.City = Db.ToString(row["city"]);
                        invoice.Tehsil = Db.ToString(row["tehsil"]);
                        invoice.Block = Db.ToString(row["block"]);
                        invoice.Post = Db.ToString(row["post"]);
                        invoice.Address = Db.ToString(row["address1"]);
                        invoice.Pincode = Db.ToString(row["pincode"]);
                        invoice.ProspectDate = Db.ToString(row["enquiry_date"]);
                        invoice.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                        invoice.ModelName = Db.ToString(row["model_name"]);
                        img = Db.ToString(row["model_image"]);
                        invoice.ModelImage = img == "" ? Common.Common.DefaultModelImage : Common.Common.ModelImageGetPath + img;
                        invoice.IsAssigned = Db.ToString(row["is_assigned"]);
                        invoice.AssignedBy = Db.ToString(row["assigned_by"]);
                        invoice.SalesmanId = Db.ToInteger(row["salesman_id"]);
                        invoice.SalesmanName = Db.ToString(row["salesman_name"]);
                        invoice.ModelId = Db.ToInteger(row["mst_model_id"]);
                        invoice.LanguageId = Db.ToInteger(row["mst_language_id"]);
                        invoice.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                        invoice.CurrentStage = Db.ToString(row["current_stage"]);
                        invoice.AadharNumber = Db.ToString(row["aadhar_number"]);
                        invoice.FollowupDate = Db.ToString(row["next_visit_date"]);
                        invoice.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                        invoice.FinanceModeId = Db.ToInteger(row["finance_mode_id"]);
                        invoice.FinanceModeName = Db.ToString(row["finance_mode_name"]);
                        invoice.SyncId = Db.ToLong(row["sync_id"]);
                        invoice.CCStatus = Db.ToString(row["call_center_status"]);
                        invoice.CCDate = Db.ToString(row["agent_contact_date"]);
                        invoice.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                        invoice.CCAddInfo = Db.ToString(row["remarks"]);
                        invoice.CCRejectReason = Db.ToString(row["reject_reason"]);
                        img = Db.ToString(row["file_name"]);
                        invoice.AudioFile = img == "" ? "" : string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + img;
                        invoice.SalesOrderCode = Db.ToString(row["doc_no"]);
                        invoice.SalesOrderTime = Db.ToString(row["so_time"]);
                        invoice.AllotmentCode = Db.ToString(row["AllotmentCode"]);
                        invoice.AllotmentTime = Db.ToString(row["allotmentDate"]);
                        invoice.AllotmentTractorChasisNo = Db.ToString(row["chasis_no"]);
                        invoice.AllotmentTractorEngineNo = Db.ToString(row["eng_no"]);
                        invoice.AllotmentTractorColour = Db.ToString(row["colour"]);
                        invoice.AllotmentTractorModel = Db.ToString(row["model"]);
                        invoice.DeliveryChallanCode = Db.ToString(row["DeliveryCode"]);
                        invoice.DeliveryChallanTime = Db.ToString(row["DeliveryDate"]);

                        // Pending rows have no invoice, so the invoice code, time, amount, tax and
                        // pro-forma flag are set to empty strings or zero instead of being read
                        // from the row.
                        invoice.InvoiceCode = "";
                        invoice.InvoiceTime = "";
                        invoice.Info = "";
                        invoice.PaidAmount = Db.ToDecimal(row["paid_amt"]);
                        // InvoiceAmount is 0 on pending rows, while Amount below still carries the
                        // order's grand_total. Code that needs the order value should read Amount.
                        invoice.InvoiceAmount = 0;
                        invoice.InvoiceModeofPayId = 0;
                        invoice.InvoiceTaxId = 0;
                        invoice.InvoiceTaxAmount = 0;
                        invoice.IsPerforma = "";
                        invoice.SaleOrderPaymentDate = Db.ToString(row["exp_pay_date"]);
                        invoice.PaymentModeName = Db.ToString(row["payment_mode_name"]);
                        invoice.SaleOrderFinanaceSchemeName = Db.ToString(row["finance_scheme_name"]);
                        invoice.SaleOrderFinanaceLocation = Db.ToString(row["finance_location"]);
                        invoice.InstallerName = Db.ToString(row["installer_name"]);
                        invoice.InstallDate = Db.ToString(row["install_date"]);
                        invoice.ExchangeModelName = Db.ToString(row["exchange_model_name"]);
                        invoice.ExchangeBrandName = Db.ToString(row["exchange_manufacturer_name"]);
                        invoice.ExchangeAmount = Db.ToDecimal(row["exchange_price"]);
                        invoice.PurchaseYear = Db.ToInteger(row["purchase_year"]);
                        invoice.Amount = Db.ToDecimal(row["grand_total"]);
                        invoice.MarginAmount = Db.ToDecimal(row["margin_amount"]);
                        // InvoiceId is not assigned in this loop, so it keeps whatever default
                        // M_Prospect_lead gives it.
                        invoice.SalesOrderId = Db.ToInteger(row["SalesOrderId"]);
                        invoice.SaleOrderFinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                        invoice.ExchangeModelId = Db.ToInteger(row["exchange_model_id"]);
                        invoice.PaymentModeId = Db.ToInteger(row["payment_mode_id"]);
                        invoice.DeliveryChallanId = Db.ToInteger(row["DeliverytId"]);
                        invoice.AllotmentId = Db.ToInteger(row["AllotmentId"]);
                        invoice.IsTradePlate = Db.ToString(row["is_trade_plate"]);
                        invoice.CommReasonId = Db.ToInteger(row["comm_reason_id"]);
                        invoice.NonCommReasonId1 = Db.ToInteger(row["non_comm_reason1_id"]);
                        invoice.NonCommReasonId2 = Db.ToInteger(row["non_comm_reason2_id"]);

                        // A row ends up in PendingInvoices or GeneratedInvoices only according to
                        // the table it came from; no field decides it.
                        response.PendingInvoices.Add(invoice);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Returns the models for one brand as id and name pairs. The list is empty when the
        /// procedure returns no tables or no rows.
        /// </summary>
        public List<M_Model> GetModelByBrand(int brandId)
        {
            List<M_Model> modelList = new List<M_Model>();
            DbParam[] param = new DbParam[1];
            param[0] = new DbParam("@brandId", brandId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_slst_get_model_by_brand_id", param);
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Only model_id and name are read; any other column in the result is ignored.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_Model models = new M_Model();
                        models.Id = Db.ToInteger(dr["model_id"]);
                        models.Name = Db.ToString(dr["name"]);
                        modelList.Add(models);
                    }
                }
            }
            return modelList;

        }

        /// <summary>
        /// Loads the data for one delivery: a single header from the first result table and its
        /// material lines from the second. The procedure is given both the sale order id and the
        /// outward id.
        /// </summary>
        public M_DeliveryData GetDeliveryInvoice(int saleorderId, int outwardId)
        {
            M_DeliveryData deliveryData = new M_DeliveryData();
            DbParam[] param = new DbParam[2];
            param[0] = new DbParam("@sale_order_id", saleorderId, SqlDbType.Int);
            param[1] = new DbParam("@outward_id", outwardId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_slst_get_delivery_invoice_data", param);
            // With no header rows, deliveryData keeps its default values but can still receive
            // items from the second table below.
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Each row writes to the same deliveryData object. If the procedure returns
                    // several header rows, the values of the last row remain.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        deliveryData.SalesOrderId = Db.ToInteger(row["sale_order_id"]);
                        deliveryData.DeliveryChallanId = Db.ToInteger(row["trn_outward_id"]);
                        deliveryData.AllotmentId = Db.ToInteger(row["AllotmentId"]);
                        deliveryData.CustomerName = Db.ToString(row["customer_name"]);
                        deliveryData.FatherName = Db.ToString(row["fathername"]);
                        deliveryData.DeliveryNo = Db.ToString(row["doc_no"]);
                        deliveryData.CustomerMobile = Db.ToString(row["mob_number"]);
                        deliveryData.Address = Db.ToString(row["address1"]);
                        deliveryData.TractorChassis = Db.ToString(row["chasis_no"]);
                        deliveryData.TractorModel = Db.ToString(row["model_name"]);
                        deliveryData.TractorColor = Db.ToString(row["colour"]);
                        deliveryData.TractorEngine = Db.ToString(row["engine_no"]);
                        deliveryData.DeliveryDate = Db.ToString(row["date_delivered"]);
                        deliveryData.ModeofPaymentId = Db.ToInteger(row["payment_mode_id"]);
                        deliveryData.FinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                        // The column is read as finanace_location, spelled that way, so the
                        // procedure's result must use that exact name.
                        deliveryData.FinanaceLocation = Db.ToString(row["finanace_location"]);
                        deliveryData.FinanceInstitutionId = Db.ToInteger(row["mst_finance_institution_id"]);
                        // FinanceInstitution comes from the generic column "name". A name column
                        // from another joined table in the result would change which value is read
                        // here.
                        deliveryData.FinanceInstitution = Db.ToString(row["name"]);
                        deliveryData.IsPerforma = Db.ToString(row["is_performa"]);
                        deliveryData.InvoiceDate = Db.ToString(row["date_invoiced"]);
                        deliveryData.GrandTotal = Db.ToDecimal(row["grand_total"]);
                        deliveryData.DistrictId = Db.ToInteger(row["mst_district_id"]);
                        deliveryData.TehsilId = Db.ToInteger(row["mst_tehsil_id"]);
                        deliveryData.VillageId = Db.ToInteger(row["mst_village_id"]);
                        deliveryData.Pincode = Db.ToString(row["pincode"]);
                        deliveryData.InvoiceId = Db.ToInteger(row["trn_sale_invoice_id"]);
                        deliveryData.TaxId = Db.ToInteger(row["tax_id"]);
                        deliveryData.TaxAmount = Db.ToDecimal(row["tax_amount"]);
                    }
                }
            }
            // Items are loaded whether or not a header row was found. The Count > 1 check keeps a
            // single-table result from indexing Tables[1].
            if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    // One M_SaleInvoice_Item is made per line. Amount is the entered price, and
                    // NetAmount is the line net value after discount, as the procedure supplies
                    // it.
                    M_SaleInvoice_Item item = new M_SaleInvoice_Item();
                    item.MaterialId = Db.ToInteger(row["material_id"]);
                    item.Material = Db.ToString(row["description"]);
                    item.Qty = Db.ToInteger(row["quantity"]);
                    item.Amount = Db.ToDecimal(row["price_entered"]);
                    item.NetAmount = Db.ToDecimal(row["line_net_amount"]);
                    item.DiscountValue = Db.ToDecimal(row["discount_value"]);
                    item.DiscountType = Db.ToString(row["discount_type"]);
                    item.MaterialTypeId = Db.ToInteger(row["mst_materialtype_id"]);
                    deliveryData.Items.Add(item);
                }
            }
            return deliveryData;
        }

        /// <summary>
        /// Returns one page of invoices for the list screen, with recordsCount set to the total
        /// number of matching records across all pages. The paging, status and search values are
        /// passed to the procedure unchanged. All filtering and paging happen in the database.
        /// </summary>
        public Sales_Term_List GetInvoiceList(M_Lead_Request req, string search, out int recordsCount)
        {
            Sales_Term_List response = new Sales_Term_List();
            // Nine parameters in this order: paging, user, company, dealer, date range, search
            // text and status.
            DbParam[] param = new DbParam[9];
            param[0] = new DbParam("@page_index", req.PageIndex, SqlDbType.Int);
            param[1] = new DbParam("@page_size", req.PageSize, SqlDbType.Int);
            param[2] = new DbParam("@user_id", req.UserId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", req.CompanyId, SqlDbType.Int);
            param[4] = new DbParam("@dealer_id", req.DealerId, SqlDbType.Int);
            // SqlDbType.Date drops the time of day, so the range covers whole days, for example
            // from_date 10:30 is sent as that date with no time.
            param[5] = new DbParam("@from_date", req.from_date, SqlDbType.Date);
            param[6] = new DbParam("@to_date", req.to_date, SqlDbType.Date);
            param[7] = new DbParam("@search", search, SqlDbType.VarChar);
            param[8] = new DbParam("@Status", req.Status, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_slst_get_invoice_list", param);
            // recordsCount is set before any reads so the out value is 0 when the procedure
            // returns no tables or no rows.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        M_Prospect_lead invoice = new M_Prospect_lead();
                        // DeliveryChallanId and SalesOrderId are kept with each row so the caller
                        // can pass them to GetDeliveryInvoice as its sale order and outward ids.
                        invoice.DeliveryChallanId = Db.ToInteger((row["trn_outward_id"]));
                        invoice.SalesOrderId = Db.ToInteger((row["sale_order_id"]));
                        invoice.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                        invoice.CustomerName = Db.ToString(row["customer_name"]);
                        invoice.Village = Db.ToString(row["village"]);
                        invoice.City = Db.ToString(row["city"]);
                        invoice.ProspectCode = Db.ToString(row["enquiry_no"]);
                        invoice.ProspectDate = Db.ToString(row["enquiry_date"]);
                        invoice.InvoiceTime = Db.ToString(row["date_invoiced"]);
                        invoice.ModelName = Db.ToString(row["model_name"]);
                        invoice.Status = Db.ToString(row["current_status"]);
                        invoice.AllotmentTractorChasisNo = Db.ToString(row["chasis_no"]);
                        invoice.InvoiceCode = Db.ToString(row["InvoiceNo"]);
                        invoice.IsPerforma = Db.ToString(row["is_performa"]);
                        invoice.InvoiceId = Db.ToInteger(row["InvoiceId"]);
                        // The total count is read from the first row of the second table. The code
                        // does this inside the row loop, so it reads the same value once per row,
                        // and it reads it only when the first table has at least one row. With an
                        // empty page recordsCount stays 0 even if matching records exist.
                        if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)

                        {
                            // This uses Convert.ToInt32 rather than Db.ToInteger, so a DBNull in
                            // TotalRecords throws InvalidCastException instead of giving 0.
                            recordsCount = Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
                        }



                        // Rows keep the order the procedure returns them in, so the procedure
                        // decides the page ordering.
                        response.SalesTermList.Add(invoice);
                    }
                }
            }
            return response;
        }

        // Get Coupon Details

        public WarrantyCouponRequest GetCouponDetails(string couponNo)
        {
            // Looks up one warranty coupon by its number for the PDF view. Only the first row of
            // the first table is used. The method returns null when no row is found, so callers
            // must check for null before use.
            DbParam[] param = {
                new DbParam("@coupon_no", couponNo, SqlDbType.VarChar)
            };

            DataSet ds = Db.GetDataSet("usp_GetWarrantyCouponForPdf", param);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Any further rows with the same coupon number are ignored.
                DataRow row = ds.Tables[0].Rows[0];

                // Builds the nested Vehicle, Customer and Warranty objects from one flat row.
                // Year, Mileage and the warranty period are carried as strings.
                return new WarrantyCouponRequest
                {
                    IssueDate = Db.ToDateTime(row["issue_date"]),
                    CouponNumber = Db.ToString(row["coupon_no"]),
                    QrCodeImage = row["qr_code_image"] == DBNull.Value ? null : (byte[])row["qr_code_image"],

                    Vehicle = new VehicleInfo
                    {
                        Vin = Db.ToString(row["vin"]),
                        Make = Db.ToString(row["make"]),
                        Model = Db.ToString(row["model"]),
                        Year = Db.ToString(row["year"]),
                        Engine = Db.ToString(row["engine"]),
                        Color = Db.ToString(row["color"]),
                        Mileage = Db.ToString(row["mileage"])
                    },

                    Customer = new CustomerInfo
                    {
                        Name = Db.ToString(row["customer_name"]),
                        Phone = Db.ToString(row["customer_phone"]),
                        Email = Db.ToString(row["customer_email"]),
                        Address = Db.ToString(row["customer_address"])
                    },

                    Warranty = new WarrantyDetails
                    {
                        Period = Db.ToString(row["warranty_period_months"]),
                        StartDate = Db.ToDateTime(row["warranty_start_date"]),
                        EndDate = Db.ToDateTime(row["warranty_end_date"]),
                        Type = Db.ToString(row["warranty_type"]),
                        Coverage = Db.ToString(row["warranty_coverage"]),
                        ServiceNetwork = Db.ToString(row["service_network"])
                    }
                };
            }
            // Reached when the DataSet is null, has no tables, or has no rows for this coupon
            // number.
            return null;
        }

        // Save New Coupon
        public void SaveCoupon(WarrantyCouponRequest request, bool isUsed = false)
        {
            // Logic to extract numeric months from "36 Months"
            int periodInMonths = 0;
            // Both request.Warranty and request.Vehicle are dereferenced in this method, so
            // callers must set them. A null or empty Period skips parsing and saves 0 months.
            if (!string.IsNullOrEmpty(request.Warranty.Period))
            {
                // Keeps every digit in the string wherever it appears. "36 Months" gives "36", and
                // "1 year 6 months" gives "16", because the digits are joined with no regard to
                // their meaning.
                string numericPart = new string(request.Warranty.Period.Where(char.IsDigit).ToArray());
                // When no digits are found, or the digit string is too large for an int, TryParse
                // fails and sets periodInMonths to 0. No error is raised in either case.
                int.TryParse(numericPart, out periodInMonths);
            }
            // The parameters are matched by name, so their order here does not matter to the
            // procedure. The user, dealer and company ids are read through the request's
            // M_BaseData members.
            DbParam[] param = {
                new DbParam("@vin", request.Vehicle.Vin, SqlDbType.VarChar),
                new DbParam("@coupon_no", request.CouponNumber, SqlDbType.VarChar),
                new DbParam("@issue_date", request.IssueDate, SqlDbType.Date),
                new DbParam("@warranty_period_months", periodInMonths, SqlDbType.Int),
                new DbParam("@warranty_start_date", request.Warranty.StartDate, SqlDbType.Date),
                new DbParam("@warranty_end_date", request.Warranty.EndDate, SqlDbType.Date),
                new DbParam("@warranty_type", request.Warranty.Type, SqlDbType.VarChar),
                new DbParam("@warranty_coverage", request.Warranty.Coverage, SqlDbType.VarChar),
                new DbParam("@service_network", request.Warranty.ServiceNetwork, SqlDbType.VarChar),
                new DbParam("@remarks", request.Remarks, SqlDbType.VarChar),
                new DbParam("@c_by", ((M_BaseData)request).UserId, SqlDbType.Int),
                new DbParam("@adm_dealer_id", ((M_BaseData)request).DealerId, SqlDbType.Int),
                new DbParam("@adm_company_id", ((M_BaseData)request).CompanyId, SqlDbType.Int),
                new DbParam("@isUsed", isUsed, SqlDbType.Bit),
                new DbParam("@u_by", DBNull.Value, SqlDbType.Int),
                new DbParam("@qr_code_image", request.QrCodeImage ?? (object)DBNull.Value, SqlDbType.VarBinary)
            };

            // Db.Insert is called with false as its third argument, and the method ignores any
            // result. Whether this call inserts a new coupon or updates an existing one is decided
            // inside usp_InsertUpdateWarrantyCoupon.
            Db.Insert("usp_InsertUpdateWarrantyCoupon", param, false);
        }

        /// <summary>
        /// Loads the data for a final payment receipt for one customer and chassis number. The
        /// method returns null if no row matches or if any step throws.
        /// </summary>
        public SalesOrderReceiptViewModel GetFinalPaymentReceiptDTL(int customerId, string chasisNo)
        {
            // Starts as null so that every path that does not reach the mapping returns null.
            SalesOrderReceiptViewModel response = null;

            // Any exception from the query or from the column conversions is caught and dropped.
            // The caller then gets null, the same result as a receipt that does not exist.
            try
            {
                DbParam[] dparams = new DbParam[2];
                dparams[0] = new DbParam("@customer_id", customerId, SqlDbType.Int);
                // The chassis number is sent as NVarChar, unlike the VarChar text parameters used
                // elsewhere in this class.
                dparams[1] = new DbParam("@chasis_no", chasisNo, SqlDbType.NVarChar);

                DataSet ds = Db.GetDataSet("get_sales_final_payment_receipt", dparams);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first matching row is mapped; any further rows are ignored.
                    DataRow row = ds.Tables[0].Rows[0];
                    // The object is created only after a row is found, so an exception partway
                    // through mapping leaves response set to a partly filled receipt, not null.
                    response = new SalesOrderReceiptViewModel();
                    response.DealerCode = Db.ToString(row["DealerCode"]);
                    response.DealerName = Db.ToString(row["DealerName"]);
                    response.DealerLocation = Db.ToString(row["DealerLocation"]);
                    response.SerialNo = Db.ToString(row["SerialNo"]);
                    response.Material = Db.ToString(row["Material"]);
                    response.ModelCode = Db.ToString(row["ModelCode"]);
                    response.Agency = Db.ToString(row["Agency"]);
                    // InvPrice, AmtPaid and YettoPay are taken as the procedure computes them. The
                    // code does not check that the price equals the amount paid plus the amount
                    // still due.
                    response.InvPrice = Db.ToDecimal(row["InvPrice"]);
                    response.AmtPaid = Db.ToDecimal(row["AmtPaid"]);
                    response.YettoPay = Db.ToDecimal(row["YettoPay"]);
                    response.Colour = Db.ToString(row["colour"]);
                    response.CustomerName = Db.ToString(row["CustomerName"]);
                    response.MobileNo = Db.ToString(row["MobileNo"]);
                    response.State = Db.ToString(row["State"]);
                    response.Branch = Db.ToString(row["Branch"]);
                    response.Salesman = Db.ToString(row["Salesman"]);
                    response.Salesman_Mobile = Db.ToString(row["Salesman_Mobile"]);
                    response.Trn_Sale_Order_Id = Db.ToInteger(row["trn_sale_order_id"]);
                    response.ReceiptNo = Db.ToString(row["receipt_no"]);
                    response.SaleOrderNo = Db.ToString(row["SaleOrderNo"]);
                    response.EngineNo = Db.ToString(row["eng_no"]);
                    // SaleOrderDate and Enquiry_Date go through Db.ToDateTime. LastReceivedAmount
                    // below stays a string as returned.
                    response.SaleOrderDate = Db.ToDateTime(row["SaleOrderDate"]);
                    response.Enquiry_Date = Db.ToDateTime(row["enquiry_date"]);
                    response.LastReceivedAmount = Db.ToString(row["last_received_amount"]);
                    response.LastPaymentMode = Db.ToString(row["last_payment_mode"]);
                    response.DealerEmail = Db.ToString(row["email"]);
                }
            }
            catch (Exception)
            {

            }
            // Returns the mapped receipt, or null when no row matched or an exception was caught
            // before mapping started.
            return response;
        }
    }
}
