/*
 * Sends warranty rows to a stored procedure through DbPf04. If the procedure's first result row
 * says so, each listed tax invoice is read back through Db, built into an e-invoice request,
 * serialized to JSON and sent with EInvoiceApi.EInvoiceService using the dealer's token from
 * GetTokenMaster. The parsed result, or the error details, is then stored through
 * AddEinvoiceIRNPF04. The other methods read rows to push to SAP from Db and hand back an id
 * string from a second result set through a ref parameter. One of them stores SAP push responses
 * as a table-valued parameter.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.EInvoice;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.Hosting;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : ISAPRepository
    {
        private void GenerateEinvoicePF04(DataTable dt)
        {
            DbParam[] params1 = { new DbParam("@tblwty", dt, SqlDbType.Structured) };
            var ds = DbPf04.GetDataSet("usp_update_warranty_invoice_price", params1);
            // Work goes on only when the first row of the first table has a GenerateEinvoice value
            // above zero. With a value of 0, a null dataset or no rows, the method returns without
            // sending anything.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && Db.ToInteger(ds.Tables[0].Rows[0]["GenerateEinvoice"]) > 0)
            {
                // The second result set lists the invoices to process. The tax_invoice_id and
                // RecordType of each row are used as keys for the detail lookup.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        // The try block wraps each invoice on its own. An exception on one row is
                        // logged with its tax_invoice_id, and the loop moves on to the next row.
                        try
                        {
                            // Both ids stay 0 only when the lookup returns no header row, and in
                            // that case the whole send block is skipped for the row.
                            int TaxInvoiceId = 0;
                            int AdmDealerId = 0;
                            
                            RootInvRequest invreq = new RootInvRequest();
                            DbParam[] paramseinv = {
                            new DbParam("@invoice_id", Db.ToInteger(dr["tax_invoice_id"]),SqlDbType.Int),
                            new DbParam("@recordType", Db.ToString(dr["RecordType"]),SqlDbType.VarChar)
                             };
                            // The invoice details come through Db, not DbPf04. Table 0 holds the
                            // header, and table 1, if present, holds the line items.
                            var dsEinv = Db.GetDataSet("usp_get_warranty_tax_invoice_new_by_id", paramseinv);
                            if (dsEinv != null && dsEinv.Tables.Count > 0 && dsEinv.Tables[0].Rows.Count > 0)
                            {
                                // Only the first header row is used, even if the procedure returns
                                // more than one.
                                DataRow drEinv = dsEinv.Tables[0].Rows[0];
                                TaxInvoiceId = Db.ToInteger(drEinv["tax_invoice_id"]);
                                AdmDealerId = Db.ToInteger(drEinv["adm_dealer_id"]);

                                invreq.Version = Db.ToString(drEinv["Version"]);
                                invreq.TranDtls.TaxSch = Db.ToString(drEinv["TaxSch"]);
                                invreq.TranDtls.SupTyp = Db.ToString(drEinv["SupTyp"]);
                                invreq.TranDtls.RegRev = Db.ToBoolean(drEinv["RegRev"]);
                                invreq.TranDtls.IgstOnIntra = Db.ToBoolean(drEinv["IgstOnIntra"]);
                                invreq.DocDtls.Typ = Db.ToString(drEinv["Typ"]);
                                invreq.DocDtls.No = Db.ToString(drEinv["tax_invoice_no"]);
                                invreq.DocDtls.Dt = Db.ToString(drEinv["tax_invoice_date"]);
                                // An empty column becomes null rather than an empty string, so the
                                // serialized JSON writes null for that member. For example, an
                                // empty SellerDtlsTrdNm goes out as null. The same pattern repeats
                                // for each text field below.
                                invreq.SellerDtls.Gstin = Db.ToString(drEinv["SellerDtlsGstin"]) != "" ? Db.ToString(drEinv["SellerDtlsGstin"]) : null;
                                invreq.SellerDtls.LglNm = Db.ToString(drEinv["SellerDtlsLglNm"]) != "" ? Db.ToString(drEinv["SellerDtlsLglNm"]) : null;
                                invreq.SellerDtls.TrdNm = Db.ToString(drEinv["SellerDtlsTrdNm"]) != "" ? Db.ToString(drEinv["SellerDtlsTrdNm"]) : null;
                                invreq.SellerDtls.Addr1 = Db.ToString(drEinv["SellerDtlsAddr1"]) != "" ? Db.ToString(drEinv["SellerDtlsAddr1"]) : null;
                                invreq.SellerDtls.Addr2 = Db.ToString(drEinv["SellerDtlsAddr2"]) != "" ? Db.ToString(drEinv["SellerDtlsAddr2"]) : null;
                                invreq.SellerDtls.Loc = Db.ToString(drEinv["SellerDtlsLoc"]) != "" ? Db.ToString(drEinv["SellerDtlsLoc"]) : null;
                                // A PIN of zero or below is sent as 0, and a positive PIN is kept.
                                // For example, -3 becomes 0, and 0 stays 0.
                                invreq.SellerDtls.Pin = Db.ToInteger(drEinv["SellerDtlsPin"]) > 0 ? Db.ToInteger(drEinv["SellerDtlsPin"]) : 0;
                                invreq.SellerDtls.Stcd = Db.ToString(drEinv["SellerDtlsStcd"]) != "" ? Db.ToString(drEinv["SellerDtlsStcd"]) : null;
                                invreq.SellerDtls.Ph = Db.ToString(drEinv["SellerDtlsPh"]) != "" ? Db.ToString(drEinv["SellerDtlsPh"]) : null;
                                invreq.SellerDtls.Em = Db.ToString(drEinv["SellerDtlsEm"]) != "" ? Db.ToString(drEinv["SellerDtlsEm"]) : null;

                                invreq.BuyerDtls.Gstin = Db.ToString(drEinv["BuyerDtlsGstin"]) != "" ? Db.ToString(drEinv["BuyerDtlsGstin"]) : null;
                                invreq.BuyerDtls.LglNm = Db.ToString(drEinv["BuyerDtlsLglNm"]) != "" ? Db.ToString(drEinv["BuyerDtlsLglNm"]) : null;
                                invreq.BuyerDtls.TrdNm = Db.ToString(drEinv["BuyerDtlsTrdNm"]) != "" ? Db.ToString(drEinv["BuyerDtlsTrdNm"]) : null;
                                invreq.BuyerDtls.Pos = Db.ToString(drEinv["BuyerDtlsPos"]) != "" ? Db.ToString(drEinv["BuyerDtlsPos"]) : null;
                                invreq.BuyerDtls.Addr1 = Db.ToString(drEinv["BuyerDtlsAddr1"]) != "" ? Db.ToString(drEinv["BuyerDtlsAddr1"]) : null;
                                invreq.BuyerDtls.Addr2 = Db.ToString(drEinv["BuyerDtlsAddr2"]) != "" ? Db.ToString(drEinv["BuyerDtlsAddr2"]) : null;
                                invreq.BuyerDtls.Loc = Db.ToString(drEinv["BuyerDtlsLoc"]) != "" ? Db.ToString(drEinv["BuyerDtlsLoc"]) : null;
                                invreq.BuyerDtls.Pin = Db.ToInteger(drEinv["BuyerDtlsPin"]) > 0 ? Db.ToInteger(drEinv["BuyerDtlsPin"]) : 0;
                                invreq.BuyerDtls.Stcd = Db.ToString(drEinv["BuyerDtlsStcd"]) != "" ? Db.ToString(drEinv["BuyerDtlsStcd"]) : null;
                                invreq.BuyerDtls.Ph = Db.ToString(drEinv["BuyerDtlsPh"]) != "" ? Db.ToString(drEinv["BuyerDtlsPh"]) : null;
                                invreq.BuyerDtls.Em = Db.ToString(drEinv["BuyerDtlsEm"]) != "" ? Db.ToString(drEinv["BuyerDtlsEm"]) : null;

                                // Amounts other than the round-off use the same clamp as the PIN: a
                                // negative value is sent as 0. The round-off keeps its sign.
                                invreq.ValDtls.AssVal = Db.ToDouble(drEinv["ValDtlsAssVal"]) > 0 ? Db.ToDouble(drEinv["ValDtlsAssVal"]) : 0;
                                invreq.ValDtls.CgstVal = Db.ToDouble(drEinv["ValDtlsCgstVal"]) > 0 ? Db.ToDouble(drEinv["ValDtlsCgstVal"]) : 0;
                                invreq.ValDtls.SgstVal = Db.ToDouble(drEinv["ValDtlsSgstVal"]) > 0 ? Db.ToDouble(drEinv["ValDtlsSgstVal"]) : 0;
                                invreq.ValDtls.IgstVal = Db.ToDouble(drEinv["ValDtlsIgstVal"]) > 0 ? Db.ToDouble(drEinv["ValDtlsIgstVal"]) : 0;
                                invreq.ValDtls.CesVal = Db.ToDouble(drEinv["ValDtlsCesVal"]) > 0 ? Db.ToDouble(drEinv["ValDtlsCesVal"]) : 0;
                                invreq.ValDtls.StCesVal = Db.ToDouble(drEinv["ValDtlsStCesVal"]) > 0 ? Db.ToDouble(drEinv["ValDtlsStCesVal"]) : 0;
                                invreq.ValDtls.Discount = Db.ToDouble(drEinv["ValDtlsDiscount"]) > 0 ? Db.ToDouble(drEinv["ValDtlsDiscount"]) : 0;
                                invreq.ValDtls.OthChrg = Db.ToDouble(drEinv["ValDtlsOthChrg"]) > 0 ? Db.ToDouble(drEinv["ValDtlsOthChrg"]) : 0;
                                invreq.ValDtls.RndOffAmt = Db.ToDouble(drEinv["ValDtlsRndOffAmt"]);
                                invreq.ValDtls.TotInvVal = Db.ToDouble(drEinv["ValDtlsTotInvVal"]) > 0 ? Db.ToDouble(drEinv["ValDtlsTotInvVal"]) : 0;
                                invreq.ValDtls.TotInvValFc = Db.ToDouble(drEinv["ValDtlsTotInvValFc"]) > 0 ? Db.ToDouble(drEinv["ValDtlsTotInvValFc"]) : 0;

                                // These two members are set from plain strings, with an empty
                                // value turned into null like the address fields.
                                invreq.EwbDtls = Db.ToString(drEinv["EwbDtls"]) != "" ? Db.ToString(drEinv["EwbDtls"]) : null;
                                invreq.AddlDocDtls = Db.ToString(drEinv["AddlDocDtls"]) != "" ? Db.ToString(drEinv["AddlDocDtls"]) : null;

                                // The items table is optional. When it is missing or empty, no
                                // lines are added to ItemList.
                                if (dsEinv.Tables.Count > 1 && dsEinv.Tables[1].Rows.Count > 0)
                                {
                                    foreach (DataRow dritems in dsEinv.Tables[1].Rows)
                                    {
                                        // Item amounts are copied as read, without the clamp to
                                        // zero that the header amounts get. Barcde, OrdLineRef,
                                        // OrgCntry, PrdSlNo, AttribDtls and BchDtls are set to
                                        // null so they serialize as null.
                                        ItemList objitems = new ItemList();

                                        objitems.ItemNo = Db.ToString(dritems["part_no"]);
                                        objitems.SlNo = Db.ToString(dritems["SRNo"]);
                                        objitems.PrdDesc = Db.ToString(dritems["part_desc"]);
                                        objitems.IsServc = Db.ToBoolean(dritems["IsServc"]);
                                        objitems.HsnCd = Db.ToString(dritems["hsn_code"]);
                                        objitems.UnitPrice = Db.ToDouble(dritems["rate"]);
                                        objitems.TotAmt = Db.ToDouble(dritems["taxable"]);
                                        objitems.AssAmt = Db.ToDouble(dritems["AssAmt"]);
                                        objitems.GstRt = Db.ToDouble(dritems["tax_percent"]);
                                        objitems.TotItemVal = Db.ToDouble(dritems["total"]);
                                        objitems.Barcde = null;
                                        objitems.Qty = Db.ToInteger(dritems["Qty"]);
                                        objitems.FreeQty = Db.ToDouble(dritems["FreeQty"]);
                                        objitems.Unit = Db.ToString(dritems["Unit"]);
                                        objitems.Discount = Db.ToDouble(dritems["Discount"]);
                                        objitems.PreTaxVal = Db.ToDouble(dritems["PreTaxVal"]);
                                        objitems.SgstAmt = Db.ToDouble(dritems["SgstAmt"]);
                                        objitems.CgstAmt = Db.ToDouble(dritems["CgstAmt"]);
                                        objitems.IgstAmt = Db.ToDouble(dritems["IgstAmt"]);
                                        objitems.CesRt = Db.ToDouble(dritems["CesRt"]);
                                        objitems.CesAmt = Db.ToDouble(dritems["CesAmt"]);
                                        objitems.StateCesRt = Db.ToInteger(dritems["StateCesRt"]);
                                        objitems.StateCesAmt = Db.ToInteger(dritems["StateCesAmt"]);
                                        objitems.StateCesNonAdvlAmt = Db.ToInteger(dritems["StateCesNonAdvlAmt"]);
                                        objitems.CesNonAdvlAmt = Db.ToDouble(dritems["CesNonAdvlAmt"]);
                                        objitems.OthChrg = Db.ToDouble(dritems["OthChrg"]);
                                        objitems.OrdLineRef = null;
                                        objitems.OrgCntry = null;
                                        objitems.PrdSlNo = null;
                                        objitems.AttribDtls = null;
                                        objitems.BchDtls = null;

                                        invreq.ItemList.Add(objitems);
                                    }
                                }

                                // The token is looked up again for every invoice, keyed by the
                                // dealer id from the header row.
                                EInvoiceMaster objmaster = GetTokenMaster(AdmDealerId);
                                // A null, empty or "NA" token skips both the send and the payload
                                // log. Nothing is stored for that invoice.
                                if (objmaster.Token != "" && objmaster.Token != null && objmaster.Token != "NA")
                                {
                                    EInvoiceRespons res = null;
                                    // The request is serialized with JavaScriptSerializer, while
                                    // the responses below are parsed with Newtonsoft.Json.
                                    string jsonRequest = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(invreq);
                                    var isError = false;
                                    string Invoice_errorJson = String.Empty;
                                    // isError and Invoice_errorJson are set by the call through
                                    // ref. The returned string and the error JSON are read
                                    // separately below.
                                    string strResponse = Zalbevan.CDMS.Common.EInvoiceApi.EInvoiceService(objmaster, jsonRequest, Zalbevan.CDMS.Common.Common.GenerateIRNURL, ref isError, ref Invoice_errorJson);
                                    // On success the response is parsed twice. First the outer
                                    // wrapper is read, then its data member is turned back into a
                                    // string and parsed as EInvoiceRespons. TaxInvoiceId is set so
                                    // the stored row refers back to the invoice.
                                    if (!isError)
                                    {
                                        RootEInvoiceRespons rootres = Newtonsoft.Json.JsonConvert.DeserializeObject<RootEInvoiceRespons>(strResponse);
                                        res = Newtonsoft.Json.JsonConvert.DeserializeObject<EInvoiceRespons>(rootres.data.ToString());

                                        res.TaxInvoiceId = TaxInvoiceId;
                                        AddEinvoiceIRNPF04(res);
                                    }
                                    else
                                    {
                                        // On failure the raw error JSON and the invoice id are
                                        // always kept, whether or not the JSON can be parsed.
                                        EInvoiceRespons resError = new EInvoiceRespons();
                                        resError.errorjson = Invoice_errorJson;
                                        resError.TaxInvoiceId = TaxInvoiceId;
                                        // Any exception while reading the error JSON is caught
                                        // here and ignored. resError is then stored with only the
                                        // fields set before the exception.
                                        try
                                        {
                                            MainError ress = Newtonsoft.Json.JsonConvert.DeserializeObject<MainError>(Invoice_errorJson);
                                            // When irperr is present, the message of the first
                                            // details entry is used. Otherwise the top-level error
                                            // message is used.
                                            if (ress.error.args.irperr != null)
                                            {
                                                resError.errormsg = ress.error.args.irperr.details[0].ErrorMessage;
                                            }
                                            else
                                            {
                                                resError.errormsg = ress.error.message;
                                            }
                                            // An invoice that is already registered is recorded
                                            // with its IRN and acknowledgement. These values are
                                            // taken from the first info entry, from Desc when it
                                            // is present and from InfoDesc otherwise.
                                            if (resError.errormsg == "Duplicate IRN")
                                            {
                                                if (ress.error.args.irperr.info[0].Desc != null)
                                                {
                                                    resError.Irn = ress.error.args.irperr.info[0].Desc.Irn;
                                                    resError.AckDt = Convert.ToString(ress.error.args.irperr.info[0].Desc.AckDt);
                                                    // Irn and AckDt are assigned before this conversion.
                                                    // If AckNo is not numeric, Convert.ToInt64 throws
                                                    // into the empty catch, and the stored row keeps
                                                    // those two values but not the ack number.
                                                    resError.AckNo = Convert.ToInt64(ress.error.args.irperr.info[0].Desc.AckNo);
                                                }
                                                else
                                                {
                                                    resError.Irn = ress.error.args.irperr.info[0].InfoDesc.Irn;
                                                    resError.AckDt = Convert.ToString(ress.error.args.irperr.info[0].InfoDesc.AckDt);
                                                    resError.AckNo = Convert.ToInt64(ress.error.args.irperr.info[0].InfoDesc.AckNo);
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        // The store runs whether or not the error JSON was parsed,
                                        // so each failed send that reaches this branch leaves a
                                        // row with errorjson set.
                                        AddEinvoiceIRNPF04(resError);
                                    }
                                    // The log payload is built after either branch. The user token
                                    // and password values are written as ****, and the other
                                    // header values are taken from the token master.
                                    StringBuilder sb = new StringBuilder();
                                    sb.AppendLine("EInvoice URL " + Zalbevan.CDMS.Common.Common.GenerateIRNURL.ToString());
                                    sb.AppendLine("X-FLYNN-N-USER-TOKEN ****");
                                    sb.AppendLine("X-FLYNN-N-ORG-ID " + objmaster.MasterKey.ToString());
                                    sb.AppendLine("X-FLYNN-N-IRP-GSP-CODE " + objmaster.GSPCode.ToString());
                                    sb.AppendLine("X-FLYNN-N-IRP-GSTIN " + objmaster.DealerGSTIN.ToString());
                                    sb.AppendLine("X-FLYNN-N-IRP-USERNAME " + objmaster.DealerUser.ToString());
                                    sb.AppendLine("X-FLYNN-N-IRP-PWD ****");
                                    sb.AppendLine("Json Request " + jsonRequest.ToString());
                                    // This line logs Invoice_errorJson. On the success branch it
                                    // holds whatever the service call left there, starting from
                                    // String.Empty.
                                    sb.AppendLine("Json Response " + Invoice_errorJson.ToString());

                                    // The payload is written at Info level once per invoice that
                                    // reached the service.
                                    log.Info(string.Format("E-Invoce Payload: {0}", sb));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error in SAP.wty GenerateEinvoicePF04 for invoice " + Convert.ToString(dr["tax_invoice_id"]), ex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Every response field goes to usp_einvoice_add_irn through DbPf04. AckNo is sent as
        /// NVarChar. The method returns 1 whenever the procedure call returns without throwing.
        /// Exceptions are not caught here; inside GenerateEinvoicePF04 they end in the per-invoice
        /// catch.
        /// </summary>
        public int AddEinvoiceIRNPF04(EInvoiceRespons obj)
        {
            DataSet ds = new DataSet();
            DbParam[] paramsads = { 
                new DbParam("@Irn", obj.Irn,SqlDbType.NVarChar),
                new DbParam("@AckNo", obj.AckNo,SqlDbType.NVarChar),
                new DbParam("@AckDt", obj.AckDt,SqlDbType.NVarChar),
                new DbParam("@errorjson", obj.errorjson,SqlDbType.NVarChar),
                new DbParam("@TaxId", obj.TaxInvoiceId,SqlDbType.Int),
                new DbParam("@errormsg", obj.errormsg,SqlDbType.NVarChar),
                new DbParam("@invoiceType", obj.InvoiceType,SqlDbType.NVarChar),
                new DbParam("@SignedInvoice", obj.SignedInvoice,SqlDbType.NVarChar),
                new DbParam("@SignedQRCode", obj.SignedQRCode,SqlDbType.NVarChar),
                new DbParam("@EwbNo", obj.EwbNo,SqlDbType.NVarChar),
                new DbParam("@EwbDt", obj.EwbDt,SqlDbType.NVarChar),
                new DbParam("@EwbValidTill", obj.EwbValidTill,SqlDbType.NVarChar),
                new DbParam("@Remarks", obj.Remarks,SqlDbType.NVarChar),
                new DbParam("@Status", obj.Status,SqlDbType.NVarChar)
                 };

            // The returned dataset is assigned to ds but not read before the method returns.
            ds = DbPf04.GetDataSet("usp_einvoice_add_irn", paramsads);
            return 1;
        }
        //*************************AWDD PUSH IN PF04 DB and CDMS FREE AWDD***********************
        public List<SAP_Coupan_AWDD_Response_Record> GetCDMSFREECouponForSAPPush(ref string v_ids)
        {
            // The list stays null when the procedure returns no rows or throws before any row is
            // read, so callers get null rather than an empty list.
            List<SAP_Coupan_AWDD_Response_Record> awdd_list = null;
            try
            {
                // No parameters are passed, and the call uses the WebServiceTimeout setting.
                var dataset = Db.GetDataSet("usp_sal_get_free_coupan_service_for_sap_push", null, Common.Common.WebServiceTimeout);
                if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
                {
                    awdd_list = new List<SAP_Coupan_AWDD_Response_Record>();
                    foreach (DataRow dr in dataset.Tables[0].Rows)
                    {
                        SAP_Coupan_AWDD_Response_Record awdd_Record = new SAP_Coupan_AWDD_Response_Record();
                        // The rows come from Db, but the values are converted with the DbPf04
                        // helpers.
                        awdd_Record.VId = DbPf04.ToInteger(dr["mst_vehicle_id"]);
                        awdd_Record.BatchId = DbPf04.ToString(dr["batch_id"]);
                        awdd_Record.VKORG = DbPf04.ToString(dr["VKORG"]);
                        awdd_Record.VTWEG = DbPf04.ToString(dr["VTWEG"]);
                        awdd_Record.SPARNT = DbPf04.ToString(dr["SPARNT"]);
                        awdd_Record.KUNNR = DbPf04.ToString(dr["KUNNR"]);
                        awdd_Record.SERNR = DbPf04.ToString(dr["SERNR"]);
                        awdd_Record.MATNR = DbPf04.ToString(dr["MATNR"]);
                        awdd_Record.QMART = DbPf04.ToString(dr["QMART"]);
                        awdd_Record.COUPONNO = DbPf04.ToString(dr["COUPONNO"]);
                        awdd_Record.SVCDATE = DbPf04.ToString(dr["SVCDATE"]);
                        awdd_Record.SALEDATE = DbPf04.ToString(dr["SALEDATE"]);
                        awdd_Record.FAILKM = DbPf04.ToString(dr["FAILKM"]);
                        awdd_Record.CLAIMNO = DbPf04.ToString(dr["CLAIMNO"]);
                        awdd_Record.CLAIMDATE = DbPf04.ToString(dr["CLAIMDATE"]);
                        awdd_Record.CLM_AMT = DbPf04.ToString(dr["CLM_AMT"]);
                        awdd_Record.GROSS_AMT = DbPf04.ToString(dr["GROSS_AMT"]);
                        awdd_Record.TAX_RATE = DbPf04.ToString(dr["TAX_RATE"]);
                        awdd_Record.WERKS = DbPf04.ToString(dr["WERKS"]);
                        awdd_Record.TAX_INVNO = DbPf04.ToString(dr["TAX_INVNO"]);
                        awdd_Record.TAX_INVDT = DbPf04.ToString(dr["TAX_INVDT"]);                        
                        awdd_Record.SAC_CODE = DbPf04.ToString(dr["SAC_CODE"]);
                        awdd_Record.CPNTYP = DbPf04.ToString(dr["CPNTYP"]);
                        awdd_Record.SUBCPNTYP = DbPf04.ToString(dr["SUBCPNTYP"]);
                        awdd_Record.IP_CAT = DbPf04.ToString(dr["IP_CAT"]);
                        awdd_Record.DBFlag = DbPf04.ToString(dr["DBFlag"]);                        
                        awdd_list.Add(awdd_Record);
                    }
                    // v_ids comes from the first row of the second table and is set only when the
                    // first table has rows. Otherwise the caller's value is left as it was. If
                    // reading it throws, the filled list is still returned and v_ids is unchanged.
                    v_ids = DbPf04.ToString(dataset.Tables[1].Rows[0]["v_ids"]);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown. Depending on where the exception happened,
                // the list can be null or partly filled.
                log.Error("Error in SAP.GetAWDDForSAPPush", ex);
            }
            return awdd_list;
        }
        /// <summary>
        /// The SAP responses are turned into a table-valued parameter and stored together with the
        /// id string. There is no try/catch, so exceptions from the loop or the procedure reach the
        /// caller.
        /// </summary>
        public Int32 SaveCDMSFreeServiceCouponPushResponse(SAP_AWDD_Response_Record[] list, string v_ids)
        {
            Int32 result = 0;
            // The column names, order and types here make up the row shape that @tbl_awdd
            // receives.
            DataTable dt = new System.Data.DataTable();
            dt.Columns.AddRange(new DataColumn[] {
                new DataColumn("v_id",typeof(int)),
                new DataColumn("sap_msg_id",typeof(string)),
                new DataColumn("sap_claimno",typeof(string)),
                new DataColumn("sap_kunnr",typeof(string)),
                new DataColumn("sap_sernr",typeof(string)),
                new DataColumn("sap_matnr",typeof(string)),
                new DataColumn("sap_qmart",typeof(string)),
                new DataColumn("sap_msg",typeof(string)),
                new DataColumn("sap_flag",typeof(string))
            });

            // An empty array gives an empty table, and that empty table is still sent to the
            // procedure.
            foreach (SAP_AWDD_Response_Record dr in list)
            {
                // The values are added by position, so their order must match the column order
                // above. For example, MsgId fills sap_msg_id and Flag fills sap_flag.
                dt.Rows.Add(
                    dr.VId,
                    dr.MsgId,
                    dr.CLAIMNO,
                    dr.KUNNR,
                    dr.SERNR,
                    dr.MATNR,
                    dr.QMART,
                    dr.Message,
                    dr.Flag
                    );
            }
            // v_ids goes in unchanged as VarChar, next to the structured table.
            DbParam[] DbParams = { 
                                     new DbParam("@v_ids", v_ids, SqlDbType.VarChar),
                                     new DbParam("@tbl_awdd", dt, SqlDbType.Structured),
                                 };

            // This call goes through Db, while the coupon reader above converts its values with
            // DbPf04.
            var dataset = Db.GetDataSet("usp_api_service_save_free_coupan_service", DbParams);
            if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
            {
                // The result is the result column of the first returned row. It stays 0 when the
                // procedure returns no rows.
                result = Db.ToInteger(dataset.Tables[0].Rows[0]["result"]);
            }
            return result;
        }
        //*************************AWDD PUSH IN PF04 DB and CDMS FREE AWDD***********************
        #region Warranty Claim Price Push In PF04 Db
        public List<SAP_Waranty_Price_Responce_Push> GetWarrantyClaimsPriceResponceForSAPPush(ref string wc_ids)
        {
            // The list stays null when no rows come back or when the read throws before the list
            // is created.
            List<SAP_Waranty_Price_Responce_Push> list = null;

            try
            {
                // Like the coupon reader, this call passes no parameters and uses the
                // WebServiceTimeout setting.
                var dataset = Db.GetDataSet("usp_srv_get_warranty_claims_price_responce_for_sap_push", null, Common.Common.WebServiceTimeout);
                if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
                {
                    list = new List<SAP_Waranty_Price_Responce_Push>();
                    foreach (DataRow dr in dataset.Tables[0].Rows)
                    {
                        SAP_Waranty_Price_Responce_Push wc = new SAP_Waranty_Price_Responce_Push();
                        wc.PARNR = Db.ToString(dr["PARNR"]);
                        wc.REFNO = Db.ToString(dr["REFNO"]);
                        wc.VKORG = Db.ToString(dr["VKORG"]);
                        wc.VTWEG = Db.ToString(dr["VTWEG"]);
                        // SPART is read as an integer, while the other four fields are kept as
                        // strings.
                        wc.SPART = Db.ToInteger(dr["SPART"]);
                        list.Add(wc);
                    }
                    // wc_ids comes from the first row of the second table and is written only when
                    // the first table has rows.
                    wc_ids = Db.ToString(dataset.Tables[1].Rows[0]["wc_ids"]);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller gets whatever list existed
                // when the exception happened.
                log.Error("Error in SAP.GetWarrantyClaimsForSAPPush", ex);
            }
            return list;
        }
        #endregion
        #region LR Push After 15 days
        /// <summary>
        /// Reads the rows for this push and returns them with an id string. The list is null when
        /// there are no rows, and errors are logged rather than thrown.
        /// </summary>
        public List<SAP_LR_RECEIPT_DWN_Push> GetLRInvoiceForSAPPush(ref string lc_ids)
        {
            List<SAP_LR_RECEIPT_DWN_Push> list = null;

            try
            {
                // The procedure takes no parameters, and its result is limited by the
                // WebServiceTimeout setting.
                var dataset = Db.GetDataSet("usp_srv_get_warranty_claims_lr_details_for_sap_push", null, Common.Common.WebServiceTimeout);
                if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
                {
                    list = new List<SAP_LR_RECEIPT_DWN_Push>();
                    foreach (DataRow dr in dataset.Tables[0].Rows)
                    {
                        SAP_LR_RECEIPT_DWN_Push lr = new SAP_LR_RECEIPT_DWN_Push();
                        // Only PROCESSLRHDRID is converted to an integer. The other columns are
                        // copied as strings.
                        lr.PROCESSLRHDRID = Db.ToInteger(dr["process_lr_hdr_id"]);
                        lr.BATCHID = Db.ToString(dr["BatchId"]);
                        lr.ZDEACODE = Db.ToString(dr["dealer_code"]);
                        lr.ZCLAIMNO = Db.ToString(dr["claim_no"]);
                        lr.ZSERNUM = Db.ToString(dr["chasis_no"]);
                        lr.ZTRANNAME = Db.ToString(dr["transport"]);
                        lr.ZNOOFCASE = Db.ToString(dr["no_of_cases"]);
                        lr.ZLRNUM = Db.ToString(dr["LRNUM"]);
                        lr.ZLRDATE = Db.ToString(dr["LRDate"]);
                        lr.VKORG = Db.ToString(dr["VKORG"]);
                        list.Add(lr);
                    }
                    // lc_ids is read from the column named wc_ids in the second table. It is left
                    // unchanged when the first table is empty.
                    lc_ids = Db.ToString(dataset.Tables[1].Rows[0]["wc_ids"]);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the list returned may be null or
                // partly filled.
                log.Error("Error in SAP.GetWarrantyClaimsForSAPPush", ex);
            }
            return list;
        }
        #endregion
    }
}
