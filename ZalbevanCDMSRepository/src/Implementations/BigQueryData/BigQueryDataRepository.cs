/*
 * Reads rows from database stored procedures through the shared Db helper and maps the first
 * result table into customer profile, feedback, delivery and job card models. It also sends a
 * batch of customer feedback back in as a table-valued parameter. Every read method follows the
 * same path. It builds a DbParam array, calls Db.GetDataSet with a procedure name and walks the
 * rows of Tables[0]. When the data set is null, or its first table is missing or empty, the caller
 * gets an empty result rather than null. The paged job card reads also take a total count from a
 * second result table. The class holds no fields, so no call depends on another having run first.
 */
using Zalbevan.CDMS.Repository.Contracts.BigQueryData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalbevan.CDMS.BusinessModel.BigQueryData;
using Zalbevan.CDMS.Common;

namespace Zalbevan.CDMS.Repository.Implementations.BigQueryData
{
    /// <summary>
    /// Column names read here must match the result sets of the named procedures exactly. DataRow's
    /// string indexer throws when a column is absent, and no read method catches it, so the
    /// exception reaches the caller.
    /// </summary>
    public class BigQueryDataRepository : IBigQueryDataRepository
    {
        /// <summary>
        /// An empty DbParam array is still passed, so the procedure runs with no arguments. NULL
        /// text columns become empty strings, because Convert.ToString turns DBNull into "".
        /// land_size is the only guarded numeric and gives 0 for NULL. A NULL mst_customer_id makes
        /// Convert.ToInt32 throw, which aborts the whole list rather than skipping the row.
        /// </summary>
        public IList<CustomerProfile> CustomerProfileData()
        {
            List<CustomerProfile> result = new List<CustomerProfile>();
            DbParam[] dbParams = new DbParam[] { };
            DataSet dataSet = Db.GetDataSet("usp_get_customer_profile_data_LM", dbParams);
            // The checks short-circuit left to right, so Tables[0] is indexed only after
            // Tables.Count is known to be positive. A data set with no tables therefore yields an
            // empty list instead of an index error.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // AreaOffice is not read from the row. It is set to the four-character text
                    // "null", so consumers see that string and not a null reference.
                    result.Add(new CustomerProfile()
                    {
                        CustomerId = Convert.ToInt32(row["mst_customer_id"]),
                        Zone = Convert.ToString(row["Zone_name"]),
                        State = Convert.ToString(row["state_name"]),
                        District = Convert.ToString(row["district"]),
                        Tehsil = Convert.ToString(row["tehsil"]),
                        Village = Convert.ToString(row["village"]),
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        DealerLocation = Convert.ToString(row["dealer_location"]),
                        AreaOffice = "null",
                        TractorSerialNumber = Convert.ToString(row["Tractor_sr_no"]),
                        CropName = Convert.ToString(row["Crop_name"]),
                        LandSize = row["land_size"] is DBNull ? 0 : Convert.ToDecimal(row["land_size"])
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// The row mapping is the same as the parameterless overload; only the procedure and its
        /// inputs differ. A column change must be made in both places. FromDate and ToDate go in
        /// unchanged as SqlDbType.DateTime, and the procedure decides how the bounds apply.
        /// </summary>
        public IList<CustomerProfile> CustomerProfileData(DateTime FromDate, DateTime ToDate)
        {
            List<CustomerProfile> result = new List<CustomerProfile>();
            // These parameter names must match the names the procedure declares, because
            // Db.GetDataSet receives them as given.
            DbParam[] dbParams = new DbParam[] { new DbParam("@from_date", FromDate, SqlDbType.DateTime), new DbParam("@to_date", ToDate, SqlDbType.DateTime) };
            DataSet dataSet = Db.GetDataSet("usp_get_customer_profile_data", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    result.Add(new CustomerProfile()
                    {
                        CustomerId = Convert.ToInt32(row["mst_customer_id"]),
                        Zone = Convert.ToString(row["Zone_name"]),
                        State = Convert.ToString(row["state_name"]),
                        District = Convert.ToString(row["district"]),
                        Tehsil = Convert.ToString(row["tehsil"]),
                        Village = Convert.ToString(row["village"]),
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        DealerLocation = Convert.ToString(row["dealer_location"]),
                        AreaOffice = "null",
                        TractorSerialNumber = Convert.ToString(row["Tractor_sr_no"]),
                        CropName = Convert.ToString(row["Crop_name"]),
                        LandSize = row["land_size"] is DBNull ? 0 : Convert.ToDecimal(row["land_size"])
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// None of these columns has a DBNull guard. A NULL in Customer_profile_summary_id,
        /// mst_customer_id, TM_employee_no or latest_buy_date makes Convert throw and loses the
        /// whole list. The zone comes from a column named "zone" here, whereas the profile reads
        /// use "Zone_name".
        /// </summary>
        public IList<CustomerProfileFeedback> CustomerProfileFeedback()
        {
            List<CustomerProfileFeedback> result = new List<CustomerProfileFeedback>();
            DbParam[] dbParams = new DbParam[] { };
            DataSet dataSet = Db.GetDataSet("usp_get_customer_profile_feedback_LM", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    result.Add(new CustomerProfileFeedback()
                    {
                        Customer_profile_summary_id = Convert.ToInt32(row["Customer_profile_summary_id"]),
                        exe_tenure = Convert.ToString(row["exe_tenure"]),
                        mst_customer_id = Convert.ToInt32(row["mst_customer_id"]),
                        customer_name = Convert.ToString(row["customer_name"]),
                        Zone_name = Convert.ToString(row["zone"]),
                        district = Convert.ToString(row["district"]),
                        tehsil = Convert.ToString(row["tehsil"]),
                        village = Convert.ToString(row["village"]),
                        state_name = Convert.ToString(row["state_name"]),
                        TM_Name = Convert.ToString(row["TM_name"]),
                        TM_Empno = Convert.ToInt32(row["TM_employee_no"]),
                        TM_Email = Convert.ToString(row["TM_email"]),
                        Dealer_AO = Convert.ToString(row["Dealer_AO"]),
                        dealer_location = Convert.ToString(row["dealer_location"]),
                        dealer_code = Convert.ToString(row["dealer_code"]),
                        latest_buy_date = Convert.ToDateTime(row["latest_buy_date"]),
                        feedback_status = Convert.ToString(row["feedback_status"])
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// previousMonth is passed through as an int with no checking or range limit, and its
        /// meaning is left to the procedure. date_delivered has no NULL guard, so one NULL date
        /// fails the call.
        /// </summary>
        public IList<DeliveryReport> DeliveryReportData(int previousMonth)
        {
            List<DeliveryReport> result = new List<DeliveryReport>();
            DbParam[] dbParams = new DbParam[] { new DbParam("@previousMonth", previousMonth, SqlDbType.Int) };
            DataSet dataSet = Db.GetDataSet("usp_get_delivery_report_data_M", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    result.Add(new DeliveryReport()
                    {
                        CustomerId = Convert.ToInt32(row["mst_customer_id"]),
                        Zone = Convert.ToString(row["Zone_name"]),
                        State = Convert.ToString(row["state_name"]),
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        DealerLocation = Convert.ToString(row["dealer_location"]),
                        AreaOffice = "null",
                        TractorSerialNumber = Convert.ToString(row["Tractor_sr_no"]),
                        ModelName = Convert.ToString(row["model_name"]),
                        HPCategory = Convert.ToString(row["HP_Category"]),
                        DateDelivered = Convert.ToDateTime(row["date_delivered"]),
                        PaymentMode = Convert.ToString(row["payment_mode"]),
                        CustomerType = Convert.ToString(row["Customer_type"]),
                        CustomerName = Convert.ToString(row["customer_name"]),
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// This overload is the date-range form of the method above and has an identical column
        /// mapping, so edits to one mapping should be copied to the other.
        /// </summary>
        public IList<DeliveryReport> DeliveryReportData(DateTime FromDate, DateTime ToDate)
        {
            List<DeliveryReport> result = new List<DeliveryReport>();
            DbParam[] dbParams = new DbParam[] { new DbParam("@from_date", FromDate, SqlDbType.DateTime), new DbParam("@to_date", ToDate, SqlDbType.DateTime) };
            DataSet dataSet = Db.GetDataSet("usp_get_delivery_report_data", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    result.Add(new DeliveryReport()
                    {
                        CustomerId = Convert.ToInt32(row["mst_customer_id"]),
                        Zone = Convert.ToString(row["Zone_name"]),
                        State = Convert.ToString(row["state_name"]),
                        DealerCode = Convert.ToString(row["dealer_code"]),
                        DealerLocation = Convert.ToString(row["dealer_location"]),
                        AreaOffice = "null",
                        TractorSerialNumber = Convert.ToString(row["Tractor_sr_no"]),
                        ModelName = Convert.ToString(row["model_name"]),
                        HPCategory = Convert.ToString(row["HP_Category"]),
                        DateDelivered = Convert.ToDateTime(row["date_delivered"]),
                        PaymentMode = Convert.ToString(row["payment_mode"]),
                        CustomerType = Convert.ToString(row["Customer_type"]),
                        CustomerName = Convert.ToString(row["customer_name"]),
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Only the three money columns are guarded, each falling back to 0 for NULL. A NULL in
        /// Job_Card_Close_Date, jobcard_creation_Date or Service_Hrs makes Convert throw.
        /// </summary>
        public IList<JobcardReport> JobcardReportData()
        {
            List<JobcardReport> result = new List<JobcardReport>();
            DbParam[] dbParams = new DbParam[] { };
            DataSet dataSet = Db.GetDataSet("usp_get_jobcard_report_data_LM", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    result.Add(new JobcardReport()
                    {
                        CustomerId = Convert.ToInt32(row["mst_customer_id"]),
                        JobcardId = Convert.ToInt32(row["srv_jobcard_id"]),
                        ChasisNumber = Convert.ToString(row["chasis_no"]),
                        CreationDate = Convert.ToDateTime(row["jobcard_creation_Date"]),
                        CloseDate = Convert.ToDateTime(row["Job_Card_Close_Date"]),
                        AreaOffice = "null",
                        ServiceHours = Convert.ToInt32(row["Service_Hrs"]),
                        EstimatedCost = row["Estimated_Cost"] is DBNull ? 0 : Convert.ToDecimal(row["Estimated_Cost"]),
                        SparesAmount = row["Spares_Amount"] is DBNull ? 0 : Convert.ToDecimal(row["Spares_Amount"]),
                        TotalInvoicedToCustomer = row["Total_Invoiced_to_Customer"] is DBNull ? 0 : Convert.ToDecimal(row["Total_Invoiced_to_Customer"]),
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// This calls the same procedure as the JobcardRequestV2 overload, but sends only the two
        /// dates and reads only Tables[0]. It also does not map date_invoiced, so InvoicedDate
        /// keeps its default here.
        /// </summary>
        public IList<JobcardReport> JobcardReportData(DateTime FromDate, DateTime ToDate)
        {
            List<JobcardReport> result = new List<JobcardReport>();
            DbParam[] dbParams = new DbParam[] { new DbParam("@from_date", FromDate, SqlDbType.DateTime), new DbParam("@to_date", ToDate, SqlDbType.DateTime) };
            DataSet dataSet = Db.GetDataSet("usp_get_jobcard_report_data", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    result.Add(new JobcardReport()
                    {
                        CustomerId = Convert.ToInt32(row["mst_customer_id"]),
                        JobcardId = Convert.ToInt32(row["srv_jobcard_id"]),
                        ChasisNumber = Convert.ToString(row["chasis_no"]),
                        CreationDate = Convert.ToDateTime(row["jobcard_creation_Date"]),
                        CloseDate = Convert.ToDateTime(row["Job_Card_Close_Date"]),
                        AreaOffice = "null",
                        ServiceHours = Convert.ToInt32(row["Service_Hrs"]),
                        EstimatedCost = row["Estimated_Cost"] is DBNull ? 0 : Convert.ToDecimal(row["Estimated_Cost"]),
                        SparesAmount = row["Spares_Amount"] is DBNull ? 0 : Convert.ToDecimal(row["Spares_Amount"]),
                        TotalInvoicedToCustomer = row["Total_Invoiced_to_Customer"] is DBNull ? 0 : Convert.ToDecimal(row["Total_Invoiced_to_Customer"]),
                    });
                }
            }

            return result;
        }

        public JobcardResponce JobcardReportData(JobcardRequest jobcardRequest)
        {
            JobcardResponce jobcardResponce = new JobcardResponce();
            DbParam[] dbParams = new DbParam[] {
                new DbParam("@offset", jobcardRequest.Offset, SqlDbType.Int),
                new DbParam("@limit", jobcardRequest.Limit, SqlDbType.Int),
                new DbParam("@previousMonth", jobcardRequest.PreviousMonth, SqlDbType.Int) };
            DataSet dataSet = Db.GetDataSet("usp_get_jobcard_report_data_LMF", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    // This line relies on the new JobcardResponce already holding a JobcardReports
                    // collection; a null collection would throw here.
                    jobcardResponce.JobcardReports.Add(new JobcardReport()
                    {
                        CustomerId = Convert.ToInt32(row["mst_customer_id"]),
                        JobcardId = Convert.ToInt32(row["srv_jobcard_id"]),
                        ChasisNumber = Convert.ToString(row["chasis_no"]),
                        CreationDate = Convert.ToDateTime(row["jobcard_creation_Date"]),
                        CloseDate = Convert.ToDateTime(row["Job_Card_Close_Date"]),
                        AreaOffice = "null",
                        ServiceHours = Convert.ToInt32(row["Service_Hrs"]),
                        EstimatedCost = row["Estimated_Cost"] is DBNull ? 0 : Convert.ToDecimal(row["Estimated_Cost"]),
                        SparesAmount = row["Spares_Amount"] is DBNull ? 0 : Convert.ToDecimal(row["Spares_Amount"]),
                        TotalInvoicedToCustomer = row["Total_Invoiced_to_Customer"] is DBNull ? 0 : Convert.ToDecimal(row["Total_Invoiced_to_Customer"]),
                    });
                }
                // The procedure must return a second table with at least one row; otherwise
                // indexing Tables[1] or Rows[0] throws. TotalRecords is set only when the first
                // table has rows. A page with no rows, such as an offset past the end, leaves it
                // at JobcardResponce's default even if the full set is not empty.
                jobcardResponce.TotalRecords = Db.ToInteger(dataSet.Tables[1].Rows[0]["total_records"]);
            }

            return jobcardResponce;
        }

        /// <summary>
        /// This follows the same paging path as the overload above, with dates in place of
        /// previousMonth. It additionally maps InvoicedDate from date_invoiced, which is unguarded,
        /// so a NULL invoice date fails the call.
        /// </summary>
        public JobcardResponce JobcardReportData(JobcardRequestV2 jobcardRequest)
        {
            JobcardResponce jobcardResponce = new JobcardResponce();
            DbParam[] dbParams = new DbParam[] {
                new DbParam("@from_date", jobcardRequest.FromDate, SqlDbType.DateTime),
                new DbParam("@to_date", jobcardRequest.ToDate, SqlDbType.DateTime),
                new DbParam("@offset", jobcardRequest.Offset, SqlDbType.Int),
                new DbParam("@limit", jobcardRequest.Limit, SqlDbType.Int)
            };
            DataSet dataSet = Db.GetDataSet("usp_get_jobcard_report_data", dbParams);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    jobcardResponce.JobcardReports.Add(new JobcardReport()
                    {
                        CustomerId = Convert.ToInt32(row["mst_customer_id"]),
                        JobcardId = Convert.ToInt32(row["srv_jobcard_id"]),
                        ChasisNumber = Convert.ToString(row["chasis_no"]),
                        CreationDate = Convert.ToDateTime(row["jobcard_creation_Date"]),
                        CloseDate = Convert.ToDateTime(row["Job_Card_Close_Date"]),
                        InvoicedDate= Convert.ToDateTime(row["date_invoiced"]),
                        AreaOffice = "null",
                        ServiceHours = Convert.ToInt32(row["Service_Hrs"]),
                        EstimatedCost = row["Estimated_Cost"] is DBNull ? 0 : Convert.ToDecimal(row["Estimated_Cost"]),
                        SparesAmount = row["Spares_Amount"] is DBNull ? 0 : Convert.ToDecimal(row["Spares_Amount"]),
                        TotalInvoicedToCustomer = row["Total_Invoiced_to_Customer"] is DBNull ? 0 : Convert.ToDecimal(row["Total_Invoiced_to_Customer"]),
                    });
                }
                // This has the same precondition as the other paged read: a second result table
                // with a total_records value in its first row.
                jobcardResponce.TotalRecords = Db.ToInteger(dataSet.Tables[1].Rows[0]["total_records"]);
            }

            return jobcardResponce;
        }

        /// <summary>
        /// The method returns whatever Db.BulkInstert2 returns. Any exception yields 0, so a 0
        /// cannot show whether the insert failed or the call itself returned 0. For example, a null
        /// list makes Distinct throw ArgumentNullException, and the method returns 0.
        /// </summary>
        public int InsertBulkCustomerFeedback(IList<CustomerProfileFeedbackSAP> customerProfileFeedbacks)
        {
            try
            {
                // These columns form the table-valued parameter. Their names, order and types
                // should line up with the table type the procedure expects for
                // @tbl_customer_profile_summary_type.
                System.Data.DataTable custFeedback = new System.Data.DataTable();
                custFeedback.Columns.AddRange(new System.Data.DataColumn[] {
                    new System.Data.DataColumn("exe_tenure", typeof(string)),
                    new System.Data.DataColumn("mst_customer_id", typeof(int)),
                    new System.Data.DataColumn("customer_name", typeof(string)),
                    new System.Data.DataColumn("Phone_number", typeof(string)),
                    new System.Data.DataColumn("district", typeof(string)),
                    new System.Data.DataColumn("tehsil",typeof(string)),
                    new System.Data.DataColumn("village", typeof(string)),
                    new System.Data.DataColumn("state_name", typeof(string)),
                    new System.Data.DataColumn("Dealer_AO", typeof(string)),
                    new System.Data.DataColumn("TM_name", typeof(string)),
                    new System.Data.DataColumn("TM_employee_code", typeof(string)),
                    new System.Data.DataColumn("TM_email",typeof(string)),
                    new System.Data.DataColumn("dealer_code", typeof(string)),
                    new System.Data.DataColumn("dealer_location", typeof(string)),
                    new System.Data.DataColumn("latest_buy_date", typeof(DateTime)),
                    new System.Data.DataColumn("feedback_status",typeof(string)),
                    new System.Data.DataColumn("Zone_name",typeof(string))
                    });

                // Distinct uses CustomerProfileFeedbackSAP's Equals and GetHashCode, so whether
                // two separate objects with equal fields collapse depends on that type. The query
                // is deferred and is enumerated only once, by the foreach below.
                var result = customerProfileFeedbacks.Distinct();
                foreach (var feedback in result)
                {
                    // The values are positional: the nth argument fills the nth column declared
                    // above, so reordering either list without the other shifts data between
                    // columns. DataTable converts each value to its column type. For example,
                    // TM_Empno lands in the string column TM_employee_code. A value that cannot
                    // convert throws and ends in the catch below.
                    custFeedback.Rows.Add(feedback.exe_tenure, feedback.mst_customer_id, feedback.customer_name, feedback.Phone_number, feedback.district,
                        feedback.tehsil, feedback.village, feedback.state_name, feedback.Dealer_AO, feedback.TM_Name, feedback.TM_Empno, feedback.TM_Email, feedback.dealer_code, feedback.dealer_location, feedback.latest_buy_date
                        , feedback.feedback_status, feedback.Zone_name);
                }

                // The procedure name, the filled table, the parameter name and the shared
                // Common.Common.CmdTimeout are handed to the helper. Its int result is passed back
                // unchanged.
                var result1 = Db.BulkInstert2("usp_insert_customer_profile_summary_detail", custFeedback, "@tbl_customer_profile_summary_type", Common.Common.CmdTimeout);

                return result1;
            }
            catch (Exception)
            {
                // The exception is discarded without being logged or rethrown, so the only trace
                // of a failure is this 0.
                return 0;
            }
        }
    }
}
