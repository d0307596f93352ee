/*
 * Reads and saves tractor allotment and delivery challan data. Each method passes a procedure name
 * and parameters to Db.GetDataSet, then maps the returned tables onto response models. A status
 * code in the "result" column of the first table decides what gets filled, and the ref parameters
 * carry that code and related dates or names back to the caller. The save methods pack their
 * collections into DataTables sent as Structured parameters. The delivery challan method then
 * links rows from later tables to each challan through the challan's own result value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Installer;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Script.Serialization;
using Newtonsoft.Json;

namespace Zalbevan.CDMS.Repository.Implementations.Sales
{
    public partial class SalesRepository : ISalesRepository
    {
        /// <summary>
        /// Looks up one tractor, and optionally its machinery, by sales order and chassis numbers.
        /// The ref values are written only when the first table has a row. If that table is missing
        /// or empty, the caller's ref values stay as they were and an empty response object comes
        /// back, never null.
        /// </summary>
        public M_GetTractorDetailsResponse GetTractorDetailsNew(M_GetTractorDetails request, ref int output, ref string customerName, ref string dealercode)
        {
            M_GetTractorDetailsResponse result = new M_GetTractorDetailsResponse(); DataSet ds = Db.GetDataSet("usp_api_tractor_details_get_New",
                       new DbParam("@user_id", request.UserId, SqlDbType.Int),
                       new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                       new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                       new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                       new DbParam("@salesorder_id", request.SalesOrderId, SqlDbType.Int),
                       new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
                       new DbParam("@machinerychasis_no", request.MachineryChasisNo, SqlDbType.VarChar));

            // This guard covers a null DataSet, a DataSet with no tables, and an empty first
            // table. Only the first row of the first table is read; any further rows are ignored.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var row = ds.Tables[0].Rows[0];

                // Convert.ToInt32 throws InvalidCastException if "result" is DBNull.
                // Convert.ToString turns a DBNull customer name or dealer code into an empty
                // string.
                output = Convert.ToInt32(row["result"]);
                customerName = Convert.ToString(row["customerName"]);
                dealercode = Convert.ToString(row["dealercode"]);

                // Detail fields are mapped only for a positive result. A result of zero or below
                // still sets the three ref values but returns the response with default fields.
                if (row != null && output > 0)
                {
                    result.ChasisNo = Db.ToString(row["chasis_no"]);
                    result.EngineNo = Db.ToString(row["eng_no"]);
                    result.ModelNo = Db.ToString(row["name"]);
                    result.ModelId = Db.ToInteger(row["mst_model_id"]);
                    result.MaterialId = Db.ToInteger(row["mst_material_id"]);
                    result.MaterialCode = Db.ToString(row["material_code"]);
                    result.TractorColor = Db.ToString(row["colour"]);
                    result.PDIDate = Db.ToString(row["pdi_date"]);
                    result.ReceivingDate = Db.ToString(row["sale_term_date"]);

                    // The OE list is attached to the response even when the second table is absent
                    // or empty. With a positive result, callers therefore get an empty list rather
                    // than null.
                    var _oeDetails = new List<M_OEDetail>();
                    //with OE

                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {

                        // Each row of the second table becomes one M_OEDetail, kept in table
                        // order. Both the type and make ids and their display texts are copied.
                        foreach (DataRow _row in ds.Tables[1].Rows)
                        {
                            var oeDetail = new M_OEDetail();
                            oeDetail.OETypeId = Db.ToInteger(_row["make_group_id"]);
                            oeDetail.OEMakeId = Db.ToInteger(_row["make_id"]);
                            oeDetail.TyreTypeId = Db.ToInteger(_row["tyre_type_id"]);
                            oeDetail.OEMake = Db.ToString(_row["OEMake"]);
                            oeDetail.OESerialNo = Db.ToString(_row["OESerialNo"]);
                            oeDetail.OESpecification = Db.ToString(_row["OESpecification"]);
                            oeDetail.OEType = Db.ToString(_row["OEType"]);
                            _oeDetails.Add(oeDetail);
                        }
                    }

                    // Machinery data comes only from the first row of the third table. When that
                    // table is absent or empty, the else branch sets every machinery field to an
                    // empty string or 0, so the response never carries null machinery text.
                    if (ds != null && ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)

                    {
                        var row2 = ds.Tables[2].Rows[0];

                        if (row2 != null)
                        {
                            result.MachineryChasisNo = Db.ToString(row2["chasis_no"]);
                            result.MachineryEngineNo = Db.ToString(row2["eng_no"]);
                            result.MachineryModelNo = Db.ToString(row2["name"]);
                            result.MachineryModelId = Db.ToInteger(row2["mst_model_id"]);
                            result.MachineryMaterialId = Db.ToInteger(row2["mst_material_id"]);
                            result.MachineryMaterialCode = Db.ToString(row2["material_code"]);
                            result.MachineryColor = Db.ToString(row2["colour"]);
                            result.MachineryPDIDate = Db.ToString(row2["pdi_date"]);
                        }
                    }
                    else
                    {
                        result.MachineryChasisNo = "";
                        result.MachineryEngineNo = "";
                        result.MachineryModelNo = "";
                        result.MachineryModelId = 0;
                        result.MachineryMaterialId = 0;
                        result.MachineryMaterialCode = "";
                        result.MachineryColor = "";
                        result.MachineryPDIDate = "";
                    }
                    result.OEDetails = _oeDetails;
                }
            }
            return result;
        }
        /// <summary>
        /// Saves an allotment with its OE items. It returns a notification response only when the
        /// result code is positive; otherwise it returns null. The received and sales term dates
        /// are written to the ref values whenever the first table has a row, whatever the code.
        /// </summary>
        public M_SaveAllotment_Response SaveAllotmentWithOENew(M_SaveAllotment request, ref int output, ref string recieved_date, ref string salesterm_date)
        {
            M_SaveAllotment_Response result = null;

            // Rows.Add fills columns by position, so the argument order in the loop below must
            // match this column order exactly: group, make, tyre type, serial, specification.
            DataTable tblAllotmentOEitem = new DataTable();
            tblAllotmentOEitem.Columns.AddRange(new[] {
                    new DataColumn("make_group_id", typeof(int))
                    , new DataColumn("make_id", typeof(int))
                    , new DataColumn("tyre_type_id", typeof(int))
                    , new DataColumn("serial_no", typeof(string))
                    , new DataColumn("specification", typeof(string))
            });

            // A null or empty OEItems still sends this table, just with zero rows, so @oe_items is
            // passed on every call.
            if (request.OEItems != null && request.OEItems.Any())
            {
                foreach (var item in request.OEItems)
                {
                    tblAllotmentOEitem.Rows.Add(item.GroupId
                        , item.MakeId
                        , item.TyreTypeId
                        , item.SerialNo
                        , item.Specification
                        );
                }
            }

            // AllotmentDate is passed as DateTime and is_web as VarChar. All other ids go as Int,
            // and the chassis, colour, engine and material values go as VarChar.
            DataSet ds = Db.GetDataSet("usp_api_save_allotment_with_oe_get_new",
                                        new DbParam("@user_id", request.UserId, SqlDbType.Int),
                                        new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                                        new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                                        new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                                        new DbParam("@salesorder_id", request.SalesOrderId, SqlDbType.Int),
                                        new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar),
                            new DbParam("@colour", request.Colour, SqlDbType.VarChar),
                            new DbParam("@engine_no", request.EngineNo, SqlDbType.VarChar),
                            new DbParam("@material_code", request.Material, SqlDbType.VarChar),
                            new DbParam("@oe_items", tblAllotmentOEitem, SqlDbType.Structured),
                            new DbParam("@allotment_id", request.AllotmentId, SqlDbType.Int),
                            new DbParam("@allotment_date", request.AllotmentDate, SqlDbType.DateTime),
                            new DbParam("@machineryChasisNo", request.MachineryChasisNo, SqlDbType.VarChar),
                            new DbParam("@is_web", request.is_web, SqlDbType.VarChar));

            // If the DataSet is null or has no first-table row, the method returns null and leaves
            // all three ref values as the caller set them.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var row = ds.Tables[0].Rows[0];

                output = Db.ToInteger(row["result"]);
                recieved_date = Db.ToString(row["recieved_date"]);
                salesterm_date = Db.ToString(row["sales_term_date"]);

                // The notification fields (id, content, type and device key) all come from the
                // same first row as the result code. With a result of zero or below, no response
                // object is created.
                if (output > 0)
                {
                    result = new M_SaveAllotment_Response();
                    result.NotificationId = Db.ToInteger(row["notify_id"]);
                    result.Message = Db.ToString(row["nc_content"]);
                    result.Type = Db.ToInteger(row["nc_type"]);
                    result.DeviceKey = Db.ToString(row["device_key"]);
                }
            }
            return result;
        }
        /// <summary>
        /// Cancels the allotment on a sales order and returns the first row's "result" value. It
        /// returns 0 when no table or row comes back, so 0 also covers the empty-result case.
        /// </summary>
        public int CancelSavedAllotmentNew(M_CancelAllotmentRequest request)
        {
            int output = 0;
            DataSet ds = Db.GetDataSet("usp_api_cancel_allotment_new",
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@sale_order_id", request.SalesOrderID, SqlDbType.Int));

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }

            return output;
        }
        /// <summary>
        /// Saves a batch of delivery challans. It returns null unless the overall result is
        /// positive. A negative result fills allotment_date and return_date from the first row; a
        /// zero result leaves every ref value except output untouched.
        /// </summary>
        public List<M_DeliveryChallan_Result> SaveDeliveryChallanNew(M_SaveDeliveryChallan_Request request, ref int output, ref string allotment_date, ref string return_date)
        {
            List<M_DeliveryChallan_Result> result = null;

            // There are 26 columns here, and Rows.Add below supplies 26 positional values in the
            // same order. Adding, removing or reordering a column means changing that argument
            // list the same way.
            DataTable tblDeliveryChallan = new DataTable();
            tblDeliveryChallan.Columns.AddRange(new[] {
                new DataColumn("deliverychallan_id", typeof(int))
                , new DataColumn("allotment_id", typeof(int))
                , new DataColumn("salesorder_id", typeof(int))
                , new DataColumn("deliverytype_id", typeof(int))
                , new DataColumn("commreason_id", typeof(int))
                , new DataColumn("noncommreason_id1", typeof(int))
                , new DataColumn("noncommreason_id2", typeof(int))
                , new DataColumn("chasis_no", typeof(string))
                , new DataColumn("deliverydate", typeof(DateTime))
                , new DataColumn("installer_id", typeof(int))
                , new DataColumn("installdate", typeof(DateTime))
                , new DataColumn("checklist", typeof(string))
                , new DataColumn("customer_name", typeof(string))
                , new DataColumn("customer_address", typeof(string))
                , new DataColumn("district_id", typeof(int))
                , new DataColumn("tehsil_id", typeof(int))
                , new DataColumn("village_id", typeof(int))
                , new DataColumn("block_id", typeof(int))
                , new DataColumn("post_id", typeof(int))
                , new DataColumn("aadhar_number", typeof(string))
                , new DataColumn("is_trade_plate", typeof(string))
                , new DataColumn("pincode", typeof(string))
                , new DataColumn("sync_id", typeof(long))
                , new DataColumn("machinery_chasis_no", typeof(string))
                , new DataColumn("machinery_installer_id", typeof(int))
                , new DataColumn("machinery_installdate", typeof(DateTime))
            });

            // DeliveryChallans is enumerated directly, so a null list throws
            // NullReferenceException before any call is made. An empty list sends a table with no
            // rows.
            foreach (M_SaveDeliveryChallan _deliveryChallan in request.DeliveryChallans)
            {
                // An empty or null machinery install date takes the tractor InstallDate value. The
                // assignment changes the challan object held in the request itself, so the caller
                // sees the copied date afterwards.
                if (_deliveryChallan.MachineryInstallDate == "" || _deliveryChallan.MachineryInstallDate == null)
                {
                    _deliveryChallan.MachineryInstallDate = _deliveryChallan.InstallDate;
                }

                // CheckListIds are joined with commas, so ids 3, 7 and 9 become "3,7,9", and a
                // null list throws ArgumentNullException. When CustomerAddress is null, all eight
                // address columns get null. The (int?) casts give the conditional expressions a
                // nullable type for the numeric columns.
                tblDeliveryChallan.Rows.Add(_deliveryChallan.DeliveryChallanId
                 , _deliveryChallan.AllotmentId
                 , _deliveryChallan.SalesOrderId
                 , _deliveryChallan.DeliveryTypeId
                 , _deliveryChallan.CommReasonId
                 , _deliveryChallan.NonCommReasonId1
                 , _deliveryChallan.NonCommReasonId2
                 , _deliveryChallan.ChasisNo
                 , _deliveryChallan.DeliveryDate
                 , _deliveryChallan.InstallerId
                 , _deliveryChallan.InstallDate
                 , string.Join(",", _deliveryChallan.CheckListIds)
                 , _deliveryChallan.CustomerAddress == null ? null : _deliveryChallan.CustomerAddress.Name
                 , _deliveryChallan.CustomerAddress == null ? null : _deliveryChallan.CustomerAddress.Address
                 , _deliveryChallan.CustomerAddress == null ? (int?)null : _deliveryChallan.CustomerAddress.DistrictId
                 , _deliveryChallan.CustomerAddress == null ? (int?)null : _deliveryChallan.CustomerAddress.TehsilId
                 , _deliveryChallan.CustomerAddress == null ? (int?)null : _deliveryChallan.CustomerAddress.VillageId
                 , _deliveryChallan.CustomerAddress == null ? (int?)null : _deliveryChallan.CustomerAddress.BlockId
                  , _deliveryChallan.CustomerAddress == null ? (int?)null : _deliveryChallan.CustomerAddress.PostId
                 , _deliveryChallan.CustomerAddress == null ? null : _deliveryChallan.CustomerAddress.AadharNumber
                 , _deliveryChallan.IsTradePlate
                 , _deliveryChallan.CustomerAddress == null ? null : _deliveryChallan.CustomerAddress.Pincode
                 , _deliveryChallan.SyncId
                                   , _deliveryChallan.MachineryChasisNo
                 , _deliveryChallan.MachineryInstallerId
                 , _deliveryChallan.MachineryInstallDate
                 );
            }

            DataSet ds = Db.GetDataSet("usp_api_save_delevery_challan_get_new",
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@tbl_delivery_challan", tblDeliveryChallan, SqlDbType.Structured));

            // The first table's first row holds the batch-level result. Per-challan data is read
            // from the second, third and fourth tables only when that result is positive.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                // A negative result fills the two dates, presumably so the caller can explain why
                // the save was refused; no list is built in this case.
                if (output < 0)
                {
                    allotment_date = Db.ToString(ds.Tables[0].Rows[0]["allotment_date"]);
                    return_date = Db.ToString(ds.Tables[0].Rows[0]["return_date"]);
                }
                if (output > 0)
                {
                    result = new List<M_DeliveryChallan_Result>();
                    // Tables 1, 2 and 3 are indexed without a count check. A positive result
                    // therefore requires the DataSet to contain at least four tables, or
                    // IndexOutOfRangeException is thrown. Each row of the second table produces
                    // one M_DeliveryChallan_Result, in row order.
                    foreach (DataRow _row in ds.Tables[1].Rows)
                    {
                        // Common Details
                        M_DeliveryChallan_Result item = new M_DeliveryChallan_Result();
                        // Each row's own "result" value becomes item.Result. It is the key used
                        // below to find that challan's accessory rows and installation row.
                        item.SyncId = Db.ToLong(_row["sync_id"]);
                        item.Result = Db.ToInteger(_row["result"]);
                        item.Status = Db.ToInteger(_row["status"]);
                        item.Message = Db.ToString(_row["message"]);
                        item.DeliveryNo = Db.ToString(_row["delivery_no"]);
                        item.DeliveryDate = Db.ToString(_row["delivery_date"]);
                        item.CustomerName = Db.ToString(_row["customer_name"]);
                        item.CustomerContactNo = Db.ToString(_row["customer_phone"]);
                        item.CustomerAddress = Db.ToString(_row["customer_address"]);

                        // Model Details
                        item.ModelNumber = Db.ToString(_row["model_no"]);
                        item.TractorColor = Db.ToString(_row["colour"]);
                        item.TractorChasisNo = Db.ToString(_row["chasis_no"]);
                        item.TractorEngineNo = Db.ToString(_row["eng_no"]);
                        item.AadharNumber = Db.ToString(_row["aadhar_number"]);
                        // The grand total is turned into text by
                        // Common.FormatAmountWithCommaNoDecimal, so Amount holds a display string
                        // rather than a number.
                        item.Amount = Common.Common.FormatAmountWithCommaNoDecimal(Db.ToDecimal(_row["grand_total"]));
                        item.MachineryModelNumber = Db.ToString(_row["machinery_model_no"]);
                        item.MachineryColor = Db.ToString(_row["machinery_colour"]);
                        item.MachineryChasisNo = Db.ToString(_row["machinery_chasis_no"]);
                        item.MachineryEngineNo = Db.ToString(_row["machinery_eng_no"]);

                        // Accessory Details
                        DataRow[] rows = ds.Tables[2].Select("outward_id = " + item.Result);
                        // The accessory rows are taken from the third table with a filter built
                        // from item.Result. For example, Result 512 gives the filter "outward_id =
                        // 512". DataTable.Select returns an empty array when nothing matches, so
                        // such a challan simply gets no accessories.
                        if (rows != null && rows.Any())
                        {
                            foreach (DataRow row in rows)
                            {
                                M_SalesOrderAccessory accessory = new M_SalesOrderAccessory();
                                // These use Convert rather than Db helpers, so a DBNull
                                // material_id or qty throws InvalidCastException. DiscountType is
                                // set to an empty string for every accessory.
                                accessory.MaterialId = Convert.ToInt32(row["material_id"]);
                                accessory.MaterialName = Convert.ToString(row["material_name"]);
                                accessory.Qty = Convert.ToInt32(row["qty"]);
                                accessory.DiscountType = "";
                                accessory.IsMachinery = Convert.ToString(row["IsMachinery"]);
                                item.Accesories.Add(accessory);

                            }
                        }
                        // Installation Details
                        DataRow _installRow = ds.Tables[3].Select("delivery_challan_id = " + item.Result).FirstOrDefault();
                        // Only the first fourth-table row whose delivery_challan_id equals
                        // item.Result is used. When there is none, PushMessage gets no device key,
                        // type or details, but the item is still added to the result.
                        if (_installRow != null)
                        {
                            M_Install_Process installObj = new M_Install_Process();
                            installObj.InstallId = Db.ToInteger(_installRow["sal_install_process_id"]);
                            installObj.InstallDate = Db.ToString(_installRow["installation_date"]);
                            installObj.DeliveryDate = Db.ToString(_installRow["delivery_date"]);
                            installObj.Customer = Db.ToString(_installRow["customer_name"]);
                            installObj.Phone = Db.ToString(_installRow["phone"]);
                            installObj.MaterialId = Db.ToInteger(_installRow["material_id"]);
                            installObj.ModelName = Db.ToString(_installRow["model_name"]);
                            installObj.Village = Db.ToString(_installRow["village"]);
                            installObj.District = Db.ToString(_installRow["district"]);
                            installObj.NPCCId = Db.ToInteger(_installRow["npcc_id"]);
                            installObj.NPCCCode = Db.ToString(_installRow["npcc_no"]);
                            installObj.NPCCStatus = Db.ToString(_installRow["npcc_status"]);
                            installObj.ChasisNo = Db.ToString(_installRow["chasis_no"]);
                            string fileName = Db.ToString(_installRow["model_image"]);
                            // A non-empty file name is appended to Common.ModelImageGetPath; an
                            // empty one is replaced by Common.DefaultModelImage. For example,
                            // "m1.png" becomes ModelImageGetPath + "m1.png".
                            installObj.ModelImage = fileName != "" ? Common.Common.ModelImageGetPath + fileName : Common.Common.DefaultModelImage;
                            installObj.Info = Db.ToString(_installRow["message"]);
                            installObj.NotificationId = Db.ToInteger(_installRow["notify_id"]);

                            item.PushMessage.devicekey = Db.ToString(_installRow["device_key"]);
                            item.PushMessage.Type = Db.ToInteger(_installRow["nc_type"]);
                            //For machinery install process fields
                            string allMachineryData = Db.ToString(_installRow["allMachineryData"]);

                            // allMachineryData is split on '|' into fallback values. Position 0 is
                            // the install date, 1 the material id, 2 the model name, 3 the chassis
                            // number and 4 the model image. Each position is used only when its
                            // dedicated column is empty (or 0 for the material id). For example,
                            // "d|45|M1|C9|m.png" gives five parts, and a 0 machinery_material_id
                            // becomes 45.
                            string[] mac_details = allMachineryData.Split('|');
                            if (mac_details.Length > 0)
                            {
                                // The machinery install date column wins whenever it is non-empty.
                                // Otherwise the first pipe segment is used, which is an empty
                                // string when allMachineryData itself is empty.
                                installObj.MachineryInstallDate = Db.ToString(_installRow["machinery_installation_date"]) == "" ? Convert.ToString(mac_details[0]) : Db.ToString(_installRow["machinery_installation_date"]);
                            }
                            else
                            {
                                installObj.MachineryInstallDate = Db.ToString(_installRow["machinery_installation_date"]);
                            }
                            if (mac_details.Length > 1)
                            {
                                // Convert.ToInt32 throws FormatException if the second segment is
                                // not numeric. This happens, for instance, with "d||M1" when
                                // machinery_material_id is 0.
                                installObj.MachineryMaterialId = Db.ToInteger(_installRow["machinery_material_id"]) == 0 ? Convert.ToInt32(mac_details[1]) : Db.ToInteger(_installRow["machinery_material_id"]);
                            }
                            else
                            {
                                installObj.MachineryMaterialId = Db.ToInteger(_installRow["machinery_material_id"]);
                            }
                            if (mac_details.Length > 2)
                            {
                                // The model name follows the same rule as the date: the column
                                // value if non-empty, otherwise segment 2 when the split produced
                                // at least three parts.
                                installObj.MachineryModelName = Db.ToString(_installRow["machinery_model_name"]) == "" ? Convert.ToString(mac_details[2]) : Db.ToString(_installRow["machinery_model_name"]);
                            }
                            else
                            {
                                installObj.MachineryModelName = Db.ToString(_installRow["machinery_model_name"]);
                            }
                            if (mac_details.Length > 3)
                            {
                                installObj.MachineryChasisNo = Db.ToString(_installRow["machinery_chasis_no"]) == "" ? Convert.ToString(mac_details[3]) : Db.ToString(_installRow["machinery_chasis_no"]);
                            }
                            else
                            {
                                installObj.MachineryChasisNo = Db.ToString(_installRow["machinery_chasis_no"]);
                            }
                            // The raw file name is held here first so the path rule below can tell
                            // an empty name from a real one before any path is added to it.
                            string MachineryModelImage = "";
                            if (mac_details.Length > 4)
                            {
                                MachineryModelImage = Db.ToString(_installRow["machinery_model_image"]) == "" ? Convert.ToString(mac_details[4]) : Db.ToString(_installRow["machinery_model_image"]);
                            }
                            else
                            {
                                MachineryModelImage = Db.ToString(_installRow["machinery_model_image"]);
                            }
                            // The same image rule as the tractor applies: an empty machinery image
                            // name, after both the column and the pipe fallback, gives
                            // Common.DefaultModelImage.
                            installObj.MachineryModelImage = MachineryModelImage != "" ? Common.Common.ModelImageGetPath + MachineryModelImage : Common.Common.DefaultModelImage;
                            // Details is set only inside the install-row branch. The item itself
                            // is added for every second-table row, so the list has one entry per
                            // returned challan row.
                            item.PushMessage.Details = installObj;
                        }
                        result.Add(item);
                    }
                }
            }
            return result;
        }
    }
}
