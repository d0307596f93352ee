/*
 * Loads a user's sale transactions for a date range and sorts them into three stages: sale orders,
 * allotments and deliveries. One stored procedure returns a multi-table DataSet, which the code
 * reads by position. Tables 0, 1 and 2 hold one row per transaction for each stage, and tables 3
 * to 8 hold child rows. For each stage row an M_Prospect_lead is built, and its child rows are
 * found in memory with DataTable.Select on matching ids. Because tables are taken by index, the
 * order of the procedure's result sets is part of this method's contract.
 */
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Builds one M_TransactionResponse_FM with a SaleOrders, an Allotments and a Deliveries
        /// list. Each list is filled independently from its own result table. The three sections
        /// repeat the same lead mapping, and each later stage adds more columns and more child
        /// lookups.
        /// </summary>
        public M_TransactionResponse_FM GetSaleTermData1(M_Lead_Request request)
        {
            // All four ids go to the procedure as Int, and the date range as DateTime. Together
            // they scope which dealer, branch and user transactions come back and for which
            // period.
            DbParam[] parms ={
                              new DbParam("@user_id",request.UserId,SqlDbType.Int),
                              new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                              new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                              new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                              new DbParam("@from_date",request.from_date,SqlDbType.DateTime),
                              new DbParam("@to_date",request.to_date,SqlDbType.DateTime)};

            // Call SP
            var dataSet = Db.GetDataSet("usp_api_transations_list", parms);

            // The response is created before any check on the DataSet, so callers get an object
            // with empty lists rather than null when the procedure returns nothing.
            M_TransactionResponse_FM transations = new M_TransactionResponse_FM();

            // With no DataSet or no tables the empty response is returned at once. Beyond this
            // guard, the code reads Tables[0] through Tables[8] by index.
            if (dataSet == null || dataSet.Tables.Count <= 0)
                return transations;

            #region Fill Sale Order
            
            // Scratch holder for file names read from a row. It is reused for the model image and
            // then the audio file name, and each use assigns it before reading it.
            var imageName = string.Empty;

            // Table 0 holds the transactions that are at the sale-order stage. If it has no rows,
            // SaleOrders stays empty and the allotment section still runs.
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                // Each row of table 0 becomes one M_Prospect_lead added to SaleOrders. The row's
                // customer, location, model, call-centre and sale-order columns are copied across.
                foreach (DataRow rowProspect in dataSet.Tables[0].Rows)
                {
                    M_Prospect_lead leadItem = new M_Prospect_lead();

                    // OrderId keeps SalesOrderId as text. Further down, SalesOrderId is read from
                    // the same column again as an integer, and that integer is the key used to
                    // match sale-order files.
                    leadItem.OrderId = Db.ToString(rowProspect["SalesOrderId"]);
                    leadItem.PaymentReferenceNumber = Db.ToString(rowProspect["payment_mode_id"]);
                    leadItem.BookingStatus = Db.ToString(rowProspect["is_further_information"]);
                    // ProspectId is the key used further down to find this lead's accessory rows
                    // in tables 5 and 4, so it must come from pre_enquiry_id before those lookups.
                    leadItem.ProspectId = Db.ToInteger(rowProspect["pre_enquiry_id"]);
                    leadItem.ProspectCode = Db.ToString(rowProspect["enquiry_no"]);
                    leadItem.CustomerName = Db.ToString(rowProspect["customer_name"]);
                    leadItem.FatherName = Db.ToString(rowProspect["fathername"]);
                    leadItem.Mobile = Db.ToString(rowProspect["mob_number"]);
                    leadItem.Status = Db.ToString(rowProspect["current_status"]);
                    leadItem.VillageId = Db.ToInteger(rowProspect["village_id"]);
                    leadItem.DistrictId = Db.ToInteger(rowProspect["district_id"]);
                    leadItem.TehsilId = Db.ToInteger(rowProspect["tehsil_id"]);
                    leadItem.BlockId = Db.ToInteger(rowProspect["block_id"]);
                    leadItem.PostId = Db.ToInteger(rowProspect["post_id"]);
                    leadItem.Village = Db.ToString(rowProspect["village"]);
                    leadItem.City = Db.ToString(rowProspect["city"]);
                    leadItem.Tehsil = Db.ToString(rowProspect["tehsil"]);
                    leadItem.Block = Db.ToString(rowProspect["block"]);
                    leadItem.Post = Db.ToString(rowProspect["post"]);
                    leadItem.Address = Db.ToString(rowProspect["address1"]);
                    leadItem.Pincode = Db.ToString(rowProspect["pincode"]);
                    leadItem.ProspectDate = Db.ToString(rowProspect["enquiry_date"]);
                    leadItem.ExpDeliveryDate = Db.ToString(rowProspect["exp_delivery_date"]);
                    leadItem.ModelName = Db.ToString(rowProspect["model_name"]);
                    imageName = Db.ToString(rowProspect["model_image"]);
                    // An empty model_image gives the shared default image. Otherwise the name is
                    // appended to ModelImageGetPath, so a value of "m1.png" gives
                    // ModelImageGetPath followed by "m1.png".
                    leadItem.ModelImage = imageName != "" ? Common.Common.ModelImageGetPath + imageName : Common.Common.DefaultModelImage;
                    leadItem.IsAssigned = Db.ToString(rowProspect["is_assigned"]);
                    leadItem.AssignedBy = Db.ToString(rowProspect["assigned_by"]);
                    leadItem.SalesmanId = Db.ToInteger(rowProspect["salesman_id"]);
                    leadItem.SalesmanName = Db.ToString(rowProspect["salesman_name"]);
                    leadItem.ModelId = Db.ToInteger(rowProspect["mst_model_id"]);
                    leadItem.LanguageId = Db.ToInteger(rowProspect["mst_language_id"]);
                    leadItem.WhatsappNumber = Db.ToString(rowProspect["whatsapp_number"]);
                    leadItem.CurrentStage = Db.ToString(rowProspect["current_stage"]);
                    leadItem.AadharNumber = Db.ToString(rowProspect["aadhar_number"]);
                    leadItem.FollowupDate = Db.ToString(rowProspect["next_visit_date"]);
                    leadItem.FollowupFlag = Db.ToInteger(rowProspect["followup_flag"]);
                    leadItem.FinanceModeId = Db.ToInteger(rowProspect["finance_mode_id"]);
                    leadItem.FinanceModeName = Db.ToString(rowProspect["finance_mode_name"]);
                    // sync_id is read as a long, unlike the other ids, which are read as integers.
                    leadItem.SyncId = Db.ToLong(rowProspect["sync_id"]);
                    leadItem.CCStatus = Db.ToString(rowProspect["call_center_status"]);
                    leadItem.CCDate = Db.ToString(rowProspect["agent_contact_date"]);
                    leadItem.CCIsAddInfoReq = Db.ToString(rowProspect["is_further_information"]);
                    leadItem.CCAddInfo = Db.ToString(rowProspect["remarks"]);
                    leadItem.CCRejectReason = Db.ToString(rowProspect["reject_reason"]);
                    imageName = Db.ToString(rowProspect["file_name"]);
                    // The audio path template is formatted with CompanyId as {0} and DealerId as
                    // {1}, and the stored file name is appended. An empty file_name leaves
                    // AudioFile as an empty string instead of a bare folder path.
                    leadItem.AudioFile = imageName != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + imageName : "";
                    leadItem.SalesOrderCode = Db.ToString(rowProspect["doc_no"]);
                    leadItem.SalesOrderTime = Db.ToString(rowProspect["so_time"]);
                    // At the sale-order stage the allotment, delivery-challan, invoice and tractor
                    // fields have no source columns. They are set to empty strings or zero so
                    // every lead in SaleOrders carries the same blank values for those stages.
                    leadItem.AllotmentCode = "";
                    leadItem.AllotmentTime = "";
                    leadItem.DeliveryChallanCode = "";
                    leadItem.DeliveryChallanTime = "";
                    leadItem.InvoiceCode = "";
                    leadItem.InvoiceTime = "";
                    leadItem.AllotmentTractorChasisNo = "";
                    leadItem.AllotmentTractorEngineNo = "";
                    leadItem.AllotmentTractorColour = "";
                    leadItem.AllotmentTractorModel = "";
                    leadItem.Info = "";
                    leadItem.PaidAmount = 0;
                    leadItem.InvoiceAmount = 0;
                    leadItem.InvoiceModeofPayId = 0;
                    leadItem.InvoiceTaxId = 0;
                    leadItem.InvoiceTaxAmount = 0;
                    leadItem.IsPerforma = "";
                    // Payment, finance-scheme and exchange columns belong to the sale order, so
                    // all three stage sections read them the same way.
                    leadItem.SaleOrderPaymentDate = Db.ToString(rowProspect["exp_pay_date"]);
                    leadItem.PaymentModeName = Db.ToString(rowProspect["payment_mode_name"]);
                    leadItem.SaleOrderFinanaceSchemeName = Db.ToString(rowProspect["finance_scheme_name"]);
                    leadItem.SaleOrderFinanaceLocation = Db.ToString(rowProspect["finance_location"]);
                    leadItem.InstallerName = "";
                    leadItem.InstallDate = "";
                    leadItem.ExchangeModelName = Db.ToString(rowProspect["exchange_model_name"]);
                    leadItem.ExchangeBrandName = Db.ToString(rowProspect["exchange_manufacturer_name"]);
                    // Exchange price, grand total and margin are read as decimals so money values
                    // keep their fractional part.
                    leadItem.ExchangeAmount = Db.ToDecimal(rowProspect["exchange_price"]);
                    leadItem.PurchaseYear = Db.ToInteger(rowProspect["purchase_year"]);
                    leadItem.Amount = Db.ToDecimal(rowProspect["grand_total"]);
                    leadItem.MarginAmount = Db.ToDecimal(rowProspect["margin_amount"]);
                    // The integer form of the sale-order id. The sale-order file lookup below
                    // filters table 6 by this value.
                    leadItem.SalesOrderId = Db.ToInteger(rowProspect["SalesOrderId"]);
                    leadItem.SaleOrderFinanaceSchemeId = Db.ToInteger(rowProspect["finance_scheme_id"]);
                    leadItem.ExchangeModelId = Db.ToInteger(rowProspect["exchange_model_id"]);
                    leadItem.PaymentModeId = Db.ToInteger(rowProspect["payment_mode_id"]);
                    leadItem.DeliveryChallanId = 0;
                    leadItem.AllotmentId = 0;
                    leadItem.IsTradePlate = "";
                    leadItem.Is_Consent = Db.ToString(rowProspect["Is_Consent"]);
                    // A consent image name is prefixed with PresaleConsentImage_Path only when
                    // present. A null or empty column gives an empty string, so clients never
                    // receive the bare folder path.
                    leadItem.Consent_Image = string.IsNullOrEmpty(Db.ToString(rowProspect["Consent_Image"]))
                                                 ? ""
                                                 : Common.Common.PresaleConsentImage_Path + Db.ToString(rowProspect["Consent_Image"]);
                    // Accessory lines are matched by enquiry id. For ProspectId 17 the filter text
                    // is "enquiry_id=17". Table 5 is searched first.
                    var rowSOs = dataSet.Tables[5].Select(string.Format("enquiry_id={0}", leadItem.ProspectId));
                    
                    // Table 4 is consulted only when table 5 has no line for this enquiry, so a
                    // lead's accessories always come from one table or the other, never both
                    // merged.
                    if (rowSOs == null || !rowSOs.Any())
                        rowSOs = dataSet.Tables[4].Select(string.Format("enquiry_id={0}", leadItem.ProspectId));

                    // Each matched row becomes one M_SalesOrderAccessory carrying quantity, gross
                    // amount, discount, net amount and tax values exactly as stored. No totals are
                    // recomputed here.
                    foreach (var row in rowSOs)
                    {
                        M_SalesOrderAccessory accItem = new M_SalesOrderAccessory();
                        accItem.MaterialId = Db.ToInteger(row["material_id"]);
                        accItem.MaterialName = Db.ToString(row["name"]);
                        accItem.Qty = Db.ToInteger(row["qty_ordered"]);
                        accItem.Amount = Db.ToDecimal(row["amount"]);
                        accItem.DiscountType = Db.ToString(row["discount_type"]);
                        accItem.DiscountValue = Db.ToDecimal(row["discount"]);
                        accItem.NetAmount = Db.ToDecimal(row["line_net_amount"]);
                        accItem.TaxId = Db.ToInteger(row["tax_id"]);
                        accItem.TaxAmount = Db.ToDecimal(row["tax_amount"]);
                        accItem.TaxPercent = Db.ToDecimal(row["tax_percent"]);
                        accItem.IsMachinery = Db.ToString(row["IsMachinery"]);
                        leadItem.Accessories.Add(accItem);
                    }

                    // Sale Order Files
                    var rowFiles = dataSet.Tables[6].Select(string.Format("so_id={0}", leadItem.SalesOrderId));
                    // Table 6 rows are matched on so_id equal to this lead's SalesOrderId. A lead
                    // whose SalesOrderId reads as 0 only picks up rows whose so_id is 0.
                    foreach (var rowFile in rowFiles)
                    {
                        M_SaleOrder_File_FM orderFile = new M_SaleOrder_File_FM();
                        orderFile.SOFileId = Db.ToInteger(rowFile["trn_sale_order_file_id"]);
                        orderFile.IdType = Db.ToInteger(rowFile["id_type_id"]);
                        orderFile.IdTypeName = Db.ToString(rowFile["id_type_name"]);
                        // Url and FilePath share the image name but use different templates, each
                        // formatted with CompanyId and DealerId. For image_name "id.jpg", Url is
                        // the formatted get path plus "id.jpg", and FilePath is the formatted save
                        // path plus "/id.jpg".
                        orderFile.Url = string.Format(Common.Common.SalesOrderAttachementGetPath,request.CompanyId, request.DealerId) +
                                        Db.ToString(rowFile["image_name"]);
                        orderFile.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath,request.CompanyId, request.DealerId) +
                                             "/" + Db.ToString(rowFile["image_name"]);
                       leadItem.SaleOrderFiles.Add(orderFile);
                    }

                    // The lead is added only after its accessories and files are attached, so each
                    // entry in SaleOrders is complete when it is added.
                    transations.SaleOrders.Add(leadItem);
                }
            }

            #endregion

            #region Fill Allotment

            // Reset for the allotment section. Every read of imageName below is preceded by a
            // fresh assignment from the current row.
            imageName = string.Empty;

            // Table 1 holds transactions that have reached allotment. Its rows carry the
            // sale-order columns plus the allotment code, date, id and the allotted tractor's
            // details.
            if (dataSet.Tables[1].Rows.Count > 0)
            {
                // Each allotment row builds a new lead. The customer and sale-order mapping
                // matches the sale-order section, and the allotment fields are filled here instead
                // of being blanked.
                foreach (DataRow rowProspect in dataSet.Tables[1].Rows)
                {
                    M_Prospect_lead leadItem = new M_Prospect_lead();
                    leadItem.ProspectId = Db.ToInteger(rowProspect["pre_enquiry_id"]);
                    leadItem.ProspectCode = Db.ToString(rowProspect["enquiry_no"]);
                    leadItem.CustomerName = Db.ToString(rowProspect["customer_name"]);
                    leadItem.FatherName = Db.ToString(rowProspect["fathername"]);
                    leadItem.Mobile = Db.ToString(rowProspect["mob_number"]);
                    leadItem.Status = Db.ToString(rowProspect["current_status"]);
                    leadItem.VillageId = Db.ToInteger(rowProspect["village_id"]);
                    leadItem.DistrictId = Db.ToInteger(rowProspect["district_id"]);
                    leadItem.TehsilId = Db.ToInteger(rowProspect["tehsil_id"]);
                    leadItem.BlockId = Db.ToInteger(rowProspect["block_id"]);
                    leadItem.PostId = Db.ToInteger(rowProspect["post_id"]);
                    leadItem.Village = Db.ToString(rowProspect["village"]);
                    leadItem.City = Db.ToString(rowProspect["city"]);
                    leadItem.Tehsil = Db.ToString(rowProspect["tehsil"]);
                    leadItem.Block = Db.ToString(rowProspect["block"]);
                    leadItem.Post = Db.ToString(rowProspect["post"]);
                    leadItem.Address = Db.ToString(rowProspect["address1"]);
                    leadItem.Pincode = Db.ToString(rowProspect["pincode"]);
                    leadItem.ProspectDate = Db.ToString(rowProspect["enquiry_date"]);
                    leadItem.ExpDeliveryDate = Db.ToString(rowProspect["exp_delivery_date"]);
                    leadItem.ModelName = Db.ToString(rowProspect["model_name"]);
                    imageName = Db.ToString(rowProspect["model_image"]);
                    leadItem.ModelImage = imageName != "" ? Common.Common.ModelImageGetPath + imageName : Common.Common.DefaultModelImage;
                    leadItem.IsAssigned = Db.ToString(rowProspect["is_assigned"]);
                    leadItem.AssignedBy = Db.ToString(rowProspect["assigned_by"]);
                    leadItem.SalesmanId = Db.ToInteger(rowProspect["salesman_id"]);
                    leadItem.SalesmanName = Db.ToString(rowProspect["salesman_name"]);
                    leadItem.ModelId = Db.ToInteger(rowProspect["mst_model_id"]);
                    leadItem.LanguageId = Db.ToInteger(rowProspect["mst_language_id"]);
                    leadItem.WhatsappNumber = Db.ToString(rowProspect["whatsapp_number"]);
                    leadItem.CurrentStage = Db.ToString(rowProspect["current_stage"]);
                    leadItem.AadharNumber = Db.ToString(rowProspect["aadhar_number"]);
                    leadItem.FollowupDate = Db.ToString(rowProspect["next_visit_date"]);
                    leadItem.FollowupFlag = Db.ToInteger(rowProspect["followup_flag"]);
                    leadItem.FinanceModeId = Db.ToInteger(rowProspect["finance_mode_id"]);
                    leadItem.FinanceModeName = Db.ToString(rowProspect["finance_mode_name"]);
                    leadItem.SyncId = Db.ToLong(rowProspect["sync_id"]);
                    leadItem.CCStatus = Db.ToString(rowProspect["call_center_status"]);
                    leadItem.CCDate = Db.ToString(rowProspect["agent_contact_date"]);
                    leadItem.CCIsAddInfoReq = Db.ToString(rowProspect["is_further_information"]);
                    leadItem.CCAddInfo = Db.ToString(rowProspect["remarks"]);
                    leadItem.CCRejectReason = Db.ToString(rowProspect["reject_reason"]);
                    imageName = Db.ToString(rowProspect["file_name"]);
                    leadItem.AudioFile = imageName != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId)+ imageName : "";
                    leadItem.SalesOrderCode = Db.ToString(rowProspect["doc_no"]);
                    leadItem.SalesOrderTime = Db.ToString(rowProspect["so_time"]);
                    // Allotment code and time come from this row, while the delivery-challan and
                    // invoice fields stay blank because table 1 has no such columns.
                    leadItem.AllotmentCode = Db.ToString(rowProspect["AllotmentCode"]);
                    leadItem.AllotmentTime = Db.ToString(rowProspect["allotmentDate"]);
                    leadItem.DeliveryChallanCode = "";
                    leadItem.DeliveryChallanTime = "";
                    leadItem.InvoiceCode = "";
                    leadItem.InvoiceTime = "";
                    // The allotted tractor's chassis number, engine number, colour and model are
                    // first available at this stage, and are blank for sale-order leads.
                    leadItem.AllotmentTractorChasisNo = Db.ToString(rowProspect["chasis_no"]);
                    leadItem.AllotmentTractorEngineNo = Db.ToString(rowProspect["eng_no"]);
                    leadItem.AllotmentTractorColour = Db.ToString(rowProspect["colour"]);
                    leadItem.AllotmentTractorModel = Db.ToString(rowProspect["model"]);
                    leadItem.Info = "";
                    leadItem.PaidAmount = 0;
                    leadItem.InvoiceAmount = 0;
                    leadItem.InvoiceModeofPayId = 0;
                    leadItem.InvoiceTaxId = 0;
                    leadItem.InvoiceTaxAmount = 0;
                    leadItem.IsPerforma = "";
                    leadItem.SaleOrderPaymentDate = Db.ToString(rowProspect["exp_pay_date"]);
                    leadItem.PaymentModeName = Db.ToString(rowProspect["payment_mode_name"]);
                    leadItem.SaleOrderFinanaceSchemeName = Db.ToString(rowProspect["finance_scheme_name"]);
                    leadItem.SaleOrderFinanaceLocation = Db.ToString(rowProspect["finance_location"]);
                    leadItem.InstallerName = "";
                    leadItem.InstallDate = "";
                    leadItem.ExchangeModelName = Db.ToString(rowProspect["exchange_model_name"]);
                    leadItem.ExchangeBrandName = Db.ToString(rowProspect["exchange_manufacturer_name"]);
                    leadItem.ExchangeAmount = Db.ToDecimal(rowProspect["exchange_price"]);
                    leadItem.PurchaseYear = Db.ToInteger(rowProspect["purchase_year"]);
                    leadItem.Amount = Db.ToDecimal(rowProspect["grand_total"]);
                    leadItem.MarginAmount = Db.ToDecimal(rowProspect["margin_amount"]);
                    leadItem.SalesOrderId = Db.ToInteger(rowProspect["SalesOrderId"]);
                    leadItem.SaleOrderFinanaceSchemeId = Db.ToInteger(rowProspect["finance_scheme_id"]);
                    leadItem.ExchangeModelId = Db.ToInteger(rowProspect["exchange_model_id"]);
                    leadItem.PaymentModeId = Db.ToInteger(rowProspect["payment_mode_id"]);
                    leadItem.DeliveryChallanId = 0;
                    // AllotmentId is the key for the allotment-file lookup in table 8 below, so it
                    // is read from the row here, unlike the sale-order section, which sets it to
                    // 0.
                    leadItem.AllotmentId = Db.ToInteger(rowProspect["AllotmentId"]);
                    leadItem.IsTradePlate = "";
                    leadItem.Is_Consent = Db.ToString(rowProspect["Is_Consent"]);
                    leadItem.Consent_Image = string.IsNullOrEmpty(Db.ToString(rowProspect["Consent_Image"]))
                                                 ? ""
                                                 : Common.Common.PresaleConsentImage_Path + Db.ToString(rowProspect["Consent_Image"]);
                    // Accessory lines for an allotted transaction use the same lookup as for sale
                    // orders: table 5 by enquiry id, with table 4 used only when table 5 has no
                    // match.
                    var rowSOs = dataSet.Tables[5].Select(string.Format("enquiry_id={0}", leadItem.ProspectId));
                    if (rowSOs == null || !rowSOs.Any())
                        rowSOs = dataSet.Tables[4].Select(string.Format("enquiry_id={0}", leadItem.ProspectId));

                    // Each accessory row maps field for field, just as in the sale-order section.
                    foreach (var row in rowSOs)
                    {
                        M_SalesOrderAccessory accItem = new M_SalesOrderAccessory();
                        accItem.MaterialId = Db.ToInteger(row["material_id"]);
                        accItem.MaterialName = Db.ToString(row["name"]);
                        accItem.Qty = Db.ToInteger(row["qty_ordered"]);
                        accItem.Amount = Db.ToDecimal(row["amount"]);
                        accItem.DiscountType = Db.ToString(row["discount_type"]);
                        accItem.DiscountValue = Db.ToDecimal(row["discount"]);
                        accItem.NetAmount = Db.ToDecimal(row["line_net_amount"]);
                        accItem.TaxId = Db.ToInteger(row["tax_id"]);
                        accItem.TaxAmount = Db.ToDecimal(row["tax_amount"]);
                        accItem.TaxPercent = Db.ToDecimal(row["tax_percent"]);
                        accItem.IsMachinery = Db.ToString(row["IsMachinery"]);
                        leadItem.Accessories.Add(accItem);
                    }

                    // Sale Order Files
                    var rowFiles = dataSet.Tables[6].Select(string.Format("so_id={0}", leadItem.SalesOrderId));
                    // Sale-order files are still attached at the allotment stage, matched on so_id
                    // just as for sale orders.
                    foreach (var rowFile in rowFiles)
                    {
                        M_SaleOrder_File_FM orderFile = new M_SaleOrder_File_FM();
                        orderFile.SOFileId = Db.ToInteger(rowFile["trn_sale_order_file_id"]);
                        orderFile.IdType = Db.ToInteger(rowFile["id_type_id"]);
                        orderFile.IdTypeName = Db.ToString(rowFile["id_type_name"]);
                        orderFile.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId)+
                                        Db.ToString(rowFile["image_name"]);
                        orderFile.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId)+ 
                                             "/" + Db.ToString(rowFile["image_name"]);
                        leadItem.SaleOrderFiles.Add(orderFile);
                    }


                    // Allotment Files
                    var rowAFiles = dataSet.Tables[8].Select(string.Format("trn_outward_id={0}", leadItem.AllotmentId));
                    // Table 8 rows are matched where trn_outward_id equals AllotmentId. An
                    // allotment with no files simply leaves AllotmentFiles empty.
                    foreach (var rowFile in rowAFiles)
                    {
                        M_Allotment_File_FM allotFile = new M_Allotment_File_FM();
                        allotFile.AllotFileId = Db.ToInteger(rowFile["trn_outward_file_id"]);
                        allotFile.IdType = Db.ToInteger(rowFile["id_type_id"]);
                        allotFile.IdTypeName = Db.ToString(rowFile["id_type_name"]);
                        // Allotment attachments use their own get and save path templates, again
                        // formatted with CompanyId and DealerId, with the stored image name
                        // appended; the save path gets a "/" separator.
                        allotFile.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) +
                                        Db.ToString(rowFile["image_name"]);
                        allotFile.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId)
                                             + "/" + Db.ToString(rowFile["image_name"]);
                        leadItem.AllotmentFiles.Add(allotFile);
                    }

                    // Completed allotment leads go to Allotments only. The same enquiry can also
                    // appear in another stage list if the procedure returns it in more than one
                    // table.
                    transations.Allotments.Add(leadItem);
                }
            }

            #endregion

            #region Fill Delivery
            // Reset for the delivery section. Each name is reassigned from the current row before
            // it is used.
            imageName = string.Empty;

            // Table 2 holds delivered transactions. Their rows carry every column of the earlier
            // stages plus delivery-challan, installer, invoice and commission-reason columns.
            if (dataSet.Tables[2].Rows.Count > 0)
            {
                // Each delivery row builds the fullest lead. It attaches a checklist, accessories,
                // sale-order files, delivery-challan files and allotment files, in that order.
                foreach (DataRow rowProspect in dataSet.Tables[2].Rows)
                {
                    M_Prospect_lead leadItem = new M_Prospect_lead();
                    leadItem.ProspectId = Db.ToInteger(rowProspect["pre_enquiry_id"]);
                    leadItem.ProspectCode = Db.ToString(rowProspect["enquiry_no"]);
                    leadItem.CustomerName = Db.ToString(rowProspect["customer_name"]);
                    leadItem.FatherName = Db.ToString(rowProspect["fathername"]);
                    leadItem.Mobile = Db.ToString(rowProspect["mob_number"]);
                    leadItem.Status = Db.ToString(rowProspect["current_status"]);
                    leadItem.VillageId = Db.ToInteger(rowProspect["village_id"]);
                    leadItem.DistrictId = Db.ToInteger(rowProspect["district_id"]);
                    leadItem.TehsilId = Db.ToInteger(rowProspect["tehsil_id"]);
                    leadItem.BlockId = Db.ToInteger(rowProspect["block_id"]);
                    leadItem.PostId = Db.ToInteger(rowProspect["post_id"]);
                    leadItem.Village = Db.ToString(rowProspect["village"]);
                    leadItem.City = Db.ToString(rowProspect["city"]);
                    leadItem.Tehsil = Db.ToString(rowProspect["tehsil"]);
                    leadItem.Block = Db.ToString(rowProspect["block"]);
                    leadItem.Post = Db.ToString(rowProspect["post"]);
                    leadItem.Address = Db.ToString(rowProspect["address1"]);
                    leadItem.Pincode = Db.ToString(rowProspect["pincode"]);
                    leadItem.ProspectDate = Db.ToString(rowProspect["enquiry_date"]);
                    leadItem.ExpDeliveryDate = Db.ToString(rowProspect["exp_delivery_date"]);
                    leadItem.ModelName = Db.ToString(rowProspect["model_name"]);
                    imageName = Db.ToString(rowProspect["model_image"]);
                    leadItem.ModelImage = imageName != "" ? Common.Common.ModelImageGetPath + imageName : Common.Common.DefaultModelImage;
                    leadItem.IsAssigned = Db.ToString(rowProspect["is_assigned"]);
                    leadItem.AssignedBy = Db.ToString(rowProspect["assigned_by"]);
                    leadItem.SalesmanId = Db.ToInteger(rowProspect["salesman_id"]);
                    leadItem.SalesmanName = Db.ToString(rowProspect["salesman_name"]);
                    leadItem.ModelId = Db.ToInteger(rowProspect["mst_model_id"]);
                    leadItem.LanguageId = Db.ToInteger(rowProspect["mst_language_id"]);
                    leadItem.WhatsappNumber = Db.ToString(rowProspect["whatsapp_number"]);
                    leadItem.CurrentStage = Db.ToString(rowProspect["current_stage"]);
                    leadItem.AadharNumber = Db.ToString(rowProspect["aadhar_number"]);
                    leadItem.FollowupDate = Db.ToString(rowProspect["next_visit_date"]);
                    leadItem.FollowupFlag = Db.ToInteger(rowProspect["followup_flag"]);
                    leadItem.FinanceModeId = Db.ToInteger(rowProspect["finance_mode_id"]);
                    leadItem.FinanceModeName = Db.ToString(rowProspect["finance_mode_name"]);
                    leadItem.SyncId = Db.ToLong(rowProspect["sync_id"]);
                    leadItem.CCStatus = Db.ToString(rowProspect["call_center_status"]);
                    leadItem.CCDate = Db.ToString(rowProspect["agent_contact_date"]);
                    leadItem.CCIsAddInfoReq = Db.ToString(rowProspect["is_further_information"]);
                    leadItem.CCAddInfo = Db.ToString(rowProspect["remarks"]);
                    leadItem.CCRejectReason = Db.ToString(rowProspect["reject_reason"]);
                    imageName = Db.ToString(rowProspect["file_name"]);
                    leadItem.AudioFile = imageName != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + imageName : "";
                    leadItem.SalesOrderCode = Db.ToString(rowProspect["doc_no"]);
                    leadItem.SalesOrderTime = Db.ToString(rowProspect["so_time"]);
                    leadItem.AllotmentCode = Db.ToString(rowProspect["AllotmentCode"]);
                    leadItem.AllotmentTime = Db.ToString(rowProspect["allotmentDate"]);
                    leadItem.AllotmentTractorChasisNo = Db.ToString(rowProspect["chasis_no"]);
                    leadItem.AllotmentTractorEngineNo = Db.ToString(rowProspect["eng_no"]);
                    leadItem.AllotmentTractorColour = Db.ToString(rowProspect["colour"]);
                    leadItem.AllotmentTractorModel = Db.ToString(rowProspect["model"]);
                    // Delivery challan code and date are read here. DeliveryChallanId, read
                    // further down, is the key for the checklist and delivery-challan file
                    // lookups.
                    leadItem.DeliveryChallanCode = Db.ToString(rowProspect["DeliveryCode"]);
                    leadItem.DeliveryChallanTime = Db.ToString(rowProspect["DeliveryDate"]);
                    // These blanks are placeholders. The invoice code, time, tax, amount and
                    // proforma flag are overwritten from the row further down, so the later
                    // assignments are the ones that count. PaidAmount and InvoiceModeofPayId stay
                    // 0.
                    leadItem.InvoiceCode = "";
                    leadItem.InvoiceTime = "";
                    leadItem.Info = "";
                    leadItem.PaidAmount = 0;
                    leadItem.InvoiceAmount = 0;
                    leadItem.InvoiceModeofPayId = 0;
                    leadItem.InvoiceTaxId = 0;
                    leadItem.InvoiceTaxAmount = 0;
                    leadItem.IsPerforma = "";
                    leadItem.SaleOrderPaymentDate = Db.ToString(rowProspect["exp_pay_date"]);
                    leadItem.PaymentModeName = Db.ToString(rowProspect["payment_mode_name"]);
                    leadItem.SaleOrderFinanaceSchemeName = Db.ToString(rowProspect["finance_scheme_name"]);
                    leadItem.SaleOrderFinanaceLocation = Db.ToString(rowProspect["finance_location"]);
                    // Installer name, date and id are read only for deliveries. InstallerId is not
                    // set at all in the other two sections.
                    leadItem.InstallerName = Db.ToString(rowProspect["installer_name"]);
                    leadItem.InstallDate = Db.ToString(rowProspect["install_date"]);
                    leadItem.InstallerId = Db.ToInteger((rowProspect["installer_id"]));
                    leadItem.ExchangeModelName = Db.ToString(rowProspect["exchange_model_name"]);
                    leadItem.ExchangeBrandName = Db.ToString(rowProspect["exchange_manufacturer_name"]);
                    leadItem.ExchangeAmount = Db.ToDecimal(rowProspect["exchange_price"]);
                    leadItem.PurchaseYear = Db.ToInteger(rowProspect["purchase_year"]);
                    leadItem.Amount = Db.ToDecimal(rowProspect["grand_total"]);
                    leadItem.MarginAmount = Db.ToDecimal(rowProspect["margin_amount"]);
                    leadItem.SalesOrderId = Db.ToInteger(rowProspect["SalesOrderId"]);
                    leadItem.SaleOrderFinanaceSchemeId = Db.ToInteger(rowProspect["finance_scheme_id"]);
                    leadItem.ExchangeModelId = Db.ToInteger(rowProspect["exchange_model_id"]);
                    leadItem.PaymentModeId = Db.ToInteger(rowProspect["payment_mode_id"]);
                    // The delivery challan id is read from the DeliverytId column as named, and it
                    // keys both the table 3 checklist and the table 7 file lookups.
                    leadItem.DeliveryChallanId = Db.ToInteger(rowProspect["DeliverytId"]);
                    leadItem.AllotmentId = Db.ToInteger(rowProspect["AllotmentId"]);
                    leadItem.IsTradePlate = Db.ToString(rowProspect["is_trade_plate"]);
                    // The commission reason and the two non-commission reason ids are
                    // delivery-only fields read straight from the row.
                    leadItem.CommReasonId = Db.ToInteger(rowProspect["comm_reason_id"]);
                    leadItem.NonCommReasonId1 = Db.ToInteger(rowProspect["non_comm_reason1_id"]);
                    leadItem.NonCommReasonId2 = Db.ToInteger(rowProspect["non_comm_reason2_id"]);
                    // Invoice columns exist only in the delivery table. These values replace the
                    // blank placeholders set a few lines above.
                    leadItem.InvoiceId = Db.ToInteger(rowProspect["invoice_id"]);
                    leadItem.InvoiceCode = Db.ToString(rowProspect["invoice_doc_no"]);
                    leadItem.InvoiceTime = Db.ToString(rowProspect["invoicedate"]);
                    leadItem.InvoiceTaxId = Db.ToInteger(rowProspect["invoice_tax_id"]);
                    leadItem.InvoiceTaxAmount = Db.ToDecimal(rowProspect["invoice_tax_amount"]);
                    leadItem.IsPerforma = Db.ToString(rowProspect["invoice_is_performa"]);
                    leadItem.InvoiceAmount = Db.ToDecimal(rowProspect["invoice_grand_total"]);
                    leadItem.Is_Consent = Db.ToString(rowProspect["Is_Consent"]);
                    leadItem.Consent_Image = string.IsNullOrEmpty(Db.ToString(rowProspect["Consent_Image"]))
                                                 ? ""
                                                 : Common.Common.PresaleConsentImage_Path + Db.ToString(rowProspect["Consent_Image"]);

                    // DC CheckList
                    var rowDCChecklist = dataSet.Tables[3].Select(string.Format("trn_outward_id={0}", leadItem.DeliveryChallanId));
                    // Checklist rows from table 3 are matched on trn_outward_id equal to
                    // DeliveryChallanId. Each row gives the stored checklist entry id and the
                    // checklist item id it refers to.
                    foreach (var rowDCCheckList in rowDCChecklist)
                    {
                        M_DeliveryChallan_CheckListFM checkList = new M_DeliveryChallan_CheckListFM();
                        checkList.DCCheckListId = Db.ToInteger(rowDCCheckList["trn_delivery_checklist_id"]);
                        checkList.CheckListId = Db.ToInteger(rowDCCheckList["delivery_checklist_id"]);
                        leadItem.DeliveryChallanCheckList.Add(checkList);
                    }


                    // The delivery stage uses the same accessory lookup as the other sections:
                    // table 5 by enquiry id, falling back to table 4 only when table 5 has no
                    // match.
                    var rowSOs = dataSet.Tables[5].Select(string.Format("enquiry_id={0}", leadItem.ProspectId));
                    if (rowSOs == null || !rowSOs.Any())
                        rowSOs = dataSet.Tables[4].Select(string.Format("enquiry_id={0}", leadItem.ProspectId));

                    // Accessory rows map identically to the other two sections.
                    foreach (var row in rowSOs)
                    {
                        M_SalesOrderAccessory accItem = new M_SalesOrderAccessory();
                        accItem.MaterialId = Db.ToInteger(row["material_id"]);
                        accItem.MaterialName = Db.ToString(row["name"]);
                        accItem.Qty = Db.ToInteger(row["qty_ordered"]);
                        accItem.Amount = Db.ToDecimal(row["amount"]);
                        accItem.DiscountType = Db.ToString(row["discount_type"]);
                        accItem.DiscountValue = Db.ToDecimal(row["discount"]);
                        accItem.NetAmount = Db.ToDecimal(row["line_net_amount"]);
                        accItem.TaxId = Db.ToInteger(row["tax_id"]);
                        accItem.TaxAmount = Db.ToDecimal(row["tax_amount"]);
                        accItem.TaxPercent = Db.ToDecimal(row["tax_percent"]);
                        accItem.IsMachinery = Db.ToString(row["IsMachinery"]);
                        leadItem.Accessories.Add(accItem);
                    }

                    // Sale Order Files
                    var rowFiles = dataSet.Tables[6].Select(string.Format("so_id={0}", leadItem.SalesOrderId));
                    // Sale-order files for the delivered transaction, matched on so_id against
                    // SalesOrderId.
                    foreach (var rowFile in rowFiles)
                    {
                        M_SaleOrder_File_FM orderFile = new M_SaleOrder_File_FM();
                        orderFile.SOFileId = Db.ToInteger(rowFile["trn_sale_order_file_id"]);
                        orderFile.IdType = Db.ToInteger(rowFile["id_type_id"]);
                        orderFile.IdTypeName = Db.ToString(rowFile["id_type_name"]);
                        orderFile.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) +
                                        Db.ToString(rowFile["image_name"]);
                        orderFile.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) +
                                             "/" + Db.ToString(rowFile["image_name"]);
                        leadItem.SaleOrderFiles.Add(orderFile);
                    }

                    // Delivery Challan Files
                    var rowDCFiles = dataSet.Tables[7].Select(string.Format("trn_outward_id={0}", leadItem.DeliveryChallanId));
                    // Table 7 also uses trn_outward_id, but here it is matched against the
                    // delivery challan id, not the allotment id.
                    foreach (var rowFile in rowDCFiles)
                    {
                        M_DeliveryChallan_File_FM fileItem = new M_DeliveryChallan_File_FM();
                        fileItem.DCFileId = Db.ToInteger(rowFile["trn_outward_file_id"]);
                        fileItem.IdType = Db.ToInteger(rowFile["id_type_id"]);
                        fileItem.IdTypeName = Db.ToString(rowFile["id_type_name"]);
                        // Delivery-challan attachments use their own get and save path templates,
                        // formatted with CompanyId and DealerId. The save path inserts "/" before
                        // the image name and the get path does not.
                        fileItem.Url = string.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) +
                                       Db.ToString(rowFile["image_name"]);
                        fileItem.FilePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + 
                                            "/" + Db.ToString(rowFile["image_name"]);
                        leadItem.DeliveryChallanFiles.Add(fileItem);
                    }

                    // Allotment Files
                    var rowAFiles = dataSet.Tables[8].Select(string.Format("trn_outward_id={0}", leadItem.AllotmentId));
                    // Allotment files are repeated for deliveries so a delivered lead carries its
                    // allotment attachments too, matched by AllotmentId against table 8.
                    foreach (var rowFile in rowAFiles)
                    {
                        M_Allotment_File_FM allotFile = new M_Allotment_File_FM();
                        allotFile.AllotFileId = Db.ToInteger(rowFile["trn_outward_file_id"]);
                        allotFile.IdType = Db.ToInteger(rowFile["id_type_id"]);
                        allotFile.IdTypeName = Db.ToString(rowFile["id_type_name"]);
                        allotFile.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) +
                                        Db.ToString(rowFile["image_name"]);
                        allotFile.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(rowFile["image_name"]);
                        leadItem.AllotmentFiles.Add(allotFile);
                    }


                    // Completed delivery leads go to Deliveries with all five child collections
                    // filled from whatever matching rows exist.
                    transations.Deliveries.Add(leadItem);
                }
            }
            #endregion

            // All three lists are returned together. Any list whose source table had no rows is
            // returned empty rather than null.
            return transations;
            
        }


    }
}
