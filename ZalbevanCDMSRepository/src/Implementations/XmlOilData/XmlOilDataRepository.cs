/*
 * Takes invoice lines from two XML oil feeds, resolves each line's dealer, tax, material and
 * document ids through a lookup procedure, and saves the resolved lines in one batch as a
 * structured table parameter. Both save methods share one flow. A private helper changes each line
 * in place from usp_get_dealerId_by_dealerCode. Lines whose dealer id is 0 or whose material id
 * came back empty are left out. The remaining rows go to a feed-specific save procedure, whose
 * retval becomes the return value. The two paths differ in input model, field conversions and save
 * procedure name.
 */
using Zalbevan.CDMS.BusinessModel.XmlOilData;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.XmlOilData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Zalbevan.CDMS.Repository.Implementations.XmlOilData
{
    public class XmlOilDataRepository : IXmlOilDataRepository
    {
        public int SaveXmlOilData(List<XmlOilDataModel> xmlOilDatas)
        {
            // This stays 0 when the list is empty, in which case no database call is made, or when
            // the save procedure returns no row.
            var ERROR_CODE = 0;
            var dataTable = new DataTable();
            // DataRow values are matched to these columns by position, and the table is sent as a
            // structured parameter. The column order here, the value order in Rows.Add below and
            // the procedure's table type must therefore stay in step.
            dataTable.Columns.AddRange(new DataColumn[] {
                        new DataColumn("total_lines", typeof(int)),
                        new DataColumn("grand_total", typeof(int)),
                        new DataColumn("order_invoice_reference", typeof(int)),
                        new DataColumn("order_invoice_date", typeof(string)),
                        new DataColumn("invoice_amount", typeof(double)),
                        new DataColumn("tax_amount", typeof(double)),
                        new DataColumn("misc_amount", typeof(int)),
                        new DataColumn("total_qty", typeof(int)),
                        new DataColumn("supply_line_id", typeof(int)),
                        new DataColumn("material_id", typeof(string)),
                        new DataColumn("mst_materialtype_id", typeof(int)),
                        new DataColumn("qty_invoiced", typeof(int)),
                        new DataColumn("purchase_price", typeof(double)),
                        new DataColumn("tax_id", typeof(string)),
                        new DataColumn("qty_accepted", typeof(int)),
                        new DataColumn("discount_percent", typeof(double)),
                        new DataColumn("line_net_amount", typeof(double)),
                        new DataColumn("tax_percent", typeof(int)),
                        new DataColumn("capacity", typeof(double)),
                        new DataColumn("dealer_code", typeof(string)),
                        new DataColumn("adm_dealer_id", typeof(int)),
                        new DataColumn("adm_company_id", typeof(int)),
                        new DataColumn("branch_id", typeof(int)),
                        new DataColumn("adm_user_id", typeof(int)),
                        new DataColumn("doc_Id", typeof(int)),
                        new DataColumn("doc_code", typeof(string)),
                        new DataColumn("line_amount", typeof(int)),
                        new DataColumn("line_tax_amount", typeof(int)),
                        new DataColumn("material_name", typeof(string)),
                        new DataColumn("is_return", typeof(bool)),
                        new DataColumn("GulfDealerCode", typeof(string)),
                        new DataColumn("CustomerName", typeof(string))

                });

            if (xmlOilDatas.Count > 0)
            {
                // Each line costs one lookup round trip before the filter. The helper clears
                // material_id and fills it only when the lookup finds the material, so an unknown
                // material drops the line here. adm_dealer_id is overwritten only when the dealer
                // lookup returns rows; otherwise it keeps the incoming value.
                foreach (var line in xmlOilDatas)
                {
                    SavitaXmloilMaterial_Doc_Code(line);
                    // GetCultureInfo returns a cached read-only culture, so fetching it inside the
                    // loop does not build a new object per line.
                    CultureInfo cultureInfo = CultureInfo.GetCultureInfo("sv-SE");

                    if (line.adm_dealer_id != 0 && line.material_id != string.Empty)
                    {

                        // The invoice date goes through Common.FormatDate with the dd-MM-yyyy and
                        // yyyy-MM-dd patterns into a string column. A line_amount or
                        // line_tax_amount that cannot convert to int throws and stops the whole
                        // batch, because rows are saved only after the loop.
                        dataTable.Rows.Add(line.total_lines, line.grand_total, line.order_invoice_reference,
                            Common.Common.FormatDate(line.order_invoice_date, "dd-MM-yyyy", "yyyy-MM-dd"),
                            line.invoice_amount, line.tax_amount,
                            line.misc_amount, line.total_qty, line.supply_line_id, line.material_id, line.mst_materialtype_id, line.qty_invoiced,
                            line.purchase_price, line.tax_id, line.qty_accepted,
                            line.discount_percent, line.line_net_amount, line.tax_percent, line.capacity,
                            line.dealer_code, line.adm_dealer_id, line.adm_company_id, line.branch_id, line.adm_user_id, line.doc_Id,
                            line.doc_code, Convert.ToInt32(line.line_amount, cultureInfo), Convert.ToInt32(line.line_tax_amount, cultureInfo), line.material_name, line.is_return, line.GulfDealerCode, line.CustomerName);
                    }
                }

                // The procedure is called even when every line was filtered out, and then it
                // receives an empty table.
                DbParam[] pars = {
                    new  DbParam("@tbl_trn_spares_invoice_line", dataTable,SqlDbType.Structured),
                };

                var resultDs = Db.GetDataSet("trn_sale_invoice_SaveXmlOil", pars);
                if (resultDs != null && resultDs.Tables.Count > 0 && resultDs.Tables[0].Rows.Count > 0)
                {
                    // Only retval in the first row of the first table is read. Convert.ToInt32
                    // throws if that value is DBNull.
                    ERROR_CODE = Convert.ToInt32(resultDs.Tables[0].Rows[0]["retval"]);

                }

            }
            return ERROR_CODE;


        }

        public int SaveGulfXmlOilData(List<Datum> data)
        {

            var ERROR_CODE = 0;
            var dataTable = new DataTable();
            dataTable.Columns.AddRange(new DataColumn[] {
                        new DataColumn("total_lines", typeof(int)),
                        new DataColumn("grand_total", typeof(int)),
                        new DataColumn("order_invoice_reference", typeof(int)),
                        new DataColumn("order_invoice_date", typeof(string)),
                        new DataColumn("invoice_amount", typeof(double)),
                        new DataColumn("tax_amount", typeof(double)),
                        new DataColumn("misc_amount", typeof(int)),
                        new DataColumn("total_qty", typeof(int)),
                        new DataColumn("supply_line_id", typeof(int)),
                        new DataColumn("material_id", typeof(string)),
                        new DataColumn("mst_materialtype_id", typeof(int)),
                        new DataColumn("qty_invoiced", typeof(int)),
                        new DataColumn("purchase_price", typeof(double)),
                        new DataColumn("tax_id", typeof(string)),
                        new DataColumn("qty_accepted", typeof(int)),
                        new DataColumn("discount_percent", typeof(double)),
                        new DataColumn("line_net_amount", typeof(double)),
                        new DataColumn("tax_percent", typeof(int)),
                        new DataColumn("capacity", typeof(double)),
                        new DataColumn("dealer_code", typeof(string)),
                        new DataColumn("adm_dealer_id", typeof(int)),
                        new DataColumn("adm_company_id", typeof(int)),
                        new DataColumn("branch_id", typeof(int)),
                        new DataColumn("adm_user_id", typeof(int)),
                        new DataColumn("doc_Id", typeof(int)),
                        new DataColumn("doc_code", typeof(string)),
                        new DataColumn("line_amount", typeof(int)),
                        new DataColumn("line_tax_amount", typeof(int)),
                        new DataColumn("material_name", typeof(string)),
                        new DataColumn("is_return", typeof(bool)),
                        new DataColumn("GulfDealerCode", typeof(string)),
                        new DataColumn("CustomerName", typeof(string))

                });

            // A null list throws on Count. An empty list returns 0 with no database call.
            if (data.Count > 0)
            {
                foreach (var line in data)
                {
                    GulfXmloilMaterial_Doc_Code(line);
                    CultureInfo cultureInfo = CultureInfo.GetCultureInfo("sv-SE");
                    if (line.adm_dealer_id != 0 && line.material_id != string.Empty)
                    {
                        // The order date goes in unchanged, and the dealer_code column is filled
                        // from DealerCode. Where a field is text, the Convert calls given sv-SE
                        // parse it with that culture and the others use the current culture. A
                        // null reference converts to 0, and unconvertible text throws and stops
                        // the batch.
                        dataTable.Rows.Add(
                        line.total_lines,
                        Convert.ToInt32(line.grand_total, cultureInfo),
                        line.order_invoice_reference,
                        line.order_invoice_date,
                        Convert.ToDouble(line.invoice_amount),
                        Convert.ToDouble(line.tax_amount),
                        Convert.ToInt32(line.misc_amount),
                        Convert.ToInt32(line.total_qty, cultureInfo),
                        Convert.ToInt32(line.supply_line_id),
                        line.material_id,
                        line.mst_materialtype_id,
                        Convert.ToInt32(line.qty_invoiced, cultureInfo),
                        line.purchase_price,
                        line.tax_id,
                        Convert.ToInt32(line.qty_accepted, cultureInfo),
                        Convert.ToDouble(line.discount_percent),
                        Convert.ToDouble(line.line_net_amount),
                        Convert.ToInt32(line.tax_percent),
                        line.capacity,
                        line.DealerCode,
                        line.adm_dealer_id, line.adm_company_id, line.branch_id, line.adm_user_id, line.doc_Id,
                        line.doc_code, Convert.ToInt32(line.line_amount, cultureInfo), Convert.ToInt32(line.line_tax_amount, cultureInfo), line.material_name, line.is_return, line.GulfDealerCode, line.CustomerName);
                    }
                }

                DbParam[] pars = {
                    new  DbParam("@tbl_trn_spares_invoice_line", dataTable,SqlDbType.Structured),
                };

                // The result is handled as in the other save: retval from the first row of the
                // first table, otherwise 0.
                var resultDs = Db.GetDataSet("trn_sale_invoice_Save_GULF_XmlOil", pars);
                if (resultDs != null && resultDs.Tables.Count > 0 && resultDs.Tables[0].Rows.Count > 0)
                {
                    ERROR_CODE = Convert.ToInt32(resultDs.Tables[0].Rows[0]["retval"]);

                }

            }
            return ERROR_CODE;

        }

        /// <summary>
        /// The line is changed in place and the caller reads the results back. Dealer, company,
        /// branch and user ids come from result table 0, the tax id from table 1, the material id
        /// and type from table 2, and the document id and code from table 3. Each table is checked
        /// on its own, so a missing or empty table leaves its fields as they were. Where a table
        /// has several rows, the loop keeps the last row's values.
        /// </summary>
        private static void SavitaXmloilMaterial_Doc_Code(XmlOilDataModel line)
        {
            // Every @ gets a space on each side before the lookup, so A@B becomes A @ B. A null
            // tax_id throws here, unlike in the Gulf helper.
            line.tax_id = Regex.Replace(line.tax_id, "@", " @ ");

            // The chained trims strip leading and trailing whitespace. A null dealer or material
            // code throws.
            line.dealer_code = line.dealer_code.TrimStart().TrimEnd().Trim();
            line.material_id = line.material_id.TrimStart().TrimEnd().Trim();

            DbParam[] pars = {
                new  DbParam("@dealerCode", line.dealer_code,SqlDbType.VarChar),
                new  DbParam("@tax_id", line.tax_id,SqlDbType.VarChar),
                new  DbParam("@material_id", line.material_id,SqlDbType.VarChar),
            };

            var result_query_response = Db.GetDataSet("usp_get_dealerId_by_dealerCode", pars);

            // These are cleared after the lookup returns so that only values found by the
            // procedure survive. The caller's filter relies on material_id being empty when no
            // material row comes back.
            line.tax_id = string.Empty;
            line.material_id = string.Empty;

            if (result_query_response != null && result_query_response.Tables.Count > 0 && result_query_response.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in result_query_response.Tables[0].Rows)
                {
                    line.adm_dealer_id = Db.ToInteger(dr["adm_dealer_id"]);
                    line.adm_company_id = Db.ToInteger(dr["adm_company_id"]);
                    line.branch_id = Db.ToInteger(dr["branch_id"]);
                    line.adm_user_id = Db.ToInteger(dr["adm_user_id"]);
                }
            }

            if (result_query_response != null && result_query_response.Tables.Count > 1 && result_query_response.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow dr in result_query_response.Tables[1].Rows)
                {
                    line.tax_id = Db.ToString(dr["mst_tax_Id"]);
                }
            }

            if (result_query_response != null && result_query_response.Tables.Count > 2 && result_query_response.Tables[2].Rows.Count > 0)
            {
                foreach (DataRow dr in result_query_response.Tables[2].Rows)
                {
                    line.material_id = Db.ToString(dr["mst_material_Id"]);
                    line.mst_materialtype_id = 5; // SPARES
                }
            }

            // doc_Id and doc_code are not cleared first, so without a row in table 3 they keep
            // their incoming values.
            if (result_query_response != null && result_query_response.Tables.Count > 3 && result_query_response.Tables[3].Rows.Count > 0)
            {
                foreach (DataRow dr in result_query_response.Tables[3].Rows)
                {
                    line.doc_Id = Db.ToInteger(dr["doc_Id"]);
                    line.doc_code = Db.ToString(dr["doc_code"]);
                }
            }
        }


        /// <summary>
        /// Mirrors the helper above for the Gulf model, reading and writing DealerCode instead of
        /// dealer_code.
        /// </summary>
        private static void GulfXmloilMaterial_Doc_Code(Datum line)
        {
            // A null tax_id becomes the text 0 and is sent to the lookup as that. Otherwise each @
            // is padded with spaces as in the other helper.
            line.tax_id = line.tax_id == null ? "0" : Regex.Replace(line.tax_id, "@", " @ ");

            line.DealerCode = line.DealerCode.TrimStart().TrimEnd().Trim();
            line.material_id = line.material_id.TrimStart().TrimEnd().Trim();

            DbParam[] pars = {
                new  DbParam("@dealerCode", line.DealerCode,SqlDbType.VarChar),
                new  DbParam("@tax_id", line.tax_id,SqlDbType.VarChar),
                new  DbParam("@material_id", line.material_id,SqlDbType.VarChar),
            };

            var result_query_response = Db.GetDataSet("usp_get_dealerId_by_dealerCode", pars);

            // As in the other helper, the tax and material ids end up holding only what the lookup
            // returns, and an empty material_id makes SaveGulfXmlOilData skip the line.
            line.tax_id = string.Empty;
            line.material_id = string.Empty;

            if (result_query_response != null && result_query_response.Tables.Count > 0 && result_query_response.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in result_query_response.Tables[0].Rows)
                {
                    line.adm_dealer_id = Db.ToInteger(dr["adm_dealer_id"]);
                    line.adm_company_id = Db.ToInteger(dr["adm_company_id"]);
                    line.branch_id = Db.ToInteger(dr["branch_id"]);
                    line.adm_user_id = Db.ToInteger(dr["adm_user_id"]);
                }
            }

            if (result_query_response != null && result_query_response.Tables.Count > 1 && result_query_response.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow dr in result_query_response.Tables[1].Rows)
                {
                    line.tax_id = Db.ToString(dr["mst_tax_Id"]);
                }
            }

            if (result_query_response != null && result_query_response.Tables.Count > 2 && result_query_response.Tables[2].Rows.Count > 0)
            {
                foreach (DataRow dr in result_query_response.Tables[2].Rows)
                {
                    line.material_id = Db.ToString(dr["mst_material_Id"]);
                    line.mst_materialtype_id = 5; // SPARES
                }
            }

            // The document fields keep their incoming values when table 3 is missing or empty.
            if (result_query_response != null && result_query_response.Tables.Count > 3 && result_query_response.Tables[3].Rows.Count > 0)
            {
                foreach (DataRow dr in result_query_response.Tables[3].Rows)
                {
                    line.doc_Id = Db.ToInteger(dr["doc_Id"]);
                    line.doc_code = Db.ToString(dr["doc_code"]);
                }
            }

        }
    }
}
