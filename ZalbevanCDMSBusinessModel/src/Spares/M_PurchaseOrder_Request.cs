/*
 * Wraps a batch of orders with the user, branch, dealer and company ids; OrderList has no
 * initializer, so it is null until set.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_PurchaseOrder_Request
    {
        public int UserId { get; set; }
        public int BranchId { get; set; }
        public int DealerId { get; set; }
        public int CompanyId { get; set; }
        public string is_machinery { get; set; }
        public List<M_PurchaseOrder> OrderList { get; set; }
    }
}
