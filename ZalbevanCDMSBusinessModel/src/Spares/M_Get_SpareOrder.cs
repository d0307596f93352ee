/*
 * Spare order query with a FromDate/ToDate range, order type, order date, order number and
 * is_machinery, all as unparsed strings.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_Get_SpareOrder : M_BaseData
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string OrderType { get; set; }
        public string OrderDate { get; set; }
        public string OrderNo { get; set; }

        public string is_machinery { get; set; }
    }
}
