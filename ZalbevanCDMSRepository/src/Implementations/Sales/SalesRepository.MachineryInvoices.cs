/*
 * Maps machinery invoices for a user, branch, dealer and company from a multi-table DataSet into
 * M_Prospect_lead objects, and saves a single invoice with its item lines. GetFMInvoices passes
 * four int ids and a procedure name to Db.GetDataSet. It turns rows of table 0 into
 * GeneratedInvoices and rows of table 1 into PendingInvoices, and attaches child rows found by
 * filter in tables 2 to 7: delivery checklist, accessories, sale order files, delivery challan
 * files and allotment files. Attachment URLs and save paths come from Common.Common format strings
 * filled with the request's CompanyId and DealerId. SaveInvoiceFM packs the item list into a
 * DataTable sent as a structured parameter, and returns the document code through its ref argument
 * alongside a DBResponse. The two methods share no state; each builds its own parameters and reads
 * its own DataSet.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {

        /// <summary>
        /// Fills an M_InvoiceResponse_FM from the returned DataSet, whose tables are read purely by
        /// position. The order of the result sets therefore decides which rows land in
        /// GeneratedInvoices, which in PendingInvoices, and which child rows get joined to each.
        /// When no DataSet or no table comes back, the response is returned as its constructor left
        /// it.
        /// </summary>
        public M_InvoiceResponse_FM GetFMInvoices(M_Lead_Request request)
        {

            M_InvoiceResponse_FM invoiceRes = new M_InvoiceResponse_FM();

            // All four ids go as SqlDbType.Int; CompanyId and DealerId are reused below as {0} and
            // {1} when filling the attachment and audio path formats.
            DbParam[] Param = new DbParam[] {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId ,SqlDbType.Int)
            };

            // The procedure name and parameters are handed to Db.GetDataSet; everything below
            // works only on the DataSet it returns.
            DataSet ds = Db.GetDataSet("usp_api_fm_invoice_list", Param);

            // Neither list is touched unless a DataSet with at least one table came back.
            if (ds != null && ds.Tables.Count > 0)
            {
                // One scratch string serves two columns per row, first the model image name and
                // then the audio file name; each value is tested for empty before a path is built
                // from it.
                string model_image = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    
                      // Each row of table 0 becomes one GeneratedInvoices entry carrying lead,
                      // sales order, allotment, delivery and invoice details, plus child lists
                      // joined from tables 2 to 7.
                      foreach (DataRow dr in ds.Tables[0].Rows)
                      {
                          M_Prospect_lead ent = new M_Prospect_lead();
                          ent.ProspectId = Db.ToInteger(dr["pre_enquiry_id"]);
                          ent.ProspectCode = Db.ToString(dr["enquiry_no"]);
                          ent.CustomerName = Db.ToString(dr["customer_name"]);
                          ent.FatherName = Db.ToString(dr["fathername"]);
                          ent.Mobile = Db.ToString(dr["mob_number"]);
                          ent.Status = Db.ToString(dr["current_status"]);
                          ent.VillageId = Db.ToInteger(dr["village_id"]);
                          ent.DistrictId = Db.ToInteger(dr["district_id"]);
                          ent.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                          ent.BlockId = Db.ToInteger(dr["block_id"]);
                          ent.PostId = Db.ToInteger(dr["post_id"]);
                          ent.Village = Db.ToString(dr["village"]);
                          ent.City = Db.ToString(dr["city"]);
                          ent.Tehsil = Db.ToString(dr["tehsil"]);
                          ent.Block = Db.ToString(dr["block"]);
                          ent.Post = Db.ToString(dr["post"]);
                          ent.Address = Db.ToString(dr["address1"]);
                          ent.Pincode = Db.ToString(dr["pincode"]);
                          ent.ProspectDate = Db.ToString(dr["enquiry_date"]);
                          ent.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                          ent.ModelName = Db.ToString(dr["model_name"]);
                          model_image = Db.ToString(dr["model_image"]);
                          // An empty model_image falls back to DefaultModelImage; otherwise the
                          // name is appended straight to ModelImageGetPath with no separator, so
                          // "x.png" becomes ModelImageGetPath followed directly by "x.png" and the
                          // prefix must carry its own trailing separator.
                          ent.ModelImage = model_image != "" ? Common.Common.ModelImageGetPath + model_image : Common.Common.DefaultModelImage;
                          ent.IsAssigned = Db.ToString(dr["is_assigned"]);
                          ent.AssignedBy = Db.ToString(dr["assigned_by"]);
                          ent.SalesmanId = Db.ToInteger(dr["salesman_id"]);
                          ent.SalesmanName = Db.ToString(dr["salesman_name"]);
                          ent.ModelId = Db.ToInteger(dr["mst_model_id"]);
                          ent.LanguageId = Db.ToInteger(dr["mst_language_id"]);
                          ent.WhatsappNumber = Db.ToString(dr["whatsapp_number"]);
                          ent.CurrentStage = Db.ToString(dr["current_stage"]);
                          ent.AadharNumber = Db.ToString(dr["aadhar_number"]);
                          ent.FollowupDate = Db.ToString(dr["next_visit_date"]);
                          ent.FollowupFlag = Db.ToInteger(dr["followup_flag"]);
                          ent.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                          ent.FinanceModeName = Db.ToString(dr["finance_mode_name"]);
                          ent.SyncId = Db.ToLong(dr["sync_id"]);
                          ent.CCStatus = Db.ToString(dr["call_center_status"]);
                          ent.CCDate = Db.ToString(dr["agent_contact_date"]);
                          ent.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                          ent.CCAddInfo = Db.ToString(dr["remarks"]);
                          ent.CCRejectReason = Db.ToString(dr["reject_reason"]);
                          model_image = Db.ToString(dr["file_name"]);
                          // NPCCRetPath is a format string taking CompanyId as {0} and DealerId as
                          // {1}, and the file name is appended after formatting. An empty
                          // file_name leaves AudioFile as an empty string rather than a bare
                          // folder path.
                          ent.AudioFile = model_image != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + model_image : "";
                          // SalesOrderCode takes doc_no here, and the invoice section below reads
                          // the same doc_no column into InvoiceCode, so on generated rows both
                          // fields hold the same value.
                          ent.SalesOrderCode = Db.ToString(dr["doc_no"]);
                          ent.SalesOrderTime = Db.ToString(dr["so_time"]);
                          ent.AllotmentCode = Db.ToString(dr["AllotmentCode"]);
                          ent.AllotmentTime = Db.ToString(dr["allotmentDate"]);
                          ent.AllotmentTractorChasisNo = Db.ToString(dr["chasis_no"]);
                          ent.AllotmentTractorEngineNo = Db.ToString(dr["eng_no"]);
                          ent.AllotmentTractorColour = Db.ToString(dr["colour"]);
                          ent.AllotmentTractorModel = Db.ToString(dr["model"]);
                          ent.DeliveryChallanCode = Db.ToString(dr["DeliveryCode"]);
                          ent.DeliveryChallanTime = Db.ToString(dr["DeliveryDate"]);
                          // Info is not read from the row; it is always an empty string on
                          // generated entries.
                          ent.Info = "";
                          // PaidAmount is zeroed before the invoice section adds paid_amt to it,
                          // so it ends equal to that row's paid_amt.
                          ent.PaidAmount = 0;
                          ent.SaleOrderPaymentDate = Db.ToString(dr["exp_pay_date"]);
                          ent.PaymentModeName = Db.ToString(dr["payment_mode_name"]);
                          ent.SaleOrderFinanaceSchemeName = Db.ToString(dr["finance_scheme_name"]);
                          ent.SaleOrderFinanaceLocation = Db.ToString(dr["finance_location"]);
                          ent.InstallerName = Db.ToString(dr["installer_name"]);
                          ent.InstallDate = Db.ToString(dr["install_date"]);
                          ent.ExchangeModelName = Db.ToString(dr["exchange_model_name"]);
                          ent.ExchangeBrandName = Db.ToString(dr["exchange_manufacturer_name"]);
                          ent.ExchangeAmount = Db.ToDecimal(dr["exchange_price"]);
                          ent.PurchaseYear = Db.ToInteger(dr["purchase_year"]);
                          // Amount is grand_total here, and InvoiceAmount below reads the same
                          // column, so both fields match on generated rows.
                          ent.Amount = Db.ToDecimal(dr["grand_total"]);
                          ent.MarginAmount = Db.ToDecimal(dr["margin_amount"]);
                          ent.SalesOrderId = Db.ToInteger(dr["SalesOrderId"]);
                          ent.SaleOrderFinanaceSchemeId = Db.ToInteger(dr["finance_scheme_id"]);
                          ent.ExchangeModelId = Db.ToInteger(dr["exchange_model_id"]);
                          ent.PaymentModeId = Db.ToInteger(dr["payment_mode_id"]);
                          // DeliveryChallanId and AllotmentId, set here, are the keys the child
                          // filters below use for checklist, delivery challan file and allotment
                          // file rows, so they must be assigned before those filters run.
                          ent.DeliveryChallanId = Db.ToInteger(dr["DeliverytId"]);
                          ent.AllotmentId = Db.ToInteger(dr["AllotmentId"]);
                          ent.IsTradePlate = Db.ToString(dr["is_trade_plate"]);
                          ent.CommReasonId = Db.ToInteger(dr["comm_reason_id"]);
                          ent.NonCommReasonId1 = Db.ToInteger(dr["non_comm_reason1_id"]);
                          ent.NonCommReasonId2 = Db.ToInteger(dr["non_comm_reason2_id"]);

                          // Invoice
                          ent.InvoiceId = Db.ToInteger(dr["invoice_id"]);
                          ent.InvoiceCode = Db.ToString(dr["doc_no"]);
                          ent.InvoiceTime = Db.ToString(dr["invoicedate"]);
                          ent.InvoiceModeofPayId = Db.ToInteger(dr["payment_mode_id"]);
                          ent.PaymentModeId = Db.ToInteger(dr["payment_mode_id"]);
                          ent.PaymentModeName = Db.ToString(dr["payment_mode_name"]);
                          ent.SaleOrderFinanaceSchemeId = Db.ToInteger(dr["finance_scheme_id"]);
                          ent.SaleOrderFinanaceSchemeName = Db.ToString(dr["finance_scheme_name"]);
                          ent.SaleOrderFinanaceLocation = Db.ToString(dr["finance_location"]);
                          ent.InvoiceTaxId = Db.ToInteger(dr["tax_id"]);
                          ent.InvoiceTaxAmount = Db.ToDecimal(dr["tax_amount"]);
                          ent.IsPerforma = Db.ToString(dr["is_performa"]);
                          // Because ent is new for each row and PaidAmount was set to 0 above,
                          // this gives the row's own amount, not a running total. For example,
                          // paid_amt 1500 yields PaidAmount 1500 whatever earlier rows held.
                          ent.PaidAmount = ent.PaidAmount + Db.ToDecimal(dr["paid_amt"]);
                          ent.InvoiceAmount = Db.ToDecimal(dr["grand_total"]);
                          ent.CommReasonId = Db.ToInteger(dr["comm_reason_id"]);
                          ent.NonCommReasonId1 = Db.ToInteger(dr["non_comm_reason1_id"]);
                          ent.NonCommReasonId2 = Db.ToInteger(dr["non_comm_reason2_id"]);

                          // Check List
                          DataRow[] Rs = ds.Tables[2].Select(string.Format("trn_outward_id={0}", ent.DeliveryChallanId));
                          foreach (DataRow dCheckList in Rs)
                          {
                              M_DeliveryChallan_CheckListFM dCheckListEnt = new M_DeliveryChallan_CheckListFM();
                              dCheckListEnt.DCCheckListId = Db.ToInteger(dCheckList["trn_delivery_checklist_id"]);
                              dCheckListEnt.CheckListId = Db.ToInteger(dCheckList["delivery_checklist_id"]);
                              // Each checklist entry keeps both the per-challan row id and the
                              // checklist master id, in table order.
                              ent.DeliveryChallanCheckList.Add(dCheckListEnt);
                          }


                          // Accessories
                          Rs = ds.Tables[4].Select(string.Format("enquiry_id={0}", ent.ProspectId));
                          // Select returns an empty array rather than null when no row matches, so
                          // the Any test is what actually triggers the fallback.
                          if (Rs == null || !Rs.Any())
                          {
                              Rs = ds.Tables[3].Select(string.Format("enquiry_id={0}", ent.ProspectId));
                          }
                          // Accessory rows from either table are read with the same column names,
                          // so both tables must expose material_id, name, qty_ordered, amount,
                          // discount and tax columns as well as IsMachinery.
                          foreach (DataRow dAccessory in Rs)
                          {
                              M_SalesOrderAccessory A_ent = new M_SalesOrderAccessory();
                              A_ent.MaterialId = Db.ToInteger(dAccessory["material_id"]);
                              A_ent.MaterialName = Db.ToString(dAccessory["name"]);
                              A_ent.Qty = Db.ToInteger(dAccessory["qty_ordered"]);
                              A_ent.Amount = Db.ToDecimal(dAccessory["amount"]);
                              A_ent.DiscountType = Db.ToString(dAccessory["discount_type"]);
                              A_ent.DiscountValue = Db.ToDecimal(dAccessory["discount"]);
                              A_ent.NetAmount = Db.ToDecimal(dAccessory["line_net_amount"]);
                              A_ent.TaxId = Db.ToInteger(dAccessory["tax_id"]);
                              A_ent.TaxAmount = Db.ToDecimal(dAccessory["tax_amount"]);
                              A_ent.TaxPercent = Db.ToDecimal(dAccessory["tax_percent"]);
                              A_ent.IsMachinery = Db.ToString(dAccessory["IsMachinery"]);
                              ent.Accessories.Add(A_ent);
                          }

                          // Sale Order File
                          foreach (DataRow dr_so_file in ds.Tables[5].Select(string.Format("so_id={0}", ent.SalesOrderId)))
                          {
                              M_SaleOrder_File_FM so_file = new M_SaleOrder_File_FM();
                              so_file.SOFileId = Db.ToInteger(dr_so_file["trn_sale_order_file_id"]);
                              so_file.IdType = Db.ToInteger(dr_so_file["id_type_id"]);
                              so_file.IdTypeName = Db.ToString(dr_so_file["id_type_name"]);
                              // Url appends image_name directly to the formatted get path, while
                              // FilePath inserts "/" after the formatted save path. An image_name
                              // of "a.jpg" therefore gives GetPath+"a.jpg" for Url and
                              // SavePath+"/a.jpg" for FilePath.
                              so_file.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr_so_file["image_name"]);
                              so_file.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr_so_file["image_name"]);
                              ent.SaleOrderFiles.Add(so_file);
                          }

                          // Delivery Challan File
                          foreach (DataRow dr_dc_file in ds.Tables[6].Select(string.Format("trn_outward_id={0}", ent.DeliveryChallanId)))
                          {
                              M_DeliveryChallan_File_FM dc_file = new M_DeliveryChallan_File_FM();
                              dc_file.DCFileId = Db.ToInteger(dr_dc_file["trn_outward_file_id"]);
                              dc_file.IdType = Db.ToInteger(dr_dc_file["id_type_id"]);
                              dc_file.IdTypeName = Db.ToString(dr_dc_file["id_type_name"]);
                              dc_file.Url = string.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr_dc_file["image_name"]);
                              dc_file.FilePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr_dc_file["image_name"]);
                              ent.DeliveryChallanFiles.Add(dc_file);
                          }

                          // Allotment File
                          foreach (DataRow dr_a_file in ds.Tables[7].Select(string.Format("trn_outward_id={0}", ent.AllotmentId)))
                          {
                              M_Allotment_File_FM a_file = new M_Allotment_File_FM();
                              a_file.AllotFileId = Db.ToInteger(dr_a_file["trn_outward_file_id"]);
                              a_file.IdType = Db.ToInteger(dr_a_file["id_type_id"]);
                              a_file.IdTypeName = Db.ToString(dr_a_file["id_type_name"]);
                              a_file.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr_a_file["image_name"]);
                              a_file.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr_a_file["image_name"]);
                              ent.AllotmentFiles.Add(a_file);
                          }

                          // The entry is added only after all of its child lists are filled.
                          invoiceRes.GeneratedInvoices.Add(ent);
                      }
                  
                    
                }
                // The scratch name is cleared between the two tables; each pending row overwrites
                // it before use anyway.
                model_image = string.Empty;
                if (ds.Tables[1].Rows.Count > 0)
                {
                  

                      // Each row of table 1 becomes a PendingInvoices entry. Lead, sales order,
                      // allotment and delivery fields are mapped as for table 0, but no invoice
                      // column is read.
                      foreach (DataRow dr in ds.Tables[1].Rows)
                      {
                          M_Prospect_lead ent = new M_Prospect_lead();
                          ent.ProspectId = Db.ToInteger(dr["pre_enquiry_id"]);
                          ent.ProspectCode = Db.ToString(dr["enquiry_no"]);
                          ent.CustomerName = Db.ToString(dr["customer_name"]);
                          ent.FatherName = Db.ToString(dr["fathername"]);
                          ent.Mobile = Db.ToString(dr["mob_number"]);
                          ent.Status = Db.ToString(dr["current_status"]);
                          ent.VillageId = Db.ToInteger(dr["village_id"]);
                          ent.DistrictId = Db.ToInteger(dr["district_id"]);
                          ent.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                          ent.BlockId = Db.ToInteger(dr["block_id"]);
                          ent.PostId = Db.ToInteger(dr["post_id"]);
                          ent.Village = Db.ToString(dr["village"]);
                          ent.City = Db.ToString(dr["city"]);
                          ent.Tehsil = Db.ToString(dr["tehsil"]);
                          ent.Block = Db.ToString(dr["block"]);
                          ent.Post = Db.ToString(dr["post"]);
                          ent.Address = Db.ToString(dr["address1"]);
                          ent.Pincode = Db.ToString(dr["pincode"]);
                          ent.ProspectDate = Db.ToString(dr["enquiry_date"]);
                          ent.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);
                          ent.ModelName = Db.ToString(dr["model_name"]);
                          model_image = Db.ToString(dr["model_image"]);
                          ent.ModelImage = model_image != "" ? Common.Common.ModelImageGetPath + model_image : Common.Common.DefaultModelImage;
                          ent.IsAssigned = Db.ToString(dr["is_assigned"]);
                          ent.AssignedBy = Db.ToString(dr["assigned_by"]);
                          ent.SalesmanId = Db.ToInteger(dr["salesman_id"]);
                          ent.SalesmanName = Db.ToString(dr["salesman_name"]);
                          ent.ModelId = Db.ToInteger(dr["mst_model_id"]);
                          ent.LanguageId = Db.ToInteger(dr["mst_language_id"]);
                          ent.WhatsappNumber = Db.ToString(dr["whatsapp_number"]);
                          ent.CurrentStage = Db.ToString(dr["current_stage"]);
                          ent.AadharNumber = Db.ToString(dr["aadhar_number"]);
                          ent.FollowupDate = Db.ToString(dr["next_visit_date"]);
                          ent.FollowupFlag = Db.ToInteger(dr["followup_flag"]);
                          ent.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                          ent.FinanceModeName = Db.ToString(dr["finance_mode_name"]);
                          ent.SyncId = Db.ToLong(dr["sync_id"]);
                          ent.CCStatus = Db.ToString(dr["call_center_status"]);
                          ent.CCDate = Db.ToString(dr["agent_contact_date"]);
                          ent.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                          ent.CCAddInfo = Db.ToString(dr["remarks"]);
                          ent.CCRejectReason = Db.ToString(dr["reject_reason"]);
                          model_image = Db.ToString(dr["file_name"]);
                          // The audio path is built exactly as for generated rows: the formatted
                          // NPCCRetPath plus file_name, or an empty string when the name is empty.
                          ent.AudioFile = model_image != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + model_image : "";
                          ent.SalesOrderCode = Db.ToString(dr["doc_no"]);
                          ent.SalesOrderTime = Db.ToString(dr["so_time"]);
                          ent.AllotmentCode = Db.ToString(dr["AllotmentCode"]);
                          ent.AllotmentTime = Db.ToString(dr["allotmentDate"]);
                          ent.AllotmentTractorChasisNo = Db.ToString(dr["chasis_no"]);
                          ent.AllotmentTractorEngineNo = Db.ToString(dr["eng_no"]);
                          ent.AllotmentTractorColour = Db.ToString(dr["colour"]);
                          ent.AllotmentTractorModel = Db.ToString(dr["model"]);
                          ent.DeliveryChallanCode = Db.ToString(dr["DeliveryCode"]);
                          ent.DeliveryChallanTime = Db.ToString(dr["DeliveryDate"]);
                          // Pending rows have no invoice yet, so the invoice fields are explicitly
                          // blanked to empty strings and zeros. InvoiceId is not assigned and
                          // keeps the value the model starts with.
                          ent.InvoiceCode = "";
                          ent.InvoiceTime = "";
                          ent.Info = "";
                          ent.PaidAmount = 0;
                          ent.InvoiceAmount = 0;
                          ent.InvoiceModeofPayId = 0;
                          ent.InvoiceTaxId = 0;
                          ent.InvoiceTaxAmount = 0;
                          ent.IsPerforma = "";
                          ent.SaleOrderPaymentDate = Db.ToString(dr["exp_pay_date"]);
                          ent.PaymentModeName = Db.ToString(dr["payment_mode_name"]);
                          ent.SaleOrderFinanaceSchemeName = Db.ToString(dr["finance_scheme_name"]);
                          ent.SaleOrderFinanaceLocation = Db.ToString(dr["finance_location"]);
                          ent.InstallerName = Db.ToString(dr["installer_name"]);
                          ent.InstallDate = Db.ToString(dr["install_date"]);
                          ent.ExchangeModelName = Db.ToString(dr["exchange_model_name"]);
                          ent.ExchangeBrandName = Db.ToString(dr["exchange_manufacturer_name"]);
                          ent.ExchangeAmount = Db.ToDecimal(dr["exchange_price"]);
                          ent.PurchaseYear = Db.ToInteger(dr["purchase_year"]);
                          // On pending rows Amount still takes grand_total while InvoiceAmount
                          // stays 0, which lets a consumer see the order value before an invoice
                          // exists.
                          ent.Amount = Db.ToDecimal(dr["grand_total"]);
                          ent.MarginAmount = Db.ToDecimal(dr["margin_amount"]);
                          ent.SalesOrderId = Db.ToInteger(dr["SalesOrderId"]);
                          ent.SaleOrderFinanaceSchemeId = Db.ToInteger(dr["finance_scheme_id"]);
                          ent.ExchangeModelId = Db.ToInteger(dr["exchange_model_id"]);
                          ent.PaymentModeId = Db.ToInteger(dr["payment_mode_id"]);
                          ent.DeliveryChallanId = Db.ToInteger(dr["DeliverytId"]);
                          ent.AllotmentId = Db.ToInteger(dr["AllotmentId"]);
                          ent.IsTradePlate = Db.ToString(dr["is_trade_plate"]);
                          ent.CommReasonId = Db.ToInteger(dr["comm_reason_id"]);
                          ent.NonCommReasonId1 = Db.ToInteger(dr["non_comm_reason1_id"]);
                          ent.NonCommReasonId2 = Db.ToInteger(dr["non_comm_reason2_id"]);


                          // The child joins match those for generated rows: checklist by
                          // DeliveryChallanId, accessories by ProspectId with the table 4 then
                          // table 3 fallback, and files by SalesOrderId, DeliveryChallanId and
                          // AllotmentId.
                          DataRow[] Rs = ds.Tables[2].Select(string.Format("trn_outward_id={0}", ent.DeliveryChallanId));
                          foreach (DataRow dCheckList in Rs)
                          {
                              M_DeliveryChallan_CheckListFM dCheckListEnt = new M_DeliveryChallan_CheckListFM();
                              dCheckListEnt.DCCheckListId = Db.ToInteger(dCheckList["trn_delivery_checklist_id"]);
                              dCheckListEnt.CheckListId = Db.ToInteger(dCheckList["delivery_checklist_id"]);
                              ent.DeliveryChallanCheckList.Add(dCheckListEnt);
                          }


                          // Accessories
                          Rs = ds.Tables[4].Select(string.Format("enquiry_id={0}", ent.ProspectId));
                          // Table 3 is used only when table 4 has no accessory row for this
                          // enquiry; the two tables are never combined.
                          if (Rs == null || !Rs.Any())
                          {
                              Rs = ds.Tables[3].Select(string.Format("enquiry_id={0}", ent.ProspectId));
                          }
                          foreach (DataRow dAccessory in Rs)
                          {
                              M_SalesOrderAccessory A_ent = new M_SalesOrderAccessory();
                              A_ent.MaterialId = Db.ToInteger(dAccessory["material_id"]);
                              A_ent.MaterialName = Db.ToString(dAccessory["name"]);
                              A_ent.Qty = Db.ToInteger(dAccessory["qty_ordered"]);
                              A_ent.Amount = Db.ToDecimal(dAccessory["amount"]);
                              A_ent.DiscountType = Db.ToString(dAccessory["discount_type"]);
                              A_ent.DiscountValue = Db.ToDecimal(dAccessory["discount"]);
                              A_ent.NetAmount = Db.ToDecimal(dAccessory["line_net_amount"]);
                              A_ent.TaxId = Db.ToInteger(dAccessory["tax_id"]);
                              A_ent.TaxAmount = Db.ToDecimal(dAccessory["tax_amount"]);
                              A_ent.TaxPercent = Db.ToDecimal(dAccessory["tax_percent"]);
                              A_ent.IsMachinery = Db.ToString(dAccessory["IsMachinery"]);
                              ent.Accessories.Add(A_ent);
                          }

                          // Sale Order File
                          foreach (DataRow dr_so_file in ds.Tables[5].Select(string.Format("so_id={0}", ent.SalesOrderId)))
                          {
                              M_SaleOrder_File_FM so_file = new M_SaleOrder_File_FM();
                              so_file.SOFileId = Db.ToInteger(dr_so_file["trn_sale_order_file_id"]);
                              so_file.IdType = Db.ToInteger(dr_so_file["id_type_id"]);
                              so_file.IdTypeName = Db.ToString(dr_so_file["id_type_name"]);
                              so_file.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr_so_file["image_name"]);
                              so_file.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr_so_file["image_name"]);
                              ent.SaleOrderFiles.Add(so_file);
                          }

                          // Delivery Challan File
                          foreach (DataRow dr_dc_file in ds.Tables[6].Select(string.Format("trn_outward_id={0}", ent.DeliveryChallanId)))
                          {
                              M_DeliveryChallan_File_FM dc_file = new M_DeliveryChallan_File_FM();
                              dc_file.DCFileId = Db.ToInteger(dr_dc_file["trn_outward_file_id"]);
                              dc_file.IdType = Db.ToInteger(dr_dc_file["id_type_id"]);
                              dc_file.IdTypeName = Db.ToString(dr_dc_file["id_type_name"]);
                              dc_file.Url = string.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr_dc_file["image_name"]);
                              dc_file.FilePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr_dc_file["image_name"]);
                              ent.DeliveryChallanFiles.Add(dc_file);
                          }

                          // Allotment File
                          foreach (DataRow dr_a_file in ds.Tables[7].Select(string.Format("trn_outward_id={0}", ent.AllotmentId)))
                          {
                              M_Allotment_File_FM a_file = new M_Allotment_File_FM();
                              a_file.AllotFileId = Db.ToInteger(dr_a_file["trn_outward_file_id"]);
                              a_file.IdType = Db.ToInteger(dr_a_file["id_type_id"]);
                              a_file.IdTypeName = Db.ToString(dr_a_file["id_type_name"]);
                              a_file.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr_a_file["image_name"]);
                              a_file.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr_a_file["image_name"]);
                              ent.AllotmentFiles.Add(a_file);
                          }

                          // A lead whose row appears in both tables 0 and 1 would be added to both
                          // lists, since the two loops are independent.
                          invoiceRes.PendingInvoices.Add(ent);
                      }
                    
                }
               
            }

            // If the procedure returns rows in only one of the first two tables, the other list
            // stays as the response's constructor initialised it.
            return invoiceRes;
        }


        

        /// <summary>
        /// Saves one invoice with its item lines. StatusId in the returned DBResponse carries the
        /// result column and Date carries PrvInvoiceDate, while the document code is written to
        /// invoice_no. If no table or no row comes back, res is returned as newly constructed and
        /// invoice_no keeps whatever the caller passed in.
        /// </summary>
        public DBResponse SaveInvoiceFM(M_SaleInvoice request, ref string invoice_no)
        {
            DBResponse res = new DBResponse();
            // The column order and types here must match what @tbl_items expects, because rows are
            // added positionally below.
            DataTable Items = new DataTable();
            Items.Columns.AddRange(new DataColumn[] { new DataColumn("material_id", typeof(int)),
                                                      new DataColumn("qty", typeof(int)), 
                                                      new DataColumn("amount", typeof(decimal)),                                                       
                                                      new DataColumn("tax_id", typeof(int)), 
                                                      new DataColumn("tax_amount", typeof(decimal)), 
                                                      new DataColumn("discount_type", typeof(string)),
                                                      new DataColumn("discount_value", typeof(decimal)),
                                                      new DataColumn("net_amount", typeof(decimal)),
                                                      new DataColumn("IsMachinery", typeof(string))
            });

            // Lines with MaterialId 0 or less are dropped, so items with ids 5, 0 and 9 produce
            // two rows, for 5 and 9. An empty or fully filtered list still sends an empty table.
            foreach (M_SaleInvoice_Item s in request.Items)
            {
                // Rows.Add assigns the values by position, so this argument order must follow the
                // column order declared above.
                if (s.MaterialId > 0)
                    Items.Rows.Add(s.MaterialId, s.Qty, s.Amount, 
                                s.TaxId, s.TaxAmount, 
                                s.DiscountType, s.DiscountValue, 
                                s.NetAmount, s.IsMachinery
                                );
            }


            // Ids go as Int, money as Decimal, and text, including the invoice date, as VarChar,
            // so InvoiceDate is sent as the caller's string unchanged. A null or empty IsPerforma
            // is sent as "N", and any other value passes through as given.
            DbParam[] Param = new DbParam[] {
                                                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                                                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                                                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                                                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                                                new DbParam("@allotment_id",request.AllotmentId,SqlDbType.Int),
                                                new DbParam("@deliverychallan_id",request.DeliveryChallanId,SqlDbType.Int),
                                                new DbParam("@enquiry_id",request.EnquiryId,SqlDbType.Int),
                                                new DbParam("@salesorder_id",request.SalesOrderId,SqlDbType.Int),
                                                new DbParam("@modeofpayment_id",request.ModeofPaymentId,SqlDbType.Int),
                                                new DbParam("@tax_id",request.TaxId,SqlDbType.Int),
                                                new DbParam("@taxamount",request.TaxAmount,SqlDbType.Decimal),
                                                new DbParam("@grandtotal",request.GrandTotal,SqlDbType.Decimal),
                                                new DbParam("@is_performa",(string.IsNullOrEmpty(request.IsPerforma)?"N":request.IsPerforma),SqlDbType.VarChar),
                                                new DbParam("@tbl_items",Items,SqlDbType.Structured),
                                                new DbParam("@invoice_id",request.InvoiceId,SqlDbType.Int),
                                                new DbParam("@invoice_date",request.InvoiceDate,SqlDbType.VarChar),
                                                new DbParam("@customer_name",request.CustomerName,SqlDbType.VarChar),
                                                new DbParam("@father_name",request.FatherName,SqlDbType.VarChar),
                                                new DbParam("@address",request.Address,SqlDbType.VarChar),
                                                new DbParam("@district_id",request.DistrictId,SqlDbType.Int),
                                                new DbParam("@tehsil_id",request.TehsilId,SqlDbType.Int),
                                                new DbParam("@village_id",request.VillageId,SqlDbType.Int),
                                                new DbParam("@pincode",request.Pincode,SqlDbType.VarChar),
                                                new DbParam("@finance_scheme_id",request.FinanaceSchemeId,SqlDbType.Int),
                                                new DbParam("@finance_location",request.FinanaceLocation,SqlDbType.VarChar)
                                                               
                                           };
            // The procedure name and parameters are handed to Db.GetDataSet; only the first row of
            // the first returned table is read.
            DataSet ds = Db.GetDataSet("usp_api_save_invoice_get_fm", Param);
            if (ds != null && ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Further rows and any further tables in the DataSet are ignored.
                    DataRow dsRow = ds.Tables[0].Rows[0];
                    
                    int result = Db.ToInteger(dsRow["result"]);
                    // doc_code is written into the ref argument, which is how the caller receives
                    // the invoice number.
                    invoice_no = Db.ToString(dsRow["doc_code"]);
                    // PrvInvoiceDate is passed back as a string in res.Date with no parsing.
                    res.Date = Db.ToString(dsRow["PrvInvoiceDate"]);
                    // StatusId reads the same result column as the local above, so the caller
                    // decides success or failure from this value.
                    res.StatusId = Db.ToInteger(dsRow["result"]);
                }
            }
            return res;
        }
    }
}
