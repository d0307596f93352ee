/*
 * Platform record on BaseData that can nest a PlatformMaster list plus TotalRecords.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Master
{
    public class PlatformMaster : BaseData
    {
        public IList<PlatformMaster> PlatformList;
        public int TotalRecords { get; set; }
    }
}
