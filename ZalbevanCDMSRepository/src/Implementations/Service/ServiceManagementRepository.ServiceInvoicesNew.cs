/*
 * Reads and saves service invoices for job cards through two stored procedures, turning DataSet
 * rows into response models and request models into table-valued parameters. GetServiceInvoicesNew
 * walks the header table and, for each job card, collects its jobs, parts, sublets and invoice
 * totals from the other result tables by matching jobcard_id. While building each job it looks up
 * that job's detail row in a separate table. SaveServiceInvoiceNew works the other way: it copies
 * the first request's job, part and sublet lines into three DataTables, sends them with the
 * invoice totals to the save procedure and maps the status rows that come back. The two methods
 * share only the Db helper and keep no state of their own between calls.
 */
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Maps the result sets of usp_api_service_get_service_invoices_new into one response per
        /// job card. Table 0 holds the job card headers, 1 the jobs, 2 the parts, 3 the job detail
        /// rows, 4 the sublets and 5 the invoice totals, all linked to the header by jobcard_id.
        /// Returns an empty list, never null, when there are no header rows.
        /// </summary>
        public List<M_GetServiceInvoicesResponse> GetServiceInvoicesNew(M_GetServiceInvoices request)
        {
            // The list is created before the query, so a null DataSet, a result with no tables and
            // an empty header table all lead to returning it empty.
            List<M_GetServiceInvoicesResponse> lstJobCards = new List<M_GetServiceInvoicesResponse>();
            // All six scalar values go to the procedure as given. No range or order check is made
            // here, for example that FromDate is not after ToDate, so any filtering by these
            // values happens only inside the procedure.
            DbParam[] _param = {
                new DbParam("@user_id",request.UserId, SqlDbType.Int),
                new DbParam("@branch_id",request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",request.DealerId, SqlDbType.Int),
                new DbParam("@company_id",request.CompanyId, SqlDbType.Int),
                new DbParam("@from_date",request.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date",request.ToDate, SqlDbType.DateTime)
            };

            // The whole result, all six tables, is loaded into memory in one call. Every later
            // lookup and filter in this method works on that in-memory DataSet, not on the
            // database.
            DataSet dsJobCards = Db.GetDataSet("usp_api_service_get_service_invoices_new", _param);
            // The null check and the table count are both tested before Tables[0] is read, because
            // either failing would otherwise throw on the indexer.
            if (dsJobCards != null && dsJobCards.Tables.Count > 0 && dsJobCards.Tables[0].Rows.Count > 0)
            {
                // model_image is declared outside the loop, but each header row assigns it before
                // it is read, so no value carries over from one job card to the next.
                string model_image = "";
                foreach (DataRow drJobcard in dsJobCards.Tables[0].Rows)
                {
                    // One response object is built per header row. If the header table held two
                    // rows with the same srv_jobcard_id, each would get its own response and both
                    // would collect the same child rows, since matching is by id only.
                    M_GetServiceInvoicesResponse sjci = new M_GetServiceInvoicesResponse();
                    sjci.ServiceTypeId = Db.ToInteger(drJobcard["service_type_id"]);
                    sjci.InvoiceId = Db.ToInteger(drJobcard["srv_invoice_id"]);
                    // InvoiceStage is filled from the job card's status column, not from a column
                    // of the invoice table.
                    sjci.InvoiceStage = Db.ToString(drJobcard["jobcard_status"]);
                    // JobCardId must be set before the child loops below, because every child
                    // filter compares against it. The header column is srv_jobcard_id, while the
                    // child tables use jobcard_id.
                    sjci.JobCardId = Db.ToInteger(drJobcard["srv_jobcard_id"]);
                    sjci.JobCardNo = Db.ToString(drJobcard["jobcard_no"]);
                    sjci.JobCardDate = Db.ToString(drJobcard["jobcard_date"]);
                    sjci.JobCardCloseDate = Db.ToString(drJobcard["jobcard_close_date"]);
                    sjci.CustomerId = Db.ToInteger(drJobcard["cust_id"]);
                    sjci.CustomerName = Db.ToString(drJobcard["customer_name"]);
                    sjci.CustomerPhoneNo = Db.ToString(drJobcard["mob_number"]);
                    sjci.CustomerDistrict = Db.ToString(drJobcard["customer_district"]);
                    sjci.CustomerTehsil = Db.ToString(drJobcard["customer_tehsil"]);
                    sjci.CustomerVillage = Db.ToString(drJobcard["customer_village"]);
                    sjci.Location = Db.ToString(drJobcard["location"]);
                    sjci.ChasisNo = Db.ToString(drJobcard["chasis_no"]);
                    sjci.RegistrationNo = Db.ToString(drJobcard["veh_reg_no"]);
                    sjci.ModelNo = Db.ToString(drJobcard["model_code"]);
                    // ModelName reads the header's name column; the parts loop below also reads a
                    // column called name, but from table 2, so the two do not collide.
                    sjci.ModelName = Db.ToString(drJobcard["name"]);
                    // An empty model_image falls back to the default image; otherwise the file
                    // name is added after the configured image path.
                    model_image = Db.ToString(drJobcard["model_image"]);
                    if (model_image != "")
                        sjci.ModelImage = Common.Common.ModelImageGetPath + model_image;
                    else
                        sjci.ModelImage = Common.Common.DefaultModelImage;
                    // The payment mode comes from the header's invoice_pay_type column; on save
                    // the same property is sent as @modeofpayment_id.
                    sjci.ModeOfPaymentId = Db.ToInteger(drJobcard["invoice_pay_type"]);
                    sjci.JobCardExDelDate = Db.ToString(drJobcard["exp_del_date"]);
                    sjci.NextDueDate = Db.ToString(drJobcard["next_due_date"]);
                    // NextDueHours and HoursDriven are read as integers, unlike the money fields,
                    // which go through Db.ToDecimal.
                    sjci.NextDueHours = Db.ToInteger(drJobcard["next_due_hours"]);
                    sjci.DelayReasonId = Db.ToInteger(drJobcard["delay_reason_id"]);
                    sjci.OtherDelayReason = Db.ToString(drJobcard["other_delay_reason"]);
                    sjci.AdditionalComments = Db.ToString(drJobcard["additional_comments"]);
                    sjci.HoursDriven = Db.ToInteger(drJobcard["hours_driven"]);
                    // StateId, StateName and ServiceType use mixed-case column names, unlike the
                    // snake_case ones above. The names must match the procedure's output exactly,
                    // since reading a DataRow by a column name it does not have throws an
                    // exception.
                    sjci.StateId = Db.ToInteger(drJobcard["StateId"]);
                    sjci.StateName = Db.ToString(drJobcard["StateName"]);
                    sjci.ServiceType = Db.ToString(drJobcard["ServiceType"]);

                    // Each child table is filtered once per header row, so the work grows as
                    // header rows times child rows; 50 job cards with 2,000 part rows means
                    // 100,000 row checks.
                    if (dsJobCards.Tables.Count > 1 && dsJobCards.Tables[1].Rows.Count > 0)
                    {
                        // Field<int> throws if jobcard_id is DBNull or is not an int column, so
                        // every row in result tables 1, 2, 4 and 5 must carry a non-null integer
                        // jobcard_id.
                        foreach (DataRow drJobcardJobs in dsJobCards.Tables[1].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == sjci.JobCardId))
                        {
                            // A new job object is made for each matching row of table 1, so the
                            // jobs keep the order those rows have in the result set.
                            M_ServiceStage2Job j = new M_ServiceStage2Job();
                            // JobId holds the job detail row key, and it is also the second key of
                            // the table 3 lookup just below, so it must be set before that lookup.
                            j.JobId = Db.ToInteger(drJobcardJobs["srv_jobcard_job_dtl_id"]);
                            j.OperationCodeId = Db.ToInteger(drJobcardJobs["operation_code_id"]);
                            j.JobDescriptionId = Db.ToInteger(drJobcardJobs["job_description_id"]);
                            j.Sublet = Db.ToString(drJobcardJobs["sublet"]);
                            j.SubletId = Db.ToInteger(drJobcardJobs["sublet_id"]);
                            // The job-detail lookup in table 3 is keyed by job card and this job,
                            // so each job receives its own detail values.
                            DataRow drJobOE = dsJobCards.Tables[3].Select("jobcard_id=" + sjci.JobCardId.ToString() + " AND srv_jobcard_job_dtl_id=" + j.JobId).FirstOrDefault();
                            // Only the first row returned by Select is used, so a second detail
                            // row for the same job card and job would be ignored.
                            if (drJobOE != null)
                            {
                                // A null tyre_type_id marks the detail row as a make group ("Y"
                                // with make_group_id); otherwise it is a tyre ("T" with
                                // tyre_type_id). The test has to be against DBNull because the
                                // column is read before any conversion.
                                if (DBNull.Value.Equals(drJobOE["tyre_type_id"])) // no tyre type, so store the make group.
                                {
                                    j.OERelated = "Y";
                                    j.OEItemTypeId = Db.ToInteger(drJobOE["make_group_id"]);
                                }
                                else
                                {
                                    j.OERelated = "T"; // TYRE.
                                    j.OEItemTypeId = Db.ToInteger(drJobOE["tyre_type_id"]);
                                }
                                // make_id, labour_description and serial_no are read the same way
                                // for both kinds of detail row, tyre or make group.
                                j.OEMakeId = Db.ToInteger(drJobOE["make_id"]);
                                j.OEDescription = Db.ToString(drJobOE["labour_description"]);
                                j.OESerialNo = Db.ToString(drJobOE["serial_no"]);
                            }
                            else
                            {
                                // When no detail row exists, all five detail fields are set to
                                // empty or zero, so an empty OERelated, instead of Y or T, is how
                                // a caller can tell no detail was found.
                                j.OERelated = "";
                                j.OEItemTypeId = 0;
                                j.OEMakeId = 0;
                                j.OEDescription = "";
                                j.OESerialNo = "";
                            }
                            // Units, rates, discounts and tax figures are copied as stored and no
                            // total is recomputed. For example, 2 units at a rate of 500 with a
                            // 100 discount are not checked against the stored total_amount.
                            j.Units = Db.ToDecimal(drJobcardJobs["units"]);
                            j.JobRate = Db.ToDecimal(drJobcardJobs["job_rate"]);
                            // IsFixed and IsFixedRate stay strings, so callers compare text flags
                            // rather than booleans.
                            j.IsFixed = Db.ToString(drJobcardJobs["is_fixed"]);
                            j.DiscValue = Db.ToDecimal(drJobcardJobs["disc_value"]);
                            j.DiscAmount = Db.ToDecimal(drJobcardJobs["disc_amount"]);
                            j.TotalAmount = Db.ToDecimal(drJobcardJobs["total_amount"]);
                            j.TaxId = Db.ToInteger(drJobcardJobs["tax_id"]);
                            j.TaxAmount = Db.ToDecimal(drJobcardJobs["tax_amount"]);
                            // BillToId is the bill-to recorded on this job, while DefaultBillTo
                            // below comes from a separate column; both are returned so the caller
                            // can see when they differ.
                            j.BillToId = Db.ToInteger(drJobcardJobs["bill_to"]);
                            j.TaxPercent = Db.ToDecimal(drJobcardJobs["tax_percent"]);
                            j.IsFixedRate = Db.ToString(drJobcardJobs["is_fixed_rate"]);
                            j.DefaultRate = Db.ToDecimal(drJobcardJobs["default_rate"]);
                            j.Hours = Db.ToInteger(drJobcardJobs["hours"]);
                            j.SACCode = Db.ToString(drJobcardJobs["sac_code"]);
                            j.DefaultBillTo = Db.ToInteger(drJobcardJobs["default_bill_to"]);
                            // A job is added only after all its fields, detail fields included,
                            // have been filled.
                            sjci.Jobs.Add(j);
                        }
                    }
                    // Parts are matched to the job card only, not to a job, so the response does
                    // not tie a part to a particular job.
                    if (dsJobCards.Tables.Count > 2 && dsJobCards.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow drJobcardParts in dsJobCards.Tables[2].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == sjci.JobCardId))
                        {
                            M_ServiceStage2Part p = new M_ServiceStage2Part();
                            // Two ids are kept for a part: the part detail row key and
                            // srv_jobcard_part_id, stored as PartId.
                            p.JobcardPartDtlId = Db.ToInteger(drJobcardParts["srv_jobcard_part_dtl_id"]);
                            p.PartId = Db.ToInteger(drJobcardParts["srv_jobcard_part_id"]);
                            p.QTY = Db.ToDecimal(drJobcardParts["qty"]);
                            p.PartCode = Db.ToString(drJobcardParts["code"]);
                            // PartNo reads table 2's name column, while PartCode reads its code
                            // column.
                            p.PartNo = Db.ToString(drJobcardParts["name"]);
                            p.PartDescription = Db.ToString(drJobcardParts["description"]);
                            // IsLocal and IsZalbevan are text flags passed through without
                            // conversion.
                            p.IsLocal = Db.ToString(drJobcardParts["is_local"]);
                            p.SellingPrice = Db.ToDecimal(drJobcardParts["sell_price"]);
                            p.MRP = Db.ToDecimal(drJobcardParts["mrp"]);
                            p.TaxId = Db.ToInteger(drJobcardParts["tax_id"]);
                            p.TaxAmount = Db.ToDecimal(drJobcardParts["tax_amount"]);
                            p.DiscValue = Db.ToDecimal(drJobcardParts["disc_value"]);
                            // Discount takes disc_amount and DiscValue takes disc_value, so the
                            // two similar names hold different figures.
                            p.Discount = Db.ToDecimal(drJobcardParts["disc_amount"]);
                            p.IsFixed = Db.ToString(drJobcardParts["is_fixed"]);
                            p.TotalAmount = Db.ToDecimal(drJobcardParts["total_amount"]);
                            p.TaxPercent = Db.ToDecimal(drJobcardParts["tax_percent"]);
                            p.BillToId = Db.ToInteger(drJobcardParts["bill_to"]);
                            p.DefaultBillTo = Db.ToInteger(drJobcardParts["default_bill_to"]);
                            p.HSNCode = Db.ToString(drJobcardParts["hsn_code"]);
                            p.IsZalbevan = Db.ToString(drJobcardParts["is_zalbevan"]);
                            // StockUnits is read as an integer while QTY and MinOrderQty are
                            // decimals, so fractional quantities are only carried by the latter
                            // two.
                            p.StockUnits = Db.ToInteger(drJobcardParts["stock_units"]);
                            p.MinOrderQty = Db.ToDecimal(drJobcardParts["min_order_qty"]);
                            sjci.Parts.Add(p);
                        }
                    }
                    // Sublets come from table 4; table 3 is skipped here because it only supplies
                    // the job detail rows used above.
                    if (dsJobCards.Tables.Count > 4 && dsJobCards.Tables[4].Rows.Count > 0)
                    {
                        foreach (DataRow drJobcardSublets in dsJobCards.Tables[4].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == sjci.JobCardId))
                        {
                            M_ServiceInvoiceSublet sils = new M_ServiceInvoiceSublet();
                            sils.JobcardSubletDtlId = Db.ToInteger(drJobcardSublets["srv_jobcard_sublet_dtl_id"]);
                            // Unlike jobs and parts, a sublet also stores its job card id, read
                            // from the same jobcard_id column the filter matched, so it always
                            // equals sjci.JobCardId.
                            sils.JobcardId = Db.ToInteger(drJobcardSublets["jobcard_id"]);
                            sils.OperationCodeId = Db.ToInteger(drJobcardSublets["operation_code_id"]);
                            sils.JobDescriptionId = Db.ToInteger(drJobcardSublets["job_description_id"]);
                            sils.SubletId = Db.ToInteger(drJobcardSublets["sublet_id"]);
                            // JobId ties the sublet to a job through jobcard_job_dtl_id, the same
                            // kind of key a job holds in its own JobId.
                            sils.JobId = Db.ToInteger(drJobcardSublets["jobcard_job_dtl_id"]);
                            sils.BillNo = Db.ToString(drJobcardSublets["bill_no"]);
                            sils.BillAmount = Db.ToDecimal(drJobcardSublets["bill_amount"]);
                            // BillDate is returned as text here; on save the same property is
                            // turned back into a date with FormatDateNull before it reaches the
                            // DateTime column.
                            sils.BillDate = Db.ToString(drJobcardSublets["bill_date"]);
                            sils.Charge = Db.ToDecimal(drJobcardSublets["charge_amount"]);
                            sils.TotalValue = Db.ToDecimal(drJobcardSublets["total_amount"]);
                            sils.BillToId = Db.ToInteger(drJobcardSublets["bill_to"]);
                            sjci.Sublets.Add(sils);
                        }
                    }
                    // invoice details
                    if (dsJobCards.Tables.Count > 5 && dsJobCards.Tables[5].Rows.Count > 0)
                    {
                        // Only the first matching invoice row is used; if there are more rows for
                        // the same job card, the rest are ignored.
                        DataRow drJobcardInvoice = dsJobCards.Tables[5].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == sjci.JobCardId).FirstOrDefault();
                        // With no matching invoice row, the header's InvoiceId is kept and the
                        // invoice number, date, misc charge and all totals are not assigned by
                        // this method.
                        if (drJobcardInvoice != null)
                        {
                            // This overwrites the InvoiceId read from the header row, so the
                            // invoice table's trn_sale_invoice_id wins whenever a matching invoice
                            // row exists.
                            sjci.InvoiceId = Db.ToInteger(drJobcardInvoice["trn_sale_invoice_id"]);
                            sjci.InvoiceNo = Db.ToString(drJobcardInvoice["invoice_no"]);
                            sjci.InvoiceDate = Db.ToString(drJobcardInvoice["invoice_date"]);
                            // IsPerforma and the misc flags are copied as strings, while MiscValue
                            // and MiscAmount carry the misc charge as two separate decimal
                            // figures.
                            sjci.IsPerforma = Db.ToString(drJobcardInvoice["is_performa"]);
                            sjci.MiscIsDiscount = Db.ToString(drJobcardInvoice["is_discount"]);
                            sjci.MiscDescription = Db.ToString(drJobcardInvoice["charge_desc"]);
                            sjci.MiscIsFixed = Db.ToString(drJobcardInvoice["is_fixed"]);
                            sjci.MiscValue = Db.ToDecimal(drJobcardInvoice["charge_value"]);
                            sjci.MiscAmount = Db.ToDecimal(drJobcardInvoice["charge_amount"]);
                            // The billed columns come in labour and parts pairs for regular,
                            // sublet, tax and discount amounts, eight figures in all, each copied
                            // as a decimal.
                            sjci.BillRegLab = Db.ToDecimal(drJobcardInvoice["labr_reg_bill"]);
                            sjci.BillRegParts = Db.ToDecimal(drJobcardInvoice["parts_reg_bill"]);
                            sjci.BillSubLab = Db.ToDecimal(drJobcardInvoice["labr_sublet_bill"]);
                            sjci.BillSubParts = Db.ToDecimal(drJobcardInvoice["parts_sublet_bill"]);
                            sjci.BillTaxLab = Db.ToDecimal(drJobcardInvoice["labr_tax_bill"]);
                            sjci.BillTaxParts = Db.ToDecimal(drJobcardInvoice["parts_tax_bill"]);
                            sjci.BillDiscLab = Db.ToDecimal(drJobcardInvoice["labr_discount_bill"]);
                            sjci.BillDiscParts = Db.ToDecimal(drJobcardInvoice["parts_discount_bill"]);
                            // The non-billed pairs cover warranty, free, redo, tax and discount,
                            // labour before parts, ten figures in all. The save method sends the
                            // same eighteen billed and non-billed figures back under matching
                            // parameter names.
                            sjci.NonBillWrtyLab = Db.ToDecimal(drJobcardInvoice["labr_wrnty_nonbill"]);
                            sjci.NonBillWrtyParts = Db.ToDecimal(drJobcardInvoice["parts_wrnty_nonbill"]);
                            sjci.NonBillFreeLab = Db.ToDecimal(drJobcardInvoice["labr_free_nonbill"]);
                            sjci.NonBillFreeParts = Db.ToDecimal(drJobcardInvoice["parts_free_nonbill"]);
                            sjci.NonBillRedoLab = Db.ToDecimal(drJobcardInvoice["labr_redo_nonbill"]);
                            sjci.NonBillRedoParts = Db.ToDecimal(drJobcardInvoice["parts_redo_nonbill"]);
                            sjci.NonBillTaxLab = Db.ToDecimal(drJobcardInvoice["labr_tax_nonbill"]);
                            sjci.NonBillTaxParts = Db.ToDecimal(drJobcardInvoice["parts_tax_nonbill"]);
                            sjci.NonBillDiscLab = Db.ToDecimal(drJobcardInvoice["labr_discount_nonbill"]);
                            sjci.NonBillDiscParts = Db.ToDecimal(drJobcardInvoice["parts_discount_nonbill"]);
                            // TotalValue and FinalInvoice both take grand_total, so the two are
                            // always equal on load.
                            sjci.TotalValue = Db.ToDecimal(drJobcardInvoice["grand_total"]);
                            sjci.FinalInvoice = Db.ToDecimal(drJobcardInvoice["grand_total"]);
                        }
                    }
                    // Each header row yields exactly one entry, even when no child or invoice row
                    // matches it, so the list has as many items as table 0 has rows.
                    lstJobCards.Add(sjci);
                }
            }
            // Exceptions, such as a missing column or a DBNull jobcard_id, are not caught in this
            // method and reach the caller, unlike the save method, which turns them into null.
            return lstJobCards;
        }

        /// <summary>
        /// Saves one invoice with its job, part and sublet lines through table-valued parameters
        /// and returns the status row for each job card. Only request[0] is read, so any later
        /// items in the list are ignored, and an empty list throws inside the try block and ends as
        /// null. Any exception gives null, while an empty result set gives an empty list, so
        /// callers must treat the two cases differently.
        /// </summary>
        public List<M_SaveServiceInvoiceResponse> SaveServiceInvoiceNew(List<M_SaveServiceInvoice> request)
        {
            // Building the tables, calling the procedure and reading the result all run inside one
            // try, so a bad value while filling a table, a parameter problem and a procedure error
            // all end the same way and the caller cannot tell them apart.
            try
            {
                // The result list starts empty and is returned as is when the procedure gives back
                // no rows.
                List<M_SaveServiceInvoiceResponse> ls = new List<M_SaveServiceInvoiceResponse>();
                // job table.
                DataTable jobs = new DataTable();
                // The column order and types here must match the table type that @tbl_invoice_jobs
                // is declared with, because the rows are added by position.
                jobs.Columns.AddRange(new DataColumn[]
                {
                new DataColumn("jobcard_id",typeof(int)),
                new DataColumn("job_id",typeof(int)),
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
                // parts table.
                DataTable parts = new DataTable();
                // The parts table is also added by position and must match the @tbl_invoice_parts
                // type.
                parts.Columns.AddRange(new DataColumn[]
                {
                new DataColumn("jobcard_id",typeof(int)),
                new DataColumn("part_id",typeof(int)),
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
                // sublets table.
                DataTable sublets = new DataTable();
                // The sublets table is also added by position. bill_date is typed DateTime, so the
                // FormatDateNull result must convert to DateTime or be DBNull for the row to be
                // accepted.
                sublets.Columns.AddRange(new DataColumn[]
                {
                new DataColumn("jobcard_id",typeof(int)),
                new DataColumn("job_id",typeof(int)),
                new DataColumn("bill_no",typeof(string)),
                new DataColumn("bill_date",typeof(DateTime)),
                new DataColumn("bill_amount",typeof(decimal)),
                new DataColumn("charge",typeof(decimal)),
                new DataColumn("total_value",typeof(decimal)),
                new DataColumn("billto_id",typeof(int))
                });

                // dates
                DateTime minDate;
                // The return value of TryParseExact is ignored, so minDate falls back to
                // DateTime.MinValue if the parse fails. minDate is not read later in this method.
                DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, CultureInfo.InvariantCulture, DateTimeStyles.None, out minDate);

                // invoice jobs
                foreach (M_ServiceInvoiceJob j in request[0].Jobs)
                {
                    // Rows.Add maps the values by position onto the twelve columns declared above,
                    // so a new field must go in at the same index in both places. A value that
                    // cannot convert to its column's type makes Add throw, which ends in the
                    // catch.
                    jobs.Rows.Add(
                    j.JobcardId,
                    j.JobId,
                    j.Units,
                    j.Rate,
                    j.TaxId,
                    j.TaxPercent,
                    j.TaxAmount,
                    j.DiscountValue,
                    j.Discount,
                    j.IsFixed,
                    j.NetAmount,
                    j.BillToId
                    );
                }

                // invoice parts
                foreach (M_ServiceInvoicePart p in request[0].Parts)
                {
                    // Thirteen values are added per part in the parts column order; mrp comes
                    // before selling_price, and since both are decimal, swapping MRP and
                    // SellingPrice here would raise no error.
                    parts.Rows.Add(
                    p.JobcardId,
                    p.PartId,
                    p.MRP,
                    p.SellingPrice,
                    p.QTY,
                    p.TaxId,
                    p.TaxPercent,
                    p.TaxAmount,
                    p.DiscountValue,
                    p.Discount,
                    p.IsFixed,
                    p.NetAmount,
                    p.BillToId
                    );
                }

                // invoice sublets
                foreach (M_ServiceInvoiceSublet s in request[0].Sublets)
                {
                    // Only the sublet table carries a date; the job and part tables send none, so
                    // this is the one conversion made while filling the lines.
                    sublets.Rows.Add(
                    s.JobcardId,
                    s.JobId,
                    s.BillNo,
                    Common.Common.FormatDateNull(s.BillDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB),
                    s.BillAmount,
                    s.Charge,
                    s.TotalValue,
                    s.BillToId
                    );
                }

                // The scalar values all come from request[0]. Totals are sent as the caller
                // computed them, and this method does not sum the job, part or sublet lines to
                // check them.
                DbParam[] _param = {
                new DbParam("@user_id",request[0].UserId, SqlDbType.Int),
                new DbParam("@branch_id",request[0].BranchId, SqlDbType.Int),
                new DbParam("@dealer_id",request[0].DealerId, SqlDbType.Int),
                new DbParam("@company_id",request[0].CompanyId, SqlDbType.Int),
                new DbParam("@jobcard_id",request[0].JobcardId, SqlDbType.Int),
                new DbParam("@invoice_id",request[0].InvoiceId, SqlDbType.Int),
                new DbParam("@invoice_date",request[0].InvoiceDate, SqlDbType.DateTime),
                new DbParam("@is_performa",request[0].IsPerforma, SqlDbType.VarChar),
                new DbParam("@misc_is_discount",request[0].MiscIsDiscount, SqlDbType.VarChar),
                new DbParam("@misc_description",request[0].MiscDescription, SqlDbType.VarChar),
                new DbParam("@misc_is_fixed",request[0].MiscIsFixed, SqlDbType.VarChar),
                new DbParam("@misc_value",request[0].MiscValue, SqlDbType.Decimal),
                new DbParam("@misc_amount",request[0].MiscAmount, SqlDbType.Decimal),
                new DbParam("@bill_reg_lab",request[0].BillRegLab, SqlDbType.Decimal),
                new DbParam("@bill_reg_parts",request[0].BillRegParts, SqlDbType.Decimal),
                new DbParam("@bill_sub_lab",request[0].BillSubLab, SqlDbType.Decimal),
                new DbParam("@bill_sub_parts",request[0].BillSubParts, SqlDbType.Decimal),
                new DbParam("@bill_tax_lab",request[0].BillTaxLab, SqlDbType.Decimal),
                new DbParam("@bill_tax_parts",request[0].BillTaxParts, SqlDbType.Decimal),
                new DbParam("@bill_disc_lab",request[0].BillDiscLab, SqlDbType.Decimal),
                new DbParam("@bill_disc_parts",request[0].BillDiscParts, SqlDbType.Decimal),
                new DbParam("@non_bill_wrty_lab",request[0].NonBillWrtyLab, SqlDbType.Decimal),
                new DbParam("@non_bill_wrty_parts",request[0].NonBillWrtyParts, SqlDbType.Decimal),
                new DbParam("@non_bill_free_lab",request[0].NonBillFreeLab, SqlDbType.Decimal),
                new DbParam("@non_bill_free_parts",request[0].NonBillFreeParts, SqlDbType.Decimal),
                new DbParam("@non_bill_redo_lab",request[0].NonBillRedoLab, SqlDbType.Decimal),
                new DbParam("@non_bill_redo_parts",request[0].NonBillRedoParts, SqlDbType.Decimal),
                new DbParam("@non_bill_tax_lab",request[0].NonBillTaxLab, SqlDbType.Decimal),
                new DbParam("@non_bill_tax_parts",request[0].NonBillTaxParts, SqlDbType.Decimal),
                new DbParam("@non_bill_disc_lab",request[0].NonBillDiscLab, SqlDbType.Decimal),
                new DbParam("@non_bill_disc_parts",request[0].NonBillDiscParts, SqlDbType.Decimal),
                new DbParam("@total_value",request[0].TotalValue, SqlDbType.Decimal),
                new DbParam("@final_invoice",request[0].FinalInvoice, SqlDbType.Decimal),
                // new table parameters
                new DbParam("@tbl_invoice_jobs",jobs,SqlDbType.Structured),
                new DbParam("@tbl_invoice_parts",parts,SqlDbType.Structured),
                new DbParam("@tbl_invoice_sublets",sublets,SqlDbType.Structured),
                new DbParam("@modeofpayment_id",request[0].ModeOfPaymentId, SqlDbType.Int)
            };
                // One procedure call carries the header values and all three line tables, so the
                // lines travel in a single round trip rather than one call per line.
                DataSet ds = Db.GetDataSet("usp_api_service_save_jobcard_invoice_get_new", _param);
                // Each returned row reports jobcard_id, invoice_id, status and message for one job
                // card; the meaning of the status value is set by the stored procedure.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // The response can hold several rows, one per job card the procedure reports
                    // on, even though only one jobcard id is sent.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        M_SaveServiceInvoiceResponse s = new M_SaveServiceInvoiceResponse();
                        // Status is read as an integer and Message as text, and neither is
                        // inspected here, so a failure status from the procedure still returns a
                        // non-null list.
                        s.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                        s.InvoiceId = Db.ToInteger(dr["invoice_id"]);
                        s.Status = Db.ToInteger(dr["status"]);
                        s.Message = Db.ToString(dr["message"]);
                        ls.Add(s);
                    }
                }
                // A list is returned whenever no exception occurred, whether or not the procedure
                // reported success in its rows.
                return ls;
            }
            catch (Exception)
            {
                // Null stands for every exception type thrown in the try block; the exception
                // object itself is not kept.
                return null;
            }
        }
    }
}
