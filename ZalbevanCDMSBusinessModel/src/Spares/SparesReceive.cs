/*
 * Holds purchase order lines in a list that starts empty.
 */
using System.Collections.Generic;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class SparesReceive
    {
        public IList<PurchaseOrderLine> PurchaseOrderLineList { get; set; } = new List<PurchaseOrderLine>();
    }
}
