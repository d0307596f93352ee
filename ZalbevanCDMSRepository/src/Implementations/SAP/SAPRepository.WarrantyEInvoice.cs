/*
 * Takes an array of warranty claim tax-invoice records and splits them into two batches by the
 * first two letters of the invoice number. Each non-empty batch is passed to its own e-invoice
 * routine. For the general batch, GenerateEinvoiceCDMS sends the rows to a stored procedure that
 * returns the invoices needing an e-invoice. For each one it reads the header and items, builds a
 * RootInvRequest, fetches the dealer's token and posts the JSON to the IRN generation endpoint.
 * The successful response, or the error details of a failed call, is passed to AddEinvoiceIRN.
 * Errors in SaveWTY are logged and rethrown, while an error for one invoice is logged and the loop
 * moves on.
 */
using log4net;
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.EInvoice;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : ISAPRepository
    {
        #region DLR_WTY
        /// <summary>
        /// Returns the fixed string "200 OK" once both batches have been handed off. Any exception
        /// is logged and rethrown to the caller, including a null wty array, a null TaxInvoiceNo or
        /// a numeric field that Convert cannot parse.
        /// </summary>
        public string SaveWTY(WTY[] wty)
        {
            try
            {
                    // The column list fixes the row layout sent as the @tblwty structured
                    // parameter. Rows.Add below fills columns by position, so adding, removing or
                    // reordering a column here needs the same change in both Rows.Add calls.
                    DataTable dt = new DataTable();
                    dt.Columns.AddRange(new DataColumn[] {
                    new DataColumn("Dealer_Code", typeof(string)),
                    new DataColumn("DealerClaimNo", typeof(string)),
                    new DataColumn("TaxInvoiceNo", typeof(string)),
                    new DataColumn("TaxInvoiceDate", typeof(string)),
                    new DataColumn("MaterialCode", typeof(string)),
                    new DataColumn("VehicleSerialNo", typeof(string)),
                    new DataColumn("SalesOrg", typeof(string)),
                    new DataColumn("DistChanel", typeof(int)),
                    new DataColumn("Division", typeof(int)),
                    new DataColumn("NetValue", typeof(double)),
                    new DataColumn("CGSTRate", typeof(double)),
                    new DataColumn("CGSTAmount", typeof(double)),
                    new DataColumn("SGSTRate", typeof(double)),
                    new DataColumn("SGSTAmount", typeof(double)),
                    new DataColumn("UGSTRate", typeof(double)),
                    new DataColumn("UGSTAmount", typeof(double)),
                    new DataColumn("IGSTRate", typeof(double)),
                    new DataColumn("IGSTAmount", typeof(double)),
                    new DataColumn("MPGCHAR", typeof(string)),
                    new DataColumn("CommissionGroup", typeof(string)),
                    new DataColumn("ControlCode", typeof(int)),
                    new DataColumn("MESSAGEID", typeof(string)),
                    new DataColumn("CreatedDate", typeof(string)),
                    new DataColumn("LastUpdatedDate", typeof(string)),
                    new DataColumn("res_read_dt", typeof(string))
                });

                    // Uses the same 25-column layout as dt but is kept apart, so invoices whose
                    // number starts with "pa" go to GenerateEinvoicePF04 instead of
                    // GenerateEinvoiceCDMS.
                    DataTable dtPF05 = new DataTable();
                    dtPF05.Columns.AddRange(new DataColumn[] {
                    new DataColumn("Dealer_Code", typeof(string)),
                    new DataColumn("DealerClaimNo", typeof(string)),
                    new DataColumn("TaxInvoiceNo", typeof(string)),
                     new DataColumn("TaxInvoiceDate", typeof(string)),
                    new DataColumn("MaterialCode", typeof(string)),
                    new DataColumn("VehicleSerialNo", typeof(string)),
                    new DataColumn("SalesOrg", typeof(string)),
                    new DataColumn("DistChanel", typeof(int)),
                    new DataColumn("Division", typeof(int)),
                    new DataColumn("NetValue", typeof(double)),
                    new DataColumn("CGSTRate", typeof(double)),
                    new DataColumn("CGSTAmount", typeof(double)),
                    new DataColumn("SGSTRate", typeof(double)),
                    new DataColumn("SGSTAmount", typeof(double)),
                    new DataColumn("UGSTRate", typeof(double)),
                    new DataColumn("UGSTAmount", typeof(double)),
                    new DataColumn("IGSTRate", typeof(double)),
                    new DataColumn("IGSTAmount", typeof(double)),
                    new DataColumn("MPGCHAR", typeof(string)),
                    new DataColumn("CommissionGroup", typeof(string)),
                    new DataColumn("ControlCode", typeof(int)),
                    new DataColumn("MESSAGEID", typeof(string)),
                    new DataColumn("CreatedDate", typeof(string)),
                    new DataColumn("LastUpdatedDate", typeof(string)),
                    new DataColumn("res_read_dt", typeof(string))
                });
                    // Both tables are filled completely before any database call. A record that
                    // fails conversion therefore stops the whole batch before either routine runs.
                    foreach (var x in wty)
                    {
                        string s = x.TaxInvoiceNo;
                        // Takes the first two characters lowercased, so "PA1001" and "Pa1001" both
                        // give "pa". A one-character number such as "P" is kept as is and cannot
                        // match. A null TaxInvoiceNo throws here.
                        string result = s.Length < 2 ? s : s.Substring(0, 2).ToLower();
                        if (result == "pa")
                        {
                            // Null or empty numeric strings become 0 instead of being converted,
                            // e.g. Division "" gives 0 and NetValue "1500.50" gives 1500.5.
                            // Convert reads the text with the current culture's number format.
                            dtPF05.Rows.Add(x.DealerCode,
                                            x.DealerClaimNo,
                                            x.TaxInvoiceNo,
                                            x.TaxInvoiceDate,
                                            x.MaterialCode,
                                            x.VehicleSerialNo,
                                            x.SalesOrg,
                                            x.DistChanel,
                                            string.IsNullOrEmpty(x.Division) ? 0 : Convert.ToInt32(x.Division),
                                            string.IsNullOrEmpty(x.NetValue) ? 0 : Convert.ToDouble(x.NetValue),
                                            string.IsNullOrEmpty(x.CGSTRate) ? 0 : Convert.ToDouble(x.CGSTRate),
                                            string.IsNullOrEmpty(x.CGSTAmount) ? 0 : Convert.ToDouble(x.CGSTAmount),
                                            string.IsNullOrEmpty(x.SGSTRate) ? 0 : Convert.ToDouble(x.SGSTRate),
                                            string.IsNullOrEmpty(x.SGSTAmount) ? 0 : Convert.ToDouble(x.SGSTAmount),
                                            string.IsNullOrEmpty(x.UGSTRate) ? 0 : Convert.ToDouble(x.UGSTRate),
                                            string.IsNullOrEmpty(x.UGSTAmount) ? 0 : Convert.ToDouble(x.UGSTAmount),
                                            string.IsNullOrEmpty(x.IGSTRate) ? 0 : Convert.ToDouble(x.IGSTRate),
                                            string.IsNullOrEmpty(x.IGSTAmount) ? 0 : Convert.ToDouble(x.IGSTAmount),
                                            x.MPGCHAR,
                                            x.CommissionGroup,
                                            x.ControlCode,
                                            x.MESSAGEID,
                                            x.CreatedDate,
                                            x.LastUpdatedDate,
                                            x.res_read_dt);
                        }
                        else
                        {
                            // Every record without the "pa" prefix lands here, including an empty
                            // invoice number, which gives "" above. It gets the same value
                            // conversions as the other batch.
                            dt.Rows.Add(x.DealerCode,
                                       x.DealerClaimNo,
                                       x.TaxInvoiceNo,
                                       x.TaxInvoiceDate,
                                       x.MaterialCode,
                                       x.VehicleSerialNo,
                                       x.SalesOrg,
                                       x.DistChanel,
                                       string.IsNullOrEmpty(x.Division) ? 0 : Convert.ToInt32(x.Division),
                                       string.IsNullOrEmpty(x.NetValue) ? 0 : Convert.ToDouble(x.NetValue),
                                       string.IsNullOrEmpty(x.CGSTRate) ? 0 : Convert.ToDouble(x.CGSTRate),
                                       string.IsNullOrEmpty(x.CGSTAmount) ? 0 : Convert.ToDouble(x.CGSTAmount),
                                       string.IsNullOrEmpty(x.SGSTRate) ? 0 : Convert.ToDouble(x.SGSTRate),
                                       string.IsNullOrEmpty(x.SGSTAmount) ? 0 : Convert.ToDouble(x.SGSTAmount),
                                       string.IsNullOrEmpty(x.UGSTRate) ? 0 : Convert.ToDouble(x.UGSTRate),
                                       string.IsNullOrEmpty(x.UGSTAmount) ? 0 : Convert.ToDouble(x.UGSTAmount),
                                       string.IsNullOrEmpty(x.IGSTRate) ? 0 : Convert.ToDouble(x.IGSTRate),
                                       string.IsNullOrEmpty(x.IGSTAmount) ? 0 : Convert.ToDouble(x.IGSTAmount),
                                       x.MPGCHAR,
                                       x.CommissionGroup, x.ControlCode, x.MESSAGEID, x.CreatedDate, x.LastUpdatedDate, x.res_read_dt);
                        }
                       
                    }

                    // An empty batch is not sent, so a call where every record has the "pa" prefix
                    // never reaches GenerateEinvoiceCDMS.
                    if (dt.Rows.Count > 0)
                    {
                        GenerateEinvoiceCDMS(dt);
                    }
                    // Runs after GenerateEinvoiceCDMS has returned, so an exception escaping the
                    // first routine keeps this batch from being sent.
                    if (dtPF05.Rows.Count > 0)
                    {
                        GenerateEinvoicePF04(dtPF05);
                    }
                // Reached only when both routines return without throwing. Single-invoice failures
                // inside GenerateEinvoiceCDMS are logged there and still end here.
                return "200 OK";
            }

            catch(Exception ex)
            {
                // The full exception goes to the log, and the bare throw keeps the original stack
                // trace for the caller.
                log.Error("Error in SAP.wty", ex);
                throw;
            }

        }

        /// <summary>
        /// Sends the batch to usp_update_warranty_invoice_price. When the first result set signals
        /// it, generates an e-invoice for each invoice listed in the second result set. Expects
        /// result set 0 to carry a GenerateEinvoice flag in its first row, and result set 1 to
        /// carry tax_invoice_id and RecordType per invoice.
        /// </summary>
        private void GenerateEinvoiceCDMS(DataTable dt)
        {
            DbParam[] dbParams = new DbParam[1];
            // The DataTable is passed whole as a table-valued parameter. Its column types and
            // order must therefore line up with the table type the procedure declares.
            dbParams[0] = new DbParam("@tblwty", dt, System.Data.SqlDbType.Structured);
            // ds may be null or have no tables or rows; the checks below each guard one level
            // before indexing into it.
            DataSet ds = Db.GetDataSet("usp_update_warranty_invoice_price", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // A GenerateEinvoice value of 0 or less ends the method after the procedure call,
                // with no e-invoice attempted.
                if (Db.ToInteger(ds.Tables[0].Rows[0]["GenerateEinvoice"]) > 0)
                {
                    if (null != ds && ds.Tables.Count > 0 && (ds.Tables[1].Rows.Count > 0))
                    {
                        // Each listed invoice is handled on its own. Its own try block means one
                        // invoice's failure does not stop the rest.
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            try
                            {
                                // Both ids start at 0. If the invoice lookup returns no row,
                                // nothing more is done for this invoice.
                                int TaxInvoiceId = 0;
                                int dealer_id = 0;
                                RootInvRequest InvReq = new RootInvRequest();
                                DbParam[] prams = new DbParam[2];
                                prams[0] = new DbParam("@invoice_id", Db.ToInteger(dr["tax_invoice_id"]), System.Data.SqlDbType.Int);
                                prams[1] = new DbParam("@recordType", Db.ToString(dr["RecordType"]), System.Data.SqlDbType.VarChar);
                                // The lookup returns the invoice header in table 0 and its line
                                // items in table 1, keyed by the id and RecordType from the
                                // procedure's list.
                                DataSet invdataset = Db.GetDataSet("usp_get_warranty_tax_invoice_new_by_id", prams);

                                if (null != invdataset && invdataset.Tables.Count > 0 && (invdataset.Tables[0].Rows.Count > 0))
                                {
                                    DataRow invoicedr = invdataset.Tables[0].Rows[0];
                                    TaxInvoiceId = Db.ToInteger(invoicedr["tax_invoice_id"]);
                                    dealer_id = Db.ToInteger(invoicedr["adm_dealer_id"]);
                                    InvReq.Version = Db.ToString(invoicedr["Version"]);

                                    //Transaction Details                            
                                    InvReq.TranDtls.TaxSch = Db.ToString(invoicedr["TaxSch"]);
                                    InvReq.TranDtls.SupTyp = Db.ToString(invoicedr["SupTyp"]);
                                    InvReq.TranDtls.RegRev = Db.ToBoolean(invoicedr["RegRev"]);
                                    InvReq.TranDtls.IgstOnIntra = Db.ToBoolean(invoicedr["IgstOnIntra"]);

                                    //Documents Details                            
                                    InvReq.DocDtls.Typ = Db.ToString(invoicedr["Typ"]);
                                    InvReq.DocDtls.No = Db.ToString(invoicedr["tax_invoice_no"]);
                                    InvReq.DocDtls.Dt = Db.ToString(invoicedr["tax_invoice_date"]);

                                    // Seller details can be derived by GSTIN. Recommend populating for GSTIN validation                            
                                    InvReq.SellerDtls.Gstin = Db.ToString(invoicedr["SellerDtlsGstin"]) != "" ? Db.ToString(invoicedr["SellerDtlsGstin"]) : null;
                                    InvReq.SellerDtls.LglNm = Db.ToString(invoicedr["SellerDtlsLglNm"]) != "" ? Db.ToString(invoicedr["SellerDtlsLglNm"]) : null;
                                    InvReq.SellerDtls.TrdNm = Db.ToString(invoicedr["SellerDtlsTrdNm"]) != "" ? Db.ToString(invoicedr["SellerDtlsTrdNm"]) : null;
                                    InvReq.SellerDtls.Addr1 = Db.ToString(invoicedr["SellerDtlsAddr1"]) != "" ? Db.ToString(invoicedr["SellerDtlsAddr1"]) : null;
                                    InvReq.SellerDtls.Addr2 = Db.ToString(invoicedr["SellerDtlsAddr2"]) != "" ? Db.ToString(invoicedr["SellerDtlsAddr2"]) : null;
                                    InvReq.SellerDtls.Loc = Db.ToString(invoicedr["SellerDtlsLoc"]) != "" ? Db.ToString(invoicedr["SellerDtlsLoc"]) : null;
                                    // Pin codes of zero or below, e.g. -1, are sent as 0.
                                    InvReq.SellerDtls.Pin = Db.ToInteger(invoicedr["SellerDtlsPin"]) > 0 ? Db.ToInteger(invoicedr["SellerDtlsPin"]) : 0;
                                    InvReq.SellerDtls.Stcd = Db.ToString(invoicedr["SellerDtlsStcd"]) != "" ? Db.ToString(invoicedr["SellerDtlsStcd"]) : null;
                                    InvReq.SellerDtls.Ph = Db.ToString(invoicedr["SellerDtlsPh"]) != "" ? Db.ToString(invoicedr["SellerDtlsPh"]) : null;
                                    InvReq.SellerDtls.Em = Db.ToString(invoicedr["SellerDtlsEm"]) != "" ? Db.ToString(invoicedr["SellerDtlsEm"]) : null;

                                    //Buyer Details                            
                                    InvReq.BuyerDtls.Gstin = Db.ToString(invoicedr["BuyerDtlsGstin"]) != "" ? Db.ToString(invoicedr["BuyerDtlsGstin"]) : null;
                                    InvReq.BuyerDtls.LglNm = Db.ToString(invoicedr["BuyerDtlsLglNm"]) != "" ? Db.ToString(invoicedr["BuyerDtlsLglNm"]) : null;
                                    InvReq.BuyerDtls.TrdNm = Db.ToString(invoicedr["BuyerDtlsTrdNm"]) != "" ? Db.ToString(invoicedr["BuyerDtlsTrdNm"]) : null;
                                    InvReq.BuyerDtls.Pos = Db.ToString(invoicedr["BuyerDtlsPos"]) != "" ? Db.ToString(invoicedr["BuyerDtlsPos"]) : null;
                                    InvReq.BuyerDtls.Addr1 = Db.ToString(invoicedr["BuyerDtlsAddr1"]) != "" ? Db.ToString(invoicedr["BuyerDtlsAddr1"]) : null;
                                    InvReq.BuyerDtls.Addr2 = Db.ToString(invoicedr["BuyerDtlsAddr2"]) != "" ? Db.ToString(invoicedr["BuyerDtlsAddr2"]) : null;
                                    InvReq.BuyerDtls.Loc = Db.ToString(invoicedr["BuyerDtlsLoc"]) != "" ? Db.ToString(invoicedr["BuyerDtlsLoc"]) : null;
                                    InvReq.BuyerDtls.Pin = Db.ToInteger(invoicedr["BuyerDtlsPin"]) > 0 ? Db.ToInteger(invoicedr["BuyerDtlsPin"]) : 0;
                                    InvReq.BuyerDtls.Stcd = Db.ToString(invoicedr["BuyerDtlsStcd"]) != "" ? Db.ToString(invoicedr["BuyerDtlsStcd"]) : null;
                                    InvReq.BuyerDtls.Ph = Db.ToString(invoicedr["BuyerDtlsPh"]) != "" ? Db.ToString(invoicedr["BuyerDtlsPh"]) : null;
                                    InvReq.BuyerDtls.Em = Db.ToString(invoicedr["BuyerDtlsEm"]) != "" ? Db.ToString(invoicedr["BuyerDtlsEm"]) : null;

                                    //Value Details                            
                                    InvReq.ValDtls.AssVal = Db.ToDouble(invoicedr["ValDtlsAssVal"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsAssVal"]) : 0;
                                    InvReq.ValDtls.CgstVal = Db.ToDouble(invoicedr["ValDtlsCgstVal"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsCgstVal"]) : 0;
                                    InvReq.ValDtls.SgstVal = Db.ToDouble(invoicedr["ValDtlsSgstVal"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsSgstVal"]) : 0;
                                    InvReq.ValDtls.IgstVal = Db.ToDouble(invoicedr["ValDtlsIgstVal"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsIgstVal"]) : 0;
                                    InvReq.ValDtls.CesVal = Db.ToDouble(invoicedr["ValDtlsCesVal"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsCesVal"]) : 0;
                                    InvReq.ValDtls.StCesVal = Db.ToDouble(invoicedr["ValDtlsStCesVal"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsStCesVal"]) : 0;
                                    InvReq.ValDtls.Discount = Db.ToDouble(invoicedr["ValDtlsDiscount"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsDiscount"]) : 0;
                                    InvReq.ValDtls.OthChrg = Db.ToDouble(invoicedr["ValDtlsOthChrg"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsOthChrg"]) : 0;
                                    // RndOffAmt is the one value field left unclamped, so a
                                    // negative round-off such as -0.40 reaches the request
                                    // unchanged.
                                    InvReq.ValDtls.RndOffAmt = Db.ToDouble(invoicedr["ValDtlsRndOffAmt"]);
                                    InvReq.ValDtls.TotInvVal = Db.ToDouble(invoicedr["ValDtlsTotInvVal"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsTotInvVal"]) : 0;
                                    InvReq.ValDtls.TotInvValFc = Db.ToDouble(invoicedr["ValDtlsTotInvValFc"]) > 0 ? Db.ToDouble(invoicedr["ValDtlsTotInvValFc"]) : 0;

                                    InvReq.EwbDtls = Db.ToString(invoicedr["EwbDtls"]) != "" ? Db.ToString(invoicedr["EwbDtls"]) : null;
                                    InvReq.AddlDocDtls = Db.ToString(invoicedr["AddlDocDtls"]) != "" ? Db.ToString(invoicedr["AddlDocDtls"]) : null;

                                    // An invoice with no item rows is still sent, with no items
                                    // added here.
                                    if (null != invdataset && invdataset.Tables.Count > 1 && (invdataset.Tables[1].Rows.Count > 0))
                                    {
                                        foreach (DataRow invoiceitemdr in invdataset.Tables[1].Rows)
                                        {
                                            // Each item row becomes one ItemList entry, added in
                                            // the order the lookup returns them. The item fields
                                            // are copied without the empty-to-null mapping used
                                            // for the header.
                                            ItemList Itm = new ItemList();
                                            Itm.ItemNo = Db.ToString(invoiceitemdr["part_no"]);
                                            Itm.SlNo = Db.ToString(invoiceitemdr["SRNo"]);
                                            Itm.PrdDesc = Db.ToString(invoiceitemdr["part_desc"]);
                                            Itm.IsServc = Db.ToBoolean(invoiceitemdr["IsServc"]);
                                            Itm.HsnCd = Db.ToString(invoiceitemdr["hsn_code"]);
                                            Itm.UnitPrice = Db.ToDouble(invoiceitemdr["rate"]);
                                            Itm.TotAmt = Db.ToDouble(invoiceitemdr["taxable"]);//excl tax
                                            Itm.AssAmt = Db.ToDouble(invoiceitemdr["AssAmt"]);
                                            Itm.GstRt = Db.ToDouble(invoiceitemdr["tax_percent"]);
                                            Itm.TotItemVal = Db.ToDouble(invoiceitemdr["total"]);
                                            // Barcode, order line reference, origin country,
                                            // product serial, attribute details and batch details
                                            // are always sent as null.
                                            Itm.Barcde = null;
                                            Itm.Qty = Db.ToInteger(invoiceitemdr["Qty"]);
                                            Itm.FreeQty = Db.ToDouble(invoiceitemdr["FreeQty"]);
                                            Itm.Unit = Db.ToString(invoiceitemdr["Unit"]);

                                            Itm.Discount = Db.ToDouble(invoiceitemdr["Discount"]);
                                            Itm.PreTaxVal = Db.ToDouble(invoiceitemdr["PreTaxVal"]);

                                            Itm.SgstAmt = Db.ToDouble(invoiceitemdr["SgstAmt"]);
                                            Itm.CgstAmt = Db.ToDouble(invoiceitemdr["CgstAmt"]);
                                            Itm.IgstAmt = Db.ToDouble(invoiceitemdr["IgstAmt"]);

                                            Itm.CesRt = Db.ToDouble(invoiceitemdr["CesRt"]);
                                            Itm.CesAmt = Db.ToDouble(invoiceitemdr["CesAmt"]);

                                            Itm.StateCesRt = Db.ToInteger(invoiceitemdr["StateCesRt"]);
                                            Itm.StateCesAmt = Db.ToInteger(invoiceitemdr["StateCesAmt"]);
                                            Itm.StateCesNonAdvlAmt = Db.ToInteger(invoiceitemdr["StateCesNonAdvlAmt"]);

                                            Itm.CesNonAdvlAmt = Db.ToDouble(invoiceitemdr["CesNonAdvlAmt"]);
                                            Itm.OthChrg = Db.ToDouble(invoiceitemdr["OthChrg"]);

                                            Itm.OrdLineRef = null;
                                            Itm.OrgCntry = null;
                                            Itm.PrdSlNo = null;
                                            Itm.AttribDtls = null;
                                            Itm.BchDtls = null;

                                            InvReq.ItemList.Add(Itm);
                                        }
                                    }

                                    EInvoiceMaster objEInvReq = null;
                                    // The token is looked up for each invoice by dealer id, so
                                    // invoices from different dealers in one batch each use their
                                    // own credentials.
                                    objEInvReq = GetTokenMaster(dealer_id);
                                    // A null, empty or "NA" token skips the call entirely. No
                                    // request is sent, nothing goes to AddEinvoiceIRN and no
                                    // payload is logged for this invoice.
                                    if (objEInvReq.Token != "" && objEInvReq.Token != null && objEInvReq.Token != "NA")
                                    {
                                        EInvoiceRespons EInvResp = null;
                                        // The request is serialized with JavaScriptSerializer,
                                        // while responses are parsed with Json.NET.
                                        string invoiceJson = new JavaScriptSerializer().Serialize(InvReq);
                                        bool isError = false;
                                        string errorjson = string.Empty;
                                        // isError and errorjson come back through ref. The
                                        // returned string is used only when isError is false.
                                        string invoiceResp = Common.EInvoiceApi.EInvoiceService(objEInvReq, invoiceJson, Common.Common.GenerateIRNURL, ref isError, ref errorjson);
                                        if (!isError)
                                        {
                                            // The success response is an envelope. Its data member
                                            // is turned back into text and then parsed a second
                                            // time as EInvoiceRespons.
                                            var jsonresp = JsonConvert.DeserializeObject<RootEInvoiceRespons>(invoiceResp).data.ToString();
                                            EInvResp = JsonConvert.DeserializeObject<EInvoiceRespons>(jsonresp);
                                            // TaxInvoiceId comes from the lookup, not the
                                            // response, and ties the stored response to the
                                            // invoice row that was read.
                                            EInvResp.TaxInvoiceId = TaxInvoiceId;
                                            AddEinvoiceIRN(EInvResp);
                                        }
                                        else
                                        {
                                            // A failure is stored too. errormodel keeps the raw
                                            // errorjson and the invoice id even when the parsing
                                            // below fails.
                                            EInvoiceRespons errormodel = new EInvoiceRespons();
                                            errormodel.errorjson = errorjson;
                                            errormodel.TaxInvoiceId = TaxInvoiceId;
                                            try
                                            {
                                                // The message comes from irperr.details[0] when an
                                                // irperr block exists, otherwise from error.message.
                                                MainError errors = JsonConvert.DeserializeObject<MainError>(errorjson);
                                                if (errors.error.args.irperr != null)
                                                {
                                                    errormodel.errormsg = errors.error.args.irperr.details[0].ErrorMessage;
                                                }
                                                else
                                                {
                                                    errormodel.errormsg = errors.error.message;
                                                }
                                                // For a "Duplicate IRN" error, the IRN,
                                                // acknowledgement date and acknowledgement number of
                                                // the earlier registration are copied, so the
                                                // invoice record still gets them. They are read from
                                                // info[0].Desc, or from info[0].InfoDesc when Desc
                                                // is null.
                                                if (errormodel.errormsg == "Duplicate IRN")
                                                {
                                                    if (errors.error.args.irperr.info[0].Desc != null)
                                                    {
                                                        errormodel.Irn = errors.error.args.irperr.info[0].Desc.Irn;
                                                        errormodel.AckDt = Convert.ToString(errors.error.args.irperr.info[0].Desc.AckDt);
                                                        errormodel.AckNo = Convert.ToInt64(errors.error.args.irperr.info[0].Desc.AckNo);
                                                    }
                                                    else
                                                    {
                                                        errormodel.Irn = errors.error.args.irperr.info[0].InfoDesc.Irn;
                                                        errormodel.AckDt = Convert.ToString(errors.error.args.irperr.info[0].InfoDesc.AckDt);
                                                        errormodel.AckNo = Convert.ToInt64(errors.error.args.irperr.info[0].InfoDesc.AckNo);
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            { }
                                            // Any exception while parsing the error is dropped by
                                            // the empty catch. The record is then saved with
                                            // whatever fields were set before the exception.
                                            AddEinvoiceIRN(errormodel);
                                        }


                                        // The payload log is written after both the success and
                                        // the error path, with the user token and password shown
                                        // as ****.
                                        StringBuilder sb1 = new StringBuilder();
                                        sb1.AppendLine("EInvoice URL " + Common.Common.GenerateIRNURL.ToString());
                                        sb1.AppendLine("X-FLYNN-N-USER-TOKEN ****");
                                        sb1.AppendLine("X-FLYNN-N-ORG-ID " + objEInvReq.MasterKey.ToString());
                                        sb1.AppendLine("X-FLYNN-N-IRP-GSP-CODE " + objEInvReq.GSPCode.ToString());
                                        sb1.AppendLine("X-FLYNN-N-IRP-GSTIN " + objEInvReq.DealerGSTIN.ToString());
                                        sb1.AppendLine("X-FLYNN-N-IRP-USERNAME " + objEInvReq.DealerUser.ToString());
                                        sb1.AppendLine("X-FLYNN-N-IRP-PWD ****");
                                        sb1.AppendLine("Json Request " + invoiceJson.ToString());
                                        // The logged response is errorjson, not invoiceResp.
                                        sb1.AppendLine("Json Response " + errorjson.ToString());
                                        log.Info(string.Format("E-Invoce Payload: {0}", sb1));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {                                
                                // The log entry names the tax_invoice_id from the procedure's list
                                // so the failing invoice can be found, and the loop then moves to
                                // the next row.
                                log.Error("Error in SAP.wty GenerateEinvoiceCDMS for invoice " + Convert.ToString(dr["tax_invoice_id"]), ex);
                            }
                        }
                    }
                }
            }
        }

        #endregion DLR_WTY
    }
}
