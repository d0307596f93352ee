/*
 * Reads one dealer's invoice list for a date range from the usp_api_invoice_list stored procedure
 * and shapes it into two lists of lead records: generated invoices and invoices still pending. The
 * procedure returns a DataSet whose tables are read by position. Tables 0 and 1 hold one row per
 * lead, and tables 2 through 7 hold child rows that are matched back to each lead by id with
 * DataTable.Select; those child rows are checklist items, accessories, and sale order, delivery
 * challan and allotment files. Both parent tables go through the same column mapping, except that
 * pending rows get blank invoice fields. Attachment URLs and save paths are built from shared path
 * templates filled with the request's company and dealer ids.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        #region Pre-Order-Enquiry GetInvoices

        /// <summary>
        /// Takes the user, branch, dealer and company ids and a from/to date pair from the request
        /// and passes them straight to the procedure. The company and dealer ids are also reused to
        /// build every recording URL, file URL and save path. The method does no paging or
        /// filtering of its own, so every row the procedure returns for these arguments ends up in
        /// the response.
        /// </summary>
        public M_InvoiceResponse_FM GetInvoices(M_Lead_Request request)
        {
            // Created before the query so that a null DataSet, or one with no tables, still yields
            // a response object rather than null.
            M_InvoiceResponse_FM response = new M_InvoiceResponse_FM();
            {
                // Parameter names and SQL types must match the procedure's signature. The two
                // dates are sent as DateTime, so any time part carried by the request reaches the
                // procedure too.
                DbParam[] dbParams = new DbParam[] {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@from_date", request.from_date, SqlDbType.DateTime),
                    new DbParam("@to_date", request.to_date, SqlDbType.DateTime)
                };
                // The table order in this result is the contract the rest of the method depends
                // on: 0 generated invoices, 1 pending, 2 delivery checklist, 3 and 4 accessories,
                // 5 sale order files, 6 delivery challan files, 7 allotment files. Adding or
                // reordering result sets in the procedure shifts every index used below.
                DataSet ds = Db.GetDataSet("usp_api_invoice_list", dbParams);
                // The code past this check reads tables up to index 7, so it relies on the
                // procedure returning all eight result sets whenever it returns any.
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Scratch holder for a raw file name read from the row. It is used for the
                    // model image and then for the call recording, and each use assigns it before
                    // reading it.
                    string image = string.Empty;

                    #region Generated Invoices Data
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Each row becomes one M_Prospect_lead that carries lead, sales order,
                        // allotment, delivery challan and invoice data in a single flat object.
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            M_Prospect_lead oData = new M_Prospect_lead();
                            // ProspectId, SalesOrderId, DeliveryChallanId and AllotmentId are read
                            // in this block and later serve as the keys for the child-table
                            // lookups, so they must be set before those loops run.
                            oData.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                            oData.ProspectCode = Db.ToString(row["enquiry_no"]);
                            oData.CustomerName = Db.ToString(row["customer_name"]);
                            oData.FatherName = Db.ToString(row["fathername"]);
                            oData.Mobile = Db.ToString(row["mob_number"]);
                            oData.Status = Db.ToString(row["current_status"]);
                            oData.VillageId = Db.ToInteger(row["village_id"]);
                            oData.DistrictId = Db.ToInteger(row["district_id"]);
                            oData.TehsilId = Db.ToInteger(row["tehsil_id"]);
                            oData.BlockId = Db.ToInteger(row["block_id"]);
                            oData.PostId = Db.ToInteger(row["post_id"]);
                            oData.Village = Db.ToString(row["village"]);
                            oData.City = Db.ToString(row["city"]);
                            oData.Tehsil = Db.ToString(row["tehsil"]);
                            oData.Block = Db.ToString(row["block"]);
                            oData.Post = Db.ToString(row["post"]);
                            oData.Address = Db.ToString(row["address1"]);
                            oData.Pincode = Db.ToString(row["pincode"]);
                            // Dates are copied as strings in whatever form Db.ToString gives; no
                            // date parsing or formatting happens in this method.
                            oData.ProspectDate = Db.ToString(row["enquiry_date"]);
                            oData.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                            oData.ModelName = Db.ToString(row["model_name"]);
                            image = Db.ToString(row["model_image"]);
                            // An empty file name falls back to the shared default image. Otherwise
                            // the name is appended to the image base path with no separator added,
                            // so a base of "img/" and a name of "m1.png" give "img/m1.png".
                            oData.ModelImage = image != "" ? Common.Common.ModelImageGetPath + image : Common.Common.DefaultModelImage;
                            oData.IsAssigned = Db.ToString(row["is_assigned"]);
                            oData.AssignedBy = Db.ToString(row["assigned_by"]);
                            oData.SalesmanId = Db.ToInteger(row["salesman_id"]);
                            oData.SalesmanName = Db.ToString(row["salesman_name"]);
                            oData.ModelId = Db.ToInteger(row["mst_model_id"]);
                            oData.LanguageId = Db.ToInteger(row["mst_language_id"]);
                            oData.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                            oData.CurrentStage = Db.ToString(row["current_stage"]);
                            oData.AadharNumber = Db.ToString(row["aadhar_number"]);
                            oData.FollowupDate = Db.ToString(row["next_visit_date"]);
                            oData.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                            oData.FinanceModeId = Db.ToInteger(row["finance_mode_id"]);
                            oData.FinanceModeName = Db.ToString(row["finance_mode_name"]);
                            // SyncId is the only field read through Db.ToLong; the other ids go
                            // through Db.ToInteger.
                            oData.SyncId = Db.ToLong(row["sync_id"]);
                            oData.CCStatus = Db.ToString(row["call_center_status"]);
                            oData.CCDate = Db.ToString(row["agent_contact_date"]);
                            oData.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                            oData.CCAddInfo = Db.ToString(row["remarks"]);
                            oData.CCRejectReason = Db.ToString(row["reject_reason"]);
                            image = Db.ToString(row["file_name"]);
                            // The recording path template is filled with CompanyId as {0} and
                            // DealerId as {1}, and then the file name is appended. An empty file
                            // name gives an empty string rather than a bare folder path.
                            oData.AudioFile = image != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + image : "";
                            oData.SalesOrderCode = Db.ToString(row["doc_no"]);
                            oData.SalesOrderTime = Db.ToString(row["so_time"]);
                            oData.AllotmentCode = Db.ToString(row["AllotmentCode"]);
                            oData.AllotmentTime = Db.ToString(row["allotmentDate"]);
                            oData.AllotmentTractorChasisNo = Db.ToString(row["chasis_no"]);
                            oData.AllotmentTractorEngineNo = Db.ToString(row["eng_no"]);
                            oData.AllotmentTractorColour = Db.ToString(row["colour"]);
                            oData.AllotmentTractorModel = Db.ToString(row["model"]);
                            oData.DeliveryChallanCode = Db.ToString(row["DeliveryCode"]);
                            oData.DeliveryChallanTime = Db.ToString(row["DeliveryDate"]);
                            oData.Info = "";
                            // PaidAmount is zeroed here and then has paid_amt added further down,
                            // so its final value equals that single row's paid_amt.
                            oData.PaidAmount = 0;
                            oData.SaleOrderPaymentDate = Db.ToString(row["exp_pay_date"]);
                            oData.PaymentModeName = Db.ToString(row["payment_mode_name"]);
                            oData.SaleOrderFinanaceSchemeName = Db.ToString(row["finance_scheme_name"]);
                            oData.SaleOrderFinanaceLocation = Db.ToString(row["finance_location"]);
                            oData.InstallerName = Db.ToString(row["installer_name"]);
                            oData.InstallDate = Db.ToString(row["install_date"]);
                            oData.ExchangeModelName = Db.ToString(row["exchange_model_name"]);
                            oData.ExchangeBrandName = Db.ToString(row["exchange_manufacturer_name"]);
                            oData.ExchangeAmount = Db.ToDecimal(row["exchange_price"]);
                            oData.PurchaseYear = Db.ToInteger(row["purchase_year"]);
                            // Amount here and InvoiceAmount further down are both read from
                            // grand_total, so on generated invoices the two hold the same value.
                            oData.Amount = Db.ToDecimal(row["grand_total"]);
                            oData.MarginAmount = Db.ToDecimal(row["margin_amount"]);
                            oData.SalesOrderId = Db.ToInteger(row["SalesOrderId"]);
                            oData.SaleOrderFinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                            oData.ExchangeModelId = Db.ToInteger(row["exchange_model_id"]);
                            oData.PaymentModeId = Db.ToInteger(row["payment_mode_id"]);
                            oData.DeliveryChallanId = Db.ToInteger(row["DeliverytId"]);
                            oData.AllotmentId = Db.ToInteger(row["AllotmentId"]);
                            oData.IsTradePlate = Db.ToString(row["is_trade_plate"]);
                            oData.CommReasonId = Db.ToInteger(row["comm_reason_id"]);
                            oData.NonCommReasonId1 = Db.ToInteger(row["non_comm_reason1_id"]);
                            oData.NonCommReasonId2 = Db.ToInteger(row["non_comm_reason2_id"]);
                            // The invoice-specific columns are read from here on. Table 0 supplies
                            // them, while the pending mapping blanks the matching fields instead
                            // of reading them.
                            oData.InvoiceId = Db.ToInteger(row["invoice_id"]);
                            // InvoiceCode takes doc_no, the same column that filled SalesOrderCode
                            // above, so both codes show one value for a generated invoice.
                            oData.InvoiceCode = Db.ToString(row["doc_no"]);
                            oData.InvoiceTime = Db.ToString(row["invoicedate"]);
                            oData.InvoiceModeofPayId = Db.ToInteger(row["payment_mode_id"]);
                            oData.PaymentModeId = Db.ToInteger(row["payment_mode_id"]);
                            oData.PaymentModeName = Db.ToString(row["payment_mode_name"]);
                            oData.SaleOrderFinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                            oData.SaleOrderFinanaceSchemeName = Db.ToString(row["finance_scheme_name"]);
                            oData.SaleOrderFinanaceLocation = Db.ToString(row["finance_location"]);
                            oData.InvoiceTaxId = Db.ToInteger(row["tax_id"]);
                            oData.InvoiceTaxAmount = Db.ToDecimal(row["tax_amount"]);
                            oData.IsPerforma = Db.ToString(row["is_performa"]);
                            oData.PaidAmount += Db.ToDecimal(row["paid_amt"]);
                            oData.InvoiceAmount = Db.ToDecimal(row["grand_total"]);
                            oData.CommReasonId = Db.ToInteger(row["comm_reason_id"]);
                            oData.NonCommReasonId1 = Db.ToInteger(row["non_comm_reason1_id"]);
                            oData.NonCommReasonId2 = Db.ToInteger(row["non_comm_reason2_id"]);

                            // Checklist rows are matched on DeliveryChallanId through a
                            // DataTable.Select filter string; for an id of 42 the filter is
                            // "trn_outward_id=42". Select returns an empty array when nothing
                            // matches, so a lead with no checklist rows keeps an empty checklist.
                            foreach (DataRow rw in ds.Tables[2].Select(string.Format("trn_outward_id={0}", oData.DeliveryChallanId)))
                            {
                                M_DeliveryChallan_CheckListFM oCheckList = new M_DeliveryChallan_CheckListFM();
                                oCheckList.DCCheckListId = Db.ToInteger(rw["trn_delivery_checklist_id"]);
                                oCheckList.CheckListId = Db.ToInteger(rw["delivery_checklist_id"]);
                                // The method relies on M_Prospect_lead exposing this list and the
                                // accessory and file lists already created, since it adds to them
                                // without creating them.
                                oData.DeliveryChallanCheckList.Add(oCheckList);
                            }

                            // Accessories come from table 4 when it has rows for this enquiry, and
                            // from table 3 otherwise; the two sets are never merged. A lead with
                            // two rows in table 4 and three in table 3 gets only the two from
                            // table 4.
                            DataRow[] accessoryRows = ds.Tables[4].Select(string.Format("enquiry_id={0}", oData.ProspectId));
                            // Select returns an empty array rather than null, so the Any() test is
                            // what decides the fallback.
                            if (accessoryRows == null || !accessoryRows.Any())
                                accessoryRows = ds.Tables[3].Select(string.Format("enquiry_id={0}", oData.ProspectId));

                            // Both source tables must share the column names read below, since the
                            // same mapping handles rows from either one.
                            foreach (DataRow rw in accessoryRows)
                            {
                                M_SalesOrderAccessory accessory = new M_SalesOrderAccessory();
                                accessory.MaterialId = Db.ToInteger(rw["material_id"]);
                                accessory.MaterialName = Db.ToString(rw["name"]);
                                accessory.Qty = Db.ToInteger(rw["qty_ordered"]);
                                accessory.Amount = Db.ToDecimal(rw["amount"]);
                                accessory.DiscountType = Db.ToString(rw["discount_type"]);
                                accessory.DiscountValue = Db.ToDecimal(rw["discount"]);
                                accessory.NetAmount = Db.ToDecimal(rw["line_net_amount"]);
                                accessory.TaxId = Db.ToInteger(rw["tax_id"]);
                                accessory.TaxAmount = Db.ToDecimal(rw["tax_amount"]);
                                accessory.TaxPercent = Db.ToDecimal(rw["tax_percent"]);
                                accessory.IsMachinery = Db.ToString(rw["IsMachinery"]);
                                oData.Accessories.Add(accessory);
                            }

                            // Sale order attachments are keyed on SalesOrderId through the so_id
                            // column, not on the challan or allotment id.
                            foreach (DataRow dr in ds.Tables[5].Select(string.Format("so_id={0}", oData.SalesOrderId)))
                            {
                                M_SaleOrder_File_FM oFileModel = new M_SaleOrder_File_FM();
                                oFileModel.SOFileId = Db.ToInteger(dr["trn_sale_order_file_id"]);
                                oFileModel.IdType = Db.ToInteger(dr["id_type_id"]);
                                oFileModel.IdTypeName = Db.ToString(dr["id_type_name"]);
                                // Url is the filled get-path template plus the raw image name with
                                // no separator added. FilePath is the filled save-path template
                                // plus a slash and the name, so a save template of "files/{0}/{1}"
                                // with CompanyId 3, DealerId 7 and image "a.jpg" gives
                                // "files/3/7/a.jpg".
                                oFileModel.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr["image_name"]);
                                oFileModel.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr["image_name"]);
                                oData.SaleOrderFiles.Add(oFileModel);
                            }

                            // Delivery challan files share the trn_outward_id key and the
                            // DeliveryChallanId value with the checklist lookup above.
                            foreach (DataRow dr in ds.Tables[6].Select(string.Format("trn_outward_id={0}", oData.DeliveryChallanId)))
                            {
                                M_DeliveryChallan_File_FM oFileModel = new M_DeliveryChallan_File_FM();
                                oFileModel.DCFileId = Db.ToInteger(dr["trn_outward_file_id"]);
                                oFileModel.IdType = Db.ToInteger(dr["id_type_id"]);
                                oFileModel.IdTypeName = Db.ToString(dr["id_type_name"]);
                                oFileModel.Url = string.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr["image_name"]);
                                oFileModel.FilePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr["image_name"]);
                                oData.DeliveryChallanFiles.Add(oFileModel);
                            }

                            // Allotment files use the same trn_outward_id column name as table 6
                            // but are matched against AllotmentId, so tables 6 and 7 are filtered
                            // by different ids.
                            foreach (DataRow dr in ds.Tables[7].Select(string.Format("trn_outward_id={0}", oData.AllotmentId)))
                            {
                                M_Allotment_File_FM oFileModel = new M_Allotment_File_FM();
                                oFileModel.AllotFileId = Db.ToInteger(dr["trn_outward_file_id"]);
                                oFileModel.IdType = Db.ToInteger(dr["id_type_id"]);
                                oFileModel.IdTypeName = Db.ToString(dr["id_type_name"]);
                                oFileModel.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr["image_name"]);
                                oFileModel.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr["image_name"]);
                                oData.AllotmentFiles.Add(oFileModel);
                            }

                            // The lead is added only after all its child lists are filled, and
                            // leads keep the row order of table 0.
                            response.GeneratedInvoices.Add(oData);
                        }
                    }
                    #endregion

                    // Reset between the two sections; each pending row assigns image again before
                    // reading it.
                    image = string.Empty;

                    #region Pending Invoices Data
                    // Pending rows go through the same column mapping as table 0 minus the invoice
                    // columns. Table 1 therefore needs every column read here, but not invoice_id,
                    // tax_id, paid_amt, is_performa or invoicedate.
                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            M_Prospect_lead oData = new M_Prospect_lead();
                            oData.ProspectId = Db.ToInteger(row["pre_enquiry_id"]);
                            oData.ProspectCode = Db.ToString(row["enquiry_no"]);
                            oData.CustomerName = Db.ToString(row["customer_name"]);
                            oData.FatherName = Db.ToString(row["fathername"]);
                            oData.Mobile = Db.ToString(row["mob_number"]);
                            oData.Status = Db.ToString(row["current_status"]);
                            oData.VillageId = Db.ToInteger(row["village_id"]);
                            oData.DistrictId = Db.ToInteger(row["district_id"]);
                            oData.TehsilId = Db.ToInteger(row["tehsil_id"]);
                            oData.BlockId = Db.ToInteger(row["block_id"]);
                            oData.PostId = Db.ToInteger(row["post_id"]);
                            oData.Village = Db.ToString(row["village"]);
                            oData.City = Db.ToString(row["city"]);
                            oData.Tehsil = Db.ToString(row["tehsil"]);
                            oData.Block = Db.ToString(row["block"]);
                            oData.Post = Db.ToString(row["post"]);
                            oData.Address = Db.ToString(row["address1"]);
                            oData.Pincode = Db.ToString(row["pincode"]);
                            oData.ProspectDate = Db.ToString(row["enquiry_date"]);
                            oData.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);
                            oData.ModelName = Db.ToString(row["model_name"]);                            
                            image = Db.ToString(row["model_image"]);
                            oData.ModelImage = image != "" ? Common.Common.ModelImageGetPath + image : Common.Common.DefaultModelImage;
                            oData.IsAssigned = Db.ToString(row["is_assigned"]);
                            oData.AssignedBy = Db.ToString(row["assigned_by"]);
                            oData.SalesmanId = Db.ToInteger(row["salesman_id"]);
                            oData.SalesmanName = Db.ToString(row["salesman_name"]);
                            oData.ModelId = Db.ToInteger(row["mst_model_id"]);
                            oData.LanguageId = Db.ToInteger(row["mst_language_id"]);
                            oData.WhatsappNumber = Db.ToString(row["whatsapp_number"]);
                            oData.CurrentStage = Db.ToString(row["current_stage"]);
                            oData.AadharNumber = Db.ToString(row["aadhar_number"]);
                            oData.FollowupDate = Db.ToString(row["next_visit_date"]);
                            oData.FollowupFlag = Db.ToInteger(row["followup_flag"]);
                            oData.FinanceModeId = Db.ToInteger(row["finance_mode_id"]);
                            oData.FinanceModeName = Db.ToString(row["finance_mode_name"]);
                            oData.SyncId = Db.ToLong(row["sync_id"]);
                            oData.CCStatus = Db.ToString(row["call_center_status"]);
                            oData.CCDate = Db.ToString(row["agent_contact_date"]);
                            oData.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                            oData.CCAddInfo = Db.ToString(row["remarks"]);
                            oData.CCRejectReason = Db.ToString(row["reject_reason"]);
                            image = Db.ToString(row["file_name"]);
                            oData.AudioFile = image != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + image : "";
                            // SalesOrderCode is the only field filled from doc_no in this section,
                            // because InvoiceCode is cleared below.
                            oData.SalesOrderCode = Db.ToString(row["doc_no"]);
                            oData.SalesOrderTime = Db.ToString(row["so_time"]);
                            oData.AllotmentCode = Db.ToString(row["AllotmentCode"]);
                            oData.AllotmentTime = Db.ToString(row["allotmentDate"]);
                            oData.AllotmentTractorChasisNo = Db.ToString(row["chasis_no"]);
                            oData.AllotmentTractorEngineNo = Db.ToString(row["eng_no"]);
                            oData.AllotmentTractorColour = Db.ToString(row["colour"]);
                            oData.AllotmentTractorModel = Db.ToString(row["model"]);
                            oData.DeliveryChallanCode = Db.ToString(row["DeliveryCode"]);
                            oData.DeliveryChallanTime = Db.ToString(row["DeliveryDate"]);
                            // No invoice exists yet for these rows, so every invoice field is set
                            // to an empty string or zero instead of being read from the row.
                            oData.InvoiceCode = "";
                            oData.InvoiceTime = "";
                            oData.Info = "";
                            oData.PaidAmount = 0;
                            oData.InvoiceAmount = 0;
                            oData.InvoiceModeofPayId = 0;
                            oData.InvoiceTaxId = 0;
                            oData.InvoiceTaxAmount = 0;
                            oData.IsPerforma = "";
                            oData.SaleOrderPaymentDate = Db.ToString(row["exp_pay_date"]);
                            oData.PaymentModeName = Db.ToString(row["payment_mode_name"]);
                            oData.SaleOrderFinanaceSchemeName = Db.ToString(row["finance_scheme_name"]);
                            oData.SaleOrderFinanaceLocation = Db.ToString(row["finance_location"]);
                            oData.InstallerName = Db.ToString(row["installer_name"]);
                            oData.InstallDate = Db.ToString(row["install_date"]);
                            oData.ExchangeModelName = Db.ToString(row["exchange_model_name"]);
                            oData.ExchangeBrandName = Db.ToString(row["exchange_manufacturer_name"]);
                            oData.ExchangeAmount = Db.ToDecimal(row["exchange_price"]);
                            oData.PurchaseYear = Db.ToInteger(row["purchase_year"]);
                            // Amount still comes from grand_total, while InvoiceAmount keeps the
                            // zero set above.
                            oData.Amount = Db.ToDecimal(row["grand_total"]);
                            oData.MarginAmount = Db.ToDecimal(row["margin_amount"]);
                            oData.SalesOrderId = Db.ToInteger(row["SalesOrderId"]);
                            oData.SaleOrderFinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                            oData.ExchangeModelId = Db.ToInteger(row["exchange_model_id"]);
                            oData.PaymentModeId = Db.ToInteger(row["payment_mode_id"]);
                            // As in the generated section, these ids drive the child lookups that
                            // follow.
                            oData.DeliveryChallanId = Db.ToInteger(row["DeliverytId"]);
                            oData.AllotmentId = Db.ToInteger(row["AllotmentId"]);
                            oData.IsTradePlate = Db.ToString(row["is_trade_plate"]);
                            oData.CommReasonId = Db.ToInteger(row["comm_reason_id"]);
                            oData.NonCommReasonId1 = Db.ToInteger(row["non_comm_reason1_id"]);
                            oData.NonCommReasonId2 = Db.ToInteger(row["non_comm_reason2_id"]);

                            // The child lookups below repeat the generated section's logic and
                            // search the same tables 2 to 7. A child row whose key matches both a
                            // generated and a pending lead is attached to both.
                            foreach (DataRow rw in ds.Tables[2].Select(string.Format("trn_outward_id={0}", oData.DeliveryChallanId)))
                            {
                                M_DeliveryChallan_CheckListFM oCheckList = new M_DeliveryChallan_CheckListFM();
                                oCheckList.DCCheckListId = Db.ToInteger(rw["trn_delivery_checklist_id"]);
                                oCheckList.CheckListId = Db.ToInteger(rw["delivery_checklist_id"]);
                                oData.DeliveryChallanCheckList.Add(oCheckList);
                            }

                            // The same rule as for generated invoices applies: table 4 first, with
                            // table 3 as the fallback.
                            DataRow[] accessoryRows = ds.Tables[4].Select(string.Format("enquiry_id={0}", oData.ProspectId));
                            if (accessoryRows == null || !accessoryRows.Any())
                                accessoryRows = ds.Tables[3].Select(string.Format("enquiry_id={0}", oData.ProspectId));

                            foreach (DataRow rw in accessoryRows)
                            {
                                M_SalesOrderAccessory accessory = new M_SalesOrderAccessory();
                                accessory.MaterialId = Db.ToInteger(rw["material_id"]);
                                accessory.MaterialName = Db.ToString(rw["name"]);
                                accessory.Qty = Db.ToInteger(rw["qty_ordered"]);
                                accessory.Amount = Db.ToDecimal(rw["amount"]);
                                accessory.DiscountType = Db.ToString(rw["discount_type"]);
                                accessory.DiscountValue = Db.ToDecimal(rw["discount"]);
                                accessory.NetAmount = Db.ToDecimal(rw["line_net_amount"]);
                                accessory.TaxId = Db.ToInteger(rw["tax_id"]);
                                accessory.TaxAmount = Db.ToDecimal(rw["tax_amount"]);
                                accessory.TaxPercent = Db.ToDecimal(rw["tax_percent"]);
                                accessory.IsMachinery = Db.ToString(rw["IsMachinery"]);
                                oData.Accessories.Add(accessory);
                            }

                            // Matched on SalesOrderId, with the URL and path built the same way as
                            // in the generated section.
                            foreach (DataRow dr in ds.Tables[5].Select(string.Format("so_id={0}", oData.SalesOrderId)))
                            {
                                M_SaleOrder_File_FM oFileModel = new M_SaleOrder_File_FM();
                                oFileModel.SOFileId = Db.ToInteger(dr["trn_sale_order_file_id"]);
                                oFileModel.IdType = Db.ToInteger(dr["id_type_id"]);
                                oFileModel.IdTypeName = Db.ToString(dr["id_type_name"]);
                                oFileModel.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr["image_name"]);
                                oFileModel.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr["image_name"]);
                                oData.SaleOrderFiles.Add(oFileModel);
                            }

                            // Matched on DeliveryChallanId, the same key as the checklist lookup
                            // above.
                            foreach (DataRow dr in ds.Tables[6].Select(string.Format("trn_outward_id={0}", oData.DeliveryChallanId)))
                            {
                                M_DeliveryChallan_File_FM oFileModel = new M_DeliveryChallan_File_FM();
                                oFileModel.DCFileId = Db.ToInteger(dr["trn_outward_file_id"]);
                                oFileModel.IdType = Db.ToInteger(dr["id_type_id"]);
                                oFileModel.IdTypeName = Db.ToString(dr["id_type_name"]);
                                oFileModel.Url = string.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr["image_name"]);
                                oFileModel.FilePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr["image_name"]);
                                oData.DeliveryChallanFiles.Add(oFileModel);
                            }

                            // Matched on AllotmentId even though the filter column is
                            // trn_outward_id.
                            foreach (DataRow dr in ds.Tables[7].Select(string.Format("trn_outward_id={0}", oData.AllotmentId)))
                            {
                                M_Allotment_File_FM oFileModel = new M_Allotment_File_FM();
                                oFileModel.AllotFileId = Db.ToInteger(dr["trn_outward_file_id"]);
                                oFileModel.IdType = Db.ToInteger(dr["id_type_id"]);
                                oFileModel.IdTypeName = Db.ToString(dr["id_type_name"]);
                                oFileModel.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(dr["image_name"]);
                                oFileModel.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(dr["image_name"]);
                                oData.AllotmentFiles.Add(oFileModel);
                            }

                            // Pending leads keep the row order of table 1 and go into their own
                            // list, separate from GeneratedInvoices.
                            response.PendingInvoices.Add(oData);
                        }
                    }
                    #endregion
                }
            }
            // Returned whether or not the procedure produced any rows; when nothing matched, the
            // response carries nothing added by this method.
            return response;
        }

        #endregion
    }
}
