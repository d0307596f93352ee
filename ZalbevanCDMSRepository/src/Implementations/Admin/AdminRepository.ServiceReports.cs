/*
 * Runs the admin area's read and save operations against stored procedures through Db, mapping
 * each result row into a model object. The paged reports pass the filters and the page index and
 * size straight to their procedure. They take the rows from the first result set and the total
 * count from the first row of the second. Lookup, notification, training and template reads map a
 * single table, and two methods call one procedure and read different tables from it. The writes
 * save training file records and e-invoice attachments; the attachment save adds dealer and user
 * ids from the session. Every method keeps its data in locals, so calls need no particular order.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.BusinessModel.Admin;
using Zalbevan.CDMS.BusinessModel.DealerReports;
using Zalbevan.CDMS.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.Service.Order;
using Zalbevan.CDMS.BusinessModel.ShowRoom;

namespace Zalbevan.CDMS.Repository.Implementations.Admin
{
    public partial class AdminRepository : Zalbevan.CDMS.Repository.Contracts.Admin.IAdminRepository
    {
        /// <summary>
        /// Returns one page of the dealer installation report for a date range, with the total
        /// across all pages in recordsCount. Start and end dates travel as unparsed strings, so
        /// their format is whatever the procedure accepts. companyId is 0 when the caller omits it.
        /// </summary>
        public List<M_DealerInstallationReport> GetActualInstallationList(string StartDate, string EndDate, int dealer_id, string searchText, out int recordsCount, int pageIndex, int pageSize, int companyId = 0)
        {
            try
            {
                List<M_DealerInstallationReport> List = new List<M_DealerInstallationReport>();
                DbParam[] dp = new[]{
                
                new DbParam("@StartDate", StartDate,  SqlDbType.NVarChar),
                new DbParam("@EndDate", EndDate,   SqlDbType.NVarChar),
                new DbParam("@DealerId", dealer_id,   SqlDbType.Int),
                new DbParam("@SearchText", searchText, SqlDbType.NVarChar),
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@companyId", companyId, SqlDbType.Int),
            };

                // Every later step reads tables by position, so the procedure must return the
                // report rows first and the count second.
                var dataSet = Db.GetDataSet("usp_installation_report_for_dealer", dp);
                // recordsCount is an out parameter and must be set on every return path. Zeroing
                // it here means a null result, or one with no tables, returns an empty list with a
                // count of 0.
                recordsCount = 0;

                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    // Convert.ToString turns a database null into an empty string, so no text
                    // column here can throw on a missing value. The delivery and installation
                    // dates keep the procedure's own string form.
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        M_DealerInstallationReport obj = new M_DealerInstallationReport();
                        obj.ChassisNo = Convert.ToString(dr["Chassis_No"]);
                        obj.CustomerName = Convert.ToString(dr["CustomerName"]);
                        obj.DeliveryDate = Convert.ToString(dr["DelDate"]);
                        obj.InstallerName = Convert.ToString(dr["InstallerName"]);
                        obj.MobileNo = Convert.ToString(dr["Mobile"]);
                        obj.InstallationDate = Convert.ToString(dr["InstallationDate"]);
                        obj.DealerCode = Convert.ToString(dr["dealer_code"]);
                        List.Add(obj);
                    }
                    // The second result set must exist and hold at least one row; otherwise this
                    // index throws and the exception leaves the method. Its count column is read
                    // as the total, apart from the rows on this page, so a page of 20 rows can
                    // come with a count of 53.
                    DataRow dr2 = dataSet.Tables[1].Rows[0];
                    if (dr2 != null)
                    {
                        recordsCount = Db.ToInteger(dr2["count"]);

                    }
                }
                return List;
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Follows the same paging flow as the installation report and adds the integer filters
        /// service_id, comp_id and model_id. The row is wide: text columns map through
        /// Convert.ToString, hour and count columns through Convert.ToInt32, and amounts through
        /// Convert.ToDecimal.
        /// </summary>
        public List<M_ServiceJobCardReport> GetServiceJobcardList(string StartDate, string EndDate, int dealer_id, int service_id, int comp_id, int model_id, string searchText, out int recordsCount, int pageIndex, int pageSize, int companyId)
        {
            try
            {
                List<M_ServiceJobCardReport> List = new List<M_ServiceJobCardReport>();

                DbParam[] dp = new[]{

                new DbParam("@StartDate", StartDate,  SqlDbType.NVarChar),
                new DbParam("@EndDate", EndDate,   SqlDbType.NVarChar),
                new DbParam("@DealerId", dealer_id,   SqlDbType.Int),
                new DbParam("@SearchText", searchText, SqlDbType.NVarChar),
                new DbParam("@ServiceId", service_id, SqlDbType.Int),
                new DbParam("@CompId", comp_id, SqlDbType.Int),
                new DbParam("@ModelId", model_id, SqlDbType.Int),
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@companyId", companyId, SqlDbType.Int),
            };

                var dataSet = Db.GetDataSet("usp_GetServiceManagerJobCard_for_dealer", dp);
                recordsCount = 0;

                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    // The numeric columns must not hold database nulls. Convert.ToInt32 and
                    // Convert.ToDecimal throw InvalidCastException on DBNull, which aborts the
                    // whole page, while the string columns fall back to empty text.
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        M_ServiceJobCardReport obj = new M_ServiceJobCardReport();
                        obj.jobcard_no = Convert.ToString(dr["jobcard_no"]);
                        obj.jobcard_date = Convert.ToString(dr["jobcard_date"]);
                        obj.chasis_no = Convert.ToString(dr["chasis_no"]);
                        // If the column holds a fractional value, Convert.ToInt32 rounds it to the
                        // nearest integer with ties to even, so 2.5 becomes 2 and 3.5 becomes 4.
                        obj.repair_time_hours = Convert.ToInt32(dr["repair_time_hours"]);
                        obj.ServiceType = Convert.ToString(dr["ServiceType"]);
                        obj.ServiceSubType = Convert.ToString(dr["ServiceSubType"]);
                        obj.compl_description = Convert.ToString(dr["compl_description"]);
                        obj.exp_delivery_date = Convert.ToString(dr["exp_delivery_date"]);
                        obj.jobcard_type = Convert.ToString(dr["jobcard_type"]);
                        obj.jobcard_close_date = Convert.ToString(dr["jobcard_close_date"]);
                        obj.next_due_date = Convert.ToString(dr["next_due_date"]);
                        obj.next_due_hours = Convert.ToInt32(dr["next_due_hours"]);
                        obj.parts_amount = Convert.ToDecimal(dr["parts_amount"]);
                        obj.labour_amount = Convert.ToDecimal(dr["labour_amount"]);
                        obj.DealerBranchName = Convert.ToString(dr["DealerBranchName"]);
                        obj.repeat_job = Convert.ToString(dr["repeat_job"]);
                        obj.firstname = Convert.ToString(dr["firstname"]);
                        obj.Village = Convert.ToString(dr["Village"]);
                        obj.Post = Convert.ToString(dr["Post"]);
                        obj.Tehsil = Convert.ToString(dr["Tehsil"]);
                        obj.District = Convert.ToString(dr["District"]);
                        obj.mob_number = Convert.ToString(dr["mob_number"]);
                        obj.ModelName = Convert.ToString(dr["ModelName"]);
                        obj.MaterialCode = Convert.ToString(dr["MaterialCode"]);
                        obj.brought_by = Convert.ToString(dr["brought_by"]);
                        obj.CustomerComplaints = Convert.ToString(dr["CustomerComplaints"]);
                        obj.Labour = Convert.ToString(dr["Labour"]);
                        obj.ComplainCategory = Convert.ToString(dr["ComplainCategory"]);
                        obj.JobDescription = Convert.ToString(dr["JobDescription"]);
                        obj.Parts = Convert.ToString(dr["Parts"]);
                        obj.Parts_Desc = Convert.ToString(dr["Parts_Desc"]);
                        obj.Delieveries = Convert.ToInt32(dr["Delieveries"]);
                        obj.Application_time_failure = Convert.ToString(dr["Application_time_failure"]);
                        obj.JCStatus = Convert.ToString(dr["JCStatus"]);
                        obj.warranty = Convert.ToDecimal(dr["warranty"]);
                        obj.lubricants = Convert.ToDecimal(dr["lubricants"]);
                        obj.labour_paid_job = Convert.ToDecimal(dr["labour_paid_job"]);
                        obj.labour_free_warranty_job = Convert.ToDecimal(dr["labour_free_warranty_job"]);
                        obj.sublet = Convert.ToDecimal(dr["sublet"]);
                        obj.Total = Convert.ToDecimal(dr["Total"]);
                        obj.DealerCode = Convert.ToString(dr["dealer_code"]);
                        List.Add(obj);
                    }
                    // Reads the total count under the same rule as the installation report: the
                    // second table must be present with a row, or the index throws.
                    DataRow dr2 = dataSet.Tables[1].Rows[0];
                    if (dr2 != null)
                    {
                        recordsCount = Db.ToInteger(dr2["count"]);

                    }
                }

                return List;
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }




        /// <summary>
        /// Returns one page of spare invoice lines for the period, with the total across pages in
        /// recordsCount.
        /// </summary>
        public List<M_SpareInvoice> GetSpareInvoiceList(string StartDate, string EndDate, int dealer_id, string searchText, out int recordsCount, int pageIndex, int pageSize, int companyId)
        {
            // This method uses the shared paging flow but parses values out of their text form.
            // Both the invoice date and the numeric amounts therefore depend on the current thread
            // culture.
            try
            {
                List<M_SpareInvoice> List = new List<M_SpareInvoice>();

                // The dealer parameter is named @Dealer_Id here, not @DealerId as in the other
                // reports. Keep that name when copying filters between reports.
                DbParam[] dp = new[]{

                new DbParam("@StartDate", StartDate,  SqlDbType.NVarChar),
                new DbParam("@EndDate", EndDate,   SqlDbType.NVarChar),
                new DbParam("@Dealer_Id", dealer_id,   SqlDbType.Int),
                new DbParam("@SearchText", searchText, SqlDbType.NVarChar),
                new DbParam("@page_index", pageIndex, SqlDbType.Int),
                new DbParam("@page_size", pageSize, SqlDbType.Int),
                new DbParam("@companyId", companyId, SqlDbType.Int),
            };

                var dataSet = Db.GetDataSet("ups_Get_Invoice_Report", dp);
                recordsCount = 0;

                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        M_SpareInvoice obj = new M_SpareInvoice();
                        obj.invoice_no = Convert.ToString(dr["invoice_no"]);
                        // DateTime.Parse reads the value's text with the current culture, and the
                        // result is rewritten day first as two-digit day, two-digit month and
                        // four-digit year. In a custom format the slash becomes the current
                        // culture's date separator. An empty or unparsable value throws
                        // FormatException.
                        obj.invoice_date = (DateTime.Parse(Convert.ToString(dr["invoice_date"]))).ToString("dd/MM/yyyy");
                        obj.dealer_code = Convert.ToString(dr["dealer_code"]);
                        // float.Parse has no empty-string guard, so the billed, net invoice,
                        // quantity and gross values must be present: a DBNull becomes an empty
                        // string and throws FormatException. Values beyond about seven significant
                        // digits are rounded to the nearest float; for example, 1234567.89 is
                        // stored as 1234567.875.
                        obj.billed_value = float.Parse(Convert.ToString(dr["billed_value"]));
                        obj.net_invoice_value = float.Parse(Convert.ToString(dr["net_invoice_value"]));
                        obj.bill_type = Convert.ToString(dr["bill_type"]);
                        obj.material = Convert.ToString(dr["material"]);
                        obj.quanitiy = float.Parse(Convert.ToString(dr["quanitiy"]));
                        // net_value stays as text, unlike the neighbouring amounts, so no parse
                        // failure can come from it.
                        obj.net_value = Convert.ToString(dr["net_value"]);
                        obj.gross_value = float.Parse(Convert.ToString(dr["gross_value"]));
                        // The six tax columns are guarded: a null or empty value yields 0 instead
                        // of throwing. A line with no IGST figures, for instance, still maps, with
                        // both IGST fields at 0.
                        obj.tax_percent_cgst = string.IsNullOrEmpty(Convert.ToString(dr["tax_percent_cgst"])) ? 0 : float.Parse(Convert.ToString(dr["tax_percent_cgst"]));
                        obj.tax_percent_sgst = string.IsNullOrEmpty(Convert.ToString(dr["tax_percent_sgst"])) ? 0 : float.Parse(Convert.ToString(dr["tax_percent_sgst"]));
                        obj.tax_value_cgst = string.IsNullOrEmpty(Convert.ToString(dr["tax_value_cgst"])) ? 0 : float.Parse(Convert.ToString(dr["tax_value_cgst"]));
                        obj.tax_value_sgst = string.IsNullOrEmpty(Convert.ToString(dr["tax_value_sgst"])) ? 0 : float.Parse(Convert.ToString(dr["tax_value_sgst"]));

                        obj.tax_percent_igst = string.IsNullOrEmpty(Convert.ToString(dr["tax_percent_igst"])) ? 0 : float.Parse(Convert.ToString(dr["tax_percent_igst"]));
                        obj.tax_value_igst = string.IsNullOrEmpty(Convert.ToString(dr["tax_value_igst"])) ? 0 : float.Parse(Convert.ToString(dr["tax_value_igst"]));

                        obj.hsn_code = Convert.ToString(dr["hsn_code"]);

                        List.Add(obj);
                    }
                    // The total row count comes from the second result set, as in the other
                    // reports.
                    DataRow dr2 = dataSet.Tables[1].Rows[0];
                    if (dr2 != null)
                    {
                        recordsCount = Db.ToInteger(dr2["count"]);

                    }
                }

                return List;
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A lookup with no parameters. Each row of the first table becomes a GeneralEntity with
        /// only Name and ServiceId set by this method, and an id column holding a database null
        /// throws from Convert.ToInt32.
        /// </summary>
        public List<GeneralEntity> GetServiceType()
        {
            try
            {
                List<GeneralEntity> List = new List<GeneralEntity>();

                DbParam[] dp = new DbParam[]{
              
            };

                var dataSet = Db.GetDataSet("usp_get_job_type", dp);

                // A null data set, or one with no tables, gives an empty list rather than an
                // error.
                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        GeneralEntity obj = new GeneralEntity();
                        obj.Name = Convert.ToString(dr["name"]);
                        obj.ServiceId = Convert.ToInt32(dr["mst_job_type_id"]);

                        List.Add(obj);
                    }
                }

                return List;
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Has the same lookup shape, but the id goes to CompId, so ServiceId and ModelId on these
        /// entries are not set here.
        /// </summary>
        public List<GeneralEntity> GetCustomerComplaintsCategory()
        {
            try
            {
                List<GeneralEntity> List = new List<GeneralEntity>();

                DbParam[] dp = new DbParam[]{
              
            };

                var dataSet = Db.GetDataSet("usp_get_customer_complaints_group", dp);

                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        GeneralEntity obj = new GeneralEntity();
                        obj.Name = Convert.ToString(dr["name"]);
                        obj.CompId = Convert.ToInt32(dr["mst_cust_complaint_group_id"]);

                        List.Add(obj);
                    }
                }

                return List;
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Has the same lookup shape again, with the id written to ModelId instead.
        /// </summary>
        public List<GeneralEntity> GetTractorModels()
        {
            try
            {
                List<GeneralEntity> List = new List<GeneralEntity>();

                DbParam[] dp = new DbParam[]{
              
            };

                var dataSet = Db.GetDataSet("usp_get_tractor_models", dp);

                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        GeneralEntity obj = new GeneralEntity();
                        obj.Name = Convert.ToString(dr["name"]);
                        obj.ModelId = Convert.ToInt32(dr["mst_model_id"]);

                        List.Add(obj);
                    }
                }

                return List;
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns one page of customer orders wrapped in a CustomerModel: the rows go to
        /// CustomerOrderMOdel and the total goes to TotalRecords. Page number and size come from
        /// obj.page and obj.noofrecords, and every parameter reads from obj, so obj must not be
        /// null.
        /// </summary>
        public CustomerModel GetCustomerOrder(CUstomerOrderSearchModel obj)
        {
            DbParam[] dp = new[]{

                new DbParam("@StartDate",  obj.from_date,SqlDbType.VarChar),
                new DbParam("@EndDate", obj.to_date,SqlDbType.VarChar),
                new DbParam("@SearchText", obj.SearchText,SqlDbType.NVarChar),
                new DbParam("@Type", obj.Type,SqlDbType.VarChar),
                new DbParam("@page_index", obj.page, SqlDbType.Int),
                new DbParam("@page_size", obj.noofrecords,SqlDbType.Int),
                  new DbParam("@companyId", obj.CompanyId,SqlDbType.Int),
                  new DbParam("@dealerId", obj.DealerId,SqlDbType.Int),
            };

            var dataSet = Db.GetDataSet("usp_get_customer_order_pagining", dp);
            CustomerModel CustomerModel = new CustomerModel();
            // Rows collect in an IList and are copied to a List by ToList at the end. The returned
            // model therefore carries a list even when no rows came back.
            IList<CustomerOrderMOdel> CustomerOrderMOdel = new List<CustomerOrderMOdel>();
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    CustomerOrderMOdel ob = new CustomerOrderMOdel();
                    ob.Customer = Db.ToString(dr["Customer"]);
                    ob.OrderNo = Db.ToString(dr["OrderNo"]);
                    ob.OrderDate = Db.ToString(dr["OrderDate"]);
                    ob.PartDescription = Db.ToString(dr["PartDescription"]);
                    ob.MobileNo = Db.ToString(dr["MobileNo"]);
                    ob.BillingAddress = Db.ToString(dr["BillingAddress"]);
                    ob.BillingState = Db.ToString(dr["BillingState"]);
                    ob.Pincode = Db.ToString(dr["Pincode"]);
                    ob.Mrp = Db.ToString(dr["Mrp"]);
                    ob.AmountPaid = Db.ToString(dr["AmountPaid"]);
                    ob.Balance = Db.ToString(dr["Balance"]);
                    ob.Type = Db.ToString(dr["Type"]);
                    ob.PaymentMode = Db.ToString(dr["PaymentMode"]);
                    ob.OrderDateTime = Db.ToString(dr["OrderDateTime"]);

                    CustomerOrderMOdel.Add(ob);
                }

                // TotalRecords is set only when the result has tables; otherwise it keeps the
                // value CustomerModel starts with. The second table must hold a row, or this index
                // throws.
                DataRow dr2 = dataSet.Tables[1].Rows[0];
                if (dr2 != null)
                {
                    CustomerModel.TotalRecords = Db.ToInteger(dr2["count"]);
                }
            }
            CustomerModel.CustomerOrderMOdel = CustomerOrderMOdel.ToList();
            return CustomerModel;
        }



        /// <summary>
        /// Reads the customers to notify for a dealer and event from a single table via
        /// Db.GetDataTable, mapping id, name and contact. A null table gives an empty list.
        /// </summary>
        public List<UI.Areas.Admin.Models.CustDetails> GetCustDetailsForNotifications(int dealerID, int eventID)
        {
            DbParam[] dp = new[]{
                new DbParam("@dealerID", dealerID,  SqlDbType.Int),
                  new DbParam("@eventID", eventID,  SqlDbType.Int),
            };

            List<UI.Areas.Admin.Models.CustDetails> lstCustDetails = new List<UI.Areas.Admin.Models.CustDetails>();

            var c = Db.GetDataTable("usp_get_cust_list_for_notifications", dp);
            if (c != null)
            {
                foreach (DataRow dr in c.Rows)
                {
                    UI.Areas.Admin.Models.CustDetails customerdata = new UI.Areas.Admin.Models.CustDetails();
                    customerdata.CustID = Db.ToInteger(dr["CustID"]);
                    customerdata.CustName = Db.ToString(dr["CustName"]);
                    customerdata.CustContact = Db.ToString(dr["CustContact"]);

                    lstCustDetails.Add(customerdata);
                }
            }

            return lstCustDetails;
        }

        /// <summary>
        /// Lists training material for a language id, mapping name, path and the blob container and
        /// media url from each row. A null or empty table gives an empty list.
        /// </summary>
        public List<LearningVideos> GetLearningVideos(int langID)
        {
            DbParam[] dp = new[]{
                    new DbParam("@language_id", langID,  SqlDbType.Int),
                };

            var c = Db.GetDataTable("usp_get_learning_video_urls", dp);
            List<LearningVideos> lstLearningVideos = new List<LearningVideos>();
            if (c != null && c.Rows.Count > 0)
            {
                foreach (DataRow dr in c.Rows)
                {
                    LearningVideos learningVideos = new LearningVideos();
                    learningVideos.name = Db.ToString(dr["name"]);
                    learningVideos.path = Db.ToString(dr["path"]);
                    learningVideos.azure_blob_media_url = Db.ToString(dr["azure_blob_media_url"]);
                    learningVideos.azure_container = Db.ToString(dr["azure_container"]);
                    // Contains is case-sensitive and matches anywhere in the path, so a path
                    // ending ".PDF" is replaced while one with "pdf" in a folder name is kept. A
                    // replaced path becomes whatever Common.Common.BlobUrl returns for the row's
                    // azure_container and azure_blob_media_url.
                    if (!learningVideos.path.Contains("pdf"))
                    {
                        learningVideos.path = Common.Common.BlobUrl(learningVideos.azure_container, learningVideos.azure_blob_media_url);
                    }
                    lstLearningVideos.Add(learningVideos);
                }
            }

            return lstLearningVideos;
        }


        /// <summary>
        /// Reads the language list, taking langID and name from each row. A null or empty table
        /// returns an empty list.
        /// </summary>
        public List<LearningVideosLanguages> GetLanguages()
        {
            List<LearningVideosLanguages> lstLearningVideosLanguages = new List<LearningVideosLanguages>();
            DbParam[] dp = new DbParam[]{
                };

            var c = Db.GetDataTable("usp_get_learning_videos_languages", dp);
            if (c != null && c.Rows.Count > 0)
            {
                foreach (DataRow dr in c.Rows)
                {
                    LearningVideosLanguages learningVideosLanguages = new LearningVideosLanguages();
                    learningVideosLanguages.langID = Db.ToInteger(dr["langID"]);
                    learningVideosLanguages.name = Db.ToString(dr["name"]);

                    lstLearningVideosLanguages.Add(learningVideosLanguages);
                }
            }

            return lstLearningVideosLanguages;
        }


        /// <summary>
        /// Saves a training file record with path, language, name and active flag, all passed
        /// exactly as given; is_active travels as text. The result is the first column of the first
        /// returned row, or 0 when the procedure returns no rows.
        /// </summary>
        public int SaveUplodedTrainingFile(string path, int language_id, string name, string is_active)
        {
            DbParam[] dp = new[]{
                    new DbParam("@language_id", language_id,  SqlDbType.Int),
                    new DbParam("@name", name,  SqlDbType.VarChar),
                    new DbParam("@path", path,  SqlDbType.VarChar),
                    new DbParam("@is_active", is_active,  SqlDbType.VarChar),
                };

            var c = Db.GetDataTable("save_Uploded_Training_File", dp);
            if (c != null && c.Rows.Count > 0)
            {
                return Db.ToInteger(c.Rows[0][0]);
            }

            return 0;
        }

        /// <summary>
        /// Looks up an SMS template by name. Only the first row is read, so any further matches are
        /// ignored. With no match, the returned entity is freshly created and none of its three
        /// fields are set here.
        /// </summary>
        public SMS_Text_Entity FetchSMS_DLT(string Template_name)
        {
            SMS_Text_Entity SMS_Text = new SMS_Text_Entity();

            DbParam[] dp = new[]{
               new DbParam("@Template_name", Template_name,  SqlDbType.VarChar),
            };

            var dataSet = Db.GetDataTable("usp_fetch_sms_text", dp);

            if (dataSet != null && dataSet.Rows.Count > 0)
            {

                DataRow dr = dataSet.Rows[0];
                SMS_Text.SMS_Template_Id = Db.ToString(dr["template_id"]);
                SMS_Text.SMS_Template_Name = Db.ToString(dr["template_name"]);
                SMS_Text.SMS_Text = Db.ToString(dr["sms_text"]);

            }
            return SMS_Text;
        }


        /// <summary>
        /// Sends the claim id, file path and file type to the procedure. It adds the dealer and
        /// user ids that Common.Common reads from the session at call time, so this needs a session
        /// to draw them from.
        /// </summary>
        public int SaveEinvoiceFile(int ClaimId, string Path, string Type)
        {
            DbParam[] dp = new[]{
                    new DbParam("@srv_warranty_claim_hdr_id", ClaimId,  SqlDbType.Int),
                    new DbParam("@file_name", Path,  SqlDbType.NVarChar),
                    new DbParam("@file_type", Type,  SqlDbType.NVarChar),
                    new DbParam("@adm_dealer_id", Common.Common.Session_DealerId(),  SqlDbType.Int),
                    new DbParam("@user_id", Common.Common.Session_UserId(),  SqlDbType.Int),
                };

            var dataSet = Db.GetDataSet("usp_wc_get_all_einvoice_attachment_list", dp);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                // Each row's result column is converted to an integer. A value that cannot convert
                // throws InvalidCastException or FormatException, which propagates to the caller.
                foreach (var item in dataSet.Tables[0].Rows)
                {
                    var rowResult = Convert.ToInt32(((DataRow)item)["result"]);
                }
            }
            // The method returns 1 whenever the procedure call and the row loop complete; failures
            // reach the caller as exceptions.
            return 1;
        }

        public List<WarrantyClaim> GetEInvoiceList(string claimnoto, string claimnofrom, string invno, string fromdate, string todate, int dealerId, int companyId, int userId, out int recordsCount)
        {
            List<WarrantyClaim> List = new List<WarrantyClaim>();
            DateTime? _fromDate = null;
            DateTime? _toDate = null;
            // Dates must be month first in MM/dd/yyyy form whatever the culture, so a string with
            // 25 in the first position throws FormatException from ParseExact. A null or empty
            // string leaves the bound as a null DateTime? handed to DbParam.
            if (!string.IsNullOrEmpty(fromdate))
            {
                _fromDate = DateTime.ParseExact(fromdate, "MM/dd/yyyy", CultureInfo.InvariantCulture);
            }
            if (!string.IsNullOrEmpty(todate))
            {
                _toDate = DateTime.ParseExact(todate, "MM/dd/yyyy", CultureInfo.InvariantCulture);
            }
            DbParam[] dp = new[]{
                    new DbParam("@from_date", _fromDate, SqlDbType.DateTime),
                   new DbParam("@To_date", _toDate,  SqlDbType.DateTime),
                    new DbParam("@adm_dealer_id", dealerId, SqlDbType.Int),
                    new DbParam("@from_claim", claimnofrom, SqlDbType.NVarChar),
                    new DbParam("@to_claim", claimnoto, SqlDbType.NVarChar),
                    new DbParam("@invNo", invno, SqlDbType.NVarChar),
                    new DbParam("@user_id", userId,  SqlDbType.Int),
                    new DbParam("@company_id", companyId,  SqlDbType.Int),
                };
            var dataSet = Db.GetDataSet("usp_wc_get_all_einvoice_list", dp);
            recordsCount = 0;

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                // Each row needs its integer columns non-null, since Convert.ToInt32 throws on
                // DBNull; the text columns become empty strings when null.
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    WarrantyClaim FieldLead = new WarrantyClaim();
                    FieldLead.ClaimNo = Convert.ToString(dr["claim_no"]);
                    FieldLead.Srv_warranty_claim_hdr_id = Convert.ToInt32(dr["srv_warranty_claim_hdr_id"]);
                    FieldLead.SrNo = Convert.ToInt32(dr["sr_no"]);
                    FieldLead.TaxInvoiceNo = Convert.ToString(dr["tax_invoice_no"]);
                    FieldLead.TaxInvoiceDate = Convert.ToString(dr["tax_invoice_date"]);
                    FieldLead.Partial_rejected_tax_invoice_no = Convert.ToString(dr["partial_rejected_tax_invoice_no"]);
                    FieldLead.Partial_rejected_tax_invoice_date = Convert.ToString(dr["partial_rejected_tax_invoice_date"]);
                    FieldLead.inv_img_partial = Convert.ToString(dr["inv_img_partial"]);
                    FieldLead.inv_img = Convert.ToString(dr["inv_img"]);
                    FieldLead.adm_dealer_id = Convert.ToInt32(dr["adm_dealer_id"]);
                    FieldLead.user_id = Convert.ToInt32(dr["user_id"]);
                    FieldLead.pendinginvupload = Convert.ToInt32(dr["pendinginvupload"]);
                    FieldLead.pendinginvuploadpartial = Convert.ToInt32(dr["pendinginvuploadpartial"]);
                    FieldLead.show_partial_upload_popup = Convert.ToString(dr["show_partial_upload_popup"]);
                    FieldLead.branch_id = Convert.ToInt32(dr["branch_id"]);
                    FieldLead.adm_company_id = Convert.ToInt32(dr["adm_company_id"]);

                    List.Add(FieldLead);
                }
                // recordsCount is the number of rows mapped from the first table, not a separate
                // total from the procedure. With a null or table-less result it stays 0.
                recordsCount = List.Count();
            }
            return List;
        }


        /// <summary>
        /// Calls the same procedure as GetCustModel with the same dealer id, and maps the Id and
        /// district columns of its first table.
        /// </summary>
        public List<CustomerServiceNotificationModel.GeneralEntity> GetCustDistrict(int dealer_id)
        {
            List<CustomerServiceNotificationModel.GeneralEntity> List = new List<CustomerServiceNotificationModel.GeneralEntity>();
            try
            {
                DbParam[] dp = new[]{
                    new DbParam("@dealer_id", dealer_id, SqlDbType.Int),
                };

                var dataSet = Db.GetDataSet("usp_Get_district_model", dp);

                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        CustomerServiceNotificationModel.GeneralEntity obj = new CustomerServiceNotificationModel.GeneralEntity();
                        obj.Id = Convert.ToInt32(dr["Id"]);
                        obj.Name = Convert.ToString(dr["district"]);
                        List.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return List;
        }

        /// <summary>
        /// Calls the same procedure as GetCustDistrict but reads its second table, taking Id and
        /// model. The Tables.Count &gt; 0 check does not ensure a second table exists, so a result
        /// with only one table throws on this index.
        /// </summary>
        public List<CustomerServiceNotificationModel.GeneralEntity> GetCustModel(int dealer_id)
        {
            List<CustomerServiceNotificationModel.GeneralEntity> List = new List<CustomerServiceNotificationModel.GeneralEntity>();
            try
            {
                DbParam[] dp = new[]{
                    new DbParam("@dealer_id", dealer_id, SqlDbType.Int),
                };

                var dataSet = Db.GetDataSet("usp_Get_district_model", dp);

                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    foreach (DataRow dr in dataSet.Tables[1].Rows)
                    {
                        CustomerServiceNotificationModel.GeneralEntity obj = new CustomerServiceNotificationModel.GeneralEntity();
                        obj.Id = Convert.ToInt32(dr["Id"]);
                        obj.Name = Convert.ToString(dr["model"]);
                        List.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return List;

        }
    }
}
