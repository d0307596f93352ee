/*
 * Submission of a sales return for a chassis and customer, with remarks, a return type and a
 * nullable return date, added to the shared base data.
 */
using Zalbevan.CDMS.BusinessModel.Base;
using System;

namespace Zalbevan.CDMS.BusinessModel.SalesReturn
{
    public class SalesReturnSubmitRequest : M_BaseData
    {
        public string Chassis_no { get; set; }
        public int customer_id { get; set; }
        public string srvMgr_remarks { get; set; }
        public DateTime? sales_return_date { get; set; }
        public string return_type { get; set; }
    }
}
