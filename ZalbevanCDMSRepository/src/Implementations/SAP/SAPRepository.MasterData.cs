/*
 * Turns batches of SAP master-data records into DataTables and hands each table, with a stored
 * procedure name and a table parameter name, to a BulkInstert2 call on one of two database
 * objects, Db or DbPf04. Model, part-plant and price records are split row by row: rows whose
 * division value matches either of two PF04 division constants go to a second table sent through
 * DbPf04, and all others go to a table sent through Db. Opening balances go only through Db. In
 * every method only last_updated_date is converted, from text in the FullDateDB format, and all
 * other fields are copied as strings.
 */
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : ISAPRepository
    {
        /// <summary>
        /// Both bulk calls run on every invocation, even when a table has no rows, and the Db call
        /// runs first. The result is the Db count when it is positive, otherwise the DbPf04 count.
        /// </summary>
        public int SaveModelMaster(ModelMasterIO[] list)
        {
            DataTable table = new DataTable();
            // Rows.Add fills columns by position, so the order of these columns must match the
            // argument order at the Add calls below, and table2 must keep the same layout.
            table.Columns.AddRange(new DataColumn[] { new DataColumn("pk_model_code", typeof(string)),
                new DataColumn("model_name", typeof(string)), new DataColumn("division", typeof(string)),
                new DataColumn("field_1", typeof(string)), new DataColumn("field_2", typeof(string)),
                new DataColumn("field_3", typeof(string)), new DataColumn("message_id", typeof(string)), new DataColumn("status", typeof(string)),
                 new DataColumn("last_updated_date", typeof(DateTime))
                });
            DataTable table2 = new DataTable();
            table2.Columns.AddRange(new DataColumn[] { new DataColumn("pk_model_code", typeof(string)),
                new DataColumn("model_name", typeof(string)), new DataColumn("division", typeof(string)),
                new DataColumn("field_1", typeof(string)), new DataColumn("field_2", typeof(string)),
                new DataColumn("field_3", typeof(string)), new DataColumn("message_id", typeof(string)), new DataColumn("status", typeof(string)),
                 new DataColumn("last_updated_date", typeof(DateTime))
                });
            foreach (ModelMasterIO ro in list)
            {
                DateTime LastUpdatedDate;
                // The parse result is not checked. If the text is null or does not match
                // FullDateDB, TryParseExact leaves LastUpdatedDate as DateTime.MinValue, and that
                // value is written to the row.
                DateTime.TryParseExact(ro.LastUpdatedDate, new[] { Common.Common.FullDateDB },
                                              CultureInfo.InvariantCulture, DateTimeStyles.None, out LastUpdatedDate);
                // A Division equal to either PF04 constant sends the row to table2 for DbPf04;
                // anything else, including a null Division, lands in table for Db. A null list
                // throws at the foreach, while an empty list yields two empty tables that are
                // still sent.
                if (ro.Division == Common.Common.PF04_Division_56 || ro.Division == Common.Common.PF04_Division_57)
                {
                    table2.Rows.Add(ro.PKModelCode, ro.ModelName, ro.Division, ro.AddField1, ro.AddField2, ro.AddField3, ro.MessageId, ro.Status, LastUpdatedDate);
                }
                else
                {

                    table.Rows.Add(ro.PKModelCode, ro.ModelName, ro.Division, ro.AddField1, ro.AddField2, ro.AddField3, ro.MessageId, ro.Status, LastUpdatedDate);
                }
            }
            int res = 0;
            int res2 = 0;
            res = Db.BulkInstert2("usp_sap_model_master_ins_upd", table, "@tbl_model_master", Common.Common.CmdTimeout);
            res2 = DbPf04.BulkInstert2("usp_sap_model_master_ins_upd", table2, "@tbl_model_master", Common.Common.CmdTimeout);
            // Example: res 3 and res2 7 returns 3, and the DbPf04 count is not reported. Res 0 and
            // res2 7 returns 7, and a negative res also falls through to res2.
            if (res > 0)
            {
                return res;
            }
            else
            {
                return res2;
            }


        }
        /// <summary>
        /// Sends every record through Db with no division split, so it returns that single call's
        /// result directly.
        /// </summary>
        public int SaveOpeningBalance(OpeningBalance[] list)
        {
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] { new DataColumn("dealer_code", typeof(string)),
                new DataColumn("cur_month", typeof(string)), new DataColumn("cur_balance", typeof(string)),
                new DataColumn("prev_month", typeof(string)), new DataColumn("prev_balance", typeof(string)),
                new DataColumn("ord_type", typeof(string)), new DataColumn("crdt_ctrl_area", typeof(string)),
                new DataColumn("field_1", typeof(string)), new DataColumn("field_2", typeof(string)),
                new DataColumn("field_3", typeof(string)), new DataColumn("message_id", typeof(string)),
                new DataColumn("status", typeof(string)), new DataColumn("last_updated_date", typeof(DateTime))
                });
            foreach (OpeningBalance ro in list)
            {
                DateTime LastUpdatedDate;
                // Same unchecked parse as in SaveModelMaster: a date that does not match is stored
                // as DateTime.MinValue.
                DateTime.TryParseExact(ro.LastUpdatedDate, new[] { Common.Common.FullDateDB },
                                              CultureInfo.InvariantCulture, DateTimeStyles.None, out LastUpdatedDate);
                // Months and balances are passed as the strings received, matching the string
                // columns declared above; no numeric conversion happens in this method.
                table.Rows.Add(ro.DealerCode, ro.CurMonth, ro.CurBalance, ro.PrevMonth, ro.PrevBalance,
                    ro.OrdType, ro.CrdtCtrlArea, ro.AddField1, ro.AddField2, ro.AddField3, ro.MessageId,
                    ro.Status, LastUpdatedDate);
            }

            return Db.BulkInstert2("usp_sap_opening_balance_ins_upd", table, "@tbl_opening_balance", Common.Common.CmdTimeout);
        }
        /// <summary>
        /// Follows the same two-table split as SaveModelMaster, keyed on Division, with
        /// usp_sap_part_plant_map_ins_upd called on both database objects.
        /// </summary>
        public int SavePartPlantMap(PartPlantMap[] list)
        {
            DataTable table = new DataTable();
            table.Columns.AddRange(new DataColumn[] { new DataColumn("part_no", typeof(string)),
                new DataColumn("division", typeof(string)), new DataColumn("plant_code", typeof(string)),
                new DataColumn("part_status", typeof(string)), new DataColumn("hsn_code", typeof(string)),
                new DataColumn("material_type", typeof(string)), new DataColumn("field_1", typeof(string)),
                new DataColumn("field_2", typeof(string)), new DataColumn("field_3", typeof(string)),
                new DataColumn("message_id", typeof(string)), new DataColumn("status", typeof(string)),
                new DataColumn("last_updated_date", typeof(DateTime))
                });
            DataTable table2 = new DataTable();
            table2.Columns.AddRange(new DataColumn[] { new DataColumn("part_no", typeof(string)),
                new DataColumn("division", typeof(string)), new DataColumn("plant_code", typeof(string)),
                new DataColumn("part_status", typeof(string)), new DataColumn("hsn_code", typeof(string)),
                new DataColumn("material_type", typeof(string)), new DataColumn("field_1", typeof(string)),
                new DataColumn("field_2", typeof(string)), new DataColumn("field_3", typeof(string)),
                new DataColumn("message_id", typeof(string)), new DataColumn("status", typeof(string)),
                new DataColumn("last_updated_date", typeof(DateTime))
                });
            foreach (PartPlantMap ro in list)
            {
                DateTime LastUpdatedDate;
                DateTime.TryParseExact(ro.LastUpdatedDate, new[] { Common.Common.FullDateDB },
                                              CultureInfo.InvariantCulture, DateTimeStyles.None, out LastUpdatedDate);
                if (ro.Division == Common.Common.PF04_Division_56 || ro.Division == Common.Common.PF04_Division_57)
                {
                    // HSNNo fills the hsn_code column and Part_Status fills part_status. Because
                    // the mapping is positional, a reordered column list would shift these values
                    // into the wrong columns without an error for same-typed columns.
                    table2.Rows.Add(ro.PartNo, ro.Division, ro.PlantCode, ro.Part_Status, ro.HSNNo, ro.MaterialType, ro.AddField1, ro.AddField2, ro.AddField3, ro.MessageId, ro.Status, LastUpdatedDate);
                }
                else
                {
                    table.Rows.Add(ro.PartNo, ro.Division, ro.PlantCode, ro.Part_Status, ro.HSNNo, ro.MaterialType, ro.AddField1, ro.AddField2, ro.AddField3, ro.MessageId, ro.Status, LastUpdatedDate);
                }
            }
            int res = 0;
            int res2 = 0;
            res = Db.BulkInstert2("usp_sap_part_plant_map_ins_upd", table, "@tbl_part_plant_map", Common.Common.CmdTimeout);
            res2 = DbPf04.BulkInstert2("usp_sap_part_plant_map_ins_upd", table2, "@tbl_part_plant_map", Common.Common.CmdTimeout);
            // Same choice as in SaveModelMaster: a positive Db result wins, and the DbPf04 result
            // is returned only when the Db result is zero or less.
            if (res > 0)
            {
                return res;
            }
            else
            {
                return res2;
            }

        }
        /// <summary>
        /// Unlike the other split methods, price rows are routed by AddField2 rather than a
        /// division property, so a row reaches DbPf04 only when its AddField2 holds one of the two
        /// PF04 division constants.
        /// </summary>
        public int SavePriceMaster(PriceMasterIO[] list)
        {
            int res = 0;
            int res2 = 0;
            DataTable table = new DataTable();
            // Validity dates and price are string columns, so only last_updated_date is parsed;
            // the validity dates are stored exactly as received.
            table.Columns.AddRange(new DataColumn[] { new DataColumn("condition_type", typeof(string)),
                new DataColumn("part_no", typeof(string)), new DataColumn("part_desc", typeof(string)),
                new DataColumn("valid_start_date", typeof(string)), new DataColumn("valid_end_date", typeof(string)),
                new DataColumn("price", typeof(string)), new DataColumn("field_1", typeof(string)),
                new DataColumn("field_2", typeof(string)), new DataColumn("field_3", typeof(string)),
                new DataColumn("message_id", typeof(string)), new DataColumn("status", typeof(string)),
                new DataColumn("last_updated_date", typeof(DateTime))
                });
            DataTable table2 = new DataTable();
            table2.Columns.AddRange(new DataColumn[] { new DataColumn("condition_type", typeof(string)),
                new DataColumn("part_no", typeof(string)), new DataColumn("part_desc", typeof(string)),
                new DataColumn("valid_start_date", typeof(string)), new DataColumn("valid_end_date", typeof(string)),
                new DataColumn("price", typeof(string)), new DataColumn("field_1", typeof(string)),
                new DataColumn("field_2", typeof(string)), new DataColumn("field_3", typeof(string)),
                new DataColumn("message_id", typeof(string)), new DataColumn("status", typeof(string)),
                new DataColumn("last_updated_date", typeof(DateTime))
                });
            foreach (PriceMasterIO ro in list)
            {
                DateTime LastUpdatedDate;
                DateTime.TryParseExact(ro.LastUpdatedDate, new[] { Common.Common.FullDateDB },
                                              CultureInfo.InvariantCulture, DateTimeStyles.None, out LastUpdatedDate);
                if (ro.AddField2 == Common.Common.PF04_Division_56 || ro.AddField2 == Common.Common.PF04_Division_57)
                {
                    table2.Rows.Add(ro.Conditiontype, ro.PartNo, ro.PartDesc, ro.ValidStartDate, ro.ValidEndDate, ro.Price, ro.AddField1, ro.AddField2, ro.AddField3, ro.MessageId, ro.Status, LastUpdatedDate);
                }
                else
                {
                    table.Rows.Add(ro.Conditiontype, ro.PartNo, ro.PartDesc, ro.ValidStartDate, ro.ValidEndDate, ro.Price, ro.AddField1, ro.AddField2, ro.AddField3,
                     ro.MessageId, ro.Status, LastUpdatedDate);
                }
            }
            // Both tables are sent even if one is empty. The return rule below is the same as in
            // SaveModelMaster.
            res = Db.BulkInstert2("usp_sap_price_master_ins_upd", table, "@tbl_price_master", Common.Common.CmdTimeout);
            res2 = DbPf04.BulkInstert2("usp_sap_price_master_ins_upd", table2, "@tbl_price_master", Common.Common.CmdTimeout);
            if (res > 0)
            {
                return res;
            }
            else
            {
                return res2;
            }
        }
    }
}
