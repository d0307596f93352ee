/*
 * Adds one OrderId to the members inherited from M_BaseData.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_OrderPDF_Request : M_BaseData
    {
        public int OrderId { get; set; }
    }
}
