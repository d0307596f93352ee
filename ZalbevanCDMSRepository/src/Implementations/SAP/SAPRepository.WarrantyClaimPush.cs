/*
 * Collects warranty claims and warranty tax invoices that are queued for a push, and writes the
 * push results back. It works against two databases: the main one through Db and a second one
 * through DbPf04. Each Get method runs a stored procedure, maps the rows of its first result set
 * into push records, and returns a comma-free-of-assumptions id string from the second result set
 * through its ref parameter. The Save methods take response records and the same kind of wc_ids
 * string, and pass both to update procedures as @claim_ids and a table-valued parameter. Where
 * both databases are involved, records are routed by DBFlag. Request logging and a dealer master
 * bulk upsert round out the file.
 */
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Collections.Generic;
using System.Data;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : ISAPRepository
    {
        /// <summary>
        /// Reads pending warranty claims from the main database and returns one flat record per row
        /// of the procedure's first result set. Returns null when the procedure gives no rows or
        /// when anything throws. On success it also overwrites wc_ids, so the caller must pass a
        /// real variable.
        /// </summary>
        public List<SAP_WarrantyClaim_Push_Record> GetWarrantyClaimsForSAPPush(ref string wc_ids)
        {
            // Stays null unless the first result set has at least one row, so callers must test
            // for null rather than for an empty list.
            List<SAP_WarrantyClaim_Push_Record> list = null;

            try
            {
                // No parameters are sent; the procedure decides by itself which claims are
                // pending. WebServiceTimeout is used as the command timeout instead of the
                // default.
                DataSet ds = Db.GetDataSet("usp_srv_get_warranty_claims_for_sap_push", null, Common.Common.WebServiceTimeout);

                // With zero rows in Tables[0], the method skips everything and wc_ids keeps
                // whatever value the caller passed in.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    list = new List<SAP_WarrantyClaim_Push_Record>();

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        SAP_WarrantyClaim_Push_Record warrantyClaimHdrRecord = new SAP_WarrantyClaim_Push_Record();
                        // Only ClaimId is converted to a number; every other field, including
                        // dates, quantities and amounts, is kept as the string form Db.ToString
                        // produces from the column value.
                        warrantyClaimHdrRecord.ClaimId = Db.ToInteger(dr["warranty_claim_hdr_id"]);
                        warrantyClaimHdrRecord.DealerType = Db.ToString(dr["dealer_type"]);
                        warrantyClaimHdrRecord.DealerCode = Db.ToString(dr["dealer_code"]);
                        warrantyClaimHdrRecord.SalesOrg = Db.ToString(dr["sales_org"]);
                        warrantyClaimHdrRecord.ClaimNo = Db.ToString(dr["claim_no"]);
                        warrantyClaimHdrRecord.SubmitDate = Db.ToString(dr["claim_date"]);
                        // Each column name must match the procedure output exactly. A missing
                        // column makes the DataRow indexer throw, which the catch below logs; the
                        // list returned then holds only the rows mapped before that point.
                        warrantyClaimHdrRecord.SerialNo = Db.ToString(dr["chasis_no"]);
                        warrantyClaimHdrRecord.AWDDDate = Db.ToString(dr["awdd_date"]);
                        warrantyClaimHdrRecord.JobcardNo = Db.ToString(dr["jobcard_no"]);
                        warrantyClaimHdrRecord.HrsOperated = Db.ToString(dr["hrs_operated"]);
                        warrantyClaimHdrRecord.RepairDate = Db.ToString(dr["repair_date"]);
                        warrantyClaimHdrRecord.FailureDate = Db.ToString(dr["failure_date"]);
                        warrantyClaimHdrRecord.DispatchNo = Db.ToString(dr["dispatch_no"]);
                        warrantyClaimHdrRecord.DispatchDate = Db.ToString(dr["dispatch_date"]);
                        warrantyClaimHdrRecord.HORejCode = Db.ToString(dr["ho_rej_code"]);
                        warrantyClaimHdrRecord.PartNo = Db.ToString(dr["part_no"]);
                        warrantyClaimHdrRecord.PartGroupCode = Db.ToString(dr["part_group"]);
                        warrantyClaimHdrRecord.PartQty = Db.ToString(dr["part_qty"]);
                        warrantyClaimHdrRecord.PartAmount = Db.ToString(dr["part_amt"]);
                        warrantyClaimHdrRecord.CauseCode = Db.ToString(dr["cause_code"]);
                        warrantyClaimHdrRecord.MakeCode = Db.ToString(dr["make_code"]);
                        warrantyClaimHdrRecord.AORejCode = Db.ToString(dr["ao_rej_code"]);
                        warrantyClaimHdrRecord.Transport = Db.ToString(dr["transport"]);
                        warrantyClaimHdrRecord.NoOfCases = Db.ToString(dr["no_of_cases"]);
                        warrantyClaimHdrRecord.ClaimType = Db.ToString(dr["claim_type"]);
                        warrantyClaimHdrRecord.TaxInvoiceNo = Db.ToString(dr["tax_invoice_no"]);
                        warrantyClaimHdrRecord.TaxInvoiceDate = Db.ToString(dr["tax_invoice_date"]);
                        warrantyClaimHdrRecord.Plant = Db.ToString(dr["plant_code"]);
                        warrantyClaimHdrRecord.ZZPrice = Db.ToString(dr["zz_price"]);
                        warrantyClaimHdrRecord.RateType = Db.ToString(dr["rate_type"]);
                        warrantyClaimHdrRecord.ZWSM = Db.ToString(dr["zwsm"]);
                        warrantyClaimHdrRecord.Field1 = Db.ToString(dr["field_1"]);
                        warrantyClaimHdrRecord.Field2 = Db.ToString(dr["field_2"]);
                        warrantyClaimHdrRecord.Field3 = Db.ToString(dr["field_3"]);
                        warrantyClaimHdrRecord.LRNUM = Db.ToString(dr["LRNUM"]);
                        warrantyClaimHdrRecord.Division = Db.ToString(dr["Division"]);
                        warrantyClaimHdrRecord.DBflag = Db.ToString(dr["DBflag"]);
                        list.Add(warrantyClaimHdrRecord);
                    }

                    // The id string is read from the first row of a second result set. If that set
                    // is absent, the exception is caught below: the already filled list is still
                    // returned but wc_ids is left unchanged.
                    wc_ids = Db.ToString(ds.Tables[1].Rows[0]["wc_ids"]);
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller sees either null or a partly
                // built list rather than an exception.
                log.Error("Error in SAP.GetWarrantyClaimsForSAPPush", ex);
            }

            return list;
        }


        /// <summary>
        /// Same flow and mapping as GetWarrantyClaimsForSAPPush, but the procedure is run on the
        /// DbPf04 database. The null, empty and exception behaviour is identical: null with wc_ids
        /// untouched when there are no rows.
        /// </summary>
        public List<SAP_WarrantyClaim_Push_Record> GetPF04WarrantyClaimsForSAPPush(ref string wc_ids)
        {
            List<SAP_WarrantyClaim_Push_Record> list = null;

            try
            {
                // Same procedure name as the main-database version, executed through DbPf04 with
                // the same timeout and no parameters.
                DataSet ds = DbPf04.GetDataSet("usp_srv_get_warranty_claims_for_sap_push", null, Common.Common.WebServiceTimeout);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    list = new List<SAP_WarrantyClaim_Push_Record>();

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        SAP_WarrantyClaim_Push_Record warrantyClaimHdrRecord = new SAP_WarrantyClaim_Push_Record();
                        warrantyClaimHdrRecord.ClaimId = Db.ToInteger(dr["warranty_claim_hdr_id"]);
                        warrantyClaimHdrRecord.DealerType = Db.ToString(dr["dealer_type"]);
                        warrantyClaimHdrRecord.DealerCode = Db.ToString(dr["dealer_code"]);
                        warrantyClaimHdrRecord.SalesOrg = Db.ToString(dr["sales_org"]);
                        warrantyClaimHdrRecord.ClaimNo = Db.ToString(dr["claim_no"]);
                        warrantyClaimHdrRecord.SubmitDate = Db.ToString(dr["claim_date"]);
                        warrantyClaimHdrRecord.SerialNo = Db.ToString(dr["chasis_no"]);
                        warrantyClaimHdrRecord.AWDDDate = Db.ToString(dr["awdd_date"]);
                        warrantyClaimHdrRecord.JobcardNo = Db.ToString(dr["jobcard_no"]);
                        warrantyClaimHdrRecord.HrsOperated = Db.ToString(dr["hrs_operated"]);
                        warrantyClaimHdrRecord.RepairDate = Db.ToString(dr["repair_date"]);
                        warrantyClaimHdrRecord.FailureDate = Db.ToString(dr["failure_date"]);
                        warrantyClaimHdrRecord.DispatchNo = Db.ToString(dr["dispatch_no"]);
                        warrantyClaimHdrRecord.DispatchDate = Db.ToString(dr["dispatch_date"]);
                        warrantyClaimHdrRecord.HORejCode = Db.ToString(dr["ho_rej_code"]);
                        warrantyClaimHdrRecord.PartNo = Db.ToString(dr["part_no"]);
                        warrantyClaimHdrRecord.PartGroupCode = Db.ToString(dr["part_group"]);
                        warrantyClaimHdrRecord.PartQty = Db.ToString(dr["part_qty"]);
                        warrantyClaimHdrRecord.PartAmount = Db.ToString(dr["part_amt"]);
                        warrantyClaimHdrRecord.CauseCode = Db.ToString(dr["cause_code"]);
                        warrantyClaimHdrRecord.MakeCode = Db.ToString(dr["make_code"]);
                        warrantyClaimHdrRecord.AORejCode = Db.ToString(dr["ao_rej_code"]);
                        warrantyClaimHdrRecord.Transport = Db.ToString(dr["transport"]);
                        warrantyClaimHdrRecord.NoOfCases = Db.ToString(dr["no_of_cases"]);
                        warrantyClaimHdrRecord.ClaimType = Db.ToString(dr["claim_type"]);
                        warrantyClaimHdrRecord.TaxInvoiceNo = Db.ToString(dr["tax_invoice_no"]);
                        warrantyClaimHdrRecord.TaxInvoiceDate = Db.ToString(dr["tax_invoice_date"]);
                        warrantyClaimHdrRecord.Plant = Db.ToString(dr["plant_code"]);
                        warrantyClaimHdrRecord.ZZPrice = Db.ToString(dr["zz_price"]);
                        warrantyClaimHdrRecord.RateType = Db.ToString(dr["rate_type"]);
                        warrantyClaimHdrRecord.ZWSM = Db.ToString(dr["zwsm"]);
                        warrantyClaimHdrRecord.Field1 = Db.ToString(dr["field_1"]);
                        warrantyClaimHdrRecord.Field2 = Db.ToString(dr["field_2"]);
                        warrantyClaimHdrRecord.Field3 = Db.ToString(dr["field_3"]);
                        warrantyClaimHdrRecord.LRNUM = Db.ToString(dr["LRNUM"]);
                        warrantyClaimHdrRecord.Division = Db.ToString(dr["Division"]);
                        warrantyClaimHdrRecord.DBflag = Db.ToString(dr["DBflag"]);
                        list.Add(warrantyClaimHdrRecord);
                    }

                    // Second result set of the DbPf04 call. It carries the ids for this database
                    // only and is what the caller should pair with the records returned here.
                    wc_ids = DbPf04.ToString(ds.Tables[1].Rows[0]["wc_ids"]);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed exactly as in the main-database version.
                log.Error("Error in SAP.GetWarrantyClaimsForSAPPush", ex);
            }

            return list;
        }

        /// <summary>
        /// Reads pending warranty tax invoices from the DbPf04 database. Returns null on no rows or
        /// on an exception, and sets wc_ids from the second result set only when rows were found.
        /// </summary>
        public List<SAP_WarrantyTaxInvoice_Push_Record> GetPF04WarrantyTaxInvoicesForSAPPush(ref string wc_ids)
        {
            List<SAP_WarrantyTaxInvoice_Push_Record> list = null;

            try
            {
                DataSet ds = DbPf04.GetDataSet("usp_srv_get_warranty_tax_invoices_for_sap_push", null, Common.Common.WebServiceTimeout);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    list = new List<SAP_WarrantyTaxInvoice_Push_Record>();

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        SAP_WarrantyTaxInvoice_Push_Record record = new SAP_WarrantyTaxInvoice_Push_Record();

                        // The source column is spelled clam_id and must stay that way to match the
                        // procedure output. ClaimId and TaxInvoiceId are the only numeric fields
                        // here.
                        record.ClaimId = DbPf04.ToInteger(dr["clam_id"]);
                        record.TaxInvoiceId = DbPf04.ToInteger(dr["tax_invoice_id"]);
                        record.SalesOrg = DbPf04.ToString(dr["sales_org"]);
                        record.DealerCode = DbPf04.ToString(dr["dealer_code"]);
                        record.RefNo = DbPf04.ToString(dr["ref_no"]);
                        record.AccDocNo = DbPf04.ToString(dr["acc_doc_no"]);
                        record.DocPostDate = DbPf04.ToString(dr["doc_post_date"]);
                        record.CrdtNoteNo = DbPf04.ToString(dr["credit_note_no"]);
                        record.CrdtNoteDate = DbPf04.ToString(dr["credit_note_date"]);
                        record.TaxInvoiceNo = DbPf04.ToString(dr["tax_invoice_no"]);
                        record.TaxInvoiceDate = DbPf04.ToString(dr["tax_invoice_date"]);
                        record.NewTaxInvoiceNo = DbPf04.ToString(dr["new_tax_invoice_no"]);
                        record.NewTaxInvoiceDate = DbPf04.ToString(dr["new_tax_invoice_date"]);
                        // This mapping also reads Division. The main-database version,
                        // GetWarrantyTaxInvoicesForSAPPush, does not, so its records leave
                        // Division unset.
                        record.Division = DbPf04.ToString(dr["Division"]);
                        record.DBFlag = DbPf04.ToString(dr["DBflag"]);

                        list.Add(record);
                    }

                    // As in the claim readers, a missing second result set is caught below and
                    // leaves wc_ids as passed in.
                    wc_ids = DbPf04.ToString(ds.Tables[1].Rows[0]["wc_ids"]);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.GetPF04WarrantyTaxInvoicesForSAPPush", ex);
            }

            return list;
        }

        /// <summary>
        /// Writes claim push responses back to both databases. Records whose DBFlag is exactly "PF"
        /// go to DbPf04; every other record goes to the main database. Both update procedures are
        /// called every time, and a result from DbPf04 takes priority in the return value. There is
        /// no try/catch, so database errors reach the caller.
        /// </summary>
        public int SaveWarrantyClaimPushResponse(SAP_WarrantyClaim_Response_Record[] list, string wc_ids)
        {
            int respnose_id = 0;
            int respnose_id_pf = 0;

            // Rows for the main database. Values are added by position, so the column order here
            // must stay in step with the order the table-valued parameter type expects.
            DataTable hCCDT = new DataTable();
            hCCDT.Columns.AddRange(new DataColumn[] {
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

            // Same column layout as hCCDT, filled only with records flagged "PF" and sent to
            // DbPf04.
            DataTable hCCDTPF = new DataTable();
            hCCDTPF.Columns.AddRange(new DataColumn[] {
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

            // A null list throws here, before either database is touched.
            foreach (SAP_WarrantyClaim_Response_Record record in list)
            {
                // This is an ordinal, case-sensitive comparison: "pf", " PF" or null all fall to
                // the main-database table.
                if (record.DBFlag == "PF")
                {
                    hCCDTPF.Rows.Add(record.ClaimId, record.MsgId, record.ZDEACode, record.ZClaimNo, record.Message,
                        record.Flag, record.Field1, record.Field2, record.Field3);
                }
                else
                {
                    // ClaimId goes into an int column; a value the DataTable cannot convert makes
                    // Rows.Add throw, and the whole call aborts before any update runs.
                    hCCDT.Rows.Add(record.ClaimId, record.MsgId, record.ZDEACode, record.ZClaimNo, record.Message,
                        record.Flag, record.Field1, record.Field2, record.Field3);
                }

            }


            DbParam[] DBPARAM = new DbParam[2];
            DBPARAM[0] = new DbParam("@claim_ids", wc_ids, SqlDbType.VarChar);
            DBPARAM[1] = new DbParam("@tbl_warranty_claim", hCCDT, SqlDbType.Structured);
            // This runs even when hCCDT has no rows, with the full wc_ids string; the procedure
            // then receives an empty table. respnose_id stays 0 if no result row comes back.
            DataSet ds = Db.GetDataSet("usp_srv_warranty_claim_hdr_sap_push_upd", DBPARAM);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                respnose_id = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }
            DbParam[] DBPARAM1 = new DbParam[2];
            DBPARAM1[0] = new DbParam("@claim_ids", wc_ids, SqlDbType.VarChar);
            DBPARAM1[1] = new DbParam("@tbl_warranty_claim", hCCDTPF, SqlDbType.Structured);
            // The same wc_ids string is sent to DbPf04 as well, together with only the "PF" rows.
            DataSet ds1 = DbPf04.GetDataSet("usp_srv_warranty_claim_hdr_sap_push_upd", DBPARAM1);
            if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
            {
                respnose_id_pf = DbPf04.ToInteger(ds1.Tables[0].Rows[0]["result"]);
            }
            // A positive DbPf04 result wins. For example, main returns 3 and DbPf04 returns 0, so
            // the method returns 3; if DbPf04 returns 5, it returns 5 whatever main returned.
            if (respnose_id_pf > 0)
            {
                return respnose_id_pf;
            }
            return respnose_id;


        }

        /// <summary>
        /// Writes price response records to the main database only, as a table-valued parameter
        /// plus the wc_ids string. It returns the procedure's "result" value, or 0 when no result
        /// row comes back. Errors are not caught.
        /// </summary>
        public int SaveWarrantyClaimResponse(MT_WarrantyClaim_Price_ResRecord[] list, string wc_ids)
        {
            int respnose_id = 0;
            int respnose_id_pf = 0;

            // SPART is declared as int. Each record's SPART must therefore convert to an integer,
            // otherwise Rows.Add throws. The other four columns are strings, and the order of the
            // columns must match the table type.
            DataTable hCCDT = new DataTable();
            hCCDT.Columns.AddRange(new DataColumn[] {
                  new DataColumn("SPART",typeof(int)),
                  new DataColumn("REFNO",typeof(string)),
                  new DataColumn("PARNR",typeof(string)),
                  new DataColumn("VKORG",typeof(string)),
                  new DataColumn("VTWEG",typeof(string))

            });

            foreach (MT_WarrantyClaim_Price_ResRecord record in list)
            {
                // Values are added by position, in the same order as the columns declared above.
                hCCDT.Rows.Add(record.SPART, record.REFNO, record.PARNR, record.VKORG, record.VTWEG);

            }


            DbParam[] DBPARAM = new DbParam[2];
            DBPARAM[0] = new DbParam("@claim_ids", wc_ids, SqlDbType.VarChar);
            DBPARAM[1] = new DbParam("@tbl_warranty_claim_responce", hCCDT, SqlDbType.Structured);
            // Every row goes to the main database here; nothing is routed by flag.
            DataSet ds = Db.GetDataSet("usp_srv_warranty_responce_claim_hdr_sap_push_upd", DBPARAM);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                respnose_id = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }
            
            if (respnose_id_pf > 0)
            {
                return respnose_id_pf;
            }
            return respnose_id;


        }


        /// <summary>
        /// Sends receipt rows to usp_srv_LR_invoice_hdr_sap_push_upd on the main database and
        /// returns its "result" value, or 0 when no row comes back. A null list throws at the
        /// foreach, and database errors reach the caller.
        /// </summary>
        public int UpdateLRInvoiceResponse(List<MT_ZZSD_FDDMS_WTY_LR_RECEIPT_DWN> list, string wc_ids)
        {
            int respnose_id = 0;
            int respnose_id_pf = 0;

            DataTable hCCDT = new DataTable();
            hCCDT.Columns.AddRange(new DataColumn[] {
                  new DataColumn("PROCESSLRHDRID",typeof(int)),
                  new DataColumn("ZDEACODE",typeof(string)),
                  new DataColumn("ZCLAIMNO",typeof(string))

            });

            // Each record becomes one row of PROCESSLRHDRID (int), ZDEACODE and ZCLAIMNO. A
            // PROCESSLRHDRID value that does not convert to int makes Rows.Add throw.
            foreach (MT_ZZSD_FDDMS_WTY_LR_RECEIPT_DWN record in list)
            {
                hCCDT.Rows.Add(record.PROCESSLRHDRID, record.ZDEACODE, record.ZCLAIMNO);

            }


            DbParam[] DBPARAM = new DbParam[2];
            DBPARAM[0] = new DbParam("@claim_ids", wc_ids, SqlDbType.VarChar);
            DBPARAM[1] = new DbParam("@tbl_LR_Invoice_responce", hCCDT, SqlDbType.Structured);
            // The table goes in as the @tbl_LR_Invoice_responce structured parameter, alongside
            // the caller's wc_ids string.
            DataSet ds = Db.GetDataSet("usp_srv_LR_invoice_hdr_sap_push_upd", DBPARAM);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                respnose_id = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }
            
            if (respnose_id_pf > 0)
            {
                return respnose_id_pf;
            }
            return respnose_id;


        }


        /// <summary>
        /// Main-database version of GetPF04WarrantyTaxInvoicesForSAPPush, with the same flow,
        /// return rules and ref behaviour, but read through Db.
        /// </summary>
        public List<SAP_WarrantyTaxInvoice_Push_Record> GetWarrantyTaxInvoicesForSAPPush(ref string wc_ids)
        {
            List<SAP_WarrantyTaxInvoice_Push_Record> list = null;

            try
            {
                DataSet ds = Db.GetDataSet("usp_srv_get_warranty_tax_invoices_for_sap_push", null, Common.Common.WebServiceTimeout);

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    list = new List<SAP_WarrantyTaxInvoice_Push_Record>();

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        SAP_WarrantyTaxInvoice_Push_Record record = new SAP_WarrantyTaxInvoice_Push_Record();

                        record.ClaimId = Db.ToInteger(dr["clam_id"]);
                        record.TaxInvoiceId = Db.ToInteger(dr["tax_invoice_id"]);
                        record.SalesOrg = Db.ToString(dr["sales_org"]);
                        record.DealerCode = Db.ToString(dr["dealer_code"]);
                        record.RefNo = Db.ToString(dr["ref_no"]);
                        record.AccDocNo = Db.ToString(dr["acc_doc_no"]);
                        record.DocPostDate = Db.ToString(dr["doc_post_date"]);
                        record.CrdtNoteNo = Db.ToString(dr["credit_note_no"]);
                        record.CrdtNoteDate = Db.ToString(dr["credit_note_date"]);
                        record.TaxInvoiceNo = Db.ToString(dr["tax_invoice_no"]);
                        record.TaxInvoiceDate = Db.ToString(dr["tax_invoice_date"]);
                        record.NewTaxInvoiceNo = Db.ToString(dr["new_tax_invoice_no"]);
                        record.NewTaxInvoiceDate = Db.ToString(dr["new_tax_invoice_date"]);
                        // The DBFlag column is copied so the matching response records can later
                        // be routed by SaveWarrantyTaxInvoicePushResponse.
                        record.DBFlag = Db.ToString(dr["DBflag"]);

                        list.Add(record);
                    }

                    // wc_ids is only overwritten here, after all rows have mapped, so a mapping
                    // failure leaves the caller's value untouched.
                    wc_ids = Db.ToString(ds.Tables[1].Rows[0]["wc_ids"]);
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, as in the other readers.
                log.Error("Error in SAP.GetWarrantyTaxInvoicesForSAPPush", ex);
            }

            return list;
        }

        /// <summary>
        /// Writes tax invoice push responses back, routing by DBFlag the same way
        /// SaveWarrantyClaimPushResponse does. "PF" rows go to DbPf04 and the rest to the main
        /// database. Both procedures always run, and a positive DbPf04 result is returned ahead of
        /// the main result.
        /// </summary>
        public int SaveWarrantyTaxInvoicePushResponse(SAP_WarrantyTaxInvoice_Response_Record[] list, string wc_ids)
        {
            int respnose_id = 0;
            int respnose_id_pf = 0;

            // Five positional columns, fewer than the claim response table. The order must match
            // the @tbl_warranty_tax_invoice type.
            DataTable hCCDT = new DataTable();
            hCCDT.Columns.AddRange(new DataColumn[] {
                  new DataColumn("claim_id",typeof(int)),
                  new DataColumn("sap_zdeacode",typeof(string)),
                  new DataColumn("sap_zclaimno",typeof(string)),
                  new DataColumn("sap_msg",typeof(string)),
                  new DataColumn("sap_flag",typeof(string))
            });

            DataTable hCCDTPF = new DataTable();
            hCCDTPF.Columns.AddRange(new DataColumn[] {
                  new DataColumn("claim_id",typeof(int)),
                  new DataColumn("sap_zdeacode",typeof(string)),
                  new DataColumn("sap_zclaimno",typeof(string)),
                  new DataColumn("sap_msg",typeof(string)),
                  new DataColumn("sap_flag",typeof(string))
            });


            foreach (SAP_WarrantyTaxInvoice_Response_Record record in list)
            {
                // Exact, case-sensitive match; any other DBFlag value, including null, sends the
                // record to the main database.
                if (record.DBFlag == "PF")
                {
                    hCCDTPF.Rows.Add(record.ClaimId, record.ZDEACode, record.ZClaimNo, record.Message, record.Flag);
                }
                else
                {
                    hCCDT.Rows.Add(record.ClaimId, record.ZDEACode, record.ZClaimNo, record.Message, record.Flag);
                }

            }


            DbParam[] DBPARAM = new DbParam[2];
            DBPARAM[0] = new DbParam("@claim_ids", wc_ids, SqlDbType.VarChar);
            DBPARAM[1] = new DbParam("@tbl_warranty_tax_invoice", hCCDT, SqlDbType.Structured);
            // Called even when hCCDT is empty. An exception here stops the method before the
            // DbPf04 update is attempted.
            DataSet ds = Db.GetDataSet("usp_srv_warranty_tax_invoice_sap_push_upd", DBPARAM);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                respnose_id = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }

            DbParam[] DBPARAM1 = new DbParam[2];
            DBPARAM1[0] = new DbParam("@claim_ids", wc_ids, SqlDbType.VarChar);
            DBPARAM1[1] = new DbParam("@tbl_warranty_tax_invoice", hCCDTPF, SqlDbType.Structured);
            // The DbPf04 update receives the same full wc_ids string as the main one, but only the
            // "PF" rows.
            DataSet ds1 = DbPf04.GetDataSet("usp_srv_warranty_tax_invoice_sap_push_upd", DBPARAM1);

            if (ds1 != null && ds1.Tables.Count > 0 && ds1.Tables[0].Rows.Count > 0)
            {
                respnose_id_pf = DbPf04.ToInteger(ds1.Tables[0].Rows[0]["result"]);
            }
            // Example: main returns 2 and DbPf04 returns 0, so the method returns 2. Main returns
            // 0 and DbPf04 returns 7, so it returns 7.
            if (respnose_id_pf > 0)
            {
                return respnose_id_pf;
            }
            return respnose_id;
        }

        /// <summary>
        /// Writes one request/response pair to the main database's log through a single
        /// insert-or-update procedure and returns the int that Db.Insert yields. log_id and context
        /// are passed through unchanged.
        /// </summary>
        public int SAPRequestLog(int log_id, string context, string request, string response)
        {
            DbParam[] DBPARAM = new DbParam[4];
            DBPARAM[0] = new DbParam("@log_id", log_id, SqlDbType.Int);
            DBPARAM[1] = new DbParam("@context", context, SqlDbType.VarChar);
            DBPARAM[2] = new DbParam("@request", request, SqlDbType.NVarChar);
            // Request and response go as NVarChar, so non-ASCII payload text is kept, while
            // context is VarChar.
            DBPARAM[3] = new DbParam("@response", response, SqlDbType.NVarChar);
            return Db.Insert("usp_sap_request_log_ins_upd", DBPARAM, true);
        }

        /// <summary>
        /// Same logging call as SAPRequestLog, sent to the DbPf04 database instead; a caller
        /// writing to both databases must call both methods.
        /// </summary>
        public int SAPRequestLogPf04(int log_id, string context, string request, string response)
        {
            DbParam[] DBPARAM = new DbParam[4];
            DBPARAM[0] = new DbParam("@log_id", log_id, SqlDbType.Int);
            DBPARAM[1] = new DbParam("@context", context, SqlDbType.VarChar);
            DBPARAM[2] = new DbParam("@request", request, SqlDbType.NVarChar);
            DBPARAM[3] = new DbParam("@response", response, SqlDbType.NVarChar);
            return DbPf04.Insert("usp_sap_request_log_ins_upd", DBPARAM, true);
        }

        /// <summary>
        /// Bulk-upserts dealer master records into the main database through a structured
        /// parameter. It returns whatever BulkInstert2 returns, and exceptions are not caught here.
        /// </summary>
        public int SaveDealerMaster(DealerMaster[] list)
        {
            // Twenty-eight positional columns; the order of the values added below must follow
            // this list exactly.
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[] {
                    new DataColumn("company_code",typeof(string)),
                    new DataColumn("name_1",typeof(string)),
                    new DataColumn("name_2",typeof(string)),
                    new DataColumn("customer_no",typeof(string)),
                    new DataColumn("sales_org",typeof(string)),
                    new DataColumn("dist_channel",typeof(string)),
                    new DataColumn("division",typeof(string)),
                    new DataColumn("sales_office",typeof(string)),
                    new DataColumn("street_2",typeof(string)),
                    new DataColumn("street",typeof(string)),
                    new DataColumn("city",typeof(string)),
                    new DataColumn("city_code",typeof(string)),
                    new DataColumn("state",typeof(string)),
                    new DataColumn("country_name",typeof(string)),
                    new DataColumn("mobile_no",typeof(string)),
                    new DataColumn("mobile_no_code",typeof(string)),
                    new DataColumn("email_address",typeof(string)),
                    new DataColumn("tax_no",typeof(string)),
                    new DataColumn("pan",typeof(string)),
                    new DataColumn("delivering_plant",typeof(string)),
                    new DataColumn("bill_to_party_code",typeof(string)),
                    new DataColumn("pay_to_party_code",typeof(string)),
                    new DataColumn("ship_to_party_code",typeof(string)),
                    new DataColumn("message_id",typeof(string)),
                    new DataColumn("status",typeof(string)),
                    new DataColumn("sales_district",typeof(string)),
                    new DataColumn("sales_district_description",typeof(string)),
                    new DataColumn("last_updated_date",typeof(DateTime))
                });

            foreach (DealerMaster dm in list)
            {
                DateTime lastUpdatedDateTime;

                // The parse result is ignored. When LastUpdatedDate is null or not in the
                // FullDateDB format, lastUpdatedDateTime is left as DateTime.MinValue and that
                // value is stored.
                DateTime.TryParseExact(dm.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out lastUpdatedDateTime);

                // The arguments map by position onto the columns above, for example NAME1 to
                // name_1 and PermanentAccountNumber to pan, so reordering either list shifts data
                // into the wrong columns.
                dt.Rows.Add(dm.CompanyCode, dm.NAME1, dm.NAME2, dm.CustomerNumber, dm.SalesOrganization, dm.DistributionChannel, dm.Division, dm.SalesOffice, dm.Street2, dm.Street, dm.City, dm.CityCode, dm.State, dm.CountryName, dm.MobileNumber, dm.MobileNumber_Code, dm.E_MailAddress, dm.TaxNumber, dm.PermanentAccountNumber, dm.DeliveringPlant, dm.Bill_To_Party_Code, dm.Pay_To_Party_Code, dm.Ship_To_Party_Code, dm.MessageId, dm.Status, dm.sales_district, dm.Sales_District_Description, lastUpdatedDateTime);
            }

            // Uses CmdTimeout here, not the WebServiceTimeout used by the readers.
            return Db.BulkInstert2("usp_sap_dealer_master_ins_upd", dt, "@tbl_dealer_master", Common.Common.CmdTimeout);
        }
    }
}
