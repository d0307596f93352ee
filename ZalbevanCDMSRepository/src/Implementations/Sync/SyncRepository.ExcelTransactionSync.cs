/*
 * Loads a dealer's sales-sync data through stored procedures and maps the DataSet rows onto
 * business models. ExcelSyncTransactions is the main path. It runs one procedure whose first
 * result set lists prospects. For each prospect it looks up at most one sales order, allotment,
 * delivery challan and receipt row in later result sets, then gathers accessories, attachments and
 * checklist rows keyed by the ids those lookups set. The other methods map product master lists
 * and model variants, and send a lead score. Every method builds a DbParam array and passes it
 * with a procedure name to Db.GetDataSet.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Repository.Contracts.Sync;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Sync
{
    public partial class SyncRepository : ISyncRepository
    {
        /// <summary>
        /// Builds one M_Prospect per row of result set 0 and fills it from result sets 1 to 10 in a
        /// fixed order. Lookups for later sets depend on ids set by earlier ones, so the steps
        /// cannot be reordered freely.
        /// </summary>
        public M_LeadExcelResponse ExcelSyncTransactions(M_SyncExcelRequest request)
           
        {
            // The response is created first and returned as is when the procedure gives no tables
            // or no prospect rows, so callers get an empty response rather than null.
            M_LeadExcelResponse _response = new M_LeadExcelResponse();             DbParam[] dbParam = new DbParam[6];
            dbParam[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParam[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParam[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParam[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParam[4] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            dbParam[5] = new DbParam("@to_date", request.ToDate, SqlDbType.DateTime);
            // The mapping assumes the procedure returns result sets in this order: 0 prospects, 1
            // sales orders, 2 allotments, 3 delivery challans, 4 receipts, 5 and 6 accessory rows,
            // 7 sales order files, 8 delivery challan files, 9 delivery challan checklist rows and
            // 10 allotment files. Only the table count is checked against zero, not each index.
            DataSet ds = Db.GetDataSet("usp_api_sync_transaction_list_NEW", dbParam);
            if (ds != null && ds.Tables.Count > 0)
            {
                // This variable is reused for the audio file name further down. Each row assigns
                // it before each use, so no value carries over from an earlier row.
                string modelImage = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // A fresh model per row; every lookup below keys on the ProspectId read
                        // from this row.
                        M_Prospect data = new M_Prospect();
                        data.ProspectId = Db.ToInteger(dr["pre_enquiry_id"]);
                        data.ProspectCode = Db.ToString(dr["enquiry_no"]);
                        data.CustomerName = Db.ToString(dr["customer_name"]);
                        data.FatherName = Db.ToString(dr["fathername"]);                         data.Mobile = Db.ToString(dr["mob_number"]);
                        data.Status = Db.ToString(dr["current_status"]);
                        data.VillageId = Db.ToInteger(dr["village_id"]);
                        data.DistrictId = Db.ToInteger(dr["district_id"]);
                        data.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                        data.BlockId = Db.ToInteger(dr["block_id"]);
                        data.PostId = Db.ToInteger(dr["post_id"]);
                        data.Village = Db.ToString(dr["village"]);
                        data.City = Db.ToString(dr["city"]);
                        data.Tehsil = Db.ToString(dr["tehsil"]);
                        data.Block = Db.ToString(dr["block"]);
                        data.Post = Db.ToString(dr["post"]);
                        data.Address = Db.ToString(dr["address1"]);
                        data.RoleName = Db.ToString(dr["role_name"]);
                        data.Pincode = Db.ToString(dr["pincode"]);
                        data.ProspectDate = Db.ToString(dr["enquiry_date"]);
                        data.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                        data.ModelName = Db.ToString(dr["model_name"]);
                        modelImage = Db.ToString(dr["model_image"]);
                        // An empty image name falls back to the default image. Otherwise the
                        // stored name is appended to the common image path, e.g. "m1.png" becomes
                        // ModelImageGetPath followed by "m1.png".
                        data.ModelImage = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;
                        data.IsAssigned = Db.ToString(dr["is_assigned"]);
                        data.AssignedBy = Db.ToString(dr["assigned_by"]);
                        data.AssignedByUser = Db.ToString(dr["assigned_by_user"]); data.SalesmanId = Db.ToInteger(dr["salesman_id"]);
                        data.SalesmanName = Db.ToString(dr["salesman_name"]);
                        data.ModelId = Db.ToInteger(dr["mst_model_id"]);
                        data.LanguageId = Db.ToInteger(dr["mst_language_id"]);
                        data.WhatsappNumber = Db.ToString(dr["whatsapp_number"]);
                        data.CurrentStage = Db.ToString(dr["current_stage"]);
                        data.AadharNumber = Db.ToString(dr["aadhar_number"]);
                        data.FollowupDate = Db.ToString(dr["next_visit_date"]);
                        data.FollowupFlag = Db.ToInteger(dr["followup_flag"]);
                        data.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                        data.FinanceModeName = Db.ToString(dr["finance_mode_name"]);
                        data.SyncId = Db.ToLong(dr["sync_id"]);
                        data.CCStatus = Db.ToString(dr["call_center_status"]);
                        data.CCDate = Db.ToString(dr["agent_contact_date"]);
                        data.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                        data.CCAddInfo = Db.ToString(dr["remarks"]);
                        data.CCRejectReason = Db.ToString(dr["reject_reason"]);
                        modelImage = Db.ToString(dr["file_name"]);
                        // The audio path format is filled with the request's CompanyId and
                        // DealerId before the file name is appended. An empty file name leaves
                        // AudioFile as "" rather than a bare folder path.
                        data.AudioFile = modelImage != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + modelImage : "";
                        // These downstream fields start as empty strings or zero. A prospect with
                        // no matching sales order, allotment, challan or receipt row therefore
                        // still returns defined values for them.
                        data.SalesOrderCode = "";
                        data.SalesOrderTime = "";
                        data.AllotmentCode = "";
                        data.AllotmentTime = "";
                        data.DeliveryChallanCode = "";
                        data.DeliveryChallanTime = "";
                        data.InvoiceCode = "";
                        data.InvoiceTime = "";
                        data.AllotmentTractorChasisNo = "";
                        data.AllotmentTractorEngineNo = "";
                        data.AllotmentTractorColour = "";
                        data.AllotmentTractorModel = "";
                        data.Info = "";
                        // PaidAmount must start at zero because the sales order lookup assigns it
                        // and the receipt lookup then adds to it.
                        data.PaidAmount = 0;
                        data.InvoiceAmount = 0;
                        data.InvoiceModeofPayId = 0;
                        data.InvoiceTaxId = 0;
                        data.InvoiceTaxAmount = 0;
                        data.IsPerforma = "";
                        data.SaleOrderPaymentDate = "";
                        data.PaymentModeName = "";
                        data.SaleOrderFinanaceSchemeName = "";
                        data.SaleOrderFinanaceLocation = "";
                        data.InstallerName = "";
                        data.InstallDate = "";
                        data.ExchangeModelName = "";
                        data.ExchangeBrandName = "";
                        data.LeadTypeName = Db.ToString(dr["lead_type_name"]);
                        data.MachineryModelName = Db.ToString(dr["machinery_model_name"]);
                        string machineryImage = Db.ToString(dr["machinery_model_image"]);
                        // Uses the same fallback rule as the tractor model image: an empty
                        // machinery image name gives the default image.
                        data.MachineryModelImage = machineryImage != "" ? Common.Common.ModelImageGetPath + machineryImage : Common.Common.DefaultModelImage;
                        data.MachineryModelId = Db.ToInteger(dr["machinery_mst_model_id"]);
                        data.MachineryAmount = Db.ToDecimal(dr["macinery_price_entered"]);

                        // drSos is filled at the accessory step after the four single-row lookups.
                        DataRow[] drSos;                         if (ds.Tables[1].Rows.Count > 0)
                        {
                            // The filter is built from the integer id, e.g. "en_id=42". Only this
                            // table uses the en_id column; the later ones use enquiry_id.
                            // FirstOrDefault keeps just the first match if several rows share the
                            // id.
                            DataRow drSo = ds.Tables[1].Select(string.Format("en_id={0}", data.ProspectId)).FirstOrDefault();
                            if (drSo != null)
                            {
                                // SalesOrderId set here is the key later used to pick this
                                // prospect's rows from result set 7.
                                data.SalesOrderId = Db.ToInteger(drSo["so_id"]);
                                data.SalesOrderCode = Db.ToString(drSo["so_code"]);
                                data.SalesOrderTime = Db.ToString(drSo["so_time"]);
                                data.Amount = Db.ToDecimal(drSo["total_amt"]);
                                data.MarginAmount = Db.ToDecimal(drSo["margin_amt"]);
                                data.ExchangeAmount = Db.ToDecimal(drSo["exchange_amt"]);
                                // This paid amount is a starting figure. A matching receipt row
                                // adds its own paid_amt to it below.
                                data.PaidAmount = Db.ToDecimal(drSo["paid_amt"]);
                                data.PaymentModeId = Db.ToInteger(drSo["payment_mode_id"]);
                                data.PaymentModeName = Db.ToString(drSo["payment_mode_name"]);
                                data.SaleOrderPaymentDate = Db.ToString(drSo["exp_pay_date"]);
                                data.SaleOrderFinanaceSchemeId = Db.ToInteger(drSo["finance_scheme_id"]);
                                data.SaleOrderFinanaceSchemeName = Db.ToString(drSo["finance_scheme_name"]);
                                data.SaleOrderFinanaceLocation = Db.ToString(drSo["finance_location"]);
                                data.ExchangeBrandName = Db.ToString(drSo["exchange_manufacturer_name"]);
                                data.ExchangeModelName = Db.ToString(drSo["exchange_model_name"]);
                                data.ExchangeBrandId = Db.ToInteger(drSo["exchange_manufacturer_id"]);
                                data.ExchangeModelId = Db.ToInteger(drSo["exchange_model_id"]);
                                data.PurchaseYear = Db.ToInteger(drSo["purchase_year"]);
                                // The sales order keeps its own sync id, separate from the
                                // prospect's SyncId read earlier.
                                data.SaleOrderSyncId = Db.ToLong(drSo["sync_id"]);
                                data.exchangedTractorModelID = Db.ToString(drSo["exchangedTractorModelID"]);
                                data.exchangedTractorModelName = Db.ToString(drSo["exchangedTractorModelName"]);
                                data.exchangedTractorModelOther = Db.ToString(drSo["exchangedTractorModelOther"]);
                                data.MachineryExchangeBrandName = Db.ToString(drSo["machinery_exchange_manufacturer_name"]);
                                data.MachineryExchangeModelName = Db.ToString(drSo["machinery_exchange_model_name"]);
                                data.MachineryExchangeBrandId = Db.ToInteger(drSo["machinery_exchange_manufacturer_id"]);
                                data.MachineryExchangeModelId = Db.ToInteger(drSo["machinery_exchange_model_id"]);
                                data.MachineryPurchaseYear = Db.ToInteger(drSo["machinery_purchase_year"]);
                                data.MachineryExchangeAmount = Db.ToDecimal(drSo["machinery_exchange_amt"]);
                            }
                        }                         if (ds.Tables[2].Rows.Count > 0)
                        { 
                            // allotment
                            DataRow dramt = ds.Tables[2].Select(string.Format("enquiry_id={0}", data.ProspectId)).FirstOrDefault();
                            if (dramt != null)
                            {
                                // AllotmentId is the key later used to select allotment files from
                                // result set 10.
                                data.AllotmentId = Db.ToInteger(dramt["trn_outward_id"]);
                                data.AllotmentCode = Db.ToString(dramt["doc_no"]);
                                data.AllotmentTime = Db.ToString(dramt["c_time"]);
                                data.AllotmentTractorChasisNo = Db.ToString(dramt["chasis_no"]);
                                data.AllotmentTractorEngineNo = Db.ToString(dramt["eng_no"]);
                                data.AllotmentTractorColour = Db.ToString(dramt["colour"]);
                                data.AllotmentTractorModel = Db.ToString(dramt["model"]);
                                data.MachineryAllotmentEngineNo = Db.ToString(dramt["machinery_eng_no"]);
                                data.MachineryAllotmentColour = Db.ToString(dramt["machinery_colour"]);
                                data.MachineryAllotmentModel = Db.ToString(dramt["machinery_model"]);
                                data.MachineryAllotmentChasisNo = Db.ToString(dramt["machinery_chasis_no"]);
                            }
                        }                         if (ds.Tables[3].Rows.Count > 0)
                        {
                            // deliver challan
                            DataRow drdc = ds.Tables[3].Select(string.Format("enquiry_id={0}", data.ProspectId)).FirstOrDefault();
                            if (drdc != null)
                            {
                                // DeliveryChallanId keys both the challan files in result set 8
                                // and the checklist rows in result set 9.
                                data.DeliveryChallanId = Db.ToInteger(drdc["trn_outward_id"]);
                                data.DeliveryChallanCode = Db.ToString(drdc["doc_no"]);
                                data.DeliveryChallanTime = Db.ToString(drdc["c_time"]);
                                data.IsTradePlate = Db.ToString(drdc["is_trade_plate"]);
                                data.InstallerId = Db.ToInteger(drdc["installer_id"]);
                                data.InstallerName = Db.ToString(drdc["installer_name"]);
                                data.InstallDate = Db.ToString(drdc["install_date"]);
                                data.WinReasonId = Db.ToInteger(drdc["mst_decision_id"]);
                                data.CommReasonId = Db.ToInteger(drdc["comm_reason_id"]);
                                data.NonCommReasonId1 = Db.ToInteger(drdc["non_comm_reason1_id"]);
                                data.NonCommReasonId2 = Db.ToInteger(drdc["non_comm_reason2_id"]);
                                // The delivery challan carries its own sync id, separate from the
                                // prospect and sales order ones.
                                data.DeliveryChallanSyncId = Db.ToLong(drdc["sync_id"]);
                                data.MachineryInstallerId = Db.ToInteger(drdc["machinery_installer_id"]);
                                data.MachineryInstallerName = Db.ToString(drdc["machinery_installer_name"]);
                                data.MachineryInstallDate = Db.ToString(drdc["machinery_install_date"]);
                            }
                        }                         if (ds.Tables[4].Rows.Count > 0)
                        {
                            // Receipt
                            DataRow drReceipt = ds.Tables[4].Select(string.Format("enquiry_id={0}", data.ProspectId)).FirstOrDefault();
                            if (drReceipt != null)
                            {
                                // The receipt runs after the sales order lookup. When both match,
                                // its payment mode and finance scheme values replace the ones
                                // copied from the sales order.
                                data.InvoiceId = Db.ToInteger(drReceipt["invoice_id"]);
                                data.InvoiceCode = Db.ToString(drReceipt["doc_no"]);
                                data.InvoiceTime = Db.ToString(drReceipt["c_time"]);
                                data.InvoiceModeofPayId = Db.ToInteger(drReceipt["payment_mode_id"]);
                                // The same payment_mode_id goes into both the invoice field and
                                // the general PaymentModeId, so both agree after a receipt match.
                                data.PaymentModeId = Db.ToInteger(drReceipt["payment_mode_id"]);
                                data.PaymentModeName = Db.ToString(drReceipt["payment_mode_name"]);
                                data.SaleOrderFinanaceSchemeId = Db.ToInteger(drReceipt["finance_scheme_id"]);
                                data.SaleOrderFinanaceSchemeName = Db.ToString(drReceipt["finance_scheme_name"]);
                                data.SaleOrderFinanaceLocation = Db.ToString(drReceipt["finance_location"]);
                                data.InvoiceTaxId = Db.ToInteger(drReceipt["tax_id"]);
                                data.InvoiceTaxAmount = Db.ToDecimal(drReceipt["tax_amount"]);
                                data.IsPerforma = Db.ToString(drReceipt["is_performa"]);
                                // The receipt's paid amount is added to the sales order figure,
                                // not assigned. For example, a sales order paid_amt of 5000 plus a
                                // receipt paid_amt of 20000 gives 25000. With no sales order match
                                // it is 0 plus the receipt amount.
                                data.PaidAmount += Db.ToDecimal(drReceipt["paid_amt"]);                                 data.InvoiceAmount = Db.ToDecimal(drReceipt["grand_total"]);
                            }
                        }

                        // Accessory rows come from result set 6 when it has any for this prospect.
                        // Only when it has none does the code fall back to result set 5, so the
                        // two sets are never merged.
                        drSos = ds.Tables[6].Select(string.Format("enquiry_id={0}", data.ProspectId));
                        if (drSos == null || !drSos.Any())
                        {
                            drSos = ds.Tables[5].Select(string.Format("enquiry_id={0}", data.ProspectId));
                        }
                        // Each matching row becomes one accessory entry with quantity, discount,
                        // net amount and tax values copied as returned. No totals are recalculated
                        // here.
                        foreach (DataRow drAcc in drSos)
                        {
                            M_SalesOrderAccessory objAcc = new M_SalesOrderAccessory();
                            objAcc.MaterialId = Db.ToInteger(drAcc["material_id"]);
                            objAcc.MaterialName = Db.ToString(drAcc["name"]);
                            objAcc.Qty = Db.ToInteger(drAcc["qty_ordered"]);
                            objAcc.Amount = Db.ToDecimal(drAcc["amount"]);
                            objAcc.DiscountType = Db.ToString(drAcc["discount_type"]);
                            objAcc.DiscountValue = Db.ToDecimal(drAcc["discount"]);
                            objAcc.NetAmount = Db.ToDecimal(drAcc["line_net_amount"]);
                            objAcc.TaxId = Db.ToInteger(drAcc["tax_id"]);
                            objAcc.TaxAmount = Db.ToDecimal(drAcc["tax_amount"]);
                            objAcc.TaxPercent = Db.ToDecimal(drAcc["tax_percent"]);
                            objAcc.IsMachinery = Db.ToString(drAcc["IsMachinery"]);
                            data.Accessories.Add(objAcc);
                        }

                        // Rows are selected by the SalesOrderId set during the sales order lookup.
                        // If no sales order matched, the filter uses whatever value a new
                        // M_Prospect holds for that property.
                        foreach (DataRow drSOFile in ds.Tables[7].Select(string.Format("so_id={0}", data.SalesOrderId)))
                        {
                            M_SaleOrder_File objSOFile = new M_SaleOrder_File();
                            objSOFile.SOFileId = Db.ToInteger(drSOFile["trn_sale_order_file_id"]);
                            objSOFile.IdType = Db.ToInteger(drSOFile["id_type_id"]);
                            objSOFile.IdTypeName = Db.ToString(drSOFile["id_type_name"]);
                            // Url and FilePath use two different format strings, each filled with
                            // CompanyId and DealerId. FilePath also adds a "/" before the image
                            // name, while Url appends the name directly.
                            objSOFile.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(drSOFile["image_name"]);
                            objSOFile.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(drSOFile["image_name"]);
                            data.SaleOrderFiles.Add(objSOFile);
                        }
                        // Challan files are matched on DeliveryChallanId from result set 3. With
                        // no challan match, the value comes from the new model.
                        foreach (DataRow drDCFile in ds.Tables[8].Select(string.Format("trn_outward_id={0}", data.DeliveryChallanId)))
                        {
                            M_DeliveryChallan_File objDCFile = new M_DeliveryChallan_File();
                            objDCFile.DCFileId = Db.ToInteger(drDCFile["trn_outward_file_id"]);
                            objDCFile.IdType = Db.ToInteger(drDCFile["id_type_id"]);
                            objDCFile.IdTypeName = Db.ToString(drDCFile["id_type_name"]);
                            objDCFile.Url = string.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(drDCFile["image_name"]);
                            objDCFile.FilePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(drDCFile["image_name"]);
                            data.DeliveryChallanFiles.Add(objDCFile);
                        }
                        // Checklist rows use the same challan id key. Only the two ids are copied,
                        // and each row adds one entry.
                        foreach (DataRow drDCCheckList in ds.Tables[9].Select(string.Format("trn_outward_id={0}", data.DeliveryChallanId)))
                        {
                            M_DeliveryChallan_CheckList objDCCheckList = new M_DeliveryChallan_CheckList();
                            objDCCheckList.DCCheckListId = Db.ToInteger(drDCCheckList["trn_delivery_checklist_id"]);
                            objDCCheckList.CheckListId = Db.ToInteger(drDCCheckList["delivery_checklist_id"]);
                            data.DeliveryChallanCheckList.Add(objDCCheckList);
                        }

                        // Allotment files are matched on the AllotmentId set from result set 2 and
                        // build their paths the same way as the other attachment types.
                        foreach (DataRow drAllotFile in ds.Tables[10].Select(string.Format("trn_outward_id={0}", data.AllotmentId)))
                        {
                            M_Allotment_File objAllotFile = new M_Allotment_File();
                            objAllotFile.AllotFileId = Db.ToInteger(drAllotFile["trn_outward_file_id"]);
                            objAllotFile.IdType = Db.ToInteger(drAllotFile["id_type_id"]);
                            objAllotFile.IdTypeName = Db.ToString(drAllotFile["id_type_name"]);
                            objAllotFile.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(drAllotFile["image_name"]);
                            objAllotFile.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(drAllotFile["image_name"]);
                            data.AllotmentFiles.Add(objAllotFile);
                        }
                        // The prospect is added only after all its child lists are filled, so each
                        // entry in the response is complete.
                        _response.Prospects.Add(data);
                    }
                }

            }
            // Prospects appear in the same order as the rows of result set 0.
            return _response;
        }
        /// <summary>
        /// Maps six result sets of the product details procedure into six lists on one
        /// M_ProductDetails object, filtered by the given model id. Each set is read independently,
        /// and an empty set leaves its list untouched.
        /// </summary>
        public M_ProductDetails SyncMastersProductDetails(int modelid)
        {
            M_ProductDetails _productDetails = new M_ProductDetails();
            DbParam[] dbParam = new DbParam[3];
            // @result and @message are passed with fixed starting values, and nothing read back
            // from them is used here.
            dbParam[0] = new DbParam("@result", 0, SqlDbType.Int);
            dbParam[1] = new DbParam("@message", "", SqlDbType.VarChar);
            dbParam[2] = new DbParam("@modelid", modelid, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_Get_Product_Details_Master", dbParam);
            // Each block checks ds for null and Tables.Count > 0, but then reads its own table
            // index. The method relies on the procedure returning all six tables in this order.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_Models _modelmodelId = new M_Models();
                    // Result set 0 gives model entries with an id, a name and an active flag kept
                    // as a string.
                    _modelmodelId.Id = Db.ToInteger(dr["id"]);
                    _modelmodelId.Model = Db.ToString(dr["Model"]);
                    _modelmodelId.Is_Active = Db.ToString(dr["is_active"]);
                    _productDetails.Model.Add(_modelmodelId);
                }
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    // Result set 1 carries no id column; each variant entry holds only the variant
                    // text and the active flag.
                    M_VarientCode _VarientCode = new M_VarientCode();
                    _VarientCode.VarientCode = Db.ToString(dr["Varient"]);
                    _VarientCode.Is_Active = Db.ToString(dr["is_active"]);
                    _productDetails.VarientCode.Add(_VarientCode);
                }
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[2].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[2].Rows)
                {
                    M_SpeedApplicability _speedApplicability = new M_SpeedApplicability();
                    // Result set 2 is read with the same id, text and active flag shape as the
                    // models.
                    _speedApplicability.Id = Db.ToInteger(dr["id"]);
                    _speedApplicability.SpeedApplicability = Db.ToString(dr["SpeedApplicability"]);
                    _speedApplicability.Is_Active = Db.ToString(dr["is_active"]);
                    _productDetails.SpeedApplicability.Add(_speedApplicability);
                }
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[3].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[3].Rows)
                {
                    M_RearTyre _rearTyre = new M_RearTyre();
                    // Result set 3 follows the same shape.
                    _rearTyre.Id = Db.ToInteger(dr["id"]);
                    _rearTyre.RearTyre = Db.ToString(dr["RearTyre"]);
                    _rearTyre.Is_Active = Db.ToString(dr["is_active"]);
                    _productDetails.RearTyre.Add(_rearTyre);
                }
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[4].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[4].Rows)
                {
                    M_Clutch _clutch = new M_Clutch();
                    // Result set 4 follows the same shape.
                    _clutch.Id = Db.ToInteger(dr["id"]);
                    _clutch.Clutch = Db.ToString(dr["Clutch"]);
                    _clutch.Is_Active = Db.ToString(dr["is_active"]);
                    _productDetails.Clutch.Add(_clutch);
                }
            }
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[5].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[5].Rows)
                {
                    M_WD _WD = new M_WD();
                    // Result set 5 follows the same id, text and active flag shape.
                    _WD.Id = Db.ToInteger(dr["id"]);
                    _WD.WD = Db.ToString(dr["WD"]);
                    _WD.Is_Active = Db.ToString(dr["is_active"]);
                    _productDetails.WD.Add(_WD);
                }
            }
            // Lists with no matching rows are returned as the M_ProductDetails constructor left
            // them.
            return _productDetails;
        }
        /// <summary>
        /// Returns the variant materials for a dealer, model and material id. It yields an empty
        /// list when the first result set has no rows.
        /// </summary>
        public List<M_Model> GetModelVariants(int DealerId, int model_id, int materialId)
        {
            List<M_Model> lst = new List<M_Model>();
            DbParam[] dbParam = new DbParam[3];
            dbParam[0] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            dbParam[1] = new DbParam("@model_id", model_id, SqlDbType.Int);
            dbParam[2] = new DbParam("@material_id", materialId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_model_variants", dbParam);
            // Only result set 0 is read.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_Model data = new M_Model();
                    // The variant's Id comes from the material id column, not from a model id
                    // column.
                    data.Id = Db.ToInteger(dr["mst_material_id"]);
                    data.Name = Db.ToString(dr["name"]);
                    lst.Add(data);
                }
            }

            // Rows are returned in the order the procedure gives them.
            return lst;

        }
        /// <summary>
        /// Sends a lead's score and conversion status to a stored procedure. It returns nothing to
        /// the caller.
        /// </summary>
        public void UpdateScore(M_LeadScore score)
        {
            DbParam[] dbParam = new DbParam[3];
            dbParam[0] = new DbParam("@lead_id", score.ProspectId, SqlDbType.Int);
            // The score is passed as a decimal, while the conversion flag is passed as a VarChar,
            // not as a number or bit.
            dbParam[1] = new DbParam("@lead_score", score.Score, SqlDbType.Decimal);
            dbParam[2] = new DbParam("@lead_status", score.IsLeadConverted, SqlDbType.VarChar);
            // The returned DataSet is not read; the call exists only for its effect on the
            // database.
            DataSet ds = Db.GetDataSet("usp_lead_score_and_status", dbParam);
        }
    }
}
