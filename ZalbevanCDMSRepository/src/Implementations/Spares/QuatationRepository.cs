/*
 * Lists, saves, views and deletes dealer spare-parts sale orders and spare surplus records, and
 * serves paged lookups of customers, labour and service taxes for those screens. Every method
 * builds a DbParam array, calls one stored procedure through Db, and maps the returned DataSet
 * rows onto business models by column name. Paged lists read rows from the first result table and
 * a total count from a single row in the second. Save and the surplus writers read a "retval"
 * integer from the first result row and hand it back as the outcome code. The class keeps no state
 * between calls.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.SearchCriteria;


namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    /// <summary>
    /// Holds no fields, so calls can come in any order and each one is independent of the others.
    /// </summary>
    public class QuatationRepository : IQuatationRepository
    {
        /// <summary>
        /// Returns one page of sale orders for the dealer, company and user, and passes the total
        /// match count back through recordsCount. Only the document id, number, date, customer name
        /// and grand total are mapped from each row.
        /// </summary>
        public IList<SpareSaleOrder> GetSparesSaleOrderList(int pageIndex, int pageSize, string filter, string fromdate, string todate,
           int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<SpareSaleOrder> list = new List<SpareSaleOrder>();
            DbParam[] objParams =
                {
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int),
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                    new DbParam("@from_date", fromdate != "" ?Common.Common.FormatDate(fromdate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB):"", SqlDbType.VarChar),
                     new DbParam("@to_date", todate != "" ?Common.Common.FormatDate(todate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB):"", SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int),
                };
            // The list is filled only when the procedure returns at least two tables: page rows
            // first, then the count. With fewer tables the method returns an empty list and a
            // count of 0.
            DataSet ds = Db.GetDataSet("usp_spr_spare_sale_list_paging", objParams);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                // Convert.ToInt32 and Convert.ToDecimal throw on a database null, so the id and
                // grand_total columns must always carry a value. Convert.ToString turns a null
                // into an empty string.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    SpareSaleOrder m = new SpareSaleOrder();
                    m.DocId = Convert.ToInt32(dr["trn_sale_order_id"]);
                    m.DocNo = Convert.ToString(dr["doc_no"]);
                    m.DocDate = Convert.ToString(dr["doc_date"]);
                    m.CName = Convert.ToString(dr["cust_name"]);
                    m.GrandTotal = Convert.ToDecimal(dr["grand_total"]);
                    list.Add(m);
                }

                // The second table is read as exactly one row whose "count" column holds the total
                // number of matches before paging. The caller uses this number to work out how
                // many pages there are.
                DataRow row = ds.Tables[1].Rows[0];
                if (row != null)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }
            return list;
        }
        /// <summary>
        /// Returns one page of customers for the sale-order customer picker. The type string is
        /// passed to the procedure unchanged, and the total match count comes back through
        /// recordsCount in the same two-table shape used by the other paged lists.
        /// </summary>
        public IList<Sale_Order_Customer> GetSaleOrderCustomerList(int pageIndex, int pageSize, string filter,
            int dealerId, int companyId, int userId, out int recordsCount,string type)
        {
            IList<Sale_Order_Customer> list = new List<Sale_Order_Customer>();
            DbParam[] objParams =
                {
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int),
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int),
                    new DbParam("@type", type, SqlDbType.VarChar),
                };
            DataSet ds = Db.GetDataSet("usp_spr_spare_sale_customer_list_paging", objParams);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    Sale_Order_Customer m = new Sale_Order_Customer();
                    m.Id = Convert.ToInt32(dr["mst_customer_id"]);
                    m.CustomerName = Convert.ToString(dr["cust_name"]);
                    m.CustomerShortName = Convert.ToString(dr["cust_short_name"]);
                    m.FatherName = Convert.ToString(dr["fathername"]);
                    m.FatherShortName = Convert.ToString(dr["father_short_name"]);
                    m.Address = Convert.ToString(dr["address1"]);
                    m.ShortAddress = Convert.ToString(dr["address_short_name"]);
                    m.Village = Convert.ToString(dr["vill_name"]);
                    m.Tehsil = Convert.ToString(dr["tehsil_name"]);
                    m.CustomerType = Convert.ToString(dr["cust_type"]);
                    m.RegNo = Convert.ToString(dr["reg_no"]);
                    m.ChasisNo = Convert.ToString(dr["chasis_no"]);
                    m.Pincode = Convert.ToString(dr["pincode"]);
                    // village_id and address_id go through Convert.ToInt32, which throws on a
                    // database null, so the procedure must return both for every customer row.
                    m.VillageId = Convert.ToInt32(dr["village_id"]);
                    m.AddressId = Convert.ToInt32(dr["address_id"]);
                    list.Add(m);
                }

                DataRow row = ds.Tables[1].Rows[0];
                if (row != null)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }
            return list;

        }
        /// <summary>
        /// Returns one page of labour entries with their code, description and price. The paging
        /// and count contract matches the other list methods.
        /// </summary>
        public IList<Sale_Order_Labour> GetSaleOrderLabourList(int pageIndex, int pageSize, string filter,
            int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<Sale_Order_Labour> list = new List<Sale_Order_Labour>();
            DbParam[] objParams =
                {
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int),
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int),
                };
            DataSet ds = Db.GetDataSet("usp_spr_spare_sale_labour_list_paging", objParams);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    Sale_Order_Labour m = new Sale_Order_Labour();
                    m.LabourId = Convert.ToInt32(dr["mst_labour_id"]);
                    m.LabourCode = Convert.ToString(dr["sac_code"]);
                    m.LabourDesc = Convert.ToString(dr["name"]);
                    // The "hours" column is read through Db.ToDecimal into HourPrice, so the price
                    // shown to the caller comes from that column.
                    m.HourPrice = Db.ToDecimal(dr["hours"]);
                    list.Add(m);
                }

                DataRow row = ds.Tables[1].Rows[0];
                if (row != null)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }
            return list;

        }
        /// <summary>
        /// Returns one page of the taxes that can be applied to labour lines. Paging and counting
        /// work the same way as in the other list methods.
        /// </summary>
        public IList<TaxElement> GetServiceTaxList(int pageIndex, int pageSize, string filter,
         int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<TaxElement> list = new List<TaxElement>();
            DbParam[] objParams =
                {
                    new DbParam("@page_index", pageIndex, SqlDbType.Int),
                    new DbParam("@page_size", pageSize, SqlDbType.Int),
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int),
                };
            DataSet ds = Db.GetDataSet("usp_spr_labour_service_tax_list_paging", objParams);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    TaxElement m = new TaxElement();
                    m.Id = Convert.ToInt32(dr["tax_id"]);
                    m.Code = Convert.ToString(dr["tax_code"]);
                    m.Name = Convert.ToString(dr["tax_name"]);
                    // The "GST" column is kept as a string in Value and is not parsed here. Any
                    // arithmetic on the rate happens elsewhere.
                    m.Value = Db.ToString(dr["GST"]);
                    list.Add(m);
                }

                DataRow row = ds.Tables[1].Rows[0];
                if (row != null)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }
            return list;

        }
        public IList<BaseData> GetSaleOrderTypesList()
        {
            return new List<BaseData>();
        }
        /// <summary>
        /// Saves a sale order with its part, charge and labour lines in one procedure call and
        /// returns that call's retval. For a "New User" order it first runs a chassis and
        /// registration check. If the check yields any code other than 0 or 1, that code is
        /// returned and nothing is saved.
        /// </summary>
        public int Save(SpareSaleOrder model, int dealerId, int companyId, int userId)
        {
            //set variable to return for error checking
            int error_code = 0;

            #region create table valued parameter
            //for spr spare parts  
            DataTable dtParts = new DataTable();
            // Rows.Add below fills these columns by position, so the order of Columns.Add must
            // match the column order of the procedure's table type. The column order here must
            // also match the argument order in every Rows.Add call.
            dtParts.Columns.Add("part_id", typeof(int));
            dtParts.Columns.Add("qty", typeof(decimal));
            dtParts.Columns.Add("mrp", typeof(decimal));
            dtParts.Columns.Add("selling_price", typeof(decimal));
            dtParts.Columns.Add("tax_desc", typeof(string));
            dtParts.Columns.Add("disc_type", typeof(string));
            dtParts.Columns.Add("disc_val", typeof(decimal));
            dtParts.Columns.Add("disc_amnt", typeof(decimal));
            dtParts.Columns.Add("net_amnt", typeof(decimal));
            dtParts.Columns.Add("oth_charge_id", typeof(int));
            dtParts.Columns.Add("oth_charge_type", typeof(string));
            dtParts.Columns.Add("oth_charge_value", typeof(decimal));
            dtParts.Columns.Add("oth_charge_amount", typeof(decimal));
            dtParts.Columns.Add("bin_location", typeof(string));
            dtParts.Columns.Add("bin_number", typeof(string));
            dtParts.Columns.Add("Ref_id", typeof(int));

            //spr activity
            DataTable dtLaobrs = new DataTable();
            dtLaobrs.Columns.Add("labour_id", typeof(int));
            dtLaobrs.Columns.Add("price", typeof(decimal));
            dtLaobrs.Columns.Add("taxid", typeof(int));
            dtLaobrs.Columns.Add("tax", typeof(decimal));
            dtLaobrs.Columns.Add("disc_type", typeof(string));
            dtLaobrs.Columns.Add("disc_val", typeof(decimal));
            dtLaobrs.Columns.Add("disc_amnt", typeof(decimal));
            dtLaobrs.Columns.Add("net_amnt", typeof(decimal));


            #endregion

            #region spare parts
            if (model.PartsList != null && model.PartsList.Count > 0)
            {
                foreach (PartList d in model.PartsList)
                {
                    // A part line fills the first nine columns and leaves the six charge and bin
                    // columns empty. Ref_id 1 marks the row as a part line so the procedure can
                    // tell it apart from charge rows in the same table.
                    dtParts.Rows.Add(
                        d.PartId,
                        d.Qnty,
                        d.MRP,
                        d.SellingPrice,
                        d.Tax,
                        d.DiscType,
                        d.DiscVal,
                        d.DiscAmnt,
                        d.NetMrp,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        1
                        );
                }
            }
            if (model.MiscChargeList != null && model.MiscChargeList.Count > 0)
            {
                foreach (MiscCharge d in model.MiscChargeList)
                {
                    // Miscellaneous charges share the parts table. They leave the nine part
                    // columns empty, fill the four oth_charge columns, leave the bin columns
                    // empty, and carry Ref_id 2. For example, one part and two charges give three
                    // rows with Ref_id values 1, 2 and 2.
                    dtParts.Rows.Add(
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        d.ChargeId,
                        d.ChargeType,
                        d.ChargeVal,
                        d.ChargeAmount,
                        null,
                        null,
                        2
                        );
                }
            }
            if (model.SpareSaleLabourList != null && model.SpareSaleLabourList.Count > 0)
            {
                foreach (Sale_Order_Labour d in model.SpareSaleLabourList)
                {
                    // Each labour line becomes one row of the separate labour table, in the same
                    // eight-column order declared above. The tax column takes TaxValue, and the
                    // view method later reads a tax_percent column back into that property.
                    dtLaobrs.Rows.Add(
                        d.LabourId,
                        d.Price,
                        d.TaxId,
                        d.TaxValue,
                        d.DiscType,
                        d.DiscVal,
                        d.DiscAmount,
                        d.NetAmount);
                }
            }
            #endregion

            //call the service if it is newuser, call check chasis number sp
            if (model.Type == "New User")
            {
                // The check runs only when Type is exactly "New User". For every other type
                // error_code stays 0 and the save goes ahead without any chassis check.
                DbParam[] checkChasisParams =
              {
                    new DbParam("@chasis_no", model.ChasisNo, SqlDbType.VarChar),
                    new DbParam("@reg_no", model.RegNo, SqlDbType.VarChar)
                };
                DataSet checkChasisDataSet = Db.GetDataSet("usp_en_check_chasis_no", checkChasisParams);
                // If the check returns no table or no row, error_code keeps its value of 0, so the
                // save still runs.
                if (checkChasisDataSet != null && checkChasisDataSet.Tables.Count > 0 &&
                    checkChasisDataSet.Tables[0].Rows.Count > 0)
                {
                    error_code = Convert.ToInt32(checkChasisDataSet.Tables[0].Rows[0]["retval"]);
                }
            }
            //if server side error and vehicle not already booked then call registration sp
            if (error_code == 1 || error_code == 0)
            {
                // Both line tables are always sent, even when they are empty, along with the
                // customer, vehicle, totals and location names. The procedure decides whether to
                // insert or update the order.
                DbParam[] spareSaleOrderTypeParam =
              {
                    new DbParam("@sale_order_type_code", model.SaleOrderCode, SqlDbType.VarChar),
                    new DbParam("@cust_name", model.CustomerName, SqlDbType.VarChar),
                    new DbParam("@cust_addr", model.Address, SqlDbType.VarChar),
                    new DbParam("@cust_pin", model.Pincode, SqlDbType.VarChar),
                    new DbParam("@village_id", model.VillageId, SqlDbType.Int),
                    new DbParam("@cust_id",model.CustomerId , SqlDbType.Int),
                    new DbParam("@doc_date", Common.Common.FormatDate(model.DocDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.DateTime),
                    new DbParam("@chasis_no", model.ChasisNo, SqlDbType.VarChar),
                    new DbParam("@reg_no", model.RegNo, SqlDbType.VarChar),
                    new DbParam("@grand_total", model.GrandTotal, SqlDbType.Decimal),
                    new DbParam("@total_quantity", model.TotalQuantity, SqlDbType.Int),
                    new DbParam("@total_items", model.TotalItems, SqlDbType.Int),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int),
                    new DbParam("@tbl_trn_spares_invoice_line", dtParts, SqlDbType.Structured),
                    new DbParam("@tbl_spares_sale_order_labour", dtLaobrs, SqlDbType.Structured),
                    new DbParam("@address_id", model.AddressId, SqlDbType.Int),
                    new DbParam("@state_name",model.StateName,SqlDbType.VarChar),
                    new DbParam("@district_name",model.DistrictName,SqlDbType.VarChar),
                    new DbParam("@tehsil_name",model.TehsilName,SqlDbType.VarChar),
                    new DbParam("@village_name",model.VillageName,SqlDbType.VarChar),
                };
                // The save's retval replaces the check's code. When the save returns no row, the
                // earlier code (0 or 1) is what comes back.
                DataSet spareSaleOrderDataSet = Db.GetDataSet("usp_spr_sale_order_ins_upd", spareSaleOrderTypeParam);

                if (spareSaleOrderDataSet != null && spareSaleOrderDataSet.Tables.Count > 0 &&
                    spareSaleOrderDataSet.Tables[0].Rows.Count > 0)
                {
                    error_code = Convert.ToInt32(spareSaleOrderDataSet.Tables[0].Rows[0]["retval"]);
                }
            }
            //send newerro_code
            return error_code;
        }
        #region View Sales order
        /// <summary>
        /// Loads one sale order with its part lines, charges and labour lines for viewing or
        /// editing. The procedure must return four tables in the order header, parts, charges,
        /// labour, and the detail tables are indexed directly once the header has a row.
        /// </summary>
        public SpareSaleOrder SparesSaleOrderView(int DocId, int dealerId, int companyId, int userId)
        {
            SpareSaleOrder quationModel = new SpareSaleOrder();
            DbParam[] spareSaleOrderTypeParams =
             {
                 new DbParam("@sale_order_id",DocId,SqlDbType.Int),
                 new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int)
             };
            DataSet QuotationTypedataSet = Db.GetDataSet("usp_spr_spare_sale_order_get", spareSaleOrderTypeParams);
            IList<PartList> _modifylist = new List<PartList>();
            IList<PartCharges> _modifychargelist = new List<PartCharges>();
            IList<Sale_Order_Labour> _modifylabourlist = new List<Sale_Order_Labour>();
            // If the order is not found, the returned model keeps its defaults, with DocId 0 and
            // empty strings, and gets three empty lists instead of null.
            if (QuotationTypedataSet != null && QuotationTypedataSet.Tables.Count > 0 &&
                    QuotationTypedataSet.Tables[0].Rows.Count > 0)
            {
                //quotation Model
                quationModel.DocId = Convert.ToInt32(QuotationTypedataSet.Tables[0].Rows[0]["trn_sale_order_id"]);
                quationModel.DocDate = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["date_ordered"]);
                quationModel.SaleOrderCode = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["ref_list_code"]);
                // For codes QNC and QAT, the new_name, new_address and new_pincode columns
                // override the customer master values whenever they are not empty.
                // Convert.ToString turns a database null into an empty string, so a null override
                // also falls back. For example, if new_name is empty and cust_name holds a name,
                // that name is used.
                if (quationModel.SaleOrderCode == "QNC" || quationModel.SaleOrderCode == "QAT")
                {
                    quationModel.CustomerName = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["new_name"]) == "" ? Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["cust_name"]) : Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["new_name"]);
                    quationModel.Address = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["new_address"]) == "" ? Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["address1"]) : Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["new_address"]);
                    quationModel.Pincode = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["new_pincode"]) == "" ? Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["pincode"]) : Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["new_pincode"]);
                }
                else
                {
                    quationModel.CustomerName = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["cust_name"]);
                    quationModel.Address = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["address1"]);
                    quationModel.Pincode = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["pincode"]);

                }
                quationModel.DocNo = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["doc_no"]);
                // total_lines fills TotalItems and total_qty fills TotalQuantity, the same two
                // values that Save sends as @total_items and @total_quantity.
                quationModel.TotalItems = Convert.ToInt32(QuotationTypedataSet.Tables[0].Rows[0]["total_lines"]);
                quationModel.TotalQuantity = Convert.ToInt32(QuotationTypedataSet.Tables[0].Rows[0]["total_qty"]);
                quationModel.GrandTotal = Convert.ToDecimal(QuotationTypedataSet.Tables[0].Rows[0]["grand_total"]);
                quationModel.ChasisNo = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["chasis_no"]);
                quationModel.RegNo = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["reg_no"]);
                quationModel.VillageName = Convert.ToString(QuotationTypedataSet.Tables[0].Rows[0]["vill_name"]);
                quationModel.CustomerId = Convert.ToInt32(QuotationTypedataSet.Tables[0].Rows[0]["CustomerId"]);
                //PartLists 
                DataTable partTable = QuotationTypedataSet.Tables[1];
                foreach (DataRow r in partTable.Rows)
                {
                    var partList = new PartList();
                    partList.PartId = Convert.ToInt32(r["mst_material_id"]);
                    partList.Code = Convert.ToString(r["code"]);
                    partList.PDescription = Convert.ToString(r["description"]);
                    partList.Qnty = Convert.ToInt32(r["qty_ordered"]);
                    partList.MRP = Convert.ToDecimal(r["mrp"]);
                    partList.SellingPrice = Convert.ToDecimal(r["price_entered"]);
                    partList.TaxValue = Convert.ToString(r["tax_percent"]);
                    // A stored discount type of "F" is shown as "V". Every other code passes
                    // through unchanged. The same mapping is applied to charge types and labour
                    // discount types below.
                    partList.DiscType = Convert.ToString(r["discount_type"]) == "F" ? "V" : Convert.ToString(r["discount_type"]);
                    partList.DiscVal = Convert.ToDecimal(r["discount_value"]);
                    partList.DiscAmnt = Convert.ToDecimal(r["discount"]);
                    partList.NetMrp = Convert.ToDecimal(r["line_net_amount"]);

                    _modifylist.Add(partList);
                }


                //other charges
                DataTable chargeTable = QuotationTypedataSet.Tables[2];
                foreach (DataRow r in chargeTable.Rows)
                {
                    var partList = new PartCharges();
                    partList.Id = Convert.ToInt32(r["charge_id"]);
                    partList.Code = Convert.ToString(r["code"]);
                    partList.ChargeType = Convert.ToString(r["charge_type"]) == "F" ? "V" : Convert.ToString(r["charge_type"]);
                    partList.ChargeValue = Convert.ToDecimal(r["charge_value"]);
                    partList.ChargeAmount = Convert.ToDecimal(r["charge_amount"]);
                    // is_negative is kept as a string, and the model does not turn it into a sign
                    // here.
                    partList.IsNegative = Convert.ToString(r["is_negative"]);
                    partList.SubCategoryName = Convert.ToString(r["ref_list_name"]);
                    _modifychargelist.Add(partList);
                }
                //Quotation labour List
                DataTable tblSaleOrderLabour = QuotationTypedataSet.Tables[3];
                foreach (DataRow r in tblSaleOrderLabour.Rows)
                {
                    var quotationList = new Sale_Order_Labour();
                    quotationList.LabourId = Convert.ToInt32(r["mst_labour_id"]);
                    quotationList.LabourDesc = Convert.ToString(r["name"]);
                    quotationList.Price = Convert.ToDecimal(r["labour_amount"]);
                    quotationList.TaxValue = Convert.ToDecimal(r["tax_percent"]);
                    quotationList.DiscType = Convert.ToString(r["disc_type"]) == "F" ? "V" : Convert.ToString(r["disc_type"]);
                    quotationList.DiscVal = Convert.ToDecimal(r["disc_value"]);
                    quotationList.DiscAmount = Convert.ToDecimal(r["disc_amount"]);
                    quotationList.NetAmount = Convert.ToDecimal(r["net_amount"]);
                    _modifylabourlist.Add(quotationList);
                }
            }
            // The lists are assigned after the if block, so a missing order still returns
            // non-null, empty collections.
            quationModel.PartsList = _modifylist;
            quationModel.PartChargesList = _modifychargelist;
            quationModel.SpareSaleLabourList = _modifylabourlist;
            return quationModel;

        }
        #endregion

        #region
        /// <summary>
        /// Returns the surplus quantities for the dealer's branch. Only dealer, company, user and
        /// branch are sent to the procedure, and recordsCount comes from the "count" column of the
        /// second table's single row.
        /// </summary>
        public IList<M_SparesSurplus> GetSparesSurplus(int pageIndex, int pageSize, string filter,
           int dealerId, int companyId, int userId, int branchId, out int recordsCount)
        {
            IList<M_SparesSurplus> list = new List<M_SparesSurplus>();
            DbParam[] objParams =
                {

                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int),
                    new DbParam("@branch_id", branchId, SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_dlr_surplus_qty_get", objParams);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var m = new M_SparesSurplus();
                    m.Id = Convert.ToInt32(dr["Id"]);
                    m.Code = Convert.ToString(dr["Code"]);
                    m.Description = Convert.ToString(dr["Description"]);
                    // QtyOnHand and SurplusQty go through Convert.ToInt32, which throws on a
                    // database null, so the procedure must return both for every row.
                    m.QtyOnHand = Convert.ToInt32(dr["QtyOnHand"]);
                    m.SurplusQty = Convert.ToInt32(dr["SurplusQty"]);

                    list.Add(m);
                }

                DataRow row = ds.Tables[1].Rows[0];
                if (row != null)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }
            return list;
        }
        /// <summary>
        /// Returns part numbers matching the filter, with their on-hand and surplus quantities, for
        /// autocomplete. No paging or count is involved, and any number of tables after the first
        /// is ignored.
        /// </summary>
        public List<M_PartNumber> GetPartNumber(string filter, int dealerId, int companyId, int branchId, int userId)
        {
            List<M_PartNumber> list = new List<M_PartNumber>();
            DbParam[] objParams =
                {
                    new DbParam("@search_string", filter, SqlDbType.VarChar),
                  new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int),
                };
            DataSet ds = Db.GetDataSet("usp_dlr_GetPartNumberForAutoComplete", objParams);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var m = new M_PartNumber();
                    m.Code = Convert.ToString(dr["Code"]);
                    m.QtyOnHand = Convert.ToInt32(dr["QtyOnHand"]);
                    m.SurplusQty = Convert.ToInt32(dr["SurplusQty"]);

                    list.Add(m);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns true when the procedure reports at least one part with this number. The result
        /// is read as the "count" column of the first row of the first table, so the procedure must
        /// always return that row; otherwise the indexing throws.
        /// </summary>
        public bool ValidatePartNumber(string partnumber, int dealerId, int companyId, int userId)
        {

            DbParam[] objParams =
       {
                    new DbParam("@partnumber", partnumber, SqlDbType.VarChar),
                    new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@user_id", userId, SqlDbType.Int),
                };
            var partnumbercount = Db.ToInteger(Db.GetDataSet("usp_dlr_ValidatePartNumberForAutoComplete", objParams).Tables[0].Rows[0]["count"]);
            if (partnumbercount > 0)
                return true;
            return false;

        }



        /// <summary>
        /// Saves one surplus entry and returns the procedure's retval, or 0 if no row comes back.
        /// </summary>
        public int SaveSparesSurplus(M_SparesSurplus surplus, int dealerId, int companyId, int branch_id, int userId)
        {
            int error_code = 0;
            DataSet ds = new DataSet();

            // A positive Id updates an existing entry and also sends @material_id. An Id of 0 or
            // less inserts through a different procedure that takes no id.
            if (surplus.Id > 0)
            {
                DbParam[] param = { new DbParam("@material_id", surplus.Id, SqlDbType.Int),
                   new DbParam("@partnumber", surplus.Code, SqlDbType.VarChar),
                      new DbParam("@surplusQty", surplus.SurplusQty, SqlDbType.Int),
                   
                   new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                   new DbParam("@company_id", companyId, SqlDbType.Int),
                    new DbParam("@branch_id", branch_id, SqlDbType.Int),
                   new DbParam("@user_id", userId, SqlDbType.Int)
                   };


                ds = Db.GetDataSet("usp_dlr_update_spares_surplus", param);
            }
            else
            {
                DbParam[] param = { 
                   new DbParam("@partnumber", surplus.Code, SqlDbType.VarChar),
                      new DbParam("@surplusQty", surplus.SurplusQty, SqlDbType.Int),
                   
                   new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                   new DbParam("@company_id", companyId, SqlDbType.Int),
                      new DbParam("@branch_id", branch_id, SqlDbType.Int),
                   new DbParam("@user_id", userId, SqlDbType.Int)
                   };


                ds = Db.GetDataSet("usp_dlr_save_spares_surplus", param);

            }

            // Both branches report through the same "retval" column, so callers interpret the
            // result the same way for an insert and an update.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                error_code = Convert.ToInt32(ds.Tables[0].Rows[0]["retval"]);
            }
            return error_code;


        }


        /// <summary>
        /// Removes one surplus entry and returns whatever Db.Insert reports for the delete
        /// procedure.
        /// </summary>
        public int Delete(int Id, int dealerid, int companyId, int branch_id, int userid)
        {

            DbParam[] param = { new DbParam("@Id", Id, SqlDbType.VarChar),
                               new DbParam("@dealer_id", dealerid, SqlDbType.Int),
                               new DbParam("@company_id", companyId, SqlDbType.Int),
                               new DbParam("@branch_id", branch_id, SqlDbType.Int),
                   new DbParam("@user_id", userid, SqlDbType.Int)
                   

            };

            return Db.Insert("usp_dlr_delete_Spares_Surplus", param, true);
        }
        #endregion

        #region Server Side Code

        /// <summary>
        /// Server-side variant of the sale-order list. It adds sort column, sort direction and
        /// per-column filters, and passes DateTime dates straight through without reformatting.
        /// Unlike GetSparesSaleOrderList, rows are mapped even when only one table comes back, and
        /// total then stays 0.
        /// </summary>
        public IList<SpareSaleOrder> GetSparesSaleOrderListServerSide(CommonSearchCriteria criteria, out int total)
        {
            // A null ColumnFilters is replaced by an empty dictionary, which the serializer turns
            // into a null @column_filters parameter.
            var columnFilters = criteria.ColumnFilters ?? new Dictionary<string, string>();

            DbParam[] objParams =
                {
                    new DbParam("@page_index", criteria.PageIndex, SqlDbType.Int),
                    new DbParam("@page_size", criteria.PageSize, SqlDbType.Int),
                    new DbParam("@search_string", criteria.SearchText, SqlDbType.VarChar),
                    new DbParam("@dealer_id", criteria.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", criteria.CompanyId, SqlDbType.Int),
                    new DbParam("@from_date", criteria.FromDate, SqlDbType.DateTime),
                    new DbParam("@to_date", criteria.ToDate, SqlDbType.DateTime),
                    new DbParam("@sort_column", criteria.SortColumn, SqlDbType.VarChar),
                    new DbParam("@sort_direction", criteria.SortDirection, SqlDbType.VarChar),
                    new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar),
                	
                    
                };
                

            // Sort column and direction reach the procedure exactly as the criteria hold them. The
            // procedure alone decides how to apply them.
            DataSet ds = Db.GetDataSet("usp_spr_spare_sale_list_paging_new", objParams);
            var list = new List<SpareSaleOrder>();
            total = 0;

            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    list.Add(FillSpareSaleOrder(dr));
                }

                // The count is read from a "TotalCount" column, whereas the older list methods use
                // "count".
                if (ds.Tables.Count > 1)
                {
                    total = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
                }
            }

            return list;
        }

        /// <summary>
        /// Maps the five summary columns of one list row. It uses the Db conversion helpers in
        /// place of Convert, unlike the older list method that reads the same columns.
        /// </summary>
        private SpareSaleOrder FillSpareSaleOrder(DataRow r)
        {
            return new SpareSaleOrder()
            {
                DocId = Db.ToInteger(r["trn_sale_order_id"]),
                DocNo = Db.ToString(r["doc_no"]),
                DocDate = Db.ToString(r["doc_date"]),
                CName = Db.ToString(r["cust_name"]),
                GrandTotal = Db.ToDecimal(r["grand_total"])
            };
        }

        // Server side processing to Serialize columnFilters to a single string
        private string SerializeColumnFilters(Dictionary<string, string> columnFilters)
        {
            // A null or empty dictionary yields null. Otherwise each pair becomes "key:value", and
            // the pairs are joined by "|" in the dictionary's enumeration order. For example,
            // doc_no=12 and cust_name=ab become "doc_no:12|cust_name:ab".
            if (columnFilters == null || columnFilters.Count == 0)
            {
                return null;
            }

            // Join the key-value pairs into a single string.
            // Serialize with pipe delimiter for easier parsing in SQL
            return string.Join("|", columnFilters.Select(kvp => $"{kvp.Key}:{kvp.Value}"));
        }

        #endregion
    }
}
