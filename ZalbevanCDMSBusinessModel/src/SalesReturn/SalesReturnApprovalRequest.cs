/*
 * Approval step on a customer vehicle return: which return, the action as free text, the acting
 * user and a remark.
 */
using System;

namespace Zalbevan.CDMS.BusinessModel.SalesReturn
{
    public class SalesReturnApprovalRequest
    {
        public int VehicleReturnCustomerId { get; set; }
        public string Action { get; set; }
        public int UserId { get; set; }
        public string Remark { get; set; }
    }
}
