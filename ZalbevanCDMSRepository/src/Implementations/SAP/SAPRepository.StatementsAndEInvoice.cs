/*
 * Moves records between SQL stored procedures and SAP-facing business models for one part of the
 * SAPRepository class, using the class's shared log and its two database helpers, Db and DbPf04.
 * The read methods call a procedure, map every row of its first result set into a push record, and
 * pass back through a ref string an id list taken from the first row of a second result set. The
 * save methods copy incoming arrays row by row into an in-memory DataTable whose column order must
 * match what the procedure expects, then hand that table to a bulk insert helper. The e-invoice
 * methods load a dealer's token settings, refresh an expired token over HTTP and store it, and
 * record IRN results. Two scheduler methods run procedures that either send mail per returned row
 * or do their own work.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.SAP;
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.EInvoice;
using Zalbevan.CDMS.Common;
using System.Web.Script.Serialization;
using Newtonsoft.Json;


namespace Zalbevan.CDMS.Repository.Implementations.SAP
{
    public partial class SAPRepository : Contracts.SAP.ISAPRepository
    {
        #region Public Methods

        /// <summary>
        /// This method use for get pf04 awdd for sap push.
        /// </summary>
        /// <param name="v_ids">This v_ids.</param>
        /// <returns>The list.</returns>
        public List<SAP_Coupan_AWDD_Response_Record> GetPF04AWDDForSAPPush(ref string v_ids)
        {
            // Stays null unless the first result set has rows, so callers get null, not an empty
            // list, when there is nothing to push or the query fails before any row is read.
            List<SAP_Coupan_AWDD_Response_Record> v_sapReqRecords = null;
            try
            {
                // DbPf04 is queried with no parameters and the web-service timeout, unlike the
                // save methods below, which use the command timeout.
                DataSet v_oDataSet = DbPf04.GetDataSet("usp_sal_get_free_coupan_service_for_sap_push", null, Common.Common.WebServiceTimeout);
                // The checks run left to right, so Tables[0] is only touched once the data set
                // exists and has at least one table.
                if (v_oDataSet != null && v_oDataSet.Tables.Count > 0 && v_oDataSet.Tables[0].Rows.Count > 0)
                {
                    // The list is created before any row is mapped. If a later row throws, for
                    // example on an absent column, the catch below returns the rows already added
                    // and v_ids keeps the caller's value.
                    v_sapReqRecords = new List<SAP_Coupan_AWDD_Response_Record>();
                    foreach (DataRow sapReq in v_oDataSet.Tables[0].Rows)
                    {
                        SAP_Coupan_AWDD_Response_Record sapRecord = new SAP_Coupan_AWDD_Response_Record();
                        // Only the vehicle id is read as an integer; every other column is copied
                        // as a string, so dates and amounts reach the record in whatever text form
                        // the procedure returns.
                        sapRecord.VId = DbPf04.ToInteger(sapReq["mst_vehicle_id"]);
                        sapRecord.BatchId = DbPf04.ToString(sapReq["batch_id"]);
                        sapRecord.VKORG = DbPf04.ToString(sapReq["VKORG"]);
                        sapRecord.VTWEG = DbPf04.ToString(sapReq["VTWEG"]);
                        sapRecord.SPARNT = DbPf04.ToString(sapReq["SPARNT"]);
                        sapRecord.KUNNR = DbPf04.ToString(sapReq["KUNNR"]);
                        sapRecord.SERNR = DbPf04.ToString(sapReq["SERNR"]);
                        sapRecord.MATNR = DbPf04.ToString(sapReq["MATNR"]);
                        sapRecord.QMART = DbPf04.ToString(sapReq["QMART"]);
                        sapRecord.COUPONNO = DbPf04.ToString(sapReq["COUPONNO"]);
                        sapRecord.SVCDATE = DbPf04.ToString(sapReq["SVCDATE"]);
                        sapRecord.SALEDATE = DbPf04.ToString(sapReq["SALEDATE"]);
                        sapRecord.FAILKM = DbPf04.ToString(sapReq["FAILKM"]);
                        sapRecord.CLAIMNO = DbPf04.ToString(sapReq["CLAIMNO"]);
                        sapRecord.CLAIMDATE = DbPf04.ToString(sapReq["CLAIMDATE"]);
                        sapRecord.CLM_AMT = DbPf04.ToString(sapReq["CLM_AMT"]);
                        sapRecord.GROSS_AMT = DbPf04.ToString(sapReq["GROSS_AMT"]);
                        sapRecord.TAX_RATE = DbPf04.ToString(sapReq["TAX_RATE"]);
                        sapRecord.WERKS = DbPf04.ToString(sapReq["WERKS"]);
                        sapRecord.TAX_INVNO = DbPf04.ToString(sapReq["TAX_INVNO"]);
                        sapRecord.TAX_INVDT = DbPf04.ToString(sapReq["TAX_INVDT"]);
                        sapRecord.SAC_CODE = DbPf04.ToString(sapReq["SAC_CODE"]);
                        sapRecord.CPNTYP = DbPf04.ToString(sapReq["CPNTYP"]);
                        sapRecord.SUBCPNTYP = DbPf04.ToString(sapReq["SUBCPNTYP"]);
                        sapRecord.IP_CAT = DbPf04.ToString(sapReq["IP_CAT"]);
                        sapRecord.DBFlag = DbPf04.ToString(sapReq["DBFlag"]);
                        v_sapReqRecords.Add(sapRecord);
                    }
                    // The id list comes from the first row of a second result set, read only after
                    // every row of the first has mapped. If that table or row is absent the
                    // indexer throws, the catch logs it, and the filled list comes back with v_ids
                    // unchanged.
                    v_ids = DbPf04.ToString(v_oDataSet.Tables[1].Rows[0]["v_ids"]);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller sees null or a possibly partial
                // list, never an exception.
                log.Error("Error in SAP.GetAWDDForSAPPush", ex);
            }
            return v_sapReqRecords;
        }

        /// <summary>
        /// This method use for get aw d d pf04 for sap push.
        /// </summary>
        /// <param name="v_ids">This v_ids.</param>
        /// <returns>The list.</returns>
        public List<SAP_AWDD_Push_Record> GetAWDDPF04ForSAPPush(ref string v_ids)
        {
            // Same contract as the method above: null when there are no rows, and a partly filled
            // list if mapping fails midway.
            List<SAP_AWDD_Push_Record> v_sapReqRecords = null;
            try
            {
                // The data set comes from DbPf04, while the column conversions below use the Db
                // helper's ToInteger and ToString.
                DataSet v_oDataSet = DbPf04.GetDataSet("usp_sal_get_awdd_for_sap_push", null, Common.Common.WebServiceTimeout);
                if (v_oDataSet != null && v_oDataSet.Tables.Count > 0 && v_oDataSet.Tables[0].Rows.Count > 0)
                {
                    v_sapReqRecords = new List<SAP_AWDD_Push_Record>();
                    // Each row becomes one SAP_AWDD_Push_Record. Columns are looked up by name, so
                    // a renamed column in the procedure surfaces as an exception caught below.
                    foreach (DataRow sapReq in v_oDataSet.Tables[0].Rows)
                    {
                        SAP_AWDD_Push_Record sapRecord = new SAP_AWDD_Push_Record();
                        sapRecord.VId = Db.ToInteger(sapReq["mst_vehicle_id"]);
                        sapRecord.BatchId = Db.ToString(sapReq["batch_id"]);
                        sapRecord.SerialNo = Db.ToString(sapReq["serial_no"]);
                        sapRecord.EquipmentNo = Db.ToString(sapReq["equipment_no"]);
                        sapRecord.SalesOrg = Db.ToString(sapReq["sales_org"]);
                        sapRecord.DistChannel = Db.ToString(sapReq["dist_channel"]);
                        sapRecord.CustomerPONo = Db.ToString(sapReq["customer_po_no"]);
                        sapRecord.Installer = Db.ToString(sapReq["installer_name"]);
                        sapRecord.NotificationType = Db.ToString(sapReq["notification_type"]);
                        sapRecord.CustomerPODate = Db.ToString(sapReq["customer_po_date"]);
                        sapRecord.ReceivedDate = Db.ToString(sapReq["received_date"]);
                        sapRecord.CustomerType = Db.ToString(sapReq["customer_type"]);
                        sapRecord.EquipmentType = Db.ToString(sapReq["equipment_type"]);
                        sapRecord.DealerType = Db.ToString(sapReq["dealer_type"]);
                        sapRecord.DealerCode = Db.ToString(sapReq["dealer_code"]);
                        sapRecord.SalesOffice = Db.ToString(sapReq["sales_office"]);
                        sapRecord.WarrantyDate = Db.ToString(sapReq["warranty_date"]);
                        sapRecord.NotificationNo = Db.ToString(sapReq["notification_no"]);
                        sapRecord.District = Db.ToString(sapReq["district"]);
                        sapRecord.State = Db.ToString(sapReq["state"]);
                        sapRecord.Pincode = Db.ToString(sapReq["pincode"]);
                        sapRecord.SZLand = Db.ToString(sapReq["sz_land"]);
                        sapRecord.IRLand = Db.ToString(sapReq["ir_land"]);
                        sapRecord.OwnLand = Db.ToString(sapReq["own_land"]);
                        sapRecord.LSLand = Db.ToString(sapReq["ls_land"]);
                        sapRecord.Ind = Db.ToString(sapReq["ind"]);
                        sapRecord.CharVal = Db.ToString(sapReq["char_val"]);
                        sapRecord.Material = Db.ToString(sapReq["material"]);
                        sapRecord.ErrText = Db.ToString(sapReq["err_text"]);
                        sapRecord.Flag = Db.ToString(sapReq["flag"]);
                        sapRecord.Name1 = Db.ToString(sapReq["name_1"]);
                        sapRecord.Name2 = Db.ToString(sapReq["name_2"]);
                        sapRecord.Name3 = Db.ToString(sapReq["name_3"]);
                        sapRecord.Name4 = Db.ToString(sapReq["name_4"]);
                        // Field1 and Field2 are read from field_1 and field_2 respectively.
                        sapRecord.Field1 = Db.ToString(sapReq["field_1"]);
                        sapRecord.Field2 = Db.ToString(sapReq["field_2"]);
                        sapRecord.Field3 = Db.ToString(sapReq["field_3"]);
                        sapRecord.Division = Db.ToString(sapReq["Division"]);
                        sapRecord.sales_date = Db.ToString(sapReq["sales_date"]);
                        sapRecord.hsn_code = Db.ToString(sapReq["hsn_code"]);
                        sapRecord.CouponNo = Db.ToString(sapReq["CouponNo"]);
                        sapRecord.SVCDate = Db.ToString(sapReq["SVCDate"]);
                        sapRecord.FailureKilometers = Db.ToString(sapReq["FailureKilometers"]);
                        sapRecord.ClaimNo = Db.ToString(sapReq["ClaimNo"]);
                        sapRecord.ClaimDate = Db.ToString(sapReq["ClaimDate"]);
                        sapRecord.ClaimAmount = Db.ToString(sapReq["ClaimAmount"]);
                        sapRecord.AmountinLocalCurrency = Db.ToString(sapReq["AmountinLocalCurrency"]);
                        sapRecord.TaxRate = Db.ToString(sapReq["TaxRate"]);
                        sapRecord.Plant = Db.ToString(sapReq["Plant"]);
                        sapRecord.TaxInvoiceNo = Db.ToString(sapReq["TaxInvoiceNo"]);
                        sapRecord.TaxInvoiceDate = Db.ToString(sapReq["TaxInvoiceDate"]);
                        sapRecord.CouponType = Db.ToString(sapReq["CouponType"]);
                        sapRecord.SubCouponType = Db.ToString(sapReq["SubCouponType"]);
                        sapRecord.IPCategory = Db.ToString(sapReq["IPCategory"]);
                        sapRecord.CustomerNo = Db.ToString(sapReq["CustomerNo"]);
                        sapRecord.DBFlag = Db.ToString(sapReq["DBFlag"]);
                        v_sapReqRecords.Add(sapRecord);
                    }
                    // As above, v_ids is set from the second result set only after the whole first
                    // table maps, and stays as passed when the first table is empty.
                    v_ids = Db.ToString(v_oDataSet.Tables[1].Rows[0]["v_ids"]);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.GetAWDDForSAPPush", ex);
            }
            return v_sapReqRecords;
        }

        /// <summary>
        /// Reads warranty tax invoices waiting to go to SAP from DbPf04 and sets wc_ids from the
        /// second result set. It returns null when there are none or the query fails, under the
        /// same rules as the two methods above.
        /// </summary>
        public List<SAP_WarrantyTaxInvoice_Push_Record> PF04GetWarrantyTaxInvoicesForSAPPush(ref string wc_ids)
        {
            List<SAP_WarrantyTaxInvoice_Push_Record> v_sapReqRecords = null;
            try
            {
                DataSet v_oDataSet = DbPf04.GetDataSet("usp_srv_get_warranty_tax_invoices_for_sap_push", null, Common.Common.WebServiceTimeout);
                if (v_oDataSet != null && v_oDataSet.Tables.Count > 0 && v_oDataSet.Tables[0].Rows.Count > 0)
                {
                    v_sapReqRecords = new List<SAP_WarrantyTaxInvoice_Push_Record>();
                    foreach (DataRow sapReq in v_oDataSet.Tables[0].Rows)
                    {
                        SAP_WarrantyTaxInvoice_Push_Record sapRecord = new SAP_WarrantyTaxInvoice_Push_Record();
                        // ClaimId and TaxInvoiceId are the only integer fields; the claim id comes
                        // from the column spelled clam_id.
                        sapRecord.ClaimId = Db.ToInteger(sapReq["clam_id"]);
                        sapRecord.TaxInvoiceId = Db.ToInteger(sapReq["tax_invoice_id"]);
                        sapRecord.SalesOrg = Db.ToString(sapReq["sales_org"]);
                        sapRecord.DealerCode = Db.ToString(sapReq["dealer_code"]);
                        sapRecord.RefNo = Db.ToString(sapReq["ref_no"]);
                        sapRecord.AccDocNo = Db.ToString(sapReq["acc_doc_no"]);
                        sapRecord.DocPostDate = Db.ToString(sapReq["doc_post_date"]);
                        sapRecord.CrdtNoteNo = Db.ToString(sapReq["credit_note_no"]);
                        sapRecord.CrdtNoteDate = Db.ToString(sapReq["credit_note_date"]);
                        sapRecord.TaxInvoiceNo = Db.ToString(sapReq["tax_invoice_no"]);
                        sapRecord.TaxInvoiceDate = Db.ToString(sapReq["tax_invoice_date"]);
                        sapRecord.NewTaxInvoiceNo = Db.ToString(sapReq["new_tax_invoice_no"]);
                        sapRecord.NewTaxInvoiceDate = Db.ToString(sapReq["new_tax_invoice_date"]);
                        sapRecord.DBFlag = Db.ToString(sapReq["DBflag"]);
                        v_sapReqRecords.Add(sapRecord);
                    }
                    // wc_ids is read from a column of that name in the second result set, under
                    // the same conditions as v_ids above.
                    wc_ids = Db.ToString(v_oDataSet.Tables[1].Rows[0]["wc_ids"]);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.PF04GetWarrantyTaxInvoicesForSAPPush", ex);
            }
            return v_sapReqRecords;
        }

        #endregion


        #region Save_WCP_Process
        /// <summary>
        /// This method use for save wcp process.
        /// </summary>
        /// <param name="list">This list.</param>
        /// <returns>The int.</returns>
        public int SaveWCPProcess(WarrantyProcess[] list)
        {
            // The column order here fixes the order of values in each row below and must match
            // what usp_sap_save_wcpprocess expects. All nine columns are strings.
            DataTable _list = new DataTable();
            _list.Columns.AddRange(new DataColumn[]{
                    new DataColumn("REFNO",typeof(string)),
                    new DataColumn("PARTNER",typeof(string)),
                    new DataColumn("CLAIMNO",typeof(string)),
                    new DataColumn("DECISION_CODE",typeof(string)),
                    new DataColumn("field_1",typeof(string)),
                    new DataColumn("field_2",typeof(string)),
                    new DataColumn("field_3",typeof(string)),
                    new DataColumn("message_id",typeof(string)),
                    new DataColumn("last_updated_date",typeof(string))
                });

            // There is no try block here, so a null array or a failing bulk insert throws to the
            // caller instead of returning 0.
            foreach (var v_item in list)
            {
                // Values are added by position, so ADD_FIELD1 to ADD_FIELD3 land in field_1 to
                // field_3, MESSAGE_ID in message_id and LAST_UPDATE in last_updated_date.
                // Reordering either list misaligns the data.
                _list.Rows.Add(new object[]{
                        v_item.REFNO,
                        v_item.PARTNER,
                        v_item.CLAIMNO,
                        v_item.DECISION_CODE,
                        v_item.ADD_FIELD1,
                        v_item.ADD_FIELD2,
                        v_item.ADD_FIELD3,
                        v_item.MESSAGE_ID,
                        v_item.LAST_UPDATE

                });
            }

            // The int result is whatever Db.BulkInstert2 returns for this procedure and the
            // sap_wcp_process name. The rows go to the Db database, whereas SaveCustLine writes
            // through DbPf04.
            return Db.BulkInstert2("usp_sap_save_wcpprocess", _list, "sap_wcp_process", Common.Common.CmdTimeout);
        }

        #endregion

        #region SaveCustLine
        /// <summary>
        /// This method use for save cust line.
        /// </summary>
        /// <param name="list">This list.</param>
        /// <returns>The int.</returns>
        public int SaveCustLine(CustLine[] list)
        {
            // Eleven string columns; Amount and CreationDate are kept as text rather than as
            // numeric or date types.
            DataTable _list = new DataTable();
            _list.Columns.AddRange(new DataColumn[]{
                    new DataColumn("AccountNumber",typeof(string)),
                    new DataColumn("AccountingDocNumber",typeof(string)),
                    new DataColumn("ReferenceDocNumber",typeof(string)),
                    new DataColumn("Amount",typeof(string)),
                    new DataColumn("LedgerAccount",typeof(string)),
                    new DataColumn("ItemText",typeof(string)),
                    new DataColumn("Text1",typeof(string)),
                    new DataColumn("Text2",typeof(string)),
                    new DataColumn("Text3",typeof(string)),
                    new DataColumn("MessageId",typeof(string)),
                    new DataColumn("CreationDate",typeof(string))
                });

            // An empty array yields an empty table that is still sent to the procedure. A null
            // array throws, since there is no catch here.
            foreach (var v_item in list)
            {
                _list.Rows.Add(new object[]{
                    v_item.AccountNumber, v_item.AccountingDocNumber, v_item.ReferenceDocNumber, v_item.Amount,
                    v_item.LedgerAccount, v_item.ItemText, v_item.Text1, v_item.Text2, v_item.Text3, v_item.MessageId,
                    v_item.CreationDate
                });
            }

            // The filled table goes to DbPf04 through usp_sap_cutomer_price_ins_upd with the name
            // @tbl_sap_customer_price, and the helper's int is returned unchanged.
            return DbPf04.BulkInstert2("usp_sap_cutomer_price_ins_upd", _list, "@tbl_sap_customer_price", Common.Common.CmdTimeout);
        }

        #endregion
        #region Dealer Account Statement
        /// <summary>
        /// This method use for save dlr account statement.
        /// </summary>
        /// <param name="list">This list.</param>
        /// <returns>The string.</returns>
        public string[] SaveDealerAccountStatement(DealerAccountStatement[] list)
        {
            // Starts as an array of two nulls, which is what the caller receives if anything below
            // throws.
            string[] v_result = new string[2];

            try
            {
                log.Info("Started SAP.SaveDealerAccountStatement...........");
                DataTable _list = new DataTable();
                // Unlike most save methods, this table has typed columns: FY is int and the four
                // balances are decimal, so each item's values must fit those types when the row is
                // added.
                _list.Columns.AddRange(new DataColumn[]{
                    new DataColumn("Dealer_Code",typeof(string)),
                    new DataColumn("FY",typeof(int)),
                    new DataColumn("Month",typeof(string)),
                    new DataColumn("Quarter",typeof(string)),
                    new DataColumn("CCA",typeof(string)),
                    new DataColumn("Opening_Balance",typeof(decimal)),
                    new DataColumn("Total_Debit",typeof(decimal)),
                    new DataColumn("Total_Credit",typeof(decimal)),
                    new DataColumn("Closing_Balance",typeof(decimal)),
                    new DataColumn("PI_Read_Datetime",typeof(string)),
                    new DataColumn("FLAG",typeof(string))

                });

                foreach (var v_item in list)
                {
                    // PI_Read_Datetime is trimmed before insert. A null value throws
                    // NullReferenceException here, and the catch returns the two-null array with
                    // nothing saved, because the bulk insert runs only after the whole loop.
                    _list.Rows.Add(new object[]{
                    v_item.Dealer_Code,v_item.FY, v_item.Month,v_item.Quarter,v_item.CCA,v_item.Opening_Balance,
                    v_item.Total_Debit, v_item.Total_Credit, v_item.Closing_Balance, v_item.PI_Read_Datetime.Trim(),v_item.Flag
                    });
                }


                // BulkInstert3 returns a string array that replaces the placeholder, and its
                // contents are passed to the caller as they are.
                v_result = Db.BulkInstert3("usp_sap_DealerAccountStatement_ins", _list, "@tbl_DealerAccountStatement", Common.Common.CmdTimeout);
                return v_result;
            }
            catch (Exception ex)
            {
                // The exception is logged and the placeholder array is returned instead of being
                // rethrown.
                log.Error("Error in SAP.SaveFreeCouponCreditNote", ex);
                return v_result;
            }
        }

        #endregion

        #region Save Base6Files
        /// <summary>
        /// This method use for save base64 files.
        /// </summary>
        /// <param name="base64_Files">This base64 files.</param>
        /// <returns>The int.</returns>
        public int SaveBase64Files(Base64_Files[] base64_Files)
        {
            try
            {
                log.Info("Started SAP.SaveBase64Files...........");
                // PDF_FIle and Excel_File are byte[] columns, so the files are stored decoded
                // rather than as base64 text.
                DataTable _list = new DataTable();
                _list.Columns.AddRange(new DataColumn[]{
                    new DataColumn("Dealer_Code",typeof(string)),
                    new DataColumn("FY",typeof(int)),
                    new DataColumn("Month",typeof(string)),
                    new DataColumn("Quarter",typeof(string)),
                    new DataColumn("PDF_FIle",typeof(byte[])),
                    new DataColumn("Excel_File",typeof(byte[]))
                });

                foreach (var v_item in base64_Files)
                {
                    // Each item's PDF and Excel strings are decoded with Convert.FromBase64String.
                    // A null string throws on its Length, and text that is not valid base64 throws
                    // FormatException; both are caught below.
                    byte[] pdf_file = new byte[v_item.PDF_File.Length];
                    pdf_file = Convert.FromBase64String(v_item.PDF_File);
                    byte[] excel_file = new byte[v_item.Excel_File.Length];
                    excel_file = Convert.FromBase64String(v_item.Excel_File);

                    // A row is added only after both of its files decode, and the bulk insert runs
                    // after the loop, so one bad item stops the whole batch and nothing is
                    // written.
                    _list.Rows.Add(new object[]
                    {
                        v_item.Dealer_Code,v_item.FY, v_item.Month,v_item.Quarter,pdf_file,excel_file
                    });
                }


                // Returns BulkInstert2's int on success and 0 on any exception.
                return Db.BulkInstert2("usp_sap_Base64File_tbl_ins", _list, "@tbl_Base64File", Common.Common.CmdTimeout);
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.SaveFreeCouponCreditNote", ex);
                return 0;
            }
        }

        #endregion


        #region Digital Lead
        /// <summary>
        /// This method use for insert digital leads.
        /// </summary>
        /// <param name="digitalLeadsList">This digital leads list.</param>
        /// <returns>The int.</returns>
        public int InsertDigitalLeads(List<DigitalLeadFTP> digitalLeadsList)
        {
            try
            {

                DataTable _list = new DataTable();
                // EnquiryDate and ExpectedDeliveryDate are DateTime columns and IsCorrect is bool,
                // so the item values must be of those types when each row is added.
                _list.Columns.AddRange(new DataColumn[]{
                    new DataColumn("RequestId",typeof(string)),
                    new DataColumn("CustomerName",typeof(string)),
                    new DataColumn("MobileNo",typeof(string)),
                    new DataColumn("State",typeof(string)),
                    new DataColumn("District",typeof(string)),
                    new DataColumn("City",typeof(string)),
                    new DataColumn("PreferredModel",typeof(string)),
                    new DataColumn("EnquiryDate",typeof(DateTime)),
                    new DataColumn("LeadSource",typeof(string)),
                    new DataColumn("ExpectedDeliveryDate",typeof(DateTime)),
                    new DataColumn("IsCorrect",typeof(bool))
                });

                // Distinct uses the default equality comparer for DigitalLeadFTP, so duplicates
                // are dropped only as that type defines equality; with reference equality, two
                // separate objects holding the same data both stay. A null list throws here and
                // the method returns 0.
                IEnumerable<DigitalLeadFTP> distinctItems = digitalLeadsList.Distinct();

                foreach (var v_item in distinctItems)
                {
                    // The request id is turned into a string from the property spelled RequistId.
                    // The other values follow the column order above.
                    _list.Rows.Add(new object[]{
                        v_item.RequistId.ToString(),v_item.CustomerName, v_item.MobileNo, v_item.State,
                        v_item.District, v_item.City, v_item.PreferredModel, v_item.EnquiryDate, v_item.LeadSource, v_item.ExpectedDeliveryDate,v_item.IsCorrect
                    });
                }

                // Leads go to DbPf04. Any exception while building the table or inserting it is
                // logged and 0 is returned.
                return DbPf04.BulkInstert2("usp_cc_import_digital_enquiry_scheduler", _list, "@tbl_enquiry_digital", Common.Common.CmdTimeout);
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.InsertDigitalLeads", ex);
                return 0;
            }
        }
        #endregion

        #region E Invoice
        /// <summary>
        /// Loads the e-invoice settings for one dealer and, when the stored token is flagged as
        /// expired, fetches and stores a new one before returning.
        /// </summary>
        public EInvoiceMaster GetTokenMaster(int DealerID)
        {
            // A fresh EInvoiceMaster is returned even when the procedure yields no row, and its
            // properties then stay at their defaults.
            EInvoiceMaster result = new EInvoiceMaster();
            DataSet dsEInvoiceMaster = new DataSet();
            var p2 = new DbParam[] { 
                         new DbParam("@adm_dealer_id", DealerID, SqlDbType.Int)
                    };

            // There is no try block in this method, so database, HTTP and JSON errors propagate to
            // the caller.
            dsEInvoiceMaster = Db.GetDataSet("usp_einvoice_master_details", p2);
            if (dsEInvoiceMaster != null && dsEInvoiceMaster.Tables.Count > 0 && dsEInvoiceMaster.Tables[0].Rows.Count > 0)
            {
                // Only the first row is read; any further rows are ignored.
                DataRow drEInvoiceMaster = dsEInvoiceMaster.Tables[0].Rows[0];
                result.MasterKey = Db.ToString(drEInvoiceMaster["MasterKey"]);
                result.GSPCode = Db.ToString(drEInvoiceMaster["GSPCode"]);
                result.IsTokenExpired = Db.ToString(drEInvoiceMaster["IsTokenExpired"]);
                result.DealerGSTIN = Db.ToString(drEInvoiceMaster["DealerGSTIN"]);
                result.DealerUser = Db.ToString(drEInvoiceMaster["DealerUser"]);
                result.DealerPassword = Db.ToString(drEInvoiceMaster["DealerPassword"]);
                result.Token = Db.ToString(drEInvoiceMaster["Token"]);

                // The flag is compared with "Y" exactly and case-sensitively. Any other value,
                // including an empty one, keeps the stored token.
                if (result.IsTokenExpired == "Y")
                {
                    // The auth request is built from further columns of the same row, including
                    // the one spelled HandelType.
                    AuthRequest objAuthRequest = new AuthRequest();
                    objAuthRequest.handle = Db.ToString(drEInvoiceMaster["handle"]);
                    objAuthRequest.password = Db.ToString(drEInvoiceMaster["password"]);
                    objAuthRequest.handleType = Db.ToString(drEInvoiceMaster["HandelType"]);
                    objAuthRequest.tokenDurationInMins = Db.ToString(drEInvoiceMaster["tokenDurationInMins"]);

                    var js = new JavaScriptSerializer();
                    // The request is serialized with JavaScriptSerializer, while the response
                    // below is parsed with Newtonsoft JsonConvert.
                    string jsonAuthRequest = js.Serialize(objAuthRequest);

                    bool blnError = false;
                    string strErrorMessage = string.Empty;
                    // EInvoiceService reports failure through blnError and strErrorMessage instead
                    // of throwing. Its first argument is passed as null here, and the URL is
                    // Common.AuthURL.
                    string jsonData = EInvoiceApi.EInvoiceService(null, jsonAuthRequest, Common.Common.AuthURL, ref blnError, ref strErrorMessage);
                    if (!blnError)
                    {
                        // The response is expected to deserialize into Root with the token at
                        // data.token. The new token is both returned and written back through
                        // UpdateToken, so later calls see it.
                        Root v2 = JsonConvert.DeserializeObject<Root>(jsonData);
                        result.Token = v2.data.token;
                        UpdateToken(v2.data.token);
                    }
                    else
                    {
                        // On a failed refresh the token is blanked rather than left as the expired
                        // one, so callers must handle an empty token. The error message is not
                        // kept.
                        result.Token = "";
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Saves a token through usp_einvoice_update. Only the token is passed, with no dealer id.
        /// </summary>
        public int UpdateToken(string token)
        {
            DataSet dsEInvoice = new DataSet();
            var p2 = new DbParam[] { 
                         new DbParam("@token", token, SqlDbType.NVarChar),
                    };

            dsEInvoice = Db.GetDataSet("usp_einvoice_update", p2);

            // Returns 1 whenever the call does not throw. The data set from the procedure is not
            // read, so 1 does not show that any row changed.
            return 1;
        }

        /// <summary>
        /// Records one e-invoice result for the invoice given by TaxInvoiceId. The IRN,
        /// acknowledgement, signed invoice and QR code, e-way bill fields, error details and status
        /// are all sent to usp_einvoice_add_irn.
        /// </summary>
        public int AddEinvoiceIRN(EInvoiceRespons obj)
        {
            DataSet _dsIRRequest = new DataSet();

            // Every value except TaxInvoiceId, sent as the Int @TaxId, goes as NVarChar, so dates
            // such as AckDt and EwbDt travel as text.
            var _params = new DbParam[] { 
                         new DbParam("@Irn", obj.Irn, SqlDbType.NVarChar), 
                         new DbParam("@AckNo", obj.AckNo, SqlDbType.NVarChar), 
                         new DbParam("@AckDt", obj.AckDt, SqlDbType.NVarChar), 
                         new DbParam("@errorjson", obj.errorjson, SqlDbType.NVarChar), 
                         new DbParam("@TaxId", obj.TaxInvoiceId, SqlDbType.Int), 
                         new DbParam("@errormsg", obj.errormsg, SqlDbType.NVarChar), 
                         new DbParam("@invoiceType", obj.InvoiceType, SqlDbType.NVarChar), 
                         new DbParam("@SignedInvoice", obj.SignedInvoice, SqlDbType.NVarChar), 
                         new DbParam("@SignedQRCode", obj.SignedQRCode, SqlDbType.NVarChar), 
                         new DbParam("@EwbNo", obj.EwbNo, SqlDbType.NVarChar), 
                         new DbParam("@EwbDt", obj.EwbDt, SqlDbType.NVarChar), 
                         new DbParam("@EwbValidTill", obj.EwbValidTill, SqlDbType.NVarChar), 
                         new DbParam("@Remarks", obj.Remarks, SqlDbType.NVarChar), 
                         new DbParam("@Status", obj.Status, SqlDbType.NVarChar)
                    };

            _dsIRRequest = Db.GetDataSet("usp_einvoice_add_irn", _params);

            // As with UpdateToken, 1 is returned whenever no exception is thrown, regardless of
            // what the procedure returns.
            return 1;
        }
        #endregion

        #region SCR
        /// <summary>
        /// This method use for save scr.
        /// </summary>
        /// <param name="scr">This scr.</param>
        /// <returns>The int.</returns>
        public int SaveSCR(PriceProcessingInterface[] scr)
        {
            try
            {
                log.Info("Started SAP.SCR...........");
                DataTable _list = new DataTable();
                // All 38 columns are strings, so quantities, net values, subtotals and taxes, both
                // the _O set and the plain set, are stored as text. The names and order must match
                // the row values below.
                _list.Columns.AddRange(new DataColumn[]{
                    new DataColumn("BillT",typeof(string)),
                    new DataColumn("BillDoc",typeof(string)),
                    new DataColumn("Payer",typeof(string)),
                    new DataColumn("BillingDate",typeof(string)),
                    new DataColumn("Dv",typeof(string)),
                    new DataColumn("DChl",typeof(string)),
                    new DataColumn("Plnt",typeof(string)),
                    new DataColumn("Val_Type",typeof(string)),
                    new DataColumn("Material",typeof(string)),
                    new DataColumn("Curr",typeof(string)),
                    new DataColumn("Sales_Doc",typeof(string)),
                    new DataColumn("QTY",typeof(string)),
                    new DataColumn("NetVal_O",typeof(string)),
                    new DataColumn("SubTOT1_O",typeof(string)),
                    new DataColumn("SubTOT2_O",typeof(string)),
                    new DataColumn("SubTOT6_O",typeof(string)),
                    new DataColumn("Tax_O",typeof(string)),
                    new DataColumn("NetVal",typeof(string)),
                    new DataColumn("SubTOT1",typeof(string)),
                    new DataColumn("SubTOT2",typeof(string)),
                    new DataColumn("SubTOT6",typeof(string)),
                    new DataColumn("Tax",typeof(string)),
                    new DataColumn("Ship_to_party",typeof(string)),
                    new DataColumn("RG",typeof(string)),
                    new DataColumn("CancBillDc",typeof(string)),
                    new DataColumn("Sold_to_pt",typeof(string)),
                    new DataColumn("CGrp",typeof(string)),
                    new DataColumn("CreatedOn",typeof(string)),
                    new DataColumn("Time",typeof(string)),
                    new DataColumn("RevPlant",typeof(string)),
                    new DataColumn("REJ1",typeof(string)),
                    new DataColumn("Profit_Ctr",typeof(string)),
                    new DataColumn("CCAR",typeof(string)),
                    new DataColumn("PONO",typeof(string)),
                    new DataColumn("LastUpdateDate",typeof(string)),
                    new DataColumn("Feild1",typeof(string)),
                    new DataColumn("Feild2",typeof(string)),
                    new DataColumn("Feild3",typeof(string))

                });


                // A null array throws inside the try and is logged with a 0 return. An empty array
                // still sends an empty table.
                foreach (var v_item in scr)
                {
                    // The last three values are passed as Feild1, Feild2, Feild3, matching the
                    // column order above.
                    _list.Rows.Add(new object[]{
                    v_item.BillT,v_item.BillDoc, v_item.Payer,v_item.BillingDate,v_item.Dv,v_item.DChl,
                    v_item.Plnt, v_item.Val_Type, v_item.Material, v_item.Curr, v_item.Sales_Doc, v_item.QTY,v_item.NetVal_O,v_item.SubTOT1_O,
                    v_item.SubTOT2_O,v_item.SubTOT6_O,v_item.Tax_O,v_item.NetVal,v_item.SubTOT1,v_item.SubTOT2,v_item.SubTOT6,v_item.Tax,v_item.Ship_to_party,
                    v_item.RG, v_item.CancBillDc, v_item.Sold_to_pt, v_item.CGrp, v_item.CreatedOn, v_item.Time, v_item.RevPlant, v_item.REJ1,v_item.Profit_Ctr,
                    v_item.CCAR,v_item.PONO,v_item.LastUpdateDate,v_item.Feild1,v_item.Feild2,v_item.Feild3
                    });
                }


                // Rows go to the Db database. The int from BulkInstert2 is returned on success,
                // and 0 on any exception.
                return Db.BulkInstert2("usp_sap_PriceProcessingInterface_ins", _list, "@tbl_scrtbl", Common.Common.CmdTimeout);
            }
            catch (Exception ex)
            {
                log.Error("Error in SAP.SCR", ex);
                return 0;
            }
        }

        #endregion

        /// <summary>
        /// Sends one mail per row that usp_get_open_jobcard_from_ccm_v1 returns, taking the
        /// recipients, subject and body from that row.
        /// </summary>
        public int GetOpenServiceJobcard()
        {
            int result = 0;
            // An empty parameter array is passed because the procedure is called with no inputs.
            DbParam[] sParams = { };

            DataSet dsJobcard = Db.GetDataSet("usp_get_open_jobcard_from_ccm_v1", sParams);
            if (dsJobcard != null && dsJobcard.Tables.Count > 0 && dsJobcard.Tables[0].Rows.Count > 0)
            {
                // This is set before sending, so 1 means rows were found, not that every mail went
                // out. With no try block, a send failure throws and skips the remaining rows.
                result = 1;
                foreach (DataRow v_item in dsJobcard.Tables[0].Rows)
                {
                    // Convert.ToString turns a DBNull address into an empty string. The three
                    // literal empty strings sit between the three addresses and the subject in the
                    // SendSpdEmail argument list.
                    Common.EmailUtility.SendSpdEmail(Convert.ToString(v_item["ccmEMail"]), Convert.ToString(v_item["sccmEMail"]),
                                    Convert.ToString(v_item["zsmEMail"]), "", "", "", Convert.ToString(v_item["Subjects"]), Convert.ToString(v_item["mailBody"]));
                }
            }

            return result;
        }

        /// <summary>
        /// Runs usp_Product_improvement_communication_dlr_schedluer and reports only whether the
        /// call completed.
        /// </summary>
        public int GetTSB()
        {
            int result = 0;
            try
            {

                DbParam[] sParams = { };

                // Passes 7200 as the timeout argument in place of the Common timeouts used
                // elsewhere. The returned data set is not read.
                DataSet dsAsync = Db.GetDataSet("usp_Product_improvement_communication_dlr_schedluer", sParams,7200);
                result = 1;
            }

            catch (Exception ex)
            {
                log.Error("Error in SAP.GetTSB", ex);
                // 0 signals a logged exception; the 1 set above only means the procedure call
                // returned.
                result = 0;
            }
            return result;
        }

    }
}
