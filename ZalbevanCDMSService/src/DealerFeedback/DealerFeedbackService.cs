/*
 * Serves complaint groups, complaint masters and dealer feedback lists and saves feedback text by
 * id, delegating to the injected dealer feedback repository. Only the list method adds anything:
 * it works out the record count itself from the number of rows the repository returns.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using Zalbevan.CDMS.BusinessModel.DealerReports;
using static Zalbevan.CDMS.BusinessModel.DealerReports.DealerCompFeedback;
using Zalbevan.CDMS.Repository.Contracts.DealerFeedback;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.DealerFeedback
{
    public class DealerFeedbackService : IDealerFeedbackService
    {
        private IDealerFeedbackRepository _DealerFeedbackRepository;
        public DealerFeedbackService(IDealerFeedbackRepository DealerFeedbackRepository)
        {
            _DealerFeedbackRepository = DealerFeedbackRepository;
        }

        /// <summary>
        /// Returns the complaint master entries belonging to one complaint group id.
        /// </summary>
        public List<CompalitMaster> Getcomplaintsmaster(int ComplaintGroupId)
        {
            return _DealerFeedbackRepository.Getcomplaintsmaster(ComplaintGroupId);
        }

        public List<CompalitGroup> GetComplaitGroup()
        {
            return _DealerFeedbackRepository.GetComplaitGroup();
        }

        /// <summary>
        /// The repository returns every matching row (the procedure does not page), so
        /// recordsCount is the number of rows it returned.
        /// </summary>
        public List<ComplaintsActionTakenSummary> GetDealerFeedbackList(int compGroupid, int complaint_id, int pageIndex, int pageSize, out int recordsCount, string sdate, string tdate, int dealerId, int companyId)
        {
            // The out parameter must be assigned before it can be passed. The call below passes it
            // by value, so the repository always receives 0 and cannot change it.
            recordsCount = 0;
            var feedbackList = _DealerFeedbackRepository.GetDealerFeedback(compGroupid, complaint_id, pageIndex, pageSize, recordsCount, sdate, tdate, dealerId, companyId);
            // The count of returned rows replaces the placeholder 0, so recordsCount equals
            // feedbackList.Count.
            recordsCount = feedbackList.Count;
            return feedbackList;
        }

        public CCResponseResult SaveDealerFeedback(int id, string feedback)
        {
            return _DealerFeedbackRepository.SaveDealerFeedback(id, feedback);

        }
    }
}
