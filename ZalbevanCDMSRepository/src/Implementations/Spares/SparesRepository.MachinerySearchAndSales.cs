/*
 * Loads and saves spare-parts, job-card and stock-transfer data by calling stored procedures and
 * turning the returned DataSets into business model objects. Each method builds a DbParam array
 * from its request, passes it with a procedure name to Db.GetDataSet, and reads a status value
 * from the first row of table 0 into the caller's ref output. Child collections are built by
 * filtering later tables with DataTable.Select on a shared key, such as jobcard_id or
 * sale_invoice_id, so each parent only receives its own rows. The list-returning methods return
 * null when no rows come back, and the lookup method returns an unfilled object instead. The
 * methods share no state apart from Db and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.BusinessModel.DealerMapping;
using Zalbevan.CDMS.BusinessModel.Service;

namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    public partial class SparesRepository : ISparesRepository
    {

        /// <summary>
        /// Reads the contact details of the employee who holds the given role at the given dealer.
        /// Only the first row of the first table is used, so if the procedure returns several
        /// employees for the role, the rest are ignored.
        /// </summary>
        public M_Employee_Details GetRoleInfomationByDealer(M_Employee_Detail_Request obj)
        {
            DbParam[] param = new DbParam[] {
                new DbParam("@Role", obj.Role, SqlDbType.VarChar),
                new DbParam("@DealerId", obj.DealerId, SqlDbType.Int)
            };

            // The response is created before the query so the caller always gets an object back.
            // When nothing matches, the fields stay as the constructor left them and the method
            // does not return null.
            var objectResponse = new M_Employee_Details();

            DataSet dataSetRoleInformation = Db.GetDataSet("usp_get_role_details_by_dealer_id", param);

            // Each part of this check guards the next one, so Tables[0].Rows[0] is only indexed
            // when at least one row exists.
            if (dataSetRoleInformation != null && dataSetRoleInformation.Tables.Count > 0
                              && dataSetRoleInformation.Tables[0].Rows.Count > 0)
            {
                objectResponse.EmployeeName = Db.ToString(dataSetRoleInformation.Tables[0].Rows[0]["EmployeeName"]);
                objectResponse.Email = Db.ToString(dataSetRoleInformation.Tables[0].Rows[0]["Email"]);
                objectResponse.Phone = Db.ToString(dataSetRoleInformation.Tables[0].Rows[0]["Phone"]);
                objectResponse.Role = Db.ToString(dataSetRoleInformation.Tables[0].Rows[0]["Role"]);
            }
            return objectResponse;
        }
        /// <summary>
        /// Searches job cards and builds each one with its spare parts and, when the procedure
        /// returns the extra tables, its labour jobs and complaints. The list is returned, and the
        /// status goes through output. Table 0 carries both the result column and the job card
        /// rows. Table 1 holds parts, table 2 jobs, table 3 complaints, table 4 observations and
        /// table 5 complaint images. Every child table is matched to its card by jobcard_id.
        /// </summary>
        public List<M_Spare_Jobcard> SearchJobcardMachinery(M_Search_Jobcard_Request request, ref int output)
        {
            // Stays null when no rows come back or when result is zero or less, so callers must
            // check for null as well as reading output.
            List<M_Spare_Jobcard> response = null;
            DbParam[] param = new DbParam[]
                {
                    new DbParam("@user_id",request.UserId,SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                    new DbParam("@search_by",request.SearchBy,SqlDbType.VarChar),
                    new DbParam("@search",request.Search,SqlDbType.VarChar),
                    new DbParam("@is_warranty",request.IsWarranty,SqlDbType.VarChar),
                    new DbParam("@warranty_type",request.WarrantyType,SqlDbType.Int),
                    new DbParam("@from_date",request.from_date,SqlDbType.VarChar),
                    new DbParam("@to_date",request.to_date,SqlDbType.VarChar)
                   
                };
            DataSet dataSet = Db.GetDataSet("usp_api_search_jobcard_machinery", param);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only set when table 0 has rows. On an empty result, output keeps whatever value
                // the caller passed in.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    string imageName = string.Empty;
                    // True only when more than two tables came back. It gates both the job reading
                    // and the complaint reading below, so a two-table result gives cards with
                    // parts only.
                    bool vaildImage = dataSet.Tables.Count > 2 ? true : false;
                    response = new List<M_Spare_Jobcard>();
                    // Every row of table 0 becomes a job card, including the first row that also
                    // supplied result.
                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        var jobcard = new M_Spare_Jobcard();
                        jobcard.JobcardId = Db.ToInteger(dataRow["srv_jobcard_id"]);
                        jobcard.JobcardNo = Db.ToString(dataRow["jobcard_no"]);
                        jobcard.CustomerName = Db.ToString(dataRow["customer_name"]);
                        jobcard.ChasisNo = Db.ToString(dataRow["chasis_no"]);
                        jobcard.Model = Db.ToString(dataRow["model"]);
                        jobcard.MobileNo = Db.ToString(dataRow["mob_number"]);
                        jobcard.JobcardDate = Db.ToString(dataRow["jobcard_date"]);
                        jobcard.AWDDDate = Db.ToString(dataRow["awdd_date"]);
                        jobcard.CustomerDistrict = Db.ToString(dataRow["customer_district"]);
                        jobcard.CustomerVillage = Db.ToString(dataRow["customer_village"]);
                        jobcard.FailureOperationId = Db.ToInteger(dataRow["failure_operation_id"]);
                        jobcard.FailureDate = Db.ToString(dataRow["failure_date"]);
                        jobcard.FailureHours = Db.ToInteger(dataRow["failure_hours"]);
                        jobcard.HoursDriven = Db.ToInteger(dataRow["hours_driven"]);
                        jobcard.ServiceTypeId = Db.ToInteger(dataRow["service_type_id"]);
                        jobcard.ServiceSubTypeId = Db.ToInteger(dataRow["service_subtype_id"]);
                        jobcard.DefectType = Db.ToInteger(dataRow["defect_type"]);
                        jobcard.isvalidChasisNo = Db.ToBoolean(dataRow["isvalidChasisNo"]);
                        jobcard.JobcardCloseDate = Db.ToString(dataRow["jobcard_close_date"]);
                        // The integer id is put straight into a DataTable filter expression, for
                        // example "jobcard_id = 42". Matching parts are added in the order they
                        // appear in table 1.
                        DataRow[] spareRows = dataSet.Tables[1].Select("jobcard_id = " + jobcard.JobcardId);
                        if (spareRows != null && spareRows.Any())
                        {
                            foreach (DataRow mpRow in spareRows)
                            {
                                var part = new M_Spare_Jobcard_Part();
                                part.JobcardPartId = Db.ToInteger(mpRow["srv_jobcard_part_dtl_id"]);
                                part.SparePartId = Db.ToInteger(mpRow["part_id"]);
                                part.SupplierName = Db.ToString(mpRow["supplier_name"]);
                                part.PartNo = Db.ToString(mpRow["part_no"]);
                                part.PartDescription = Db.ToString(mpRow["part_description"]);
                                part.Qty = Db.ToInteger(mpRow["qty"]);
                                part.MRP = Db.ToDecimal(mpRow["mrp"]);
                                part.SellPrice = Db.ToDecimal(mpRow["sell_price"]);
                                part.HSNCode = Db.ToString(mpRow["hsn_code"]);
                                part.TaxPercent = Db.ToDecimal(mpRow["tax_percent"]);
                                part.BinNo = Db.ToString(mpRow["bin_no"]);
                                part.BinLocation = Db.ToString(mpRow["bin_location"]);
                                part.Stock = Db.ToInteger(mpRow["stock_units"]);
                                // The part's InvoiceAmount is taken from the total_amount column.
                                part.InvoiceAmount = Db.ToDecimal(mpRow["total_amount"]);
                                jobcard.Spares.Add(part);

                            }
                        }
                        if (vaildImage)
                        {
                            // This uses the same per-card filter as the parts, run against table
                            // 2.
                            DataRow[] jobRows = dataSet.Tables[2].Select("jobcard_id = " + jobcard.JobcardId);
                            if (jobRows != null && jobRows.Any())
                            {
                                foreach (DataRow mjRow in jobRows)
                                {
                                    var job = new M_Spare_Jobcard_Job();
                                    job.JobId = Db.ToInteger(mjRow["srv_jobcard_job_dtl_id"]);
                                    job.OperationCodeId = Db.ToInteger(mjRow["operation_code_id"]);
                                    job.JobDescriptionId = Db.ToInteger(mjRow["job_description_id"]);
                                    job.Units = Db.ToDecimal(mjRow["units"]);
                                    job.JobRate = Db.ToDecimal(mjRow["job_rate"]);
                                    job.IsFixed = Db.ToString(mjRow["is_fixed"]);
                                    job.DiscValue = Db.ToDecimal(mjRow["disc_value"]);
                                    job.DiscAmount = Db.ToDecimal(mjRow["disc_amount"]);
                                    job.TotalAmount = Db.ToDecimal(mjRow["total_amount"]);
                                    job.TaxId = Db.ToInteger(mjRow["tax_id"]);
                                    job.TaxAmount = Db.ToDecimal(mjRow["tax_amount"]);
                                    job.BillToId = Db.ToInteger(mjRow["bill_to"]);
                                    job.TaxPercent = Db.ToDecimal(mjRow["tax_percent"]);
                                    job.IsFixedRate = Db.ToString(mjRow["is_fixed_rate"]);
                                    job.DefaultRate = Db.ToDecimal(mjRow["default_rate"]);
                                    job.Hours = Db.ToInteger(mjRow["hours"]);
                                    job.SACCode = Db.ToString(mjRow["sac_code"]);
                                    job.DefaultBillTo = Db.ToInteger(mjRow["default_bill_to"]);
                                    jobcard.Jobs.Add(job);

                                }
                            }
                        }
                        // Complaints are read here in two passes over Tables[3]. The first takes
                        // the rows not marked is_cust_complaint 'N', with their own observation and
                        // image child rows. The second takes the rows marked 'N' and maps the cust_*
                        // columns, using an observation held in the same row. Each row is added once.
                        if (vaildImage)
                        {
                            // Because of ISNULL, a row whose is_cust_complaint is null is compared
                            // as an empty string and kept in this pass, together with rows flagged
                            // 'Y' or anything else that is not 'N'.
                            DataRow[] rows = dataSet.Tables[3].Select(string.Format("jobcard_id={0} AND ISNULL(is_cust_complaint,'')<>'N'", jobcard.JobcardId));

                            if (rows != null && rows.Any())
                            {
                                foreach (DataRow dataRow1 in rows)
                                {
                                    var complaint = new M_JobCardComplaint();
                                    complaint.IsCustomerComplaint = Db.ToString(dataRow1["is_cust_complaint"]);
                                    complaint.JobCardComplaintId = Db.ToInteger(dataRow1["jobcard_complaint_id"]);
                                    complaint.ComplaintGroupId = Db.ToInteger(dataRow1["complaint_group_id"]);
                                    complaint.ComplaintId = Db.ToInteger(dataRow1["complaint_id"]);
                                    complaint.ComplaintGroupName = Db.ToString(dataRow1["compl_group"]);
                                    complaint.ComplaintName = Db.ToString(dataRow1["compl_description"]);
                                    complaint.IsRepeatComplaint = Db.ToString(dataRow1["repeat_compl"]);

                                    // Observations are matched on both jobcard_id and
                                    // jobcard_complaint_id, so a complaint only receives the
                                    // observations recorded under its own id on this card.
                                    DataRow[] rows1 = dataSet.Tables[4].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jobcard.JobcardId, complaint.JobCardComplaintId));

                                    if (rows1 != null && rows1.Any())
                                    {
                                        foreach (DataRow dataRow2 in rows1)
                                        {
                                            var complaintObservation = new M_JobCardComplaintObservation();
                                            complaintObservation.JobCardComplaintObservationId = Db.ToInteger(dataRow2["jobcard_observation_id"]);
                                            complaintObservation.ActComplaintId = Db.ToInteger(dataRow2["act_complaint_id"]);
                                            complaintObservation.ActComplaint = Db.ToString(dataRow2["actual_complaint"]);
                                            complaintObservation.ObservationId = Db.ToInteger(dataRow2["observation_id"]);
                                            complaintObservation.Observation = Db.ToString(dataRow2["observation"]);
                                            complaintObservation.Remarks = Db.ToString(dataRow2["remarks"]);
                                            complaint.Observations.Add(complaintObservation);
                                        }
                                    }

                                    // Image rows in table 5 are keyed the same way as the
                                    // observations.
                                    DataRow[] rows2 = dataSet.Tables[5].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jobcard.JobcardId, complaint.JobCardComplaintId));

                                    if (rows2 != null && rows2.Any())
                                    {

                                        foreach (DataRow dataRow2 in rows2)
                                        {
                                            // imageName is declared once outside all the loops and
                                            // is overwritten here for each image row.
                                            imageName = Db.ToString(dataRow2["image_name"]);
                                            // A row with a null or empty image name adds nothing,
                                            // so a complaint can end up with fewer images than it
                                            // has matching rows.
                                            if (!string.IsNullOrEmpty(imageName))
                                            {
                                                var jobcardImage = new M_JobcardImage();
                                                jobcardImage.Id = Db.ToInteger(dataRow2["srv_jobcard_file_id"]);
                                                // The stored path template is filled by
                                                // string.Format with the company id, the dealer id
                                                // and the file name as arguments 0, 1 and 2.
                                                jobcardImage.ImageUrl = string.Format(Common.Common.JobcardCmplGetPath, request.CompanyId, request.DealerId, imageName);
                                                complaint.Images.Add(jobcardImage);
                                            }
                                        }
                                    }
                                    // First-pass complaints are added before any 'N' complaints,
                                    // so the final list follows the two passes and not the row
                                    // order of table 3.
                                    jobcard.Complaints.Add(complaint);
                                }
                            }

                            // An equality test against null is false in a DataTable filter, so
                            // rows with a null flag do not match here.
                            rows = dataSet.Tables[3].Select(string.Format("jobcard_id={0} AND is_cust_complaint='N'", jobcard.JobcardId));

                            if (rows != null && rows.Any())
                            {
                                foreach (DataRow dataRow1 in rows)
                                {
                                    var complaint = new M_JobCardComplaint();
                                    complaint.IsCustomerComplaint = Db.ToString(dataRow1["is_cust_complaint"]);
                                    complaint.JobCardComplaintId = Db.ToInteger(dataRow1["jobcard_complaint_id"]);
                                    // These rows read the group, id and names from the cust_* and
                                    // customer_* columns, not from the columns used in the first
                                    // pass.
                                    complaint.ComplaintGroupId = Db.ToInteger(dataRow1["cust_complaint_group_id"]);
                                    complaint.ComplaintId = Db.ToInteger(dataRow1["cust_complaint_id"]);
                                    complaint.ComplaintGroupName = Db.ToString(dataRow1["customer_complaint_group"]);
                                    complaint.ComplaintName = Db.ToString(dataRow1["customer_complaint"]);
                                    complaint.IsRepeatComplaint = Db.ToString(dataRow1["repeat_compl"]);


                                    // Each 'N' complaint gets exactly one observation, built from
                                    // the same row. Table 4 is not consulted for these rows.
                                    var complaintObservation = new M_JobCardComplaintObservation();
                                    complaintObservation.JobCardComplaintObservationId = Db.ToInteger(dataRow1["jobcard_observation_id"]);
                                    complaintObservation.ActComplaintId = Db.ToInteger(dataRow1["act_complaint_id"]);
                                    complaintObservation.ActComplaint = Db.ToString(dataRow1["actual_complaint"]);
                                    complaintObservation.ObservationId = Db.ToInteger(dataRow1["observation_id"]);
                                    complaintObservation.Observation = Db.ToString(dataRow1["observation"]);
                                    complaintObservation.Remarks = Db.ToString(dataRow1["remarks"]);
                                    complaint.Observations.Add(complaintObservation);

                                    jobcard.Complaints.Add(complaint);
                                }
                            }
                        }
                        // The card is added only after all its child collections have been filled.
                        response.Add(jobcard);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Saves one or more spares sales in a single procedure call, passing every sale header and
        /// every sale line as two table parameters. It returns one response per saved sale, each
        /// with the updated stock of the parts involved. Status goes to output, and the value of
        /// the PrvInvoiceDate column goes to outInvoceDate.
        /// </summary>
        public List<M_GetSparesSalesResponse> SaveSparesSalesNew(M_SaveSparesSales request, ref int output, ref string outInvoceDate)
        {
            List<M_GetSparesSalesResponse> response = null;
            // Header table. The order of the columns here is the order in which the values in each
            // Rows.Add call below are placed.
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[]{ new DataColumn("spares_sale_id",typeof(int)),
                new DataColumn("invoice_id",typeof(int)),
                new DataColumn("invoice_category",typeof(int)),
                new DataColumn("invoice_pay_type",typeof(int)),
                new DataColumn("is_invoice_performa",typeof(string)),
                new DataColumn("invoice_date",typeof(DateTime)),
                new DataColumn("chasis_no",typeof(string)),
                new DataColumn("remarks",typeof(string)),
                new DataColumn("customer_id",typeof(int)),
                new DataColumn("misc_is_discount",typeof(string)),
                new DataColumn("misc_desc",typeof(string)),
                new DataColumn("misc_is_fixed",typeof(string)),
                new DataColumn("misc_entered",typeof(decimal)),
                new DataColumn("misc_calculated",typeof(decimal)),
                new DataColumn("total_items",typeof(int)),
                new DataColumn("total_qty",typeof(int)),
                new DataColumn("grand_total",typeof(decimal)),
                new DataColumn("jobcard_id",typeof(int)),
                new DataColumn("to_dealer_id",typeof(int)),
                new DataColumn("to_branch_id",typeof(int)),
                new DataColumn("margin_percent",typeof(decimal)),
                new DataColumn("margin_amount",typeof(decimal)),
                new DataColumn("is_foc",typeof(string))

            });
            // Line table. The spares_sale_id column links each line to its header row in the first
            // table.
            DataTable dtSpares = new DataTable();
            dtSpares.Columns.AddRange(new DataColumn[] { new DataColumn("spares_sale_id", typeof(int)),
                new DataColumn("invoice_id",typeof(int)),
                new DataColumn("spare_part_id",typeof(int)),
                new DataColumn("part_no",typeof(string)),
                new DataColumn("part_descsription",typeof(string)),
                new DataColumn("selling_price",typeof(decimal)),
                new DataColumn("mrp",typeof(decimal)),
                new DataColumn("is_local",typeof(string)),
                new DataColumn("is_fixed",typeof(string)),
                new DataColumn("disc_entered",typeof(decimal)),
                new DataColumn("disc_calculated",typeof(decimal)),
                new DataColumn("qty",typeof(int)),
                new DataColumn("ex_mrp",typeof(decimal))
            });
            int id = 0;
            foreach (var sale in request.SparesSales)
            {
                id++;
                foreach (var part in sale.Spares)
                {
                    // Values are positional and must follow the column order of dtSpares. The
                    // description column is sent as an empty string.
                    dtSpares.Rows.Add(id, sale.SpareInvoiceId, part.SparePartId, part.PartNo, "", part.SellingPrice,
                        part.MRP, part.IsLocal, (!string.IsNullOrEmpty(part.IsPercent) ? (part.IsPercent.ToLower() == "y"? "N": "Y" ):"" ),part.DiscEntered, part.DiscCalculated,
                        part.QTY, part.ExMRP);
                }
                // The header row is added after its lines but carries the same id. MiscIsPercent
                // is inverted into misc_is_fixed in the same way as the line discount flag.
                dt.Rows.Add(id, sale.SpareInvoiceId, sale.InvoiceCategoryId, sale.InvoicePayTypeId, sale.IsInvoicePerforma, sale.InvoiceDate, sale.ChasisNo,
                     sale.Remarks, sale.CustomerId, sale.MiscIsDiscount, sale.MiscDesc, (!string.IsNullOrEmpty(sale.MiscIsPercent) ? ( sale.MiscIsPercent.ToLower() =="y"? "N": "Y") : ""),
                    sale.MiscEntered, sale.MiscCalculated, sale.TotalItems, sale.TotalQty, sale.GrandTotal, sale.JobcardId, sale.ToDealerId, sale.ToBranchId, sale.MarginPercent, sale.MarginAmount,sale.IsFOC);
            }
            DbParam[] param = new DbParam[]{
               new DbParam("@user_id",request.UserId,SqlDbType.Int),
               new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
               new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
               new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
               new DbParam("@spares_sales",dt,SqlDbType.Structured),
               new DbParam("@spares",dtSpares,SqlDbType.Structured)
            };
            DataSet dataSet = Db.GetDataSet("usp_api_save_spares_sales_get_new", param);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Convert.ToInt32 throws InvalidCastException if result is DBNull.
                // Convert.ToString turns a DBNull PrvInvoiceDate into an empty string.
                output = Convert.ToInt32(dataSet.Tables[0].Rows[0]["result"]);
                outInvoceDate = Convert.ToString(dataSet.Tables[0].Rows[0]["PrvInvoiceDate"]);
                // Output and the date are set even when no sale rows follow. In that case the
                // method returns null.
                if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
                {
                    response = new List<M_GetSparesSalesResponse>();
                    foreach (DataRow dataRow in dataSet.Tables[1].Rows)
                    {
                        var saleResponse = new M_GetSparesSalesResponse();
                        saleResponse.SaleId = Db.ToInteger(dataRow["sale_id"]);
                        saleResponse.TransferId = Db.ToInteger(dataRow["transfer_id"]);
                        saleResponse.InvoiceCategoryId = Db.ToInteger(dataRow["invoice_category_id"]);
                        saleResponse.InvoiceTypeId = Db.ToInteger(dataRow["invoice_type_id"]);
                        saleResponse.CustomerId = Db.ToInteger(dataRow["customer_id"]);
                        saleResponse.CustomerName = Db.ToString(dataRow["customer_name"]);
                        saleResponse.InvoiceNo = Db.ToString(dataRow["invoice_no"]);
                        saleResponse.InvoiceDate = Db.ToString(dataRow["invoice_date"]);
                        saleResponse.InvoiceAmount = Db.ToDecimal(dataRow["invoice_amount"]);
                        // InvoiceAmount and GrandTotal both come from invoice_amount, so the two
                        // properties always hold the same value.
                        saleResponse.GrandTotal = Db.ToDecimal(dataRow["invoice_amount"]);
                        saleResponse.IsPerforma = Db.ToString(dataRow["is_performa"]);
                        saleResponse.Message = Db.ToString(dataRow["message"]);
                        saleResponse.Status = Db.ToInteger(dataRow["status"]);
                        // Stock rows are looked up only for a positive SaleId. A response with id
                        // zero or less gets no PartsStock entries from this result.
                        if (saleResponse.SaleId > 0)
                        {
                            // Table 2 rows are matched by sale_invoice_id, and each one gives a
                            // part id (material_id) and its stock figure.
                            DataRow[] dataRows = dataSet.Tables[2].Select("sale_invoice_id=" + saleResponse.SaleId);
                            if (dataRows != null && dataRows.Any())
                            {
                                foreach (DataRow stockRow in dataRows)
                                {
                                    var stock = new M_PartStock();
                                    stock.PartId = Db.ToInteger(stockRow["material_id"]);
                                    stock.Stock = Db.ToInteger(stockRow["stock"]);
                                    saleResponse.PartsStock.Add(stock);
                                }
                            }
                        }
                        response.Add(saleResponse);
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Lists stock transfers with their part lines, filtered by transfer type, a search field
        /// and text, a date range and an in-transit flag. The status goes through output. As in the
        /// job card search, the result column and the transfer rows share table 0, and the list
        /// stays null unless result is positive.
        /// </summary>
        public List<M_Stock_Transfer> GetStockTransfersNew(M_Stock_Transfer_Request request, ref int output)
        {
            List<M_Stock_Transfer> response = null;
            DbParam[] param = new DbParam[]
                {
                    new DbParam("@user_id",request.UserId,SqlDbType.Int),
                    new DbParam("@branch_id",request.BranchId,SqlDbType.Int),
                    new DbParam("@dealer_id",request.DealerId,SqlDbType.Int),
                    new DbParam("@company_id",request.CompanyId,SqlDbType.Int),
                    new DbParam("@transfer_type_id",request.TransferTypeId,SqlDbType.Int),
                    new DbParam("@search_by",request.SearchBy,SqlDbType.VarChar),
                    new DbParam("@search",request.Search,SqlDbType.VarChar),
                    new DbParam("@from_date",request.FromDate,SqlDbType.DateTime),
                    new DbParam("@to_date",request.ToDate,SqlDbType.DateTime),
                    new DbParam("@intransit",request.intransit,SqlDbType.VarChar)
                   
                };
            DataSet dataSet = Db.GetDataSet("usp_api_spare_stock_transfers_get_new", param);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Output is left unchanged when table 0 is empty, and no list is built when result
                // is zero or less.
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    response = new List<M_Stock_Transfer>();
                    // Every row of table 0, including the one that supplied result, becomes a
                    // transfer.
                    foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                    {
                        var stock = new M_Stock_Transfer();
                        stock.TransferId = Db.ToInteger(dataRow["transfer_id"]);
                        stock.ToName = Db.ToString(dataRow["to_name"]);
                        stock.ToLocation = Db.ToString(dataRow["to_location"]);
                        stock.ToCode = Db.ToString(dataRow["to_code"]);
                        stock.ToMobile = Db.ToString(dataRow["to_mobile"]);
                        stock.ToGSTNo = Db.ToString(dataRow["to_gst"]);
                        stock.InvoiceId = Db.ToInteger(dataRow["invoice_id"]);
                        stock.InvoiceNo = Db.ToString(dataRow["invoice_no"]);
                        stock.InvoiceDate = Db.ToString(dataRow["invoice_date"]);
                        stock.InvoiceType = Db.ToString(dataRow["invoice_type"]);
                        stock.InvoiceQty = Db.ToInteger(dataRow["total_qty"]);
                        stock.InvoiceAmount = Db.ToDecimal(dataRow["invoice_amount"]);
                        stock.MarginAmount = Db.ToDecimal(dataRow["margin_amount"]);
                        stock.Intransit = Db.ToString(dataRow["Intransit"]);
                        // Part lines are matched on the invoice id, not on transfer_id, so
                        // transfers that share an invoice id receive the same lines.
                        DataRow[] parts = dataSet.Tables[1].Select("sale_invoice_id = " + stock.InvoiceId);
                        if (parts != null && parts.Any())
                        {
                            foreach (DataRow memberRow in parts)
                            {
                                var part = new M_Stock_Transfer_Part();
                                part.PartId = Db.ToInteger(memberRow["material_id"]);
                                part.PartNo = Db.ToString(memberRow["material_code"]);
                                part.PartDesc = Db.ToString(memberRow["material_name"]);
                                part.HSN = Db.ToString(memberRow["hsn_code"]);
                                part.Qty = Db.ToInteger(memberRow["qty"]);
                                part.MRP_NDP = Db.ToDecimal(memberRow["mrp_ndp"]);
                                part.SellPrice = Db.ToDecimal(memberRow["sell_price"]);
                                part.TaxPercent = Db.ToDecimal(memberRow["tax_percent"]);
                                part.TaxAmount = Db.ToDecimal(memberRow["tax_amount"]);
                                part.Discount = Db.ToDecimal(memberRow["discount"]);
                                // NetAmount is taken from the line_net_amount column as returned.
                                part.NetAmount = Db.ToDecimal(memberRow["line_net_amount"]);
                                stock.Parts.Add(part);
                            }
                        }
                        response.Add(stock);
                    }
                }
            }
            return response;
        }
    }
}
