/*
 * Declares reads for customer profile, profile feedback, delivery report and jobcard report rows,
 * plus one bulk insert of feedback. Most reads come as overload pairs, where one form takes a
 * from/to date range and the other takes no range or only a month count.
 */
using Zalbevan.CDMS.BusinessModel.BigQueryData;
using System;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.BigQueryData
{
    public interface IBigQueryDataRepository
    {
        IList<CustomerProfile> CustomerProfileData();
        IList<CustomerProfile> CustomerProfileData(DateTime FromDate,DateTime ToDate);

        IList<CustomerProfileFeedback> CustomerProfileFeedback();

        /// <summary>
        /// The int argument is the only selector here. Its meaning is set by the implementation,
        /// not by this contract.
        /// </summary>
        IList<DeliveryReport> DeliveryReportData(int PreviousMonth);
        IList<DeliveryReport> DeliveryReportData(DateTime FromDate, DateTime ToDate);
        IList<JobcardReport> JobcardReportData();
        IList<JobcardReport> JobcardReportData(DateTime FromDate, DateTime ToDate);
        /// <summary>
        /// Both jobcard request shapes return the same JobcardResponce type, so the caller picks
        /// the overload by which request class it builds.
        /// </summary>
        JobcardResponce JobcardReportData(JobcardRequest jobcardRequest);
        JobcardResponce JobcardReportData(JobcardRequestV2 jobcardRequest);
        /// <summary>
        /// This is the one write in the contract. Its int result is the caller's only sign of the
        /// outcome.
        /// </summary>
        int InsertBulkCustomerFeedback(IList<CustomerProfileFeedbackSAP> customerProfileFeedbacks);
    }
}
