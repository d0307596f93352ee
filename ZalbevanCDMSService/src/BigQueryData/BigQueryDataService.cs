/*
 * Fetches customer profile, delivery and jobcard report data from the repository, and copies
 * customer feedback from an external HTTP API into it in batches. The month-and-year overloads
 * store Month and Year in instance fields and then read FromDate and ToDate, which clamp those
 * fields and derive a one-month window for the repository query. The bulk upload requests index
 * windows of CustomerFeedbackBatchSize until the API's total_rows is reached.
 */
using Zalbevan.CDMS.BusinessModel.BigQueryData;
using Zalbevan.CDMS.Common;
using Zalbevan.CDMS.Repository.Contracts.BigQueryData;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.BigQueryData
{
    public class BigQueryDataService : IBigQueryDataService
    {

        private readonly IBigQueryDataRepository _bigQueryDataRepository;

        /// <summary>
        /// Read and reset by FromDate and ToDate, and set by the month-and-year overloads.
        /// </summary>
        private int Month = 1, Day = 1, Year = 1900;
        public DateTime FromDate
        {
            // Bad values are reset in the fields themselves: Month 13 becomes 1, so month 13 of
            // year Y gives the first of January of Y; Year 1850 becomes 1900.
            get
            {
                if (Month > 12 || Month < 1)
                {
                    Month = 1;
                }
                if (Year > 2500 || Year < 1900)
                {
                    Year = 1900;
                }
                return new DateTime(Year, Month, 1);
            }
        }
        public DateTime ToDate
        {
            get
            {
                if (Month > 12 || Month < 1)
                {
                    Month = 1;
                }
                if (Year > 2500 || Year < 1900)
                {
                    Year = 1900;
                }
                // One month after FromDate: month 12 of year Y gives the first of January of Y+1,
                // because AddMonths rolls the year over.
                return new DateTime(Year, Month, 1).AddMonths(1);
            }
        }

        /// <summary>
        /// Endpoint, key and batch size are copied from Common.Common when the service is
        /// constructed.
        /// </summary>
        private string CustomerFeedbackAPI = Common.Common.CustomerFeedbackAPI;
        private string CustomerFeedbackKey = Common.Common.CustomerFeedbackKey;
        private int CustomerFeedbackBatchSize = Common.Common.CustomerFeedbackBatchSize;

        public BigQueryDataService(IBigQueryDataRepository bigQueryDataRepository)
        {
            _bigQueryDataRepository = bigQueryDataRepository;
        }

        public IList<CustomerProfile> CustomerProfileData()
        {
            return _bigQueryDataRepository.CustomerProfileData();
        }
        public IList<CustomerProfile> CustomerProfileData(int Month, int Year)
        {
            this.Month = Month;
            this.Year = Year;
            return _bigQueryDataRepository.CustomerProfileData(FromDate, ToDate);
        }
        public IList<CustomerProfileFeedback> CustomerProfileFeedback()
        {
            return _bigQueryDataRepository.CustomerProfileFeedback();
        }
        public IList<DeliveryReport> DeliveryReportData(int previousMonth)
        {
            return _bigQueryDataRepository.DeliveryReportData(previousMonth);
        }
        public IList<DeliveryReport> DeliveryReportData(int Month, int Year)
        {
            this.Month = Month;
            this.Year = Year;
            return _bigQueryDataRepository.DeliveryReportData(FromDate, ToDate);
        }
        public IList<JobcardReport> JobcardReportData()
        {
            return _bigQueryDataRepository.JobcardReportData();
        }
        public IList<JobcardReport> JobcardReportData(int Month, int Year)
        {
            this.Month = Month;
            this.Year = Year;
            return _bigQueryDataRepository.JobcardReportData(FromDate, ToDate);
        }
        public JobcardResponce JobcardReportData(JobcardRequest jobcardRequest)
        {
            return _bigQueryDataRepository.JobcardReportData(jobcardRequest);
        }
        public JobcardResponce JobcardReportData(JobcardRequestV2 jobcardRequest)
        {
            return _bigQueryDataRepository.JobcardReportData(jobcardRequest);
        }
        /// <summary>
        /// For example, with a batch size of 500 and total_rows of 1200 the loop requests 0-500,
        /// 500-1000 and 1000-1500, then stops because 1500 is not below 1200.
        /// </summary>
        public int CustomerProfileFeedbackbulkUpload()
        {
            int result = 0;
            int start = 0, end = 0;
            CustomerProfileFeedbackBulkModel customerProfileFeedback;
            do
            {
                start = end;
                end = start + CustomerFeedbackBatchSize;
                customerProfileFeedback = GetCustomerProfileFeedbackFromAPI(start, end);
                if (customerProfileFeedback.data.Count > 0)
                {
                    // result is overwritten by each insert, so the method returns the last
                    // non-empty batch's insert result, or 0 if no batch had data.
                    result = _bigQueryDataRepository.InsertBulkCustomerFeedback(customerProfileFeedback.data);
                }
            } while (end < customerProfileFeedback.total_rows);
            return result;
        }
        private CustomerProfileFeedbackBulkModel GetCustomerProfileFeedbackFromAPI(int startIndex, int endIndex)
        {
            // The as cast yields null if CallService returns an object of another type.
            return RestUtility.CallService<CustomerProfileFeedbackBulkModel>($"{CustomerFeedbackAPI}?end_index={endIndex}&start_index={startIndex}&key={CustomerFeedbackKey}") as CustomerProfileFeedbackBulkModel;
        }
    }
}
