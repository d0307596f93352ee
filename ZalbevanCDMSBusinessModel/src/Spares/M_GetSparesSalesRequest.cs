/*
 * Search filter on M_BaseData: a SearchBy field with its Search text, a string FromDate and ToDate
 * range, and TranType.
 */
using Zalbevan.CDMS.BusinessModel.Base;

namespace Zalbevan.CDMS.BusinessModel.Spares
{
    public class M_GetSparesSalesRequest : M_BaseData
    {
        public string SearchBy { get; set; }
        public string Search { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string TranType { get; set; }
    }
}
