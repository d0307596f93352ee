/*
 * Response shapes that return prospects together with a date string: the transaction response also
 * carries notifications and employee target stats, and the Excel variant adds a path string. Every
 * list is initialized empty, so an object with nothing added serializes its lists as empty arrays
 * rather than null.
 */
using Newtonsoft.Json;
using Zalbevan.CDMS.BusinessModel.Presales;
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Sync
{
    public class M_TransactionResponse
    {
        public string Date { get; set; }
        /// <summary>
        /// Writing the type as BusinessModel.Sync.M_Prospect pins it to the Sync namespace
        /// regardless of the Presales import above; the other two responses use the same form.
        /// </summary>
        public List<BusinessModel.Sync.M_Prospect> Prospects { get; set; } = new List<BusinessModel.Sync.M_Prospect>();
        public List<M_Notification> NotificationList { get; set; } = new List<M_Notification>();
        public List<M_EmployeeTargetStat> TargetList { get; set; } = new List<M_EmployeeTargetStat>();
    }

    public class M_LeadResponse
    {
        public string Date { get; set; }
        public List<BusinessModel.Sync.M_Prospect> Prospects { get; set; } = new List<BusinessModel.Sync.M_Prospect>();
    }

    public class M_LeadExcelResponse
    {
        public string Date { get; set; }
        public string ExcelPath { get; set; }
        public List<BusinessModel.Sync.M_Prospect> Prospects { get; set; } = new List<BusinessModel.Sync.M_Prospect>();
    }
}
