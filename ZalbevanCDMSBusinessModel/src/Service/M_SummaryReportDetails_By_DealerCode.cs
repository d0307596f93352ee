/*
 * Request extending M_BaseData with a single dealer code string.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_SummaryReportDetails_By_DealerCode : M_BaseData
    {
        public string DealerCode { get; set; }
    }
}
