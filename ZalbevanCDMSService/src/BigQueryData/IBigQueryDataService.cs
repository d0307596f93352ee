/*
 * Declares fetches of customer profile, feedback, delivery and job card report rows, most as
 * overload pairs in which one variant narrows by month and year.
 */
using Zalbevan.CDMS.BusinessModel.BigQueryData;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.BigQueryData
{
    public interface IBigQueryDataService
    {
        IList<CustomerProfile> CustomerProfileData();
        IList<CustomerProfile> CustomerProfileData(int Month, int Year);
        IList<CustomerProfileFeedback> CustomerProfileFeedback();
        IList<DeliveryReport> DeliveryReportData(int PreviousMonth);
        IList<DeliveryReport> DeliveryReportData(int Month, int Year);
        IList<JobcardReport> JobcardReportData();
        IList<JobcardReport> JobcardReportData(int Month , int Year);
        /// <summary>
        /// These two overloads differ only by request type and return one response object, not a
        /// list.
        /// </summary>
        JobcardResponce JobcardReportData(JobcardRequest jobcardRequest);
        JobcardResponce JobcardReportData(JobcardRequestV2 jobcardRequest);
        int CustomerProfileFeedbackbulkUpload();
    }
}
