/*
 * Builds the lead list for a sync request. It runs one stored procedure with user, branch, dealer,
 * company and date-range filters, then maps the returned result sets into prospect objects. Table
 * 0 gives one row per lead, and tables 1 through 4 are searched by that lead's id for its sales
 * order, allotment, delivery challan and invoice. Tables 5 through 10 supply accessories,
 * attachments and checklist rows. Ids set by the earlier lookups (sales order, delivery challan,
 * allotment) are the keys for the attachment and checklist lookups, so the order of those blocks
 * inside the loop matters.
 */
using System;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Repository.Contracts.Sync;
using static Zalbevan.CDMS.Common.Common;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Sync
{
    public partial class SyncRepository : ISyncRepository
    {
        /// <summary>
        /// Returns a response with one prospect per row of the procedure's first result set, in
        /// that order. When the procedure yields no data set, no tables or no rows, the response
        /// comes back with nothing added. Once table 0 has rows, indexes 1 through 10 are read with
        /// no count check, so the procedure must return at least eleven result sets in this fixed
        /// order.
        /// </summary>
        public M_LeadResponse FilterSyncTransactions(M_SyncRequestFilters request)
        {
            // The same response object is returned on every path, so callers never receive null
            // from this method.
            M_LeadResponse response = new M_LeadResponse();
            // All six filters go to the procedure as typed parameters, with the two dates sent as
            // DateTime values.
            DbParam[] param =
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", request.ToDate, SqlDbType.DateTime),
            };
            // All result sets come back in one DataSet, and the loop below joins them in memory by
            // id rather than querying once per lead.
            DataSet ds = Db.GetDataSet("usp_api_sync_transaction_list_NEW", param);
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    // Scratch variable reused in turn for the model image, the call center audio
                    // file and the machinery image names. Each use reads its own column first, so
                    // no value carries over from one to the next.
                    string filename = string.Empty;
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            M_Prospect prospect = new M_Prospect();

                            // ProspectId is set before anything else that depends on it, because
                            // every lookup in tables 1 to 6 filters on this value.
                            prospect.ProspectId = Db.ToInteger(dr["pre_enquiry_id"]);
                            prospect.ProspectCode = Db.ToString(dr["enquiry_no"]);
                            prospect.CustomerName = Db.ToString(dr["customer_name"]);
                            prospect.FatherName = Db.ToString(dr["fathername"]);
                            prospect.Mobile = Db.ToString(dr["mob_number"]);
                            prospect.Status = Db.ToString(dr["current_status"]);
                            prospect.VillageId = Db.ToInteger(dr["village_id"]);
                            prospect.DistrictId = Db.ToInteger(dr["district_id"]);
                            prospect.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                            prospect.BlockId = Db.ToInteger(dr["block_id"]);
                            prospect.PostId = Db.ToInteger(dr["post_id"]);
                            prospect.Village = Db.ToString(dr["village"]);
                            prospect.City = Db.ToString(dr["city"]);
                            prospect.Tehsil = Db.ToString(dr["tehsil"]); ;
                            prospect.Block = Db.ToString(dr["block"]);
                            prospect.Post = Db.ToString(dr["post"]);
                            prospect.Address = Db.ToString(dr["address1"]);
                            prospect.Pincode = Db.ToString(dr["pincode"]);
                            // Dates are read through Db.ToString, so they reach the client in
                            // whatever text form that conversion produces rather than as DateTime
                            // values.
                            prospect.ProspectDate = Db.ToString(dr["enquiry_date"]);
                            prospect.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                            prospect.NextFollowUpDate = Db.ToString(dr["next_followup_date"]);
                            prospect.ModelName = Db.ToString(dr["model_name"]);
                            filename = Db.ToString(dr["model_image"]);
                            // An empty file name falls back to DefaultModelImage; otherwise the
                            // name is appended to ModelImageGetPath. For example, "a.png" becomes
                            // ModelImageGetPath followed by "a.png".
                            prospect.ModelImage = filename != "" ? ModelImageGetPath + filename :
                                                DefaultModelImage;
                            prospect.IsAssigned = Db.ToString(dr["is_assigned"]);
                            prospect.AssignedBy = Db.ToString(dr["assigned_by"]);
                            prospect.AssignedByUser = Db.ToString(dr["assigned_by_user"]);
                            prospect.SalesmanId = Db.ToInteger(dr["salesman_id"]);
                            prospect.SalesmanName = Db.ToString(dr["salesman_name"]);
                            prospect.ModelId = Db.ToInteger(dr["mst_model_id"]);
                            prospect.LanguageId = Db.ToInteger(dr["mst_language_id"]);
                            prospect.WhatsappNumber = Db.ToString(dr["whatsapp_number"]);
                            prospect.CurrentStage = Db.ToString(dr["current_stage"]);
                            prospect.AadharNumber = Db.ToString(dr["aadhar_number"]);
                            prospect.FollowupDate = Db.ToString(dr["next_visit_date"]);
                            prospect.FollowupFlag = Db.ToInteger(dr["followup_flag"]);
                            prospect.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                            prospect.FinanceModeName = Db.ToString(dr["finance_mode_name"]);
                            // SyncId is read as a long, unlike the int ids around it.
                            prospect.SyncId = Db.ToLong(dr["sync_id"]);
                            #region Call Center Data
                            prospect.CCStatus = Db.ToString(dr["call_center_status"]);
                            prospect.CCDate = Db.ToString(dr["agent_contact_date"]);
                            prospect.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                            prospect.CCAddInfo = Db.ToString(dr["remarks"]);
                            prospect.CCRejectReason = Db.ToString(dr["reject_reason"]);
                            filename = Db.ToString(dr["file_name"]);
                            // The audio path template is formatted with company id and then dealer
                            // id, both taken from the request rather than the row, and the file
                            // name is appended. With company 3 and dealer 12, the template
                            // receives 3 and 12 in its placeholders. An empty file name gives an
                            // empty string, not a default.
                            prospect.AudioFile = filename != "" ?
                                string.Format(NPCCRetPath, request.CompanyId, request.DealerId) + filename : "";
                            #endregion

                            #region Sales Order
                            // when the record is empty this value had to be set
                            prospect.SalesOrderCode = "";
                            prospect.SalesOrderTime = "";
                            #endregion

                            #region Allotment
                            // The allotment block below overwrites these only when a row matches,
                            // so an unmatched lead is sent with these empty strings.
                            prospect.AllotmentCode = "";
                            prospect.AllotmentTime = "";
                            #endregion

                            #region Delivery Challan
                            prospect.DeliveryChallanCode = "";
                            prospect.DeliveryChallanTime = "";
                            #endregion

                            #region Invoice
                            prospect.InvoiceCode = "";
                            prospect.InvoiceTime = "";
                            #endregion
                            // Tractor allotment details start empty and are filled only by a
                            // matching allotment row.
                            prospect.AllotmentTractorChasisNo = "";
                            prospect.AllotmentTractorEngineNo = "";
                            prospect.AllotmentTractorColour = "";
                            prospect.AllotmentTractorModel = "";
                            prospect.Info = "";

                            #region Sales Order Payment Details
                            // by default amount has to be 0
                            prospect.PaidAmount = 0;
                            // Invoice figures start at zero. PaidAmount is zeroed above as well,
                            // because the invoice block adds to it rather than replacing it.
                            prospect.InvoiceAmount = 0;
                            prospect.InvoiceModeofPayId = 0;
                            prospect.InvoiceTaxId = 0;
                            prospect.InvoiceTaxAmount = 0;
                            prospect.IsPerforma = "";
                            //when the record is empty this value had to be set
                            prospect.SaleOrderPaymentDate = "";

                            // Payment mode and finance fields can be written twice later, first
                            // from the sales order row and then from the invoice row. These empty
                            // values survive only when neither matches.
                            prospect.PaymentModeName = "";
                            prospect.SaleOrderFinanaceSchemeName = "";
                            prospect.SaleOrderFinanaceLocation = "";
                            #endregion
                            // Installer and exchange names stay empty unless the delivery challan
                            // or sales order row supplies them.
                            prospect.InstallerName = "";
                            prospect.InstallDate = "";
                            prospect.ExchangeModelName = "";
                            prospect.ExchangeBrandName = "";
                            // LeadType is taken from the call center lead source id column.
                            prospect.LeadType = Db.ToInteger(dr["cc_lead_source_id"]);
                            prospect.LeadTypeName = Db.ToString(dr["lead_type_name"]);
                            prospect.MachineryModelName = Db.ToString(dr["machinery_model_name"]);
                            filename = Db.ToString(dr["machinery_model_image"]);
                            // Same fallback as the main model image: an empty name gives
                            // DefaultModelImage.
                            prospect.MachineryModelImage = filename != "" ? ModelImageGetPath + filename : DefaultModelImage;
                            prospect.MachineryModelId = Db.ToInteger(dr["machinery_mst_model_id"]);
                            prospect.MachineryAmount = Db.ToDecimal(dr["macinery_price_entered"]);

                            prospect.Is_Consent = Db.ToString(dr["is_consent"]);
                            // The consent image name gets the PresaleConsentImage_Path prefix only
                            // when the column has text; null or empty gives an empty string.
                            prospect.Consent_Image = string.IsNullOrEmpty(Db.ToString(dr["consent_image"])) ? "" : PresaleConsentImage_Path + Db.ToString(dr["consent_image"]);

                            #region presale form fillup data from here 
                            // Any exception while reading these columns, such as a column absent
                            // from table 0, is caught and ignored. Fields assigned before the
                            // failing line keep their values, the rest keep what the new prospect
                            // had, and the lead is still added.
                            try
                            {
                                #region 27-03-2025
                                prospect.LastInteractionDate = Db.ToString(dr["last_interaction_date"]);
                                prospect.ExchangeVehicleBrand = Db.ToString(dr["exchange_vehicle_brand"]);
                                prospect.ExchangeVehicleModel = Db.ToString(dr["exchange_vehicle_model"]);
                                prospect.ExchangeVehicleYearOfPurchase = Db.ToInteger(dr["exchange_vehicle_year_of_purchase"]);
                                prospect.FollowUpCallsMade = Db.ToInteger(dr["follow_up_calls_made"]);
                                prospect.DecisionTimeline = Db.ToString(dr["Decision_Timeline"]);
                                prospect.StateName = Db.ToString(dr["state_name"]);
                                prospect.LeadPriority = Db.ToString(dr["lead_priority"]);
                                #endregion
                            }
                            catch (Exception)
                            {

                            }
                            #endregion

                            #region Sales Order data
                            // Each child lookup is skipped when its table is empty. Select filters
                            // on en_id, and FirstOrDefault keeps only the first matching row, so a
                            // lead with several sales order rows gets just the first match.
                            if (ds.Tables[1].Rows.Count > 0)
                            {
                                var drSO = ds.Tables[1].Select(string.Format("en_id={0}", prospect.ProspectId)).FirstOrDefault();
                                if (drSO != null)
                                {
                                    // SalesOrderId is kept because the attachment lookup against
                                    // table 7 filters on it.
                                    prospect.SalesOrderId = Db.ToInteger(drSO["so_id"]);
                                    prospect.SalesOrderCode = Db.ToString(drSO["so_code"]);
                                    prospect.SalesOrderTime = Db.ToString(drSO["so_time"]);
                                    prospect.Amount = Db.ToDecimal(drSO["total_amt"]);
                                    prospect.MarginAmount = Db.ToDecimal(drSO["margin_amt"]);
                                    prospect.ExchangeAmount = Db.ToDecimal(drSO["exchange_amt"]);
                                    // Here PaidAmount replaces the zero default; the invoice block
                                    // later adds its own paid amount on top of this value.
                                    prospect.PaidAmount = Db.ToDecimal(drSO["paid_amt"]);
                                    prospect.PaymentModeId = Db.ToInteger(drSO["payment_mode_id"]);
                                    prospect.PaymentModeName = Db.ToString(drSO["payment_mode_name"]);
                                    //when the record is empty this value had to be set
                                    prospect.SaleOrderPaymentDate = Db.ToString(drSO["exp_pay_date"]);
                                    prospect.SaleOrderFinanaceSchemeId = Db.ToInteger(drSO["finance_scheme_id"]);
                                    prospect.SaleOrderFinanaceSchemeName = Db.ToString(drSO["finance_scheme_name"]);
                                    prospect.SaleOrderFinanaceLocation = Db.ToString(drSO["finance_location"]);
                                    prospect.ExchangeBrandName = Db.ToString(drSO["exchange_manufacturer_name"]);   //Brand
                                    prospect.ExchangeModelName = Db.ToString(drSO["exchange_model_name"]);           //Model
                                    prospect.ExchangeBrandId = Db.ToInteger(drSO["exchange_manufacturer_id"]);
                                    prospect.ExchangeModelId = Db.ToInteger(drSO["exchange_model_id"]);
                                    prospect.PurchaseYear = Db.ToInteger(drSO["purchase_year"]);
                                    prospect.SaleOrderSyncId = Db.ToLong(drSO["sync_id"]);
                                    #region Exchange Vehicle
                                    prospect.exchangedTractorModelID = Db.ToString(drSO["exchangedTractorModelID"]);   //ExchangeTractorModel
                                    prospect.exchangedTractorModelName = Db.ToString(drSO["exchangedTractorModelName"]);           //Dropdonw Name fo Model
                                    prospect.exchangedTractorModelOther = Db.ToString(drSO["exchangedTractorModelOther"]);
                                    #endregion
                                    #region Machinery exchange Vehicle fields
                                    prospect.MachineryExchangeBrandName = Db.ToString(drSO["machinery_exchange_manufacturer_name"]);
                                    prospect.MachineryExchangeModelName = Db.ToString(drSO["machinery_exchange_model_name"]);
                                    prospect.MachineryExchangeBrandId = Db.ToInteger(drSO["machinery_exchange_manufacturer_id"]);
                                    prospect.MachineryExchangeModelId = Db.ToInteger(drSO["machinery_exchange_model_id"]);
                                    prospect.MachineryPurchaseYear = Db.ToInteger(drSO["machinery_purchase_year"]);
                                    prospect.MachineryExchangeAmount = Db.ToDecimal(drSO["machinery_exchange_amt"]);
                                    #endregion
                                }
                            }
                            #endregion
                            #region Allotment data
                            if (ds.Tables[2].Rows.Count > 0)
                            {
                                // The allotment, delivery challan and invoice tables are filtered
                                // on enquiry_id rather than en_id, but with the same ProspectId
                                // value.
                                var drAT = ds.Tables[2].Select(string.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                                if (drAT != null)
                                {
                                    // AllotmentId, read from trn_outward_id, is the key for the
                                    // allotment attachments read from table 10.
                                    prospect.AllotmentId = Db.ToInteger(drAT["trn_outward_id"]);
                                    prospect.AllotmentCode = Db.ToString(drAT["doc_no"]);
                                    prospect.AllotmentTime = Db.ToString(drAT["c_time"]);
                                    prospect.AllotmentTractorChasisNo = Db.ToString(drAT["chasis_no"]);
                                    prospect.AllotmentTractorEngineNo = Db.ToString(drAT["eng_no"]);
                                    prospect.AllotmentTractorColour = Db.ToString(drAT["colour"]);
                                    prospect.AllotmentTractorModel = Db.ToString(drAT["model"]);
                                    prospect.MachineryAllotmentEngineNo = Db.ToString(drAT["machinery_eng_no"]);
                                    prospect.MachineryAllotmentColour = Db.ToString(drAT["machinery_colour"]);
                                    prospect.MachineryAllotmentModel = Db.ToString(drAT["machinery_model"]);
                                    prospect.MachineryAllotmentChasisNo = Db.ToString(drAT["machinery_chasis_no"]);
                                }
                            }
                            #endregion
                            #region Delivery Challan data
                            if (ds.Tables[3].Rows.Count > 0)
                            {
                                var drDC = ds.Tables[3].Select(string.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                                if (drDC != null)
                                {
                                    // DeliveryChallanId is the key for both the challan
                                    // attachments in table 8 and the checklist rows in table 9.
                                    prospect.DeliveryChallanId = Db.ToInteger(drDC["trn_outward_id"]);
                                    prospect.DeliveryChallanCode = Db.ToString(drDC["doc_no"]);
                                    prospect.DeliveryChallanTime = Db.ToString(drDC["c_time"]);
                                    prospect.IsTradePlate = Db.ToString(drDC["is_trade_plate"]);
                                    prospect.InstallerId = Db.ToInteger(drDC["installer_id"]);
                                    prospect.InstallerName = Db.ToString(drDC["installer_name"]);
                                    prospect.InstallDate = Db.ToString(drDC["install_date"]);
                                    prospect.WinReasonId = Db.ToInteger(drDC["mst_decision_id"]);
                                    prospect.CommReasonId = Db.ToInteger(drDC["comm_reason_id"]);
                                    prospect.NonCommReasonId1 = Db.ToInteger(drDC["non_comm_reason1_id"]);
                                    prospect.NonCommReasonId2 = Db.ToInteger(drDC["non_comm_reason2_id"]);
                                    prospect.DeliveryChallanSyncId = Db.ToLong(drDC["sync_id"]);
                                    prospect.MachineryInstallerId = Db.ToInteger(drDC["machinery_installer_id"]);
                                    prospect.MachineryInstallerName = Db.ToString(drDC["machinery_installer_name"]);
                                    prospect.MachineryInstallDate = Db.ToString(drDC["machinery_install_date"]);
                                }
                            }
                            #endregion
                            #region Invoice
                            if (ds.Tables[4].Rows.Count > 0)
                            {
                                var drIN = ds.Tables[4].Select(string.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                                if (drIN != null)
                                {
                                    prospect.InvoiceId = Db.ToInteger(drIN["invoice_id"]);
                                    prospect.InvoiceCode = Db.ToString(drIN["doc_no"]);
                                    prospect.InvoiceTime = Db.ToString(drIN["c_time"]);
                                    prospect.InvoiceModeofPayId = Db.ToInteger(drIN["payment_mode_id"]);
                                    // The invoice row overwrites the payment mode and finance
                                    // scheme values set from the sales order. When both rows
                                    // exist, the invoice values are the ones sent.
                                    prospect.PaymentModeId = Db.ToInteger(drIN["payment_mode_id"]);
                                    prospect.PaymentModeName = Db.ToString(drIN["payment_mode_name"]);
                                    prospect.SaleOrderFinanaceSchemeId = Db.ToInteger(drIN["finance_scheme_id"]);
                                    prospect.SaleOrderFinanaceSchemeName = Db.ToString(drIN["finance_scheme_name"]);
                                    prospect.SaleOrderFinanaceLocation = Db.ToString(drIN["finance_location"]);
                                    prospect.InvoiceTaxId = Db.ToInteger(drIN["tax_id"]);
                                    prospect.InvoiceTaxAmount = Db.ToDecimal(drIN["tax_amount"]);
                                    prospect.IsPerforma = Db.ToString(drIN["is_performa"]);
                                    // Paid amount is cumulative. A sales order paid_amt of 10000
                                    // plus an invoice paid_amt of 2500 gives 12500. With no sales
                                    // order match it starts from the zero set earlier, giving
                                    // 2500.
                                    prospect.PaidAmount = prospect.PaidAmount + Db.ToDecimal(drIN["paid_amt"]);
                                    // InvoiceAmount comes from grand_total and is kept separate
                                    // from the sales order total_amt held in Amount.
                                    prospect.InvoiceAmount = Db.ToDecimal(drIN["grand_total"]);
                                }
                            }
                            #endregion
                            #region Accessories data
                            DataRow[] rowsAccessories;
                            // Accessories come from table 6 when it has rows for this lead.
                            rowsAccessories = ds.Tables[6].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                            if (rowsAccessories == null || (rowsAccessories != null && !rowsAccessories.Any()))
                            {
                                // Table 5 is read only when table 6 had no rows for this lead, so
                                // the two sources are never merged.
                                rowsAccessories = ds.Tables[5].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                            }
                            // Each accessory row becomes one entry appended to the prospect's
                            // Accessories; nothing is deduplicated.
                            foreach (DataRow drAccessory in rowsAccessories)
                            {
                                M_SalesOrderAccessory so = new M_SalesOrderAccessory();
                                so.MaterialId = Db.ToInteger(drAccessory["material_id"]);
                                so.MaterialName = Db.ToString(drAccessory["name"]);
                                so.Qty = Db.ToInteger(drAccessory["qty_ordered"]);
                                so.Amount = Db.ToDecimal(drAccessory["amount"]);
                                so.DiscountType = Db.ToString(drAccessory["discount_type"]);
                                so.DiscountValue = Db.ToDecimal(drAccessory["discount"]);
                                so.NetAmount = Db.ToDecimal(drAccessory["line_net_amount"]);
                                so.TaxId = Db.ToInteger(drAccessory["tax_id"]);
                                so.TaxAmount = Db.ToDecimal(drAccessory["tax_amount"]);
                                so.TaxPercent = Db.ToDecimal(drAccessory["tax_percent"]);
                                so.IsMachinery = Db.ToString(drAccessory["IsMachinery"]);
                                prospect.Accessories.Add(so);
                            }
                            #endregion
                            #region Sales Order attachements
                            // Filters table 7 on SalesOrderId. When no sales order row matched,
                            // SalesOrderId keeps the value the new prospect started with, and that
                            // value is used in the filter.
                            foreach (DataRow drAttached in ds.Tables[7].Select(string.Format("so_id={0}", prospect.SalesOrderId)))
                            {
                                M_SaleOrder_File file;
                                file = new
                                    M_SaleOrder_File();
                                file.SOFileId = Db.ToInteger(drAttached["trn_sale_order_file_id"]);
                                file.IdType = Db.ToInteger(drAttached["id_type_id"]);
                                file.IdTypeName = Db.ToString(drAttached["id_type_name"]);
                                // Url uses the get-path template and FilePath the save-path
                                // template, both formatted with company and dealer id from the
                                // request. FilePath puts "/" before the image name, while Url
                                // appends the name directly.
                                file.Url = string.Format(Zalbevan.CDMS.Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(drAttached["image_name"]);
                                file.FilePath = string.Format(Zalbevan.CDMS.Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(drAttached["image_name"]);
                                prospect.SaleOrderFiles.Add(file);
                            }
                            #endregion
                            #region Delivery Challan attachements
                            // Challan attachments are matched on DeliveryChallanId, so they rely
                            // on the delivery challan lookup having run earlier in this iteration.
                            foreach (DataRow drAttached in ds.Tables[8].Select(string.Format("trn_outward_id={0}", prospect.DeliveryChallanId)))
                            {
                                M_DeliveryChallan_File file;
                                file = new
                                    M_DeliveryChallan_File();
                                file.DCFileId = Db.ToInteger(drAttached["trn_outward_file_id"]);
                                file.IdType = Db.ToInteger(drAttached["id_type_id"]);
                                file.IdTypeName = Db.ToString(drAttached["id_type_name"]);
                                file.Url = string.Format(Zalbevan.CDMS.Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(drAttached["image_name"]);
                                file.FilePath = string.Format(Zalbevan.CDMS.Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(drAttached["image_name"]);
                                prospect.DeliveryChallanFiles.Add(file);
                            }
                            #endregion
                            #region Delivery Challan checklist
                            // Checklist rows use the same DeliveryChallanId key as the challan
                            // attachments, and only their two ids are copied.
                            foreach (DataRow drChecklist in ds.Tables[9].Select(string.Format("trn_outward_id={0}", prospect.DeliveryChallanId)))
                            {
                                M_DeliveryChallan_CheckList checklist;
                                checklist = new M_DeliveryChallan_CheckList();
                                checklist.DCCheckListId = Db.ToInteger(drChecklist["trn_delivery_checklist_id"]);
                                checklist.CheckListId = Db.ToInteger(drChecklist["delivery_checklist_id"]);

                                prospect.DeliveryChallanCheckList.Add(checklist);
                            }
                            #endregion
                            #region Allotment attachements
                            // Allotment attachments are matched on the AllotmentId set by the
                            // allotment lookup. Url and FilePath are built the same way as for the
                            // other attachments.
                            foreach (DataRow drAttached in ds.Tables[10].Select(string.Format("trn_outward_id={0}", prospect.AllotmentId)))
                            {
                                M_Allotment_File file;
                                file = new
                                    M_Allotment_File();
                                file.AllotFileId = Db.ToInteger(drAttached["trn_outward_file_id"]);
                                file.IdType = Db.ToInteger(drAttached["id_type_id"]);
                                file.IdTypeName = Db.ToString(drAttached["id_type_name"]);
                                file.Url = string.Format(Zalbevan.CDMS.Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(drAttached["image_name"]);
                                file.FilePath = string.Format(Zalbevan.CDMS.Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(drAttached["image_name"]);
                                prospect.AllotmentFiles.Add(file);
                            }
                            #endregion

                            // The prospect is added only after all its child data is attached,
                            // giving one entry per table 0 row.
                            response.Prospects.Add(prospect);
                        }
                    }
                }
            }
            return response;
        }
    }
}
