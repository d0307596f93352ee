/*
 * Reads and saves stock transfer and invoice records by passing a procedure name and a parameter
 * array to Db.GetDataSet, then mapping the returned DataSet tables onto business models by table
 * position and column name. GetInvoicesCollection fills two lists, one from each of the first two
 * tables. SaveStockTransferWithOEFM and SaveStockTransferInvoiceFM send a request and read a
 * status value from the first row of the first table. GetStockTransfersFM turns rows into a list,
 * and GetStockTransferDetailsFM builds one detail object with nested materials and OE items. Each
 * method builds its own parameters and result, so none depends on another having run first.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using Zalbevan.CDMS.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Builds the collection view for one user, branch, dealer and company over a date range.
        /// Each row of the first result table becomes an entry in GeneratedInvoices with its
        /// invoice fields read from the row. Each row of the second table becomes an entry in
        /// PendingInvoices with its invoice fields blanked. Both lists use the same M_Prospect_lead
        /// shape, so a caller can treat their entries alike.
        /// </summary>
        public M_InvoiceResponse_FM GetInvoicesCollection(M_Lead_Request request)
        {
            // Created before the lookup so the method returns this object, not null, even when no
            // DataSet or no tables come back.
            M_InvoiceResponse_FM invoices = new M_InvoiceResponse_FM();

            // Six slots in a fixed array. If a parameter is added, the array size must grow with
            // it, or the new index assignment throws IndexOutOfRangeException.
            DbParam[] dbSPParams = new DbParam[6];
            dbSPParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbSPParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbSPParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbSPParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbSPParams[4] = new DbParam("@from_date", request.from_date, SqlDbType.DateTime);
            dbSPParams[5] = new DbParam("@to_date", request.to_date, SqlDbType.DateTime);

            // Everything after this reads the DataSet by table position: table 0 feeds the first
            // list and table 1 the second. The procedure's result order is therefore part of this
            // method's contract.
            DataSet dsInvoice = Db.GetDataSet("usp_api_fm_collection_list", dbSPParams);

            // A null DataSet skips all mapping and returns the unfilled response.
            if (dsInvoice != null)
            {
                // With zero tables the method falls through to return the unfilled response.
                if (dsInvoice.Tables.Count > 0)
                {
                    // One scratch string is reused for both the model image name and the audio
                    // file name of each row. Each use reads its column immediately before the test
                    // that depends on it.
                    string imageURI = string.Empty;
                    // An empty first table moves straight on to the second table, so the two lists
                    // are filled independently of each other.
                    if (dsInvoice.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow drInvoice in dsInvoice.Tables[0].Rows)
                        {
                            // A new object per row, so no value carries over from the previous
                            // row.
                            M_Prospect_lead invoiceDetails = new M_Prospect_lead();

                            // Columns are read by name, so a renamed or missing column in the
                            // procedure's output throws an ArgumentException here at run time, not
                            // at compile time.
                            invoiceDetails.ProspectId = Db.ToInteger(drInvoice["pre_enquiry_id"]);
                            invoiceDetails.ProspectCode = Db.ToString(drInvoice["enquiry_no"]);
                            invoiceDetails.CustomerName = Db.ToString(drInvoice["customer_name"]);
                            invoiceDetails.FatherName = Db.ToString(drInvoice["fathername"]);
                            invoiceDetails.Mobile = Db.ToString(drInvoice["mob_number"]);
                            invoiceDetails.Status = Db.ToString(drInvoice["current_status"]);
                            invoiceDetails.VillageId = Db.ToInteger(drInvoice["village_id"]);
                            invoiceDetails.DistrictId = Db.ToInteger(drInvoice["district_id"]);
                            invoiceDetails.TehsilId = Db.ToInteger(drInvoice["tehsil_id"]);
                            invoiceDetails.BlockId = Db.ToInteger(drInvoice["block_id"]);
                            invoiceDetails.PostId = Db.ToInteger(drInvoice["post_id"]);
                            invoiceDetails.Village = Db.ToString(drInvoice["village"]);
                            invoiceDetails.City = Db.ToString(drInvoice["city"]);
                            invoiceDetails.Tehsil = Db.ToString(drInvoice["tehsil"]);
                            invoiceDetails.Block = Db.ToString(drInvoice["block"]);
                            invoiceDetails.Post = Db.ToString(drInvoice["post"]);
                            invoiceDetails.Address = Db.ToString(drInvoice["address1"]);
                            invoiceDetails.Pincode = Db.ToString(drInvoice["pincode"]);
                            // Dates in this mapping are read with Db.ToString into string
                            // properties. Nothing here parses or reformats them.
                            invoiceDetails.ProspectDate = Db.ToString(drInvoice["enquiry_date"]);
                            invoiceDetails.ExpDeliveryDate = Db.ToString(drInvoice["exp_delivery_date"]);
                            invoiceDetails.ModelName = Db.ToString(drInvoice["model_name"]);
                            imageURI = Db.ToString(drInvoice["model_image"]);
                            // An empty model_image value falls back to DefaultModelImage, and any
                            // other value is appended to ModelImageGetPath. For example, a value
                            // of "m1.png" gives ModelImageGetPath followed directly by "m1.png",
                            // with no separator inserted in this code.
                            invoiceDetails.ModelImage = imageURI != "" ? Common.Common.ModelImageGetPath + imageURI : Common.Common.DefaultModelImage;
                            invoiceDetails.IsAssigned = Db.ToString(drInvoice["is_assigned"]);
                            invoiceDetails.AssignedBy = Db.ToString(drInvoice["assigned_by"]);
                            invoiceDetails.SalesmanId = Db.ToInteger(drInvoice["salesman_id"]);
                            invoiceDetails.SalesmanName = Db.ToString(drInvoice["salesman_name"]);
                            invoiceDetails.ModelId = Db.ToInteger(drInvoice["mst_model_id"]);
                            invoiceDetails.LanguageId = Db.ToInteger(drInvoice["mst_language_id"]);
                            invoiceDetails.WhatsappNumber = Db.ToString(drInvoice["whatsapp_number"]);
                            invoiceDetails.CurrentStage = Db.ToString(drInvoice["current_stage"]);
                            invoiceDetails.AadharNumber = Db.ToString(drInvoice["aadhar_number"]);
                            invoiceDetails.FollowupDate = Db.ToString(drInvoice["next_visit_date"]);
                            invoiceDetails.FollowupFlag = Db.ToInteger(drInvoice["followup_flag"]);
                            invoiceDetails.FinanceModeId = Db.ToInteger(drInvoice["finance_mode_id"]);
                            invoiceDetails.FinanceModeName = Db.ToString(drInvoice["finance_mode_name"]);
                            // sync_id is the one id read as a long, through Db.ToLong.
                            invoiceDetails.SyncId = Db.ToLong(drInvoice["sync_id"]);
                            invoiceDetails.CCStatus = Db.ToString(drInvoice["call_center_status"]);
                            invoiceDetails.CCDate = Db.ToString(drInvoice["agent_contact_date"]);
                            invoiceDetails.CCIsAddInfoReq = Db.ToString(drInvoice["is_further_information"]);
                            invoiceDetails.CCAddInfo = Db.ToString(drInvoice["remarks"]);
                            invoiceDetails.CCRejectReason = Db.ToString(drInvoice["reject_reason"]);
                            imageURI = Db.ToString(drInvoice["file_name"]);
                            // NPCCRetPath is formatted with request.CompanyId as argument 0 and
                            // request.DealerId as argument 1, and the file name is appended. For
                            // CompanyId 3 and DealerId 12, any {0} and {1} in the format become 3
                            // and 12. The ids come from the request, not the row, so every row in
                            // one call shares the same prefix. An empty file_name leaves AudioFile
                            // as an empty string instead of a bare prefix.
                            invoiceDetails.AudioFile = imageURI != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + imageURI : "";

                            // doc_no is read into SalesOrderCode here and again into InvoiceCode
                            // further down, so in this list both properties carry the same value.
                            invoiceDetails.SalesOrderCode = Db.ToString(drInvoice["doc_no"]);
                            invoiceDetails.SalesOrderTime = Db.ToString(drInvoice["so_time"]);
                            invoiceDetails.AllotmentCode = Db.ToString(drInvoice["AllotmentCode"]);
                            invoiceDetails.AllotmentTime = Db.ToString(drInvoice["allotmentDate"]);
                            invoiceDetails.AllotmentTractorChasisNo = Db.ToString(drInvoice["chasis_no"]);
                            invoiceDetails.AllotmentTractorEngineNo = Db.ToString(drInvoice["eng_no"]);
                            invoiceDetails.AllotmentTractorColour = Db.ToString(drInvoice["colour"]);
                            invoiceDetails.AllotmentTractorModel = Db.ToString(drInvoice["model"]);
                            invoiceDetails.DeliveryChallanCode = Db.ToString(drInvoice["DeliveryCode"]);
                            invoiceDetails.DeliveryChallanTime = Db.ToString(drInvoice["DeliveryDate"]);
                            // Info is set to an empty string, and no column feeds it.
                            invoiceDetails.Info = "";
                            invoiceDetails.PaidAmount = Db.ToDecimal(drInvoice["paid_amt"]);
                            invoiceDetails.SaleOrderPaymentDate = Db.ToString(drInvoice["exp_pay_date"]);
                            invoiceDetails.PaymentModeName = Db.ToString(drInvoice["payment_mode_name"]);
                            invoiceDetails.SaleOrderFinanaceSchemeName = Db.ToString(drInvoice["finance_scheme_name"]);
                            invoiceDetails.SaleOrderFinanaceLocation = Db.ToString(drInvoice["finance_location"]);
                            invoiceDetails.InstallerName = Db.ToString(drInvoice["installer_name"]);
                            invoiceDetails.InstallDate = Db.ToString(drInvoice["install_date"]);
                            invoiceDetails.ExchangeModelName = Db.ToString(drInvoice["exchange_model_name"]);
                            invoiceDetails.ExchangeBrandName = Db.ToString(drInvoice["exchange_manufacturer_name"]);
                            invoiceDetails.ExchangeAmount = Db.ToDecimal(drInvoice["exchange_price"]);
                            invoiceDetails.PurchaseYear = Db.ToInteger(drInvoice["purchase_year"]);
                            // grand_total fills Amount here and InvoiceAmount below, so in this
                            // list both properties hold the same figure.
                            invoiceDetails.Amount = Db.ToDecimal(drInvoice["grand_total"]);
                            invoiceDetails.MarginAmount = Db.ToDecimal(drInvoice["margin_amount"]);
                            invoiceDetails.SalesOrderId = Db.ToInteger(drInvoice["SalesOrderId"]);
                            invoiceDetails.SaleOrderFinanaceSchemeId = Db.ToInteger(drInvoice["finance_scheme_id"]);
                            invoiceDetails.ExchangeModelId = Db.ToInteger(drInvoice["exchange_model_id"]);
                            invoiceDetails.PaymentModeId = Db.ToInteger(drInvoice["payment_mode_id"]);
                            invoiceDetails.DeliveryChallanId = Db.ToInteger(drInvoice["DeliverytId"]);
                            invoiceDetails.AllotmentId = Db.ToInteger(drInvoice["AllotmentId"]);
                            invoiceDetails.IsTradePlate = Db.ToString(drInvoice["is_trade_plate"]);
                            invoiceDetails.CommReasonId = Db.ToInteger(drInvoice["comm_reason_id"]);
                            invoiceDetails.NonCommReasonId1 = Db.ToInteger(drInvoice["non_comm_reason1_id"]);
                            invoiceDetails.NonCommReasonId2 = Db.ToInteger(drInvoice["non_comm_reason2_id"]);

                            // The invoice block follows the sales order block. Several properties
                            // set above, such as PaymentModeId, the finance scheme fields and the
                            // reason ids, are read again here from the same columns, so their
                            // final values match the first reads.
                            invoiceDetails.InvoiceId = Db.ToInteger(drInvoice["invoice_id"]);
                            invoiceDetails.InvoiceCode = Db.ToString(drInvoice["doc_no"]);
                            invoiceDetails.InvoiceTime = Db.ToString(drInvoice["invoicedate"]);
                            invoiceDetails.InvoiceModeofPayId = Db.ToInteger(drInvoice["payment_mode_id"]); //SAME AS PAYMENT MODE
                            invoiceDetails.PaymentModeId = Db.ToInteger(drInvoice["payment_mode_id"]);
                            invoiceDetails.PaymentModeName = Db.ToString(drInvoice["payment_mode_name"]);
                            invoiceDetails.SaleOrderFinanaceSchemeId = Db.ToInteger(drInvoice["finance_scheme_id"]);
                            invoiceDetails.SaleOrderFinanaceSchemeName = Db.ToString(drInvoice["finance_scheme_name"]);
                            invoiceDetails.SaleOrderFinanaceLocation = Db.ToString(drInvoice["finance_location"]);
                            invoiceDetails.InvoiceTaxId = Db.ToInteger(drInvoice["tax_id"]);
                            invoiceDetails.InvoiceTaxAmount = Db.ToDecimal(drInvoice["tax_amount"]);
                            invoiceDetails.IsPerforma = Db.ToString(drInvoice["is_performa"]);
                            invoiceDetails.InvoiceAmount = Db.ToDecimal(drInvoice["grand_total"]);
                            invoiceDetails.CommReasonId = Db.ToInteger(drInvoice["comm_reason_id"]);
                            invoiceDetails.NonCommReasonId1 = Db.ToInteger(drInvoice["non_comm_reason1_id"]);
                            invoiceDetails.NonCommReasonId2 = Db.ToInteger(drInvoice["non_comm_reason2_id"]);

                            // Entries are added in the order the first table returns them, with no
                            // sorting or de-duplication.
                            invoices.GeneratedInvoices.Add(invoiceDetails);
                        }
                    }

                    // The scratch string is cleared before the second table, and each row still
                    // overwrites it before testing it.
                    imageURI = string.Empty;
                    if (dsInvoice.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow drInvoice in dsInvoice.Tables[1].Rows)
                        {
                            // Mapped the same way as rows of the first table for the prospect,
                            // location, CC, sales order, allotment, delivery, exchange and reason
                            // fields. A column change in one loop usually needs the same change in
                            // the other.
                            M_Prospect_lead invoiceDetails = new M_Prospect_lead();

                            invoiceDetails.ProspectId = Db.ToInteger(drInvoice["pre_enquiry_id"]);
                            invoiceDetails.ProspectCode = Db.ToString(drInvoice["enquiry_no"]);
                            invoiceDetails.CustomerName = Db.ToString(drInvoice["customer_name"]);
                            invoiceDetails.FatherName = Db.ToString(drInvoice["fathername"]);
                            invoiceDetails.Mobile = Db.ToString(drInvoice["mob_number"]);
                            invoiceDetails.Status = Db.ToString(drInvoice["current_status"]);
                            invoiceDetails.VillageId = Db.ToInteger(drInvoice["village_id"]);
                            invoiceDetails.DistrictId = Db.ToInteger(drInvoice["district_id"]);
                            invoiceDetails.TehsilId = Db.ToInteger(drInvoice["tehsil_id"]);
                            invoiceDetails.BlockId = Db.ToInteger(drInvoice["block_id"]);
                            invoiceDetails.PostId = Db.ToInteger(drInvoice["post_id"]);
                            invoiceDetails.Village = Db.ToString(drInvoice["village"]);
                            invoiceDetails.City = Db.ToString(drInvoice["city"]);
                            invoiceDetails.Tehsil = Db.ToString(drInvoice["tehsil"]);
                            invoiceDetails.Block = Db.ToString(drInvoice["block"]);
                            invoiceDetails.Post = Db.ToString(drInvoice["post"]);
                            invoiceDetails.Address = Db.ToString(drInvoice["address1"]);
                            invoiceDetails.Pincode = Db.ToString(drInvoice["pincode"]);
                            invoiceDetails.ProspectDate = Db.ToString(drInvoice["enquiry_date"]);
                            invoiceDetails.ExpDeliveryDate = Db.ToString(drInvoice["exp_delivery_date"]);
                            invoiceDetails.ModelName = Db.ToString(drInvoice["model_name"]);
                            imageURI = Db.ToString(drInvoice["model_image"]);
                            invoiceDetails.ModelImage = imageURI != "" ? Common.Common.ModelImageGetPath + imageURI : Common.Common.DefaultModelImage;
                            invoiceDetails.IsAssigned = Db.ToString(drInvoice["is_assigned"]);
                            invoiceDetails.AssignedBy = Db.ToString(drInvoice["assigned_by"]);
                            invoiceDetails.SalesmanId = Db.ToInteger(drInvoice["salesman_id"]);
                            invoiceDetails.SalesmanName = Db.ToString(drInvoice["salesman_name"]);
                            invoiceDetails.ModelId = Db.ToInteger(drInvoice["mst_model_id"]);
                            invoiceDetails.LanguageId = Db.ToInteger(drInvoice["mst_language_id"]);
                            invoiceDetails.WhatsappNumber = Db.ToString(drInvoice["whatsapp_number"]);
                            invoiceDetails.CurrentStage = Db.ToString(drInvoice["current_stage"]);
                            invoiceDetails.AadharNumber = Db.ToString(drInvoice["aadhar_number"]);
                            invoiceDetails.FollowupDate = Db.ToString(drInvoice["next_visit_date"]);
                            invoiceDetails.FollowupFlag = Db.ToInteger(drInvoice["followup_flag"]);
                            invoiceDetails.FinanceModeId = Db.ToInteger(drInvoice["finance_mode_id"]);
                            invoiceDetails.FinanceModeName = Db.ToString(drInvoice["finance_mode_name"]);
                            invoiceDetails.SyncId = Db.ToLong(drInvoice["sync_id"]);
                            invoiceDetails.CCStatus = Db.ToString(drInvoice["call_center_status"]);
                            invoiceDetails.CCDate = Db.ToString(drInvoice["agent_contact_date"]);
                            invoiceDetails.CCIsAddInfoReq = Db.ToString(drInvoice["is_further_information"]);
                            invoiceDetails.CCAddInfo = Db.ToString(drInvoice["remarks"]);
                            invoiceDetails.CCRejectReason = Db.ToString(drInvoice["reject_reason"]);
                            imageURI = Db.ToString(drInvoice["file_name"]);
                            invoiceDetails.AudioFile = imageURI != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + imageURI : "";

                            // Here doc_no fills only SalesOrderCode, because InvoiceCode is set to
                            // empty a few lines down.
                            invoiceDetails.SalesOrderCode = Db.ToString(drInvoice["doc_no"]);
                            invoiceDetails.SalesOrderTime = Db.ToString(drInvoice["so_time"]);
                            invoiceDetails.AllotmentCode = Db.ToString(drInvoice["AllotmentCode"]);
                            invoiceDetails.AllotmentTime = Db.ToString(drInvoice["allotmentDate"]);
                            invoiceDetails.AllotmentTractorChasisNo = Db.ToString(drInvoice["chasis_no"]);
                            invoiceDetails.AllotmentTractorEngineNo = Db.ToString(drInvoice["eng_no"]);
                            invoiceDetails.AllotmentTractorColour = Db.ToString(drInvoice["colour"]);
                            invoiceDetails.AllotmentTractorModel = Db.ToString(drInvoice["model"]);
                            invoiceDetails.DeliveryChallanCode = Db.ToString(drInvoice["DeliveryCode"]);
                            invoiceDetails.DeliveryChallanTime = Db.ToString(drInvoice["DeliveryDate"]);
                            // Invoice-specific fields are cleared instead of read: codes, time and
                            // IsPerforma become empty strings, and amounts and ids become zero. An
                            // empty InvoiceCode therefore marks these entries, unlike those in
                            // GeneratedInvoices, whose code comes from doc_no.
                            invoiceDetails.InvoiceCode = "";
                            invoiceDetails.InvoiceTime = "";
                            invoiceDetails.Info = "";
                            invoiceDetails.PaidAmount = Db.ToDecimal(drInvoice["paid_amt"]);
                            // InvoiceAmount is zero here while Amount still takes grand_total
                            // below, so the sales order total stays available on these entries.
                            invoiceDetails.InvoiceAmount = 0;
                            invoiceDetails.InvoiceModeofPayId = 0;
                            invoiceDetails.InvoiceTaxId = 0;
                            invoiceDetails.InvoiceTaxAmount = 0;
                            invoiceDetails.IsPerforma = "";
                            invoiceDetails.SaleOrderPaymentDate = Db.ToString(drInvoice["exp_pay_date"]);
                            invoiceDetails.PaymentModeName = Db.ToString(drInvoice["payment_mode_name"]);
                            invoiceDetails.SaleOrderFinanaceSchemeName = Db.ToString(drInvoice["finance_scheme_name"]);
                            invoiceDetails.SaleOrderFinanaceLocation = Db.ToString(drInvoice["finance_location"]);
                            invoiceDetails.InstallerName = Db.ToString(drInvoice["installer_name"]);
                            invoiceDetails.InstallDate = Db.ToString(drInvoice["install_date"]);
                            invoiceDetails.ExchangeModelName = Db.ToString(drInvoice["exchange_model_name"]);
                            invoiceDetails.ExchangeBrandName = Db.ToString(drInvoice["exchange_manufacturer_name"]);
                            invoiceDetails.ExchangeAmount = Db.ToDecimal(drInvoice["exchange_price"]);
                            invoiceDetails.PurchaseYear = Db.ToInteger(drInvoice["purchase_year"]);
                            invoiceDetails.Amount = Db.ToDecimal(drInvoice["grand_total"]);
                            invoiceDetails.MarginAmount = Db.ToDecimal(drInvoice["margin_amount"]);
                            invoiceDetails.SalesOrderId = Db.ToInteger(drInvoice["SalesOrderId"]);
                            invoiceDetails.SaleOrderFinanaceSchemeId = Db.ToInteger(drInvoice["finance_scheme_id"]);
                            invoiceDetails.ExchangeModelId = Db.ToInteger(drInvoice["exchange_model_id"]);
                            invoiceDetails.PaymentModeId = Db.ToInteger(drInvoice["payment_mode_id"]);
                            invoiceDetails.DeliveryChallanId = Db.ToInteger(drInvoice["DeliverytId"]);
                            invoiceDetails.AllotmentId = Db.ToInteger(drInvoice["AllotmentId"]);
                            invoiceDetails.IsTradePlate = Db.ToString(drInvoice["is_trade_plate"]);
                            invoiceDetails.CommReasonId = Db.ToInteger(drInvoice["comm_reason_id"]);
                            invoiceDetails.NonCommReasonId1 = Db.ToInteger(drInvoice["non_comm_reason1_id"]);
                            invoiceDetails.NonCommReasonId2 = Db.ToInteger(drInvoice["non_comm_reason2_id"]);

                            // Entries are added in the order of the second table.
                            invoices.PendingInvoices.Add(invoiceDetails);
                        }
                    }
                }
            }

            // Returned whether or not any table had rows, so an empty result and a missing DataSet
            // look the same to the caller.
            return invoices;
        }
        /// <summary>
        /// Saves one stock transfer together with its OE items in a single call. The items are
        /// packed into a DataTable and passed as a structured parameter alongside the header
        /// fields, and the integer in the result column of the first returned row is handed back.
        /// Returns 0 when no row comes back, so that case cannot be told apart from a result value
        /// of 0.
        /// </summary>
        public int SaveStockTransferWithOEFM(M_SaveStockTransfer request)
        {
            // Default status, kept when the result checks below fail.
            int output = 0;
            // Columns are declared in a fixed order because rows are added positionally below, and
            // a table-valued parameter is matched to its table type by column position, not by
            // name. Reordering here without changing the table type would put values in the wrong
            // columns.
            DataTable dtOE = new DataTable();
            dtOE.Columns.AddRange(new DataColumn[] {
                    new DataColumn("make_group_id", typeof(int)),
                    new DataColumn("make_id", typeof(int)),
                    new DataColumn("tyre_type_id", typeof(int)),
                    new DataColumn("serial_no", typeof(string)),
                    new DataColumn("specification", typeof(string))
                });
            // A null or empty OEItems still sends the table, with zero rows, so the procedure
            // always receives @oe_items.
            if (request.OEItems != null && request.OEItems.Any())
            {
                foreach (M_OE_Item b in request.OEItems)
                {
                    // The array order GroupId, MakeId, TyreTypeId, SerialNo, Specification must
                    // match the column order declared above; for example, b.GroupId lands in
                    // make_group_id. Duplicate items become separate rows, because nothing here
                    // checks for them.
                    dtOE.Rows.Add(new object[] { b.GroupId, b.MakeId, b.TyreTypeId, b.SerialNo, b.Specification });
                }
            }

            // Thirteen slots, indices 0 to 12, with the OE table in the last one.
            DbParam[] dbSPParams = new DbParam[13];
            dbSPParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbSPParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbSPParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbSPParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbSPParams[4] = new DbParam("@to_dealer_id", request.ToDealerId, SqlDbType.Int);
            dbSPParams[5] = new DbParam("@from_branch_id", request.FromBranchId, SqlDbType.Int);
            dbSPParams[6] = new DbParam("@to_branch_id", request.ToBranchId, SqlDbType.Int);
            dbSPParams[7] = new DbParam("@deliverydate", request.DeliveryDate, SqlDbType.DateTime);
            dbSPParams[8] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);
            dbSPParams[9] = new DbParam("@colour", request.Colour, SqlDbType.VarChar);
            dbSPParams[10] = new DbParam("@engine_no", request.EngineNo, SqlDbType.VarChar);
            dbSPParams[11] = new DbParam("@material_code", request.Material, SqlDbType.VarChar);
            // SqlDbType.Structured marks the DataTable as a table-valued parameter.
            dbSPParams[12] = new DbParam("@oe_items", dtOE, SqlDbType.Structured);

            // Only row 0 of table 0 is read from this result.
            DataSet ds = Db.GetDataSet("usp_api_save_stock_transfer_with_oe_get_fm", dbSPParams);
            // All three checks must pass before the first row is read; a null DataSet, no tables
            // or an empty first table leave output at 0. A DBNull in result would make
            // Convert.ToInt32 throw InvalidCastException rather than yield 0.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                output = System.Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
            return output;
        }
        /// <summary>
        /// Lists stock transfers for a user, branch, dealer and company between FromDate and
        /// ToDate, one item per row of the first table. Values are read with System.Convert, so
        /// string columns holding DBNull become empty strings. The integer and decimal columns
        /// (trn_outward_id, tax_id, tax_amount, discount_value, discount, line_net_amount and
        /// trn_sale_invoice_id) throw InvalidCastException on DBNull.
        /// </summary>
        public List<M_GetStockTransfersResponse> GetStockTransfersFM(M_Get_StockTransfer_Request request)
        {
            // Starts empty, so no DataSet or no rows yields an empty list, never null.
            List<M_GetStockTransfersResponse> response = new List<M_GetStockTransfersResponse>();
            DbParam[] dbSPParams = new DbParam[6];
            dbSPParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbSPParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbSPParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbSPParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbSPParams[4] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            dbSPParams[5] = new DbParam("@to_date", request.ToDate, SqlDbType.DateTime);

            DataSet ds = Db.GetDataSet("usp_api_get_stock_transfers_fm", dbSPParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Scratch value for the model image name, overwritten on every row.
                string imageURI = "";
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_GetStockTransfersResponse item = new M_GetStockTransfersResponse();
                    item.StockTransferId = System.Convert.ToInt32(row["trn_outward_id"]);
                    item.ToDealerName = System.Convert.ToString(row["owner_name"]);
                    // Joins village and district with a comma and a space: villagename "A" and
                    // districtname "B" give "A, B", and if both are DBNull the result is just ",
                    // ".
                    item.ToDealerLocation = System.Convert.ToString(row["villagename"]) + ", " + System.Convert.ToString(row["districtname"]);
                    item.ToDealerCode = System.Convert.ToString(row["dealer_code"]);
                    item.ToDealerContactNo = System.Convert.ToString(row["contact_no"]);
                    item.DeliveryNo = System.Convert.ToString(row["delivery_number"]);
                    item.ToDeliveryDate = System.Convert.ToString(row["date_delivered"]);
                    item.DeliveryStatus = System.Convert.ToString(row["delivery_status"]);
                    item.TractorModel = System.Convert.ToString(row["model_name"]);
                    item.TractorColor = System.Convert.ToString(row["colour"]);
                    item.TractorChasisNo = System.Convert.ToString(row["chasis_no"]);
                    item.TractorEngineNo = System.Convert.ToString(row["eng_no"]);
                    item.TINNo = System.Convert.ToString(row["tin_no"]);
                    item.GSTNo = System.Convert.ToString(row["gst_no"]);
                    // The image name goes through Db.ToString, not System.Convert, and then
                    // through the same empty-check fallback to DefaultModelImage used in
                    // GetInvoicesCollection.
                    imageURI = Db.ToString(row["model_image"]);
                    item.ModelImage = imageURI != "" ? Common.Common.ModelImageGetPath + imageURI : Common.Common.DefaultModelImage;
                    item.InvoiceNo = System.Convert.ToString(row["invoice_no"]);
                    item.InvoiceIsPerforma = System.Convert.ToString(row["is_performa"]);
                    item.InvoiceDate = System.Convert.ToString(row["invoice_date"]);
                    item.InvoiceTaxId = System.Convert.ToInt32(row["tax_id"]);
                    item.InvoiceTaxAmount = System.Convert.ToDecimal(row["tax_amount"]);
                    item.InvoiceDiscountValue = System.Convert.ToDecimal(row["discount_value"]);
                    item.InvoiceDiscount = System.Convert.ToDecimal(row["discount"]);
                    item.InvoiceIsFixed = System.Convert.ToString(row["discount_type"]);
                    item.InvoiceNetAmount = System.Convert.ToDecimal(row["line_net_amount"]);
                    item.InvoiceAadharNumber = System.Convert.ToString(row["aadhar_number"]);
                    item.InvoiceId = System.Convert.ToInt32(row["trn_sale_invoice_id"]);
                    // Items keep the row order of the first table.
                    response.Add(item);
                }
            }
            return response;
        }
        /// <summary>
        /// Fetches one stock transfer's details and reports status through ref parameters: output
        /// gets the result column, and pdf_name and email get the pdf_name and dealer_email columns
        /// of the first row. The detail object is built only when output is above zero. Otherwise
        /// null is returned, even though the ref values were set.
        /// </summary>
        public M_StockTransfer_Details GetStockTransferDetailsFM(M_GetStockTransferPDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Stays null unless a first row exists and its result is positive, so callers must
            // test for null before use.
            M_StockTransfer_Details response = null;
            DbParam[] dbSPParams = new DbParam[5];
            dbSPParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbSPParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbSPParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbSPParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbSPParams[4] = new DbParam("@transfer_id", request.TransferId, SqlDbType.Int);

            // By position, the first table holds the header and result, the second the materials
            // and the third the OE items.
            DataSet ds = Db.GetDataSet("usp_api_get_tractor_transfer_dtl_fm", dbSPParams);
            // With a null DataSet, no tables or no rows, none of output, pdf_name and email is
            // written. They keep whatever values the caller passed in.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row of the first table is read, and any further rows are ignored.
                DataRow row = ds.Tables[0].Rows[0];
                // The same result value sets the ref output and decides whether the details below
                // are built.
                output = Db.ToInteger(row["result"]);
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);
                // A result of 0 or below, for example -1, returns null for the details while still
                // reporting pdf_name and email through the ref parameters.
                if (output > 0)
                {
                    response = new M_StockTransfer_Details();
                    // PDFName and DealerEmail repeat the values already written to pdf_name and
                    // email, so both routes give the caller the same strings.
                    response.PDFName = Db.ToString(row["pdf_name"]);
                    response.DealerName = Db.ToString(row["dealer_name"]);
                    response.DealerGST = Db.ToString(row["dealer_gst"]);
                    response.DealerAddress = Db.ToString(row["dealer_address"]);
                    response.DealerLocation = Db.ToString(row["dealer_location"]);
                    response.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    response.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    response.DealerEmail = Db.ToString(row["dealer_email"]);
                    response.BranchName = Db.ToString(row["branch_name"]);
                    response.BranchAddress = Db.ToString(row["branch_address"]);
                    response.BranchLocation = Db.ToString(row["branch_location"]);
                    response.STNo = Db.ToString(row["transfer_no"]);
                    response.STDate = Db.ToString(row["transfer_date"]);
                    response.STDealerName = Db.ToString(row["st_dealer_name"]);
                    response.STDealerGST = Db.ToString(row["st_dealer_gst"]);
                    response.STDealerAddress = Db.ToString(row["st_dealer_address"]);
                    response.STDealerLocation = Db.ToString(row["st_dealer_location"]);
                    response.STDealerCity = Db.ToString(row["st_dealer_city"]);
                    response.BroughtBy = Db.ToString(row["brought_by"]);
                    response.TNC = Db.ToString(row["tnc"]);
                    response.CreatedBy = Db.ToString(row["created_by"]);
                    response.Date = Db.ToString(row["curr_date"]);
                    response.Time = Db.ToString(row["curr_time"]);

                    // The second and third tables are optional. Each is read only if it exists and
                    // has rows, so a transfer with no materials or no OE items still returns its
                    // header fields.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // Serial numbers are generated here, not read from a column. They start at
                        // 1 and count up in table order, so three material rows get SrlNo 1, 2 and
                        // 3.
                        int SrlNo = 1;
                        foreach (DataRow row_sub in ds.Tables[1].Rows)
                        {
                            M_StockTransfer_Material material = new M_StockTransfer_Material();
                            material.SrlNo = SrlNo;
                            material.Code = Db.ToString(row_sub["material_code"]);
                            material.Name = Db.ToString(row_sub["material_name"]);
                            material.Model = Db.ToString(row_sub["model_name"]);
                            material.TrSerialNo = Db.ToString(row_sub["serial_no"]);
                            material.EngineNo = Db.ToString(row_sub["eng_no"]);
                            material.ChasisNo = Db.ToString(row_sub["chasis_no"]);
                            material.Color = Db.ToString(row_sub["color"]);
                            response.Materials.Add(material);
                            SrlNo++;
                        }
                    }

                    // OE item rows get no generated number; their SerialNo comes straight from the
                    // serial_no column of the third table.
                    if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow row_sub in ds.Tables[2].Rows)
                        {
                            M_StockTransfer_OEItem item = new M_StockTransfer_OEItem();
                            item.OEItem = Db.ToString(row_sub["oe_item"]);
                            item.Make = Db.ToString(row_sub["make"]);
                            item.TyreType = Db.ToString(row_sub["tyre_type"]);
                            item.Size = Db.ToString(row_sub["size"]);
                            item.SerialNo = Db.ToString(row_sub["serial_no"]);
                            response.OEItems.Add(item);
                        }
                    }
                }
            }
            // Null when no row came back or the result was not positive.
            return response;
        }
        /// <summary>
        /// Saves an invoice against a stock transfer and reports the outcome in a DBResponse,
        /// taking StatusId from the result column and Date from PrvInvoiceDate of the first
        /// returned row. InvoiceId is sent along with the tax, discount and net amount values, all
        /// taken from the request as given. No totals are computed here.
        /// </summary>
        public DBResponse SaveStockTransferInvoiceFM(M_GenerateInvoiceStockTransfer request)
        {
            // Created up front so the method returns an object even when no row or no result comes
            // back. In that case StatusId and Date keep their initial values.
            DBResponse response = new DBResponse();
            // Fifteen slots, indices 0 to 14; the array size and the indices must change together.
            DbParam[] dbSPParams = new DbParam[15];
            dbSPParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbSPParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbSPParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbSPParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbSPParams[4] = new DbParam("@stock_transfer_id", request.StockTransferId, SqlDbType.Int);
            dbSPParams[5] = new DbParam("@invoice_date", request.InvoiceDate, SqlDbType.DateTime);
            dbSPParams[6] = new DbParam("@is_performa", request.IsPerforma, SqlDbType.VarChar);
            dbSPParams[7] = new DbParam("@tax_id", request.TaxId, SqlDbType.Int);
            dbSPParams[8] = new DbParam("@tax_amount", request.TaxAmount, SqlDbType.Decimal);
            dbSPParams[9] = new DbParam("@discount_value", request.DiscountValue, SqlDbType.Decimal);
            dbSPParams[10] = new DbParam("@discount", request.Discount, SqlDbType.Decimal);
            dbSPParams[11] = new DbParam("@discount_type", request.IsFixed, SqlDbType.VarChar);
            dbSPParams[12] = new DbParam("@net_amount", request.NetAmount, SqlDbType.Decimal);
            dbSPParams[13] = new DbParam("@aadhar_number", request.aadhar_number, SqlDbType.VarChar);
            dbSPParams[14] = new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int);

            // Only the first row of the first table is read from this result.
            DataSet ds = Db.GetDataSet("usp_api_save_stock_transfer_invoice_get_fm", dbSPParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                // A DBNull result skips both assignments, which avoids the InvalidCastException
                // that Convert.ToInt32 throws for DBNull.
                if (row != null && !DBNull.Value.Equals(row["result"]))
                {
                    response.StatusId = System.Convert.ToInt32(row["result"]);
                    // PrvInvoiceDate is read only when result is present, and a DBNull date
                    // becomes an empty string through Convert.ToString.
                    response.Date = System.Convert.ToString(row["PrvInvoiceDate"]);
                }
            }
            return response;
        }
    }
}
