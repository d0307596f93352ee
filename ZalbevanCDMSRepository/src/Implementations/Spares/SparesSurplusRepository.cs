/*
 * Reads and writes spares sale orders, their customer, labour and tax pick lists, and dealer
 * surplus stock by calling stored procedures. Each method fills a DbParam array, runs one
 * procedure through Db.GetDataSet or Db.Insert, and copies the returned rows into model objects
 * one column at a time. The paged list methods take their rows from the first result table and the
 * total count from the second. The save methods return the "retval" found in the first row of the
 * first table. Save packs parts, misc charges and labour lines into two table-valued parameters,
 * and for a "New User" order it first runs a chassis check whose result decides whether the order
 * is written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;

namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    /// <summary>
    /// Has no fields, so every method depends only on its arguments and on what its procedure
    /// returns, and calls can come in any order.
    /// </summary>
    public class SparesSurplusRepository : ISparesSurplusRepository
    {
        /// <summary>
        /// Returns one page of sale orders. The dates arrive as dd_MM_yyyy text and are reformatted
        /// for the database. recordsCount receives the total number of matches across all pages,
        /// not the size of this page.
        /// </summary>
        public IList<SpareSaleOrder> GetSparesSaleOrderList(int pageIndex, int pageSize, string filter, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<SpareSaleOrder> sso = new List<SpareSaleOrder>();
            DbParam[] paramsArray = new DbParam[8];
            paramsArray[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramsArray[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramsArray[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            // An empty from date is passed through as an empty string and not formatted, so the
            // date bound can be left open. Any other value must parse as dd_MM_yyyy for FormatDate
            // to convert it.
            paramsArray[3] = new DbParam("@from_date", fromdate != "" ? Common.Common.FormatDate(fromdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            paramsArray[4] = new DbParam("@to_date", todate != "" ? Common.Common.FormatDate(todate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);

            paramsArray[5] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramsArray[6] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramsArray[7] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet(Storedprocedures.USP_SPR_SPARE_SALE_LIST_PAGING, paramsArray);
            // An out parameter must be set on every path. It stays 0 when the dataset is null or
            // has fewer than two tables.
            recordsCount = 0;
            // Two tables are needed: the page rows in the first and a single count row in the
            // second. With only one table, nothing is read and an empty list is returned.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    SpareSaleOrder s = new SpareSaleOrder();
                    s.DocId = Convert.ToInt32(row["trn_sale_order_id"]);
                    s.DocNo = Convert.ToString(row["doc_no"]);
                    // The date is kept as whatever text the database value converts to. It is not
                    // parsed.
                    s.DocDate = Convert.ToString(row["doc_date"]);
                    s.CName = Convert.ToString(row["cust_name"]);
                    s.GrandTotal =Convert.ToDecimal( row["grand_total"]);
                    sso.Add(s);
                }
                // Reads the first row of the count table, whose "count" column holds the total
                // used for paging.
                var dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }


            return sso;
        }

        public IList<Sale_Order_Customer> GetSaleOrderCustomerList(int pageIndex, int pageSize, string filter,int dealerId, int companyId, int userId, out int recordsCount,string type)
        {
            IList<Sale_Order_Customer> sso = new List<Sale_Order_Customer>();
            DbParam[] paramsArray = new DbParam[7];
            paramsArray[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramsArray[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramsArray[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramsArray[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramsArray[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramsArray[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            paramsArray[6] = new DbParam("@type", type, SqlDbType.VarChar);
            DataSet ds = Db.GetDataSet(Storedprocedures.USP_SPR_SPARE_SALE_CUSTOMER_LIST_PAGING, paramsArray);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Sale_Order_Customer s = new Sale_Order_Customer();
                    s.Id = Convert.ToInt32(row["mst_customer_id"]);
                    // Convert.ToString turns a DBNull column into an empty string, so the text
                    // fields never come back null.
                    s.CustomerName = Convert.ToString(row["cust_name"]);
                    s.CustomerShortName = Convert.ToString(row["cust_short_name"]);
                    s.FatherName = Convert.ToString(row["fathername"]);
                    s.FatherShortName = Convert.ToString(row["father_short_name"]);
                    s.Address = Convert.ToString(row["address1"]);
                    s.ShortAddress = Convert.ToString(row["address_short_name"]);
                    s.Village = Convert.ToString(row["vill_name"]);
                    s.Tehsil = Convert.ToString(row["tehsil_name"]);
                    s.CustomerType = Convert.ToString(row["cust_type"]);
                    s.RegNo = Convert.ToString(row["reg_no"]);
                    s.ChasisNo = Convert.ToString(row["chasis_no"]);
                    s.Pincode = Convert.ToString(row["pincode"]);
                    // Unlike the text columns, Convert.ToInt32 cannot convert DBNull, so
                    // village_id and address_id must be non-null in every returned row.
                    s.VillageId = Convert.ToInt32(row["village_id"]);
                    s.AddressId = Convert.ToInt32(row["address_id"]);


                    sso.Add(s);
                }
                var dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }


            return sso;
        }

        /// <summary>
        /// Pages through labour entries for the sale-order labour grid. It has the same two-table
        /// result shape and count handling as the lists above.
        /// </summary>
        public IList<Sale_Order_Labour> GetSaleOrderLabourList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Sale_Order_Labour> sso = new List<Sale_Order_Labour>();
            DbParam[] paramsArray = new DbParam[6];
            paramsArray[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramsArray[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramsArray[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramsArray[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramsArray[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramsArray[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet(Storedprocedures.USP_SPR_SPARE_SALE_LABOUR_LIST_PAGING, paramsArray);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Sale_Order_Labour s = new Sale_Order_Labour();
                    s.LabourId = Convert.ToInt32(row["mst_labour_id"]);
                    // LabourCode is filled from the sac_code column and LabourDesc from name.
                    s.LabourCode = Convert.ToString(row["sac_code"]);
                    s.LabourDesc = Convert.ToString(row["name"]);
                    // HourPrice is taken from the "hours" column through Db.ToDecimal rather than
                    // Convert.ToDecimal.
                    s.HourPrice = Db.ToDecimal(row["hours"]);
                  
                    sso.Add(s);
                }
                var dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }


            return sso;
        }

        /// <summary>
        /// Pages through tax entries for labour lines. The rows become TaxElement objects, and the
        /// count comes from the second table.
        /// </summary>
        public IList<TaxElement> GetServiceTaxList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<TaxElement> sso = new List<TaxElement>();
            DbParam[] paramsArray = new DbParam[6];
            paramsArray[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            paramsArray[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            paramsArray[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramsArray[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramsArray[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramsArray[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet(Storedprocedures.USP_SPR_LABOUR_SERVICE_TAX_LIST_PAGING, paramsArray);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    TaxElement s = new TaxElement();
                    s.Id = Convert.ToInt32(row["tax_id"]);
                    s.Code = Convert.ToString(row["tax_code"]);
                    s.Name = Convert.ToString(row["tax_name"]);
                    // The GST column is kept as a string through Db.ToString, so Value holds text,
                    // not a number.
                    s.Value = Db.ToString(row["GST"]);
                    sso.Add(s);
                }
                var dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }


            return sso;
        }
        public IList<BaseData> GetSaleOrderTypesList()
        {
            return new List<BaseData>();
        }

        /// <summary>
        /// Saves a sale order with its parts, misc charges and labour lines, and returns a status
        /// code. A "New User" order is first checked by chassis and registration number. The order
        /// procedure runs only when that status is 0 or 1. Its own retval then replaces the status
        /// if it returns a row.
        /// </summary>
        public int Save(SpareSaleOrder model, int dealerId, int companyId, int userId)
        {
            int retStatus = 0;
            DataTable dt = new DataTable();
            // Rows are added below by position, not by column name, so the column order here must
            // stay in step with the object arrays built for parts and misc charges.
            dt.Columns.AddRange(new DataColumn[]{new DataColumn("part_id", typeof(int)),new DataColumn("qty", typeof(decimal)),new DataColumn("mrp", typeof(decimal)), new DataColumn("selling_price", typeof(decimal)),
                new DataColumn("tax_desc", typeof(string)), new DataColumn("disc_type", typeof(string)), new DataColumn("disc_val", typeof(decimal)),new DataColumn("disc_amnt", typeof(decimal)),new DataColumn("net_amnt", typeof(decimal)),new DataColumn("oth_charge_id", typeof(int)),new DataColumn("oth_charge_type", typeof(string)),
                new DataColumn("oth_charge_value", typeof(decimal)),new DataColumn("oth_charge_amount", typeof(decimal)),new DataColumn("bin_location", typeof(string)),new DataColumn("bin_number", typeof(string)),new DataColumn("Ref_id",typeof(int))});
            // Labour lines go into a separate table with its own column layout. It is filled
            // positionally in the same way.
            DataTable ldt = new DataTable();
            ldt.Columns.AddRange(new DataColumn[]{new DataColumn("labour_id", typeof(int)),new DataColumn("price", typeof(decimal)),new DataColumn("taxid", typeof(int)), new DataColumn("tax", typeof(decimal)),
                new DataColumn("disc_type", typeof(string)), new DataColumn("disc_val", typeof(decimal)), new DataColumn("disc_amnt", typeof(decimal)),new DataColumn("net_amnt", typeof(decimal))});
            if (model.PartsList != null && model.PartsList.Count > 0)
            {
                foreach (PartList s in model.PartsList)
                {
                    // Part rows fill the first nine columns and leave the charge and bin columns
                    // null. Ref_id 1 marks the row as a part. Tax is written into tax_desc and
                    // NetMrp into net_amnt.
                    dt.Rows.Add(new object[]{s.PartId,s.Qnty,s.MRP,s.SellingPrice,s.Tax,s.DiscType,s.DiscVal,s.DiscAmnt,s.NetMrp,null,null,
                        null,null,null,null,1});
                }
                
                
            }
            if (model.MiscChargeList != null && model.MiscChargeList.Count > 0)
            {
                foreach (MiscCharge s in model.MiscChargeList)
                {
                    // Charge rows leave the part columns null and fill the charge columns. Ref_id
                    // 2 marks the row as a charge. This lets one table carry both kinds of line.
                    dt.Rows.Add(new object[]{null,null,null,null,null,null,null,null,null,s.ChargeId,s.ChargeType,
                        s.ChargeVal,s.ChargeAmount,null,null,2});
                }


            }
            // A null or empty list adds no rows, but the empty table is still sent as a parameter.
            if (model.SpareSaleLabourList != null && model.SpareSaleLabourList.Count > 0)
            {
                foreach (Sale_Order_Labour s in model.SpareSaleLabourList)
                {
                    ldt.Rows.Add(new object[]{s.LabourId,s.Price,s.TaxId,s.TaxValue,
                       s.DiscType,s.DiscVal,s.DiscAmount,s.NetAmount});
                }


            }
           


            // The comparison is exact and case-sensitive. For any other Type the check is skipped
            // and retStatus stays 0.
            if (model.Type == "New User")
            {     DbParam[] paramsArray1 = new DbParam[2];
                paramsArray1[0] = new DbParam("@chasis_no", model.ChasisNo, SqlDbType.VarChar);
                paramsArray1[1] = new DbParam("@reg_no", model.RegNo, SqlDbType.VarChar);
                // This procedure is named by a literal string, not by a Storedprocedures constant.
                // It gets only the chassis and registration numbers.
                DataSet ds1 = Db.GetDataSet("usp_en_check_chasis_no", paramsArray1);
                if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
                {
                    // If the check returns no row, retStatus keeps its value of 0.
                    retStatus = Convert.ToInt32(ds1.Tables[0].Rows[0]["retval"]);
                }
            }
            // The order is written only when the check was skipped, returned nothing, or gave 0 or
            // 1. For example, a check result of 2 skips the save and is returned to the caller
            // unchanged.
            if (retStatus==1 || retStatus==0)
            {
                DbParam[] paramsArray = new DbParam[18];
                paramsArray[0] = new DbParam("@sale_order_type_code", model.SaleOrderCode, SqlDbType.VarChar);
                paramsArray[1] = new DbParam("@cust_name", model.CustomerName, SqlDbType.VarChar);
                paramsArray[2] = new DbParam("@cust_addr", model.Address, SqlDbType.VarChar);
                paramsArray[3] = new DbParam("@cust_pin", model.Pincode, SqlDbType.VarChar);
                paramsArray[4] = new DbParam("@village_id", model.VillageId, SqlDbType.Int);
                paramsArray[5] = new DbParam("@cust_id", model.CustomerId, SqlDbType.Int);
                // The date is converted from dd_MM_yyyy text to the database format string, and
                // that string is sent with SqlDbType.DateTime.
                paramsArray[6] = new DbParam("@doc_date", Common.Common.FormatDate(model.DocDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.DateTime);
                paramsArray[7] = new DbParam("@chasis_no", model.ChasisNo, SqlDbType.VarChar);
                paramsArray[8] = new DbParam("@reg_no", model.RegNo, SqlDbType.VarChar);
                paramsArray[9] = new DbParam("@grand_total", model.GrandTotal, SqlDbType.Decimal);
                paramsArray[10] = new DbParam("@total_quantity", model.TotalQuantity, SqlDbType.Int);
                paramsArray[11] = new DbParam("@total_items", model.TotalItems, SqlDbType.Int);

                paramsArray[12] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
                paramsArray[13] = new DbParam("@company_id", companyId, SqlDbType.Int);
                paramsArray[14] = new DbParam("@user_id", userId, SqlDbType.Int);

                // Both tables are sent as structured parameters on every call, even when they have
                // no rows.
                paramsArray[15] = new DbParam("@tbl_trn_spares_invoice_line", dt, SqlDbType.Structured);
                paramsArray[16] = new DbParam("@tbl_spares_sale_order_labour", ldt, SqlDbType.Structured);
                paramsArray[17] = new DbParam("@address_id", model.AddressId, SqlDbType.Int);
                DataSet ds = Db.GetDataSet(Storedprocedures.USP_SPR_SALE_ORDER_INS_UPD, paramsArray);

                // If the save returns no row, retStatus keeps the chassis-check value. For
                // example, a check result of 1 followed by an empty save result returns 1.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    retStatus = Convert.ToInt32(ds.Tables[0].Rows[0]["retval"]);
                }
            }
          

            return retStatus;
        }

        /// <summary>
        /// Loads one sale order for viewing. The procedure's result tables are read in a fixed
        /// order: the header in table 0, parts in 1, other charges in 2 and labour in 3.
        /// </summary>
        public SpareSaleOrder SparesSaleOrderView(int DocId, int dealerId, int companyId,int userId)
        {
            SpareSaleOrder sparesOrder = new SpareSaleOrder();
           
            DbParam[] paramsArray = new DbParam[4];
            paramsArray[0] = new DbParam("@sale_order_id", DocId, SqlDbType.Int);
            paramsArray[1] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramsArray[2] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramsArray[3] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet(Storedprocedures.USP_SPR_SPARE_SALE_ORDER_GET, paramsArray);
            IList<PartList> partslist = new List<PartList>();
            IList<PartCharges> chargeslist = new List<PartCharges>();
            IList<Sale_Order_Labour> labour = new List<Sale_Order_Labour>();

            // Only the header table is checked. Tables 1 to 3 are then indexed directly, so they
            // must be present whenever the header has a row.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                //spare order
                sparesOrder.DocId = Convert.ToInt32(ds.Tables[0].Rows[0]["trn_sale_order_id"]);
                sparesOrder.DocDate = Convert.ToString(ds.Tables[0].Rows[0]["date_ordered"]);
               
                sparesOrder.SaleOrderCode = Convert.ToString(ds.Tables[0].Rows[0]["ref_list_code"]);
                // For QNC and QAT orders, a non-empty new_name, new_address or new_pincode takes
                // priority. An empty or DBNull value falls back to the master customer column.
                if(sparesOrder.SaleOrderCode == "QNC" || sparesOrder.SaleOrderCode == "QAT")
                {
                    sparesOrder.CustomerName = Convert.ToString(ds.Tables[0].Rows[0]["new_name"]) == "" ? Convert.ToString(ds.Tables[0].Rows[0]["cust_name"]) : Convert.ToString(ds.Tables[0].Rows[0]["new_name"]); 
                    sparesOrder.Address = Convert.ToString(ds.Tables[0].Rows[0]["new_address"]) == "" ? Convert.ToString(ds.Tables[0].Rows[0]["address1"]) : Convert.ToString(ds.Tables[0].Rows[0]["new_address"]); 
                    sparesOrder.Pincode = Convert.ToString(ds.Tables[0].Rows[0]["new_pincode"]) == "" ? Convert.ToString(ds.Tables[0].Rows[0]["pincode"]) : Convert.ToString(ds.Tables[0].Rows[0]["new_pincode"]); 
                }
                else
                {
                    sparesOrder.CustomerName = Convert.ToString(ds.Tables[0].Rows[0]["cust_name"]);
                    sparesOrder.Address = Convert.ToString(ds.Tables[0].Rows[0]["address1"]);
                    sparesOrder.Pincode = Convert.ToString(ds.Tables[0].Rows[0]["pincode"]);
                }
               


                sparesOrder.DocNo = Convert.ToString(ds.Tables[0].Rows[0]["doc_no"]);
                // TotalItems comes from total_lines and TotalQuantity from total_qty, the header's
                // own totals.
                sparesOrder.TotalItems = Convert.ToInt32(ds.Tables[0].Rows[0]["total_lines"]);
                sparesOrder.TotalQuantity = Convert.ToInt32(ds.Tables[0].Rows[0]["total_qty"]);
                sparesOrder.GrandTotal = Convert.ToDecimal(ds.Tables[0].Rows[0]["grand_total"]);
                sparesOrder.ChasisNo = Convert.ToString(ds.Tables[0].Rows[0]["chasis_no"]);
                sparesOrder.RegNo = Convert.ToString(ds.Tables[0].Rows[0]["reg_no"]);
                sparesOrder.VillageName = Convert.ToString(ds.Tables[0].Rows[0]["vill_name"]);
                // The CustomerId column must be non-null, because Convert.ToInt32 cannot convert
                // DBNull.
                sparesOrder.CustomerId =Convert.ToInt32(ds.Tables[0].Rows[0]["CustomerId"]);


                //parts
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    PartList partslist1 = new PartList();
                    partslist1.PartId = Convert.ToInt32(row["mst_material_id"]);
                    partslist1.Code = Convert.ToString(row["code"]);
                    partslist1.PDescription = Convert.ToString(row["description"]);
                    // If qty_ordered holds a fraction, Convert.ToInt32 rounds it to the nearest
                    // integer with ties to even, so 2.5 becomes 2 and 3.5 becomes 4.
                    partslist1.Qnty = Convert.ToInt32(row["qty_ordered"]);
                    partslist1.MRP = Convert.ToDecimal(row["mrp"]);
                    partslist1.SellingPrice = Convert.ToDecimal(row["price_entered"]);
                    partslist1.TaxValue = Convert.ToString(row["tax_percent"]);
                    // A stored discount type of "F" is shown as "V". Any other code passes through
                    // unchanged. The charge and labour rows below map their types the same way.
                    partslist1.DiscType = Convert.ToString(row["discount_type"]) == "F" ? "V" : Convert.ToString(row["discount_type"]);
                    partslist1.DiscVal = Convert.ToDecimal(row["discount_value"]);
                    partslist1.DiscAmnt = Convert.ToDecimal(row["discount"]);
                    partslist1.NetMrp= Convert.ToDecimal(row["line_net_amount"]);
                    partslist.Add(partslist1);
                    
                }

                //other charges
                foreach (DataRow row in ds.Tables[2].Rows)
                {
                    PartCharges misc = new PartCharges();
                    misc.Id = Convert.ToInt32(row["charge_id"]);
                    misc.Code = Convert.ToString(row["code"]);
                    // Charges are read into PartCharges and assigned to PartChargesList, not into
                    // the MiscCharge list that Save reads.
                    misc.ChargeType = Convert.ToString(row["charge_type"])=="F"?"V": Convert.ToString(row["charge_type"]);
                    misc.ChargeValue=Convert.ToDecimal(row["charge_value"]);
                    misc.ChargeAmount= Convert.ToDecimal(row["charge_amount"]);
                    misc.IsNegative = Convert.ToString(row["is_negative"]);
                    misc.SubCategoryName = Convert.ToString(row["ref_list_name"]);
                    chargeslist.Add(misc);
                    
                }

                //labour
                foreach (DataRow row in ds.Tables[3].Rows)
                {
                    Sale_Order_Labour lab = new Sale_Order_Labour();
                    lab.LabourId = Convert.ToInt32(row["mst_labour_id"]);
                    lab.LabourDesc = Convert.ToString(row["name"]);
                    lab.Price =Convert.ToDecimal( row["labour_amount"]);
                    // The labour tax percent is converted to decimal here, while part lines keep
                    // tax_percent as a string.
                    lab.TaxValue = Convert.ToDecimal(row["tax_percent"]);
                    lab.DiscType =Convert.ToString( row["disc_type"])=="F" ? "V" : Convert.ToString(row["disc_type"]);
                    lab.DiscVal = Convert.ToDecimal(row["disc_value"]);
                    lab.DiscAmount= Convert.ToDecimal(row["disc_amount"]);
                    lab.NetAmount = Convert.ToDecimal(row["net_amount"]);
                    labour.Add(lab);

                }

            }
            // The lists are assigned even when no header row came back. The caller then gets empty
            // lists and a DocId of 0 instead of nulls.
            sparesOrder.PartsList = partslist;
            sparesOrder.PartChargesList = chargeslist;
            sparesOrder.SpareSaleLabourList = labour;

            return sparesOrder;
        }

        /// <summary>
        /// Returns the surplus stock list for a dealer branch. The dealer, company, user and branch
        /// ids are sent, and recordsCount is read from the second result table as in the other
        /// lists.
        /// </summary>
        public IList<M_SparesSurplus> GetSparesSurplus(int pageIndex, int pageSize, string filter, int dealerId, int companyId , int userId, int branchId, out int recordsCount)
        {
            IList<M_SparesSurplus> sso = new List<M_SparesSurplus>();
            DbParam[] paramsArray = new DbParam[4];
            paramsArray[0] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramsArray[1] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramsArray[2] = new DbParam("@user_id", userId, SqlDbType.Int);
            paramsArray[3] = new DbParam("@branch_id", branchId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet(Storedprocedures.USP_DLR_SURPLUS_QTY_GET, paramsArray);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_SparesSurplus s = new M_SparesSurplus();
                    s.Id = Convert.ToInt32(row["Id"]);
                    s.Code = Convert.ToString(row["Code"]);
                    s.Description = Convert.ToString(row["Description"]);
                    // QtyOnHand and SurplusQty are read as integers, and both columns must be
                    // non-null.
                    s.QtyOnHand = Convert.ToInt32(row["QtyOnHand"]);
                    s.SurplusQty = Convert.ToInt32(row["SurplusQty"]);
                    sso.Add(s);
                }
                var dr = ds.Tables[1].Rows[0];
                if (dr != null)
                {
                    recordsCount = Db.ToInteger(dr["count"]);
                }
            }

            return sso;
        }
       

        /// <summary>
        /// Returns matching part numbers with their on-hand and surplus quantities for a search
        /// string. Only one result table is read, and no count is returned.
        /// </summary>
        public List<M_PartNumber> GetPartNumber(string filter, int dealerId, int companyId,  int branchId, int userId)
        {
            List<M_PartNumber> MList = new List<M_PartNumber>();
            DbParam[] paramsArray = new DbParam[4];
            paramsArray[0] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramsArray[1] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramsArray[2] = new DbParam("@company_id", companyId, SqlDbType.Int);
           
            paramsArray[3] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet(Storedprocedures.USP_DLR_SURPLUS_GET_PARTNUMBER, paramsArray);
            // One table is enough here, unlike the paged lists, which need two.
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_PartNumber mst = new M_PartNumber();
                    mst.Code = Convert.ToString(row["Code"]);
                    mst.QtyOnHand = Convert.ToInt32(row["QtyOnHand"]);
                    mst.SurplusQty = Convert.ToInt32(row["SurplusQty"]);
                
                    MList.Add(mst);
                }
            }

            return MList;
        }

        /// <summary>
        /// Returns true when the procedure's "count" column is above zero for the given part
        /// number.
        /// </summary>
        public bool ValidatePartNumber(string partnumber, int dealerId, int companyId, int userId)
        {
            DbParam[] paramsArray = new DbParam[4];
            paramsArray[0] = new DbParam("@partnumber", partnumber, SqlDbType.VarChar);
            paramsArray[1] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            paramsArray[2] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramsArray[3] = new DbParam("@user_id", userId, SqlDbType.Int);
            

            // The first table and its first row are read directly, with no null or row check, so
            // the procedure must always return a count row.
            var dt = Db.GetDataSet(Storedprocedures.USP_DLR_SURPLUS_VALIDATE_PARTNUMBER, paramsArray).Tables[0];

            int intcount = Db.ToInteger(dt.Rows[0]["count"]);

            if (intcount > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Saves one surplus entry and returns the procedure's retval. A positive Id sends the
        /// material id to the update procedure. An Id of 0 or below calls the save procedure with
        /// only the part number.
        /// </summary>
        public int SaveSparesSurplus(M_SparesSurplus surplus, int dealerId, int companyId, int branch_id, int userId)
        {
            int Retval = 0;

            // ds is assigned up front, and one of the two branches always replaces it with the
            // procedure result.
            DataSet ds = new DataSet();
            if (surplus.Id > 0)
            {
                DbParam[] paramsArray = new DbParam[7];
                paramsArray[0] = new DbParam("@material_id", surplus.Id, SqlDbType.Int);
                paramsArray[1] = new DbParam("@partnumber", surplus.Code, SqlDbType.VarChar);
                paramsArray[2] = new DbParam("@surplusQty", surplus.SurplusQty, SqlDbType.Int);
                paramsArray[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
                paramsArray[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
                paramsArray[5] = new DbParam("@branch_id", branch_id, SqlDbType.Int);
                paramsArray[6] = new DbParam("@user_id", userId, SqlDbType.Int);
                ds = Db.GetDataSet(Storedprocedures.USP_DLR_UPDATE_SPARES_SURPLUS, paramsArray);
            }
            else
            {
                DbParam[] paramsArray = new DbParam[6];
                paramsArray[0] = new DbParam("@partnumber", surplus.Code, SqlDbType.VarChar);
                paramsArray[1] = new DbParam("@surplusQty", surplus.SurplusQty, SqlDbType.Int);
                paramsArray[2] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
                paramsArray[3] = new DbParam("@company_id", companyId, SqlDbType.Int);
                paramsArray[4] = new DbParam("@branch_id", branch_id, SqlDbType.Int);
                paramsArray[5] = new DbParam("@user_id", userId, SqlDbType.Int);
                ds = Db.GetDataSet(Storedprocedures.USP_DLR_SAVE_SPARES_SURPLUS, paramsArray);
            }

            // Retval stays 0 when the procedure returns no row.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                Retval = Convert.ToInt32(ds.Tables[0].Rows[0]["retval"]);
            }

            return Retval;
        }

        /// <summary>
        /// Removes one surplus entry for the dealer branch and returns the result of Db.Insert for
        /// the delete procedure.
        /// </summary>
        public int Delete(int Id, int dealerid,int companyId, int branch_id,int userid)
        {

            DbParam[] paramsArray = new DbParam[5];
            paramsArray[0] = new DbParam("@Id", Id, SqlDbType.VarChar);
            paramsArray[1] = new DbParam("@dealer_id", dealerid, SqlDbType.Int);
            paramsArray[2] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramsArray[3] = new DbParam("@branch_id", branch_id, SqlDbType.Int);
            paramsArray[4] = new DbParam("@user_id", userid, SqlDbType.Int);
            return Db.Insert(Storedprocedures.USP_DLR_DELETE_SPARES_SURPLUS, paramsArray, true);
        }

        /// <summary>
        /// Lists surplus stock across dealers for a company, optionally narrowed by state and
        /// search string. No dealer id is sent, so rows from many dealers come back, each with the
        /// dealer's code, location, name, state and mobile number.
        /// </summary>
        public IList<M_SurplusPanIndia> GetSurplusAllDealer(string filter, int companyId, int userId,int state_id)
        {
            List<M_SurplusPanIndia> MList = new List<M_SurplusPanIndia>();
           
            DbParam[] paramsArray = new DbParam[4];
            paramsArray[0] = new DbParam("@company_id", companyId, SqlDbType.Int);
            paramsArray[1] = new DbParam("@user_id", userId, SqlDbType.Int);
            paramsArray[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            paramsArray[3] = new DbParam("@state_id", state_id, SqlDbType.Int);
            DataSet ds = Db.GetDataSet(Storedprocedures.USP_DLR_GET_SURPLUS_ALLDEALER, paramsArray);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_SurplusPanIndia mst = new M_SurplusPanIndia();
                    mst.Id = Convert.ToInt32(row["Id"]);
                    // PartNumber comes from the Code column and Name from DealerName.
                    mst.PartNumber = Convert.ToString(row["Code"]);
                    mst.Description = Convert.ToString(row["Description"]);
                    mst.DealerCode = Convert.ToString(row["DealerCode"]);
                    mst.DealerLocation = Convert.ToString(row["DealerLocation"]);
                    mst.Name = Convert.ToString(row["DealerName"]);
                    mst.MobileNumber = Convert.ToString(row["MobileNumber"]);
                    // Qty holds the dealer's SurplusQty, and the column must be non-null.
                    mst.Qty = Convert.ToInt32(row["SurplusQty"]);
                    mst.DealerState = Convert.ToString(row["DealerState"]);
                    MList.Add(mst);
                }
            }

            return MList;
        }

    }
}
