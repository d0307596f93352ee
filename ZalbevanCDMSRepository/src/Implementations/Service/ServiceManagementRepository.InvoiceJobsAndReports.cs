/*
 * Saves jobcard jobs at invoice time, deletes invoice jobs, reads several service and dealer
 * reports, and fetches or saves tractor receiving details. Every method packs its inputs into an
 * array of DbParam values, makes one Db.GetDataSet call with a procedure name, and maps columns
 * from the returned tables into business models. The methods read no shared fields other than the
 * Db member and Common.Common constants, so they can be called in any order. Before reading any
 * columns, each method checks for a non-null data set with rows in table 0. If that check fails,
 * the method returns an empty model, an empty list, null or 0, depending on the method. Extra
 * results go back through ref parameters: a result code, a detail number or a dealer code.
 */
using System;
using System.Collections.Generic;
using Zalbevan.CDMS.Common;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Zalbevan.CDMS.Repository.Implementations.Service
{
    public partial class ServiceManagementRepository : Contracts.Service.IServiceManagementRepository
    {
        /// <summary>
        /// Sends every job of every request entry to the save procedure in one table-valued
        /// parameter. It then reads back the saved jobs (table 0), their OE details (table 1) and
        /// the sublets (table 2). The user, branch, dealer, jobcard and company parameters come
        /// only from request[0], so the list must hold at least one entry. The returned list holds
        /// one combined M_GetJobsAndSublets when table 0 has rows, and is empty otherwise. output
        /// is set to 1 only in that case and keeps the caller's value otherwise.
        /// </summary>
        public List<BusinessModel.Service.M_GetJobsAndSublets> SaveJobcardJobsAtInvoiceNew(List<BusinessModel.Service.M_SaveJobcardStage2> request, ref int output)
        {
            List<BusinessModel.Service.M_GetJobsAndSublets> lstJobsAndSublets = new List<BusinessModel.Service.M_GetJobsAndSublets>();
            BusinessModel.Service.M_GetJobsAndSublets objJobsAndSublets = new BusinessModel.Service.M_GetJobsAndSublets();
            DataTable tblJobs = new DataTable();

            // Rows are added by position below, so this column order must match the table type
            // behind @tbl_jobcard_close_job. The complaint id and batch id columns are filled with
            // 0 for every row.
            tblJobs.Columns.AddRange(new[] {
                new DataColumn("jobcard_id", typeof(Int32)),
                new DataColumn("operation_code_id", typeof(Int32)),
                new DataColumn("job_description_id", typeof(Int32)),
                new DataColumn("sublet", typeof(string)),
                new DataColumn("sublet_id", typeof(Int32)),
                new DataColumn("oe_related", typeof(string)),
                new DataColumn("oe_item_type_id", typeof(Int32)),
                new DataColumn("oe_make_id", typeof(Int32)),
                new DataColumn("oe_description", typeof(string)),
                new DataColumn("oe_serialno", typeof(string)),
                new DataColumn("jobcard_complaint_id", typeof(Int32)),
                new DataColumn("batchId", typeof(Int32))

            });
            DateTime.TryParseExact(Common.Common.MinDate, Common.Common.FullDateIndia, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out var Invalid);
          
            // Entries whose Jobs is null or empty add no rows. For example, two entries with 3 and
            // 0 jobs yield 3 rows, each tagged with its own entry's JobcardId.
            foreach (var dtlsRequest in request)
            {
                if (dtlsRequest.Jobs != null && dtlsRequest.Jobs.ToList().Count() > 0)
                {
                    foreach (var dtls in dtlsRequest.Jobs)
                    {
                        // The twelve values line up with the twelve declared columns. Reordering
                        // either side shifts data into the wrong column without any error.
                        tblJobs.Rows.Add(dtlsRequest.JobcardId, dtls.OperationCodeId, dtls.JobDescriptionId, dtls.Sublet, dtls.SubletId, dtls.OERelated, dtls.OEItemTypeId, dtls.OEMakeId, dtls.OEDescription, dtls.OESerialNo, 0, 0);
                    }
                }
            }

            DbParam[] dbParams = new DbParam[8];
            dbParams[0] = new DbParam("@user_id", request[0].UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request[0].BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request[0].DealerId, SqlDbType.Int);
            // @batch_id and @jobcard_complaint_new_id are passed as 0; the job data travels only
            // in the structured table.
            dbParams[3] = new DbParam("@batch_id", 0, SqlDbType.Int);
            dbParams[4] = new DbParam("@jobcard_id", request[0].JobcardId, SqlDbType.Int);
            dbParams[5] = new DbParam("@company_id", request[0].CompanyId, SqlDbType.Int);
            dbParams[6] = new DbParam("@jobcard_complaint_new_id", 0, SqlDbType.Int);
            dbParams[7] = new DbParam("@tbl_jobcard_close_job", tblJobs, SqlDbType.Structured);
            DataSet dataSet = Db.GetDataSet("[usp_api_service_save_jobcard_jobs_complaint_at_invoice_new]", dbParams);
            // objRepsonse is only a staging container. Jobs and sublets are gathered in its lists
            // and then copied into objJobsAndSublets.
            var objRepsonse = new BusinessModel.Service.M_GetServiceInvoicesResponse();
            // The mapping of both jobs and sublets runs only when table 0 has a row. If sublets
            // come back but no job rows do, the method still returns an empty list.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
               
                if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    output = 1;
                    // Rows are kept only when they match the first entry's JobcardId, so jobs
                    // saved for other entries' jobcards are not returned. Field<Int32> throws if
                    // jobcard_id is DBNull or not an int column.
                    foreach (var dr in dataSet.Tables[0].AsEnumerable().Where(dr => dr.Field<Int32>("jobcard_id") == request[0].JobcardId))
                    {
                        var model = new BusinessModel.Service.M_ServiceStage2Job
                        {
                            JobId = Db.ToInteger(dr["srv_jobcard_job_dtl_id"]),
                            OperationCodeId = Db.ToInteger(dr["operation_code_id"]),
                            JobDescriptionId = Db.ToInteger(dr["job_description_id"]),
                            Sublet = Db.ToString(dr["sublet"]),
                            SubletId = Db.ToInteger(dr["sublet_id"]),
                        };
                        // The OE details come from the row of result set 1 for this job.
                        DataRow oeRow = dataSet.Tables[1].Select("jobcard_id=" + request[0].JobcardId.ToString() + " AND srv_jobcard_job_dtl_id=" + model.JobId).FirstOrDefault();
                        // The filter combines the jobcard id with JobId. When several OE rows
                        // match, only the first is used; when none match, the OE fields are set to
                        // empty values below.
                        if (oeRow != null)
                        {
                            // A null tyre_type_id means a non-tyre OE item: OERelated becomes "Y"
                            // and the item type comes from make_group_id. Otherwise OERelated
                            // becomes "T" and tyre_type_id is the item type. For example,
                            // tyre_type_id 4 gives OERelated "T" and OEItemTypeId 4.
                            if (DBNull.Value.Equals(oeRow["tyre_type_id"]))
                            {
                                model.OERelated = "Y";
                                model.OEItemTypeId = Db.ToInteger(oeRow["make_group_id"]);
                            }
                            else
                            {
                                model.OERelated = "T";
                                model.OEItemTypeId = Db.ToInteger(oeRow["tyre_type_id"]);
                            }


                            model.OEMakeId = Db.ToInteger(oeRow["make_id"]);
                            model.OEDescription = Db.ToString(oeRow["labour_description"]);
                            model.OESerialNo = Db.ToString(oeRow["serial_no"]);
                        }
                        else
                        {
                            // A job without an OE row gets blank strings and zero ids rather than
                            // nulls.
                            model.OERelated = "";
                            model.OEItemTypeId = 0;
                            model.OEMakeId = 0;
                            model.OEDescription = "";
                            model.OESerialNo = "";
                        }
                        // The pricing, tax and billing fields come from the job row in table 0,
                        // not from the OE row.
                        model.Units = Db.ToDecimal(dr["units"]);
                        model.JobRate = Db.ToDecimal(dr["job_rate"]);
                        model.IsFixed = Db.ToString(dr["is_fixed"]);
                        model.DiscValue = Db.ToDecimal(dr["disc_value"]);
                        model.DiscAmount = Db.ToDecimal(dr["disc_amount"]);
                        model.TotalAmount = Db.ToDecimal(dr["total_amount"]);
                        model.TaxId = Db.ToInteger(dr["tax_id"]);
                        model.TaxAmount = Db.ToDecimal(dr["tax_amount"]);
                        model.BillToId = Db.ToInteger(dr["bill_to"]);
                        model.TaxPercent = Db.ToDecimal(dr["tax_percent"]);
                        model.IsFixedRate = Db.ToString(dr["is_fixed_rate"]);
                        model.DefaultRate = Db.ToDecimal(dr["default_rate"]); 
                        model.Hours = Db.ToInteger(dr["hours"]);
                        model.SACCode = Db.ToString(dr["sac_code"]);
                        model.DefaultBillTo = Db.ToInteger(dr["default_bill_to"]);
                        objRepsonse.Jobs.Add(model);
                    }                  
                    objJobsAndSublets.Jobs.AddRange(objRepsonse.Jobs);
                }
                // Sublets are read from table 2 and filtered to the first entry's jobcard, in the
                // same way as the jobs above.
                if (dataSet.Tables.Count > 0 && dataSet.Tables[2].Rows.Count > 0)
                {
                    foreach (var dr in dataSet.Tables[2].AsEnumerable().Where(dr => dr.Field<Int32>("jobcard_id") == request[0].JobcardId))
                    {
                        var model = new BusinessModel.Service.M_ServiceInvoiceSublet
                        {
                            JobcardSubletDtlId = Db.ToInteger(dr["srv_jobcard_sublet_dtl_id"]),
                            JobcardId = Db.ToInteger(dr["jobcard_id"]),
                            OperationCodeId = Db.ToInteger(dr["operation_code_id"]),
                            JobDescriptionId = Db.ToInteger(dr["job_description_id"]),
                            SubletId = Db.ToInteger(dr["sublet_id"]),
                            JobId = Db.ToInteger(dr["jobcard_job_dtl_id"]),
                            BillNo = Db.ToString(dr["bill_no"]),
                            BillAmount = Db.ToDecimal(dr["bill_amount"]),
                            BillDate = Db.ToString(dr["bill_date"]),
                            Charge = Db.ToDecimal(dr["charge_amount"]),
                            TotalValue = Db.ToDecimal(dr["total_amount"]),
                            BillToId = Db.ToInteger(dr["bill_to"])
                        };
                        objRepsonse.Sublets.Add(model);

                    }                  
                    objJobsAndSublets.Sublets.AddRange(objRepsonse.Sublets);
                }      
                
                // Only this one combined object is ever added, so the returned list has zero or
                // one element.
                lstJobsAndSublets.Add(objJobsAndSublets);

            }
            return lstJobsAndSublets;

        }
        /// <summary>
        /// Passes the user, branch, dealer and company scope, together with the operation,
        /// description and job ids, to the delete-at-invoice procedure. It returns the result
        /// column of the first row and writes that row's detail_no into the ref parameter. If no
        /// row comes back, it returns 0 and detail_no keeps the caller's value.
        /// </summary>
        public int DeleteJobcardJobsAtInvoiceNew(Zalbevan.CDMS.BusinessModel.Service.M_DeleteJobsAtInvoiceRequest request, ref string detail_no)
        {
            int output = 0;
            DbParam[] dbParams = new DbParam[8];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@operation_id", request.OperationId, SqlDbType.Int);
            dbParams[4] = new DbParam("@jobcard_id", request.JobCardId, SqlDbType.Int);
            dbParams[5] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[6] = new DbParam("@description_id", request.DescriptionId, SqlDbType.Int);
            dbParams[7] = new DbParam("@job_id", request.JobId, SqlDbType.Int);


            var dataSet = Db.GetDataSet("[usp_api_delete_jobs_at_invoice]", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);
                detail_no = Db.ToString(dataSet.Tables[0].Rows[0]["detail_no"]);

            }
            return output;
        }
        /// <summary>
        /// Reads one summary row for a dealer code. Each tractor, enquiry, spares and oil figure is
        /// paired with a _Current counterpart from the same row. If no row comes back, the response
        /// is returned with its default values rather than null.
        /// </summary>
        public BusinessModel.Service.M_SummaryReportDetailsByDealerCodeResponse GetSummaryReportDetailsByDealerCode(BusinessModel.Service.M_SummaryReportDetails_By_DealerCode request)
        {
            BusinessModel.Service.M_SummaryReportDetailsByDealerCodeResponse model = new BusinessModel.Service.M_SummaryReportDetailsByDealerCodeResponse();
            DbParam[] dbParams = new DbParam[5];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[4] = new DbParam("@DealerCode", request.DealerCode, SqlDbType.VarChar);
            DataSet dataSet = Db.GetDataSet("usp_SummaryReportDetails_By_DealerCode", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {

                // Only row 0 is read; any further rows from the procedure are ignored. Billing
                // columns map to decimals and counts map to integers.
                model.Tractor_Billing = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Tractor_Billing"]);
                model.Tractor_Installation = Db.ToInteger(dataSet.Tables[0].Rows[0]["Tractor_Installation"]);
                model.Enquiry_Cold = Db.ToInteger(dataSet.Tables[0].Rows[0]["Enquiry_Cold"]);
                model.Enquiry_Warm = Db.ToInteger(dataSet.Tables[0].Rows[0]["Enquiry_Warm"]);
                model.Enquiry_Closed = Db.ToInteger(dataSet.Tables[0].Rows[0]["Enquiry_Closed"]);
                model.Enquiry_Hot = Db.ToInteger(dataSet.Tables[0].Rows[0]["Enquiry_Hot"]);
                model.Spares_Billing = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Spares_Billing"]);
                model.XM_Oil_Billing = Db.ToDecimal(dataSet.Tables[0].Rows[0]["XM_Oil_Billing"]);
                model.Tractor_InStock = Db.ToInteger(dataSet.Tables[0].Rows[0]["Tractor_InStock"]);
                model.Tractor_Billing_Current = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Tractor_Billing_Current"]);
                model.Tractor_Installation_Current = Db.ToInteger(dataSet.Tables[0].Rows[0]["Tractor_Installation_Current"]);
                model.Enquiry_Cold_Current = Db.ToInteger(dataSet.Tables[0].Rows[0]["Enquiry_Cold_Current"]);
                model.Enquiry_Warm_Current = Db.ToInteger(dataSet.Tables[0].Rows[0]["Enquiry_Warm_Current"]);
                model.Enquiry_Closed_Current = Db.ToInteger(dataSet.Tables[0].Rows[0]["Enquiry_Closed_Current"]);
                model.Enquiry_Hot_Current = Db.ToInteger(dataSet.Tables[0].Rows[0]["Enquiry_Hot_Current"]);
                model.Spares_Billing_Current = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Spares_Billing_Current"]);
                model.XM_Oil_Billing_Current = Db.ToDecimal(dataSet.Tables[0].Rows[0]["XM_Oil_Billing_Current"]);
                model.Tractor_InStock_Current = Db.ToInteger(dataSet.Tables[0].Rows[0]["Tractor_InStock_Current"]);
 
            }
            return model;
        }
        /// <summary>
        /// Runs the monthly dealer report for the given dealer, date range, duration, user, role
        /// and branch, and adds one response model to the list for each row in table 0. If there
        /// are no rows, an empty list is returned.
        /// </summary>
        public List<BusinessModel.Service.M_MonthlyDealerReport_Response> GetServiceMonthlyReport(BusinessModel.Service.M_MonthlyDealerReport_request request)
        {
            List<BusinessModel.Service.M_MonthlyDealerReport_Response> lstResponse = new List<BusinessModel.Service.M_MonthlyDealerReport_Response>();
            DbParam[] dbParams = new DbParam[7];
            dbParams[0] = new DbParam("@DealerID", request.DealerId, SqlDbType.Int);
            dbParams[1] = new DbParam("@StartDate", request.StartDate, SqlDbType.DateTime);
            dbParams[2] = new DbParam("@EndDate", request.EndDate, SqlDbType.DateTime);
            dbParams[3] = new DbParam("@Duration", request.Duration, SqlDbType.VarChar);
            dbParams[4] = new DbParam("@User_ID", request.UserId, SqlDbType.Int);
            dbParams[5] = new DbParam("@Role", request.Role, SqlDbType.VarChar);
            dbParams[6] = new DbParam("@Branch_ID", request.BranchId, SqlDbType.Int);

            DataSet dataSet = Db.GetDataSet("usp_Monthly_Dealer_Report_for_Srv_Mgr", dbParams);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)

                {
                    var model = new BusinessModel.Service.M_MonthlyDealerReport_Response();

                    model.Spares_Plan = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Spares_Plan"]);
                    model.Spares_Actual = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Spares_Actual"]);
                    model.Spares_Retail_Amount = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Spares_Retail_Amount"]);

                    model.OilPlan = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Oil_Plan"]);
                    model.XM_Oil_actual = Db.ToDecimal(dataSet.Tables[0].Rows[0]["XM_Oil_actual"]);
                    model.XM_Oil_Retail_Unit = Db.ToDecimal(dataSet.Tables[0].Rows[0]["XM_Oil_Retail_Unit"]);

                    model.FreeServices = Db.ToInteger(dataSet.Tables[0].Rows[0]["Free_Services"]);
                    model.UnderWarrantyRepair = Db.ToInteger(dataSet.Tables[0].Rows[0]["Under_Warranty_Repair"]);
                    model.TotalJobs = Db.ToInteger(dataSet.Tables[0].Rows[0]["Total_Jobs"]);
                    model.DoorSteps = Db.ToInteger(dataSet.Tables[0].Rows[0]["Door_Steps"]);
                    model.SameDayService = Db.ToInteger(dataSet.Tables[0].Rows[0]["Same_Day_Service"]);
                    model.EngineOverHaulBilling = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Engine_OverHaul_Billing"]);
                    model.NoEngineOverHaul = Db.ToInteger(dataSet.Tables[0].Rows[0]["No_Engine_OverHaul"]);
                    model.No_SfS_Count = Db.ToInteger(dataSet.Tables[0].Rows[0]["No_SfS_Count"]);
                    model.Repeat_Jobs = Db.ToInteger(dataSet.Tables[0].Rows[0]["Repeat_Jobs"]);
                    model.Sfs_Spare_Retail = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Sfs_Spare_Retail"]);
                    model.SFSXMOilRetail = Db.ToDecimal(dataSet.Tables[0].Rows[0]["SFS_XM_Oil_Retail"]);
                    model.No_SfS_Cust = Db.ToInteger(dataSet.Tables[0].Rows[0]["No_SfS_Cust"]);
                    // Column names that contain @, such as No_SC@5_Count, are matched literally by
                    // the DataRow indexer and must be spelled exactly as the procedure returns
                    // them.
                    model.NoSC5 = Db.ToInteger(dataSet.Tables[0].Rows[0]["No_SC@5_Count"]);
                    model.NoSC5Customer = Db.ToInteger(dataSet.Tables[0].Rows[0]["No_SC@5_Cust"]);
                    model.SC5SparesRetail = Db.ToDecimal(dataSet.Tables[0].Rows[0]["SC@5_Spares_Retail"]);
                    model.SC5XMOilRetail = Db.ToDecimal(dataSet.Tables[0].Rows[0]["SC@5_XMOil_Retail"]);
                    model.FDFL = Db.ToInteger(dataSet.Tables[0].Rows[0]["FDFL"]);
                    model.PW_Service = Db.ToInteger(dataSet.Tables[0].Rows[0]["PW_Service"]);
                    model.PW_Repair = Db.ToInteger(dataSet.Tables[0].Rows[0]["PW_Repair"]);
                    model.NoTransaction = Db.ToInteger(dataSet.Tables[0].Rows[0]["No_Transaction"]);
                    // BranchLocation is the only text field in this model; the others are decimal
                    // amounts or integer counts.
                    model.BranchCount = Db.ToInteger(dataSet.Tables[0].Rows[0]["BranchCount"]);
                    model.BranchLocation = Db.ToString(dataSet.Tables[0].Rows[0]["BranchLocation"]);
                    model.Warranty = Db.ToDecimal(dataSet.Tables[0].Rows[0]["Warranty"]);
                    lstResponse.Add(model);
                }
            }

            return lstResponse;
        }


        /// <summary>
        /// Reads one dealer's code, location, name, email and phone from the first row. An unknown
        /// DealerId yields a model with default values, not null.
        /// </summary>
        public BusinessModel.Service.M_DealerInfo GetDealerDetail(int DealerId)
        {
            BusinessModel.Service.M_DealerInfo model = new BusinessModel.Service.M_DealerInfo();
            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@DealerID", DealerId, SqlDbType.Int);

            DataSet dataSet = Db.GetDataSet("usp_report_dealer_information", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                model.DealerCode = Db.ToString(dataSet.Tables[0].Rows[0]["DealerCode"]);
                model.Location = Db.ToString(dataSet.Tables[0].Rows[0]["Location"]);
                model.Name = Db.ToString(dataSet.Tables[0].Rows[0]["Name"]);
                model.Email = Db.ToString(dataSet.Tables[0].Rows[0]["Email"]);
                model.Phone = Db.ToString(dataSet.Tables[0].Rows[0]["Phone"]);


            }
            return model;
        }
        /// <summary>
        /// Loads the subject and body of the email template whose id is fixed at 2; the caller
        /// cannot choose a different template. If there is no row, Subject and Body keep their
        /// defaults.
        /// </summary>
        public BusinessModel.Service.M_EmailContent GetReportEmailContent()
        {
            BusinessModel.Service.M_EmailContent responsemodel = new BusinessModel.Service.M_EmailContent();
            DbParam[] dbParams = new DbParam[1];
            dbParams[0] = new DbParam("@EmailId", 2, SqlDbType.Int);
            DataSet dataSet = Db.GetDataSet("usp_get_email_template", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {

                responsemodel.Subject = Db.ToString(dataSet.Tables[0].Rows[0]["Subject"]);
                responsemodel.Body = Db.ToString(dataSet.Tables[0].Rows[0]["Body"]);

            }
            return responsemodel;



        }  
        
        
        
        /// <summary>
        /// Returns the open, closed, invoiced and invoice-pending jobcard counts as strings from
        /// the first row. It returns null when the procedure gives no row, so callers must check
        /// for null.
        /// </summary>
        public BusinessModel.Service.M_GetServiceJobCardsListResponse GetServiceJobCardsCount(Zalbevan.CDMS.BusinessModel.Service.M_Get_JobCards_Request request, DateTime? FromDate, DateTime? ToDate)
        {
            BusinessModel.Service.M_GetServiceJobCardsListResponse model = null;
            DbParam[] dbParams = new DbParam[7];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[4] = new DbParam("@search", request.Search, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@from_date", request.FromDate, SqlDbType.DateTime);
            dbParams[6] = new DbParam("@To_date", request.ToDate, SqlDbType.DateTime);

            DataSet dataSet = Db.GetDataSet("usp_api_service_get_job_cards_count", dbParams);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // The model is created only once a row exists, which is why an empty result shows
                // up as null rather than as a blank model.
                model = new BusinessModel.Service.M_GetServiceJobCardsListResponse();
                model.openjobCardCount = Db.ToString(dataSet.Tables[0].Rows[0]["openjob"]);
                model.closejobCardCount = Db.ToString(dataSet.Tables[0].Rows[0]["closejob"]);
                model.invoicejobCardCount = Db.ToString(dataSet.Tables[0].Rows[0]["invoice"]);
                model.pendinginvoicejobCardCount = Db.ToString(dataSet.Tables[0].Rows[0]["invoicepending"]);
              

            }

            return model;
        }



        /// <summary>
        /// Looks up a tractor by chassis number and GRN category code and returns its receiving
        /// details. It returns null when no row comes back or when the result column is 0 or
        /// negative. output and dealer_code are set from the first row even when the result is not
        /// positive, so callers get the result code and dealer code alongside a null model.
        /// </summary>
        public BusinessModel.Service.M_GetTractorReceivingDetailsResponse GetTractorReceivingDetailsMachinery(BusinessModel.Service.M_GetTractorCustomerDetails request, ref int output, ref string dealer_code)
        {
            BusinessModel.Service.M_GetTractorReceivingDetailsResponse model = null;
            DbParam[] dbParams = new DbParam[6];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[2] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[3] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[4] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);
            dbParams[5] = new DbParam("@grn_category_code", request.GRNCategoryCode, SqlDbType.VarChar);

            DataSet dataSet = Db.GetDataSet("usp_api_service_get_tractor_recieving_details_machinery", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Every field is taken from this first row; any later rows are ignored.
                var dr = dataSet.Tables[0].Rows[0];
                output = Db.ToInteger(dr["result"]);
                dealer_code = Db.ToString(dr["dlr_code"]);
                if (output > 0)
                {
                    model = new BusinessModel.Service.M_GetTractorReceivingDetailsResponse();
                    string modelImage = "";
                    model.Result = output;
                    model.InvoiceDate = Db.ToString(dr["excise_date"]);
                    model.InvoiceNumber = Db.ToString(dr["excise_gatepass_no"]);
                    model.ChasisNo = Db.ToString(dr["chasis_no"]);
                    model.EngineNo = Db.ToString(dr["eng_no"]);
                    model.TractorColor = Db.ToString(dr["colour"]);
                    model.TractorModel = Db.ToString(dr["name"]);
                    model.MaterialCode =  Db.ToString(dr["material_code"]);
                    model.HSNCode = Db.ToString(dr["hsn_code"]);
                    // Without a GRN category code, the district, contact, owner, TIN, village and
                    // image fields are set to empty strings instead of being read. Those columns
                    // are not accessed in that case.
                    if (string.IsNullOrEmpty(request.GRNCategoryCode)) {
                        model.DistrictName ="";
                        model.ContactNo = "";
                        model.ModelImage = "";
                        model.OwnerName = "";
                        model.TINNumber = "";
                        model.VillageName = "";
                    }
                    else
                    {

                        model.DistrictName = Db.ToString(dr["districtname"]);
                        model.ContactNo = Db.ToString(dr["contact_no"]);
                        model.OwnerName = Db.ToString(dr["owner_name"]);
                        model.TINNumber = Db.ToString(dr["tinnumber"]);
                        model.VillageName = Db.ToString(dr["villagename"]);
                        modelImage = Db.ToString(dr["model_image"]);
                        // An empty model_image falls back to the default image. Otherwise the file
                        // name is appended to ModelImageGetPath, so "abc.png" becomes that base
                        // path followed by "abc.png".
                        model.ModelImage = modelImage != "" ? Common.Common.ModelImageGetPath + modelImage : Common.Common.DefaultModelImage;
                    }
                    

                 
                }
            }
            return model;
        }
        /// <summary>
        /// Saves a tractor receiving entry with its GRN, transport and amount details in one
        /// procedure call. It returns the result column of the first row, or 0 when no row comes
        /// back. The amounts are passed through as given, with no arithmetic done on this side.
        /// </summary>
        public int SaveTractorReceivingMachinery(BusinessModel.Service.M_SaveTractorReceiving request)
        {
            int output = 0;
            DbParam[] dbParams = new DbParam[17];
            dbParams[0] = new DbParam("@user_id", request.UserId, SqlDbType.Int);
            dbParams[1] = new DbParam("@dealer_id", request.DealerId, SqlDbType.Int);
            dbParams[2] = new DbParam("@company_id", request.CompanyId, SqlDbType.Int);
            dbParams[3] = new DbParam("@branch_id", request.BranchId, SqlDbType.Int);
            dbParams[4] = new DbParam("@to_branch_id", request.ToBranchId, SqlDbType.Int);
            dbParams[5] = new DbParam("@chasis_no", request.ChasisNo, SqlDbType.VarChar);
            dbParams[6] = new DbParam("@grn_category_id", request.GRNCategoryId, SqlDbType.Int);
            dbParams[7] = new DbParam("@grn_category_code", request.GRNCategoryCode, SqlDbType.VarChar);
            dbParams[8] = new DbParam("@grn_date", request.GRNDate, SqlDbType.DateTime);
            dbParams[9] = new DbParam("@grn_transport_no", request.TransportGRNNo, SqlDbType.VarChar);
            dbParams[10] = new DbParam("@grn_transaport_id", request.TransportId, SqlDbType.Int);
            dbParams[11] = new DbParam("@grn_transaport_reg_no", request.TransportRegNo, SqlDbType.VarChar);
            dbParams[12] = new DbParam("@grn_address", request.Address, SqlDbType.VarChar);

            dbParams[13] = new DbParam("@purchase_amount", request.PurchaseAmount, SqlDbType.Decimal);
            dbParams[14] = new DbParam("@tax_id", request.TaxId, SqlDbType.Int);
            dbParams[15] = new DbParam("@tax_amount", request.TaxAmount, SqlDbType.Decimal);
            dbParams[16] = new DbParam("@total_amount", request.TotalAmount, SqlDbType.Decimal);


            var dataSet = Db.GetDataSet("usp_api_save_tractor_receiving_get_machinery", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                output = Db.ToInteger(dataSet.Tables[0].Rows[0]["result"]);
            }

            return output;
        }
    }
}
