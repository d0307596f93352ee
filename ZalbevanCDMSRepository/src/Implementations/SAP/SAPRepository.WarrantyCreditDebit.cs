/*
 * Saves a batch of SAP warranty credit/debit records into two databases and then emails each
 * affected dealer a summary. SaveWarrantyCreditDebit splits the input on DBFlag into two
 * DataTables with the same columns. It bulk-saves each table through its own connection, Db or
 * DbPf04, using the same stored procedure. For each side that reports a positive count, when the
 * email setting is "1", it passes that side's table back to usp_get_credit_debit_email_new. That
 * call returns dealers, credit details and rejection details, which are merged into HTML templates
 * and sent as up to two emails per dealer. The return value is the Db count when it is positive,
 * otherwise the DbPf04 count.
 */
#region References
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BM = Zalbevan.CDMS.BusinessModel;
#endregion

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : ISAPRepository
    {
        #region SAP

        /// <summary>
        /// This method is used to save warranty credit/debit details and send the related dealer emails
        /// </summary>
        /// <returns>Number of records saved</returns>
        public int SaveWarrantyCreditDebit(BM.SAP.WarrantyCreditDebit[] list)
        {
            // Count returned by the Db bulk save; it also decides whether the Db email pass runs
            // and whether it is the method's return value.
            int result = 0;
            // Count returned by the DbPf04 bulk save; it is returned only when result is not
            // positive.
            int result1 = 0;

            // Rows for Db, holding every record whose DBFlag is not "PF". Rows.Add fills columns
            // by position, so this column order must match the argument order at the Rows.Add
            // calls below. The same table is passed again as a structured parameter when the
            // emails are built.
            DataTable dtWCD = new DataTable();
            // All values are strings except last_updated_date, which is filled with the DateTime
            // parsed from each record's LastUpdatedDate.
            dtWCD.Columns.AddRange(new DataColumn[] {
                        new DataColumn("dealer_code", typeof(string)),
                        new DataColumn("crdt_note_no", typeof(string)),
                        new DataColumn("crdt_date", typeof(string)),
                        new DataColumn("claim_no", typeof(string)),
                        new DataColumn("claim_date", typeof(string)),
                        new DataColumn("tractor_sr_no", typeof(string)),
                        new DataColumn("acc_code", typeof(string)),
                        new DataColumn("amount", typeof(string)),
                        new DataColumn("credit_type", typeof(string)),
                        new DataColumn("item_code", typeof(string)),
                        new DataColumn("item_qty_hrs", typeof(string)),
                        new DataColumn("item_amount", typeof(string)),
                        new DataColumn("item_flag", typeof(string)),
                        new DataColumn("rej_code", typeof(string)),
                        new DataColumn("tax_invoice_no", typeof(string)),
                        new DataColumn("field_1", typeof(string)),
                        new DataColumn("field_2", typeof(string)),
                        new DataColumn("field_3", typeof(string)),
                        new DataColumn("message_id", typeof(string)),
                        new DataColumn("status", typeof(string)),
                        new DataColumn("last_updated_date", typeof(DateTime))
                });

            // Rows for DbPf04, holding only records whose DBFlag is exactly "PF". Its columns
            // repeat dtWCD's in the same order, because the same procedure and parameter name are
            // used for both connections.
            DataTable dtWCDPF04 = new DataTable();
            dtWCDPF04.Columns.AddRange(new DataColumn[] {
                        new DataColumn("dealer_code", typeof(string)),
                        new DataColumn("crdt_note_no", typeof(string)),
                        new DataColumn("crdt_date", typeof(string)),
                        new DataColumn("claim_no", typeof(string)),
                        new DataColumn("claim_date", typeof(string)),
                        new DataColumn("tractor_sr_no", typeof(string)),
                        new DataColumn("acc_code", typeof(string)),
                        new DataColumn("amount", typeof(string)),
                        new DataColumn("credit_type", typeof(string)),
                        new DataColumn("item_code", typeof(string)),
                        new DataColumn("item_qty_hrs", typeof(string)),
                        new DataColumn("item_amount", typeof(string)),
                        new DataColumn("item_flag", typeof(string)),
                        new DataColumn("rej_code", typeof(string)),
                        new DataColumn("tax_invoice_no", typeof(string)),
                        new DataColumn("field_1", typeof(string)),
                        new DataColumn("field_2", typeof(string)),
                        new DataColumn("field_3", typeof(string)),
                        new DataColumn("message_id", typeof(string)),
                        new DataColumn("status", typeof(string)),
                        new DataColumn("last_updated_date", typeof(DateTime))
                });

            // Declared once but assigned by TryParseExact on every pass, so no record carries over
            // an earlier record's date.
            DateTime dtTImestamp;
            // Each record lands in exactly one of the two tables. An empty array leaves both
            // tables empty, but both bulk saves are still called.
            foreach (var wcd in list)
            {
                // The parse result is ignored. If LastUpdatedDate does not match Common.FullDateDB
                // exactly, the out value is DateTime.MinValue and that is stored as
                // last_updated_date.
                DateTime.TryParseExact(wcd.LastUpdatedDate, new string[] { Common.Common.FullDateDB }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtTImestamp);
                // The comparison is exact and case-sensitive. "pf", null or any other value sends
                // the record to the Db table.
                if (wcd.DBFlag == "PF")
                {
                    // The 21 values follow the column order of dtWCDPF04. TAXINVNO fills
                    // tax_invoice_no, and AddField1 to AddField3 fill field_1 to field_3.
                    dtWCDPF04.Rows.Add(
                    wcd.DealerCode, wcd.CrdtNoteNo, wcd.CrdtDate, wcd.ClaimNo, wcd.ClaimDate, wcd.TractorSrNo, wcd.AccCode, wcd.Amount, wcd.CreditType, wcd.ItemCode, wcd.ItemQtyHrs, wcd.ItemAmount, wcd.ItemFlag, wcd.RejCode, wcd.TAXINVNO, wcd.AddField1, wcd.AddField2, wcd.AddField3, wcd.MessageId, wcd.Status, dtTImestamp);
                }
                else
                {
                    // Uses the same value order as the PF branch, so both tables hold identically
                    // shaped rows.
                    dtWCD.Rows.Add(
                    wcd.DealerCode, wcd.CrdtNoteNo, wcd.CrdtDate, wcd.ClaimNo, wcd.ClaimDate, wcd.TractorSrNo, wcd.AccCode, wcd.Amount, wcd.CreditType, wcd.ItemCode, wcd.ItemQtyHrs, wcd.ItemAmount, wcd.ItemFlag, wcd.RejCode, wcd.TAXINVNO, wcd.AddField1, wcd.AddField2, wcd.AddField3, wcd.MessageId, wcd.Status, dtTImestamp);
                }

            }
            // The Db save runs first and its count gates the first email pass. An empty dtWCD is
            // still sent.
            result = Db.BulkInstert2("usp_sap_warranty_credit_debit_ins_upd", dtWCD, "@tbl_warranty_credit_debit", Common.Common.CmdTimeout);

            // Same procedure and parameter name, but through the DbPf04 connection with only the
            // "PF" rows.
            result1 = DbPf04.BulkInstert2("usp_sap_warranty_credit_debit_ins_upd", dtWCDPF04, "@tbl_warranty_credit_debit", Common.Common.CmdTimeout);

            // Emails go out only when the Db save reported at least one row and the setting is the
            // exact string "1".
            if (result > 0 && Common.Common.SendCreditDebitEmail == "1")
            {
                // The template strings are filled by EmailUtility.GetHtmlContent for each dealer.
                // debitRow holds the joined table rows before they go into a body.
                string htmlBodyCredit = "";
                string htmlRowsCredit = "";
                string htmlBodyRejected = "";
                string htmlRowsRejected = "";
                string debitRow = "";
                // Collects the detail rows from the result set so they can be filtered per dealer
                // below.
                BM.SAP.CreditDebitMain objCreditDebitMain = new BM.SAP.CreditDebitMain();
                #region CreatingSQLParameter
                // The only parameter is the same dtWCD that was just saved. This lets the
                // procedure look up the dealers and details for exactly this batch.
                DbParam[] Params = new DbParam[1];
                // SqlDbType.Structured sends the DataTable as a table-valued parameter, which SQL
                // Server matches to the table type by column position.
                Params[0] = new DbParam("@tbl_warranty_credit_debit", dtWCD, SqlDbType.Structured);
                // The result set is read by index: table 0 is one row per dealer to email, table 1
                // is credit details, and table 2 is rejection details.
                DataSet ds = Db.GetDataSet("usp_get_credit_debit_email_new", Params);
                // Without at least one dealer row, no details are read and no email is sent, even
                // if tables 1 and 2 have rows.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Credit detail rows are loaded once into objCreditDebitMain. Each dealer pass
                    // below then filters them by DealerCode.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            BM.SAP.CreditDebitDetails objCreditDebitDetails = new BM.SAP.CreditDebitDetails();
                            // Every field is read by column name through Db's conversion helpers,
                            // so the procedure must return these exact column names.
                            objCreditDebitDetails.ClaimNo = Db.ToString(row["ClaimNo"]);
                            objCreditDebitDetails.ChasisNo = Db.ToString(row["ChasisNo"]);
                            objCreditDebitDetails.ClaimDate = Db.ToString(row["ClaimDate"]);
                            objCreditDebitDetails.LrNo = Db.ToString(row["LrNo"]);
                            objCreditDebitDetails.LrDate = Db.ToString(row["LrDate"]);
                            // The two amounts are read as decimals so they print with their stored
                            // precision in the email.
                            objCreditDebitDetails.ClaimAmount = Db.ToDecimal(row["ClaimAmount"]);
                            objCreditDebitDetails.CreditNote = Db.ToString(row["CreditNote"]);
                            objCreditDebitDetails.CreditDate = Db.ToString(row["CreditDate"]);
                            objCreditDebitDetails.ApprovedAmount = Db.ToDecimal(row["ApprovedAmount"]);
                            objCreditDebitDetails.DealerCode = Db.ToString(row["DealerCode"]);
                            objCreditDebitMain.lstCreditDebitDetails.Add(objCreditDebitDetails);
                        }
                    }

                    // Rejection rows are loaded the same way. Several rows can share a ClaimNo,
                    // one per rejected part.
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[2].Rows)
                        {
                            BM.SAP.DebitRejectionDetails objDebitRejectionDetails = new BM.SAP.DebitRejectionDetails();
                            objDebitRejectionDetails.ClaimNo = Db.ToString(row["ClaimNo"]);
                            objDebitRejectionDetails.PartNo = Db.ToString(row["PartNo"]);
                            objDebitRejectionDetails.PartDescription = Db.ToString(row["PartDescription"]);
                            objDebitRejectionDetails.ClaimAmount = Db.ToDecimal(row["ClaimAmount"]);
                            // The DebitNote and DebitDate columns are stored in the CreditNote and
                            // CreditDate properties of the rejection object.
                            objDebitRejectionDetails.CreditNote = Db.ToString(row["DebitNote"]);
                            objDebitRejectionDetails.CreditDate = Db.ToString(row["DebitDate"]);
                            objDebitRejectionDetails.RejectedAmount = Db.ToDecimal(row["RejectedAmount"]);
                            objDebitRejectionDetails.FinalAmount = Db.ToDecimal(row["FinalAmount"]);
                            objDebitRejectionDetails.AdditionalInfo = Db.ToString(row["AdditionalInfo"]);
                            objDebitRejectionDetails.RejectedCode = Db.ToString(row["RejectedCode"]);
                            objDebitRejectionDetails.RejectedReason = Db.ToString(row["RejectedReason"]);
                            objDebitRejectionDetails.DealerCode = Db.ToString(row["DealerCode"]);
                            objCreditDebitMain.lstDebitRejectionDetails.Add(objDebitRejectionDetails);
                        }
                    }

                    // One pass per dealer row. A dealer gets the credit email only if it has
                    // credit rows, and the rejection email only if it has rejection rows, so it
                    // can receive zero, one or two emails.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Both template pairs are passed by ref at the start of every dealer pass,
                        // before that dealer's [DealerName] and row placeholders are replaced in
                        // the bodies below.
                        EmailUtility.GetHtmlContent(ref htmlBodyCredit, ref htmlRowsCredit, "CreditDebit");
                        EmailUtility.GetHtmlContent(ref htmlBodyRejected, ref htmlRowsRejected, "Rejection");

                        // Holds the dealer's address, the CC addresses, the sender account
                        // credentials and the two subject lines from table 0.
                        BM.SAP.CreditDebitEmail objCreditDebitEmail = new BM.SAP.CreditDebitEmail();
                        objCreditDebitEmail.DealerCode = Db.ToString(row["DealerCode"]);
                        objCreditDebitEmail.DealerEmail = Db.ToString(row["Email"]);
                        objCreditDebitEmail.Name = Db.ToString(row["Name"]);
                        objCreditDebitEmail.Password = Db.ToString(row["EmailPassword"]);
                        objCreditDebitEmail.UserName = Db.ToString(row["EmailUser"]);
                        objCreditDebitEmail.EmailFrom = Db.ToString(row["EmailFrom"]);
                        objCreditDebitEmail.Subject = Db.ToString(row["SubjectHeading"]);
                        objCreditDebitEmail.SubjectDebit = Db.ToString(row["SubjectHeadingDebit"]);
                        objCreditDebitEmail.CCMEmail = Db.ToString(row["CCMEmail"]);
                        objCreditDebitEmail.SCCMEmail = Db.ToString(row["SCCMEmail"]);
                        objCreditDebitMain.lstCreditDebitEmail.Add(objCreditDebitEmail);

                        // This is an exact, case-sensitive string match on DealerCode. Credit rows
                        // whose dealer code is not listed in table 0 are never emailed.
                        List<BM.SAP.CreditDebitDetails> lstMatchedDealer = objCreditDebitMain.lstCreditDebitDetails.Where(x => x.DealerCode == objCreditDebitEmail.DealerCode.ToString()).ToList();

                        if (lstMatchedDealer != null && lstMatchedDealer.Any())
                        {
                            // [SrNo] starts at 1 for each dealer and counts only that dealer's
                            // rows.
                            int count = 1;
                            var tr = new StringBuilder();
                            foreach (BM.SAP.CreditDebitDetails objMatchedDealer in lstMatchedDealer)
                            {
                                // Each credit row becomes a fresh copy of the row template with
                                // its placeholders replaced. The two amounts use decimal.ToString
                                // under the current culture.
                                tr.Append(htmlRowsCredit.Replace("[SrNo]", count.ToString()).Replace("[ClaimNo]", objMatchedDealer.ClaimNo).Replace("[ClaimDate]", objMatchedDealer.ClaimDate).Replace("[ChasisNo]", objMatchedDealer.ChasisNo).Replace("[LrDate]", objMatchedDealer.LrDate).Replace("[CreditNoteNo]", objMatchedDealer.CreditNote).Replace("[CreditNoteDate]", objMatchedDealer.CreditDate).Replace("[AmountApproved]", objMatchedDealer.ApprovedAmount.ToString()).Replace("[AmountClaimed]", objMatchedDealer.ClaimAmount.ToString()));
                                count++;
                            }
                            debitRow = "";
                            debitRow = tr.ToString();

                            // The dealer's name and the joined rows go into the credit body. That
                            // body is then sent with the credit subject, SubjectHeading.
                            htmlBodyCredit = htmlBodyCredit.Replace("[DealerName]", objCreditDebitEmail.Name);
                            htmlBodyCredit = htmlBodyCredit.Replace("[sap_credit_tr]", debitRow);
                            // Sends to the dealer's address, CCMEmail and SCCMEmail, using the
                            // sender account returned for this dealer.
                            EmailUtility.SendSapEmail(objCreditDebitEmail.DealerEmail, objCreditDebitEmail.CCMEmail, objCreditDebitEmail.SCCMEmail, objCreditDebitEmail.EmailFrom, objCreditDebitEmail.UserName, objCreditDebitEmail.Password, objCreditDebitEmail.Subject, htmlBodyCredit);
                        }

                        // Uses the same exact dealer filter, applied to the rejection rows.
                        List<BM.SAP.DebitRejectionDetails> lstMatchedDealer1 = objCreditDebitMain.lstDebitRejectionDetails.Where(x => x.DealerCode == objCreditDebitEmail.DealerCode.ToString()).ToList();

                        if (lstMatchedDealer1 != null && lstMatchedDealer1.Any())
                        {
                            int count = 1;
                            // Remembers the last ClaimNo whose totals were computed. Totals are
                            // shown once per run of rows with the same claim, not on every row.
                            string claimNo = "";
                            var tr = new StringBuilder();
                            foreach (BM.SAP.DebitRejectionDetails row1 in lstMatchedDealer1)
                            {
                                // The three amounts are reset to 0 on every row. Rows after the
                                // first of a claim therefore print 0 for ClaimAmount and
                                // FinalAmount.
                                string claim__No = row1.ClaimNo;
                                decimal amt = 0;
                                decimal amt1 = 0;
                                decimal finalAmt1 = 0;
                                // Totals are computed when the claim differs from the previous
                                // row's. If the same claim appears again after a different claim,
                                // its totals are computed and printed again.
                                if (claimNo != claim__No)
                                {
                                    // Collects all of this dealer's rejection rows for the claim,
                                    // whether or not they are adjacent, so the sum covers every
                                    // rejected part of that claim.
                                    List<BM.SAP.DebitRejectionDetails> lstMatchedClaimNo = lstMatchedDealer1.Where(x => x.ClaimNo == row1.ClaimNo).ToList();
                                    foreach (BM.SAP.DebitRejectionDetails row2 in lstMatchedClaimNo)
                                    {
                                        // Example: claim C1 with rejected parts of 200 and 50
                                        // gives amt 250, and claimNo becomes C1.
                                        amt += row2.RejectedAmount;
                                        claimNo = row2.ClaimNo;
                                    }
                                    // The list always contains row1 itself, so FirstOrDefault is
                                    // not null. The claim amount comes from the first matching
                                    // row.
                                    finalAmt1 = lstMatchedClaimNo.FirstOrDefault().ClaimAmount;
                                    // With ClaimAmount 1000 and rejections 200 and 50, the first
                                    // C1 row shows 1000 and a final amount of 750. The second C1
                                    // row shows 0 and 0 but still shows its own rejected amount of
                                    // 50.
                                    amt1 = finalAmt1 - amt;
                                }
                                // Each rejected part gets its own table row. [ClaimAmount] and
                                // [FinalAmount] come from the per-claim totals above, not from the
                                // row's own ClaimAmount or FinalAmount properties.
                                tr.Append(htmlRowsRejected.Replace("[SrNo]", count.ToString()).Replace("[ClaimNo]", row1.ClaimNo).Replace("[PartNo]", row1.PartNo).Replace("[PartDescription]", row1.PartDescription).Replace("[DebitNote]", row1.CreditNote).Replace("[AdditionalInfo]", row1.AdditionalInfo).Replace("[ClaimAmount]", finalAmt1.ToString()).Replace("[RejectedAmount]", row1.RejectedAmount.ToString()).Replace("[FinalAmount]", amt1.ToString()).Replace("[RejectedCode]", row1.RejectedCode).Replace("[RejectedReason]", row1.RejectedReason));
                                count++;
                            }
                            debitRow = "";
                            debitRow = tr.ToString();

                            // The rejection body is filled like the credit body but uses the
                            // [sap_rejected_tr] placeholder.
                            htmlBodyRejected = htmlBodyRejected.Replace("[DealerName]", objCreditDebitEmail.Name);
                            htmlBodyRejected = htmlBodyRejected.Replace("[sap_rejected_tr]", debitRow);
                            // The rejection email uses SubjectHeadingDebit instead of
                            // SubjectHeading. The recipients and sender are the same as for the
                            // credit email.
                            EmailUtility.SendSapEmail(objCreditDebitEmail.DealerEmail, objCreditDebitEmail.CCMEmail, objCreditDebitEmail.SCCMEmail, objCreditDebitEmail.EmailFrom, objCreditDebitEmail.UserName, objCreditDebitEmail.Password, objCreditDebitEmail.SubjectDebit, htmlBodyRejected);
                        }


                    }
                }
                #endregion
            }

            // This second pass repeats the email flow for the "PF" records. It is gated only by
            // the DbPf04 count, so it can run even when the Db pass did not.
            if (result1 > 0 && Common.Common.SendCreditDebitEmail == "1")
            {
                string htmlBodyCredit = "";
                string htmlRowsCredit = "";
                string htmlBodyRejected = "";
                string htmlRowsRejected = "";
                string debitRow = "";
                BM.SAP.CreditDebitMain objCreditDebitMain = new BM.SAP.CreditDebitMain();
                #region CreatingSQLParameter
                DbParam[] Params = new DbParam[1];
                // Passes the "PF" rows just saved through DbPf04, so the lookup runs in that
                // database.
                Params[0] = new DbParam("@tbl_warranty_credit_debit", dtWCDPF04, SqlDbType.Structured);
                // Uses the same procedure name and expects the same three-table layout as the Db
                // pass.
                DataSet ds = DbPf04.GetDataSet("usp_get_credit_debit_email_new", Params);
                // The same rule applies as on the Db side: no dealer rows means no emails.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            BM.SAP.CreditDebitDetails objCreditDebitDetails = new BM.SAP.CreditDebitDetails();
                            objCreditDebitDetails.ClaimNo = DbPf04.ToString(row["ClaimNo"]);
                            objCreditDebitDetails.ChasisNo = DbPf04.ToString(row["ChasisNo"]);
                            objCreditDebitDetails.ClaimDate = DbPf04.ToString(row["ClaimDate"]);
                            objCreditDebitDetails.LrNo = DbPf04.ToString(row["LrNo"]);
                            objCreditDebitDetails.LrDate = DbPf04.ToString(row["LrDate"]);
                            objCreditDebitDetails.ClaimAmount = DbPf04.ToDecimal(row["ClaimAmount"]);
                            objCreditDebitDetails.CreditNote = DbPf04.ToString(row["CreditNote"]);
                            objCreditDebitDetails.CreditDate = DbPf04.ToString(row["CreditDate"]);
                            objCreditDebitDetails.ApprovedAmount = DbPf04.ToDecimal(row["ApprovedAmount"]);
                            objCreditDebitDetails.DealerCode = DbPf04.ToString(row["DealerCode"]);
                            // These credit rows also read tax_invoice_no and tax_invoice_date, so
                            // the procedure on this connection must return both columns.
                            objCreditDebitDetails.tax_invoice_no = DbPf04.ToString(row["tax_invoice_no"]);
                            objCreditDebitDetails.tax_invoice_date = DbPf04.ToString(row["tax_invoice_date"]);
                            objCreditDebitMain.lstCreditDebitDetails.Add(objCreditDebitDetails);
                        }
                    }

                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[2].Rows)
                        {
                            BM.SAP.DebitRejectionDetails objDebitRejectionDetails = new BM.SAP.DebitRejectionDetails();
                            objDebitRejectionDetails.ClaimNo = DbPf04.ToString(row["ClaimNo"]);
                            objDebitRejectionDetails.PartNo = DbPf04.ToString(row["PartNo"]);
                            objDebitRejectionDetails.PartDescription = DbPf04.ToString(row["PartDescription"]);
                            objDebitRejectionDetails.ClaimAmount = DbPf04.ToDecimal(row["ClaimAmount"]);
                            objDebitRejectionDetails.CreditNote = DbPf04.ToString(row["DebitNote"]);
                            objDebitRejectionDetails.CreditDate = DbPf04.ToString(row["DebitDate"]);
                            objDebitRejectionDetails.RejectedAmount = DbPf04.ToDecimal(row["RejectedAmount"]);
                            objDebitRejectionDetails.FinalAmount = DbPf04.ToDecimal(row["FinalAmount"]);
                            objDebitRejectionDetails.AdditionalInfo = DbPf04.ToString(row["AdditionalInfo"]);
                            objDebitRejectionDetails.RejectedCode = DbPf04.ToString(row["RejectedCode"]);
                            objDebitRejectionDetails.RejectedReason = DbPf04.ToString(row["RejectedReason"]);
                            objDebitRejectionDetails.DealerCode = DbPf04.ToString(row["DealerCode"]);
                            // Three extra rejection columns are read here, and the procedure must
                            // return them under these names.
                            objDebitRejectionDetails.PartialRejectionTaxInvoice = DbPf04.ToString(row["PartialRejectionTaxInvoice"]);
                            objDebitRejectionDetails.CreditNoteMOM = DbPf04.ToString(row["CreditNoteMOM"]);
                            objDebitRejectionDetails.RejectedType = DbPf04.ToString(row["RejectedType"]);
                            objCreditDebitMain.lstDebitRejectionDetails.Add(objDebitRejectionDetails);
                        }
                    }

                    // Each dealer here is handled exactly as in the Db pass, with the same
                    // once-per-claim totals.
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // The same templates are requested for each dealer as in the Db pass.
                        EmailUtility.GetHtmlContent(ref htmlBodyCredit, ref htmlRowsCredit, "CreditDebit");
                        EmailUtility.GetHtmlContent(ref htmlBodyRejected, ref htmlRowsRejected, "Rejection");

                        BM.SAP.CreditDebitEmail objCreditDebitEmail = new BM.SAP.CreditDebitEmail();
                        objCreditDebitEmail.DealerCode = DbPf04.ToString(row["DealerCode"]);
                        objCreditDebitEmail.DealerEmail = DbPf04.ToString(row["Email"]);
                        objCreditDebitEmail.Name = DbPf04.ToString(row["Name"]);
                        objCreditDebitEmail.Password = DbPf04.ToString(row["EmailPassword"]);
                        objCreditDebitEmail.UserName = DbPf04.ToString(row["EmailUser"]);
                        objCreditDebitEmail.EmailFrom = DbPf04.ToString(row["EmailFrom"]);
                        objCreditDebitEmail.Subject = DbPf04.ToString(row["SubjectHeading"]);
                        objCreditDebitEmail.SubjectDebit = DbPf04.ToString(row["SubjectHeadingDebit"]);
                        objCreditDebitEmail.CCMEmail = DbPf04.ToString(row["CCMEmail"]);
                        objCreditDebitEmail.SCCMEmail = DbPf04.ToString(row["SCCMEmail"]);
                        objCreditDebitMain.lstCreditDebitEmail.Add(objCreditDebitEmail);

                        // The dealer filter is the same exact string match as on the Db side.
                        List<BM.SAP.CreditDebitDetails> lstMatchedDealer = objCreditDebitMain.lstCreditDebitDetails.Where(x => x.DealerCode == objCreditDebitEmail.DealerCode.ToString()).ToList();

                        if (lstMatchedDealer != null && lstMatchedDealer.Any())
                        {
                            int count = 1;
                            var tr = new StringBuilder();
                            foreach (BM.SAP.CreditDebitDetails objMatchedDealer in lstMatchedDealer)
                            {
                                // Unlike the Db side, this also fills [tax_invoice_date] and
                                // [tax_invoice_no], read from table 1 above.
                                tr.Append(htmlRowsCredit.Replace("[SrNo]", count.ToString()).Replace("[ClaimNo]", objMatchedDealer.ClaimNo).Replace("[ClaimDate]", objMatchedDealer.ClaimDate).Replace("[ChasisNo]", objMatchedDealer.ChasisNo).Replace("[LrDate]", objMatchedDealer.LrDate).Replace("[CreditNoteNo]", objMatchedDealer.CreditNote).Replace("[CreditNoteDate]", objMatchedDealer.CreditDate).Replace("[AmountApproved]", objMatchedDealer.ApprovedAmount.ToString()).Replace("[AmountClaimed]", objMatchedDealer.ClaimAmount.ToString()).Replace("[tax_invoice_date]", objMatchedDealer.tax_invoice_date.ToString()).Replace("[tax_invoice_no]", objMatchedDealer.tax_invoice_no.ToString()));
                                count++;
                            }
                            debitRow = "";
                            debitRow = tr.ToString();

                            // The body is filled and sent exactly as in the Db pass.
                            htmlBodyCredit = htmlBodyCredit.Replace("[DealerName]", objCreditDebitEmail.Name);
                            htmlBodyCredit = htmlBodyCredit.Replace("[sap_credit_tr]", debitRow);
                            EmailUtility.SendSapEmail(objCreditDebitEmail.DealerEmail, objCreditDebitEmail.CCMEmail, objCreditDebitEmail.SCCMEmail, objCreditDebitEmail.EmailFrom, objCreditDebitEmail.UserName, objCreditDebitEmail.Password, objCreditDebitEmail.Subject, htmlBodyCredit);
                        }

                        // Rejection rows are grouped per dealer here as well.
                        List<BM.SAP.DebitRejectionDetails> lstMatchedDealer1 = objCreditDebitMain.lstDebitRejectionDetails.Where(x => x.DealerCode == objCreditDebitEmail.DealerCode.ToString()).ToList();

                        if (lstMatchedDealer1 != null && lstMatchedDealer1.Any())
                        {
                            int count = 1;
                            string claimNo = "";
                            var tr = new StringBuilder();
                            foreach (BM.SAP.DebitRejectionDetails row1 in lstMatchedDealer1)
                            {
                                string claim__No = row1.ClaimNo;
                                decimal amt = 0;
                                decimal amt1 = 0;
                                decimal finalAmt1 = 0;
                                // Totals are shown on the first row of each run of rows with the
                                // same claim, as in the Db pass. Later rows in the run show 0.
                                if (claimNo != claim__No)
                                {
                                    List<BM.SAP.DebitRejectionDetails> lstMatchedClaimNo = lstMatchedDealer1.Where(x => x.ClaimNo == row1.ClaimNo).ToList();
                                    foreach (BM.SAP.DebitRejectionDetails row2 in lstMatchedClaimNo)
                                    {
                                        amt += row2.RejectedAmount;
                                        claimNo = row2.ClaimNo;
                                    }
                                    // row1 is always in the matched list, so FirstOrDefault
                                    // returns a row.
                                    finalAmt1 = lstMatchedClaimNo.FirstOrDefault().ClaimAmount;
                                    amt1 = finalAmt1 - amt;
                                }
                                // Unlike the Db side, this also fills
                                // [PartialRejectionTaxInvoice], [CreditNoteMOM] and
                                // [RejectedType], read from table 2 above.
                                tr.Append(htmlRowsRejected.Replace("[SrNo]", count.ToString()).Replace("[ClaimNo]", row1.ClaimNo).Replace("[PartNo]", row1.PartNo).Replace("[PartDescription]", row1.PartDescription).Replace("[DebitNote]", row1.CreditNote).Replace("[AdditionalInfo]", row1.AdditionalInfo).Replace("[ClaimAmount]", finalAmt1.ToString()).Replace("[RejectedAmount]", row1.RejectedAmount.ToString()).Replace("[FinalAmount]", amt1.ToString()).Replace("[RejectedCode]", row1.RejectedCode).Replace("[RejectedReason]", row1.RejectedReason).Replace("[PartialRejectionTaxInvoice]", row1.PartialRejectionTaxInvoice).Replace("[CreditNoteMOM]", row1.CreditNoteMOM).Replace("[RejectedType]", row1.RejectedType));
                                count++;
                            }
                            debitRow = "";
                            debitRow = tr.ToString();

                            htmlBodyRejected = htmlBodyRejected.Replace("[DealerName]", objCreditDebitEmail.Name);
                            htmlBodyRejected = htmlBodyRejected.Replace("[sap_rejected_tr]", debitRow);
                            EmailUtility.SendSapEmail(objCreditDebitEmail.DealerEmail, objCreditDebitEmail.CCMEmail, objCreditDebitEmail.SCCMEmail, objCreditDebitEmail.EmailFrom, objCreditDebitEmail.UserName, objCreditDebitEmail.Password, objCreditDebitEmail.SubjectDebit, htmlBodyRejected);
                        }


                    }
                }
                #endregion
            }
            // When both saves report rows, only the Db count is returned. For example, with Db 3
            // and DbPf04 2 the method returns 3.
            if (result > 0)
            {
                return result;
            }
            else
            {
                // Reached when the Db count is zero or negative, which includes a batch made only
                // of "PF" records.
                return result1;
            }
        }

        #endregion
    }

}
