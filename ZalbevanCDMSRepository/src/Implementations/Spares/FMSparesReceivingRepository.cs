/*
 * Reads and saves spares receiving data by passing DbParam arrays and a routine name to Db, then
 * copying result columns into business-model objects. The read methods cover reference and
 * invoice-type lookups, in-transit invoice lines, paged in-transit, receiving and part-charge
 * lists, one receipt with its lines and charges, and a single tax amount. The list methods return
 * an empty list when the result is null or has no rows; the paged ones take rows from the first
 * table and a total from the second. SaveSparesReceiveOrder works the other way: it splits
 * comma-joined per-line strings into one DataTable of part rows and charge rows and sends it with
 * header parameters. The class holds no fields, so calls share no state and need no set order.
 */
using Zalbevan.CDMS.BusinessModel.Master;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using System;
using System.Collections.Generic;
using System.Data;


namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    /// <summary>
    /// Holds no fields, and the constructor is empty, so one instance can serve any number of
    /// calls.
    /// </summary>
    public class FMSparesReceivingRepository : IFMSparesReceivingRepository
    {
        public FMSparesReceivingRepository()
        {

        }
        /// <summary>
        /// Sends both codes with the dealer and company to usp_adm_reference_list_by_codes. Each
        /// returned row becomes one ReferenceList with its id, code, description and name. A null
        /// table or a table with no rows gives an empty list, never null.
        /// </summary>
        public IList<ReferenceList> GetDocumentTypesList(string refcode, string reflistcode, int dealerId, int companyId)
        {
            IList<ReferenceList> _lstdocumentType = new List<ReferenceList>();

            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@ref_code", refcode, SqlDbType.VarChar);
            param[1] = new DbParam("@ref_list_code", reflistcode, SqlDbType.VarChar);
            param[2] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[3] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            DataTable DocumentType = Db.GetDataTable("usp_adm_reference_list_by_codes", param);
            if (DocumentType != null)
            {
                if (DocumentType.Rows.Count > 0)
                {

                    foreach (DataRow row in DocumentType.Rows)
                    {
                        ReferenceList lstdocumentType = new ReferenceList();

                        lstdocumentType.Id = Db.ToInteger(row["ref_list_id"]);
                        lstdocumentType.Code = Db.ToString(row["ref_list_code"]);
                        lstdocumentType.Description = Db.ToString(row["ref_list_desc"]);
                        lstdocumentType.Name = Db.ToString(row["ref_list_name"]);
                        _lstdocumentType.Add(lstdocumentType);
                    }

                }
            }
            return _lstdocumentType;


        }
        /// <summary>
        /// Gives back a new SparesReceive in which only PurchaseOrderLineList is filled, with one
        /// PurchaseOrderLine per row from usp_spr_spares_intransit_data_by_id_fm. The invoice id
        /// selects the lines, and dealer, company and user go along with it.
        /// </summary>
        public SparesReceive GetIntransitdata(int Invoiceid, int dealerId, int companyId, int userid)
        {
            SparesReceive seceive = new SparesReceive(); ;
            List<PurchaseOrderLine> itransit = new List<PurchaseOrderLine>();



            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@invoice_id", Invoiceid, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@adm_user_id", userid, SqlDbType.Int);
            DataTable InTransitdata = Db.GetDataTable("usp_spr_spares_intransit_data_by_id_fm", param);
            if (InTransitdata != null)
            {
                if (InTransitdata.Rows.Count > 0)
                {
                    foreach (DataRow row in InTransitdata.Rows)
                    {
                        PurchaseOrderLine objitransit = new PurchaseOrderLine();

                        objitransit.Id = Db.ToInteger(row["sap_invoice_dtl_id"]);
                        // Column names are read exactly as spelled here, "quanitiy" included; a
                        // DataRow indexer throws ArgumentException for a column the table lacks,
                        // so a rename on one side alone breaks this read.
                        objitransit.Quantity = Db.ToDecimal(row["quanitiy"]);
                        // The names cross over here: ActualPrice takes net_value and NetAmnt takes
                        // billed_value.
                        objitransit.ActualPrice = Db.ToDecimal(row["net_value"]);
                        objitransit.NetAmnt = Db.ToDecimal(row["billed_value"]);
                        objitransit.MaterialId = Db.ToInteger(row["mst_material_id"]);
                        objitransit.Code = Db.ToString(row["code"]);
                        objitransit.Description = Db.ToString(row["description"]);
                        objitransit.Name = Db.ToString(row["name"]);
                        objitransit.GNDP = Db.ToDecimal(row["gndp"]);
                        objitransit.TaxPer = Db.ToDecimal(row["tax_percent"]);
                        objitransit.HSNCode = Db.ToString(row["hsn_code"]);
                        objitransit.TaxAmount = Db.ToDecimal(row["taxamt"]);


                        itransit.Add(objitransit);
                    }

                }

            }
            // The list is assigned even when no rows came back, so callers get an empty list
            // rather than null.
            seceive.PurchaseOrderLineList = itransit;
            return seceive;
        }
        /// <summary>
        /// Copies GetIntransitdata line for line, with the same column mapping, and differs only in
        /// calling usp_spr_spares_intransit_data_by_id_dealer. A column change must be made in both
        /// methods to keep them in step.
        /// </summary>
        public SparesReceive GetIntransitdataDealer(int Invoiceid, int dealerId, int companyId, int userid)
        {
            SparesReceive seceive = new SparesReceive(); ;
            List<PurchaseOrderLine> itransit = new List<PurchaseOrderLine>();



            DbParam[] param = new DbParam[4];
            param[0] = new DbParam("@invoice_id", Invoiceid, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@adm_user_id", userid, SqlDbType.Int);
            DataTable InTransitdata = Db.GetDataTable("usp_spr_spares_intransit_data_by_id_dealer", param);
            if (InTransitdata != null)
            {
                if (InTransitdata.Rows.Count > 0)
                {
                    foreach (DataRow row in InTransitdata.Rows)
                    {
                        PurchaseOrderLine objitransit = new PurchaseOrderLine();

                        objitransit.Id = Db.ToInteger(row["sap_invoice_dtl_id"]);
                        objitransit.Quantity = Db.ToDecimal(row["quanitiy"]);
                        objitransit.ActualPrice = Db.ToDecimal(row["net_value"]);
                        objitransit.NetAmnt = Db.ToDecimal(row["billed_value"]);
                        objitransit.MaterialId = Db.ToInteger(row["mst_material_id"]);
                        objitransit.Code = Db.ToString(row["code"]);
                        objitransit.Description = Db.ToString(row["description"]);
                        objitransit.Name = Db.ToString(row["name"]);
                        objitransit.GNDP = Db.ToDecimal(row["gndp"]);
                        objitransit.TaxPer = Db.ToDecimal(row["tax_percent"]);
                        objitransit.HSNCode = Db.ToString(row["hsn_code"]);
                        objitransit.TaxAmount = Db.ToDecimal(row["taxamt"]);


                        itransit.Add(objitransit);
                    }

                }

            }
            seceive.PurchaseOrderLineList = itransit;
            return seceive;
        }
        /// <summary>
        /// Reads the same ref_list_* columns as GetDocumentTypesList but builds InvoiceType
        /// objects, and it filters only by dealer, company and user through
        /// usp_mst_invoice_type_list. It gives an empty list on a null or empty table.
        /// </summary>
        public IList<InvoiceType> GetInvoiceTypeList(int Dealerid, int CompanyId, int UserId)
        {
            IList<InvoiceType> _lstinvoiceType = new List<InvoiceType>();

            DbParam[] param = new DbParam[3];
            param[0] = new DbParam("@adm_dealer_id", Dealerid, SqlDbType.Int);
            param[1] = new DbParam("@adm_company_id", CompanyId, SqlDbType.Int);
            param[2] = new DbParam("@adm_user_id", UserId, SqlDbType.Int);
            DataTable InvoiceType = Db.GetDataTable("usp_mst_invoice_type_list", param);
            if (InvoiceType != null)
            {
                if (InvoiceType.Rows.Count > 0)
                {

                    foreach (DataRow row in InvoiceType.Rows)
                    {
                        InvoiceType lstinvoiceType = new InvoiceType();

                        lstinvoiceType.Id = Db.ToInteger(row["ref_list_id"]);
                        lstinvoiceType.Code = Db.ToString(row["ref_list_code"]);
                        lstinvoiceType.Description = Db.ToString(row["ref_list_desc"]);
                        lstinvoiceType.Name = Db.ToString(row["ref_list_name"]);
                        _lstinvoiceType.Add(lstinvoiceType);
                    }

                }
            }
            return _lstinvoiceType;


        }
        /// <summary>
        /// Each *Group string is a comma-joined list, and position i in every part group describes
        /// the same part line. The four OthCharge groups are parallel in the same way for charge
        /// lines. Both kinds of line go into one DataTable, told apart by Ref_id, and the int from
        /// Db.BulkInstertWithParams is returned as is.
        /// </summary>
        public int SaveSparesReceiveOrder(string DocumentType, int VendorId, string GRNDate, string InvoiceType, string InvoiceNo, string StateType, string InvAmnt, string TaxAmnt, string MiscAmnt, string TotalItems, string TotalQnty, string GrandTotal, string OthChargeGroup, string OthChargeAmountGroup, string OthChargeTypeGroup, string OthChargeValueGroup,
             string PartNoGroup, string FOCGroup, string InvQtyGroup, string AccQtyGroup, string DmgQtyGroup,
             string SrtQtyGroup, string ExcQtyGroup, string NDPGroup, string DiscGroup, string HChrgGroup, string TaxGroup, string TotalGroup,
             string InvoiceDate, int DlrBranchId, int Dealerid, int CompanyId, int UserId, string ReceiveFrom)
        {

            // Stays 0 only until it is overwritten by the save call's result.
            int res = 0;
            // TrimEnd strips every trailing comma before the split, so empty values at the end are
            // dropped too: "5,,7,," becomes ["5","","7"]. An empty string or a lone "," becomes
            // [""]. Every other part group must split to at least as many items as PartNoGroups,
            // or indexing it by i throws IndexOutOfRangeException.
            string[] PartNoGroups = PartNoGroup.TrimEnd(',').Split(',');
            string[] FOCGroups = FOCGroup.TrimEnd(',').Split(',');
            string[] InvQtyGroups = InvQtyGroup.TrimEnd(',').Split(',');
            string[] AccQtyGroups = AccQtyGroup.TrimEnd(',').Split(',');
            string[] DmgQtyGroups = DmgQtyGroup.TrimEnd(',').Split(',');
            string[] SrtQtyGroups = SrtQtyGroup.TrimEnd(',').Split(',');
            string[] ExcQtyGroups = ExcQtyGroup.TrimEnd(',').Split(',');
            string[] NDPGroups = NDPGroup.TrimEnd(',').Split(',');
            string[] DiscGroups = DiscGroup.TrimEnd(',').Split(',');
            string[] HChrgGroups = HChrgGroup.TrimEnd(',').Split(',');
            string[] TaxGroups = TaxGroup.TrimEnd(',').Split(',');
            string[] TotalGroups = TotalGroup.TrimEnd(',').Split(',');
            // The charge arrays are indexed by the position in OthChargeGroups, so the type, value
            // and amount groups must be at least that long.
            string[] OthChargeGroups = OthChargeGroup.TrimEnd(',').Split(',');
            string[] OthChargeAmountGroups = OthChargeAmountGroup.TrimEnd(',').Split(',');
            string[] OthChargeTypeGroups = OthChargeTypeGroup.TrimEnd(',').Split(',');
            string[] OthChargeValueGroups = OthChargeValueGroup.TrimEnd(',').Split(',');


            // Rows.Add below fills columns by position, so the order of these columns is part of
            // the contract. Strings added to typed columns are converted to the column's type, and
            // a value that cannot be converted makes Rows.Add throw.
            DataTable dt = new DataTable();

            // Columns 0 to 11 and part_id hold part-line data, columns 12 to 15 hold charge data,
            // and Ref_id marks the kind of row: 1 for a part, 2 for a charge.
            dt.Columns.AddRange(new DataColumn[] { new DataColumn("is_foc", typeof(int)),
                new DataColumn("part_number", typeof(string)),
                new DataColumn("inv_qty", typeof(decimal)),
                new DataColumn("act_qty", typeof(decimal)),
                new DataColumn("dmg_qty", typeof(decimal)),
                new DataColumn("shrt_qty", typeof(decimal)),
                new DataColumn("exec_qty", typeof(decimal)),
                new DataColumn("ndp",typeof(decimal)),
                new DataColumn("disc_per",typeof(decimal)),
                new DataColumn("hdnl_per",typeof(decimal)),
                new DataColumn("tax_id",typeof(decimal)),
                new DataColumn("total_amnt",typeof(decimal)),
                new DataColumn("oth_charge_id",typeof(int)),
                new DataColumn("oth_charge_type",typeof(string)),
                new DataColumn("oth_charge_value",typeof(decimal)),
                new DataColumn("oth_charge_amount",typeof(decimal)),
                new DataColumn("Ref_id",typeof(int)),
                new DataColumn("part_id",typeof(int))
            });
            // A lone comma means there are no part lines. An empty PartNoGroup is not caught here
            // and still adds one row with a DBNull part number.
            if (PartNoGroup != ",")
            {

                for (int i = 0; i <= PartNoGroups.Length - 1; i++)
                {
                    // The FOC value goes in without an empty check, so it must convert to int. The
                    // other fields turn "" into DBNull, except TaxGroups, where "0" becomes
                    // DBNull. The four charge columns are null, Ref_id is 1, and part_id gets the
                    // same part-number string again, DBNull when it is "0". For example, "P1,P2,"
                    // with InvQty "3,4," gives two rows with inv_qty 3 and 4.
                    dt.Rows.Add(FOCGroups[i],
                        PartNoGroups[i] == "" ? (object)DBNull.Value : PartNoGroups[i],
                        InvQtyGroups[i] == "" ? (object)DBNull.Value : InvQtyGroups[i],
                        AccQtyGroups[i] == "" ? (object)DBNull.Value : AccQtyGroups[i],
                        DmgQtyGroups[i] == "" ? (object)DBNull.Value : DmgQtyGroups[i],
                        SrtQtyGroups[i] == "" ? (object)DBNull.Value : SrtQtyGroups[i],
                        ExcQtyGroups[i] == "" ? (object)DBNull.Value : ExcQtyGroups[i],
                        NDPGroups[i] == "" ? (object)DBNull.Value : NDPGroups[i],
                        DiscGroups[i] == "" ? (object)DBNull.Value : DiscGroups[i],
                        HChrgGroups[i] == "" ? (object)DBNull.Value : HChrgGroups[i],
                        TaxGroups[i] == "0" ? (object)DBNull.Value : TaxGroups[i],
                        TotalGroups[i] == "" ? (object)DBNull.Value : TotalGroups[i],
                        null,
                        null, null, null
                        , 1,
                        PartNoGroups[i] == "0" ? (object)DBNull.Value : PartNoGroups[i]
                        );
                }



            }
            // The "," test sits inside the loop. When no charges are sent, OthChargeGroups is
            // [""], so the loop runs once and adds nothing.
            for (int i = 0; i <= OthChargeGroups.Length - 1; i++)
            {
                if (OthChargeGroup != ",")
                {
                    // A charge row leaves all twelve part columns null. The type becomes "V" only
                    // for exactly "Value"; any other text, "" included, becomes "P". An empty
                    // value or amount becomes DBNull, and Ref_id is 2.
                    dt.Rows.Add(
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        OthChargeGroups[i],
                       OthChargeTypeGroups[i] == "Value" ? "V" : "P",
                       OthChargeValueGroups[i] == "" ? (object)DBNull.Value : OthChargeValueGroups[i],
                       OthChargeAmountGroups[i] == "" ? (object)DBNull.Value : OthChargeAmountGroups[i],
                        2,
                        null
                        );
                }
            }

            // Header values for the same save; the order in the array matches the indexes, but
            // each parameter carries its own name.
            DbParam[] param = new DbParam[18];
            param[0] = new DbParam("@document_type", DocumentType, SqlDbType.Int);
            param[1] = new DbParam("@vendor_id", VendorId, SqlDbType.Int);
            // GRNDate is reformatted from the dd_MM_yyyy layout into Common.Common.FullDateDB
            // before it is sent.
            param[2] = new DbParam("@grn_date", Common.Common.FormatDate(GRNDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB), SqlDbType.DateTime);
            param[3] = new DbParam("@invoice_type", InvoiceType, SqlDbType.VarChar);
            param[4] = new DbParam("@invoice_no", InvoiceNo, SqlDbType.VarChar);
            param[5] = new DbParam("@state_type", StateType, SqlDbType.VarChar);
            // An empty amount is sent as 0. Any other text goes through Convert.ToDecimal, which
            // parses with the current culture and throws FormatException for non-numeric text, so
            // the save call is never reached. For example, "1250.50" is sent as 1250.50.
            param[6] = new DbParam("@invoice_amount", InvAmnt == "" ? 0 : Convert.ToDecimal(InvAmnt), SqlDbType.Decimal);
            param[7] = new DbParam("@tax_amount", TaxAmnt == "" ? 0 : Convert.ToDecimal(TaxAmnt), SqlDbType.Decimal);
            param[8] = new DbParam("@misc_amount", MiscAmnt == "" ? 0 : Convert.ToDecimal(MiscAmnt), SqlDbType.Decimal);
            // Unlike the decimal fields, an empty TotalItems is replaced by the string "0" and
            // passed on as text with an Int type.
            param[9] = new DbParam("@total_items", TotalItems == "" ? "0" : TotalItems, SqlDbType.Int);
            param[10] = new DbParam("@total_quantity", TotalQnty == "" ? 0 : Convert.ToDecimal(TotalQnty), SqlDbType.Decimal);
            param[11] = new DbParam("@grand_total", GrandTotal == "" ? 0 : Convert.ToDecimal(GrandTotal), SqlDbType.Decimal);
            // An empty invoice date is passed as "" and is not reformatted; any other value is
            // converted like GRNDate.
            param[12] = new DbParam("@invoice_date", InvoiceDate != "" ? Common.Common.FormatDate(InvoiceDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.DateTime);
            param[13] = new DbParam("@branch_id", DlrBranchId, SqlDbType.Int);
            param[14] = new DbParam("@DealerId", Dealerid, SqlDbType.Int);
            param[15] = new DbParam("@CompanyId", CompanyId, SqlDbType.Int);
            param[16] = new DbParam("@CByorUBy", UserId, SqlDbType.Int);
            param[17] = new DbParam("@ReceiveFrom", ReceiveFrom, SqlDbType.VarChar);
            // The part and charge table goes with the name "tbl_trn_inward_line" and the header
            // parameters in a single call to usp_spr_receive_ins_upd_fm.
            res = Db.BulkInstertWithParams("usp_spr_receive_ins_upd_fm", dt, "tbl_trn_inward_line", param);
            return res;

        }
        /// <summary>
        /// Sends the tax id and the line net amount, still as a string but typed Decimal, to
        /// usp_mst_tax_value_get. It returns TaxAmnt from the first row only, or 0 when the table
        /// is null or has no rows. A DBNull TaxAmnt makes Convert.ToDecimal throw
        /// InvalidCastException.
        /// </summary>
        public decimal GetTaxAmountValue(int TaxId, string LineNetAmnt, string PrevtaxAmnt, int dealerId, int companyId, int userid)
        {
            decimal TaxAmount;
            TaxAmount = default(decimal);
            SparesReceive objspareReceive = new SparesReceive();
            DbParam[] param = new DbParam[5];
            param[0] = new DbParam("@tax_id", TaxId, SqlDbType.Int);
            param[1] = new DbParam("@net_amount", LineNetAmnt, SqlDbType.Decimal);
            param[2] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[3] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[4] = new DbParam("@adm_user_id", userid, SqlDbType.Int);

            DataTable InTransitdata = Db.GetDataTable("usp_mst_tax_value_get", param);
            if (InTransitdata != null)
            {
                if (InTransitdata.Rows.Count > 0)
                {
                    TaxAmount = Convert.ToDecimal(InTransitdata.Rows[0]["TaxAmnt"]);


                }

            }
            return TaxAmount;
        }
        /// <summary>
        /// Paged list of in-transit invoices. The page index and size, search text, dealer,
        /// company, user, ReceiveFrom and ToDealerid all go to
        /// usp_spr_spares_intransit_list_paging. Rows come from the first table and the total count
        /// from the second.
        /// </summary>
        public IList<SparesInTransit> GetPurchaseInTransitList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, string ReceiveFrom, int ToDealerid, out int recordsCount)
        {
            IList<SparesInTransit> _lstInTransit = new List<SparesInTransit>();

            DbParam[] param = new DbParam[8];
            param[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            param[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            param[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            param[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            param[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            param[6] = new DbParam("@ReceiveFrom", ReceiveFrom, SqlDbType.VarChar);
            param[7] = new DbParam("@ToDealerid", ToDealerid, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_spr_spares_intransit_list_paging", param);

            // Set before any check, so the out parameter holds 0 whenever the DataSet is null or
            // has fewer than two tables.
            recordsCount = 0;
            if (ds != null)
            {
                // With only one table back, even its rows are skipped and an empty list is
                // returned.
                if (ds.Tables.Count > 1)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        SparesInTransit lstInTransit = new SparesInTransit();

                        lstInTransit.Id = Db.ToInteger(row["sap_invoice_mst_id"]);
                        lstInTransit.Code = Db.ToString(row["dealer_code"]);
                        lstInTransit.InvoiceNo = Db.ToString(row["invoice_no"]);
                        // The invoice date is kept as the string from Db.ToString, unlike
                        // GetSpareReceivingList, which formats its dates as dd/MM/yyyy.
                        lstInTransit.InvoiceDate = Db.ToString(row["invoice_date"]);
                        lstInTransit.LNo = Db.ToString(row["lr_no"]);
                        lstInTransit.TotalValue = Db.ToDecimal(row["net_invoice_value"]);
                        lstInTransit.BilledValue = Db.ToDecimal(row["billed_value"]);
                        lstInTransit.RecordType = Db.ToString(row["RecordType"]);
                        lstInTransit.invoice_pay_type = Db.ToInteger(row["invoice_pay_type"]);

                        _lstInTransit.Add(lstInTransit);
                    }
                    // Rows[0] needs the second table to have a row; on an empty table the indexer
                    // throws before the null test is reached.
                    DataRow dr = ds.Tables[1].Rows[0];
                    if (dr != null)
                    {
                        recordsCount = Db.ToInteger(dr["count"]);
                    }
                }
            }
            return _lstInTransit;


        }
        public IList<SpareReceivingList> GetSpareReceivingList(string fromDate, string toDate, int pageIndex, int pageSize, int filter, int dealerId, int companyId, int userId, string invoiceId, out int recordsCount)
        {
            IList<SpareReceivingList> _lstOutTransit = new List<SpareReceivingList>();

            string filterValue = "";


            DbParam[] param = new DbParam[10];
            param[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            param[2] = new DbParam("@Search_key", filter, SqlDbType.Int);
            param[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            param[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            param[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            param[6] = new DbParam("@from_date", fromDate != "" ? Common.Common.FormatDate(fromDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            param[7] = new DbParam("@to_date", toDate != "" ? Common.Common.FormatDate(toDate, Common.Common.dd_MM_yyyy, Common.Common.FullDateDB) : "", SqlDbType.VarChar);
            param[8] = new DbParam("@search_string", filterValue, SqlDbType.VarChar);
            param[9] = new DbParam("@invoiceId", invoiceId, SqlDbType.VarChar);
            DataSet ds = Db.GetDataSet("usp_spr_receive_list_paging_fm", param);

            recordsCount = 0;
            if (ds != null)
            {
                if (ds.Tables.Count > 1)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        SpareReceivingList lstInTransit = new SpareReceivingList();

                        lstInTransit.InwardId = Db.ToInteger(row["trn_inward_id"]);
                        lstInTransit.GRNType = Db.ToString(row["name"]);
                        lstInTransit.GRNNo = Db.ToString(row["doc_no"]);
                        // In the "dd/MM/yyyy" format, "/" is the culture's date separator, so the
                        // text can differ by culture.
                        lstInTransit.GRNDate = Db.ToDateTime(row["grn_date"]).ToString("dd/MM/yyyy");
                        lstInTransit.InvoiceNo = Db.ToString(row["order_invoice_reference"]);
                        lstInTransit.InvoiceDate = Db.ToDateTime(row["order_invoice_date"]).ToString("dd/MM/yyyy");
                        lstInTransit.InvoiceAmt = Db.ToDecimal(row["grand_total"]);
                        // InvoiceMstId keeps the link from a receipt back to its invoice master
                        // row.
                        lstInTransit.InvoiceMstId = Db.ToInteger(row["invoice_mst_id"]);

                        _lstOutTransit.Add(lstInTransit);
                    }
                    // As in the other paged reads, the total comes from the first row of the
                    // second table, and that table must have a row.
                    DataRow dr = ds.Tables[1].Rows[0];
                    if (dr != null)
                    {
                        recordsCount = Db.ToInteger(dr["count"]);
                    }
                }
            }
            return _lstOutTransit;


        }
        /// <summary>
        /// Paged list of part charges from usp_spr_part_charges_list_paging, with the same
        /// two-table layout as the other paged reads.
        /// </summary>
        public IList<PartCharges> GetPartChargesList(int pageIndex, int pageSize, string filter, int dealerId, int companyId, int userId, out int recordsCount)
        {
            IList<PartCharges> _lstOtherrecharges = new List<PartCharges>();

            DbParam[] param = new DbParam[6];
            param[0] = new DbParam("@page_index", pageIndex, SqlDbType.Int);
            param[1] = new DbParam("@page_size", pageSize, SqlDbType.Int);
            param[2] = new DbParam("@search_string", filter, SqlDbType.VarChar);
            param[3] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);
            param[4] = new DbParam("@company_id", companyId, SqlDbType.Int);
            param[5] = new DbParam("@user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_spr_part_charges_list_paging", param);

            recordsCount = 0;
            if (ds != null)
            {
                if (ds.Tables.Count > 1)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {

                        PartCharges _lstOt = new PartCharges();

                        // These use Convert rather than Db helpers: Convert.ToInt32 throws on
                        // DBNull, while Convert.ToString returns "" for DBNull. IsNegative stays a
                        // string and is not mapped to a bool.
                        _lstOt.OtherChargesId = Convert.ToInt32(row["mst_other_charges_id"]);
                        _lstOt.ChargeNo = Convert.ToString(row["code"]);
                        _lstOt.CategoryName = Convert.ToString(row["ref_name"]);
                        _lstOt.SubCategoryName = Convert.ToString(row["ref_list_name"]);
                        _lstOt.IsNegative = Convert.ToString(row["is_negative"]);


                        _lstOtherrecharges.Add(_lstOt);
                    }
                    DataRow dr = ds.Tables[1].Rows[0];
                    if (dr != null)
                    {
                        recordsCount = Db.ToInteger(dr["count"]);
                    }
                }
            }
            return _lstOtherrecharges;
        }
        /// <summary>
        /// Loads one receipt by trn_inward_id. It returns null when the DataSet is null, has fewer
        /// than two tables or has no header row. Otherwise the header comes from table 0, lines
        /// from table 1 and charges from table 2.
        /// </summary>
        public OrderReceiving GetOrderReceivingById(int Id, int dealerId, int companyId, int userId)
        {
            DbParam[] param = new DbParam[4];
            OrderReceiving orderReceiving = null;
            param[0] = new DbParam("@trn_inward_id", Id, SqlDbType.Int);
            param[1] = new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int);
            param[2] = new DbParam("@adm_company_id", companyId, SqlDbType.Int);
            param[3] = new DbParam("@adm_user_id", userId, SqlDbType.Int);
            DataSet ds = Db.GetDataSet("usp_spr_receive_get", param);

            if (ds != null && ds.Tables.Count > 1)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The header object is built first because the loops below add to its
                    // OrderReceivingLineList and OrderReceivingChargeList.
                    orderReceiving = FillOrderReceiving(ds.Tables[0].Rows[0]);

                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        // DefectQty and ExcessQty are read as integers while the other quantities
                        // are decimals, and ChargeAmount takes the charge_percent column. foc is 1
                        // only when is_foc reads as the char '1' and 0 for anything else.
                        OrderReceivingLine orderReceivingLine = new OrderReceivingLine
                        {
                            InwardLineId = Db.ToInteger(row["trn_inward_line_id"]),
                            MaterialTypeId = Db.ToInteger(row["materialtype_id"]),
                            MaterialId = Db.ToInteger(row["material_id"]),
                            PartCode = Db.ToString(row["code"]),
                            PartDescription = Db.ToString(row["description"]),
                            HSNCode = Db.ToString(row["hsn_code"]),
                            InvoiceQty = Db.ToDecimal(row["qty_invoiced"]),
                            PurchasePrice = Db.ToDecimal(row["purchase_price"]),
                            TaxPercentage = Db.ToDecimal(row["tax_percent"]),
                            DefectQty = Db.ToInteger(row["qty_defect"]),
                            AcceptedQty = Db.ToDecimal(row["qty_accepted"]),
                            ShortageQty = Db.ToDecimal(row["qty_short"]),
                            ExcessQty = Db.ToInteger(row["qty_excess"]),
                            DiscountPer = Db.ToDecimal(row["discount_percent"]),
                            ChargeAmount = Db.ToDecimal(row["charge_percent"]),
                            LineNetAmt = Db.ToDecimal(row["line_net_amount"]),
                            foc= Db.ToChar(row["is_foc"]) == '1' ? 1 : 0,
                        };
                        orderReceiving.OrderReceivingLineList.Add(orderReceivingLine);
                    }

                    // The check above only ensures two tables, so a receipt with a header row
                    // needs table 2 present as well, or Tables[2] throws.
                    foreach (DataRow row in ds.Tables[2].Rows)
                    {
                        // Each charge row keeps its amount, type, value and the ref_list_name
                        // subtype.
                        OrderReceivingCharge orderReceivingCharge = new OrderReceivingCharge
                        {
                            InwardChargeId = Db.ToInteger(row["trn_inward_charge_id"]),
                            ChargeCode = Db.ToString(row["code"]),
                            ChargeAmount = Db.ToDecimal(row["charge_amount"]),
                            ChargeType = Db.ToString(row["charge_type"]),
                            ChargeValue = Db.ToDecimal(row["charge_value"]),
                            SubType = Db.ToString(row["ref_list_name"]),
                        };
                        orderReceiving.OrderReceivingChargeList.Add(orderReceivingCharge);
                    }
                }

            }

            return orderReceiving;
        }
        /// <summary>
        /// Maps one header row into a new OrderReceiving. All three dates are formatted as
        /// dd/MM/yyyy strings, TotalLines stays a decimal while TotalQty becomes an int, and the
        /// recieving_* column names are read as spelled.
        /// </summary>
        private OrderReceiving FillOrderReceiving(DataRow row)
        {
            return new OrderReceiving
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
                GRNDate = Db.ToDateTime(row["grn_date"]).ToString("dd/MM/yyyy"),


            };


        }
    }
}
