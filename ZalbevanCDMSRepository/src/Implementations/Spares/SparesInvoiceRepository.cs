/*
 * Stores and reads spares sales invoices, sale returns and the lookup lists their screens need.
 * Every public method fills a DbParam array, usually with the caller's dealer, company and user
 * ids, passes it to Db with a stored procedure name, and maps the returned tables onto business
 * models. Nothing is kept between calls. Paged lists read their rows from the first result table
 * and a total count from the second. Saving an invoice or a return packs its lines into a
 * DataTable sent as one structured parameter, and the edit readers rebuild a header, a line list
 * and a charge list from three result tables.
 */
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    /// <summary>
    /// The class has no fields, so its methods share no state and can be called in any order.
    /// </summary>
    public class SparesInvoiceRepository : ISparesInvoiceRepository
    {
        /// <summary>
        /// Saves an invoice, or updates one when EditInvId names it. Each line value arrives as its
        /// own comma-separated "group" string, and position i in every group belongs to the same
        /// line. Part lines and other-charge lines go into one DataTable, told apart by Ref_id. The
        /// header travels as scalar parameters. On success InvNo and Parts are filled from the
        /// procedure's first row; otherwise both are left as the caller passed them.
        /// </summary>
        public int SaveSparesInvoice(string RdInvoiceType, string RdInvoiceCtg, string InvoiceCtg, string InvoiceType, string InvoiceDate, string CustomerName, string FatherName, string Address1, string StateId, string DistrictId, string TehsilId, string VillageId, string PinNo, string MobileNo, string CustType, string CustLoyaltyType, string TotalItems, string TotalQnty, string TotalAmnt, string OthChargeGroup, string OthChargeAmountGroup, string OthChargeTypeGroup, string OthChargeValueGroup, string PartNoGroup, string QntyGroup, string MRPGroup, string SellingPriceGroup, string TaxGroup, string DiscValGroup, string DiscTypeGroup, string DiscGroup, string NetAmntGroup, string BinLocationGroup, string BinNumberGroup, string EditCustId, string EditInvId, string SelDealerId, string SelJobcardId, int Dealerid, int CompanyId, int UserId, ref string InvNo, ref string Parts)
        {
            // Stays 0 unless the procedure returns a row, so a caller can treat 0 as "nothing
            // saved".
            int Result = 0;
            // Each group must end with a trailing comma, which Remove drops before splitting:
            // "12,15," becomes "12,15" and then ["12","15"]. An empty group string makes
            // Remove(-1) throw ArgumentOutOfRangeException, so every group needs at least one
            // character. A group of just "," splits to a single empty element.
            string[] RplPartNoGroup = PartNoGroup.Remove(PartNoGroup.Length - 1).Split(',');
            string[] RplQntyGroup = QntyGroup.Remove(QntyGroup.Length - 1).Split(',');
            string[] RplMRPGroup = MRPGroup.Remove(MRPGroup.Length - 1).Split(',');
            string[] RplSellingPriceGroup = SellingPriceGroup.Remove(SellingPriceGroup.Length - 1).Split(',');
            string[] RplTaxGroup = TaxGroup.Remove(TaxGroup.Length - 1).Split(',');
            string[] RplDiscValGroup = DiscValGroup.Remove(DiscValGroup.Length - 1).Split(',');
            string[] RplDiscTypeGroup = DiscTypeGroup.Remove(DiscTypeGroup.Length - 1).Split(',');
            string[] RplDiscGroup = DiscGroup.Remove(DiscGroup.Length - 1).Split(',');
            // All part-line groups are indexed by the position in RplPartNoGroup. Any of them with
            // fewer elements makes the loop below throw IndexOutOfRangeException.
            string[] RplNetAmntGroup = NetAmntGroup.Remove(NetAmntGroup.Length - 1).Split(',');
            string[] RplBinLocationGroup = BinLocationGroup.Remove(BinLocationGroup.Length - 1).Split(',');
            string[] RplBinNumberGroup = BinNumberGroup.Remove(BinNumberGroup.Length - 1).Split(',');
            // The other-charge groups follow the same trailing-comma rule and must be as long as
            // RplOthChargeGroup.
            string[] RplOthChargeGroup = OthChargeGroup.Remove(OthChargeGroup.Length - 1).Split(',');
            string[] RplOthChargeAmountGroup = OthChargeAmountGroup.Remove(OthChargeAmountGroup.Length - 1).Split(',');
            string[] RplOthChargeTypeGroup = OthChargeTypeGroup.Remove(OthChargeTypeGroup.Length - 1).Split(',');
            string[] RplOthChargeValueGroup = OthChargeValueGroup.Remove(OthChargeValueGroup.Length - 1).Split(',');
            DataTable dt = new DataTable();
            // Sixteen columns that cover both kinds of line. Because a table-valued parameter is
            // matched by position, the order and types here must stay in step with the procedure's
            // table type. Part rows leave the charge columns empty, and charge rows leave the part
            // columns empty.
            dt.Columns.AddRange(new DataColumn[]{ new DataColumn("part_id", typeof(int)),
                                                 new DataColumn("qty", typeof(decimal)),
                                                 new DataColumn("mrp", typeof(decimal)),
                                                 new DataColumn("selling_price", typeof(decimal)),
                                                 new DataColumn("tax_desc", typeof(string)),
                                                 new DataColumn("disc_type", typeof(string)),
                                                 new DataColumn("disc_val", typeof(decimal)),
                                                 new DataColumn("disc_amnt", typeof(decimal)),
                                                 new DataColumn("net_amnt", typeof(decimal)),
                                                 new DataColumn("oth_charge_id", typeof(int)),
                                                 new DataColumn("oth_charge_type", typeof(string)),
                                                 new DataColumn("oth_charge_value", typeof(decimal)),
                                                 new DataColumn("oth_charge_amount", typeof(decimal)),
                                                 new DataColumn("bin_location", typeof(string)),
                                                 new DataColumn("bin_number", typeof(string)),
                                                 new DataColumn("Ref_id", typeof(int)) });
            // "," is the signal for "no parts". Without this check, the single empty element from
            // the split would add a row made entirely of nulls.
            if (PartNoGroup != ",")
            {
                for (int i = 0; i <= RplPartNoGroup.Length - 1; i++)
                {
                    // Empty strings become null so the cell stays DBNull. Non-empty text is
                    // converted by the DataTable to the column type when the row is added, so text
                    // that is not a number throws here, before any database call.
                    dt.Rows.Add(RplPartNoGroup[i] == "" ? null : RplPartNoGroup[i],
                                RplQntyGroup[i] == "" ? null : RplQntyGroup[i],
                                RplMRPGroup[i] == "" ? null : RplMRPGroup[i],
                                RplSellingPriceGroup[i] == "" ? null : RplSellingPriceGroup[i],
                                RplTaxGroup[i] == "" ? null : RplTaxGroup[i],
                                RplDiscTypeGroup[i] == "" ? null : RplDiscTypeGroup[i],
                                RplDiscValGroup[i] == "" ? null : RplDiscValGroup[i],
                                RplDiscGroup[i] == "" ? null : RplDiscGroup[i],
                                RplNetAmntGroup[i] == "" ? null : RplNetAmntGroup[i],
                                null,
                                null,
                                null,
                                null,
                                RplBinLocationGroup[i] == "" ? null : RplBinLocationGroup[i],
                                RplBinNumberGroup[i] == "" ? null : RplBinNumberGroup[i],
                                1);
                }
            }
            // "," means no other charges, the same way "," means no parts above.
            if (OthChargeGroup != ",")
            {
                for (int i = 0; i <= RplOthChargeGroup.Length - 1; i++)
                {
                    // The charge id and charge type are passed as they stand, without the
                    // empty-to-null mapping used for value and amount. An empty id therefore
                    // reaches the int column as an empty string, not as null.
                    dt.Rows.Add(null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                RplOthChargeGroup[i],
                                RplOthChargeTypeGroup[i],
                                RplOthChargeValueGroup[i] == "" ? null : RplOthChargeValueGroup[i],
                                RplOthChargeAmountGroup[i] == "" ? null : RplOthChargeAmountGroup[i],
                                null,
                                null,
                                2);
                }
            }
            // Twenty-nine parameters. Their names must match the procedure, and their order does
            // not matter to the SqlDbType mapping shown here.
            DbParam[] param = new DbParam[29];
            param[0] = new DbParam("@rd_invoice_type", RdInvoiceType, System.Data.SqlDbType.VarChar);
            param[1] = new DbParam("@rd_invoice_ctg", RdInvoiceCtg, System.Data.SqlDbType.VarChar);
            param[2] = new DbParam("@invoice_ctg", InvoiceCtg, System.Data.SqlDbType.Int);
            param[3] = new DbParam("@invoice_type", InvoiceType, System.Data.SqlDbType.Int);
            // The invoice date is given in the layout held by dd_MM_yyyy and is reformatted to
            // FullDateDB before being sent as DateTime.
            param[4] = new DbParam("@invoice_date", Common.Common.FormatDate(InvoiceDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), System.Data.SqlDbType.DateTime);
            param[5] = new DbParam("@cust_name", CustomerName, System.Data.SqlDbType.VarChar);
            param[6] = new DbParam("@father_name", FatherName, System.Data.SqlDbType.VarChar);
            param[7] = new DbParam("@address1", Address1, System.Data.SqlDbType.VarChar);
            // An empty location id is sent as "0", so an address without a state, district, tehsil
            // or village still passes as an Int.
            param[8] = new DbParam("@state_id", StateId == "" ? "0" : StateId, System.Data.SqlDbType.Int);
            param[9] = new DbParam("@district_id", DistrictId == "" ? "0" : DistrictId, System.Data.SqlDbType.Int);
            param[10] = new DbParam("@tehsil_id", TehsilId == "" ? "0" : TehsilId, System.Data.SqlDbType.Int);
            param[11] = new DbParam("@village_id", VillageId == "" ? "0" : VillageId, System.Data.SqlDbType.Int);
            param[12] = new DbParam("@pin_no", PinNo, System.Data.SqlDbType.VarChar);
            param[13] = new DbParam("@mobile_no", MobileNo, System.Data.SqlDbType.VarChar);
            param[14] = new DbParam("@total_items", TotalItems, System.Data.SqlDbType.Int);
            // An empty total quantity or amount becomes 0. Any other text goes through
            // Convert.ToDecimal, which throws FormatException on text that is not a number.
            param[15] = new DbParam("@total_quantity", TotalQnty == "" ? 0 : Convert.ToDecimal(TotalQnty), System.Data.SqlDbType.Decimal);
            param[16] = new DbParam("@grand_total", TotalAmnt == "" ? 0 : Convert.ToDecimal(TotalAmnt), System.Data.SqlDbType.Decimal);
            param[17] = new DbParam("@cust_type", CustType == "" ? "0" : CustType, System.Data.SqlDbType.Int);
            param[18] = new DbParam("@custloyalty_type", CustLoyaltyType == "" ? "0" : CustLoyaltyType, System.Data.SqlDbType.Int);
            param[19] = new DbParam("@dealer_id", Dealerid, System.Data.SqlDbType.Int);
            param[20] = new DbParam("@company_id", CompanyId, System.Data.SqlDbType.Int);
            param[21] = new DbParam("@user_id", UserId, System.Data.SqlDbType.Int);
            // The edit, target-dealer and job card ids are sent as given, with no empty-string
            // default like the one used for the location ids.
            param[22] = new DbParam("@CustId", EditCustId, System.Data.SqlDbType.Int);
            param[23] = new DbParam("@InvId", EditInvId, System.Data.SqlDbType.Int);
            param[24] = new DbParam("@to_dealerId", SelDealerId, System.Data.SqlDbType.Int);
            param[25] = new DbParam("@jobcard_id", SelJobcardId, System.Data.SqlDbType.Int);
            // The raw group strings, trailing comma included, are sent as well as the packed
            // table.
            param[26] = new DbParam("@part_id_group", PartNoGroup, System.Data.SqlDbType.VarChar);
            param[27] = new DbParam("@other_charge_group", OthChargeGroup, System.Data.SqlDbType.VarChar);
            // The whole line table goes in one structured parameter, so all lines reach the
            // procedure in a single call.
            param[28] = new DbParam("@tbl_trn_spares_invoice_line", dt, System.Data.SqlDbType.Structured);
            DataSet ds = Db.GetDataSet("usp_spr_invoice_ins_upd_2", param);
            // Only the first row of the first table is read, and any further rows are ignored.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // retval becomes the return value. low_stock_parts comes back through Parts as
                // text, with no further parsing here.
                Result = Convert.ToInt32(ds.Tables[0].Rows[0]["retval"]);
                InvNo = Convert.ToString(ds.Tables[0].Rows[0]["invoice_no"]);
                Parts = Convert.ToString(ds.Tables[0].Rows[0]["low_stock_parts"]);
            }
            return Result;
        }

        /// <summary>
        /// Returns one page of customers for the invoice customer picker. recordsCount is the total
        /// across all pages, read from the second result table.
        /// </summary>
        public IList<M_Save_Spare_Customer_Request> InvoiceCustomersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<M_Save_Spare_Customer_Request> List = new List<M_Save_Spare_Customer_Request>();

            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@page_index", pageIndex, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@search_string", filter, System.Data.SqlDbType.VarChar);
            param[3] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[4] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[5] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_Customer_list_paging", param);
            // Set before the check below, so the out value is 0 whenever fewer than two tables
            // come back.
            recordsCount = 0;

            // Both tables are needed: rows from the first, the count from the second. With fewer,
            // the method returns an empty list.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_Save_Spare_Customer_Request Pmodel = new M_Save_Spare_Customer_Request();

                    Pmodel.CustomerId = Convert.ToInt32(row["mst_customer_id"]);
                    // A blank customer name is shown as "NA".
                    Pmodel.CustomerName = Convert.ToString(row["customer_name"]) == "" ? "NA" : Convert.ToString(row["customer_name"]);
                    Pmodel.FatherName = Convert.ToString(row["father_name"]);
                    Pmodel.Address1 = Convert.ToString(row["address1"]);
                    Pmodel.StateName = Convert.ToString(row["state"]);
                    Pmodel.DistrictName = Convert.ToString(row["district"]);
                    Pmodel.TehsilName = Convert.ToString(row["tehsil"]);
                    Pmodel.VillageName = Convert.ToString(row["village"]);
                    // Convert.ToString turns DBNull into "", which is then mapped to "0", so a
                    // missing location id becomes 0 instead of throwing.
                    Pmodel.StateId = Convert.ToInt32(Convert.ToString(row["mst_state_id"]) == "" ? "0" : Convert.ToString(row["mst_state_id"]));
                    Pmodel.DistrictId = Convert.ToInt32(Convert.ToString(row["mst_district_id"]) == "" ? "0" : Convert.ToString(row["mst_district_id"]));
                    Pmodel.TehsilId = Convert.ToInt32(Convert.ToString(row["mst_tehsil_id"]) == "" ? "0" : Convert.ToString(row["mst_tehsil_id"]));
                    Pmodel.VillageId = Convert.ToInt32(Convert.ToString(row["mst_village_id"]) == "" ? "0" : Convert.ToString(row["mst_village_id"]));
                    Pmodel.PinNo = Convert.ToString(row["pincode"]);
                    Pmodel.MobNo = Convert.ToString(row["mob_number"]);
                    // Loyalty and customer type ids are converted directly and get no "0" default
                    // like the location ids.
                    Pmodel.LoyaltyId = Convert.ToInt32(row["customer_loyalty_id"]);
                    Pmodel.CustomerTypeId = Convert.ToInt32(row["customer_type_id"]);
                    Pmodel.CustType = Convert.ToString(row["customer_type"]);
                    Pmodel.LoyaltyType = Convert.ToString(row["customer_loyalty"]);
                    Pmodel.YaerSale = Convert.ToString(row["sale_amount"]);
                    List.Add(Pmodel);
                }
                // Rows[0] requires the count table to have at least one row; an empty second table
                // throws IndexOutOfRangeException here.
                DataRow rowtotalPaging = ds.Tables[1].Rows[0];
                if (rowtotalPaging != null)
                {
                    recordsCount = Db.ToInteger(rowtotalPaging["count"]);
                }
            }
            return List;
        }

        /// <summary>
        /// Loads the customer types as Id/Code/Name items. Returns an empty list when the procedure
        /// gives back no table.
        /// </summary>
        public IList<BaseData> GetCustomerTypeList(int dealerId, int companyId, int userId)
        {
            IList<BaseData> models = new List<BaseData>();

            DbParam[] param = new DbParam[3];
            param[0] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_customer_type_list", param);

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow rows in ds.Tables[0].Rows)
                {
                    BaseData model = new BaseData();
                    model.Id = Convert.ToInt32(rows["mst_customer_type_id"]);
                    model.Code = Convert.ToString(rows["code"]);
                    model.Name = Convert.ToString(rows["name"]);
                    models.Add(model);
                }
            }
            return models;
        }

        /// <summary>
        /// Loads the dealer loyalty levels the same way the customer types are loaded, from
        /// mst_dealer_loyalty_id.
        /// </summary>
        public IList<BaseData> GetDealerLoyaltyList(int dealerId, int companyId, int userId)
        {
            IList<BaseData> models = new List<BaseData>();

            DbParam[] param = new DbParam[3];
            param[0] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_dealer_Loyalty_list", param);

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow rows in ds.Tables[0].Rows)
                {
                    BaseData model = new BaseData();
                    model.Id = Convert.ToInt32(rows["mst_dealer_loyalty_id"]);
                    model.Code = Convert.ToString(rows["code"]);
                    model.Name = Convert.ToString(rows["name"]);
                    models.Add(model);
                }
            }
            return models;
        }

        /// <summary>
        /// Returns one page of invoices filtered by search text and an optional date range. The
        /// total count is read from the second table.
        /// </summary>
        public IList<SpareInvoice> GetSparesInvoiceList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<SpareInvoice> List = new List<SpareInvoice>();

            DbParam[] param = new DbParam[8];
            param[0] = new DbParam("@page_index", pageIndex, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@search_string", filter, System.Data.SqlDbType.VarChar);
            // A date is reformatted only when it is given. An empty from or to date is sent as "",
            // which the procedure receives as an empty VarChar.
            param[3] = new DbParam("@from_date", fromdate != "" ? Common.Common.FormatDate(fromdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", System.Data.SqlDbType.VarChar);
            param[4] = new DbParam("@to_date", todate != "" ? Common.Common.FormatDate(todate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", System.Data.SqlDbType.VarChar);
            param[5] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[6] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[7] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_invoice_list_paging", param);
            recordsCount = 0;

            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    SpareInvoice Pmodel = new SpareInvoice();

                    Pmodel.InvoiceId = Convert.ToInt32(row["trn_sale_invoice_id"]);
                    Pmodel.InvoiceNo = Convert.ToString(row["doc_no"]);
                    Pmodel.InvoiceDate = Convert.ToString(row["invoice_date"]);
                    Pmodel.InvoiceValue = Convert.ToDecimal(row["grand_total"]);
                    Pmodel.InvoiceType = Convert.ToString(row["invoice_category_name"]);
                    Pmodel.IsPerforma = Convert.ToString(row["is_performa"]);
                    Pmodel.CustName = Convert.ToString(row["cust_name"]);
                    // Status comes from the proforma flag: "Y" gives "Pending", and any other
                    // value, blank included, gives "Generated".
                    Pmodel.Status = Convert.ToString(row["is_performa"]) == "Y" ? "Pending" : "Generated";
                    Pmodel.BranchId = Convert.ToInt32(row["branch_id"]);
                    Pmodel.CBy = Convert.ToInt32(row["c_by"]);
                    List.Add(Pmodel);
                }
                DataRow rowtotalPaging = ds.Tables[1].Rows[0];
                if (rowtotalPaging != null)
                {
                    recordsCount = Db.ToInteger(rowtotalPaging["count"]);
                }
            }
            return List;
        }

        /// <summary>
        /// Deletes an invoice through usp_spr_invoice_del and returns whatever Db.Insert reports
        /// for that call. The invoice id is passed as a string under an Int parameter type.
        /// </summary>
        public int SparesInvoiceDelete(string InvoiceId, int dealerId, int companyId, int userId)
        {
            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@invoice_id", InvoiceId, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[3] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);
            return Db.Insert("usp_spr_invoice_del", param, true);
        }

        /// <summary>
        /// Loads one invoice for editing. The first table is the header, the second the part lines
        /// and the third the charges. When no header row comes back, the model is returned with its
        /// default values and two empty lists, never null lists.
        /// </summary>
        public SpareInvoice EditSparesInvoice(string InvoiceId, int dealerId, int companyId, int userId)
        {
            IList<PartList> PartList = new List<PartList>();
            IList<PartCharges> ChargesList = new List<PartCharges>();
            SpareInvoice model = new SpareInvoice();

            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@invoice_id", InvoiceId, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[3] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_invoice_get", param);

            // Tables[1] and Tables[2] are read only inside this block, so a header row implies
            // that the procedure returns all three tables.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                model.InvoiceId = Convert.ToInt32(ds.Tables[0].Rows[0]["trn_sale_invoice_id"]);
                model.InvoiceNo = Convert.ToString(ds.Tables[0].Rows[0]["doc_no"]);
                model.InvoiceDate = Convert.ToString(ds.Tables[0].Rows[0]["date_invoiced"]);
                model.InvoiceValue = Convert.ToDecimal(ds.Tables[0].Rows[0]["grand_total"]);
                model.InvoiceQnty = Convert.ToInt32(ds.Tables[0].Rows[0]["total_qty"]);
                model.InvoiceItems = Convert.ToInt32(ds.Tables[0].Rows[0]["total_lines"]);
                model.InvoiceType = Convert.ToString(ds.Tables[0].Rows[0]["invoice_category"]);
                model.IsPerforma = Convert.ToString(ds.Tables[0].Rows[0]["is_performa"]);
                model.invoice_pay_type = Convert.ToInt32(ds.Tables[0].Rows[0]["invoice_pay_type"]);
                model.CustType = Convert.ToString(ds.Tables[0].Rows[0]["mst_customer_type_id"]);
                model.CustName = Convert.ToString(ds.Tables[0].Rows[0]["firstname"]);
                model.FatherName = Convert.ToString(ds.Tables[0].Rows[0]["fathername"]);
                model.Address = Convert.ToString(ds.Tables[0].Rows[0]["address1"]);
                model.State = Convert.ToString(ds.Tables[0].Rows[0]["StateName"]);
                model.District = Convert.ToString(ds.Tables[0].Rows[0]["DistrictName"]);
                model.Tehsil = Convert.ToString(ds.Tables[0].Rows[0]["TehsilName"]);
                model.Village = Convert.ToString(ds.Tables[0].Rows[0]["VillageName"]);
                model.StateId = Convert.ToString(ds.Tables[0].Rows[0]["mst_state_id"]);
                model.DistrictId = Convert.ToString(ds.Tables[0].Rows[0]["mst_district_id"]);
                model.TehsilId = Convert.ToString(ds.Tables[0].Rows[0]["mst_tehsil_id"]);
                model.VillageId = Convert.ToString(ds.Tables[0].Rows[0]["mst_village_id"]);
                model.PinNo = Convert.ToString(ds.Tables[0].Rows[0]["pincode"]);
                model.MobNo = Convert.ToString(ds.Tables[0].Rows[0]["mob_number"]);
                model.LoyaltyId = Convert.ToString(ds.Tables[0].Rows[0]["dealer_loyalty_id"]);
                model.CustomerId = Convert.ToString(ds.Tables[0].Rows[0]["customer_id"]);
                model.ToDealerId = Convert.ToString(ds.Tables[0].Rows[0]["to_dealer_id"]);
                model.GstNo = Convert.ToString(ds.Tables[0].Rows[0]["gstnumber"]);
                model.DlrAddress = Convert.ToString(ds.Tables[0].Rows[0]["dealeraddress"]);
                model.DlrCity = Convert.ToString(ds.Tables[0].Rows[0]["city_name"]);
                model.ToDealerName = Convert.ToString(ds.Tables[0].Rows[0]["dealername"]);
                model.JobCardDate = Convert.ToString(ds.Tables[0].Rows[0]["date_jobcard"]);
                model.ChasisNo = Convert.ToString(ds.Tables[0].Rows[0]["chasis_no"]);
                model.JobCardNo = Convert.ToString(ds.Tables[0].Rows[0]["jobcard_no"]);
                // Starts at the grand total; the charge loop below then reduces it.
                model.NetPartAmount = Convert.ToDecimal(ds.Tables[0].Rows[0]["grand_total"]);

                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    PartList pmodel = new PartList();
                    pmodel.InvoiceLineId = Convert.ToInt32(row["trn_sale_invoice_line_id"]);
                    pmodel.PartId = Convert.ToInt32(row["mst_material_id"]);
                    pmodel.Code = Convert.ToString(row["code"]);
                    pmodel.PDescription = Convert.ToString(row["description"]);
                    pmodel.Qnty = Convert.ToInt32(row["qty_invoiced"]);
                    pmodel.PreRetQnty = Convert.ToInt32(row["previous_return_qty"]);
                    pmodel.MRP = Convert.ToDecimal(row["mrp"]);
                    pmodel.SellingPrice = Convert.ToDecimal(row["price_entered"]);
                    pmodel.TaxValue = Convert.ToString(row["tax_percent"]);
                    // A discount type of "F" is handed to the model as "V", and every other code
                    // passes unchanged.
                    pmodel.DiscType = Convert.ToString(row["discount_type"]) == "F" ? "V" : Convert.ToString(row["discount_type"]);
                    pmodel.DiscVal = Convert.ToDecimal(row["discount_value"]);
                    pmodel.DiscAmnt = Convert.ToDecimal(row["discount"]);
                    pmodel.NetMrp = Convert.ToDecimal(row["line_net_amount"]);
                    pmodel.BInCardNo = Convert.ToString(row["bin_no"]);
                    pmodel.CrntStock = Convert.ToInt32(row["qty_onhand"]);
                    PartList.Add(pmodel);
                }
                // Each charge amount is subtracted as stored, whatever is_negative holds. For
                // example, a grand total of 1000 with charges of 50 and 30 leaves NetPartAmount at
                // 920.
                foreach (DataRow row in ds.Tables[2].Rows)
                {
                    PartCharges charges = new PartCharges();
                    charges.Id = Convert.ToInt32(row["charge_id"]);
                    charges.Code = Convert.ToString(row["code"]);
                    // Charge types use the same "F" to "V" mapping as line discounts.
                    charges.ChargeType = Convert.ToString(row["charge_type"]) == "F" ? "V" : Convert.ToString(row["charge_type"]);
                    charges.ChargeValue = Convert.ToDecimal(row["charge_value"]);
                    charges.ChargeAmount = Convert.ToDecimal(row["charge_amount"]);
                    charges.IsNegative = Convert.ToString(row["is_negative"]);
                    charges.SubCategoryName = Convert.ToString(row["ref_list_name"]);
                    model.NetPartAmount = model.NetPartAmount - charges.ChargeAmount;
                    ChargesList.Add(charges);
                }
            }
            // Assigned outside the if, so the lists are set (possibly empty) even when no invoice
            // was found.
            model.PartsList = PartList;
            model.PartChargesList = ChargesList;
            return model;
        }

        /// <summary>
        /// Returns one page of other dealers that can be invoiced. DealerId is taken from
        /// other_dealer_id, not from the caller's own dealer.
        /// </summary>
        public IList<Dealer> InvoiceDealersList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Dealer> List = new List<Dealer>();
            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@page_index", pageIndex, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@search_string", filter, System.Data.SqlDbType.VarChar);
            param[3] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[4] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[5] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_dealer_list_paging", param);
            recordsCount = 0;

            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Dealer Pmodel = new Dealer();
                    Pmodel.DealerId = Convert.ToInt32(row["other_dealer_id"]);
                    Pmodel.Code = Convert.ToString(row["code"]);
                    Pmodel.DealerName = Convert.ToString(row["name"]);
                    Pmodel.DealerLocation = Convert.ToString(row["city_name"]);
                    Pmodel.Address1 = Convert.ToString(row["address1"]);
                    Pmodel.GstNo = Convert.ToString(row["gstnumber"]);
                    List.Add(Pmodel);
                }
                DataRow rowtotalPaging = ds.Tables[1].Rows[0];
                if (rowtotalPaging != null)
                {
                    recordsCount = Db.ToInteger(rowtotalPaging["count"]);
                }
            }
            return List;
        }

        /// <summary>
        /// Returns one page of job cards with their customers, filtered by jctype and the search
        /// text.
        /// </summary>
        public IList<M_Spare_Jobcard> JobCardCustomersList(int pageIndex, int pageSize, string jctype, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<M_Spare_Jobcard> List = new List<M_Spare_Jobcard>();

            DbParam[] param = new DbParam[7];
            param[0] = new DbParam("@page_index", pageIndex, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@jobcard_type", jctype, System.Data.SqlDbType.VarChar);
            param[3] = new DbParam("@search_string", filter, System.Data.SqlDbType.VarChar);
            param[4] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[5] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[6] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_jobcard_customer_list_paging", param);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_Spare_Jobcard Pmodel = new M_Spare_Jobcard();
                    Pmodel.JobcardId = Convert.ToInt32(row["srv_jobcard_id"]);
                    // A blank customer name or mobile number is shown as "NA".
                    Pmodel.CustomerName = Convert.ToString(row["cust_name"]) == "" ? "NA" : Convert.ToString(row["cust_name"]);
                    Pmodel.JobcardNo = Convert.ToString(row["jobcard_no"]);
                    Pmodel.ChasisNo = Convert.ToString(row["chasis_no"]);
                    Pmodel.JobcardDate = Convert.ToString(row["date_jobcard"]);
                    Pmodel.MobileNo = Convert.ToString(row["mob_number"]) == "" ? "NA" : Convert.ToString(row["mob_number"]);
                    List.Add(Pmodel);
                }
                DataRow rowtotalPaging = ds.Tables[1].Rows[0];
                if (rowtotalPaging != null)
                {
                    recordsCount = Db.ToInteger(rowtotalPaging["count"]);
                }
            }
            return List;
        }

        /// <summary>
        /// Loads the parts on a job card so an invoice can be prefilled. The totals are added up
        /// here, not read from the database. For two rows with units 2 and 3 and total_amount
        /// 100.50 and 200, the result is InvoiceValue 300.50, InvoiceQnty 5 and InvoiceItems 2.
        /// With no rows, the totals stay 0 and PartsList is empty.
        /// </summary>
        public SpareInvoice JobCardPartsDet(int JobCardId, int dealerId, int companyId, int userId)
        {
            int totalLines = 0, totalQnty = 0;
            decimal GrandTotal;
            GrandTotal = 0;
            IList<PartList> PList = new List<PartList>();
            IList<PartCharges> ChargesList = new List<PartCharges>();
            SpareInvoice invoice = new SpareInvoice();

            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@jobcards_id", JobCardId, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[3] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_jobcard_parts_get", param);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    PartList pmodel = new PartList();
                    pmodel.PartId = Db.ToInteger(row["mst_material_id"]);
                    pmodel.Code = Convert.ToString(row["code"]);
                    pmodel.PDescription = Convert.ToString(row["description"]);
                    pmodel.Qnty = Db.ToInteger(row["units"]);
                    // MRP and selling price are rounded to two places with Math.Round's default
                    // midpoint-to-even rule, so 2.345 becomes 2.34.
                    pmodel.MRP = Math.Round(Db.ToDecimal(row["mrp"]), 2);
                    pmodel.SellingPrice = Math.Round(Db.ToDecimal(row["sell_price"]), 2);
                    pmodel.TaxValue = Convert.ToString(row["tax_percent"]);
                    pmodel.TaxAmount = Db.ToDecimal(row["tax_amount"]);
                    pmodel.DiscType = Convert.ToString(row["disc_type"]) == "F" ? "V" : Convert.ToString(row["disc_type"]);
                    pmodel.DiscVal = Db.ToDecimal(row["disc_value"]);
                    pmodel.DiscAmnt = Db.ToDecimal(row["disc_amount"]);
                    pmodel.NetMrp = Db.ToDecimal(row["total_amount"]);
                    pmodel.BInCardNo = Convert.ToString(row["bin_no"]);
                    pmodel.CrntStock = Db.ToInteger(row["qty_onhand"]);
                    // The running total uses the unrounded total_amount, not any of the rounded
                    // prices.
                    GrandTotal = GrandTotal + Db.ToDecimal(row["total_amount"]);
                    totalQnty = totalQnty + Db.ToInteger(row["units"]);
                    // One line is counted per row, so a part appearing in two rows counts twice.
                    totalLines = totalLines + 1;
                    PList.Add(pmodel);
                }
                invoice.InvoiceValue = GrandTotal;
                invoice.InvoiceQnty = totalQnty;
                invoice.InvoiceItems = totalLines;
            }
            invoice.PartsList = PList;

            return invoice;
        }

        /// <summary>
        /// Returns one page of sale returns with their own and their source invoice numbers, using
        /// the same date handling as GetSparesInvoiceList.
        /// </summary>
        public IList<SpareReturns> GetSparesReturnsList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<SpareReturns> List = new List<SpareReturns>();

            DbParam[] param = new DbParam[8];
            param[0] = new DbParam("@page_index", pageIndex, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@search_string", filter, System.Data.SqlDbType.VarChar);
            param[3] = new DbParam("@from_date", fromdate != "" ? Common.Common.FormatDate(fromdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", System.Data.SqlDbType.VarChar);
            param[4] = new DbParam("@to_date", todate != "" ? Common.Common.FormatDate(todate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", System.Data.SqlDbType.VarChar);
            param[5] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[6] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[7] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_invoice_returns_list_paging", param);
            recordsCount = 0;

            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    SpareReturns Pmodel = new SpareReturns();

                    Pmodel.ReturnInvoiceId = Convert.ToInt32(row["trn_sale_return_invoice_id"]);
                    Pmodel.ReturnInvoiceNo = Convert.ToString(row["doc_no"]);
                    Pmodel.ReturnInvoiceDate = Convert.ToString(row["return_date"]);
                    Pmodel.InvoiceNo = Convert.ToString(row["invoice_docno"]);

                    List.Add(Pmodel);
                }
                DataRow rowtotalPaging = ds.Tables[1].Rows[0];
                if (rowtotalPaging != null)
                {
                    recordsCount = Db.ToInteger(rowtotalPaging["count"]);
                }
            }
            return List;
        }

        /// <summary>
        /// Loads the return types for the dealer and company through GetDataTable, so a single
        /// table is expected. Null or empty cells go through Db.ToInteger and Db.ToString.
        /// </summary>
        public IList<ReferenceList> GetSparesReturnTypesList(string refcode, string reflistcode, int dealerId, int companyId)
        {
            IList<ReferenceList> models = new List<ReferenceList>();

            DbParam[] param = new DbParam[2];
            param[0] = new DbParam("@adm_dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@adm_company_id", companyId, System.Data.SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_spr_return_types_get", param);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    ReferenceList model = new ReferenceList();
                    model.Id = Db.ToInteger(row["ref_list_id"]);
                    model.Code = Db.ToString(row["ref_list_code"]);
                    model.Description = Db.ToString(row["ref_list_desc"]);
                    model.Name = Db.ToString(row["ref_list_name"]);
                    models.Add(model);
                }
            }
            return models;
        }

        /// <summary>
        /// Lists invoices that can be returned. The return code picks which invoice type the
        /// procedure filters on: "WKR" sends "W", "SDR" sends "SD", "WSR" sends "WI", and any other
        /// code, null included, sends "".
        /// </summary>
        public IList<SpareInvoice> GetReturnSparesInvoiceList(int pageIndex, int pageSize, string filter, string SaleReturnCode, int dealerId, int companyId, int userId, out int recordsCount)
        {
            string InvoiceType = "";
            switch (SaleReturnCode)
            {
                case "WKR":
                    InvoiceType = "W";
                    break;

                case "SDR":
                    InvoiceType = "SD";
                    break;

                case "WSR":
                    InvoiceType = "WI";
                    break;

                default:
                    InvoiceType = "";
                    break;
            }

            IList<SpareInvoice> List = new List<SpareInvoice>();

            DbParam[] param = new DbParam[7];
            param[0] = new DbParam("@page_index", pageIndex, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@search_string", filter, System.Data.SqlDbType.VarChar);
            param[3] = new DbParam("@invoice_type_code", InvoiceType, System.Data.SqlDbType.VarChar);
            param[4] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[5] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[6] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_return_invoice_list_paging", param);
            recordsCount = 0;

            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    SpareInvoice Pmodel = new SpareInvoice();

                    Pmodel.InvoiceId = Convert.ToInt32(row["trn_sale_invoice_id"]);
                    Pmodel.InvoiceNo = Convert.ToString(row["doc_no"]);
                    Pmodel.InvoiceValue = Convert.ToDecimal(row["grand_total"]);
                    Pmodel.InvoiceDate = Convert.ToString(row["invoice_date"]);
                    Pmodel.InvoiceType = Convert.ToString(row["invoice_category_code"]);
                    Pmodel.CustName = Convert.ToString(row["cust_name"]);
                    Pmodel.MobNo = Convert.ToString(row["mob_number"]);
                    Pmodel.Village = Convert.ToString(row["village_name"]);
                    Pmodel.ToDealerName = Convert.ToString(row["dealer_name"]);
                    // In this list ToDealerId carries the dealer code, not a numeric id, and
                    // InvoiceType carries the category code.
                    Pmodel.ToDealerId = Convert.ToString(row["dealer_code"]);
                    Pmodel.DlrCity = Convert.ToString(row["city_name"]);
                    Pmodel.DealerMobNo = Convert.ToString(row["dealer_phone"]);
                    Pmodel.JobCardNo = Convert.ToString(row["jobcard_no"]);
                    Pmodel.ChasisNo = Convert.ToString(row["chasis_no"]);
                    Pmodel.JobCardDate = Convert.ToString(row["jobcard_date"]);
                    List.Add(Pmodel);
                }
                DataRow rowtotalPaging = ds.Tables[1].Rows[0];
                if (rowtotalPaging != null)
                {
                    recordsCount = Db.ToInteger(rowtotalPaging["count"]);
                }
            }
            return List;
        }

        /// <summary>
        /// Saves a sale return against an existing invoice. Each entry in model.PartsList becomes
        /// one row of the return line table, so PartsList must not be null. Only retval is read
        /// back, and it is 0 when no row returns.
        /// </summary>
        public int SaveSaleReturn(SpareInvoice model, int dealerId, int companyId, int userId)
        {
            int Result = 0;

            DataTable dt = new DataTable();
            // Twelve columns, in the order the return line table type expects. invoice_line_id
            // ties each return line to the original invoice line.
            dt.Columns.AddRange(new DataColumn[]{ new DataColumn("part_id", typeof(int)),
                                                 new DataColumn("qty", typeof(decimal)),
                                                 new DataColumn("returnqty", typeof(decimal)),
                                                 new DataColumn("mrp", typeof(decimal)),
                                                 new DataColumn("selling_price", typeof(decimal)),
                                                 new DataColumn("tax", typeof(decimal)),
                                                 new DataColumn("disc_type", typeof(string)),
                                                 new DataColumn("disc_val", typeof(decimal)),
                                                 new DataColumn("disc_amnt", typeof(decimal)),
                                                 new DataColumn("net_amnt", typeof(decimal)),
                                                 new DataColumn("bin_number", typeof(string)),
                                                 new DataColumn("invoice_line_id", typeof(int)) });

            foreach (var part in model.PartsList)
            {
                // Values are copied straight from the model with no empty-to-null mapping. The
                // DataTable converts them to the column types.
                dt.Rows.Add(part.PartId,
                            part.Qnty,
                            part.ReturnQnty,
                            part.MRP,
                            part.SellingPrice,
                            part.Tax,
                            part.DiscType,
                            part.DiscVal,
                            part.DiscAmnt,
                            part.NetMrp,
                            part.BInCardNo,
                            part.InvoiceLineId);
            }

            DbParam[] param = new DbParam[10];
            // model.InvoiceType holds text in the model but is sent as an Int, so here it must
            // contain a numeric type id.
            param[0] = new DbParam("@invoice_type_id", model.InvoiceType, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@invoice_id", model.InvoiceId, System.Data.SqlDbType.Int);
            // The return date is reformatted from the dd_MM_yyyy layout to FullDateDB, the same
            // way an invoice date is when it is saved.
            param[2] = new DbParam("@doc_date", Common.Common.FormatDate(model.InvoiceDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), System.Data.SqlDbType.DateTime);
            param[3] = new DbParam("@invoice_value", model.InvoiceValue, System.Data.SqlDbType.Decimal);
            param[4] = new DbParam("@invoice_qnty", model.InvoiceQnty, System.Data.SqlDbType.Int);
            param[5] = new DbParam("@invoice_items", model.InvoiceItems, System.Data.SqlDbType.Int);
            param[6] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[7] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[8] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);
            param[9] = new DbParam("@tbl_spares_return_invoice_line", dt, System.Data.SqlDbType.Structured);

            DataSet ds = Db.GetDataSet("usp_spr_return_invoice_ins_upd", param);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                Result = Convert.ToInt32(ds.Tables[0].Rows[0]["retval"]);
            }
            return Result;
        }

        /// <summary>
        /// Loads a saved return for viewing or editing, with both the return's and the original
        /// invoice's numbers, dates and totals. It uses the same three-table layout and defaults as
        /// EditSparesInvoice.
        /// </summary>
        public SpareInvoice EditReturnSparesInvoice(int RetInvId, int dealerId, int companyId, int userId)
        {
            IList<PartList> PartList = new List<PartList>();
            IList<PartCharges> ChargesList = new List<PartCharges>();
            SpareInvoice model = new SpareInvoice();

            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@ret_invoice_id", RetInvId, System.Data.SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", dealerId, System.Data.SqlDbType.Int);
            param[2] = new DbParam("@company_id", companyId, System.Data.SqlDbType.Int);
            param[3] = new DbParam("@user_id", userId, System.Data.SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_return_invoice_get", param);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                model.RetInvoiceId = Convert.ToInt32(ds.Tables[0].Rows[0]["trn_sale_return_invoice_id"]);
                model.RetInvoiceNo = Convert.ToString(ds.Tables[0].Rows[0]["ret_doc_no"]);
                model.RetInvoiceDate = Convert.ToString(ds.Tables[0].Rows[0]["ret_invoice_date"]);
                model.InvoiceNo = Convert.ToString(ds.Tables[0].Rows[0]["inv_doc_no"]);
                model.InvoiceDate = Convert.ToString(ds.Tables[0].Rows[0]["invoice_date"]);
                model.InvoiceValue = Convert.ToDecimal(ds.Tables[0].Rows[0]["grand_total"]);
                model.RetInvoiceValue = Convert.ToDecimal(ds.Tables[0].Rows[0]["ret_grand_total"]);
                model.InvoiceQnty = Convert.ToInt32(ds.Tables[0].Rows[0]["total_qty"]);
                model.InvoiceItems = Convert.ToInt32(ds.Tables[0].Rows[0]["total_lines"]);
                model.InvoiceType = Convert.ToString(ds.Tables[0].Rows[0]["invoice_category"]);
                model.CustName = Convert.ToString(ds.Tables[0].Rows[0]["cust_name"]);
                model.Village = Convert.ToString(ds.Tables[0].Rows[0]["village_name"]);
                model.DlrCity = Convert.ToString(ds.Tables[0].Rows[0]["city_name"]);
                model.ToDealerName = Convert.ToString(ds.Tables[0].Rows[0]["dealer_name"]);
                model.JobCardDate = Convert.ToString(ds.Tables[0].Rows[0]["jobcard_date"]);
                model.ChasisNo = Convert.ToString(ds.Tables[0].Rows[0]["chasis_no"]);
                model.JobCardNo = Convert.ToString(ds.Tables[0].Rows[0]["jobcard_no"]);
                // Starts from the original invoice's grand total, not the return total, before the
                // charges are taken off.
                model.NetPartAmount = model.InvoiceValue;

                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    PartList pmodel = new PartList();
                    pmodel.InvoiceLineId = Convert.ToInt32(row["trn_sale_invoice_line_id"]);
                    pmodel.PartId = Convert.ToInt32(row["mst_material_id"]);
                    pmodel.Code = Convert.ToString(row["code"]);
                    pmodel.PDescription = Convert.ToString(row["description"]);
                    pmodel.Qnty = Convert.ToInt32(row["qty_invoiced"]);
                    pmodel.PreRetQnty = Convert.ToInt32(row["previous_return_qty"]);
                    // ReturnQnty is read only here. EditSparesInvoice leaves it at its default
                    // value.
                    pmodel.ReturnQnty = Convert.ToInt32(row["return_qnty"]);
                    pmodel.MRP = Convert.ToDecimal(row["mrp"]);
                    pmodel.SellingPrice = Convert.ToDecimal(row["price_entered"]);
                    pmodel.TaxValue = Convert.ToString(row["tax_percent"]);
                    pmodel.DiscType = Convert.ToString(row["discount_type"]) == "F" ? "V" : Convert.ToString(row["discount_type"]);
                    pmodel.DiscVal = Convert.ToDecimal(row["discount_value"]);
                    pmodel.DiscAmnt = Convert.ToDecimal(row["discount"]);
                    pmodel.NetMrp = Convert.ToDecimal(row["line_net_amount"]);
                    pmodel.BInCardNo = Convert.ToString(row["bin_no"]);
                    pmodel.CrntStock = Convert.ToInt32(row["qty_onhand"]);
                    PartList.Add(pmodel);
                }
                foreach (DataRow row in ds.Tables[2].Rows)
                {
                    PartCharges charges = new PartCharges();
                    charges.Id = Convert.ToInt32(row["charge_id"]);
                    charges.Code = Convert.ToString(row["code"]);
                    charges.ChargeType = Convert.ToString(row["charge_type"]) == "F" ? "V" : Convert.ToString(row["charge_type"]);
                    charges.ChargeValue = Convert.ToDecimal(row["charge_value"]);
                    charges.ChargeAmount = Convert.ToDecimal(row["charge_amount"]);
                    charges.IsNegative = Convert.ToString(row["is_negative"]);
                    charges.SubCategoryName = Convert.ToString(row["ref_list_name"]);
                    // Charges lower NetPartAmount from the grand total to the parts-only amount.
                    model.NetPartAmount = model.NetPartAmount - charges.ChargeAmount;
                    ChargesList.Add(charges);
                }
            }
            model.PartsList = PartList;
            model.PartChargesList = ChargesList;
            return model;
        }

       
/// <summary>
/// Server-side paging for the returns grid. It adds sorting and per-column filters from criteria,
/// and the dates are sent as DateTime values instead of reformatted text.
/// </summary>
public IList<SpareReturns> GetSparesReturnsListServerSide(CommonSearchCriteria criteria, out int totalRecords)
{
    IList<SpareReturns> List = new List<SpareReturns>();
    
    // A null filter map is replaced by an empty one. Both serialize to null below, so the
    // procedure receives a null filter either way.
    Dictionary<string, string> columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();
    
    DbParam[] param = new DbParam[11];
    param[0] = new DbParam("@page_index", criteria.PageIndex, System.Data.SqlDbType.Int);
    param[1] = new DbParam("@page_size", criteria.PageSize, System.Data.SqlDbType.Int);
    param[2] = new DbParam("@search_string", criteria.SearchText, System.Data.SqlDbType.VarChar);
    param[3] = new DbParam("@from_date", criteria.FromDate, System.Data.SqlDbType.DateTime);
    param[4] = new DbParam("@to_date", criteria.ToDate, System.Data.SqlDbType.DateTime);
    param[5] = new DbParam("@dealer_id", criteria.DealerId, System.Data.SqlDbType.Int);
    param[6] = new DbParam("@company_id", criteria.CompanyId, System.Data.SqlDbType.Int);
    param[7] = new DbParam("@user_id", criteria.UserId, System.Data.SqlDbType.Int);
    param[8] = new DbParam("@sort_column", criteria.SortColumn, System.Data.SqlDbType.VarChar);
    param[9] = new DbParam("@sort_direction", criteria.SortDirection, System.Data.SqlDbType.VarChar);
    param[10] = new DbParam("@column_filters", SerializeColumnFilters(columnFilters), System.Data.SqlDbType.VarChar);

    DataSet ds = Db.GetDataSet("usp_spr_invoice_returns_list_paging_new", param);
    totalRecords = 0;

    // One table is enough to get rows. The count is read only when a second table with a row
    // exists, so totalRecords stays 0 otherwise.
    if (ds != null && ds.Tables.Count > 0)
    {
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            SpareReturns Pmodel = new SpareReturns
            {
                ReturnInvoiceId = Db.ToInteger(row["trn_sale_return_invoice_id"]),
                ReturnInvoiceNo = Db.ToString(row["doc_no"]),
                ReturnInvoiceDate = Db.ToDateTime(row["return_date"]).ToString("dd-MM-yyyy"),
                InvoiceNo = Db.ToString(row["invoice_docno"])
            };
            List.Add(Pmodel);
        }

        if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
        {
            // The new procedures name the count column TotalCount, where the older ones use count.
            totalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
        }
    }

    return List;
}

/// <summary>
/// Joins the filters into one string of key:value pairs separated by "|", in the dictionary's
/// enumeration order. For example, {doc_no: INV1, cust_name: Ra} becomes
/// "doc_no:INV1|cust_name:Ra". No escaping is applied, so a "|" or ":" inside a key or value goes
/// through unchanged. Returns null for a null or empty map.
/// </summary>
private string SerializeColumnFilters(Dictionary<string, string> columnFilters)
{
    if (columnFilters == null || columnFilters.Count == 0)
        return null;

    return string.Join("|", columnFilters.Select(kvp => kvp.Key + ":" + kvp.Value));
}

/// <summary>
/// Server-side paging for the invoice grid, with the same sorting and column filters as the returns
/// grid. Each row is mapped by FillInvoice.
/// </summary>
public IList<SpareInvoice> GetSparesInvoiceListServerSide(CommonSearchCriteria criteria, out int totalRecords)
{
    IList<SpareInvoice> List = new List<SpareInvoice>();
    
    Dictionary<string, string> columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();
    
    DbParam[] param = new DbParam[10];
    param[0] = new DbParam("@page_index", criteria.PageIndex, System.Data.SqlDbType.Int);
    param[1] = new DbParam("@page_size", criteria.PageSize, System.Data.SqlDbType.Int);
    param[2] = new DbParam("@search_string", criteria.SearchText, System.Data.SqlDbType.VarChar);
    param[3] = new DbParam("@dealer_id", criteria.DealerId, System.Data.SqlDbType.Int);
    param[4] = new DbParam("@company_id", criteria.CompanyId, System.Data.SqlDbType.Int);
    param[5] = new DbParam("@from_date", criteria.FromDate, System.Data.SqlDbType.DateTime);
    param[6] = new DbParam("@to_date", criteria.ToDate, System.Data.SqlDbType.DateTime);
    param[7] = new DbParam("@sort_column", criteria.SortColumn, System.Data.SqlDbType.VarChar);
    param[8] = new DbParam("@sort_direction", criteria.SortDirection, System.Data.SqlDbType.VarChar);
    param[9] = new DbParam("@column_filters", SerializeColumnFilters(columnFilters), System.Data.SqlDbType.VarChar);

    DataSet ds = Db.GetDataSet("usp_spr_invoice_list_paging_new", param);
    totalRecords = 0;

    // The null-conditional makes a null DataSet compare as false, so no rows are read and
    // totalRecords stays 0.
    if (ds?.Tables.Count > 0)
    {
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            List.Add(FillInvoice(row));
        }

        if (ds.Tables.Count > 1)
        {
            // Unlike the returns list, this read requires the count table to have a row whenever
            // it exists.
            totalRecords = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
        }
    }
    return List;
}

/// <summary>
/// Maps one grid row onto an invoice using the same columns and Pending/Generated rule as
/// GetSparesInvoiceList. It does not fill BranchId or CBy, so those keep their default values.
/// </summary>
private SpareInvoice FillInvoice(DataRow row)
{
    return new SpareInvoice
    {
        InvoiceId = Db.ToInteger(row["trn_sale_invoice_id"]),
        InvoiceNo = Db.ToString(row["doc_no"]),
        InvoiceDate = Db.ToString(row["invoice_date"]),
        InvoiceValue = Db.ToDecimal(row["grand_total"]),
        InvoiceType = Db.ToString(row["invoice_category_name"]),
        IsPerforma = Db.ToString(row["is_performa"]),
        CustName = Db.ToString(row["cust_name"]),
        Status = Db.ToString(row["is_performa"]) == "Y" ? "Pending" : "Generated"
    };
}

    }
}
