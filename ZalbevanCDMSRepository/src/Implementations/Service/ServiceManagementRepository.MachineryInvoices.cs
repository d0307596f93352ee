/*
 * Reads and saves machinery service invoices for job cards through two stored procedures.
 * GetServiceInvoicesMachinery runs a query procedure, turns each header row of the first result
 * table into one response, and attaches jobs, parts, sublets, invoice totals, a checklist entry,
 * complaints with their observations, and mechanic ids by matching the jobcard_id column of the
 * later tables. SaveServiceInvoiceMachinery goes the other way: it copies the first request's job,
 * part and sublet lines into three in-memory tables and passes them as table-valued parameters
 * together with the header amounts. It then turns each result row into one status item. Many names
 * appear on both sides, such as the Bill and NonBill totals and ModeOfPaymentId, so a change to
 * one side usually needs the matching change on the other.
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

        /// <summary>
        /// Builds one response per job card row in table 0. Child rows from tables 1 to 9 are
        /// matched by jobcard_id. The stored procedure must return tables in this order: 0 header,
        /// 1 jobs, 2 parts, 3 OE, 4 sublets, 5 invoice, 6 checklist, 7 complaints, 8 observations,
        /// 9 mechanics.
        /// </summary>
        public List<M_GetServiceInvoicesResponse> GetServiceInvoicesMachinery(M_GetServiceInvoices request)
        {
            // The result list is created before the query runs and is returned unchanged when
            // nothing matches. This method has no try/catch, so an exception from the procedure
            // call or from a missing column reaches the caller. The save method below returns null
            // instead.
            List<M_GetServiceInvoicesResponse> jobCardList = new List<M_GetServiceInvoicesResponse>();
            // All six filters go to the procedure as typed parameters, with FromDate and ToDate
            // sent as DateTime. The procedure, not this method, decides which job cards fall in
            // the range. A null request throws here before any query runs.
            DataSet dsJobCardList = Db.GetDataSet("usp_api_service_get_service_invoices_new_machinery", new DbParam("@user_id", request.UserId, SqlDbType.Int),
                                                                                                    new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                                                                                                    new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                                                                                                    new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                                                                                                    new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
                                                                                                    new DbParam("@to_date", request.ToDate, SqlDbType.DateTime));

            // With no rows in table 0, an empty list is returned, never null. Child tables are
            // read only while iterating table 0 rows.
            if (dsJobCardList != null && dsJobCardList.Tables.Count > 0 && dsJobCardList.Tables[0].Rows.Count > 0)
            {
                // This is declared outside the loop but reassigned for every row before use, so no
                // value carries over from one job card to the next.
                string modelImage = "";
                // Each header row yields exactly one response, in the row order the procedure
                // returns. If the same job card id appeared on two header rows, both responses
                // would get the same child rows, because every child lookup filters only on that
                // id.
                foreach (DataRow dr in dsJobCardList.Tables[0].Rows)
                {
                    // A new response object is created for each header row, so collections and
                    // totals filled for one job card never leak into the next one.
                    M_GetServiceInvoicesResponse jciComp = new M_GetServiceInvoicesResponse();
                    jciComp.ServiceTypeId = Db.ToInteger(dr["service_type_id"]);
                    jciComp.InvoiceId = Db.ToInteger(dr["srv_invoice_id"]);
                    // InvoiceStage is filled from the jobcard_status column of the header, not
                    // from any invoice table.
                    jciComp.InvoiceStage = Db.ToString(dr["jobcard_status"]);
                    // JobCardId is the key that every child lookup below filters on. It is
                    // assigned before those lookups run, so each Where lambda and Select filter
                    // compares against this row's id. For example, id 15 selects only rows whose
                    // jobcard_id is 15.
                    jciComp.JobCardId = Db.ToInteger(dr["srv_jobcard_id"]);
                    jciComp.JobCardNo = Db.ToString(dr["jobcard_no"]);
                    // Dates are carried as text in the form the column value takes. Nothing here
                    // parses or checks them, so the format a caller sees is whatever the header
                    // table returns.
                    jciComp.JobCardDate = Db.ToString(dr["jobcard_date"]);
                    jciComp.JobCardCloseDate = Db.ToString(dr["jobcard_close_date"]);
                    jciComp.CustomerId = Db.ToInteger(dr["cust_id"]);
                    jciComp.CustomerName = Db.ToString(dr["customer_name"]);
                    // The phone number comes from the mob_number column.
                    jciComp.CustomerPhoneNo = Db.ToString(dr["mob_number"]);
                    jciComp.CustomerDistrict = Db.ToString(dr["customer_district"]);
                    jciComp.CustomerTehsil = Db.ToString(dr["customer_tehsil"]);
                    jciComp.CustomerVillage = Db.ToString(dr["customer_village"]);
                    jciComp.Location = Db.ToString(dr["location"]);
                    jciComp.ChasisNo = Db.ToString(dr["chasis_no"]);
                    jciComp.RegistrationNo = Db.ToString(dr["veh_reg_no"]);
                    // ModelNo takes model_code and ModelName takes the plain name column of the
                    // header table.
                    jciComp.ModelNo = Db.ToString(dr["model_code"]);
                    jciComp.ModelName = Db.ToString(dr["name"]);
                    modelImage = Db.ToString(dr["model_image"]);
                    // An empty model_image becomes the default image path. Otherwise the file name
                    // is appended to the image base path, so a value of "x.png" becomes
                    // ModelImageGetPath + "x.png".
                    jciComp.ModelImage = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;
                    // The payment mode is read from invoice_pay_type. The save method sends the
                    // same property back as @modeofpayment_id.
                    jciComp.ModeOfPaymentId = Db.ToInteger(dr["invoice_pay_type"]);
                    jciComp.JobCardExDelDate = Db.ToString(dr["exp_del_date"]);
                    jciComp.NextDueDate = Db.ToString(dr["next_due_date"]);
                    // NextDueHours and HoursDriven are whole numbers, while NextDueDate stays a
                    // string like the other dates.
                    jciComp.NextDueHours = Db.ToInteger(dr["next_due_hours"]);
                    jciComp.DelayReasonId = Db.ToInteger(dr["delay_reason_id"]);
                    jciComp.OtherDelayReason = Db.ToString(dr["other_delay_reason"]);
                    jciComp.AdditionalComments = Db.ToString(dr["additional_comments"]);
                    jciComp.HoursDriven = Db.ToInteger(dr["hours_driven"]);
                    // Tyre pressures, fuel level, battery voltage and the six cell gravity
                    // readings are all carried as strings. No numeric range or unit is checked
                    // here.
                    jciComp.fr_lh_pressure = Db.ToString(dr["fr_lh_pressure"]);
                    jciComp.fr_rh_pressure = Db.ToString(dr["fr_rh_pressure"]);
                    jciComp.rr_lh_pressure = Db.ToString(dr["rr_lh_pressure"]);
                    jciComp.rr_rh_pressure = Db.ToString(dr["rr_rh_pressure"]);
                    jciComp.fuel_level = Db.ToString(dr["fuel_level"]);
                    jciComp.battery_voltage = Db.ToString(dr["battery_voltage"]);
                    jciComp.cell_gravity_1 = Db.ToString(dr["cell_gravity_1"]);
                    jciComp.cell_gravity_2 = Db.ToString(dr["cell_gravity_2"]);
                    jciComp.cell_gravity_3 = Db.ToString(dr["cell_gravity_3"]);
                    jciComp.cell_gravity_4 = Db.ToString(dr["cell_gravity_4"]);
                    jciComp.cell_gravity_5 = Db.ToString(dr["cell_gravity_5"]);
                    jciComp.cell_gravity_6 = Db.ToString(dr["cell_gravity_6"]);
                    // TractorPurchaseDate takes the sales_date column.
                    jciComp.TractorPurchaseDate = Db.ToString(dr["sales_date"]);
                    jciComp.JobTypeId = Db.ToInteger(dr["job_type_id"]);
                    jciComp.StateId = Db.ToInteger(dr["StateId"]);
                    jciComp.StateName = Db.ToString(dr["StateName"]);

                    //Jobs
                    if (dsJobCardList.Tables.Count > 1 && dsJobCardList.Tables[1].Rows.Count > 0)
                    {
                        // Each job card scans the whole job table, so the work grows as job cards
                        // times job rows. Field<int> throws if jobcard_id is null or not an int
                        // column.
                        foreach (DataRow drStage2 in dsJobCardList.Tables[1].AsEnumerable().Where(row => row.Field<int>("jobcard_id") == jciComp.JobCardId))
                        {
                            // One job object is built per matching row of table 1, and jobs are
                            // appended in that table's row order.
                            M_ServiceStage2Job jobs = new M_ServiceStage2Job();
                            // JobId holds the job detail row id. It is also the second key of the
                            // OE lookup below, so it must be set before that lookup runs.
                            jobs.JobId = Db.ToInteger(drStage2["srv_jobcard_job_dtl_id"]);
                            jobs.OperationCodeId = Db.ToInteger(drStage2["operation_code_id"]);
                            jobs.JobDescriptionId = Db.ToInteger(drStage2["job_description_id"]);
                            jobs.Sublet = Db.ToString(drStage2["sublet"]);
                            jobs.SubletId = Db.ToInteger(drStage2["sublet_id"]);
                            //Add OE related information
                            DataRow drIsOeRelated = dsJobCardList.Tables[3].Select("jobcard_id=" + jciComp.JobCardId + " AND srv_jobcard_job_dtl_id=" + jobs.JobId).FirstOrDefault();
                            // The OE filter is built by joining the two integer ids into text. For
                            // example, job card 15 and job 42 give "jobcard_id=15 AND
                            // srv_jobcard_job_dtl_id=42". Only the first matching OE row is kept,
                            // and the reference is null when no row matches.
                            if (drIsOeRelated != null)
                            {
                                // A null tyre_type_id marks the OE item as a make group ("Y"), and
                                // its make_group_id becomes the item type. Otherwise it is a tyre
                                // ("T"), and tyre_type_id is the item type.
                                if (DBNull.Value.Equals(drIsOeRelated["tyre_type_id"]))
                                {
                                    jobs.OERelated = "Y";
                                    jobs.OEItemTypeId = Db.ToInteger(drIsOeRelated["make_group_id"]);
                                }
                                else
                                {
                                    jobs.OERelated = "T";
                                    jobs.OEItemTypeId = Db.ToInteger(drIsOeRelated["tyre_type_id"]);
                                }
                                // Make id, description and serial number are read the same way in
                                // both OE cases. Only the item type source differs.
                                jobs.OEMakeId = Db.ToInteger(drIsOeRelated["make_id"]);
                                jobs.OEDescription = Db.ToString(drIsOeRelated["labour_description"]);
                                jobs.OESerialNo = Db.ToString(drIsOeRelated["serial_no"]);
                            }
                            else
                            {
                                // With no OE row, the job gets empty strings and zero ids rather
                                // than nulls, so callers can test for "" and 0.
                                jobs.OERelated = "";
                                jobs.OEItemTypeId = 0;
                                jobs.OEMakeId = 0;
                                jobs.OEDescription = "";
                                jobs.OESerialNo = "";
                            }
                            // Units and rates are decimals, and Hours is a whole number.
                            jobs.Units = Db.ToDecimal(drStage2["units"]);
                            jobs.JobRate = Db.ToDecimal(drStage2["job_rate"]);
                            // IsFixed and IsFixedRate are flag strings passed through as read,
                            // with no mapping to booleans.
                            jobs.IsFixed = Db.ToString(drStage2["is_fixed"]);
                            // The discount, total and tax figures are taken as stored in the
                            // table. Nothing here recomputes TotalAmount from units, rate,
                            // discount or tax, so a mismatch in the data passes through unchanged.
                            jobs.DiscValue = Db.ToDecimal(drStage2["disc_value"]);
                            jobs.DiscAmount = Db.ToDecimal(drStage2["disc_amount"]);
                            jobs.TotalAmount = Db.ToDecimal(drStage2["total_amount"]);
                            jobs.TaxId = Db.ToInteger(drStage2["tax_id"]);
                            jobs.TaxAmount = Db.ToDecimal(drStage2["tax_amount"]);
                            jobs.BillToId = Db.ToInteger(drStage2["bill_to"]);
                            jobs.TaxPercent = Db.ToDecimal(drStage2["tax_percent"]);
                            jobs.IsFixedRate = Db.ToString(drStage2["is_fixed_rate"]);
                            jobs.DefaultRate = Db.ToDecimal(drStage2["default_rate"]);
                            jobs.Hours = Db.ToInteger(drStage2["hours"]);
                            jobs.SACCode = Db.ToString(drStage2["sac_code"]);
                            // DefaultBillTo is kept next to BillToId, so the caller can see both
                            // the bill-to value in use and the default one.
                            jobs.DefaultBillTo = Db.ToInteger(drStage2["default_bill_to"]);
                            // The job is added only after the OE fields and amounts are set, so
                            // every job in the list is fully populated.
                            jciComp.Jobs.Add(jobs);
                        }
                    }

                    //Parts
                    if (dsJobCardList.Tables.Count > 2 && dsJobCardList.Tables[2].Rows.Count > 0)
                    {
                        // Parts come from table 2 and sublets from table 4. Table 3 sits between
                        // them and holds OE data, so the table order returned by the procedure
                        // must not change.
                        foreach (DataRow drStage2 in dsJobCardList.Tables[2].AsEnumerable().Where(row => row.Field<int>("jobcard_id") == jciComp.JobCardId))
                        {
                            // One part object is built per part row of table 2 for this job card,
                            // in table order.
                            M_ServiceStage2Part parts = new M_ServiceStage2Part();
                            // JobcardPartDtlId is the detail row id. PartId comes from the
                            // srv_jobcard_part_id column.
                            parts.JobcardPartDtlId = Db.ToInteger(drStage2["srv_jobcard_part_dtl_id"]);
                            parts.PartId = Db.ToInteger(drStage2["srv_jobcard_part_id"]);
                            parts.QTY = Db.ToDecimal(drStage2["qty"]);
                            // PartCode takes the code column and PartNo takes the name column.
                            parts.PartCode = Db.ToString(drStage2["code"]);
                            parts.PartNo = Db.ToString(drStage2["name"]);
                            parts.PartDescription = Db.ToString(drStage2["description"]);
                            parts.IsLocal = Db.ToString(drStage2["is_local"]);
                            parts.SellingPrice = Db.ToDecimal(drStage2["sell_price"]);
                            parts.MRP = Db.ToDecimal(drStage2["mrp"]);
                            parts.TaxId = Db.ToInteger(drStage2["tax_id"]);
                            parts.TaxAmount = Db.ToDecimal(drStage2["tax_amount"]);
                            parts.DiscValue = Db.ToDecimal(drStage2["disc_value"]);
                            // Discount holds disc_amount, and DiscValue holds disc_value. Both are
                            // read as they are, with no arithmetic.
                            parts.Discount = Db.ToDecimal(drStage2["disc_amount"]);
                            parts.IsFixed = Db.ToString(drStage2["is_fixed"]);
                            parts.TotalAmount = Db.ToDecimal(drStage2["total_amount"]);
                            parts.TaxPercent = Db.ToDecimal(drStage2["tax_percent"]);
                            parts.BillToId = Db.ToInteger(drStage2["bill_to"]);
                            parts.DefaultBillTo = Db.ToInteger(drStage2["default_bill_to"]);
                            parts.HSNCode = Db.ToString(drStage2["hsn_code"]);
                            parts.IsZalbevan = Db.ToString(drStage2["is_zalbevan"]);
                            parts.MinOrderQty = Db.ToDecimal(drStage2["min_order_qty"]);
                            // StockUnits is a whole number, while QTY and MinOrderQty are
                            // decimals.
                            parts.StockUnits = Db.ToInteger(drStage2["stock_units"]);
                            jciComp.Parts.Add(parts);
                        }
                    }

                    //Sublets
                    if (dsJobCardList.Tables.Count > 4 && dsJobCardList.Tables[4].Rows.Count > 0)
                    {
                        // Only job cards that have rows here get sublets. A job card with none
                        // keeps whatever the Sublets collection started with.
                        foreach (DataRow drStage2 in dsJobCardList.Tables[4].AsEnumerable().Where(row => row.Field<int>("jobcard_id") == jciComp.JobCardId))
                        {
                            // One sublet object is built per matching row of table 4.
                            M_ServiceInvoiceSublet sublets = new M_ServiceInvoiceSublet();
                            sublets.JobcardSubletDtlId = Db.ToInteger(drStage2["srv_jobcard_sublet_dtl_id"]);
                            // Each sublet keeps its own JobcardId, equal to the filter value,
                            // because the same type is sent back by the save method, where
                            // JobcardId fills the first column of the sublet table.
                            sublets.JobcardId = Db.ToInteger(drStage2["jobcard_id"]);
                            sublets.OperationCodeId = Db.ToInteger(drStage2["operation_code_id"]);
                            sublets.JobDescriptionId = Db.ToInteger(drStage2["job_description_id"]);
                            sublets.SubletId = Db.ToInteger(drStage2["sublet_id"]);
                            // JobId takes jobcard_job_dtl_id. On save, the same property fills the
                            // job_id column of the sublet table.
                            sublets.JobId = Db.ToInteger(drStage2["jobcard_job_dtl_id"]);
                            sublets.BillNo = Db.ToString(drStage2["bill_no"]);
                            sublets.BillAmount = Db.ToDecimal(drStage2["bill_amount"]);
                            // BillDate stays a string. On save, it is reformatted from the
                            // YYYY_MM_DD pattern before it reaches the DateTime column, so a
                            // caller sending it back must keep that form.
                            sublets.BillDate = Db.ToString(drStage2["bill_date"]);
                            // Charge takes charge_amount, and TotalValue takes total_amount.
                            sublets.Charge = Db.ToDecimal(drStage2["charge_amount"]);
                            sublets.TotalValue = Db.ToDecimal(drStage2["total_amount"]);
                            sublets.BillToId = Db.ToInteger(drStage2["bill_to"]);
                            jciComp.Sublets.Add(sublets);
                        }
                    }

                    //Invoice Details
                    if (dsJobCardList.Tables.Count > 5 && dsJobCardList.Tables[5].Rows.Count > 0)
                    {
                        // Only the first invoice row for the job card is read. Any extra rows for
                        // the same job card are ignored.
                        DataRow drStage2 = dsJobCardList.Tables[5].AsEnumerable().Where(row => row.Field<int>("jobcard_id") == jciComp.JobCardId).FirstOrDefault();
                        // FirstOrDefault gives null when no invoice row matches. In that case
                        // every invoice field below keeps the value the response started with.
                        if (drStage2 != null)
                        {
                            // This overwrites the InvoiceId read from srv_invoice_id in table 0
                            // with trn_sale_invoice_id. When no invoice row matches, the table 0
                            // value stays.
                            jciComp.InvoiceId = Db.ToInteger(drStage2["trn_sale_invoice_id"]);
                            // Invoice number, date and the proforma flag are set only when an
                            // invoice row exists for this job card.
                            jciComp.InvoiceNo = Db.ToString(drStage2["invoice_no"]);
                            jciComp.InvoiceDate = Db.ToString(drStage2["invoice_date"]);
                            jciComp.IsPerforma = Db.ToString(drStage2["is_performa"]);
                            // The misc charge fields take is_discount, charge_desc, is_fixed,
                            // charge_value and charge_amount. The save method sends them back as
                            // the @misc_ parameters.
                            jciComp.MiscIsDiscount = Db.ToString(drStage2["is_discount"]);
                            jciComp.MiscDescription = Db.ToString(drStage2["charge_desc"]);
                            jciComp.MiscIsFixed = Db.ToString(drStage2["is_fixed"]);
                            jciComp.MiscValue = Db.ToDecimal(drStage2["charge_value"]);
                            jciComp.MiscAmount = Db.ToDecimal(drStage2["charge_amount"]);
                            // The totals are split into billable and non-billable amounts, each
                            // with a labour and a parts part. Every property here has a matching
                            // @bill_ or @non_bill_ parameter in the save method, so a column added
                            // here usually needs a parameter there.
                            jciComp.BillRegLab = Db.ToDecimal(drStage2["labr_reg_bill"]);
                            jciComp.BillRegParts = Db.ToDecimal(drStage2["parts_reg_bill"]);
                            jciComp.BillSubLab = Db.ToDecimal(drStage2["labr_sublet_bill"]);
                            jciComp.BillSubParts = Db.ToDecimal(drStage2["parts_sublet_bill"]);
                            jciComp.BillTaxLab = Db.ToDecimal(drStage2["labr_tax_bill"]);
                            jciComp.BillTaxParts = Db.ToDecimal(drStage2["parts_tax_bill"]);
                            jciComp.BillDiscLab = Db.ToDecimal(drStage2["labr_discount_bill"]);
                            jciComp.BillDiscParts = Db.ToDecimal(drStage2["parts_discount_bill"]);
                            jciComp.NonBillWrtyLab = Db.ToDecimal(drStage2["labr_wrnty_nonbill"]);
                            jciComp.NonBillWrtyParts = Db.ToDecimal(drStage2["parts_wrnty_nonbill"]);
                            jciComp.NonBillFreeLab = Db.ToDecimal(drStage2["labr_free_nonbill"]);
                            jciComp.NonBillFreeParts = Db.ToDecimal(drStage2["parts_free_nonbill"]);
                            jciComp.NonBillRedoLab = Db.ToDecimal(drStage2["labr_redo_nonbill"]);
                            jciComp.NonBillRedoParts = Db.ToDecimal(drStage2["parts_redo_nonbill"]);
                            jciComp.NonBillTaxLab = Db.ToDecimal(drStage2["labr_tax_nonbill"]);
                            jciComp.NonBillTaxParts = Db.ToDecimal(drStage2["parts_tax_nonbill"]);
                            jciComp.NonBillDiscLab = Db.ToDecimal(drStage2["labr_discount_nonbill"]);
                            jciComp.NonBillDiscParts = Db.ToDecimal(drStage2["parts_discount_nonbill"]);
                            // TotalValue and FinalInvoice are both set from grand_total, so they
                            // always match after a read.
                            jciComp.TotalValue = Db.ToDecimal(drStage2["grand_total"]);
                            jciComp.FinalInvoice = Db.ToDecimal(drStage2["grand_total"]);
                        }
                    }

                    //Checklist
                    if (dsJobCardList.Tables.Count > 6 && dsJobCardList.Tables[6].Rows.Count > 0)
                    {
                        // At most one checklist entry is added per job card, taken from the first
                        // matching row, even though Checklist is a list.
                        DataRow drStage2 = dsJobCardList.Tables[6].AsEnumerable().Where(row => row.Field<int>("jobcard_id") == jciComp.JobCardId).FirstOrDefault();
                        // A null row means the job card has no checklist, and the Checklist
                        // collection is left as it was.
                        if (drStage2 != null)
                        {
                            // Only gen_chklst_id is copied into the checklist entry. No other
                            // checklist column is read.
                            var checklist = new M_ServiceInvoiceChecklist();
                            checklist.gen_chklst_id = Db.ToInteger(drStage2["gen_chklst_id"]);
                            jciComp.Checklist.Add(checklist);
                        }
                    }

                    //Complaints and Observations
                    DataRow[] complaintRows = dsJobCardList.Tables[7].Select("jobcard_id=" + jciComp.JobCardId);
                    // The complaint filter is built from the id. For example, job card 15 gives
                    // "jobcard_id=15". Select returns an empty array when nothing matches, so the
                    // Any test is what skips the loop.
                    if (complaintRows != null && complaintRows.Any())
                    {
                        // Complaints are added in the order Select returns them from table 7.
                        foreach (DataRow complRow in complaintRows)
                        {
                            M_JobCardComplaint complaint = new M_JobCardComplaint();
                            // IsCustomerComplaint and IsRepeatComplaint are flag strings taken as
                            // read.
                            complaint.IsCustomerComplaint = Db.ToString(complRow["is_cust_complaint"]);
                            complaint.JobCardComplaintId = Db.ToInteger(complRow["jobcard_complaint_id"]);
                            complaint.ComplaintGroupId = Db.ToInteger(complRow["complaint_group_id"]);
                            complaint.ComplaintId = Db.ToInteger(complRow["complaint_id"]);
                            complaint.ComplaintGroupName = Db.ToString(complRow["compl_group"]);
                            complaint.ComplaintName = Db.ToString(complRow["compl_description"]);
                            complaint.IsRepeatComplaint = Db.ToString(complRow["repeat_compl"]);
                            // created_stage is stored as an integer on each complaint.
                            complaint.created_stage = Db.ToInteger(complRow["created_stage"]);

                            // Observations are matched on both job card and complaint id.
                            // Complaint ids alone may repeat across job cards in this result set.
                            DataRow[] observationRows = dsJobCardList.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jciComp.JobCardId, complaint.JobCardComplaintId));
                            // For example, job card 15 and complaint 7 give the filter
                            // "jobcard_id=15 AND jobcard_complaint_id=7". JobCardComplaintId must
                            // be set above before this filter is built.
                            if (observationRows != null && observationRows.Any())
                            {
                                foreach (DataRow observationRow in observationRows)
                                {
                                    // One observation object is built per matching row of table 8.
                                    M_JobCardComplaintObservation observation = new M_JobCardComplaintObservation();
                                    // The observation id, actual complaint, observation and
                                    // remarks are copied as read. Nothing here checks that the
                                    // actual complaint matches the parent complaint.
                                    observation.JobCardComplaintObservationId = Db.ToInteger(observationRow["jobcard_observation_id"]);
                                    observation.ActComplaintId = Db.ToInteger(observationRow["act_complaint_id"]);
                                    observation.ActComplaint = Db.ToString(observationRow["actual_complaint"]);
                                    observation.ObservationId = Db.ToInteger(observationRow["observation_id"]);
                                    observation.Observation = Db.ToString(observationRow["observation"]);
                                    observation.Remarks = Db.ToString(observationRow["remarks"]);

                                    // Observations are attached to the complaint before the
                                    // complaint itself is added to the job card.
                                    complaint.Observations.Add(observation);
                                }
                            }

                            // Each complaint is added after its observations, so a complaint with
                            // no observation rows is still included, with an empty Observations
                            // list.
                            jciComp.Complaints.Add(complaint);
                        }
                    }

                    // Only the mechanic ids are kept, not their names or other details, one entry
                    // per matching row.
                    DataRow[] mechanicRows = dsJobCardList.Tables[9].Select(string.Format("jobcard_id={0}", jciComp.JobCardId));
                    // Select returns an empty array when no mechanic row matches, and Mechanic is
                    // then left as it was.
                    if (mechanicRows != null && mechanicRows.Any())
                    {
                        foreach (DataRow mechanicRow in mechanicRows)
                        {
                            // Duplicate rows are not merged. Two rows with the same mechanic_id
                            // add that id twice.
                            jciComp.Mechanic.Add(Db.ToInteger(mechanicRow["mechanic_id"]));
                        }
                    }

                    // The response is added only after all of its children are attached, so the
                    // list order follows the header table order.
                    jobCardList.Add(jciComp);
                }
            }
            // The result holds one response per header row, or is empty when the header table has
            // no rows.
            return jobCardList;
        }

        /// <summary>
        /// This function is used to Save JobCard Invoice
        /// </summary>
        /// <param name="request">M_SaveServiceInvoice</param>
        /// <returns>List<M_SaveServiceInvoiceResponse></returns>    
        public List<M_SaveServiceInvoiceResponse> SaveServiceInvoiceMachinery(List<M_SaveServiceInvoice> request)
        {
            // Any exception is swallowed and the method returns null. Callers must treat null as
            // failure, separate from an empty list, which means the procedure returned no rows.
            try
            {
                // objRes is returned only on the success path. An exception anywhere below skips
                // it and leads to null.
                List<M_SaveServiceInvoiceResponse> objRes = new List<M_SaveServiceInvoiceResponse>();

                // htbl_jobs holds one row per invoice job line and is sent as @tbl_invoice_jobs.
                DataTable htbl_jobs = new DataTable();
                // Column order and types must match the table-valued parameter type the procedure
                // expects, because Rows.Add fills by position.
                htbl_jobs.Columns.AddRange(new DataColumn[] {
                                                                new DataColumn("jobcard_id", typeof(int)),
                                                                new DataColumn("job_id", typeof(int)),
                                                                new DataColumn("units",typeof(decimal)),
                                                                new DataColumn("rate",typeof(decimal)),
                                                                new DataColumn("tax_id",typeof(int)),
                                                                new DataColumn("tax_percent",typeof(decimal)),
                                                                new DataColumn("tax_amount",typeof(decimal)),
                                                                new DataColumn("discount_value",typeof(decimal)),
                                                                new DataColumn("discount",typeof(decimal)),
                                                                new DataColumn("is_fixed",typeof(string)),
                                                                new DataColumn("net_amount",typeof(decimal)),
                                                                new DataColumn("billto_id",typeof(int))
                    });
                // In the parts table, mrp comes before selling_price, and qty comes after both.
                // The Rows.Add call below follows that order.
                DataTable htbl_parts = new DataTable();
                htbl_parts.Columns.AddRange(new DataColumn[] {
                                                                new DataColumn("jobcard_id", typeof(int)),
                                                                new DataColumn("part_id", typeof(int)),
                                                                new DataColumn("mrp",typeof(decimal)),
                                                                new DataColumn("selling_price",typeof(decimal)),
                                                                new DataColumn("qty",typeof(decimal)),
                                                                new DataColumn("tax_id",typeof(int)),
                                                                new DataColumn("tax_percent",typeof(decimal)),
                                                                new DataColumn("tax_amount",typeof(decimal)),
                                                                new DataColumn("discount_value",typeof(decimal)),
                                                                new DataColumn("discount",typeof(decimal)),
                                                                new DataColumn("is_fixed",typeof(string)),
                                                                new DataColumn("net_amount",typeof(decimal)),
                                                                new DataColumn("billto_id",typeof(int))
                    });
                // Each sublet row carries a job_id next to jobcard_id, linking the sublet bill to
                // a job line.
                DataTable htbl_sublets = new DataTable();
                // bill_date is typed DateTime. The value passed in Rows.Add must therefore be a
                // DateTime, DBNull or null, or the add throws.
                htbl_sublets.Columns.AddRange(new DataColumn[] {
                                                                new DataColumn("jobcard_id", typeof(int)),
                                                                new DataColumn("job_id", typeof(int)),
                                                                new DataColumn("bill_no", typeof(string)),
                                                                new DataColumn("bill_date", typeof(DateTime)),
                                                                new DataColumn("bill_amount",typeof(decimal)),
                                                                new DataColumn("charge",typeof(decimal)),
                                                                new DataColumn("total_value",typeof(decimal)),                                                                
                                                                new DataColumn("billto_id",typeof(int)),
                                                                });

                // minDate is parsed from the shared minimum-date string with the India date format
                // and the invariant culture. If the parse fails, it stays at DateTime.MinValue.
                DateTime minDate;
                DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia,
                                        System.Globalization.CultureInfo.InvariantCulture,
                                        System.Globalization.DateTimeStyles.None, out minDate);

                // Only request[0] is used, and any further elements in the list are ignored. An
                // empty or null list, or a null Jobs collection, throws here, and the catch turns
                // that into a null return.
                foreach (M_ServiceInvoiceJob job in request[0].Jobs)
                {
                    // Arguments follow the column order defined above. Reordering either the
                    // columns or these arguments silently shifts values into the wrong columns
                    // when the types happen to convert.
                    htbl_jobs.Rows.Add(job.JobcardId, job.JobId, job.Units, job.Rate, job.TaxId, job.TaxPercent, job.TaxAmount,
                         job.DiscountValue, job.Discount, job.IsFixed, job.NetAmount, job.BillToId);
                }

                // A null Parts collection throws, and the method returns null.
                foreach (M_ServiceInvoicePart part in request[0].Parts)
                {
                    // Arguments go in position order. For example, MRP fills mrp and SellingPrice
                    // fills selling_price, matching the column list above.
                    htbl_parts.Rows.Add(part.JobcardId, part.PartId, part.MRP, part.SellingPrice, part.QTY, part.TaxId, part.TaxPercent, part.TaxAmount,
                         part.DiscountValue, part.Discount, part.IsFixed, part.NetAmount, part.BillToId);
                }

                // A null Sublets collection throws, and the method returns null.
                foreach (M_ServiceInvoiceSublet sublet in request[0].Sublets)
                {
                    // The sublet bill date is converted from YYYY_MM_DD into the database date
                    // format through FormatDateNull, which presumably yields null for an empty
                    // date.
                    htbl_sublets.Rows.Add(sublet.JobcardId, sublet.JobId, sublet.BillNo, Common.Common.FormatDateNull(sublet.BillDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB), sublet.BillAmount,
                        sublet.Charge, sublet.TotalValue, sublet.BillToId);
                }

                // Header values all come from request[0]. The three structured parameters carry
                // the line tables built above.
                DbParam[] parameters = {
                                         new DbParam("@user_id",  request[0].UserId, SqlDbType.Int),
                                         new DbParam("@branch_id",  request[0].BranchId, SqlDbType.Int),
                                         new DbParam("@dealer_id",  request[0].DealerId, SqlDbType.Int),
                                         new DbParam("@company_id",  request[0].CompanyId, SqlDbType.Int),
                                         new DbParam("@jobcard_id",  request[0].JobcardId, SqlDbType.Int),
                                         new DbParam("@invoice_id",  request[0].InvoiceId, SqlDbType.Int),
                                         new DbParam("@invoice_date",  request[0].InvoiceDate, SqlDbType.DateTime),
                                         new DbParam("@is_performa",  request[0].IsPerforma, SqlDbType.VarChar),
                                         new DbParam("@misc_is_discount",  request[0].MiscIsDiscount, SqlDbType.VarChar),
                                         new DbParam("@misc_description",  request[0].MiscDescription, SqlDbType.VarChar),
                                         new DbParam("@misc_is_fixed",  request[0].MiscIsFixed, SqlDbType.VarChar),
                                         new DbParam("@misc_value",  request[0].MiscValue, SqlDbType.Decimal),
                                         new DbParam("@misc_amount",  request[0].MiscAmount, SqlDbType.Decimal),
                                         new DbParam("@bill_reg_lab",  request[0].BillRegLab, SqlDbType.Decimal),
                                         new DbParam("@bill_reg_parts",  request[0].BillRegParts, SqlDbType.Decimal),
                                         new DbParam("@bill_sub_lab",  request[0].BillSubLab, SqlDbType.Decimal),
                                         new DbParam("@bill_sub_parts",  request[0].BillSubParts, SqlDbType.Decimal),
                                         new DbParam("@bill_tax_lab",  request[0].BillTaxLab, SqlDbType.Decimal),
                                         new DbParam("@bill_tax_parts",  request[0].BillTaxParts, SqlDbType.Decimal),
                                         new DbParam("@bill_disc_lab",  request[0].BillDiscLab, SqlDbType.Decimal),
                                         new DbParam("@bill_disc_parts",  request[0].BillDiscParts, SqlDbType.Decimal),
                                         new DbParam("@non_bill_wrty_lab",  request[0].NonBillWrtyLab, SqlDbType.Decimal),
                                         new DbParam("@non_bill_wrty_parts",  request[0].NonBillWrtyParts, SqlDbType.Decimal),
                                         new DbParam("@non_bill_free_lab",  request[0].NonBillFreeLab, SqlDbType.Decimal),
                                         new DbParam("@non_bill_free_parts",  request[0].NonBillFreeParts, SqlDbType.Decimal),
                                         new DbParam("@non_bill_redo_lab",  request[0].NonBillRedoLab, SqlDbType.Decimal),
                                         new DbParam("@non_bill_redo_parts",  request[0].NonBillRedoParts, SqlDbType.Decimal),
                                         new DbParam("@non_bill_tax_lab",  request[0].NonBillTaxLab, SqlDbType.Decimal),
                                         new DbParam("@non_bill_tax_parts",  request[0].NonBillTaxParts, SqlDbType.Decimal),
                                         new DbParam("@non_bill_disc_lab",  request[0].NonBillDiscLab, SqlDbType.Decimal),
                                         new DbParam("@non_bill_disc_parts",  request[0].NonBillDiscParts, SqlDbType.Decimal),
                                         new DbParam("@total_value",  request[0].TotalValue, SqlDbType.Decimal),
                                         new DbParam("@final_invoice",  request[0].FinalInvoice, SqlDbType.Decimal),
                                         new DbParam("@tbl_invoice_jobs",  htbl_jobs, SqlDbType.Structured),
                                         new DbParam("@tbl_invoice_parts",  htbl_parts, SqlDbType.Structured),
                                         new DbParam("@tbl_invoice_sublets",  htbl_sublets, SqlDbType.Structured),
                                         new DbParam("@modeofpayment_id",  request[0].ModeOfPaymentId, SqlDbType.Int)
                                     };

                // Each result row reports the outcome for one job card: its invoice id, a status
                // code and a message. The list stays empty if the procedure returns no rows.
                DataSet ds = Db.GetDataSet("usp_api_service_save_jobcard_invoice_get_machinery", parameters);
                // When the procedure returns no table or no rows, the empty objRes is returned,
                // not null.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // One response item is created per result row.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_SaveServiceInvoiceResponse item = new M_SaveServiceInvoiceResponse();
                        // Each result row reports its own job card and invoice id, so callers
                        // should read the ids from here rather than from the request.
                        item.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                        item.InvoiceId = Db.ToInteger(dr["invoice_id"]);
                        // Status is a whole number whose meaning is decided by the procedure.
                        // Message carries its text.
                        item.Status = Db.ToInteger(dr["status"]);
                        item.Message = Db.ToString(dr["message"]);
                        objRes.Add(item);
                    }
                }
                // The returned list holds one item per result row, in procedure order.
                return objRes;
            }
            catch (Exception)
            {

            }
            // This line is reached only through the catch.
            return null;
        }
    }
}
