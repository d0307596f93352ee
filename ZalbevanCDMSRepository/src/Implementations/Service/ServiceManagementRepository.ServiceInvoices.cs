/*
 * Reads and saves service job card invoices through two stored procedures. The read path runs one
 * procedure that returns a set of result tables and turns each header row into one response
 * object. It then fills that object's jobs, parts, sublets, totals, checklist, complaints with
 * their observations, and mechanics by matching each child table's jobcard_id to the header's job
 * card. The save path copies the first request item's jobs, parts and sublets into in-memory
 * tables and sends them with the invoice totals in one procedure call. It then maps each returned
 * row to a job card, invoice id, status and message. The two methods share no state beyond the Db
 * helper and the Common settings they both read.
 */
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.Repository.Contracts.Service;
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.Common;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : IServiceManagementRepository
    {
        /// <summary>
        /// Lists service invoices for one user, branch, dealer and company between the two dates.
        /// Tables[0] holds one header row per invoice. The later tables hold child rows keyed by
        /// jobcard_id, and each header's JobCardId picks out its own rows. When the call returns no
        /// data set, no tables, or no header rows, an empty list is returned, never null.
        /// </summary>
        public List<M_GetServiceInvoicesResponse> GetServiceInvoices(M_GetServiceInvoices request)
        {
            // The list is created before the query so that every exit path has a list to return.
            // It only gains items inside the header loop below.
            List<M_GetServiceInvoicesResponse> response = new List<M_GetServiceInvoicesResponse>();
            // The six values are read straight from the request with no checks, so the filtering
            // by user, branch, dealer, company and date range happens inside the procedure. The
            // code here does not decide whether the range ends are inclusive.
            DbParam[] parameters = new DbParam[6] {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@from_date", request.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", request.ToDate, SqlDbType.DateTime),
            };
            // Result tables are read by position: 0 headers, 1 jobs, 2 parts, 3 OE details, 4
            // sublets, 5 invoice totals, 6 checklist, 7 complaints, 8 observations, 9 mechanics,
            // 10 latest invoice. Reordering the procedure's result sets silently maps columns to
            // the wrong fields.
            var dsGetServiveJobCardInvoiceData = Db.GetDataSet("usp_api_service_get_service_invoices_new", parameters);
            // All three checks must pass before any header is mapped. Short-circuit evaluation
            // stops Tables[0] from being read on a null data set or on one with no tables.
            if (dsGetServiveJobCardInvoiceData != null && dsGetServiveJobCardInvoiceData.Tables.Count > 0 && dsGetServiveJobCardInvoiceData.Tables[0].Rows.Count > 0)
            {
                // The variable is declared outside the loop but reassigned from each header row
                // before use, so no image name carries over from one invoice to the next.
                string strModelImage = "";
                // One response object is built per header row, in the order the procedure returns
                // the rows. Two header rows with the same srv_jobcard_id would each receive the
                // same child rows, because every child lookup below filters by job card.
                foreach (DataRow row in dsGetServiveJobCardInvoiceData.Tables[0].Rows)
                {
                    // A fresh object per row. The Add calls below need its Jobs, Parts, Sublets,
                    // Checklist, Complaints and Mechanic collections to be non-null before the
                    // first child row is added.
                    M_GetServiceInvoicesResponse objGetServiceInvoicesResponse = new M_GetServiceInvoicesResponse();
                    objGetServiceInvoicesResponse.ServiceTypeId = Db.ToInteger(row["service_type_id"]);
                    objGetServiceInvoicesResponse.InvoiceId = Db.ToInteger(row["srv_invoice_id"]);
                    objGetServiceInvoicesResponse.InvoiceStage = Db.ToString(row["jobcard_status"]);
                    // JobCardId is the key that every child table below is matched on, so it must
                    // be set before any of them is read.
                    objGetServiceInvoicesResponse.JobCardId = Db.ToInteger(row["srv_jobcard_id"]);
                    objGetServiceInvoicesResponse.JobCardNo = Db.ToString(row["jobcard_no"]);
                    // Dates are kept as strings from Db.ToString, so their text form is whatever
                    // the column value converts to. No date parsing or formatting happens here.
                    objGetServiceInvoicesResponse.JobCardDate = Db.ToString(row["jobcard_date"]);
                    objGetServiceInvoicesResponse.JobCardCloseDate = Db.ToString(row["jobcard_close_date"]);
                    objGetServiceInvoicesResponse.CustomerId = Db.ToInteger(row["cust_id"]);
                    objGetServiceInvoicesResponse.CustomerName = Db.ToString(row["customer_name"]);
                    objGetServiceInvoicesResponse.CustomerPhoneNo = Db.ToString(row["mob_number"]);
                    objGetServiceInvoicesResponse.CustomerDistrict = Db.ToString(row["customer_district"]);
                    objGetServiceInvoicesResponse.CustomerTehsil = Db.ToString(row["customer_tehsil"]);
                    objGetServiceInvoicesResponse.CustomerVillage = Db.ToString(row["customer_village"]);
                    objGetServiceInvoicesResponse.Location = Db.ToString(row["location"]);
                    objGetServiceInvoicesResponse.ChasisNo = Db.ToString(row["chasis_no"]);
                    objGetServiceInvoicesResponse.RegistrationNo = Db.ToString(row["veh_reg_no"]);
                    objGetServiceInvoicesResponse.ModelNo = Db.ToString(row["model_code"]);
                    // ModelNo takes model_code and ModelName takes the generic name column of the
                    // header row.
                    objGetServiceInvoicesResponse.ModelName = Db.ToString(row["name"]);
                    objGetServiceInvoicesResponse.CustomerId = Db.ToInteger(row["cust_id"]);
                    strModelImage = Db.ToString(row["model_image"]);
                    // An empty model_image falls back to the default image. Otherwise the file
                    // name is appended to the image base path.
                    objGetServiceInvoicesResponse.ModelImage = strModelImage != "" ? Common.Common.ModelImageGetPath + strModelImage : Common.Common.DefaultModelImage;
                    // ModeOfPaymentId comes from invoice_pay_type. SaveServiceInvoice sends the
                    // matching request property back as @modeofpayment_id.
                    objGetServiceInvoicesResponse.ModeOfPaymentId = Db.ToInteger(row["invoice_pay_type"]);
                    objGetServiceInvoicesResponse.JobCardExDelDate = Db.ToString(row["exp_del_date"]);
                    objGetServiceInvoicesResponse.NextDueDate = Db.ToString(row["next_due_date"]);
                    objGetServiceInvoicesResponse.NextDueHours = Db.ToInteger(row["next_due_hours"]);
                    objGetServiceInvoicesResponse.DelayReasonId = Db.ToInteger(row["delay_reason_id"]);
                    objGetServiceInvoicesResponse.OtherDelayReason = Db.ToString(row["other_delay_reason"]);
                    objGetServiceInvoicesResponse.AdditionalComments = Db.ToString(row["additional_comments"]);
                    objGetServiceInvoicesResponse.HoursDriven = Db.ToInteger(row["hours_driven"]);
                    // Tyre pressures, fuel level, battery voltage and the six cell gravity
                    // readings are passed on as text, so no number parsing or range check is
                    // applied to them here.
                    objGetServiceInvoicesResponse.fr_lh_pressure = Db.ToString(row["fr_lh_pressure"]);
                    objGetServiceInvoicesResponse.fr_rh_pressure = Db.ToString(row["fr_rh_pressure"]);
                    objGetServiceInvoicesResponse.rr_lh_pressure = Db.ToString(row["rr_lh_pressure"]);
                    objGetServiceInvoicesResponse.rr_rh_pressure = Db.ToString(row["rr_rh_pressure"]);
                    objGetServiceInvoicesResponse.fuel_level = Db.ToString(row["fuel_level"]);
                    objGetServiceInvoicesResponse.battery_voltage = Db.ToString(row["battery_voltage"]);
                    objGetServiceInvoicesResponse.cell_gravity_1 = Db.ToString(row["cell_gravity_1"]);
                    objGetServiceInvoicesResponse.cell_gravity_2 = Db.ToString(row["cell_gravity_2"]);
                    objGetServiceInvoicesResponse.cell_gravity_3 = Db.ToString(row["cell_gravity_3"]);
                    objGetServiceInvoicesResponse.cell_gravity_4 = Db.ToString(row["cell_gravity_4"]);
                    objGetServiceInvoicesResponse.cell_gravity_5 = Db.ToString(row["cell_gravity_5"]);
                    objGetServiceInvoicesResponse.cell_gravity_6 = Db.ToString(row["cell_gravity_6"]);
                    // TractorPurchaseDate takes the sales_date column and stays a string like the
                    // other dates.
                    objGetServiceInvoicesResponse.TractorPurchaseDate = Db.ToString(row["sales_date"]);
                    objGetServiceInvoicesResponse.JobTypeId = Db.ToInteger(row["job_type_id"]);
                    objGetServiceInvoicesResponse.isRepairAlongService = Db.ToString(row["isRepairAlongService"]);
                    objGetServiceInvoicesResponse.StateId = Db.ToInteger(row["StateId"]);
                    objGetServiceInvoicesResponse.StateName = Db.ToString(row["StateName"]);
                    objGetServiceInvoicesResponse.FatherName = Db.ToString(row["father_name"]);
                    objGetServiceInvoicesResponse.EngineNo = Db.ToString(row["engine_no"]);
                    // Jobs are read only when a second table exists and has rows. Otherwise no job
                    // entries are added for any header.
                    if (dsGetServiveJobCardInvoiceData.Tables.Count > 1 && dsGetServiveJobCardInvoiceData.Tables[1].Rows.Count > 0)
                    {
                        // Field<int> throws if jobcard_id is DBNull or not an int column, so this
                        // table's jobcard_id must be a non-null int.
                        foreach (DataRow datObj in dsGetServiveJobCardInvoiceData.Tables[1].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == objGetServiceInvoicesResponse.JobCardId))
                        {
                            M_ServiceStage2Job objServiceStage2Job = new M_ServiceStage2Job();
                            // JobId comes from srv_jobcard_job_dtl_id. It is the second key of the
                            // OE lookup just below, so it has to be set before that lookup runs.
                            objServiceStage2Job.JobId = Db.ToInteger(datObj["srv_jobcard_job_dtl_id"]);
                            objServiceStage2Job.OperationCodeId = Db.ToInteger(datObj["operation_code_id"]);
                            objServiceStage2Job.JobDescriptionId = Db.ToInteger(datObj["job_description_id"]);
                            // Both the sublet text and its id are copied onto the job. The sublet
                            // bill details live in their own table and are read later into
                            // Sublets.
                            objServiceStage2Job.Sublet = Db.ToString(datObj["sublet"]);
                            objServiceStage2Job.SubletId = Db.ToInteger(datObj["sublet_id"]);
                            // The OE row is looked up by job card and job, so each job gets its own
                            // OE values. When no row matches, the else branch clears them. This
                            // filter reads Tables[3] with no table-count guard, unlike the job,
                            // part and sublet tables.
                            var drOER = dsGetServiveJobCardInvoiceData.Tables[3].Select("jobcard_id=" + objGetServiceInvoicesResponse.JobCardId + " AND srv_jobcard_job_dtl_id=" + objServiceStage2Job.JobId).FirstOrDefault();
                            // Select returns the matching rows as an array and FirstOrDefault
                            // keeps the first one, so extra OE rows for the same job are ignored.
                            // Null here means there is no OE row for this job.
                            if (drOER != null)
                            {
                                // A DBNull tyre_type_id marks the row as an OE item, and its type
                                // comes from make_group_id. A set tyre_type_id marks it as a tyre
                                // ("T"), and the tyre type becomes the item type. For example,
                                // tyre_type_id 7 gives OERelated "T" and OEItemTypeId 7.
                                if (System.DBNull.Value.Equals(drOER["tyre_type_id"]))
                                {
                                    objServiceStage2Job.OERelated = "Y";
                                    objServiceStage2Job.OEItemTypeId = Db.ToInteger(drOER["make_group_id"]);
                                }
                                else
                                {
                                    objServiceStage2Job.OERelated = "T";
                                    objServiceStage2Job.OEItemTypeId = Db.ToInteger(drOER["tyre_type_id"]);
                                }
                                // Make, description and serial number are copied in both branches,
                                // so only the source of the item type differs between OE and tyre
                                // rows. The description comes from labour_description.
                                objServiceStage2Job.OEMakeId = Db.ToInteger(drOER["make_id"]);
                                objServiceStage2Job.OEDescription = Db.ToString(drOER["labour_description"]);
                                objServiceStage2Job.OESerialNo = Db.ToString(drOER["serial_no"]);
                            }
                            else
                            {
                                // With no OE row, OERelated is the empty string rather than "Y" or
                                // "T", and every OE id and text is reset to zero or empty. A plain
                                // job can be told from an OE or tyre job by this flag.
                                objServiceStage2Job.OERelated = "";
                                objServiceStage2Job.OEItemTypeId = 0;
                                objServiceStage2Job.OEMakeId = 0;
                                objServiceStage2Job.OEDescription = "";
                                objServiceStage2Job.OESerialNo = "";
                            }
                            // The amounts are taken as stored in the job row. None is recomputed
                            // here from units, rate, discount or tax, so TotalAmount and TaxAmount
                            // are exactly what the procedure returned.
                            objServiceStage2Job.Units = Db.ToDecimal(datObj["units"]);
                            objServiceStage2Job.JobRate = Db.ToDecimal(datObj["job_rate"]);
                            objServiceStage2Job.IsFixed = Db.ToString(datObj["is_fixed"]);
                            objServiceStage2Job.DiscValue = Db.ToDecimal(datObj["disc_value"]);
                            objServiceStage2Job.DiscAmount = Db.ToDecimal(datObj["disc_amount"]);
                            objServiceStage2Job.TotalAmount = Db.ToDecimal(datObj["total_amount"]);
                            objServiceStage2Job.TaxId = Db.ToInteger(datObj["tax_id"]);
                            objServiceStage2Job.TaxAmount = Db.ToDecimal(datObj["tax_amount"]);
                            objServiceStage2Job.BillToId = Db.ToInteger(datObj["bill_to"]);
                            objServiceStage2Job.TaxPercent = Db.ToDecimal(datObj["tax_percent"]);
                            objServiceStage2Job.IsFixedRate = Db.ToString(datObj["is_fixed_rate"]);
                            objServiceStage2Job.DefaultRate = Db.ToDecimal(datObj["default_rate"]);
                            // Hours goes through Db.ToInteger, unlike Units, so it holds a whole
                            // number.
                            objServiceStage2Job.Hours = Db.ToInteger(datObj["hours"]);
                            objServiceStage2Job.SACCode = Db.ToString(datObj["sac_code"]);
                            objServiceStage2Job.DefaultBillTo = Db.ToInteger(datObj["default_bill_to"]);
                            // Jobs are appended in the order their matching rows appear in the
                            // table.
                            objGetServiceInvoicesResponse.Jobs.Add(objServiceStage2Job);
                        }
                    }
                    // Parts are read only when a third table exists and has rows. The lambda
                    // captures this header's JobCardId, so each header scans the whole parts table
                    // again. For example, 5 headers and 200 part rows make 1000 comparisons.
                    if (dsGetServiveJobCardInvoiceData.Tables.Count > 2 && dsGetServiveJobCardInvoiceData.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow datPrtObj in dsGetServiveJobCardInvoiceData.Tables[2].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == objGetServiceInvoicesResponse.JobCardId))
                        {
                            M_ServiceStage2Part objServiceStage2Part = new M_ServiceStage2Part();
                            objServiceStage2Part.JobcardPartDtlId = Db.ToInteger(datPrtObj["srv_jobcard_part_dtl_id"]);
                            // PartId is taken from srv_jobcard_part_id, while JobcardPartDtlId
                            // holds the row's detail id. PartNo comes from the name column and
                            // PartCode from code.
                            objServiceStage2Part.PartId = Db.ToInteger(datPrtObj["srv_jobcard_part_id"]);
                            objServiceStage2Part.QTY = Db.ToDecimal(datPrtObj["qty"]);
                            objServiceStage2Part.PartCode = Db.ToString(datPrtObj["code"]);
                            objServiceStage2Part.PartNo = Db.ToString(datPrtObj["name"]);
                            objServiceStage2Part.PartDescription = Db.ToString(datPrtObj["description"]);
                            objServiceStage2Part.IsLocal = Db.ToString(datPrtObj["is_local"]);
                            objServiceStage2Part.SellingPrice = Db.ToDecimal(datPrtObj["sell_price"]);
                            objServiceStage2Part.MRP = Db.ToDecimal(datPrtObj["mrp"]);
                            objServiceStage2Part.TaxId = Db.ToInteger(datPrtObj["tax_id"]);
                            objServiceStage2Part.TaxAmount = Db.ToDecimal(datPrtObj["tax_amount"]);
                            objServiceStage2Part.DiscValue = Db.ToDecimal(datPrtObj["disc_value"]);
                            // Discount takes disc_amount while DiscValue takes disc_value, so the
                            // discount's amount and its value stay in separate fields.
                            objServiceStage2Part.Discount = Db.ToDecimal(datPrtObj["disc_amount"]);
                            objServiceStage2Part.IsFixed = Db.ToString(datPrtObj["is_fixed"]);
                            objServiceStage2Part.TotalAmount = Db.ToDecimal(datPrtObj["total_amount"]);
                            objServiceStage2Part.TaxPercent = Db.ToDecimal(datPrtObj["tax_percent"]);
                            objServiceStage2Part.BillToId = Db.ToInteger(datPrtObj["bill_to"]);
                            objServiceStage2Part.DefaultBillTo = Db.ToInteger(datPrtObj["default_bill_to"]);
                            objServiceStage2Part.HSNCode = Db.ToString(datPrtObj["hsn_code"]);
                            objServiceStage2Part.IsZalbevan = Db.ToString(datPrtObj["is_zalbevan"]);
                            objServiceStage2Part.MinOrderQty = Db.ToDecimal(datPrtObj["min_order_qty"]);
                            // StockUnits is read as an integer while QTY and MinOrderQty are
                            // decimals.
                            objServiceStage2Part.StockUnits = Db.ToInteger(datPrtObj["stock_units"]);
                            objGetServiceInvoicesResponse.Parts.Add(objServiceStage2Part);
                        }
                    }
                    // Sublets come from the table at index 4. Index 3 is the OE table, read per
                    // job inside the job loop rather than as a list of its own.
                    if (dsGetServiveJobCardInvoiceData.Tables.Count > 4 && dsGetServiveJobCardInvoiceData.Tables[4].Rows.Count > 0)
                    {
                        foreach (DataRow dr in dsGetServiveJobCardInvoiceData.Tables[4].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == objGetServiceInvoicesResponse.JobCardId))
                        {
                            M_ServiceInvoiceSublet objServiceInvoiceSublet = new M_ServiceInvoiceSublet();
                            objServiceInvoiceSublet.JobcardSubletDtlId = Db.ToInteger(dr["srv_jobcard_sublet_dtl_id"]);
                            // Each sublet keeps its own jobcard_id and its job link from
                            // jobcard_job_dtl_id. Job entries take their JobId from
                            // srv_jobcard_job_dtl_id.
                            objServiceInvoiceSublet.JobcardId = Db.ToInteger(dr["jobcard_id"]);
                            objServiceInvoiceSublet.OperationCodeId = Db.ToInteger(dr["operation_code_id"]);
                            objServiceInvoiceSublet.JobDescriptionId = Db.ToInteger(dr["job_description_id"]);
                            objServiceInvoiceSublet.SubletId = Db.ToInteger(dr["sublet_id"]);
                            objServiceInvoiceSublet.JobId = Db.ToInteger(dr["jobcard_job_dtl_id"]);
                            objServiceInvoiceSublet.BillNo = Db.ToString(dr["bill_no"]);
                            objServiceInvoiceSublet.BillAmount = Db.ToDecimal(dr["bill_amount"]);
                            // BillDate stays text here, like the other dates read in this method.
                            objServiceInvoiceSublet.BillDate = Db.ToString(dr["bill_date"]);
                            objServiceInvoiceSublet.Charge = Db.ToDecimal(dr["charge_amount"]);
                            objServiceInvoiceSublet.TotalValue = Db.ToDecimal(dr["total_amount"]);
                            objServiceInvoiceSublet.BillToId = Db.ToInteger(dr["bill_to"]);
                            objGetServiceInvoicesResponse.Sublets.Add(objServiceInvoiceSublet);
                        }
                    }
                    // Totals come from the table at index 5 and are read only when that table
                    // exists and has rows.
                    if (dsGetServiveJobCardInvoiceData.Tables.Count > 5 && dsGetServiveJobCardInvoiceData.Tables[5].Rows.Count > 0)
                    {
                        // Only the first totals row per job card is used. Any further rows for the
                        // same card are ignored.
                        var datInv = dsGetServiveJobCardInvoiceData.Tables[5].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == objGetServiceInvoicesResponse.JobCardId).FirstOrDefault();
                        // With no totals row, InvoiceNo, InvoiceDate, the misc charge fields and
                        // every bill and non-bill amount keep whatever values the new model starts
                        // with.
                        if (datInv != null)
                        {
                            // The invoice id from the header row (srv_invoice_id) is overwritten
                            // here by trn_sale_invoice_id whenever Tables[5] has a row for this
                            // job card. Without a matching row, the header value stays.
                            objGetServiceInvoicesResponse.InvoiceId = Db.ToInteger(datInv["trn_sale_invoice_id"]);
                            objGetServiceInvoicesResponse.InvoiceNo = Db.ToString(datInv["invoice_no"]);
                            objGetServiceInvoicesResponse.InvoiceDate = Db.ToString(datInv["invoice_date"]);
                            // IsPerforma and the misc charge fields below map to the @is_performa
                            // and @misc_ parameters that SaveServiceInvoice sends.
                            objGetServiceInvoicesResponse.IsPerforma = Db.ToString(datInv["is_performa"]);
                            objGetServiceInvoicesResponse.MiscIsDiscount = Db.ToString(datInv["is_discount"]);
                            objGetServiceInvoicesResponse.MiscDescription = Db.ToString(datInv["charge_desc"]);
                            objGetServiceInvoicesResponse.MiscIsFixed = Db.ToString(datInv["is_fixed"]);
                            objGetServiceInvoicesResponse.MiscValue = Db.ToDecimal(datInv["charge_value"]);
                            objGetServiceInvoicesResponse.MiscAmount = Db.ToDecimal(datInv["charge_amount"]);
                            // Billed amounts come in labour and parts pairs for regular, sublet,
                            // tax and discount. The non-billed group below splits warranty, free
                            // and redo work the same way. Each value is stored as read, and no sum
                            // is checked against grand_total.
                            objGetServiceInvoicesResponse.BillRegLab = Db.ToDecimal(datInv["labr_reg_bill"]);
                            objGetServiceInvoicesResponse.BillRegParts = Db.ToDecimal(datInv["parts_reg_bill"]);
                            objGetServiceInvoicesResponse.BillSubLab = Db.ToDecimal(datInv["labr_sublet_bill"]);
                            objGetServiceInvoicesResponse.BillSubParts = Db.ToDecimal(datInv["parts_sublet_bill"]);
                            objGetServiceInvoicesResponse.BillTaxLab = Db.ToDecimal(datInv["labr_tax_bill"]);
                            objGetServiceInvoicesResponse.BillTaxParts = Db.ToDecimal(datInv["parts_tax_bill"]);
                            objGetServiceInvoicesResponse.BillDiscLab = Db.ToDecimal(datInv["labr_discount_bill"]);
                            objGetServiceInvoicesResponse.BillDiscParts = Db.ToDecimal(datInv["parts_discount_bill"]);
                            objGetServiceInvoicesResponse.NonBillWrtyLab = Db.ToDecimal(datInv["labr_wrnty_nonbill"]);
                            objGetServiceInvoicesResponse.NonBillWrtyParts = Db.ToDecimal(datInv["parts_wrnty_nonbill"]);
                            objGetServiceInvoicesResponse.NonBillFreeLab = Db.ToDecimal(datInv["labr_free_nonbill"]);
                            objGetServiceInvoicesResponse.NonBillFreeParts = Db.ToDecimal(datInv["parts_free_nonbill"]);
                            objGetServiceInvoicesResponse.NonBillRedoLab = Db.ToDecimal(datInv["labr_redo_nonbill"]);
                            objGetServiceInvoicesResponse.NonBillRedoParts = Db.ToDecimal(datInv["parts_redo_nonbill"]);
                            objGetServiceInvoicesResponse.NonBillTaxLab = Db.ToDecimal(datInv["labr_tax_nonbill"]);
                            objGetServiceInvoicesResponse.NonBillTaxParts = Db.ToDecimal(datInv["parts_tax_nonbill"]);
                            objGetServiceInvoicesResponse.NonBillDiscLab = Db.ToDecimal(datInv["labr_discount_nonbill"]);
                            objGetServiceInvoicesResponse.NonBillDiscParts = Db.ToDecimal(datInv["parts_discount_nonbill"]);
                            // TotalValue and FinalInvoice both take grand_total, so the two always
                            // match in this response.
                            objGetServiceInvoicesResponse.TotalValue = Db.ToDecimal(datInv["grand_total"]);
                            objGetServiceInvoicesResponse.FinalInvoice = Db.ToDecimal(datInv["grand_total"]);
                        }
                    }
                    if (dsGetServiveJobCardInvoiceData.Tables.Count > 6 && dsGetServiveJobCardInvoiceData.Tables[6].Rows.Count > 0)
                    {
                        // At most one checklist entry is added per invoice: the first row matching
                        // the job card.
                        var datCheckList = dsGetServiveJobCardInvoiceData.Tables[6].AsEnumerable().Where(dr => dr.Field<int>("jobcard_id") == objGetServiceInvoicesResponse.JobCardId).FirstOrDefault();
                        if (datCheckList != null)
                        {
                            M_ServiceInvoiceChecklist objServiceInvoiceChecklist = new M_ServiceInvoiceChecklist();
                            // Only the checklist id is copied from the row. No other checklist
                            // column is read.
                            objServiceInvoiceChecklist.gen_chklst_id = Db.ToInteger(datCheckList["gen_chklst_id"]);
                            objGetServiceInvoicesResponse.Checklist.Add(objServiceInvoiceChecklist);
                        }
                    }
                    // Tables[7] and Tables[9] are indexed with no count check, so the procedure
                    // must always return at least ten tables for this loop to run. The Select
                    // filter text is built from an int, so the id needs no quoting.
                    DataRow[] dataRowsComplaints = dsGetServiveJobCardInvoiceData.Tables[7].Select("jobcard_id=" + objGetServiceInvoicesResponse.JobCardId);
                    // DataTable.Select returns an empty array, not null, when no row matches. The
                    // Any call is therefore what skips cards with no complaints.
                    if (dataRowsComplaints != null && dataRowsComplaints.Any())
                    {
                        foreach (DataRow datCompl in dataRowsComplaints)
                        {
                            // One complaint object per matching row. It is filled before its
                            // observations are looked up, because the observation filter needs
                            // JobCardComplaintId.
                            M_JobCardComplaint objJobCardComplaint = new M_JobCardComplaint();
                            objJobCardComplaint.IsCustomerComplaint = Db.ToString(datCompl["is_cust_complaint"]);
                            objJobCardComplaint.JobCardComplaintId = Db.ToInteger(datCompl["jobcard_complaint_id"]);
                            objJobCardComplaint.ComplaintGroupId = Db.ToInteger(datCompl["complaint_group_id"]);
                            objJobCardComplaint.ComplaintId = Db.ToInteger(datCompl["complaint_id"]);
                            objJobCardComplaint.ComplaintGroupName = Db.ToString(datCompl["compl_group"]);
                            objJobCardComplaint.ComplaintName = Db.ToString(datCompl["compl_description"]);
                            objJobCardComplaint.IsRepeatComplaint = Db.ToString(datCompl["repeat_compl"]);
                            objJobCardComplaint.created_stage = Db.ToInteger(datCompl["created_stage"]);
                            // Observations are matched on both the job card and the complaint, so
                            // an observation attaches only to its own complaint on its own card.
                            DataRow[] dataRowsObservation = dsGetServiveJobCardInvoiceData.Tables[8].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", objGetServiceInvoicesResponse.JobCardId, objJobCardComplaint.JobCardComplaintId));
                            // Observations come from the table at index 8. Each one is added to
                            // the complaint's own Observations list, which must be non-null.
                            if (dataRowsObservation != null && dataRowsObservation.Any())
                            {
                                foreach (DataRow datObs in dataRowsObservation)
                                {
                                    M_JobCardComplaintObservation objJobCardComplaintObservation = new M_JobCardComplaintObservation();
                                    objJobCardComplaintObservation.JobCardComplaintObservationId = Db.ToInteger(datObs["jobcard_observation_id"]);
                                    objJobCardComplaintObservation.ActComplaintId = Db.ToInteger(datObs["act_complaint_id"]);
                                    objJobCardComplaintObservation.ActComplaint = Db.ToString(datObs["actual_complaint"]);
                                    objJobCardComplaintObservation.ObservationId = Db.ToInteger(datObs["observation_id"]);
                                    objJobCardComplaintObservation.Observation = Db.ToString(datObs["observation"]);
                                    objJobCardComplaintObservation.Remarks = Db.ToString(datObs["remarks"]);

                                    // Observations keep the row order of their table.
                                    objJobCardComplaint.Observations.Add(objJobCardComplaintObservation);
                                }
                            }

                            // The complaint is added only after its observations, so each entry in
                            // Complaints is complete when appended.
                            objGetServiceInvoicesResponse.Complaints.Add(objJobCardComplaint);
                        }
                    }
                    // Each mechanic row adds one id, so duplicate rows for a card give duplicate
                    // ids in Mechanic.
                    DataRow[] dataRowsMechanics = dsGetServiveJobCardInvoiceData.Tables[9].Select(string.Format("jobcard_id={0}", objGetServiceInvoicesResponse.JobCardId));
                    // As with complaints, an empty array from Select means this card has no
                    // mechanics, and no ids are added.
                    if (dataRowsMechanics != null && dataRowsMechanics.Any())
                    {
                        foreach (DataRow datMec in dataRowsMechanics)
                        {
                            // Only mechanic_id is read, so Mechanic holds plain integers rather
                            // than mechanic objects.
                            objGetServiceInvoicesResponse.Mechanic.Add(Db.ToInteger(datMec["mechanic_id"]));
                        }
                    }
                    // The table at index 10 is optional. Without it, or when it has no rows,
                    // LatestInvoiceDate is not set on any header.
                    if (dsGetServiveJobCardInvoiceData.Tables.Count > 10 && dsGetServiveJobCardInvoiceData.Tables[10].Rows.Count > 0)
                    {
                        // The first row of Tables[10] is taken with no job card filter, so every
                        // invoice in the response gets the same LatestInvoiceDate. It is written
                        // as yyyy-MM-dd, for example 2024-03-05.
                        var drLastestInvoice = dsGetServiveJobCardInvoiceData.Tables[10].AsEnumerable().FirstOrDefault();
                        if (drLastestInvoice != null)
                        {
                            // Db.ToDateTime converts the InvoiceDate column before formatting. No
                            // culture is passed to ToString, so the current culture's calendar is
                            // used for the digits written.
                            DateTime invoiceDate = Db.ToDateTime(drLastestInvoice["InvoiceDate"]);
                            objGetServiceInvoicesResponse.LatestInvoiceDate = invoiceDate.ToString("yyyy-MM-dd");
                        }
                    }
                    // The object is added only after all of its child lists are filled. This
                    // method has no try block, so an exception while mapping any row leaves the
                    // method and no list is returned.
                    response.Add(objGetServiceInvoicesResponse);
                }
            }
            // Returns the list built above, or the empty list created at the start when the guard
            // failed.
            return response;
        }

        /// <summary>
        /// Saves one invoice and returns one result row per row of the procedure's first result
        /// table. Only request[0] is read, so any further items in the list are never saved. An
        /// empty request list throws inside the try block and ends in the catch. Callers get null
        /// when anything throws, and an empty list when the procedure returns no rows. That lets
        /// them tell a failed call from a call that simply had nothing to report.
        /// </summary>
        public List<M_SaveServiceInvoiceResponse> SaveServiceInvoice(List<M_SaveServiceInvoice> request)
        {
            // The try covers table building, parameter building and the procedure call. A failed
            // value conversion while adding rows, a null child list or a database error all end in
            // the same catch.
            try
            {
                // Filled only from the procedure's first result table.
                List<M_SaveServiceInvoiceResponse> response = new List<M_SaveServiceInvoiceResponse>();
                #region TableDefination
                // Twelve columns for job lines. Each column is typed, so adding a row throws when
                // a value does not convert to its column's type.
                DataTable tblJobs = new DataTable();
                tblJobs.Columns.AddRange(new DataColumn[] {
                                    new DataColumn("jobcard_id", typeof(int)),
                                    new DataColumn("job_id", typeof(int)),
                                    new DataColumn("units", typeof(decimal)),
                                    new DataColumn("rate", typeof(decimal)),
                                    new DataColumn("tax_id", typeof(int)),
                                    new DataColumn("tax_percent", typeof(decimal)),
                                    new DataColumn("tax_amount", typeof(decimal)),
                                    new DataColumn("discount_value", typeof(decimal)),
                                    new DataColumn("discount", typeof(decimal)),
                                    new DataColumn("is_fixed", typeof(string)),
                                    new DataColumn("net_amount", typeof(decimal)),
                                    new DataColumn("billto_id", typeof(int)),
                    });

                // Thirteen columns for part lines. Parts have no job_id. In place of rate they
                // carry mrp and selling_price, and in place of units they carry qty.
                DataTable tblParts = new DataTable();
                tblParts.Columns.AddRange(new DataColumn[] {
                                    new DataColumn("jobcard_id", typeof(int)),
                                    new DataColumn("part_id", typeof(int)),
                                    new DataColumn("mrp", typeof(decimal)),
                                    new DataColumn("selling_price", typeof(decimal)),
                                    new DataColumn("qty", typeof(decimal)),
                                    new DataColumn("tax_id", typeof(int)),
                                    new DataColumn("tax_percent", typeof(decimal)),
                                    new DataColumn("tax_amount", typeof(decimal)),
                                    new DataColumn("discount_value", typeof(decimal)),
                                    new DataColumn("discount", typeof(decimal)),
                                    new DataColumn("is_fixed", typeof(string)),
                                    new DataColumn("net_amount", typeof(decimal)),
                                    new DataColumn("billto_id", typeof(int)),
                    });

                // Eight columns for sublet bills. Each bill is tied to its card by jobcard_id and
                // to its job by job_id.
                DataTable tblSublets = new DataTable();
                tblSublets.Columns.AddRange(new DataColumn[] {
                                    new DataColumn("jobcard_id", typeof(int)),
                                    new DataColumn("job_id", typeof(int)),
                                    new DataColumn("bill_no", typeof(string)),
                                    new DataColumn("bill_date", typeof(DateTime)),
                                    new DataColumn("bill_amount", typeof(decimal)),
                                    new DataColumn("charge", typeof(decimal)),
                                    new DataColumn("total_value", typeof(decimal)),
                                    new DataColumn("billto_id", typeof(int)),
                    });

                #endregion
                DateTime datMinDate;
                // The parsed minimum date stays DateTime.MinValue if the parse fails, because
                // TryParseExact's result is not checked.
                DateTime.TryParseExact(Common.Common.MinDate, new string[] { Common.Common.FullDateIndia }, CultureInfo.InvariantCulture, DateTimeStyles.None, out datMinDate);
                // The Jobs, Parts and Sublets lists of the request item must be non-null. A null
                // list throws here, and the method then ends in the catch with null.
                foreach (var objJob in request[0].Jobs)
                {
                    // Values are passed by position, so their order must match the column order of
                    // tblJobs and the table type the procedure expects.
                    tblJobs.Rows.Add(objJob.JobcardId, objJob.JobId, objJob.Units, objJob.Rate, objJob.TaxId, objJob.TaxPercent, objJob.TaxAmount, objJob.DiscountValue, objJob.Discount, objJob.IsFixed, objJob.NetAmount, objJob.BillToId);
                }
                foreach (var objParts in request[0].Parts)
                {
                    // Values go in column order: MRP before SellingPrice, and QTY after both, to
                    // match tblParts. Swapping two decimal properties would raise no error and
                    // would store each in the other's column.
                    tblParts.Rows.Add(objParts.JobcardId, objParts.PartId, objParts.MRP, objParts.SellingPrice, objParts.QTY, objParts.TaxId, objParts.TaxPercent, objParts.TaxAmount, objParts.DiscountValue, objParts.Discount, objParts.IsFixed, objParts.NetAmount, objParts.BillToId);
                }

                // Each sublet gets one row. An empty list leaves tblSublets with no rows, but the
                // table is still sent as @tbl_invoice_sublets.
                foreach (var objSublets in request[0].Sublets)
                {
                    // The bill date is reformatted from yyyy-MM-dd into the DB date format, and it
                    // may come back null. The bill_date column is typed DateTime, so the returned
                    // value must convert to DateTime or be null.
                    tblSublets.Rows.Add(objSublets.JobcardId, objSublets.JobId, objSublets.BillNo, Common.Common.FormatDateNull(objSublets.BillDate, Common.Common.YYYY_MM_DD, Common.Common.FullDateDB), objSublets.BillAmount, objSublets.Charge, objSublets.TotalValue, objSublets.BillToId);
                }

                // The array size must equal the number of entries listed here (37). The three
                // Structured parameters pass the job, part and sublet tables as table-valued
                // parameters, so their columns must match the procedure's table types in order and
                // type.
                DbParam[] parameters = new DbParam[37] {
                    new DbParam("@user_id", request[0].UserId , SqlDbType.Int),
                    new DbParam("@branch_id", request[0].BranchId, SqlDbType.Int),
                    new DbParam("@dealer_id", request[0].DealerId, SqlDbType.Int),
                    new DbParam("@company_id", request[0].CompanyId, SqlDbType.Int),
                    new DbParam("@jobcard_id", request[0].JobcardId, SqlDbType.Int),
                    new DbParam("@invoice_id", request[0].InvoiceId, SqlDbType.Int),
                    new DbParam("@invoice_date", request[0].InvoiceDate, SqlDbType.DateTime),
                    new DbParam("@is_performa", request[0].IsPerforma, SqlDbType.VarChar),
                    new DbParam("@misc_is_discount", request[0].MiscIsDiscount, SqlDbType.VarChar),
                    new DbParam("@misc_description", request[0].MiscDescription, SqlDbType.VarChar),
                    new DbParam("@misc_is_fixed", request[0].MiscIsFixed, SqlDbType.VarChar),
                    new DbParam("@misc_value", request[0].MiscValue, SqlDbType.Decimal),
                    new DbParam("@misc_amount", request[0].MiscAmount, SqlDbType.Decimal),
                    new DbParam("@bill_reg_lab", request[0].BillRegLab, SqlDbType.Decimal),
                    new DbParam("@bill_reg_parts", request[0].BillRegParts, SqlDbType.Decimal),
                    new DbParam("@bill_sub_lab", request[0].BillSubLab, SqlDbType.Decimal),
                    new DbParam("@bill_sub_parts", request[0].BillSubParts, SqlDbType.Decimal),
                    new DbParam("@bill_tax_lab", request[0].BillTaxLab, SqlDbType.Decimal),
                    new DbParam("@bill_tax_parts", request[0].BillTaxParts, SqlDbType.Decimal),
                    new DbParam("@bill_disc_lab", request[0].BillDiscLab, SqlDbType.Decimal),
                    new DbParam("@bill_disc_parts", request[0].BillDiscParts, SqlDbType.Decimal),
                    new DbParam("@non_bill_wrty_lab", request[0].NonBillWrtyLab, SqlDbType.Decimal),
                    new DbParam("@non_bill_wrty_parts", request[0].NonBillWrtyParts, SqlDbType.Decimal),
                    new DbParam("@non_bill_free_lab", request[0].NonBillFreeLab, SqlDbType.Decimal),
                    new DbParam("@non_bill_free_parts", request[0].NonBillFreeParts, SqlDbType.Decimal),
                    new DbParam("@non_bill_redo_lab", request[0].NonBillRedoLab, SqlDbType.Decimal),
                    new DbParam("@non_bill_redo_parts", request[0].NonBillRedoParts, SqlDbType.Decimal),
                    new DbParam("@non_bill_tax_lab", request[0].NonBillTaxLab, SqlDbType.Decimal),
                    new DbParam("@non_bill_tax_parts", request[0].NonBillTaxParts, SqlDbType.Decimal),
                    new DbParam("@non_bill_disc_lab", request[0].NonBillDiscLab, SqlDbType.Decimal),
                    new DbParam("@non_bill_disc_parts", request[0].NonBillDiscParts, SqlDbType.Decimal),
                    new DbParam("@total_value", request[0].TotalValue, SqlDbType.Decimal),
                    new DbParam("@final_invoice", request[0].FinalInvoice, SqlDbType.Decimal),
                    new DbParam("@tbl_invoice_jobs", tblJobs, SqlDbType.Structured),
                    new DbParam("@tbl_invoice_parts", tblParts, SqlDbType.Structured),
                    new DbParam("@tbl_invoice_sublets", tblSublets, SqlDbType.Structured),
                    new DbParam("@modeofpayment_id", request[0].ModeOfPaymentId, SqlDbType.Int),
                };
                // All 37 parameters go to the save procedure in a single call. Only the first
                // table of its result is read back.
                var dsSaveInvoice = Db.GetDataSet("usp_api_service_save_jobcard_invoice_get", parameters);
                // Each result row carries a status and message per job card. A null data set or an
                // empty first table yields an empty list.
                if (dsSaveInvoice != null && dsSaveInvoice.Tables.Count > 0 && dsSaveInvoice.Tables[0].Rows.Count > 0)
                {
                    // One response is built per returned row, so one save can report several rows.
                    // Each row's status and message are copied as given, and this code does not
                    // check what a status value means.
                    foreach (DataRow dr in dsSaveInvoice.Tables[0].Rows)
                    {
                        M_SaveServiceInvoiceResponse objSaveServiceInvoiceResponse = new M_SaveServiceInvoiceResponse();
                        objSaveServiceInvoiceResponse.JobCardId = Db.ToInteger(dr["jobcard_id"]);
                        objSaveServiceInvoiceResponse.InvoiceId = Db.ToInteger(dr["invoice_id"]);
                        objSaveServiceInvoiceResponse.Status = Db.ToInteger(dr["status"]);
                        objSaveServiceInvoiceResponse.Message = Db.ToString(dr["message"]);
                        response.Add(objSaveServiceInvoiceResponse);
                    }
                }
                // Reached only when nothing threw. The list may be empty.
                return response;
            }
            catch (Exception)
            {

            }
            // This is reached only through the catch, so null always means the save threw rather
            // than returned no rows.
            return null;
        }
    }
}
