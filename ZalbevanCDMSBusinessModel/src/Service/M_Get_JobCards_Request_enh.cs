/*
 * Jobcard request combining a free-text search string with a specific jobcard id.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Service
{
    public class M_Get_JobCards_Request_enh : M_BaseData
    {
        public string Search { get; set; }
        public int JobcardId { get; set; }
    }
}
