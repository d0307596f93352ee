/*
 * Copies arrays of incoming master and transaction records into ADO.NET DataTables and hands each
 * table to a stored procedure for insert or update. Every save method builds two tables with
 * identical columns and routes each record to one of them. Most methods route on a division value;
 * sales orders route on a flag. The first table goes through the Db handle and the second through
 * the DbPf04 handle, and both calls are made even when a table has no rows. Date strings are
 * parsed with exact formats under the invariant culture, and several columns fall back to a parsed
 * Common.Common.MinDate when parsing fails. Each method returns the Db result when it is positive
 * and the DbPf04 result otherwise.
 */
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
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
        /// Splits tractor master records between two tables, bulk-saves both through
        /// usp_sap_tractor_mst_ins_upd, and returns the first positive result. A null list throws
        /// in the foreach, while an empty array sends two empty tables.
        /// </summary>
        public int SaveTractorMaster(TractorMaster[] list)
        {
            // prepare datatable to save data in SQL
            DataTable dtTractorMas = new DataTable();
            // Second table for records whose AddField2 matches either PF04 division constant; its
            // columns must stay identical in name, type and order to dtTractorMas.
            DataTable dtTractorMasPF04 = new DataTable();
            // Columns without a type default to string, so numeric-looking values are stored as
            // text; only excise_date and last_updated_date are typed DateTime. The order here must
            // match the value order in both Rows.Add calls below, because rows are filled by
            // position.
            dtTractorMas.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("tractor_sr_no"),
                new DataColumn("veh_part_no") ,
                new DataColumn("eng_no") ,
                new DataColumn("plant_code") ,
                new DataColumn("mfg_year") ,
                new DataColumn("mfg_mon") ,
                new DataColumn("excise_gatepass_no") ,
                new DataColumn("excise_date", typeof(DateTime)) ,
                new DataColumn("dealer_code") ,
                new DataColumn("billed_to_party") ,
                new DataColumn("chasis_no") ,
                new DataColumn("service_cupn_amt") ,
                new DataColumn("key_no") ,
                new DataColumn("colour") ,
                new DataColumn("ndp") ,
                new DataColumn("excise_duty") ,
                new DataColumn("cst_vat") ,
                new DataColumn("field_1") ,
                new DataColumn("field_2") ,
                new DataColumn("field_3"),
                new DataColumn("hsn_code"),
                new DataColumn("cgst"),
                new DataColumn("sgst"),
                new DataColumn("igst"),
                new DataColumn("message_id") ,
                new DataColumn("status") ,
                new DataColumn("last_updated_date",typeof(DateTime))
            });
            // Same column list as above; a column added to one table has to be added to the other
            // and to both Rows.Add arrays.
            dtTractorMasPF04.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("tractor_sr_no"),
                new DataColumn("veh_part_no") ,
                new DataColumn("eng_no") ,
                new DataColumn("plant_code") ,
                new DataColumn("mfg_year") ,
                new DataColumn("mfg_mon") ,
                new DataColumn("excise_gatepass_no") ,
                new DataColumn("excise_date", typeof(DateTime)) ,
                new DataColumn("dealer_code") ,
                new DataColumn("billed_to_party") ,
                new DataColumn("chasis_no") ,
                new DataColumn("service_cupn_amt") ,
                new DataColumn("key_no") ,
                new DataColumn("colour") ,
                new DataColumn("ndp") ,
                new DataColumn("excise_duty") ,
                new DataColumn("cst_vat") ,
                new DataColumn("field_1") ,
                new DataColumn("field_2") ,
                new DataColumn("field_3"),
                new DataColumn("hsn_code"),
                new DataColumn("cgst"),
                new DataColumn("sgst"),
                new DataColumn("igst"),
                new DataColumn("message_id") ,
                new DataColumn("status") ,
                new DataColumn("last_updated_date",typeof(DateTime))
            });


            // Each record produces exactly one row, in one of the two tables, so the two row
            // counts together equal list.Length.
            foreach (TractorMaster tm in list)
            {
                DateTime dtOut;
                DateTime dtSqlOut;
                // Parses the fallback date, used when a record's own date cannot be parsed. The
                // TryParseExact result is ignored, and the same value is parsed again on every
                // iteration.
                DateTime.TryParseExact(Common.Common.MinDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtSqlOut);
                // ExciseDate uses the DBDate format and LastUpdatedDate uses FullDateDB. When
                // parsing fails, the out value is DateTime.MinValue, which the ternaries below
                // detect.
                DateTime.TryParseExact(tm.ExciseDate, new string[] { Common.Common.DBDate }, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtOut);
                DateTime lastDateTime;
                DateTime.TryParseExact(tm.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastDateTime);
                // Only AddField2 decides the destination: equal to either PF04 division constant
                // sends the row to dtTractorMasPF04, and any other value, including null, sends it
                // to dtTractorMas.
                if (tm.AddField2 == Common.Common.PF04_Division_56 || tm.AddField2 == Common.Common.PF04_Division_57)
                {
                    // Values are listed in column order. For example, an ExciseDate that fails to
                    // parse yields DateTime.MinValue, so the excise_date cell receives dtSqlOut
                    // instead.
                    dtTractorMasPF04.Rows.Add(new object[] {
                        tm.TractorSrNo,
                        tm.VehPartNo,
                        tm.EngNo,
                        tm.PlantCode,
                        tm.MfgYear,
                        tm.MfgMon,
                        tm.ExciseGatePassNo,
                        dtOut==DateTime.MinValue ? dtSqlOut : dtOut,
                        tm.DealerCode,
                        tm.BilledToParty,
                        tm.ChassisNo,
                        tm.ServiceCupnAmt,
                        tm.KeyNo,
                        tm.Colour,
                        tm.NDP,
                        tm.ExciseDuty,
                        tm.CstVat,
                        tm.AddField1,
                        tm.AddField2,
                        tm.AddField3,
                        tm.HSNNo ,
                        tm.CGST,
                        tm.SGST,
                        tm.IGST,
                        tm.MessageId,
                        tm.Status,
                        lastDateTime==DateTime.MinValue?dtSqlOut:lastDateTime
                    });
                }
                else
                {
                    // Same row layout as the PF04 branch; keep both arrays in step when columns
                    // change.
                    dtTractorMas.Rows.Add(new object[] {
                        tm.TractorSrNo,
                        tm.VehPartNo,
                        tm.EngNo,
                        tm.PlantCode,
                        tm.MfgYear,
                        tm.MfgMon,
                        tm.ExciseGatePassNo,
                        dtOut==DateTime.MinValue ? dtSqlOut : dtOut,
                        tm.DealerCode,
                        tm.BilledToParty,
                        tm.ChassisNo,
                        tm.ServiceCupnAmt,
                        tm.KeyNo,
                        tm.Colour,
                        tm.NDP,
                        tm.ExciseDuty,
                        tm.CstVat,
                        tm.AddField1,
                        tm.AddField2,
                        tm.AddField3,
                        tm.HSNNo ,
                        tm.CGST,
                        tm.SGST,
                        tm.IGST,
                        tm.MessageId,
                        tm.Status,
                        lastDateTime==DateTime.MinValue?dtSqlOut:lastDateTime
                    });
                }
            }
            int resMNT = 0, resPF04 = 0;
            // The Db handle saves the non-PF04 table and DbPf04 saves the PF04 table, with the
            // same procedure name, table name and CmdTimeout. The Db call runs first, and the
            // DbPf04 call follows unconditionally.
            resMNT = Db.BulkInstert2("usp_sap_tractor_mst_ins_upd", dtTractorMas, "tbl_tractor_master", Common.Common.CmdTimeout);
            resPF04 = DbPf04.BulkInstert2("usp_sap_tractor_mst_ins_upd", dtTractorMasPF04, "tbl_tractor_master", Common.Common.CmdTimeout);
            // A positive Db result wins; otherwise the DbPf04 result is returned. For example, 0
            // and 4 gives 4, 7 and 0 gives 7, and -1 and 0 gives 0.
            return resMNT > 0 ? resMNT : resPF04;
        }
        /// <summary>
        /// Splits tractor-invoice mappings by AddField2, sends each table as a structured parameter
        /// to usp_sap_tractor_invoice_map_ins_upd, and may send an email per database from the
        /// second result table. Returns the Db result if positive, else the DbPf04 result.
        /// </summary>
        public int SaveTractorInvoiceMap(TractorInvoiceMapIO[] list)
        {
            int result = 0;
            // Apart from last_updated_date, every column here is untyped (string), including
            // dates, quantity and values, so the record's strings are passed through without
            // parsing.
            DataTable dtTractorInvoiceMap = new DataTable();
            DataTable dtTractorInvoiceMapPF04 = new DataTable();
            // prepare datatable to save data in SQL
            dtTractorInvoiceMap.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("invoice_no"),
                new DataColumn("quantity"),
                new DataColumn("order_no"),
                new DataColumn("purch_date"),
                new DataColumn("sap_odr_no"),
                new DataColumn("sales_date"),
                new DataColumn("delivery_no"),
                new DataColumn("delivery_date") ,
                new DataColumn("net_value"),
                new DataColumn("gross_value"),
                new DataColumn("model_code"),
                new DataColumn("chasis_no"),
                new DataColumn("mfg_year"),
                new DataColumn("mfg_month"),
                new DataColumn("colour"),
                new DataColumn("bill_type"),
                new DataColumn("invoice_date"),
                new DataColumn("dealer_code"),
                new DataColumn("field_1"),
                new DataColumn("field_2"),
                new DataColumn("field_3"),
                new DataColumn("message_id"),
                new DataColumn("status") ,
                new DataColumn("last_updated_date",typeof(DateTime)),
                  new DataColumn("CAN_FLAG"),
                new DataColumn("CAN_Invoice")
            });
            // Mirror of dtTractorInvoiceMap with the same column order; the last column name
            // differs only in letter case.
            dtTractorInvoiceMapPF04.Columns.AddRange(new DataColumn[] {
                new DataColumn("invoice_no"),
                new DataColumn("quantity"),
                new DataColumn("order_no"),
                new DataColumn("purch_date"),
                new DataColumn("sap_odr_no"),
                new DataColumn("sales_date"),
                new DataColumn("delivery_no"),
                new DataColumn("delivery_date") ,
                new DataColumn("net_value"),
                new DataColumn("gross_value"),
                new DataColumn("model_code"),
                new DataColumn("chasis_no"),
                new DataColumn("mfg_year"),
                new DataColumn("mfg_month"),
                new DataColumn("colour"),
                new DataColumn("bill_type"),
                new DataColumn("invoice_date"),
                new DataColumn("dealer_code"),
                new DataColumn("field_1"),
                new DataColumn("field_2"),
                new DataColumn("field_3"),
                new DataColumn("message_id"),
                new DataColumn("status") ,
                new DataColumn("last_updated_date",typeof(DateTime)),
                  new DataColumn("CAN_FLAG"),
                new DataColumn("can_invoice")});
            foreach (TractorInvoiceMapIO tim in list)
            {
                DateTime lastDateTime;
                // Only LastUpdatedDate is parsed here. Unlike the other methods, a failed parse is
                // not replaced by MinDate, so DateTime.MinValue goes into the row as it is.
                DateTime.TryParseExact(tim.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastDateTime);
                // Same division test as SaveTractorMaster: a match with either PF04 constant
                // selects the PF04 table.
                if (tim.AddField2 == Common.Common.PF04_Division_56 || tim.AddField2 == Common.Common.PF04_Division_57)
                {
                    // Values follow the column order above, ending with lastDateTime, CAN_FLAG and
                    // CAN_Invoice.
                    dtTractorInvoiceMapPF04.Rows.Add(new object[] {
                        tim.InvoiceNo,
                        tim.Quantity,
                        tim.OrderNo,
                        tim.PurchDate,
                        tim.SAPOdrNo,
                        tim.SalesDate,
                        tim.DeliveryNo,
                        tim.DeliveryDate,
                        tim.NetValue,
                        tim.GrossValue,
                        tim.ModelCode,
                        tim.ChassisNo,
                        tim.MfgYr,
                        tim.MfgMnth,
                        tim.Colour,
                        tim.BillType,
                        tim.InvoiceDate,
                        tim.DealerCode,
                        tim.AddField1,
                        tim.AddField2,
                        tim.AddField3,
                        tim.MessageId,
                        tim.Status,
                        lastDateTime,
                          tim.CAN_FLAG,
                          tim.CAN_Invoice
                    });
                }
                else
                {
                    // Identical row layout to the PF04 branch, written to the table sent through
                    // Db.
                    dtTractorInvoiceMap.Rows.Add(new object[] {
                        tim.InvoiceNo,
                        tim.Quantity,
                        tim.OrderNo,
                        tim.PurchDate,
                        tim.SAPOdrNo,
                        tim.SalesDate,
                        tim.DeliveryNo,
                        tim.DeliveryDate,
                        tim.NetValue,
                        tim.GrossValue,
                        tim.ModelCode,
                        tim.ChassisNo,
                        tim.MfgYr,
                        tim.MfgMnth,
                        tim.Colour,
                        tim.BillType,
                        tim.InvoiceDate,
                        tim.DealerCode,
                        tim.AddField1,
                        tim.AddField2,
                        tim.AddField3,
                        tim.MessageId,
                        tim.Status,
                        lastDateTime,
                          tim.CAN_FLAG,
                          tim.CAN_Invoice
                    });
                }
            }
            int resMNT = 0, resPF04 = 0;
            // Both procedure calls finish before either DataSet is inspected, so any email for the
            // Db result is sent only after the DbPf04 save has run.
            DataSet objdbresult = Db.GetDataSet("usp_sap_tractor_invoice_map_ins_upd", new DbParam("@tbl_tractor_invoice_map", dtTractorInvoiceMap, SqlDbType.Structured));
            DataSet objDbResultPF04 = DbPf04.GetDataSet("usp_sap_tractor_invoice_map_ins_upd", new DbParam("@tbl_tractor_invoice_map", dtTractorInvoiceMapPF04, SqlDbType.Structured));
            // Reads a "result" column from the first row of the first table; if the DataSet is
            // null or has no rows, resMNT stays 0 and no email is attempted.
            if (objdbresult != null && objdbresult.Tables.Count > 0 && objdbresult.Tables[0].Rows.Count > 0)
            {
                resMNT = Db.ToInteger(objdbresult.Tables[0].Rows[0]["result"]);
                // A second result table signals an email: its first row supplies chasis_no, the
                // recipients, subject and content.
                if (objdbresult != null && objdbresult.Tables.Count > 1 && objdbresult.Tables[1].Rows.Count > 0)
                {
                    string chasis_no = Db.ToString(objdbresult.Tables[1].Rows[0]["chasis_no"]);
                    // The email is skipped when chasis_no is empty or null, even if the second
                    // table has a row.
                    if (chasis_no != "" && chasis_no != null)
                    {
                        // Only the To, CC, BCC, subject and content columns are filled; the three
                        // empty-string arguments stay blank for every call here.
                        EmailUtility.SendSpdEmail(Convert.ToString(objdbresult.Tables[1].Rows[0]["ToEmail"]), Convert.ToString(objdbresult.Tables[1].Rows[0]["CCMEmail"]), Convert.ToString(objdbresult.Tables[1].Rows[0]["BCCMEmail"]), "", "", "", Convert.ToString(objdbresult.Tables[1].Rows[0]["Subjects"]), Convert.ToString(objdbresult.Tables[1].Rows[0]["content"]));
                    }
                }
            }
            // Same handling for the DbPf04 DataSet, evaluated independently, so both databases can
            // each trigger one email in a single call.
            if (objDbResultPF04 != null && objDbResultPF04.Tables.Count > 0 && objDbResultPF04.Tables[0].Rows.Count > 0)
            {
                // The integer conversion goes through Db even though the DataSet came from DbPf04.
                resPF04 = Db.ToInteger(objDbResultPF04.Tables[0].Rows[0]["result"]);
                if (objDbResultPF04 != null && objDbResultPF04.Tables.Count > 1 && objDbResultPF04.Tables[1].Rows.Count > 0)
                {
                    string chasis_no = Db.ToString(objDbResultPF04.Tables[1].Rows[0]["chasis_no"]);
                    if (chasis_no != "" && chasis_no != null)
                    {
                        EmailUtility.SendSpdEmail(Convert.ToString(objDbResultPF04.Tables[1].Rows[0]["ToEmail"]), Convert.ToString(objDbResultPF04.Tables[1].Rows[0]["CCMEmail"]), Convert.ToString(objDbResultPF04.Tables[1].Rows[0]["BCCMEmail"]), "", "", "", Convert.ToString(objDbResultPF04.Tables[1].Rows[0]["Subjects"]), Convert.ToString(objDbResultPF04.Tables[1].Rows[0]["content"]));
                    }
                }
            }
            // Same selection as the other methods: a Db result of 0 or below defers to the DbPf04
            // result.
            if (resMNT > 0)
            {
                result = resMNT;
            }
            else
            {
                result = resPF04;
            }
            return result;
        }

        /// <summary>
        /// Splits part and price records by Division, sends each table to
        /// usp_sap_part_price_mst_ins_upd as a structured parameter, and emails when a result row
        /// reports parts. Returns the Db result if positive, else the DbPf04 result.
        /// </summary>
        public int SavePartAndPriceMaster(PartAndPriceMaster[] list)
        {
            int result = 0;
            int resultpf = 0;
            // prepare datatable to save data in SQL
            DataTable dtPartMaster = new DataTable();
            // min_odr_qty, price and mrp are typed decimal and last_updated_date is DateTime; the
            // rest are strings. The StrategyGroup column name includes a trailing space as
            // written.
            dtPartMaster.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("part_no"),
                new DataColumn("part_desc"),
                new DataColumn("min_odr_qty" ,typeof(decimal)),
                new DataColumn("price"  ,typeof(decimal)),
                new DataColumn("mrp" ,typeof(decimal)) ,
                new DataColumn("distribution_channel"),
                new DataColumn("alternate_part") ,
                new DataColumn("delete_flag") ,
                new DataColumn("division"),
                new DataColumn("field_1") ,
                new DataColumn("field_2") ,
                new DataColumn("field_3"),
                new DataColumn("material_type"),
                new DataColumn("hsn_code"),
                new DataColumn("cgst"),
                new DataColumn("sgst"),
                new DataColumn("igst"),
                new DataColumn("message_id") ,
                new DataColumn("status") ,
                new DataColumn("last_updated_date",typeof(DateTime)),
                new DataColumn("MPG"),
                new DataColumn("StrategyGroup " )
            });

            // Same columns in the same order as dtPartMaster, including the spaced StrategyGroup
            // name.
            DataTable dtPartMasterp04 = new DataTable();
            // prepare datatable to save data in SQL
            dtPartMasterp04.Columns.AddRange(new DataColumn[]
                    {
                new DataColumn("part_no"),
                new DataColumn("part_desc"),
                new DataColumn("min_odr_qty" ,typeof(decimal)),
                new DataColumn("price"  ,typeof(decimal)),
                new DataColumn("mrp" ,typeof(decimal)) ,
                new DataColumn("distribution_channel"),
                new DataColumn("alternate_part") ,
                new DataColumn("delete_flag") ,
                new DataColumn("division"),
                new DataColumn("field_1") ,
                new DataColumn("field_2") ,
                new DataColumn("field_3"),
                new DataColumn("material_type"),
                new DataColumn("hsn_code"),
                new DataColumn("cgst"),
                new DataColumn("sgst"),
                new DataColumn("igst"),
                new DataColumn("message_id") ,
                new DataColumn("status") ,
                new DataColumn("last_updated_date",typeof(DateTime)),
                new DataColumn("MPG"),
                new DataColumn("StrategyGroup " )
                    });
            // Decimal fields are parsed before routing, so both tables receive numeric values.
            foreach (PartAndPriceMaster ppm in list)
            {
                decimal moq;
                // The parse result is ignored, so an unparsable or null MinOdrQty, Price or MRP
                // becomes 0. decimal.TryParse without a provider uses the current culture; for
                // example, "1,5" under a comma-decimal culture gives 1.5.
                decimal.TryParse(ppm.MinOdrQty, out moq);
                decimal price;
                decimal.TryParse(ppm.Price, out price);
                decimal mrp;
                decimal.TryParse(ppm.MRP, out mrp);
                DateTime lastDateTime, lastDateTimeSql;
                // Parses the MinDate fallback on each iteration; it replaces last_updated_date
                // only when the record's own value fails to parse.
                DateTime.TryParseExact(Common.Common.MinDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastDateTimeSql);
                DateTime.TryParseExact(ppm.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastDateTime);
                // Routing here tests Division, not AddField2 as the tractor methods do; either
                // PF04 division constant selects dtPartMasterp04.
                if (ppm.Division == Common.Common.PF04_Division_56 || ppm.Division == Common.Common.PF04_Division_57)
                {
                    // The order runs part fields, the three parsed decimals, the text fields, then
                    // the date with its fallback, MPG from MaterialPricingGroup, and
                    // StrategyGroup.
                    dtPartMasterp04.Rows.Add(new object[] {
                ppm.PartNo,
                ppm.PartDesc,
                moq,
                price,
                mrp,
                ppm.DistributionChannel,
                ppm.AlternatePart,
                ppm.DeleteFlag,
                ppm.Division,
                 ppm.AddField1,
                ppm.AddField2,
                ppm.AddField3,
                ppm.MaterialType,
                ppm.HSNNo,
                ppm.CGST,
                ppm.SGST,
                ppm.IGST,
                ppm.MessageId ,
                ppm.Status  ,
                lastDateTime==DateTime.MinValue ? lastDateTimeSql : lastDateTime,
                ppm.MaterialPricingGroup,
                ppm.StrategyGroup
                    });
                }
                else
                {
                    // Same layout as the PF04 branch, for every other division value.
                    dtPartMaster.Rows.Add(new object[] {
                ppm.PartNo,
                ppm.PartDesc,
                moq,
                price,
                mrp,
                ppm.DistributionChannel,
                ppm.AlternatePart,
                ppm.DeleteFlag,
                ppm.Division,
                 ppm.AddField1,
                ppm.AddField2,
                ppm.AddField3,
                ppm.MaterialType,
                ppm.HSNNo,
                ppm.CGST,
                ppm.SGST,
                ppm.IGST,
                ppm.MessageId ,
                ppm.Status  ,
                lastDateTime==DateTime.MinValue ? lastDateTimeSql : lastDateTime,
                ppm.MaterialPricingGroup,
                ppm.StrategyGroup
                    });
                }
            }
            // The empty DataSet created here is replaced by the GetDataSet return value on the
            // next line; the same happens for dsp04.
            DataSet ds = new DataSet();
            ds = Db.GetDataSet("usp_sap_part_price_mst_ins_upd", new DbParam("@tbl_part_price_master", dtPartMaster, SqlDbType.Structured));

            DataSet dsp04 = new DataSet();
            // DbPf04 receives the same procedure and parameter name, with the PF04 table.
            dsp04 = DbPf04.GetDataSet("usp_sap_part_price_mst_ins_upd", new DbParam("@tbl_part_price_master", dtPartMasterp04, SqlDbType.Structured));
            // Unlike the invoice map, result and email data share the first row of the first
            // table.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                string Parts = Db.ToString(ds.Tables[0].Rows[0]["Parts"]);
                // An email is sent only when the result is positive and the Parts column is
                // non-empty, so a failed or zero result never sends one.
                if (result > 0 && Parts != "" && Parts != null)
                {
                    EmailUtility.SendSpdEmail(Convert.ToString(ds.Tables[0].Rows[0]["ToEmail"]), Convert.ToString(ds.Tables[0].Rows[0]["CCMEmail"]), Convert.ToString(ds.Tables[0].Rows[0]["BCCMEmail"]), "", "", "", Convert.ToString(ds.Tables[0].Rows[0]["Subjects"]), Convert.ToString(ds.Tables[0].Rows[0]["content"]));
                }
            }
            // Independent check for the DbPf04 DataSet; each database can send its own email in
            // one call.
            if (dsp04 != null && dsp04.Tables.Count > 0 && dsp04.Tables[0].Rows.Count > 0)
            {
                resultpf = Db.ToInteger(dsp04.Tables[0].Rows[0]["result"]);
                string Parts = Db.ToString(dsp04.Tables[0].Rows[0]["Parts"]);
                if (resultpf > 0 && Parts != "" && Parts != null)
                {
                    EmailUtility.SendSpdEmail(Convert.ToString(dsp04.Tables[0].Rows[0]["ToEmail"]), Convert.ToString(dsp04.Tables[0].Rows[0]["CCMEmail"]), Convert.ToString(dsp04.Tables[0].Rows[0]["BCCMEmail"]), "", "", "", Convert.ToString(dsp04.Tables[0].Rows[0]["Subjects"]), Convert.ToString(dsp04.Tables[0].Rows[0]["content"]));
                }
            }
            // Returns the Db result when it is above 0. For example, result 0 and resultpf 2
            // returns 2.
            if (result > 0)
            {
                return result;
            }
            else
            {
                return resultpf;
            }

        }

        /// <summary>
        /// Splits sales orders by DBFlag, bulk-saves each table through
        /// usp_sap_sales_order_ins_upd, and returns the first positive result.
        /// </summary>
        public int SaveSalesOrder(SalesOrder[] list)
        {
            // prepare datatable to save data in SQL
            DataTable dtSalesOrder = new DataTable();
            // PF04 counterpart of dtSalesOrder; both tables use qty and price as decimal and two
            // DateTime columns.
            DataTable dtSalesOrderp04 = new DataTable();
            dtSalesOrder.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("sales_odr_no"),
                new DataColumn("part_odr_no"),
                new DataColumn("sales_odr_date",typeof(DateTime)),
                new DataColumn("dealer_code"),
                new DataColumn("odr_type_code"),
                new DataColumn("consignee_code"),
                new DataColumn("division"),
                new DataColumn("part_no"),
                new DataColumn("entered_part_no"),
                new DataColumn("qty",typeof(decimal)),
                new DataColumn("price",typeof(decimal)),
                new DataColumn("plant_code"),
                new DataColumn("sgst_tax_percent"),
                new DataColumn("sgst_tax_value"),
                new DataColumn("cgst_tax_percent"),
                new DataColumn("cgst_tax_value"),
                 new DataColumn("igst_tax_percent"),
                new DataColumn("igst_tax_value"),
                   new DataColumn("message_id"),
                new DataColumn("status") ,
                new DataColumn("last_updated_date",typeof(DateTime)),
                 new DataColumn("AddField1",typeof(string))
            });
            dtSalesOrderp04.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("sales_odr_no"),
                new DataColumn("part_odr_no"),
                new DataColumn("sales_odr_date",typeof(DateTime)),
                new DataColumn("dealer_code"),
                new DataColumn("odr_type_code"),
                new DataColumn("consignee_code"),
                new DataColumn("division"),
                new DataColumn("part_no"),
                new DataColumn("entered_part_no"),
                new DataColumn("qty",typeof(decimal)),
                new DataColumn("price",typeof(decimal)),
                new DataColumn("plant_code"),
                new DataColumn("sgst_tax_percent"),
                new DataColumn("sgst_tax_value"),
                new DataColumn("cgst_tax_percent"),
                new DataColumn("cgst_tax_value"),
                 new DataColumn("igst_tax_percent"),
                new DataColumn("igst_tax_value"),
                   new DataColumn("message_id"),
                new DataColumn("status") ,
                new DataColumn("last_updated_date",typeof(DateTime)),
                 new DataColumn("AddField1",typeof(string))
            });
            // Each order is parsed and placed in exactly one table according to its DBFlag.
            foreach (SalesOrder so in list)
            {
                decimal qty;
                // Unparsable or null Qty and Price become 0, parsed with the current culture.
                decimal.TryParse(so.Qty, out qty);
                decimal price;
                decimal.TryParse(so.Price, out price);
                DateTime dtSql;
                // Fallback date, applied only to last_updated_date below.
                DateTime.TryParseExact(Common.Common.MinDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtSql);
                DateTime lastDateTime, salesodr;
                DateTime.TryParseExact(so.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastDateTime);
                // SalesOdrDate uses the DBDate format, and a failed parse leaves DateTime.MinValue
                // in sales_odr_date with no MinDate substitution.
                DateTime.TryParseExact(so.SalesOdrDate, new string[] { Common.Common.DBDate }, CultureInfo.InvariantCulture, DateTimeStyles.None, out salesodr);
                // The only routing test in this method is an exact, case-sensitive match of DBFlag
                // against "PF"; division is not consulted, and any other value, including null,
                // goes to dtSalesOrder.
                if (so.DBFlag == "PF")
                {
                    // Tax percentages and values are passed as the record's strings into untyped
                    // columns, and AddField1 fills the last column.
                    dtSalesOrderp04.Rows.Add(new object[] {
                so.SalesOdrNo,
                so.PartOdrNo,
                salesodr,
                so.DealerCode,
                so.OdrTypeCode,
                so.ConsigneeCode,
                so.Division,
                so.PartNo,
                so.EnteredPartNo,
                qty,
                price,
                so.PlantCode,
                so.TaxPercentage_SGST,
                so.TaxValue_SGST,
                so.TaxPercentage_CGST,
                so.TaxValue_CGST,
                so.TaxPercentage_IGST,
                so.TaxValue_IGST,
                so.MessageId ,
                so.Status  ,
                lastDateTime==DateTime.MinValue ? dtSql : lastDateTime,
                so.AddField1
                    });
                }
                else
                {
                    // Same row layout for records whose DBFlag is not "PF".
                    dtSalesOrder.Rows.Add(new object[] {
                so.SalesOdrNo,
                so.PartOdrNo,
                salesodr,
                so.DealerCode,
                so.OdrTypeCode,
                so.ConsigneeCode,
                so.Division,
                so.PartNo,
                so.EnteredPartNo,
                qty,
                price,
                so.PlantCode,
                so.TaxPercentage_SGST,
                so.TaxValue_SGST,
                so.TaxPercentage_CGST,
                so.TaxValue_CGST,
                so.TaxPercentage_IGST,
                so.TaxValue_IGST,
                so.MessageId ,
                so.Status  ,
                lastDateTime==DateTime.MinValue ? dtSql : lastDateTime,
                so.AddField1
                    });
                }

            }
            int resMNTs = 0, resPF04s = 0;
            // Both bulk calls pass "@tbl_sales_order" as the table argument and run in order, Db
            // first, regardless of how many rows each table holds.
            resMNTs = Db.BulkInstert2("usp_sap_sales_order_ins_upd", dtSalesOrder, "@tbl_sales_order", Common.Common.CmdTimeout);
            resPF04s = DbPf04.BulkInstert2("usp_sap_sales_order_ins_upd", dtSalesOrderp04, "@tbl_sales_order", Common.Common.CmdTimeout);
            // Returns resMNTs when positive, else resPF04s; for example, 0 and 5 returns 5.
            return resMNTs > 0 ? resMNTs : resPF04s;
        }
    }
}
