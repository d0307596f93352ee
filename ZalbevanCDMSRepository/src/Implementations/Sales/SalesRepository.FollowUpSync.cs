/*
 * Builds a follow-up sync response from one stored procedure call that returns three tables by
 * position: prospects, sale orders and allotments. GetSaleTermData sends the request's user,
 * branch, dealer, company, last sync time and date range as parameters. It keeps only the
 * sale-order and allotment rows that belong to a returned prospect, then maps each row into a
 * Follow_Up_Api object. Prospect rows go to SaleOrders, sale-order rows go to Deliveries and
 * allotment rows go to Allotments, and each delivery and allotment entry carries a copy of its
 * parent prospect's fields. The three lists are filled in that order, and the response is returned
 * even when the procedure yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Sales;
using static Zalbevan.CDMS.BusinessModel.Sales.Follow_up_Request;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Maps one request's follow-up data into a single response object. Child rows are linked
        /// to prospects by id: en_id on a sale order, or enquiry_id on an allotment, must equal
        /// pre_enquiry_id on a prospect row. Child rows with no matching prospect are dropped
        /// without notice. No exception is caught anywhere in the method, so a failed procedure
        /// call or a column missing from a returned table propagates to the caller.
        /// </summary>
        public Follow_up_Api_Response GetSaleTermData(Follow_up_Request request)
        {
            // The response is created before the query runs, so every path returns this same
            // object, including the path where the data set is null or empty.
            Follow_up_Api_Response _followUpApiResponse = new Follow_up_Api_Response();
            // The names must match the parameters the stored procedure declares. The ids are sent
            // as SqlDbType.Int, and the last sync time and the from and to dates are sent as
            // SqlDbType.DateTime.
            var parameters = new DbParam[7];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@last_sync_time", request.LastSyncTime, SqlDbType.DateTime);
            parameters[5] = new DbParam("@from_date", request.From_Date, SqlDbType.DateTime);
            parameters[6] = new DbParam("@to_date", request.To_Date, SqlDbType.DateTime);

            // The tables below are read by index, so the order in which the procedure selects them
            // is part of the contract: prospects first, then sale orders, then allotments.
            var ds = Db.GetDataSet("usp_api_sync_transaction_list_FOLLOW_UP", parameters);

            // A null data set, or one without tables, skips all mapping and leaves the response as
            // it was constructed.
            if (ds != null && ds.Tables.Count > 0)
            {
                // Table 0 holds the prospect rows. Its columns feed every object built below,
                // including the delivery and allotment entries, which copy prospect fields from
                // the matching row.
                var prospectSale = ds.Tables[0];
                var saleOrders = ds.Tables[1];
                var allotments = ds.Tables[2];

                // Field<int> throws on a DBNull value, so pre_enquiry_id must never be null in the
                // prospect table. This id list drives both filters below. For example, ids [10,
                // 12] keep a sale order with en_id 12 and drop one with en_id 15.
                List<int> prospectIds = prospectSale.AsEnumerable().Select(s => s.Field<int>("pre_enquiry_id")).ToList();

                // This is a deferred LINQ query, so it is evaluated by Any and again by
                // CopyToDataTable. Each Contains call scans prospectIds. en_id must also be
                // non-null, because Field<int> is used here too.
                var filteredDeliveries = saleOrders.AsEnumerable().Where(row => prospectIds.Contains(row.Field<int>("en_id")));

                DataTable FilteredAndSortedDeliveries;

                // CopyToDataTable throws InvalidOperationException when the sequence has no rows,
                // so the empty case takes the Clone branch instead.
                if (filteredDeliveries.Any())
                {
                    // The copied table keeps the source row order, because no sort is applied.
                    // Deliveries therefore come out in the order the procedure returned them.
                    FilteredAndSortedDeliveries = filteredDeliveries.CopyToDataTable();


                }
                else
                {
                    // Clone copies the column schema without any rows. The resulting Rows.Count of
                    // 0 makes the delivery pass below do nothing.
                    FilteredAndSortedDeliveries = saleOrders.Clone();
                }
                // Same filtering as for sale orders, but keyed on the allotment's enquiry_id
                // instead of en_id. An allotment whose enquiry_id is not among the prospect ids
                // never reaches the response.
                var filteredAllotments = allotments.AsEnumerable().Where(row => prospectIds.Contains(row.Field<int>("enquiry_id")));

                DataTable FilteredAndSortedAllotments;

                if (filteredAllotments.Any())
                {
                    FilteredAndSortedAllotments = filteredAllotments.CopyToDataTable();


                }
                else
                {
                    // Empty schema copy, as for sale orders, so the allotment pass below is
                    // skipped rather than failing in CopyToDataTable.
                    FilteredAndSortedAllotments = allotments.Clone();
                }


                // First pass: one SaleOrders entry per prospect row, in table order, with no
                // filtering. Every returned prospect appears here exactly once per row.
                if (prospectSale.Rows.Count > 0)
                {
                    // filepath is reused for each image and audio column in turn. Each use assigns
                    // it before the empty-string test reads it, so no value leaks from one column
                    // to the next.
                    var filepath = string.Empty;

                    foreach (DataRow dr in prospectSale.Rows)
                    {
                        // Each entry is filled from the prospect row only, since this list carries
                        // no sale-order or allotment data.
                        Follow_Up_Api respSaleOrder = new Follow_Up_Api();
                        respSaleOrder.ProspectId = Db.ToInteger(dr["pre_enquiry_id"]);
                        respSaleOrder.ProspectCode = Db.ToString(dr["enquiry_no"]);
                        respSaleOrder.CustomerName = Db.ToString(dr["customer_name"]);
                        respSaleOrder.FatherName = Db.ToString(dr["fathername"]);
                        respSaleOrder.Mobile = Db.ToString(dr["mob_number"]);
                        respSaleOrder.Status = Db.ToString(dr["current_status"]);

                        // Ids are mapped for village, district, tehsil, block and post, and names
                        // for village, city, tehsil, block and post. No district name is mapped.
                        respSaleOrder.VillageId = Db.ToInteger(dr["village_id"]);
                        respSaleOrder.DistrictId = Db.ToInteger(dr["district_id"]);
                        respSaleOrder.TehsilId = Db.ToInteger(dr["tehsil_id"]);
                        respSaleOrder.BlockId = Db.ToInteger(dr["block_id"]);
                        respSaleOrder.PostId = Db.ToInteger(dr["post_id"]);
                        respSaleOrder.Village = Db.ToString(dr["village"]);
                        respSaleOrder.City = Db.ToString(dr["city"]);
                        respSaleOrder.Tehsil = Db.ToString(dr["tehsil"]);
                        respSaleOrder.Block = Db.ToString(dr["block"]);
                        respSaleOrder.Post = Db.ToString(dr["post"]);
                        respSaleOrder.Address = Db.ToString(dr["address1"]);
                        respSaleOrder.Pincode = Db.ToString(dr["pincode"]);
                        // Dates here and below go through Db.ToString and reach the client as
                        // text, not as DateTime values.
                        respSaleOrder.ProspectDate = Db.ToString(dr["enquiry_date"]);
                        respSaleOrder.ExpDeliveryDate = Db.ToString(dr["exp_delivery_date"]);

                        respSaleOrder.ModelName = Db.ToString(dr["model_name"]);
                        filepath = Db.ToString(dr["model_image"]);
                        // An empty file name falls back to DefaultModelImage. Otherwise the name
                        // is appended to ModelImageGetPath: m1.png becomes ModelImageGetPath
                        // followed directly by m1.png, with no separator added here.
                        respSaleOrder.ModelImage = (filepath != "" ? Common.Common.ModelImageGetPath + filepath : Common.Common.DefaultModelImage);

                        respSaleOrder.IsAssigned = Db.ToString(dr["is_assigned"]);
                        respSaleOrder.AssignedBy = Db.ToString(dr["assigned_by"]);
                        respSaleOrder.SalesmanId = Db.ToInteger(dr["salesman_id"]); ;
                        respSaleOrder.SalesmanName = Db.ToString(dr["salesman_name"]);
                        respSaleOrder.ModelId = Db.ToInteger(dr["mst_model_id"]);
                        respSaleOrder.LanguageId = Db.ToInteger(dr["mst_language_id"]);
                        respSaleOrder.WhatsappNumber = Db.ToString(dr["whatsapp_number"]);
                        respSaleOrder.CurrentStage = Db.ToString(dr["current_stage"]);

                        respSaleOrder.AadharNumber = Db.ToString(dr["aadhar_number"]);
                        // The follow-up date is taken from next_visit_date, and FollowupFlag from
                        // followup_flag on the same prospect row.
                        respSaleOrder.FollowupDate = Db.ToString(dr["next_visit_date"]);
                        respSaleOrder.FollowupFlag = Db.ToInteger(dr["followup_flag"]);

                        respSaleOrder.FinanceModeId = Db.ToInteger(dr["finance_mode_id"]);
                        respSaleOrder.FinanceModeName = Db.ToString(dr["finance_mode_name"]);

                        // SyncId is read as a long from the prospect row's sync_id.
                        respSaleOrder.SyncId = Db.ToLong(dr["sync_id"]);

                        respSaleOrder.CCStatus = Db.ToString(dr["call_center_status"]);
                        respSaleOrder.CCDate = Db.ToString(dr["agent_contact_date"]);
                        respSaleOrder.CCIsAddInfoReq = Db.ToString(dr["is_further_information"]);
                        respSaleOrder.CCAddInfo = Db.ToString(dr["remarks"]);
                        respSaleOrder.CCRejectReason = Db.ToString(dr["reject_reason"]);

                        filepath = Db.ToString(dr["file_name"]);
                        // string.Format fills any {0} and {1} placeholders in NPCCRetPath with the
                        // request's CompanyId and DealerId, so the audio path depends on the
                        // caller's company and dealer. An empty file name yields an empty
                        // AudioFile rather than a default path.
                        respSaleOrder.AudioFile = (filepath != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + filepath : "");


                        // For a prospect entry, the sale-order, allotment, challan, invoice,
                        // payment, installation and exchange fields are set to empty strings and
                        // zeros. The client therefore receives explicit blanks for them.
                        respSaleOrder.SalesOrderCode = "";
                        respSaleOrder.SalesOrderTime = "";
                        respSaleOrder.AllotmentCode = "";
                        respSaleOrder.AllotmentTime = "";
                        respSaleOrder.DeliveryChallanCode = "";
                        respSaleOrder.DeliveryChallanTime = "";
                        respSaleOrder.InvoiceCode = "";
                        respSaleOrder.InvoiceTime = "";
                        respSaleOrder.AllotmentTractorChasisNo = "";
                        respSaleOrder.AllotmentTractorEngineNo = "";
                        respSaleOrder.AllotmentTractorColour = "";
                        respSaleOrder.AllotmentTractorModel = "";
                        respSaleOrder.Info = "";
                        respSaleOrder.PaidAmount = 0;
                        respSaleOrder.InvoiceAmount = 0;
                        respSaleOrder.InvoiceModeofPayId = 0;
                        respSaleOrder.InvoiceTaxId = 0;
                        respSaleOrder.InvoiceTaxAmount = 0;
                        respSaleOrder.IsPerforma = "";
                        respSaleOrder.SaleOrderPaymentDate = "";
                        respSaleOrder.PaymentModeName = "";
                        respSaleOrder.SaleOrderFinanaceSchemeName = "";
                        respSaleOrder.SaleOrderFinanaceLocation = "";
                        respSaleOrder.InstallerName = "";
                        respSaleOrder.InstallDate = "";
                        respSaleOrder.ExchangeModelName = "";
                        respSaleOrder.ExchangeBrandName = "";

                        //machinsry data
                        respSaleOrder.MachineryModelName = Db.ToString(dr["machinery_model_name"]);
                        filepath = Db.ToString(dr["machinery_model_image"]);
                        // The machinery image follows the same rule as the model image, including
                        // the fallback to DefaultModelImage when the column is empty.
                        respSaleOrder.MachineryModelImage = (filepath != "" ? Common.Common.ModelImageGetPath + filepath : Common.Common.DefaultModelImage);
                        respSaleOrder.MachineryModelId = Db.ToInteger(dr["machinery_mst_model_id"]);
                        // The machinery price is read from the column spelled
                        // macinery_price_entered. That exact spelling must match what the
                        // procedure returns.
                        respSaleOrder.MachineryAmount = Db.ToDecimal(dr["macinery_price_entered"]);

                        respSaleOrder.Is_Consent = Db.ToString(dr["is_enquiry"]);
                        // Unlike the model images, an empty consent image yields an empty string
                        // rather than a default image. consent_image is converted twice: once for
                        // the emptiness test and once for the path.
                        respSaleOrder.Consent_Image = (string.IsNullOrEmpty(Db.ToString(dr["consent_image"])) ? "" : Common.Common.PresaleConsentImage_Path + Db.ToString(dr["consent_image"]));

                        // Prospect entries take their sales order id from the prospect row's
                        // salesorderid column.
                        respSaleOrder.SalesOrderId = Db.ToInteger(dr["salesorderid"]);

                        _followUpApiResponse.SaleOrders.Add(respSaleOrder);
                    }
                }
                // Second pass: one Deliveries entry per matching sale-order row. A prospect with
                // two sale orders therefore appears twice in this list.
                if (FilteredAndSortedDeliveries.Rows.Count > 0)
                {
                    var filepath = string.Empty;

                    foreach (DataRow dr in FilteredAndSortedDeliveries.Rows)
                    {
                        Follow_Up_Api respSaleOrder = new Follow_Up_Api();
                        // The lookup always finds a row, because the filter above kept only sale
                        // orders whose en_id is in prospectIds. If several prospect rows share a
                        // pre_enquiry_id, the first in table order is used. Each lookup walks the
                        // whole prospect table, so the work grows with prospects times sale
                        // orders.
                        DataRow drrespssr = prospectSale.AsEnumerable().FirstOrDefault(x => x.Field<int>("pre_enquiry_id") == Db.ToInteger(dr["en_id"]));
                        // From here down to the consent image, the prospect mapping of the first
                        // pass is repeated, reading from the matched prospect row. A change to
                        // that mapping must be made in all three passes to keep the lists
                        // consistent.
                        respSaleOrder.ProspectId = Db.ToInteger(drrespssr["pre_enquiry_id"]);
                        respSaleOrder.ProspectCode = Db.ToString(drrespssr["enquiry_no"]);
                        respSaleOrder.CustomerName = Db.ToString(drrespssr["customer_name"]);
                        respSaleOrder.FatherName = Db.ToString(drrespssr["fathername"]);
                        respSaleOrder.Mobile = Db.ToString(drrespssr["mob_number"]);
                        respSaleOrder.Status = Db.ToString(drrespssr["current_status"]);

                        respSaleOrder.VillageId = Db.ToInteger(drrespssr["village_id"]);
                        respSaleOrder.DistrictId = Db.ToInteger(drrespssr["district_id"]);
                        respSaleOrder.TehsilId = Db.ToInteger(drrespssr["tehsil_id"]);
                        respSaleOrder.BlockId = Db.ToInteger(drrespssr["block_id"]);
                        respSaleOrder.PostId = Db.ToInteger(drrespssr["post_id"]);
                        respSaleOrder.Village = Db.ToString(drrespssr["village"]);
                        respSaleOrder.City = Db.ToString(drrespssr["city"]);
                        respSaleOrder.Tehsil = Db.ToString(drrespssr["tehsil"]);
                        respSaleOrder.Block = Db.ToString(drrespssr["block"]);
                        respSaleOrder.Post = Db.ToString(drrespssr["post"]);
                        respSaleOrder.Address = Db.ToString(drrespssr["address1"]);
                        respSaleOrder.Pincode = Db.ToString(drrespssr["pincode"]);
                        respSaleOrder.ProspectDate = Db.ToString(drrespssr["enquiry_date"]);
                        respSaleOrder.ExpDeliveryDate = Db.ToString(drrespssr["exp_delivery_date"]);

                        respSaleOrder.ModelName = Db.ToString(drrespssr["model_name"]);
                        filepath = Db.ToString(drrespssr["model_image"]);
                        respSaleOrder.ModelImage = (filepath != "" ? Common.Common.ModelImageGetPath + filepath : Common.Common.DefaultModelImage);

                        respSaleOrder.IsAssigned = Db.ToString(drrespssr["is_assigned"]);
                        respSaleOrder.AssignedBy = Db.ToString(drrespssr["assigned_by"]);
                        respSaleOrder.SalesmanId = Db.ToInteger(drrespssr["salesman_id"]); ;
                        respSaleOrder.SalesmanName = Db.ToString(drrespssr["salesman_name"]);
                        respSaleOrder.ModelId = Db.ToInteger(drrespssr["mst_model_id"]);
                        respSaleOrder.LanguageId = Db.ToInteger(drrespssr["mst_language_id"]);
                        respSaleOrder.WhatsappNumber = Db.ToString(drrespssr["whatsapp_number"]);
                        respSaleOrder.CurrentStage = Db.ToString(drrespssr["current_stage"]);

                        respSaleOrder.AadharNumber = Db.ToString(drrespssr["aadhar_number"]);
                        respSaleOrder.FollowupDate = Db.ToString(drrespssr["next_visit_date"]);
                        respSaleOrder.FollowupFlag = Db.ToInteger(drrespssr["followup_flag"]);
                        respSaleOrder.FinanceModeId = Db.ToInteger(drrespssr["finance_mode_id"]);
                        respSaleOrder.FinanceModeName = Db.ToString(drrespssr["finance_mode_name"]);

                        respSaleOrder.SyncId = Db.ToLong(drrespssr["sync_id"]);

                        respSaleOrder.CCStatus = Db.ToString(drrespssr["call_center_status"]);
                        respSaleOrder.CCDate = Db.ToString(drrespssr["agent_contact_date"]);
                        respSaleOrder.CCIsAddInfoReq = Db.ToString(drrespssr["is_further_information"]);
                        respSaleOrder.CCAddInfo = Db.ToString(drrespssr["remarks"]);
                        respSaleOrder.CCRejectReason = Db.ToString(drrespssr["reject_reason"]);

                        filepath = Db.ToString(drrespssr["file_name"]);
                        respSaleOrder.AudioFile = (filepath != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + filepath : "");


                        // These blanks are written first. Some of them, such as SalesOrderCode,
                        // SalesOrderTime, PaidAmount, PaymentModeName and the finance and exchange
                        // names, are overwritten further down from the sale-order row. The rest
                        // stay empty in a delivery entry.
                        respSaleOrder.SalesOrderCode = "";
                        respSaleOrder.SalesOrderTime = "";
                        respSaleOrder.AllotmentCode = "";
                        respSaleOrder.AllotmentTime = "";
                        respSaleOrder.DeliveryChallanCode = "";
                        respSaleOrder.DeliveryChallanTime = "";
                        respSaleOrder.InvoiceCode = "";
                        respSaleOrder.InvoiceTime = "";
                        respSaleOrder.AllotmentTractorChasisNo = "";
                        respSaleOrder.AllotmentTractorEngineNo = "";
                        respSaleOrder.AllotmentTractorColour = "";
                        respSaleOrder.AllotmentTractorModel = "";
                        respSaleOrder.Info = "";
                        respSaleOrder.PaidAmount = 0;
                        respSaleOrder.InvoiceAmount = 0;
                        respSaleOrder.InvoiceModeofPayId = 0;
                        respSaleOrder.InvoiceTaxId = 0;
                        respSaleOrder.InvoiceTaxAmount = 0;
                        respSaleOrder.IsPerforma = "";
                        respSaleOrder.SaleOrderPaymentDate = "";
                        respSaleOrder.PaymentModeName = "";
                        respSaleOrder.SaleOrderFinanaceSchemeName = "";
                        respSaleOrder.SaleOrderFinanaceLocation = "";
                        respSaleOrder.InstallerName = "";
                        respSaleOrder.InstallDate = "";
                        respSaleOrder.ExchangeModelName = "";
                        respSaleOrder.ExchangeBrandName = "";

                        //machinsry data
                        respSaleOrder.MachineryModelName = Db.ToString(drrespssr["machinery_model_name"]);
                        filepath = Db.ToString(drrespssr["machinery_model_image"]);
                        respSaleOrder.MachineryModelImage = (filepath != "" ? Common.Common.ModelImageGetPath + filepath : Common.Common.DefaultModelImage);
                        respSaleOrder.MachineryModelId = Db.ToInteger(drrespssr["machinery_mst_model_id"]);
                        respSaleOrder.MachineryAmount = Db.ToDecimal(drrespssr["macinery_price_entered"]);


                        respSaleOrder.Is_Consent = Db.ToString(drrespssr["is_enquiry"]);
                        respSaleOrder.Consent_Image = (string.IsNullOrEmpty(Db.ToString(drrespssr["consent_image"])) ? "" : Common.Common.PresaleConsentImage_Path + Db.ToString(drrespssr["consent_image"]));


                        // From here on, fields come from the sale-order row dr rather than the
                        // prospect row. SalesOrderId is so_id here, not the prospect's
                        // salesorderid used in the other two passes.
                        respSaleOrder.SalesOrderId = Db.ToInteger(dr["so_id"]);
                        respSaleOrder.SalesOrderCode = Db.ToString(dr["so_code"]);
                        respSaleOrder.SalesOrderTime = Db.ToString(dr["so_time"]);
                        // Amount, MarginAmount and ExchangeAmount are not in the blanking block,
                        // so they are set only on delivery entries.
                        respSaleOrder.Amount = Db.ToDecimal(dr["total_amt"]);
                        respSaleOrder.MarginAmount = Db.ToDecimal(dr["margin_amt"]);
                        respSaleOrder.ExchangeAmount = Db.ToDecimal(dr["exchange_amt"]);
                        respSaleOrder.PaidAmount = Db.ToDecimal(dr["paid_amt"]);
                        respSaleOrder.PaymentModeId = Db.ToInteger(dr["payment_mode_id"]);
                        respSaleOrder.PaymentModeName = Db.ToString(dr["payment_mode_name"]);
                        respSaleOrder.SaleOrderPaymentDate = Db.ToString(dr["exp_pay_date"]);
                        // The finance scheme id is set only here. The scheme name and location
                        // were blanked above and are now replaced from the same sale-order row.
                        respSaleOrder.SaleOrderFinanaceSchemeId = Db.ToInteger(dr["finance_scheme_id"]);
                        respSaleOrder.SaleOrderFinanaceSchemeName = Db.ToString(dr["finance_scheme_name"]);
                        respSaleOrder.SaleOrderFinanaceLocation = Db.ToString(dr["finance_location"]);
                        respSaleOrder.ExchangeBrandName = Db.ToString(dr["exchange_manufacturer_name"]);
                        respSaleOrder.ExchangeModelName = Db.ToString(dr["exchange_model_name"]);


                        respSaleOrder.ExchangeBrandId = Db.ToInteger(dr["exchange_manufacturer_id"]);
                        respSaleOrder.ExchangeModelId = Db.ToInteger(dr["exchange_model_id"]);

                        respSaleOrder.PurchaseYear = Db.ToInteger(dr["purchase_year"]);
                        // SaleOrderSyncId takes the sale order's own sync_id, while SyncId above
                        // keeps the prospect's, so a delivery entry carries both values.
                        respSaleOrder.SaleOrderSyncId = Db.ToLong(dr["sync_id"]);

                        respSaleOrder.exchangedTractorModelID = Db.ToString(dr["exchangedTractorModelID"]);
                        respSaleOrder.exchangedTractorModelName = Db.ToString(dr["exchangedTractorModelName"]);
                        respSaleOrder.exchangedTractorModelOther = Db.ToString(dr["exchangedTractorModelOther"]);

                        //machinsry data
                        respSaleOrder.MachineryExchangeBrandName = Db.ToString(dr["machinery_exchange_manufacturer_name"]);
                        // The machinery exchange fields come only from the sale-order row and are
                        // not in the blanking block, so only delivery entries set them.
                        respSaleOrder.MachineryExchangeModelName = Db.ToString(dr["machinery_exchange_model_name"]);
                        respSaleOrder.MachineryExchangeBrandId = Db.ToInteger(dr["machinery_exchange_manufacturer_id"]);
                        respSaleOrder.MachineryExchangeModelId = Db.ToInteger(dr["machinery_exchange_model_id"]);
                        respSaleOrder.MachineryPurchaseYear = Db.ToInteger(dr["machinery_purchase_year"]);
                        respSaleOrder.MachineryExchangeAmount = Db.ToDecimal(dr["machinery_exchange_amt"]);

                        // Deliveries are added in the order of the filtered sale-order rows, after
                        // all SaleOrders entries.
                        _followUpApiResponse.Deliveries.Add(respSaleOrder);
                    }
                }

                // Third pass: one Allotments entry per matching allotment row. Entries are built
                // like deliveries but keyed on enquiry_id.
                if (FilteredAndSortedAllotments.Rows.Count > 0)
                {
                    var filepath = string.Empty;

                    foreach (DataRow dr in FilteredAndSortedAllotments.Rows)
                    {
                        Follow_Up_Api respSaleOrder = new Follow_Up_Api();
                        // As with deliveries, the filter guarantees a matching prospect row, and
                        // duplicate prospect ids resolve to the first row.
                        DataRow drrespssr = prospectSale.AsEnumerable().FirstOrDefault(x => x.Field<int>("pre_enquiry_id") == Db.ToInteger(dr["enquiry_id"]));
                        respSaleOrder.ProspectId = Db.ToInteger(drrespssr["pre_enquiry_id"]);
                        respSaleOrder.ProspectCode = Db.ToString(drrespssr["enquiry_no"]);
                        respSaleOrder.CustomerName = Db.ToString(drrespssr["customer_name"]);
                        respSaleOrder.FatherName = Db.ToString(drrespssr["fathername"]);
                        respSaleOrder.Mobile = Db.ToString(drrespssr["mob_number"]);
                        respSaleOrder.Status = Db.ToString(drrespssr["current_status"]);

                        respSaleOrder.VillageId = Db.ToInteger(drrespssr["village_id"]);
                        respSaleOrder.DistrictId = Db.ToInteger(drrespssr["district_id"]);
                        respSaleOrder.TehsilId = Db.ToInteger(drrespssr["tehsil_id"]);
                        respSaleOrder.BlockId = Db.ToInteger(drrespssr["block_id"]);
                        respSaleOrder.PostId = Db.ToInteger(drrespssr["post_id"]);
                        respSaleOrder.Village = Db.ToString(drrespssr["village"]);
                        respSaleOrder.City = Db.ToString(drrespssr["city"]);
                        respSaleOrder.Tehsil = Db.ToString(drrespssr["tehsil"]);
                        respSaleOrder.Block = Db.ToString(drrespssr["block"]);
                        respSaleOrder.Post = Db.ToString(drrespssr["post"]);
                        respSaleOrder.Address = Db.ToString(drrespssr["address1"]);
                        respSaleOrder.Pincode = Db.ToString(drrespssr["pincode"]);
                        respSaleOrder.ProspectDate = Db.ToString(drrespssr["enquiry_date"]);
                        respSaleOrder.ExpDeliveryDate = Db.ToString(drrespssr["exp_delivery_date"]);

                        respSaleOrder.ModelName = Db.ToString(drrespssr["model_name"]);
                        filepath = Db.ToString(drrespssr["model_image"]);
                        respSaleOrder.ModelImage = (filepath != "" ? Common.Common.ModelImageGetPath + filepath : Common.Common.DefaultModelImage);

                        respSaleOrder.IsAssigned = Db.ToString(drrespssr["is_assigned"]);
                        respSaleOrder.AssignedBy = Db.ToString(drrespssr["assigned_by"]);
                        respSaleOrder.SalesmanId = Db.ToInteger(drrespssr["salesman_id"]); ;
                        respSaleOrder.SalesmanName = Db.ToString(drrespssr["salesman_name"]);
                        respSaleOrder.ModelId = Db.ToInteger(drrespssr["mst_model_id"]);
                        respSaleOrder.LanguageId = Db.ToInteger(drrespssr["mst_language_id"]);
                        respSaleOrder.WhatsappNumber = Db.ToString(drrespssr["whatsapp_number"]);
                        respSaleOrder.CurrentStage = Db.ToString(drrespssr["current_stage"]);

                        respSaleOrder.AadharNumber = Db.ToString(drrespssr["aadhar_number"]);
                        respSaleOrder.FollowupDate = Db.ToString(drrespssr["next_visit_date"]);
                        respSaleOrder.FollowupFlag = Db.ToInteger(drrespssr["followup_flag"]);
                        respSaleOrder.FinanceModeId = Db.ToInteger(drrespssr["finance_mode_id"]);
                        respSaleOrder.FinanceModeName = Db.ToString(drrespssr["finance_mode_name"]);

                        respSaleOrder.SyncId = Db.ToLong(drrespssr["sync_id"]);

                        respSaleOrder.CCStatus = Db.ToString(drrespssr["call_center_status"]);
                        respSaleOrder.CCDate = Db.ToString(drrespssr["agent_contact_date"]);
                        respSaleOrder.CCIsAddInfoReq = Db.ToString(drrespssr["is_further_information"]);
                        respSaleOrder.CCAddInfo = Db.ToString(drrespssr["remarks"]);
                        respSaleOrder.CCRejectReason = Db.ToString(drrespssr["reject_reason"]);

                        filepath = Db.ToString(drrespssr["file_name"]);
                        respSaleOrder.AudioFile = (filepath != "" ? string.Format(Common.Common.NPCCRetPath, request.CompanyId, request.DealerId) + filepath : "");


                        respSaleOrder.SalesOrderCode = "";
                        respSaleOrder.SalesOrderTime = "";
                        respSaleOrder.AllotmentCode = "";
                        respSaleOrder.AllotmentTime = "";
                        respSaleOrder.DeliveryChallanCode = "";
                        respSaleOrder.DeliveryChallanTime = "";
                        respSaleOrder.InvoiceCode = "";
                        respSaleOrder.InvoiceTime = "";
                        respSaleOrder.AllotmentTractorChasisNo = "";
                        respSaleOrder.AllotmentTractorEngineNo = "";
                        respSaleOrder.AllotmentTractorColour = "";
                        respSaleOrder.AllotmentTractorModel = "";
                        respSaleOrder.Info = "";
                        // PaidAmount stays 0 and the payment and finance names stay empty in
                        // allotment entries, because nothing below overwrites them.
                        respSaleOrder.PaidAmount = 0;
                        respSaleOrder.InvoiceAmount = 0;
                        respSaleOrder.InvoiceModeofPayId = 0;
                        respSaleOrder.InvoiceTaxId = 0;
                        respSaleOrder.InvoiceTaxAmount = 0;
                        respSaleOrder.IsPerforma = "";
                        respSaleOrder.SaleOrderPaymentDate = "";
                        respSaleOrder.PaymentModeName = "";
                        respSaleOrder.SaleOrderFinanaceSchemeName = "";
                        respSaleOrder.SaleOrderFinanaceLocation = "";
                        respSaleOrder.InstallerName = "";
                        respSaleOrder.InstallDate = "";
                        respSaleOrder.ExchangeModelName = "";
                        respSaleOrder.ExchangeBrandName = "";

                        //machinsry data
                        respSaleOrder.MachineryModelName = Db.ToString(drrespssr["machinery_model_name"]);
                        filepath = Db.ToString(drrespssr["machinery_model_image"]);
                        respSaleOrder.MachineryModelImage = (filepath != "" ? Common.Common.ModelImageGetPath + filepath : Common.Common.DefaultModelImage);
                        respSaleOrder.MachineryModelId = Db.ToInteger(drrespssr["machinery_mst_model_id"]);
                        respSaleOrder.MachineryAmount = Db.ToDecimal(drrespssr["macinery_price_entered"]);

                        respSaleOrder.Is_Consent = Db.ToString(drrespssr["is_enquiry"]);
                        respSaleOrder.Consent_Image = (string.IsNullOrEmpty(Db.ToString(drrespssr["consent_image"])) ? "" : Common.Common.PresaleConsentImage_Path + Db.ToString(drrespssr["consent_image"]));

                        // SalesOrderId comes from the prospect row here, as in the first pass, not
                        // from the allotment row.
                        respSaleOrder.SalesOrderId = Db.ToInteger(drrespssr["salesorderid"]);

                        // The allotment fields come from the allotment row dr. trn_outward_id
                        // becomes AllotmentId, and doc_no, c_time and the tractor chassis, engine,
                        // colour and model replace the blanks set above.
                        respSaleOrder.AllotmentId = Db.ToInteger(dr["trn_outward_id"]);
                        respSaleOrder.AllotmentCode = Db.ToString(dr["doc_no"]);
                        respSaleOrder.AllotmentTime = Db.ToString(dr["c_time"]);
                        respSaleOrder.AllotmentTractorChasisNo = Db.ToString(dr["chasis_no"]);
                        respSaleOrder.AllotmentTractorEngineNo = Db.ToString(dr["eng_no"]);
                        respSaleOrder.AllotmentTractorColour = Db.ToString(dr["colour"]);
                        respSaleOrder.AllotmentTractorModel = Db.ToString(dr["model"]);

                        // The machinery allotment fields are not in the blanking block, so only
                        // allotment entries set them.
                        respSaleOrder.MachineryAllotmentEngineNo = Db.ToString(dr["machinery_eng_no"]);
                        respSaleOrder.MachineryAllotmentColour = Db.ToString(dr["machinery_colour"]);
                        respSaleOrder.MachineryAllotmentModel = Db.ToString(dr["machinery_model"]);
                        respSaleOrder.MachineryAllotmentChasisNo = Db.ToString(dr["machinery_chasis_no"]);

                        _followUpApiResponse.Allotments.Add(respSaleOrder);
                    }
                }
            }

            // The same response object is returned whether or not any rows were added.
            return _followUpApiResponse;
        }
    }
}
