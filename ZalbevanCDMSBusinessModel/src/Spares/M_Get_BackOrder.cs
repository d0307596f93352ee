/*
 * Back-order query: order date and order number, both strings, and an is_machinery filter, with
 * base request members inherited.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Get_BackOrder : M_BaseData
    {

        public string OrderDate { get; set; }
        public string OrderNo { get; set; }

        public string is_machinery { get; set; }
    }
}
