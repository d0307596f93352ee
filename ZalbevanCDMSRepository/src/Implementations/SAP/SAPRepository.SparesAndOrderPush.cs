/*
 * Converts arrays of inbound records into DataTables whose columns match the table-valued
 * parameters of stored procedures, and passes those tables to Db or DbPf04. Most save methods
 * split rows between two identical tables by a division value or by a DBFlag of "PF", send each
 * table to its own target under the same procedure and parameter name, and return one of the two
 * results. SaveSparesLorryReceipt and SaveDealerCart use a single table, and SaveDealerCart reads
 * per-row results back into a response object. GetPurchaseOrdersForSAPPush and GetAWDDForSAPPush
 * run a procedure with no parameters, map its first result table into push records, and return an
 * id string from the second table through a ref parameter. SaveAWDDPushResponse takes a v_ids
 * string and response records and sends them to both targets, so a caller can pass along the v_ids
 * it got from GetAWDDForSAPPush.
 */
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Data;
using System.Globalization;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : ISAPRepository
    {
        /// <summary>
        /// Sorts each rejection by AddField1 rather than by Division: a record whose AddField1
        /// equals either PF04 division constant goes to dt_pf04, and every other record, including
        /// one whose AddField1 is null, goes to dt. Both tables then go to the same procedure under
        /// the same parameter name. The DbPf04 count wins when it is positive. For example, r1 = 5
        /// and r2 = 3 returns 3, while r1 = 5 and r2 = 0 returns 5.
        /// </summary>
        public int SaveWarrantyRejection(WarrantyRejection[] list)
        {
            // dt collects rows for Db and dt_pf04 collects rows for DbPf04. Both must keep the
            // same layout, because one procedure and one parameter name serve both.
            DataTable dt = new DataTable();
            DataTable dt_pf04 = new DataTable();
            // Rows are added by position, so the order and types of these 14 columns must match
            // both the table type the procedure expects and the order of the values in each
            // Rows.Add array further down.
            dt.Columns.AddRange(new DataColumn[]{new DataColumn("dealer_code", typeof(string)),
                                                 new DataColumn("claim_no", typeof(string)),
                                                 new DataColumn("part_no", typeof(string)),
                                                 new DataColumn("part_type", typeof(string)),
                                                 new DataColumn("sap_rejection_code", typeof(string)),
                                                 new DataColumn("ao_rej_code", typeof(string)),
                                                 new DataColumn("field_1", typeof(string)),
                                                 new DataColumn("field_2", typeof(string)),
                                                 new DataColumn("field_3", typeof(string)),
                                                 new DataColumn("message_id", typeof(string)),
                                                 new DataColumn("status", typeof(string)),
                                                 new DataColumn("last_updated_date", typeof(DateTime)),
                                                 new DataColumn("division", typeof(string)),
                                                 new DataColumn("db_flag", typeof(string))
                                                });
            // Copy of the dt layout with the same 14 columns. Any column added to or reordered in
            // dt must be changed here as well, along with both Rows.Add calls.
            dt_pf04.Columns.AddRange(new DataColumn[] {new DataColumn("dealer_code", typeof(string)),
                                                 new DataColumn("claim_no", typeof(string)),
                                                 new DataColumn("part_no", typeof(string)),
                                                 new DataColumn("part_type", typeof(string)),
                                                 new DataColumn("sap_rejection_code", typeof(string)),
                                                 new DataColumn("ao_rej_code", typeof(string)),
                                                 new DataColumn("field_1", typeof(string)),
                                                 new DataColumn("field_2", typeof(string)),
                                                 new DataColumn("field_3", typeof(string)),
                                                 new DataColumn("message_id", typeof(string)),
                                                 new DataColumn("status", typeof(string)),
                                                 new DataColumn("last_updated_date", typeof(DateTime)),
                                                 new DataColumn("division", typeof(string)),
                                                 new DataColumn("db_flag", typeof(string))
                                                });
            int r1, r2;
            foreach (var d in list)
            {
                DateTime updatedDate;
                // Only the single FullDateDB format is accepted, parsed with the invariant
                // culture. The bool result is not checked, so on a null or non-matching string
                // updatedDate is DateTime.MinValue, and the row is still added with that value in
                // last_updated_date.
                DateTime.TryParseExact(d.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out updatedDate);
                // The value that picks the target is also stored in field_1, so rows in dt_pf04
                // always carry one of the two PF04 constants in that column.
                if(d.AddField1 == Common.Common.PF04_Division_56 || d.AddField1 == Common.Common.PF04_Division_57)
                {
                    // Fourteen values in column order. updatedDate is the twelfth value and lands
                    // in the DateTime column last_updated_date, while every other value is stored
                    // as the string it arrived as.
                    dt_pf04.Rows.Add(new object[] { d.Dealercode
                                                , d.ClaimNo
                                                , d.PartNo
                                                , d.PartType
                                                , d.SAPRejectionCode
                                                , d.AORejCode
                                                , d.AddField1
                                                , d.AddField2
                                                , d.AddField3
                                                , d.MessageId
                                                , d.Status
                                                , updatedDate
                                                , d.Division
                                                , d.DBFlag   });
                }
                else
                {
                    dt.Rows.Add(new object[] { d.Dealercode
                                                , d.ClaimNo
                                                , d.PartNo
                                                , d.PartType
                                                , d.SAPRejectionCode
                                                , d.AORejCode
                                                , d.AddField1
                                                , d.AddField2
                                                , d.AddField3
                                                , d.MessageId
                                                , d.Status
                                                , updatedDate
                                                , d.Division
                                                , d.DBFlag   });
                }

            }
            // Both calls run even when a table has no rows. If every record matched a PF04
            // constant, dt is empty but still goes to Db.BulkInstert2, and what r1 is then depends
            // on that procedure.
            r1 = Db.BulkInstert2("usp_sap_warranty_rejection_ins_upd", dt, "@tbl_warranty_rejection", Common.Common.CmdTimeout);
            r2 = DbPf04.BulkInstert2("usp_sap_warranty_rejection_ins_upd", dt_pf04, "@tbl_warranty_rejection", Common.Common.CmdTimeout);
            // Gives precedence to the DbPf04 count. SaveMaterialMaster and SaveOrderTracking give
            // precedence to the Db result instead.
            if (r2 > 0)
                return r2;
            else
                return r1;
        }
        /// <summary>
        /// Lorry receipts are not split: every record goes into one table that is passed to Db
        /// alone, and the result of that single call is returned directly.
        /// </summary>
        public int SaveSparesLorryReceipt(SparesLorryReceipt[] list)
        {
            DataTable dt = new DataTable();
            // lr_date and invoice_date are string columns and are passed through unparsed. Only
            // last_updated_date is converted to DateTime.
            dt.Columns.AddRange(new DataColumn[]{new DataColumn("lr_no", typeof(string)),
                                                 new DataColumn("lr_date", typeof(string)),
                                                 new DataColumn("invoice_no", typeof(string)),
                                                 new DataColumn("invoice_date", typeof(string)),
                                                 new DataColumn("transporter_name", typeof(string)),
                                                 new DataColumn("courier_details", typeof(string)),
                                                 new DataColumn("field_1", typeof(string)),
                                                 new DataColumn("field_2", typeof(string)),
                                                 new DataColumn("field_3", typeof(string)),
                                                 new DataColumn("message_id", typeof(string)),
                                                 new DataColumn("status", typeof(string)),
                                                 new DataColumn("last_updated_date", typeof(DateTime)),
                                                 new DataColumn("division", typeof(string)),
                                                 new DataColumn("db_flag", typeof(string))
                                                });
            foreach (var d in list)
            {
                DateTime updatedDate;
                // Same single-format parse as in the other save methods. A failed parse leaves
                // DateTime.MinValue in the row without any error.
                DateTime.TryParseExact(d.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out updatedDate);
                // Values follow the 14 columns in order. A change to the column list needs the
                // same change here.
                dt.Rows.Add(new object[] { d.LRNo
                                            , d.LRDate
                                            , d.InvoiceNo
                                            , d.InvoiceDate
                                            , d.TransporterName
                                            , d.CourierDetails
                                            , d.AddField1
                                            , d.AddField2
                                            , d.AddField3
                                            , d.MessageId
                                            , d.Status
                                            , updatedDate
                                            , d.Division
                                            , d.DBFlag   });
            }
            return Db.BulkInstert2("usp_sap_spares_lr_ins_upd", dt, "@tbl_spares_lr", Common.Common.CmdTimeout);
        }
        /// <summary>
        /// Splits materials by Division against the two PF04 constants. SaveWarrantyRejection
        /// splits on AddField1 instead. The 16 columns carry no db_flag. The Db result is returned
        /// when it is positive, otherwise the DbPf04 result: result = 0 and result_pf04 = 4 returns
        /// 4, while result = 2 and result_pf04 = 4 returns 2.
        /// </summary>
        public int SaveMaterialMaster(MaterialMaster[] list)
        {
            DataTable dt = new DataTable();
            // The tax columns cgst, sgst and igst are strings, so no numeric check happens here.
            // Values are copied exactly as received, and the procedure's table type must also
            // declare these 16 columns in this order.
            dt.Columns.AddRange(new DataColumn[]{new DataColumn("material_no", typeof(string)),
                                                 new DataColumn("material_desc", typeof(string)),
                                                 new DataColumn("material_type", typeof(string)),
                                                 new DataColumn("material_grp", typeof(string)),
                                                 new DataColumn("material_grp_desc", typeof(string)),
                                                 new DataColumn("hsn_no", typeof(string)),
                                                 new DataColumn("cgst", typeof(string)),
                                                 new DataColumn("sgst", typeof(string)),
                                                 new DataColumn("igst", typeof(string)),
                                                 new DataColumn("field_1", typeof(string)),
                                                 new DataColumn("field_2", typeof(string)),
                                                 new DataColumn("field_3", typeof(string)),
                                                 new DataColumn("message_id", typeof(string)),
                                                 new DataColumn("status", typeof(string)),
                                                 new DataColumn("last_updated_date", typeof(DateTime)),
                                                 new DataColumn("division", typeof(string))
                                                });
            DataTable dt_pf04 = new DataTable();
            // Must stay column-for-column identical to dt, because both tables go to the same
            // procedure under @tbl_material_master.
            dt_pf04.Columns.AddRange(new DataColumn[]{new DataColumn("material_no", typeof(string)),
                                                 new DataColumn("material_desc", typeof(string)),
                                                 new DataColumn("material_type", typeof(string)),
                                                 new DataColumn("material_grp", typeof(string)),
                                                 new DataColumn("material_grp_desc", typeof(string)),
                                                 new DataColumn("hsn_no", typeof(string)),
                                                 new DataColumn("cgst", typeof(string)),
                                                 new DataColumn("sgst", typeof(string)),
                                                 new DataColumn("igst", typeof(string)),
                                                 new DataColumn("field_1", typeof(string)),
                                                 new DataColumn("field_2", typeof(string)),
                                                 new DataColumn("field_3", typeof(string)),
                                                 new DataColumn("message_id", typeof(string)),
                                                 new DataColumn("status", typeof(string)),
                                                 new DataColumn("last_updated_date", typeof(DateTime)),
                                                 new DataColumn("division", typeof(string))
                                                });
            int result = 0, result_pf04 = 0;
            foreach (var d in list)
            {
                DateTime updatedDate;
                // A null or badly formatted LastUpdatedDate is stored as DateTime.MinValue instead
                // of stopping the batch.
                DateTime.TryParseExact(d.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out updatedDate);
                // A null Division compares unequal to both constants, so such a record goes to dt
                // and Db. The Division value is also written to the last column of whichever table
                // receives the row.
                if(d.Division == Common.Common.PF04_Division_56 || d.Division == Common.Common.PF04_Division_57)
                {
                    // ADD_FILED1 to ADD_FILED3 fill field_1 to field_3. The positions must line up
                    // with the column list, because Rows.Add assigns by index.
                    dt_pf04.Rows.Add(new object[] { d.MaterialNo
                                                , d.MaterialDesc
                                                , d.MaterialType
                                                , d.MaterialGrp
                                                , d.MaterialGrpDesc
                                                , d.HSNNO
                                                , d.CGST
                                                , d.SGST
                                                , d.IGST
                                                , d.ADD_FILED1
                                                , d.ADD_FILED2
                                                , d.ADD_FILED3
                                                , d.MessageId
                                                , d.Status
                                                , updatedDate
                                                , d.Division   });
                }
                else
                {
                    dt.Rows.Add(new object[] { d.MaterialNo
                                                , d.MaterialDesc
                                                , d.MaterialType
                                                , d.MaterialGrp
                                                , d.MaterialGrpDesc
                                                , d.HSNNO
                                                , d.CGST
                                                , d.SGST
                                                , d.IGST
                                                , d.ADD_FILED1
                                                , d.ADD_FILED2
                                                , d.ADD_FILED3
                                                , d.MessageId
                                                , d.Status
                                                , updatedDate
                                                , d.Division   });
                }
                

            }

            // Both results are reset just before the calls. The declarations already set them to
            // zero, so a procedure that returns nothing positive leads to the zero comparison
            // below.
            result = 0;
            result_pf04 = 0;
            // Both calls run even when their table is empty, for example when every material
            // matched a PF04 division.
            result =  Db.BulkInstert2("usp_sap_material_master_ins_upd", dt, "@tbl_material_master", Common.Common.CmdTimeout);
            result_pf04 = DbPf04.BulkInstert2("usp_sap_material_master_ins_upd", dt_pf04, "@tbl_material_master", Common.Common.CmdTimeout);
            // A zero or negative Db result hands back the DbPf04 value, whatever that value is.
            if (result > 0)
                return result;
            else
                return result_pf04;
        }
        /// <summary>
        /// Routes each order-tracking record on DBFlag alone. Only the exact string "PF" selects
        /// dt_pf04 and DbPf04, so "pf", " PF" or null go to dt and Db. The 29 columns keep
        /// quantities and most dates as strings, and only last_updated_date is typed. The Db result
        /// is returned when positive, otherwise the DbPf04 result.
        /// </summary>
        public int SaveOrderTracking(OrderTracking[] list)
        {
            DataTable dt = new DataTable();
            // Twenty-nine columns whose order matches the Rows.Add arrays below. DBFlag decides
            // the target but is not itself stored in any column.
            dt.Columns.AddRange(new DataColumn[]{new DataColumn("sales_odr_no", typeof(string)),
                                                 new DataColumn("sales_item_no", typeof(string)),
                                                 new DataColumn("material_no", typeof(string)),
                                                 new DataColumn("material_desc", typeof(string)),
                                                 new DataColumn("order_status", typeof(string)),
                                                 new DataColumn("delivery_no", typeof(string)),
                                                 new DataColumn("delivery_item_no", typeof(string)),
                                                 new DataColumn("delivery_status", typeof(string)),
                                                 new DataColumn("invoice_qty", typeof(string)),
                                                 new DataColumn("so_created_date", typeof(string)),
                                                 new DataColumn("order_qty", typeof(string)),
                                                 new DataColumn("delieverd_qty", typeof(string)),
                                                 new DataColumn("dispatched_date", typeof(string)),
                                                 new DataColumn("transporter_name", typeof(string)),
                                                 new DataColumn("delivery_date", typeof(string)),
                                                 new DataColumn("invoice_date", typeof(string)),
                                                 new DataColumn("invoice_no", typeof(string)),
                                                 new DataColumn("invoice_status", typeof(string)),
                                                 new DataColumn("order_overall_status", typeof(string)),
                                                 new DataColumn("field_1", typeof(string)),
                                                 new DataColumn("field_2", typeof(string)),
                                                 new DataColumn("field_3", typeof(string)),
                                                 new DataColumn("message_id", typeof(string)),
                                                 new DataColumn("status", typeof(string)),
                                                 new DataColumn("last_updated_date", typeof(DateTime)),
                                                 new DataColumn("po_odr_no", typeof(string)),
                                                 new DataColumn("sold_to_party", typeof(string)),
                                                 new DataColumn("lr_no", typeof(string)),
                                                 new DataColumn("lr_date", typeof(string))
                                                });
            DataTable dt_pf04 = new DataTable();
            // Same 29 columns as dt, because both tables are passed to
            // usp_sap_order_status_ins_upd under @tbl_order_status.
            dt_pf04.Columns.AddRange(new DataColumn[] {new DataColumn("sales_odr_no", typeof(string)),
                                                 new DataColumn("sales_item_no", typeof(string)),
                                                 new DataColumn("material_no", typeof(string)),
                                                 new DataColumn("material_desc", typeof(string)),
                                                 new DataColumn("order_status", typeof(string)),
                                                 new DataColumn("delivery_no", typeof(string)),
                                                 new DataColumn("delivery_item_no", typeof(string)),
                                                 new DataColumn("delivery_status", typeof(string)),
                                                 new DataColumn("invoice_qty", typeof(string)),
                                                 new DataColumn("so_created_date", typeof(string)),
                                                 new DataColumn("order_qty", typeof(string)),
                                                 new DataColumn("delieverd_qty", typeof(string)),
                                                 new DataColumn("dispatched_date", typeof(string)),
                                                 new DataColumn("transporter_name", typeof(string)),
                                                 new DataColumn("delivery_date", typeof(string)),
                                                 new DataColumn("invoice_date", typeof(string)),
                                                 new DataColumn("invoice_no", typeof(string)),
                                                 new DataColumn("invoice_status", typeof(string)),
                                                 new DataColumn("order_overall_status", typeof(string)),
                                                 new DataColumn("field_1", typeof(string)),
                                                 new DataColumn("field_2", typeof(string)),
                                                 new DataColumn("field_3", typeof(string)),
                                                 new DataColumn("message_id", typeof(string)),
                                                 new DataColumn("status", typeof(string)),
                                                 new DataColumn("last_updated_date", typeof(DateTime)),
                                                 new DataColumn("po_odr_no", typeof(string)),
                                                 new DataColumn("sold_to_party", typeof(string)),
                                                 new DataColumn("lr_no", typeof(string)),
                                                 new DataColumn("lr_date", typeof(string))
                                                });
            int r1, r2;
            foreach (var d in list)
            {
                DateTime updatedDate;
                // On a failed parse updatedDate is DateTime.MinValue, and that value is still
                // written to last_updated_date.
                DateTime.TryParseExact(d.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out updatedDate);
                // The comparison is ordinal and case-sensitive. Unlike the division checks in the
                // other methods, this one uses a literal instead of a Common constant.
                if (d.DBFlag == "PF")
                {
                    // The last four values fill po_odr_no, sold_to_party, lr_no and lr_date, which
                    // are appended after last_updated_date and not grouped with the other order
                    // fields.
                    dt_pf04.Rows.Add(new object[] { d.SalesOrderNo
                                            , d.SalesItemNo
                                            , d.MaterialNo
                                            , d.MaterialDesc
                                            , d.OrderStatus
                                            , d.DeliveryNo
                                            , d.DeliveryItemNo
                                            , d.DeliveryStatus
                                            , d.InvoiceQty
                                            , d.SOCreatedDate
                                            , d.OrderQty
                                            , d.DelieverdQty
                                            , d.DispatchedDate
                                            , d.TransporterName
                                            , d.DeliveryDate
                                            , d.InvoiceDate
                                            , d.InvoiceNo
                                            , d.InvoiceStatus
                                            , d.OrderOverallStatus
                                            , d.AddField1
                                            , d.AddField2
                                            , d.AddField3
                                            , d.MessageId
                                            , d.Status
                                            , updatedDate
                                            , d.PurchageOrderNo
                                            , d.Sold_to_party
                                            , d.LRNumber
                                            , d.LRDate
                    });
                }
                else
                {
                    dt.Rows.Add(new object[] { d.SalesOrderNo
                                            , d.SalesItemNo
                                            , d.MaterialNo
                                            , d.MaterialDesc
                                            , d.OrderStatus
                                            , d.DeliveryNo
                                            , d.DeliveryItemNo
                                            , d.DeliveryStatus
                                            , d.InvoiceQty
                                            , d.SOCreatedDate
                                            , d.OrderQty
                                            , d.DelieverdQty
                                            , d.DispatchedDate
                                            , d.TransporterName
                                            , d.DeliveryDate
                                            , d.InvoiceDate
                                            , d.InvoiceNo
                                            , d.InvoiceStatus
                                            , d.OrderOverallStatus
                                            , d.AddField1
                                            , d.AddField2
                                            , d.AddField3
                                            , d.MessageId
                                            , d.Status
                                            , updatedDate
                                            , d.PurchageOrderNo
                                            , d.Sold_to_party
                                            , d.LRNumber
                                            , d.LRDate
                    });
                }
            }
            // The procedure is called with both tables, even when one of them has no rows.
            r1 = Db.BulkInstert2("usp_sap_order_status_ins_upd", dt, "@tbl_order_status", Common.Common.CmdTimeout);
            r2 = DbPf04.BulkInstert2("usp_sap_order_status_ins_upd", dt_pf04, "@tbl_order_status", Common.Common.CmdTimeout);
            // For example, r1 = 0 and r2 = 7 returns 7, while r1 = 3 and r2 = 7 returns 3.
            if(r1 > 0)
                return r1;
            else
                return r2;
        }
        /// <summary>
        /// Sends all cart lines in one structured parameter through Db.GetDataSet, unlike the
        /// BulkInstert2 calls, so the rows the procedure returns can be read back. Returns null
        /// when nothing comes back; otherwise returns one DealerCartResponse per row of the first
        /// result table, in row order. No rows are sent to DbPf04.
        /// </summary>
        public ECAT_CDMS_DealerCart_Response SaveDealerCart(ECAT_CDMS_DealerCart_Request request)
        {
            // Stays null unless the procedure returns at least one row, so callers must handle a
            // null response even when the call itself succeeded.
            ECAT_CDMS_DealerCart_Response response = null;
            DataTable dt = new DataTable();
            // All six columns are strings, cart_qty included, so the quantity is passed exactly as
            // received.
            dt.Columns.AddRange(new DataColumn[]{new DataColumn("dealer_code", typeof(string)),
                                                 new DataColumn("cart_no", typeof(string)),
                                                 new DataColumn("part_no", typeof(string)),
                                                 new DataColumn("part_desc", typeof(string)),
                                                 new DataColumn("cart_qty", typeof(string)),
                                                 new DataColumn("cart_date", typeof(string))
                                                });
            // request and request.Record are used directly, so both must be non-null. An empty
            // Record array produces an empty table, which is still sent.
            foreach (var d in request.Record)
            {
                dt.Rows.Add(new object[] { d.DealerCode
                                        , d.CartNo
                                        , d.PartNo
                                        , d.PartDesc
                                        , d.Quantity
                                        , d.CartDate });
            }
            DbParam[] dbParams = new DbParam[1];
            // SqlDbType.Structured passes dt as a table-valued parameter. The name
            // @tbl_dealer_cart must match the procedure's parameter name.
            dbParams[0] = new DbParam("@tbl_dealer_cart", dt, SqlDbType.Structured);
            DataSet ds = Db.GetDataSet("usp_ecat_dealer_cart_ins_upd", dbParams, Common.Common.CmdTimeout);
            // Each check guards the next: ds, then its table count, then the row count. Only with
            // at least one row in the first table is a response built.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                int i = 0;
                response = new ECAT_CDMS_DealerCart_Response();
                // The array is sized to the row count, and i moves through it in step with the
                // foreach, so slot i holds row i.
                response.Record = new DealerCartResponse[ds.Tables[0].Rows.Count];
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    response.Record[i] = new DealerCartResponse();
                    // These column names must be present in the result set, because the DataRow
                    // string indexer throws ArgumentException for an unknown column.
                    response.Record[i].DealerCode = Db.ToString(dr["dealer_code"]);
                    response.Record[i].CartNo = Db.ToString(dr["cart_no"]);
                    response.Record[i].PartNo = Db.ToString(dr["part_no"]);
                    response.Record[i].Status = Db.ToString(dr["status"]);
                    response.Record[i].Message = Db.ToString(dr["message"]);
                    i = i + 1;
                }

            }
            return response;
        }   
        /// <summary>
        /// Runs the spare-order procedure without parameters, using WebServiceTimeout instead of
        /// CmdTimeout, and maps each row of the first result table to a push record. po_ids is set
        /// from the first row of the second table. Returns null when there are no rows or when an
        /// exception is thrown before the list exists. Exceptions are logged, not rethrown.
        /// </summary>
        public System.Collections.Generic.List<SAP_SpareOrder_Push_Record> GetPurchaseOrdersForSAPPush(ref string po_ids)
        {
            System.Collections.Generic.List<SAP_SpareOrder_Push_Record> response = null;
            
            try
            {
                
                // A null parameter array is passed because the procedure takes no inputs.
                DataSet ds = Db.GetDataSet("usp_spr_get_spare_orders_for_sap_push", null, Common.Common.WebServiceTimeout);
                // When the first table is missing or empty, po_ids is not assigned, so the caller
                // keeps whatever value it passed in.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    response = new System.Collections.Generic.List<SAP_SpareOrder_Push_Record>();
                    
                    
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {                        
                        SAP_SpareOrder_Push_Record r = new SAP_SpareOrder_Push_Record();
                        // POId and POLId are converted to integers, and all other fields are read
                        // as strings, dates and quantities included.
                        r.POId = Db.ToInteger(dr["purchase_order_id"]);
                        r.POLId = Db.ToInteger(dr["trn_purchase_order_line_id"]);
                        r.BatchId = Db.ToString(dr["batch_id"]);
                        r.Consignee = Db.ToString(dr["consignee_code"]);
                        r.CreditFlag = Db.ToString(dr["credit_flag"]);
                        r.DealerCode = Db.ToString(dr["dealer_code"]);
                        r.DealerType = Db.ToString(dr["dealer_type"]);
                        r.OrderDate =Db.ToString(dr["order_date"]);
                        r.OrderType = Db.ToString(dr["order_type"]);
                        r.OrderNo = Db.ToString(dr["order_no"]);
                        r.PartNo = Db.ToString(dr["part_no"]);
                        r.PlantCode = Db.ToString(dr["plant_code"]);
                        r.ProductType = Db.ToString(dr["product_type"]);
                        r.Quantity = Db.ToString(dr["qty"]);
                        r.SalesOrg = Db.ToString(dr["sales_org"]);
                        r.Field1 = Db.ToString(dr["field_1"]);
                        r.Field2 = Db.ToString(dr["field_2"]);
                        r.Field3 = Db.ToString(dr["field_3"]);
                        // Column names here mix case (Division, DBFlag). DataRow lookup tries an
                        // exact match first and then a unique case-insensitive match.
                        r.Division = Db.ToString(dr["Division"]);
                        r.DBFlag = Db.ToString(dr["DBFlag"]);
                        response.Add(r);
                    }
                    // Read only after the first table has produced records. If the second table is
                    // absent or empty, the IndexOutOfRangeException is caught below, and the
                    // completed list is returned while po_ids keeps its incoming value.
                    po_ids = Db.ToString(ds.Tables[1].Rows[0]["po_ids"]);
                }
            }
            catch (Exception ex)
            {
                // Logs and continues to the return. response may be null, or may be a partly
                // filled list if a column lookup threw partway through the loop.
                log.Error("Error in SAP.GetPurchaseOrdersForSAPPush", ex);
            }
            return response;
        }
        /// <summary>
        /// Same pattern as GetPurchaseOrdersForSAPPush for vehicle records. It maps over fifty
        /// columns of the first table into SAP_AWDD_Push_Record and takes v_ids from the first row
        /// of the second table. Returns null when there is nothing to push, and logs any exception
        /// without rethrowing.
        /// </summary>
        public System.Collections.Generic.List<SAP_AWDD_Push_Record> GetAWDDForSAPPush(ref string v_ids)
        {
            System.Collections.Generic.List<SAP_AWDD_Push_Record> response = null;

            try
            {

                // Uses WebServiceTimeout and a null parameter array, like the purchase-order
                // reader.
                DataSet ds = Db.GetDataSet("usp_sal_get_awdd_for_sap_push", null, Common.Common.WebServiceTimeout);
                // With no rows, v_ids is left untouched and null is returned.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    response = new System.Collections.Generic.List<SAP_AWDD_Push_Record>();

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        SAP_AWDD_Push_Record r = new SAP_AWDD_Push_Record();
                        // VId is the only integer field here. The response records that
                        // SaveAWDDPushResponse accepts carry a VId that it writes into the int
                        // column v_id.
                        r.VId= Db.ToInteger(dr["mst_vehicle_id"]);
                        r.BatchId= Db.ToString(dr["batch_id"]);
                        r.SerialNo= Db.ToString(dr["serial_no"]);
                        r.EquipmentNo= Db.ToString(dr["equipment_no"]);
                        r.SalesOrg= Db.ToString(dr["sales_org"]);
                        r.DistChannel= Db.ToString(dr["dist_channel"]);
                        r.CustomerPONo = Db.ToString(dr["customer_po_no"]);
                        r.Installer= Db.ToString(dr["installer_name"]);
                        r.NotificationType= Db.ToString(dr["notification_type"]);
                        r.CustomerPODate= Db.ToString(dr["customer_po_date"]);
                        r.ReceivedDate= Db.ToString(dr["received_date"]);
                        r.CustomerType= Db.ToString(dr["customer_type"]);
                        r.EquipmentType= Db.ToString(dr["equipment_type"]);
                        r.DealerType= Db.ToString(dr["dealer_type"]);
                        r.DealerCode = Db.ToString(dr["dealer_code"]);
                        r.SalesOffice= Db.ToString(dr["sales_office"]);
                        r.WarrantyDate= Db.ToString(dr["warranty_date"]);
                        r.NotificationNo= Db.ToString(dr["notification_no"]);
                        r.District= Db.ToString(dr["district"]);
                        r.State= Db.ToString(dr["state"]);
                        r.Pincode= Db.ToString(dr["pincode"]);
                        // The land fields and those that follow are copied as plain strings, with
                        // no conversion or validation in this method.
                        r.SZLand= Db.ToString(dr["sz_land"]);
                        r.IRLand= Db.ToString(dr["ir_land"]);
                        r.OwnLand= Db.ToString(dr["own_land"]);
                        r.LSLand= Db.ToString(dr["ls_land"]);
                        r.Ind= Db.ToString(dr["ind"]);
                        r.CharVal= Db.ToString(dr["char_val"]);
                        r.Material= Db.ToString(dr["material"]);
                        r.ErrText= Db.ToString(dr["err_text"]);
                        r.Flag= Db.ToString(dr["flag"]);
                        r.Name1= Db.ToString(dr["name_1"]);
                        r.Name2= Db.ToString(dr["name_2"]);
                        r.Name3= Db.ToString(dr["name_3"]);
                        r.Name4= Db.ToString(dr["name_4"]);
                        r.Field1= Db.ToString(dr["field_1"]);
                        r.Field2= Db.ToString(dr["field_2"]);
                        r.Field3= Db.ToString(dr["field_3"]);
                        r.Division= Db.ToString(dr["Division"]);
                        r.sales_date= Db.ToString(dr["sales_date"]);
                        r.hsn_code= Db.ToString(dr["hsn_code"]);
                        // From CouponNo on, the column names use PascalCase. They are matched by
                        // the DataRow indexer, and a missing one throws and ends the loop through
                        // the catch below.
                        r.CouponNo = Db.ToString(dr["CouponNo"]);
                        r.SVCDate = Db.ToString(dr["SVCDate"]);
                        r.FailureKilometers = Db.ToString(dr["FailureKilometers"]);
                        r.ClaimNo = Db.ToString(dr["ClaimNo"]);
                        r.ClaimDate = Db.ToString(dr["ClaimDate"]);
                        r.ClaimAmount = Db.ToString(dr["ClaimAmount"]);
                        r.AmountinLocalCurrency = Db.ToString(dr["AmountinLocalCurrency"]);
                        r.TaxRate = Db.ToString(dr["TaxRate"]);
                        r.Plant = Db.ToString(dr["Plant"]);
                        r.TaxInvoiceNo = Db.ToString(dr["TaxInvoiceNo"]);
                        r.TaxInvoiceDate = Db.ToString(dr["TaxInvoiceDate"]);
                        r.CouponType = Db.ToString(dr["CouponType"]);
                        r.SubCouponType = Db.ToString(dr["SubCouponType"]);
                        r.IPCategory = Db.ToString(dr["IPCategory"]);
                        r.CustomerNo = Db.ToString(dr["CustomerNo"]);
                        // DBFlag is read here too. SaveAWDDPushResponse and SaveOrderTracking
                        // compare DBFlag with "PF" to choose DbPf04.
                        r.DBFlag = Db.ToString(dr["DBFlag"]);
                        response.Add(r);
                    }
                    // Same second-table rule as po_ids: a missing second table is caught, and
                    // v_ids keeps the caller's value while the built list is still returned.
                    v_ids = Db.ToString(ds.Tables[1].Rows[0]["v_ids"]);
                }
            }
            catch (Exception ex)
            {
                // The list returned after this point can hold only the records mapped before the
                // exception.
                log.Error("Error in SAP.GetAWDDForSAPPush", ex);
            }
            return response;
        }

        /// <summary>
        /// Splits response records by DBFlag: exactly "PF" goes to _tbpf04 and everything else to
        /// _tb. The procedure is called on Db and on DbPf04, each with the same v_ids string and
        /// its own table, and the "result" column of the first returned row is read from each. The
        /// Db value is returned when positive, otherwise the DbPf04 value.
        /// </summary>
        public int SaveAWDDPushResponse(SAP_AWDD_Response_Record[] list, string v_ids)
        {
            // Both stay zero when their procedure returns no rows, which is why zero ends up
            // deciding the choice at the end.
            int result = 0, result_pf04 = 0;
            // temp table type for MST
            DataTable _tb = new DataTable();
            // v_id is an int column, so each r.VId must convert to int when the row is added. The
            // other ten columns hold the response fields as strings.
            _tb.Columns.AddRange(new DataColumn[]{new DataColumn("v_id", typeof(int)),
                                                 new DataColumn("sap_msg_id", typeof(string)),
                                                 new DataColumn("sap_sernr", typeof(string)),
                                                 new DataColumn("sap_kunnr", typeof(string)),
                                                 new DataColumn("sap_matnr", typeof(string)),
                                                 new DataColumn("sap_qmart", typeof(string)),
                                                 new DataColumn("sap_msg", typeof(string)),
                                                 new DataColumn("sap_flag", typeof(string)),
                                                 new DataColumn("sap_field_1", typeof(string)),
                                                 new DataColumn("sap_field_2", typeof(string)),
                                                 new DataColumn("sap_field_3", typeof(string))
                                                });
            DataTable _tbpf04 = new DataTable();
            // Must match _tb column for column, because both tables go to
            // usp_mst_vehicle_sap_push_upd as @tbl_awdd.
            _tbpf04.Columns.AddRange(new DataColumn[]{new DataColumn("v_id", typeof(int)),
                                                 new DataColumn("sap_msg_id", typeof(string)),
                                                 new DataColumn("sap_sernr", typeof(string)),
                                                 new DataColumn("sap_kunnr", typeof(string)),
                                                 new DataColumn("sap_matnr", typeof(string)),
                                                 new DataColumn("sap_qmart", typeof(string)),
                                                 new DataColumn("sap_msg", typeof(string)),
                                                 new DataColumn("sap_flag", typeof(string)),
                                                 new DataColumn("sap_field_1", typeof(string)),
                                                 new DataColumn("sap_field_2", typeof(string)),
                                                 new DataColumn("sap_field_3", typeof(string))
                                                });
            // list is enumerated directly, so it must be non-null. An empty list still leads to
            // both procedure calls with empty tables.
            foreach (SAP_AWDD_Response_Record r in list)
            {
                // Ordinal, case-sensitive match on "PF". A null DBFlag sends the record to _tb.
                if (r.DBFlag == "PF")
                {
                    // Eleven values matching the eleven columns in order, with VId first for the
                    // int column.
                    _tbpf04.Rows.Add(new object[] {
                    r.VId, r.MsgId, r.SERNR, r.KUNNR, r.MATNR, r.QMART, r.Message, r.Flag, r.Field1, r.Field2, r.Field3
                });
                }
                else
                {
                    _tb.Rows.Add(new object[] {
                    r.VId, r.MsgId, r.SERNR, r.KUNNR, r.MATNR, r.QMART, r.Message, r.Flag, r.Field1, r.Field2, r.Field3
                });
                }
                
            }
            #region MST
            DbParam[] dbParams = new DbParam[2];
            // The whole v_ids string goes to both procedure calls unchanged. It is not split by
            // DBFlag the way the records are.
            dbParams[0] = new DbParam("@v_ids", v_ids, SqlDbType.VarChar);
            dbParams[1] = new DbParam("@tbl_awdd", _tb, SqlDbType.Structured);
            // Uses the GetDataSet overload without a timeout argument, unlike the other calls in
            // this class.
            DataSet ds = Db.GetDataSet("usp_mst_vehicle_sap_push_upd", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Reads the first row only. Any further rows the procedure returns are ignored.
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }
            #endregion
            #region PF04
            DbParam[] dbParams_new = new DbParam[2];
            dbParams_new[0] = new DbParam("@v_ids", v_ids, SqlDbType.VarChar);
            dbParams_new[1] = new DbParam("@tbl_awdd", _tbpf04, SqlDbType.Structured);
            // Same procedure name, same parameter names and same v_ids against DbPf04, with only
            // the table contents differing.
            DataSet ds_pf04 = DbPf04.GetDataSet("usp_mst_vehicle_sap_push_upd", dbParams_new);
            if (ds_pf04 != null && ds_pf04.Tables.Count > 0 && ds_pf04.Tables[0].Rows.Count > 0)
            {
                // If DbPf04 returns no rows, result_pf04 stays zero.
                result_pf04 = Db.ToInteger(ds_pf04.Tables[0].Rows[0]["result"]);
            }
            #endregion
            // For example, result = 0 and result_pf04 = 2 returns 2, while result = 1 returns 1
            // whatever result_pf04 holds.
            if (result > 0)
                return result;
            else
                return result_pf04;
        }
    }
}
