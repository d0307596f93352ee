/*
 * Builds coupon invoice models from stored-procedure results and, when a row is marked eligible,
 * submits the invoice for electronic registration and merges the reply into the model.
 * GenerateInvoice reads the header and line rows for one invoice, assembles a RootInvRequest, gets
 * a token through GetTokenMaster, posts the JSON through EInvoiceApi and folds success, duplicate
 * and failure replies into one EInvoiceRespons. GetTokenMaster reuses a stored token unless its
 * row flags it expired; in that case it authenticates and stores the new token with UpdateToken.
 * The remaining methods list dealers pending registration and load learning, warranty and training
 * media, turning non-PDF paths into blob URLs.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.EInvoice;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;
using Zalbevan.CDMS.BusinessModel.ShowRoom;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Loads the coupon invoice for a dealer, company and user with the optional date and day
        /// filters, then registers it electronically if the procedure marks it eligible. The
        /// returned model is never null: with no data it comes back unfilled, and callers tell
        /// success from failure by whether Irn or errormsg is set.
        /// </summary>
        public CouponInvoiceModel GetCouponInvoiceDetails(int DealerId, int CompanyId, int UserId, DateTime? Date, int? day = 0)
        {
            DbParam[] dbParam = new DbParam[5];
            dbParam[0] = new DbParam("@user_id", UserId, SqlDbType.Int);
            dbParam[1] = new DbParam("@dealer_id", DealerId, SqlDbType.Int);
            dbParam[2] = new DbParam("@company_id", CompanyId, SqlDbType.Int);
            // Date is nullable and passed as is; day defaults to 0 when the caller omits it, but
            // an explicit null is also passed through unchanged.
            dbParam[3] = new DbParam("@Date", Date, SqlDbType.DateTime);
            dbParam[4] = new DbParam("@day", day, SqlDbType.Int);
            CouponInvoiceModel couponInvoiceModel = new CouponInvoiceModel();
            DataSet dataSet = Db.GetDataSet("usp_cpn_get_coupon_invoice_dtl", dbParam);
            // A null data set or one with no tables returns the blank model; an empty first table
            // does the same, because the loop body never runs.
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                // Every header row writes into the same model, so with several rows the last row's
                // values, eligibility and registration result are what the caller sees.
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    couponInvoiceModel.DealerName = Db.ToString(dataRow["name"]);
                    couponInvoiceModel.DealerCode = Db.ToString(dataRow["dealer_code"]);
                    couponInvoiceModel.Address = Db.ToString(dataRow["address1"]);
                    couponInvoiceModel.PinCode = Db.ToString(dataRow["pincode"]);
                    couponInvoiceModel.Mobile = Db.ToString(dataRow["mobile"]);
                    couponInvoiceModel.GSTNumber = Db.ToString(dataRow["gstnumber"]);
                    couponInvoiceModel.CityName = Db.ToString(dataRow["city_name"]);
                    couponInvoiceModel.Invoiceno = Db.ToString(dataRow["invoiceno"]);
                    couponInvoiceModel.invoicedate = Db.ToDateTime(dataRow["invoicedate"]);
                    couponInvoiceModel.DealerState = Db.ToString(dataRow["dealerstate"]);

                    couponInvoiceModel.is_eligible = Db.ToString(dataRow["is_eligible"]);

                    // The list is recreated for each header row and filled from the second result
                    // table, so it ends up holding that table's rows once, not once per header
                    // row.
                    couponInvoiceModel.CouponReportList = new List<CouponReportModel>();
                    foreach (DataRow dataRow2 in dataSet.Tables[1].Rows)
                    {
                        couponInvoiceModel.CouponReportList.Add(FillCouponInv(dataRow2));
                    }

                    // Only the exact string "Y" triggers registration; "y", "N" or an empty value
                    // leave the Irn and error fields untouched.
                    if (Db.ToString(dataRow["is_eligible"]) == "Y")
                    {
                        // "S" sends GenerateInvoice down its tax invoice branch. The dealer
                        // argument filters the invoice lookup, but the token is chosen by the
                        // dealer column of the invoice row that GenerateInvoice reads.
                        EInvoiceRespons EInvoiceRespons = GenerateInvoice(couponInvoiceModel.Invoiceno, "S", DealerId);
                        // An Irn that is neither empty nor null counts as success, and this
                        // includes a duplicate submission whose existing Irn GenerateInvoice
                        // recovered from the error reply.
                        if (EInvoiceRespons.Irn != "" && EInvoiceRespons.Irn != null)
                        {
                            couponInvoiceModel.Irn = EInvoiceRespons.Irn;
                            couponInvoiceModel.AckNo = EInvoiceRespons.AckNo;
                            couponInvoiceModel.AckDt = EInvoiceRespons.AckDt;
                            couponInvoiceModel.SignedInvoice = EInvoiceRespons.SignedInvoice;
                            couponInvoiceModel.SignedQRCode = EInvoiceRespons.SignedQRCode;
                            couponInvoiceModel.EwbNo = EInvoiceRespons.EwbNo;
                            couponInvoiceModel.EwbDt = EInvoiceRespons.EwbDt;
                            couponInvoiceModel.EwbValidTill = EInvoiceRespons.EwbValidTill;
                            couponInvoiceModel.Remarks = EInvoiceRespons.Remarks;
                            couponInvoiceModel.Status = EInvoiceRespons.Status;
                        }
                        else
                        {
                            // Without an Irn, the raw error JSON and the extracted message are
                            // copied. Both may be null when GenerateInvoice never reached the
                            // service, for example when there is no invoice row or no usable
                            // token.
                            couponInvoiceModel.errorjson = EInvoiceRespons.errorjson;
                            couponInvoiceModel.errormsg = EInvoiceRespons.errormsg;
                        }
                    }
                }
            }
            return couponInvoiceModel;
        }
        /// <summary>
        /// Follows the same flow as GetCouponInvoiceDetails but selects one invoice by number and
        /// dealer through a different procedure. It also fills the bill-to-party address, plant
        /// GST, plant state code and claim number.
        /// </summary>
        public CouponInvoiceModel GenerateEinvoiceFromHO(string invoiceNo, int dealerId)
        {
            DataSet dataSet = new DataSet();
            DbParam[] dbParam = new DbParam[2];
            dbParam[0] = new DbParam("@invoiceNo", invoiceNo, SqlDbType.VarChar);
            dbParam[1] = new DbParam("@dealer_id", dealerId, SqlDbType.Int);

            CouponInvoiceModel couponInvoiceModel = new CouponInvoiceModel();
            dataSet = Db.GetDataSet("usp_cpn_get_coupon_invoice_dtl_by_Id", dbParam);
                 
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    couponInvoiceModel.DealerName = Db.ToString(dataRow["name"]);
                    couponInvoiceModel.DealerCode = Db.ToString(dataRow["dealer_code"]);
                    couponInvoiceModel.Address = Db.ToString(dataRow["address1"]);
                    couponInvoiceModel.PinCode = Db.ToString(dataRow["pincode"]);
                    couponInvoiceModel.Mobile = Db.ToString(dataRow["mobile"]);
                    couponInvoiceModel.GSTNumber = Db.ToString(dataRow["gstnumber"]);
                    couponInvoiceModel.CityName = Db.ToString(dataRow["city_name"]);
                    couponInvoiceModel.Invoiceno = Db.ToString(dataRow["invoiceno"]);
                    couponInvoiceModel.invoicedate = Db.ToDateTime(dataRow["invoicedate"]);
                    couponInvoiceModel.DealerState = Db.ToString(dataRow["dealerstate"]);
                    couponInvoiceModel.is_eligible = Db.ToString(dataRow["is_eligible"]);

                    // These four columns come only from this procedure; the dealer-based lookup
                    // above leaves them unset on the model.
                    couponInvoiceModel.BillToParty = Db.ToString(dataRow["BillToPartyAddress"]);
                    couponInvoiceModel.BillToPartyGST= Db.ToString(dataRow["PlantGST"]);
                    couponInvoiceModel.PlantStateCode = Db.ToString(dataRow["PlantStateCode"]);
                    couponInvoiceModel.claimNo = Db.ToString(dataRow["claim_no"]);

                    couponInvoiceModel.CouponReportList = new List<CouponReportModel>();
                    foreach (DataRow dataRow2 in dataSet.Tables[1].Rows)
                    {
                        couponInvoiceModel.CouponReportList.Add(FillCouponInv(dataRow2));
                    }

                    if (Db.ToString(dataRow["is_eligible"]) == "Y")
                    {
                        // The invoice number re-read from the row, not the invoiceNo argument, is
                        // the one submitted for registration.
                        EInvoiceRespons EInvoiceRespons = GenerateInvoice(couponInvoiceModel.Invoiceno, "S", dealerId);
                        if (EInvoiceRespons.Irn != "" && EInvoiceRespons.Irn != null)
                        {
                            couponInvoiceModel.Irn = EInvoiceRespons.Irn;
                            couponInvoiceModel.AckNo = EInvoiceRespons.AckNo;
                            couponInvoiceModel.AckDt = EInvoiceRespons.AckDt;
                            couponInvoiceModel.SignedInvoice = EInvoiceRespons.SignedInvoice;
                            couponInvoiceModel.SignedQRCode = EInvoiceRespons.SignedQRCode;
                            couponInvoiceModel.EwbNo = EInvoiceRespons.EwbNo;
                            couponInvoiceModel.EwbDt = EInvoiceRespons.EwbDt;
                            couponInvoiceModel.EwbValidTill = EInvoiceRespons.EwbValidTill;
                            couponInvoiceModel.Remarks = EInvoiceRespons.Remarks;
                            couponInvoiceModel.Status = EInvoiceRespons.Status;

                        }
                        else
                        {
                            couponInvoiceModel.errorjson = EInvoiceRespons.errorjson;
                            couponInvoiceModel.errormsg = EInvoiceRespons.errormsg;
                        }
                    }
                }
            }
            return couponInvoiceModel;
        }
        /// <summary>
        /// Returns the dealers that the procedure reports as pending, with only DealerId filled on
        /// each Dealer. An empty list means no rows or no result set.
        /// </summary>
        public List<Dealer> GetPendingEinvoiceDealer()
        {
            try
            {
                List<Dealer> itemlist = new List<Dealer>();
                // The dealer filter sent to the procedure is always 0 here.
                DbParam[] dbParam = new DbParam[] { new DbParam("@DealerID", 0, SqlDbType.Int) };
                DataSet dataSet = Db.GetDataSet("[usp_cpn_GetPendingEinvoiceDealer]", dbParam);
                if (dataSet != null && dataSet.Tables.Count > 0)
                {

                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        Dealer item = new Dealer();
                         item.DealerId = Db.ToInteger(dataRow["adm_dealer_id"]);
                       
                        itemlist.Add(item);
                    }
                }
                return itemlist;
            }
            catch (Exception e)
            {
                // Any exception from the database call or mapping reaches the caller, unlike
                // GenerateInvoice, which logs and swallows its errors.
                throw e;
            }
        }
        /// <summary>
        /// Registers one invoice or credit note and returns the outcome. It never throws, because
        /// every exception is logged and the partly filled result is returned. The result carries
        /// Irn, acknowledgement and e-way bill fields on success, only Irn and acknowledgement on a
        /// duplicate reply, and errormsg and errorjson on a parsed failure. It carries nothing when
        /// no invoice row or no usable token is found.
        /// </summary>
        public EInvoiceRespons GenerateInvoice(string invoiceNo, string recordtype, int dealerId)
        {
            log.Info($"GENERATE E-Invoice: {invoiceNo}");

            // oInvoice is the only object returned; the response objects built below feed values
            // into it but are never returned themselves.
            EInvoiceRespons oInvoice = new EInvoiceRespons();
            try
            {

                int TaxInvoiceId = 0;
                int DealerID = 0;
                RootInvRequest rootInvRequest = new RootInvRequest();
                DataSet dataSet = new DataSet();
                DbParam[] dbParam = new DbParam[3];
                dbParam[0] = new DbParam("@invoice_no", Db.ToString(invoiceNo), SqlDbType.VarChar);
                dbParam[1] = new DbParam("@recordType", Db.ToString(recordtype), SqlDbType.VarChar);
                dbParam[2] = new DbParam("@adm_dealer_id", Db.ToInteger(dealerId), SqlDbType.Int);
                // Table 0 holds the header, and only its first row is read; table 1 holds the line
                // items.
                dataSet = Db.GetDataSet("usp_cpn_get_service_coupon_invoice_new_by_no", dbParam);
                // With no header row every step is skipped and the empty response is returned.
                if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    log.Info($"Fetch E-Invoice: {invoiceNo}");
                    var dr = dataSet.Tables[0].Rows[0];
                    TaxInvoiceId = Db.ToInteger(dr["tax_invoice_id"]);
                    // DealerID from the row, not the dealerId argument, later selects the token,
                    // so the two can differ.
                    DealerID = Db.ToInteger(dr["dealer_id"]);


                    rootInvRequest.Version = Db.ToString(dr["Version"]);

                    rootInvRequest.TranDtls.TaxSch = Db.ToString(dr["TaxSch"]);
                    rootInvRequest.TranDtls.RegRev = Db.ToBoolean(dr["RegRev"]);
                    rootInvRequest.TranDtls.IgstOnIntra = Db.ToBoolean(dr["IgstOnIntra"]);

                    // Only the exact "C" takes the credit note branch. Typ and SupTyp are read the
                    // same way in both branches, so just the number and date columns differ.
                    if (recordtype == "C")
                    {
                        rootInvRequest.DocDtls.Typ = Db.ToString(dr["Typ"]);
                        rootInvRequest.DocDtls.No = Db.ToString(dr["credit_note_no"]);
                        rootInvRequest.DocDtls.Dt = Db.ToString(dr["credit_note_date"]);
                        rootInvRequest.TranDtls.SupTyp = Db.ToString(dr["SupTyp"]);
                    }
                    else
                    {
                        rootInvRequest.DocDtls.Typ = Db.ToString(dr["Typ"]);
                        rootInvRequest.DocDtls.No = Db.ToString(dr["tax_invoice_no"]);
                        rootInvRequest.DocDtls.Dt = Db.ToString(dr["tax_invoice_date"]);
                        rootInvRequest.TranDtls.SupTyp = Db.ToString(dr["SupTyp"]);

                    
                    }

                    // Seller and buyer text fields turn an empty string into null, so the
                    // serialized request carries null rather than "" for missing values. Pin codes
                    // use 0 for a missing or non-positive value, so -5 and 0 both go out as 0.
                    rootInvRequest.SellerDtls.Gstin = (Db.ToString(dr["SellerDtlsGstin"]) != "" ? Db.ToString(dr["SellerDtlsGstin"]) : null);
                    rootInvRequest.SellerDtls.LglNm = (Db.ToString(dr["SellerDtlsLglNm"]) != "" ? Db.ToString(dr["SellerDtlsLglNm"]) : null);
                    rootInvRequest.SellerDtls.TrdNm = Db.ToString(dr["SellerDtlsTrdNm"]) != "" ? Db.ToString(dr["SellerDtlsTrdNm"]) : null;
                    rootInvRequest.SellerDtls.Addr1 = (Db.ToString(dr["SellerDtlsAddr1"]) != "" ? Db.ToString(dr["SellerDtlsAddr1"]) : null);
                    rootInvRequest.SellerDtls.Addr2 = Db.ToString(dr["SellerDtlsAddr2"]) != "" ? Db.ToString(dr["SellerDtlsAddr2"]) : null;
                    rootInvRequest.SellerDtls.Loc = Db.ToString(dr["SellerDtlsLoc"]) != "" ? Db.ToString(dr["SellerDtlsLoc"]) : null;
                    rootInvRequest.SellerDtls.Pin = Db.ToInteger(dr["SellerDtlsPin"]) > 0 ? Db.ToInteger(dr["SellerDtlsPin"]) : 0;
                    rootInvRequest.SellerDtls.Stcd = (Db.ToString(dr["SellerDtlsStcd"]) != "" ? Db.ToString(dr["SellerDtlsStcd"]) : null);
                    rootInvRequest.SellerDtls.Ph = Db.ToString(dr["SellerDtlsPh"]) != "" ? Db.ToString(dr["SellerDtlsPh"]) : null;
                    rootInvRequest.SellerDtls.Em = Db.ToString(dr["SellerDtlsEm"]) != "" ? Db.ToString(dr["SellerDtlsEm"]) : null;

                    
                    rootInvRequest.BuyerDtls.Gstin = (Db.ToString(dr["BuyerDtlsGstin"]) != "" ? Db.ToString(dr["BuyerDtlsGstin"]) : null );
                    rootInvRequest.BuyerDtls.LglNm = (Db.ToString(dr["BuyerDtlsLglNm"]) != "" ? Db.ToString(dr["BuyerDtlsLglNm"]) : null);
                    rootInvRequest.BuyerDtls.TrdNm = Db.ToString(dr["BuyerDtlsTrdNm"]) != "" ? Db.ToString(dr["BuyerDtlsTrdNm"]) : null;
                    rootInvRequest.BuyerDtls.Pos = (Db.ToString(dr["BuyerDtlsPos"]) != "" ? Db.ToString(dr["BuyerDtlsPos"]) : null);
                    rootInvRequest.BuyerDtls.Addr1 = (Db.ToString(dr["BuyerDtlsAddr1"]) != "" ? Db.ToString(dr["BuyerDtlsAddr1"]) : null);
                    rootInvRequest.BuyerDtls.Addr2 = Db.ToString(dr["BuyerDtlsAddr2"]) != "" ? Db.ToString(dr["BuyerDtlsAddr2"]) : null;
                    rootInvRequest.BuyerDtls.Loc = Db.ToString(dr["BuyerDtlsLoc"]) != "" ? Db.ToString(dr["BuyerDtlsLoc"]) : null;
                    rootInvRequest.BuyerDtls.Pin = Db.ToInteger(dr["BuyerDtlsPin"]) > 0 ? Db.ToInteger(dr["BuyerDtlsPin"]) : 0;
                    rootInvRequest.BuyerDtls.Stcd = (Db.ToString(dr["BuyerDtlsStcd"]) != "" ? Db.ToString(dr["BuyerDtlsStcd"]) : null);
                    rootInvRequest.BuyerDtls.Ph = Db.ToString(dr["BuyerDtlsPh"]) != "" ? Db.ToString(dr["BuyerDtlsPh"]) : null;
                    rootInvRequest.BuyerDtls.Em = Db.ToString(dr["BuyerDtlsEm"]) != "" ? Db.ToString(dr["BuyerDtlsEm"]) : null;

                    // Amounts other than the round-off are clamped at zero: a negative value from
                    // the database is sent as 0. The round-off keeps its sign, so -0.40 goes out as -0.40.
                    rootInvRequest.ValDtls.AssVal = Db.ToDouble(dr["ValDtlsAssVal"]) > 0 ? Db.ToDouble(dr["ValDtlsAssVal"]) : 0;
                    rootInvRequest.ValDtls.CgstVal = Db.ToDouble(dr["ValDtlsCgstVal"]) > 0 ? Db.ToDouble(dr["ValDtlsCgstVal"]) : 0;
                    rootInvRequest.ValDtls.SgstVal = Db.ToDouble(dr["ValDtlsSgstVal"]) > 0 ? Db.ToDouble(dr["ValDtlsSgstVal"]) : 0;
                    rootInvRequest.ValDtls.IgstVal = Db.ToDouble(dr["ValDtlsIgstVal"]) > 0 ? Db.ToDouble(dr["ValDtlsIgstVal"]) : 0;
                    rootInvRequest.ValDtls.CesVal = Db.ToDouble(dr["ValDtlsCesVal"]) > 0 ? Db.ToDouble(dr["ValDtlsCesVal"]) : 0;
                    rootInvRequest.ValDtls.StCesVal = Db.ToDouble(dr["ValDtlsStCesVal"]) > 0 ? Db.ToDouble(dr["ValDtlsStCesVal"]) : 0;
                    rootInvRequest.ValDtls.Discount = Db.ToDouble(dr["ValDtlsDiscount"]) > 0 ? Db.ToDouble(dr["ValDtlsDiscount"]) : 0;
                    rootInvRequest.ValDtls.OthChrg = Db.ToDouble(dr["ValDtlsOthChrg"]) > 0 ? Db.ToDouble(dr["ValDtlsOthChrg"]) : 0;
                    rootInvRequest.ValDtls.RndOffAmt = Db.ToDouble(dr["ValDtlsRndOffAmt"]);
                    rootInvRequest.ValDtls.TotInvVal = Db.ToDouble(dr["ValDtlsTotInvVal"]) > 0 ? Db.ToDouble(dr["ValDtlsTotInvVal"]) : 0;
                    rootInvRequest.ValDtls.TotInvValFc = Db.ToDouble(dr["ValDtlsTotInvValFc"]) > 0 ? Db.ToDouble(dr["ValDtlsTotInvValFc"]) : 0;
                    // These two are passed as raw strings, or null when empty, rather than as
                    // structured objects.
                    rootInvRequest.EwbDtls = Db.ToString(dr["EwbDtls"]) != "" ? Db.ToString(dr["EwbDtls"]) : null;
                    rootInvRequest.AddlDocDtls = Db.ToString(dr["AddlDocDtls"]) != "" ? Db.ToString(dr["AddlDocDtls"]) : null;

                    EInvoiceMaster eInvoiceMaster;

                    // Items are added only when a second table exists and has rows; otherwise
                    // nothing is added to ItemList here.
                    if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow dtRow in dataSet.Tables[1].Rows)
                        {
                            ItemList item = new ItemList();
                            item.ItemNo = Db.ToString(dtRow["part_no"]);
                            item.SlNo = Db.ToString(dtRow["SRNo"]);
                            item.PrdDesc = Db.ToString(dtRow["part_desc"]);
                            item.IsServc = Db.ToBoolean(dtRow["IsServc"]);
                            item.HsnCd = Db.ToString(dtRow["hsn_code"]);
                            // Line amounts are taken as the procedure computed them; nothing here
                            // recalculates totals or checks that item values add up to the header
                            // totals.
                            item.UnitPrice = Db.ToDouble(dtRow["rate"]);
                            item.TotAmt = Db.ToDouble(dtRow["taxable"]);
                            item.AssAmt = Db.ToDouble(dtRow["AssAmt"]);
                            item.GstRt = Db.ToDouble(dtRow["tax_percent"]);
                            item.TotItemVal = Db.ToDouble(dtRow["total"]);
                            item.Barcde = null;
                            item.Qty = Db.ToInteger(dtRow["Qty"]);
                            item.FreeQty = Db.ToDouble(dtRow["FreeQty"]);
                            item.Unit = Db.ToString(dtRow["Unit"]);
                            item.Discount = Db.ToDouble(dtRow["Discount"]);
                            item.PreTaxVal = Db.ToDouble(dtRow["PreTaxVal"]);
                            item.SgstAmt = Db.ToDouble(dtRow["SgstAmt"]);
                            item.CgstAmt = Db.ToDouble(dtRow["CgstAmt"]);
                            item.IgstAmt = Db.ToDouble(dtRow["IgstAmt"]);
                            item.CesRt = Db.ToDouble(dtRow["CesRt"]);
                            item.CesAmt = Db.ToDouble(dtRow["CesAmt"]);
                            item.StateCesRt = Db.ToInteger(dtRow["StateCesRt"]);
                            item.StateCesAmt = Db.ToInteger(dtRow["StateCesAmt"]);
                            item.StateCesNonAdvlAmt = Db.ToInteger(dtRow["StateCesNonAdvlAmt"]);
                            item.CesNonAdvlAmt = Db.ToDouble(dtRow["CesNonAdvlAmt"]);
                            item.OthChrg = Db.ToDouble(dtRow["OthChrg"]);
                            // The line reference, origin country, product serial, attribute and
                            // batch details are always sent as null, like the barcode above.
                            item.OrdLineRef = null;
                            item.OrgCntry = null;
                            item.PrdSlNo = null;
                            item.AttribDtls = null;
                            item.BchDtls = null;
                            rootInvRequest.ItemList.Add(item);
                        }
                    }

                    // The token is fetched only after the request is built; a failed
                    // authentication inside GetTokenMaster comes back as an empty token.
                    eInvoiceMaster = GetTokenMaster(DealerID);
                    // A null, empty or "NA" token skips the call entirely, leaving the response
                    // empty and without error text.
                    if (eInvoiceMaster.Token != "" && eInvoiceMaster.Token != null && eInvoiceMaster.Token != "NA")
                    {
                        EInvoiceRespons eInvoiceRespons = null;
                        // The request is serialized with JavaScriptSerializer, while replies are
                        // parsed with Json.NET below.
                        string contentJson = new JavaScriptSerializer().Serialize(rootInvRequest);
                        bool IsError = false;
                        string errormsg = string.Empty;
                        // EInvoiceApi reports failure through the ref flag and message; on
                        // failure, errormsg is treated below as a JSON error document.
                        string result = EInvoiceApi.EInvoiceService(eInvoiceMaster, contentJson, Common.Common.GenerateIRNURL, ref IsError, ref errormsg);
                        // The token value itself is not logged, but the request JSON is logged in
                        // full.
                        log.Info("Token E-Invoice: [present]");
                        log.Info($"json E-Invoice: {contentJson}");
                        if (!IsError)
                        {
                            // The reply is parsed twice: first as the RootEInvoiceRespons
                            // envelope, then its data member is turned back into text and parsed
                            // as EInvoiceRespons.
                            eInvoiceRespons = JsonConvert.DeserializeObject<EInvoiceRespons>(JsonConvert.DeserializeObject<RootEInvoiceRespons>(result).data.ToString());
                            eInvoiceRespons.TaxInvoiceId = TaxInvoiceId;
                            eInvoiceRespons.InvoiceType = recordtype;

                            // Only the registration fields are copied into oInvoice, so errormsg
                            // and errorjson stay unset on success.
                            oInvoice.Irn = eInvoiceRespons.Irn;
                            oInvoice.AckDt = eInvoiceRespons.AckDt;
                            oInvoice.AckNo = eInvoiceRespons.AckNo;
                            oInvoice.SignedInvoice = eInvoiceRespons.SignedInvoice;
                            oInvoice.SignedQRCode = eInvoiceRespons.SignedQRCode;
                            oInvoice.EwbNo = eInvoiceRespons.EwbNo;
                            oInvoice.EwbDt = eInvoiceRespons.EwbDt;
                            oInvoice.EwbValidTill = eInvoiceRespons.EwbValidTill;
                            oInvoice.Remarks = eInvoiceRespons.Remarks;
                            oInvoice.Status = eInvoiceRespons.Status;

                                log.Info($"sucess end E-Invoice: {"success"}");


                        }
                        else
                        {
                            log.Info($"failed E-Invoice message : {errormsg}");
                            // eInvoiceRespons1 collects the error text; its message reaches
                            // oInvoice only in the non-duplicate branch and in the inner catch.
                            EInvoiceRespons eInvoiceRespons1 = new EInvoiceRespons();
                            eInvoiceRespons1.errorjson = errormsg;
                            eInvoiceRespons1.TaxInvoiceId = TaxInvoiceId;
                            eInvoiceRespons1.InvoiceType = recordtype;
                            try
                            {

                            // If errormsg is not valid JSON or lacks the expected members, the
                            // deserialization or a later member access throws, and control moves
                            // to the inner catch.
                            MainError rootEInvoiceRespons = JsonConvert.DeserializeObject<MainError>(errormsg);
                            {
                                oInvoice.errorjson = errormsg;
                                // A detailed irperr block takes priority and its first detail's
                                // message is used; otherwise the top-level error message is used.
                                if (rootEInvoiceRespons.error.args.irperr != null)
                                {
                                    eInvoiceRespons1.errormsg = rootEInvoiceRespons.error.args.irperr.details[0].ErrorMessage;
                                }
                                else
                                {
                                    eInvoiceRespons1.errormsg = rootEInvoiceRespons.error.message;
                                }

                                // A "Duplicate IRN" reply means the invoice was registered before.
                                // The existing Irn, acknowledgement date and number are taken from
                                // the first info entry, so callers see it as a success.
                                if (eInvoiceRespons1.errormsg == "Duplicate IRN")
                                {

                                    // The earlier registration may arrive under Desc or InfoDesc,
                                    // and Desc is tried first. Only these three fields are
                                    // recovered, so the signed invoice, QR code and e-way bill
                                    // fields stay empty.
                                    if (rootEInvoiceRespons.error.args.irperr.info[0].Desc != null)
                                    {
                                        oInvoice.Irn = rootEInvoiceRespons.error.args.irperr.info[0].Desc.Irn;
                                        oInvoice.AckDt = Convert.ToString(rootEInvoiceRespons.error.args.irperr.info[0].Desc.AckDt);
                                        // If the acknowledgement number cannot be converted,
                                        // Convert.ToInt64 throws and control moves to the inner
                                        // catch.
                                        oInvoice.AckNo = Convert.ToInt64(rootEInvoiceRespons.error.args.irperr.info[0].Desc.AckNo);

                                    }
                                    else
                                    {
                                        oInvoice.Irn = rootEInvoiceRespons.error.args.irperr.info[0].InfoDesc.Irn;
                                        oInvoice.AckDt = Convert.ToString(rootEInvoiceRespons.error.args.irperr.info[0].InfoDesc.AckDt);
                                        oInvoice.AckNo = Convert.ToInt64(rootEInvoiceRespons.error.args.irperr.info[0].InfoDesc.AckNo);

                                    }
                                }
                                else
                                {
                                    // For any other error message, both the extracted text and the
                                    // raw JSON reach the caller.
                                    oInvoice.errormsg = eInvoiceRespons1.errormsg;
                                    oInvoice.errorjson = errormsg;
                                }
                            }
                            }
                            catch (Exception ee)
                            {
                                // After a parse failure the raw errormsg is still returned. The
                                // message field gets whatever text was extracted before the
                                // exception, which may be none.
                                log.Error($"Einvoice inner Error", ee);
                                oInvoice.errormsg = eInvoiceRespons1.errormsg;
                                oInvoice.errorjson = errormsg;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the database reads, mapping or service call ends here, and the
                // method still returns oInvoice with whatever it held.
                log.Error($"Einvoice Error", ex);
            }
            log.Info($"End E-Invoice: {invoiceNo}");
            return oInvoice;
        }
        /// <summary>
        /// Returns the credentials and token for a dealer's registration calls, refreshing the
        /// token first when the row flags it expired. With no row the master comes back unfilled. A
        /// failed refresh sets Token to an empty string, which GenerateInvoice treats as having no
        /// token.
        /// </summary>
        public EInvoiceMaster GetTokenMaster(int DealerID)
        {
            EInvoiceMaster oInvoice = new EInvoiceMaster();

            DataSet dataSet = new DataSet();
            DbParam[] dbParam = new DbParam[1];
            dbParam[0] = new DbParam("@adm_dealer_id", DealerID, SqlDbType.Int);
            dataSet = Db.GetDataSet("usp_einvoice_master_details", dbParam);
              
            // Only the first row of the first table is read.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                var dr = dataSet.Tables[0].Rows[0];


                oInvoice.MasterKey = Db.ToString(dr["MasterKey"]);
                oInvoice.GSPCode = Db.ToString(dr["GSPCode"]);
                oInvoice.IsTokenExpired = Db.ToString(dr["IsTokenExpired"]);
                oInvoice.DealerGSTIN = Db.ToString(dr["DealerGSTIN"]);
                oInvoice.DealerUser = Db.ToString(dr["DealerUser"]);
                oInvoice.DealerPassword = Db.ToString(dr["DealerPassword"]);
                oInvoice.Token = Db.ToString(dr["Token"]);

                // IsTokenExpired is a text flag, and only the exact "Y" triggers a refresh.
                if (oInvoice.IsTokenExpired == "Y")
                {
                    // The login values come from their own columns of the same row, separate from
                    // DealerUser and DealerPassword.
                    AuthRequest authRequest = new AuthRequest();
                    authRequest.handle = Db.ToString(dr["handle"]);
                    authRequest.password = Db.ToString(dr["password"]);
                    authRequest.handleType = Db.ToString(dr["HandelType"]);
                    authRequest.tokenDurationInMins = Db.ToString(dr["tokenDurationInMins"]);

                    string contentJson = new JavaScriptSerializer().Serialize(authRequest);
                    bool IsError = false;
                    string errormsg = string.Empty;
                    // The authentication call passes no master; the data member of the reply
                    // envelope carries the new token.
                    string result = EInvoiceApi.EInvoiceService(null, contentJson, Common.Common.AuthURL, ref IsError, ref errormsg);
                    if (!IsError)
                    {
                        Root root = JsonConvert.DeserializeObject<Root>(result);
                        oInvoice.Token = root.data.token;
                        // The fresh token is written back through UpdateToken as well as being
                        // returned on the master.
                        UpdateToken(root.data.token);
                    }
                    else
                    {
                        oInvoice.Token = "";
                    }
                }
            }
            return oInvoice;
        }
        /// <summary>
        /// Writes a refreshed token through usp_einvoice_update. Only the token is passed, and the
        /// return value is always 1, so it does not reflect the procedure's result.
        /// </summary>
        public int UpdateToken(string token)
        {
            DataSet dataSet = new DataSet();
            DbParam[] dbParam = new DbParam[1];
            dbParam[0] = new DbParam("@token", token, SqlDbType.NVarChar);
            dataSet = Db.GetDataSet("usp_einvoice_update", dbParam);

            return 1;
        }

        /// <summary>
        /// Lists learning media for a language and type. A path containing "pdf" is kept as stored;
        /// any other path is replaced by a blob URL built from the row's container and media URL.
        /// For example, "guide.pdf" stays as is while "intro.mp4" is replaced. An empty table
        /// yields an empty list, never null.
        /// </summary>
        public List<LearningVideos> GetLearningVideos(int langID, int typeID)
        {
            DbParam[] dbParam = new DbParam[2];
            dbParam[0] = new DbParam("@language_id", langID, SqlDbType.Int);
            dbParam[1] = new DbParam("@type_id", typeID, SqlDbType.Int);

            DataTable dataSet = Db.GetDataTable("usp_get_learning_video_urls_cdms", dbParam);
           List<LearningVideos> oLearningVideos = new List<LearningVideos>();
            if (dataSet != null && dataSet.Rows.Count > 0)
            {
                foreach (DataRow dr in dataSet.Rows)
                {
                     LearningVideos oLearningVideo = new LearningVideos();
                    oLearningVideo.name = Db.ToString(dr["name"]);
                    oLearningVideo.path = Db.ToString(dr["path"]);
                    oLearningVideo.azure_blob_media_url = Db.ToString(dr["azure_blob_media_url"]);
                    oLearningVideo.azure_container = Db.ToString(dr["azure_container"]);
                    // The test is a case-sensitive substring match anywhere in the path, so "PDF"
                    // does not match, while any path merely containing "pdf" does.
                    if (!oLearningVideo.path.Contains("pdf"))
                    {
                        oLearningVideo.path = Common.Common.BlobUrl(oLearningVideo.azure_container, oLearningVideo.azure_blob_media_url);

                          
                    }

                    oLearningVideos.Add(oLearningVideo);

                }
            }

            return oLearningVideos;
        }
        /// <summary>
        /// Uses the same mapping as GetLearningVideos but reads warranty policy entries from their
        /// own procedure.
        /// </summary>
        public List<LearningVideos> GetWarrantyPolicy(int langID, int typeID)
        {
            DbParam[] dbParam = new DbParam[2];
            dbParam[0] = new DbParam("@language_id", langID, SqlDbType.Int);
            dbParam[1] = new DbParam("@type_id", typeID, SqlDbType.Int);
            DataTable dataSet = Db.GetDataTable("usp_get_warranty_policy_cdms", dbParam);
            List<LearningVideos> oLearningVideos = new List<LearningVideos>();
            if (dataSet != null && dataSet.Rows.Count > 0)
            {
                foreach (DataRow dr in dataSet.Rows)
                {
                    LearningVideos oLearningVideo = new LearningVideos();
                    oLearningVideo.name = Db.ToString(dr["name"]);
                    oLearningVideo.path = Db.ToString(dr["path"]);
                    oLearningVideo.azure_blob_media_url = Db.ToString(dr["azure_blob_media_url"]);
                    oLearningVideo.azure_container = Db.ToString(dr["azure_container"]);
                    if (!oLearningVideo.path.Contains("pdf"))
                    {
                        oLearningVideo.path = Common.Common.BlobUrl(oLearningVideo.azure_container, oLearningVideo.azure_blob_media_url);


                    }
                    oLearningVideos.Add(oLearningVideo);
                }
            }

            return oLearningVideos;
        }
        /// <summary>
        /// Reads training media for a language through the shared training procedure with a fixed
        /// type value; path handling matches GetLearningVideos.
        /// </summary>
        public List<LearningVideos> GetTrainingVideos(int langID)
        {
            // The type string is passed verbatim as the procedure's @type filter.
            string mtype = "target 630";
            DbParam[] dbParam = new DbParam[2];
            dbParam[0] = new DbParam("@language_id", langID, SqlDbType.Int);
            dbParam[1] = new DbParam("@type", mtype, SqlDbType.VarChar);
            DataTable dataSet = Db.GetDataTable("usp_get_learning_video_urls_training", dbParam);
            List<LearningVideos> oLearningVideos = new List<LearningVideos>();
            if (dataSet != null && dataSet.Rows.Count > 0)
            {
                foreach (DataRow dr in dataSet.Rows)
                {
                    LearningVideos oLearningVideo = new LearningVideos();
                    oLearningVideo.name = Db.ToString(dr["name"]);
                    oLearningVideo.path = Db.ToString(dr["path"]);
                    oLearningVideo.azure_blob_media_url = Db.ToString(dr["azure_blob_media_url"]);
                    oLearningVideo.azure_container = Db.ToString(dr["azure_container"]);
                    if (!oLearningVideo.path.Contains("pdf"))
                    {
                        oLearningVideo.path = Common.Common.BlobUrl(oLearningVideo.azure_container, oLearningVideo.azure_blob_media_url);


                    }
                    oLearningVideos.Add(oLearningVideo);

                }
            }

            return oLearningVideos;
        }

        /// <summary>
        /// Uses the same procedure and mapping as GetTrainingVideos, differing only in the fixed
        /// type value it sends.
        /// </summary>
        public List<LearningVideos> GetShuttleVirtualVideos(int langID)
        {
            string mtype = "shuttle 963";
            DbParam[] dbParam = new DbParam[2];
            dbParam[0] = new DbParam("@language_id", langID, SqlDbType.Int);
            dbParam[1] = new DbParam("@type", mtype, SqlDbType.VarChar);
            DataTable dataSet = Db.GetDataTable("usp_get_learning_video_urls_training", dbParam);
            List<LearningVideos> oLearningVideos = new List<LearningVideos>();
            if (dataSet != null && dataSet.Rows.Count > 0)
            {
                foreach (DataRow dr in dataSet.Rows)
                {
                    LearningVideos oLearningVideo = new LearningVideos();
                    oLearningVideo.name = Db.ToString(dr["name"]);
                    oLearningVideo.path = Db.ToString(dr["path"]);
                    oLearningVideo.azure_blob_media_url = Db.ToString(dr["azure_blob_media_url"]);
                    oLearningVideo.azure_container = Db.ToString(dr["azure_container"]);
                    if (!oLearningVideo.path.Contains("pdf"))
                    {
                        oLearningVideo.path = Common.Common.BlobUrl(oLearningVideo.azure_container, oLearningVideo.azure_blob_media_url);


                    }
                    oLearningVideos.Add(oLearningVideo);

                }
            }

            return oLearningVideos;
        }
    }
}
