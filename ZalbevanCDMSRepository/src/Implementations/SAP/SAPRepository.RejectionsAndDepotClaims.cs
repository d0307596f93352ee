/*
 * Stores data received from SAP into the database by passing each batch as a table-valued
 * parameter to a stored procedure. Warranty rejections also drive e-invoice reporting: for each
 * tax document the first procedure returns, the invoice or credit note is read back, built into a
 * RootInvRequest and posted with the dealer's token, and the reply or error is stored through
 * AddEinvoiceIRN. GetDepotWarrantyClaimsForSAPPush and SaveDepotWarrantyClaimPushResponse work as
 * a pair: the first hands out a wc_ids string by ref, and the second must get that same string
 * back with SAP's responses. The AWD and tractor order methods each send one table and return the
 * first row's "result", or 0.
 */
using log4net;
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.EInvoice;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Routing;
using System.Web.Script.Serialization;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : ISAPRepository
    {
        /// <summary>
        /// Splits the rejections by DBFLAG, saves the non-"PF" rows through Db, reports each
        /// returned document to the e-invoice service, then bulk-inserts the "PF" rows through
        /// DbPf04. The return value is count2 when that bulk insert reports more than zero,
        /// otherwise 1. For example, 3 "PF" rows with BulkInstert2 returning 3 gives 3, and a batch
        /// with no "PF" rows usually gives 1. Only the error-JSON parse is guarded, so a failure in
        /// any database or service call reaches the caller.
        /// </summary>
        public int SaveWarrantyRejectionDownload(WarrantyRejectionDownload[] list)
        {
            // Set to 1 as soon as the first procedure returns, whatever that procedure returned.
            int count = 0;
            int count2 = 0;
            // Rows are added by position, so this column order must match both the Rows.Add calls
            // below and the table type behind @tbl_warranty_rejection.
            DataTable tblWarrantyRejection = new DataTable();
            tblWarrantyRejection.Columns.AddRange(new DataColumn[] {
                    new DataColumn("dealer_code",typeof(string)),
                    new DataColumn("claim_no",typeof(string)),
                    new DataColumn("part_no",typeof(string)),
                    new DataColumn("part_type",typeof(string)),
                    new DataColumn("v_rej_code",typeof(string)),
                    new DataColumn("rej_code",typeof(string)),
                    new DataColumn("field_1",typeof(string)),
                    new DataColumn("field_2",typeof(string)),
                    new DataColumn("field_3",typeof(string)),
                    new DataColumn("message_id",typeof(string)),
                    new DataColumn("status",typeof(string)),
                    new DataColumn("last_updated_date",typeof(DateTime)),
                    new DataColumn("tax_invoice_no",typeof(string)),
                    new DataColumn("tax_invoice_date",typeof(DateTime)),
                    new DataColumn("a_state",typeof(string)),
                });
            // Same layout as the first table because both tables go to the same procedure and
            // parameter name. This one holds only the "PF" rows.
            DataTable tblWarrantyRejection2 = new DataTable();
            tblWarrantyRejection2.Columns.AddRange(new DataColumn[] {
                    new DataColumn("dealer_code",typeof(string)),
                    new DataColumn("claim_no",typeof(string)),
                    new DataColumn("part_no",typeof(string)),
                    new DataColumn("part_type",typeof(string)),
                    new DataColumn("v_rej_code",typeof(string)),
                    new DataColumn("rej_code",typeof(string)),
                    new DataColumn("field_1",typeof(string)),
                    new DataColumn("field_2",typeof(string)),
                    new DataColumn("field_3",typeof(string)),
                    new DataColumn("message_id",typeof(string)),
                    new DataColumn("status",typeof(string)),
                    new DataColumn("last_updated_date",typeof(DateTime)),
                    new DataColumn("tax_invoice_no",typeof(string)),
                    new DataColumn("tax_invoice_date",typeof(DateTime)),
                    new DataColumn("a_state",typeof(string)),
                });
            foreach (WarrantyRejectionDownload a in list)
            {
                // The comparison is exact and case-sensitive, so "pf", "" or null all go to the
                // first table.
                if (a.DBFLAG == "PF")
                {
                    // part_type, field_1 to field_3, message_id and status are sent as empty
                    // strings. A null leaves last_updated_date at the column default.
                    tblWarrantyRejection2.Rows.Add(a.PARNR, a.REFNO, a.MATNR, "", a.V_REJCD, a.REJCD, "", "", "", "", "", null, a.CRD_TAX_INV_NO, a.CRD_TAX_INV_DT, a.ASTATE);
                }
                else
                {
                    tblWarrantyRejection.Rows.Add(a.PARNR, a.REFNO, a.MATNR, "", a.V_REJCD, a.REJCD, "", "", "", "", "", null, a.CRD_TAX_INV_NO, a.CRD_TAX_INV_DT, a.ASTATE);
                }
            }

            DbParam[] dbParams = new DbParam[1];
            // The table is sent even when no non-"PF" rows were added, so the procedure always
            // runs.
            dbParams[0] = new DbParam("@tbl_warranty_rejection", tblWarrantyRejection, SqlDbType.Structured);
            DataSet ds = Db.GetDataSet("usp_sap_en_warranty_rejection_ins_upd", dbParams);
            count = 1;
            // Each row returned names one tax document, by taxInvoiceId and recordType, to report.
            // With no rows, no e-invoice calls are made.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {               
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    
                    // "C" selects the credit note number and date columns, and any other value
                    // selects the tax invoice ones. The same value is passed to the lookup and
                    // copied onto the stored result.
                    string recordType = Db.ToString(item["recordType"]);
                    // The nested detail objects are written into field by field below, so this
                    // relies on the new object already holding them.
                    RootInvRequest requestobj = new RootInvRequest();

                    DbParam[] dbParamT = new DbParam[2];
                    dbParamT[0] = new DbParam("@invoice_id", Db.ToInteger(item["taxInvoiceId"]), SqlDbType.Int);
                    dbParamT[1] = new DbParam("@recordType", Db.ToString(item["recordType"]), SqlDbType.VarChar);
                    // Table 0 is read as the document header and table 1 as its item lines. A
                    // document with no header row is skipped, and nothing is stored for it.
                    DataSet dsCreditNote = Db.GetDataSet("usp_get_warranty_tax_invoice_new_by_id", dbParamT);
                    if (dsCreditNote != null && dsCreditNote.Tables.Count > 0 && dsCreditNote.Tables[0].Rows.Count > 0)
                    {
                        // Only the first header row is used, even if the procedure returns
                        // several.
                        DataRow eleTrnDtls = dsCreditNote.Tables[0].Rows[0];
                        requestobj.Version = Db.ToString(eleTrnDtls["Version"]);
                        requestobj.TranDtls.TaxSch = Db.ToString(eleTrnDtls["TaxSch"]);
                        requestobj.TranDtls.RegRev = Db.ToBoolean(eleTrnDtls["RegRev"]);
                        requestobj.TranDtls.IgstOnIntra = Db.ToBoolean(eleTrnDtls["IgstOnIntra"]);

                        // Typ and SupTyp come from the same columns in both branches. Only the
                        // document number and date columns differ.
                        if (recordType == "C")
                        {
                            requestobj.DocDtls.Typ = Db.ToString(eleTrnDtls["Typ"]);
                            requestobj.DocDtls.No = Db.ToString(eleTrnDtls["credit_note_no"]);
                            requestobj.DocDtls.Dt = Db.ToString(eleTrnDtls["credit_note_date"]);
                            requestobj.TranDtls.SupTyp = Db.ToString(eleTrnDtls["SupTyp"]);
                        }
                        else
                        {
                            requestobj.DocDtls.Typ = Db.ToString(eleTrnDtls["Typ"]);
                            requestobj.DocDtls.No = Db.ToString(eleTrnDtls["tax_invoice_no"]);
                            requestobj.DocDtls.Dt = Db.ToString(eleTrnDtls["tax_invoice_date"]);
                            requestobj.TranDtls.SupTyp = Db.ToString(eleTrnDtls["SupTyp"]);
                        }
                        // Optional text is sent as null rather than "", so the serialized request
                        // carries null for every blank column.
                        requestobj.SellerDtls.Gstin = Db.ToString(eleTrnDtls["SellerDtlsGstin"]) != "" ? Db.ToString(eleTrnDtls["SellerDtlsGstin"]) : null;
                        requestobj.SellerDtls.LglNm = Db.ToString(eleTrnDtls["SellerDtlsLglNm"]) != "" ? Db.ToString(eleTrnDtls["SellerDtlsLglNm"]) : null;
                        requestobj.SellerDtls.TrdNm = Db.ToString(eleTrnDtls["SellerDtlsTrdNm"]) != "" ? Db.ToString(eleTrnDtls["SellerDtlsTrdNm"]) : null;
                        requestobj.SellerDtls.Addr1 = Db.ToString(eleTrnDtls["SellerDtlsAddr1"]) != "" ? Db.ToString(eleTrnDtls["SellerDtlsAddr1"]) : null;
                        requestobj.SellerDtls.Addr2 = Db.ToString(eleTrnDtls["SellerDtlsAddr2"]) != "" ? Db.ToString(eleTrnDtls["SellerDtlsAddr2"]) : null;
                        requestobj.SellerDtls.Loc = Db.ToString(eleTrnDtls["SellerDtlsLoc"]) != "" ? Db.ToString(eleTrnDtls["SellerDtlsLoc"]) : null;
                        // A pin of zero or below is sent as 0.
                        requestobj.SellerDtls.Pin = Db.ToInteger(eleTrnDtls["SellerDtlsPin"]) > 0 ? Db.ToInteger(eleTrnDtls["SellerDtlsPin"]) : 0;
                        requestobj.SellerDtls.Stcd = Db.ToString(eleTrnDtls["SellerDtlsStcd"]) != "" ? Db.ToString(eleTrnDtls["SellerDtlsStcd"]) : null;
                        requestobj.SellerDtls.Ph = Db.ToString(eleTrnDtls["SellerDtlsPh"]) != "" ? Db.ToString(eleTrnDtls["SellerDtlsPh"]) : null;
                        requestobj.SellerDtls.Em = Db.ToString(eleTrnDtls["SellerDtlsEm"]) != "" ? Db.ToString(eleTrnDtls["SellerDtlsEm"]) : null;

                        requestobj.BuyerDtls.Gstin = Db.ToString(eleTrnDtls["BuyerDtlsGstin"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsGstin"]) : null;
                        requestobj.BuyerDtls.LglNm = Db.ToString(eleTrnDtls["BuyerDtlsLglNm"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsLglNm"]) : null;
                        requestobj.BuyerDtls.TrdNm = Db.ToString(eleTrnDtls["BuyerDtlsTrdNm"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsTrdNm"]) : null;
                        requestobj.BuyerDtls.Pos = Db.ToString(eleTrnDtls["BuyerDtlsPos"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsPos"]) : null;
                        requestobj.BuyerDtls.Addr1 = Db.ToString(eleTrnDtls["BuyerDtlsAddr1"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsAddr1"]) : null;
                        requestobj.BuyerDtls.Addr2 = Db.ToString(eleTrnDtls["BuyerDtlsAddr2"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsAddr2"]) : null;
                        requestobj.BuyerDtls.Loc = Db.ToString(eleTrnDtls["BuyerDtlsLoc"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsLoc"]) : null;
                        requestobj.BuyerDtls.Pin = Db.ToInteger(eleTrnDtls["BuyerDtlsPin"]) > 0 ? Db.ToInteger(eleTrnDtls["BuyerDtlsPin"]) : 0;
                        requestobj.BuyerDtls.Stcd = Db.ToString(eleTrnDtls["BuyerDtlsStcd"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsStcd"]) : null;
                        requestobj.BuyerDtls.Ph = Db.ToString(eleTrnDtls["BuyerDtlsPh"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsPh"]) : null;
                        requestobj.BuyerDtls.Em = Db.ToString(eleTrnDtls["BuyerDtlsEm"]) != "" ? Db.ToString(eleTrnDtls["BuyerDtlsEm"]) : null;

                        // Any amount other than the round-off is sent as 0 when it is zero or
                        // below. The round-off keeps its sign.
                        requestobj.ValDtls.AssVal = Db.ToDouble(eleTrnDtls["ValDtlsAssVal"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsAssVal"]) : 0;
                        requestobj.ValDtls.CgstVal = Db.ToDouble(eleTrnDtls["ValDtlsCgstVal"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsCgstVal"]) : 0;
                        requestobj.ValDtls.SgstVal = Db.ToDouble(eleTrnDtls["ValDtlsSgstVal"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsSgstVal"]) : 0;
                        requestobj.ValDtls.IgstVal = Db.ToDouble(eleTrnDtls["ValDtlsIgstVal"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsIgstVal"]) : 0;
                        requestobj.ValDtls.CesVal = Db.ToDouble(eleTrnDtls["ValDtlsCesVal"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsCesVal"]) : 0;
                        requestobj.ValDtls.StCesVal = Db.ToDouble(eleTrnDtls["ValDtlsStCesVal"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsStCesVal"]) : 0;
                        requestobj.ValDtls.Discount = Db.ToDouble(eleTrnDtls["ValDtlsDiscount"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsDiscount"]) : 0;
                        requestobj.ValDtls.OthChrg = Db.ToDouble(eleTrnDtls["ValDtlsOthChrg"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsOthChrg"]) : 0;
                        // For example, a round-off of -0.40 is sent as -0.40, while a discount of
                        // -5 is sent as 0.
                        requestobj.ValDtls.RndOffAmt = Db.ToDouble(eleTrnDtls["ValDtlsRndOffAmt"]);
                        requestobj.ValDtls.TotInvVal = Db.ToDouble(eleTrnDtls["ValDtlsTotInvVal"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsTotInvVal"]) : 0;
                        requestobj.ValDtls.TotInvValFc = Db.ToDouble(eleTrnDtls["ValDtlsTotInvValFc"]) > 0 ? Db.ToDouble(eleTrnDtls["ValDtlsTotInvValFc"]) : 0;
                        // Both are passed through as plain strings from their columns, or as null
                        // when blank.
                        requestobj.EwbDtls = Db.ToString(eleTrnDtls["EwbDtls"]) != "" ? Db.ToString(eleTrnDtls["EwbDtls"]) : null;
                        requestobj.AddlDocDtls = Db.ToString(eleTrnDtls["AddlDocDtls"]) != "" ? Db.ToString(eleTrnDtls["AddlDocDtls"]) : null;
                        // Item lines are optional. Without a second table, the request is sent
                        // with whatever ItemList already holds.
                        if (dsCreditNote.Tables.Count > 1 && dsCreditNote.Tables[1].Rows.Count > 0)
                        {


                            foreach (DataRow pitem in dsCreditNote.Tables[1].Rows)
                            {
                                ItemList eleItem = new ItemList();
                                eleItem.ItemNo = Db.ToString(pitem["part_no"]);
                                // The line serial number comes from the SRNo column, while ItemNo
                                // takes the part number.
                                eleItem.SlNo = Db.ToString(pitem["SRNo"]);
                                eleItem.PrdDesc = Db.ToString(pitem["part_desc"]);
                                eleItem.IsServc = Db.ToBoolean(pitem["IsServc"]);
                                eleItem.HsnCd = Db.ToString(pitem["hsn_code"]);
                                eleItem.UnitPrice = Db.ToDouble(pitem["rate"]);
                                eleItem.TotAmt = Db.ToDouble(pitem["taxable"]);
                                eleItem.AssAmt = Db.ToDouble(pitem["AssAmt"]);
                                eleItem.GstRt = Db.ToDouble(pitem["tax_percent"]);
                                eleItem.TotItemVal = Db.ToDouble(pitem["total"]);
                                // Barcode and the reference fields set to null at the end of the
                                // item are never filled from the database.
                                eleItem.Barcde = null;
                                // Qty is read as an integer, while FreeQty and the other amounts
                                // are read as doubles.
                                eleItem.Qty = Db.ToInteger(pitem["Qty"]);
                                eleItem.FreeQty = Db.ToDouble(pitem["FreeQty"]);
                                eleItem.Unit = Db.ToString(pitem["Unit"]);
                                eleItem.Discount = Db.ToDouble(pitem["Discount"]);
                                eleItem.PreTaxVal = Db.ToDouble(pitem["PreTaxVal"]);
                                eleItem.SgstAmt = Db.ToDouble(pitem["SgstAmt"]);
                                eleItem.CgstAmt = Db.ToDouble(pitem["CgstAmt"]);
                                eleItem.IgstAmt = Db.ToDouble(pitem["IgstAmt"]);
                                eleItem.CesRt = Db.ToDouble(pitem["CesRt"]);
                                eleItem.CesAmt = Db.ToDouble(pitem["CesAmt"]);
                                // The state cess rate and amounts are read as integers, unlike the
                                // central cess values beside them.
                                eleItem.StateCesRt = Db.ToInteger(pitem["StateCesRt"]);
                                eleItem.StateCesAmt = Db.ToInteger(pitem["StateCesAmt"]);
                                eleItem.StateCesNonAdvlAmt = Db.ToInteger(pitem["StateCesNonAdvlAmt"]);
                                eleItem.CesNonAdvlAmt = Db.ToDouble(pitem["CesNonAdvlAmt"]);
                                eleItem.OthChrg = Db.ToDouble(pitem["OthChrg"]);
                                eleItem.OrdLineRef = null;
                                eleItem.OrgCntry = null;
                                eleItem.PrdSlNo = null;
                                eleItem.AttribDtls = null;
                                eleItem.BchDtls = null;
                                requestobj.ItemList.Add(eleItem);
                            }
                        }

                        // The token is looked up for each document by its dealer_id, so documents
                        // in one batch can use different dealers' credentials.
                        EInvoiceMaster res = GetTokenMaster(Db.ToInteger(eleTrnDtls["dealer_id"]));
                        // A blank, null or "NA" token skips the document, and nothing is recorded
                        // for it through AddEinvoiceIRN.
                        if (res.Token != "" && res.Token != null && res.Token != "NA")
                        {
                            EInvoiceRespons obj = null;
                            // The request is serialized with JavaScriptSerializer, while the reply
                            // is read with Json.NET below.
                            string json = new JavaScriptSerializer().Serialize(requestobj);
                            bool is_error = false;
                            string error_message = string.Empty;
                            // The service reports failure through is_error and error_message by
                            // ref. The returned string is read only when is_error stays false.
                            string response = EInvoiceApi.EInvoiceService(res, json, Common.Common.GenerateIRNURL, ref is_error, ref error_message);

                            if (!is_error)
                            {
                                // The reply wraps the payload in a data property. data is turned
                                // back into a string and parsed a second time into
                                // EInvoiceRespons. recordType and taxInvoiceId are copied from the
                                // first procedure's row so the stored IRN is tied to its document.
                                obj = JsonConvert.DeserializeObject<EInvoiceRespons>(JsonConvert.DeserializeObject<RootEInvoiceRespons>(response).data.ToString());
                                obj.InvoiceType = Db.ToString(item["recordType"]);
                                obj.TaxInvoiceId = Db.ToInteger(item["taxInvoiceId"]);
                                AddEinvoiceIRN(obj);
                            }
                            else
                            {
                                // A failure is still stored: the raw error text goes into
                                // errorjson, together with the document id and type.
                                EInvoiceRespons obj1 = new EInvoiceRespons();
                                obj1.errorjson = error_message;
                                obj1.TaxInvoiceId = Db.ToInteger(item["taxInvoiceId"]);
                                obj1.InvoiceType = Db.ToString(item["recordType"]);

                                // If the error text is not in the expected shape, the empty catch
                                // leaves errormsg unset and the record is still saved below.
                                try
                                {
                                    MainError errobj = JsonConvert.DeserializeObject<MainError>(error_message);
                                    // Only the first error detail is kept.
                                    obj1.errormsg = errobj.error.args.irperr.details[0].ErrorMessage;
                                    // On this exact message, the IRN and acknowledgement from the
                                    // first info entry are copied, so the document still gets them
                                    // stored.
                                    if (obj1.errormsg == "Duplicate IRN")
                                    {
                                        obj1.Irn = errobj.error.args.irperr.info[0].InfoDesc.Irn;
                                        obj1.AckDt = Convert.ToString(errobj.error.args.irperr.info[0].InfoDesc.AckDt);
                                        // A non-numeric AckNo throws into the catch below, leaving
                                        // Irn and AckDt set but AckNo unset.
                                        obj1.AckNo = Convert.ToInt64(errobj.error.args.irperr.info[0].InfoDesc.AckNo);
                                    }
                                }
                                catch (Exception)
                                {

                                }
                                // Runs whether or not the error parse succeeded.
                                AddEinvoiceIRN(obj1);
                            }

                        }
                    }
                }
            }
            // Sends the "PF" rows to the same procedure and parameter through DbPf04, using
            // CmdTimeout. It runs after all e-invoice calls, even when the table is empty.
            count2 = DbPf04.BulkInstert2("usp_sap_en_warranty_rejection_ins_upd", tblWarrantyRejection2, "@tbl_warranty_rejection", Common.Common.CmdTimeout);
            // For example, count2 = 5 returns 5, while count2 = 0 falls back to count, which is 1
            // once the first procedure has returned.
            if (count2>0)
            {
                return count2;
            }
            return count;
        }

        /// <summary>
        /// Sends every coupon row in a single call and returns the first row's "result". It returns
        /// 0 when nothing comes back.
        /// </summary>
        public int SaveAwdDetails(FreeServiceCouponNew[] list)
        {
            int result = 0;
            DataTable tblAwdd = new DataTable();
            tblAwdd.Columns.AddRange(new DataColumn[] {
                    new DataColumn("v_id",typeof(int)),
                    new DataColumn("sap_msg_id",typeof(string)),
                    new DataColumn("sap_sernr",typeof(string)),
                    new DataColumn("sap_kunnr",typeof(string)),
                    new DataColumn("sap_matnr",typeof(string)),
                    new DataColumn("sap_qmart",typeof(string)),
                    new DataColumn("sap_msg",typeof(string)),
                    new DataColumn("sap_flag",typeof(string)),
                    new DataColumn("sap_field_1",typeof(string)),
                    new DataColumn("sap_field_2",typeof(string)),
                    new DataColumn("sap_field_3",typeof(string)),
                    new DataColumn("sap_Couponno",typeof(string)),
                    new DataColumn("sap_claim_no",typeof(string)),
                    new DataColumn("sap_error",typeof(string)),
                    new DataColumn("sap_enddate",typeof(string))
                });

            foreach (FreeServiceCouponNew item in list)
            {
                // v_id is always 0 and sap_msg_id is blank. item.Error fills both sap_msg and
                // sap_error, and Edate is kept as a string.
                tblAwdd.Rows.Add(0, "", item.Sernr, item.Kunnr, item.MATNR, item.Qmart, item.Error, "", "", "", "", item.Couponno, item.Claimno, item.Error, item.Edate);
            }

            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@tbl_awdd", tblAwdd, SqlDbType.Structured);
            DataSet ds = Db.GetDataSet("usp_mst_vehicle_sap_awd_details_push_upd", dbParams);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row of the first table is read. Any further rows are ignored.
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }

            return result;
        }

        /// <summary>
        /// Sends the tractor order statuses in one call and returns the first row's "result", or 0
        /// when no rows come back.
        /// </summary>
        public int SaveTractorOrderUpload(TractorOrderUpload[] list)
        {
            int result = 0;
            DataTable tblTractor = new DataTable();
            tblTractor.Columns.AddRange(new DataColumn[] {
                    new DataColumn("MessageID",typeof(string)),
                    new DataColumn("DealerCode",typeof(string)),
                    new DataColumn("OrderNo",typeof(string)),
                    new DataColumn("SAP_Sales_Order_No",typeof(string)),
                    new DataColumn("Message",typeof(string)),
                    new DataColumn("Status",typeof(string))
                });

            foreach (TractorOrderUpload item in list)
            {
                // Values follow the declared column order exactly, since Rows.Add fills columns by
                // position.
                tblTractor.Rows.Add(item.MessageID, item.DealerCode, item.OrderNo, item.SAP_Sales_Order_No, item.Message, item.Status);
            }

            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@tbl_tractor_order", tblTractor, SqlDbType.Structured);
            DataSet ds = Db.GetDataSet("usp_Purchase_order_tractor_push_upd", dbParams);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }

            return result;
        }

        /// <summary>
        /// Returns null, not an empty list, both when there is nothing to push and when an error
        /// occurs. Exceptions are logged and not rethrown. wc_ids is changed only when rows exist,
        /// and the caller must keep it to pass to SaveDepotWarrantyClaimPushResponse.
        /// </summary>
        public List<SAP_WarrantyClaim_Push_Record> GetDepotWarrantyClaimsForSAPPush(ref string wc_ids)
        {
            List<SAP_WarrantyClaim_Push_Record> result = null;

            try
            {
                // Takes no parameters and uses WebServiceTimeout rather than the default timeout.
                DataSet ds = Db.GetDataSet("usp_srv_get_depot_warranty_claims_for_sap_push", null, Common.Common.WebServiceTimeout);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    result = new List<SAP_WarrantyClaim_Push_Record>();

                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        SAP_WarrantyClaim_Push_Record obj = new SAP_WarrantyClaim_Push_Record();
                        // Apart from ClaimId, every field is read as a string, dates and amounts
                        // included, so their text form is whatever Db.ToString produces.
                        obj.ClaimId = Db.ToInteger(r["warranty_claim_hdr_id"]);
                        obj.DealerType = Db.ToString(r["dealer_type"]);
                        obj.DealerCode = Db.ToString(r["dealer_code"]);
                        obj.SalesOrg = Db.ToString(r["sales_org"]);
                        obj.ClaimNo = Db.ToString(r["claim_no"]);
                        obj.SubmitDate = Db.ToString(r["claim_date"]);
                        obj.SerialNo = Db.ToString(r["chasis_no"]);
                        obj.AWDDDate = Db.ToString(r["awdd_date"]);
                        obj.JobcardNo = Db.ToString(r["jobcard_no"]);
                        obj.HrsOperated = Db.ToString(r["hrs_operated"]);
                        obj.RepairDate = Db.ToString(r["repair_date"]);
                        obj.FailureDate = Db.ToString(r["failure_date"]);
                        obj.DispatchNo = Db.ToString(r["dispatch_no"]);
                        obj.DispatchDate = Db.ToString(r["dispatch_date"]);
                        obj.HORejCode = Db.ToString(r["ho_rej_code"]);
                        obj.PartNo = Db.ToString(r["part_no"]);
                        obj.PartGroupCode = Db.ToString(r["part_group"]);
                        obj.PartQty = Db.ToString(r["part_qty"]);
                        obj.PartAmount  = Db.ToString(r["part_amt"]);
                        obj.CauseCode = Db.ToString(r["cause_code"]);
                        obj.MakeCode = Db.ToString(r["make_code"]);
                        obj.AORejCode = Db.ToString(r["ao_rej_code"]);
                        obj.Transport = Db.ToString(r["transport"]);
                        obj.NoOfCases = Db.ToString(r["no_of_cases"]);
                        obj.ClaimType = Db.ToString(r["claim_type"]);
                        obj.TaxInvoiceNo = Db.ToString(r["tax_invoice_no"]);
                        obj.TaxInvoiceDate = Db.ToString(r["tax_invoice_date"]);
                        obj.Plant = Db.ToString(r["plant_code"]);
                        obj.ZZPrice = Db.ToString(r["zz_price"]);
                        obj.RateType = Db.ToString(r["rate_type"]);
                        obj.ZWSM = Db.ToString(r["zwsm"]);
                        obj.Field1 = Db.ToString(r["field_1"]);
                        obj.Field2 = Db.ToString(r["field_2"]);
                        obj.Field3 = Db.ToString(r["field_3"]);
                        obj.Division = Db.ToString(r["Division"]);
                        obj.LRNUM = Db.ToString(r["LRNUM"]);
                        result.Add(obj);
                    }

                    // wc_ids comes from the second table. If that table is missing, the exception
                    // is caught after result is filled, so the caller gets the list back with
                    // wc_ids unchanged.
                    wc_ids = Db.ToString(ds.Tables[1].Rows[0]["wc_ids"]);
                }
            }
            catch (Exception ex)
            {
                // Any failure ends here, and the method then returns whatever result holds at that
                // point.
                log.Error("Error in SAP.GetWarrantyClaimsForSAPPush", ex);
            }

            return result;
        }

        /// <summary>
        /// Sends SAP's response rows together with the wc_ids string from
        /// GetDepotWarrantyClaimsForSAPPush. It returns the first row's "result", or 0 when no rows
        /// come back.
        /// </summary>
        public int SaveDepotWarrantyClaimPushResponse(SAP_WarrantyClaim_Response_Record[] list, string wc_ids)
        {
            int result = 0;

            DataTable tblWarrantyClaim = new DataTable();
            tblWarrantyClaim.Columns.AddRange(new DataColumn[] {
                    new DataColumn("claim_id",typeof(int)),
                    new DataColumn("sap_msg_id",typeof(string)),
                    new DataColumn("sap_zdeacode",typeof(string)),
                    new DataColumn("sap_zclaimno",typeof(string)),
                    new DataColumn("sap_msg",typeof(string)),
                    new DataColumn("sap_flag",typeof(string)),
                    new DataColumn("sap_field_1",typeof(string)),
                    new DataColumn("sap_field_2",typeof(string)),
                    new DataColumn("sap_field_3",typeof(string))
                });

            foreach (SAP_WarrantyClaim_Response_Record item in list)
            {
                // The SAP response fields map by position onto the claim_id and sap_* columns
                // declared above.
                tblWarrantyClaim.Rows.Add(item.ClaimId, item.MsgId, item.ZDEACode, item.ZClaimNo, item.Message,
                                            item.Flag, item.Field1, item.Field2, item.Field3);
            }

            DbParam[] dbParams = new DbParam[2];
            // The id string is passed through unchanged as VarChar. This method does not check or
            // parse it.
            dbParams[0] = new DbParam("@claim_ids", wc_ids, SqlDbType.VarChar);
            dbParams[1] = new DbParam("@tbl_warranty_claim", tblWarrantyClaim, SqlDbType.Structured);
            DataSet ds = Db.GetDataSet("usp_srv_warranty_claim_hdr_sap_push_upd", dbParams);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }

            return result;
        }
    }
}
