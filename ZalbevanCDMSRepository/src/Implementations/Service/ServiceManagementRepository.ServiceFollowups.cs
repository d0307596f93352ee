/*
 * Loads warranty claim details, saves claim file names, records follow-up counts and reads job
 * card, service follow-up and service history lists by calling stored procedures through the
 * class's Db helper and mapping result rows into business-model objects. Each method builds a
 * positional DbParam array, runs one procedure, and maps columns only after checking that the
 * DataSet is non-null and has the tables and rows it indexes. The warranty claim reader is the
 * most involved: it reads a header row plus up to four optional child tables, and it passes the
 * result code, PDF name and dealer email back through ref parameters. Most list readers return
 * null when no rows come back, and they also swallow exceptions. SaveFollowupCounts and
 * FM_SaveClaimFile have no catch, so errors from them reach the caller.
 */
#region UsingDirectives
using log4net;
using Zalbevan.CDMS.BusinessModel.Base;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Data;
#endregion

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    /// <summary>
    /// Service management Repository
    /// </summary>
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// usp_api_get_warranty_claim_dtl_fm
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public M_Warranty_Claim_Details FM_GetWarrantyClaimDetails(M_Get_Warranty_Claim_PDF request, ref int output,ref string pdf_name,ref string email)
        {
            // Stays null unless the first table has a row and its result column is positive, so a
            // null return covers both "no data" and "procedure refused". The ref outputs tell
            // these cases apart.
            M_Warranty_Claim_Details objPropertyDetails = null;
            // The array length must match the number of parameters filled below. Adding a
            // procedure parameter means growing the array, or the extra assignment throws
            // IndexOutOfRangeException.
            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, System.Data.SqlDbType.Int);
            dbParams[4] = new DbParam("@claim_id", request.ClaimId, System.Data.SqlDbType.Int);
            dbParams[5] = new DbParam("@PdfType", request.PdfType, System.Data.SqlDbType.Int);

            // Positional result-set layout read below: table 0 is the single claim header row with
            // result, pdf_name and dealer_email, table 1 is parts, table 2 is labour, table 3 is
            // credit/debit notes, and table 4 is SAP rejections. Tables 1 to 4 are each optional.
            DataSet dsProperty = Db.GetDataSet("usp_api_get_warranty_claim_dtl_fm", dbParams);

            // When the DataSet is null, empty, or its first table has no rows, output, pdf_name
            // and email keep whatever values the caller passed in, and null is returned.
            if (dsProperty != null && dsProperty.Tables.Count > 0 && dsProperty.Tables[0].Rows.Count > 0)
            {
                // Only the first row of table 0 is read. Any further header rows are ignored.
                DataRow dr = dsProperty.Tables[0].Rows[0];
                // The ref outputs are assigned before the result check, so a non-positive result
                // still reports its code, PDF name and dealer email back to the caller.
                output = Db.ToInteger(dr["result"]);
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);

                // For example, a result of 0 or -1 leaves objPropertyDetails null while output
                // carries that code. Only a result of 1 or more builds the detail object.
                if (output > 0)
                {
                    objPropertyDetails = new M_Warranty_Claim_Details();
                    // PDFName repeats the pdf_name value already returned through the ref
                    // parameter, so both stay in step for one call.
                    objPropertyDetails.PDFName = Db.ToString(dr["pdf_name"]);
                    objPropertyDetails.DealerName = Db.ToString(dr["dealer_name"]);
                    objPropertyDetails.DealerDescription = Db.ToString(dr["dealer_description"]);
                    objPropertyDetails.DealerCode = Db.ToString(dr["dealer_code"]);
                    objPropertyDetails.DealerGST = Db.ToString(dr["dealer_gst"]);
                    objPropertyDetails.DealerAddress = Db.ToString(dr["dealer_address"]);
                    objPropertyDetails.DealerLocation = Db.ToString(dr["dealer_location"]);
                    objPropertyDetails.DealerPincode = Db.ToString(dr["dealer_pincode"]);
                    objPropertyDetails.DealerPhoneNo = Db.ToString(dr["dealer_phone"]);
                    objPropertyDetails.DealerEmail = Db.ToString(dr["dealer_email"]);
                    objPropertyDetails.ClaimNo = Db.ToString(dr["claim_no"]);
                    // Dates here and below are copied as whatever text Db.ToString yields for the
                    // column, with no parsing or reformatting in this method.
                    objPropertyDetails.ClaimDate = Db.ToString(dr["claim_date"]);
                    objPropertyDetails.InvoiceNo = Db.ToString(dr["invoice_no"]);
                    objPropertyDetails.InvoiceDate = Db.ToString(dr["invoice_date"]);
                    objPropertyDetails.TaxInvoiceNo = Db.ToString(dr["tax_invoice_no"]);
                    objPropertyDetails.TaxInvoiceDate = Db.ToString(dr["tax_invoice_date"]);
                    objPropertyDetails.NewTaxInvoiceNo = Db.ToString(dr["new_tax_invoice_no"]);
                    objPropertyDetails.NewTaxInvoiceDate = Db.ToString(dr["new_tax_invoice_date"]);
                    objPropertyDetails.AOName = Db.ToString(dr["ao_name"]);
                    objPropertyDetails.FailureType = Db.ToString(dr["failure_type"]);
                    objPropertyDetails.ChasisNo = Db.ToString(dr["chasis_no"]);
                    objPropertyDetails.EngineNo = Db.ToString(dr["engine_no"]);
                    objPropertyDetails.Model = Db.ToString(dr["model"]);
                    objPropertyDetails.CustomerName = Db.ToString(dr["customer_name"]);
                    objPropertyDetails.AWDDDate = Db.ToString(dr["awdd_date"]);
                    objPropertyDetails.Hours = Db.ToString(dr["hours"]);
                    objPropertyDetails.FailureOperation = Db.ToString(dr["failure_operation"]);
                    objPropertyDetails.JobcardNo = Db.ToString(dr["jobcard_no"]);
                    objPropertyDetails.RepairDate = Db.ToString(dr["repair_date"]);
                    objPropertyDetails.ComplaintDate = Db.ToString(dr["complaint_date"]);
                    objPropertyDetails.CustomerPhone = Db.ToString(dr["customer_phone"]);
                    objPropertyDetails.Complaint = Db.ToString(dr["complaint"]);
                    objPropertyDetails.Observation = Db.ToString(dr["observation"]);
                    objPropertyDetails.Comments = Db.ToString(dr["comments"]);
                    objPropertyDetails.LRNo = Db.ToString(dr["lr_no"]);
                    objPropertyDetails.LRDate = Db.ToString(dr["lr_date"]);
                    objPropertyDetails.Transporter = Db.ToString(dr["transporter"]);
                    objPropertyDetails.ReceiptDate = Db.ToString(dr["receipt_date"]);
                    // NoofCases is the one header field converted to an integer. Every other
                    // header column is kept as a string.
                    objPropertyDetails.NoofCases = Db.ToInteger(dr["no_of_cases"]);
                    objPropertyDetails.ClaimStatus = Db.ToString(dr["claim_status"]);
                    objPropertyDetails.RejectionDesc = Db.ToString(dr["rejection_desc"]);
                    objPropertyDetails.ApprovedBy = Db.ToString(dr["appr_by"]);
                    objPropertyDetails.ApprovedName = Db.ToString(dr["appr_name"]);
                    objPropertyDetails.ApprovedRemarks = Db.ToString(dr["appr_remarks"]);
                    objPropertyDetails.ApprovedDate = Db.ToString(dr["appr_date"]);
                    objPropertyDetails.ApprovedBy2 = Db.ToString(dr["appr_by_2"]);
                    objPropertyDetails.ApprovedName2 = Db.ToString(dr["appr_name_2"]);
                    objPropertyDetails.ApprovedRemarks2 = Db.ToString(dr["appr_remarks_2"]);
                    objPropertyDetails.ApprovedDate2 = Db.ToString(dr["appr_date_2"]);
                    objPropertyDetails.GwReason = Db.ToString(dr["gw_reason"]);
                    objPropertyDetails.GwShare = Db.ToString(dr["gw_share"]);
                    objPropertyDetails.TaxInvoiceCreditNo = Db.ToString(dr["CreditNo"]);
                    objPropertyDetails.TaxInvoiceCreditDate = Db.ToString(dr["CreditDate"]);
                    objPropertyDetails.AddField2 = Db.ToString(dr["AddField2"]);
                    objPropertyDetails.is_machinery = Db.ToString(dr["is_machinery"]);
                    // The counter produces 1-based serial numbers per child table. Three part rows
                    // get SrNo 1, 2 and 3, and the labour loop starts again at 1.
                    int counter = 1;
                    // Checking Tables.Count before indexing Tables[1] matters: indexing past the
                    // end of the table collection would throw instead of simply leaving the list
                    // empty.
                    if (dsProperty.Tables.Count > 1 && dsProperty.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow drSub in dsProperty.Tables[1].Rows)
                        {
                            M_Warranty_Claim_Part objProperty = new M_Warranty_Claim_Part();
                            objProperty.SrNo = counter;
                            objProperty.PartNo = Db.ToString(drSub["part_no"]);
                            objProperty.PartDesc = Db.ToString(drSub["part_desc"]);
                            // Quantity is read as an integer for parts, while the credit/debit and
                            // rejection rows below read Qty as decimal.
                            objProperty.Qty = Db.ToInteger(drSub["qty"]);
                            objProperty.Amount = Db.ToDecimal(drSub["amount"]);
                            objProperty.MakeCode = Db.ToString(drSub["make_code"]);
                            objProperty.DefectCode = Db.ToString(drSub["defect_code"]);
                            objProperty.FOC = Db.ToString(drSub["foc"]);
                            counter++;
                            // Parts is used without a null check, so it must already hold a list
                            // when M_Warranty_Claim_Details is constructed.
                            objPropertyDetails.Parts.Add(objProperty);
                        }
                    }
                    // The labour table is optional on its own. A result with parts but no third
                    // table still returns the parts list.
                    if (dsProperty.Tables.Count > 2 && dsProperty.Tables[2].Rows.Count > 0)
                    {
                        // The reset is needed because counter still holds one past the last part
                        // number. Without it, labour serials would continue from there, e.g.
                        // starting at 4 after three parts.
                        counter = 1;
                        foreach (DataRow drSub in dsProperty.Tables[2].Rows)
                        {
                            M_Warranty_Claim_Labour objPropertyDoc = new M_Warranty_Claim_Labour();
                            objPropertyDoc.SrNo = counter;
                            objPropertyDoc.LabourCode = Db.ToString(drSub["labour_code"]);
                            objPropertyDoc.LabourDesc = Db.ToString(drSub["labour_desc"]);
                            objPropertyDoc.Amount = Db.ToDecimal(drSub["amount"]);
                            objPropertyDoc.DefectCode = Db.ToString(drSub["defect_code"]);
                            objPropertyDoc.MakeCode = Db.ToString(drSub["make_code"]);
                            counter++;
                            // As with Parts, Labours must be non-null on the freshly constructed
                            // detail object.
                            objPropertyDetails.Labours.Add(objPropertyDoc);

                        }
                    }
                    // Credit/debit rows are mapped without serial numbers. Their amounts are
                    // summed into a grand total alongside the mapping.
                    if (dsProperty.Tables.Count > 3 && dsProperty.Tables[3].Rows.Count > 0)
                    {
                        counter = 1;
                        // Running sum of the Amount column. Two rows of 100.50 and 49.50 give
                        // 150.00. Decimal arithmetic keeps the cents exact.
                        decimal total = 0;
                        foreach (DataRow drSub in dsProperty.Tables[3].Rows)
                        {
                            WarrantyCreditDebit objPropertyDoc = new WarrantyCreditDebit();
                            objPropertyDoc.CredtDebitNo = Db.ToString(drSub["CredtDebitNo"]);
                            objPropertyDoc.CredtDebitDate = Db.ToString(drSub["CredtDebitDate"]);
                            objPropertyDoc.Amount = Db.ToDecimal(drSub["Amount"]);
                            objPropertyDoc.Qty = Db.ToDecimal(drSub["Qty"]);
                            objPropertyDoc.ClaimNo = Db.ToString(drSub["ClaimNo"]);
                            objPropertyDoc.ClaimDate = Db.ToString(drSub["ClaimDate"]);
                            objPropertyDoc.Part = Db.ToString(drSub["Part"]);
                            objPropertyDoc.PartDescription = Db.ToString(drSub["PartDescription"]);
                            objPropertyDoc.PartialRejectionTaxInvoice = Db.ToString(drSub["PartialRejectionTaxInvoice"]);
                            // The sum uses the value already converted by Db.ToDecimal, so a
                            // column that converts to zero adds nothing.
                            total = total+ objPropertyDoc.Amount;
                            objPropertyDetails.CreditDebits.Add(objPropertyDoc);
                        }
                        // CreditDebitGrandTotal is only set when table 3 has rows. Otherwise it
                        // keeps the model's default value.
                        objPropertyDetails.CreditDebitGrandTotal = 0;
                        objPropertyDetails.CreditDebitGrandTotal = total;
                    }
                    // SAP rejection rows fill a separate list and a separate total, so rejected
                    // amounts never mix into CreditDebitGrandTotal.
                    if (dsProperty.Tables.Count > 4 && dsProperty.Tables[4].Rows.Count > 0)
                    {
                        decimal total = 0;
                        counter = 1;
                        foreach (DataRow drSub in dsProperty.Tables[4].Rows)
                        {
                            WarrantySapRejection objPropertyDoc = new WarrantySapRejection();
                            // This table names its columns DebitNote and DebitDate, but they land
                            // in the same CredtDebitNo and CredtDebitDate properties used by the
                            // credit/debit rows.
                            objPropertyDoc.CredtDebitNo = Db.ToString(drSub["DebitNote"]);
                            objPropertyDoc.CredtDebitDate = Db.ToString(drSub["DebitDate"]);
                            objPropertyDoc.Amount = Db.ToDecimal(drSub["Amount"]);
                            objPropertyDoc.Qty = Db.ToDecimal(drSub["Qty"]);
                            objPropertyDoc.ClaimNo = Db.ToString(drSub["ClaimNo"]);
                            objPropertyDoc.ClaimDate = Db.ToString(drSub["ClaimDate"]);
                            objPropertyDoc.Part = Db.ToString(drSub["Part"]);
                            objPropertyDoc.PartDescription = Db.ToString(drSub["PartDescription"]);
                            // Rejection code and reason exist only on these rows, not on the
                            // credit/debit rows of table 3.
                            objPropertyDoc.RejectedCode = Db.ToString(drSub["RejectedCode"]);
                            objPropertyDoc.RejectedReason = Db.ToString(drSub["RejectedReason"]);
                            // Summed the same way as the credit/debit total. Rows of 20 and 30
                            // give CreditDebitGrandTotalRej of 50.
                            total = total + objPropertyDoc.Amount;
                            objPropertyDetails.WarrantySapRejections.Add(objPropertyDoc);

                        }
                        objPropertyDetails.CreditDebitGrandTotalRej = 0;
                        objPropertyDetails.CreditDebitGrandTotalRej = total;
                    }
                }
            }
            // The caller receives either null or a header with whichever child lists the result
            // set supplied. Tables that are absent or empty leave their lists as constructed.
            return objPropertyDetails;
        }
        /// <summary>
        /// fm_usp_api_claim_file_ins
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public int FM_SaveClaimFile(M_Save_Warranty_Claim_File_Request request)
        {
            // Ties a file name to a claim for a dealer and company, recorded against the acting
            // user. Unlike the other procedures, the dealer and company parameters carry an adm_
            // prefix, and these names must match the procedure's signature.
            DbParam[] dbParams = new DbParam[5];
            dbParams[0] = new DbParam("@claim_id", request.Claim_Id, System.Data.SqlDbType.Int);
            dbParams[1] = new DbParam("@adm_dealer_id", request.DealerId, System.Data.SqlDbType.Int);
            dbParams[2] = new DbParam("@adm_company_id", request.CompanyId, System.Data.SqlDbType.Int);
            dbParams[3] = new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int);
            // The file name is sent as VarChar. No length or emptiness check happens here, so any
            // limit is enforced by the database.
            dbParams[4] = new DbParam("@file_name", request.FileName, System.Data.SqlDbType.VarChar);
            // The int from Db.Insert is returned unchanged, so its meaning is whatever that helper
            // and the procedure define. There is no catch, so database errors propagate to the
            // caller.
            int result = Db.Insert("fm_usp_api_claim_file_ins", dbParams, true);
            return result;
        }


        /// <summary>
        /// Save Follow-Up Count
        /// </summary>
        /// <param name="tractorid"></param>
        /// <returns></returns>
        public M_AddServiceReadinessResponse SaveFollowupCounts(int tractorid)
        {
            // The response object is created before the call, so this method never returns null.
            // If no row comes back, Result keeps its default value.
            M_AddServiceReadinessResponse response = new M_AddServiceReadinessResponse();
            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@tractor_id", tractorid, System.Data.SqlDbType.Int);
            // The only input is the tractor id. Any validation of that id happens in the
            // procedure.
            DataSet ds = Db.GetDataSet("usp_save_follow_up_count", dbParams);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Unlike the other readers, this uses Convert.ToInt32 instead of Db.ToInteger.
                // With no try/catch, a conversion or database error surfaces to the caller.
                response.Result = Convert.ToInt32(ds.Tables[0].Rows[0]["result"]);
            }
            return response;
        }

        /// <summary>
        /// Getting Job Card List for PDI Tractors
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_JobcardPDIResponse> GetJobcardPDIList(M_BaseData request)
        {
            // Remains null when the procedure returns no rows or throws before any row is mapped,
            // so callers must null-check rather than expect an empty list.
            List<M_JobcardPDIResponse> JObcardList = null;
            try
            {
                // These parameter names are PascalCase, unlike the snake_case names used by the
                // other procedures. They must match this procedure exactly, or the call fails and
                // ends in the catch below.
                DbParam[] dbParams = new DbParam[4];
                dbParams[0] = new DbParam("@UserId", request.UserId, System.Data.SqlDbType.Int);
                dbParams[1] = new DbParam("@DealerId", request.DealerId, System.Data.SqlDbType.Int);
                dbParams[2] = new DbParam("@CompanyId", request.CompanyId, System.Data.SqlDbType.Int);
                dbParams[3] = new DbParam("@BranchId", request.BranchId, System.Data.SqlDbType.Int);


                DataSet dsdocket = Db.GetDataSet("sp_get_pdi_jobcard_list", dbParams);


                if (dsdocket != null && dsdocket.Tables.Count > 0 && dsdocket.Tables[0].Rows.Count > 0)
                {
                    // The list is created only once rows exist. If an exception hits partway
                    // through the loop, the rows mapped so far are still returned.
                    JObcardList = new List<M_JobcardPDIResponse>();
                    foreach (DataRow dataRow in dsdocket.Tables[0].Rows)
                    {
                        M_JobcardPDIResponse job = new M_JobcardPDIResponse();
                        job.JobcardId = Db.ToInteger(dataRow["jobcard_id"]);
                        job.JobcardNumber = Db.ToString(dataRow["jobcard_no"]);
                        // The chasis_no column is copied into the ChassisNumber property. The
                        // response model spells it differently from the column.
                        job.ChassisNumber = Db.ToString(dataRow["chasis_no"]);
                        JObcardList.Add(job);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at Info level and swallowed, so the caller sees the same
                // null it would get for "no job cards".
                log.Info("Error in Service Manager Repository Ln - 11400 {0}", ex);
            }
            return JObcardList;

        }


        // <summary>
        /// Getting Upcomming Services
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_GetFollowupsDetailsResponse> GetServiceFollowUps(M_GetFollowupsDetails request)
        {
            // Holds each row's image file name only while that row's image path is being built. It
            // is overwritten every iteration.
            string ModelImageUrl = "";
            List<M_GetFollowupsDetailsResponse> followUp = null;
            try
            {
                // The three follow-up readers in this class send identical seven parameters, and
                // they differ only in the procedure suffix: _S for upcoming, _N for no-show and _M
                // for missed.
                DbParam[] dbParams = new DbParam[7];
                dbParams[0] = new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int);
                dbParams[1] = new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int);
                dbParams[2] = new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int);
                dbParams[3] = new DbParam("@company_id", request.CompanyId, System.Data.SqlDbType.Int);
                // An empty FromDate is sent as null so the procedure sees no bound. A null
                // FromDate also passes through as null, because null == "" is false. Any other
                // text is handed to the provider for DateTime conversion, and text it cannot
                // convert fails the call.
                dbParams[4] = new DbParam("@from_date", request.FromDate == "" ? (object)(null) : request.FromDate, System.Data.SqlDbType.DateTime);
                dbParams[5] = new DbParam("@to_date", request.ToDate == "" ? (object)(null) : request.ToDate, System.Data.SqlDbType.DateTime);
                dbParams[6] = new DbParam("@search_string", request.SearchString, System.Data.SqlDbType.VarChar);

                // As in the other follow-up readers, only table 0 is read. Every row becomes one
                // M_GetFollowupsDetailsResponse.
                DataSet dsFollowups = Db.GetDataSet("usp_api_service_get_followups_data_S", dbParams);


                if (dsFollowups != null && dsFollowups.Tables.Count > 0 && dsFollowups.Tables[0].Rows.Count > 0)
                {
                    followUp = new List<M_GetFollowupsDetailsResponse>();

                    foreach (DataRow dataRow in dsFollowups.Tables[0].Rows)
                    {
                        M_GetFollowupsDetailsResponse serviceDetails = new M_GetFollowupsDetailsResponse();

                        // The procedure's mst_vehicle_id becomes TractorId, which is the id
                        // SaveFollowupCounts and the history lookup take.
                        serviceDetails.TractorId = Db.ToInteger(dataRow["mst_vehicle_id"]);
                        serviceDetails.CustomerName = Db.ToString(dataRow["customer_name"]);
                        serviceDetails.VillageName = Db.ToString(dataRow["village_name"]);
                        serviceDetails.DistrictName = Db.ToString(dataRow["district_name"]);
                        serviceDetails.ServiceDueDate = Db.ToString(dataRow["next_service_date"]);
                        serviceDetails.MobileNo = Db.ToString(dataRow["mob_number"]);
                        serviceDetails.ModelName = Db.ToString(dataRow["model_name"]);
                        ModelImageUrl = Db.ToString(dataRow["image_name"]);
                        // An empty image name falls back to DefaultModelImage. Otherwise the name
                        // is appended directly, so "m1.png" yields ModelImageGetPath followed by
                        // "m1.png", with no separator added here.
                        serviceDetails.Img = ModelImageUrl != "" ? Common.Common.ModelImageGetPath + ModelImageUrl : Common.Common.DefaultModelImage;

                        serviceDetails.PurchaseDate = Db.ToString(dataRow["sales_date"]);
                        serviceDetails.LastJobCardDate = Db.ToString(dataRow["jobcard_date"]);
                        serviceDetails.LastJobCardHours = Db.ToString(dataRow["service_hours"]);
                        serviceDetails.ServiceDueHours = Db.ToString(dataRow["next_service_hours"]);
                        // The last service's hours go into PrevoiusJobHours, while service_hours
                        // from the latest job card go into LastJobCardHours.
                        serviceDetails.PrevoiusJobHours = Db.ToString(dataRow["last_service_hours"]);
                        serviceDetails.LastServiceDate = Db.ToString(dataRow["last_service_date"]);
                        serviceDetails.ServiceDueType = Db.ToString(dataRow["service_type"]);
                        serviceDetails.LastFollowupDate = Db.ToString(dataRow["last_followup_date"]);
                        serviceDetails.Comments = Db.ToString(dataRow["comments"]);
                        serviceDetails.ChasisNo = Db.ToString(dataRow["chasis_no"]);
                        serviceDetails.ServiceDueTypeId = Db.ToString(dataRow["service_type_id"]);
                        // The follow-up count is the only integer in this row. All the hours and
                        // dates above stay strings.
                        serviceDetails.FollowUpCounts = Db.ToInteger(dataRow["follow_up_count"]);

                        followUp.Add(serviceDetails);

                    }
                }

            }
            catch (Exception)
            {

            }
            // The empty catch discards the exception without logging. A failure therefore looks
            // like "no follow-ups" (null), or like a partial list if it happens mid-loop.
            return followUp;
        }

        // <summary>
        /// Getting No Show Tractors
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_GetFollowupsDetailsResponse> GetNoShowTractors(M_GetFollowupsDetails request)
        {
            // Same flow and row mapping as GetServiceFollowUps. Only the procedure differs, so a
            // column change must be repeated in all three follow-up readers.
            string ModelImageUrl = "";
            List<M_GetFollowupsDetailsResponse> followUp = null;
            try
            {
                DbParam[] dbParams = new DbParam[7];
                dbParams[0] = new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int);
                dbParams[1] = new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int);
                dbParams[2] = new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int);
                dbParams[3] = new DbParam("@company_id", request.CompanyId, System.Data.SqlDbType.Int);
                // The same empty-string-to-null rule turns a blank date range into an unbounded
                // query for no-show tractors.
                dbParams[4] = new DbParam("@from_date", request.FromDate == "" ? (object)(null) : request.FromDate, System.Data.SqlDbType.DateTime);
                dbParams[5] = new DbParam("@to_date", request.ToDate == "" ? (object)(null) : request.ToDate, System.Data.SqlDbType.DateTime);
                dbParams[6] = new DbParam("@search_string", request.SearchString, System.Data.SqlDbType.VarChar);

                // The _N procedure supplies no-show tractors. It must return the same column names
                // as the _S procedure, or the mapping below throws and the catch returns null.
                DataSet dsFollowups = Db.GetDataSet("usp_api_service_get_followups_data_N", dbParams);


                if (dsFollowups != null && dsFollowups.Tables.Count > 0 && dsFollowups.Tables[0].Rows.Count > 0)
                {
                    followUp = new List<M_GetFollowupsDetailsResponse>();

                    foreach (DataRow dataRow in dsFollowups.Tables[0].Rows)
                    {
                        M_GetFollowupsDetailsResponse serviceDetails = new M_GetFollowupsDetailsResponse();

                        serviceDetails.TractorId = Db.ToInteger(dataRow["mst_vehicle_id"]);
                        serviceDetails.CustomerName = Db.ToString(dataRow["customer_name"]);
                        serviceDetails.VillageName = Db.ToString(dataRow["village_name"]);
                        serviceDetails.DistrictName = Db.ToString(dataRow["district_name"]);
                        serviceDetails.ServiceDueDate = Db.ToString(dataRow["next_service_date"]);
                        serviceDetails.MobileNo = Db.ToString(dataRow["mob_number"]);
                        serviceDetails.ModelName = Db.ToString(dataRow["model_name"]);
                        ModelImageUrl = Db.ToString(dataRow["image_name"]);
                        // Same image fallback as the other follow-up readers. A non-empty name is
                        // concatenated onto ModelImageGetPath.
                        serviceDetails.Img = ModelImageUrl != "" ? Common.Common.ModelImageGetPath + ModelImageUrl : Common.Common.DefaultModelImage;

                        serviceDetails.PurchaseDate = Db.ToString(dataRow["sales_date"]);
                        serviceDetails.LastJobCardDate = Db.ToString(dataRow["jobcard_date"]);
                        serviceDetails.LastJobCardHours = Db.ToString(dataRow["service_hours"]);
                        serviceDetails.ServiceDueHours = Db.ToString(dataRow["next_service_hours"]);
                        serviceDetails.PrevoiusJobHours = Db.ToString(dataRow["last_service_hours"]);
                        serviceDetails.LastServiceDate = Db.ToString(dataRow["last_service_date"]);
                        serviceDetails.ServiceDueType = Db.ToString(dataRow["service_type"]);
                        serviceDetails.LastFollowupDate = Db.ToString(dataRow["last_followup_date"]);
                        serviceDetails.Comments = Db.ToString(dataRow["comments"]);
                        serviceDetails.ChasisNo = Db.ToString(dataRow["chasis_no"]);
                        serviceDetails.ServiceDueTypeId = Db.ToString(dataRow["service_type_id"]);
                        serviceDetails.FollowUpCounts = Db.ToInteger(dataRow["follow_up_count"]);

                        followUp.Add(serviceDetails);

                    }
                }

            }
            catch (Exception)
            {

            }
            // Returns null for no rows or any exception, since the catch is empty, just as in the
            // upcoming-services reader.
            return followUp;
        }

        // <summary>
        /// Getting Missed Services
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_GetFollowupsDetailsResponse> GetMissedServiceTractors(M_GetFollowupsDetails request)
        {
            // Third copy of the follow-up mapping, here for missed services. Any change to one
            // copy must be matched in the other two.
            string ModelImageUrl = "";
            List<M_GetFollowupsDetailsResponse> followUp = null;
            try
            {
                DbParam[] dbParams = new DbParam[7];
                dbParams[0] = new DbParam("@user_id", request.UserId, System.Data.SqlDbType.Int);
                dbParams[1] = new DbParam("@branch_id", request.BranchId, System.Data.SqlDbType.Int);
                dbParams[2] = new DbParam("@dealer_id", request.DealerId, System.Data.SqlDbType.Int);
                dbParams[3] = new DbParam("@company_id", request.CompanyId, System.Data.SqlDbType.Int);
                dbParams[4] = new DbParam("@from_date", request.FromDate == "" ? (object)(null) : request.FromDate, System.Data.SqlDbType.DateTime);
                dbParams[5] = new DbParam("@to_date", request.ToDate == "" ? (object)(null) : request.ToDate, System.Data.SqlDbType.DateTime);
                dbParams[6] = new DbParam("@search_string", request.SearchString, System.Data.SqlDbType.VarChar);

                // The _M procedure supplies missed services and must expose the same column set as
                // the _S and _N procedures.
                DataSet dsFollowups = Db.GetDataSet("usp_api_service_get_followups_data_M", dbParams);


                if (dsFollowups != null && dsFollowups.Tables.Count > 0 && dsFollowups.Tables[0].Rows.Count > 0)
                {
                    followUp = new List<M_GetFollowupsDetailsResponse>();

                    foreach (DataRow dataRow in dsFollowups.Tables[0].Rows)
                    {
                        M_GetFollowupsDetailsResponse serviceDetails = new M_GetFollowupsDetailsResponse();

                        serviceDetails.TractorId = Db.ToInteger(dataRow["mst_vehicle_id"]);
                        serviceDetails.CustomerName = Db.ToString(dataRow["customer_name"]);
                        serviceDetails.VillageName = Db.ToString(dataRow["village_name"]);
                        serviceDetails.DistrictName = Db.ToString(dataRow["district_name"]);
                        serviceDetails.ServiceDueDate = Db.ToString(dataRow["next_service_date"]);
                        serviceDetails.MobileNo = Db.ToString(dataRow["mob_number"]);
                        serviceDetails.ModelName = Db.ToString(dataRow["model_name"]);
                        ModelImageUrl = Db.ToString(dataRow["image_name"]);
                        // An empty image_name gives the default image. Otherwise the path prefix
                        // is joined to the file name.
                        serviceDetails.Img = ModelImageUrl != "" ? Common.Common.ModelImageGetPath + ModelImageUrl : Common.Common.DefaultModelImage;

                        serviceDetails.PurchaseDate = Db.ToString(dataRow["sales_date"]);
                        serviceDetails.LastJobCardDate = Db.ToString(dataRow["jobcard_date"]);
                        serviceDetails.LastJobCardHours = Db.ToString(dataRow["service_hours"]);
                        serviceDetails.ServiceDueHours = Db.ToString(dataRow["next_service_hours"]);
                        serviceDetails.PrevoiusJobHours = Db.ToString(dataRow["last_service_hours"]);
                        serviceDetails.LastServiceDate = Db.ToString(dataRow["last_service_date"]);
                        serviceDetails.ServiceDueType = Db.ToString(dataRow["service_type"]);
                        serviceDetails.LastFollowupDate = Db.ToString(dataRow["last_followup_date"]);
                        serviceDetails.Comments = Db.ToString(dataRow["comments"]);
                        serviceDetails.ChasisNo = Db.ToString(dataRow["chasis_no"]);
                        serviceDetails.ServiceDueTypeId = Db.ToString(dataRow["service_type_id"]);
                        serviceDetails.FollowUpCounts = Db.ToInteger(dataRow["follow_up_count"]);

                        followUp.Add(serviceDetails);

                    }
                }

            }
            catch (Exception)
            {

            }
            // Callers cannot tell "no missed services" from a failed query, because both return
            // null.
            return followUp;
        }

        // <summary>
        /// Getting Service History List
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<M_ServiceHistory> GetServiceHistory(ServiceHistory request)
        {
            // Null is returned when the vehicle has no history rows or the query fails.
            List<M_ServiceHistory> followUp = null;
            try
            {
                // The only filter is the vehicle id. The user, dealer and company scoping passed
                // to the follow-up procedures is not sent here.
                DbParam[] dbParams = new DbParam[1];
                dbParams[0] = new DbParam("@vehicleid", request.VehicleId, System.Data.SqlDbType.Int);

                // Each row of table 0 describes one past job card for the vehicle, in the order
                // the procedure returns them.
                DataSet dsFollowups = Db.GetDataSet("usp_api_service_get_followups_data_HISTORY", dbParams);


                if (dsFollowups != null && dsFollowups.Tables.Count > 0 && dsFollowups.Tables[0].Rows.Count > 0)
                {
                    followUp = new List<M_ServiceHistory>();

                    foreach (DataRow dataRow in dsFollowups.Tables[0].Rows)
                    {
                        M_ServiceHistory serviceDetails = new M_ServiceHistory();


                        serviceDetails.JobType = Db.ToString(dataRow["job_type"]);
                        serviceDetails.ServiceType= Db.ToString(dataRow["service_type"]);
                        serviceDetails.ServiceSubType = Db.ToString(dataRow["service_subtype"]);
                        serviceDetails.JobcardNo = Db.ToString(dataRow["jobcard_no"]);
                        serviceDetails.ServiceDate = Db.ToString(dataRow["service_date"]);
                        // Service hours are read as an integer here, whereas the follow-up readers
                        // keep hours as strings.
                        serviceDetails.ServiceHours = Db.ToInteger(dataRow["service_hours"]);
                        // The invoice amount is converted with Db.ToInteger, not Db.ToDecimal as
                        // the claim amounts are, so the property holds whole numbers only.
                        serviceDetails.InvoiceAmount = Db.ToInteger(dataRow["invoice_amount"]);
                        serviceDetails.JobcardId = Db.ToInteger(dataRow["jobcard_id"]);

                        followUp.Add(serviceDetails);

                    }
                }

            }
            catch (Exception)
            {

            }
            // The empty catch makes a failed history query return null, or the rows mapped before
            // the failure.
            return followUp;
        }


    }//end of class
}//end of namespace
