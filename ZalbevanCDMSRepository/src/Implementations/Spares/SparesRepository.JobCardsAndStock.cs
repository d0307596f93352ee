/*
 * Maps spare-sales, jobcard and quick-stock requests onto stored procedures and turns the returned
 * DataSet back into business models. Each method builds a DbParam array that starts with the same
 * user, branch, dealer and company scope, calls Db.GetDataSet with one procedure name, and reads
 * data only when the first table has at least one row. Status codes and messages come back through
 * ref parameters, which keep the caller's incoming value when no row is returned. SearchJobcard
 * and GetQuickStockSpares attach child tables to parent rows with DataTable.Select filters on the
 * parent id, so their procedures must return the tables in a fixed order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Service;
using Zalbevan.CDMS.BusinessModel.Spares;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.Spares;

namespace Zalbevan.CDMS.Repository.Implementations.Spares
{
    public partial class SparesRepository : ISparesRepository
    {
        #region Spare Sales
        /// <summary>
        /// Calls usp_api_delete_spare_order with request.SpareOrderId inside the caller's user,
        /// branch, dealer and company scope. The first row's result column is returned, and its
        /// order_no column is written to order_no. When the procedure returns no table or no row,
        /// the method returns 0 and order_no keeps whatever the caller passed in.
        /// </summary>
        public int DeleteSpareOrder(M_Delete_Spare_Order request, ref string order_no)
        {
            int result = 0;
            #region parameters
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@spare_order_id", request.SpareOrderId, SqlDbType.Int),
            };
            #endregion
            DataSet dsData = Db.GetDataSet("usp_api_delete_spare_order", parameters);
            // Only row 0 of table 0 is read here, so any further rows or tables from the procedure
            // are ignored.
            if (dsData != null && dsData.Tables.Count > 0 && dsData.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(dsData.Tables[0].Rows[0]["result"]);
                order_no = Db.ToString(dsData.Tables[0].Rows[0]["order_no"]);
            }
            return result;
        }

        /// <summary>
        /// Reverses the pairing used by the other methods: the first row's stock column is the
        /// return value and its result column goes to the ref output. With no row, 0 is returned
        /// and output is left as passed in, so a caller that checks only the return value sees a
        /// stock of 0.
        /// </summary>
        public int GetPartStock(M_GetPartStock request, ref int output)
        {
            int result = 0;
            #region parameters
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@part_id", request.PartId, SqlDbType.Int),
            };
            #endregion
            // The part is identified only by request.PartId, sent as an Int parameter alongside
            // the usual scope ids.
            DataSet dsData = Db.GetDataSet("usp_api_part_stock_get", parameters);
            if (dsData != null && dsData.Tables.Count > 0 && dsData.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(dsData.Tables[0].Rows[0]["result"]);
                result = Db.ToInteger(dsData.Tables[0].Rows[0]["stock"]);
            }
            return result;
        }

        /// <summary>
        /// Returns null, not an empty list, when the procedure gives no row or the first row's
        /// result column is 0 or less. Otherwise every row of the first table, including the one
        /// the status came from, becomes one M_Get_Spare_Customer.
        /// </summary>
        public List<M_Get_Spare_Customer> SearchCustomer(M_Search_Spare_Customer request, ref int output)
        {
            List<M_Get_Spare_Customer> result = null;
            #region parameters
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@search", request.Search, SqlDbType.VarChar),
            };
            #endregion
            // The search text goes as a single VarChar, and what it is matched against is decided
            // by the procedure.
            DataSet dsData = Db.GetDataSet("usp_api_search_customer", parameters);
            if (dsData != null && dsData.Tables.Count > 0 && dsData.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(dsData.Tables[0].Rows[0]["result"]);
                // A non-positive status means no list. For example, output 0 leaves result null
                // even if the table has rows.
                if (output > 0)
                {
                    result = new List<M_Get_Spare_Customer>();
                    // Each row carries both the id and the display text for customer type,
                    // loyalty, state, district, tehsil and village, so the caller gets both
                    // without another lookup.
                    foreach (DataRow drow in dsData.Tables[0].Rows)
                    {
                        M_Get_Spare_Customer customer = new M_Get_Spare_Customer();
                        customer.CustomerId = Db.ToInteger(drow["mst_customer_id"]);
                        customer.CustomerName = Db.ToString(drow["customer_name"]);
                        customer.FatherName = Db.ToString(drow["father_name"]);
                        customer.Phone = Db.ToString(drow["mob_number"]);
                        customer.CustomerTypeId = Db.ToInteger(drow["customer_type_id"]);
                        customer.CustomerType = Db.ToString(drow["customer_type"]);
                        customer.CustomerLoyaltyId = Db.ToInteger(drow["customer_loyalty_id"]);
                        customer.CustomerLoyalty = Db.ToString(drow["customer_loyalty"]);
                        customer.StateId = Db.ToInteger(drow["mst_state_id"]);
                        customer.State = Db.ToString(drow["state"]);
                        customer.DistrictId = Db.ToInteger(drow["mst_district_id"]);
                        customer.District = Db.ToString(drow["district"]);
                        customer.TehsilId = Db.ToInteger(drow["mst_tehsil_id"]);
                        customer.Tehsil = Db.ToString(drow["tehsil"]);
                        customer.VillageId = Db.ToInteger(drow["mst_village_id"]);
                        customer.Village = Db.ToString(drow["village"]);
                        customer.SaleText = Db.ToString(drow["sale_text"]);
                        customer.GSTINNumber = Db.ToString(drow["GSTINNumber"]);
                        // sale_amount is read as a decimal and stored as the string returned by
                        // Common.Common.FormatAmountWithCommaNoDecimal, so the model holds display
                        // text rather than a number.
                        customer.SaleAmount = Common.Common.FormatAmountWithCommaNoDecimal(Db.ToDecimal(drow["sale_amount"]));
                        result.Add(customer);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sends the customer's name, father's name, phone, address ids, type, loyalty and GSTIN to
        /// usp_api_save_spare_customer, together with request.CustomerId. The first row's result
        /// column is returned and its message column is written to message. With no row, the method
        /// returns 0 and message keeps its incoming value.
        /// </summary>
        public int SaveCustomer(M_Save_Spare_Customer_Request request, ref string message)
        {
            int result = 0;
            #region parameters
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@customer_id", request.CustomerId, SqlDbType.Int),
                new DbParam("@customer_name", request.CustomerName, SqlDbType.VarChar),
                new DbParam("@father_name", request.FatherName, SqlDbType.VarChar),
                new DbParam("@mobile_no", request.PhoneNumber, SqlDbType.VarChar),
                new DbParam("@state_id", request.StateId, SqlDbType.Int),
                new DbParam("@district_id", request.DistrictId, SqlDbType.Int),
                new DbParam("@tehsil_id", request.TehsilId, SqlDbType.Int),
                new DbParam("@village_id", request.VillageId, SqlDbType.Int),
                new DbParam("@customer_type_id", request.CustomerTypeId, SqlDbType.Int),
                new DbParam("@loyalty_id", request.LoyaltyId, SqlDbType.Int),
                new DbParam("@GstIn", request.GSTINNumber, SqlDbType.VarChar),
            };
            #endregion
            DataSet dsData = Db.GetDataSet("usp_api_save_spare_customer", parameters);
            if (dsData != null && dsData.Tables.Count > 0 && dsData.Tables[0].Rows.Count > 0)
            {
                result = Db.ToInteger(dsData.Tables[0].Rows[0]["result"]);
                message = Db.ToString(dsData.Tables[0].Rows[0]["message"]);
            }
            return result;
        }
        #endregion

        #region From Service
        /// <summary>
        /// Builds jobcards from the tables returned by usp_api_search_jobcard. Table 0 holds one
        /// row per jobcard, table 1 its parts, table 2 its jobs, table 3 its complaints, table 4
        /// observations per complaint and table 5 complaint images. Children are attached by
        /// filtering each table on jobcard_id, and for tables 4 and 5 also on jobcard_complaint_id.
        /// The list is null when there is no row or the first row's result is 0 or less.
        /// </summary>
        public List<M_Spare_Jobcard> SearchJobcard(M_Search_Jobcard_Request request, ref int output)
        {
            List<M_Spare_Jobcard> result = null;
            #region parameters
            // The from and to dates and the is_warranty flag go through as VarChar text exactly as
            // they appear in the request, while warranty_type is sent as an Int.
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@search_by", request.SearchBy, SqlDbType.VarChar),
                new DbParam("@search", request.Search, SqlDbType.VarChar),
                new DbParam("@is_warranty", request.IsWarranty, SqlDbType.VarChar),
                new DbParam("@warranty_type", request.WarrantyType, SqlDbType.Int),
                new DbParam("@from_date", request.from_date, SqlDbType.VarChar),
                new DbParam("@to_date", request.to_date, SqlDbType.VarChar)
            };
            #endregion
            DataSet dsData = Db.GetDataSet("usp_api_search_jobcard", parameters);
            if (dsData != null && dsData.Tables.Count > 0 && dsData.Tables[0].Rows.Count > 0)
            {
                // The status is taken from the first jobcard row, and the result values on later
                // rows are not checked.
                output = Db.ToInteger(dsData.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    // Shared by every image loop below. It holds the last image name read and is
                    // overwritten on each image row before it is tested.
                    string fileName = string.Empty;
                    // Jobs, complaints, observations and images are read only when the DataSet has
                    // more than two tables. With two tables, jobcards carry parts only. When the
                    // flag is set, the code goes on to read tables 2 through 5.
                    int jobcardComplainExists = dsData.Tables.Count > 2 ? 1 : 0;

                    result = new List<M_Spare_Jobcard>();
                    // Each row of table 0, including the one the status was read from, becomes a
                    // jobcard.
                    foreach (DataRow drow in dsData.Tables[0].Rows)
                    {
                        M_Spare_Jobcard jobcard = new M_Spare_Jobcard();
                        jobcard.JobcardId = Db.ToInteger(drow["srv_jobcard_id"]);
                        jobcard.JobcardNo = Db.ToString(drow["jobcard_no"]);
                        jobcard.CustomerName = Db.ToString(drow["customer_name"]);
                        jobcard.ChasisNo = Db.ToString(drow["chasis_no"]);
                        jobcard.Model = Db.ToString(drow["model"]);
                        jobcard.MobileNo = Db.ToString(drow["mob_number"]);
                        jobcard.JobcardDate = Db.ToString(drow["jobcard_date"]);
                        jobcard.AWDDDate = Db.ToString(drow["awdd_date"]);
                        jobcard.CustomerDistrict = Db.ToString(drow["customer_district"]);
                        jobcard.CustomerVillage = Db.ToString(drow["customer_village"]);
                        jobcard.FailureOperationId = Db.ToInteger(drow["failure_operation_id"]);
                        jobcard.FailureDate = Db.ToString(drow["failure_date"]);
                        jobcard.FailureHours = Db.ToInteger(drow["failure_hours"]);
                        jobcard.HoursDriven = Db.ToInteger(drow["hours_driven"]);
                        jobcard.ServiceTypeId = Db.ToInteger(drow["service_type_id"]);
                        jobcard.ServiceSubTypeId = Db.ToInteger(drow["service_subtype_id"]);
                        jobcard.DefectType = Db.ToInteger(drow["defect_type"]);
                        // These three flags are read with Db.ToBoolean, while the flags on jobs
                        // and complaints further down are kept as strings.
                        jobcard.isvalidChasisNo = Db.ToBoolean(drow["isvalidChasisNo"]);
                        jobcard.JobcardCloseDate = Db.ToString(drow["jobcard_close_date"]);
                        jobcard.isClaimAllowed = Db.ToBoolean(drow["isClaimAllowed"]);
                        jobcard.isPDIJobCard = Db.ToBoolean(drow["isPDIJobCard"]);

                        //for spares
                        DataRow[] dtrow = dsData.Tables[1].Select("jobcard_id = " + jobcard.JobcardId);
                        // Table 1 is filtered with an expression built from the integer jobcard
                        // id, for example "jobcard_id = 42", so parts land only under the matching
                        // jobcard. Parts are read whether or not the complaint tables exist.
                        if (dtrow != null && dtrow.Any())
                        {
                            foreach (DataRow row in dtrow)
                            {
                                M_Spare_Jobcard_Part spare = new M_Spare_Jobcard_Part();
                                spare.JobcardPartId = Db.ToInteger(row["srv_jobcard_part_dtl_id"]);
                                spare.SparePartId = Db.ToInteger(row["part_id"]);
                                spare.SupplierName = Db.ToString(row["supplier_name"]);
                                spare.PartNo = Db.ToString(row["part_no"]);
                                spare.PartDescription = Db.ToString(row["part_description"]);
                                spare.Qty = Db.ToInteger(row["qty"]);
                                spare.MRP = Db.ToDecimal(row["mrp"]);
                                spare.SellPrice = Db.ToDecimal(row["sell_price"]);
                                spare.HSNCode = Db.ToString(row["hsn_code"]);
                                spare.TaxPercent = Db.ToDecimal(row["tax_percent"]);
                                spare.BinNo = Db.ToString(row["bin_no"]);
                                spare.BinLocation = Db.ToString(row["bin_location"]);
                                // stock_units supplies the part's stock next to the jobcard
                                // quantity, and total_amount fills InvoiceAmount.
                                spare.Stock = Db.ToInteger(row["stock_units"]);
                                spare.InvoiceAmount = Db.ToDecimal(row["total_amount"]);
                                jobcard.Spares.Add(spare);
                            }
                        }
                        //For Jobs                        
                        if (jobcardComplainExists == 1)
                        {
                            // Jobs come from table 2 with the same jobcard_id filter. Each job
                            // keeps its own rate and bill-to next to the default_rate and
                            // default_bill_to columns.
                            DataRow[] drows = dsData.Tables[2].Select("jobcard_id = " + jobcard.JobcardId);
                            if (drows != null && drows.Any())
                            {
                                foreach (DataRow drow2 in drows)
                                {
                                    M_Spare_Jobcard_Job job = new M_Spare_Jobcard_Job();
                                    job.JobId = Db.ToInteger(drow2["srv_jobcard_job_dtl_id"]);
                                    job.OperationCodeId = Db.ToInteger(drow2["operation_code_id"]);
                                    job.JobDescriptionId = Db.ToInteger(drow2["job_description_id"]);
                                    job.Units = Db.ToDecimal(drow2["units"]);
                                    job.JobRate = Db.ToDecimal(drow2["job_rate"]);
                                    // is_fixed and is_fixed_rate are kept as the text the
                                    // procedure returns, not converted to booleans.
                                    job.IsFixed = Db.ToString(drow2["is_fixed"]);
                                    job.DiscValue = Db.ToDecimal(drow2["disc_value"]);
                                    job.DiscAmount = Db.ToDecimal(drow2["disc_amount"]);
                                    job.TotalAmount = Db.ToDecimal(drow2["total_amount"]);
                                    job.TaxId = Db.ToInteger(drow2["tax_id"]);
                                    job.TaxAmount = Db.ToDecimal(drow2["tax_amount"]);
                                    job.BillToId = Db.ToInteger(drow2["bill_to"]);
                                    job.TaxPercent = Db.ToDecimal(drow2["tax_percent"]);
                                    job.IsFixedRate = Db.ToString(drow2["is_fixed_rate"]);
                                    job.DefaultRate = Db.ToDecimal(drow2["default_rate"]);                                    
                                    // hours is read as an integer, while units is read as a
                                    // decimal.
                                    job.Hours = Db.ToInteger(drow2["hours"]);
                                    job.SACCode = Db.ToString(drow2["sac_code"]);
                                    job.DefaultBillTo = Db.ToInteger(drow2["default_bill_to"]);
                                    jobcard.Jobs.Add(job);
                                }
                            }                            
                            //For Complaints and Observations
                            DataRow[] dr = dsData.Tables[3].Select(string.Format("jobcard_id={0} AND ISNULL(is_cust_complaint,'')<>'N'", jobcard.JobcardId));
                            // The filter above keeps rows whose is_cust_complaint is anything
                            // other than 'N', and ISNULL makes a null flag count as not 'N'. For
                            // example, flags Y, null and N put the first two rows here and leave
                            // the N row for the second pass. These rows take their names from the
                            // compl_group and compl_description columns.
                            if (dr != null && dr.Any())
                            {
                                foreach (DataRow row in dr)
                                {
                                    M_JobCardComplaint complains = new M_JobCardComplaint();
                                    complains.IsCustomerComplaint = Db.ToString(row["is_cust_complaint"]);
                                    complains.JobCardComplaintId = Db.ToInteger(row["jobcard_complaint_id"]);
                                    complains.ComplaintGroupId = Db.ToInteger(row["complaint_group_id"]);
                                    complains.ComplaintId = Db.ToInteger(row["complaint_id"]);
                                    complains.ComplaintGroupName = Db.ToString(row["compl_group"]);
                                    complains.ComplaintName = Db.ToString(row["compl_description"]);
                                    complains.IsRepeatComplaint = Db.ToString(row["repeat_compl"]);
                                    // Observations for this complaint come from table 4 and are
                                    // matched on both jobcard_id and jobcard_complaint_id, so rows
                                    // for another jobcard with the same complaint id are not
                                    // picked up.
                                    DataRow[] drow2 = dsData.Tables[4].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jobcard.JobcardId, complains.JobCardComplaintId));
                                    if (drow2 != null && drow2.Any())
                                    {
                                        foreach (DataRow row2 in drow2)
                                        {
                                            M_JobCardComplaintObservation observation = new M_JobCardComplaintObservation();
                                            observation.JobCardComplaintObservationId = Db.ToInteger(row2["jobcard_observation_id"]);
                                            observation.ActComplaintId = Db.ToInteger(row2["act_complaint_id"]);
                                            observation.ActComplaint = Db.ToString(row2["actual_complaint"]);
                                            observation.ObservationId = Db.ToInteger(row2["observation_id"]);
                                            observation.Observation = Db.ToString(row2["observation"]);
                                            observation.Remarks = Db.ToString(row2["remarks"]);
                                            complains.Observations.Add(observation);
                                        }
                                    }
                                    // Images come from table 5 with the same two-key filter as the
                                    // observations.
                                    DataRow[] drow3 = dsData.Tables[5].Select(string.Format("jobcard_id={0} AND jobcard_complaint_id={1}", jobcard.JobcardId, complains.JobCardComplaintId));
                                    if (drow3 != null && drow3.Any())
                                    {
                                        foreach (DataRow row3 in drow3)
                                        {
                                            fileName = Db.ToString(row3["image_name"]);
                                            // Rows whose image_name reads as empty add no image,
                                            // so Images can have fewer entries than table 5 has
                                            // rows for the complaint.
                                            if (!string.IsNullOrEmpty(fileName))
                                            {
                                                M_JobcardImage image = new M_JobcardImage();
                                                image.Id = Db.ToInteger(row3["srv_jobcard_file_id"]);
                                                // JobcardCmplGetPath is used as a format string with
                                                // request.CompanyId as {0}, request.DealerId as {1}
                                                // and the file name as {2}. The company and dealer
                                                // therefore come from the request, not from the row.
                                                image.ImageUrl = string.Format(Common.Common.JobcardCmplGetPath, request.CompanyId, request.DealerId, fileName);
                                                complains.Images.Add(image);
                                            }
                                        }
                                    }
                                    // A complaint is added only after its observations and images
                                    // are filled. First-pass complaints therefore come before the
                                    // 'N' rows added in the second pass.
                                    jobcard.Complaints.Add(complains);
                                }
                            }
                            // Second pass over the complaint table: rows with is_cust_complaint
                            // 'N' are read here with the cust_complaint_* columns and one inline
                            // observation per row. The loop above skips them, so each such row
                            // gives one complaint entry on the jobcard.
                            dr = dsData.Tables[3].Select(string.Format("jobcard_id={0} AND is_cust_complaint='N'", jobcard.JobcardId));
                            if (dr != null && dr.Any())
                            {
                                foreach (DataRow row in dr)
                                {
                                    // These rows get no images, and their single observation is
                                    // built from table 3's own columns instead of from table 4.
                                    M_JobCardComplaint compl = new M_JobCardComplaint();
                                    compl.IsCustomerComplaint = Db.ToString(row["is_cust_complaint"]);
                                    compl.JobCardComplaintId = Db.ToInteger(row["jobcard_complaint_id"]);
                                    // Group and complaint ids and names come from the
                                    // cust_complaint_* and customer_complaint* columns, not the
                                    // compl_* columns used in the first pass.
                                    compl.ComplaintGroupId = Db.ToInteger(row["cust_complaint_group_id"]);
                                    compl.ComplaintId = Db.ToInteger(row["cust_complaint_id"]);
                                    compl.ComplaintGroupName = Db.ToString(row["customer_complaint_group"]);
                                    compl.ComplaintName = Db.ToString(row["customer_complaint"]);
                                    compl.IsRepeatComplaint = Db.ToString(row["repeat_compl"]);

                                    M_JobCardComplaintObservation observation = new M_JobCardComplaintObservation();
                                    observation.JobCardComplaintObservationId = Db.ToInteger(row["jobcard_observation_id"]);
                                    observation.ActComplaintId = Db.ToInteger(row["act_complaint_id"]);
                                    observation.ActComplaint = Db.ToString(row["actual_complaint"]);
                                    observation.ObservationId = Db.ToInteger(row["observation_id"]);
                                    observation.Observation = Db.ToString(row["observation"]);
                                    observation.Remarks = Db.ToString(row["remarks"]);
                                    compl.Observations.Add(observation);
                                    jobcard.Complaints.Add(compl);
                                }
                            }
                        }
                        // A jobcard is added even when it has no parts, jobs or complaints.
                        result.Add(jobcard);
                    }
                }
            }
            return result;
        }
        #endregion

        #region Quick Stock
        /// <summary>
        /// Returns one entry per part in table 0 of usp_api_get_quick_stock_spares. Each entry
        /// carries its stock split from table 1, its GRNs from table 2 and its issues from table 3,
        /// all matched on material_id against the part's mst_material_id. Null is returned when
        /// there is no row or the first row's result column is 0 or less. output keeps its incoming
        /// value when no row comes back.
        /// </summary>
        public List<M_Quick_Stock_Spare> GetQuickStockSpares(M_Quick_Stock_Spares_Request request, ref int output)
        {
            List<M_Quick_Stock_Spare> result = null;
            #region parameters
            // request.SupplyTypeId is sent under the parameter name @supply_line_id.
            DbParam[] parameters = new DbParam[]
            {
                new DbParam("@user_id", request.UserId, SqlDbType.Int),
                new DbParam("@branch_id", request.BranchId, SqlDbType.Int),
                new DbParam("@dealer_id", request.DealerId, SqlDbType.Int),
                new DbParam("@company_id", request.CompanyId, SqlDbType.Int),
                new DbParam("@supply_line_id", request.SupplyTypeId, SqlDbType.Int),
                new DbParam("@search", request.Search, SqlDbType.VarChar),
            };
            #endregion
            // Table 0 must come first, because its first row gives the status and every one of its
            // rows gives a part.
            DataSet dsData = Db.GetDataSet("usp_api_get_quick_stock_spares", parameters);
            if (dsData != null && dsData.Tables.Count > 0 && dsData.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(dsData.Tables[0].Rows[0]["result"]);
                if (output > 0)
                {
                    result = new List<M_Quick_Stock_Spare>();
                    foreach (DataRow row in dsData.Tables[0].Rows)
                    {
                        M_Quick_Stock_Spare spare = new M_Quick_Stock_Spare();
                        // SparePartId is the key for the three child-table filters below, so it
                        // has to be read before them.
                        spare.SparePartId = Db.ToInteger(row["mst_material_id"]);
                        spare.PartNo = Db.ToString(row["part_no"]);
                        spare.PartDescription = Db.ToString(row["part_description"]);
                        spare.MRP = Db.ToDecimal(row["mrp"]);
                        spare.SellingPrice = Db.ToDecimal(row["selling_price"]);
                        spare.NDP = Db.ToDecimal(row["ndp"]);
                        // Showroom, branch and total stock each come from their own columns.
                        // Nothing here adds them up, so TotalStock is whatever the procedure
                        // sends.
                        spare.ShowroomStock = Db.ToInteger(row["showroom_stock"]);
                        spare.BranchStock = Db.ToInteger(row["branch_stock"]);
                        spare.ShowroomStock = Db.ToInteger(row["showroom_stock"]);
                        spare.TotalStock = Db.ToInteger(row["total_stock"]);
                        spare.BinNo = Db.ToString(row["bin_no"]);
                        spare.BinLocation = Db.ToString(row["bin_location"]);
                        spare.AltPartNo = Db.ToString(row["alt_part_no"]);
                        spare.LastEffectDate = Db.ToString(row["last_effect_date"]);
                        spare.MinStockQty = Db.ToInteger(row["min_stock_qty"]);
                        // NdpAndTax is stored as sent and is not computed here from NDP and
                        // TaxPercent. Partintransit is read as a decimal, unlike the integer stock
                        // columns.
                        spare.NdpAndTax = Db.ToDecimal(row["NdpAndTax"]);
                        spare.TaxPercent = Db.ToDecimal(row["tax_percent"]);
                        spare.Partintransit = Db.ToDecimal(row["Partintransit"]);
                        spare.HsnCode = Db.ToString(row["hsn_code"]);

                        //For Stock Splitup
                        DataRow[] dtRow = dsData.Tables[1].Select("material_id = " + spare.SparePartId);
                        // An expression such as "material_id = 1501" picks the split rows. A part
                        // with no matching rows adds nothing to SpareSplit.
                        if (dtRow != null && dtRow.Any())
                        {
                            foreach (DataRow drow in dtRow)
                            {
                                M_Spare_Split splitup = new M_Spare_Split();
                                splitup.IsShowroom = Db.ToString(drow["is_showroom"]);
                                splitup.BranchName = Db.ToString(drow["branch_name"]);
                                splitup.Stock = Db.ToInteger(drow["stock"]);
                                splitup.District = Db.ToString(drow["district"]);
                                splitup.City = Db.ToString(drow["city"]);
                                spare.SpareSplit.Add(splitup);
                            }
                        }
                        //For Recent GRNs
                        DataRow[] drows = dsData.Tables[2].Select("material_id = " + spare.SparePartId);
                        // GRN rows keep grn_qty and balance_qty side by side. For example, 10 and
                        // 4 are stored as 10 and 4, with no subtraction done here.
                        if (drows != null && drows.Any())
                        {
                            foreach (DataRow drow in drows)
                            {
                                M_Spare_GRN grn = new M_Spare_GRN();
                                grn.GRNType = Db.ToString(drow["grn_type"]);
                                grn.GRNNo = Db.ToString(drow["grn_no"]);
                                grn.GRNDate = Db.ToString(drow["grn_date"]);
                                grn.GRNQty = Db.ToInteger(drow["grn_qty"]);
                                grn.BalQty = Db.ToInteger(drow["balance_qty"]);
                                grn.SellPrice = Db.ToDecimal(drow["sell_price"]);
                                spare.GRNList.Add(grn);
                            }
                        }
                        //For Recent Issues
                        DataRow[] rows = dsData.Tables[3].Select("material_id = " + spare.SparePartId);
                        // Issue rows are matched on the same material_id key and carry only
                        // invoice number, date, type and quantity.
                        if (rows != null && rows.Any())
                        {
                            foreach (DataRow drow in rows)
                            {
                                M_Spare_Issue issue = new M_Spare_Issue();
                                issue.InvoiceNo = Db.ToString(drow["invoice_no"]);
                                issue.InvoiceDate = Db.ToString(drow["invoice_date"]);
                                issue.InvoiceType = Db.ToString(drow["invoice_type"]);
                                issue.InvoiceQty = Db.ToInteger(drow["invoice_qty"]);
                                spare.IssueList.Add(issue);
                            }
                        }
                        // Each part is added only after its split, GRN and issue lists are filled.
                        result.Add(spare);
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
