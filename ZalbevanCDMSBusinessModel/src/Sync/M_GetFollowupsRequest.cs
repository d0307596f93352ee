/*
 * Request that extends M_BaseData with a from date and a to date, both passed as strings rather
 * than date types.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_GetFollowupsRequest : M_BaseData
    {
        public string Fromdate { get; set; }
        public string ToDate { get; set; }
    }
}
