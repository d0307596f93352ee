/*
 * Reads and writes spares-receiving data, which covers in-transit invoices, goods receipts (GRN),
 * tax values and part charges, entirely through stored procedures called via the Db helper. Each
 * read method builds a DbParam array, calls Db.GetDataTable or Db.GetDataSet, and copies named
 * columns of each row into business-model objects. The paged lists take their rows from the first
 * result table and a total from the second. Saving turns parallel comma-separated strings into one
 * DataTable holding both part lines and charge lines, then sends it with the header values in a
 * single bulk call. The class keeps no state between calls, so the methods can be called in any
 * order; a few share private row-mapping helpers.
 */
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    using Newtonsoft.Json;
    using Zalbevan.CDMS.BusinessModel.Master;
    using Zalbevan.CDMS.BusinessModel.Spares;
    using Zalbevan.CDMS.Repository.Contracts.Spares;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// Has no fields. Every public method opens its own database call, so one instance can serve
    /// any number of requests.
    /// </summary>
    public class SparesReceivingRepository : ISparesReceivingRepository
    {
        #region Public Methods

        /// <summary>
        /// This method is used to fetch document types list 
        /// </summary>
        /// <param name="refcode"></param>
        /// <param name="reflistcode"></param>
        /// <returns></returns>
        public IList<BusinessModel.Master.ReferenceList> GetDocumentTypesList(string refcode, string reflistcode, int dealerId, int companyId)
        {
            // The list is created up front so the caller gets an empty list, never null, when the
            // procedure returns no table or no rows.
            IList<BusinessModel.Master.ReferenceList> lstRefListData = new List<BusinessModel.Master.ReferenceList>();
            DbParam[] parms ={
                                  new DbParam("@ref_code", refcode, SqlDbType.VarChar),
                                  new DbParam("@ref_list_code",reflistcode , SqlDbType.VarChar),
                                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                    new DbParam("@adm_company_id", companyId, SqlDbType.Int)
                                   
                             };
            // The reference code and list code pick the entries, and the dealer and company scope
            // them. Each returned row becomes one ReferenceList, in the order the procedure
            // returns them.
            DataTable dtnewlList = Db.GetDataTable("usp_adm_reference_list_by_codes", parms);
            if (dtnewlList != null && dtnewlList.Rows.Count > 0)
            {
                foreach (DataRow dr in dtnewlList.Rows)
                {
                    BusinessModel.Master.ReferenceList referenceData = new BusinessModel.Master.ReferenceList();
                    referenceData.Id = Db.ToInteger(dr["ref_list_id"]);
                    referenceData.Code = Db.ToString(dr["ref_list_code"]);
                    referenceData.Description = Db.ToString(dr["ref_list_desc"]);
                    referenceData.Name = Db.ToString(dr["ref_list_name"]);
                    lstRefListData.Add(referenceData);
                }
            }
            return lstRefListData;
        }

        /// <summary>
        /// Only PurchaseOrderLineList is assigned on the returned SparesReceive; every other
        /// property keeps whatever the constructor gives it.
        /// </summary>
        public SparesReceive GetIntransitdata(int Invoiceid, int dealerId, int companyId, int userid)
        {
            SparesReceive intransitdata = new SparesReceive();
            List<PurchaseOrderLine> poLineList = new List<PurchaseOrderLine>();
            DbParam[] parms ={
                                  new DbParam("@invoice_id", Invoiceid, SqlDbType.Int),
                                 new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                    new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                    new DbParam("@adm_user_id", userid, SqlDbType.Int)
                                   
                             };
            // Each row is one invoice detail line of the given invoice.
            DataTable dtnewliuhst = Db.GetDataTable("usp_spr_spares_intransit_data_by_id", parms);
            if (dtnewliuhst != null && dtnewliuhst.Rows.Count > 0)
            {
                foreach (DataRow dr in dtnewliuhst.Rows)
                {
                    PurchaseOrderLine poLine = new PurchaseOrderLine();
                    // The line's Id is the invoice detail id, not a purchase-order id.
                    poLine.Id = Db.ToInteger(dr["sap_invoice_dtl_id"]);
                    // Column names such as "quanitiy" and "taxamt" must match the procedure's
                    // result set exactly as spelled, or the DataRow indexer throws.
                    poLine.Quantity = Db.ToDecimal(dr["quanitiy"]);
                    // ActualPrice is filled from net_value and NetAmnt from billed_value, so the
                    // two amounts come from different columns.
                    poLine.ActualPrice = Db.ToDecimal(dr["net_value"]);
                    poLine.NetAmnt = Db.ToDecimal(dr["billed_value"]);
                    poLine.MaterialId = Db.ToInteger(dr["mst_material_id"]);
                    poLine.Code = Db.ToString(dr["code"]);
                    poLine.Description = Db.ToString(dr["description"]);
                    poLine.Name = Db.ToString(dr["name"]);
                    poLine.GNDP = Db.ToDecimal(dr["gndp"]);
                    poLine.TaxPer = Db.ToDecimal(dr["tax_percent"]);
                    poLine.HSNCode = Db.ToString(dr["hsn_code"]);
                    poLine.TaxAmount = Db.ToDecimal(dr["taxamt"]);
                    poLineList.Add(poLine);                 
                }
            }
            // The list is assigned even when it is empty, so callers can enumerate
            // PurchaseOrderLineList without a null check.
            intransitdata.PurchaseOrderLineList = poLineList;
            return intransitdata;
        }

        /// <summary>
        /// Maps exactly the same columns as GetIntransitdata and differs only in the procedure it
        /// calls. Any column change has to be made in both methods.
        /// </summary>
        public SparesReceive GetIntransitdataDealer(int Invoiceid, int dealerId, int companyId, int userid)
        {
            SparesReceive intransitdata = new SparesReceive();
            List<PurchaseOrderLine> poLineList = new List<PurchaseOrderLine>();
            DbParam[] parms ={
                                  new DbParam("@invoice_id", Invoiceid, SqlDbType.Int),
                                 new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                    new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                    new DbParam("@adm_user_id", userid, SqlDbType.Int)
                                   
                             };
            // Runs the dealer-side variant of the in-transit detail procedure. The parameters are
            // the same four as in GetIntransitdata.
            DataTable dtnewliuhst = Db.GetDataTable("usp_spr_spares_intransit_data_by_id_dealer", parms);
            if (dtnewliuhst != null && dtnewliuhst.Rows.Count > 0)
            {
                foreach (DataRow dr in dtnewliuhst.Rows)
                {
                    PurchaseOrderLine poLine = new PurchaseOrderLine();
                    poLine.Id = Db.ToInteger(dr["sap_invoice_dtl_id"]);
                    poLine.Quantity = Db.ToDecimal(dr["quanitiy"]);
                    poLine.ActualPrice = Db.ToDecimal(dr["net_value"]);
                    poLine.NetAmnt = Db.ToDecimal(dr["billed_value"]);
                    poLine.MaterialId = Db.ToInteger(dr["mst_material_id"]);
                    poLine.Code = Db.ToString(dr["code"]);
                    poLine.Description = Db.ToString(dr["description"]);
                    poLine.Name = Db.ToString(dr["name"]);
                    poLine.GNDP = Db.ToDecimal(dr["gndp"]);
                    poLine.TaxPer = Db.ToDecimal(dr["tax_percent"]);
                    poLine.HSNCode = Db.ToString(dr["hsn_code"]);
                    poLine.TaxAmount = Db.ToDecimal(dr["taxamt"]);
                    poLineList.Add(poLine);
                }
            }
            intransitdata.PurchaseOrderLineList = poLineList;
            return intransitdata;
        }

        /// <summary>
        /// This method is used to fetch invoice Type List
        /// </summary>
        /// <param name="Dealerid"></param>
        /// <param name="CompanyId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public IList<InvoiceType> GetInvoiceTypeList(int Dealerid, int CompanyId, int UserId)
        {
            // Same row-to-object mapping as GetDocumentTypesList, using the ref_list_* columns,
            // but the results are InvoiceType objects.
            IList<InvoiceType> invoicetype = new List<InvoiceType>();
            DbParam[] parms ={
                                  new DbParam("@adm_dealer_id", Dealerid, SqlDbType.Int),
                                  new DbParam("@adm_company_id",CompanyId , SqlDbType.Int),
                                    new DbParam("@adm_user_id", UserId, SqlDbType.Int)
                                   
                             };
            // Takes only dealer, company and user, so the list depends on those ids alone. No
            // table or no rows gives an empty list.
            DataTable dtnewltinvoicetype = Db.GetDataTable("usp_mst_invoice_type_list", parms);
            if (dtnewltinvoicetype != null && dtnewltinvoicetype.Rows.Count > 0)
            {
                foreach (DataRow dr in dtnewltinvoicetype.Rows)
                {
                    InvoiceType Invoice = new InvoiceType();
                    Invoice.Id = Db.ToInteger(dr["ref_list_id"]);
                    Invoice.Code = Db.ToString(dr["ref_list_code"]);
                    Invoice.Description = Db.ToString(dr["ref_list_desc"]);
                    Invoice.Name = Db.ToString(dr["ref_list_name"]);
                    invoicetype.Add(Invoice);
                }
            }
            return invoicetype;
        }

        /// <summary>
        /// This method is to posting spares receive order saving while complete state
        ///</summary>
        /// <param name="DocumentType"></param>
        /// <param name="SuppliserName"></param>
        /// <param name="DocNo"></param>
        /// <param name="GRNDate"></param>
        /// <param name="InvoiceType"></param>
        /// <param name="InvoiceNo"></param>
        /// <param name="StateType"></param>
        /// <param name="InvAmnt"></param>
        /// <param name="TaxAmnt"></param>
        /// <param name="MiscAmnt"></param>
        /// <param name="TotalItems"></param>
        /// <param name="TotalQnty"></param>
        /// <param name="GrandTotal"></param>
        /// <param name="OthChargeGroup"></param>
        /// <param name="OthChargeAmountGroup"></param>
        /// <param name="OthChargeTypeGroup"></param>
        /// <param name="OthChargeValueGroup"></param>
        /// <param name="PartNoGroup"></param>
        /// <param name="FOCGroup"></param>
        /// <param name="InvQtyGroup"></param>
        /// <param name="AccQtyGroup"></param>
        /// <param name="DmgQtyGroup"></param>
        /// <param name="SrtQtyGroup"></param>
        /// <param name="ExcQtyGroup"></param>
        /// <param name="NDPGroup"></param>
        /// <param name="DiscGroup"></param>
        /// <param name="HChrgGroup"></param>
        /// <param name="TaxGroup"></param>
        /// <param name="TotalGroup"></param>
        /// <returns></returns>
        public int SaveSparesReceiveOrder(string DocumentType, int VendorId, string GRNDate, string InvoiceType, string InvoiceNo, string StateType, string InvAmnt,
            string TaxAmnt, string MiscAmnt, string TotalItems, string TotalQnty, string GrandTotal, string OthChargeGroup, string OthChargeAmountGroup,
            string OthChargeTypeGroup, string OthChargeValueGroup, string PartNoGroup, string FOCGroup, string InvQtyGroup, string AccQtyGroup, string DmgQtyGroup,
            string SrtQtyGroup, string ExcQtyGroup, string NDPGroup, string DiscGroup, string HChrgGroup, string TaxGroup, string TotalGroup, string InvoiceDate,
            int DlrBranchId, int Dealerid, int CompanyId, int UserId, string ReceiveFrom)
        {
            // Each *Group argument is a comma-separated list with one entry per grid row. Entries
            // at the same index across the twelve line groups describe one part line. Entries at
            // the same index across the four other-charge groups describe one charge.
            string[] arrPartNoGroup;
            string[] arrFOCGroup;
            string[] arrInvQtyGroup;
            string[] arrAccQtyGroup;
            string[] arrDmgQtyGroup;
            string[] arrSrtQtyGroup;
            string[] arrExcQtyGroup;
            string[] arrNDPGroup;
            string[] arrDiscGroup;
            string[] arrHChrgGroup;
            string[] arrTaxGroup;
            string[] arrTotalGroup;
            string[] arrOCTGroup;
            string[] arrOCAGroup;
            string[] arrOCTypeGroup;
            string[] arrOCValueGroup;

            // TrimEnd removes every trailing comma before splitting. For example, "P1,P2," becomes
            // ["P1","P2"], and "," becomes "" and then [""]. None of the group strings may be
            // null, because TrimEnd is called on each one.
            arrPartNoGroup = PartNoGroup.TrimEnd(',').Split(',');
            arrFOCGroup = FOCGroup.TrimEnd(',').Split(',');
            arrInvQtyGroup = InvQtyGroup.TrimEnd(',').Split(',');
            arrAccQtyGroup = AccQtyGroup.TrimEnd(',').Split(',');
            arrDmgQtyGroup = DmgQtyGroup.TrimEnd(',').Split(',');
            arrSrtQtyGroup = SrtQtyGroup.TrimEnd(',').Split(',');
            arrExcQtyGroup = ExcQtyGroup.TrimEnd(',').Split(',');
            arrNDPGroup = NDPGroup.TrimEnd(',').Split(',');
            arrDiscGroup = DiscGroup.TrimEnd(',').Split(',');
            arrHChrgGroup = HChrgGroup.TrimEnd(',').Split(',');
            arrTaxGroup = TaxGroup.TrimEnd(',').Split(',');
            arrTotalGroup = TotalGroup.TrimEnd(',').Split(',');
            arrOCTGroup = OthChargeGroup.TrimEnd(',').Split(',');
            arrOCAGroup = OthChargeAmountGroup.TrimEnd(',').Split(',');
            arrOCTypeGroup = OthChargeTypeGroup.TrimEnd(',').Split(',');
            arrOCValueGroup = OthChargeValueGroup.TrimEnd(',').Split(',');

            // DataRowCollection.Add places values by position, so every Rows.Add call below passes
            // its 18 values in this column order. The table is sent to the procedure under the
            // name "tbl_trn_inward_line".
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new[] {
                                  new DataColumn("is_foc", typeof(int)),
                                  new DataColumn("part_number", typeof(string)),
                                  new DataColumn("inv_qty", typeof(decimal)),
                                  new DataColumn("act_qty", typeof(decimal)),
                                  new DataColumn("dmg_qty", typeof(decimal)),
                                  new DataColumn("shrt_qty", typeof(decimal)),
                                  new DataColumn("exec_qty", typeof(decimal)),
                                  new DataColumn("ndp", typeof(decimal)),
                                  new DataColumn("disc_per", typeof(decimal)),
                                  new DataColumn("hdnl_per", typeof(decimal)),
                                  new DataColumn("tax_id", typeof(decimal)),
                                  new DataColumn("total_amnt", typeof(decimal)),
                                  new DataColumn("oth_charge_id", typeof(int)),
                                  new DataColumn("oth_charge_type", typeof(string)),
                                  new DataColumn("oth_charge_value", typeof(decimal)),
                                  new DataColumn("oth_charge_amount", typeof(decimal)),
                                  new DataColumn("Ref_id",typeof(int)),
                                  new DataColumn("part_id",typeof(int))
                             });
            // The raw string is compared with ",", which is the value meaning "no part lines". An
            // empty string would still pass this test and add one row of empty entries.
            if (PartNoGroup != ",")
            {
                // Only arrPartNoGroup sets the loop bound. Every other line array must have at
                // least as many entries, or indexing throws IndexOutOfRangeException.
                for (int iCount = 0; iCount <= arrPartNoGroup.Length - 1; iCount++)
                {
                    // Empty entries become null so the cell is left empty instead of failing
                    // conversion. Non-empty strings are converted by the DataTable to each
                    // column's type. For example, "2.5" is stored in a decimal column, and text
                    // that does not parse makes Add throw. Tax uses "0", not "", as its empty
                    // marker. The FOC entry is passed with no empty check into the int column.
                    dt.Rows.Add(arrFOCGroup[iCount] /*foc*/, arrPartNoGroup[iCount] == "" ? null : arrPartNoGroup[iCount] /*part_number*/, arrInvQtyGroup[iCount] == "" ? null : arrInvQtyGroup[iCount] /*inv_qty*/,
                                                arrAccQtyGroup[iCount] == "" ? null : arrAccQtyGroup[iCount] /*act_qty*/,
                                                arrDmgQtyGroup[iCount] == "" ? null : arrDmgQtyGroup[iCount] /*dmg_qty*/,
                                                arrSrtQtyGroup[iCount] == "" ? null : arrSrtQtyGroup[iCount] /*shrt_qty*/,
                                                arrExcQtyGroup[iCount] == "" ? null : arrExcQtyGroup[iCount] /*exec_qty*/,
                                                arrNDPGroup[iCount] == "" ? null : arrNDPGroup[iCount] /*ndp*/,
                                                arrDiscGroup[iCount] == "" ? null : arrDiscGroup[iCount] /*disc_per*/,
                                                arrHChrgGroup[iCount] == "" ? null : arrHChrgGroup[iCount] /*hdnl_per*/,
                                                arrTaxGroup[iCount] == "0" ? null : arrTaxGroup[iCount] /*tax_id*/,
                                                arrTotalGroup[iCount] == "" ? null : arrTotalGroup[iCount] /*total_amnt*/,
                                                null /*oth_charge_id*/,
                                                null /*oth_charge_type*/,
                                                null /*oth_charge_value*/,
                                                null /*oth_charge_amount*/,
                                                1,
                                                arrPartNoGroup[iCount] == "0" ? null : arrPartNoGroup[iCount]
                             );
                }
            }

            // Each charge becomes its own row with every part-line column null and only the four
            // oth_charge_* columns filled. The loop is bounded by arrOCTGroup, so the amount, type
            // and value arrays need at least as many entries.
            if (OthChargeGroup != ",")
            {
                for (int iCount = 0; iCount <= arrOCTGroup.Length - 1; iCount++)
                {
                    dt.Rows.Add(null /*foc*/, null /*part_number*/, null /*inv_qty*/, null /*act_qty*/, null /*dmg_qty*/, null /*shrt_qty*/, null /*exec_qty*/,
                        null /*ndp*/, null /*disc_per*/, null /*hdnl_per*/, null /*tax_id*/, null /*total_amnt*/, arrOCTGroup[iCount] /*oth_charge_id*/,
                                                (arrOCTypeGroup[iCount] == "Value" ? "V" : "P") /*oth_charge_type*/, arrOCValueGroup[iCount] == "" ? null : arrOCValueGroup[iCount] /*oth_charge_value*/, arrOCAGroup[iCount] == "" ? null : arrOCAGroup[iCount] /*oth_charge_amount*/,
                             2,
                             null
                         );
                }
            }

            // Header values go as separate parameters next to the line table. Empty amount strings
            // become 0, and an empty TotalItems becomes "0". Any other non-numeric amount makes
            // Convert.ToDecimal throw FormatException, and the parse uses the current culture.
            DbParam[] parms = {
                                new DbParam("@document_type",DocumentType,SqlDbType.Int),
                                new DbParam("@vendor_id",VendorId,SqlDbType.Int),
                                new DbParam("@grn_date",Common.Common.FormatDate(GRNDate,Common.Common.dd_MM_yyyy,Common.Common.FullDateDB),SqlDbType.DateTime),
                                new DbParam("@invoice_type",InvoiceType,SqlDbType.VarChar),
                                new DbParam("@invoice_no",InvoiceNo,SqlDbType.VarChar),
                                new DbParam("@state_type",StateType,SqlDbType.VarChar),
                                new DbParam("@invoice_amount",InvAmnt==""?new decimal(0):Convert.ToDecimal(InvAmnt),SqlDbType.Decimal),
                                new DbParam("@tax_amount",TaxAmnt==""?new decimal(0):Convert.ToDecimal(TaxAmnt),SqlDbType.Decimal),
                                new DbParam("@misc_amount",MiscAmnt==""?new decimal(0):Convert.ToDecimal(MiscAmnt),SqlDbType.Decimal),
                                new DbParam("@total_items",TotalItems==""?"0":TotalItems,SqlDbType.Int),
                                new DbParam("@total_quantity",TotalQnty==""?new decimal(0):Convert.ToDecimal(TotalQnty),SqlDbType.Decimal),
                                new DbParam("@grand_total",GrandTotal==""?new decimal(0):Convert.ToDecimal(GrandTotal),SqlDbType.Decimal),
                                new DbParam("@invoice_date",InvoiceDate!=""?Common.Common.FormatDate(InvoiceDate,Common.Common.dd_MM_yyyy,Common.Common.FullDateDB):"",SqlDbType.DateTime),
                                new DbParam("@branch_id",DlrBranchId,SqlDbType.Int),
                                new DbParam("@DealerId",Dealerid,SqlDbType.Int),
                                new DbParam("@CompanyId",CompanyId,SqlDbType.Int),
                                new DbParam("@CByorUBy",UserId,SqlDbType.Int),
                                new DbParam("@ReceiveFrom",ReceiveFrom,SqlDbType.VarChar)
                             };

            // The line table and header parameters go in one call, and the integer result of
            // BulkInstertWithParams is returned unchanged to the caller.
            return Db.BulkInstertWithParams("usp_spr_receive_ins_upd", dt, "tbl_trn_inward_line", parms);
        }
        /// <summary>
        /// This method is to get tax amount value
        /// </summary>
        /// <param name="TaxId"></param>
        /// <param name="LineNetAmnt"></param>
        /// <param name="PrevtaxAmnt"></param>
        /// <param name="dealerId"></param>
        /// <param name="companyId"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public Decimal GetTaxAmountValue(int TaxId, string LineNetAmnt, string PrevtaxAmnt, int dealerId, int companyId, int userid)
        {
            // Starts at zero, so the method returns 0 when the procedure gives no table or no
            // rows.
            Decimal lstTax = Convert.ToDecimal("0");
            SparesReceive sparesReceive = new SparesReceive();
            // The tax id and the line's net amount are what drive the calculation, and the
            // remaining ids scope the call. LineNetAmnt is passed as text with SqlDbType.Decimal,
            // so it must be a numeric string.
            DbParam[] parms ={
                                  new DbParam("@tax_id", TaxId, SqlDbType.Int),
                                  new DbParam("@net_amount",LineNetAmnt , SqlDbType.Decimal),
                                  new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                    new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                    new DbParam("@adm_user_id", userid, SqlDbType.Int)

                             };
            DataTable dt = Db.GetDataTable("usp_mst_tax_value_get", parms);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first row is read. A DBNull in TaxAmnt makes Convert.ToDecimal throw
                // InvalidCastException.
                lstTax = Convert.ToDecimal(dt.Rows[0]["TaxAmnt"]);
            }
            return lstTax;
        }

        /// <summary>
        /// Returns one page of in-transit invoices, and recordsCount gives the total across all
        /// pages. ReceiveFrom and ToDealerid are passed through to the procedure as further
        /// filters.
        /// </summary>
        public IList<SparesInTransit> GetPurchaseInTransitList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, string ReceiveFrom, int ToDealerid, out int recordsCount)
        {

            IList<SparesInTransit> lstSparesintransit = new List<SparesInTransit>();

            DbParam[] parms = {
                               
                                  new DbParam("@page_index", pageIndex, SqlDbType.Int),
                                  new DbParam("@page_size",pageSize , SqlDbType.Int),
                                  new DbParam("@search_string",filter ,SqlDbType.VarChar),
                                  new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                                  new DbParam("@company_id",companyId , SqlDbType.Int),
                                  new DbParam("@user_id", userId, SqlDbType.Int),
                                  new DbParam("@ReceiveFrom",ReceiveFrom,SqlDbType.VarChar),
                                  new DbParam("@ToDealerid",ToDealerid,SqlDbType.Int)
                              };
            DataSet ds = Db.GetDataSet("usp_spr_spares_intransit_list_paging", parms);
            // The out count is set before the checks so it is 0 whenever the procedure returns
            // fewer than two tables.
            recordsCount = 0;
            // At least two tables are required: rows come from the first and the total from the
            // second. With only one table, no rows are mapped.
            if (ds != null && ds.Tables.Count > 1)
            {

                foreach (DataRow indentdr in ds.Tables[0].Rows)
                {
                    SparesInTransit modelintrasit = new SparesInTransit();
                    modelintrasit.Id = Db.ToInteger(indentdr["sap_invoice_mst_id"]);
                    modelintrasit.Code = Db.ToString(indentdr["dealer_code"]);
                    modelintrasit.InvoiceNo = Db.ToString(indentdr["invoice_no"]);
                    modelintrasit.InvoiceDate = Db.ToString(indentdr["invoice_date"]);
                    modelintrasit.LNo = Db.ToString(indentdr["lr_no"]);
                    modelintrasit.TotalValue = Db.ToDecimal(indentdr["net_invoice_value"]);
                    modelintrasit.BilledValue = Db.ToDecimal(indentdr["billed_value"]);
                    // RecordType and invoice_pay_type come back per row, so one page can mix
                    // records of different kinds.
                    modelintrasit.RecordType = Db.ToString(indentdr["RecordType"]);
                    modelintrasit.invoice_pay_type = Db.ToInteger(indentdr["invoice_pay_type"]);
                    lstSparesintransit.Add(modelintrasit);
                }
                // The total is read from the first row of the second table. If that table is
                // empty, Rows[0] throws.
                DataRow drCount = ds.Tables[1].Rows[0];
                if (drCount != null)
                {
                    recordsCount = Db.ToInteger(drCount["count"]);
                }
            }

            return lstSparesintransit;            
        }

        public IList<SpareReceivingList> GetSpareReceivingList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, string invoiceId, out int recordsCount)
        {
            string search;
            IList<SpareReceivingList> lstSpareReceive = new List<SpareReceivingList>();
            search = "";

            DbParam[] parms = {
                                  new DbParam("@page_index", pageIndex, SqlDbType.Int),
                                  new DbParam("@page_size",pageSize , SqlDbType.Int),
                                  new DbParam("@Search_key",filter ,SqlDbType.Int),
                                  new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                                  new DbParam("@company_id", companyId, SqlDbType.Int),
                                  new DbParam("@user_id", userId, SqlDbType.Int),
                                  new DbParam("@from_date",fromDate!=""?Common.Common.FormatDate(fromDate,Common.Common.dd_MM_yyyy,Common.Common.FullDateDB):"" ,SqlDbType.VarChar),
                                  new DbParam("@to_date",toDate!=""?Common.Common.FormatDate(toDate,Common.Common.dd_MM_yyyy,Common.Common.FullDateDB):""  ,SqlDbType.VarChar),
                                  new DbParam("@search_string",search ,SqlDbType.VarChar),
                                    new DbParam("@invoiceId",invoiceId ,SqlDbType.VarChar)
                              };
            DataSet ds = Db.GetDataSet("usp_spr_receive_list_paging", parms);
            recordsCount = 0;
            if (ds != null && ds.Tables.Count > 1)
            {

                foreach (DataRow indentdr in ds.Tables[0].Rows)
                {
                    SpareReceivingList modelspareslist = new SpareReceivingList();
                    modelspareslist.InwardId = Db.ToInteger(indentdr["trn_inward_id"]);
                    modelspareslist.GRNType = Db.ToString(indentdr["name"]);
                    modelspareslist.GRNNo = Db.ToString(indentdr["doc_no"]);
                    // Db.ToDateTime values are rendered with "dd/MM/yyyy". In .NET the "/" in that
                    // pattern is the current culture's date separator, so the text can differ
                    // between cultures.
                    modelspareslist.GRNDate = Db.ToDateTime(indentdr["grn_date"]).ToString("dd/MM/yyyy");
                    modelspareslist.InvoiceNo = Db.ToString(indentdr["order_invoice_reference"]);
                    modelspareslist.InvoiceDate = Db.ToDateTime(indentdr["order_invoice_date"]).ToString("dd/MM/yyyy");
                    modelspareslist.InvoiceAmt = Db.ToDecimal(indentdr["grand_total"]);
                    modelspareslist.InvoiceMstId = Db.ToInteger(indentdr["invoice_mst_id"]);
                    lstSpareReceive.Add(modelspareslist);
                }
                // Same total-count read as the in-transit list: first row, "count" column, second
                // table.
                DataRow drCount = ds.Tables[1].Rows[0];
                if (drCount != null)
                {
                    recordsCount = Db.ToInteger(drCount["count"]);
                }
            }

            return lstSpareReceive;
        }
       
         /// <summary>
         /// Paged list of other-charge master entries, filtered by a free-text search string.
         /// </summary>
         public IList<PartCharges> GetPartChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
           
            IList<PartCharges> lstPartCharges = new List<PartCharges>();
            
            DbParam[] parms = {
                                  new DbParam("@page_index", pageIndex, SqlDbType.Int),
                                  new DbParam("@page_size",pageSize , SqlDbType.Int),
                                  new DbParam("@search_string",filter , SqlDbType.VarChar),
                                  new DbParam("@dealer_id", dealerId, SqlDbType.Int),
                                  new DbParam("@company_id",companyId , SqlDbType.Int),
                                  new DbParam("@user_id", userId, SqlDbType.Int)
                             };

            DataSet parmsds = Db.GetDataSet("usp_spr_part_charges_list_paging", parms);

            recordsCount = 0;
            if (parmsds != null && parmsds.Tables.Count > 1)
            {

                foreach (DataRow parmsdr in parmsds.Tables[0].Rows)
                {
                    PartCharges modelpartcharges = new PartCharges();
                    // Unlike the other methods, these columns are read with Convert.
                    // Convert.ToInt32 throws on DBNull, while Convert.ToString gives "" for
                    // DBNull.
                    modelpartcharges.OtherChargesId = Convert.ToInt32(parmsdr["mst_other_charges_id"]);
                    modelpartcharges.ChargeNo = Convert.ToString(parmsdr["code"]);
                    modelpartcharges.CategoryName = Convert.ToString(parmsdr["ref_name"]);
                    modelpartcharges.SubCategoryName = Convert.ToString(parmsdr["ref_list_name"]);
                    // IsNegative is kept as the raw string from the row, not parsed into a flag.
                    modelpartcharges.IsNegative = Convert.ToString(parmsdr["is_negative"]);

                    lstPartCharges.Add(modelpartcharges);
                }
                DataRow drCount = parmsds.Tables[1].Rows[0];
                if (drCount != null)
                {
                    recordsCount = Db.ToInteger(drCount["count"]);
                }
            }

            return lstPartCharges;
        }
        /// <summary>
        /// Loads one receipt, with its header, part lines and charges, from three result tables. It
        /// returns null when the procedure gives fewer than two tables or no header row.
        /// </summary>
        public OrderReceiving GetOrderReceivingById(int Id, int dealerId, int companyId, int userId)
        {
            DbParam[] parms = {
                                  new DbParam("@trn_inward_id", Id, SqlDbType.Int),
                                  new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                                  new DbParam("@adm_company_id", companyId, SqlDbType.Int),
                                  new DbParam("@adm_user_id", userId, SqlDbType.Int)
                             };
            OrderReceiving orderReceiving = null;
            DataSet ds = Db.GetDataSet("usp_spr_receive_get", parms);

            if (ds != null && ds.Tables.Count > 1 && ds.Tables[0].Rows.Count > 0)
            {
                // The header must be built first because the loops below add to its
                // OrderReceivingLineList and OrderReceivingChargeList. This relies on
                // OrderReceiving creating both lists, since this method only adds to them.
                orderReceiving = FillOrderReceiving(ds.Tables[0].Rows[0]);

                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    OrderReceivingLine line = new OrderReceivingLine();
                    line.InwardLineId = Db.ToInteger(dr["trn_inward_line_id"]);
                    line.MaterialTypeId = Db.ToInteger(dr["materialtype_id"]);
                    line.MaterialId = Db.ToInteger(dr["material_id"]);
                    line.PartCode = Db.ToString(dr["code"]);
                    line.PartDescription = Db.ToString(dr["description"]);
                    line.HSNCode = Db.ToString(dr["hsn_code"]);
                    line.InvoiceQty = Db.ToDecimal(dr["qty_invoiced"]);
                    line.PurchasePrice = Db.ToDecimal(dr["purchase_price"]);
                    line.TaxPercentage = Db.ToDecimal(dr["tax_percent"]);
                    // DefectQty and ExcessQty are read with ToInteger, while the other quantities
                    // use ToDecimal.
                    line.DefectQty = Db.ToInteger(dr["qty_defect"]);
                    line.AcceptedQty = Db.ToDecimal(dr["qty_accepted"]);
                    line.ShortageQty = Db.ToDecimal(dr["qty_short"]);
                    line.ExcessQty = Db.ToInteger(dr["qty_excess"]);
                    line.DiscountPer = Db.ToDecimal(dr["discount_percent"]);
                    // ChargeAmount on a line is filled from the charge_percent column.
                    line.ChargeAmount = Db.ToDecimal(dr["charge_percent"]);
                    line.LineNetAmt = Db.ToDecimal(dr["line_net_amount"]);
                    // The flag character maps to 1 for '1' and to 0 otherwise.
                    line.foc = Db.ToChar(dr["is_foc"]) == '1' ? 1 : 0;
                    orderReceiving.OrderReceivingLineList.Add(line);
                }

                // Reads a third table without checking Tables.Count. A result with only two tables
                // makes this indexer throw after the header and lines are already filled.
                foreach (DataRow dr in ds.Tables[2].Rows)
                {
                    OrderReceivingCharge charge = new OrderReceivingCharge();
                    charge.InwardChargeId = Db.ToInteger(dr["trn_inward_charge_id"]);
                    charge.ChargeCode = Db.ToString(dr["code"]);
                    charge.ChargeAmount = Db.ToDecimal(dr["charge_amount"]);
                    // ChargeType holds whatever code is stored for the charge, such as the "V" or
                    // "P" written by SaveSparesReceiveOrder.
                    charge.ChargeType = Db.ToString(dr["charge_type"]);
                    charge.ChargeValue = Db.ToDecimal(dr["charge_value"]);
                    charge.SubType = Db.ToString(dr["ref_list_name"]);
                    orderReceiving.OrderReceivingChargeList.Add(charge);
                }
            }
            return orderReceiving;
        }
        /// <summary>
        /// Maps the header row of usp_spr_receive_get into a new OrderReceiving. The line and
        /// charge lists are then filled by the caller.
        /// </summary>
        private OrderReceiving FillOrderReceiving(DataRow row)
        {

            return new OrderReceiving()
            {
                OrderType = Db.ToString(row["order_type"]),
                DocId = Db.ToInteger(row["doc_id"]),
                DocNo = Db.ToString(row["doc_no"]),
                SupplierName = Db.ToString(row["name"]),
                Address = Db.ToString(row["address1"]),
                ReceivingLocation = Db.ToString(row["recieving_branch"]),
                ReceivingAddress = Db.ToString(row["recieving_address"]),
                CityName = Db.ToString(row["city_name"]),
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
        }


        /// <summary>
        /// Server-side processing version of GetSpareReceivingList
        /// Uses usp_spr_receive_list_paging_new SP
        /// </summary>
        public IList<SpareReceivingList> GetSpareReceivingListServerSide(Zalbevan.CDMS.BusinessModel.SearchCriteria.CommonSearchCriteria commonSearchCriteria, out int total)
        {
            // A null filter dictionary is replaced with an empty one, which SerializeColumnFilters
            // then sends as null.
            var columnFilters = commonSearchCriteria.ColumnFilters ?? new Dictionary<string, string>();

            // Unlike GetSpareReceivingList, the dates here go as DateTime values straight from the
            // criteria. Sorting and per-column filters are also handed to the procedure.
            DbParam[] parms = new[] {
                new DbParam("@page_index", commonSearchCriteria.PageIndex, SqlDbType.Int),
                new DbParam("@page_size", commonSearchCriteria.PageSize, SqlDbType.Int),
                new DbParam("@search_string", commonSearchCriteria.SearchText, SqlDbType.VarChar),
                new DbParam("@dealer_id", commonSearchCriteria.DealerId, SqlDbType.Int),
                new DbParam("@company_id", commonSearchCriteria.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", commonSearchCriteria.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", commonSearchCriteria.ToDate, SqlDbType.DateTime),
                new DbParam("@sort_column", commonSearchCriteria.SortColumn, SqlDbType.VarChar),
                new DbParam("@sort_direction", commonSearchCriteria.SortDirection, SqlDbType.VarChar),
                new DbParam("@column_filters", SerializeColumnFilters(columnFilters), SqlDbType.VarChar)
            };

            DataSet ds = Db.GetDataSet("usp_spr_receive_list_paging_new", parms);
            var list = new List<SpareReceivingList>();
            total = 0;

            // One table is enough to return rows. total stays 0 unless a second table exists, and
            // its first row's TotalCount column is read, not "count".
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    list.Add(FillSpareReceiving(dr));
                }

                if (ds.Tables.Count > 1)
                {
                    total = Db.ToInteger(ds.Tables[1].Rows[0]["TotalCount"]);
                }
            }

            return list;
        }

        /// <summary>
        /// Produces the same fields, from the same columns, as the loop in GetSpareReceivingList.
        /// Date fields become "dd/MM/yyyy" strings.
        /// </summary>
        private SpareReceivingList FillSpareReceiving(DataRow r)
        {
            return new SpareReceivingList
            {
                InwardId = Db.ToInteger(r["trn_inward_id"]),
                GRNType = Db.ToString(r["name"]),
                GRNNo = Db.ToString(r["doc_no"]),
                GRNDate = Db.ToDateTime(r["grn_date"]).ToString("dd/MM/yyyy"),
                InvoiceNo = Db.ToString(r["order_invoice_reference"]),
                InvoiceDate = Db.ToDateTime(r["order_invoice_date"]).ToString("dd/MM/yyyy"),
                InvoiceAmt = Db.ToDecimal(r["grand_total"]),
                InvoiceMstId = Db.ToInteger(r["invoice_mst_id"])
            };
        }

        /// <summary>
        /// Joins each key and value as "key:value" with "|" between pairs. For example,
        /// {GRNNo:"12", InvoiceNo:"A7"} becomes "GRNNo:12|InvoiceNo:A7", with pairs in dictionary
        /// enumeration order. A ":" or "|" inside a key or value is not escaped.
        /// </summary>
        private string SerializeColumnFilters(Dictionary<string, string> columnFilters)
            =>  columnFilters == null || columnFilters.Count == 0 ? null : string.Join("|", columnFilters.Select(kvp => kvp.Key + ":" + kvp.Value));

        #endregion
    }
}
