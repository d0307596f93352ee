/*
 * Moves batches of incoming records into stored procedures and runs a few parameterless scheduled
 * jobs. Each save method copies its array into a DataTable filled by position, passes it to
 * BulkInstert2 or GetDataSet on DbPf04 or Db, and returns an integer taken from that call.
 * SaveFreeCouponCreditNote splits one array between DbPf04 and Db by division. For each side that
 * reports a positive count, it asks for dealer and line rows and mails them out.
 * GetPF04PurchaseOrdersForSAPPush hands back a po_ids string by ref, and SavePartOrder2Pf04 sends
 * a string of that name as @po_ids. The claim-reminder jobs and SavePartOrder2Pf04 turn each
 * returned row into one call to EmailUtility.SendSpdEmail.
 */
using log4net;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.SAP;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : ISAPRepository
    {
        /// <summary>
        /// Routes credit notes into one of two tables by Division and sends each table to
        /// usp_sap_free_coupon_credit_note_ins_upd on its own target. For each side with a positive
        /// count, it mails dealers their lines. The return value is the DbPf04 count only; the Db
        /// count just gates the second email pass. Any exception is logged and turns the result
        /// into 0, including one thrown by an email after both sends have run.
        /// </summary>
        public int SaveFreeCouponCreditNote(CreditNote[] list)
        {
            try
            {
                log.Info("Started SAP.SaveFreeCouponCreditNote...........");
                // dt collects the notes bound for DbPf04; dtVST, built with the same 17 string
                // columns in the same order, collects the rest for Db. Rows are added by position,
                // so a column moved here must also move in the matching Rows.Add call and in the
                // other table. Every column is a string, so amounts and dates pass through as the
                // text the notes carry.
                DataTable dt = new DataTable();
                dt.Columns.AddRange(new DataColumn[]
                {
                    new DataColumn("CRN_NO", typeof(String)),
                    new DataColumn("BillingDate", typeof(String)),
                    new DataColumn("CustomerNumber", typeof(String)),
                    new DataColumn("NotificationType", typeof(String)),
                    new DataColumn("CouponNumber", typeof(String)),
                    new DataColumn("SerialNumber", typeof(String)),
                    new DataColumn("ClaimNo", typeof(String)),
                    new DataColumn("ClaimDate", typeof(String)),
                    new DataColumn("SalesOrg", typeof(String)),
                    new DataColumn("DistributionChannel", typeof(String)),
                    new DataColumn("Division", typeof(String)),
                    new DataColumn("ODNNumber", typeof(String)),
                    new DataColumn("NotificationNumber", typeof(String)),
                    new DataColumn("TaxableAmount", typeof(String)),
                    new DataColumn("TaxRate", typeof(String)),
                    new DataColumn("TDS", typeof(String)),
                    new DataColumn("TotalAmount", typeof(String))
                });
                DataTable dtVST = new DataTable();
                dtVST.Columns.AddRange(new DataColumn[]
                {
                    new DataColumn("CRN_NO", typeof(String)),
                    new DataColumn("BillingDate", typeof(String)),
                    new DataColumn("CustomerNumber", typeof(String)),
                    new DataColumn("NotificationType", typeof(String)),
                    new DataColumn("CouponNumber", typeof(String)),
                    new DataColumn("SerialNumber", typeof(String)),
                    new DataColumn("ClaimNo", typeof(String)),
                    new DataColumn("ClaimDate", typeof(String)),
                    new DataColumn("SalesOrg", typeof(String)),
                    new DataColumn("DistributionChannel", typeof(String)),
                    new DataColumn("Division", typeof(String)),
                    new DataColumn("ODNNumber", typeof(String)),
                    new DataColumn("NotificationNumber", typeof(String)),
                    new DataColumn("TaxableAmount", typeof(String)),
                    new DataColumn("TaxRate", typeof(String)),
                    new DataColumn("TDS", typeof(String)),
                    new DataColumn("TotalAmount", typeof(String))
                });
                // Example: notes with Division equal to PF04_Division_56, PF04_Division_57 and
                // some other value give dt two rows and dtVST one. A null Division matches neither
                // constant and lands in dtVST. A null list throws at the foreach, ends in the
                // catch, and returns 0.
                foreach (CreditNote item in list)
                {
                    if (item.Division == Common.Common.PF04_Division_56 || item.Division == Common.Common.PF04_Division_57)
                    {
                        dt.Rows.Add(
                            item.CRN_NO,
                            item.BillingDate,
                            item.CustomerNumber,
                            item.NotificationType,
                            item.CouponNumber,
                            item.SerialNumber,
                            item.ClaimNo,
                            item.ClaimDate,
                            item.SalesOrg,
                            item.DistributionChannel,
                            item.Division,
                            item.ODNNumber,
                            item.NotificationNumber,
                            item.TaxableAmount,
                            item.TaxRate,
                            item.TDS,
                            item.TotalAmount
                            );
                    }
                    else 
                    {
                        dtVST.Rows.Add(
                            item.CRN_NO,
                            item.BillingDate,
                            item.CustomerNumber,
                            item.NotificationType,
                            item.CouponNumber,
                            item.SerialNumber,
                            item.ClaimNo,
                            item.ClaimDate,
                            item.SalesOrg,
                            item.DistributionChannel,
                            item.Division,
                            item.ODNNumber,
                            item.NotificationNumber,
                            item.TaxableAmount,
                            item.TaxRate,
                            item.TDS,
                            item.TotalAmount
                            );
                    }
                }
                // Both tables are sent even when one is empty, and the DbPf04 send runs first; if
                // it throws, the Db send never runs and nothing is mailed.
                int pf04RowsAffected = DbPf04.BulkInstert2("usp_sap_free_coupon_credit_note_ins_upd", dt,
                    "@tbl_free_coupon_credit_note", Common.Common.CmdTimeout);
                int result = Db.BulkInstert2("usp_sap_free_coupon_credit_note_ins_upd", dtVST,
                  "@tbl_free_coupon_credit_note", Common.Common.CmdTimeout);
                // The DbPf04 email pass runs only when the DbPf04 count is positive and
                // SendServiceCouonEmail is exactly the string "1"; the Db pass further down does
                // not check that flag.
                if (pf04RowsAffected > 0)
                {
                    if (Common.Common.SendServiceCouonEmail == "1")
                    {
                        var html = string.Empty;
                        var Rowhtml = string.Empty;
                        string htmlcontent_tr = string.Empty;
                        CreditDebitMain objCrDrMain = new CreditDebitMain();


                        List<FreeServiceCouponEmail> lstFreServEmail = new List<FreeServiceCouponEmail>();
                        // The email query receives the same dt that was just saved, as a
                        // structured parameter under the same name the save used.
                        DbParam[] parameters = new DbParam[]
                        {
                              new DbParam("@tbl_free_coupon_credit_note", dt, SqlDbType.Structured),
                        
                        };

                        // The code reads Table 0 as one row per dealer to mail (address, sender
                        // credentials, subjects, CC addresses) and Table 1 as credit lines, linked
                        // to Table 0 by dealer_code against DealerCode.
                        DataSet dsData = DbPf04.GetDataSet("usp_get_service_coupon_credit_debit_email_New", parameters);
                        if (dsData != null && dsData.Tables.Count > 0)
                        {
                            if (dsData.Tables[0].Rows.Count > 0)
                            {
                                if (dsData != null && dsData.Tables.Count > 0)
                                {
                                    // Table 1 is read only after Table 0 has rows, and each row
                                    // becomes a FreeServiceCouponEmail holding text values only.
                                    // When Table 0 is empty, no lines are read and no mail goes
                                    // out.
                                    if (dsData.Tables[1].Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in dsData.Tables[1].Rows)
                                        {
                                            FreeServiceCouponEmail objFreServEmail = new FreeServiceCouponEmail();
                                            objFreServEmail.DealerCode = Db.ToString(dr["dealer_code"]);

                                            objFreServEmail.TaxInvoiceNo = Db.ToString(dr["tax_invoice"]);
                                            objFreServEmail.TaxInvoiceDate = Db.ToString(dr["tax_invoice_date"]);
                                            objFreServEmail.CreditNoteNumber = Db.ToString(dr["credit_note_no"]);
                                            objFreServEmail.CreditNoteDate = Db.ToString(dr["ClaimDate"]);
                                            objFreServEmail.BasicAmount = Db.ToString(dr["BasicAmount"]);
                                            objFreServEmail.GSTAmount = Db.ToString(dr["GSTAmount"]);
                                            objFreServEmail.TDSDeducted = Db.ToString(dr["TDS"]);
                                            objFreServEmail.AmountCredited = Db.ToString(dr["TotalAmount"]);
                                            lstFreServEmail.Add(objFreServEmail);
                                        }
                                    }

                                }
                                // One pass per Table 0 row. Example: dealers A and B in Table 0
                                // with lines A, A, B in Table 1 give A a mail with two table rows
                                // and B a mail with one. A dealer with no lines in Table 1 is
                                // added to objCrDrMain but gets no mail.
                                foreach (DataRow dr in dsData.Tables[0].Rows)
                                {
                                    //////-------Start Read For HTML file---------
                                    EmailUtility.GetHtmlContent(ref html, ref Rowhtml, "ServiceCouponEmail");
                                    // html and Rowhtml are passed by reference to GetHtmlContent
                                    // with the ServiceCouponEmail key just above. The code below
                                    // treats html as the page holding [Auto_service_coupon_tr] and
                                    // Rowhtml as the per-line fragment.
                                    CreditDebitEmail objCreditDebitEmail = new CreditDebitEmail();
                                    objCreditDebitEmail.DealerCode = Db.ToString(dr["DealerCode"]);
                                    objCreditDebitEmail.DealerEmail = Db.ToString(dr["Email"]);

                                    objCreditDebitEmail.Name = Db.ToString(dr["Name"]);
                                    objCreditDebitEmail.Password = Db.ToString(dr["EmailPassword"]);
                                    objCreditDebitEmail.UserName = Db.ToString(dr["EmailUser"]);
                                    objCreditDebitEmail.EmailFrom = Db.ToString(dr["EmailFrom"]);
                                    objCreditDebitEmail.Subject = Db.ToString(dr["SubjectHeading"]);
                                    objCreditDebitEmail.SubjectDebit = Db.ToString(dr["SubjectHeadingDebit"]);
                                    objCreditDebitEmail.CCMEmail = Db.ToString(dr["CCMEmail"]);
                                    objCreditDebitEmail.SCCMEmail = Db.ToString(dr["SCCMEmail"]);
                                    objCrDrMain.lstCreditDebitEmail.Add(objCreditDebitEmail);

                                    // Dealer codes are compared with ordinary case-sensitive
                                    // string equality, so codes that differ only in case or
                                    // surrounding spaces do not match and that dealer gets no
                                    // mail.
                                    List<FreeServiceCouponEmail> lstFreeServiceCoupon = lstFreServEmail.Where(x => x.DealerCode == objCreditDebitEmail.DealerCode.ToString()).ToList();
                                    if (lstFreeServiceCoupon != null && lstFreeServiceCoupon.Any())
                                    {
                                        //////--------Start Save All Add Table Tr-------------
                                        StringBuilder htmlcontent_sb = new StringBuilder();
                                        foreach (FreeServiceCouponEmail itemCrDr in lstFreeServiceCoupon)
                                        {
                                            // Each line fills its own copy of Rowhtml. Replace
                                            // swaps every occurrence of a placeholder, and
                                            // placeholders are case-sensitive, so [Dealercode] and
                                            // the others must match the template spelling exactly.
                                            htmlcontent_sb.Append(Rowhtml.Replace("[Dealercode]", itemCrDr.DealerCode).Replace("[TaxInvoiceNo]", itemCrDr.TaxInvoiceNo).Replace("[TaxInvoiceDate]", itemCrDr.TaxInvoiceDate)
                                                .Replace("[CreditNoteNo]", itemCrDr.CreditNoteNumber).Replace("[CreditNoteDate]", itemCrDr.CreditNoteDate).Replace("[BasicAmount]", itemCrDr.BasicAmount)
                                                .Replace("[GSTAmount]", itemCrDr.GSTAmount).Replace("[TDSDeducted]", itemCrDr.TDSDeducted.ToString()).Replace("[AmountCredited]", itemCrDr.AmountCredited.ToString()));
                                        }
                                        htmlcontent_tr = "";
                                        htmlcontent_tr = htmlcontent_sb.ToString();
                                        // The joined rows replace the [Auto_service_coupon_tr]
                                        // marker in html. The page is then sent with the dealer
                                        // address, the CCM and SCCM addresses, and the sender
                                        // name, user, password and Subject read from the same
                                        // Table 0 row.
                                        html = html.Replace("[Auto_service_coupon_tr]", htmlcontent_tr);
                                        EmailUtility.SendSapEmail(objCreditDebitEmail.DealerEmail, objCreditDebitEmail.CCMEmail, objCreditDebitEmail.SCCMEmail, objCreditDebitEmail.EmailFrom, objCreditDebitEmail.UserName, objCreditDebitEmail.Password,
                                                                        objCreditDebitEmail.Subject, html);
                                    }
                                }
                            }
                        }
                    }
                }

                // The Db pass mirrors the one above, with four differences: it uses dtVST, calls
                // GetDataSet on Db, loads the CDMSServiceCouponEmail template, and is not gated by
                // SendServiceCouonEmail.
                if (result > 0)
                {
                    log.Info("Started SAP.SaveFreeCouponCreditNote CDMS Email...........");

                    var html = string.Empty;
                    var Rowhtml = string.Empty;
                    string htmlcontent_tr = string.Empty;
                    CreditDebitMain objCrDrMain = new CreditDebitMain();


                    List<FreeServiceCouponEmail> lstFreServEmail = new List<FreeServiceCouponEmail>();
                    DbParam[] parameters = new DbParam[]
                    {
                              new DbParam("@tbl_free_coupon_credit_note", dtVST, SqlDbType.Structured),

                    };

                    // The procedure name is the same as in the DbPf04 pass, here sent to Db with
                    // dtVST; its result sets are read with the same column names and the same
                    // Table 0 / Table 1 roles.
                    DataSet dsData = Db.GetDataSet("usp_get_service_coupon_credit_debit_email_New", parameters);
                    if (dsData != null && dsData.Tables.Count > 0)
                    {
                        if (dsData.Tables[0].Rows.Count > 0)
                        {
                            log.Info("Started SAP.SaveFreeCouponCreditNote CDMS inside Email ...........");
                            if (dsData != null && dsData.Tables.Count > 0)
                            {
                                if (dsData.Tables[1].Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dsData.Tables[1].Rows)
                                    {
                                        FreeServiceCouponEmail objFreServEmail = new FreeServiceCouponEmail();
                                        objFreServEmail.DealerCode = Db.ToString(dr["dealer_code"]);

                                        objFreServEmail.TaxInvoiceNo = Db.ToString(dr["tax_invoice"]);
                                        objFreServEmail.TaxInvoiceDate = Db.ToString(dr["tax_invoice_date"]);
                                        objFreServEmail.CreditNoteNumber = Db.ToString(dr["credit_note_no"]);
                                        objFreServEmail.CreditNoteDate = Db.ToString(dr["ClaimDate"]);
                                        objFreServEmail.BasicAmount = Db.ToString(dr["BasicAmount"]);
                                        objFreServEmail.GSTAmount = Db.ToString(dr["GSTAmount"]);
                                        objFreServEmail.TDSDeducted = Db.ToString(dr["TDS"]);
                                        objFreServEmail.AmountCredited = Db.ToString(dr["TotalAmount"]);
                                        lstFreServEmail.Add(objFreServEmail);
                                    }
                                }

                            }
                            // As above, each Table 0 dealer that has at least one matching Table 1
                            // line gets one mail; dealers without lines get none.
                            foreach (DataRow dr in dsData.Tables[0].Rows)
                            {
                                //////-------Start Read For HTML file---------
                                EmailUtility.GetHtmlContent(ref html, ref Rowhtml, "CDMSServiceCouponEmail");
                                CreditDebitEmail objCreditDebitEmail = new CreditDebitEmail();
                                objCreditDebitEmail.DealerCode = Db.ToString(dr["DealerCode"]);
                                objCreditDebitEmail.DealerEmail = Db.ToString(dr["Email"]);

                                objCreditDebitEmail.Name = Db.ToString(dr["Name"]);
                                objCreditDebitEmail.Password = Db.ToString(dr["EmailPassword"]);
                                objCreditDebitEmail.UserName = Db.ToString(dr["EmailUser"]);
                                objCreditDebitEmail.EmailFrom = Db.ToString(dr["EmailFrom"]);
                                objCreditDebitEmail.Subject = Db.ToString(dr["SubjectHeading"]);
                                objCreditDebitEmail.SubjectDebit = Db.ToString(dr["SubjectHeadingDebit"]);
                                objCreditDebitEmail.CCMEmail = Db.ToString(dr["CCMEmail"]);
                                objCreditDebitEmail.SCCMEmail = Db.ToString(dr["SCCMEmail"]);
                                objCrDrMain.lstCreditDebitEmail.Add(objCreditDebitEmail);

                                List<FreeServiceCouponEmail> lstFreeServiceCoupon = lstFreServEmail.Where(x => x.DealerCode == objCreditDebitEmail.DealerCode.ToString()).ToList();
                                if (lstFreeServiceCoupon != null && lstFreeServiceCoupon.Any())
                                {
                                    //////--------Start Save All Add Table Tr-------------
                                    StringBuilder htmlcontent_sb = new StringBuilder();
                                    foreach (FreeServiceCouponEmail itemCrDr in lstFreeServiceCoupon)
                                    {
                                        htmlcontent_sb.Append(Rowhtml.Replace("[Dealercode]", itemCrDr.DealerCode).Replace("[TaxInvoiceNo]", itemCrDr.TaxInvoiceNo).Replace("[TaxInvoiceDate]", itemCrDr.TaxInvoiceDate)
                                            .Replace("[CreditNoteNo]", itemCrDr.CreditNoteNumber).Replace("[CreditNoteDate]", itemCrDr.CreditNoteDate).Replace("[BasicAmount]", itemCrDr.BasicAmount)
                                            .Replace("[GSTAmount]", itemCrDr.GSTAmount).Replace("[TDSDeducted]", itemCrDr.TDSDeducted.ToString()).Replace("[AmountCredited]", itemCrDr.AmountCredited.ToString()));
                                    }
                                    htmlcontent_tr = "";
                                    htmlcontent_tr = htmlcontent_sb.ToString();
                                    html = html.Replace("[Auto_service_coupon_tr]", htmlcontent_tr);
                                    EmailUtility.SendSapEmail(objCreditDebitEmail.DealerEmail, objCreditDebitEmail.CCMEmail, objCreditDebitEmail.SCCMEmail, objCreditDebitEmail.EmailFrom, objCreditDebitEmail.UserName, objCreditDebitEmail.Password,
                                                                    objCreditDebitEmail.Subject, html);
                                }
                            }
                        }
                    }
                }
                // Returns the DbPf04 count even when the Db send reported 0, so this value says
                // nothing about whether the dtVST rows were saved.
                return pf04RowsAffected;
            }
            catch (Exception ex)
            {
                // A 0 here does not mean nothing was saved: when the exception comes from the
                // email stage, both bulk sends have already run.
                log.Error("Error in SAP.SaveFreeCouponCreditNote", ex);
                return 0;
            }
        }
        /// <summary>
        /// Runs usp_lr_update_by_scheduler through Db.Insert with a null parameter list and
        /// WebServiceTimeout, returning the integer Insert gives back. Any exception is logged and
        /// reported as 0.
        /// </summary>
        public int UpdateLR()
        {
            try
            {
                return Db.Insert("usp_lr_update_by_scheduler", null, true, Common.Common.WebServiceTimeout);
            }
            catch (Exception ex)
            {
                log.Error("Error in UpdateLR", ex);
                return 0;
            }
        }

        /// <summary>
        /// Returns 1 when usp_get_unapprove_claims_from_ccm yields at least one row, otherwise 0.
        /// result is set before any mail is sent, and there is no try/catch, so an exception from
        /// the query or a send reaches the caller. Each row gives one mail: ccmEMail, sccmEMail and
        /// zsmEMail fill the first three address slots, the next three are empty strings, and
        /// Subjects and mailBody are taken from the row as they are.
        /// </summary>
        public int GetUnapproveclaims()
        {
            int result = 0;
            DbParam[] parameters = { };
            DataSet ds = Db.GetDataSet("usp_get_unapprove_claims_from_ccm", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = 1;
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    EmailUtility.SendSpdEmail(Convert.ToString(r["ccmEMail"]), Convert.ToString(r["sccmEMail"]), Convert.ToString(r["zsmEMail"]), "", "", "",
                         Convert.ToString(r["Subjects"]), Convert.ToString(r["mailBody"]));
                }
            }
            return result;
        }


        /// <summary>
        /// Copies each TRFMaster into a 14-column string table and bulk-sends it to
        /// usp_sap_rotavator_cultivator_dlt on DbPf04, returning the integer BulkInstert2 gives
        /// back. There is no try/catch, so failures reach the caller. An empty array still sends an
        /// empty table.
        /// </summary>
        public int SaveTRFMaster(TRFMaster[] list)
        {
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[]
            {
                    new DataColumn("veh_part_no", typeof(String)),
                    new DataColumn("Serial_No_FC", typeof(String)),
                    new DataColumn("material_Comp1", typeof(String)),
                    new DataColumn("serialNo_Comp1", typeof(String)),
                    new DataColumn("material_Comp2", typeof(String)),
                    new DataColumn("serialNo_Comp2", typeof(String)),
                    new DataColumn("declaration_date", typeof(String)),
                    new DataColumn("plant", typeof(String)),
                    new DataColumn("field_1", typeof(String)),
                    new DataColumn("field_2", typeof(String)),
                    new DataColumn("field_3", typeof(String)),
                    new DataColumn("message_id", typeof(String)),
                    new DataColumn("status", typeof(String)),
                    new DataColumn("last_updated_date", typeof(String))
            });

            // Values match columns by position: AddField1 to AddField3 go to field_1 to field_3,
            // MessageId to message_id, Status to status and LastUpdatedDate to last_updated_date.
            foreach (TRFMaster item in list)
            {
                dt.Rows.Add(
                    item.veh_part_no,
                    item.Serial_No_FC,
                    item.material_Comp1,
                    item.serialNo_Comp1,
                    item.material_Comp2,
                    item.serialNo_Comp2,
                    item.declaration_date,
                    item.plant,
                    item.AddField1,
                    item.AddField2,
                    item.AddField3,
                    item.MessageId,
                    item.Status,
                    item.LastUpdatedDate
                    );
            }

            return
                DbPf04.BulkInstert2("usp_sap_rotavator_cultivator_dlt", dt, "tbl_rotavator_cultivator_dlt", Common.Common.CmdTimeout)
                ;
        }

        public int UpdatePartPricePF04()
        {
            try
            {
                // Runs usp_material_price_upd on DbPf04 with no parameters and WebServiceTimeout;
                // an exception is logged and reported as 0.
                return DbPf04.Insert("usp_material_price_upd", null, true, Common.Common.WebServiceTimeout);
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.UpdatePartPricePF04", ex);
                return 0;
            }
        }

        /// <summary>
        /// Same pattern as GetUnapproveclaims, driven by usp_get_unapprove_LR. It returns 1 if any
        /// row came back, sends one SendSpdEmail per row with the same column mapping, and has no
        /// exception handling.
        /// </summary>
        public int GetUnapproveLRclaims()
        {
            int result = 0;
            DbParam[] parameters = { };
            DataSet ds = Db.GetDataSet("usp_get_unapprove_LR", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = 1;
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    EmailUtility.SendSpdEmail(Convert.ToString(r["ccmEMail"]), Convert.ToString(r["sccmEMail"]), Convert.ToString(r["zsmEMail"]), "", "", "",
                         Convert.ToString(r["Subjects"]), Convert.ToString(r["mailBody"]));
                }
            }
            return result;
        }

        /// <summary>
        /// Reads pending spare-order lines from usp_spr_get_spare_orders_for_sap_push on DbPf04,
        /// building one record per Table 0 row. It returns null rather than an empty list when
        /// there are no rows or the query throws. po_ids is written only when rows exist; otherwise
        /// the caller's value stays as it was.
        /// </summary>
        public List<SAP_SpareOrder_Push_Record> GetPF04PurchaseOrdersForSAPPush(ref string po_ids)
        {
            List<SAP_SpareOrder_Push_Record> lst = null;
            try
            {
                // Unlike the claim jobs, this call passes null parameters and sets
                // WebServiceTimeout.
                DataSet ds = DbPf04.GetDataSet("usp_spr_get_spare_orders_for_sap_push", null, Common.Common.WebServiceTimeout);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    lst = new List<SAP_SpareOrder_Push_Record>();
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        SAP_SpareOrder_Push_Record rx = new SAP_SpareOrder_Push_Record();
                        // POId and POLId are the only fields converted to integers; every other
                        // column, including qty and order_date, is kept as text.
                        rx.POId = Db.ToInteger(r["purchase_order_id"]);
                        rx.POLId = Db.ToInteger(r["trn_purchase_order_line_id"]);
                        rx.BatchId = Db.ToString(r["batch_id"]);
                        rx.Consignee = Db.ToString(r["consignee_code"]);
                        rx.CreditFlag = Db.ToString(r["credit_flag"]);
                        rx.DealerCode = Db.ToString(r["dealer_code"]);
                        rx.DealerType = Db.ToString(r["dealer_type"]);
                        rx.OrderDate = Db.ToString(r["order_date"]);
                        rx.OrderType = Db.ToString(r["order_type"]);
                        rx.OrderNo = Db.ToString(r["order_no"]);
                        rx.PartNo = Db.ToString(r["part_no"]);
                        rx.PlantCode = Db.ToString(r["plant_code"]);
                        rx.ProductType = Db.ToString(r["product_type"]);
                        rx.Quantity = Db.ToString(r["qty"]);
                        rx.SalesOrg = Db.ToString(r["sales_org"]);
                        rx.Field1 = Db.ToString(r["field_1"]);
                        rx.Field2 = Db.ToString(r["field_2"]);
                        rx.Field3 = Db.ToString(r["field_3"]);
                        rx.Division = Db.ToString(r["Division"]);
                        rx.DBFlag = Db.ToString(r["DBFlag"]);
                        lst.Add(rx);
                    }
                    // Only the first row of Table 1 is read. If this line throws, the catch
                    // swallows it and the list already filled above is still returned, while
                    // po_ids keeps its old value.
                    po_ids = Db.ToString(ds.Tables[1].Rows[0]["po_ids"]);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown; the caller gets null or whatever lst held
                // when the exception hit.
                log.Error("Error in SAP.GetPurchaseOrdersForSAPPush", ex);
            }
            return lst;
        }

        public int SavePartOrder2Pf04(SAP_SpareOrder_Response_Record[] list, string po_ids)
        {
            int result = 0;
            // po_id and pol_id are Int32 and qty and price are Decimal; the rest are strings.
            // Rows.Add is positional, so the value list below must keep this exact order.
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[]
            {
                    new DataColumn("po_id", typeof(Int32)),
                    new DataColumn("pol_id", typeof(Int32)),
                    new DataColumn("odr_no", typeof(String)),
                    new DataColumn("odr_type_code", typeof(String)),
                    new DataColumn("channel_code", typeof(String)),
                    new DataColumn("dealer_code", typeof(String)),
                    new DataColumn("odr_date", typeof(String)),
                    new DataColumn("consignee_code", typeof(String)),
                    new DataColumn("sales_org", typeof(String)),
                    new DataColumn("plant_code", typeof(String)),
                    new DataColumn("area_office_code", typeof(String)),
                    new DataColumn("product_type_code", typeof(String)),
                    new DataColumn("tractor_sr_no", typeof(String)),
                    new DataColumn("part_no", typeof(String)),
                    new DataColumn("qty", typeof(Decimal)),
                    new DataColumn("price", typeof(Decimal)),
                    new DataColumn("sap_field_1", typeof(String)),
                    new DataColumn("sap_field_2", typeof(String)),
                    new DataColumn("sap_field_3", typeof(String)),
                    new DataColumn("sap_message_id", typeof(String)),
                    new DataColumn("sap_message", typeof(String)),
                    new DataColumn("sap_status", typeof(String)),
                    new DataColumn("line_sap_odr_no",typeof(String)),
                    new DataColumn("sap_odr_no",typeof(String)),
                    new DataColumn("sap_dlr_code",typeof(String))
            });

            foreach (SAP_SpareOrder_Response_Record item in list)
            {
                // Qty and Price arrive as text. TryParse uses the current culture and leaves 0 on
                // failure, so "12.5" becomes 12.5, while "", null or "abc" become 0 without any
                // error, because the return value is ignored.
                decimal _qty = 0;
                decimal.TryParse(item.Qty, out _qty);
                decimal _price = 0;
                decimal.TryParse(item.Price, out _price);
                dt.Rows.Add(
                    item.POId,
                   item.POLId,
                   item.OdrNo,
                   item.OdrTypeCode,
                   item.ChannelCode,
                   item.DealerCode,
                   item.OdrDate,
                   item.ConsigneeCode,
                   item.SalesOrg,
                   item.PlantCode,
                   item.AreaOfficeCode,
                   item.ProductTypeCode,
                   item.TractorSrNo,
                   item.PartNo,
                   _qty,
                   _price,
                   item.AddField1,
                   item.AddField2,
                   item.AddField3,
                   item.MessageId,
                   item.Message,
                   item.Status,
                   item.LineSAPOrderNo,
                   item.SAPOrderNo,
                   item.SAPDealerCode
                    );
            }
            // po_ids is sent unchanged as VarChar text alongside the structured table.
            DbParam[] parameters = new DbParam[]
            {
                    new DbParam("@po_ids", po_ids, SqlDbType.VarChar),
                    new DbParam("@tbl_part_order", dt, SqlDbType.Structured)
            };
            // The code reads a result column from row 0 of Table 0. It reads Table 1 as one row
            // per mail, with DealerEmail, CCMEmail, BCCMEmail, Subjects, content and reason.
            DataSet ds = DbPf04.GetDataSet("usp_sap_part_order_ins_upd_2", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // result is read before Table 1 is touched; a result of 0 or less skips all mail
                // even when Table 1 has rows.
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (result > 0 && ds != null && ds.Tables.Count > 0 && ds.Tables[1].Rows.Count > 0)
                {
                    foreach (DataRow r in ds.Tables[1].Rows)
                    {
                        // The body is content with every [reason] replaced by that row's reason;
                        // the three middle address arguments are empty strings.
                        EmailUtility.SendSpdEmail(Convert.ToString(r["DealerEmail"]), Convert.ToString(r["CCMEmail"]), Convert.ToString(r["BCCMEmail"]), "", "", "",
                            Convert.ToString(r["Subjects"]), Convert.ToString(r["content"]).Replace("[reason]", Convert.ToString(r["reason"])));
                    }
                }
            }
            return result;
        }

        public int SaveAWDDPF04PushResponse(SAP_AWDD_Response_Record[] list, string v_ids)
        {
            int result = 0;
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[]
            {
                    new DataColumn("v_id", typeof(Int32)),
                    new DataColumn("sap_msg_id", typeof(String)),
                    new DataColumn("sap_claimno", typeof(String)),
                    new DataColumn("sap_kunnr", typeof(String)),
                    new DataColumn("sap_sernr", typeof(String)),
                    new DataColumn("sap_matnr", typeof(String)),
                    new DataColumn("sap_qmart", typeof(String)),
                    new DataColumn("sap_msg", typeof(String)),
                    new DataColumn("sap_flag",typeof(String))
            });

            foreach (SAP_AWDD_Response_Record item in list)
            {
                // Positional mapping: MsgId goes to sap_msg_id, CLAIMNO to sap_claimno, KUNNR to
                // sap_kunnr, SERNR to sap_sernr, MATNR to sap_matnr, QMART to sap_qmart, Message
                // to sap_msg and Flag to sap_flag.
                dt.Rows.Add(
                   item.VId,
                   item.MsgId,
                   item.CLAIMNO,
                   item.KUNNR,
                   item.SERNR,
                   item.MATNR,
                   item.QMART,
                   item.Message,
                   item.Flag
                    );
            }
            DbParam[] parameters = new DbParam[]
            {
                    new DbParam("@v_ids", v_ids, SqlDbType.VarChar),
                    new DbParam("@tbl_awdd", dt, SqlDbType.Structured)
            };
            DataSet ds = DbPf04.GetDataSet("usp_api_service_save_free_coupan_service", parameters);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
            }
            return result;
        }
    }
}
