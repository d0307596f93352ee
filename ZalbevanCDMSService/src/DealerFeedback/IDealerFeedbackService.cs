/*
 * Dealer feedback on complaints: saving feedback text against an id, a paged list filtered by date
 * strings, and complaint groups with the complaints under a group.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using static Zalbevan.CDMS.BusinessModel.DealerReports.DealerCompFeedback;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Service.DealerFeedback
{
    public interface IDealerFeedbackService
    {
        CCResponseResult SaveDealerFeedback(int id, string feedback);
        List<ComplaintsActionTakenSummary> GetDealerFeedbackList(int compGroupid,int complaint_id, int pageIndex, int pageSize, out int recordsCount, string sdate, string tdate, int dealerId, int companyId);
        List<CompalitGroup> GetComplaitGroup();
        List<CompalitMaster> Getcomplaintsmaster(int ComplaintGroupId);
    }
}
