/*
 * Adds search text and a supply type id to the M_BaseData members.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Quick_Stock_Spares_Request : M_BaseData
    {
        public int SupplyTypeId { get; set; }
        public string Search { get; set; }
    }
}
