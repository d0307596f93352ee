/*
 * Wraps four stored procedures used in machinery allotment and delivery. They look up a chassis
 * with its OE items, save an allotment, cancel an allotment, and save a batch of delivery
 * challans. Each method fills a DbParam array, calls Db.GetDataSet, and reads a "result" code from
 * the first row of the first returned table. List inputs travel as table-valued parameters built
 * as DataTables, and extra values come back through ref parameters. The typed response is built
 * only when that code is positive, and negative or zero codes are left for the caller to
 * interpret.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Installer;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Always returns a non-null response, whose fields keep their defaults when no row comes
        /// back or the result is not positive. output and customerName are assigned only when the
        /// first table has a row; otherwise they keep whatever the caller passed in.
        /// </summary>
        public M_GetTractorDetailsResponse GetFMDetailsNew(M_GetTractorDetails request, ref int output, ref string customerName)
        {
            M_GetTractorDetailsResponse response = new M_GetTractorDetailsResponse();

            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@salesorder_id", request.SalesOrderId, SqlDbType.Int);
            dbParams[5] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);

            // The procedure is read as returning a header table (result, customerName and tractor
            // fields) and an optional second table of OE rows for the same chassis.
            DataSet dsResult = Db.GetDataSet("usp_api_fm_details_get_New", dbParams);

            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                var row = dsResult.Tables[0].Rows[0];
                // Convert.ToInt32 throws on DBNull, unlike the Db helpers used below, so the
                // procedure must always return a non-null result column.
                output = Convert.ToInt32(row["result"]);
                customerName = Convert.ToString(row["customerName"]);

                // customerName has already been taken from the row, so the caller receives it even
                // when the result is zero or negative and no tractor details are mapped.
                if (row != null && output > 0)
                {
                    response.ChasisNo = Db.ToString(row["chasis_no"]);
                    response.EngineNo = Db.ToString(row["eng_no"]);
                    response.ModelNo = Db.ToString(row["name"]);
                    response.ModelId = Db.ToInteger(row["mst_model_id"]);
                    response.MaterialId = Db.ToInteger(row["mst_material_id"]);
                    response.MaterialCode = Db.ToString(row["material_code"]);
                    response.TractorColor = Db.ToString(row["colour"]);
                    response.PDIDate = Db.ToString(row["pdi_date"]);

                    // With a positive result, OEDetails is set to an empty list rather than null
                    // when the second table is missing or has no rows.
                    List<M_OEDetail> OEItems = new List<M_OEDetail>();

                    if (dsResult.Tables.Count > 1 && dsResult.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row1 in dsResult.Tables[1].Rows)
                        {
                            M_OEDetail oe = new M_OEDetail();

                            // OETypeId is read from make_group_id, the same column that
                            // SaveAllotmentFM fills from M_OE_Item.GroupId.
                            oe.OETypeId = Db.ToInteger(row1["make_group_id"]);
                            oe.OEMakeId = Db.ToInteger(row1["make_id"]);
                            oe.TyreTypeId = Db.ToInteger(row1["tyre_type_id"]);
                            oe.OEMake = Db.ToString(row1["OEMake"]);
                            oe.OESerialNo = Db.ToString(row1["OESerialNo"]);
                            oe.OESpecification = Db.ToString(row1["OESpecification"]);
                            oe.OEType = Db.ToString(row1["OEType"]);

                            OEItems.Add(oe);
                        }
                    }

                    response.OEDetails = OEItems;
                }
            }

            return response;
        }

        /// <summary>
        /// Returns null unless the procedure reports a positive result. output, recieved_date and
        /// salesterm_date are set whenever a row comes back, whatever the result.
        /// </summary>
        public M_SaveAllotment_Response SaveAllotmentFM(M_SaveAllotment request, ref int output, ref string recieved_date, ref string salesterm_date)
        {
            M_SaveAllotment_Response response = null;

            // Table-valued parameters are matched to the database table type by column position,
            // so this column order must match the procedure's type and the value order in Rows.Add
            // below.
            DataTable OEItems = new DataTable();
            OEItems.Columns.AddRange(new DataColumn[] {
                                                    new DataColumn("make_group_id", typeof(int)),
                                                    new DataColumn("make_id", typeof(int)),
                                                    new DataColumn("tyre_type_id", typeof(int)),
                                                    new DataColumn("serial_no", typeof(string)),
                                                    new DataColumn("specification", typeof(string))});

            // With no OE items, the empty table is still sent, so the procedure receives an empty
            // set of OE rows.
            if (request.OEItems != null && request.OEItems.Any())
            {
                foreach (M_OE_Item item in request.OEItems)
                {
                    OEItems.Rows.Add(item.GroupId, item.MakeId, item.TyreTypeId, item.SerialNo, item.Specification);
                }
            }

            DbParam[] dbParams = new DbParam[13];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@salesorder_id", request.SalesOrderId, SqlDbType.Int);
            dbParams[5] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);
            dbParams[6] = new DbParam("@colour", request.Colour, SqlDbType.VarChar);
            dbParams[7] = new DbParam("@engine_no", request.EngineNo, SqlDbType.VarChar);
            dbParams[8] = new DbParam("@material_code", request.Material, SqlDbType.VarChar);
            dbParams[9] = new DbParam("@oe_items", OEItems, SqlDbType.Structured);
            dbParams[10] = new DbParam("@allotment_id", request.AllotmentId, SqlDbType.Int);
            dbParams[11] = new DbParam("@allotment_date", request.AllotmentDate, SqlDbType.DateTime);
            dbParams[12] = new DbParam("@machineryChasisNo", request.MachineryChasisNo, SqlDbType.VarChar);

            // The first row must carry result, recieved_date and sales_term_date. On success it
            // must also carry the notification columns read below.
            DataSet dsResult = Db.GetDataSet("usp_api_save_allotment_fm", dbParams);

            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                var row = dsResult.Tables[0].Rows[0];
                output = Db.ToInteger(row["result"]);
                recieved_date = Db.ToString(row["recieved_date"]);
                salesterm_date = Db.ToString(row["sales_term_date"]);

                // The notification data (id, content, type and device key) is mapped only for a
                // positive result. Otherwise the method returns null and only the ref values
                // describe the outcome.
                if (output > 0)
                {
                    response = new M_SaveAllotment_Response();
                    response.NotificationId = Db.ToInteger(row["notify_id"]);
                    response.Message = Db.ToString(row["nc_content"]);
                    response.Type = Db.ToInteger(row["nc_type"]);
                    response.DeviceKey = Db.ToString(row["device_key"]);
                }
            }

            return response;
        }

        public int CancelSavedAllotmentFM(M_CancelAllotmentRequest request)
        {
            int result = 0;

            DbParam[] dbParams = new DbParam[5];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@sale_order_id", request.SalesOrderID, SqlDbType.Int);

            DataSet dsResult = Db.GetDataSet("usp_api_cancel_allotment_fm", dbParams);

            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                // Db.ToInteger is used here, as elsewhere in this method, instead of the
                // Convert.ToInt32 call in GetFMDetailsNew.
                result = Db.ToInteger(dsResult.Tables[0].Rows[0]["result"]);
            }

            return result;
        }

        /// <summary>
        /// Saves every challan in one call and returns one result per row of the second table, or
        /// null unless the overall result is positive. allotment_date and return_date are filled
        /// only for a negative result, and output is left unchanged when no row comes back.
        /// </summary>
        public List<M_DeliveryChallan_Result> SaveDeliveryChallanFM(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date)
        {
            List<M_DeliveryChallan_Result> results = null;

            // This defines 26 columns, and the Rows.Add call below passes 26 values in the same
            // order. Because the table-valued parameter is positional, adding or moving a column
            // means changing both places and the database table type together.
            DataTable deliveryChallans = new DataTable();
            deliveryChallans.Columns.AddRange(new DataColumn[] {
                                                    new DataColumn("deliverychallan_id", typeof(int)),
                                                    new DataColumn("allotment_id", typeof(int)),
                                                    new DataColumn("salesorder_id", typeof(int)),
                                                    new DataColumn("deliverytype_id", typeof(int)),
                                                    new DataColumn("commreason_id", typeof(int)),
                                                    new DataColumn("noncommreason_id1", typeof(int)),
                                                    new DataColumn("noncommreason_id2", typeof(int)),
                                                    new DataColumn("chasis_no", typeof(string)),
                                                    new DataColumn("deliverydate", typeof(DateTime)),
                                                    new DataColumn("installer_id", typeof(int)),
                                                    new DataColumn("installdate", typeof(DateTime)),
                                                    new DataColumn("checklist", typeof(string)),
                                                    new DataColumn("customer_name", typeof(string)),
                                                    new DataColumn("customer_address", typeof(string)),
                                                    new DataColumn("district_id", typeof(int)),
                                                    new DataColumn("tehsil_id", typeof(int)),
                                                    new DataColumn("village_id", typeof(int)),
                                                    new DataColumn("block_id", typeof(int)),
                                                    new DataColumn("post_id", typeof(int)),
                                                    new DataColumn("aadhar_number", typeof(string)),
                                                    new DataColumn("is_trade_plate", typeof(string)),
                                                    new DataColumn("pincode", typeof(string)),
                                                    new DataColumn("sync_id", typeof(long)),
                                                    new DataColumn("machinery_chasis_no", typeof(string)),
                                                    new DataColumn("machinery_installer_id", typeof(int)),
                                                    new DataColumn("machinery_installdate", typeof(DateTime))});

            // request.DeliveryChallans is enumerated directly, so it must not be null.
            foreach (M_SaveDeliveryChallan item in request.DeliveryChallans)
            {
                // A blank or null machinery install date falls back to the tractor install date.
                // This changes the caller's item object, not just the row. The string lands in a
                // DateTime column, so the DataTable must be able to convert it to a date.
                if (item.MachineryInstallDate == "" || item.MachineryInstallDate == null)
                {
                    item.MachineryInstallDate = item.InstallDate;
                }

                // CheckListIds is flattened into one comma-separated string, e.g. [3, 7, 12]
                // becomes "3,7,12". When CustomerAddress is null, each ?. access yields null, and
                // those cells are stored as DBNull.
                deliveryChallans.Rows.Add(
                                            item.DeliveryChallanId,
                                            item.AllotmentId,
                                            item.SalesOrderId,
                                            item.DeliveryTypeId,
                                            item.CommReasonId,
                                            item.NonCommReasonId1,
                                            item.NonCommReasonId2,
                                            item.ChasisNo,
                                            item.DeliveryDate,
                                            item.InstallerId,
                                            item.InstallDate,
                                            string.Join(",", item.CheckListIds),
                                            item.CustomerAddress?.Name,
                                            item.CustomerAddress?.Address,
                                            item.CustomerAddress?.DistrictId,
                                            item.CustomerAddress?.TehsilId,
                                            item.CustomerAddress?.VillageId,
                                            item.CustomerAddress?.BlockId,
                                            item.CustomerAddress?.PostId,
                                            item.CustomerAddress?.AadharNumber,
                                            item.IsTradePlate,
                                            item.CustomerAddress?.Pincode,
                                            item.SyncId,
                                            item.MachineryChasisNo,
                                            item.MachineryInstallerId,
                                            item.MachineryInstallDate);
            }

            DbParam[] dbParams = new DbParam[5];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            // The four scalar ids identify the caller. All per-challan data, including sales order
            // and allotment ids, travels only inside the table parameter.
            dbParams[4] = new DbParam("@tbl_delivery_challan", deliveryChallans, SqlDbType.Structured);

            // The procedure is read as returning four tables: a summary row, one row per processed
            // challan, accessory rows, and installation rows.
            DataSet dsResult = Db.GetDataSet("usp_api_save_delevery_challan_get_FM", dbParams);

            if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(dsResult.Tables[0].Rows[0]["result"]);

                // Only a negative result carries the allotment_date and return_date columns, so
                // they are read in this branch alone.
                if (output < 0)
                {
                    allotment_date = Db.ToString(dsResult.Tables[0].Rows[0]["allotment_date"]);
                    return_date = Db.ToString(dsResult.Tables[0].Rows[0]["return_date"]);
                }

                if (output > 0)
                {
                    results = new List<M_DeliveryChallan_Result>();

                    // Tables[1] to Tables[3] are indexed without a count check, so the procedure
                    // must return all four tables whenever the result is positive.
                    foreach (DataRow row in dsResult.Tables[1].Rows)
                    {
                        M_DeliveryChallan_Result result = new M_DeliveryChallan_Result();
                        // sync_id is echoed back so the caller can match each result to the
                        // challan it submitted with the same SyncId.
                        result.SyncId = Db.ToLong(row["sync_id"]);
                        result.Result = Db.ToInteger(row["result"]);
                        result.Status = Db.ToInteger(row["status"]);
                        result.Message = Db.ToString(row["message"]);
                        result.DeliveryNo = Db.ToString(row["delivery_no"]);
                        result.DeliveryDate = Db.ToString(row["delivery_date"]);
                        result.CustomerName = Db.ToString(row["customer_name"]);
                        result.CustomerContactNo = Db.ToString(row["customer_phone"]);
                        result.CustomerAddress = Db.ToString(row["customer_address"]);
                        result.ModelNumber = Db.ToString(row["model_no"]);
                        result.TractorColor = Db.ToString(row["colour"]);
                        result.TractorChasisNo = Db.ToString(row["chasis_no"]);
                        result.TractorEngineNo = Db.ToString(row["eng_no"]);
                        result.AadharNumber = Db.ToString(row["aadhar_number"]);
                        // grand_total is converted to decimal and then turned into display text
                        // with FormatAmountWithCommaNoDecimal, so Amount holds a formatted string,
                        // not a number.
                        result.Amount = Common.Common.FormatAmountWithCommaNoDecimal(Db.ToDecimal(row["grand_total"]));

                        // The per-row result doubles as the key linking the other tables. For
                        // example, a result of 1045 selects accessories with "outward_id = 1045",
                        // and the same value is matched against delivery_challan_id in the
                        // installation table.
                        DataRow[] Accessories = dsResult.Tables[2].Select("outward_id = " + result.Result);

                        if (Accessories != null && Accessories.Any())
                        {
                            foreach (DataRow dataRow in Accessories)
                            {
                                M_SalesOrderAccessory accessory = new M_SalesOrderAccessory();
                                // These fields use Convert rather than the Db helpers, so
                                // material_id and qty must not be DBNull in the accessory table.
                                accessory.MaterialId = Convert.ToInt32(dataRow["material_id"]);
                                accessory.MaterialName = Convert.ToString(dataRow["material_name"]);
                                accessory.Qty = Convert.ToInt32(dataRow["qty"]);
                                // The accessory table has no discount column, so DiscountType is
                                // fixed to an empty string.
                                accessory.DiscountType = "";
                                accessory.IsMachinery = Convert.ToString(dataRow["IsMachinery"]);
                                result.Accesories.Add(accessory);
                            }
                        }

                        // Only the first matching installation row is used. With none, PushMessage
                        // is left as the result object already holds it.
                        DataRow installation = dsResult.Tables[3].Select("delivery_challan_id = " + result.Result).FirstOrDefault();
                        if (installation != null)
                        {
                            M_Install_Process install = new M_Install_Process();
                            install.InstallId = Db.ToInteger(installation["sal_install_process_id"]);
                            install.InstallDate = Db.ToString(installation["installation_date"]);
                            install.DeliveryDate = Db.ToString(installation["delivery_date"]);
                            install.Customer = Db.ToString(installation["customer_name"]);
                            install.Phone = Db.ToString(installation["phone"]);
                            install.MaterialId = Db.ToInteger(installation["material_id"]);
                            install.ModelName = Db.ToString(installation["model_name"]);
                            install.Village = Db.ToString(installation["village"]);
                            install.District = Db.ToString(installation["district"]);
                            install.NPCCId = Db.ToInteger(installation["npcc_id"]);
                            install.NPCCCode = Db.ToString(installation["npcc_no"]);
                            install.NPCCStatus = Db.ToString(installation["npcc_status"]);
                            install.ChasisNo = Db.ToString(installation["chasis_no"]);
                            string modelImagePath = Db.ToString(installation["model_image"]);
                            // An empty model_image falls back to the default image. Otherwise the
                            // stored value is appended to the image path prefix, e.g. "m1.png"
                            // becomes ModelImageGetPath + "m1.png".
                            install.ModelImage = modelImagePath != "" ? Common.Common.ModelImageGetPath + modelImagePath : Common.Common.DefaultModelImage;
                            install.Info = Db.ToString(installation["message"]);
                            install.NotificationId = Db.ToInteger(installation["notify_id"]);

                            // The installation details travel as the push message payload,
                            // together with the device key and notification type from the same
                            // row.
                            result.PushMessage.devicekey = Db.ToString(installation["device_key"]);
                            result.PushMessage.Type = Db.ToInteger(installation["nc_type"]);
                            result.PushMessage.Details = install;
                        }

                        // Every row of the second table is added, whatever its own result and
                        // status values, so per-challan failures appear as entries in the list
                        // rather than being dropped.
                        results.Add(result);
                    }
                }
            }

            return results;
        }
    }
}
