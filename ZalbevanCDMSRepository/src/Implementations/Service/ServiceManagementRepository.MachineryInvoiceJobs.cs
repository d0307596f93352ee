/*
 * Saves, deletes and reads job card invoice data for machinery. Each method packs request fields
 * into a DbParam array, passes it with a stored procedure name to Db.GetDataSet, and maps the
 * returned DataSet back into business models. Status goes back through the return value or ref
 * parameters. Saving jobs sends all jobs as one table-valued parameter and reads back the jobs, OE
 * details and sublets of the first request's job card. Deleting a job and registering a new
 * customer read only a result code and one text from the first row. The invoice details method
 * builds the header, parts, labour, sublets, misc charges, HSN/SAC summary, taxes and gate pass
 * from up to nine result tables, and computes the section totals in code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Zalbevan.CDMS.Repository.Contracts.Service;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository:IServiceManagementRepository
    {
        /// <summary>
        /// Puts the jobs of every request item into one table and takes the scalar parameters from
        /// request[0]. It then maps back the jobs and sublets of request[0].JobcardId into a single
        /// M_GetJobsAndSublets. The result is an empty list when the first result table has no
        /// rows, and a one-element list otherwise. output is set to 1 only in the second case;
        /// otherwise it keeps whatever value the caller passed in. request must hold at least one
        /// element, because request[0] is read unconditionally after the loop.
        /// </summary>
        public List<M_GetJobsAndSublets> SaveJobcardJobsAtInvoiceNewMachinery(List<M_SaveJobcardStage2> request, ref int output)
        {
            // The list receives at most one element, the shared items object, and only when
            // Tables[0] has rows.
            List<M_GetJobsAndSublets> data = new List<M_GetJobsAndSublets>();
            // One object collects both the mapped jobs and the mapped sublets, so both result
            // sections end up in the same list element.
            M_GetJobsAndSublets items = new M_GetJobsAndSublets();
            DataTable dtSaveJobCardInvoice = new DataTable();
            // The column order and types define the rows sent as @tbl_jobcard_close_job. Rows.Add
            // below fills the values by position, so adding, removing or reordering a column here
            // requires the same change in that call.
            dtSaveJobCardInvoice.Columns.AddRange(new DataColumn[]{
                new DataColumn("jobcard_id", typeof(int)),
                new DataColumn("operation_code_id", typeof(int)),
                new DataColumn("job_description_id", typeof(int)),
                new DataColumn("sublet",typeof(string)),
                new DataColumn("sublet_id",typeof(int)),
                new DataColumn("oe_related",typeof(string)),
                new DataColumn("oe_item_type_id",typeof(int)),
                new DataColumn("oe_make_id",typeof(int)),
                new DataColumn("oe_description",typeof(string)),
                new DataColumn("oe_serialno",typeof(string)),
                new DataColumn("jobcard_complaint_id",typeof(int)),
                new DataColumn("batchId",typeof(int))
            });

            DateTime minDate;
            DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out minDate);

            // Every request item adds its jobs, and each row is tagged with that item's own
            // JobcardId. One call can therefore carry jobs for several job cards, even though the
            // scalar parameters come only from the first item.
            foreach (M_SaveJobcardStage2 item in request)
            {
                // Items with null or empty Jobs add no rows. If every item is empty, the table is
                // sent with zero rows.
                if (item.Jobs != null)
                {
                    if (item.Jobs.ToList().Count() > 0)
                    {
                        foreach (M_ServiceStage2Job jobCard in item.Jobs)
                        {
                            // The last two values, jobcard_complaint_id and batchId, are always 0
                            // from this path, matching the 0 sent for @batch_id and
                            // @jobcard_complaint_new_id below.
                            dtSaveJobCardInvoice.Rows.Add(item.JobcardId, jobCard.OperationCodeId,
                                jobCard.JobDescriptionId, jobCard.Sublet, jobCard.SubletId, jobCard.OERelated, jobCard.OEItemTypeId, jobCard.OEMakeId, jobCard.OEDescription, jobCard.OESerialNo,
                                0, 0);
                        }
                    }
                }
            }
            // All scalar values come from request[0]. For example, with items for job cards 10 and
            // 11, @jobcard_id is 10 while the table holds jobs for both cards.
            DbParam[] parameter =new DbParam[8];
            parameter[0] = new DbParam("@user_id", request[0].UserId, SqlDbType.Int);
            parameter[1] = new DbParam("@branch_id", request[0].BranchId, SqlDbType.Int);
            parameter[2] = new DbParam("@dealer_id", request[0].DealerId, SqlDbType.Int);
            parameter[3] = new DbParam("@batch_id", 0, SqlDbType.Int);
            parameter[4] = new DbParam("@jobcard_id", request[0].JobcardId, SqlDbType.Int);
            parameter[5] = new DbParam("@company_id", request[0].CompanyId, SqlDbType.Int);
            parameter[6] = new DbParam("@jobcard_complaint_new_id", 0, SqlDbType.Int);
            // The DataTable is sent as a Structured, table-valued parameter, so its shape must
            // match what the procedure expects.
            parameter[7] = new DbParam("@tbl_jobcard_close_job", dtSaveJobCardInvoice, SqlDbType.Structured);
            // The DataSet is read by position: Tables[0] holds jobs with pricing, Tables[1] holds
            // OE details keyed by job card and job detail id, and Tables[2] holds sublets.
            DataSet result = Db.GetDataSet("usp_api_service_save_jobcard_jobs_complaint_at_invoice_new_machinery", parameter);

            // This response object serves only as a holder for the Jobs and Sublets lists before
            // they are copied into items.
            M_GetServiceInvoicesResponse m_GetServiceInvoices = new M_GetServiceInvoicesResponse();

            // The whole mapping depends on this check, including the sublet section. If Tables[0]
            // has no rows, sublets are not read and nothing is added to data.
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                if (result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
                {
                    output = 1;
                    // Only rows whose jobcard_id equals request[0].JobcardId are mapped, and rows
                    // for other job cards in the result are skipped. Field<int> needs jobcard_id
                    // to be a non-null int column; a DBNull or another type throws.
                    foreach (DataRow dr in result.Tables[0].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == request[0].JobcardId))
                    {
                        M_ServiceStage2Job job = new M_ServiceStage2Job();

                        // JobId comes from srv_jobcard_job_dtl_id and is the key used in the
                        // Tables[1] filter below.
                        job.JobId = Db.ToInteger(dr["srv_jobcard_job_dtl_id"]);
                        job.OperationCodeId = Db.ToInteger(dr["operation_code_id"]);
                        job.JobDescriptionId = Db.ToInteger(dr["job_description_id"]);
                        job.Sublet = Db.ToString(dr["sublet"]);
                        job.SubletId = Db.ToInteger(dr["sublet_id"]);
                        // This looks up the Tables[1] row of the current job.
                        DataRow drOERelated = result.Tables[1].Select("jobcard_id=" + request[0].JobcardId.ToString() + " AND srv_jobcard_job_dtl_id=" + job.JobId).FirstOrDefault();
                        if (drOERelated != null)
                        {
                            // A DBNull tyre_type_id marks the job "Y" and takes its item type from
                            // make_group_id. Otherwise the job is marked "T" and uses the tyre
                            // type. For example, a row with tyre_type_id 3 gives OERelated "T" and
                            // OEItemTypeId 3.
                            if (DBNull.Value.Equals(drOERelated["tyre_type_id"]))
                            {
                                job.OERelated = "Y"; job.OEItemTypeId = Db.ToInteger(drOERelated["make_group_id"]);
                            }
                            else
                            {
                                job.OERelated = "T"; job.OEItemTypeId = Db.ToInteger(drOERelated["tyre_type_id"]);
                            }
                            // Make, description and serial number are read the same way for both
                            // kinds of OE row.
                            job.OEMakeId = Db.ToInteger(drOERelated["make_id"]);
                            job.OEDescription = Db.ToString(drOERelated["labour_description"]);
                            job.OESerialNo = Db.ToString(drOERelated["serial_no"]);
                        }
                        else
                        {
                            // With no OE row for the job, the fields are set to blanks and
                            // zeros, not left null, so callers can read them without null checks.
                            job.OERelated = "";
                            job.OEItemTypeId = 0;
                            job.OEMakeId = 0;
                            job.OEDescription = "";
                            job.OESerialNo = "";
                        }
                        // Quantity, rates, discount, tax and bill-to values all come from the
                        // Tables[0] row, not from the request that was sent.
                        job.Units = Db.ToDecimal(dr["units"]);
                        job.JobRate = Db.ToDecimal(dr["job_rate"]);
                        job.IsFixed = Db.ToString(dr["is_fixed"]);
                        job.DiscValue = Db.ToDecimal(dr["disc_value"]);
                        job.DiscAmount = Db.ToDecimal(dr["disc_amount"]);
                        job.TotalAmount = Db.ToDecimal(dr["total_amount"]);
                        job.TaxId = Db.ToInteger(dr["tax_id"]);
                        job.TaxAmount = Db.ToDecimal(dr["tax_amount"]);
                        job.BillToId = Db.ToInteger(dr["bill_to"]);
                        job.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                        job.IsFixedRate = Db.ToString(dr["is_fixed_rate"]);
                        job.DefaultRate = Db.ToDecimal(dr["default_rate"]);
                        job.Hours = Db.ToInteger(dr["hours"]);
                        job.SACCode = Db.ToString(dr["sac_code"]);
                        job.DefaultBillTo = Db.ToInteger(dr["default_bill_to"]);
                        m_GetServiceInvoices.Jobs.Add(job);
                    }

                    // The filtered jobs are copied into the shared items object once the loop
                    // ends.
                    items.Jobs.AddRange(m_GetServiceInvoices.Jobs);
                }
                // This section runs whether or not any job matched. It uses the same job card
                // filter, so sublets of other job cards in Tables[2] are ignored.
                if (result.Tables.Count > 0 && result.Tables[2].Rows.Count > 0)
                {
                    // As in the jobs loop, jobcard_id must be a non-null int here, because
                    // Field<int> throws otherwise.
                    foreach (DataRow dr in result.Tables[2].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == request[0].JobcardId))
                    {
                        M_ServiceInvoiceSublet sublet = new M_ServiceInvoiceSublet();

                        sublet.JobcardSubletDtlId = Db.ToInteger(dr["srv_jobcard_sublet_dtl_id"]);
                        sublet.JobcardId = Db.ToInteger(dr["jobcard_id"]);
                        sublet.OperationCodeId = Db.ToInteger(dr["operation_code_id"]);
                        sublet.JobDescriptionId = Db.ToInteger(dr["job_description_id"]);
                        sublet.SubletId = Db.ToInteger(dr["sublet_id"]);
                        // The sublet's JobId comes from jobcard_job_dtl_id, which ties it to the
                        // job whose JobId was read from srv_jobcard_job_dtl_id above.
                        sublet.JobId = Db.ToInteger(dr["jobcard_job_dtl_id"]);
                        sublet.BillNo = Db.ToString(dr["bill_no"]);
                        sublet.BillAmount = Db.ToDecimal(dr["bill_amount"]);
                        // The bill date stays a string, so its format is whatever Db.ToString
                        // returns for the column.
                        sublet.BillDate = Db.ToString(dr["bill_date"]);
                        sublet.Charge = Db.ToDecimal(dr["charge_amount"]);
                        sublet.TotalValue = Db.ToDecimal(dr["total_amount"]);
                        sublet.BillToId = Db.ToInteger(dr["bill_to"]);

                        m_GetServiceInvoices.Sublets.Add(sublet);
                    }
                    items.Sublets.AddRange(m_GetServiceInvoices.Sublets);
                }
                // items is added once, after both sections, so the caller gets jobs and sublets
                // together in data[0].
                data.Add(items);
            }
            return data;
        }

        /// <summary>
        /// Sends the operation, description and job identifiers of one job for deletion, and
        /// returns the result column of the first row. When no row comes back it returns 0 and
        /// leaves detail_no as the caller passed it.
        /// </summary>
        public int DeleteJobcardJobsAtInvoiceNewMachinery(M_DeleteJobsAtInvoiceRequest request, ref string detail_no)
        {
            int output = 0;
            DbParam[] parameter = new DbParam[8];
            parameter[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameter[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameter[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameter[3] = new DbParam("@operation_id", request.OperationId, SqlDbType.Int);
            parameter[4] = new DbParam("@jobcard_id", request.JobCardId, SqlDbType.Int);
            parameter[5] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameter[6] = new DbParam("@description_id", request.DescriptionId, SqlDbType.Int);
            parameter[7] = new DbParam("@job_id", request.JobId, SqlDbType.Int);
            DataSet result = Db.GetDataSet("usp_api_delete_jobs_at_invoice_machinery", parameter);
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                // The meaning of result and detail_no is set by the procedure; this method only
                // passes both through.
                output = Db.ToInteger(result.Tables[0].Rows[0]["result"]);
                detail_no = Db.ToString(result.Tables[0].Rows[0]["detail_no"]);
            }
            return output;
        }

        /// <summary>
        /// Returns null unless a status row exists and its result is greater than 0. Even when
        /// result is 0 or less, output, pdf_name and email are still set from that row if the row
        /// exists. When a model is built, section lists are filled from Tables[1] to Tables[8] when
        /// present, and section totals are computed in code.
        /// </summary>
        public M_JobcardInvoice_Details GetInvoiceDetailsMachinery(M_JobcardInvoicePDF_Request request, ref int output, ref string pdf_name, ref string email)
        {
            M_JobcardInvoice_Details m_JobcardInvoice_Details = null;

            DbParam[] parameter = new DbParam[6];
            parameter[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameter[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameter[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameter[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameter[4] = new DbParam("@jobcard_id", request.JobcardId, SqlDbType.Int);
            parameter[5] = new DbParam("@invoice_id", request.InvoiceId, SqlDbType.Int);
            DataSet result = Db.GetDataSet("usp_api_get_jobcard_invoice_dtl_machinery", parameter);
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                // The first row of Tables[0] carries both the status fields and every invoice
                // header field.
                DataRow dr = result.Tables[0].Rows[0];
                output = Db.ToInteger(dr["result"]);
                pdf_name = Db.ToString(dr["pdf_name"]);
                email = Db.ToString(dr["dealer_email"]);
                // Only a positive result builds the model; otherwise the method returns the
                // initial null.
                if (output > 0)
                {
                    int totalSpareQty = 0;
                    // These running totals feed the Tot_* properties. Only the part and labour
                    // totals flow into grandTotal below.
                    decimal totalSpareSP = 0, totalSpareAmt = 0, totalSpareDisc = 0, totalSpareCgst = 0, totalSpareSgst = 0, totalSpareIgst = 0, totalSpareTaxable = 0;
                    decimal totalLabourSP = 0, totalLabourAmt = 0, totalLabourDisc = 0, totalLabourCgst = 0, totalLabourSgst = 0, totalLabourIgst = 0, totalLabourTaxable = 0;
                    decimal totalMiscAmt = 0, totalMiscDisc = 0, totalMiscCgst = 0, totalMiscSgst = 0, totalMiscIgst = 0, totalMiscTaxable = 0;
                    decimal totalSubletAmount = 0, totalSubletCharges = 0, totalSubletAmt = 0;
                    decimal grandTotal = 0;
                    m_JobcardInvoice_Details = new M_JobcardInvoice_Details();
                    m_JobcardInvoice_Details.PDFName = Db.ToString(dr["pdf_name"]);
                    m_JobcardInvoice_Details.DealerName = Db.ToString(dr["dealer_name"]);
                    m_JobcardInvoice_Details.DealerDescription = Db.ToString(dr["dealer_description"]);
                    m_JobcardInvoice_Details.DealerCode = Db.ToString(dr["dealer_code"]);
                    m_JobcardInvoice_Details.DealerGST = Db.ToString(dr["dealer_gst"]);
                    m_JobcardInvoice_Details.DealerAddress = Db.ToString(dr["dealer_address"]);
                    m_JobcardInvoice_Details.DealerLocation = Db.ToString(dr["dealer_location"]);
                    m_JobcardInvoice_Details.BranchLocation = Db.ToString(dr["branch_location"]);
                    m_JobcardInvoice_Details.DealerPincode = Db.ToString(dr["dealer_pincode"]);
                    m_JobcardInvoice_Details.DealerPhoneNo = Db.ToString(dr["dealer_phone"]);
                    m_JobcardInvoice_Details.DealerEmail = Db.ToString(dr["dealer_email"]);

                    m_JobcardInvoice_Details.JobcardNo = Db.ToString(dr["jobcard_no"]);
                    m_JobcardInvoice_Details.JobcardDate = Db.ToString(dr["jobcard_date"]);
                    m_JobcardInvoice_Details.InvoiceNo = Db.ToString(dr["invoice_no"]);
                    m_JobcardInvoice_Details.InvoiceDate = Db.ToString(dr["invoice_date"]);
                    m_JobcardInvoice_Details.InvoiceType = Db.ToString(dr["invoice_type"]);
                    m_JobcardInvoice_Details.CustomerName = Db.ToString(dr["customer_name"]);
                    m_JobcardInvoice_Details.FatherName = Db.ToString(dr["father_name"]);
                    m_JobcardInvoice_Details.CustomerAddress1 = Db.ToString(dr["customer_address1"]);
                    m_JobcardInvoice_Details.CustomerAddress2 = Db.ToString(dr["customer_address2"]);
                    m_JobcardInvoice_Details.CustomerVillage = Db.ToString(dr["customer_village"]);
                    m_JobcardInvoice_Details.CustomerTehsil = Db.ToString(dr["customer_tehsil"]);
                    m_JobcardInvoice_Details.CustomerDistrict = Db.ToString(dr["customer_district"]);
                    m_JobcardInvoice_Details.CustomerPhone = Db.ToString(dr["customer_phone"]);

                    m_JobcardInvoice_Details.ChasisNo = Db.ToString(dr["chasis_no"]);
                    m_JobcardInvoice_Details.EngineNo = Db.ToString(dr["engine_no"]);
                    m_JobcardInvoice_Details.Model = Db.ToString(dr["model"]);
                    m_JobcardInvoice_Details.RegNo = Db.ToString(dr["reg_no"]);
                    m_JobcardInvoice_Details.DeliveryDate = Db.ToString(dr["delivery_date"]);
                    m_JobcardInvoice_Details.HMR = Db.ToInteger(dr["hmr"]);
                    m_JobcardInvoice_Details.JobType = Db.ToString(dr["job_type"]);
                    m_JobcardInvoice_Details.ServiceType = Db.ToString(dr["service_type"]);
                    m_JobcardInvoice_Details.ServiceSubType = Db.ToString(dr["service_subtype"]);
                    // This GrandTotal from the database is replaced near the end of the method by
                    // the total computed in code.
                    m_JobcardInvoice_Details.GrandTotal = Db.ToDecimal(dr["grand_total"]);
                    m_JobcardInvoice_Details.RoundOff = Db.ToDecimal(dr["round_off"]);
                    m_JobcardInvoice_Details.Remarks = Db.ToString(dr["remarks"]);
                    m_JobcardInvoice_Details.CreatedBy = Db.ToString(dr["created_by"]);
                    m_JobcardInvoice_Details.Date = Db.ToString(dr["curr_date"]);
                    m_JobcardInvoice_Details.Time = Db.ToString(dr["curr_time"]);
                    m_JobcardInvoice_Details.TNC = Db.ToString(dr["tnc"]);
                    m_JobcardInvoice_Details.NextDueDate = Db.ToString(dr["next_due_date"]);
                    m_JobcardInvoice_Details.NextDueHours = Db.ToString(dr["next_due_hours"]);
                    m_JobcardInvoice_Details.CustomerGstIn = Db.ToString(dr["CustomerGstIn"]);
                    // Serial numbers restart at 1 for each section and advance for every row,
                    // including free rows.
                    int slno = 1;
                    // The Tables.Count guard keeps the method working when the procedure returns
                    // fewer tables; a missing section simply leaves its list and totals untouched.
                    if (result.Tables.Count > 1 && result.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow drSpare in result.Tables[1].Rows)
                        {
                            M_Jobcard_Invoice_Part m_Jobcard_Invoice_Part = new M_Jobcard_Invoice_Part();
                            m_Jobcard_Invoice_Part.SrNo = slno;
                            m_Jobcard_Invoice_Part.PartNo = Db.ToString(drSpare["part_no"]);
                            m_Jobcard_Invoice_Part.HSNCode = Db.ToString(drSpare["hsn_code"]);
                            m_Jobcard_Invoice_Part.PartDesc = Db.ToString(drSpare["part_desc"]);
                            m_Jobcard_Invoice_Part.Qty = Db.ToInteger(drSpare["qty"]);
                            m_Jobcard_Invoice_Part.SellPrice = Db.ToDecimal(drSpare["sell_price"]);
                            m_Jobcard_Invoice_Part.Discount = Db.ToDecimal(drSpare["disc_amount"]);
                            m_Jobcard_Invoice_Part.Taxable = Db.ToDecimal(drSpare["taxable"]);
                            m_Jobcard_Invoice_Part.CGSTRate = Db.ToDecimal(drSpare["cgst_rate"]);
                            m_Jobcard_Invoice_Part.SGSTRate = Db.ToDecimal(drSpare["sgst_rate"]);
                            m_Jobcard_Invoice_Part.IGSTRate = Db.ToDecimal(drSpare["igst_rate"]);
                            m_Jobcard_Invoice_Part.CGSTAmount = Db.ToDecimal(drSpare["cgst_amt"]);
                            m_Jobcard_Invoice_Part.SGSTAmount = Db.ToDecimal(drSpare["sgst_amt"]);
                            m_Jobcard_Invoice_Part.IGSTAmount = Db.ToDecimal(drSpare["igst_amt"]);
                            m_Jobcard_Invoice_Part.Total = Db.ToDecimal(drSpare["total_amount"]);

                            // Rows with a nonzero is_free are listed on the invoice but left out
                            // of every total. For example, one free part with Total 100 and one
                            // paid part with Total 250 give Tot_Part_Total 250.
                            if (Db.ToInteger(drSpare["is_free"]) == 0)
                            {
                                totalSpareQty = totalSpareQty + m_Jobcard_Invoice_Part.Qty;
                                // sell_price is summed as read, not multiplied by Qty. Two rows
                                // priced 100 with Qty 2 and 3 give Tot_Part_SellPrice 200 and
                                // Tot_Part_Qty 5.
                                totalSpareSP = totalSpareSP + m_Jobcard_Invoice_Part.SellPrice;
                                totalSpareAmt = totalSpareAmt + m_Jobcard_Invoice_Part.Total;
                                totalSpareDisc = totalSpareDisc + m_Jobcard_Invoice_Part.Discount;
                                totalSpareTaxable = totalSpareTaxable + m_Jobcard_Invoice_Part.Taxable;
                                totalSpareCgst = totalSpareCgst + m_Jobcard_Invoice_Part.CGSTAmount;
                                totalSpareSgst = totalSpareSgst + m_Jobcard_Invoice_Part.SGSTAmount;
                                totalSpareIgst = totalSpareIgst + m_Jobcard_Invoice_Part.IGSTAmount;
                            }
                            slno++;
                            m_JobcardInvoice_Details.Parts.Add(m_Jobcard_Invoice_Part);
                        }
                        m_JobcardInvoice_Details.Tot_Part_Qty = totalSpareQty;
                        m_JobcardInvoice_Details.Tot_Part_SellPrice = totalSpareSP;
                        m_JobcardInvoice_Details.Tot_Part_Total = totalSpareAmt;
                        m_JobcardInvoice_Details.Tot_Part_Discount = totalSpareDisc;
                        m_JobcardInvoice_Details.Tot_Part_Taxable = totalSpareTaxable;
                        m_JobcardInvoice_Details.Tot_Part_CGST = totalSpareCgst;
                        m_JobcardInvoice_Details.Tot_Part_SGST = totalSpareSgst;
                        m_JobcardInvoice_Details.Tot_Part_IGST = totalSpareIgst;
                        // Only non-free part totals reach grandTotal.
                        grandTotal = grandTotal + totalSpareAmt;
                    }
                    if (result.Tables.Count > 2 && result.Tables[2].Rows.Count > 0)
                    {
                        slno = 1;
                        totalLabourSP = 0;
                        totalLabourAmt = 0;
                        totalLabourDisc = 0;
                        totalLabourCgst = 0;
                        totalLabourSgst = 0;
                        totalLabourIgst = 0;
                        totalLabourTaxable = 0;
                        // Labour rows follow the same pattern as parts, but there is no quantity,
                        // and job_rate stands in as the sell price.
                        foreach (DataRow drLabor in result.Tables[2].Rows)
                        {
                            M_Jobcard_Invoice_Labour m_Jobcard_Invoice_Labour = new M_Jobcard_Invoice_Labour();
                            m_Jobcard_Invoice_Labour.SrNo = slno;
                            m_Jobcard_Invoice_Labour.SACCode = Db.ToString(drLabor["sac_code"]);
                            m_Jobcard_Invoice_Labour.JobDesc = Db.ToString(drLabor["job_desc"]);
                            m_Jobcard_Invoice_Labour.SellPrice = Db.ToDecimal(drLabor["job_rate"]);
                            m_Jobcard_Invoice_Labour.Discount = Db.ToDecimal(drLabor["disc_amount"]);
                            m_Jobcard_Invoice_Labour.Taxable = Db.ToDecimal(drLabor["taxable"]);
                            m_Jobcard_Invoice_Labour.CGSTRate = Db.ToDecimal(drLabor["cgst_rate"]);
                            m_Jobcard_Invoice_Labour.SGSTRate = Db.ToDecimal(drLabor["sgst_rate"]);
                            m_Jobcard_Invoice_Labour.IGSTRate = Db.ToDecimal(drLabor["igst_rate"]);
                            m_Jobcard_Invoice_Labour.CGSTAmount = Db.ToDecimal(drLabor["cgst_amt"]);
                            m_Jobcard_Invoice_Labour.SGSTAmount = Db.ToDecimal(drLabor["sgst_amt"]);
                            m_Jobcard_Invoice_Labour.IGSTAmount = Db.ToDecimal(drLabor["igst_amt"]);
                            m_Jobcard_Invoice_Labour.Total = Db.ToDecimal(drLabor["total_amount"]);
                            // Free labour rows are shown but excluded from the labour totals, just
                            // as free parts are.
                            if (Db.ToInteger(drLabor["is_free"]) == 0)
                            {
                                totalLabourSP = totalLabourSP + m_Jobcard_Invoice_Labour.SellPrice;
                                totalLabourAmt = totalLabourAmt + m_Jobcard_Invoice_Labour.Total;
                                totalLabourDisc = totalLabourDisc + m_Jobcard_Invoice_Labour.Discount;
                                totalLabourTaxable = totalLabourTaxable + m_Jobcard_Invoice_Labour.Taxable;
                                totalLabourCgst = totalLabourCgst + m_Jobcard_Invoice_Labour.CGSTAmount;
                                totalLabourSgst = totalLabourSgst + m_Jobcard_Invoice_Labour.SGSTAmount;
                                totalLabourIgst = totalLabourIgst + m_Jobcard_Invoice_Labour.IGSTAmount;
                            }
                            slno++;
                            m_JobcardInvoice_Details.Labours.Add(m_Jobcard_Invoice_Labour);
                        }
                        m_JobcardInvoice_Details.Tot_Labour_SellPrice = totalLabourSP;
                        m_JobcardInvoice_Details.Tot_Labour_Total = totalLabourAmt;
                        m_JobcardInvoice_Details.Tot_Labour_Discount = totalLabourDisc;
                        m_JobcardInvoice_Details.Tot_Labour_Taxable = totalLabourTaxable;
                        m_JobcardInvoice_Details.Tot_Labour_CGST = totalLabourCgst;
                        m_JobcardInvoice_Details.Tot_Labour_SGST = totalLabourSgst;
                        m_JobcardInvoice_Details.Tot_Labour_IGST = totalLabourIgst;
                        // After this line grandTotal holds the non-free part total plus the
                        // non-free labour total.
                        grandTotal = grandTotal + totalLabourAmt;
                    }
                    // Every sublet row is totalled with no is_free check. The sublet totals are
                    // stored on the model but are not added to grandTotal.
                    if (result.Tables.Count > 3 && result.Tables[3].Rows.Count > 0)
                    {
                        slno = 1;
                        totalSubletAmt = 0;
                        totalSubletAmount = 0;
                        totalSubletCharges = 0;
                        foreach (DataRow drSublet in result.Tables[3].Rows)
                        {
                            M_Jobcard_Invoice_Sublet m_Jobcard_Invoice_Sublet = new M_Jobcard_Invoice_Sublet();
                            m_Jobcard_Invoice_Sublet.SrNo = slno;
                            m_Jobcard_Invoice_Sublet.SubletDesc = Db.ToString(drSublet["sublet_name"]);
                            m_Jobcard_Invoice_Sublet.BillDate = Db.ToString(drSublet["bill_date"]);
                            m_Jobcard_Invoice_Sublet.BillNo = Db.ToString(drSublet["bill_no"]);
                            m_Jobcard_Invoice_Sublet.Amount = Db.ToDecimal(drSublet["bill_amount"]);
                            m_Jobcard_Invoice_Sublet.Charges = Db.ToDecimal(drSublet["charge_amount"]);
                            m_Jobcard_Invoice_Sublet.Total = Db.ToDecimal(drSublet["total_amount"]);
                            // Amount, Charges and Total are summed separately into Sublet_Amount,
                            // Sublet_Charges and Sublet_Total.
                            totalSubletAmount = totalSubletAmount + m_Jobcard_Invoice_Sublet.Amount;
                            totalSubletCharges = totalSubletCharges + m_Jobcard_Invoice_Sublet.Charges;
                            totalSubletAmt = totalSubletAmt + m_Jobcard_Invoice_Sublet.Total;
                            slno++;
                            m_JobcardInvoice_Details.Sublets.Add(m_Jobcard_Invoice_Sublet);
                        }
                        m_JobcardInvoice_Details.Sublet_Amount = totalSubletAmount;
                        m_JobcardInvoice_Details.Sublet_Charges = totalSubletCharges;
                        m_JobcardInvoice_Details.Sublet_Total = totalSubletAmt;
                    }
                    // totalSubletAmt is reused here as the misc net total. It is reset to 0 first
                    // so the sublet sum computed above is not carried into Tot_Misc_Total.
                    if (result.Tables.Count > 4 && result.Tables[4].Rows.Count > 0)
                    {
                        slno = 1;
                        totalMiscAmt = 0;
                        totalMiscDisc = 0;
                        totalMiscCgst = 0;
                        totalMiscSgst = 0;
                        totalMiscIgst = 0;
                        totalMiscTaxable = 0;
                        totalSubletAmt = 0;
                        foreach (DataRow drMisc in result.Tables[4].Rows)
                        {
                            M_Jobcard_Invoice_Misc m_Jobcard_Invoice_Misc = new M_Jobcard_Invoice_Misc();
                            m_Jobcard_Invoice_Misc.SrNo = slno;
                            m_Jobcard_Invoice_Misc.MiscDesc = Db.ToString(drMisc["misc_name"]);
                            m_Jobcard_Invoice_Misc.IsDiscount = Db.ToString(drMisc["is_discount"]);
                            // is_discount "Y" puts charge_amount into Discount; any other value
                            // puts it into Rate. Only one of the two is assigned per row, so each
                            // charge feeds either Tot_Misc_Rate or Tot_Misc_Discount according to
                            // its flag.
                            if (m_Jobcard_Invoice_Misc.IsDiscount == "Y")
                            {
                                m_Jobcard_Invoice_Misc.Discount = Db.ToDecimal(drMisc["charge_amount"]);
                            }
                            else
                            {
                                m_Jobcard_Invoice_Misc.Rate = Db.ToDecimal(drMisc["charge_amount"]);
                            }
                            m_Jobcard_Invoice_Misc.Taxable = Db.ToDecimal(drMisc["taxable"]);
                            m_Jobcard_Invoice_Misc.CGSTRate = Db.ToDecimal(drMisc["cgst_rate"]);
                            m_Jobcard_Invoice_Misc.SGSTRate = Db.ToDecimal(drMisc["sgst_rate"]);
                            m_Jobcard_Invoice_Misc.IGSTRate = Db.ToDecimal(drMisc["igst_rate"]);
                            m_Jobcard_Invoice_Misc.CGSTAmount = Db.ToDecimal(drMisc["cgst_amt"]);
                            m_Jobcard_Invoice_Misc.SGSTAmount = Db.ToDecimal(drMisc["sgst_amt"]);
                            m_Jobcard_Invoice_Misc.IGSTAmount = Db.ToDecimal(drMisc["igst_amt"]);
                            // A misc row's Total comes from net_amount, unlike the other sections,
                            // which read total_amount.
                            m_Jobcard_Invoice_Misc.Total = Db.ToDecimal(drMisc["net_amount"]);
                            totalMiscAmt = totalMiscAmt + m_Jobcard_Invoice_Misc.Rate;
                            totalMiscDisc = totalMiscDisc + m_Jobcard_Invoice_Misc.Discount;
                            totalMiscTaxable = totalMiscTaxable + m_Jobcard_Invoice_Misc.Taxable;
                            totalMiscCgst = totalMiscCgst + m_Jobcard_Invoice_Misc.CGSTAmount;
                            totalMiscSgst = totalMiscSgst + m_Jobcard_Invoice_Misc.SGSTAmount;
                            totalMiscIgst = totalMiscIgst + m_Jobcard_Invoice_Misc.IGSTAmount;
                            // The misc net amounts accumulate in the reused variable and end up in
                            // Tot_Misc_Total. Misc amounts are not added to grandTotal.
                            totalSubletAmt = totalSubletAmt + m_Jobcard_Invoice_Misc.Total;
                            slno++;
                            m_JobcardInvoice_Details.Miscs.Add(m_Jobcard_Invoice_Misc);
                        }
                        m_JobcardInvoice_Details.Tot_Misc_Rate = totalMiscAmt;
                        m_JobcardInvoice_Details.Tot_Misc_Discount = totalMiscDisc;
                        m_JobcardInvoice_Details.Tot_Misc_Taxable = totalMiscTaxable;
                        m_JobcardInvoice_Details.Tot_Misc_CGST = totalMiscCgst;
                        m_JobcardInvoice_Details.Tot_Misc_SGST = totalMiscSgst;
                        m_JobcardInvoice_Details.Tot_Misc_IGST = totalMiscIgst;
                        m_JobcardInvoice_Details.Tot_Misc_Total = totalSubletAmt;
                    }
                    // The HSN/SAC summary reuses totalSubletAmt again, reset to 0, so
                    // Tot_HsnSac_Total holds only the sum of this table's total_amount values.
                    if (result.Tables.Count > 5 && result.Tables[5].Rows.Count > 0)
                    {
                        slno = 1;
                        totalSubletAmt = 0;
                        foreach (DataRow drMisc in result.Tables[5].Rows)
                        {
                            M_Jobcard_Invoice_HsnSac m_Jobcard_Invoice_HsnSac = new M_Jobcard_Invoice_HsnSac();
                            m_Jobcard_Invoice_HsnSac.SrNo = slno;
                            m_Jobcard_Invoice_HsnSac.HsnSacCode = Db.ToString(drMisc["hsn_sac"]);
                            m_Jobcard_Invoice_HsnSac.Taxable = Db.ToDecimal(drMisc["taxable"]);
                            m_Jobcard_Invoice_HsnSac.CGSTRate = Db.ToDecimal(drMisc["cgst_rate"]);
                            m_Jobcard_Invoice_HsnSac.SGSTRate = Db.ToDecimal(drMisc["sgst_rate"]);
                            m_Jobcard_Invoice_HsnSac.IGSTRate = Db.ToDecimal(drMisc["igst_rate"]);
                            m_Jobcard_Invoice_HsnSac.CGSTAmount = Db.ToDecimal(drMisc["cgst_amt"]);
                            m_Jobcard_Invoice_HsnSac.SGSTAmount = Db.ToDecimal(drMisc["sgst_amt"]);
                            m_Jobcard_Invoice_HsnSac.IGSTAmount = Db.ToDecimal(drMisc["igst_amt"]);
                            m_Jobcard_Invoice_HsnSac.Total = Db.ToDecimal(drMisc["total_amount"]);
                            totalSubletAmt = totalSubletAmt + m_Jobcard_Invoice_HsnSac.Total;
                            slno++;
                            m_JobcardInvoice_Details.HsnSacs.Add(m_Jobcard_Invoice_HsnSac);
                        }
                        m_JobcardInvoice_Details.Tot_HsnSac_Total = totalSubletAmt;
                    }
                    if (result.Tables.Count > 6 && result.Tables[6].Rows.Count > 0)
                    {
                        foreach (DataRow drTax in result.Tables[6].Rows)
                        {
                            M_Jobcard_Invoice_Tax m_Jobcard_Invoice_Tax = new M_Jobcard_Invoice_Tax();
                            m_Jobcard_Invoice_Tax.TaxPercent = Db.ToDecimal(drTax["tax_percent"]);
                            m_Jobcard_Invoice_Tax.TaxAmount = Db.ToDecimal(drTax["tax_amount"]);
                            // is_hsn equal to 1 sends the tax line to PartTaxes; any other value
                            // sends it to LabourTaxes.
                            if (Db.ToInteger(drTax["is_hsn"]) == 1)
                            {
                                m_JobcardInvoice_Details.PartTaxes.Add(m_Jobcard_Invoice_Tax);
                            }
                            else
                            {
                                m_JobcardInvoice_Details.LabourTaxes.Add(m_Jobcard_Invoice_Tax);
                            }
                        }
                    }
                    // Only the first gate pass row is read, and any further rows are ignored.
                    if (result.Tables.Count > 7 && result.Tables[7].Rows.Count > 0)
                    {
                        DataRow drGetPass = result.Tables[7].Rows[0];
                        m_JobcardInvoice_Details.GetPass_Mechanic = Db.ToString(drGetPass["Mechanic"]);
                        m_JobcardInvoice_Details.GetPass_CustomeName = Db.ToString(drGetPass["CustomerName"]);
                        m_JobcardInvoice_Details.GetPass_BillNo = Db.ToString(drGetPass["BillNo"]);
                        m_JobcardInvoice_Details.GetPass_BillDate = Db.ToString(drGetPass["BillDate"]);
                        m_JobcardInvoice_Details.GetPass_JobCardNo = Db.ToString(drGetPass["JobCardNo"]);
                        m_JobcardInvoice_Details.GetPass_GpNumber = Db.ToString(drGetPass["GpNumber"]);
                        m_JobcardInvoice_Details.GetPass_GatePassDate = Db.ToString(drGetPass["GatePassDate"]);
                        m_JobcardInvoice_Details.GetPass_Model = Db.ToString(drGetPass["Model"]);
                        m_JobcardInvoice_Details.GetPass_RegNo = Db.ToString(drGetPass["RegNo"]);
                    }
                    // The tax slab rows are copied as they are, with no split and no totals.
                    if (result.Tables.Count > 8 && result.Tables[8].Rows.Count > 0)
                    {
                        foreach (DataRow drTax in result.Tables[8].Rows)
                        {
                            M_Jobcard_Slab_Invoice_Tax m_Jobcard_Slab_Invoice_Tax = new M_Jobcard_Slab_Invoice_Tax();
                            m_Jobcard_Slab_Invoice_Tax.TaxPercent = Db.ToDecimal(drTax["tax_percent"]);
                            m_Jobcard_Slab_Invoice_Tax.TaxAmount = Db.ToDecimal(drTax["tax_amount"]);
                            m_JobcardInvoice_Details.lstLabPartTax.Add(m_Jobcard_Slab_Invoice_Tax);
                        }
                    }
                    // The database grand_total is overwritten with grandTotal, the non-free part
                    // total plus the non-free labour total. For example, parts 250 and labour 400
                    // give 650 whatever the sublet and misc amounts are.
                    m_JobcardInvoice_Details.GrandTotal = 0;
                    m_JobcardInvoice_Details.GrandTotal = Db.ToDecimal(grandTotal);
                    // When the computed total is zero or negative, for example because every part
                    // and labour row is free, the round_off read from the database is dropped and
                    // set to 0.
                    if (grandTotal <= 0)
                    {
                        m_JobcardInvoice_Details.RoundOff = 0;
                    }
                }
            }
            return m_JobcardInvoice_Details;
        }
        /// <summary>
        /// Sends the new customer's details and machine identifiers, and returns the result column
        /// and message text from the first row. With no row, it returns 0 and leaves message as the
        /// caller passed it.
        /// </summary>
        public int NewMachineryCustomer(M_New_Tractor_Customer_Request request, ref string message)
        {
            int output = 0;
            DbParam[] parameter = new DbParam[19];
            parameter[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            parameter[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            parameter[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            parameter[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            parameter[4] = new DbParam("@customer_name", request.CustomerName, SqlDbType.VarChar);
            parameter[5] = new DbParam("@father_name", request.FatherName, SqlDbType.VarChar);
            // The request's PhoneNumber is sent as @mobile_no.
            parameter[6] = new DbParam("@mobile_no", request.PhoneNumber, SqlDbType.VarChar);
            parameter[7] = new DbParam("@state_id", request.StateId, SqlDbType.Int);
            parameter[8] = new DbParam("@district_id", request.DistrictId, SqlDbType.Int);
            parameter[9] = new DbParam("@tehsil_id", request.TehsilId, SqlDbType.Int);
            parameter[10] = new DbParam("@village_id", request.VillageId, SqlDbType.Int);
            parameter[11] = new DbParam("@address", request.Address, SqlDbType.VarChar);
            parameter[12] = new DbParam("@pincode", request.Pincode, SqlDbType.VarChar);
            parameter[13] = new DbParam("@material_id", request.MaterialId, SqlDbType.Int);
            parameter[14] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);
            parameter[15] = new DbParam("@engine_no", request.EngineNo, SqlDbType.VarChar);
            // The purchase date is sent typed as DateTime; the other identifiers go as Int and the
            // text fields as VarChar.
            parameter[16] = new DbParam("@purchase_date", request.PurchaseDate, SqlDbType.DateTime);
            parameter[17] = new DbParam("@reg_no", request.RegNo, SqlDbType.VarChar);
            // Proceed is passed through as VarChar. Its values and their effect are defined by the
            // procedure, not here.
            parameter[18] = new DbParam("@proceed", request.Proceed, SqlDbType.VarChar);
            DataSet result = Db.GetDataSet("usp_api_save_new_tractor_customer_machinery", parameter);
            if (result != null && result.Tables.Count > 0 && result.Tables[0].Rows.Count > 0)
            {
                // result and message come from the same first row of Tables[0]. Any further rows
                // or tables are ignored.
                output = Db.ToInteger(result.Tables[0].Rows[0]["result"]);
                message = Db.ToString(result.Tables[0].Rows[0]["message"]);
            }
            return output;
        }
    }
}
