/*
 * Builds the field app's sync payload from a single stored-procedure call that returns several
 * result sets, read by position. Each row of the first table becomes one prospect. The other
 * tables are joined to it in memory with DataTable.Select filters on the prospect's id: sales
 * order, allotment, delivery challan, invoice, accessories, attachments and checklist entries. The
 * order of lookups matters, because the sales order, challan and allotment ids found in the
 * earlier steps are the keys for the later attachment and checklist lookups. If the procedure
 * returns nothing, the response goes back without any prospects added.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;

using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Response;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sync;
using Zalbevan.CDMS.BusinessModel.Sync;

namespace Zalbevan.CDMS.Repository.Implementations.Sync
{
    public partial class SyncRepository : ISyncRepository
    {

        #region FM App

        /// <summary>
        /// Reads the snapshot for one user, branch, dealer and company since the request's last
        /// sync time. It returns one response whose Prospects list holds a fully joined prospect
        /// for each row of result set 0.
        /// </summary>
        public M_TransactionResponse SyncTransactionsFM(M_SyncRequest request)
        {

            // Created up front so every exit path returns the same object, even when the query
            // yields no data.
            M_TransactionResponse response = new M_TransactionResponse();

            // The five parameter names must match the stored procedure's signature. The array size
            // must equal the number of parameters filled in below.
            DbParam[] dbParams = new DbParam[5];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@last_sync_time", request.LastSyncTime, SqlDbType.DateTime);

            // Every later step indexes the result sets by position. The procedure must therefore
            // return them in the order read here: 0 prospects, 1 sales orders, 2 allotments, 3
            // delivery challans, 4 invoices, 5 and 6 accessories, 7 to 10 attachments and
            // checklist.
            DataSet ds = Db.GetDataSet("usp_api_sync_transaction_list_fm", dbParams);
            // A null DataSet or one with no tables skips all mapping, and the empty response is
            // returned.
            if (ds != null && ds.Tables.Count > 0)
            {
                // Declared outside the loop and overwritten on every row before it is read, so no
                // value carries over from one prospect to the next.
                string modelImage = string.Empty;

                // When the first table has rows, tables 1 through 10 are indexed directly below,
                // so the procedure must return all of them.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // One prospect per row of table 0. Its ProspectId is the key used to find
                        // the matching rows in tables 1 to 6.
                        M_Prospect prospect = new M_Prospect();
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
                        prospect.Tehsil = Db.ToString(dr["tehsil"]);
                        prospect.Block = Db.ToString(dr["block"]);
                        prospect.Post = Db.ToString(dr["post"]);
                        prospect.Address = Db.ToString(dr["address1"]);
                        prospect.Pincode = Db.ToString(dr["pincode"]);
                        prospect.ProspectDate = Db.ToString(dr["enquiry_date"]);
                        prospect.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                        prospect.ModelName = Db.ToString(dr["model_name"]);

                        modelImage = Db.ToString(dr["model_image"]);
                        // An empty image name falls back to the default image. Otherwise the
                        // stored file name is appended to the image base path; for example,
                        // "m1.png" becomes ModelImageGetPath + "m1.png".
                        prospect.ModelImage = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;
                        prospect.IsAssigned = Db.ToString(dr["is_assigned"]);
                        prospect.AssignedBy = Db.ToString(dr["assigned_by"]);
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
                        // Row version from the server, so the app can match this record on a later
                        // sync.
                        prospect.SyncId = Db.ToLong(dr["sync_id"]);

                        prospect.CCStatus = Db.ToString(dr["call_center_status"]);
                        prospect.CCDate = Db.ToString(dr["agent_contact_date"]);
                        prospect.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                        prospect.CCAddInfo = Db.ToString(dr["remarks"]);
                        prospect.CCRejectReason = Db.ToString(dr["reject_reason"]);

                        string audioFileName = Db.ToString(dr["file_name"]);
                        // The recording path template is filled with the company id and then the
                        // dealer id. When no file name is stored, AudioFile stays empty rather
                        // than pointing at a bare folder.
                        prospect.AudioFile = audioFileName != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + audioFileName : "";

                        // fill sales order details
                        prospect.SalesOrderCode = "";
                        // These defaults mean a prospect with no sales order, allotment, challan
                        // or invoice still sends empty strings and zeros. The lookups below
                        // overwrite only the fields of the records they find.
                        prospect.SalesOrderTime = "";
                        prospect.AllotmentCode = "";
                        prospect.AllotmentTime = "";
                        prospect.DeliveryChallanCode = "";
                        prospect.DeliveryChallanTime = "";
                        prospect.InvoiceCode = "";
                        prospect.InvoiceTime = "";
                        prospect.AllotmentTractorChasisNo = "";
                        prospect.AllotmentTractorEngineNo = "";
                        prospect.AllotmentTractorColour = "";
                        prospect.AllotmentTractorModel = "";
                        prospect.Info = "";
                        // PaidAmount starts at zero on purpose. The sales order step sets it, and
                        // the invoice step adds to it, so it ends up as the sum of both.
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
                        prospect.ExchangeModelName = "";
                        prospect.ExchangeBrandName = "";

                        // The Rows.Count guard avoids running a filter on an empty table. The
                        // lookup itself still returns nothing when no row matches.
                        if (ds.Tables[1].Rows.Count > 0)
                        {
                            // The filter text becomes, for example, "en_id=42" for prospect 42.
                            // This table names the key en_id, unlike the enquiry_id used by the
                            // later tables. Only the first matching row is used, so a prospect
                            // gets at most one sales order.
                            DataRow so = ds.Tables[1].Select(String.Format("en_id={0}", prospect.ProspectId)).FirstOrDefault();
                            if (so != null)
                            {
                                // SalesOrderId is set only here. If no sales order matched, it
                                // keeps the model's default, and table 7 is filtered on that value
                                // further down.
                                prospect.SalesOrderId = Db.ToInteger(so["so_id"]);
                                prospect.SalesOrderCode = Db.ToString(so["so_code"]);
                                prospect.SalesOrderTime = Db.ToString(so["so_time"]);
                                prospect.Amount = Db.ToDecimal(so["total_amt"]);
                                prospect.MarginAmount = Db.ToDecimal(so["margin_amt"]);
                                prospect.ExchangeAmount = Db.ToDecimal(so["exchange_amt"]);
                                prospect.PaidAmount = Db.ToDecimal(so["paid_amt"]);
                                prospect.PaymentModeId = Db.ToInteger(so["payment_mode_id"]);
                                prospect.PaymentModeName = Db.ToString(so["payment_mode_name"]);
                                prospect.SaleOrderPaymentDate = Db.ToString(so["exp_pay_date"]);
                                prospect.SaleOrderFinanaceSchemeId = Db.ToInteger(so["finance_scheme_id"]);
                                prospect.SaleOrderFinanaceSchemeName = Db.ToString(so["finance_scheme_name"]);
                                prospect.SaleOrderFinanaceLocation = Db.ToString(so["finance_location"]);
                                prospect.ExchangeBrandName = Db.ToString(so["exchange_manufacturer_name"]);
                                prospect.ExchangeModelName = Db.ToString(so["exchange_model_name"]);
                                prospect.ExchangeBrandId = Db.ToInteger(so["exchange_manufacturer_id"]);
                                prospect.ExchangeModelId = Db.ToInteger(so["exchange_model_id"]);
                                prospect.PurchaseYear = Db.ToInteger(so["purchase_year"]);
                                prospect.SaleOrderSyncId = Db.ToLong(so["sync_id"]);
                                // These three exchange fields are kept as strings, unlike the
                                // integer ExchangeModelId read just above.
                                prospect.exchangedTractorModelID = Db.ToString(so["exchangedTractorModelID"]);
                                prospect.exchangedTractorModelName = Db.ToString(so["exchangedTractorModelName"]);
                                prospect.exchangedTractorModelOther = Db.ToString(so["exchangedTractorModelOther"]);
                            }
                        }

                        if (ds.Tables[2].Rows.Count > 0)
                        {
                            // Allotment match by prospect id. Only the first row counts, and its
                            // AllotmentId is later the key for the allotment attachments in table
                            // 10.
                            DataRow allot = ds.Tables[2].Select(String.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                            if (allot != null)
                            {
                                prospect.AllotmentId = Db.ToInteger(allot["trn_outward_id"]);
                                prospect.AllotmentCode = Db.ToString(allot["doc_no"]);
                                prospect.AllotmentTime = Db.ToString(allot["c_time"]);
                                prospect.AllotmentTractorChasisNo = Db.ToString(allot["chasis_no"]);
                                prospect.AllotmentTractorEngineNo = Db.ToString(allot["eng_no"]);
                                prospect.AllotmentTractorColour = Db.ToString(allot["colour"]);
                                prospect.AllotmentTractorModel = Db.ToString(allot["model"]);
                            }
                        }

                        if (ds.Tables[3].Rows.Count > 0)
                        {
                            // Delivery challan match. DeliveryChallanId, set from this row's
                            // trn_outward_id, is the key for both the challan attachments (table
                            // 8) and the checklist (table 9).
                            DataRow dc = ds.Tables[3].Select(String.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                            if (dc != null)
                            {
                                prospect.DeliveryChallanId = Db.ToInteger(dc["trn_outward_id"]);
                                prospect.DeliveryChallanCode = Db.ToString(dc["doc_no"]);
                                prospect.DeliveryChallanTime = Db.ToString(dc["c_time"]);
                                prospect.IsTradePlate = Db.ToString(dc["is_trade_plate"]);
                                prospect.InstallerId = Db.ToInteger(dc["installer_id"]);
                                prospect.InstallerName = Db.ToString(dc["installer_name"]);
                                prospect.InstallDate = Db.ToString(dc["install_date"]);
                                prospect.WinReasonId = Db.ToInteger(dc["mst_decision_id"]);
                                prospect.CommReasonId = Db.ToInteger(dc["comm_reason_id"]);
                                prospect.NonCommReasonId1 = Db.ToInteger(dc["non_comm_reason1_id"]);
                                prospect.NonCommReasonId2 = Db.ToInteger(dc["non_comm_reason2_id"]);
                                prospect.DeliveryChallanSyncId = Db.ToLong(dc["sync_id"]);
                            }
                        }

                        if (ds.Tables[4].Rows.Count > 0)
                        {
                            // The invoice lookup runs after the sales order lookup. Any payment
                            // mode and finance scheme found on the invoice therefore replace the
                            // values taken from the sales order.
                            DataRow inv = ds.Tables[4].Select(String.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                            if (inv != null)
                            {
                                prospect.InvoiceId = Db.ToInteger(inv["invoice_id"]);
                                prospect.InvoiceCode = Db.ToString(inv["doc_no"]);
                                prospect.InvoiceTime = Db.ToString(inv["c_time"]);
                                // The invoice's payment mode is stored twice: in its own field and
                                // in the shared PaymentModeId that the sales order step also
                                // wrote.
                                prospect.InvoiceModeofPayId = Db.ToInteger(inv["payment_mode_id"]);
                                prospect.PaymentModeId = Db.ToInteger(inv["payment_mode_id"]);
                                prospect.PaymentModeName = Db.ToString(inv["payment_mode_name"]);
                                prospect.SaleOrderFinanaceSchemeId = Db.ToInteger(inv["finance_scheme_id"]);
                                prospect.SaleOrderFinanaceSchemeName = Db.ToString(inv["finance_scheme_name"]);
                                prospect.SaleOrderFinanaceLocation = Db.ToString(inv["finance_location"]);
                                prospect.InvoiceTaxId = Db.ToInteger(inv["tax_id"]);
                                prospect.InvoiceTaxAmount = Db.ToDecimal(inv["tax_amount"]);
                                prospect.IsPerforma = Db.ToString(inv["is_performa"]);
                                // Added rather than assigned. For example, 10000 paid against the
                                // sales order plus 5000 on the invoice gives PaidAmount 15000.
                                // Without a sales order, the sum starts from the zero default.
                                prospect.PaidAmount += Db.ToDecimal(inv["paid_amt"]);
                                // InvoiceAmount is the invoice's grand total, kept apart from the
                                // sales order's total in Amount.
                                prospect.InvoiceAmount = Db.ToDecimal(inv["grand_total"]);
                            }
                        }

                        // Accessory rows in table 6 come first. Table 5 is read only when table 6
                        // has no rows for this prospect, so the two sets are never merged.
                        var dr3 = ds.Tables[6].Select(String.Format("enquiry_id={0}", prospect.ProspectId));
                        if (dr3 == null || dr3.Any() == false)
                        {
                            dr3 = ds.Tables[5].Select(String.Format("enquiry_id={0}", prospect.ProspectId));
                        }
                        // Every matching row becomes one accessory, keeping the amount, discount
                        // and tax figures that come from the database.
                        foreach (DataRow dt in dr3)
                        {
                            M_SalesOrderAccessory accessory = new M_SalesOrderAccessory();
                            accessory.MaterialId = Db.ToInteger(dt["material_id"]);
                            accessory.MaterialName = Db.ToString(dt["name"]);
                            accessory.Qty = Db.ToInteger(dt["qty_ordered"]);
                            accessory.Amount = Db.ToDecimal(dt["amount"]);
                            accessory.DiscountType = Db.ToString(dt["discount_type"]);
                            accessory.DiscountValue = Db.ToDecimal(dt["discount"]);
                            accessory.NetAmount = Db.ToDecimal(dt["line_net_amount"]);
                            accessory.TaxId = Db.ToInteger(dt["tax_id"]);
                            accessory.TaxAmount = Db.ToDecimal(dt["tax_amount"]);
                            accessory.TaxPercent = Db.ToDecimal(dt["tax_percent"]);
                            prospect.Accessories.Add(accessory);
                        }

                        // Sales order attachments are keyed by the SalesOrderId set above, not by
                        // the prospect id. Without a matched sales order, the filter uses the
                        // default id.
                        foreach (DataRow dt in ds.Tables[7].Select(String.Format("so_id={0}", prospect.SalesOrderId)))
                        {
                            M_SaleOrder_File file = new M_SaleOrder_File();
                            file.SOFileId = Db.ToInteger(dt["trn_sale_order_file_id"]);
                            file.IdType = Db.ToInteger(dt["id_type_id"]);
                            file.IdTypeName = Db.ToString(dt["id_type_name"]);
                            // Url is the read path template plus the file name. FilePath is the
                            // save path template, a "/" separator and the same name. Both
                            // templates take company id and dealer id in that order.
                            file.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dt["image_name"]);
                            file.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dt["image_name"]);
                            prospect.SaleOrderFiles.Add(file);
                        }

                        // Challan attachments follow the same Url and FilePath pattern as the
                        // sales order files. They are keyed by the DeliveryChallanId from table 3.
                        foreach (DataRow dt in ds.Tables[8].Select(String.Format("trn_outward_id={0}", prospect.DeliveryChallanId)))
                        {
                            M_DeliveryChallan_File file = new M_DeliveryChallan_File();
                            file.DCFileId = Db.ToInteger(dt["trn_outward_file_id"]);
                            file.IdType = Db.ToInteger(dt["id_type_id"]);
                            file.IdTypeName = Db.ToString(dt["id_type_name"]);
                            file.Url = string.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dt["image_name"]);
                            file.FilePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dt["image_name"]);
                            prospect.DeliveryChallanFiles.Add(file);
                        }

                        // Checklist rows carry only two ids, the id of the stored row and the id
                        // of the checklist item. They are filtered by the same challan id as the
                        // files above.
                        foreach (DataRow dt in ds.Tables[9].Select(String.Format("trn_outward_id={0}", prospect.DeliveryChallanId)))
                        {
                            M_DeliveryChallan_CheckList checkList = new M_DeliveryChallan_CheckList();
                            checkList.DCCheckListId = Db.ToInteger(dt["trn_delivery_checklist_id"]);
                            checkList.CheckListId = Db.ToInteger(dt["delivery_checklist_id"]);
                            prospect.DeliveryChallanCheckList.Add(checkList);
                        }


                        // Allotment attachments are keyed by AllotmentId from table 2. Allotment
                        // and challan rows both use trn_outward_id, but each filter is given its
                        // own id.
                        foreach (DataRow dt in ds.Tables[10].Select(String.Format("trn_outward_id={0}", prospect.AllotmentId)))
                        {
                            M_Allotment_File file = new M_Allotment_File();
                            file.AllotFileId = Db.ToInteger(dt["trn_outward_file_id"]);
                            file.IdType = Db.ToInteger(dt["id_type_id"]);
                            file.IdTypeName = Db.ToString(dt["id_type_name"]);
                            file.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dt["image_name"]);
                            file.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dt["image_name"]);
                            prospect.AllotmentFiles.Add(file);
                        }

                        // Added only after every lookup is done, so the response never holds a
                        // partly filled prospect.
                        response.Prospects.Add(prospect);
                    }
                }
            }
            // Returned whether or not any rows were found. Callers see an empty Prospects list
            // when there was nothing to sync.
            return response;
        }

        #endregion
    }
}
