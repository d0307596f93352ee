/*
 * Reads and writes spare-parts purchasing data through named stored procedures: order types,
 * plants, consignee locations, purchase orders and their lines, lost sales, auto-order
 * suggestions, GRN and purchase-return records, notification device keys and history, and dealer
 * role contacts. Each public method follows the same path. It fills a fixed-size DbParam array,
 * runs one procedure through the static Db helper, and copies the columns of each returned row
 * into a business-model object. Header-and-lines reads take the header from the first result table
 * and the lines from the second, and the shared private Fill methods do the header mapping. Saves
 * send their lines as a DataTable in a structured parameter and read status values back from the
 * first returned row. The class has no fields, so calls share no state in memory and need no
 * particular order.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    /// <summary>
    /// Holds no fields and no constructor logic, so one instance can serve any number of calls.
    /// Every method works only from its arguments and what the procedure returns.
    /// </summary>
    public class FMPurchaseOrderRepository : IFMPurchaseOrderRepository
    {
        #region "Spare Ordering"

        #region "Order List"
        /// <summary>
        /// Get Order Type List
        /// </summary>
        /// <param name="Isauto"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GetOrderTypeList(int Isauto, int dealerId, int companyId)
        {
            // The list is created before the query, so a null or empty result gives the caller an
            // empty list rather than null.
            IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> lstOrderType = new List<Zalbevan.CDMS.BusinessModel.Master.BaseData>();

            // Array length must match the number of parameters filled below. Adding a parameter to
            // the procedure means growing the array and adding the next index.
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@is_auto", Isauto, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);

            // The procedure filters order types by the auto flag and by dealer and company. The
            // Isauto value is passed through unchanged as an int.
            DataTable dt = Db.GetDataTable("usp_trn_order_type_list", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Zalbevan.CDMS.BusinessModel.Master.BaseData orderTypes = new Zalbevan.CDMS.BusinessModel.Master.BaseData();
                    orderTypes.Code = Db.ToString(row["code"]);
                    // Description is filled from the gen_id column, not from a description column,
                    // so callers reading Description get that identifier.
                    orderTypes.Description = Db.ToString(row["gen_id"]);
                    orderTypes.Name = Db.ToString(row["name"]);
                    // Writing through Dealer and Dealer.Company needs a new BaseData to already
                    // hold both objects. If its constructor leaves either one null, this line
                    // throws.
                    orderTypes.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
                    orderTypes.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
                    orderTypes.CBy = Db.ToInteger(row["c_by"]);
                    orderTypes.CTime = Db.ToDateTime(row["c_time"]);
                    orderTypes.IsActive = Db.ToChar(row["is_active"]);
                    orderTypes.UBy = Db.ToInteger(row["u_by"]);
                    orderTypes.UTime = Db.ToDateTime(row["u_time"]);

                    lstOrderType.Add(orderTypes);
                }
            }
            return lstOrderType;
        }
        /// <summary>
        /// Get Plant Name List
        /// </summary>
        /// <returns></returns>
        public IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GetPlantNameList()
        {
            IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> lstConsigneeLocation = new List<Zalbevan.CDMS.BusinessModel.Master.BaseData>();

            // The procedure takes no parameters, so null is passed in place of a parameter array.
            // The result is the same plant list for every dealer and company.
            DataTable dt = Db.GetDataTable("usp_trn_plant_name_list", null);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Zalbevan.CDMS.BusinessModel.Master.BaseData consigneeloc = new Zalbevan.CDMS.BusinessModel.Master.BaseData();
                    // Only Code and Name are filled from plant_code and plant_name. Every other
                    // BaseData member keeps its default value.
                    consigneeloc.Code = Db.ToString(row["plant_code"]);
                    consigneeloc.Name = Db.ToString(row["plant_name"]);
                    lstConsigneeLocation.Add(consigneeloc);
                }
            }
            return lstConsigneeLocation;
        }
        /// <summary>
        /// Get Consignee Location List
        /// </summary>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <returns></returns>

        public IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GeConsigneeLocationList(int dealerId, int companyId)
        {
            IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> lstConsigneeLocation = new List<Zalbevan.CDMS.BusinessModel.Master.BaseData>();


            DbParam[] parameters = new DbParam[2];
            parameters[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            // Consignee locations are scoped to the given dealer and company by the procedure.
            DataTable dt = Db.GetDataTable("usp_trn_consignee_location", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Zalbevan.CDMS.BusinessModel.Master.BaseData consigneeloc = new Zalbevan.CDMS.BusinessModel.Master.BaseData();
                    // Code carries the dealer code and Name carries the address text, so a
                    // dropdown built from this list shows addresses keyed by dealer code.
                    consigneeloc.Code = Db.ToString(row["dealer_code"]);
                    consigneeloc.Name = Db.ToString(row["address"]);
                    lstConsigneeLocation.Add(consigneeloc);
                }
            }
            return lstConsigneeLocation;
        }
        /// <summary>
        /// Get Purchase Order List
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="filter"></param>
        /// <param name="srchkey"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <param name="recordsCount"></param>
        /// <returns></returns>
        public IList<Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder> GetPurchaseOrderList(string fromDate, string toDate, int pageIndex, int pageSize, string filter, string srchkey, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Returns one page of purchase orders and reports the total number of matching rows
            // through recordsCount, so a caller can work out the page count.
            IList<Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder> lstPurchaseOrder = new List<Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder>();
            DbParam[] parameters = new DbParam[9];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            parameters[2] = new DbParam("@doc_status", filter, SqlDbType.VarChar);
            parameters[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            // An empty fromDate is sent as an empty string; otherwise the value goes through
            // FormatDate with the dd_MM_yyyy input pattern and the FullDateDB output pattern. Only
            // the exact empty string skips formatting; a null fromDate is not equal to "" and goes
            // to FormatDate.
            parameters[6] = new DbParam("@from_date", fromDate != "" ? Common.Common.FormatDate(fromDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            parameters[7] = new DbParam("@to_date", toDate != "" ? Common.Common.FormatDate(toDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            parameters[8] = new DbParam("@srch_key", srchkey, SqlDbType.VarChar);

            // The paging procedure is expected to return two tables: the page rows first, then a
            // single row holding the total count.
            DataSet ds = Db.GetDataSet("usp_trn_purchase_order_list_paging_fm", parameters);
            // recordsCount must be assigned on every path because it is an out parameter, so it
            // starts at 0 and stays 0 when fewer than two tables come back.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    lstPurchaseOrder.Add(FillPurchaseOrder(row));
                }
                // Rows[0] on the count table assumes that table has at least one row; an empty
                // second table throws here rather than reaching the null check below.
                DataRow dr_recordCount = ds.Tables[1].Rows[0];
                if (dr_recordCount != null)
                {
                    // Example: if the filter matches 35 orders and pageSize is 10, the first table
                    // holds at most 10 rows while recordsCount becomes 35.
                    recordsCount = Db.ToInteger(dr_recordCount["count"]);
                }

            }
            return lstPurchaseOrder;
        }
        /// <summary>
        /// Get Purchase Order List using dealer id
        /// </summary>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public IList<Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder> GetPurchaseOrderList(int dealerId, int companyId, bool flag = false)
        {
            // Overload without paging that returns every purchase order the procedure yields for
            // the dealer and company. The optional flag, false by default, is sent as a bit and
            // its meaning is left to the procedure.
            IList<Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder> lstPurchaseOrder = new List<Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder>();
            DbParam[] parameters = new DbParam[3];
            parameters[0] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[2] = new DbParam("@flag", flag, SqlDbType.Bit);

            DataTable dt = Db.GetDataTable("usp_trn_purchase_order_list", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Rows are mapped by FillPurchaseOrder, so this procedure's result must carry
                    // every column that helper reads, or the indexer throws.
                    lstPurchaseOrder.Add(FillPurchaseOrder(row));
                }
            }
            return lstPurchaseOrder;
        }
        /// <summary>
        /// Get Purchase Order By Id
        /// </summary>
        /// <param name="purchaseOrderId"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder GetPurchaseOrderById(int purchaseOrderId, int dealerId, int companyId, int userId)
        {
            // Loads one purchase order with its lines; the user id is sent as well and any scoping
            // by it is done in the procedure.
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@trn_purchase_order_id", purchaseOrderId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            // Stays null when the procedure returns fewer than two tables, so callers must check
            // for null.
            Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder purchaseOrder = null;

            DataSet ds = Db.GetDataSet("usp_trn_purchase_order_get", parameters);
            if (ds != null && ds.Tables.Count > 1)
            {
                // The header comes from the first row of the first table and must exist whenever
                // two tables come back. The lines come from the second table and are added to the
                // header's PurchaseOrderLineList in the order returned.
                purchaseOrder = this.FillPurchaseOrder(ds.Tables[0].Rows[0]);
                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    PurchaseOrderLine line = new PurchaseOrderLine();
                    line.Id = Db.ToInteger(row["trn_purchase_order_line_id"]);
                    line.PurchaseOrderId = Db.ToInteger(row["purchase_order_id"]);
                    // Line is read from the stored line number, which SavePurchaseOrder writes as
                    // a 1-based running count.
                    line.Line = Db.ToInteger(row["line"]);
                    line.SupplyLineId = Db.ToInteger(row["supply_line_id"]);
                    line.SupplyLineName = Db.ToString(row["supply_line_name"]);
                    line.MaterialId = Db.ToInteger(row["material_id"]);
                    line.PartNumber = Db.ToString(row["part_number"]);
                    line.Description = Db.ToString(row["description"]);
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
                    line.HSNCode = Db.ToString(row["hsn_code"]);
                    line.MOQ = Db.ToDecimal(row["min_order_qty"]);
                    // Adding to PurchaseOrderLineList needs FillPurchaseOrder's new PurchaseOrder
                    // to already hold a list instance.
                    purchaseOrder.PurchaseOrderLineList.Add(line);
                }
            }
            return purchaseOrder;
        }
        /// <summary>
        /// Save purchase order
        /// </summary>
        /// <param name="purchaseOrder"></param>
        /// <returns></returns>
        public int SavePurchaseOrder(Zalbevan.CDMS.BusinessModel.Spares.PurchaseOrder purchaseOrder, ref string po_no, ref string ord_type_code, int branchId, ref decimal dealer_final_outstanding_amount)
        {
            // Saves a purchase order header and its lines in one procedure call. It returns the
            // procedure's Result and passes back the PO number, order type code and dealer
            // outstanding amount through the ref parameters. result starts at 0 and the ref values
            // keep what the caller passed in when no row comes back.
            int result = 0;

            // Seventeen slots: indexes 0 to 15 are filled now and index 16 holds the line table
            // once it is built.
            DbParam[] parameters = new DbParam[17];
            parameters[0] = new DbParam("@trn_purchase_order_id", purchaseOrder.Id, SqlDbType.Int);
            parameters[1] = new DbParam("@order_type", purchaseOrder.OrderType, SqlDbType.VarChar);
            parameters[2] = new DbParam("@grand_total", purchaseOrder.GrandTotal, SqlDbType.Decimal);
            // DateOrdered must be a dd_MM_yyyy string for FormatDate; the reformatted string is
            // then sent with a DateTime parameter type.
            parameters[3] = new DbParam("@date_ordered", Common.Common.FormatDate(purchaseOrder.DateOrdered, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.DateTime);
            parameters[4] = new DbParam("@vendor_id", purchaseOrder.VendorId, SqlDbType.Int);
            parameters[5] = new DbParam("@plant_code", purchaseOrder.PlantCode, SqlDbType.VarChar);
            parameters[6] = new DbParam("@chasis_no", purchaseOrder.ChassisNo, SqlDbType.VarChar);
            parameters[7] = new DbParam("@remarks", purchaseOrder.Remarks, SqlDbType.VarChar);
            parameters[8] = new DbParam("@adm_dealer_id", purchaseOrder.Dealer.DealerId, SqlDbType.Int);
            parameters[9] = new DbParam("@adm_company_id", purchaseOrder.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[10] = new DbParam("@user_id", purchaseOrder.CBy, SqlDbType.Int);
            parameters[11] = new DbParam("@is_active", purchaseOrder.IsActive, SqlDbType.VarChar);
            // The total is the count of lines in the model, so it always equals the number of rows
            // placed in the line table below.
            parameters[12] = new DbParam("@total_lines", purchaseOrder.PurchaseOrderLineList.Count, SqlDbType.Int);
            parameters[13] = new DbParam("@doc_status", purchaseOrder.DocStatus, SqlDbType.VarChar);
            parameters[14] = new DbParam("@transport_type", purchaseOrder.TransportType, SqlDbType.Int);
            parameters[15] = new DbParam("@branch_id", branchId, SqlDbType.Int);

            //Filling Parts
            DataTable dtPurchaseOrderLines = new DataTable();
            // Column order here must match the server's table type for the structured parameter,
            // and Rows.Add below supplies values by position. Adding, removing or reordering a
            // column means changing both lists and the table type together.
            dtPurchaseOrderLines.Columns.AddRange(new[] { new DataColumn("trn_purchase_order_line_id", typeof(int)),
                new DataColumn("purchase_order_id", typeof(int)),
                new DataColumn("line", typeof(int)),
                new DataColumn("supply_line_id", typeof(int)),
                new DataColumn("material_id", typeof(int)),
                new DataColumn("qty_ordered", typeof(int)),
                new DataColumn("price_cost", typeof(decimal)),
                new DataColumn("line_net_amount", typeof(decimal)),
                new DataColumn("hsn_code", typeof(string)),
                new DataColumn("part_desc", typeof(string)),
                new DataColumn("moq", typeof(decimal)),
                new DataColumn("adm_dealer_id", typeof(int)),
                new DataColumn("adm_company_id", typeof(int)),
                new DataColumn("c_by", typeof(int)),
                new DataColumn("lapse_id", typeof(int)),
                new DataColumn("is_Auto", typeof(string))
            });
            // Running counter that numbers lines from 1 in list order, ignoring any Line value
            // already on the model. Example: three lines are sent as 1, 2 and 3 whatever their
            // earlier numbers were.
            int count = 0;
            foreach (PurchaseOrderLine line in purchaseOrder.PurchaseOrderLineList)
            {
                // Each row mixes line values with header values. purchase_order_id, dealer,
                // company and c_by come from the order itself, so every line carries the same
                // owner and creator. The value order must follow the column order above exactly.
                dtPurchaseOrderLines.Rows.Add(line.Id, purchaseOrder.Id, ++count, line.SupplyLineId, line.MaterialId, line.QtyOrdered, line.PriceCost, line.LineNetAmount, line.HSNCode, line.PartDesc, line.MOQ, purchaseOrder.Dealer.DealerId, purchaseOrder.Dealer.Company.CompanyId, purchaseOrder.CBy, line.LapseId, line.IsAuto);
            }
            // SqlDbType.Structured sends the DataTable as a table-valued parameter, so all lines
            // reach the procedure in this single call.
            parameters[16] = new DbParam("@tbl_purchase_order_line_type", dtPurchaseOrderLines, SqlDbType.Structured);

            // The ins_upd procedure handles both insert and update using trn_purchase_order_id.
            // One returned row carries the status and generated values.
            DataRow dr = Db.GetDataRow("usp_trn_purchase_order_ins_upd_landing_fm", parameters);
            if (dr != null)
            {
                result = Db.ToInteger(dr["Result"]);
                // PO_NO and OrderTypeCode are the values the caller shows or uses after saving;
                // they are only overwritten when the procedure returns a row.
                po_no = Db.ToString(dr["PO_NO"]);
                ord_type_code = Db.ToString(dr["OrderTypeCode"]);
                dealer_final_outstanding_amount = Db.ToDecimal(dr["dealer_final_outstanding_amount"]);
            }
            return result;

        }
        /// <summary>
        /// Fill Purchase Order
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private PurchaseOrder FillPurchaseOrder(DataRow row)
        {
            // Maps one header row to a PurchaseOrder. The row must contain every column named here
            // or the DataRow indexer throws, so any procedure whose rows reach this method must
            // return this full column set.
            PurchaseOrder po = new PurchaseOrder();
            po.Id = Db.ToInteger(row["trn_purchase_order_id"]);
            po.OrderType = Db.ToString(row["order_type"]);
            po.DocId = Db.ToString(row["doc_id"]);
            // DateOrdered is kept as the column's string form rather than a DateTime, unlike the
            // other date fields below.
            po.DateOrdered = Db.ToString(row["date_ordered"]);
            po.DocNo = Db.ToString(row["doc_no"]);
            po.DocStatus = Db.ToString(row["doc_status"]);
            po.DocAction = Db.ToString(row["doc_action"]);
            po.Processed = Db.ToChar(row["processed"]);
            po.ProcessedOn = Db.ToDateTime(row["processed_on"]);
            po.IsApproved = Db.ToChar(row["is_approved"]);
            po.IsDelivered = Db.ToChar(row["is_delivered"]);
            po.IsInvoiced = Db.ToChar(row["is_invoiced"]);
            po.IsPrinted = Db.ToChar(row["is_printed"]);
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
            // Writing through Dealer.Company needs a new PurchaseOrder to already hold a Dealer
            // with a Company.
            po.Dealer.DealerId = Db.ToInteger(row["adm_dealer_id"]);
            po.Dealer.Company.CompanyId = Db.ToInteger(row["adm_company_id"]);
            po.CBy = Db.ToInteger(row["c_by"]);
            po.CTime = Db.ToDateTime(row["c_time"]);
            po.IsActive = Db.ToChar(row["is_active"]);
            po.UBy = Db.ToInteger(row["u_by"]);
            po.UTime = Db.ToDateTime(row["u_time"]);
            po.PlantCode = Db.ToString(row["plant_code"]);
            // ChassisNo is read from the chasis_no column, the same spelling SavePurchaseOrder
            // uses for its parameter.
            po.ChassisNo = Db.ToString(row["chasis_no"]);
            po.SAPOrderNo = Db.ToString(row["sap_order_no"]);
            return po;
        }


        /// <summary>
        /// Runs the cancel procedure for one order under the given dealer, company and user, and
        /// returns whatever integer Db.Insert reports.
        /// </summary>
        public int DeletePurchaseOrder(int purchaseOrderId, int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@trn_purchase_order_id", purchaseOrderId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@user_id", userId, SqlDbType.Int);
            int rows = Db.Insert("[dbo].[usp_trn_purchase_order_cancel]", parameters, true);
            return rows;
        }

        /// <summary>
        /// Sends the chassis number for checking against the dealer and company. The integer
        /// returned by Db.Insert is passed straight back, so its meaning is set by the procedure.
        /// </summary>
        public int ValidateChasisNo(string ChasisNo, int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@chasis_no", ChasisNo, SqlDbType.VarChar);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@user_id", userId, SqlDbType.Int);
            int rows = Db.Insert("[dbo].[usp_trn_validate_chasis_number]", parameters, true);
            return rows;
        }
        /// <summary>
        /// Checks uploaded parts, sent as XML, and returns either a list of rejected rows or the
        /// list of accepted order lines. The choice depends on the IsError flag in the first result
        /// table.
        /// </summary>
        public PartsExcelUploadResponse ValidateParts(String FileContent, int DealerId, int CompanyId, int UserId)
        {
            PartsExcelUploadResponse Response = new PartsExcelUploadResponse();

            DbParam[] parameters = new DbParam[4];
            // The content is sent as SqlDbType.Xml, so the string must be well-formed XML in the
            // shape the procedure reads.
            parameters[0] = new DbParam("@file_content", FileContent, SqlDbType.Xml);
            parameters[1] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_dealer_id", DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);

            DataSet ds = Db.GetDataSet("usp_spr_validate_po_parts_xl_upload", parameters);

            // The first table holds one summary row with duplicate count, error count and the
            // IsError flag. The flag stays 0 when that row is missing.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                Response.DuplicateRecords = Db.ToInteger(ds.Tables[0].Rows[0]["DuplicateCnt"]);
                Response.ErrorRecords = Db.ToInteger(ds.Tables[0].Rows[0]["ErrorCnt"]);
                Response.IsError = Db.ToInteger(ds.Tables[0].Rows[0]["IsError"]);
            }
            // The error branch is taken only when a second table has rows and IsError is exactly
            // 1. Any other flag value, or an empty second table, falls to the success branch.
            if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0 && Response.IsError == 1)
            {            // Validation Error if IsError Flag is 1
                Response.ExcelUploadList = ds.Tables[1].AsEnumerable()
                .Select(row => new PartsExcelUpload
                {
                    SupplierCode = Db.ToString(row["SupplierCode"]),
                    PartNo = Db.ToString(row["PartNo"]),
                    Qnty = Db.ToString(row["Quantity"]),
                    IsValid = Db.ToInteger(row["IsValid"]),
                    IsDuplicate = Db.ToInteger(row["IsDup"]),
                    Reason = Db.ToString(row["Reason"])
                }).ToList();
                // TotalRecords counts the rejected-row table, not the whole upload.
                Response.TotalRecords = Convert.ToInt32(ds.Tables[1].Rows.Count);

            }
            else //Validation Success  with Valid Parts List
            {

                // In the success branch the second table holds one row per accepted part with
                // material id, pricing and the ordered quantity. This branch reads Tables[1]
                // without checking that it exists.
                Response.PurchaseOrderLineList = ds.Tables[1].AsEnumerable()
                .Select(row => new PurchaseOrderLine
                {
                    MaterialId = Db.ToInteger(row["mst_material_id"]),
                    PartNumber = Db.ToString(row["name"]),
                    Description = Db.ToString(row["description"]),
                    HSNCode = Db.ToString(row["hsn_code"]),
                    MOQ = Db.ToDecimal(row["min_order_qty"]),
                    Quantity = Db.ToInteger(row["qnty"]),
                    GNDP = Db.ToDecimal(row["gndp"]),
                    LineNetAmount = Math.Round(Db.ToDecimal(row["line_amount"]), 2)
                }).ToList<PurchaseOrderLine>();

            }
            return Response;
        }
        #endregion

        #region "Lost Sales"

        /// <summary>
        /// Save lost sales
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="SupplierId"></param>
        /// <param name="PartId"></param>
        /// <param name="Remark"></param>
        /// <param name="Status"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int SaveLostSales(string Date, int SupplierId, int PartId, string Remark, string Status, string Quantity, int dealerId, int companyId, int userId, int LostSaleId)
        {
            // Creates or updates one lost-sale entry, depending on the LostSaleId sent, and
            // returns the integer from Db.Insert.
            DbParam[] parameters = new DbParam[10];
            // A null or empty Date is sent as an empty string. Otherwise it is reformatted with
            // the DD_MM_YYYY pattern, a different member from the dd_MM_yyyy pattern used
            // elsewhere in this class.
            parameters[0] = new DbParam("@date", String.IsNullOrEmpty(Date) ? "" : Common.Common.FormatDate(Date, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB), SqlDbType.VarChar);
            parameters[1] = new DbParam("@supplier_id", SupplierId, SqlDbType.Int);
            parameters[2] = new DbParam("@part_id", PartId, SqlDbType.Int);
            parameters[3] = new DbParam("@remark", Remark, SqlDbType.VarChar);
            parameters[4] = new DbParam("@status", Status, SqlDbType.VarChar);
            // Convert.ToInt32 turns a null string into 0 but throws FormatException for an empty
            // or non-numeric string, so callers must send digits or null.
            parameters[5] = new DbParam("@quantity", Convert.ToInt32(Quantity), SqlDbType.Int);
            parameters[6] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[7] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[8] = new DbParam("@c_by", userId, SqlDbType.Int);
            parameters[9] = new DbParam("@lost_sales_id", LostSaleId, SqlDbType.Int);
            int rows = Db.Insert("usp_spr_lost_sales_ins_upd", parameters, true);
            return rows;
        }

        public int DeleteLostSales(int Id, int dealerId, int companyId, int userId)
        {
            // Runs the lost-sales cancel procedure for one entry and returns the integer from
            // Db.Insert.
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@id", Id, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@user_id", userId, SqlDbType.Int);
            int rows = Db.Insert("[dbo].[usp_spr_lost_sales_cancel]", parameters, true);
            return rows;
        }
        ///<summary>
        /// Get Lost Sales By Id
        ///</summary>
        /// <param name="Id"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public LostSales GetLostSalesById(int Id, int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@id", Id, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            // Stays null when the procedure returns no tables, so callers must check the result.
            LostSales lostSales = null;

            DataSet ds = Db.GetDataSet("usp_spr_lost_sales_get", parameters);
            if (ds != null && ds.Tables.Count > 0)
            {
                // Reads Rows[0] once any table exists, so an empty first table throws here instead
                // of giving null.
                lostSales = this.FillLostsales(ds.Tables[0].Rows[0]);


            }
            return lostSales;
        }
        /// <summary>
        /// Fill Lost Sales
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private LostSales FillLostsales(DataRow row)
        {
            LostSales lostSales = new LostSales();
            lostSales.DocNo = Db.ToString(row["doc_no"]);
            // Convert.ToString turns a database null into an empty string, so a missing doc_date
            // becomes "" and ToDateTime is skipped. In the format string "/" is the current
            // culture's date separator, not always a literal slash.
            lostSales.DocDate = Convert.ToString(row["doc_date"]) == "" ? "" : Db.ToDateTime(row["doc_date"]).ToString("dd/MM/yyyy");
            lostSales.PartId = Db.ToInteger(row["part_id"]);
            lostSales.Quantity = Db.ToInteger(row["quantity"]);
            lostSales.Remark = Db.ToString(row["remarks"]);
            lostSales.Status = Db.ToString(row["status"]);
            // PartNo comes from the code column and supplierName from the name column.
            lostSales.PartNo = Db.ToString(row["code"]);
            lostSales.PartDesc = Db.ToString(row["description"]);
            lostSales.Supplylineid = Db.ToInteger(row["supply_line_id"]);
            lostSales.supplierName = Db.ToString(row["name"]);
            return lostSales;
        }
        #endregion
        #region "Auto Order Parts"
        /// <summary>
        /// Gets the suggested parts for an automatic order for one branch, with stock level, order
        /// limits, reorder level and price per part.
        /// </summary>
        public IList<PurchaseOrderLine> GetAutoOrderParts(int branchId, int dealerId, int companyId, int userId)
        {
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            parameters[1] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@user_id", userId, SqlDbType.Int);

            IList<PurchaseOrderLine> lines = new List<PurchaseOrderLine>();
            DataTable dt = Db.GetDataTable("usp_spr_auto_order_part_get", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    PurchaseOrderLine line = new PurchaseOrderLine();
                    // Id holds the spare part id, not a purchase order line id, so these lines
                    // have no saved line identity yet.
                    line.Id = Db.ToInteger(row["spare_part_id"]);
                    line.PartNumber = Db.ToString(row["part_no"]);
                    line.Description = Db.ToString(row["part_description"]);
                    line.HSNCode = Db.ToString(row["hsn_code"]);
                    line.CurrStock = Db.ToInteger(row["stock_units"]);
                    line.MaxOrdQty = Db.ToInteger(row["max_order_qty"]);
                    line.MOQ = Db.ToDecimal(row["min_order_qty"]);
                    // GNDP is filled from the ndp column, the price column this procedure returns.
                    line.GNDP = Db.ToDecimal(row["ndp"]);
                    line.ROL = Db.ToDecimal(row["rol_qty"]);
                    lines.Add(line);
                }
            }
            return lines;
        }
        #endregion
        #endregion

        #region "Spare Inward"

        #region "GRN List"
        /// <summary>
        /// GetOrderReturnType
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> GetOrderReturnTypeList(int companyId)
        {
            // Returns the purchase-return reference types for a company. Each entry keeps the
            // list's own id and code in Id and Code, and the item's id, code, name and description
            // in RefListId, RefCode, Name and Description.
            IList<Zalbevan.CDMS.BusinessModel.Master.BaseData> lstReturnType = new List<Zalbevan.CDMS.BusinessModel.Master.BaseData>();

            DbParam[] parameters = new DbParam[1];
            parameters[0] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);

            DataTable dt = Db.GetDataTable("usp_trn_order_return_type_list", parameters);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Zalbevan.CDMS.BusinessModel.Master.BaseData returnTypes = new Zalbevan.CDMS.BusinessModel.Master.BaseData();
                    returnTypes.Id = Db.ToInteger(row["ref_id"]);
                    returnTypes.Code = Db.ToString(row["ref_code"]);
                    returnTypes.RefListId = Db.ToInteger(row["ref_list_id"]);
                    returnTypes.RefCode = Db.ToString(row["ref_list_code"]);
                    returnTypes.Name = Db.ToString(row["ref_list_name"]);
                    returnTypes.Description = Db.ToString(row["ref_list_desc"]);
                    lstReturnType.Add(returnTypes);
                }
            }
            return lstReturnType;
        }
        /// <summary>
        /// Gets the grnList
        /// </summary>
        /// <param name="toDate">To date</param>
        /// <param name="fromDate">From date</param>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <param name="filter">Filter</param>
        /// <param name="dealerId">Dealer_Id</param>
        /// <param name="companyId">Company_Id</param>
        /// <param name="userId">User_Id</param>
        /// <param name="recordsCount">Records count</param>
        /// <returns></returns>
        public IList<Zalbevan.CDMS.BusinessModel.Spares.SpareReceivingList> GetGRNList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, string searchkey, int dealerId, int companyId, int userId, out int recordsCount)
        {
            // Returns one page of GRN (inward) entries plus the total count through recordsCount,
            // following the same two-table layout as the purchase order paging method.
            IList<Zalbevan.CDMS.BusinessModel.Spares.SpareReceivingList> list = new List<Zalbevan.CDMS.BusinessModel.Spares.SpareReceivingList>();

            DbParam[] parameters = new DbParam[9];
            parameters[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            parameters[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            // The int filter is sent as @Search_key, while the free-text searchkey goes separately
            // as @search_string.
            parameters[2] = new DbParam("@Search_key", filter, SqlDbType.Int);
            parameters[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            parameters[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            parameters[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            parameters[6] = new DbParam("@from_date", fromDate != "" ? Common.Common.FormatDate(fromDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            parameters[7] = new DbParam("@to_date", toDate != "" ? Common.Common.FormatDate(toDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            parameters[8] = new DbParam("@search_string", searchkey, SqlDbType.VarChar);
            DataSet ds = Db.GetDataSet("usp_spr_receive_list_paging", parameters);
            // Assigned before the table check so the out parameter always has a value; stays 0
            // unless a second table is returned.
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Zalbevan.CDMS.BusinessModel.Spares.SpareReceivingList iList = new Zalbevan.CDMS.BusinessModel.Spares.SpareReceivingList();
                    iList.InwardId = Db.ToInteger(row["trn_inward_id"]);
                    iList.GRNType = Db.ToString(row["name"]);
                    iList.GRNNo = Db.ToString(row["doc_no"]);
                    // Each date is formatted as day/month/year text. The separator follows the
                    // current culture.
                    iList.GRNDate = Db.ToDateTime(row["grn_date"]).ToString("dd/MM/yyyy");
                    iList.InvoiceNo = Db.ToString(row["order_invoice_reference"]);
                    iList.InvoiceDate = Db.ToDateTime(row["order_invoice_date"]).ToString("dd/MM/yyyy");
                    iList.InvoiceAmt = Db.ToDecimal(row["grand_total"]);
                    iList.InvoiceMstId = Db.ToInteger(row["invoice_mst_id"]);
                    list.Add(iList);
                }
                DataRow dr_recordCount = ds.Tables[1].Rows[0];
                if (dr_recordCount != null)
                {
                    recordsCount = Db.ToInteger(dr_recordCount["count"]);
                }

            }
            return list;
        }
        /// <summary>
        /// Fill GRN Details
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private GRNDetails FillGRNDetails(DataRow row)
        {
            // Maps one GRN header row. Id is left unset, so callers rely on the id they already
            // passed in.
            GRNDetails grnDetails = new GRNDetails();

            grnDetails.OrderType = Db.ToString(row["order_type"]);
            grnDetails.DocId = Db.ToInteger(row["doc_id"]);
            grnDetails.DocNo = Db.ToString(row["doc_no"]);
            // TotalLines is read as a decimal here, while FillPurchaseReturn reads the same
            // property with ToInteger.
            grnDetails.TotalLines = Db.ToDecimal(row["total_lines"]);
            grnDetails.GrandTotal = Db.ToDecimal(row["grand_total"]);
            grnDetails.OrderInvoiceReference = Db.ToString(row["order_invoice_reference"]);
            grnDetails.CreatedTime = Db.ToDateTime(row["c_time"]).ToString("dd/MM/yyyy");
            grnDetails.InvoiceType = Db.ToInteger(row["invoice_type"]);
            grnDetails.OrderInvoiceDate = Db.ToDateTime(row["order_invoice_date"]).ToString("dd/MM/yyyy");
            grnDetails.InvoiceAmt = Db.ToDecimal(row["invoice_amount"]);
            grnDetails.TaxAmt = Db.ToDecimal(row["tax_amount"]);
            grnDetails.MiscAmt = Db.ToDecimal(row["misc_amount"]);
            grnDetails.TotalQty = Db.ToInteger(row["total_qty"]);
            grnDetails.GRNDate = Db.ToDateTime(row["grn_date"]).ToString("dd/MM/yyyy");
            return grnDetails;
        }
        /// <summary>
        /// Get GRN Details By Id
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public Zalbevan.CDMS.BusinessModel.Spares.GRNDetails GetGrnDetailsById(int Id, int dealerId, int companyId, int branchId)
        {
            // Loads a GRN header and its lines by inward id for the given dealer, company and
            // branch.
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@trn_inward_id", Id, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@branch_id", branchId, SqlDbType.Int);

            Zalbevan.CDMS.BusinessModel.Spares.GRNDetails grn = null;

            DataSet ds = Db.GetDataSet("usp_spr_inward_parts_get_by_id", parameters);
            // Requires two tables and at least one header row; otherwise null is returned and the
            // line table is not read.
            if (ds != null && ds.Tables.Count > 1 && ds.Tables[0].Rows.Count > 0)
            {
                grn = this.FillGRNDetails(ds.Tables[0].Rows[0]);

                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    GRNLineDetails grnline = new GRNLineDetails();
                    grnline.InwardLineId = Db.ToInteger(row["trn_inward_line_id"]);
                    grnline.MaterialTypeId = Db.ToInteger(row["materialtype_id"]);
                    grnline.MaterialId = Db.ToInteger(row["material_id"]);
                    grnline.PartCode = Db.ToString(row["code"]);
                    grnline.PartDescription = Db.ToString(row["description"]);
                    grnline.InvoiceQty = Db.ToDecimal(row["qty_invoiced"]);
                    grnline.PurchasePrice = Db.ToDecimal(row["purchase_price"]);
                    grnline.BalQty = Db.ToInteger(row["bal_qty"]);
                    grnline.LineNetAmt = Db.ToDecimal(row["line_net_amount"]);
                    grnline.PreRetQty = Db.ToDecimal(row["previous_return_qty"]);
                    // Adding lines needs the GRNDetails from FillGRNDetails to already hold a
                    // GRNLineList instance.
                    grn.GRNLineList.Add(grnline);
                }

            }
            return grn;
        }
        #endregion

        #region "Purchase Return"
        /// <summary>
        /// Save purchase Return
        /// </summary>
        /// <param name="GRNDetail"></param>
        /// <param name="branchId"></param>
        /// <param name="parts"></param>
        /// <returns></returns>
        public int SavePurchaseReturn(Zalbevan.CDMS.BusinessModel.Spares.GRNDetails GRNDetail, int branchId, ref string parts)
        {
            // Saves a purchase return against a GRN. It returns the procedure's Result and passes
            // back the low_stock_parts text through the ref parameter.
            int result = 0;

            DbParam[] parameters = new DbParam[14];
            // result is still 0 at this point, so the return-order id is always sent as 0 from
            // this method.
            parameters[0] = new DbParam("@trn_purchase_return_order_id", result, SqlDbType.Int);
            parameters[1] = new DbParam("@trn_grn_id", GRNDetail.Id, SqlDbType.Int);
            parameters[2] = new DbParam("@order_type", GRNDetail.OrderType, SqlDbType.VarChar);
            // DocDate and GRNDate must be dd_MM_yyyy strings for FormatDate; the reformatted
            // values are sent with DateTime parameter types.
            parameters[3] = new DbParam("@doc_date", Common.Common.FormatDate(GRNDetail.DocDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.DateTime);
            parameters[4] = new DbParam("@doc_no", GRNDetail.GRNNo, SqlDbType.VarChar);
            parameters[5] = new DbParam("@grn_date", Common.Common.FormatDate(GRNDetail.GRNDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.DateTime);
            parameters[6] = new DbParam("@total_item", GRNDetail.TotalLines, SqlDbType.Int);
            parameters[7] = new DbParam("@total_qty", GRNDetail.TotalQty, SqlDbType.Int);
            parameters[8] = new DbParam("@grand_total", GRNDetail.GrandTotal, SqlDbType.Decimal);
            parameters[9] = new DbParam("@adm_dealer_id", GRNDetail.Dealer.DealerId, SqlDbType.Int);
            parameters[10] = new DbParam("@adm_company_id", GRNDetail.Dealer.Company.CompanyId, SqlDbType.Int);
            parameters[11] = new DbParam("@user_id", GRNDetail.CBy, SqlDbType.Int);
            parameters[12] = new DbParam("@branch_id", branchId, SqlDbType.Int);
            //Filling Parts
            DataTable dtPurchaseReturnLines = new DataTable();
            // The column order must match the server's table type and the positional values passed
            // to Rows.Add below.
            dtPurchaseReturnLines.Columns.AddRange(new[] { new DataColumn("trn_purchase_return_order_line_id", typeof(int)),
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
                new DataColumn("c_by", typeof(int)),
            });
            // Numbers the return lines from 1 in list order, the same scheme SavePurchaseOrder
            // uses.
            int count = 0;
            foreach (GRNLineDetails line in GRNDetail.GRNLineList)
            {
                // The purchase_return_order_id column is filled with the GRN id, and Ref_id is the
                // constant 1 for every line. Dealer, company and creator come from the GRN header.
                dtPurchaseReturnLines.Rows.Add(line.Id, GRNDetail.Id, ++count, line.SupplyLineId, line.MaterialId, line.InvoiceQty, line.ReturnQty, line.BalQty, line.NDP, line.LineNetAmt, GRNDetail.Dealer.DealerId, GRNDetail.Dealer.Company.CompanyId, 1, GRNDetail.CBy);
            }
            parameters[13] = new DbParam("@tbl_purchase_return_order_line_type", dtPurchaseReturnLines, SqlDbType.Structured);

            //Calling SP
            DataSet ds = Db.GetDataSet("[dbo].[usp_trn_purchase_return_order_ins_upd]", parameters);
            // Reads Rows[0] once a table exists, so an empty first table throws. When no tables
            // come back, result stays 0 and parts keeps the caller's value.
            if (ds != null && ds.Tables.Count > 0)
            {
                result = Db.ToInteger(ds.Tables[0].Rows[0]["Result"]);
                // Receives the procedure's low_stock_parts text, handed back to the caller through
                // the ref parameter.
                parts = Db.ToString(ds.Tables[0].Rows[0]["low_stock_parts"]);
            }
            return result;
        }
        /// <summary>
        /// Get Purchase Return By Id
        /// </summary>
        /// <param name="purchasereturnId"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public Zalbevan.CDMS.BusinessModel.Spares.GRNDetails GetPurchaseReturnById(int purchasereturnId, int dealerId, int companyId, int userId)
        {
            // Loads a saved purchase return with its lines and returns it in the same GRNDetails
            // shape used for GRNs.
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@trn_purchase_return_id", purchasereturnId, SqlDbType.Int);
            parameters[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            parameters[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            parameters[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            Zalbevan.CDMS.BusinessModel.Spares.GRNDetails PurchaseReturn = null;

            DataSet ds = Db.GetDataSet("usp_trn_purchase_return_get", parameters);
            if (ds != null && ds.Tables.Count > 1)
            {
                // The header comes from the first row of the first table through
                // FillPurchaseReturn. That row must exist whenever two tables are returned.
                PurchaseReturn = this.FillPurchaseReturn(ds.Tables[0].Rows[0]);

                foreach (DataRow row in ds.Tables[1].Rows)
                {
                    GRNLineDetails Line = new GRNLineDetails();
                    Line.Id = Db.ToInteger(row["trn_purchase_return_order_line_id"]);
                    Line.PurchaseReturnId = Db.ToInteger(row["purchase_return_order_id"]);
                    // The return-line columns are mapped onto GRN line properties: line goes to
                    // InwardLineId, qty_ordered to PreRetQty, qty_entered to ReturnQty and
                    // qty_reserved to BalQty.
                    Line.InwardLineId = Db.ToInteger(row["line"]);
                    Line.SupplyLineId = Db.ToInteger(row["supply_line_id"]);
                    Line.MaterialId = Db.ToInteger(row["material_id"]);
                    Line.Code = Db.ToString(row["code"]);
                    Line.Description = Db.ToString(row["description"]);
                    Line.InvoiceQty = Db.ToInteger(row["qty_Invoiced"]);
                    Line.PreRetQty = Db.ToInteger(row["qty_ordered"]);
                    Line.ReturnQty = Db.ToInteger(row["qty_entered"]);
                    Line.BalQty = Db.ToInteger(row["qty_reserved"]);
                    // NDP is a string on this model, so price_cost is kept as text here.
                    Line.NDP = Db.ToString(row["price_cost"]);
                    Line.LineNetAmt = Db.ToDecimal(row["line_net_amount"]);
                    PurchaseReturn.GRNLineList.Add(Line);
                }

            }
            return PurchaseReturn;
        }
        /// <summary>
        /// Fill Purchase Return
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private GRNDetails FillPurchaseReturn(DataRow row)
        {
            GRNDetails grnDetails = new GRNDetails();
            // Id, DocDate and GRNDate are filled here, unlike FillGRNDetails. The two dates become
            // "" when their columns are null.
            grnDetails.Id = Db.ToInteger(row["Id"]);
            grnDetails.OrderType = Db.ToString(row["order_type"]);
            grnDetails.DocId = Db.ToInteger(row["doc_id"]);
            grnDetails.DocNo = Db.ToString(row["doc_no"]);
            grnDetails.DocDate = Convert.ToString(row["date_ordered"]) == "" ? "" : Db.ToDateTime(row["date_ordered"]).ToString("dd/MM/yyyy");
            grnDetails.TotalLines = Db.ToInteger(row["total_lines"]);
            grnDetails.GrandTotal = Db.ToDecimal(row["grand_total"]);
            grnDetails.VendorId = Db.ToInteger(row["vendor_id"]);
            grnDetails.GRNDate = Convert.ToString(row["date_delivered"]) == "" ? "" : Db.ToDateTime(row["date_delivered"]).ToString("dd/MM/yyyy");
            grnDetails.TotalQty = Db.ToInteger(row["total_qty"]);
            grnDetails.GRNNo = Db.ToString(row["GRNNo"]);
            return grnDetails;
        }
        #endregion
        #endregion

        #region "Common for all "

        #region "Get Device key"
        /// <summary>
        /// Get Device key by User, Branch, Dealer and Company
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_PurchaseOrderResult> GetNotificationDeviceKey(M_PurchaseOrder_Request request)
        {
            // Starts as null and becomes a list only when rows are found. An empty result
            // therefore returns null, not an empty list, unlike the other list methods in this
            // class.
            List<M_PurchaseOrderResult> lstResult = null;

            DbParam[] dbParameters = new DbParam[4];
            dbParameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            // Device keys are looked up by user, branch, dealer and company. Each row also carries
            // notification content, its type and the dealer location.
            DataSet ds = Db.GetDataSet("usp_en_get_device_key", dbParameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                lstResult = new List<M_PurchaseOrderResult>();
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    M_PurchaseOrderResult obj = new M_PurchaseOrderResult();
                    obj.device_key = Db.ToString(row["device_key"]);
                    obj.contentsId = Db.ToInteger(row["contentsId"]);
                    obj.contents = Db.ToString(row["contents"]);
                    obj.contentsType = Db.ToInteger(row["contentsType"]);
                    obj.device_type = Db.ToInteger(row["device_type"]);
                    obj.dealerLocation = Db.ToString(row["dealerLocation"]);
                    
                    lstResult.Add(obj);

                }
            }
            return lstResult;
        }
        public int SaveNotificationHistory(SparesNotificationHistory obj)
        {
            // Records one sent notification with its order details. The procedure's result set is
            // discarded.
            DbParam[] parameters = new DbParam[9];
            parameters[0] = new DbParam("@CreatedBy", obj.CreatedBy, SqlDbType.Int);
            parameters[1] = new DbParam("@appType", obj.appType, SqlDbType.Int);
            parameters[2] = new DbParam("@notificationText", obj.notificationText, SqlDbType.VarChar);
            parameters[3] = new DbParam("@notificationType", obj.notificationType, SqlDbType.Int);
            parameters[4] = new DbParam("@device_token", obj.device_token, SqlDbType.VarChar);
            parameters[5] = new DbParam("@order_no", obj.OrderNo, SqlDbType.VarChar);
            parameters[6] = new DbParam("@order_date", obj.OrderDate, SqlDbType.VarChar);
            parameters[7] = new DbParam("@order_value", obj.OrderValue, SqlDbType.VarChar);
            parameters[8] = new DbParam("@order_items", obj.ItemCount, SqlDbType.Int);

            Db.GetDataSet("usp_save_notifications", parameters);
            // Always returns 1 once the call completes without an exception; a failure shows up
            // only as an exception from the database call.
            return 1;
        }
        /// <summary>
        /// Same parameters as SaveNotificationHistory but sent to the usp_save_notifications_dlr
        /// procedure. The result is discarded and 1 is returned the same way.
        /// </summary>
        public int SaveNotificationHistoryDlr(SparesNotificationHistory obj)
        {
            DbParam[] parameters = new DbParam[9];
            parameters[0] = new DbParam("@CreatedBy", obj.CreatedBy, SqlDbType.Int);
            parameters[1] = new DbParam("@appType", obj.appType, SqlDbType.Int);
            parameters[2] = new DbParam("@notificationText", obj.notificationText, SqlDbType.VarChar);
            parameters[3] = new DbParam("@notificationType", obj.notificationType, SqlDbType.Int);
            parameters[4] = new DbParam("@device_token", obj.device_token, SqlDbType.VarChar);
            parameters[5] = new DbParam("@order_no", obj.OrderNo, SqlDbType.VarChar);
            parameters[6] = new DbParam("@order_date", obj.OrderDate, SqlDbType.VarChar);
            parameters[7] = new DbParam("@order_value", obj.OrderValue, SqlDbType.VarChar);
            parameters[8] = new DbParam("@order_items", obj.ItemCount, SqlDbType.Int);

            Db.GetDataSet("usp_save_notifications_dlr", parameters);
            return 1;
        }
        /// <summary>
        /// GetRole Informaiton By Dealer
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public M_Employee_Details GetRoleInfomationByDealer(M_Employee_Detail_Request obj)
        {
            // Finds the contact for a role at a dealer. The role is matched as text by the
            // procedure.
            DbParam[] parameters = new DbParam[2];
            parameters[0] = new DbParam("@Role", obj.Role, SqlDbType.VarChar);
            parameters[1] = new DbParam("@DealerId", obj.DealerId, SqlDbType.Int);

            // Created before the query, so the method never returns null. When no row is found the
            // caller gets an object with its name, email, phone and role left at their defaults.
            M_Employee_Details DTO = new M_Employee_Details();
            DataSet ds = Db.GetDataSet("usp_get_role_details_by_dealer_id", parameters);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is used, so if several employees hold the role at the dealer,
                // the procedure's row order decides which one is returned.
                DTO.EmployeeName = Db.ToString(ds.Tables[0].Rows[0]["EmployeeName"]);
                DTO.Email = Db.ToString(ds.Tables[0].Rows[0]["Email"]);
                DTO.Phone = Db.ToString(ds.Tables[0].Rows[0]["Phone"]);
                DTO.Role = Db.ToString(ds.Tables[0].Rows[0]["Role"]);
            }
            return DTO;
        }
        #endregion

        #endregion
    }
}
