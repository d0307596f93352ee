/*
 * Jobcard search request with a free-text Search plus a from/to date range, all held as strings.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Get_JobCards_Request : M_BaseData
    {
        public string Search { get; set; }
        public string ToDate { get; set; }
        public string FromDate { get; set; }
    }
}
