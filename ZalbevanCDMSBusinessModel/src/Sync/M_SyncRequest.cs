/*
 * Two sync request shapes built on M_BaseData: both send the last sync time as a string, and the
 * newer one adds a GetUpdates flag.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_SyncRequest_New : M_BaseData
    {
        public string LastSyncTime { get; set; }
        public bool GetUpdates { get; set; }
    }

    public class M_SyncRequest : M_BaseData
    {
        public string LastSyncTime { get; set; }
    }
}
