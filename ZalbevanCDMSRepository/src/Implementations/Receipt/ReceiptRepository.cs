/*
 * Reads and writes receipt records through stored procedures and maps their result tables onto
 * receipt models. Each method builds a DbParam array from its request and passes it, with a
 * procedure name, to Db.GetDataSet or Db.Insert. It then reads columns from the returned DataSet
 * by name, so the column names here must match what the procedures return. The save methods also
 * send the request's payments as a table-valued parameter. The list methods join header rows to
 * payment rows from a second result table. The class has no fields, so calls share no state and
 * can be made in any order.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Receipt;
using Zalbevan.CDMS.BusinessModel.Sales;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Receipt;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Receipt
{
    /// <summary>
    /// Ten public methods in three families: three save variants, four list variants and two
    /// sale-receipt detail variants, plus one PDF-name update. Within a family the bodies match and
    /// only the stored procedure name differs. A column rename in one procedure therefore needs the
    /// matching edit in its twin method.
    /// </summary>
    public class ReceiptRepository : IReceiptRepository
    {
        /// <summary>
        /// Builds a payment table and a header parameter set from the request, runs
        /// usp_api_save_receipt, and copies result and PrvInvoiceDate from the first returned row
        /// into a new DBResponse. When nothing comes back, or result is DBNull, the DBResponse is
        /// returned exactly as its constructor left it.
        /// </summary>
        public DBResponse SaveReceipt(M_Save_Receipt_Request request)
        {
            DBResponse dBResponse = new DBResponse();
            // One row per payment, sent as @tbl_receipt with SqlDbType.Structured. The seven
            // columns are matched to the values in the Rows.Add call below by position, not by
            // name. Adding, removing or reordering a column here means changing that call in the
            // same way.
            DataTable tbl_receipt = new DataTable();
            tbl_receipt.Columns.AddRange(new DataColumn[] {
                 new DataColumn("payment_type_id", typeof(int)), new DataColumn("payment_no", typeof(string)), new DataColumn("payment_date", typeof(DateTime)),
                 new DataColumn("bank_name", typeof(string)), new DataColumn("bank_location", typeof(string)),new DataColumn("amount_received", typeof(decimal)),
                 new DataColumn("remarks", typeof(string))
            });
            // Payments must not be null, because foreach over a null list throws. An empty list
            // still sends a table that has its columns but no rows.
            foreach (M_Payment_Detail detail in request.Payments)
            {
                // Values are positional and must follow the column order above: type id, number,
                // date, bank name, bank location, amount, remarks. The payment date string goes
                // through FormatDateNull with the DD_MM_YYYY and FullDateDB constants before being
                // stored. Whatever comes back must be accepted by the DateTime column, or Rows.Add
                // throws.
                tbl_receipt.Rows.Add(detail.PaymentTypeId, detail.PaymentNo, Common.Common.FormatDateNull(detail.PaymentDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB), detail.BankName, detail.BankLocation, detail.Amount, detail.Remarks);
            }
            // The header parameters are the same across all three save methods. The receipt date
            // gets the same FormatDateNull treatment as each payment date. Module and receipt type
            // id are sent as Char, while the list methods send module as VarChar.
            DbParam[] parameters = new DbParam[]
            {   new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@module_code",request.Module,SqlDbType.Char),
                new DbParam("@receipt_date",Common.Common.FormatDateNull(request.ReceiptDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),SqlDbType.DateTime),
                new DbParam("@reference_id",request.ReferenceId,SqlDbType.Int),
                new DbParam("@reference_type_id",request.ReferenceTypeId,SqlDbType.Int),
                new DbParam("@receipt_type_id",request.ReceiptTypeId,SqlDbType.Char),
                new DbParam("@total_amount",request.ReceiptAmount,SqlDbType.Decimal),
                new DbParam("@balance_amount",request.BalanceAmount,SqlDbType.Decimal),
                new DbParam("@invoice_amount",request.InvoiceAmount,SqlDbType.Decimal),
                new DbParam("@remarks",request.Remarks,SqlDbType.VarChar),
                new DbParam("@jobcard_id",request.JobcardId,SqlDbType.Int),
                new DbParam("@tbl_receipt",tbl_receipt,SqlDbType.Structured)
            };
            // This procedure name is the only line that differs from SaveCreditBillReceipt and
            // SaveReceiptFM.
            DataSet data = Db.GetDataSet("usp_api_save_receipt", parameters);
            // A null DataSet, a DataSet with no tables, or an empty first table all skip the
            // mapping. The caller then gets the default DBResponse and no exception.
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                DataRow row = data.Tables[0].Rows[0];
                // Both fields are set together and only when result holds a value. For example, a
                // first row with result = 3 yields StatusId 3 and Date taken from PrvInvoiceDate.
                // When result is DBNull, neither field is touched. Convert.ToInt32 throws if
                // result holds something that is not numeric.
                if (row != null && !DBNull.Value.Equals(row["result"]))
                {
                    dBResponse.StatusId = Convert.ToInt32(row["result"]);
                    // The PrvInvoiceDate column must be present whenever result is non-null,
                    // because the DataRow indexer throws on an unknown column name.
                    dBResponse.Date = Convert.ToString(row["PrvInvoiceDate"]);
                }
            }
            return dBResponse;
        }

        /// <summary>
        /// Returns one M_Receipt_Response per header row and passes the procedure's status code out
        /// through output. If no row comes back, output is never assigned and keeps whatever value
        /// the caller passed in. Callers should set it before the call if they test it afterwards.
        /// </summary>
        public List<M_Receipt_Response> GetReceipts(M_Get_Receipt_Request request, ref int output)
        {
            List<M_Receipt_Response> responses = new List<M_Receipt_Response>();
            // The same ten filter parameters are used by all four list methods. The from and to
            // dates are passed through as they are, with no FormatDateNull conversion.
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@reference_type_id",request.ReferenceTypeId,SqlDbType.Int),
                new DbParam("@reference_id",request.ReferenceId,SqlDbType.Int),
                new DbParam("@module_code",request.Module,SqlDbType.VarChar),
                new DbParam("@from_date",request.FromDate,SqlDbType.DateTime),
                new DbParam("@to_date",request.ToDate,SqlDbType.DateTime),
                new DbParam("@jobcard_id",request.JobcardId,SqlDbType.Int)
           };
            // The result has two tables: the first holds receipt headers, each carrying a result
            // column, and the second holds payment lines keyed by receipt_dncn_hdr_id.
            DataSet data = Db.GetDataSet("usp_api_get_receipts_by_reference_type", parameters);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // The status is read from the first header row only, yet every row of the same
                // table is then mapped as a receipt. For example, three header rows with result 1
                // produce three responses, and output is set to 1.
                output = Db.ToInteger(data.Tables[0].Rows[0]["result"]);
                // When the status is zero or negative, no rows are mapped. The method returns an
                // empty list, and output carries the code.
                if (output > 0)
                {
                    foreach (DataRow row in data.Tables[0].Rows)
                    {
                        M_Receipt_Response response = new M_Receipt_Response();
                        // The header id comes from rcp_receipt_dncn_hdr_id, but the payment rows
                        // are filtered on receipt_dncn_hdr_id in the second table. The two column
                        // names differ, so both must be kept in step with the procedure.
                        response.ReceiptId = Db.ToInteger(row["rcp_receipt_dncn_hdr_id"]);
                        response.ReceiptTypeId = Db.ToInteger(row["receipt_type_id"]);
                        response.ReceiptNo = Db.ToString(row["document_no"]);
                        response.ReceiptDate = Db.ToString(row["document_date"]);
                        response.ReceiptAmount = Db.ToDecimal(row["total_amount"]);
                        response.BalanceAmount = Db.ToDecimal(row["payable_amount"]);
                        response.Remarks = Db.ToString(row["remarks"]);

                        // DataTable.Select filters the second table with a text expression built
                        // from the integer id. For example, ReceiptId 42 gives
                        // "receipt_dncn_hdr_id = 42" and returns every payment row with that
                        // value, in table order.
                        DataRow[] data1 = data.Tables[1].Select("receipt_dncn_hdr_id = " + response.ReceiptId);
                        if (data1 != null && data1.Any())
                        {
                            foreach (DataRow row1 in data1)
                            {
                                M_Payment_Detail detail = new M_Payment_Detail();
                                // The returned column is payment_mode_id, while the save side
                                // sends payment_type_id. Both land in PaymentTypeId.
                                detail.PaymentId = Db.ToInteger(row1["rcp_receipt_dncn_dtl_id"]);
                                detail.PaymentTypeId = Db.ToInteger(row1["payment_mode_id"]);
                                detail.PaymentNo = Db.ToString(row1["payment_no"]);
                                detail.PaymentDate = Db.ToString(row1["payment_date"]);
                                detail.BankName = Db.ToString(row1["bank_name"]);
                                detail.BankLocation = Db.ToString(row1["bank_location"]);
                                // Amount comes from received_amount, while the save table calls
                                // the same value amount_received.
                                detail.Amount = Db.ToDecimal(row1["received_amount"]);
                                detail.Remarks = Db.ToString(row1["remarks"]);
                                // Payments must already be a list on a new M_Receipt_Response,
                                // since nothing here creates it.
                                response.Payments.Add(detail);
                            }
                        }
                        // A header with no matching payment rows is still added, with an empty
                        // Payments list.
                        responses.Add(response);
                    }
                }
            }
            return responses;
        }

        /// <summary>
        /// Loads one receipt's print data for a single receipt id. It returns null unless the first
        /// row's result is positive. pdf_name and email are written from that row before the status
        /// check, so they reflect the row even when null is returned. If there is no row at all,
        /// all three ref values keep what the caller passed in.
        /// </summary>
        public M_SaleReceipt_Details GetSaleReceiptDetails(M_Get_SaleReceipt_PDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_SaleReceipt_Details details = null;
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@receipt_id",request.ReceiptId,SqlDbType.Int)
           };
            // The first table is a single header row. The optional second table holds the payment
            // lines to print.
            DataSet data = Db.GetDataSet("usp_api_get_sale_receipt_dtl", parameters);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                DataRow row = data.Tables[0].Rows[0];
                // The three ref values are set first, whatever the status, so a caller can read
                // pdf_name and email even on a non-positive result.
                output = Db.ToInteger(row["result"]);
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);
                if (output > 0)
                {
                    // details is created only here. Every field below is read from the same first
                    // row, so each listed column must exist in it or the indexer throws.
                    details = new M_SaleReceipt_Details();
                    details.ReceiptHead = Db.ToString(row["receipt_head"]);
                    // PDFName and the pdf_name ref value are read from the same column, so they
                    // always hold the same value after a positive result.
                    details.PDFName = Db.ToString(row["pdf_name"]);
                    details.DealerName = Db.ToString(row["dealer_name"]);
                    details.DealerGST = Db.ToString(row["dealer_gst"]);
                    details.DealerAddress = Db.ToString(row["dealer_address"]);
                    details.DealerLocation = Db.ToString(row["dealer_location"]);
                    details.BranchLocation = Db.ToString(row["branch_location"]);
                    details.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    details.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    // DealerEmail and the email ref value likewise share the dealer_email column.
                    details.DealerEmail = Db.ToString(row["dealer_email"]);
                    details.ReferenceNo = Db.ToString(row["reference_no"]);
                    details.ReceiptType = Db.ToString(row["receipt_type"]);
                    details.ReceiptNo = Db.ToString(row["doc_no"]);
                    details.ReceiptDate = Db.ToString(row["doc_date"]);
                    details.CustomerName = Db.ToString(row["cust_name"]);
                    details.FatherName = Db.ToString(row["father_name"]);
                    details.CustomerPhoneNo = Db.ToString(row["cust_phno"]);
                    details.CustomerAddress = Db.ToString(row["cust_address"]);
                    details.CustomerAddress2 = Db.ToString(row["cust_address_2"]);
                    details.CustomerVillage = Db.ToString(row["cust_village"]);
                    details.CustomerTehsil = Db.ToString(row["cust_tehsil"]);
                    details.CustomerDistrict = Db.ToString(row["cust_district"]);
                    details.CustomerPincode = Db.ToString(row["cust_pincode"]);
                    // GrandTotal is read from the header's total_amount. It is not summed from the
                    // item amounts below, so the two can differ if the procedure returns them that
                    // way.
                    details.GrandTotal = Db.ToDecimal(row["total_amount"]);
                    details.Remarks = Db.ToString(row["remarks"]);
                    details.Date = Db.ToString(row["curr_date"]);
                    details.Time = Db.ToString(row["curr_time"]);
                    details.CreatedBy = Db.ToString(row["created_by"]);
                    details.TNC = Db.ToString(row["tnc"]);
                    // Unlike the list methods, this checks that a second table exists before
                    // reading it. A receipt with no payment rows still returns details, with an
                    // empty Items list.
                    if (data.Tables.Count > 1 && data.Tables[1].Rows.Count > 0)
                    {
                        M_SaleReceipt_Item item;
                        int sl = 1;
                        foreach (DataRow dr in data.Tables[1].Rows)
                        {
                            item = new M_SaleReceipt_Item();
                            item.Line = sl;
                            item.PaymentMode = Db.ToString(dr["payment_mode"]);
                            item.PaymentNo = Db.ToString(dr["payment_no"]);
                            item.PaymentDate = Db.ToString(dr["payment_date"]);
                            item.BankName = Db.ToString(dr["bank_name"]);
                            item.BankLocation = Db.ToString(dr["bank_location"]);
                            item.Remarks = Db.ToString(dr["remarks"]);
                            // The item amount comes from the amt column, not received_amount as in
                            // the list methods.
                            item.Amount = Db.ToDecimal(dr["amt"]);
                            // Items must already be a list on a new M_Saleresceipt_Details, since
                            // nothing here creates it.
                            details.Items.Add(item);
                            sl++;
                        }
                    }
                }
            }
            // The caller must handle null: it comes back when there is no row, or when result is
            // zero or negative.
            return details;
        }

        /// <summary>
        /// Stores a PDF name against a receipt, using the same identity fields as the detail
        /// readers plus the name. It returns the integer Db.Insert yields for
        /// usp_api_upd_sale_receipt_pdf, with no check or mapping here.
        /// </summary>
        public int UpdateSaleReceiptPDF(M_Get_SaleReceipt_PDF request, string pdf_name)
        {
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@receipt_id",request.ReceiptId,SqlDbType.Int),
                new DbParam("@pdf_name",pdf_name,SqlDbType.VarChar)
           };
            return Db.Insert("usp_api_upd_sale_receipt_pdf", parameters, true);
        }

        /// <summary>
        /// Identical to SaveReceipt in table layout, parameters and result handling. Only the
        /// procedure name differs, so the same column-order and date-conversion rules apply.
        /// </summary>
        public DBResponse SaveCreditBillReceipt(M_Save_Receipt_Request request)
        {
            DBResponse dBResponse = new DBResponse();
            // Same seven-column layout as in SaveReceipt. Keep the two in step if the table-valued
            // parameter's shape changes.
            DataTable tbl_receipt = new DataTable();
            tbl_receipt.Columns.AddRange(new DataColumn[] {
                 new DataColumn("payment_type_id", typeof(int)), new DataColumn("payment_no", typeof(string)), new DataColumn("payment_date", typeof(DateTime)),
                 new DataColumn("bank_name", typeof(string)), new DataColumn("bank_location", typeof(string)),new DataColumn("amount_received", typeof(decimal)),
                 new DataColumn("remarks", typeof(string))
            });
            foreach (M_Payment_Detail detail in request.Payments)
            {
                // Same positional order as the column list, with the payment date passed through
                // FormatDateNull.
                tbl_receipt.Rows.Add(detail.PaymentTypeId, detail.PaymentNo, Common.Common.FormatDateNull(detail.PaymentDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB), detail.BankName, detail.BankLocation, detail.Amount, detail.Remarks);
            }
            DbParam[] parameters = new DbParam[]
            {   new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@module_code",request.Module,SqlDbType.Char),
                new DbParam("@receipt_date",Common.Common.FormatDateNull(request.ReceiptDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),SqlDbType.DateTime),
                new DbParam("@reference_id",request.ReferenceId,SqlDbType.Int),
                new DbParam("@reference_type_id",request.ReferenceTypeId,SqlDbType.Int),
                new DbParam("@receipt_type_id",request.ReceiptTypeId,SqlDbType.Char),
                new DbParam("@total_amount",request.ReceiptAmount,SqlDbType.Decimal),
                new DbParam("@balance_amount",request.BalanceAmount,SqlDbType.Decimal),
                new DbParam("@invoice_amount",request.InvoiceAmount,SqlDbType.Decimal),
                new DbParam("@remarks",request.Remarks,SqlDbType.VarChar),
                new DbParam("@jobcard_id",request.JobcardId,SqlDbType.Int),
                new DbParam("@tbl_receipt",tbl_receipt,SqlDbType.Structured)
            };
            // Only this procedure name separates credit-bill saves from the standard save path.
            DataSet data = Db.GetDataSet("usp_enhance_api_save_creditBill_receipt", parameters);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                DataRow row = data.Tables[0].Rows[0];
                // StatusId and Date are filled only when result is non-null. Otherwise the default
                // DBResponse is returned.
                if (row != null && !DBNull.Value.Equals(row["result"]))
                {
                    dBResponse.StatusId = Convert.ToInt32(row["result"]);
                    dBResponse.Date = Convert.ToString(row["PrvInvoiceDate"]);
                }
            }
            return dBResponse;
        }

        /// <summary>
        /// Same mapping as GetReceipts against a different procedure. output again stays at the
        /// caller's value when no rows come back.
        /// </summary>
        public List<M_Receipt_Response> GetCreditBillReceipts(M_Get_Receipt_Request request, ref int output)
        {
            List<M_Receipt_Response> responses = new List<M_Receipt_Response>();
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@reference_type_id",request.ReferenceTypeId,SqlDbType.Int),
                new DbParam("@reference_id",request.ReferenceId,SqlDbType.Int),
                new DbParam("@module_code",request.Module,SqlDbType.VarChar),
                new DbParam("@from_date",request.FromDate,SqlDbType.DateTime),
                new DbParam("@to_date",request.ToDate,SqlDbType.DateTime),
                new DbParam("@jobcard_id",request.JobcardId,SqlDbType.Int)
           };
            // This procedure must return the same two-table shape and column names as
            // usp_api_get_receipts_by_reference_type, or the mapping below throws.
            DataSet data = Db.GetDataSet("usp_enhance_api_get_receipts_by_reference_type", parameters);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // The status is taken from the first header row and governs whether all header
                // rows are mapped.
                output = Db.ToInteger(data.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    foreach (DataRow row in data.Tables[0].Rows)
                    {
                        M_Receipt_Response response = new M_Receipt_Response();
                        response.ReceiptId = Db.ToInteger(row["rcp_receipt_dncn_hdr_id"]);
                        response.ReceiptTypeId = Db.ToInteger(row["receipt_type_id"]);
                        response.ReceiptNo = Db.ToString(row["document_no"]);
                        response.ReceiptDate = Db.ToString(row["document_date"]);
                        response.ReceiptAmount = Db.ToDecimal(row["total_amount"]);
                        response.BalanceAmount = Db.ToDecimal(row["payable_amount"]);
                        response.Remarks = Db.ToString(row["remarks"]);

                        // Payment rows are matched to each header by receipt_dncn_hdr_id equal to
                        // the header's id, as in GetReceipts.
                        DataRow[] data1 = data.Tables[1].Select("receipt_dncn_hdr_id = " + response.ReceiptId);
                        if (data1 != null && data1.Any())
                        {
                            foreach (DataRow row1 in data1)
                            {
                                M_Payment_Detail detail = new M_Payment_Detail();
                                detail.PaymentId = Db.ToInteger(row1["rcp_receipt_dncn_dtl_id"]);
                                detail.PaymentTypeId = Db.ToInteger(row1["payment_mode_id"]);
                                detail.PaymentNo = Db.ToString(row1["payment_no"]);
                                detail.PaymentDate = Db.ToString(row1["payment_date"]);
                                detail.BankName = Db.ToString(row1["bank_name"]);
                                detail.BankLocation = Db.ToString(row1["bank_location"]);
                                detail.Amount = Db.ToDecimal(row1["received_amount"]);
                                detail.Remarks = Db.ToString(row1["remarks"]);
                                response.Payments.Add(detail);
                            }
                        }
                        responses.Add(response);
                    }
                }
            }
            return responses;
        }
        /// <summary>
        /// The third copy of the list mapping, run against the _fm list procedure, with the same
        /// ref-output behaviour.
        /// </summary>
        public List<M_Receipt_Response> GetReceiptsFM(M_Get_Receipt_Request request, ref int output)
        {
            List<M_Receipt_Response> responses = new List<M_Receipt_Response>();
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@reference_type_id",request.ReferenceTypeId,SqlDbType.Int),
                new DbParam("@reference_id",request.ReferenceId,SqlDbType.Int),
                new DbParam("@module_code",request.Module,SqlDbType.VarChar),
                new DbParam("@from_date",request.FromDate,SqlDbType.DateTime),
                new DbParam("@to_date",request.ToDate,SqlDbType.DateTime),
                new DbParam("@jobcard_id",request.JobcardId,SqlDbType.Int)
           };
            // Expected to return the same header and payment tables as the other list procedures.
            DataSet data = Db.GetDataSet("usp_api_get_receipts_by_reference_type_fm", parameters);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // A zero or negative status here leaves the returned list empty.
                output = Db.ToInteger(data.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    foreach (DataRow row in data.Tables[0].Rows)
                    {
                        M_Receipt_Response response = new M_Receipt_Response();
                        response.ReceiptId = Db.ToInteger(row["rcp_receipt_dncn_hdr_id"]);
                        response.ReceiptTypeId = Db.ToInteger(row["receipt_type_id"]);
                        response.ReceiptNo = Db.ToString(row["document_no"]);
                        response.ReceiptDate = Db.ToString(row["document_date"]);
                        response.ReceiptAmount = Db.ToDecimal(row["total_amount"]);
                        response.BalanceAmount = Db.ToDecimal(row["payable_amount"]);
                        response.Remarks = Db.ToString(row["remarks"]);

                        // The header-to-payment join uses the same filter expression as the other
                        // list methods.
                        DataRow[] data1 = data.Tables[1].Select("receipt_dncn_hdr_id = " + response.ReceiptId);
                        if (data1 != null && data1.Any())
                        {
                            foreach (DataRow row1 in data1)
                            {
                                M_Payment_Detail detail = new M_Payment_Detail();
                                detail.PaymentId = Db.ToInteger(row1["rcp_receipt_dncn_dtl_id"]);
                                detail.PaymentTypeId = Db.ToInteger(row1["payment_mode_id"]);
                                detail.PaymentNo = Db.ToString(row1["payment_no"]);
                                detail.PaymentDate = Db.ToString(row1["payment_date"]);
                                detail.BankName = Db.ToString(row1["bank_name"]);
                                detail.BankLocation = Db.ToString(row1["bank_location"]);
                                detail.Amount = Db.ToDecimal(row1["received_amount"]);
                                detail.Remarks = Db.ToString(row1["remarks"]);
                                response.Payments.Add(detail);
                            }
                        }
                        responses.Add(response);
                    }
                }
            }
            return responses;
        }

        /// <summary>
        /// The save path against usp_api_save_receipt_fm, built and read the same way as
        /// SaveReceipt.
        /// </summary>
        public DBResponse SaveReceiptFM(M_Save_Receipt_Request request)
        {
            DBResponse dBResponse = new DBResponse();
            DataTable tbl_receipt = new DataTable();
            tbl_receipt.Columns.AddRange(new DataColumn[] {
                 new DataColumn("payment_type_id", typeof(int)), new DataColumn("payment_no", typeof(string)), new DataColumn("payment_date", typeof(DateTime)),
                 new DataColumn("bank_name", typeof(string)), new DataColumn("bank_location", typeof(string)),new DataColumn("amount_received", typeof(decimal)),
                 new DataColumn("remarks", typeof(string))
            });
            foreach (M_Payment_Detail detail in request.Payments)
            {
                // Row values follow the column order declared just above.
                tbl_receipt.Rows.Add(detail.PaymentTypeId, detail.PaymentNo, Common.Common.FormatDateNull(detail.PaymentDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB), detail.BankName, detail.BankLocation, detail.Amount, detail.Remarks);
            }
            DbParam[] parameters = new DbParam[]
            {   new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@module_code",request.Module,SqlDbType.Char),
                new DbParam("@receipt_date",Common.Common.FormatDateNull(request.ReceiptDate, Common.Common.DD_MM_YYYY, Common.Common.FullDateDB),SqlDbType.DateTime),
                new DbParam("@reference_id",request.ReferenceId,SqlDbType.Int),
                new DbParam("@reference_type_id",request.ReferenceTypeId,SqlDbType.Int),
                new DbParam("@receipt_type_id",request.ReceiptTypeId,SqlDbType.Char),
                new DbParam("@total_amount",request.ReceiptAmount,SqlDbType.Decimal),
                new DbParam("@balance_amount",request.BalanceAmount,SqlDbType.Decimal),
                new DbParam("@invoice_amount",request.InvoiceAmount,SqlDbType.Decimal),
                new DbParam("@remarks",request.Remarks,SqlDbType.VarChar),
                new DbParam("@jobcard_id",request.JobcardId,SqlDbType.Int),
                new DbParam("@tbl_receipt",tbl_receipt,SqlDbType.Structured)
            };
            // The result row must carry result and PrvInvoiceDate, as for the other save
            // procedures.
            DataSet data = Db.GetDataSet("usp_api_save_receipt_fm", parameters);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                DataRow row = data.Tables[0].Rows[0];
                if (row != null && !DBNull.Value.Equals(row["result"]))
                {
                    // StatusId comes from result and Date from PrvInvoiceDate, both from the first
                    // row only.
                    dBResponse.StatusId = Convert.ToInt32(row["result"]);
                    dBResponse.Date = Convert.ToString(row["PrvInvoiceDate"]);
                }
            }
            return dBResponse;
        }
        /// <summary>
        /// The fourth list variant, calling the credit-bill _fm procedure. Its mapping and its
        /// output handling match GetCreditBillReceipts.
        /// </summary>
        public List<M_Receipt_Response> GetCreditBillReceiptsFM(M_Get_Receipt_Request request, ref int output)
        {
            List<M_Receipt_Response> responses = new List<M_Receipt_Response>();
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@reference_type_id",request.ReferenceTypeId,SqlDbType.Int),
                new DbParam("@reference_id",request.ReferenceId,SqlDbType.Int),
                new DbParam("@module_code",request.Module,SqlDbType.VarChar),
                new DbParam("@from_date",request.FromDate,SqlDbType.DateTime),
                new DbParam("@to_date",request.ToDate,SqlDbType.DateTime),
                new DbParam("@jobcard_id",request.JobcardId,SqlDbType.Int)
           };
            // The same two-table shape is expected: headers first, payment lines second.
            DataSet data = Db.GetDataSet("usp_enhance_api_get_receipts_by_reference_type_fm", parameters);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                // As in the other list methods, one status from the first row decides whether
                // every header row is mapped.
                output = Db.ToInteger(data.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    foreach (DataRow row in data.Tables[0].Rows)
                    {
                        M_Receipt_Response response = new M_Receipt_Response();
                        response.ReceiptId = Db.ToInteger(row["rcp_receipt_dncn_hdr_id"]);
                        response.ReceiptTypeId = Db.ToInteger(row["receipt_type_id"]);
                        response.ReceiptNo = Db.ToString(row["document_no"]);
                        response.ReceiptDate = Db.ToString(row["document_date"]);
                        response.ReceiptAmount = Db.ToDecimal(row["total_amount"]);
                        response.BalanceAmount = Db.ToDecimal(row["payable_amount"]);
                        response.Remarks = Db.ToString(row["remarks"]);

                        // Each header collects its own payment rows through a Select filter on
                        // receipt_dncn_hdr_id.
                        DataRow[] data1 = data.Tables[1].Select("receipt_dncn_hdr_id = " + response.ReceiptId);
                        if (data1 != null && data1.Any())
                        {
                            foreach (DataRow row1 in data1)
                            {
                                M_Payment_Detail detail = new M_Payment_Detail();
                                detail.PaymentId = Db.ToInteger(row1["rcp_receipt_dncn_dtl_id"]);
                                detail.PaymentTypeId = Db.ToInteger(row1["payment_mode_id"]);
                                detail.PaymentNo = Db.ToString(row1["payment_no"]);
                                detail.PaymentDate = Db.ToString(row1["payment_date"]);
                                detail.BankName = Db.ToString(row1["bank_name"]);
                                detail.BankLocation = Db.ToString(row1["bank_location"]);
                                detail.Amount = Db.ToDecimal(row1["received_amount"]);
                                detail.Remarks = Db.ToString(row1["remarks"]);
                                response.Payments.Add(detail);
                            }
                        }
                        responses.Add(response);
                    }
                }
            }
            return responses;
        }

        /// <summary>
        /// Reads sale-receipt print data from usp_api_get_sale_receipt_dtl_fm, using the same
        /// parameters, column names and null-return rules as GetSaleReceiptDetails.
        /// </summary>
        public M_SaleReceipt_Details FM_GetSaleReceiptDetails(M_Get_SaleReceipt_PDF request, ref int output, ref string pdf_name, ref string email)
        {
            M_SaleReceipt_Details details = null;
            DbParam[] parameters = new DbParam[]
           {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@receipt_id",request.ReceiptId,SqlDbType.Int)
           };
            DataSet data = Db.GetDataSet("usp_api_get_sale_receipt_dtl_fm", parameters);
            if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows.Count > 0)
            {
                DataRow row = data.Tables[0].Rows[0];
                // The three ref values are set from the first row before the status is checked, so
                // they survive a non-positive result.
                output = Db.ToInteger(row["result"]);
                pdf_name = Db.ToString(row["pdf_name"]);
                email = Db.ToString(row["dealer_email"]);
                if (output > 0)
                {
                    // details stays null unless the status is positive.
                    details = new M_SaleReceipt_Details();
                    details.ReceiptHead = Db.ToString(row["receipt_head"]);
                    details.PDFName = Db.ToString(row["pdf_name"]);
                    details.DealerName = Db.ToString(row["dealer_name"]);
                    details.DealerGST = Db.ToString(row["dealer_gst"]);
                    details.DealerAddress = Db.ToString(row["dealer_address"]);
                    details.DealerLocation = Db.ToString(row["dealer_location"]);
                    details.BranchLocation = Db.ToString(row["branch_location"]);
                    details.DealerPincode = Db.ToString(row["dealer_pincode"]);
                    details.DealerPhoneNo = Db.ToString(row["dealer_phone"]);
                    details.DealerEmail = Db.ToString(row["dealer_email"]);
                    details.ReferenceNo = Db.ToString(row["reference_no"]);
                    details.ReceiptType = Db.ToString(row["receipt_type"]);
                    details.ReceiptNo = Db.ToString(row["doc_no"]);
                    details.ReceiptDate = Db.ToString(row["doc_date"]);
                    details.CustomerName = Db.ToString(row["cust_name"]);
                    details.FatherName = Db.ToString(row["father_name"]);
                    details.CustomerPhoneNo = Db.ToString(row["cust_phno"]);
                    details.CustomerAddress = Db.ToString(row["cust_address"]);
                    details.CustomerAddress2 = Db.ToString(row["cust_address_2"]);
                    details.CustomerVillage = Db.ToString(row["cust_village"]);
                    details.CustomerTehsil = Db.ToString(row["cust_tehsil"]);
                    details.CustomerDistrict = Db.ToString(row["cust_district"]);
                    details.CustomerPincode = Db.ToString(row["cust_pincode"]);
                    details.GrandTotal = Db.ToDecimal(row["total_amount"]);
                    details.Remarks = Db.ToString(row["remarks"]);
                    details.Date = Db.ToString(row["curr_date"]);
                    details.Time = Db.ToString(row["curr_time"]);
                    details.CreatedBy = Db.ToString(row["created_by"]);
                    details.TNC = Db.ToString(row["tnc"]);
                    // The second table is optional. Without it, Items stays empty.
                    if (data.Tables.Count > 1 && data.Tables[1].Rows.Count > 0)
                    {
                        M_SaleReceipt_Item item;
                        // Numbering starts at 1 and counts up per payment row in table order.
                        int sl = 1;
                        foreach (DataRow dr in data.Tables[1].Rows)
                        {
                            item = new M_SaleReceipt_Item();
                            item.Line = sl;
                            item.PaymentMode = Db.ToString(dr["payment_mode"]);
                            item.PaymentNo = Db.ToString(dr["payment_no"]);
                            item.PaymentDate = Db.ToString(dr["payment_date"]);
                            item.BankName = Db.ToString(dr["bank_name"]);
                            item.BankLocation = Db.ToString(dr["bank_location"]);
                            item.Remarks = Db.ToString(dr["remarks"]);
                            item.Amount = Db.ToDecimal(dr["amt"]);
                            details.Items.Add(item);
                            sl++;
                        }
                    }
                }
            }
            // Returns null whenever no positive status came back.
            return details;
        }
    }
}
