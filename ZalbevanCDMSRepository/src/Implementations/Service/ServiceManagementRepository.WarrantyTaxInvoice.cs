/*
 * Runs database calls through Db and turns the returned DataSet tables into business models for
 * warranty tax invoices, process LR documents, non-received tractors, no-show follow-ups, help and
 * regional-language links, and job card saves. Most read methods share one shape: build a DbParam
 * array from the request, call Db.GetDataSet, check that table 0 has a row, read a "result" code
 * from its first row, and build the model only when that code is positive.
 * GetWarrantyTaxInvoiceDetails and ProcessLRPDF also hand back the code, a pdf name and an email
 * through ref parameters, so callers get them even when the model comes back null. Both warranty
 * tax invoice methods take the same request type and send the same user, branch, dealer, company
 * and claim identifiers. The class is partial, so the Db member used throughout comes from another
 * part of it.
 */
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.Common;
using System.Data;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Repository.Contracts.Service;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    /// <summary>
    /// ServiceManagementRepository
    /// </summary>
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Reads the invoice header from the first row of table 0, its parts from table 1 and its
        /// labour lines from table 2. output, pdf_name and email are written whenever table 0 has a
        /// row, even when the result code is zero or negative; in that case the method returns
        /// null. When the DataSet is null or table 0 is empty, the ref arguments keep whatever
        /// values the caller passed in. Parts and Labours are added to directly and never created
        /// here, so the model must already hold non-null lists.
        /// </summary>
        public M_Warranty_Tax_Invoice_Details GetWarrantyTaxInvoiceDetails(M_Get_Warranty_Tax_Invoice_PDF request, ref int output, ref string pdf_name, ref string email)
        {
            // Stays null on every path except a positive result code, so null is the only failure
            // signal the return value gives.
            M_Warranty_Tax_Invoice_Details objResult = null;
            DbParam[] prms =
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@claim_id", request.ClaimId, SqlDbType.Int),
                    new DbParam("@PdfType", request.PdfType, SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_api_get_warranty_tax_invoice_dtl", prms);
            // This guard covers a null DataSet, a DataSet with no tables and an empty first table;
            // any of these falls straight through to return null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                // The status, pdf name and dealer email are read before the positive-result check
                // so the caller receives them on rejection as well as on success.
                output = Db.ToInteger(dr["result"]);
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);
                // Only a positive code builds the model; zero and negative codes leave objResult
                // null while the ref values above stay set.
                if (output > 0)
                {
                    objResult = new M_Warranty_Tax_Invoice_Details();
                    // The same pdf_name column also fills the pdf_name ref argument, so the two
                    // always agree.
                    objResult.PDFName = Db.ToString(dr["pdf_name"]);
                    objResult.DealerName = Db.ToString(dr["dealer_name"]);
                    objResult.DealerDescription = Db.ToString(dr["dealer_description"]);
                    objResult.DealerCode = Db.ToString(dr["dealer_code"]);
                    objResult.DealerGST = Db.ToString(dr["dealer_gst"]);
                    objResult.DealerAddress = Db.ToString(dr["dealer_address"]);
                    objResult.DealerLocation = Db.ToString(dr["dealer_location"]);
                    objResult.DealerPincode = Db.ToString(dr["dealer_pincode"]);
                    objResult.DealerPhoneNo = Db.ToString(dr["dealer_phone"]);
                    objResult.DealerEmail = Db.ToString(dr["dealer_email"]);
                    objResult.ClaimNo = Db.ToString(dr["claim_no"]);
                    objResult.ClaimDate = Db.ToString(dr["claim_date"]);
                    objResult.TaxInvoiceNo = Db.ToString(dr["tax_invoice_no"]);
                    objResult.TaxInvoiceDate = Db.ToString(dr["tax_invoice_date"]);
                    objResult.FailureType = Db.ToString(dr["failure_type"]);
                    objResult.ChasisNo = Db.ToString(dr["chasis_no"]);
                    objResult.BillToPartyGST = Db.ToString(dr["party_gst"]);
                    objResult.DealerState = Db.ToString(dr["dealer_state"]);
                    objResult.ClaimPlantState = Db.ToString(dr["claim_plant_state"]);
                    objResult.ClaimPlant = Db.ToString(dr["claim_plant"]);
                    objResult.ComplaintDate = Db.ToString(dr["complaint_date"]);
                    // GrandTotal is taken as sent in the header row and is not recomputed from the
                    // part and labour totals built below.
                    objResult.GrandTotal = Db.ToDecimal(dr["grand_total"]);
                    objResult.TaxInvoiceCreditNo = Db.ToString(dr["CreditNo"]);
                    objResult.TaxInvoiceCreditDate = Db.ToString(dr["CreditDate"]);
                    objResult.ShipToPartyName = Db.ToString(dr["ShipToPartyName"]);
                    objResult.ShipToPartyGST = Db.ToString(dr["ShipToPartyGST"]);
                    objResult.is_machinery= Db.ToString(dr["is_machinery"]);
                    objResult.IRN = Db.ToString(dr["IRN"]);
                    objResult.AckNo = Db.ToString(dr["AckNo"]);
                    objResult.AckDate = Db.ToString(dr["AckDate"]);
                    objResult.SignedQRCode = Db.ToString(dr["SignedQRCode"]);
                    objResult.BillToParty = Db.ToString(dr["BillToParty"]);
                    // These locals are shared by the parts loop and the labour loop. The counter
                    // numbers rows from 1 in the order the table returns them.
                    int int_sr_no = 1;
                    decimal dcm_tax = 0, dcm_net_amt = 0;
                    // The parts table is optional. When it is missing or empty, Tot_Part_Tax and
                    // Tot_Part_Amount are never assigned and keep the model's defaults.
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow item in ds.Tables[1].Rows)
                        {
                            M_Warranty_Tax_Invoice_Part objPart = new M_Warranty_Tax_Invoice_Part();
                            objPart.SrNo = int_sr_no;
                            objPart.PartNo = Db.ToString(item["part_no"]);
                            objPart.PartDesc = Db.ToString(item["part_desc"]);
                            objPart.HSNCode = Db.ToString(item["hsn_code"]);
                            objPart.Qty = Db.ToInteger(item["qty"]);
                            objPart.Rate = Db.ToDecimal(item["rate"]);
                            objPart.Taxable = Db.ToDecimal(item["taxable"]);
                            objPart.CGSTRate = Db.ToDecimal(item["cgst_rate"]);
                            objPart.CGSTAmount = Db.ToDecimal(item["cgst_amt"]);
                            objPart.SGSTRate = Db.ToDecimal(item["sgst_rate"]);
                            objPart.SGSTAmount = Db.ToDecimal(item["sgst_amt"]);
                            objPart.IGSTRate = Db.ToDecimal(item["igst_rate"]);
                            objPart.IGSTAmount = Db.ToDecimal(item["igst_amt"]);
                            objPart.Total = Db.ToDecimal(item["total"]);
                            // The tax total sums the row's tax_amount column rather than adding
                            // the CGST, SGST and IGST amounts mapped above. For example, two rows
                            // with tax_amount 18 and 9 and total 118 and 59 give Tot_Part_Tax 27
                            // and Tot_Part_Amount 177.
                            dcm_tax = dcm_tax + Db.ToDecimal(item["tax_amount"]);
                            dcm_net_amt = dcm_net_amt + objPart.Total;
                            int_sr_no++;
                            objResult.Parts.Add(objPart);
                        }

                        // The totals are assigned only inside this branch, after every part row
                        // has been added.
                        objResult.Tot_Part_Tax = dcm_tax;
                        objResult.Tot_Part_Amount = dcm_net_amt;
                    }

                    if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                    {
                        // The shared counter and sums are reset here. Without the reset, labour
                        // lines would be numbered on from the last part, for example starting at 3
                        // after two parts, and the labour totals would include the part amounts.
                        int_sr_no = 1;
                        dcm_tax = 0;
                        dcm_net_amt = 0;
                        foreach (DataRow item in ds.Tables[2].Rows)
                        {
                            M_Warranty_Tax_Invoice_Labour objLabour = new M_Warranty_Tax_Invoice_Labour();
                            objLabour.SrNo = int_sr_no;
                            objLabour.LabourCode = Db.ToString(item["labour_code"]);
                            objLabour.LabourDesc = Db.ToString(item["labour_desc"]);
                            objLabour.SACCode = Db.ToString(item["sac_code"]);
                            objLabour.Hours = Db.ToDecimal(item["hours"]);
                            objLabour.Amount = Db.ToDecimal(item["amount"]);
                            objLabour.CGSTRate = Db.ToDecimal(item["cgst_rate"]);
                            objLabour.CGSTAmount = Db.ToDecimal(item["cgst_amt"]);
                            objLabour.SGSTRate = Db.ToDecimal(item["sgst_rate"]);
                            objLabour.SGSTAmount = Db.ToDecimal(item["sgst_amt"]);
                            objLabour.IGSTRate = Db.ToDecimal(item["igst_rate"]);
                            objLabour.IGSTAmount = Db.ToDecimal(item["igst_amt"]);
                            objLabour.Total = Db.ToDecimal(item["total"]);
                            // As with parts, the labour tax total comes from tax_amount, and the
                            // amount total is the sum of each line's Total.
                            dcm_tax = dcm_tax + Db.ToDecimal(item["tax_amount"]);
                            dcm_net_amt = dcm_net_amt + objLabour.Total;
                            int_sr_no++;
                            objResult.Labours.Add(objLabour);
                        }

                        // Like the part totals, these stay at the model's defaults when the labour
                        // table is missing or empty.
                        objResult.Tot_Labour_Tax = dcm_tax;
                        objResult.Tot_Labour_Amount = dcm_net_amt;
                    }
                }
            }
            return objResult;
        }

        /// <summary>
        /// Sends the given pdf_name together with the same identifiers that
        /// GetWarrantyTaxInvoiceDetails sends, and returns the integer from Db.Insert unchanged.
        /// Nothing is checked or mapped here, so the caller must read that value itself.
        /// </summary>
        public int UpdateWarrantyTaxInvoicePDF(M_Get_Warranty_Tax_Invoice_PDF request, string pdf_name)
        {
            DbParam[] prms =
            {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@claim_id", request.ClaimId, SqlDbType.Int),
                    new DbParam("@pdf_name", pdf_name,SqlDbType.VarChar)

                };
            int result = Db.Insert("usp_api_upd_warranty_tax_invoice_pdf", prms, true);
            return result;
        }

        /// <summary>
        /// Returns one M_Tractor_Received per row of table 0, including the first row, which also
        /// carries the result code. It returns null when there are no rows or the code is not
        /// positive; output is left untouched when there are no rows. The from and to dates are
        /// sent as VarChar, so they reach the call exactly as the request holds them.
        /// </summary>
        public List<M_Tractor_Received> GetNonRecievedTractors(M_Get_Tractor_Received_Request request, ref int output)
        {
            List<M_Tractor_Received> lstTractorDetails = null;
            DbParam[] dbParams = new DbParam[]{
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@grn_category",request.GRNCategory,SqlDbType.VarChar),
                new DbParam("@StartDate",request.FromDate,SqlDbType.VarChar),
                new DbParam("@EndDate",request.ToDate,SqlDbType.VarChar)
            };
            DataSet ds = Db.GetDataSet("usp_enh_service_get_non_recieved_tractor_list", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row's result code is checked, and it decides whether the whole
                // list is built.
                output = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    lstTractorDetails = new List<M_Tractor_Received>();
                    foreach (DataRow currentRow in ds.Tables[0].Rows)
                    {
                        M_Tractor_Received tractorDetails = new M_Tractor_Received();
                        tractorDetails.ChasisNo = Db.ToString(currentRow["chasis_no"]);
                        tractorDetails.EngineNo = Db.ToString(currentRow["eng_no"]);
                        tractorDetails.Color = Db.ToString(currentRow["colour"]);
                        // Model comes from the "name" column and InvoiceNo from
                        // "excise_gatepass_no", so these keys must match the result columns
                        // exactly.
                        tractorDetails.Model = Db.ToString(currentRow["name"]);
                        tractorDetails.InvoiceNo = Db.ToString(currentRow["excise_gatepass_no"]);
                        tractorDetails.DealerCode = Db.ToString(currentRow["dealer_code"]);
                        tractorDetails.SupplierName = Db.ToString(currentRow["Supplier"]);
                        lstTractorDetails.Add(tractorDetails);
                    }

                }
            }
            return lstTractorDetails;
        }

        /// <summary>
        /// Always returns a response object, never null. When no row comes back, Result keeps the
        /// model's default. The record is always sent with is_active set to "Y", and TractorId is
        /// passed as the vehicle id.
        /// </summary>
        public M_AddFollowupResponse SaveNoShowFollowup(M_AddNoShowFollowup request)
        {
            M_AddFollowupResponse response = new M_AddFollowupResponse();
            DbParam[] dbParams = new DbParam[] {
                new DbParam("@user_id",request.UserId,SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                new DbParam("@vehicle_id",request.TractorId,SqlDbType.Int),
                new DbParam("@chasis_no",request.ChasisNo,SqlDbType.VarChar),
                new DbParam("@service_due_date",request.ServiceDueDate,SqlDbType.DateTime),
                new DbParam("@comments",request.Comments,SqlDbType.VarChar),
                new DbParam("@is_active","Y",SqlDbType.VarChar)
            };
            DataSet ds = Db.GetDataSet("usp_enh_api_service_save_noshow_followup_details", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // This read uses Convert.ToInt32 rather than Db.ToInteger like the other methods;
                // Convert.ToInt32 throws InvalidCastException when the column holds DBNull.
                response.Result = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
            }
            return response;
        }

        /// <summary>
        /// Table 0 supplies both the status values and the LR heading rows, table 1 the claims and
        /// table 2 the claim parts. The three lists are flat and joined only by their claimId
        /// columns. The ref arguments follow the same rules as in GetWarrantyTaxInvoiceDetails: set
        /// whenever table 0 has a row, untouched otherwise.
        /// </summary>
        public M_Process_LR_PDF ProcessLRPDF(M_Get_Process_LR_History_Request request, ref int output, ref string pdf_name, ref string email)
        {
            M_Process_LR_PDF objResult = null;
            DbParam[] prms =
                {
                    new DbParam("@user_id", request.UserId, SqlDbType.Int),
                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                    new DbParam("@lr_id", request.ProcessLR_Id, SqlDbType.Int)
                };
            DataSet ds = Db.GetDataSet("usp_api_get_warranty_claim_processLR_dtl", prms);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                output = Db.ToInteger(dr["result"]);
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);
                if (output > 0)
                {
                    // The lrs, claims and Parts lists are added to without being created here, so
                    // the model must provide them.
                    objResult = new M_Process_LR_PDF();

                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {

                        // Every row of table 0 becomes a heading, including the first row that the
                        // result code and pdf name were read from, so that row must also carry the
                        // LR columns.
                        foreach (DataRow item in ds.Tables[0].Rows)
                        {
                            M_process_Heading objclaims = new M_process_Heading();
                            objclaims.ProcessLRNo = Db.ToString(item["LrNo"]);
                            objclaims.LrDate = Db.ToString(item["lrdate"]);
                            objclaims.NoOfCases = Db.ToInteger(item["CasesNo"]);
                            objclaims.Transporter = Db.ToString(item["Transport"]);
                            // ClaimId is what lets a caller match headings, claims and parts
                            // across the three separate lists.
                            objclaims.ClaimId = Db.ToInteger(item["claimId"]);
                            objResult.lrs.Add(objclaims);
                        }
                    }

                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // Claims are numbered from 1 across the whole table in returned order.
                        int int_sr_no = 1;
                        foreach (DataRow item in ds.Tables[1].Rows)
                        {
                            M_Warranty_Claim_Details objclaims = new M_Warranty_Claim_Details();
                            objclaims.PDFName = Db.ToString(item["pdf_name"]);
                            objclaims.DealerName = Db.ToString(item["dealer_name"]);
                            objclaims.DealerDescription = Db.ToString(item["dealer_description"]);
                            objclaims.DealerCode = Db.ToString(item["dealer_code"]);
                            objclaims.DealerGST = Db.ToString(item["dealer_gst"]);
                            objclaims.DealerAddress = Db.ToString(item["dealer_address"]);
                            objclaims.DealerLocation = Db.ToString(item["dealer_location"]);
                            objclaims.DealerPincode = Db.ToString(item["dealer_pincode"]);
                            objclaims.DealerPhoneNo = Db.ToString(item["dealer_phone"]);
                            objclaims.DealerEmail = Db.ToString(item["dealer_email"]);
                            objclaims.ClaimNo = Db.ToString(item["claim_no"]);
                            objclaims.ClaimDate = Db.ToString(item["claim_date"]);
                            objclaims.InvoiceNo = Db.ToString(item["invoice_no"]);
                            objclaims.InvoiceDate = Db.ToString(item["invoice_date"]);
                            objclaims.TaxInvoiceNo = Db.ToString(item["tax_invoice_no"]);
                            objclaims.TaxInvoiceDate = Db.ToString(item["tax_invoice_date"]);
                            objclaims.NewTaxInvoiceNo = Db.ToString(item["new_tax_invoice_no"]);
                            objclaims.NewTaxInvoiceDate = Db.ToString(item["new_tax_invoice_date"]);
                            objclaims.AOName = Db.ToString(item["ao_name"]);
                            objclaims.FailureType = Db.ToString(item["failure_type"]);
                            objclaims.ChasisNo = Db.ToString(item["chasis_no"]);
                            objclaims.EngineNo = Db.ToString(item["engine_no"]);
                            objclaims.Model = Db.ToString(item["model"]);
                            objclaims.CustomerName = Db.ToString(item["customer_name"]);
                            objclaims.AWDDDate = Db.ToString(item["awdd_date"]);
                            objclaims.Hours = Db.ToString(item["hours"]);
                            objclaims.FailureOperation = Db.ToString(item["failure_operation"]);
                            objclaims.JobcardNo = Db.ToString(item["jobcard_no"]);
                            objclaims.RepairDate = Db.ToString(item["repair_date"]);
                            objclaims.ComplaintDate = Db.ToString(item["complaint_date"]);
                            objclaims.CustomerPhone = Db.ToString(item["customer_phone"]);
                            objclaims.Complaint = Db.ToString(item["complaint"]);
                            objclaims.Observation = Db.ToString(item["observation"]);
                            objclaims.Comments = Db.ToString(item["comments"]);
                            objclaims.LRNo = Db.ToString(item["lr_no"]);
                            objclaims.LRDate = Db.ToString(item["lr_date"]);
                            objclaims.Transporter = Db.ToString(item["transporter"]);
                            objclaims.ReceiptDate = Db.ToString(item["receipt_date"]);
                            // NoofCases is read as an integer, while Hours above is kept as a
                            // string.
                            objclaims.NoofCases = Db.ToInteger(item["no_of_cases"]);
                            objclaims.ClaimStatus = Db.ToString(item["claim_status"]);
                            objclaims.RejectionDesc = Db.ToString(item["rejection_desc"]);
                            objclaims.ApprovedBy = Db.ToString(item["appr_by"]);
                            objclaims.ApprovedName = Db.ToString(item["appr_name"]);
                            objclaims.ApprovedRemarks = Db.ToString(item["appr_remarks"]);
                            objclaims.ApprovedDate = Db.ToString(item["appr_date"]);
                            objclaims.ApprovedBy2 = Db.ToString(item["appr_by_2"]);
                            objclaims.ApprovedName2 = Db.ToString(item["appr_name_2"]);
                            objclaims.ApprovedRemarks2 = Db.ToString(item["appr_remarks_2"]);
                            objclaims.ApprovedDate2 = Db.ToString(item["appr_date_2"]);
                            objclaims.GwReason = Db.ToString(item["gw_reason"]);
                            objclaims.GwShare = Db.ToString(item["gw_share"]);
                            objclaims.ClaimId = Db.ToInteger(item["claimId"]);
                            objclaims.SrNo = int_sr_no;

                            objResult.claims.Add(objclaims);
                            int_sr_no++;
                        }
                    }

                    // Part numbering runs on across all claims and does not restart per claim. For
                    // example, two parts for one claim and one for the next get SrNo 1, 2 and 3.
                    int int_sr_nop = 1;
                    if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow itemp in ds.Tables[2].Rows)
                        {
                            M_Warranty_Claim_Part objPart = new M_Warranty_Claim_Part();
                            objPart.SrNo = int_sr_nop;
                            objPart.PartNo = Db.ToString(itemp["part_no"]);
                            objPart.PartDesc = Db.ToString(itemp["part_desc"]);
                            objPart.Qty = Db.ToInteger(itemp["qty"]);
                            objPart.Amount = Db.ToDecimal(itemp["amount"]);
                            objPart.MakeCode = Db.ToString(itemp["make_code"]);
                            objPart.DefectCode = Db.ToString(itemp["defect_code"]);
                            objPart.FOC = Db.ToString(itemp["foc"]);
                            objPart.ClaimId = Db.ToInteger(itemp["claimId"]);
                            // The key "untiPrice" is looked up as written, so the result column
                            // must carry exactly that name.
                            objPart.UnitPrice = Db.ToDecimal(itemp["untiPrice"]);
                            int_sr_nop++;
                            objResult.Parts.Add(objPart);
                        }
                    }
                }
            }
            return objResult;
        }

        /// <summary>
        /// Returns an empty list rather than null when nothing comes back, and always sends ClaimId
        /// 0. Each non-empty video or pdf value is prefixed with APIFileBaseUrl to form a full
        /// link.
        /// </summary>
        public List<WarrantyHelp> GETWarrantyHelp()
        {
            List<WarrantyHelp> list = new List<WarrantyHelp>();
            DbParam[] dbParams = new DbParam[]{  new DbParam("@ClaimId",0,SqlDbType.Int)};

            DataSet ds = Db.GetDataSet("usp_en_claim_help", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow currentRow in ds.Tables[0].Rows)
                    {
                        WarrantyHelp l_obj = new WarrantyHelp();
                        l_obj.LanguageName = Db.ToString(currentRow["LanguageName"]);

                        // An empty value maps to an empty string instead of the bare base URL, so
                        // a client sees no link at all. For example, a value "guide.mp4" becomes
                        // APIFileBaseUrl followed directly by "guide.mp4".
                        if (Db.ToString(currentRow["VideoURL"]) != "" && Db.ToString(currentRow["VideoURL"]) != null)
                        {
                            // Plain concatenation adds no separator, so the base URL must end with
                            // one for the stored value to form a valid path.
                            l_obj.VideoURL = Convert.ToString(Common.Common.APIFileBaseUrl) + Db.ToString(currentRow["VideoURL"]);
                        }
                        else
                        {
                            l_obj.VideoURL = "";
                        }
                        if (Db.ToString(currentRow["PdfURL"]) != "" && Db.ToString(currentRow["PdfURL"]) != null)
                        {
                            l_obj.PdfURL = Convert.ToString(Common.Common.APIFileBaseUrl) + Db.ToString(currentRow["PdfURL"]);
                        }
                        else
                        {
                            l_obj.PdfURL = "";
                        }
                        // LanguageId is read after the links, and each row becomes exactly one
                        // entry.
                        l_obj.LanguageId = Db.ToInteger(currentRow["LanguageId"]);
                        list.Add(l_obj);
                    }

                }
            }
            return list;
        }

        /// <summary>
        /// Works like GETWarrantyHelp but filters by RoleCode and places files under an extra
        /// folder segment. It returns an empty list, never null, when no rows come back.
        /// </summary>
        public List<WarrantyHelp> GETRegionalLang(string RoleCode)
        {
            List<WarrantyHelp> list = new List<WarrantyHelp>();
            DbParam[] dbParams = new DbParam[]
            {
                new DbParam("@RoleCode", RoleCode, SqlDbType.VarChar)
            };

            DataSet ds = Db.GetDataSet("usp_en_Regional_Lang", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow currentRow in ds.Tables[0].Rows)
                    {
                        WarrantyHelp l_obj = new WarrantyHelp();
                        l_obj.LanguageName = Db.ToString(currentRow["LanguageName"]);

                        if (Db.ToString(currentRow["VideoURL"]) != "" && Db.ToString(currentRow["VideoURL"]) != null)
                        {
                            // For a stored value "intro.pdf", the link becomes APIFileBaseUrl +
                            // "Content/CDMS_Regional_Lang/intro.pdf". The base must end with a
                            // separator because nothing adds one here.
                            l_obj.VideoURL = Convert.ToString(Common.Common.APIFileBaseUrl) + "Content/CDMS_Regional_Lang/" + Db.ToString(currentRow["VideoURL"]);
                        }
                        else
                        {
                            l_obj.VideoURL = "";
                        }
                        if (Db.ToString(currentRow["PdfURL"]) != "" && Db.ToString(currentRow["PdfURL"]) != null)
                        {
                            // The pdf link uses the same folder segment as the video link, so both
                            // kinds of file must sit in that one folder.
                            l_obj.PdfURL = Convert.ToString(Common.Common.APIFileBaseUrl) + "Content/CDMS_Regional_Lang/" + Db.ToString(currentRow["PdfURL"]);
                        }
                        else
                        {
                            l_obj.PdfURL = "";
                        }
                        l_obj.LanguageId = Db.ToInteger(currentRow["LanguageId"]);
                        list.Add(l_obj);
                    }

                }
            }
            return list;
        }

        
            /// <summary>
            /// Returns the result code from the first row of table 0, or 0 when no row comes back,
            /// so 0 also covers "nothing returned". Files is sent as a single VarChar, so several
            /// file names must already be combined into one string by the caller.
            /// </summary>
            public int SaveJobcardPdiAttachments(M_AddServiceJobCardPDI request)
            {
                int Result = 0;

                DbParam[] dbParams = new DbParam[]{
                         new DbParam("@user_id",request.UserId, SqlDbType.Int),
                         new DbParam("@branch_id",request.BranchId, SqlDbType.Int),
                         new DbParam("@dealer_id",request.DealerId, SqlDbType.Int),
                         new DbParam("@company_id",request.CompanyId, SqlDbType.Int),
                        new DbParam("@jobcard_id",request.JobCardId, SqlDbType.Int),
                        new DbParam("@complaint_files",request.Files, SqlDbType.VarChar),
                        new DbParam("@labour_id",request.LabourId, SqlDbType.Int)

                    };
                DataSet ds = Db.GetDataSet("usp_api_save_jobcard_pdi_file", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is read, and any further rows or tables are ignored.
                    Result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                }
                return Result;
            }
            /// <summary>
            /// Takes the stage 1 complaint request type but calls the stage 2 save. CustComplaints
            /// is sent as an Int for the complaint id, and IsRepeatComplaint as a VarChar. It
            /// returns 0 when no row comes back, just as SaveJobcardPdiAttachments does.
            /// </summary>
            public int AddServiceJobCardStage2Complaint(M_AddServiceJobCardStage1Complaint request)
            {
                int Result = 0;

                DbParam[] dbParams = new DbParam[]{
                         new DbParam("@user_id",request.UserId, SqlDbType.Int),
                         new DbParam("@branch_id",request.BranchId, SqlDbType.Int),
                         new DbParam("@dealer_id",request.DealerId, SqlDbType.Int),
                         new DbParam("@company_id",request.CompanyId, SqlDbType.Int),
                        new DbParam("@jobcard_id",request.JobCardId, SqlDbType.Int),
                        new DbParam("@cust_complaint_group_id",request.CustComplaintGroupId, SqlDbType.Int),
                        new DbParam("@cust_complaint_id",request.CustComplaints, SqlDbType.Int),
                        new DbParam("@cust_complaint_decp",request.CustComplaintDecp, SqlDbType.VarChar),
                        new DbParam("@cust_complaint_is_repeat",request.IsRepeatComplaint, SqlDbType.VarChar),
                        new DbParam("@complaint_files",request.Files, SqlDbType.VarChar),
                        new DbParam("@jobcard_complaint_id",request.JobCardComplaintId, SqlDbType.Int)

                    };
                DataSet ds = Db.GetDataSet("usp_api_save_jobcard_stage2_complaint_get", dbParams);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // A missing or empty result set gives 0, so a caller cannot tell it apart from
                    // a zero result code.
                    Result = Db.ToInteger(ds.Tables[0].Rows[0]["result"]);
                }
                return Result;
            }
            
        }
    }
