/*
 * Maps the results of service stored procedures into business-model objects for packing slip
 * history, process LR (claim dispatch) search, save and history, and warranty claim PDF details.
 * Each method fills DbParam arrays from the request, runs one procedure through Db, and reads the
 * returned DataSet table by table, so the order and column names of the result sets are part of
 * each method's contract. Multi-table results are joined in memory: child rows are picked out of
 * later tables by filtering on the parent row's id. Status codes go back through ref parameters,
 * and the returned object or list is null whenever the procedure gives no rows or a non-positive
 * status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        #region Packing Slip
        /// <summary>
        /// Returns packing slips with their parts: table 0 holds one row per slip plus the status
        /// column, and table 1 holds the part rows of all slips, which are grouped under each slip
        /// by header id.
        /// </summary>
        public List<M_Packing_Slip_History> PackingSlipHistory(M_Get_Packing_Slip_History_Request request, ref int output)
        {
            // Stays null unless table 0 has rows and its status is positive, so callers must test
            // for null, not only for an empty list.
            List<M_Packing_Slip_History> result = null;
            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);

            // The four scope ids (user, branch, dealer, company) are the same filter set that the
            // other read methods in this class send.
            var data = Db.GetDataSet("usp_api_service_packing_slip_history", parameters);

            // When no table or no row comes back, output is never assigned, so the caller keeps
            // whatever value it passed in.
            if (data != null && data.Tables != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // Only the first row's result column is read as the status for the whole call. The
                // remaining rows are treated as data rows.
                output = Db.ToInteger(data.Tables[0].Rows[0]["result"]);

                // A zero or negative status skips mapping entirely, even though table 0 may still
                // hold rows.
                if (output > 0)
                {
                    result = new List<M_Packing_Slip_History>();

                    foreach (DataRow item in data.Tables[0].Rows)
                    {
                        M_Packing_Slip_History objResult = new M_Packing_Slip_History();

                        objResult.PackingSlipId = Db.ToInteger(item["packing_slip_id"]);
                        objResult.PackingSlipNo = Db.ToString(item["packing_slip_no"]);
                        objResult.PackingSlipDate = Db.ToString(item["packing_slip_date"]);

                        // DataTable.Select runs a filter expression over table 1. For slip id 25
                        // the filter is packing_slip_hdr_id=25, which returns only that slip's
                        // parts, so each slip scans the whole part table once.
                        DataRow[] datarow = data.Tables[1].Select(string.Format("packing_slip_hdr_id={0}", objResult.PackingSlipId));

                        if (datarow != null && datarow.Any())
                        {
                            foreach (DataRow row in datarow)
                            {
                                M_Packing_Slip_History_Part objPart = new M_Packing_Slip_History_Part();
                                objPart.ClaimNo = Db.ToString(row["claim_no"]);
                                objPart.ClaimPartId = Db.ToInteger(row["claim_part_id"]);
                                objPart.PartId = Db.ToInteger(row["part_id"]);
                                objPart.PartNo = Db.ToString(row["part_no"]);
                                objPart.PartDesc = Db.ToString(row["part_desc"]);
                                objPart.Qty = Db.ToInteger(row["qty"]);
                                objPart.UnitPrice = Db.ToDecimal(row["unit_price"]);
                                objPart.Total = Db.ToDecimal(row["total"]);
                                objPart.PackingType = Db.ToString(row["packing_type"]);
                                objPart.PackingNo = Db.ToInteger(row["pack_no"]);
                                // Parts are appended to the PartList already on the new slip
                                // object. A slip with no matching rows keeps that list as it is
                                // and is still added to the result.
                                objResult.PartList.Add(objPart);
                            }
                        }
                        result.Add(objResult);
                    }
                }
            }
            return result;
        }
        #endregion

        #region Process LR
        /// <summary>
        /// Returns a flat list of claims that the procedure reports for process LR as of the given
        /// date. Status handling is the same as in the history methods: status comes from row 0,
        /// and a positive status is needed to build the list.
        /// </summary>
        public List<M_ProcessLR_Claim> ProcessLRClaimSearch(M_ProcessLR_Claim_Search_Request request, ref int output)
        {
            List<M_ProcessLR_Claim> result = null;
            DbParam[] parameters = new DbParam[5];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            // Sent as SqlDbType.Date, so only the date part of AsOnDate is meant to count in the
            // search.
            parameters[4] = new DbParam("@as_on_date", request.AsOnDate, SqlDbType.Date);

            var data = Db.GetDataSet("usp_api_service_search_claim_for_process_lr", parameters);

            if (data != null && data.Tables != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // The status is read from the result column of the first claim row. Each row in
                // table 0 is then mapped as one claim.
                output = Db.ToInteger(data.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    result = new List<M_ProcessLR_Claim>();

                    foreach (DataRow item in data.Tables[0].Rows)
                    {
                        M_ProcessLR_Claim objResult = new M_ProcessLR_Claim();

                        objResult.ClaimId = Db.ToInteger(item["claim_id"]);
                        objResult.ClaimNo = Db.ToString(item["claim_no"]);
                        objResult.ClaimDate = Db.ToString(item["claim_date"]);
                        objResult.ClaimType = Db.ToString(item["claim_type"]);
                        result.Add(objResult);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Saves one or more process LR entries by sending all headers and their claims in a single
        /// call as two table-valued parameters. It returns one response row per saved entry,
        /// echoing the sync id so the caller can match each response to its input item.
        /// </summary>
        public List<M_Save_Process_LR_Response> SaveProcessLR(M_Save_Process_LR_Request request, ref int output)
        {
            List<M_Save_Process_LR_Response> result = null;

            #region Create Process LR Detail DataTable

            // Header table, one row per request item. Rows are added as object arrays, which
            // DataTable maps by column position, so the column order here must match the order of
            // the values below and of the table type the procedure expects.
            DataTable tblProcessLRHdr = new DataTable();
            tblProcessLRHdr.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("sync_id", typeof(long)),
                new DataColumn("process_lr_id", typeof(int)),
                new DataColumn("dispatch_date", typeof(string)),
                new DataColumn("no_of_cases", typeof(int))
            });

            // claim_id List
            DataTable tblProcessLRDtl = new DataTable();
            // Detail table, one row per claim. It repeats sync_id and process_lr_id so the
            // procedure can link each claim to its header row.
            tblProcessLRDtl.Columns.AddRange(new DataColumn[]
            {
                new DataColumn("sync_id", typeof(long)),
                new DataColumn("process_lr_id", typeof(int)),
                new DataColumn("claim_id", typeof(int)),
                new DataColumn("lr_no", typeof(string)),
                new DataColumn("lr_date", typeof(string)),
                new DataColumn("transporter", typeof(string))
            });

            // A null ProcessLRList makes this loop throw. For example, two items with 3 and 2
            // claims give 2 header rows and 5 detail rows.
            foreach (M_Save_Process_LR item in request.ProcessLRList)
            {
                tblProcessLRHdr.Rows.Add(new object[]
                {
                    item.SyncId,
                    item.ProcessLRId,
                    Common.Common.FormatDate(item.DispatchDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                    item.NoOfCases
                });

                // Items without claims still get a header row; they just add no detail rows.
                if (item.ClaimList != null && item.ClaimList.Any())
                {
                    foreach (M_Save_Process_LR_Claim claimitem in item.ClaimList)
                    {
                        // Each detail row carries the literal NA for lr_no and transporter, and
                        // the item's formatted dispatch date in the lr_date column. The real LR
                        // number, date and transporter are sent separately as the scalar
                        // parameters below.
                        tblProcessLRDtl.Rows.Add(new object[]
                        {
                            item.SyncId,
                            item.ProcessLRId,
                            claimitem.ClaimId,
                       "NA",
                        Common.Common.FormatDate(item.DispatchDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),
                        "NA"
                        });
                    }
                }
            }

            #endregion

            // The last three parameters take their values from the first list item only, so every
            // item saved in one call shares that LR number, LR date and transporter.
            DbParam[] parameters = new DbParam[9];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@tbl_plr_hdr", tblProcessLRHdr, SqlDbType.Structured);
            parameters[5] = new DbParam("@tbl_plr_dtl", tblProcessLRDtl, SqlDbType.Structured);
            // Indexing element 0 assumes ProcessLRList has at least one item; an empty list throws
            // ArgumentOutOfRangeException here.
            parameters[6] = new DbParam("@lr_no_new", request.ProcessLRList[0].LRNo, SqlDbType.VarChar);
            // The LR date is reformatted from DD_MM_YYYY with the same FormatDate call used for
            // the dispatch dates, and the resulting value is sent as a DateTime parameter.
            parameters[7] = new DbParam("@lr_date_new", Common.Common.FormatDate(request.ProcessLRList[0].LRDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB), SqlDbType.DateTime);
            parameters[8] = new DbParam("@transporter_new", request.ProcessLRList[0].Transporter, SqlDbType.VarChar);
            var data = Db.GetDataSet("usp_api_service_save_process_lr", parameters);

            if (data != null && data.Tables != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // Unlike the read methods, the status here comes from a retval column, and it does
                // not decide whether the response list is built.
                output = Db.ToInteger(data.Tables[0].Rows[0]["retval"]);

                // The response list depends only on a second table with rows being present. With
                // no such table, the result stays null while output may still carry a status.
                if (data.Tables.Count > 1 && data.Tables[1].Rows.Count > 0)
                {
                    result = new List<M_Save_Process_LR_Response>();

                    foreach (DataRow item in data.Tables[1].Rows)
                    {
                        M_Save_Process_LR_Response objResult = new M_Save_Process_LR_Response();
                        // Read as long to match the long sync_id column sent in both table-valued
                        // parameters.
                        objResult.SyncId = Db.ToLong(item["sync_id"]);
                        objResult.ProcessLRId = Db.ToInteger(item["process_lr_id"]);
                        objResult.ProcessLRNo = Db.ToString(item["process_lr_no"]);
                        objResult.Status = Db.ToInteger(item["status"]);
                        objResult.Message = Db.ToString(item["message"]);
                        result.Add(objResult);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns process LR history from three result sets: table 0 holds headers and status,
        /// table 1 holds claims keyed by process_lr_hdr_id, and table 2 holds image names keyed by
        /// process_lr_id.
        /// </summary>
        public List<M_Process_LR_History> ProcessLRHistory(M_Get_Process_LR_History_Request request, ref int output)
        {
            List<M_Process_LR_History> result = null;

            DbParam[] parameters = new DbParam[4];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);

            var data = Db.GetDataSet("usp_api_service_process_lr_history", parameters);

            if (data != null && data.Tables != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(data.Tables[0].Rows[0]["result"]);

                if (output > 0)
                {
                    result = new List<M_Process_LR_History>();

                    foreach (DataRow item in data.Tables[0].Rows)
                    {
                        M_Process_LR_History objResult = new M_Process_LR_History();
                        objResult.ProcessLRId = Db.ToInteger(item["process_lr_id"]);
                        objResult.ProcessLRNo = Db.ToString(item["process_lr_code"]);
                        objResult.DispatchDate = Db.ToString(item["process_lr_date"]);
                        objResult.NoOfCases = Db.ToInteger(item["cases_no"]);
                        // The single header image is built only when the converted name is not
                        // empty. Otherwise ProcessLRImage is set to an empty string rather than
                        // left unset.
                        if (Db.ToString(item["Image_name"]) != "" && Db.ToString(item["Image_name"]) != null)
                        {
                            objResult.ProcessLRImage = Common.Common.ProcessLrGetPath + Db.ToString(item["Image_name"]);
                        }
                        else
                        {
                            objResult.ProcessLRImage = "";
                        }

                        // Gathers this header's claims, each carrying its own LR number, LR date
                        // and transporter, by filtering table 1 on the header id.
                        DataRow[] datarow = data.Tables[1].Select(string.Format("process_lr_hdr_id={0}", objResult.ProcessLRId));

                        if (datarow != null && datarow.Any())
                        {
                            foreach (DataRow row in datarow)
                            {
                                M_Process_LR_History_Claim objClaim = new M_Process_LR_History_Claim();
                                objClaim.ClaimId = Db.ToInteger(row["claim_id"]);
                                objClaim.ClaimNo = Db.ToString(row["claim_no"]);
                                objClaim.ClaimDate = Db.ToString(row["claim_date"]);
                                objClaim.ClaimType = Db.ToString(row["claim_type"]);
                                objClaim.LRNo = Db.ToString(row["lr_no"]);
                                objClaim.LRDate = Db.ToString(row["lr_date"]);
                                objClaim.Transporter = Db.ToString(row["transporter"]);
                                objResult.ClaimList.Add(objClaim);
                            }
                        }

                        // Additional images come from table 2 and are filtered on a differently
                        // named key column, process_lr_id, than the claim table uses.
                        var dataImgURL = data.Tables[2].Select(string.Format("process_lr_id={0}", objResult.ProcessLRId));
                        if (dataImgURL != null && dataImgURL.Any())
                        {
                            string strImageName = "";
                            foreach (DataRow dtrowImgURL in dataImgURL)
                            {
                                strImageName = Db.ToString(dtrowImgURL["image_name"]);
                                // Blank image names are skipped, so the image list can be shorter
                                // than the matching rows. Each kept name gets the same
                                // ProcessLrGetPath prefix as the header image.
                                if (!string.IsNullOrEmpty(strImageName))
                                {
                                    M_Process_LR_Image objProcLrImgURL = new M_Process_LR_Image();
                                    objProcLrImgURL.ImageURL = Common.Common.ProcessLrGetPath + strImageName;
                                    objResult.ProcessLRImages.Add(objProcLrImgURL);
                                }
                            }
                        }
                        result.Add(objResult);
                    }
                }
            }

            return result;
        }
        #endregion

        #region Warranty Claim PDF
        /// <summary>
        /// Loads every field needed to render one warranty claim PDF. Table 0 has one header row,
        /// and optional tables 1 to 4 hold parts, labour, credit/debit notes and rejection debits.
        /// The PDF name and dealer email are also handed back through ref parameters.
        /// </summary>
        public M_Warranty_Claim_Details GetWarrantyClaimDetails(M_Get_Warranty_Claim_PDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_Warranty_Claim_Details result = null;

            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@claim_id", request.ClaimId, SqlDbType.Int);
            parameters[5] = new DbParam("@PdfType", request.PdfType, SqlDbType.Int);

            var data = Db.GetDataSet("usp_api_get_warranty_claim_dtl", parameters);

            if (data != null && data.Tables != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // All header fields come from this first row; any further rows in table 0 are
                // ignored.
                DataRow dataRow = data.Tables[0].Rows[0];

                output = Db.ToInteger(dataRow["result"]);
                // pdf_name and email are assigned before the status check, so the caller receives
                // them even when output is zero or negative and the method returns null.
                pdf_name = Db.ToString(dataRow["pdf_name"]);
                email = Db.ToString(dataRow["dealer_email"]);

                // Each optional table is guarded by a table count check, so the procedure may
                // return fewer result sets without this method throwing.
                if (output > 0)
                {
                    result = new M_Warranty_Claim_Details();
                    result.PDFName = Db.ToString(dataRow["pdf_name"]);

                    result.DealerName = Db.ToString(dataRow["dealer_name"]);
                    result.DealerDescription = Db.ToString(dataRow["dealer_description"]);
                    result.DealerCode = Db.ToString(dataRow["dealer_code"]);
                    result.DealerGST = Db.ToString(dataRow["dealer_gst"]);
                    result.DealerAddress = Db.ToString(dataRow["dealer_address"]);
                    result.DealerLocation = Db.ToString(dataRow["dealer_location"]);
                    result.DealerPincode = Db.ToString(dataRow["dealer_pincode"]);
                    result.DealerPhoneNo = Db.ToString(dataRow["dealer_phone"]);
                    result.DealerEmail = Db.ToString(dataRow["dealer_email"]);

                    result.ClaimNo = Db.ToString(dataRow["claim_no"]);
                    result.ClaimDate = Db.ToString(dataRow["claim_date"]);
                    result.InvoiceNo = Db.ToString(dataRow["invoice_no"]);
                    result.InvoiceDate = Db.ToString(dataRow["invoice_date"]);
                    result.TaxInvoiceNo = Db.ToString(dataRow["tax_invoice_no"]);
                    result.TaxInvoiceDate = Db.ToString(dataRow["tax_invoice_date"]);
                    result.NewTaxInvoiceNo = Db.ToString(dataRow["new_tax_invoice_no"]);
                    result.NewTaxInvoiceDate = Db.ToString(dataRow["new_tax_invoice_date"]);
                    result.AOName = Db.ToString(dataRow["ao_name"]);

                    result.FailureType = Db.ToString(dataRow["failure_type"]);
                    result.ChasisNo = Db.ToString(dataRow["chasis_no"]);
                    result.EngineNo = Db.ToString(dataRow["engine_no"]);
                    result.Model = Db.ToString(dataRow["model"]);
                    result.CustomerName = Db.ToString(dataRow["customer_name"]);
                    result.AWDDDate = Db.ToString(dataRow["awdd_date"]);
                    result.Hours = Db.ToString(dataRow["hours"]);
                    result.FailureOperation = Db.ToString(dataRow["failure_operation"]);
                    result.JobcardNo = Db.ToString(dataRow["jobcard_no"]);
                    result.RepairDate = Db.ToString(dataRow["repair_date"]);
                    result.ComplaintDate = Db.ToString(dataRow["complaint_date"]);
                    result.CustomerPhone = Db.ToString(dataRow["customer_phone"]);

                    result.Complaint = Db.ToString(dataRow["complaint"]);
                    result.Observation = Db.ToString(dataRow["observation"]);
                    result.Comments = Db.ToString(dataRow["comments"]);

                    result.LRNo = Db.ToString(dataRow["lr_no"]);
                    result.LRDate = Db.ToString(dataRow["lr_date"]);
                    result.Transporter = Db.ToString(dataRow["transporter"]);
                    result.ReceiptDate = Db.ToString(dataRow["receipt_date"]);
                    result.NoofCases = Db.ToInteger(dataRow["no_of_cases"]);

                    result.ClaimStatus = Db.ToString(dataRow["claim_status"]);
                    result.RejectionDesc = Db.ToString(dataRow["rejection_desc"]);

                    result.ApprovedBy = Db.ToString(dataRow["appr_by"]);
                    result.ApprovedName = Db.ToString(dataRow["appr_name"]);
                    result.ApprovedRemarks = Db.ToString(dataRow["appr_remarks"]);
                    result.ApprovedDate = Db.ToString(dataRow["appr_date"]);

                    result.ApprovedBy2 = Db.ToString(dataRow["appr_by_2"]);
                    result.ApprovedName2 = Db.ToString(dataRow["appr_name_2"]);
                    result.ApprovedRemarks2 = Db.ToString(dataRow["appr_remarks_2"]);
                    result.ApprovedDate2 = Db.ToString(dataRow["appr_date_2"]);

                    result.GwReason = Db.ToString(dataRow["gw_reason"]);
                    result.GwShare = Db.ToString(dataRow["gw_share"]);
                    result.TaxInvoiceCreditNo = Db.ToString(dataRow["CreditNo"]);
                    result.TaxInvoiceCreditDate = Db.ToString(dataRow["CreditDate"]);
                    result.AddField2 = Db.ToString(dataRow["AddField2"]);
                    result.is_machinery = Db.ToString(dataRow["is_machinery"]);

                    // Serial numbers are assigned here in row order, not read from the data, so
                    // the procedure's row order decides the numbering: three part rows become SrNo
                    // 1, 2 and 3.
                    int count = 1;
                    if (data.Tables.Count > 1 && data.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow parts in data.Tables[1].Rows)
                        {
                            M_Warranty_Claim_Part objPart = new M_Warranty_Claim_Part();
                            objPart.SrNo = count;
                            objPart.PartNo = Db.ToString(parts["part_no"]);
                            objPart.PartDesc = Db.ToString(parts["part_desc"]);
                            objPart.Qty = Db.ToInteger(parts["qty"]);
                            objPart.Amount = Db.ToDecimal(parts["amount"]);
                            objPart.MakeCode = Db.ToString(parts["make_code"]);
                            objPart.DefectCode = Db.ToString(parts["defect_code"]);
                            objPart.FOC = Db.ToString(parts["foc"]);
                            count++;

                            result.Parts.Add(objPart);
                        }
                    }

                    // Labour numbering restarts at 1 and runs independently of the parts
                    // numbering.
                    if (data.Tables.Count > 2 && data.Tables[2].Rows.Count > 0)
                    {
                        count = 1;
                        foreach (DataRow labour in data.Tables[2].Rows)
                        {
                            M_Warranty_Claim_Labour objLabour = new M_Warranty_Claim_Labour();
                            objLabour.SrNo = count;
                            objLabour.LabourCode = Db.ToString(labour["labour_code"]);
                            objLabour.LabourDesc = Db.ToString(labour["labour_desc"]);
                            objLabour.Amount = Db.ToDecimal(labour["amount"]);
                            objLabour.DefectCode = Db.ToString(labour["defect_code"]);
                            objLabour.MakeCode = Db.ToString(labour["make_code"]);
                            count++;

                            result.Labours.Add(objLabour);
                        }
                    }

                    // Credit/debit rows are copied as they are and their amounts summed. If table
                    // 3 is missing or empty, CreditDebitGrandTotal is not assigned by this method.
                    if (data.Tables.Count > 3 && data.Tables[3].Rows.Count > 0)
                    {
                        count = 1;
                        decimal Total;
                        Total = 0;
                        foreach (DataRow credDeb in data.Tables[3].Rows)
                        {
                            WarrantyCreditDebit objCreditDebit = new WarrantyCreditDebit();
                            objCreditDebit.CredtDebitNo = Db.ToString(credDeb["CredtDebitNo"]);
                            objCreditDebit.CredtDebitDate = Db.ToString(credDeb["CredtDebitDate"]);
                            objCreditDebit.Amount = Db.ToDecimal(credDeb["Amount"]);
                            objCreditDebit.Qty = Db.ToDecimal(credDeb["Qty"]);
                            objCreditDebit.ClaimNo = Db.ToString(credDeb["ClaimNo"]);
                            objCreditDebit.ClaimDate = Db.ToString(credDeb["ClaimDate"]);
                            objCreditDebit.Part = Db.ToString(credDeb["Part"]);
                            objCreditDebit.PartDescription = Db.ToString(credDeb["PartDescription"]);
                            objCreditDebit.PartialRejectionTaxInvoice = Db.ToString(credDeb["PartialRejectionTaxInvoice"]);
                            // Running sum of the row amounts; for example, rows of 100.50 and
                            // 49.50 make a grand total of 150.00.
                            Total += objCreditDebit.Amount;
                            result.CreditDebits.Add(objCreditDebit);
                        }
                        result.CreditDebitGrandTotal = 0;
                        result.CreditDebitGrandTotal = Total;
                    }

                    // Rejection debits follow the same pattern as the credit/debit block, with a
                    // separate total in CreditDebitGrandTotalRej.
                    if (data.Tables.Count > 4 && data.Tables[4].Rows.Count > 0)
                    {
                        decimal TotalSap;
                        TotalSap = 0;
                        count = 1;
                        foreach (DataRow credDebSap in data.Tables[4].Rows)
                        {
                            WarrantySapRejection objSapRejectionDebit = new WarrantySapRejection();
                            // In this table the source columns are DebitNote and DebitDate, but
                            // they fill the same CredtDebitNo and CredtDebitDate properties used
                            // for credit/debit rows.
                            objSapRejectionDebit.CredtDebitNo = Db.ToString(credDebSap["DebitNote"]);
                            objSapRejectionDebit.CredtDebitDate = Db.ToString(credDebSap["DebitDate"]);
                            objSapRejectionDebit.Amount = Db.ToDecimal(credDebSap["Amount"]);
                            objSapRejectionDebit.Qty = Db.ToDecimal(credDebSap["Qty"]);
                            objSapRejectionDebit.ClaimNo = Db.ToString(credDebSap["ClaimNo"]);
                            objSapRejectionDebit.ClaimDate = Db.ToString(credDebSap["ClaimDate"]);
                            objSapRejectionDebit.Part = Db.ToString(credDebSap["Part"]);
                            objSapRejectionDebit.PartDescription = Db.ToString(credDebSap["PartDescription"]);
                            objSapRejectionDebit.RejectedCode = Db.ToString(credDebSap["RejectedCode"]);
                            objSapRejectionDebit.RejectedReason = Db.ToString(credDebSap["RejectedReason"]);

                            TotalSap += objSapRejectionDebit.Amount;
                            result.WarrantySapRejections.Add(objSapRejectionDebit);
                        }
                        // Set only when table 4 has rows; for example, two rejections of 200 and
                        // 300 give 500.
                        result.CreditDebitGrandTotalRej = 0;
                        result.CreditDebitGrandTotalRej = TotalSap;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Stores a PDF file name against a claim. It takes the same request type as
        /// GetWarrantyClaimDetails, so a caller can pass the request it used there together with
        /// the file name.
        /// </summary>
        public int UpdateWarrantyClaimPDF(M_Get_Warranty_Claim_PDF request, string pdf_name)
        {
            DbParam[] parameters = new DbParam[6];
            parameters[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameters[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameters[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameters[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameters[4] = new DbParam("@claim_id", request.ClaimId, SqlDbType.Int);
            parameters[5] = new DbParam("@pdf_name", pdf_name, SqlDbType.VarChar);

            // Returns whatever integer Db.Insert yields for the procedure call; no DataSet is read
            // here.
            return Db.Insert("usp_api_upd_warranty_claim_pdf", parameters, true);
        }
        #endregion
    }
}
