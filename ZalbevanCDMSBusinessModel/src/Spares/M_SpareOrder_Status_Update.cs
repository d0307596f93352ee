/*
 * Names a spare order by id and carries a Status string, alongside the M_BaseData members.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_SpareOrder_Status_Update : M_BaseData
    {
        public int SpareOrderId { get; set; }
        public string Status { get; set; }
    }
}
