/*
 * Three repository methods that pack request objects into DataTables, send them as structured
 * parameters to stored procedures through Db.GetDataSet, and map the returned result sets back
 * into models. Saving delivery challans reads a status row, one row per saved challan, and
 * accessory, install-notification and warranty rows matched to each challan by its result id. It
 * then makes a second procedure call per challan to record the consent image and, depending on the
 * consent flag, sends a consent request or creates a lead. Saving an invoice and saving sales
 * orders follow the same pack, call and read pattern with fewer result tables. Statuses come back
 * through ref parameters or the returned response, and each list result stays null unless the
 * first table's result value is positive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using Zalbevan.CDMS.BusinessModel.Installer;
using Zalbevan.CDMS.Repository.Implementations.Presales;
using Zalbevan.CDMS.BusinessModel.Presales;
using log4net;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Builds one table-valued row per incoming challan, saves them all in a single call, then
        /// builds one result per row of the second result table. Returns null when the call yields
        /// no rows or a status of zero or below. Output is left untouched when no rows come back,
        /// and allotment_date and return_date are set only for a negative status, so callers should
        /// give all three refs starting values.
        /// </summary>
        public List<M_DeliveryChallan_Result> SaveDeliveryChallanNewConsentImage(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date)
        {
            List<M_DeliveryChallan_Result> result = null;
            // Rows.Add below fills these columns by position, so the column order here and the
            // value order there must change together, along with the table type the procedure
            // receives.
            DataTable tblDeliveryChallan = new DataTable();
            tblDeliveryChallan.Columns.AddRange(new DataColumn[] {
                new DataColumn("deliverychallan_id",typeof(int)),
                new DataColumn("allotment_id",typeof(int)),
                new DataColumn("salesorder_id",typeof(int)),
                new DataColumn("deliverytype_id",typeof(int)),
                new DataColumn("commreason_id",typeof(int)),
                new DataColumn("noncommreason_id1",typeof(int)),
                new DataColumn("noncommreason_id2",typeof(int)),
                new DataColumn("chasis_no",typeof(string)),
                new DataColumn("deliverydate",typeof(DateTime)),
                new DataColumn("installer_id",typeof(int)),
                new DataColumn("installdate",typeof(DateTime)),
                new DataColumn("checklist",typeof(string)),
                new DataColumn("customer_name",typeof(string)),
                new DataColumn("customer_address",typeof(string)),
                new DataColumn("district_id",typeof(int)),
                new DataColumn("tehsil_id",typeof(int)),
                new DataColumn("village_id",typeof(int)),
                new DataColumn("block_id",typeof(int)),
                new DataColumn("post_id",typeof(int)),
                new DataColumn("aadhar_number",typeof(string)),
                new DataColumn("is_trade_plate",typeof(string)),
                new DataColumn("pincode",typeof(string)),
                new DataColumn("sync_id",typeof(long)),
                new DataColumn("machinery_chasis_no",typeof(string)),
                new DataColumn("machinery_installer_id",typeof(int)),
                new DataColumn("machinery_installdate",typeof(DateTime)),
            });

            foreach (M_SaveDeliveryChallan deliveryChallan in request.DeliveryChallans)
            {
                // An empty or null machinery install date takes the tractor install date, so a
                // challan with no separate machinery date is saved with the same install date as
                // the tractor. This writes back into the request object itself.
                if (deliveryChallan.MachineryInstallDate == "" || deliveryChallan.MachineryInstallDate == null)
                {
                    deliveryChallan.MachineryInstallDate = deliveryChallan.InstallDate;
                }
                // Check list ids are flattened into one comma-separated string; ids 3, 7 and 9
                // become "3,7,9". Address values use null-conditional access, so a challan without
                // a CustomerAddress sends null for every address column instead of throwing.
                tblDeliveryChallan.Rows.Add(
                     deliveryChallan.DeliveryChallanId,
                     deliveryChallan.AllotmentId,
                     deliveryChallan.SalesOrderId,
                     deliveryChallan.DeliveryTypeId,
                     deliveryChallan.CommReasonId,
                     deliveryChallan.NonCommReasonId1,
                     deliveryChallan.NonCommReasonId2,
                     deliveryChallan.ChasisNo,
                     deliveryChallan.DeliveryDate,
                     deliveryChallan.InstallerId,
                     deliveryChallan.InstallDate,
                     string.Join(",", deliveryChallan.CheckListIds),
                     deliveryChallan.CustomerAddress?.Name,
                     deliveryChallan.CustomerAddress?.Address,
                     deliveryChallan.CustomerAddress?.DistrictId,
                     deliveryChallan.CustomerAddress?.TehsilId,
                     deliveryChallan.CustomerAddress?.VillageId,
                     deliveryChallan.CustomerAddress?.BlockId,
                     deliveryChallan.CustomerAddress?.PostId,
                     deliveryChallan.CustomerAddress?.AadharNumber,
                     deliveryChallan.IsTradePlate,
                     deliveryChallan.CustomerAddress?.Pincode,
                     deliveryChallan.SyncId,
                   deliveryChallan.MachineryChasisNo,
                   deliveryChallan.MachineryInstallerId,
                     deliveryChallan.MachineryInstallDate


                    );
            }

            // The user, branch, dealer and company ids scope the save; is_web goes as a VarChar
            // flag.
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@tbl_delivery_challan", tblDeliveryChallan, SqlDbType.Structured);
            parameters[5] = new DbParam("@is_web", request.is_web, SqlDbType.VarChar);
            DataSet ds = Db.GetDataSet("usp_api_save_delevery_challan_get_new_consent", parameters);
            // Only a non-empty first table is read; anything else leaves the refs unchanged and
            // returns null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The first row's result is the overall status: negative reports allotment_date
                // and return_date back to the caller, positive means per-challan rows follow in
                // table 1, and zero returns no list.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);

                if (output < 0)
                {
                    allotment_date = Db.ToString(ds.Tables[0].Rows[0]["allotment_date"]);
                    return_date = Db.ToString(ds.Tables[0].Rows[0]["return_date"]);
                }

                if (output > 0)
                {
                    result = new List<M_DeliveryChallan_Result>();
                    // Each table-1 row describes one saved challan. Its sync_id is the one sent
                    // in, so the caller can pair results with its input, and its result column is
                    // the id used to pick matching rows from tables 2, 3 and 4.
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        M_DeliveryChallan_Result dreturn = new M_DeliveryChallan_Result();
                        dreturn.SyncId = Db.ToLong(row["sync_id"]);
                        dreturn.Result = Db.ToInteger(row["result"]);
                        dreturn.Status = Db.ToInteger(row["status"]);
                        dreturn.Message = Db.ToString(row["message"]);
                        dreturn.DeliveryNo = Db.ToString(row["delivery_no"]);
                        dreturn.DeliveryDate = Db.ToString(row["delivery_date"]);
                        dreturn.CustomerName = Db.ToString(row["customer_name"]);
                        dreturn.CustomerContactNo = Db.ToString(row["customer_phone"]);
                        dreturn.CustomerAddress = Db.ToString(row["customer_address"]);
                        dreturn.ModelNumber = Db.ToString(row["model_no"]);
                        dreturn.TractorColor = Db.ToString(row["colour"]);
                        dreturn.TractorChasisNo = Db.ToString(row["chasis_no"]);
                        dreturn.TractorEngineNo = Db.ToString(row["eng_no"]);
                        dreturn.AadharNumber = Db.ToString(row["aadhar_number"]);
                        // The grand total is formatted with thousands separators and no decimals
                        // before it reaches the result.
                        dreturn.Amount = Common.Common.FormatAmountWithCommaNoDecimal(Db.ToDecimal(row["grand_total"]));
                        dreturn.MachineryModelNumber = Db.ToString(row["machinery_model_no"]);
                        dreturn.MachineryColor = Db.ToString(row["machinery_colour"]);
                        dreturn.MachineryChasisNo = Db.ToString(row["machinery_chasis_no"]);
                        dreturn.MachineryEngineNo = Db.ToString(row["machinery_eng_no"]);
                        dreturn.vin = Db.ToString(row["VIN"]);
                        // The filter is built from the integer id, so a result of 57 gives
                        // "outward_id = 57" and needs no quoting. Matching rows are added to
                        // dreturn.Accesories, which this method never creates and expects the
                        // model to provide.
                        DataRow[] dr = ds.Tables[2].Select("outward_id = " + dreturn.Result);
                        if (dr != null && dr.Any())
                        {
                            foreach (DataRow drow in dr)
                            {
                                M_SalesOrderAccessory acc = new M_SalesOrderAccessory();
                                acc.MaterialId = Convert.ToInt32(drow["material_id"]);
                                acc.MaterialName = Convert.ToString(drow["material_name"]);
                                acc.Qty = Convert.ToInt32(drow["qty"]);
                                // Accessory rows carry no discount data, so DiscountType is set to
                                // an empty string.
                                acc.DiscountType = "";
                                acc.IsMachinery = Convert.ToString(drow["IsMachinery"]);
                                dreturn.Accesories.Add(acc);
                            }
                        }
                        // Only the first table-3 row for this challan is used. With no match,
                        // PushMessage keeps whatever the model holds by default.
                        DataRow drp = ds.Tables[3].Select("delivery_challan_id = " + dreturn.Result).FirstOrDefault();
                        if (drp != null)
                        {
                            M_Install_Process installprocess = new M_Install_Process();
                            installprocess.InstallId = Db.ToInteger(drp["sal_install_process_id"]);
                            installprocess.InstallDate = Db.ToString(drp["installation_date"]);
                            installprocess.DeliveryDate = Db.ToString(drp["delivery_date"]);
                            installprocess.Customer = Db.ToString(drp["customer_name"]);
                            installprocess.Phone = Db.ToString(drp["phone"]);
                            installprocess.MaterialId = Db.ToInteger(drp["material_id"]);
                            installprocess.ModelName = Db.ToString(drp["model_name"]);
                            installprocess.Village = Db.ToString(drp["village"]);
                            installprocess.District = Db.ToString(drp["district"]);
                            installprocess.NPCCId = Db.ToInteger(drp["npcc_id"]);
                            installprocess.NPCCCode = Db.ToString(drp["npcc_no"]);
                            installprocess.NPCCStatus = Db.ToString(drp["npcc_status"]);
                            installprocess.ChasisNo = Db.ToString(drp["chasis_no"]);
                            string tModelImage = Db.ToString(drp["model_image"]);
                            // An empty image name gives the default image; otherwise the file name
                            // is appended to the image base path.
                            installprocess.ModelImage = tModelImage == "" ? Common.Common.DefaultModelImage : Common.Common.ModelImageGetPath + tModelImage;
                            installprocess.Info = Db.ToString(drp["message"]);
                            installprocess.NotificationId = Db.ToInteger(drp["notify_id"]);
                            dreturn.PushMessage.devicekey = Db.ToString(drp["device_key"]);
                            dreturn.PushMessage.Type = Db.ToInteger(drp["nc_type"]);
                            // npcc_id feeds both the install record's NPCCId and the result's
                            // PreEnqueryId.
                            dreturn.PreEnqueryId = Db.ToInteger(drp["npcc_id"]);
                            dreturn.dealer_id = Db.ToInteger(drp["adm_dealer_id"]);
                            dreturn.model_id = Db.ToInteger(drp["mst_model_id"]);
                            string[] stringSeparators = new string[] { "|" };
                            // allMachineryData is a pipe-separated string read by position: 0
                            // install date, 1 material id, 2 model name, 3 chassis number, 4 image
                            // file name. StringSplitOptions.None keeps empty segments, so
                            // positions stay aligned when a middle part is blank.
                            string[] machinnreydata = Db.ToString(drp["allMachineryData"]).Split(stringSeparators, StringSplitOptions.None);
                            if (machinnreydata.Length > 0)
                            {
                                // Each machinery field prefers its own column and falls back to
                                // its segment only when that column is empty, or zero for the
                                // material id, and the string has enough parts. With an empty
                                // machinery_model_name and three or more segments, the third
                                // segment becomes the model name.
                                installprocess.MachineryInstallDate = Db.ToString(drp["machinery_installation_date"]) == "" ? Convert.ToString(machinnreydata[0]) : Db.ToString(drp["machinery_installation_date"]);
                            }
                            else
                            {
                                installprocess.MachineryInstallDate = Db.ToString(drp["machinery_installation_date"]);
                            }
                            if (machinnreydata.Length > 1)
                            {
                                // When this fallback is used, the second segment must be numeric.
                                // Convert.ToInt32 throws otherwise, and no handler surrounds this
                                // block, so the exception leaves the method.
                                installprocess.MachineryMaterialId = Db.ToInteger(drp["machinery_material_id"]) == 0 ? Convert.ToInt32(machinnreydata[1]) : Db.ToInteger(drp["machinery_material_id"]);
                            }
                            else
                            {
                                installprocess.MachineryMaterialId = Db.ToInteger(drp["machinery_material_id"]);
                            }
                            if (machinnreydata.Length > 2)
                            {
                                installprocess.MachineryModelName = Db.ToString(drp["machinery_model_name"]) == "" ? Convert.ToString(machinnreydata[2]) : Db.ToString(drp["machinery_model_name"]);
                            }
                            else
                            {
                                installprocess.MachineryModelName = Db.ToString(drp["machinery_model_name"]);
                            }
                            if (machinnreydata.Length > 3)
                            {
                                installprocess.MachineryChasisNo = Db.ToString(drp["machinery_chasis_no"]) == "" ? Convert.ToString(machinnreydata[3]) : Db.ToString(drp["machinery_chasis_no"]);
                            }
                            else
                            {
                                installprocess.MachineryChasisNo = Db.ToString(drp["machinery_chasis_no"]);
                            }
                            // The image name is resolved first and prefixed afterwards, so a
                            // fallback segment gets the same base path as a column value, and an
                            // empty result gives the default image.
                            string MachineryImage = "";
                            if (machinnreydata.Length > 4)
                            {
                                MachineryImage = Db.ToString(drp["machinery_model_image"]) == "" ? Convert.ToString(machinnreydata[4]) : Db.ToString(drp["machinery_model_image"]);
                            }
                            else
                            {
                                MachineryImage = Db.ToString(drp["machinery_model_image"]);
                            }
                            installprocess.MachineryModelImage = MachineryImage != "" ? Common.Common.ModelImageGetPath + MachineryImage : Common.Common.DefaultModelImage;
                            dreturn.PushMessage.Details = installprocess;
                        }

                        // Table 4 is matched on delivery_challan_id with the same result value,
                        // so each challan gets its own warranty and coupon (the last matching row
                        // if it has several). Conversion errors here are swallowed, leaving
                        // Warranty and GetWRCPDF as they were.
                        if (ds.Tables.Count > 4 && ds.Tables[4].Rows.Count > 0)
                        {
                            try
                            {
                                foreach (DataRow row1 in ds.Tables[4].Select("delivery_challan_id = " + dreturn.Result))
                                {
                                    WarrantyDetails warranty = new WarrantyDetails();
                                    M_GetWRCPDF getWRCPDF = new M_GetWRCPDF();
                                    warranty.StartDate = Db.ToDateTime(row1["sales_date"]);
                                    warranty.EndDate = Db.ToDateTime(row1["warranty_date"]);
                                    // Period counts calendar months from year and month only; days
                                    // are ignored. A start in month 11 of one year and an end in
                                    // month 2 of the next gives 12 + (2 - 11) = 3.
                                    warranty.Period = (((warranty.EndDate.Year - warranty.StartDate.Year) * 12) + (warranty.EndDate.Month - warranty.StartDate.Month)).ToString();
                                    getWRCPDF.CouponNumber = Db.ToString(row1["coupon_no"]);
                                    dreturn.Warranty = warranty;
                                    dreturn.GetWRCPDF = getWRCPDF;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // A second procedure call per challan records the request's consent image
                        // against the customer's phone and id and returns the consent state. Any
                        // failure here, including a non-numeric customer_id rejected by int.Parse,
                        // is logged. The challan is still added to the result, with its consent
                        // fields unset.
                        try
                        {
                            // Holds at most one pre-enquiry id, because SendConsent is called per
                            // challan.
                            List<string> preEnquiryIds = new List<string>();
                            DbParam[] parameters1 = new DbParam[3];
                            parameters1[0] = new DbParam("@PhNum", dreturn.CustomerContactNo, SqlDbType.VarChar);
                            parameters1[1] = new DbParam("@consent_image", request.ConsnetImage, SqlDbType.VarChar);
                            // customer_id, pre_enquiry_id, IsPrivateBank, sendVymo and
                            // VymoDealerID are read from the table-1 row, so the save procedure
                            // must return them there.
                            parameters1[2] = new DbParam("@custId", int.Parse(row["customer_id"].ToString()), SqlDbType.Int);
                            DataSet ds1 = Db.GetDataSet("usp_customer_consent_table", parameters1);

                            // With no consent row, Is_Consent and Consent_Image stay unset and
                            // neither follow-up action runs.
                            if (ds1.Tables[0].Rows.Count > 0)
                            {
                                dreturn.Is_Consent = ds1.Tables[0].Rows[0]["isconsent"].ToString();
                                // An empty stored image name gives an empty string; otherwise the
                                // name is prefixed with the consent image path.
                                dreturn.Consent_Image = (string.IsNullOrEmpty(ds1.Tables[0].Rows[0]["consent_image"].ToString())) ? "" : Common.Common.PresaleConsentImage_Path + ds1.Tables[0].Rows[0]["consent_image"].ToString();

                                try
                                {
                                    // A consent value of "N" sends a consent request for this
                                    // challan's pre-enquiry, with a fixed source label.
                                    if (dreturn.Is_Consent == "N")
                                    {
                                        preEnquiryIds.Add(row["pre_enquiry_id"].ToString());

                                        _enquiryManagementRepository.SendConsent(preEnquiryIds, "Save Delivery Challan API");

                                    }

                                    // A lead is created only when consent is "Y", IsPrivateBank is
                                    // exactly "Yes" and sendVymo is "1"; all three comparisons are
                                    // case-sensitive string matches.
                                    if (dreturn.Is_Consent == "Y" && Db.ToString(row["IsPrivateBank"]) == "Yes" && Db.ToString(row["sendVymo"]) == "1")
                                    {
                                        GenerateLead(Db.ToInteger(row["pre_enquiry_id"]), Db.ToString(row["customer_name"]), Db.ToString(row["customer_phone"]), Db.ToString(row["VymoDealerID"]), Db.ToString(row["model_no"]));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Failures in the consent request or lead creation are caught
                                    // here, so the consent fields already set stay on the result.
                                    log.Error("Error in Send SMS Delivery", ex);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            log.Error("Error in SaveDelivieryChallanConsentImage", ex);
                        }
                        // Added whether or not the consent step succeeded.
                        result.Add(dreturn);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Saves one invoice with its line items. It returns a DBResponse whose StatusId and Date
        /// come from the first result row, and it sets invoice_no from doc_code. When no row comes
        /// back, the response is returned as constructed and invoice_no keeps its incoming value.
        /// </summary>
        public DBResponse SaveInvoiceNew(M_SaleInvoice request, ref string invoice_no)
        {
            DBResponse result = new DBResponse();
            // The positional Rows.Add below must follow this column order.
            DataTable tblItems = new DataTable();
            tblItems.Columns.AddRange(new DataColumn[] {
                new DataColumn("material_id",typeof(int)),
                new DataColumn("qty",typeof(int)),
                new DataColumn("amount",typeof(decimal)),
                new DataColumn("tax_id",typeof(int)),
                new DataColumn("tax_amount",typeof(decimal)),
                new DataColumn("discount_type",typeof(string)),
                new DataColumn("discount_value",typeof(decimal)),
                new DataColumn("net_amount",typeof(decimal)),
                new DataColumn("IsMachinery",typeof(string))
            });

            foreach (M_SaleInvoice_Item item in request.Items)
            {
                // Items with a material id of zero or less are left out of the table and never
                // reach the procedure.
                if (item.MaterialId > 0)
                {
                    tblItems.Rows.Add(
                        item.MaterialId,
                        item.Qty,
                        item.Amount,
                        item.TaxId,
                        item.TaxAmount,
                        item.DiscountType,
                        item.DiscountValue,
                        item.NetAmount,
                        item.IsMachinery
                    );
                }
            }

            // The array length must grow with every added parameter; each slot is filled
            // explicitly.
            DbParam[] parameters = new DbParam[26];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@allotment_id", request.AllotmentId, SqlDbType.Int);
            parameters[5] = new DbParam("@deliverychallan_id", request.DeliveryChallanId, SqlDbType.Int);
            parameters[6] = new DbParam("@enquiry_id", request.EnquiryId, SqlDbType.Int);
            parameters[7] = new DbParam("@salesorder_id", request.SalesOrderId, SqlDbType.Int);
            parameters[8] = new DbParam("@modeofpayment_id", request.ModeofPaymentId, SqlDbType.Int);
            parameters[9] = new DbParam("@tax_id", request.TaxId, SqlDbType.Int);
            parameters[10] = new DbParam("@taxamount", request.TaxAmount, SqlDbType.Decimal);
            parameters[11] = new DbParam("@grandtotal", request.GrandTotal, SqlDbType.Decimal);
            // A null or empty IsPerforma is sent as "N".
            parameters[12] = new DbParam("@is_performa", string.IsNullOrEmpty(request.IsPerforma) ? "N" : request.IsPerforma, SqlDbType.VarChar);
            parameters[13] = new DbParam("@tbl_items", tblItems, SqlDbType.Structured);
            parameters[14] = new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int);
            // The invoice date goes as text, so the procedure receives whatever format the request
            // carries.
            parameters[15] = new DbParam("@invoice_date", request.InvoiceDate, SqlDbType.VarChar);
            parameters[16] = new DbParam("@customer_name", request.CustomerName, SqlDbType.VarChar);
            parameters[17] = new DbParam("@father_name", request.FatherName, SqlDbType.VarChar);
            parameters[18] = new DbParam("@address", request.Address, SqlDbType.VarChar);
            parameters[19] = new DbParam("@district_id", request.DistrictId, SqlDbType.Int);
            parameters[20] = new DbParam("@tehsil_id", request.TehsilId, SqlDbType.Int);
            parameters[21] = new DbParam("@village_id", request.VillageId, SqlDbType.Int);
            parameters[22] = new DbParam("@pincode", request.Pincode, SqlDbType.VarChar);
            parameters[23] = new DbParam("@finance_scheme_id", request.FinanaceSchemeId, SqlDbType.Int);
            parameters[24] = new DbParam("@finance_location", request.FinanaceLocation, SqlDbType.VarChar);
            parameters[25] = new DbParam("@is_web", request.is_web, SqlDbType.VarChar);
            DataSet ds = Db.GetDataSet("usp_api_save_invoice_get_new", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow row = ds.Tables[0].Rows[0];
                Db.ToInteger(row["result"]);
                invoice_no = Db.ToString(row["doc_code"]);
                // The previous invoice date from the procedure is returned through Date, next to
                // the status code.
                result.Date = Db.ToString(row["PrvInvoiceDate"]);
                result.StatusId = Db.ToInteger(row["result"]);
            }
            return result;
        }

        /// <summary>
        /// Saves sales orders and their accessories in one call. Output is set from the first
        /// table's result, and a list of per-order results is built only when it is positive.
        /// Otherwise null is returned, and output keeps its incoming value when no rows come back.
        /// </summary>
        public List<M_SalesOrder_Result> SaveSalesOrderFM(M_SalesOrder_Request salesorder, ref int output)
        {
            List<M_SalesOrder_Result> result = null;
            DataTable tblOrder = new DataTable();
            // Both tables below are filled positionally, so their column orders must match the
            // value orders in the loop.
            tblOrder.Columns.AddRange(new DataColumn[] {
                new DataColumn("sale_order_id",typeof(int)),
                new DataColumn("sale_order_date",typeof(DateTime)),
                new DataColumn("prospect_id",typeof(int)),
                new DataColumn("model_id",typeof(int)),
                new DataColumn("amount",typeof(decimal)),
                new DataColumn("delvery_date",typeof(DateTime)),
                new DataColumn("expected_payment_date",typeof(DateTime)),
                new DataColumn("margin_amount",typeof(decimal)),
                new DataColumn("payment_mode_id",typeof(int)),
                new DataColumn("finance_scheme_id",typeof(int)),
                new DataColumn("finance_institution_id",typeof(int)),
                new DataColumn("finance_institution_village",typeof(string)),
                new DataColumn("exchange_model_id",typeof(int)),
                new DataColumn("exchange_amount",typeof(decimal)),
                new DataColumn("exchange_model_year",typeof(int)),
                new DataColumn("customer_name",typeof(string)),
                new DataColumn("father_name",typeof(string)),
                new DataColumn("customer_address",typeof(string)),
                new DataColumn("district_id",typeof(int)),
                new DataColumn("tehsil_id",typeof(int)),
                new DataColumn("village_id",typeof(int)),
                new DataColumn("block_id",typeof(int)),
                new DataColumn("post_id",typeof(int)),
                new DataColumn("aadhar_number",typeof(string)),
                new DataColumn("pincode",typeof(string)),
                new DataColumn("sync_id",typeof(long)),
                new DataColumn("exchangedTractorModelID",typeof(string)),
                new DataColumn("exchangedTractorModelName",typeof(string)),
                new DataColumn("exchangedTractorModelOther",typeof(string))
        });

            DataTable tblAccesories = new DataTable();
            tblAccesories.Columns.AddRange(new DataColumn[] {
                new DataColumn("sale_order_id",typeof(int)),
                new DataColumn("prospect_id",typeof(int)),
                new DataColumn("material_id",typeof(int)),
                new DataColumn("qty",typeof(int)),
                new DataColumn("amount",typeof(decimal)),
                new DataColumn("discount_type",typeof(string)),
                new DataColumn("discount_value",typeof(decimal)),
                new DataColumn("net_amount",typeof(decimal)),
                new DataColumn("tax_id",typeof(int)),
                new DataColumn("tax_amount",typeof(decimal))
            });

            foreach (M_SalesOrder salesorderItem in salesorder.SalesOrders)
            {
                // A blank sale order date is sent as null. Any other is converted from the
                // DD_MM_YYYY pattern to the database date pattern before it reaches the DateTime
                // column, while the delivery and payment dates pass as given. EnquiryId fills the
                // prospect_id column.
                tblOrder.Rows.Add(
                    salesorderItem.SaleOrderId,
                    string.IsNullOrWhiteSpace(salesorderItem.SaleOrderDate) ? null : Common.Common.FormatDate(salesorderItem.SaleOrderDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                    salesorderItem.EnquiryId,
                    salesorderItem.ModelId,
                    salesorderItem.Amount,
                    salesorderItem.DelveryDate,
                    salesorderItem.ExpectedPaymentDate,
                    salesorderItem.MarginAmount,
                    salesorderItem.PaymentModeId,
                    salesorderItem.FinanceSchemeId,
                    salesorderItem.FinanceInstitutionId,
                    salesorderItem.FinanceInstitutionVillageId,
                    salesorderItem.ExchangeModelId,
                    salesorderItem.ExchangeAmount,
                    salesorderItem.ExchangeModelYear,
                    salesorderItem.CustomerAddress?.Name,
                    salesorderItem.CustomerAddress?.FatherName,
                    salesorderItem.CustomerAddress?.Address,
                    salesorderItem.CustomerAddress?.DistrictId,
                    salesorderItem.CustomerAddress?.TehsilId,
                    salesorderItem.CustomerAddress?.VillageId,
                    salesorderItem.CustomerAddress?.BlockId,
                    salesorderItem.CustomerAddress?.PostId,
                    salesorderItem.CustomerAddress?.AadharNumber,
                    salesorderItem.CustomerAddress?.Pincode,
                     salesorderItem.SyncId,
                     salesorderItem.exchangedTractorModelID,
                     salesorderItem.exchangedTractorModelName,
                     salesorderItem.exchangedTractorModelOther
                );

                // Each accessory row repeats its parent's SaleOrderId and EnquiryId, the only link
                // between the two tables once they reach the procedure.
                foreach (M_SalesOrderAccessory acc in salesorderItem.SalesOrderAccessories)
                {
                    tblAccesories.Rows.Add(
                        salesorderItem.SaleOrderId,
                        salesorderItem.EnquiryId,
                        acc.MaterialId,
                        acc.Qty,
                        acc.Amount,
                        acc.DiscountType,
                        acc.DiscountValue,
                        acc.NetAmount,
                        acc.TaxId,
                        acc.TaxAmount
                    );
                }
            }

            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", salesorder.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", salesorder.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", salesorder.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", salesorder.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@tbl_order", tblOrder, SqlDbType.Structured);
            parameters[5] = new DbParam("@tbl_order_accessory", tblAccesories, SqlDbType.Structured);

            DataSet ds = Db.GetDataSet("usp_api_sales_order_ins_upd_get_fm", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                // A status of zero or below leaves the result null even if more tables came back.
                if (output > 0)
                {
                    result = new List<M_SalesOrder_Result>();
                    // Each table-1 row reports one order by its sync id, with the assigned sale
                    // order id and number, so the caller can match results to the orders it sent.
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        M_SalesOrder_Result res = new M_SalesOrder_Result();
                        res.Result = Db.ToInteger(row["result"]);
                        res.SyncId = Db.ToLong(row["sync_id"]);
                        res.EnquiryId = Db.ToInteger(row["prospect_id"]);
                        res.SaleOrderId = Db.ToInteger(row["sale_order_id"]);
                        res.Status = Db.ToInteger(row["status"]);
                        res.Message = Db.ToString(row["message"]);
                        res.SaleOrderNo = Db.ToString(row["sale_order_no"]);
                        result.Add(res);
                    }
                }
            }
            return result;
        }
    }
}
