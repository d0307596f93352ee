/*
 * Reads and writes spare-parts purchase orders, purchase returns, lost sales and related lookups
 * by passing usp_ routine names and DbParam arrays to Db, then copying columns of the returned
 * DataTable or DataSet rows into business models. Each public method builds its parameters from
 * its arguments, makes one Db call and maps the result. Private Fill methods hold the
 * column-to-property mappings, and FillPurchaseOrder is shared by the plain, paged, server-side
 * and by-id order reads. The order and return saves pack their child lines into a DataTable sent
 * as a Structured parameter next to the header values, and hand generated values back through ref
 * parameters. The class has no fields, so calls share no state and need no set order; the paged
 * reads take their total from a second result table.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.DealerMapping;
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
    /// Stateless implementation of IPurchaseOrderRepository. Every method takes the dealer, company
    /// or user ids it needs as arguments instead of holding them, so one instance can serve any
    /// caller.
    /// </summary>
    public class PurchaseOrderRepository : IPurchaseOrderRepository
    {
        /// <summary>
        /// Returns the order types for a dealer and company, with Isauto passed through as an int
        /// flag. An empty or null table gives an empty list, never null.
        /// </summary>
        public IList<BaseData> GetOrderTypeList(int Isauto ,int dealerId, int companyId)
        {
            IList<BaseData> orderTypeList = new List<BaseData>();

            // The array length must match the number of assigned slots; an unassigned slot would
            // stay null inside the array passed to Db.
            DbParam[] param = new DbParam[3];
            param[0] = new DbParam("@is_auto", Isauto, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_trn_order_type_list", param);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    BaseData baseData = new BaseData();

                    // The gen_id column is stored in Description, not in Id, so callers reading
                    // the order type's generated id must look there.
                    baseData.Code = Db.ToString(row["code"]);
                    baseData.Description = Db.ToString(row["gen_id"]);
                    baseData.Name = Db.ToString(row["name"]);
                    // Assigns through the nested Dealer and Company objects, which BaseData must
                    // already hold; the row's dealer and company ids are copied as returned, not
                    // the arguments.
                    baseData.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    baseData.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);

                    // Audit columns are mapped the same way as in the other Fill code in this
                    // class, so every BaseData here carries creator, update and active flag
                    // values.
                    baseData.CBy = Db.ToInteger(row["c_by"]);
                    baseData.CTime = Db.ToDateTime(row["c_time"]);
                    baseData.IsActive = Db.ToChar(row["is_active"]);
                    baseData.UBy = Db.ToInteger(row["u_by"]);
                    baseData.UTime = Db.ToDateTime(row["u_time"]);

                    orderTypeList.Add(baseData);
                }
            }

            return orderTypeList;
        }

        /// <summary>
        /// Lists plant codes and names; no parameters are passed, so the same list comes back for
        /// every dealer.
        /// </summary>
        public IList<BaseData> GetPlantNameList()
        {
            IList<BaseData> PlantList = new List<BaseData>();

            // Passes null instead of an empty DbParam array because this routine takes no
            // parameters.
            DataTable dt = Db.GetDataTable("usp_trn_plant_name_list", null);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    BaseData bd = new BaseData();

                    bd.Code = Db.ToString(row["plant_code"]);
                    bd.Name = Db.ToString(row["plant_name"]);
                    PlantList.Add(bd);
                }
            }

            return PlantList;
        }

        /// <summary>
        /// Builds consignee location entries for a dealer and company; the result is an empty list
        /// when nothing is returned.
        /// </summary>
        public IList<BaseData> GeConsigneeLocationList(int dealerId, int companyId)
        {
            IList<BaseData> baseDataList = new List<BaseData>();

            DbParam[] param = new DbParam[2];
            param[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_trn_consignee_location", param);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    BaseData baseData = new BaseData();
                    // The dealer code goes into Code and the address text into Name, so a dropdown
                    // built from Code and Name shows the address as its label.
                    baseData.Code = Db.ToString(row["dealer_code"]);
                    baseData.Name = Db.ToString(row["address"]);     

                    baseDataList.Add(baseData);
                }
            }
            return baseDataList;
        }

        /// <summary>
        /// Paged, filtered purchase order list. The filter argument is sent as the document status,
        /// srchkey as free text, and the total row count across all pages comes back through
        /// recordsCount.
        /// </summary>
        public IList<PurchaseOrder> GetPurchaseOrderList(string fromDate, string toDate, int pageIndex, int pageSize, string filter, string srchkey, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<PurchaseOrder> purchaseOrderList = new List<PurchaseOrder>();

            DbParam[] params1 = new DbParam[9];
            params1[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            params1[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            params1[2] = new DbParam("@doc_status", filter, SqlDbType.VarChar);
            params1[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            params1[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            params1[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            // An empty fromDate is sent as an empty string; any other value goes through
            // Common.Common.FormatDate from the dd_MM_yyyy constant to FullDateDB, so callers must
            // supply dates in the pattern that constant names.
            params1[6] = new DbParam("@from_date", (fromDate != "") ? Common.Common.FormatDate(fromDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            params1[7] = new DbParam("@to_date", (toDate != "") ? Common.Common.FormatDate(toDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            params1[8] = new DbParam("@srch_key", srchkey, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_trn_purchase_order_list_paging", params1);

            // recordsCount is an out parameter and must be assigned on every path, so it starts at
            // 0 and stays 0 when fewer than two tables come back.
            recordsCount = 0;

            // Both the page of rows in table 0 and the count row in table 1 are needed; with only
            // one table, neither is read and the list stays empty.
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    PurchaseOrder po = FillPurchaseOrder(dr);

                    purchaseOrderList.Add(po);
                }

                // The second table must hold at least one row: Rows[0] on an empty
                // DataRowCollection throws IndexOutOfRangeException.
                DataRow row = ds.Tables[1].Rows[0];

                if (row != null)
                {
                    // Example: a query matching 47 orders, read with pageSize 10, returns up to 10
                    // rows in table 0 while count holds 47, which callers use to work out 5 pages.
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return purchaseOrderList;
        }

        /// <summary>
        /// Unpaged order list for a dealer and company. The optional flag goes out as a Bit, so
        /// false sends 0 and true sends 1.
        /// </summary>
        public IList<PurchaseOrder> GetPurchaseOrderList(int dealerId, int companyId, bool flag = false)
        {
            IList<PurchaseOrder> poList = new List<PurchaseOrder>();

            DbParam[] param = new DbParam[3];

            param[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[2] = new DbParam("@flag", flag, SqlDbType.Bit);

            DataTable dt = Db.GetDataTable("usp_trn_purchase_order_list", param);

            if (dt != null && dt.Rows.Count > 0)
            {

                foreach (DataRow row in dt.Rows)
                {
                    // Each row goes through FillPurchaseOrder, so this list carries exactly the
                    // same fields as the paged list, including the optional columns it reads under
                    // try.
                    poList.Add(FillPurchaseOrder(row));
                }
            }

            return poList;
        }

        /// <summary>
        /// Loads one order header with its lines. It returns null unless the DataSet has at least
        /// two tables: table 0 holds the header and table 1 the lines.
        /// </summary>
        public PurchaseOrder GetPurchaseOrderById(int purchaseOrderId, int dealerId, int companyId, int userId)
        {
            DbParam[] param = new DbParam[4];
            PurchaseOrder purchaseorder = null;

            param[0] = new DbParam("@trn_purchase_order_id", purchaseOrderId, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_trn_purchase_order_get", param);

            if (ds != null && ds.Tables.Count > 1)
            {
                // Only the first row of table 0 is used; if that table is empty, Rows[0] throws
                // instead of returning null.
                purchaseorder = FillPurchaseOrder(ds.Tables[0].Rows[0]);

                // Lines are appended to PurchaseOrderLineList on the header object just filled, so
                // an order with no line rows comes back with that list as FillPurchaseOrder left
                // it.
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    PurchaseOrderLine line = new PurchaseOrderLine();

                    // The line's own id is trn_purchase_order_line_id, while purchase_order_id
                    // links it back to the header; SavePurchaseOrder sends both values back in the
                    // same columns.
                    line.Id = Db.ToInteger(row["trn_purchase_order_line_id"]);
                    line.PurchaseOrderId = Db.ToInteger(row["purchase_order_id"]);
                    line.Line = Db.ToInteger(row["line"]);
                    line.SupplyLineId = Db.ToInteger(row["supply_line_id"]);
                    line.SupplyLineName = Db.ToString(row["supply_line_name"]);
                    line.MaterialId = Db.ToInteger(row["material_id"]);
                    line.PartNumber = Db.ToString(row["part_number"]);
                    line.Description = Db.ToString(row["description"]);
                    // QtyOrdered is read as an integer and PriceCost as a decimal;
                    // SavePurchaseOrder multiplies exactly these two fields to rebuild the line
                    // amount.
                    line.QtyOrdered = Db.ToInteger(row["qty_ordered"]);
                    line.PriceCost = Db.ToDecimal(row["price_cost"]);
                    line.LineNetAmount = Db.ToDecimal(row["line_net_amount"]);
                    line.Remarks = Db.ToString(row["remarks"]);
                    line.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    line.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    line.CBy = Db.ToInteger(row["c_by"]);
                    line.CTime = Db.ToDateTime(row["c_time"]);
                    line.IsActive = Db.ToChar(row["is_active"]);
                    line.UBy = Db.ToInteger(row["u_by"]);
                    line.UTime = Db.ToDateTime(row["u_time"]);

                    // HSN code and minimum and maximum order quantities are loaded so an edited
                    // order can be checked against the same limits as a new one.
                    line.HSNCode = Db.ToString(row["hsn_code"]);
                    line.MOQ = Db.ToDecimal(row["min_order_qty"]);
                    line.MaxOrdQty = Db.ToInteger(row["max_order_qty"]);

                    purchaseorder.PurchaseOrderLineList.Add(line);
                }
            }

            return purchaseorder;
        }

        /// <summary>
        /// Inserts or updates a purchase order with all its lines in one call and returns the id
        /// from the Result column, or 0 when no row comes back or the call throws. po_no,
        /// ord_type_code and dealer_final_outstanding_amount are written only on success; otherwise
        /// they keep the caller's values. The method also overwrites purchaseOrder.GrandTotal on
        /// the caller's object.
        /// </summary>
        public int SavePurchaseOrder(PurchaseOrder purchaseOrder, ref string po_no, ref string ord_type_code, int branchId, ref decimal dealer_final_outstanding_amount)
        {
            int id = 0;
            var _datatable = new DataTable();
            // Column order matters: DataTable.Rows.Add assigns its values by position, so the
            // value list in the loop below must follow these sixteen columns one for one.
            _datatable.Columns.AddRange(new DataColumn[] {
                new DataColumn ("trn_purchase_order_line_id", typeof(int)),
                new DataColumn ("purchase_order_id", typeof(int)),
                new DataColumn ("line", typeof(int)),
                new DataColumn ("supply_line_id", typeof(int)),
                new DataColumn ("material_id", typeof(int)),
                new DataColumn ("qty_ordered", typeof(int)),
                new DataColumn ("price_cost", typeof(decimal)),
                new DataColumn ("line_net_amount", typeof(decimal)),
                new DataColumn ("hsn_code", typeof(string)),
                new DataColumn ("part_desc", typeof(string)),
                new DataColumn ("moq", typeof(decimal)),
                new DataColumn ("adm_dealer_id", typeof(int)),
                new DataColumn ("adm_company_id", typeof(int)),
                new DataColumn ("c_by", typeof(int)),
                new DataColumn ("lapse_id", typeof(int)),
                new DataColumn ("is_Auto", typeof(string))
            });
            // line_num numbers the lines from 1 in list order; each stored Line value from a load
            // is replaced by this sequence.
            int line_num = 0;
            decimal subTotal = 0;

            // These three are reused on every pass and hold only the current line's values;
            // subTotal is the only running total.
            decimal tax_amount = 0, tot_line_amount = 0, line_net_amount = 0;

            // An empty line list leaves the table with no rows, GrandTotal at 0 and total_lines at
            // 0.
            foreach (PurchaseOrderLine po_Line in purchaseOrder.PurchaseOrderLineList)
            {
                // Example: PriceCost 100 and QtyOrdered 3 give a line net amount of 300.
                line_net_amount = po_Line.PriceCost * po_Line.QtyOrdered;
                // new decimal(0.18) converts the double to exactly 0.18, because the
                // decimal-from-double constructor rounds to 15 significant digits; for the 300
                // line this gives 54.
                tax_amount = line_net_amount * new decimal(0.18);
                // The amount written into the row's line_net_amount column is the pre-tax figure,
                // 300 in the example, while the tax only feeds the header total.
                tot_line_amount = line_net_amount;
                _datatable.Rows.Add(
                    po_Line.Id,
                    purchaseOrder.Id,
                    line_num = line_num + 1,
                    po_Line.SupplyLineId,
                    po_Line.MaterialId,
                    po_Line.QtyOrdered,
                    po_Line.PriceCost,
                    tot_line_amount,
                    po_Line.HSNCode,
                    po_Line.PartDesc,
                    po_Line.MOQ,
                    purchaseOrder.Dealer.DealerId,
                    purchaseOrder.Dealer.Company.CompanyId,
                    purchaseOrder.CBy,
                    po_Line.LapseId,
                    po_Line.IsAuto
                );

                // Example: lines of 100 times 3 and 50 times 2 give 300 plus 54 and 100 plus 18,
                // so subTotal ends at 472.
                subTotal = subTotal + (line_net_amount + tax_amount);

            }
            // The header's grand total is the tax-inclusive sum, which differs from the sum of the
            // pre-tax line_net_amount values sent in the table (400 against 472 in the example).
            purchaseOrder.GrandTotal = subTotal;

            // Twenty slots, all assigned below; adding a parameter means growing this array as
            // well.
            DbParam[] param = new DbParam[20];

            param[0] = new DbParam("@trn_purchase_order_id", purchaseOrder.Id, SqlDbType.Int);
            param[1] = new DbParam("@order_type", purchaseOrder.OrderType, SqlDbType.VarChar);
            param[2] = new DbParam("@grand_total", purchaseOrder.GrandTotal, SqlDbType.Decimal);
            // DateOrdered is a string, so it is reformatted from the dd_MM_yyyy pattern to
            // FullDateDB before being sent with SqlDbType.DateTime; a value in another pattern
            // depends on how Common.Common.FormatDate handles it.
            param[3] = new DbParam("@date_ordered", Common.Common.FormatDate(purchaseOrder.DateOrdered, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.DateTime);
            param[4] = new DbParam("@vendor_id", purchaseOrder.VendorId, SqlDbType.Int);
            param[5] = new DbParam("@plant_code", purchaseOrder.PlantCode, SqlDbType.VarChar);
            param[6] = new DbParam("@chasis_no", purchaseOrder.ChassisNo, SqlDbType.VarChar);
            param[7] = new DbParam("@remarks", purchaseOrder.Remarks, SqlDbType.VarChar);
            param[8] = new DbParam("@adm_dealer_id", purchaseOrder.Dealer.DealerId, SqlDbType.Int);
            param[9] = new DbParam("@adm_company_id", purchaseOrder.Dealer.Company.CompanyId, SqlDbType.Int);
            param[10] = new DbParam("@user_id", purchaseOrder.CBy, SqlDbType.Int);
            param[11] = new DbParam("@is_active", purchaseOrder.IsActive, SqlDbType.VarChar);
            // total_lines is the count of lines in the list, which equals the number of rows
            // placed in the table.
            param[12] = new DbParam("@total_lines", purchaseOrder.PurchaseOrderLineList.Count, SqlDbType.Int);
            param[13] = new DbParam("@doc_status", purchaseOrder.DocStatus, SqlDbType.VarChar);
            param[14] = new DbParam("@transport_type", purchaseOrder.TransportType, SqlDbType.Int);
            param[15] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            // DocId is sent as the job card id here, while FillPurchaseOrder reads jobcard_id back
            // into RefListId and doc_id into DocId.
            param[16] = new DbParam("@jobcard_id", purchaseOrder.DocId, SqlDbType.Int);
            // SqlDbType.Structured is the ADO.NET type for table-valued parameters, so the whole
            // line table travels with the header values in this one call.
            param[17] = new DbParam("@tbl_purchase_order_line_type", _datatable, SqlDbType.Structured);
            param[18] = new DbParam("@bill_to", purchaseOrder.BillTo, SqlDbType.VarChar);
            param[19] = new DbParam("@ship_to", purchaseOrder.ShipTo, SqlDbType.VarChar);

            // The try covers only the save call and the reading of its result, not the building of
            // parameters above it.
            try
            {
                // Expects a single row with Result, PO_NO, OrderTypeCode and
                // dealer_final_outstanding_amount columns; a null row leaves id at 0 and all ref
                // values untouched.
                DataRow dr = Db.GetDataRow("usp_trn_purchase_order_ins_upd_landing", param);
                if (dr != null)
                {
                    // id is set before the ref values, so if a later column is missing the
                    // exception is caught, the method still returns this id, and the remaining ref
                    // values keep what they held.
                    id = Db.ToInteger(dr["Result"]);
                    po_no = Db.ToString(dr["PO_NO"]);
                    ord_type_code = Db.ToString(dr["OrderTypeCode"]);
                    dealer_final_outstanding_amount = Db.ToDecimal(dr["dealer_final_outstanding_amount"]);
                }
            }
            catch (Exception)
            {
            }
            // Any exception is caught and discarded above, so a failed save and a save that
            // returned no row both appear to the caller as 0.
            return id;
        }

        /// <summary>
        /// Maps one order row to a PurchaseOrder. Every column before the try block must be
        /// present, or DataRow's indexer throws ArgumentException and the whole read fails; it is
        /// shared by every order read in this class.
        /// </summary>
        private PurchaseOrder FillPurchaseOrder(DataRow row)
        {
            PurchaseOrder po = new PurchaseOrder();
            po.Id = Db.ToInteger(row["trn_purchase_order_id"]);
            po.OrderType = Db.ToString(row["order_type"]);
            po.DocId = Db.ToString(row["doc_id"]);
            po.DocNo = Db.ToString(row["doc_no"]);
            po.DocStatus = Db.ToString(row["doc_status"]);
            po.DocAction = Db.ToString(row["doc_action"]);
            po.Processed = Db.ToChar(row["processed"]);
            po.ProcessedOn = Db.ToDateTime(row["processed_on"]);
            po.IsApproved = Db.ToChar(row["is_approved"]);
            po.IsDelivered = Db.ToChar(row["is_delivered"]);
            po.IsInvoiced = Db.ToChar(row["is_invoiced"]);
            po.IsPrinted = Db.ToChar(row["is_printed"]);
            // DateOrdered is kept as text, unlike the other dates, so it comes back in whatever
            // string form Db.ToString produces for the column.
            po.DateOrdered = Db.ToString(row["date_ordered"]);
            po.DatePromised = Db.ToDateTime(row["date_promised"]);
            po.DateDelivered = Db.ToDateTime(row["date_delivered"]);
            po.DateInvoiced = Db.ToDateTime(row["date_invoiced"]);
            po.DatePrinted = Db.ToDateTime(row["date_printed"]);
            po.IsDiscountPrinted = Db.ToChar(row["is_discount_printed"]);
            po.TotalLines = Db.ToInteger(row["total_lines"]);
            po.TotalQty = Db.ToInteger(row["total_qty"]);
            po.TransportType = Db.ToInteger(row["transport_type"]);
            po.GrandTotal = Db.ToDecimal(row["grand_total"]);
            po.PriceListId = Db.ToInteger(row["price_list_id"]);
            po.IsTaxIncluded = Db.ToChar(row["is_tax_included"]);
            po.VendorId = Db.ToInteger(row["vendor_id"]);
            po.VendorName = Db.ToString(row["vendor_name"]);
            po.VendorCode = Db.ToString(row["vendor_Code"]);
            po.VendorAddressId = Db.ToInteger(row["vendor_address_id"]);
            po.BranchId = Db.ToInteger(row["branch_id"]);
            po.BranchAddressId = Db.ToInteger(row["branch_address_id"]);
            po.WareHouseId = Db.ToInteger(row["warehouse_id"]);
            po.OrderStatus = Db.ToString(row["order_status"]);
            po.OrderReference = Db.ToString(row["order_reference"]);
            po.Remarks = Db.ToString(row["remarks"]);
            po.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
            po.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
            po.CBy = Db.ToInteger(row["c_by"]);
            po.CTime = Db.ToDateTime(row["c_time"]);
            po.IsActive = Db.ToChar(row["is_active"]);
            po.UBy = Db.ToInteger(row["u_by"]);
            po.UTime = Db.ToDateTime(row["u_time"]);
            po.PlantCode = Db.ToString(row["plant_code"]);
            po.ChassisNo = Db.ToString(row["chasis_no"]);
            po.SAPOrderNo = Db.ToString(row["sap_order_no"]);
            // RefListId receives the job card id that SavePurchaseOrder sends from DocId.
            po.RefListId = Db.ToInteger(row["jobcard_id"] ?? 0); // Map jobcard_id to RefListId

            // The columns in this block are absent from some result sets. A missing column throws,
            // the catch swallows it, and every property from that column onward keeps its default:
            // if transport_name exists but plant_name does not, TransportName is set while
            // PlantName, NetAmount, TaxAmt, BillTo and ShipTo stay unset.
            try
            {
                po.TransportName = Db.ToString(row["transport_name"]);
                po.PlantName = Db.ToString(row["plant_name"]);
                po.NetAmount = Db.ToDecimal(row["net_amount"]);
                po.TaxAmt = Db.ToDecimal(row["tax_amount"]);
                po.BillTo = Db.ToString(row["bill_to"]);
                po.ShipTo = Db.ToString(row["ship_to"]);
            }
            catch (Exception)
            {

            }

            return po;
        }

        /// <summary>
        /// Cancels a purchase order for the given dealer, company and user, returning whatever
        /// Db.Insert returns for usp_trn_purchase_order_cancel with the third argument true.
        /// </summary>
        public int DeletePurchaseOrder(int purchaseOrderId, int dealerId, int companyId, int userId)
        {
            DbParam[] param = new DbParam[4];

            param[0] = new DbParam("@trn_purchase_order_id", purchaseOrderId, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@user_id", userId, SqlDbType.Int);

            return Db.Insert(@"[dbo].[usp_trn_purchase_order_cancel]", param, true);
        }

        /// <summary>
        /// Sends a chassis number with the dealer, company and user ids and returns Db.Insert's
        /// result as an int; the method itself does no checks on ChasisNo.
        /// </summary>
        public int ValidateChasisNo(string ChasisNo, int dealerId, int companyId, int userId)
        {
            DbParam[] param = new DbParam[4];

            param[0] = new DbParam("@chasis_no", ChasisNo, SqlDbType.VarChar);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@user_id", userId, SqlDbType.Int);

            return Db.Insert(@"[dbo].[usp_trn_validate_chasis_number]", param, true);
        }

        /// <summary>
        /// Validates an uploaded parts sheet given as XML text. Table 0 carries the duplicate
        /// count, error count and an IsError flag; table 1 holds either per-row error details or
        /// the priced order lines, depending on that flag.
        /// </summary>
        public PartsExcelUploadResponse ValidateParts(string FileContent, int DealerId, int CompanyId, int UserId)
        {
            PartsExcelUploadResponse response = new PartsExcelUploadResponse();
            List<PartsExcelUpload> PartsExcelUploadList = new List<PartsExcelUpload>();

            DbParam[] param = new DbParam[4];

            // FileContent goes out typed as Xml, so it must be well-formed XML text, not the raw
            // spreadsheet bytes.
            param[0] = new DbParam("@file_content", FileContent, SqlDbType.Xml);
            param[1] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            param[2] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            param[3] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_validate_po_parts_xl_upload", param);

            // With no summary row, IsError keeps its int default of 0, which routes control to the
            // order-line branch below.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                response.DuplicateRecords = Db.ToInteger(ds.Tables[0].Rows[0]["DuplicateCnt"]);
                response.ErrorRecords = Db.ToInteger(ds.Tables[0].Rows[0]["ErrorCnt"]);
                response.IsError = Db.ToInteger(ds.Tables[0].Rows[0]["IsError"]);
            }

            // The error branch needs IsError exactly 1 and a non-empty table 1; any other IsError
            // value, or an empty table 1, falls through to the else branch.
            if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0 && response.IsError == 1)
            {
                // Each row keeps the quantity as text in Qnty so a non-numeric cell can be
                // reported back unchanged together with its Reason.
                response.ExcelUploadList = ds.Tables[1].AsEnumerable().Select(row =>
                   new PartsExcelUpload
                   {
                       SupplierCode = Db.ToString(row["SupplierCode"]),
                       PartNo = Db.ToString(row["PartNo"]),
                       Qnty = Db.ToString(row["Quantity"]),
                       IsValid = Db.ToInteger(row["IsValid"]),
                       IsDuplicate = Db.ToInteger(row["IsDup"]),
                       Reason = Db.ToString(row["Reason"])
                   }).ToList();
                // TotalRecords is set only on the error path and counts table 1's rows; on the
                // success path it keeps its default.
                response.TotalRecords = Convert.ToInt32(ds.Tables[1].Rows.Count);

            }
            else
            {
                // Success path: table 1 rows become PurchaseOrderLine objects ready for the order
                // form, with ExcelUploadList left as constructed.
                response.PurchaseOrderLineList = ds.Tables[1].AsEnumerable().Select(row =>
                   new PurchaseOrderLine
                   {
                       MaterialId = Db.ToInteger(row["mst_material_id"]),
                       PartNumber = Db.ToString(row["name"]),
                       Description = Db.ToString(row["description"]),
                       HSNCode = Db.ToString(row["hsn_code"]),
                       MOQ = Db.ToDecimal(row["min_order_qty"]),
                       Quantity = Db.ToInteger(row["qnty"]),
                       GNDP = Db.ToDecimal(row["gndp"]), //GNDP
                       LineNetAmount = Math.Round(Db.ToDecimal(row["line_amount"]), 2)
                   }).ToList();
            }

            return response;
        }

        /// <summary>
        /// Inserts or updates a lost-sale entry and returns Db.Insert's result. LostSaleId picks
        /// the record to update, and Quantity arrives as text and is converted here.
        /// </summary>
        public int SaveLostSales(string Date, int SupplierId, int PartId, string Remark, string Status, string Quantity, int dealerId, int companyId, int userId, int LostSaleId)
        {
            DbParam[] param = new DbParam[10];

            // A null or empty Date is sent as an empty string; otherwise it is reformatted using
            // the DD_MM_YYYY constant, which is a different constant from the dd_MM_yyyy used by
            // the order methods.
            param[0] = new DbParam("@date", string.IsNullOrEmpty(Date) ? "" : Common.Common.FormatDate(Date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB), SqlDbType.VarChar);
            param[1] = new DbParam("@supplier_id", SupplierId, SqlDbType.Int);
            param[2] = new DbParam("@part_id", PartId, SqlDbType.Int);
            param[3] = new DbParam("@remark", Remark, SqlDbType.VarChar);
            param[4] = new DbParam("@status", Status, SqlDbType.VarChar);
            // Convert.ToInt32 turns a null Quantity into 0 but throws FormatException for
            // non-numeric text such as "5 pcs", before Db is ever called.
            param[5] = new DbParam("@quantity", Convert.ToInt32(Quantity), SqlDbType.Int);
            param[6] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[7] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[8] = new DbParam("@c_by", userId, SqlDbType.Int);
            param[9] = new DbParam("@lost_sales_id", LostSaleId, SqlDbType.Int);

            return Db.Insert(@"usp_spr_lost_sales_ins_upd", param, true);
        }

        /// <summary>
        /// Cancels a lost-sale entry by its id within a dealer and company, returning Db.Insert's
        /// result.
        /// </summary>
        public int DeleteLostSales(int Id, int dealerId, int companyId, int userId)
        {
            DbParam[] param = new DbParam[4];

            param[0] = new DbParam("@id", Id, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@user_id", userId, SqlDbType.Int);

            return Db.Insert(@"[dbo].[usp_spr_lost_sales_cancel]", param, true);
        }

        /// <summary>
        /// Loads one lost-sale entry, or null when no table comes back; an empty first table makes
        /// Rows[0] throw.
        /// </summary>
        public LostSales GetLostSalesById(int Id, int dealerId, int companyId, int userId)
        {
            DbParam[] param = new DbParam[4];
            LostSales objLostSales = null;

            param[0] = new DbParam("@id", Id, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_lost_sales_get", param);

            if (ds != null && ds.Tables.Count > 0)
            {
                objLostSales = FillLostsales(ds.Tables[0].Rows[0]);
            }

            return objLostSales;
        }

        /// <summary>
        /// Maps a lost-sale row. PartNo comes from the code column and the supplier name from name,
        /// so the routine must alias these columns.
        /// </summary>
        private LostSales FillLostsales(DataRow row)
        {
            return new LostSales()
            {
                DocNo = Db.ToString(row["doc_no"]),
                DocDate = Convert.ToString(row["doc_date"]) == "" ? "" : Db.ToDateTime(row["doc_date"]).ToString("dd/MM/yyyy"),
                PartId = Db.ToInteger(row["part_id"]),
                Quantity = Db.ToInteger(row["quantity"]),
                Remark = Db.ToString(row["remarks"]),
                Status = Db.ToString(row["status"]),
                PartNo = Db.ToString(row["code"]),
                PartDesc = Db.ToString(row["description"]),
                Supplylineid = Db.ToInteger(row["supply_line_id"]),
                supplierName = Db.ToString(row["name"])
            };
        }

        /// <summary>
        /// Returns the parts suggested for an automatic order at a branch, each with stock, reorder
        /// level and order limits.
        /// </summary>
        public IList<PurchaseOrderLine> GetAutoOrderParts(int branchId, int dealerId, int companyId, int userId)
        {
            DbParam[] param = new DbParam[4];
            IList<PurchaseOrderLine> PartsList = new List<PurchaseOrderLine>();

            param[0] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            param[1] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@user_id", userId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_spr_auto_order_part_get", param);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    PurchaseOrderLine pol = new PurchaseOrderLine();

                    // The spare part's id is stored in the line's Id, so these lines carry a part
                    // id there rather than a purchase order line id.
                    pol.Id = Db.ToInteger(dr["spare_part_id"]);
                    pol.PartNumber = Db.ToString(dr["part_no"]);
                    pol.Description = Db.ToString(dr["part_description"]);
                    pol.HSNCode = Db.ToString(dr["hsn_code"]);
                    pol.CurrStock = Db.ToInteger(dr["stock_units"]);
                    pol.MaxOrdQty = Db.ToInteger(dr["max_order_qty"]);
                    pol.MOQ = Db.ToDecimal(dr["min_order_qty"]);
                    // The ndp column feeds GNDP, the same property ValidateParts fills from gndp,
                    // so both paths give the form a price in one field.
                    pol.GNDP = Db.ToDecimal(dr["ndp"]);
                    pol.ROL = Db.ToDecimal(dr["rol_qty"]);

                    PartsList.Add(pol);
                }
            }

            return PartsList;
        }

        /// <summary>
        /// Returns the return-order types for a company as BaseData entries carrying both the
        /// reference and the reference-list ids and codes.
        /// </summary>
        public IList<BaseData> GetOrderReturnTypeList(int companyId)
        {
            IList<BaseData> orderList = new List<BaseData>();

            DbParam[] param = new DbParam[1];
            param[0] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_trn_order_return_type_list", param);

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    BaseData baseData = new BaseData();

                    // ref_id and ref_code describe the reference, while the ref_list columns fill
                    // RefListId, RefCode, Name and Description.
                    baseData.Id = Db.ToInteger(row["ref_id"]);
                    baseData.Code = Db.ToString(row["ref_code"]);
                    baseData.RefListId = Db.ToInteger(row["ref_list_id"]);
                    baseData.RefCode = Db.ToString(row["ref_list_code"]);
                    baseData.Name = Db.ToString(row["ref_list_name"]);
                    baseData.Description = Db.ToString(row["ref_list_desc"]);

                    orderList.Add(baseData);
                }
            }

            return orderList;
        }

        public IList<SpareReceivingList> GetGRNList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, string searchkey, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<SpareReceivingList> grnList = new List<SpareReceivingList>();

            DbParam[] param = new DbParam[9];

            param[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            param[2] = new DbParam("@Search_key", filter, SqlDbType.Int);
            param[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            param[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            param[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            // Same date handling as the paged order list: an empty string is sent as is and
            // anything else is reformatted from dd_MM_yyyy to FullDateDB.
            param[6] = new DbParam("@from_date", (fromDate != "") ? Common.Common.FormatDate(fromDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            param[7] = new DbParam("@to_date", (toDate != "") ? Common.Common.FormatDate(toDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            param[8] = new DbParam("@search_string", searchkey, SqlDbType.VarChar);

            DataSet ds = Db.GetDataSet("usp_spr_receive_list_paging", param);

            recordsCount = 0;

            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    SpareReceivingList grn = new SpareReceivingList()
                    {
                        InwardId = Db.ToInteger(dr["trn_inward_id"]),
                        GRNType = Db.ToString(dr["name"]),
                        GRNNo = Db.ToString(dr["doc_no"]),
                        GRNDate = Db.ToDateTime(dr["grn_date"]).ToString("dd/MM/yyyy"),
                        InvoiceNo = Db.ToString(dr["order_invoice_reference"]),
                        InvoiceDate = Db.ToDateTime(dr["order_invoice_date"]).ToString("dd/MM/yyyy"),
                        InvoiceAmt = Db.ToDecimal(dr["grand_total"]),
                        InvoiceMstId = Db.ToInteger(dr["invoice_mst_id"])
                    };

                    grnList.Add(grn);
                }

                // As in the order list, the count table must hold a row or Rows[0] throws.
                DataRow row = ds.Tables[1].Rows[0];

                if (row != null)
                {
                    recordsCount = Db.ToInteger(row["count"]);
                }
            }

            return grnList;
        }

        /// <summary>
        /// Maps a goods-receipt header row; all three dates are turned into dd/MM/yyyy strings, and
        /// TotalLines is read as a decimal.
        /// </summary>
        private GRNDetails FillGRNDetails(DataRow row)
        {
            GRNDetails grnDetails = new GRNDetails()
            {
               
                OrderType = Db.ToString(row["order_type"]),
                DocId = Db.ToInteger(row["doc_id"]),
                DocNo = Db.ToString(row["doc_no"]),
                TotalLines = Db.ToDecimal(row["total_lines"]),
                GrandTotal = Db.ToDecimal(row["grand_total"]),
                OrderInvoiceReference = Db.ToString(row["order_invoice_reference"]),
                CreatedTime = Db.ToDateTime(row["c_time"]).ToString("dd/MM/yyyy"),
                InvoiceType = Db.ToInteger(row["invoice_type"]),
                OrderInvoiceDate = Db.ToDateTime(row["order_invoice_date"]).ToString("dd/MM/yyyy"),
                InvoiceAmt = Db.ToDecimal(row["invoice_amount"]),
                TaxAmt = Db.ToDecimal(row["tax_amount"]),
                MiscAmt = Db.ToDecimal(row["misc_amount"]),
                TotalQty = Db.ToInteger(row["total_qty"]),
                GRNDate = Db.ToDateTime(row["grn_date"]).ToString("dd/MM/yyyy")
            };

            return grnDetails;
        }

        /// <summary>
        /// Loads a goods receipt with its lines for a branch. It returns null unless there are at
        /// least two tables and table 0 has a row.
        /// </summary>
        public GRNDetails GetGrnDetailsById(int Id, int dealerId, int companyId, int branchId)
        {
            DbParam[] param = new DbParam[4];
            GRNDetails grndetails = null;

            param[0] = new DbParam("@trn_inward_id", Id, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@branch_id", branchId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_inward_parts_get_by_id", param);

            if (ds != null && ds.Tables.Count > 1)
            {
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    grndetails = FillGRNDetails(ds.Tables[0].Rows[0]);

                    // Each line carries invoiced, balance and previously returned quantities,
                    // which a purchase return screen needs to limit how much can still go back.
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        GRNLineDetails receiveParts = new GRNLineDetails();

                        receiveParts.InwardLineId = Db.ToInteger(row["trn_inward_line_id"]);
                        receiveParts.MaterialTypeId = Db.ToInteger(row["materialtype_id"]);
                        receiveParts.MaterialId = Db.ToInteger(row["material_id"]);
                        receiveParts.PartCode = Db.ToString(row["code"]);
                        receiveParts.PartDescription = Db.ToString(row["description"]);
                        receiveParts.InvoiceQty = Db.ToDecimal(row["qty_invoiced"]);
                        receiveParts.PurchasePrice = Db.ToDecimal(row["purchase_price"]);
                        // BalQty is read as an integer while InvoiceQty and PreRetQty are
                        // decimals, so balance quantities with fractions are not kept.
                        receiveParts.BalQty = Db.ToInteger(row["bal_qty"]);
                        receiveParts.LineNetAmt = Db.ToDecimal(row["line_net_amount"]);
                        receiveParts.PreRetQty = Db.ToDecimal(row["previous_return_qty"]);

                        grndetails.GRNLineList.Add(receiveParts);
                    }
                }
            }

            return grndetails;
        }

        /// <summary>
        /// Inserts or updates a purchase return for a goods receipt. It returns the Result id, or
        /// the incoming PurchaseReturnId when no table comes back, and writes low_stock_parts into
        /// parts only on success.
        /// </summary>
        public int SavePurchaseReturn(GRNDetails GRNDetail, int branchId, ref string parts)
        {
            int id = GRNDetail.PurchaseReturnId;
            
            // TryParseExact tries these patterns in order and the first match wins, so a string
            // that fits both day-first and month-first patterns, such as one starting 03/04, is
            // read as day 3 of month 4.
            string[] formats = {
        "dd/MM/yyyy", "dd-MM-yyyy", "d/M/yyyy", "d-M-yyyy",
        "MM/dd/yyyy", "MM-dd-yyyy", "M/d/yyyy", "M-d/yyyy",
        "yyyy/MM/dd", "yyyy-MM-dd", "yyyy/M/d", "yyyy-M-d"
    };
            // Parsing uses the invariant culture and DateTimeStyles.None, so surrounding spaces or
            // a time part make the parse fail.
            bool isDocDateValid = DateTime.TryParseExact(GRNDetail.DocDate, formats,
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out DateTime docDateResult);
            bool isGrnDateValid = DateTime.TryParseExact(GRNDetail.GRNDate, formats,
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out DateTime grnDateResult);

            // Create range validation dates
            DateTime minDate = new DateTime(1753, 1, 1);
            // The lower bound is the earliest value SQL datetime can hold, matching the
            // SqlDbType.DateTime parameters below; a parsed year before 1753 falls back instead of
            // being sent.
            DateTime maxDate = new DateTime(9999, 12, 31);

            // Validate DocDate
            if (!isDocDateValid || docDateResult < minDate || docDateResult > maxDate)
            {
                // An unparsable or out-of-range DocDate is replaced by the current local time, so
                // the save goes ahead with a substituted date instead of failing.
                docDateResult = DateTime.Now;
            }

            // Validate GRNDate
            if (!isGrnDateValid || grnDateResult < minDate || grnDateResult > maxDate)
            {
                // The same fallback applies to the goods-receipt date, independently of DocDate.
                grnDateResult = DateTime.Now;
            }

            // Fifteen slots; slot 14 is filled only after the line table is built below.
            DbParam[] param = new DbParam[15];
            // The return's own id comes from PurchaseReturnId, not from GRNDetail.Id, which is
            // sent as the line rows' header id.
            param[0] = new DbParam("@trn_purchase_return_order_id", id, SqlDbType.Int);
            param[1] = new DbParam("@trn_grn_id", GRNDetail.GRNId, SqlDbType.Int);
            param[2] = new DbParam("@order_type", GRNDetail.OrderType, SqlDbType.VarChar);
            param[3] = new DbParam("@doc_date", docDateResult, SqlDbType.DateTime);
            param[4] = new DbParam("@doc_no", GRNDetail.GRNNo, SqlDbType.VarChar);
            param[5] = new DbParam("@grn_date", grnDateResult, SqlDbType.DateTime);
            param[6] = new DbParam("@total_item", GRNDetail.TotalLines, SqlDbType.Int);
            param[7] = new DbParam("@total_qty", GRNDetail.TotalQty, SqlDbType.Int);
            param[8] = new DbParam("@grand_total", GRNDetail.GrandTotal, SqlDbType.Decimal);
            param[9] = new DbParam("@adm_dealer_id", GRNDetail.Dealer.DealerId, SqlDbType.Int);
            param[10] = new DbParam("@adm_company_id", GRNDetail.Dealer.Company.CompanyId, SqlDbType.Int);
            param[11] = new DbParam("@user_id", GRNDetail.CBy, SqlDbType.Int);
            param[12] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            param[13] = new DbParam("@status", GRNDetail.Status, SqlDbType.TinyInt);

            DataTable _datatable = new DataTable();
            // As in SavePurchaseOrder, Rows.Add fills these fourteen columns by position, so the
            // value order in the loop must match this list.
            _datatable.Columns.AddRange(new DataColumn[]
                  {
                     new DataColumn("trn_purchase_return_order_line_id", typeof(int)),
                     new DataColumn("purchase_return_order_id", typeof(int)),
                     new DataColumn("line", typeof(int)),
                     new DataColumn("supply_line_id", typeof(int)),
                     new DataColumn("material_id", typeof(int)),
                     new DataColumn("qty_Invoiced", typeof(int)),
                     new DataColumn("qty_return", typeof(int)),
                     new DataColumn("qty_balance", typeof(int)),
                     new DataColumn("ndp", typeof(decimal)),
                     new DataColumn("line_net_amount", typeof(decimal)),
                     new DataColumn("adm_dealer_id", typeof(int)),
                     new DataColumn("adm_company_id", typeof(int)),
                     new DataColumn("Ref_id", typeof(int)),
                     new DataColumn("c_by", typeof(int))
                  });

            // Lines are renumbered from 1 in list order, using the same assignment expression
            // pattern as SavePurchaseOrder.
            int line_num = 0;
            foreach (GRNLineDetails PO_Line in GRNDetail.GRNLineList)
            {
                // Ref_id is the constant 1 on every row, and InvoiceQty, ReturnQty and BalQty fill
                // int columns, so decimal quantities must convert to int for Rows.Add to accept
                // them.
                _datatable.Rows.Add(
                       PO_Line.Id,
                       GRNDetail.Id,
                       line_num = line_num + 1,
                       PO_Line.SupplyLineId,
                       PO_Line.MaterialId,
                       PO_Line.InvoiceQty,
                       PO_Line.ReturnQty,
                       PO_Line.BalQty,
                       PO_Line.NDP,
                       PO_Line.LineNetAmt,
                       GRNDetail.Dealer.DealerId,
                       GRNDetail.Dealer.Company.CompanyId,
                       1,
                       GRNDetail.CBy
                   );
            }

            param[14] = new DbParam("@tbl_purchase_return_order_line_type", _datatable, SqlDbType.Structured);

            // Result and low_stock_parts are read from the first row of table 0; a table with no
            // rows makes Rows[0] throw.
            DataSet ds = Db.GetDataSet(@"[dbo].[usp_trn_purchase_return_order_ins_upd]", param);
            if (ds != null && ds.Tables.Count > 0)
            {
                id = Db.ToInteger(ds.Tables[0].Rows[0]["Result"]);
                parts = Db.ToString(ds.Tables[0].Rows[0]["low_stock_parts"]);
            }

            return id;
        }

        /// <summary>
        /// Loads a saved purchase return with its lines, or null unless at least two tables come
        /// back.
        /// </summary>
        public GRNDetails GetPurchaseReturnById(int purchasereturnId, int dealerId, int companyId, int userId)
        {
            DbParam[] param = new DbParam[4];
            GRNDetails purchasereturn = null;

            param[0] = new DbParam("@trn_purchase_return_id", purchasereturnId, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_trn_purchase_return_get", param);

            if (ds != null && ds.Tables.Count > 1)
            {
                purchasereturn = FillPurchaseReturn(ds.Tables[0].Rows[0]);

                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    GRNLineDetails line = new GRNLineDetails();

                    line.Id = Db.ToInteger(row["trn_purchase_return_order_line_id"]);
                    line.PurchaseReturnId = Db.ToInteger(row["purchase_return_order_id"]);
                    // The stored line number goes into InwardLineId, and the quantity columns are
                    // renamed: qty_ordered becomes PreRetQty, qty_entered ReturnQty and
                    // qty_reserved BalQty.
                    line.InwardLineId = Db.ToInteger(row["line"]);
                    line.SupplyLineId = Db.ToInteger(row["supply_line_id"]);
                    line.MaterialId = Db.ToInteger(row["material_id"]);
                    line.Code = Db.ToString(row["code"]);
                    line.Description = Db.ToString(row["description"]);
                    line.InvoiceQty = Db.ToInteger(row["qty_Invoiced"]);
                    line.PreRetQty = Db.ToInteger(row["qty_ordered"]);
                    line.ReturnQty = Db.ToInteger(row["qty_entered"]);
                    line.BalQty = Db.ToInteger(row["qty_reserved"]);
                    // NDP is a string on GRNLineDetails, so the price is carried as text and sent
                    // back as such by SavePurchaseReturn.
                    line.NDP = Db.ToString(row["price_cost"]);
                    line.LineNetAmt = Db.ToDecimal(row["line_net_amount"]);
                    purchasereturn.GRNLineList.Add(line);
                }
            }
            return purchasereturn;
        }

        /// <summary>
        /// Maps a purchase return header; empty date columns become "" and others are formatted as
        /// dd/MM/yyyy.
        /// </summary>
        private GRNDetails FillPurchaseReturn(DataRow row)
        {
            GRNDetails prReturn = new GRNDetails()
            {
                GRNId = Db.ToInteger(row["grn_id"]),
                Id = Db.ToInteger(row["Id"]),
                OrderType = Db.ToString(row["order_type"]),
                DocId = Db.ToInteger(row["doc_id"]),
                DocNo = Db.ToString(row["doc_no"]),
                DocDate = Convert.ToString(row["date_ordered"]) == "" ? "" : Db.ToDateTime(row["date_ordered"]).ToString("dd/MM/yyyy"),
                TotalLines = Db.ToInteger(row["total_lines"]),
                GrandTotal = Db.ToDecimal(row["grand_total"]),
                VendorId = Db.ToInteger(row["vendor_id"]),
                GRNDate = Convert.ToString(row["date_delivered"]) == "" ? "" : Db.ToDateTime(row["date_delivered"]).ToString("dd/MM/yyyy"),
                TotalQty = Db.ToInteger(row["total_qty"]),
                GRNNo = Db.ToString(row["GRNNo"]),
                Status = Db.ToInteger(row["status"])
            };

            return prReturn;

        }

        /// <summary>
        /// Returns push device keys and message contents for a user, branch, dealer and company. It
        /// returns null, not an empty list, when no rows come back, so callers must check for null.
        /// </summary>
        public List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request)
        {
            List<M_PurchaseOrderResult> m_Lst = null;
            DataTable Data = new DataTable();
            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            param[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            param[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            param[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet(@"usp_en_get_device_key", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                m_Lst = new List<M_PurchaseOrderResult>();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_PurchaseOrderResult m_ = new M_PurchaseOrderResult();
                    m_.device_key = Db.ToString(row["device_key"]);
                    m_.contentsId = Db.ToInteger(row["contentsId"]);
                    m_.contents = Db.ToString(row["contents"]);
                    m_.contentsType = Db.ToInteger(row["contentsType"]);
                    m_.device_type = Db.ToInteger(row["device_type"]);
                    m_.dealerLocation = Db.ToString(row["dealerLocation"]);
                    m_Lst.Add(m_);
                }
            }
            return m_Lst;
        }

        /// <summary>
        /// Records one spare-parts notification. Order date and value are sent as text, and the
        /// method returns 1 whenever Db.GetDataSet returns without throwing, since the DataSet is
        /// not read.
        /// </summary>
        public int SaveNotificationHistory(SparesNotificationHistory obj)
        {
            DbParam[] param = new DbParam[9];

            param[0] = new DbParam("@CreatedBy", obj.CreatedBy, SqlDbType.Int);
            param[1] = new DbParam("@appType", obj.appType, SqlDbType.Int);
            param[2] = new DbParam("@notificationText", obj.notificationText, SqlDbType.VarChar);
            param[3] = new DbParam("@notificationType", obj.notificationType, SqlDbType.Int);
            param[4] = new DbParam("@device_token", obj.device_token, SqlDbType.VarChar);
            param[5] = new DbParam("@order_no", obj.OrderNo, SqlDbType.VarChar);
            param[6] = new DbParam("@order_date", obj.OrderDate, SqlDbType.VarChar);
            param[7] = new DbParam("@order_value", obj.OrderValue, SqlDbType.VarChar);
            param[8] = new DbParam("@order_items", obj.ItemCount, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_save_notifications", param);
            return 1;
        }

        /// <summary>
        /// Dealer-side twin of SaveNotificationHistory: it takes the same nine parameters and only
        /// the routine name differs.
        /// </summary>
        public int SaveNotificationHistoryDlr(SparesNotificationHistory obj)
        {
            DbParam[] param = new DbParam[9];

            param[0] = new DbParam("@CreatedBy", obj.CreatedBy, SqlDbType.Int);
            param[1] = new DbParam("@appType", obj.appType, SqlDbType.Int);
            param[2] = new DbParam("@notificationText", obj.notificationText, SqlDbType.VarChar);
            param[3] = new DbParam("@notificationType", obj.notificationType, SqlDbType.Int);
            param[4] = new DbParam("@device_token", obj.device_token, SqlDbType.VarChar);
            param[5] = new DbParam("@order_no", obj.OrderNo, SqlDbType.VarChar);
            param[6] = new DbParam("@order_date", obj.OrderDate, SqlDbType.VarChar);
            param[7] = new DbParam("@order_value", obj.OrderValue, SqlDbType.VarChar);
            param[8] = new DbParam("@order_items", obj.ItemCount, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_save_notifications_dlr", param);
            return 1;
        }

        /// <summary>
        /// Looks up the employee holding a role at a dealer. It always returns a model; with no
        /// rows its fields keep their defaults, and with several rows only the first is used.
        /// </summary>
        public M_Employee_Details GetRoleInfomationByDealer(M_Employee_Detail_Request obj)
        {
            DbParam[] param = new DbParam[2];
            param[0] = new DbParam("@Role", obj.Role, SqlDbType.VarChar);
            param[1] = new DbParam("@DealerId", obj.DealerId, SqlDbType.Int);

            M_Employee_Details model = new M_Employee_Details();
            DataSet ds = Db.GetDataSet(@"usp_get_role_details_by_dealer_id", param);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                model.EmployeeName = Db.ToString(ds.Tables[0].Rows[0]["EmployeeName"]);
                model.Email = Db.ToString(ds.Tables[0].Rows[0]["Email"]);
                model.Phone = Db.ToString(ds.Tables[0].Rows[0]["Phone"]);
                model.Role = Db.ToString(ds.Tables[0].Rows[0]["Role"]);
            }
            return model;
        }

        /// <summary>
        /// Returns the job cards a dealer can link to a purchase order, or null when there are
        /// none.
        /// </summary>
        public IList<BaseData> GetJobcardDropdownList(int PurchaseOrderId, int dealerId)
        {
            IList<BaseData> jobcardList = null;

            DbParam[] param = new DbParam[2];
            param[0] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            param[1] = new DbParam("@purchase_order_id", PurchaseOrderId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("[dbo].[usp_adm_dealer_get_jobcard_list]", param);

            if (dt != null && dt.Rows.Count > 0)
            {
                jobcardList = new List<BaseData>();

                foreach (DataRow row in dt.Rows)
                {
                    BaseData jobcard = new BaseData();

                    jobcard.Id = Db.ToInteger(row["Id"]);
                    jobcard.Name = Db.ToString(row["name"]);

                    jobcardList.Add(jobcard);
                }
            }

            return jobcardList;
        }

        /// <summary>
        /// Fetches the chassis number for a job card into Reference.Addable, or returns null when
        /// no row comes back; a NULL chassis_no becomes "" through DBNull's ToString.
        /// </summary>
        public Reference GetChassisNumberfromJobcard(int jobcardId)
        {
            Reference jobcardDetails = null;

            DbParam[] param = new DbParam[1];
            param[0] = new DbParam("@jobcard_id", jobcardId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_trn_get_chassis_from_jobcardnumber", param);

            if (dt != null && dt.Rows.Count > 0)
            {
                jobcardDetails = new Reference();

                DataRow row = dt.Rows[0];
                jobcardDetails.Addable = row["chassis_no"].ToString();
                
            }

            return jobcardDetails;
        }

        /// <summary>
        /// Returns the branch of a goods receipt, or 0 when no row comes back; a NULL branch_id
        /// makes Convert.ToInt32 throw InvalidCastException instead of returning 0.
        /// </summary>
        public int GetBranchIdForGRN(int grnId)
        {
            DbParam[] param = new DbParam[1];
            param[0] = new DbParam("@trn_inward_id", grnId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_get_branch_id_by_inward_id", param);

            if (dt != null && dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0]["branch_id"]);
            }

            return 0; // Default to 0 if not found
        }

        /// <summary>
        /// Lists the goods-receipt parts that can still be returned, leaving out those in
        /// excludeIds. Any exception is caught, so a failure looks the same as finding no parts: an
        /// empty list.
        /// </summary>
        public List<object> GetAvailableGRNParts(int grnId, string filter, List<int> excludeIds, int dealerId, int companyId, int userId)
        {
            List<object> result = new List<object>();

            try
            {
                // Example: excludeIds of 4, 9 and 12 become "4,9,12", and an empty list becomes
                // ""; a null list makes string.Join throw, which the catch turns into an empty
                // result.
                string excludeIdsString = string.Join(",", excludeIds);

                DbParam[] param = new DbParam[6];
                param[0] = new DbParam("@trn_inward_id", grnId, SqlDbType.Int);
                // A null filter is sent as an empty string.
                param[1] = new DbParam("@filter", filter ?? "", SqlDbType.VarChar);
                param[2] = new DbParam("@exclude_part_ids", excludeIdsString, SqlDbType.VarChar);
                param[3] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
                param[4] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
                param[5] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

                DataTable dt = Db.GetDataTable("usp_spr_get_available_grn_parts", param);

                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Each part is an anonymous object whose snake_case property names are
                        // what consumers see, so renaming a property changes the shape callers
                        // receive.
                        var partInfo = new
                        {
                            material_id = Db.ToInteger(row["material_id"]),
                            part_code = Db.ToString(row["part_code"]),
                            part_description = Db.ToString(row["part_description"]),
                            invoice_qty = Db.ToInteger(row["invoice_qty"]),
                            previous_return_qty = Db.ToInteger(row["previous_return_qty"]),
                            balance_qty = Db.ToInteger(row["balance_qty"]),
                            purchase_price = Db.ToDecimal(row["purchase_price"])
                        };

                        result.Add(partInfo);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Finds one returnable part by part number within a goods receipt, leaving out excludeIds.
        /// It returns null when nothing matches or any exception occurs.
        /// </summary>
        public object GetSpecificGRNPart(int grnId, string partNumber, List<int> excludeIds, int dealerId, int companyId, int userId)
        {
            object result = null;

            try
            {
                string excludeIdsString = string.Join(",", excludeIds);

                DbParam[] param = new DbParam[6];
                param[0] = new DbParam("@trn_inward_id", grnId, SqlDbType.Int);
                param[1] = new DbParam("@part_number", partNumber ?? "", SqlDbType.VarChar);
                param[2] = new DbParam("@exclude_part_ids", excludeIdsString, SqlDbType.VarChar);
                param[3] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
                param[4] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
                param[5] = new DbParam("@adm_user_id", userId, SqlDbType.Int);

                DataTable dt = Db.GetDataTable("usp_spr_get_specific_grn_part", param);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first matching row is used even if the part number matches several
                    // lines.
                    DataRow row = dt.Rows[0];
                    var partInfo = new
                    {
                        material_id = Db.ToInteger(row["material_id"]),
                        part_code = Db.ToString(row["part_code"]),
                        part_description = Db.ToString(row["part_description"]),
                        invoice_qty = Db.ToInteger(row["invoice_qty"]),
                        previous_return_qty = Db.ToInteger(row["previous_return_qty"]),
                        balance_qty = Db.ToInteger(row["balance_qty"]),
                        purchase_price = Db.ToDecimal(row["purchase_price"])
                    };

                    result = partInfo;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the goods receipt a purchase return was raised against, or 0 when none is found;
        /// as in GetBranchIdForGRN, a NULL grn_id throws.
        /// </summary>
        public int GetGrnIdForPurchaseReturn(int purchaseReturnId, int dealerId, int companyId)
        {
            DbParam[] param = new DbParam[3];
            param[0] = new DbParam("@trn_purchase_return_order_id", purchaseReturnId, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_spr_get_grn_id_for_purchase_return", param);

            if (dt != null && dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0]["grn_id"]);
            }

            return 0; // Default to 0 if not found
        }
        /// <summary>
        /// Server-side paged purchase order list driven by CommonSearchCriteria, including sort
        /// column and direction and per-column filters; the total across pages comes back through
        /// total.
        /// </summary>
        public IList<PurchaseOrder> GetSparePOListServerSide(CommonSearchCriteria c, out int total)
        {
            var list = new List<PurchaseOrder>();

            // Convert column filters dictionary to string format for stored procedure
            var columnFiltersDict = c.ColumnFilters ?? new Dictionary<string, string>();
            // With no filters, SerializeColumnFilters returns null, so @column_filters is sent as
            // null rather than an empty string.
            var columnFiltersString = SerializeColumnFilters(columnFiltersDict);

            DbParam[] params1 = new DbParam[] {
        new DbParam("@page_index", c.PageIndex, SqlDbType.Int),
        new DbParam("@page_size", c.PageSize, SqlDbType.Int),
        new DbParam("@search_string", c.SearchText, SqlDbType.VarChar),
        new DbParam("@dealer_id", c.DealerId, SqlDbType.Int),
        new DbParam("@company_id", c.CompanyId, SqlDbType.Int),
        new DbParam("@from_date", c.FromDate, SqlDbType.Date),
        new DbParam("@to_date", c.ToDate, SqlDbType.Date),
        new DbParam("@sort_column", c.SortColumn, SqlDbType.VarChar),
        new DbParam("@sort_direction", c.SortDirection, SqlDbType.VarChar),
        new DbParam("@column_filters", columnFiltersString, SqlDbType.VarChar)
    };

            // The dates are sent typed as Date straight from the criteria, unlike the older paged
            // methods, which reformat text.
            var ds = Db.GetDataSet("usp_spare_po_list_paging", params1);

            total = 0;
            // With a null DataSet, ds?.Tables.Count is a null int?, and null > 0 evaluates to
            // false, so the method returns an empty list with total 0.
            if (ds?.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                    list.Add(FillPurchaseOrder(dr));
                // The count column here is TotalCount, not count as in the older paged methods.
                if (ds.Tables.Count > 1)
                    total = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
            }
            return list;
        }
        /// <summary>
        /// Server-side paged purchase return list using the same criteria and parameters as
        /// GetSparePOListServerSide, but a different routine and row mapper.
        /// </summary>
        public IList<LostSales> GetPurchaseReturnServerSide(CommonSearchCriteria c, out int total)
        {
            var list = new List<LostSales>();

            // Convert column filters dictionary to string format for stored procedure
            var columnFiltersDict = c.ColumnFilters ?? new Dictionary<string, string>();
            var columnFiltersString = SerializeColumnFilters(columnFiltersDict);

            DbParam[] params1 = new DbParam[] {
        new DbParam("@page_index", c.PageIndex, SqlDbType.Int),
        new DbParam("@page_size", c.PageSize, SqlDbType.Int),
        new DbParam("@search_string", c.SearchText, SqlDbType.VarChar),
        new DbParam("@dealer_id", c.DealerId, SqlDbType.Int),
        new DbParam("@company_id", c.CompanyId, SqlDbType.Int),
        new DbParam("@from_date", c.FromDate, SqlDbType.Date),
        new DbParam("@to_date", c.ToDate, SqlDbType.Date),
        new DbParam("@sort_column", c.SortColumn, SqlDbType.VarChar),
        new DbParam("@sort_direction", c.SortDirection, SqlDbType.VarChar),
        new DbParam("@column_filters", columnFiltersString, SqlDbType.VarChar)
    };

            var ds = Db.GetDataSet("usp_spr_purchase_return_list_paging_new", params1);

            total = 0;
            if (ds?.Tables.Count > 0)
            {
                // Purchase-return rows are mapped into LostSales objects through FillPurchaseReturnRow.
                foreach (DataRow dr in ds.Tables[0].Rows)
                    list.Add(FillPurchaseReturnRow(dr));
                if (ds.Tables.Count > 1)
                    total = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
            }
            return list;
        }

        /// <summary>
        /// Maps a purchase return list row into LostSales, reusing its Id, DocNo, DocDate, RefCode
        /// and Status fields; the GRN number goes into RefCode.
        /// </summary>
        private LostSales FillPurchaseReturnRow(DataRow r)
        {
            return new LostSales()
            {
                Id = Db.ToInteger(r["trn_purchase_return_order_id"]),
                DocNo = Db.ToString(r["doc_no"]),
                DocDate = Db.ToDateTime(r["date_ordered"]).ToString("dd/MM/yyyy"),
                RefCode = Db.ToString(r["GRNNo"]),
                Status = Db.ToString(r["status"])
            };
        }

        /// <summary>
        /// Flattens column filters into one string. Example: doc_no mapped to PO1 and status mapped
        /// to Open give "doc_no:PO1|status:Open". Keys and values are not escaped, so a value
        /// containing ":" or "|" adds separators to the string.
        /// </summary>
        private string SerializeColumnFilters(Dictionary<string, string> columnFilters)
        {
            if (columnFilters == null || columnFilters.Count == 0)
                return null;

            // Serialize as: "key:value|key:value"
            return string.Join("|", columnFilters.Select(kvp => $"{kvp.Key}:{kvp.Value}"));
        }
    }
}
