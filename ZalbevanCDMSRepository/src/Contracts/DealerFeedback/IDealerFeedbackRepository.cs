/*
 * Dealer feedback on complaints. It loads complaint groups, then the complaints within a chosen
 * group, then the paged action-taken summary. It also saves feedback text against an id.
 */
using Zalbevan.CDMS.BusinessModel.CustomerConnect;
using static Zalbevan.CDMS.BusinessModel.DealerReports.DealerCompFeedback;
using System.Collections.Generic;

namespace Zalbevan.CDMS.Repository.Contracts.DealerFeedback
{
    public interface IDealerFeedbackRepository
    {
        CCResponseResult SaveDealerFeedback(int id,string feedback);

        /// <summary>
        /// recordsCount is an ordinary input parameter here, unlike the out counts used elsewhere.
        /// The dates are passed as strings.
        /// </summary>
        List<ComplaintsActionTakenSummary> GetDealerFeedback(int compGroupid,int complaint_id,int pageIndex,int pageSize,int recordsCount,string sdate,string tdate,int dealerId,int companyId);

        List<CompalitGroup> GetComplaitGroup();

        List<CompalitMaster> Getcomplaintsmaster(int ComplaintGroupId);


    }
}
