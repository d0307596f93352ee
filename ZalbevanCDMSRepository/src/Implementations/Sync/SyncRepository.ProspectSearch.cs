/*
 * Reads prospect and dealer data for a sync API by calling stored procedures with user, branch,
 * dealer and company ids, then mapping the returned DataSet tables onto business model objects.
 * Search is the heaviest path: each row of the first table becomes an M_Prospect, and later tables
 * are filtered by that prospect's id, or by the sales order, challan or allotment id just read, to
 * attach sales order, allotment, challan, invoice, accessory, file and checklist details, so those
 * ids must be set before the dependent tables are read. GetSalesManEnquiries maps the same main
 * columns but reads no child tables, while ProductFab and GetLocations report a status through a
 * ref int read from a "result" column. SendSMS and ResetPwd act only when a passed code matches a
 * configured value, and then do their work on a new thread. UserActiveUpdate and
 * UpdateNotificationRead pass ids to update procedures and return the int from that call
 * unchanged.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Sync;
using Zalbevan.CDMS.Repository.Contracts.Sync;
using Zalbevan.CDMS.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sync
{
    public partial class SyncRepository : ISyncRepository
    {
        #region Search
        /// <summary>
        /// Builds one M_Prospect per row of table 0 from usp_api_search_prospect, using tables 1 to
        /// 10 of the same DataSet for related records. When table 0 has rows, the code indexes up
        /// to Tables[10] without checking Tables.Count, so the procedure must then return at least
        /// eleven tables. If the DataSet is null or table 0 is empty, the response comes back with
        /// no prospects added.
        /// </summary>
        public M_TransactionResponse Search(M_Search_Request request)
        {
            M_TransactionResponse response = new M_TransactionResponse();
            // The request's search text goes in as VarChar next to the four scope ids; how it is
            // matched is left to the procedure.
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@search", request.Search, SqlDbType.VarChar),
            };
            DataSet ds = Db.GetDataSet("usp_api_search_prospect", param);
            // The guard covers only table 0; tables 1 to 10 are read afterwards without their own
            // existence checks.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // rpath is shared by the model image and the audio file name, and it is reassigned
                // right before each use, so no value carries over from one row to the next.
                String rpath = string.Empty;
                foreach(DataRow dr in ds.Tables[0].Rows)
                {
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
                    rpath = Db.ToString(dr["model_image"]);
                    // An empty model_image falls back to DefaultModelImage; otherwise the stored
                    // name is appended to ModelImageGetPath, so a row holding "m1.png" gets
                    // ModelImageGetPath + "m1.png".
                    prospect.ModelImage = rpath != "" ? Common.Common.ModelImageGetPath + rpath : Common.Common.DefaultModelImage;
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
                    prospect.SyncId = Db.ToLong(dr["sync_id"]);


                    prospect.CCStatus = Db.ToString(dr["call_center_status"]);
                    prospect.CCDate = Db.ToString(dr["agent_contact_date"]);
                    prospect.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                    prospect.CCAddInfo = Db.ToString(dr["remarks"]);
                    prospect.CCRejectReason = Db.ToString(dr["reject_reason"]);
                    rpath = Db.ToString(dr["file_name"]);
                    // AudioFile stays empty when there is no file name; otherwise NPCCRetPath is
                    // formatted with CompanyId as argument 0 and DealerId as argument 1, and the
                    // name is appended with no separator added here.
                    prospect.AudioFile = rpath != "" ? String.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + rpath : "";

                    // These defaults mean a prospect that has no sales order, allotment, challan
                    // or invoice still returns empty strings and zero amounts for those stages;
                    // the lookups below overwrite them only when a matching row exists.
                    prospect.SalesOrderCode = "";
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
                    // PaidAmount starts at zero because the invoice step below adds to it instead
                    // of replacing it.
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

                    // Table 1 holds sales orders keyed by en_id. The filter text is built from the
                    // prospect id, so prospect 42 gives "en_id=42", and only the first matching
                    // row is used if there are several.
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        DataRow so = ds.Tables[1].Select(String.Format("en_id={0}", prospect.ProspectId)).FirstOrDefault();
                        if(so != null)
                        {
                            // The SalesOrderId set here is later the key for the sales order files
                            // in table 7. When no row matches, it keeps its earlier value and the
                            // file filter uses that value.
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
                        }
                    }
                    // Table 2 holds allotments keyed by enquiry_id; the AllotmentId read from
                    // trn_outward_id is the key later used to find allotment files in table 10.
                    if (ds.Tables[2].Rows.Count > 0)
                    {
                        DataRow al = ds.Tables[2].Select(String.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                        if(al != null)
                        {
                            prospect.AllotmentId = Db.ToInteger(al["trn_outward_id"]);
                            prospect.AllotmentCode = Db.ToString(al["doc_no"]);
                            prospect.AllotmentTime = Db.ToString(al["c_time"]);
                            prospect.AllotmentTractorChasisNo = Db.ToString(al["chasis_no"]);
                            prospect.AllotmentTractorEngineNo = Db.ToString(al["eng_no"]);
                            prospect.AllotmentTractorColour = Db.ToString(al["colour"]);
                            prospect.AllotmentTractorModel = Db.ToString(al["model"]);
                        }
                    }
                    // Table 3 holds delivery challans keyed by enquiry_id. The DeliveryChallanId
                    // taken from trn_outward_id is what tables 8 and 9 are filtered on, so this
                    // block must run before those loops.
                    if (ds.Tables[3].Rows.Count > 0)
                    {
                        DataRow dc = ds.Tables[3].Select(String.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                        if (dc != null)
                        {
                            prospect.DeliveryChallanId = Db.ToInteger(dc["trn_outward_id"]);
                            prospect.DeliveryChallanCode = Db.ToString(dc["doc_no"]);
                            prospect.DeliveryChallanTime = Db.ToString(dc["c_time"]);
                            prospect.IsTradePlate = Db.ToString(dc["is_trade_plate"]);

                            // The same challan row also supplies the installer and the decision
                            // and reason ids, so one lookup fills both delivery and installation
                            // fields.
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
                    // Table 4 holds invoices keyed by enquiry_id; unlike the other stages, this
                    // one adds to the amount already taken from the sales order.
                    if (ds.Tables[4].Rows.Count > 0)
                    {
                        DataRow iv = ds.Tables[4].Select(String.Format("enquiry_id={0}", prospect.ProspectId)).FirstOrDefault();
                        if (iv != null)
                        {
                            prospect.InvoiceId = Db.ToInteger(iv["invoice_id"]);
                            prospect.InvoiceCode = Db.ToString(iv["doc_no"]);
                            prospect.InvoiceTime = Db.ToString(iv["c_time"]);
                            prospect.InvoiceModeofPayId = Db.ToInteger(iv["payment_mode_id"]);
                            prospect.InvoiceTaxId = Db.ToInteger(iv["tax_id"]);
                            prospect.InvoiceTaxAmount = Db.ToDecimal(iv["tax_amount"]);
                            prospect.IsPerforma = Db.ToString(iv["is_performa"]);
                            // The invoice paid_amt is added to any sales order paid_amt already
                            // stored, so a sales order paid 5000 plus an invoice paid 2000 gives
                            // PaidAmount 7000. With no sales order row, the sum starts from the
                            // zero set above.
                            prospect.PaidAmount = prospect.PaidAmount + Db.ToDecimal(iv["paid_amt"]);
                            prospect.InvoiceAmount = Db.ToDecimal(iv["grand_total"]);
                        }
                    }
                    // Accessories come from table 6 when it has rows for this prospect, and only
                    // otherwise from table 5; the two sources are never merged. DataTable.Select
                    // returns an empty array rather than null when nothing matches, so the Any
                    // check is what triggers the fallback.
                    DataRow[] accList;
                    accList = ds.Tables[6].Select(String.Format("enquiry_id={0}", prospect.ProspectId));
                    if(accList == null || !accList.Any())
                    {
                        accList = ds.Tables[5].Select(String.Format("enquiry_id={0}", prospect.ProspectId));
                    }
                    // Each accessory row is mapped as given, including line_net_amount and
                    // tax_amount, and no totals are recomputed here. prospect.Accessories must
                    // already be a usable collection, since it is added to without being created
                    // in this method.
                    foreach (DataRow soa in accList)
                    {
                        M_SalesOrderAccessory soAccessory = new M_SalesOrderAccessory();
                        soAccessory.MaterialId = Db.ToInteger(soa["material_id"]);
                        soAccessory.MaterialName = Db.ToString(soa["name"]);
                        soAccessory.Qty = Db.ToInteger(soa["qty_ordered"]);
                        soAccessory.Amount = Db.ToDecimal(soa["amount"]);
                        soAccessory.DiscountType = Db.ToString(soa["discount_type"]);
                        soAccessory.DiscountValue = Db.ToDecimal(soa["discount"]);
                        soAccessory.NetAmount = Db.ToDecimal(soa["line_net_amount"]);
                        soAccessory.TaxId = Db.ToInteger(soa["tax_id"]);
                        soAccessory.TaxPercent = Db.ToDecimal(soa["tax_percent"]);
                        soAccessory.TaxAmount = Db.ToDecimal(soa["tax_amount"]);
                        prospect.Accessories.Add(soAccessory);
                    }
                    // Sales order files are matched on SalesOrderId, not on the prospect id, which
                    // is why the sales order block above has to run first.
                    foreach (DataRow sof in ds.Tables[7].Select(String.Format("so_id={0}", prospect.SalesOrderId)))
                    {
                        M_SaleOrder_File sof_file = new M_SaleOrder_File();
                        sof_file.SOFileId = Db.ToInteger(sof["trn_sale_order_file_id"]);
                        sof_file.IdType = Db.ToInteger(sof["id_type_id"]);
                        sof_file.IdTypeName = Db.ToString(sof["id_type_name"]);
                        // Url joins the formatted get path and the image name directly, while
                        // FilePath puts a "/" between the formatted save path and the name, so the
                        // two are built with different separators from the same image_name.
                        sof_file.Url = String.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(sof["image_name"]);
                        sof_file.FilePath = String.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(sof["image_name"]);
                        prospect.SaleOrderFiles.Add(sof_file);
                    }
                    foreach (DataRow dcf in ds.Tables[8].Select(String.Format("trn_outward_id={0}", prospect.DeliveryChallanId)))
                    {
                        M_DeliveryChallan_File dcf_file = new M_DeliveryChallan_File();
                        dcf_file.DCFileId = Db.ToInteger(dcf["trn_outward_file_id"]);
                        dcf_file.IdType = Db.ToInteger(dcf["id_type_id"]);
                        dcf_file.IdTypeName = Db.ToString(dcf["id_type_name"]);
                        dcf_file.Url = String.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dcf["image_name"]);
                        dcf_file.FilePath = String.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dcf["image_name"]);
                        prospect.DeliveryChallanFiles.Add(dcf_file);
                    }
                    // Checklist rows share the challan key with the challan files, so both lists
                    // are filled only from rows whose trn_outward_id equals DeliveryChallanId.
                    foreach (DataRow cl in ds.Tables[9].Select(String.Format("trn_outward_id={0}", prospect.DeliveryChallanId)))
                    {
                        M_DeliveryChallan_CheckList cl_list = new M_DeliveryChallan_CheckList();
                        cl_list.DCCheckListId = Db.ToInteger(cl["trn_delivery_checklist_id"]);
                        cl_list.CheckListId = Db.ToInteger(cl["delivery_checklist_id"]);
                        prospect.DeliveryChallanCheckList.Add(cl_list);
                    }
                    // This al is the loop row over table 10 and is separate from the allotment row
                    // read earlier; files are matched on AllotmentId.
                    foreach (DataRow al in ds.Tables[10].Select(String.Format("trn_outward_id={0}", prospect.AllotmentId)))
                    {
                        M_Allotment_File al_file = new M_Allotment_File();
                        al_file.AllotFileId = Db.ToInteger(al["trn_outward_file_id"]);
                        al_file.IdType = Db.ToInteger(al["id_type_id"]);
                        al_file.IdTypeName = Db.ToString(al["id_type_name"]);
                        al_file.Url = String.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(al["image_name"]);
                        al_file.FilePath = String.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(al["image_name"]);
                        prospect.AllotmentFiles.Add(al_file);
                    }
                    // The prospect is added only after all of its child tables are read, so an
                    // exception in any lookup ends the whole call rather than returning a
                    // half-filled entry.
                    response.Prospects.Add(prospect);
                }
            }
            return response;
        }
        #endregion
        #region Salesman Enquiries
        /// <summary>
        /// Lists a salesman's enquiries for the from and to dates passed as DateTime parameters to
        /// usp_api_get_salesman_enquiries, mapping only table 0. It returns an empty list, never
        /// null, when nothing comes back. It fills fewer fields than Search: father name, district,
        /// tehsil, block and post ids, finance mode and sync id are not read, and no sales order,
        /// allotment, challan, invoice, accessory or file data is attached.
        /// </summary>
        public List<M_Prospect> GetSalesManEnquiries(M_GetFollowupsRequest request)
        {
            List<M_Prospect> response = new List<M_Prospect>();
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", request.Fromdate, SqlDbType.DateTime),
                new DbParam("@to_date", request.ToDate, SqlDbType.DateTime),
            };
            DataSet ds = Db.GetDataSet("usp_api_get_salesman_enquiries", param);
            // Only table 0 is read here, so unlike Search this path needs no further tables from
            // the procedure.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                String rpath = string.Empty;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    M_Prospect prospect = new M_Prospect();
                    prospect.ProspectId = Db.ToInteger(dr["pre_enquiry_id"]);
                    prospect.ProspectCode = Db.ToString(dr["enquiry_no"]);
                    prospect.CustomerName = Db.ToString(dr["customer_name"]);
                    prospect.Mobile = Db.ToString(dr["mob_number"]);
                    prospect.Status = Db.ToString(dr["current_status"]);
                    prospect.Address = Db.ToString(dr["address1"]);
                    prospect.Pincode = Db.ToString(dr["pincode"]);
                    prospect.VillageId = Db.ToInteger(dr["village_id"]);
                    prospect.Village = Db.ToString(dr["village"]);
                    prospect.City = Db.ToString(dr["city"]);
                    prospect.Tehsil = Db.ToString(dr["tehsil"]);
                    prospect.Block = Db.ToString(dr["block"]);
                    prospect.Post = Db.ToString(dr["post"]);
                    prospect.ProspectDate = Db.ToString(dr["enquiry_date"]);
                    prospect.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                    prospect.ModelName = Db.ToString(dr["model_name"]);
                    rpath = Db.ToString(dr["model_image"]);
                    prospect.ModelImage = rpath != "" ? Common.Common.ModelImageGetPath + rpath : Common.Common.DefaultModelImage;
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

                    prospect.CCStatus = Db.ToString(dr["call_center_status"]);
                    prospect.CCDate = Db.ToString(dr["agent_contact_date"]);
                    prospect.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                    prospect.CCAddInfo = Db.ToString(dr["remarks"]);
                    prospect.CCRejectReason = Db.ToString(dr["reject_reason"]);
                    rpath = Db.ToString(dr["file_name"]);
                    prospect.AudioFile = rpath != "" ? String.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + rpath : "";

                    // Stage fields are cleared the same way as in Search, but because no child
                    // tables are read here, they always stay empty strings and zero.
                    prospect.SalesOrderCode = "";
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
                    prospect.PaidAmount = 0;
                    prospect.InvoiceAmount = 0;
                    response.Add(prospect);
                }
            }
            return response;
        }
        /// <summary>
        /// Sends the company, dealer and user ids to usp_api_user_active_log_upd and returns the
        /// int from the Db.Insert call as is, leaving callers to interpret it.
        /// </summary>
        public int UserActiveUpdate(M_BaseData request)
        {
            DbParam[] param = new DbParam[]
            {
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
            };
            return Db.Insert("usp_api_user_active_log_upd", param, true);
        }
        public int UpdateNotificationRead(M_UpdateNotificationRead_Request request)
        {
            DbParam[] param = new DbParam[]
            {
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@log_id", request.LogId, SqlDbType.Int)
            };
            return Db.Insert("usp_api_notifcation_log_upd", param, true);
        }
        #endregion
        #region SMS
        /// <summary>
        /// Does nothing unless code equals Common.Common.SMSCode and sms has text. When both hold,
        /// the sending runs on a new thread and this method returns at once, so the caller gets no
        /// result or error from the sends. A Thread created this way is a foreground thread, so the
        /// process does not exit until it finishes.
        /// </summary>
        public void SendSMS(long code, String sms)
        {
            if (Common.Common.SMSCode == code && !String.IsNullOrEmpty(sms))
            {
                System.Threading.Thread taskThread = new System.Threading.Thread(delegate ()
                {
                    // Overload resolution picks the private one-argument SendSMS, so this is not a
                    // recursive call to the public method.
                    SendSMS(sms);
                });
                taskThread.Start();
            }
        }
        /// <summary>
        /// Sends the same text to every mob_number in table 0 of usp_tmp_get_sms_users, one
        /// SMSUtility.SendSMS_DLT call per row, in row order. With no try/catch, an exception from
        /// any call ends the loop on that thread and leaves the later numbers unsent.
        /// </summary>
        private void SendSMS(String sms)
        {
            DataSet ds = Db.GetDataSet("usp_tmp_get_sms_users");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    SMSUtility.SendSMS_DLT(Db.ToString(dr["mob_number"]), sms, "1");
                }
            }
        }
        #endregion
        #region Password Reset
        /// <summary>
        /// Uses the same gate as SendSMS, checked against Common.Common.PwdCode. When it matches,
        /// ResetDealerLoginPasswords runs on a new foreground thread and this method returns
        /// immediately without any status.
        /// </summary>
        public void ResetPwd(long code)
        {
            if (Common.Common.PwdCode == code)
            {
                System.Threading.Thread taskThread = new System.Threading.Thread(delegate ()
                {
                    ResetDealerLoginPasswords();
                });
                taskThread.Start();
            }
        }
        /// <summary>
        /// For each row from usp_tmp_get_dealer_login_user, the oem_dealer_code is upper-cased and
        /// used both as the username and as the input to PBKDF2.CreatePasswordHash, and the result
        /// is sent with adm_user_id to usp_tmp_upd_dealer_login_pwd. A dealer code "ab12" thus
        /// becomes username "AB12", and its hash is computed from "AB12". Rows are updated one call
        /// at a time, so a failure partway leaves earlier rows updated and later ones unchanged.
        /// </summary>
        private void ResetDealerLoginPasswords()
        {
            DataTable dt = Db.GetDataTable("usp_tmp_get_dealer_login_user");
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    int user_id = Db.ToInteger(dr["adm_user_id"]);
                    String UserName = Db.ToString(dr["oem_dealer_code"]).ToUpper();
                    String hashedPassword = PBKDF2.CreatePasswordHash(UserName);
                    DbParam[] param = new DbParam[]
                    {
                        new DbParam("@user_id", user_id, SqlDbType.Int),
                        new DbParam("@username", UserName, SqlDbType.VarChar),
                        new DbParam("@pwd", hashedPassword, SqlDbType.NVarChar),
                    };
                    // The return value of each update call is ignored.
                    Db.Insert("usp_tmp_upd_dealer_login_pwd", param, true);
                }
            }
        }
        #endregion
        #region Product Fab
        /// <summary>
        /// Returns null unless table 0 has rows and the result column of its first row is above
        /// zero. output is set from that column whenever table 0 has rows, and otherwise keeps the
        /// value the caller passed. Every table 0 row is also treated as a model, so the status
        /// column travels alongside the model data.
        /// </summary>
        public M_ProductFab_Response ProductFab(M_ProductFab_Request request, ref int output)
        {
            M_ProductFab_Response response = null;
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@fab_type",request.FabType, SqlDbType.VarChar),
            };
            DataSet ds = Db.GetDataSet("usp_api_get_product_fab_list", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    response = new M_ProductFab_Response();
                    String rpath = String.Empty;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_PF_Model model = new M_PF_Model();
                        model.Id = Db.ToInteger(dr["mst_model_id"]);
                        model.Name = Db.ToString(dr["name"]);
                        rpath = Db.ToString(dr["model_image"]);
                        model.Image = rpath != "" ? Common.Common.ModelImageGetPath + rpath : Common.Common.DefaultModelImage;
                        // Table 1 is filtered with "model_id = " plus the model id, so model 7
                        // gives "model_id = 7" and picks up every matching fab row. A model with
                        // no fab rows is still added, just with nothing appended to its FabList.
                        DataRow[] ar = ds.Tables[1].Select("model_id = " + model.Id);
                        if (ar != null && ar.Any())
                        {
                            foreach (DataRow fl in ar)
                            {
                                M_PF_Model_Fab fab = new M_PF_Model_Fab();
                                // Title and Description both take the model name; the fab row
                                // supplies only the language and the blob location.
                                fab.Title = model.Name;
                                fab.Description = model.Name;
                                fab.Language = Db.ToString(fl["language"]);

                                if (request.FabType != "B")
                                {
                                    fab.azure_container = Db.ToString(fl["azure_container"]);
                                    fab.azure_blob_media_url = Db.ToString(fl["azure_blob_url"]);
                                }
                                else
                                {
                                    fab.azure_container = Db.ToString(fl["azure_container"]);
                                    fab.azure_blob_media_url = Db.ToString(fl["azure_blob_url"]);
                                }

                                // FabUrl is built by Common.Common.BlobUrl from the container and
                                // blob url only when the container value is not null; otherwise it
                                // is set to an empty string, so FabUrl is always assigned a value.
                                if (fab.azure_container != null)
                                {
                                    fab.FabUrl = Common.Common.BlobUrl(fab.azure_container, fab.azure_blob_media_url);
                                }
                                else
                                {
                                    fab.FabUrl = "";
                                }


                                model.FabList.Add(fab);
                            }
                        }
                        response.Models.Add(model);
                    }
                }
            }
            return response;
        }
        #endregion
        #region Locations
        /// <summary>
        /// Returns locations of request.Type under ParentId from table 1 of
        /// usp_api_get_locations_by_type, and writes the result column of table 0's first row to
        /// output. The list is null, not empty, when that status is zero or below or when table 1
        /// is missing or has no rows, so callers must check for null. output keeps its passed value
        /// if table 0 is empty.
        /// </summary>
        public List<M_Location> GetLocations(M_Get_Location_Request request, ref int output)
        {
            List<M_Location> locations = null;
            DbParam[] param = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@type",request.Type, SqlDbType.VarChar),
                new DbParam("@parent_id",request.ParentId,SqlDbType.Int),
            };
            DataSet ds = Db.GetDataSet("usp_api_get_locations_by_type", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    // Unlike Search, this checks Tables.Count before touching table 1, so a
                    // procedure that returns only the status table yields null instead of an
                    // exception.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        locations = new List<M_Location>();
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            // Each location takes only the id and name columns; any other columns
                            // in table 1 are ignored.
                            locations.Add(new M_Location() { Id = Db.ToInteger(dr["id"]), Name = Db.ToString(dr["name"]) });
                        }
                    }
                }
            }
            return locations;
        }
        #endregion
    }
}
