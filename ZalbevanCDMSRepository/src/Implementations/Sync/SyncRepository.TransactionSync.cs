/*
 * Builds the transaction sync response for one user from a single stored-procedure call.
 * SyncTransactions sends the user, branch, dealer, company and last sync time as parameters to
 * usp_api_sync_transaction_list and reads the returned tables by position. Table 0 supplies one
 * prospect per row. Tables 1 to 10 are searched per prospect for its sales order, allotment,
 * delivery challan, invoice, accessories, attachments and checklist entries, table 11 gives
 * notifications and table 12 gives target statistics. Child rows are linked to their prospect
 * through ids read earlier in the same loop, so the lookups must keep their order, and attachment
 * URLs are built from shared path templates formatted with the request's company and dealer ids.
 */
using Zalbevan.CDMS.BusinessModel.Presales;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using M_TransactionResponse = Zalbevan.CDMS.BusinessModel.Sync.M_TransactionResponse;
using M_SyncRequest = Zalbevan.CDMS.BusinessModel.Sync.M_SyncRequest;
using M_Prospect = Zalbevan.CDMS.BusinessModel.Sync.M_Prospect;
using M_Allotment_File = Zalbevan.CDMS.BusinessModel.Sync.M_Allotment_File;
using M_DeliveryChallan_CheckList = Zalbevan.CDMS.BusinessModel.Sync.M_DeliveryChallan_CheckList;
using M_DeliveryChallan_File = Zalbevan.CDMS.BusinessModel.Sync.M_DeliveryChallan_File;
using M_SaleOrder_File = Zalbevan.CDMS.BusinessModel.Sync.M_SaleOrder_File;

namespace Zalbevan.CDMS.Repository.Implementations.Sync
{
    public partial class SyncRepository: ISyncRepository
    {
        #region SyncTransactions

        ///<summary>
        /// "Sync All Transactions"
        ///</summary>
        public M_TransactionResponse SyncTransactions(M_SyncRequest request)
        {
            // The response is created before the query runs and returned at the end in every case,
            // so when the dataset is null or has no tables the caller still gets this object with
            // nothing added to its lists.
            M_TransactionResponse model = new M_TransactionResponse();

            // The four ids go in typed as Int and the last sync time as SqlDbType.DateTime, so the
            // request must carry values the provider can convert to those types.
            DbParam[] inputParams = new DbParam[]
            { 
                new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, System.Data.SqlDbType.Int),
                new DbParam("@last_sync_time", request.LastSyncTime, System.Data.SqlDbType.DateTime),
            };

            // Every table below is read by index rather than by name, so the procedure must return
            // its result sets in a fixed order; adding or reordering a result set shifts every
            // index used here.
            var ds = Db.GetDataSet("usp_api_sync_transaction_list", inputParams);
            if (ds != null && ds.Tables.Count > 0)
            {
                //Prospect List
                string path = string.Empty;
                // Tables 1 to 10 are read only inside this loop, so they are touched only when
                // table 0 has at least one row; when it does, all ten must be present, because
                // unlike tables 11 and 12 their count is not checked before indexing.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                    {
                        // A new prospect is built for each row of table 0, and its ProspectId,
                        // read first, is the key that the sales order, allotment, challan, invoice
                        // and accessory lookups further down filter on.
                        M_Prospect prospect = new M_Prospect();
                        prospect.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                        prospect.ProspectCode = Db.ToString(row["enquiry_no"]);
                        prospect.CustomerName = Db.ToString(row["customer_name"]);
                        prospect.FatherName = Db.ToString(row["fathername"]);
                        prospect.Mobile = Db.ToString(row["mob_number"]);
                        prospect.Status = Db.ToString(row["current_status"]);
                        prospect.VillageId = Db.ToInteger(row["village_id"]);
                        prospect.DistrictId = Db.ToInteger(row["district_id"]);
                        prospect.TehsilId = Db.ToInteger(row["tehsil_id"]);
                        prospect.BlockId = Db.ToInteger(row["block_id"]);
                        prospect.PostId = Db.ToInteger(row["post_id"]);
                        prospect.Village = Db.ToString(row["village"]);
                        prospect.City = Db.ToString(row["city"]);
                        prospect.Tehsil = Db.ToString(row["tehsil"]);
                        prospect.Block = Db.ToString(row["block"]);
                        prospect.Post = Db.ToString(row["post"]);
                        prospect.Address = Db.ToString(row["address1"]);
                        prospect.Pincode = Db.ToString(row["pincode"]);
                        // Enquiry, expected delivery and follow-up dates are passed through as
                        // strings from Db.ToString, so no date parsing or reformatting happens in
                        // this method.
                        prospect.ProspectDate = Db.ToString(row["enquiry_date"]);
                        
                        prospect.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                        prospect.ModelName = Db.ToString(row["model_name"]);
                        
                        // The shared path variable holds each stored image or file name in turn;
                        // an empty model_image falls back to the default image, otherwise the name
                        // is appended to the image base path, so a stored a.png becomes
                        // ModelImageGetPath followed by a.png.
                        path = Db.ToString(row["model_image"]);
                        prospect.ModelImage = path != "" ? Common.Common.ModelImageGetPath + path : Common.Common.DefaultModelImage;
                        
                        prospect.IsAssigned = Db.ToString(row["is_assigned"]);
                        prospect.AssignedBy = Db.ToString(row["assigned_by"]);
                        prospect.SalesmanId = Db.ToInteger(row["salesman_id"]);
                        prospect.SalesmanName = Db.ToString(row["salesman_name"]);
                        prospect.ModelId = Db.ToInteger(row["mst_model_id"]);
                        prospect.LanguageId = Db.ToInteger(row["mst_language_id"]);
                        prospect.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                        prospect.CurrentStage = Db.ToString(row["current_stage"]);
                        prospect.AadharNumber = Db.ToString(row["aadhar_number"]);
                        prospect.FollowupDate = Db.ToString(row["next_visit_date"]);
                        prospect.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                        prospect.FinanceModeId = Db.ToInteger(row["finance_mode_id"]);
                        prospect.FinanceModeName = Db.ToString(row["finance_mode_name"]);
                        prospect.SyncId = Db.ToLong(row["sync_id"]);

                        //CCRemarks
                        prospect.CCStatus = Db.ToString(row["call_center_status"]);
                        prospect.CCDate = Db.ToString(row["agent_contact_date"]);
                        prospect.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                        prospect.CCAddInfo = Db.ToString(row["remarks"]);
                        prospect.CCRejectReason = Db.ToString(row["reject_reason"]);
                        
                        // The audio URL is built only when a file name exists: the NPCCRetPath
                        // template is formatted with the request's company id as argument 0 and
                        // dealer id as argument 1, then the name is appended; with no name the
                        // field stays an empty string rather than a default.
                        path = Db.ToString(row["file_name"]);
                        prospect.AudioFile = path != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + path : "";
                        
                        //Sales Order
                        prospect.SalesOrderCode = "";
                        // These blank and zero values are what the client receives for stages that
                        // have no matching row; the lookups in tables 1 to 4 below overwrite them
                        // only when a row for this prospect is found.
                        prospect.SalesOrderTime = "";
                        //Allotment
                        prospect.AllotmentCode = "";
                        prospect.AllotmentTime = "";
                        //DeliveryChallan
                        prospect.DeliveryChallanCode = "";
                        prospect.DeliveryChallanTime = "";
                        //Invoice
                        prospect.InvoiceCode = "";
                        prospect.InvoiceTime = "";
                        //Tractor Info
                        prospect.AllotmentTractorChasisNo = "";
                        prospect.AllotmentTractorEngineNo = "";
                        prospect.AllotmentTractorColour = "";
                        prospect.AllotmentTractorModel = "";
                        //Comment
                        prospect.Info = "";
                        //Amount
                        prospect.PaidAmount = 0;
                        prospect.InvoiceAmount = 0;
                        prospect.InvoiceModeofPayId = 0;
                        prospect.InvoiceTaxId = 0;
                        prospect.InvoiceTaxAmount = 0;
                        prospect.IsPerforma = "";
                        prospect.SaleOrderPaymentDate = "";
                        prospect.PaymentModeName = "";
                        prospect.SaleOrderFinanaceSchemeName = "";
                        prospect.SaleOrderFinanaceLocation = "";
                        prospect.InstallerName = "";
                        prospect.InstallDate = "";
                        //Exchange Info
                        prospect.ExchangeModelName = "";
                        prospect.ExchangeBrandName = "";
                        
                        prospect.MachineryModelName = Db.ToString(row["machinery_model_name"]);

                        // The machinery image follows the same rule as the tractor model image,
                        // falling back to the default image when the stored name is empty.
                        var MachineryModelImage = Db.ToString(row["machinery_model_image"]);
                        prospect.MachineryModelImage = MachineryModelImage != "" ? Common.Common.ModelImageGetPath + MachineryModelImage : Common.Common.DefaultModelImage; ;

                        prospect.MachineryModelId = Db.ToInteger(row["machinery_mst_model_id"]);
                        prospect.MachineryAmount = Db.ToDecimal(row["macinery_price_entered"]);

                        // Is_Consent is taken from the is_enquiry column as it stands, and the
                        // consent image URL is built only when a name is present, with
                        // IsNullOrEmpty treating null and empty alike.
                        prospect.Is_Consent = Db.ToString(row["is_enquiry"]);
                        prospect.Consent_Image = string.IsNullOrEmpty(Db.ToString(row["consent_image"])) ? "" : Common.Common.PresaleConsentImage_Path + Db.ToString(row["consent_image"]);

                        // Each stage lookup first checks that its table has rows, then filters it
                        // with DataTable.Select on the prospect id; only the first matching row is
                        // used, so if several rows come back for one prospect the rest are
                        // ignored.
                        if (ds.Tables[1].Rows.Count > 0)
                        {
                            // The sales-order table links back through en_id, while the allotment,
                            // delivery challan and invoice tables use enquiry_id; the filter is a
                            // numeric expression built from the integer ProspectId, so for
                            // prospect 42 it reads en_id=42.
                            var salesOrder = ds.Tables[1].Select(string.Format("en_id={0}", prospect.ProspectId)).FirstOrDefault();
                            if (salesOrder != null)
                            {
                                // SalesOrderId set here becomes the filter key for the sale-order
                                // attachments in table 7 further down; when no sales order
                                // matched, that filter uses whatever value the property held when
                                // the prospect was created.
                                prospect.SalesOrderId = Db.ToInteger(salesOrder["so_id"]);
                                prospect.SalesOrderCode = Db.ToString(salesOrder["so_code"]);
                                prospect.SalesOrderTime = Db.ToString(salesOrder["so_time"]);
                                prospect.Amount = Db.ToDecimal(salesOrder["total_amt"]);
                                prospect.MarginAmount = Db.ToDecimal(salesOrder["margin_amt"]);
                                prospect.ExchangeAmount = Db.ToDecimal(salesOrder["exchange_amt"]);
                                prospect.PaidAmount = Db.ToDecimal(salesOrder["paid_amt"]);
                                prospect.PaymentModeId = Db.ToInteger(salesOrder["payment_mode_id"]);
                                prospect.PaymentModeName = Db.ToString(salesOrder["payment_mode_name"]);
                                prospect.SaleOrderPaymentDate = Db.ToString(salesOrder["exp_pay_date"]);
                                prospect.SaleOrderFinanaceSchemeId = Db.ToInteger(salesOrder["finance_scheme_id"]);
                                prospect.SaleOrderFinanaceSchemeName = Db.ToString(salesOrder["finance_scheme_name"]);
                                prospect.SaleOrderFinanaceLocation = Db.ToString(salesOrder["finance_location"]);
                                prospect.ExchangeBrandName = Db.ToString(salesOrder["exchange_manufacturer_name"]);
                                prospect.ExchangeModelName = Db.ToString(salesOrder["exchange_model_name"]);
                                prospect.ExchangeBrandId = Db.ToInteger(salesOrder["exchange_manufacturer_id"]);
                                prospect.ExchangeModelId = Db.ToInteger(salesOrder["exchange_model_id"]);
                                prospect.PurchaseYear = Db.ToInteger(salesOrder["purchase_year"]);
                                // The sales order, the delivery challan and the prospect itself
                                // each carry their own sync_id, read as long into separate fields.
                                prospect.SaleOrderSyncId = Db.ToLong(salesOrder["sync_id"]);
                                
                                prospect.exchangedTractorModelID = Db.ToString(salesOrder["exchangedTractorModelID"]);
                                prospect.exchangedTractorModelName = Db.ToString(salesOrder["exchangedTractorModelName"]);
                                prospect.exchangedTractorModelOther = Db.ToString(salesOrder["exchangedTractorModelOther"]);

                                prospect.MachineryExchangeBrandName = Db.ToString(salesOrder["machinery_exchange_manufacturer_name"]);
                                prospect.MachineryExchangeModelName = Db.ToString(salesOrder["machinery_exchange_model_name"]);
                                prospect.MachineryExchangeBrandId = Db.ToInteger(salesOrder["machinery_exchange_manufacturer_id"]);
                                prospect.MachineryExchangeModelId = Db.ToInteger(salesOrder["machinery_exchange_model_id"]);
                                prospect.MachineryPurchaseYear = Db.ToInteger(salesOrder["machinery_purchase_year"]);
                                prospect.MachineryExchangeAmount = Db.ToDecimal(salesOrder["machinery_exchange_amt"]);
                            }
                        }

                        if (ds.Tables[2].Rows.Count > 0)
                        {
                            // Allotment and delivery challan rows both use trn_outward_id as their
                            // id; the value kept here as AllotmentId is the key for the allotment
                            // files in table 10.
                            var allotment = ds.Tables[2].Select(string.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                            if (allotment != null)
                            {
                                prospect.AllotmentId = Db.ToInteger(allotment["trn_outward_id"]);
                                prospect.AllotmentCode = Db.ToString(allotment["doc_no"]);
                                prospect.AllotmentTime = Db.ToString(allotment["c_time"]);
                                prospect.AllotmentTractorChasisNo = Db.ToString(allotment["chasis_no"]);
                                prospect.AllotmentTractorEngineNo = Db.ToString(allotment["eng_no"]);
                                prospect.AllotmentTractorColour = Db.ToString(allotment["colour"]);
                                prospect.AllotmentTractorModel = Db.ToString(allotment["model"]);
                                prospect.MachineryAllotmentEngineNo = Db.ToString(allotment["machinery_eng_no"]);
                                prospect.MachineryAllotmentColour = Db.ToString(allotment["machinery_colour"]);
                                prospect.MachineryAllotmentModel = Db.ToString(allotment["machinery_model"]);
                                prospect.MachineryAllotmentChasisNo = Db.ToString(allotment["machinery_chasis_no"]);
                            }
                        }

                        if (ds.Tables[3].Rows.Count > 0)
                        {
                            var deliveryChallan = ds.Tables[3].Select(string.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                            if (deliveryChallan != null)
                            {
                                // DeliveryChallanId stored here is the key for both the challan
                                // files in table 8 and the checklist rows in table 9.
                                prospect.DeliveryChallanId = Db.ToInteger(deliveryChallan["trn_outward_id"]);
                                prospect.DeliveryChallanCode = Db.ToString(deliveryChallan["doc_no"]);
                                prospect.DeliveryChallanTime = Db.ToString(deliveryChallan["c_time"]);
                                prospect.IsTradePlate = Db.ToString(deliveryChallan["is_trade_plate"]);
                                prospect.InstallerId = Db.ToInteger(deliveryChallan["installer_id"]);
                                prospect.InstallerName = Db.ToString(deliveryChallan["installer_name"]);
                                prospect.InstallDate = Db.ToString(deliveryChallan["install_date"]);
                                prospect.WinReasonId = Db.ToInteger(deliveryChallan["mst_decision_id"]);
                                prospect.CommReasonId = Db.ToInteger(deliveryChallan["comm_reason_id"]);
                                prospect.NonCommReasonId1 = Db.ToInteger(deliveryChallan["non_comm_reason1_id"]);
                                prospect.NonCommReasonId2 = Db.ToInteger(deliveryChallan["non_comm_reason2_id"]);
                                prospect.DeliveryChallanSyncId = Db.ToLong(deliveryChallan["sync_id"]);
                                prospect.MachineryInstallerId = Db.ToInteger(deliveryChallan["machinery_installer_id"]);
                                prospect.MachineryInstallerName = Db.ToString(deliveryChallan["machinery_installer_name"]);
                                prospect.MachineryInstallDate = Db.ToString(deliveryChallan["machinery_install_date"]);
                            }
                        }

                        if (ds.Tables[4].Rows.Count > 0)
                        {
                            var invoice = ds.Tables[4].Select(string.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                            if (invoice != null)
                            {
                                prospect.InvoiceId = Db.ToInteger(invoice["invoice_id"]);
                                prospect.InvoiceCode = Db.ToString(invoice["doc_no"]);
                                prospect.InvoiceTime = Db.ToString(invoice["c_time"]);
                                prospect.InvoiceModeofPayId = Db.ToInteger(invoice["payment_mode_id"]);
                                // The invoice's payment mode, finance scheme and location
                                // overwrite the values copied from the sales order, so when both
                                // rows exist the client sees the invoice's values, and
                                // InvoiceModeofPayId and PaymentModeId end up equal.
                                prospect.PaymentModeId = Db.ToInteger(invoice["payment_mode_id"]);
                                prospect.PaymentModeName = Db.ToString(invoice["payment_mode_name"]);
                                prospect.SaleOrderFinanaceSchemeId = Db.ToInteger(invoice["finance_scheme_id"]);
                                prospect.SaleOrderFinanaceSchemeName = Db.ToString(invoice["finance_scheme_name"]);
                                prospect.SaleOrderFinanaceLocation = Db.ToString(invoice["finance_location"]);
                                prospect.InvoiceTaxId = Db.ToInteger(invoice["tax_id"]);
                                prospect.InvoiceTaxAmount = Db.ToDecimal(invoice["tax_amount"]);
                                prospect.IsPerforma = Db.ToString(invoice["is_performa"]);
                                // PaidAmount accumulates across stages: it starts at zero, is
                                // replaced by the sales order's paid_amt, and here the invoice's
                                // paid_amt is added, so 50000 paid on the sales order plus 20000
                                // on the invoice gives 70000, while a prospect with only an
                                // invoice gets just the invoice amount.
                                prospect.PaidAmount = prospect.PaidAmount + Db.ToDecimal(invoice["paid_amt"]);
                                prospect.InvoiceAmount = Db.ToDecimal(invoice["grand_total"]);
                            }
                        }

                        // Accessories come from table 6 when it holds any row for this prospect
                        // and from table 5 otherwise, never from both; Select returns an empty
                        // array when nothing matches, so the Any check is what triggers the
                        // fallback.
                        var accessories = ds.Tables[6].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                        if (accessories == null || !accessories.Any())
                        {
                            accessories = ds.Tables[5].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                        }
                        // Each accessory row maps to one item with amount, discount, net amount
                        // and tax taken as returned; no totals are recomputed here.
                        foreach (System.Data.DataRow item in accessories)
                        {
                            M_SalesOrderAccessory accessory = new M_SalesOrderAccessory();
                            accessory.MaterialId = Db.ToInteger(item["material_id"]);
                            accessory.MaterialName = Db.ToString(item["name"]);
                            accessory.Qty = Db.ToInteger(item["qty_ordered"]);
                            accessory.Amount = Db.ToDecimal(item["amount"]);
                            accessory.DiscountType = Db.ToString(item["discount_type"]);
                            accessory.DiscountValue = Db.ToDecimal(item["discount"]);
                            accessory.NetAmount = Db.ToDecimal(item["line_net_amount"]);
                            accessory.TaxId = Db.ToInteger(item["tax_id"]);
                            accessory.TaxAmount = Db.ToDecimal(item["tax_amount"]);
                            accessory.TaxPercent = Db.ToDecimal(item["tax_percent"]);
                            accessory.IsMachinery = Db.ToString(item["IsMachinery"]);
                           
                            // Add is called on the prospect's collections without creating them
                            // first, so M_Prospect must supply non-null accessory, file and
                            // checklist lists when constructed.
                            prospect.Accessories.Add(accessory);
                        }

                        // The attachment and checklist tables have no Rows.Count guard like the
                        // stage tables; Select on an empty table yields no rows, so these loops
                        // simply run zero times.
                        var saleOrderFiles = ds.Tables[7].Select(string.Format("so_id={0}", prospect.SalesOrderId));
                        foreach (System.Data.DataRow item in saleOrderFiles)
                        {
                            M_SaleOrder_File file = new M_SaleOrder_File();
                            file.SOFileId = Db.ToInteger(item["trn_sale_order_file_id"]);
                            file.IdType = Db.ToInteger(item["id_type_id"]);
                            file.IdTypeName = Db.ToString(item["id_type_name"]);
                            // Url and FilePath come from separate get and save templates, each
                            // formatted with company id then dealer id; Url appends the image name
                            // directly while FilePath puts a slash between the formatted save path
                            // and the name.
                            file.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(item["image_name"]);
                            file.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(item["image_name"]);
                            prospect.SaleOrderFiles.Add(file);
                        }

                        // Challan files and checklist entries both filter on DeliveryChallanId,
                        // which was set above only when a challan row matched.
                        var deliveryChallanFiles = ds.Tables[8].Select(string.Format("trn_outward_id={0}", prospect.DeliveryChallanId));
                        foreach (System.Data.DataRow item in deliveryChallanFiles)
                        {
                            M_DeliveryChallan_File file = new M_DeliveryChallan_File();
                            file.DCFileId = Db.ToInteger(item["trn_outward_file_id"]);
                            file.IdType = Db.ToInteger(item["id_type_id"]);
                            file.IdTypeName = Db.ToString(item["id_type_name"]);
                            file.Url = string.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(item["image_name"]);
                            file.FilePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(item["image_name"]);
                            prospect.DeliveryChallanFiles.Add(file);
                        }

                        // Each checklist row yields only its own row id and the checklist item id;
                        // no description or state is read here.
                        var deliveryChallanChecks = ds.Tables[9].Select(string.Format("trn_outward_id={0}", prospect.DeliveryChallanId));
                        foreach (System.Data.DataRow item in deliveryChallanChecks)
                        {
                            M_DeliveryChallan_CheckList file = new M_DeliveryChallan_CheckList();
                            file.DCCheckListId = Db.ToInteger(item["trn_delivery_checklist_id"]);
                            file.CheckListId = Db.ToInteger(item["delivery_checklist_id"]);
                            prospect.DeliveryChallanCheckList.Add(file);
                        }

                        // Allotment files are keyed by AllotmentId and use the allotment get and
                        // save templates, formatted the same way as the sale-order files.
                        var allotmentFiles = ds.Tables[10].Select(string.Format("trn_outward_id={0}", prospect.AllotmentId));
                        foreach (System.Data.DataRow item in allotmentFiles)
                        {
                            M_Allotment_File file = new M_Allotment_File();
                            file.AllotFileId = Db.ToInteger(item["trn_outward_file_id"]);
                            file.IdType = Db.ToInteger(item["id_type_id"]);
                            file.IdTypeName = Db.ToString(item["id_type_name"]);
                            file.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(item["image_name"]);
                            file.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(item["image_name"]);
                            prospect.AllotmentFiles.Add(file);
                        }

                        // The prospect is added only after all its child lookups finish, so the
                        // response list keeps the row order of table 0.
                        model.Prospects.Add(prospect);
                    }
                }

                //Notifications
                if (ds.Tables.Count > 11 && ds.Tables[11].Rows.Count > 0)
                {
                    // The Tables.Count guard above makes notifications optional: a dataset with
                    // only eleven tables still yields prospects but no notifications. Each row is
                    // mapped as is, with its creation and read times kept as strings.
                    foreach (System.Data.DataRow row in ds.Tables[11].Rows)
                    {
                        M_Notification item = new M_Notification();
                        item.Id = Db.ToInteger(row["trn_notification_log_id"]);
                        item.Type = Db.ToInteger(row["type"]);
                        item.EnquiryId = Db.ToInteger(row["enquiry_id"]);
                        item.Message = Db.ToString(row["content"]);
                        item.Time = Db.ToString(row["c_time"]);
                        item.IsRead = Db.ToString(row["is_read"]);
                        item.ReadTime = Db.ToString(row["u_time"]);
                        model.NotificationList.Add(item);
                    }
                }

                //Targets
                if (ds.Tables.Count > 12 && ds.Tables[12].Rows.Count > 0 && Db.ToInteger(ds.Tables[12].Rows[0]["result"]) > 0)
                {
                    // Targets are mapped only when the first row's result column is above zero;
                    // that single check gates the whole table, and when it passes, every row, the
                    // first included, becomes a stat.
                    foreach (System.Data.DataRow row in ds.Tables[12].Rows)
                    {
                        var stat = new M_EmployeeTargetStat();
                        stat.TargetMonth = Db.ToString(row["target_month"]);
                        stat.EmployeeId = Db.ToInteger(row["mst_employee_id"]);
                        stat.Name = Db.ToString(row["name"]);
                        stat.Phone = Db.ToString(row["phone"]);
                        stat.City = Db.ToString(row["city"]);
                        stat.Tehsil = Db.ToString(row["tehsil"]);
                        stat.Village = Db.ToString(row["village"]);
                        stat.EnquiryRatio = Db.ToInteger(row["enquiry_ratio"]);
                        stat.DeliveryRatio = Db.ToInteger(row["delivery_ratio"]);
                        stat.EnquiryTarget = Db.ToInteger(row["enquiry_target"]);
                        stat.DeliveryTarget = Db.ToInteger(row["delivery_target"]);
                        stat.HotPlus = Db.ToInteger(row["hot_plus"]);
                        stat.Hot = Db.ToInteger(row["hot"]);
                        stat.Warm = Db.ToInteger(row["warm"]);
                        stat.Cold = Db.ToInteger(row["cold"]);
                        stat.OpenHot = Db.ToInteger(row["open_hot"]);
                        stat.Delivery = Db.ToInteger(row["delivery"]);
                        stat.Short = Db.ToInteger(row["short"]);

                        // The W1 to W4 groups repeat the same five counts, hot plus, hot, warm,
                        // cold and delivery, from columns prefixed w1_ to w4_; unlike the main
                        // counts they have no open_hot or short value.
                        stat.W1HotPlus = Db.ToInteger(row["w1_hot_plus"]);
                        stat.W1Hot = Db.ToInteger(row["w1_hot"]);
                        stat.W1Warm = Db.ToInteger(row["w1_warm"]);
                        stat.W1Cold = Db.ToInteger(row["w1_cold"]);
                        stat.W1Delivery = Db.ToInteger(row["w1_delivery"]);

                        stat.W2HotPlus = Db.ToInteger(row["w2_hot_plus"]);
                        stat.W2Hot = Db.ToInteger(row["w2_hot"]);
                        stat.W2Warm = Db.ToInteger(row["w2_warm"]);
                        stat.W2Cold = Db.ToInteger(row["w2_cold"]);
                        stat.W2Delivery = Db.ToInteger(row["w2_delivery"]);

                        stat.W3HotPlus = Db.ToInteger(row["w3_hot_plus"]);
                        stat.W3Hot = Db.ToInteger(row["w3_hot"]);
                        stat.W3Warm = Db.ToInteger(row["w3_warm"]);
                        stat.W3Cold = Db.ToInteger(row["w3_cold"]);
                        stat.W3Delivery = Db.ToInteger(row["w3_delivery"]);

                        stat.W4HotPlus = Db.ToInteger(row["w4_hot_plus"]);
                        stat.W4Hot = Db.ToInteger(row["w4_hot"]);
                        stat.W4Warm = Db.ToInteger(row["w4_warm"]);
                        stat.W4Cold = Db.ToInteger(row["w4_cold"]);
                        stat.W4Delivery = Db.ToInteger(row["w4_delivery"]);

                        model.TargetList.Add(stat);
                    }
                }
            }

            // The model is returned even when no tables came back, so callers cannot tell a
            // missing dataset from one with no rows by a null result.
            return model;
        }
        #endregion
    }
}
