/*
 * Builds three lists of field-machinery transactions for one user, branch, dealer and company from
 * a single DataSet: sale orders from table 0, allotments from table 1 and deliveries from table 2.
 * Each row of those three tables becomes a new M_Prospect_lead. Child rows are then attached by
 * filtering the shared tables with the lead's own ids: accessories by enquiry id (table 5, else
 * table 4), sale order files by sales order id (table 6), delivery checklist and challan files by
 * delivery id (tables 3 and 7), and allotment files by allotment id (table 8). The three regions
 * copy the same base columns and differ only in which later-stage fields they read from the row
 * instead of blanking. The method writes no fields of the repository, so calls do not affect each
 * other.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Returns an M_TransactionResponse_FM, never null, whose three lists hold one entry per
        /// row of tables 0, 1 and 2, in row order. A non-null request is required, because its ids
        /// are read before anything else and are also formatted into every attachment path and
        /// audio path built below.
        /// </summary>
        public M_TransactionResponse_FM GetFMTransactions(M_Lead_Request request)
        {
            // The response is created before the query so that both the empty-result path and the
            // normal path return the same object. The code calls Add on SaleOrders, Allotments and
            // Deliveries without creating them, so it relies on the M_TransactionResponse_FM
            // constructor to initialise those lists.
            M_TransactionResponse_FM response = new M_TransactionResponse_FM();

            // All four filter values are declared as SqlDbType.Int. The array is sized exactly, so
            // a fifth parameter needs a larger array, or its assignment throws
            // IndexOutOfRangeException.
            DbParam[] dbParams = new DbParam[4];
            dbParams[0] = new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, System.Data.SqlDbType.Int);
            // Tables in this DataSet are read purely by position, so the order of its result
            // tables is part of the contract. The layout is: 0 sale orders, 1 allotments, 2
            // deliveries, 3 delivery checklist, 4 and 5 accessories, 6 sale order files, 7
            // delivery challan files, 8 allotment files. Reordering them on the database side
            // would silently fill the wrong lists.
            DataSet dsTransactions = Db.GetDataSet("usp_api_new_fm_transations_list", dbParams);

            // The guard only requires that at least one table exists, but tables 1 through 8 are
            // indexed later without checks. Any non-empty result must therefore contain all nine
            // tables, even when most of them have no rows.
            if (dsTransactions != null && dsTransactions.Tables.Count > 0)
            {
                // strTemp is scratch storage shared by the model image name and the audio file
                // name. Each row assigns it before reading it, so no value carries over from one
                // row or one region to the next.
                string strTemp = string.Empty;
                #region SaleOrders
                // An empty table 0 simply leaves SaleOrders empty; the allotment and delivery
                // regions still run afterwards.
                if (dsTransactions.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dsTransactions.Tables[0].Rows)
                    {
                        // A fresh object is built for every row. A lead that appears in more than
                        // one stage table is therefore returned in each list as a separate object,
                        // with its own copy of the accessories and files.
                        M_Prospect_lead prospect = new M_Prospect_lead();
                        // Columns are looked up by name through the DataRow indexer, which throws
                        // ArgumentException for an unknown column. Every column named in this
                        // block must exist in table 0, including those whose values end up unused
                        // by the caller.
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

                        // Enquiry and expected delivery dates go into string properties, so this
                        // method does no date parsing. The same applies to every Time and Date
                        // field set below.
                        prospect.ProspectDate = Db.ToString(row["enquiry_date"]);
                        prospect.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);


                        prospect.ModelName = Db.ToString(row["model_name"]);

                        // For example, a model_image value of "m1.png" yields ModelImageGetPath
                        // followed by "m1.png". An empty value yields DefaultModelImage instead of
                        // a bare folder path.
                        strTemp = Db.ToString(row["model_image"]);
                        prospect.ModelImage = strTemp != "" ? Common.Common.ModelImageGetPath + strTemp : Common.Common.DefaultModelImage;

                        // IsAssigned is a string property, so whatever flag form table 0 carries
                        // is passed through unchanged rather than turned into a bool.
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
                        // SyncId is read as a long, not an int like the other ids, so large values
                        // in sync_id are kept without narrowing in this assignment.
                        prospect.SyncId = Db.ToLong(row["sync_id"]);

                        // The five call center fields are copied from the lead row as they are;
                        // this method does no further lookup for them.
                        prospect.CCStatus = Db.ToString(row["call_center_status"]);
                        prospect.CCDate = Db.ToString(row["agent_contact_date"]);
                        prospect.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                        prospect.CCAddInfo = Db.ToString(row["remarks"]);
                        prospect.CCRejectReason = Db.ToString(row["reject_reason"]);

                        // Unlike the model image, an empty file_name leaves AudioFile as
                        // string.Empty, with no default. Otherwise NPCCRetPath is formatted with
                        // CompanyId as argument 0 and DealerId as argument 1, and then the file
                        // name is appended. For instance, company 3, dealer 12 and "a.wav" give
                        // the template filled with 3 and 12, followed directly by "a.wav".
                        strTemp = Db.ToString(row["file_name"]);
                        prospect.AudioFile = strTemp != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + strTemp : string.Empty;

                        prospect.SalesOrderCode = Db.ToString(row["doc_no"]);
                        prospect.SalesOrderTime = Db.ToString(row["so_time"]);

                        // Table 0 is not read for allotment, challan, invoice or tractor fields.
                        // They are set to empty strings and zeros here, and the allotment and
                        // delivery regions replace them with real column values.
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

                        // Info, PaidAmount and InvoiceModeofPayId keep these placeholder values in
                        // all three regions, because no region reads them from a column.
                        prospect.Info = "";
                        prospect.PaidAmount = 0.0M;
                        prospect.InvoiceAmount = 0.0M;
                        prospect.InvoiceModeofPayId = 0;

                        prospect.InvoiceTaxId = 0;
                        prospect.InvoiceTaxAmount = 0.0M;
                        prospect.IsPerforma = "";

                        // Payment date, payment mode and finance scheme details are read at every
                        // stage, so these columns must be present in tables 0, 1 and 2 alike.
                        prospect.SaleOrderPaymentDate = Db.ToString(row["exp_pay_date"]);
                        prospect.PaymentModeName = Db.ToString(row["payment_mode_name"]);
                        prospect.SaleOrderFinanaceSchemeName = Db.ToString(row["finance_scheme_name"]);
                        prospect.SaleOrderFinanaceLocation = Db.ToString(row["finance_location"]);

                        prospect.InstallerName = "";
                        prospect.InstallDate = "";

                        // Exchange model, brand and price are copied as stored. ExchangeAmount is
                        // taken from exchange_price and is not compared with Amount or
                        // MarginAmount here.
                        prospect.ExchangeModelName = Db.ToString(row["exchange_model_name"]);
                        prospect.ExchangeBrandName = Db.ToString(row["exchange_manufacturer_name"]);
                        prospect.ExchangeAmount = Db.ToDecimal(row["exchange_price"]);

                        prospect.PurchaseYear = Db.ToInteger(row["purchase_year"]);
                        // Amount comes from grand_total and MarginAmount from margin_amount. Both
                        // are read independently; this method derives neither from accessory
                        // lines.
                        prospect.Amount = Db.ToDecimal(row["grand_total"]);
                        prospect.MarginAmount = Db.ToDecimal(row["margin_amount"]);

                        // SalesOrderId is the key used below to pick this order's files out of
                        // table 6, so table 0 must carry a SalesOrderId column alongside the
                        // snake_case columns.
                        prospect.SalesOrderId = Db.ToInteger(row["SalesOrderId"]);
                        prospect.SaleOrderFinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                        prospect.ExchangeModelId = Db.ToInteger(row["exchange_model_id"]);
                        prospect.PaymentModeId = Db.ToInteger(row["payment_mode_id"]);

                        // DeliveryChallanId and AllotmentId stay 0 for sale order rows, so no
                        // checklist, challan file or allotment file lookup is made in this region.
                        prospect.DeliveryChallanId = 0;
                        prospect.AllotmentId = 0;
                        prospect.IsTradePlate = "";

                        // DataTable.Select takes a filter expression, built here as text;
                        // ProspectId 42 gives "enquiry_id=42". Table 5 is used first, and table 4
                        // only when table 5 has nothing for this enquiry, so the two are never
                        // merged. If table 5 has two lines for enquiry 42 and table 4 has three,
                        // only the two from table 5 are attached.
                        DataRow[] selAccs = dsTransactions.Tables[5].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                        // Select returns an empty array when no row matches, so the Any() test is
                        // what switches the lookup to table 4.
                        if (selAccs == null || !selAccs.Any())
                            selAccs = dsTransactions.Tables[4].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                        foreach (DataRow rows in selAccs)
                        {
                            // Each accessory line is copied as stored. Amount, discount,
                            // NetAmount, TaxAmount and TaxPercent are read separately and are not
                            // recomputed or cross-checked here.
                            M_SalesOrderAccessory acc = new M_SalesOrderAccessory();
                            acc.MaterialId = Db.ToInteger(rows["material_id"]);
                            acc.MaterialName = Db.ToString(rows["name"]);
                            acc.Qty = Db.ToInteger(rows["qty_ordered"]);
                            acc.Amount = Db.ToDecimal(rows["amount"]);
                            acc.DiscountType = Db.ToString(rows["discount_type"]);
                            acc.DiscountValue = Db.ToDecimal(rows["discount"]);
                            acc.NetAmount = Db.ToDecimal(rows["line_net_amount"]);
                            acc.TaxId = Db.ToInteger(rows["tax_id"]);
                            acc.TaxAmount = Db.ToDecimal(rows["tax_amount"]);
                            acc.TaxPercent = Db.ToDecimal(rows["tax_percent"]);
                            acc.IsMachinery = Db.ToString(rows["IsMachinery"]);

                            // Adding straight to prospect.Accessories relies on M_Prospect_lead
                            // creating this list itself. The same holds for SaleOrderFiles,
                            // AllotmentFiles, DeliveryChallanFiles and DeliveryChallanCheckList
                            // below.
                            prospect.Accessories.Add(acc);
                        }

                        // Sale order files are matched on so_id against SalesOrderId. When
                        // SalesOrderId is 0, the filter becomes "so_id=0" and picks up only rows
                        // whose so_id is 0.
                        DataRow[] selFiles = dsTransactions.Tables[6].Select(string.Format("so_id={0}", prospect.SalesOrderId));
                        foreach (DataRow rows in selFiles)
                        {
                            M_SaleOrder_File_FM obj = new M_SaleOrder_File_FM();
                            obj.SOFileId = Db.ToInteger(rows["trn_sale_order_file_id"]);
                            obj.IdType = Db.ToInteger(rows["id_type_id"]);
                            obj.IdTypeName = Db.ToString(rows["id_type_name"]);
                            // Url and FilePath are joined differently. Url appends image_name
                            // directly to the formatted get path. FilePath puts "/" between the
                            // formatted save path and the name, so a formatted save path of
                            // "d/3/12" and "p.jpg" give "d/3/12/p.jpg".
                            obj.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(rows["image_name"]);
                            obj.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(rows["image_name"]);
                            prospect.SaleOrderFiles.Add(obj);
                        }

                        response.SaleOrders.Add(prospect);
                    }
                }
                #endregion

                #region Allotments
                // Resetting strTemp does not change any result, because each row assigns it before
                // reading it. The same reset appears at the start of the delivery region.
                strTemp = string.Empty;
                // An empty table 1 leaves Allotments empty; deliveries are still built from table
                // 2.
                if (dsTransactions.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow row in dsTransactions.Tables[1].Rows)
                    {
                        // Allotment rows need every column that sale order rows need, plus the
                        // allotment code and date, four tractor columns and AllotmentId. Delivery,
                        // invoice and installer fields stay as placeholders.
                        M_Prospect_lead prospect = new M_Prospect_lead();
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

                        prospect.ProspectDate = Db.ToString(row["enquiry_date"]);
                        prospect.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);


                        prospect.ModelName = Db.ToString(row["model_name"]);

                        strTemp = Db.ToString(row["model_image"]);
                        prospect.ModelImage = strTemp != "" ? Common.Common.ModelImageGetPath + strTemp : Common.Common.DefaultModelImage;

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

                        prospect.CCStatus = Db.ToString(row["call_center_status"]);
                        prospect.CCDate = Db.ToString(row["agent_contact_date"]);
                        prospect.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                        prospect.CCAddInfo = Db.ToString(row["remarks"]);
                        prospect.CCRejectReason = Db.ToString(row["reject_reason"]);

                        strTemp = Db.ToString(row["file_name"]);
                        prospect.AudioFile = strTemp != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + strTemp : string.Empty;

                        prospect.SalesOrderCode = Db.ToString(row["doc_no"]);
                        prospect.SalesOrderTime = Db.ToString(row["so_time"]);

                        prospect.AllotmentCode = Db.ToString(row["AllotmentCode"]);
                        prospect.AllotmentTime = Db.ToString(row["allotmentDate"]);

                        prospect.DeliveryChallanCode = "";
                        prospect.DeliveryChallanTime = "";

                        prospect.InvoiceCode = "";
                        prospect.InvoiceTime = "";

                        // Chassis number, engine number, colour and model are the tractor details
                        // for this allotment. The delivery region reads the same four columns
                        // again from table 2.
                        prospect.AllotmentTractorChasisNo = Db.ToString(row["chasis_no"]);
                        prospect.AllotmentTractorEngineNo = Db.ToString(row["eng_no"]);
                        prospect.AllotmentTractorColour = Db.ToString(row["colour"]);
                        prospect.AllotmentTractorModel = Db.ToString(row["model"]);

                        prospect.Info = "";
                        prospect.PaidAmount = 0.0M;
                        prospect.InvoiceAmount = 0.0M;
                        prospect.InvoiceModeofPayId = 0;

                        prospect.InvoiceTaxId = 0;
                        prospect.InvoiceTaxAmount = 0.0M;
                        prospect.IsPerforma = "";

                        prospect.SaleOrderPaymentDate = Db.ToString(row["exp_pay_date"]);
                        prospect.PaymentModeName = Db.ToString(row["payment_mode_name"]);
                        prospect.SaleOrderFinanaceSchemeName = Db.ToString(row["finance_scheme_name"]);
                        prospect.SaleOrderFinanaceLocation = Db.ToString(row["finance_location"]);

                        prospect.InstallerName = "";
                        prospect.InstallDate = "";

                        prospect.ExchangeModelName = Db.ToString(row["exchange_model_name"]);
                        prospect.ExchangeBrandName = Db.ToString(row["exchange_manufacturer_name"]);
                        prospect.ExchangeAmount = Db.ToDecimal(row["exchange_price"]);

                        prospect.PurchaseYear = Db.ToInteger(row["purchase_year"]);
                        prospect.Amount = Db.ToDecimal(row["grand_total"]);
                        prospect.MarginAmount = Db.ToDecimal(row["margin_amount"]);

                        prospect.SalesOrderId = Db.ToInteger(row["SalesOrderId"]);
                        prospect.SaleOrderFinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                        prospect.ExchangeModelId = Db.ToInteger(row["exchange_model_id"]);
                        prospect.PaymentModeId = Db.ToInteger(row["payment_mode_id"]);

                        prospect.DeliveryChallanId = 0;
                        // AllotmentId is read here, unlike in the sale order region. It is the key
                        // that selects this allotment's files from table 8 further down.
                        prospect.AllotmentId = Db.ToInteger(row["AllotmentId"]);
                        prospect.IsTradePlate = "";

                        // Accessories follow the same table-5-then-table-4 rule as the sale order
                        // region, keyed by ProspectId. A lead present in both tables 0 and 1
                        // therefore gets the same lines in both lists.
                        DataRow[] selAccs = dsTransactions.Tables[5].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                        if (selAccs == null || !selAccs.Any())
                            selAccs = dsTransactions.Tables[4].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                        foreach (DataRow rows in selAccs)
                        {
                            M_SalesOrderAccessory acc = new M_SalesOrderAccessory();
                            acc.MaterialId = Db.ToInteger(rows["material_id"]);
                            acc.MaterialName = Db.ToString(rows["name"]);
                            acc.Qty = Db.ToInteger(rows["qty_ordered"]);
                            acc.Amount = Db.ToDecimal(rows["amount"]);
                            acc.DiscountType = Db.ToString(rows["discount_type"]);
                            acc.DiscountValue = Db.ToDecimal(rows["discount"]);
                            acc.NetAmount = Db.ToDecimal(rows["line_net_amount"]);
                            acc.TaxId = Db.ToInteger(rows["tax_id"]);
                            acc.TaxAmount = Db.ToDecimal(rows["tax_amount"]);
                            acc.TaxPercent = Db.ToDecimal(rows["tax_percent"]);
                            acc.IsMachinery = Db.ToString(rows["IsMachinery"]);

                            prospect.Accessories.Add(acc);
                        }

                        #region SaleOrderFiles
                        // Sale order files are attached here too, so allotment entries carry both
                        // their order's files and their own allotment files.
                        DataRow[] selSaleOrderFiles = dsTransactions.Tables[6].Select(string.Format("so_id={0}", prospect.SalesOrderId));
                        foreach (DataRow rows in selSaleOrderFiles)
                        {
                            M_SaleOrder_File_FM obj = new M_SaleOrder_File_FM();
                            obj.SOFileId = Db.ToInteger(rows["trn_sale_order_file_id"]);
                            obj.IdType = Db.ToInteger(rows["id_type_id"]);
                            obj.IdTypeName = Db.ToString(rows["id_type_name"]);
                            obj.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(rows["image_name"]);
                            obj.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(rows["image_name"]);
                            prospect.SaleOrderFiles.Add(obj);
                        }
                        #endregion

                        #region AllotmentFiles
                        // Table 8 is filtered on trn_outward_id, which is the same column name
                        // table 7 uses, but here it is compared with AllotmentId. Swapping in
                        // DeliveryChallanId would attach challan-side ids to the wrong list. With
                        // AllotmentId 0, the filter is "trn_outward_id=0".
                        DataRow[] selAllotmentFiles = dsTransactions.Tables[8].Select(string.Format("trn_outward_id={0}", prospect.AllotmentId));
                        foreach (DataRow rows in selAllotmentFiles)
                        {
                            M_Allotment_File_FM obj = new M_Allotment_File_FM();
                            // AllotFileId is read from trn_outward_file_id. Url and FilePath
                            // follow the same joining rule as the sale order files, but with the
                            // allotment templates.
                            obj.AllotFileId = Db.ToInteger(rows["trn_outward_file_id"]);
                            obj.IdType = Db.ToInteger(rows["id_type_id"]);
                            obj.IdTypeName = Db.ToString(rows["id_type_name"]);
                            obj.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(rows["image_name"]);
                            obj.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(rows["image_name"]);
                            prospect.AllotmentFiles.Add(obj);
                        }
                        #endregion

                        response.Allotments.Add(prospect);
                    }
                }
                #endregion

                #region Deliveries
                strTemp = string.Empty;
                // An empty table 2 leaves Deliveries empty, and control then goes straight to the
                // return.
                if (dsTransactions.Tables[2].Rows.Count > 0)
                {
                    foreach (DataRow row in dsTransactions.Tables[2].Rows)
                    {
                        // Delivery rows are the fullest. On top of the allotment columns, table 2
                        // must supply delivery code, date and id, installer details, the trade
                        // plate flag, three reason ids and the invoice columns.
                        M_Prospect_lead prospect = new M_Prospect_lead();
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

                        prospect.ProspectDate = Db.ToString(row["enquiry_date"]);
                        prospect.ExpDeliveryDate = Db.ToString(row["exp_delivery_date"]);


                        prospect.ModelName = Db.ToString(row["model_name"]);

                        strTemp = Db.ToString(row["model_image"]);
                        prospect.ModelImage = strTemp != "" ? Common.Common.ModelImageGetPath + strTemp : Common.Common.DefaultModelImage;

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

                        prospect.CCStatus = Db.ToString(row["call_center_status"]);
                        prospect.CCDate = Db.ToString(row["agent_contact_date"]);
                        prospect.CCIsAddInfoReq = Db.ToString(row["is_further_information"]);
                        prospect.CCAddInfo = Db.ToString(row["remarks"]);
                        prospect.CCRejectReason = Db.ToString(row["reject_reason"]);

                        strTemp = Db.ToString(row["file_name"]);
                        prospect.AudioFile = strTemp != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + strTemp : string.Empty;

                        prospect.SalesOrderCode = Db.ToString(row["doc_no"]);
                        prospect.SalesOrderTime = Db.ToString(row["so_time"]);

                        prospect.AllotmentCode = Db.ToString(row["AllotmentCode"]);
                        prospect.AllotmentTime = Db.ToString(row["allotmentDate"]);

                        prospect.AllotmentTractorChasisNo = Db.ToString(row["chasis_no"]);
                        prospect.AllotmentTractorEngineNo = Db.ToString(row["eng_no"]);
                        prospect.AllotmentTractorColour = Db.ToString(row["colour"]);
                        prospect.AllotmentTractorModel = Db.ToString(row["model"]);

                        // DeliveryCode and DeliveryDate fill the challan fields that the two
                        // earlier regions leave empty.
                        prospect.DeliveryChallanCode = Db.ToString(row["DeliveryCode"]);
                        prospect.DeliveryChallanTime = Db.ToString(row["DeliveryDate"]);

                        // These invoice fields are blanked first and then overwritten in the
                        // Invoice region below, so their final values come from table 2's invoice
                        // columns. Without that region, they would keep these placeholders.
                        prospect.InvoiceCode = "";
                        prospect.InvoiceTime = "";

                        prospect.Info = "";
                        prospect.PaidAmount = 0.0M;
                        prospect.InvoiceAmount = 0.0M;
                        prospect.InvoiceModeofPayId = 0;


                        prospect.InvoiceTaxId = 0;
                        prospect.InvoiceTaxAmount = 0.0M;
                        prospect.IsPerforma = "";

                        prospect.SaleOrderPaymentDate = Db.ToString(row["exp_pay_date"]);
                        prospect.PaymentModeName = Db.ToString(row["payment_mode_name"]);
                        prospect.SaleOrderFinanaceSchemeName = Db.ToString(row["finance_scheme_name"]);
                        prospect.SaleOrderFinanaceLocation = Db.ToString(row["finance_location"]);

                        // Installer name, date and id are read only for deliveries. InstallerId is
                        // assigned nowhere else in this method, so it holds a read value only on
                        // delivery entries.
                        prospect.InstallerName = Db.ToString(row["installer_name"]);
                        prospect.InstallDate = Db.ToString(row["install_date"]);
                        prospect.InstallerId = Db.ToInteger(row["installer_id"]);

                        prospect.ExchangeModelName = Db.ToString(row["exchange_model_name"]);
                        prospect.ExchangeBrandName = Db.ToString(row["exchange_manufacturer_name"]);
                        prospect.ExchangeAmount = Db.ToDecimal(row["exchange_price"]);

                        prospect.PurchaseYear = Db.ToInteger(row["purchase_year"]);
                        prospect.Amount = Db.ToDecimal(row["grand_total"]);
                        prospect.MarginAmount = Db.ToDecimal(row["margin_amount"]);

                        prospect.SalesOrderId = Db.ToInteger(row["SalesOrderId"]);
                        prospect.SaleOrderFinanaceSchemeId = Db.ToInteger(row["finance_scheme_id"]);
                        prospect.ExchangeModelId = Db.ToInteger(row["exchange_model_id"]);
                        prospect.PaymentModeId = Db.ToInteger(row["payment_mode_id"]);

                        // The value of column DeliverytId becomes DeliveryChallanId, and that id
                        // keys both the checklist lookup in table 3 and the challan file lookup in
                        // table 7. The column name is used exactly as written.
                        prospect.DeliveryChallanId = Db.ToInteger(row["DeliverytId"]);
                        prospect.AllotmentId = Db.ToInteger(row["AllotmentId"]);
                        prospect.IsTradePlate = Db.ToString(row["is_trade_plate"]);
                        // The commission and non-commission reason ids are assigned only in this
                        // region. Sale order and allotment entries leave them as M_Prospect_lead
                        // initialises them.
                        prospect.CommReasonId = Db.ToInteger(row["comm_reason_id"]);
                        prospect.NonCommReasonId1 = Db.ToInteger(row["non_comm_reason1_id"]);
                        prospect.NonCommReasonId2 = Db.ToInteger(row["non_comm_reason2_id"]);

                        #region Invoice
                        // The invoice columns sit on the same row as the delivery, so each
                        // delivery entry carries at most one invoice. InvoiceId is assigned only
                        // here.
                        prospect.InvoiceId = Db.ToInteger(row["invoice_id"]);
                        prospect.InvoiceCode = Db.ToString(row["invoice_doc_no"]);
                        prospect.InvoiceTime = Db.ToString(row["invoicedate"]);
                        prospect.InvoiceTaxId = Db.ToInteger(row["invoice_tax_id"]);
                        prospect.InvoiceTaxAmount = Db.ToDecimal(row["invoice_tax_amount"]);
                        prospect.IsPerforma = Db.ToString(row["invoice_is_performa"]);
                        prospect.InvoiceAmount = Db.ToDecimal(row["invoice_grand_total"]);
                        #endregion

                        #region CheckList
                        // The checklist is filtered by trn_outward_id equal to DeliveryChallanId,
                        // and each match contributes only two ids. For example, with
                        // DeliveryChallanId 7 and three table 3 rows whose trn_outward_id is 7,
                        // three entries are added.
                        DataRow[] selCheckList = dsTransactions.Tables[3].Select(string.Format("trn_outward_id={0}", prospect.DeliveryChallanId));
                        foreach (DataRow rows in selCheckList)
                        {
                            M_DeliveryChallan_CheckListFM chk = new M_DeliveryChallan_CheckListFM();
                            chk.DCCheckListId = Db.ToInteger(rows["trn_delivery_checklist_id"]);
                            chk.CheckListId = Db.ToInteger(rows["delivery_checklist_id"]);
                            prospect.DeliveryChallanCheckList.Add(chk);
                        }
                        #endregion

                        // Accessory lines again use table 5 first and fall back to table 4 when
                        // table 5 has no row for the enquiry.
                        DataRow[] selAccs = dsTransactions.Tables[5].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                        if (selAccs == null || !selAccs.Any())
                            selAccs = dsTransactions.Tables[4].Select(string.Format("enquiry_id={0}", prospect.ProspectId));
                        foreach (DataRow rows in selAccs)
                        {
                            M_SalesOrderAccessory acc = new M_SalesOrderAccessory();
                            acc.MaterialId = Db.ToInteger(rows["material_id"]);
                            acc.MaterialName = Db.ToString(rows["name"]);
                            acc.Qty = Db.ToInteger(rows["qty_ordered"]);
                            acc.Amount = Db.ToDecimal(rows["amount"]);
                            acc.DiscountType = Db.ToString(rows["discount_type"]);
                            acc.DiscountValue = Db.ToDecimal(rows["discount"]);
                            acc.NetAmount = Db.ToDecimal(rows["line_net_amount"]);
                            acc.TaxId = Db.ToInteger(rows["tax_id"]);
                            acc.TaxAmount = Db.ToDecimal(rows["tax_amount"]);
                            acc.TaxPercent = Db.ToDecimal(rows["tax_percent"]);
                            acc.IsMachinery = Db.ToString(rows["IsMachinery"]);

                            prospect.Accessories.Add(acc);
                        }

                        #region SaleOrderFiles
                        // Sale order files are keyed by SalesOrderId from table 2, so that column
                        // must be populated for deliveries as well.
                        DataRow[] selSaleOrderFiles = dsTransactions.Tables[6].Select(string.Format("so_id={0}", prospect.SalesOrderId));
                        foreach (DataRow rows in selSaleOrderFiles)
                        {
                            M_SaleOrder_File_FM obj = new M_SaleOrder_File_FM();
                            obj.SOFileId = Db.ToInteger(rows["trn_sale_order_file_id"]);
                            obj.IdType = Db.ToInteger(rows["id_type_id"]);
                            obj.IdTypeName = Db.ToString(rows["id_type_name"]);
                            obj.Url = string.Format(Common.Common.SalesOrderAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(rows["image_name"]);
                            obj.FilePath = string.Format(Common.Common.SalesOrderAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(rows["image_name"]);
                            prospect.SaleOrderFiles.Add(obj);
                        }
                        #endregion

                        #region DeliveryChallanFiles
                        // Challan files come from table 7 and allotment files from table 8. Both
                        // are filtered on trn_outward_id but with different ids: DeliveryChallanId
                        // here, and AllotmentId in the next region.
                        DataRow[] selDeliveryChallanFiles = dsTransactions.Tables[7].Select(string.Format("trn_outward_id={0}", prospect.DeliveryChallanId));
                        foreach (DataRow rows in selDeliveryChallanFiles)
                        {
                            M_DeliveryChallan_File_FM obj = new M_DeliveryChallan_File_FM();
                            obj.DCFileId = Db.ToInteger(rows["trn_outward_file_id"]);
                            obj.IdType = Db.ToInteger(rows["id_type_id"]);
                            obj.IdTypeName = Db.ToString(rows["id_type_name"]);
                            obj.Url = string.Format(Common.Common.DeliveryChallanAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(rows["image_name"]);
                            obj.FilePath = string.Format(Common.Common.DeliveryChallanAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(rows["image_name"]);
                            prospect.DeliveryChallanFiles.Add(obj);
                        }
                        #endregion

                        #region AllotmentFiles
                        // Allotment files are attached to deliveries as well, using the
                        // AllotmentId read from table 2.
                        DataRow[] selAllotmentFiles = dsTransactions.Tables[8].Select(string.Format("trn_outward_id={0}", prospect.AllotmentId));
                        foreach (DataRow rows in selAllotmentFiles)
                        {
                            M_Allotment_File_FM obj = new M_Allotment_File_FM();
                            obj.AllotFileId = Db.ToInteger(rows["trn_outward_file_id"]);
                            obj.IdType = Db.ToInteger(rows["id_type_id"]);
                            obj.IdTypeName = Db.ToString(rows["id_type_name"]);
                            obj.Url = string.Format(Common.Common.AllotmentAttachementGetPath, request.CompanyId, request.DealerId) + Db.ToString(rows["image_name"]);
                            obj.FilePath = string.Format(Common.Common.AllotmentAttachementSavePath, request.CompanyId, request.DealerId) + "/" + Db.ToString(rows["image_name"]);
                            prospect.AllotmentFiles.Add(obj);
                        }
                        #endregion

                        // Delivery entries therefore hold sale order, allotment and challan files
                        // together. Allotment entries hold only the first two kinds, and sale
                        // order entries hold only the first.
                        response.Deliveries.Add(prospect);
                    }
                }
                #endregion

            }

            // When the DataSet is null or has no tables, control comes straight here. The caller
            // then gets the response with its lists exactly as the constructor created them.
            return response;
        }
    }
}
