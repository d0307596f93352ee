/*
 * Request carrying only the SpareOrderId of one spare order to delete.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Delete_Spare_Order : M_BaseData
    {
        public int SpareOrderId { get; set; }
    }
}
