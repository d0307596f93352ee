/*
 * Lapse-order query with the same three string fields as the back-order query, declared on its own
 * class.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Get_LapseOrder : M_BaseData
    {

        public string OrderDate { get; set; }
        public string OrderNo { get; set; }

        public string is_machinery { get; set; }
    }
}
