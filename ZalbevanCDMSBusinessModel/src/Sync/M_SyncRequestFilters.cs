using System;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Lead sync request limited to a date range; null dates leave that end open.
    /// </summary>
    public class M_SyncRequestFilters : M_BaseData
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }
}
